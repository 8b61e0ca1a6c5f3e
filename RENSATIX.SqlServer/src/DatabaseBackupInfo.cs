using System.Text.RegularExpressions;

namespace RENSATIX.SqlServer
{
    public class DatabaseBackupInfo
    {
        public string ConnectionString { get; set; }

        public string ConnectionStringWithoutCatalog { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FileName { get; set; }

        public string BackupDirectory { get; set; }

        public string RestoreDirectory { get; set; }

        public static DatabaseBackupInfo FillDatabaseInfo(string connectionString)
        {
            // Only a case-sensitive "Initial Catalog=" entry is removed, with its semicolon if
            // present, and every occurrence goes.
            var connectionStringWithoutCatalog = Regex.Replace(connectionString, "Initial Catalog=[^;]*;?", "");
            // Yields an empty name when no such entry exists.
            var databaseName = Regex.Match(connectionString,
                "Initial Catalog=(?<InitialCatalog>[^;]*)", RegexOptions.Singleline).Groups["InitialCatalog"].Value;
            string password = string.Empty;
            string userName = string.Empty;
            // Matches only when User ID comes directly before Password; the password ends
            // at the next semicolon or at the end of the string.
            Match regexMatch = Regex.Match(connectionString, "User ID=(?<UserID>.*?);Password=(?<Password>[^;]*)");
            if (regexMatch != null && !string.IsNullOrEmpty(regexMatch.Value))
            {
                userName = regexMatch.Groups["UserID"].Value;
                password = regexMatch.Groups["Password"].Value;
            }

            return new DatabaseBackupInfo
            {
                ConnectionString = connectionString,
                ConnectionStringWithoutCatalog = connectionStringWithoutCatalog,
                DatabaseName = databaseName,
                UserName = userName,
                Password = password
            };
        }
    }
}
