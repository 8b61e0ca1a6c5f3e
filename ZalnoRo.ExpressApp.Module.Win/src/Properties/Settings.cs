/*
 * Exposes typed per-user options over the ApplicationSettingsBase string indexer: each getter
 * reads the entry named after the property and casts it, and each setter stores the new value. A
 * value starts from its DefaultSettingValue attribute string, converted to the property's type,
 * and LocalFileSettingsProvider keeps a user's changes in that user's own config file. Every
 * caller shares the one instance returned by Default, so a change is visible everywhere at once
 * but reaches disk only after Save is called on it.
 */
namespace ZalnoRo.ExpressApp.Module.Win.Properties {
    /// <summary>
    /// Per-user settings of the Windows module (printers, cash drawer, scanner, terminal and the
    /// last service group choices); the defaults are those of the part's App.config.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that concurrent reads and writes of its entries are
        /// serialized; the static initializer builds it once, when the type is first touched.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// User scope gives each Windows user a separate value that can be changed and saved at run
        /// time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ForceTwain1xBehavior {
            // The cast unboxes whatever the entry holds, so the stored value must be a bool; the
            // string "False" is converted to false on first read.
            get { return ((bool)(this["ForceTwain1xBehavior"])); }
            set { this["ForceTwain1xBehavior"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int BackupNagAcknoweldgementVersion {
            // The key must stay identical to the property name as spelled; the indexer throws
            // SettingsPropertyNotFoundException for a name it does not know.
            get { return ((int)(this["BackupNagAcknoweldgementVersion"])); }
            set { this["BackupNagAcknoweldgementVersion"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseCashDrawer {
            get { return ((bool)(this["UseCashDrawer"])); }
            set { this["UseCashDrawer"] = value; }
        }
        
        /// <summary>
        /// The five CashDrawerCodeByte settings keep an ordered byte sequence, one value per key;
        /// each default string must parse as a byte from 0 to 255, e.g. "112" reads back as byte
        /// 112.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("27")]
        public byte CashDrawerCodeByte1 {
            get { return ((byte)(this["CashDrawerCodeByte1"])); }
            set { this["CashDrawerCodeByte1"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("112")]
        public byte CashDrawerCodeByte2 {
            get { return ((byte)(this["CashDrawerCodeByte2"])); }
            set { this["CashDrawerCodeByte2"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte CashDrawerCodeByte3 {
            get { return ((byte)(this["CashDrawerCodeByte3"])); }
            set { this["CashDrawerCodeByte3"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public byte CashDrawerCodeByte4 {
            get { return ((byte)(this["CashDrawerCodeByte4"])); }
            set { this["CashDrawerCodeByte4"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public byte CashDrawerCodeByte5 {
            get { return ((byte)(this["CashDrawerCodeByte5"])); }
            set { this["CashDrawerCodeByte5"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCashDrawerPrinterName {
            // Separate printer-name keys let each kind of printout use its own printer; the name
            // is kept as given, and nothing here checks that such a printer is installed.
            get { return ((string)(this["DefaultCashDrawerPrinterName"])); }
            set { this["DefaultCashDrawerPrinterName"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultInvoicePrinterName {
            get { return ((string)(this["DefaultInvoicePrinterName"])); }
            set { this["DefaultInvoicePrinterName"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultDepositCreditPrinterName {
            get { return ((string)(this["DefaultDepositCreditPrinterName"])); }
            set { this["DefaultDepositCreditPrinterName"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultConsentFormAftercarePrinterName {
            get { return ((string)(this["DefaultConsentFormAftercarePrinterName"])); }
            set { this["DefaultConsentFormAftercarePrinterName"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultScannerName {
            get { return ((string)(this["DefaultScannerName"])); }
            set { this["DefaultScannerName"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultHSN {
            // Held as free text like the device names; no format is enforced on it.
            get { return ((string)(this["DefaultHSN"])); }
            set { this["DefaultHSN"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowPaymentDetails {
            get { return ((bool)(this["ShowPaymentDetails"])); }
            set { this["ShowPaymentDetails"] = value; }
        }
        
        /// <summary>
        /// The three ServiceGroup flags start true; whatever a user last left them at carries into
        /// the next session once Save has run.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServiceGroupAddToInvoice {
            get { return ((bool)(this["ServiceGroupAddToInvoice"])); }
            set { this["ServiceGroupAddToInvoice"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServiceGroupShowInvoiceDetailView {
            get { return ((bool)(this["ServiceGroupShowInvoiceDetailView"])); }
            set { this["ServiceGroupShowInvoiceDetailView"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ServiceGroupSignConsentForms {
            get { return ((bool)(this["ServiceGroupSignConsentForms"])); }
            set { this["ServiceGroupSignConsentForms"] = value; }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConsentFormAutoExportPath {
            // A path kept as plain text; this type does not check that it exists or can be written
            // to.
            get { return ((string)(this["ConsentFormAutoExportPath"])); }
            set { this["ConsentFormAutoExportPath"] = value; }
        }
    }
}
