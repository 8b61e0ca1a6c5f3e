/*
 * Checks the connection-string extension methods and the DatabaseBackupInfo parser against fixed
 * strings, without opening any database. Most results are parsed back through
 * SqlConnectionStringBuilder, so key order and spelling don't affect the checks. The only
 * exception is ConnectionStringWithoutCatalog, which is compared as raw text. The tests share
 * nothing but one constant, so they can run in any order.
 */
using System;
using Microsoft.Data.SqlClient;
using Xunit;
using ZalnoRo.SqlServer;

namespace ZalnoRo.Tests.SqlServer
{
	public class SqlToolsTests
	{
		/// <summary>
		/// Shared input for every test: a named instance with a port, a catalog, SQL login
		/// credentials and a timeout of 30.
		/// </summary>
		private const string AppConnection = @"Data Source=PC1\SQLEXPRESS,1433;Initial Catalog=Studio;User ID=zalnoro;Password=p;Connect Timeout=30";

		[Fact]
		public void ConnectionStringHelpers_DeriveNamesAndRedirectedStrings()
		{
			Assert.Equal("Studio", AppConnection.GetConnectionStringDatabaseName());
			Assert.Equal("PC1", AppConnection.GetDataSourceName());
			// A named instance after the backslash maps to the MSSQL$ service-name form. A bare
			// host maps to the default service name.
			Assert.Equal("MSSQL$SQLEXPRESS", @"Data Source=PC1\SQLEXPRESS;Initial Catalog=Studio".GetSqlServerInstanceNameFromConnectionString());
			Assert.Equal("MSSQLSERVER", "Data Source=PC1;Initial Catalog=Studio".GetSqlServerInstanceNameFromConnectionString());
			Assert.False(AppConnection.IsConnectionStringIntegratedSecurity());
			Assert.True("Data Source=.;Integrated Security=True".IsConnectionStringIntegratedSecurity());
			// The original timeout of 30 comes back as 5, so the helper replaces an existing
			// timeout rather than only raising a low one.
			Assert.Equal(5, new SqlConnectionStringBuilder(AppConnection.EnsureConnectionStringTimeout(5)).ConnectTimeout);

			var master = new SqlConnectionStringBuilder(AppConnection.GetMasterConnectionString());
			Assert.Equal("master", master.InitialCatalog);
			Assert.Equal("zalnoro", master.UserID);
			// The master string keeps the caller's own login but carries a timeout of 15, not the
			// 30 it was given.
			Assert.Equal(15, master.ConnectTimeout);

			var sa = new SqlConnectionStringBuilder(AppConnection.GetMasterSaConnectionString("secret"));
			Assert.Equal("master", sa.InitialCatalog);
			Assert.Equal("sa", sa.UserID);
			Assert.Equal("secret", sa.Password);
			// The sa variant swaps in the sa login and the given password, and turns integrated
			// security off.
			Assert.False(sa.IntegratedSecurity);

			// Unlike the master helpers, GetSaConnectionString keeps the original catalog and
			// takes its timeout as an argument. It works even when the source string uses
			// integrated security.
			var saOnCatalog = new SqlConnectionStringBuilder(SqlTools.GetSaConnectionString("Data Source=.;Initial Catalog=Studio;Integrated Security=True", "s", 7));
			Assert.Equal("Studio", saOnCatalog.InitialCatalog);
			Assert.Equal(7, saOnCatalog.ConnectTimeout);
			Assert.Equal("Other", new SqlConnectionStringBuilder(SqlTools.ReplaceConnectionStringDatabase(AppConnection, "Other")).InitialCatalog);
		}

		[Fact]
		public void CurrentMachineCheck_AcceptsLocalNamesAndRejectsOthers()
		{
			// The dot, (local) and this machine's own name, with or without an instance, all count
			// as local. Another host, null and unparseable text do not.
			Assert.True(@"Data Source=.\SQLEXPRESS".IsCurrentMachineServer());
			Assert.True("Data Source=(local)".IsCurrentMachineServer());
			Assert.True(("Data Source=" + Environment.MachineName + @"\SQLEXPRESS").IsCurrentMachineServer());
			Assert.False(@"Data Source=OTHERHOST\SQLEXPRESS".IsCurrentMachineServer());
			Assert.False(((string)null).IsCurrentMachineServer());
			Assert.False("not a connection string".IsCurrentMachineServer());
			// For text that isn't a connection string, GetDataSourceName returns null instead of
			// throwing.
			Assert.Null("not a connection string".GetDataSourceName());
		}

		[Fact]
		public void DatabaseBackupInfo_ParsesCatalogAndCredentials()
		{
			var info = DatabaseBackupInfo.FillDatabaseInfo(AppConnection);
			Assert.Equal("Studio", info.DatabaseName);
			// Only the catalog pair and its semicolon are cut out; every other key keeps its place
			// and spelling, which is why a plain string compare works.
			Assert.Equal(@"Data Source=PC1\SQLEXPRESS,1433;User ID=zalnoro;Password=p;Connect Timeout=30", info.ConnectionStringWithoutCatalog);
			Assert.Equal("zalnoro", info.UserName);
			Assert.Equal("p", info.Password);

			var integrated = DatabaseBackupInfo.FillDatabaseInfo(@"Data Source=.;Integrated Security=True");
			// With no catalog and no user in the string, the fields come back as empty strings,
			// not null.
			Assert.Equal(string.Empty, integrated.DatabaseName);
			Assert.Equal(string.Empty, integrated.UserName);

			// The RENSATIX.SqlServer parser must give the same remainder for the same input.
			var other = RENSATIX.SqlServer.DatabaseBackupInfo.FillDatabaseInfo(AppConnection);
			Assert.Equal(info.ConnectionStringWithoutCatalog, other.ConnectionStringWithoutCatalog);

			// A catalog given last, with no closing semicolon.
			var last = DatabaseBackupInfo.FillDatabaseInfo("Data Source=.;User ID=zalnoro;Password=p;Initial Catalog=Studio");
			Assert.Equal("Studio", last.DatabaseName);
			// With the catalog pair last, the semicolon before it stays, so the remainder ends in
			// ';'.
			Assert.Equal("Data Source=.;User ID=zalnoro;Password=p;", last.ConnectionStringWithoutCatalog);
			// Feeding the rebuilt ConnectionString to the other parser must give the same split,
			// so the two parsers agree on output as well as input.
			var otherLast = RENSATIX.SqlServer.DatabaseBackupInfo.FillDatabaseInfo(last.ConnectionString);
			Assert.Equal(last.DatabaseName, otherLast.DatabaseName);
			Assert.Equal(last.ConnectionStringWithoutCatalog, otherLast.ConnectionStringWithoutCatalog);
		}
	}
}
