using System;

namespace ZalnoRo.Common.Backup
{
    /// <summary>
    /// Outcome of the last backups, kept as BackupStatus.json in the settings folder.
    /// </summary>
    public class BackupStatusModel
    {
        public DateTime? LastBackup { get; set; }
        public string LastBackupPath { get; set; }
        public string LastBackupMessage { get; set; }
        public DateTime? LastExternalBackup { get; set; }
        public string LastExternalBackupPath { get; set; }
    }
}
