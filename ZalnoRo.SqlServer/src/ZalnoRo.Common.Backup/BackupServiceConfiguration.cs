using System;
using System.IO;

namespace ZalnoRo.Common.Backup
{
    /// <summary>
    /// The backup service's settings in the settings folder (%ProgramData%\RENSATIX Desktop).
    /// </summary>
    public static class BackupServiceConfiguration
    {
        private const string FileName = "BackupServiceConfiguration.json";

        /// <summary>
        /// Without a saved file: a daily backup into the Backups folder beside the settings.
        /// </summary>
        public static BackupServiceConfigurationModel Get(string directory)
        {
            return SettingsFile.Read<BackupServiceConfigurationModel>(directory, FileName)
                ?? new BackupServiceConfigurationModel { Duration = TimeSpan.FromDays(1), BackupDirectory = Path.Combine(directory, "Backups") };
        }

        public static void Save(string directory, BackupServiceConfigurationModel model)
        {
            SettingsFile.Write(directory, FileName, model);
        }
    }
}
