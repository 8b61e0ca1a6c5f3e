using System;
using WinSpool;

namespace ZalnoRo.Common.Win.Helpers
{
    /// <summary>
    /// Sends bytes to a printer as one raw document, bypassing the printer driver (used for the
    /// receipt printer's cash drawer command).
    /// </summary>
    public static class RawPrinterHelper
    {
        /// <summary>
        /// Returns false when the printer cannot be opened or the document not written.
        /// </summary>
        public static bool SendBytesToPrinter(string printerName, IntPtr bytes, int count)
        {
            if (!Spooler.OpenPrinter(printerName, out IntPtr handle, IntPtr.Zero))
                return false;
            try
            {
                if (!Spooler.StartDocPrinter(handle, "RENSATIX Desktop Document", "RAW"))
                    return false;
                bool written = false;
                if (Spooler.StartPagePrinter(handle))
                {
                    written = Spooler.WritePrinter(handle, bytes, count, out int bytesWritten) && bytesWritten == count;
                    Spooler.EndPagePrinter(handle);
                }
                Spooler.EndDocPrinter(handle);
                return written;
            }
            finally
            {
                Spooler.ClosePrinter(handle);
            }
        }
    }
}
