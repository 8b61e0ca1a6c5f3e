using System.Configuration;

namespace RENSATIX.CardConnect
{
    /// <summary>
    /// Process-wide CardConnect settings. <see cref="UseTest"/> picks the test or the production
    /// API; <see cref="OverrideBolt"/> swaps in another Bolt site, port, key and version outside test
    /// mode. <see cref="BoltBaseAddress"/> and <see cref="CardPointeBaseAddress"/>, when set (from the
    /// appSettings CardConnectBoltBaseAddress and CardConnectCardPointeBaseAddress by default), take
    /// the place of the scheme, host and port of the web APIs, e.g. http://127.0.0.1:8080.
    /// </summary>
    public static class CardConnectManager
    {
        public static bool UseTest { get; set; }

        public static bool OverrideBolt { get; set; }
        public static string BoltSitename { get; set; }
        public static int BoltPort { get; set; }
        public static string BoltAPIKey { get; set; }
        public static int BoltVersion { get; set; }

        public static string BoltBaseAddress { get; set; } = Setting("CardConnectBoltBaseAddress");
        public static string CardPointeBaseAddress { get; set; } = Setting("CardConnectCardPointeBaseAddress");

        static string Setting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
