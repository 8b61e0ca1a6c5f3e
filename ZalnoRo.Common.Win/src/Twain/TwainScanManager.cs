using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Atalasoft.Twain;

namespace ZalnoRo.Common.Win.Twain
{
    /// <summary>
    /// Scans one page from the named TWAIN scanner, or from the scanner the user selects when no
    /// name is given.
    /// </summary>
    public class TwainScanManager : IDisposable
    {
        readonly string scannerName;
        readonly Acquisition acquisition;
        Image image;

        public TwainScanManager(string scannerName, Control owner)
        {
            this.scannerName = scannerName;
            acquisition = new Acquisition(owner);
        }

        /// <summary>
        /// Returns null when the user cancels the scan; throws when no scanner can be used.
        /// </summary>
        public Image GetImageFromScanner()
        {
            var device = string.IsNullOrEmpty(scannerName)
                ? acquisition.ShowSelectSource()
                : acquisition.Devices.FirstOrDefault(d => d.Identity.ProductName == scannerName);
            if (device == null)
            {
                throw new InvalidOperationException(string.IsNullOrEmpty(scannerName) ? "No scanner was found or selected." : $"The scanner '{scannerName}' was not found.");
            }

            device.ModalAcquire = true;
            device.ImageAcquired += (s, e) => image = e.Image;
            device.Open();
            try
            {
                device.Acquire();
            }
            finally
            {
                device.Close();
            }
            return image;
        }

        public void Dispose()
        {
            acquisition.Dispose();
        }
    }
}
