using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Xunit;
using ZalnoRo.SqlServer;

namespace ZalnoRo.Tests.SqlServer
{
	public class SqlToolsTests
	{
		private const string AppConnection = @"Data Source=PC1\SQLEXPRESS,1433;Initial Catalog=Studio;User ID=zalnoro;Password=p;Connect Timeout=30";

		[Fact]
		public void ConnectionStringHelpers_DeriveNamesAndRedirectedStrings()
		{
			Assert.Equal("Studio", AppConnection.GetConnectionStringDatabaseName());
			Assert.Equal("PC1", AppConnection.GetDataSourceName());
			Assert.Equal("MSSQL$SQLEXPRESS", @"Data Source=PC1\SQLEXPRESS;Initial Catalog=Studio".GetSqlServerInstanceNameFromConnectionString());
			Assert.Equal("MSSQL$MSSQLSERVER", "Data Source=PC1;Initial Catalog=Studio".GetSqlServerInstanceNameFromConnectionString());
			Assert.False(AppConnection.IsConnectionStringIntegratedSecurity());
			Assert.True("Data Source=.;Integrated Security=True".IsConnectionStringIntegratedSecurity());
			Assert.Equal(5, new SqlConnectionStringBuilder(AppConnection.EnsureConnectionStringTimeout(5)).ConnectTimeout);

			var master = new SqlConnectionStringBuilder(AppConnection.GetMasterConnectionString());
			Assert.Equal("master", master.InitialCatalog);
			Assert.Equal("zalnoro", master.UserID);
			Assert.Equal(15, master.ConnectTimeout);

			var sa = new SqlConnectionStringBuilder(AppConnection.GetMasterSaConnectionString("secret"));
			Assert.Equal("master", sa.InitialCatalog);
			Assert.Equal("sa", sa.UserID);
			Assert.Equal("secret", sa.Password);
			Assert.False(sa.IntegratedSecurity);

			var saOnCatalog = new SqlConnectionStringBuilder(SqlTools.GetSaConnectionString("Data Source=.;Initial Catalog=Studio;Integrated Security=True", "s", 7));
			Assert.Equal("Studio", saOnCatalog.InitialCatalog);
			Assert.Equal(7, saOnCatalog.ConnectTimeout);
			Assert.Equal("Other", new SqlConnectionStringBuilder(SqlTools.ReplaceConnectionStringDatabase(AppConnection, "Other")).InitialCatalog);
		}

		[Fact]
		public void CurrentMachineCheck_AcceptsLocalNamesAndRejectsOthers()
		{
			Assert.True(@"Data Source=.\SQLEXPRESS".IsCurrentMachineServer());
			Assert.True("Data Source=(local)".IsCurrentMachineServer());
			Assert.True(("Data Source=" + Environment.MachineName + @"\SQLEXPRESS").IsCurrentMachineServer());
			Assert.False(@"Data Source=OTHERHOST\SQLEXPRESS".IsCurrentMachineServer());
			Assert.False(((string)null).IsCurrentMachineServer());
			Assert.False("not a connection string".IsCurrentMachineServer());
			Assert.Null("not a connection string".GetDataSourceName());
		}

		[Fact]
		public void DatabaseBackupInfo_ParsesCatalogAndCredentials()
		{
			var info = DatabaseBackupInfo.FillDatabaseInfo(AppConnection);
			Assert.Equal("Studio", info.DatabaseName);
			Assert.Equal(@"Data Source=PC1\SQLEXPRESS,1433;User ID=zalnoro;Password=p;Connect Timeout=30", info.ConnectionStringWithoutCatalog);
			Assert.Equal("zalnoro", info.UserName);
			Assert.Equal("p;Connect Timeout=30", info.Password);

			var integrated = DatabaseBackupInfo.FillDatabaseInfo(@"Data Source=.;Integrated Security=True");
			Assert.Equal(string.Empty, integrated.DatabaseName);
			Assert.Equal(string.Empty, integrated.UserName);

			var other = RENSATIX.SqlServer.DatabaseBackupInfo.FillDatabaseInfo(AppConnection);
			Assert.Equal(info.ConnectionStringWithoutCatalog, other.ConnectionStringWithoutCatalog);
		}

		[Fact]
		public void SqlLoginAttempt_EndsInTheServicesErrorHandling_AndTheServiceGoesOn()
		{
			// The backup service runs from a folder of its own (its libraries found in the tests'
			// folder) with a SQL login on a port where nothing listens; with no backup recorded and
			// no settings, a backup is due at once.
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sql-login-" + Guid.NewGuid().ToString("N"))).FullName;
			File.Copy(Path.Combine(bin, "ZalnoRo.Services.Backup.exe"), Path.Combine(folder, "ZalnoRo.Services.Backup.exe"));
			File.WriteAllText(Path.Combine(folder, "ZalnoRo.Services.Backup.exe.config"), File.ReadAllText(Path.Combine(bin, "ZalnoRo.Services.Backup.exe.config"))
				.Replace(@"(local)\ZALNORO", "127.0.0.1,1").Replace("Integrated Security=True", "User ID=studio;Password=secret;Connect Timeout=2"));
			string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
			var saved = new[] { "BackupStatus.json", "BackupServiceConfiguration.json" }.ToDictionary(f => Path.Combine(settings, f), f => File.Exists(Path.Combine(settings, f)) ? File.ReadAllBytes(Path.Combine(settings, f)) : null);
			foreach (string file in saved.Keys) File.Delete(file);
			try
			{
				var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ZalnoRo.Services.Backup.exe") + "\"")
				{
					UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
				};
				start.EnvironmentVariables["MONO_PATH"] = bin;
				using (var process = Process.Start(start))
				{
					var stopped = Task.Run(() => { string line; while ((line = process.StandardOutput.ReadLine()) != null && line != "Stopped.") { } return line; });
					Assert.True(stopped.Wait(60000) && stopped.Result != null, "the failed backup stops the worker");
					process.StandardInput.WriteLine();
					Assert.True(process.WaitForExit(30000), "Enter ends console mode");
					Assert.Equal(0, process.ExitCode);
				}
				Assert.Contains("Backup failed for Server '127.0.0.1,1'", File.ReadAllText(Path.Combine(folder, "Logs", "backup.log")));
			}
			finally
			{
				foreach (var file in saved)
					if (file.Value != null) File.WriteAllBytes(file.Key, file.Value); else File.Delete(file.Key);
				Directory.Delete(folder, true);
			}
		}
	}
}
