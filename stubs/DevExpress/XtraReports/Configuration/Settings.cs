// Stand-in for DevExpress XtraReports (not served by any registry): the reporting settings hold
// what the program sets; no layout is deserialized from code here.
namespace DevExpress.XtraReports.Configuration
{
    public class Settings
    {
        public static Settings Default { get; } = new Settings();
        public bool AllowCodeDomLayoutDeserialization { get; set; }
    }
}
