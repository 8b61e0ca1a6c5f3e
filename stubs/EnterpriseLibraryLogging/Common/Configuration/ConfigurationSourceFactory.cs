// Stand-in for Enterprise Library's configuration source (Microsoft.Practices.EnterpriseLibrary.Common):
// the source is the running program's own config file.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public interface IConfigurationSource
    {
        ConfigurationSection GetSection(string sectionName);
    }

    public static class ConfigurationSourceFactory
    {
        public static IConfigurationSource Create()
        {
            return new SystemConfigurationSource();
        }

        private class SystemConfigurationSource : IConfigurationSource
        {
            public ConfigurationSection GetSection(string sectionName)
            {
                return ConfigurationManager.GetSection(sectionName) as ConfigurationSection;
            }
        }
    }
}
