/*
 * Runs maintenance and recovery commands against one SQL Server database, one command set per
 * button on the form. Each handler reads its target from the form's text boxes when it is clicked.
 * Attach, shrink, drop, online and offline build an SMO Server from the server-name box, while the
 * rest open a ServerConnection from the connection-string box, so the two boxes can point at
 * different servers. Database names are spliced into T-SQL through the two escaping helpers, and
 * each handler catches every exception and shows its message. Several commands need a prior
 * database state, such as single-user mode before a DBCC repair; only the suspect-database
 * sequence sets that order itself.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using System.Collections.Specialized;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace ZalnoRo.AdvancedDB {
	public partial class RepairForm : Form {

		public RepairForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Doubles each closing bracket so the name can sit inside [ ] in T-SQL; for example a]b
		/// becomes a]]b and is written as [a]]b]. It only works where the caller adds the
		/// surrounding brackets itself.
		/// </summary>
		private static string EscapeIdentifier(string name) {
			return name.Replace("]", "]]");
		}

		/// <summary>
		/// Doubles each single quote for use inside a quoted T-SQL string, so O'Neil becomes
		/// O''Neil. Only the shrink command uses it, because it passes the name as a string
		/// literal.
		/// </summary>
		private static string EscapeLiteral(string value) {
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Parses the connection-string box with SqlConnectionStringBuilder, which throws on
		/// malformed text. When asked, it replaces Initial Catalog with the database-name box so
		/// later statements run inside that database. Only the user-drop handler asks for the
		/// catalog; the other handlers pass the box text straight to SqlConnection.
		/// </summary>
		private string GetConnectionString(bool useDatabaseNameAsInitialCatalog) {
			SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(this.textBoxConnectionString.Text);
			if (useDatabaseNameAsInitialCatalog) {
				sb.InitialCatalog = this.textBoxDBName.Text;
			}
			return sb.ConnectionString;
		}

		private void buttonAttach_Click(object sender, EventArgs e) {

			if (string.IsNullOrEmpty(this.textBoxServerName.Text) || string.IsNullOrEmpty(this.textBoxDBName.Text)) {
				MessageBox.Show("Server and Database Name are required.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The server comes from the name box, not the connection string, so SMO connects with
			// its own defaults.
			Server dbServer = new Server(this.textBoxServerName.Text);
			StringCollection filesCollection = new StringCollection();
			string dbFileName = null;
			OpenFileDialog dbFiledlg = new OpenFileDialog();
			dbFiledlg.Filter = "SQL Server Database Primary Data File|*.mdf";
			// Cancelling either file dialog ends the handler before anything is attached.
			if (dbFiledlg.ShowDialog() == DialogResult.OK)
				dbFileName = dbFiledlg.FileName;
			else
				return;

			string logFileName = null;
			OpenFileDialog logFiledlg = new OpenFileDialog();
			logFiledlg.Filter = "SQL Server Database Transaction Log File|*.ldf";
			if (logFiledlg.ShowDialog() == DialogResult.OK)
				logFileName = logFiledlg.FileName;
			else
				return;

			if (!string.IsNullOrEmpty(dbFileName) && !string.IsNullOrEmpty(logFileName)) {
				// The primary data file is added ahead of the log file, and the pair goes to SMO's
				// AttachDatabase under the name in the database box.
				filesCollection.Add(dbFileName);
				filesCollection.Add(logFileName);
				try {
					dbServer.AttachDatabase(this.textBoxDBName.Text, filesCollection);
					MessageBox.Show("Attached DB", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception x) {
					MessageBox.Show(x.Message, x.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void buttonShrink_Click(object sender, EventArgs e) {

			if (string.IsNullOrEmpty(this.textBoxServerName.Text) || string.IsNullOrEmpty(this.textBoxDBName.Text)) {
				MessageBox.Show("Server and Database Name are required.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			this.Cursor = Cursors.WaitCursor;

			Server dbServer = new Server(this.textBoxServerName.Text);
			Database db = new Database(dbServer, this.textBoxDBName.Text);

			try {
				// Single-user mode with ROLLBACK IMMEDIATE rolls back and disconnects other
				// sessions before the shrink. If this statement throws, the nested block is
				// skipped and multi-user mode is not set again.
				db.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeIdentifier(this.textBoxDBName.Text)));
				try {
					// Target percent 0 asks the shrink to keep no free space beyond what the files
					// need. The name is a quoted literal here, which is why EscapeLiteral is used
					// instead of brackets.
					db.ExecuteNonQuery(string.Format("DBCC SHRINKDATABASE ('{0}', 0)", EscapeLiteral(this.textBoxDBName.Text)));
				}
				finally {
					// Runs whether or not the shrink succeeds, returning the database to
					// multi-user. An exception here replaces any thrown by the shrink and skips
					// the success message.
					db.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET MULTI_USER", EscapeIdentifier(this.textBoxDBName.Text)));
				}
				MessageBox.Show("Shrink DB Success", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception x) {
				MessageBox.Show(x.Message, x.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally {
				// Closes the SMO connection and restores the cursor on every path.
				dbServer.ConnectionContext.Disconnect();
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonDrop_Click(object sender, EventArgs e) {

			if (string.IsNullOrEmpty(this.textBoxServerName.Text) || string.IsNullOrEmpty(this.textBoxDBName.Text)) {
				MessageBox.Show("Server and Database Name are required.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Five confirmations, each defaulting to No, guard the drop. A No answer to the first,
			// second, third or fifth ends the handler.
			if (MessageBox.Show("ARE YOU SURE YOU WANT TO DROP AND DELETE THE DATABASE???",
								"WARNING",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;

			if (MessageBox.Show("ARE YOU REALLY SURE???",
								"WARNING",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;

			if (MessageBox.Show("SUPER SURE???",
								"WARNING",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;

			// This check is inverted: only a No answer continues, and Yes aborts the drop.
			if (MessageBox.Show("JUST TO MAKE SURE YOU'RE PAYING ATTENTION, CLICK NO.",
								"WARNING",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) != DialogResult.No)
				return;

			if (MessageBox.Show("THIS IS SERIOUSLY THE LAST TIME I'LL ASK. DO YOU WANT TO DELETE THE DATABASE???",
								"WARNING",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;

			try {

				Server dbServer = new Server(this.textBoxServerName.Text);
				// SMO's KillDatabase drops the database named in the box on the server from the
				// name box. No SQL text is built here, so no escaping is applied.
				dbServer.KillDatabase(this.textBoxDBName.Text);
				MessageBox.Show("Delete DB Success", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception x) {
				MessageBox.Show(x.Message, x.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void buttonOnline_Click(object sender, EventArgs e) {
			// Unlike attach, shrink and drop, this handler has no required-field check, so an
			// empty name fails inside SMO and only the bare message is shown.
			try {
				
				this.Cursor = Cursors.WaitCursor;

				Server dbServer = new Server(this.textBoxServerName.Text);
				Database db = new Database(dbServer, this.textBoxDBName.Text);
				db.SetOnline();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonOffline_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				Server dbServer = new Server(this.textBoxServerName.Text);
				Database db = new Database(dbServer, this.textBoxDBName.Text);
				// Follows the same pattern as bringing the database online, but calls SetOffline.
				db.SetOffline();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonResetStatus_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				// ServerConnection wraps the raw connection from the box, and the database name is
				// passed to sp_resetstatus as a bracketed argument.
				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);
				serverConn.ExecuteNonQuery(string.Format("EXEC sp_resetstatus [{0}]", EscapeIdentifier(this.textBoxDBName.Text)));
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				// When an inner exception is attached, its message is shown in a second box,
				// because SMO errors can carry the server's text there.
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonSingleUser_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// Needed before the DBCC repair buttons, since SQL Server accepts repair options
				// only in single-user mode.
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonSetMultiUser_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// Reverses Set Single User once repairs are finished.
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET MULTI_USER", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonSetEmergency_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// EMERGENCY mode lets a database marked suspect be opened for checking. It is also
				// the second step of the recovery sequence below.
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET EMERGENCY", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonCheckDB_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// Runs a check with no repair option, so data is not changed. Errors reported by
				// the server reach the catch block below.
				serverConn.ExecuteNonQuery(string.Format("DBCC checkdb([{0}])", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonCheckDBAllowDataLoss_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// This repair may discard data. SQL Server requires single-user mode first, and
				// this handler does not set it.
				serverConn.ExecuteNonQuery(string.Format("DBCC checkdb([{0}], REPAIR_ALLOW_DATA_LOSS)", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void RepairForm_Load(object sender, EventArgs e) {

		}

		/// <summary>
		/// Chains the individual buttons into one pass: reset status, emergency mode, a plain
		/// check, single-user mode, the data-loss repair, then multi-user. Each statement runs only
		/// if the previous one succeeded, so a failure leaves the database in whatever state the
		/// last completed step set.
		/// </summary>
		private void buttonRevocerSuspectDatabase_Click(object sender, EventArgs e) {

			// Holds the name of the statement in progress so the error message can say which step
			// failed.
			string step = null;

			try {

				this.Cursor = Cursors.WaitCursor;

				step = "initialize connection";
				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				step = "sp_resetstatus"; 
				serverConn.ExecuteNonQuery(string.Format("EXEC sp_resetstatus [{0}]", EscapeIdentifier(this.textBoxDBName.Text)));

				step = "set emergency";
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET EMERGENCY", EscapeIdentifier(this.textBoxDBName.Text)));

				step = "check db";
				serverConn.ExecuteNonQuery(string.Format("DBCC CHECKDB([{0}])", EscapeIdentifier(this.textBoxDBName.Text)));

				step = "set single user";
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeIdentifier(this.textBoxDBName.Text)));

				step = "check db repair";
				serverConn.ExecuteNonQuery(string.Format("DBCC CHECKDB([{0}], REPAIR_ALLOW_DATA_LOSS)", EscapeIdentifier(this.textBoxDBName.Text)));

				step = "set multi user";
				serverConn.ExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET MULTI_USER", EscapeIdentifier(this.textBoxDBName.Text)));

				MessageBox.Show("finished without errors.");
			}
			catch (Exception x) {
				// For example, if the repair fails, the box reads "step check db repair failed"
				// followed by the server's message.
				MessageBox.Show(string.Format("step {0} failed\r\n{1}", step, x.Message));
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonDropZalnoRoUser_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				// Uses the database name as Initial Catalog, because dropping a user applies to
				// the current database while dropping a login applies server-wide.
				SqlConnection sqlConnection = new SqlConnection(this.GetConnectionString(true));
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// Both statements pass ContinueOnError to SMO. The login is dropped before the
				// database user of the same name.
				serverConn.ExecuteNonQuery("drop login [zalnoro]", ExecutionTypes.ContinueOnError);
				serverConn.ExecuteNonQuery("drop user [zalnoro]", ExecutionTypes.ContinueOnError);

				serverConn.Disconnect();
				MessageBox.Show("OK");
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonCheckDBRepairRebuild_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// REPAIR_REBUILD follows the same single-statement pattern as the other DBCC
				// buttons and also needs single-user mode first.
				serverConn.ExecuteNonQuery(string.Format("DBCC checkdb([{0}], REPAIR_REBUILD)", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void buttonCheckDBRepairFast_Click(object sender, EventArgs e) {
			try {

				this.Cursor = Cursors.WaitCursor;

				SqlConnection sqlConnection = new SqlConnection(this.textBoxConnectionString.Text);
				ServerConnection serverConn = new ServerConnection(sqlConnection);

				// REPAIR_FAST has the same single-user precondition. Disconnect is reached only
				// when the statement does not throw.
				serverConn.ExecuteNonQuery(string.Format("DBCC checkdb([{0}], REPAIR_FAST)", EscapeIdentifier(this.textBoxDBName.Text)));

				serverConn.Disconnect();
			}
			catch (Exception x) {
				MessageBox.Show(x.Message);
				if (x.InnerException != null) {
					MessageBox.Show(x.InnerException.Message);
				}
			}
			finally {
				this.Cursor = Cursors.Default;
			}
		}
	}
}
