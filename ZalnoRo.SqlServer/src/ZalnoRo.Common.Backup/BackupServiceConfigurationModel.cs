using System;

namespace ZalnoRo.Common.Backup
{
    /// <summary>
    /// Settings of the backup service, kept as BackupServiceConfiguration.json in the settings folder.
    /// </summary>
    public class BackupServiceConfigurationModel
    {
        /// <summary>Time between two backups.</summary>
        public TimeSpan Duration { get; set; }
        public bool EnableOffHoursBackup { get; set; }
        public TimeSpan OffHoursStartTime { get; set; }
        public TimeSpan OffHoursEndTime { get; set; }
        public string BackupDirectory { get; set; }
        public bool CleanOldBackups { get; set; }
        public int BackupsToKeep { get; set; }
        public TimeSpan BackupLifeSpan { get; set; }
    }
}
