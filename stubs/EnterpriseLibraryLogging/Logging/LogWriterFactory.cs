// Stand-in for Enterprise Library Logging's LogWriterFactory: builds a LogWriter from the
// loggingConfiguration section. A relative fileName is taken from the program's folder;
// environment variables in it are expanded (%ProgramData%, which Mono on Linux does not set, as the
// common application data folder).
using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriterFactory
    {
        private readonly IConfigurationSource configurationSource;

        public LogWriterFactory(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        public LogWriter Create()
        {
            var settings = configurationSource.GetSection(LoggingSettings.SectionName) as LoggingSettings;
            if (settings == null || string.IsNullOrEmpty(settings.FileName))
            {
                return new LogWriter(null);
            }
            string fileName = settings.FileName;
            if (Environment.GetEnvironmentVariable("ProgramData") == null)
            {
                fileName = fileName.Replace("%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            }
            fileName = Environment.ExpandEnvironmentVariables(fileName).Replace('\\', Path.DirectorySeparatorChar);
            return new LogWriter(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)));
        }
    }
}
