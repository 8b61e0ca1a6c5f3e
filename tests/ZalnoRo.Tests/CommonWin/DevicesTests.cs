/*
 * Checks two device paths. Keys fed one at a time to KeyboardEmulationReader must come back as one
 * string through its DoneReading event. A signature built as a gzip-compressed PNG in base64 must
 * be turned back by CardConnectHelper.SignatureToImage into an image of the same size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;
using ZalnoRo.Common.Win.CardConnect;
using ZalnoRo.Common.Win.KeyboardEmulation;

namespace ZalnoRo.Tests.CommonWin
{
    public class DevicesTests
    {
        [Fact]
        public void KeyboardReaderCollectsABurstOfKeys()
        {
            using (var reader = new KeyboardEmulationReader())
            using (var done = new ManualResetEventSlim())
            {
                string read = null;
                // The handler stores the data before it sets the event, so the value is in place
                // once Wait returns true.
                reader.DoneReading += (s, e) => { read = e.Data; done.Set(); };
                foreach (var key in "DAQ12345")
                    reader.KeyPress(key);
                Assert.True(done.Wait(3000));
                Assert.Equal("DAQ12345", read);
            }
        }

        [Fact]
        public void BoltSignatureBecomesAnImage()
        {
            string signature;
            using (var bitmap = new Bitmap(120, 40))
            using (var png = new MemoryStream())
            using (var packed = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                // With leaveOpen set to true, packed stays usable after the gzip stream is
                // disposed. Disposing the gzip stream first writes its compressed tail, so ToArray
                // then reads the whole stream.
                using (var zip = new GZipStream(packed, CompressionMode.Compress, true))
                    zip.Write(png.ToArray(), 0, (int)png.Length);
                signature = Convert.ToBase64String(packed.ToArray());
            }
            using (var image = CardConnectHelper.SignatureToImage(signature))
                Assert.Equal(new Size(120, 40), image.Size);
        }
    }
}
