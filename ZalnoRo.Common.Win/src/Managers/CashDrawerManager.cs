/*
 * Opens a cash drawer by sending a caller-supplied raw byte code straight to a printer queue
 * through RawPrinterHelper. When no printer name is given, GetLogicalEpsonPrinterName picks the
 * best name match among the installed printers and that printer is used. If no printer matches,
 * nothing is sent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZalnoRo.Common.Win.Helpers;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Managers {
    public static class CashDrawerManager {
        /// <summary>
        /// Tries four name fragments from most to least specific, with a full pass over the
        /// installed printers for each. A more specific match therefore wins over a printer listed
        /// earlier. Returns null when no name matches.
        /// </summary>
        private static string GetLogicalEpsonPrinterName() {

            try {

                foreach(string printerName in PrinterSettings.InstalledPrinters) {

                    if(printerName.Contains("EPSON TM-T88V Receipt")) {
                        return printerName;
                    }
                }

                foreach(string printerName in PrinterSettings.InstalledPrinters) {

                    if(printerName.Contains("EPSON TM-T88V")) {
                        return printerName;
                    }
                }

                foreach(string printerName in PrinterSettings.InstalledPrinters) {

                    if(printerName.Contains("EPSON TM")) {
                        return printerName;
                    }
                }

                foreach(string printerName in PrinterSettings.InstalledPrinters) {

                    if(printerName.Contains("EPSON")) {
                        return printerName;
                    }
                }
            }
            catch(Win32Exception exception) {
                throw exception;
            }

            return null;
        }

        public static void OpenCashDrawer(string printerName, byte[] codeBytes) {

            try {

                // A Win32Exception raised while listing printers is shown to the user here, and
                // the call then ends without sending anything.
                if(string.IsNullOrEmpty(printerName)) {
                    printerName = GetLogicalEpsonPrinterName();
                }
            }
            catch(Win32Exception exception) {
                XtraMessageBox.Show("An error occured while attempting to open the cash drawer. " + exception.Message, "RENSATIX Desktop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if(string.IsNullOrEmpty(printerName)) {
                return;
            }

            byte[] myBytes = codeBytes;
            IntPtr ptrUnmanagedBytes = new System.IntPtr(0);

            // Exactly five bytes are copied to unmanaged memory and sent, so codeBytes must hold
            // at least five; any bytes after the fifth are ignored.
            ptrUnmanagedBytes = Marshal.AllocCoTaskMem(5);
            Marshal.Copy(myBytes, 0, ptrUnmanagedBytes, 5);

            RawPrinterHelper.SendBytesToPrinter(printerName, ptrUnmanagedBytes, 5);

            Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
        }
    }
}
