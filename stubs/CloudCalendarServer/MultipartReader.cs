// Part of the cloud-calendar web API stand-in: reads one part of a multipart/form-data body.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace CloudCalendarServer
{
    public class MultipartPart
    {
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Name { get; set; }
        public string FileName { get; set; }
        public byte[] Body { get; set; }

        public string Header(string name)
        {
            return Headers.TryGetValue(name, out var value) ? value : null;
        }
    }

    public static class MultipartReader
    {
        /// <summary>The part of the given form field name, or null when the body holds none.</summary>
        public static MultipartPart Find(byte[] body, string contentType, string name)
        {
            var boundaryMatch = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!boundaryMatch.Success)
                return null;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundaryMatch.Groups[1].Value);

            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headersStart = start + delimiter.Length + 2;
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headersStart);
                int next = IndexOf(body, delimiter, headersStart);
                if (headersEnd < 0 || next < 0)
                    return null;
                var part = new MultipartPart();
                foreach (var line in Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                        part.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                string disposition = part.Header("Content-Disposition") ?? "";
                part.Name = Parameter(disposition, "name");
                // Reads only a plain filename parameter. A filename* parameter in RFC 5987
                // encoding does not match, and a quoted name that holds an escaped quote is cut
                // short at that quote.
                part.FileName = Parameter(disposition, "filename");
                int bodyStart = headersEnd + 4, bodyEnd = next - 2; // the CRLF before the next delimiter
                part.Body = new byte[Math.Max(0, bodyEnd - bodyStart)];
                Array.Copy(body, bodyStart, part.Body, 0, part.Body.Length);
                if (part.Name == name)
                    return part;
                start = next;
            }
            return null;
        }

        static string Parameter(string header, string name)
        {
            var match = Regex.Match(header, "(?:^|;)\\s*" + name + "=\"?([^\";]*)\"?", RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value : null;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = Math.Max(from, 0); i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }
    }
}
