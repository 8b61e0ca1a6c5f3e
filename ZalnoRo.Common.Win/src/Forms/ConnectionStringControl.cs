/*
 * Lets a user edit a SQL Server connection string through server, authentication, user, password
 * and database editors, converting both ways through one shared SqlConnectionStringBuilder.
 * Setting ConnectionString parses it into the editors, and reading it rebuilds a string from the
 * editors' current text. TestConnection opens a connection with that rebuilt string and reports
 * the exception message on failure. Validating handlers mark empty required editors through the
 * error provider.
 */
using Microsoft.Data.SqlClient;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#pragma warning disable IDE1006
namespace ZalnoRo.Common.Win.Forms {
	public partial class ConnectionStringControl: UserControl {
		public SqlAuthenticationType AuthenticationType {
			get;
			set;
		}
		public string ConnectionString {
			get { return GetFormConnectionString(); }
			set { SetFormConnectionString(value); }
		}
		public string ServerName {
			get;
			set;
		}
		public string UserName {
			get;
			set;
		}
		public string Password {
			get;
			set;
		}
		public string DatabaseName {
			get;
			set;
		}

		SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder();

		public ConnectionStringControl() {
			InitializeComponent();
		}
		private void comboBoxEditSqlAuthentication_EditValueChanged(object sender, EventArgs e) {
			// Index 0 is Windows Authentication and 1 is SQL Server Authentication, matching the
			// order the items were added, so the credential editors are enabled only for the
			// second.
			textEditSqlUsername.Enabled = textEditSqlPassword.Enabled = comboBoxEditSqlAuthentication.SelectedIndex == 1;
		}
		void SetFormConnectionString(string connectionString) {
			if(!string.IsNullOrEmpty(connectionString)) {
				// Clearing first stops keys left from an earlier string from carrying over into
				// this parse.
				sqlConnectionStringBuilder.Clear();
				sqlConnectionStringBuilder.ConnectionString = connectionString;
				textEditSqlServerName.Text = sqlConnectionStringBuilder.DataSource;
				textEditSqlDatabaseName.Text = sqlConnectionStringBuilder.InitialCatalog;
				comboBoxEditSqlAuthentication.SelectedIndex = sqlConnectionStringBuilder.IntegratedSecurity ? 0 : 1;
				textEditSqlUsername.Text = sqlConnectionStringBuilder.UserID;
				textEditSqlPassword.Text = sqlConnectionStringBuilder.Password;
			}
		}
		string GetFormConnectionString() {
			sqlConnectionStringBuilder.Clear();
			// Whitespace and single or double quotes are removed, so " my server'" becomes
			// "myserver".
			sqlConnectionStringBuilder.DataSource = Regex.Replace(textEditSqlServerName.Text, @"[\s\'\""]", "");
			sqlConnectionStringBuilder.InitialCatalog = textEditSqlDatabaseName.Text;
			sqlConnectionStringBuilder.IntegratedSecurity = comboBoxEditSqlAuthentication.SelectedIndex == 0;
			// With pooling off, disposing the test connection really closes it instead of
			// returning it to a pool.
			sqlConnectionStringBuilder.Pooling = false;
			if(comboBoxEditSqlAuthentication.SelectedIndex == 1) {
				sqlConnectionStringBuilder.PersistSecurityInfo = true;
				sqlConnectionStringBuilder.UserID = textEditSqlUsername.Text;
				sqlConnectionStringBuilder.Password = textEditSqlPassword.Text;
			}
			return sqlConnectionStringBuilder.ConnectionString;
		}
		private void textEditSqlServerName_Validating(object sender, CancelEventArgs e) {
			// Setting e.Cancel keeps focus in the editor; a later non-empty value does not remove
			// the mark, which stays until ClearErrors.
			if(string.IsNullOrEmpty(textEditSqlServerName.Text)) {
				dxErrorProvider1.SetError(textEditSqlServerName, "Server name is required");
				e.Cancel = true;
			}
		}
		private void textEditSqlDatabaseName_Validating(object sender, CancelEventArgs e) {
			if(string.IsNullOrEmpty(textEditSqlDatabaseName.Text)) {
				dxErrorProvider1.SetError(textEditSqlDatabaseName, "Database name is required");
				e.Cancel = true;
			}
		}
		private void textEditSqlUsername_Validating(object sender, CancelEventArgs e) {
			if(string.IsNullOrEmpty(textEditSqlUsername.Text)) {
				dxErrorProvider1.SetError(textEditSqlUsername, "User name is required");
				e.Cancel = true;
			}
		}
		public void ClearErrors() {
			dxErrorProvider1.ClearErrors();
		}
		public bool TestConnection(out string connectionError) {
			connectionError = null;
			try {
				Cursor = Cursors.WaitCursor;
				using(SqlConnection connection = new SqlConnection(GetFormConnectionString())) {
					connection.Open();
				}
			}
			catch(Exception ex) {
				connectionError = ex.Message;
				return false;
			}
			finally {
				// Runs whether Open succeeds or throws, so the wait cursor is always reset.
				Cursor = Cursors.Default;
			}
			return true;
		}
	}
}
