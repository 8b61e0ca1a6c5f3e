using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Xunit;
using ZalnoRo.Common.Win.CardConnect;
using ZalnoRo.Common.Win.KeyboardEmulation;
using ZalnoRo.Common.Win.Managers;

namespace ZalnoRo.Tests.CommonWin
{
    public class DevicesTests
    {
        [Fact]
        public void CashDrawerCommandGoesToThePrinter()
        {
            var spool = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            WinSpool.Spooler.SpoolDirectory = spool;
            var pulse = new byte[] { 27, 112, 0, 25, 250 };
            CashDrawerManager.OpenCashDrawer("EPSON TM-T88V Receipt", pulse);
            var job = Directory.GetFiles(Path.Combine(spool, "EPSON TM-T88V Receipt")).Single();
            Assert.Equal(pulse, File.ReadAllBytes(job));
            Directory.Delete(spool, true);
        }

        [Fact]
        public void KeyboardReaderCollectsABurstOfKeys()
        {
            using (var reader = new KeyboardEmulationReader())
            using (var done = new ManualResetEventSlim())
            {
                string read = null;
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
                using (var zip = new GZipStream(packed, CompressionMode.Compress, true))
                    zip.Write(png.ToArray(), 0, (int)png.Length);
                signature = Convert.ToBase64String(packed.ToArray());
            }
            using (var image = CardConnectHelper.SignatureToImage(signature))
                Assert.Equal(new Size(120, 40), image.Size);
        }
    }
}
