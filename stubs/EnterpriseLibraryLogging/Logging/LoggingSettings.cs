// Stand-in for Enterprise Library Logging's settings: the "loggingConfiguration" section of the
// program's config, declared in configSections with this type, e.g.
// <loggingConfiguration fileName="Logs\backup.log" />. Without a fileName, messages go to the console.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LoggingSettings : ConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";

        [ConfigurationProperty("fileName", DefaultValue = "")]
        public string FileName
        {
            get { return (string)this["fileName"]; }
        }
    }
}
