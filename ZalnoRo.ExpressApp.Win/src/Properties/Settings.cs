namespace ZalnoRo.ExpressApp.Win.Properties {
    /// <summary>
    /// Settings of the program: whether the per-user settings of an older version are still to
    /// be carried over, and the address of the licensing and update web API (App.config).
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CallUpgrade {
            get { return ((bool)(this["CallUpgrade"])); }
            set { this["CallUpgrade"] = value; }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://licensing.example/api/v2")]
        public string XrmsApiBaseUrl {
            get { return ((string)(this["XrmsApiBaseUrl"])); }
        }
    }
}
