/*
 * Static helpers that administer a SQL Server instance through SMO, the SMO WMI provider and plain
 * ADO.NET: reading edition, version and database size, backing up and restoring a database,
 * managing a login and its database user, configuring TCP/IP and restarting services, and checking
 * database state. Several server-level methods first rewrite the caller's connection string with
 * the builder helpers at the end of the class, chiefly GetMasterConnectionString, so they connect
 * to master instead of the target catalog. Each call builds its own connection and SMO Server, and
 * the class keeps no fields, so no state is shared between calls. Backup and restore report
 * failures through an out message instead of throwing, while several check and query helpers
 * rethrow what they catch. Instance and host names are taken from the DataSource text on either
 * side of its first backslash.
 */
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;
using ServiceStartMode = Microsoft.SqlServer.Management.Smo.Wmi.ServiceStartMode;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZalnoRo.SqlServer
{
    public static class SqlTools
    {
        /// <summary>
        /// Connects without a catalog and reports whether the server's edition string contains
        /// "Express"; the match is ordinal, so case matters.
        /// </summary>
        public static bool IsSqlExpress(DatabaseBackupInfo info)
        {
            var connection = new SqlConnection(info.ConnectionStringWithoutCatalog);
            var serverConnection = new ServerConnection(connection);
            var server = new Server(serverConnection);
            string edition = server.Edition;
            return edition.Contains("Express");
        }

        /// <summary>
        /// Returns the Express database size cap for the server's major version, or 0 for any
        /// edition not containing "Express". The MB figure is multiplied by 1024 twice, so major 15
        /// gives 10 * 1024 * 1024 = 10485760; the long literal makes the last multiplication
        /// 64-bit.
        /// </summary>
        private static double GetSqlExpressMaxSizeKB(Server server)
        {
            var rv = server.Information.VersionMajor;
            string edition = server.Edition;

            if (!edition.Contains("Express"))
            {
                return 0;
            }

            // The starting 10 is replaced in every branch below: major 17 and up gives 50, 10
            // through 16 gives 10, 9 gives 4, and anything lower gives 2.
            var maximumSizeInMB = 10;
            if (rv >= 10)
            {
                if (rv >= 17)
                {
                    maximumSizeInMB = 50;
                }
                else
                {
                    maximumSizeInMB = 10;
                }
            }
            else if (rv >= 9)
            {
                maximumSizeInMB = 4;
            }
            else
            {
                maximumSizeInMB = 2;
            }
            return maximumSizeInMB * 1024 * 1024L;
        }

        /// <summary>
        /// Maps a major/minor version pair to a release name. Every major of 17 or more falls into
        /// the first branch. Only major 10 checks the minor, so 10.50 gives "SQL Server 2008 R2"
        /// and 10.0 gives "SQL Server 2008". Majors below 9 give the unknown text.
        /// </summary>
        public static string GetMarketingSqlVersion(int major, int minor)
        {
            if (major >= 17)
            {
                return "SQL Server 2025";
            }
            switch (major)
            {
                case 16:
                    return "SQL Server 2022";
                case 15:
                    return "SQL Server 2019";
                case 14:
                    return "SQL Server 2017";
                case 13:
                    return "SQL Server 2016";
                case 12:
                    return "SQL Server 2014";
                case 11:
                    return "SQL Server 2012";
                case 10:
                    return minor >= 50 ? "SQL Server 2008 R2" : "SQL Server 2008";
                case 9:
                    return "SQL Server 2005";
                default:
                    return "Unknown SQL Server Version";
            }
        }

        /// <summary>
        /// Fills five out values for info.DatabaseName: used space of the first file in the default
        /// filegroup, the database's SpaceAvailable, the Express size cap from
        /// GetSqlExpressMaxSizeKB, the edition and a display version. The three numbers stay 0 when
        /// the database is not found on the server.
        /// </summary>
        public static void GetDatabaseSize(
            DatabaseBackupInfo info,
            out double sizeInKB,
            out double spaceAvailableInKB,
            out double maxSizeKB,
            out string edition,
            out string marketingVersion)
        {
            var connection = new SqlConnection(info.ConnectionStringWithoutCatalog);
            var serverConnection = new ServerConnection(connection);
            var server = new Server(serverConnection);
            sizeInKB = 0;
            spaceAvailableInKB = 0;
            maxSizeKB = 0;
            edition = server.Edition;
            var major = server.VersionMajor;
            // The display text is the release name, the edition and, when present, the product
            // level joined by spaces; major 15 yields "SQL Server 2019 " followed by the edition
            // text.
            marketingVersion = GetMarketingSqlVersion(major, server.VersionMinor) + " " + edition;
            if (!string.IsNullOrEmpty(server.Information.ProductLevel))
            {
                marketingVersion += " " + server.Information.ProductLevel;
            }
            try
            {
                var database = server.Databases[info.DatabaseName];
                if (database is not null)
                {
                    // Only Files[0] of the default filegroup is read, so other data files in that
                    // filegroup or in other filegroups are not added to the size.
                    sizeInKB = database.FileGroups[database.DefaultFileGroup].Files[0].UsedSpace;
                    spaceAvailableInKB = database.SpaceAvailable;
                    maxSizeKB = GetSqlExpressMaxSizeKB(server);
                }
            }
            finally
            {
                // Disconnect sits in finally so the connection closes even when the database
                // lookup or size reads above throw.
                serverConnection.Disconnect();
            }
        }

        /// <summary>
        /// Runs a full, checksummed backup of info.DatabaseName to a single file.
        /// backupStatusMessage is empty on success; on any exception it holds the message and the
        /// inner exception, and nothing is thrown. The two handlers are attached to the SMO Backup
        /// so callers receive progress percentages and the completion message.
        /// </summary>
        public static void BackupDatabase(DatabaseBackupInfo info, out string backupStatusMessage, PercentCompleteEventHandler percentComplete, ServerMessageEventHandler complete)
        {
            try
            {
                string path = null;
                // A bare file name, one that GetFileName returns unchanged, is placed under
                // BackupDirectory, so "Sales.bak" becomes BackupDirectory\Sales.bak; a name with a
                // directory part, such as "D:\b\Sales.bak", is used as given.
                if (System.IO.Path.GetFileName(info.FileName) == info.FileName)
                {
                    path = System.IO.Path.Combine(info.BackupDirectory, System.IO.Path.GetFileName(info.FileName));
                }
                else
                {
                    path = info.FileName;
                }
                // An existing file at the target path is deleted first, so each call leaves a file
                // holding only this backup; a failure to delete lands in the catch below.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                backupStatusMessage = string.Empty;
                var backup = new Backup();
                backup.Action = BackupActionType.Database;
                // For database "Sales" the set is named "Sales-Full Database Backup" and described
                // as that name, a colon and today's short date; GetBackupInfo reads this
                // description back from the file.
                backup.BackupSetName = string.Format("{0}-Full Database Backup", info.DatabaseName);
                backup.BackupSetDescription = string.Format("{0}: {1}", backup.BackupSetName, DateTime.Now.ToShortDateString());
                backup.Database = info.DatabaseName;
                var deviceItem = new BackupDeviceItem(path, DeviceType.File);
                // Unlike the other server methods this one uses info.ConnectionString, which keeps
                // its catalog.
                var connection = new SqlConnection(info.ConnectionString);
                var serverConnection = new ServerConnection(connection);
                // StatementTimeout 0 removes the command timeout so a long backup is not cut off.
                serverConnection.StatementTimeout = 0;
                var server = new Server(serverConnection);
                // Initialize overwrites any backup sets already on the media, and
                // ContinueAfterError lets the backup go on past checksum errors.
                backup.Initialize = true;
                backup.Checksum = true;
                backup.ContinueAfterError = true;
                backup.PercentComplete += percentComplete;
                backup.Complete += complete;
                backup.Devices.Add(deviceItem);
                backup.Incremental = false;
                backup.LogTruncation = BackupTruncateLogType.Truncate;
                backup.FormatMedia = false;
                backup.SqlBackup(server);
                serverConnection.Disconnect();
            }
            catch (Exception exc)
            {
                backupStatusMessage = exc.Message + Environment.NewLine + exc.InnerException;
                return;
            }
        }

        /// <summary>
        /// Restores the backup in info.FileName over info.DatabaseName, moving its files into
        /// RestoreDirectory or the server's master data and log paths. Like BackupDatabase it
        /// reports errors only through restoreStatusMessage, which stays empty on success.
        /// </summary>
        public static void RestoreDatabase(DatabaseBackupInfo info, out string restoreStatusMessage, PercentCompleteEventHandler percentComplete, ServerMessageEventHandler complete)
        {
            // Declared outside the try so the catch can reuse the same connection to lift
            // single-user mode.
            ServerConnection serverConnection = null;
            try
            {
                restoreStatusMessage = string.Empty;
                var restore = new Restore();
                var device = new BackupDeviceItem(info.FileName, DeviceType.File);
                restore.Devices.Add(device);

                restore.Database = info.DatabaseName;

                serverConnection = new ServerConnection(new SqlConnection(info.ConnectionStringWithoutCatalog));
                serverConnection.StatementTimeout = 0;
                var server = new Server(serverConnection);
                var dbExists = server.Databases[info.DatabaseName] != null;

                restore.Action = RestoreActionType.Database;
                // ReadFileList returns one row per file in the backup, with the logical name in
                // column 0. Rows 0, 1 and 2 are taken as data, log and a third file, so the backup
                // must list at least three files in that order or the indexing throws into the
                // catch.
                var backupFileList = restore.ReadFileList(server);
                var logicalDataName = backupFileList.Rows[0][0].ToString();
                var logicalLogName = backupFileList.Rows[1][0].ToString();
                var logicalFTName = backupFileList.Rows[2][0].ToString();

                // A null RestoreDirectory falls back to the server's own paths; a non-null one
                // receives the data, log and third file alike.
                var dataPath = info.RestoreDirectory ?? server.MasterDBPath;
                var logPath = info.RestoreDirectory ?? server.MasterDBLogPath;

                // For database "Sales" with data path D:\Data the targets are D:\Data\Sales.mdf,
                // Sales_log.ldf under the log path, and D:\Data\Sales.Attachments.
                string rds = Path.Combine(dataPath, string.Format("{0}.mdf", info.DatabaseName));
                string rdsl = Path.Combine(logPath, string.Format("{0}_log.ldf", info.DatabaseName));
                string rdsf = Path.Combine(dataPath, string.Format("{0}.Attachments", info.DatabaseName));

                // An existing database is switched to single-user with immediate rollback so open
                // sessions are dropped and cannot block the replace. Each "]" in the name is
                // doubled for the bracketed identifier, so a]b becomes [a]]b].
                if (server.Databases[info.DatabaseName] != null)
                {
                    serverConnection.ExecuteNonQuery(
                        string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", info.DatabaseName?.Replace("]", "]]")));
                }

                // Each logical name is mapped to a new physical file so the restore does not reuse
                // the paths stored inside the backup.
                restore.RelocateFiles.Add(new RelocateFile(logicalDataName, rds));
                restore.RelocateFiles.Add(new RelocateFile(logicalLogName, rdsl));
                restore.RelocateFiles.Add(new RelocateFile(logicalFTName, rdsf));

                // ReplaceDatabase lets the restore overwrite an existing database of the same
                // name.
                restore.ReplaceDatabase = true;
                restore.Complete += complete;
                restore.PercentComplete += percentComplete;
                restore.SqlRestore(server);
                // The collection is refreshed so the lookup below sees the restored database
                // rather than a cached entry.
                server.Databases.Refresh();
                var database = server.Databases[info.DatabaseName];

                // The single-user mode set before the restore is lifted again here.
                if (database != null)
                {
                    serverConnection.ExecuteNonQuery(
                        string.Format("ALTER DATABASE [{0}] SET MULTI_USER WITH ROLLBACK IMMEDIATE", info.DatabaseName?.Replace("]", "]]")));
                }
                // SetOnline is called on the object from the refreshed lookup, and Refresh then
                // reloads the server's properties.
                database.SetOnline();
                server.Refresh();
                serverConnection.Disconnect();
            }
            catch (Exception exc)
            {
                // On failure, multi-user mode is requested again so a database left in single-user
                // by the earlier step does not stay locked. A failure of this statement, such as
                // when the database does not exist, is ignored.
                if (serverConnection != null)
                {
                    try
                    {
                        serverConnection.ExecuteNonQuery(
                            string.Format("ALTER DATABASE [{0}] SET MULTI_USER WITH ROLLBACK IMMEDIATE", info.DatabaseName?.Replace("]", "]]")));
                    }
                    catch
                    {
                    }
                }
                restoreStatusMessage = exc.Message + Environment.NewLine + exc.InnerException;
                return;
            }
        }

        /// <summary>
        /// Reads the header of the backup file at fileName through the server named in databaseInfo
        /// and returns BackupDescription from the first row, the first backup set in the file. For
        /// a file written by BackupDatabase this is the "name-Full Database Backup: date" text.
        /// </summary>
        public static string GetBackupInfo(DatabaseBackupInfo databaseInfo, string fileName)
        {
            var restore = new Restore();
            var device = new BackupDeviceItem(fileName, DeviceType.File);
            restore.Devices.Add(device);

            var connection = new SqlConnection(databaseInfo.ConnectionStringWithoutCatalog);
            var serverConnection = new ServerConnection(connection);
            var server = new Server(serverConnection);
            var backupHeader = restore.ReadBackupHeader(server);
            return backupHeader.Rows[0]["BackupDescription"].ToString();
        }

        /// <summary>
        /// Returns the sqlservr.exe path under the server's RootDirectory\Binn, so a root of
        /// C:\MSSQL gives C:\MSSQL\Binn\sqlservr.exe; the server is queried through a master
        /// connection.
        /// </summary>
        public static string GetSqlServerApplicationPath(string connectionString)
        {
            SqlConnection connection = new SqlConnection(GetMasterConnectionString(connectionString));
            ServerConnection serverConnection = new ServerConnection(connection);
            Server server = new Server(serverConnection);
            var rootDirectory = Path.Combine(server.RootDirectory, Path.Combine("Binn", "sqlservr.exe"));
            return rootDirectory;
        }

        /// <summary>
        /// Makes sure a SQL login named loginName exists with the given password and has access to
        /// the connection string's database, then returns a SQL-authentication connection string
        /// for it. Login and user names are compared after ToLower, so "App" and "app" match.
        /// </summary>
        public static void SwitchToSqlServerAuthentication(string connectionString, string loginName, string password, out string updatedConnectionString)
        {
            SqlConnection connection = new SqlConnection(GetMasterConnectionString(connectionString));
            ServerConnection serverConnection = new ServerConnection(connection);
            Server server = new Server(serverConnection);
            Login login = server.Logins.Cast<Login>().Where(l => l.Name.ToLower() == loginName.ToLower()).FirstOrDefault();
            // A missing login is created as a SQL login defaulting to master, enabled and added to
            // sysadmin; an existing one only has its password changed and keeps its type and
            // roles.
            if (login is null)
            {
                login = new Login(server, loginName);
                login.DefaultDatabase = "master";
                login.LoginType = LoginType.SqlLogin;
                login.Create(password);
                login.Enable();
                login.AddToRole("sysadmin");
            }
            else
            {
                login.ChangePassword(password);
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            var database = server.Databases[builder.InitialCatalog];
            // When the catalog is not on the server, the login work above stays done but
            // updatedConnectionString is empty, which callers can test.
            if (database is null)
            {
                updatedConnectionString = "";
                return;
            }
            // A database user is created only when no user of that name exists and the login does
            // not own the database, since the owner is already mapped in it as dbo.
            if (database.Users.Cast<User>().Where(u => u.Name.ToLower() == loginName.ToLower()).FirstOrDefault() == null &&
                database.Owner.ToLower() != loginName.ToLower())
            {
                var user = new User(database, loginName);
                user.Login = login.Name;
                user.Create();
                user.AddToRole("db_owner");
            }

            // The returned string keeps every key of the input but swaps integrated security for
            // the login's user and password and turns pooling off.
            var newConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            newConnectionStringBuilder.IntegratedSecurity = false;
            newConnectionStringBuilder.UserID = loginName;
            newConnectionStringBuilder.Password = password;
            newConnectionStringBuilder.Pooling = false;
            updatedConnectionString = newConnectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// True when userName owns the connection string's catalog, or is a user in it with
        /// db_owner membership; false when the catalog is missing. Names are compared after
        /// ToLower.
        /// </summary>
        public static bool DoesUserExistInDatabase(string connectionString, string userName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            SqlConnection connection = new SqlConnection(GetMasterConnectionString(connectionString));
            ServerConnection serverConnection = new ServerConnection(connection);
            Server server = new Server(serverConnection);
            var database = server.Databases[builder.InitialCatalog];
            if (database is null)
            {
                return false;
            }
            if (database.Owner.ToLower() == userName.ToLower())
            {
                return true;
            }
            var user = database.Users.Cast<User>().Where(u => u.Name.ToLower() == userName.ToLower()).FirstOrDefault();
            return (user is not null && user.IsMember("db_owner"));
        }

        /// <summary>
        /// Enables the TCP protocol of the instance named in DataSource, pins it to tcpPort on the
        /// IPAll entry, and then restarts services through StartSqlServicesForRemoteConnections so
        /// the change takes effect.
        /// </summary>
        public static void EnableTcpIpProtocol(string connectionString, int tcpPort)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            // The instance is the text after the first backslash, or MSSQLSERVER without one;
            // "HOST\SQLEXPRESS" gives "SQLEXPRESS".
            var instanceName = builder.DataSource.Contains("\\") ? builder.DataSource.Substring(builder.DataSource.IndexOf('\\') + 1) : "MSSQLSERVER";

            // The computer name is the text before the first backslash, so this line needs a
            // DataSource of the form host\instance; "HOST\SQLEXPRESS" gives "HOST".
            ManagedComputer managedComputer = new ManagedComputer(builder.DataSource.Substring(0, builder.DataSource.IndexOf("\\")));
            // On a 64-bit operating system the 64-bit WMI provider is chosen.
            managedComputer.ConnectionSettings.ProviderArchitecture = Environment.Is64BitOperatingSystem ? ProviderArchitecture.Use64bit : ProviderArchitecture.Default;
            var instance = managedComputer.ServerInstances[instanceName];
            var tcpProtocol = instance.ServerProtocols["Tcp"];
            tcpProtocol.IsEnabled = true;
            var tcpIpAddress = instance.ServerProtocols["Tcp"].IPAddresses["IPAll"];
            var dynamicPorts = tcpIpAddress.IPAddressProperties["TcpDynamicPorts"];
            var enabledTcpPort = tcpIpAddress.IPAddressProperties["TcpPort"];
            // Only when both properties are writable is the dynamic port cleared and the fixed
            // port set; otherwise the protocol is still enabled with its existing port settings.
            if (dynamicPorts.Writable && enabledTcpPort.Writable)
            {
                dynamicPorts.Value = "";
                enabledTcpPort.Value = tcpPort.ToString();
            }
            // Alter writes the enabled flag and any port changes back through WMI.
            tcpProtocol.Alter();
            StartSqlServicesForRemoteConnections(instanceName, managedComputer);
        }

        /// <summary>
        /// Sets the SQL Browser service to start automatically and starts it, then stops and
        /// restarts the MSSQL$instance service. Each wait loop re-reads ServiceState with Refresh
        /// until the state is reached, so the call blocks until the service has fully stopped and
        /// then fully started.
        /// </summary>
        private static void StartSqlServicesForRemoteConnections(string instanceName, ManagedComputer mc)
        {
            var sqlBrowserService = mc.Services["SQLBrowser"];
            if (sqlBrowserService is null)
                throw new InvalidOperationException("SQL Server Browser Service is missing.");
            sqlBrowserService.StartMode = ServiceStartMode.Auto;
            sqlBrowserService.Alter();
            sqlBrowserService.Start();
            var service = mc.Services[String.Format("MSSQL${0}", instanceName)];
            service.Stop();
            while (service.ServiceState != ServiceState.Stopped)
            {
                service.Refresh();
            }
            service.Start();
            while (service.ServiceState != ServiceState.Running)
            {
                service.Refresh();
            }
        }

        /// <summary>
        /// Stops and restarts the MSSQL$ service for the instance in DataSource, waiting with the
        /// same Refresh loops; the host is taken from before the first backslash.
        /// </summary>
        public static void RestartSqlServerService(string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            var instanceName = builder.DataSource.Contains("\\") ? builder.DataSource.Substring(builder.DataSource.IndexOf('\\') + 1) : "MSSQLSERVER";
            var serviceName = String.Format("MSSQL${0}", instanceName);
            ManagedComputer managedComputer = new ManagedComputer(builder.DataSource.Substring(0, builder.DataSource.IndexOf("\\")));
            var service = managedComputer.Services[serviceName];
            service.Stop();
            while (service.ServiceState != ServiceState.Stopped)
            {
                service.Refresh();
            }
            service.Start();
            while (service.ServiceState != ServiceState.Running)
            {
                service.Refresh();
            }
        }

        /// <summary>
        /// Returns the service name for the instance in DataSource: "HOST" gives MSSQLSERVER and
        /// "HOST\SQLEXPRESS" gives MSSQL$SQLEXPRESS.
        /// </summary>
        public static string GetSqlServerInstanceNameFromConnectionString(this string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            var instanceName = builder.DataSource.Contains("\\") ? builder.DataSource.Substring(builder.DataSource.IndexOf('\\') + 1) : "MSSQLSERVER";
            var serviceName = instanceName == "MSSQLSERVER" ? instanceName : String.Format("MSSQL${0}", instanceName);
            return serviceName;
        }

        public static void StartSqlServerService(string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            var instanceName = builder.DataSource.Contains("\\") ? builder.DataSource.Substring(builder.DataSource.IndexOf('\\') + 1) : "MSSQLSERVER";
            var serviceName = String.Format("MSSQL${0}", instanceName);
            ManagedComputer managedComputer = new ManagedComputer(builder.DataSource.Substring(0, builder.DataSource.IndexOf("\\")));
            var service = managedComputer.Services[serviceName];

            // Any exception from Start or from the wait loop is swallowed, so the caller gets no
            // sign of failure.
            try
            {
                service.Start();
                while (service.ServiceState != ServiceState.Running)
                {
                    service.Refresh();
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Returns the leading part of DataSource up to the first backslash or comma, so
        /// "HOST\SQLEXPRESS,1433" gives "HOST"; a string the builder cannot parse gives null.
        /// </summary>
        public static string GetDataSourceName(this string connectionString)
        {
            Regex regex = new Regex(@"^[^\\,]+");

            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                string result = regex.Match(builder.DataSource).Value;

                return result;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Decides from text alone whether DataSource names this machine: a leading dot, "local"
        /// anywhere, or Environment.MachineName anywhere. The checks are case-sensitive, so
        /// "LOCALHOST" does not pass the "local" test. Empty or unparseable strings give false.
        /// </summary>
        public static bool IsCurrentMachineServer(this string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                return false;
            }

            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                var result = builder.DataSource.StartsWith(".") || builder.DataSource.Contains("local") || builder.DataSource.Contains(Environment.MachineName);
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsTcpIpProtocolEnabled(string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            // The instance name is the default instance when DataSource has no backslash. The WMI
            // query always targets the local computer.
            var instanceName = builder.DataSource.Contains("\\") ? builder.DataSource.Substring(builder.DataSource.IndexOf('\\') + 1) : "MSSQLSERVER";

            ManagedComputer managedComputer = new ManagedComputer { ConnectionSettings = { ProviderArchitecture = Environment.Is64BitOperatingSystem ? ProviderArchitecture.Use64bit : ProviderArchitecture.Default } };
            var result = managedComputer.ServerInstances[instanceName].ServerProtocols["Tcp"].IsEnabled;
            return result;
        }

        /// <summary>
        /// Wraps the connection string unchanged, catalog included, in an SMO Server for the caller
        /// to use.
        /// </summary>
        public static Server GetSqlServerFromConnectionString(string connectionString)
        {
            var result = new Server(new ServerConnection(new SqlConnection(connectionString)));
            return result;
        }

        /// <summary>
        /// Returns true once the connection opens; a failure does not return false but rethrows the
        /// exception. The finally block closes the connection before the using block disposes it.
        /// </summary>
        public static bool CanOpenConnection(this string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    return true;
                }
                catch (Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows in master.dbo.sysdatabases whose name equals databaseName, passed as a
        /// parameter, over a master connection. A null name is sent as an empty string; open and
        /// query errors are rethrown.
        /// </summary>
        public static bool DoesDatabaseExist(this string connectionString, string databaseName)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            var sql = "SELECT COUNT(*) from master.dbo.sysdatabases where name=@name";
            var masterConnectionString = GetMasterConnectionString(connectionString);
            using (var conn = new SqlConnection(masterConnectionString))
            {
                try
                {
                    conn.Open();
                    using (var cmd = new SqlCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@name", databaseName ?? string.Empty);
                        return ((int)cmd.ExecuteScalar() > 0);
                    }
                }
                catch (Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Finds databaseName among the server's databases after ToLower on both sides and returns
        /// whether its Status has the Normal flag, with the flag text in currentStatus. A missing
        /// database gives false and "Unknown".
        /// </summary>
        public static bool IsDatabaseOnline(this string connectionString, string databaseName, out string currentStatus)
        {
            var sqlServer = GetSqlServerFromConnectionString(connectionString);
            var builder = new SqlConnectionStringBuilder(connectionString);
            try
            {
                var database = sqlServer.Databases.Cast<Database>().Where(db => db.Name.ToLower() == databaseName.ToLower()).FirstOrDefault();
                if(database is not null)
                {
                    currentStatus = database.Status.ToString();
                    return database.Status.HasFlag(DatabaseStatus.Normal);
                }
                currentStatus = "Unknown";
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same lookup as IsDatabaseOnline, but true when Status has any of Suspect, EmergencyMode
        /// or RecoveryPending.
        /// </summary>
        public static bool IsDatabaseSuspect(this string connectionString, string databaseName, out string currentStatus)
        {
            var sqlServer = GetSqlServerFromConnectionString(connectionString);
            var builder = new SqlConnectionStringBuilder(connectionString);
            try
            {
                var database = sqlServer.Databases.Cast<Database>().Where(db => db.Name.ToLower() == databaseName.ToLower()).FirstOrDefault();
                if (database is not null)
                {
                    currentStatus = database.Status.ToString();
                    return database.Status.HasFlag(DatabaseStatus.Suspect) || database.Status.HasFlag(DatabaseStatus.EmergencyMode) || database.Status.HasFlag(DatabaseStatus.RecoveryPending);
                }
                currentStatus = "Unknown";
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Calls SetOnline on the matching database and returns true, or false when no name matches
        /// after ToLower; errors are rethrown.
        /// </summary>
        public static bool SetDatabaseOnline(this string connectionString, string databaseName)
        {
            var sqlServer = GetSqlServerFromConnectionString(connectionString);
            try
            {
                var database = sqlServer.Databases.Cast<Database>().Where(db => db.Name.ToLower() == databaseName.ToLower()).FirstOrDefault();
                if (database is not null)
                {
                    database.SetOnline();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs sqlCommandText as given, with no parameters, and returns the first column of the
        /// first row, or null when there are no rows. The finally block closes the connection
        /// whether or not the command succeeds.
        /// </summary>
        public static object ExecuteScalar(this string connectionString, string sqlCommandText)
        {
            var connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sqlCommandText;
                    return command.ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the string with ConnectTimeout set to connectTimeout seconds, 15 unless given;
        /// other keys are kept.
        /// </summary>
        public static string EnsureConnectionStringTimeout(this string connectionString, int connectTimeout = 15)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            builder.ConnectTimeout = connectTimeout;
            return builder.ConnectionString;
        }

        public static bool IsConnectionStringIntegratedSecurity(this string connectionString)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            return builder.IntegratedSecurity;
        }

        public static string GetConnectionStringDatabaseName(this string connectionString)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            return builder.InitialCatalog;
        }

        /// <summary>
        /// Returns the string with InitialCatalog replaced by databaseName, leaving credentials and
        /// other keys as they were.
        /// </summary>
        public static string ReplaceConnectionStringDatabase(string connectionString, string databaseName)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            builder.InitialCatalog = databaseName;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Switches the string to SQL authentication as sa with saPassword and sets the timeout;
        /// the catalog is kept.
        /// </summary>
        public static string GetSaConnectionString(string connectionString, string saPassword, int connectTimeout = 15)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            builder.IntegratedSecurity = false;
            builder.UserID = "sa";
            builder.Password = saPassword;
            builder.ConnectTimeout = connectTimeout;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Points the string at master with the given timeout. Several server-level methods here
        /// use it so they can connect even when the target catalog is missing.
        /// </summary>
        public static string GetMasterConnectionString(this string connectionString, int connectTimeout = 15)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            builder.InitialCatalog = "master";
            builder.ConnectTimeout = connectTimeout;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Combines the two helpers above: master catalog, sa credentials and the timeout.
        /// </summary>
        public static string GetMasterSaConnectionString(this string connectionString, string saPassword, int connectTimeout = 15)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            builder.InitialCatalog = "master";
            builder.IntegratedSecurity = false;
            builder.UserID = "sa";
            builder.Password = saPassword;
            builder.ConnectTimeout = connectTimeout;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Sets filestream_access_level to 2 and applies it with RECONFIGURE in one batch run on
        /// master; level 2 allows both Transact-SQL and Win32 streaming access.
        /// </summary>
        public static void EnableFileStream(string connectionString)
        {
            var restartsqlCommand2 = "EXEC sp_configure filestream_access_level, 2\r\nRECONFIGURE";

            using (var sqlCommand = new SqlCommand(restartsqlCommand2) { Connection = new SqlConnection(GetMasterConnectionString(connectionString)) })
            {
                sqlCommand.Connection.Open();
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Connection.Close();
            }
        }
    }
}
