// Stand-in for the cloud-calendar web API (a remote service that cannot be had here): a local
// HTTP server on 127.0.0.1 that answers what 002 ZalnoRo.Cloud.Calendar sends under /api/calendar/:
//   POST upload                      multipart/form-data, part "file" = gzip of "<id>.ics"; stored as <folder>/<id>.ics
//   DELETE delete?id=<id>            removes <folder>/<id>.ics (404 when there is none)
//   POST senddesktopuseremail?email= JSON object of studios; kept as a file in <folder>/outbox (no mail is sent)
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace CloudCalendarServer
{
    public class CalendarServer : IDisposable
    {
        const string BasePath = "/api/calendar/";
        readonly HttpListener listener = new HttpListener();
        Thread thread;

        public CalendarServer(string folder, int port = 0)
        {
            Folder = folder;
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
        }

        public string Folder { get; }
        public int Port { get; }
        /// <summary>The address the client's BASEURI setting must hold.</summary>
        public Uri BaseUri { get { return new Uri(string.Format("http://127.0.0.1:{0}{1}", Port, BasePath)); } }
        public string Outbox { get { return Path.Combine(Folder, "outbox"); } }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            Directory.CreateDirectory(Outbox);
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            string text;
            try
            {
                string path = request.Url.AbsolutePath;
                string action = path.StartsWith(BasePath, StringComparison.OrdinalIgnoreCase) ? path.Substring(BasePath.Length) : null;
                if (action == "upload" && request.HttpMethod == "POST")
                    status = Upload(request, out text);
                else if (action == "delete" && request.HttpMethod == "DELETE")
                    status = Delete(request.QueryString["id"], out text);
                else if (action == "senddesktopuseremail" && request.HttpMethod == "POST")
                    status = Email(request, out text);
                else
                {
                    status = 404;
                    text = "Unknown endpoint " + request.HttpMethod + " " + path;
                }
            }
            catch (Exception ex)
            {
                status = 500;
                text = ex.Message;
            }
            Console.WriteLine("{0} {1} -> {2} {3}", request.HttpMethod, request.Url.PathAndQuery, status, text);
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>An id or file name is accepted only as a plain file name, so nothing is written outside the folder.</summary>
        static bool IsPlainName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
        }

        int Upload(HttpListenerRequest request, out string text)
        {
            var part = MultipartReader.Find(ReadAll(request.InputStream), request.ContentType, "file");
            if (part == null)
            {
                text = "No 'file' part in the form.";
                return 400;
            }
            if (!IsPlainName(part.FileName) || !part.FileName.EndsWith(".ics", StringComparison.OrdinalIgnoreCase))
            {
                text = "The file must be named <id>.ics.";
                return 400;
            }
            byte[] body = part.Body;
            if (string.Equals(part.Header("Content-Encoding"), "gzip", StringComparison.OrdinalIgnoreCase))
                using (var gzip = new GZipStream(new MemoryStream(body), CompressionMode.Decompress))
                    body = ReadAll(gzip);
            if (!Encoding.UTF8.GetString(body).StartsWith("BEGIN:VCALENDAR"))
            {
                text = "The file is not an iCalendar.";
                return 400;
            }
            File.WriteAllBytes(Path.Combine(Folder, part.FileName), body);
            text = "Stored " + part.FileName;
            return 200;
        }

        int Delete(string id, out string text)
        {
            string file = IsPlainName(id) ? Path.Combine(Folder, id + ".ics") : null;
            if (file == null || !File.Exists(file))
            {
                text = "No calendar " + id;
                return 404;
            }
            File.Delete(file);
            text = "Deleted " + id;
            return 200;
        }

        int Email(HttpListenerRequest request, out string text)
        {
            string email = request.QueryString["email"];
            Dictionary<string, string> studios = null;
            try { studios = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(ReadAll(request.InputStream))); }
            catch (JsonException) { }
            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@") || studios == null)
            {
                text = "An e-mail address and a JSON object of studios are required.";
                return 400;
            }
            string file = Path.Combine(Outbox, string.Format("{0:yyyyMMddHHmmssfff}-{1}.json", DateTime.Now, Guid.NewGuid().ToString("N")));
            File.WriteAllText(file, JsonConvert.SerializeObject(new { To = email, Studios = studios }, Formatting.Indented));
            text = "Queued for " + email;
            return 200;
        }

        static byte[] ReadAll(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
