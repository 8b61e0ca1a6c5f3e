/*
 * Decodes a base64 string to bytes, gunzips them into a memory stream and reads a System.Drawing
 * Image from that stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalnoRo.Common.Win.CardConnect
{
    public static class CardConnectHelper
    {
        public static Image SignatureToImage(string base64Signature)
        {
            // Text that is not valid base64 makes Convert.FromBase64String throw FormatException
            // before any stream is opened.
            using (var compressedStream = new System.IO.MemoryStream(Convert.FromBase64String(base64Signature)))
            {
                // Left open: Image.FromStream needs the stream for the lifetime of the image.
                var outputStream = new System.IO.MemoryStream();
                using (var zip = new System.IO.Compression.GZipStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    zip.CopyTo(outputStream);
                    // Rewinds after the copy, because otherwise FromStream would start reading at
                    // the end of the stream and fail.
                    outputStream.Position = 0;
                    var image = Image.FromStream(outputStream);
                    return image;
                }
            }
        }
    }
}
