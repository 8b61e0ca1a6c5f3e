namespace ZalnoRo.Common.Backup
{
    /// <summary>
    /// The last backups as the backup service records them in the settings folder.
    /// </summary>
    public static class BackupStatus
    {
        private const string FileName = "BackupStatus.json";

        /// <summary>
        /// Without a saved file no backup is recorded yet.
        /// </summary>
        public static BackupStatusModel Get(string directory)
        {
            return SettingsFile.Read<BackupStatusModel>(directory, FileName) ?? new BackupStatusModel();
        }

        public static void Save(string directory, BackupStatusModel model)
        {
            SettingsFile.Write(directory, FileName, model);
        }
    }
}
