/*
 * Exposes cash-drawer options read from the application's default settings: an on/off flag, a
 * printer name, and a code built from five separately stored byte settings.
 */
namespace ZalnoRo.ExpressApp.Module.Win {
    public static class CashDrawerSettings {
        public static bool UseCashDrawer { get { return Properties.Settings.Default.UseCashDrawer; } }
        /// <summary>
        /// Builds a new five-element array on each read, ordered byte 1 through byte 5, so a caller
        /// changing it does not change the settings.
        /// </summary>
        public static byte[] CashDrawerCode { get { return new byte[] { Properties.Settings.Default.CashDrawerCodeByte1, Properties.Settings.Default.CashDrawerCodeByte2, Properties.Settings.Default.CashDrawerCodeByte3, Properties.Settings.Default.CashDrawerCodeByte4, Properties.Settings.Default.CashDrawerCodeByte5 }; } }
        public static string CashDrawerPrinterName { get { return Properties.Settings.Default.DefaultCashDrawerPrinterName; } }
    }
}
