using System.Text.RegularExpressions;

namespace ZalnoRo.SqlServer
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
            // Removes the catalog, with its ';' if present.
            string connStrWihtoutCatalog = Regex.Replace(connectionString, "Initial Catalog=[^;]*;?", "");

            // The group stops at the first semicolon or the end of the string. With no
            // match, Value is the empty string, and DatabaseName becomes empty.
            string databaseName = Regex.Match(connectionString, "Initial Catalog=(?<InitialCatalog>[^;]*)", RegexOptions.Singleline).Groups["InitialCatalog"].Value;

            string password = string.Empty;
            string userName = string.Empty;
            // User ID must come directly before Password. Password takes everything up to the
            // next semicolon or the end of the string, e.g. "User ID=sa;Password=x;Pooling=true"
            // gives password "x".
            Match match = Regex.Match(connectionString, "User ID=(?<UserID>.*?);Password=(?<Password>[^;]*)");
            if (match != null && !string.IsNullOrEmpty(match.Value))
            {
                userName = match.Groups["UserID"].Value;
                password = match.Groups["Password"].Value;
            }

            return new DatabaseBackupInfo
            {
                ConnectionString = connectionString,
                ConnectionStringWithoutCatalog = connStrWihtoutCatalog,
                DatabaseName = databaseName,
                UserName = userName,
                Password = password
            };
        }
    }
}
