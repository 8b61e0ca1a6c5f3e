/*
 * Diagnoses why the application cannot reach its SQL Server database, shows the finding in a form,
 * and offers or performs a fix. The constructor derives the server, database, instance and admin
 * connection strings, then starts a test pass on a BackgroundWorker. DoWork runs the checks in a
 * fixed order and stops at the first failure, storing a ConnectionIssue in the result; a null
 * result means every check passed. The completion handler shows the diagnosis, wires the fix
 * button for that issue type and may click it itself when autoFix is set. Each fix runs on its own
 * worker and then starts another test pass, so the cycle repeats until no issue remains, which
 * restarts the application after five seconds.
 */
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors;
using RENSATIX.Net.Network;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Helpers;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using Label = DevExpress.XtraEditors.LabelControl;
using ZalnoRo.SqlServer;
using ZalnoRo.ExpressApp.Module;
using Microsoft.Data.SqlClient;
using System.Data;

namespace ZalnoRo.Common.Win.Forms
{
	public partial class ConnectionHealthInspector : XtraForm
	{
		/// <summary>
		/// Delegates used with Invoke to run the progress-panel helpers again on the UI thread when
		/// they are called from another thread.
		/// </summary>
		public delegate void StartProgressPanelDelagate();
		public delegate void SetProgressPanelDelagate(string description, string caption);

		/// <summary>
		/// Original connection string used by the application.
		/// </summary>
		private readonly string originalConnectionString;

		/// <summary>
		/// Alternate master connection string used to diagnose or troubleshoot connection issues.
		/// </summary>
		private string masterConnectionString;

		/// <summary>
		/// Shown in full by double-clicking the picture or pressing 'i' on the progress panel.
		/// </summary>
		private readonly Exception originalException;
		private readonly string databaseName;
		/// <summary>
		/// Holds the designer's summary text with its three placeholders (diagnosis, problem,
		/// treatment), captured before the label is first overwritten so each pass can format it
		/// again.
		/// </summary>
		private readonly string defaultSummaryLabelText;
		private readonly string serverName;
		private readonly string sqlInstanceName;
		/// <summary>
		/// Chooses the checks: on the server the local service and admin logins are tested; on a
		/// client, host-name resolution is tested instead.
		/// </summary>
		private readonly bool isServer;
		/// <summary>
		/// Cleared when an automatic fix fails to clear its issue, so later passes wait for the
		/// user.
		/// </summary>
		private bool autoFix;
		/// <summary>
		/// Counted in the completion handler; any value above zero switches the caption to the
		/// follow-up wording.
		/// </summary>
		private int testsRun = 0;
		/// <summary>
		/// Candidate admin connection strings, tried in order on the server; the first that opens
		/// replaces masterConnectionString.
		/// </summary>
		private readonly string[] testMasterConnectionStrings;
		/// <summary>
		/// The fix handler attached in the last pass, kept so the next pass can detach it before
		/// wiring a new one.
		/// </summary>
		private EventHandler currentFixClickEvent;
		/// <summary>
		/// Exception from the last test pass, shown in full when the summary label is clicked.
		/// </summary>
		private Exception testException;
		/// <summary>
		/// Set when an elevated restart begins, so closing the form does not call Application.Exit
		/// a second time.
		/// </summary>
		private bool restarting;
		/// <summary>
		/// Issue type of the last automatic fix; if the next pass reports the same type, the fix
		/// did not work.
		/// </summary>
		private ConnectionIssueType? lastAutoFixIssueType;

		/// <summary>
		/// Builds the controls only; the public constructor chains to this before touching any
		/// control.
		/// </summary>
		protected ConnectionHealthInspector()
		{
			InitializeComponent();
		}

		/// <summary>
		/// All state is set and the first test pass is started here, so the worker is already
		/// running when the caller shows the form.
		/// </summary>
		public ConnectionHealthInspector(Exception originalException, string connectionString, bool autoFix = true) : this()
		{
			// Must be read before any pass writes a diagnosis into the label.
			defaultSummaryLabelText = labelControlSummary.Text;
			this.autoFix = autoFix;
			StartProgressPanel();
			SetProgressPanel("Diagnosing RENSATIX Connection issues", "Please wait...");
			this.originalException = originalException;

			// Every string below is derived from this timeout-adjusted value, so all probes use a
			// 15-second connect timeout.
			connectionString = connectionString.EnsureConnectionStringTimeout(15);
			originalConnectionString = connectionString;
			masterConnectionString = connectionString.GetMasterConnectionString(15);

			serverName = connectionString.GetDataSourceName();
			databaseName = connectionString.GetConnectionStringDatabaseName();
			sqlInstanceName = connectionString.GetSqlServerInstanceNameFromConnectionString();
			isServer = connectionString.IsCurrentMachineServer();

			// Two admin logins on master with stored credentials; only the first gets
			// TrustServerCertificate set before both become test candidates.
			string saConnectionString = connectionString.GetMasterSaConnectionString(Constants.SA_PASSWORD, 15);
			string saIaConnectionString = connectionString.GetMasterSaConnectionString(Constants.SA_IA_PASSWORD, 15);

			saConnectionString = new SqlConnectionStringBuilder(saConnectionString) { TrustServerCertificate = true }.ConnectionString;

			testMasterConnectionStrings = new string[] { saConnectionString, saIaConnectionString };

			// Zero delay, as no fix has run yet that needs time to settle.
			RunConnectionTests(0);
		}

		/// <summary>
		/// Docks the panel to fill the form so it covers the summary and buttons while work is in
		/// progress.
		/// </summary>
		private void StartProgressPanel()
		{
			// Calls from worker threads are marshalled to the thread owning the panel, and the
			// rest runs there.
			if (progressPanel1.InvokeRequired)
			{
				progressPanel1.Invoke(new StartProgressPanelDelagate(StartProgressPanel), null);
				return;
			}

			if (progressPanel1.Dock != DockStyle.Fill)
			{
				progressPanel1.Dock = DockStyle.Fill;
			}

			progressPanel1.Show();
		}

		/// <summary>
		/// Parameters arrive as caption then description; Invoke passes them on in that order.
		/// </summary>
		private void SetProgressPanel(string caption, string description)
		{
			if (progressPanel1.InvokeRequired)
			{
				progressPanel1.Invoke(new SetProgressPanelDelagate(SetProgressPanel), caption, description);
				return;
			}

			progressPanel1.Caption = caption;
			progressPanel1.Description = description;
		}

		/// <summary>
		/// Starts one test pass; the delay sleeps on the calling thread first so a just-applied fix
		/// can settle.
		/// </summary>
		private void RunConnectionTests(int delay = 2000)
		{
			System.Threading.Thread.Sleep(delay);

			// First pass example: testsRun is 0, so the opening caption is shown; after one
			// completed pass it is 1 and the wording says remaining issues.
			var caption = testsRun <= 0 ? "Diagnosing RENSATIX Desktop connection issues" : "Diagnosing any remaining RENSATIX Desktop connection issues";

			StartProgressPanel();
			SetProgressPanel(caption, "Please wait...");
			// Disabled until the completion handler decides what the button should do.
			buttonFix.Enabled = false;
			// The worker must be idle or RunWorkerAsync throws; each caller runs only after the
			// previous pass has completed.
			backgroundWorkerTestConnection.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on a worker thread; checks go from the service up to schema versions, and the first
		/// failure sets e.Result and returns, leaving later checks unrun.
		/// </summary>
		private void backgroundWorkerTestConnection_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			var worker = (System.ComponentModel.BackgroundWorker)sender;

			// Service checks only apply when this machine hosts the database; a lookup failure is
			// reported as a missing service.
			if (isServer)
			{
				worker.ReportProgress(0, Properties.Resources.HealthInspectorServiceDoesNotExistProgressCaption);
				System.Threading.Thread.Sleep(500);
				try
				{
					// The SQL instance name is used directly as the Windows service name.
					if (!DoesServiceExist(sqlInstanceName))
					{
						e.Result = new ConnectionIssue { ProblemDescription = Properties.Resources.HealthInspectorServiceDoesNotExistDescription, ResolutionDescription = Properties.Resources.HealthInspectorServiceDoesNotExistResolution, IssueType = ConnectionIssueType.ServiceDoesNotExist };
						return;
					}
				}
				catch (Exception ex)
				{
					e.Result = new ConnectionIssue { ProblemDescription = Properties.Resources.HealthInspectorServiceDoesNotExistDescription, ResolutionDescription = Properties.Resources.HealthInspectorServiceDoesNotExistResolution, IssueType = ConnectionIssueType.ServiceDoesNotExist, Exception = ex };
					return;
				}

				worker.ReportProgress(0, Properties.Resources.HealthInspectorServiceNotRunningProgressCaption);
				System.Threading.Thread.Sleep(500);
				try
				{
					// Not running is fixable but needs elevation, because starting a service
					// requires admin rights.
					if (!IsServiceRunning(sqlInstanceName))
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.ServiceNotRunning, FixRequiresElevation = true, CanFix = true, ProblemDescription = Properties.Resources.HealthInspectorServiceNotRunningDescription, ResolutionDescription = Properties.Resources.HealthInspectorServiceNotRunningResolution };
						return;
					}
				}
				catch (Exception ex)
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.ServiceNotRunning, FixRequiresElevation = true, CanFix = true, ProblemDescription = Properties.Resources.HealthInspectorServiceNotRunningDescription, ResolutionDescription = Properties.Resources.HealthInspectorServiceNotRunningResolution, Exception = ex };
					return;
				}
			}

			// Now we can use masterConnectionString for the rest of our testing.
			if (isServer)
			{
				bool foundGoodConnection = false;

				// Example with two candidates: progress shows "Testing 1 of 2", and if that string
				// opens, the loop stops and the second is never tried.
				for (int i = 0; i < testMasterConnectionStrings.Length; i++)
				{
					string testString = testMasterConnectionStrings[i];
					try
					{
						worker.ReportProgress(0, $"Testing {i + 1} of {testMasterConnectionStrings.Length} master connections...");
						if (testString.CanOpenConnection())
						{
							masterConnectionString = testString;
							foundGoodConnection = true;
							break;
						}
					}
					catch
					{
						// Swallow diagnostics-only probes; not fatal for overall test.
					}
				}

				// No failure is set here; the pass goes on with the unchanged master string after
				// a visible five-second pause.
				if (!foundGoodConnection)
				{
					worker.ReportProgress(0, "Could not detect good admin connection. This may cause issues. Continuing in 5 seconds...");
					System.Threading.Thread.Sleep(5000);
				}
			}

			// On a client, an empty address for the server name is reported as unfixable.
			if (!isServer)
			{
				worker.ReportProgress(0, string.Format(Properties.Resources.HealthInspectorHostNameResolutionProgressCaption, serverName));
				System.Threading.Thread.Sleep(500);
				try
				{
					var result = NetworkUtilities.GetAddressFromHostName(serverName);
					if (string.IsNullOrEmpty(result))
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotResolveServerName, ProblemDescription = string.Format(Properties.Resources.HealthInspectorHostNameResolutionFailedDescription, serverName), ResolutionDescription = Properties.Resources.HealthInspectorHostNameResolutionResolution, CanFix = false };
						return;
					}
				}
				catch (Exception ex)
				{
					// A lookup exception carries no descriptions; the completion handler shows it
					// through the exception-details path.
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotResolveServerName, Exception = ex };
					return;
				}
			}

			// Opens master first, so a login or network fault is told apart from a missing
			// database.
			worker.ReportProgress(0, Properties.Resources.HealthInspectorCannotOpenSqlConnectionProgressCaption);
			System.Threading.Thread.Sleep(500);
			try
			{
				if (!masterConnectionString.CanOpenConnection())
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotOpenSqlConnection, ProblemDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionDescription, ResolutionDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionResolution };
					return;
				}
			}
			catch (Exception ex)
			{
				// Login failures are recognised only by this text in the exception message; any
				// other error is reported as a plain connection failure.
				if (ex.Message.Contains("Login failed"))
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.LoginFailed, ProblemDescription = ex.Message, ResolutionDescription = isServer ? Properties.Resources.HealthInspectorLoginFailedResolutionServer : Properties.Resources.HealthInspectorLoginFailedResolutionClient };
				}
				else
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotOpenSqlConnection, ProblemDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionDescription, ResolutionDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionResolution };
				}
				return;
			}

			worker.ReportProgress(0, Properties.Resources.HealthInspectorDatabaseDoesNotExistProgressCaption);
			System.Threading.Thread.Sleep(500);
			try
			{
				// A missing database can be fixed only on the server, where the updater can create
				// it.
				if (!masterConnectionString.DoesDatabaseExist(databaseName))
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseDoesNotExist, ProblemDescription = Properties.Resources.HealthInspectorDatabaseDoesNotExistDescription, ResolutionDescription = Properties.Resources.HealthInspectorDatabaseDoesNotExistResolution, CanFix = isServer };
					return;
				}
			}
			catch (Exception ex)
			{
				e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseDoesNotExist, ProblemDescription = Properties.Resources.HealthInspectorDatabaseDoesNotExistDescription, ResolutionDescription = Properties.Resources.HealthInspectorDatabaseDoesNotExistResolution, CanFix = isServer, Exception = ex };
				return;
			}

			worker.ReportProgress(0, Properties.Resources.HealthInspectorDatabaseNotOnlineProgressCaption);
			System.Threading.Thread.Sleep(500);
			try
			{
				// The suspect state is checked only once the database is known not to be online;
				// suspect is unfixable, other offline states can be fixed.
				if (!masterConnectionString.IsDatabaseOnline(databaseName, out string databaseStatus))
				{
					if (masterConnectionString.IsDatabaseSuspect(databaseName, out string _))
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseSuspect, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseSuspectDescription, databaseStatus), ResolutionDescription = Properties.Resources.HealthInspectorDatabaseSuspectResolution };
						return;
					}
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseNotOnline, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseNotOnlineDescription, databaseStatus), ResolutionDescription = Properties.Resources.HealthInspectorDatabaseNotOnlineResolution, CanFix = true };
					return;
				}
			}
			catch (Exception ex)
			{
				e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseNotOnline, ProblemDescription = Properties.Resources.HealthInspectorDatabaseNotOnlineDescription, ResolutionDescription = string.Format(Properties.Resources.HealthInspectorDatabaseNotOnlineResolution, Properties.Resources.HealthInspectorDatabaseStatusUnknownText), Exception = ex };
				return;
			}

			// now retest original connection string
			worker.ReportProgress(0, Properties.Resources.HealthInspectorLoginFailedCaption);
			System.Threading.Thread.Sleep(500);
			try
			{
				// Reopening with the application's own credentials catches login faults that the
				// admin connection above hid.
				if (!originalConnectionString.CanOpenConnection())
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotOpenSqlConnection, ProblemDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionDescription, ResolutionDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionResolution };
					return;
				}
			}
			catch (Exception ex)
			{
				if (ex.Message.Contains("Login failed"))
				{
					var resolution = Properties.Resources.HealthInspectorLoginFailedResolutionClient;
					// On the server the advice depends on whether the application logs in with
					// Windows or SQL authentication.
					if (isServer)
					{
						if (originalConnectionString.IsConnectionStringIntegratedSecurity())
						{
							resolution = Properties.Resources.HealthInspectorLoginFailedResolutionServerIntegratedSecurity;
						}
						else
						{
							resolution = string.Format(Properties.Resources.HealthInspectorLoginFailedResolutionServer, Environment.CurrentDirectory);
						}
					}
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.LoginFailed, ProblemDescription = ex.Message, ResolutionDescription = resolution, CanFix = false };
				}
				else
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.CannotOpenSqlConnection, ProblemDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionDescription, ResolutionDescription = Properties.Resources.HealthInspectorCannotOpenSqlConnectionResolution, CanFix = false };
				}
				return;
			}

			worker.ReportProgress(0, Properties.Resources.HealthInspectorDatabaseMismatchProgressCaption);
			System.Threading.Thread.Sleep(500);
			try
			{
				// The stored version of the application module is compared with this executable's
				// product version.
				var moduleInfoResult = originalConnectionString.ExecuteScalar("SELECT TOP 1 Version from ModuleInfo where Name = 'ExpressAppModule'");
				if (moduleInfoResult == null)
				{
					moduleInfoResult = string.Empty;
				}
				// A null or empty version counts as a mismatch that the server can fix by running
				// the updater.
				if (string.IsNullOrEmpty(moduleInfoResult.ToString()))
				{
					e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = Properties.Resources.HealthInspectorModuleInfoVersionIsEmpty, ResolutionDescription = Properties.Resources.HealthInspectorDatabaseMismatchResolution1, FixRequiresElevation = false, CanFix = isServer };
					return;
				}
				var appVersion = Version.Parse(Application.ProductVersion);
				if (Version.TryParse(moduleInfoResult.ToString(), out Version databaseVersion))
				{
					if (databaseVersion > appVersion)
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchDescription, appVersion, databaseVersion), ResolutionDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchResolution1, databaseVersion), FixRequiresElevation = false, CanFix = false };
						return;
					}
					if (databaseVersion < appVersion)
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchDescription, appVersion, databaseVersion), ResolutionDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchResolution2, appVersion, databaseVersion), FixRequiresElevation = false, CanFix = isServer };
						return;
					}
				}
				else
				{
					// An unparseable version is thrown so the catch below reports it with
					// exception details.
					throw new Exception(string.Format("{0}", moduleInfoResult));
				}

				// check system module
				var moduleInfoResult2 = originalConnectionString.ExecuteScalar("SELECT TOP 1 Version from ModuleInfo where Name = 'SystemModule'");
				if (moduleInfoResult2 == null)
				{
					moduleInfoResult2 = string.Empty;
				}
				// The expected version is the product version of the file that contains the
				// SystemModule type.
				var smversion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetAssembly(typeof(SystemModule)).Location).ProductVersion);
				if (Version.TryParse(moduleInfoResult2.ToString(), out Version smDatabaseVersion))
				{
					if (smDatabaseVersion > smversion)
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchDescription, $"System Module [{smversion}]", $"System Module [{smDatabaseVersion}]"), ResolutionDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchResolution1, $"System Module [{smDatabaseVersion}]"), FixRequiresElevation = false, CanFix = false };
						return;
					}
					if (smDatabaseVersion < smversion)
					{
						e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchDescription, $"System Module [{smversion}]", $"System Module [{smDatabaseVersion}]"), ResolutionDescription = string.Format(Properties.Resources.HealthInspectorDatabaseMismatchResolution2, $"System Module [{smversion}]", $"System Module [{smDatabaseVersion}]"), FixRequiresElevation = false, CanFix = isServer };
						return;
					}
				}
				else
				{
					throw new Exception($"System Module {moduleInfoResult2}");
				}

			}
			catch (Exception ex)
			{
				// Any failure in the version checks, including the thrown parse errors, ends up as
				// a fixable-on-server mismatch with exception details.
				e.Result = new ConnectionIssue { IssueType = ConnectionIssueType.DatabaseVersionMismatch, ProblemDescription = Properties.Resources.HealthInspectorDatabaseMismatchDescription, ResolutionDescription = Properties.Resources.HealthInspectorDatabaseMismatchResolution, FixRequiresElevation = false, CanFix = isServer, Exception = ex };
				return;
			}

			// ok, looks good, let's start our other local services in case they are stopped.
			try
			{
				// Reached only when every check passed; errors starting these services are
				// swallowed, so e.Result stays null and the pass still counts as healthy.
				worker.ReportProgress(0, "Things seem ok on my end. Starting additional RENSATIX Desktop Services...");
				System.Threading.Thread.Sleep(2000);
				worker.ReportProgress(0, "Starting Virtual Receptionist Service...");
				StartService("REV23DesktopWorkflowService");
				worker.ReportProgress(0, "Starting Integration Service...");
				StartService("REV23DesktopIntegrationService");
				worker.ReportProgress(0, "Starting Backup Service...");
				StartService("REV23DesktopBackupService");
			}
			catch
			{

			}
		}

		/// <summary>
		/// Compares service names exactly against every installed service.
		/// </summary>
		private bool DoesServiceExist(string serviceName)
		{
			var result = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == serviceName);
			return result != null;
		}

		/// <summary>
		/// Reading Status on a nonexistent service throws, which DoWork turns into a
		/// ServiceNotRunning issue.
		/// </summary>
		private bool IsServiceRunning(string serviceName)
		{
			using (ServiceController sc = new ServiceController(serviceName))
			{
				try
				{
					var result = sc.Status == ServiceControllerStatus.Running;
					return result;
				}
				catch (InvalidOperationException)
				{
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Returns true once the service is running, already running or disabled; every other
		/// outcome throws.
		/// </summary>
		private bool StartService(string serviceName)
		{
			using (ServiceController sc = new ServiceController(serviceName))
			{
				try
				{
					// Disabled services are skipped, yet the method still returns true.
					// WaitForStatus gives up after 20 seconds with a TimeoutException, as a service
					// that stops or fails while starting never reports Running; the callers take it
					// as any other failure to start (the test run ends, the fix reruns the tests).
					if(sc.StartType != ServiceStartMode.Disabled && sc.Status != ServiceControllerStatus.Running)
                    {
						sc.Start();
						sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 20));
					}
					return true;
				}
				catch (InvalidOperationException)
				{
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Runs on the thread that started the worker, so the panel can be updated directly.
		/// </summary>
		private void backgroundWorkerTestConnection_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			progressPanel1.Description = e.UserState.ToString();
		}

		/// <summary>
		/// Runs on the UI thread after each test pass and decides what the fix button does next.
		/// </summary>
		private void backgroundWorkerTestConnection_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			testsRun++;

			// Detaches the previous fix so one click cannot run handlers from several passes.
			if (currentFixClickEvent != null)
			{
				buttonFix.Click -= currentFixClickEvent;
				currentFixClickEvent = null;
			}

			var result = (ConnectionIssue)e.Result;
			if (result != null)
			{
				// An issue that an earlier automatic fix left in place is handed back to the user.
				if (autoFix && result.CanFix && result.IssueType == lastAutoFixIssueType)
				{
					autoFix = false;
				}

				// only hide the loading panel if we are not auto fixing or if we can't auto fix
				if (!autoFix || (autoFix && !result.CanFix))
				{
					progressPanel1.Visible = false;
				}

				// Issue types with no summary fall back to the status-unknown text.
				var testDebugResult = GetLocalizedTestSummary(result.IssueType);

				// Exception results get the undetermined layout and no fix wiring.
				if (result.Exception != null)
				{
					SetExceptionDetails(result, testDebugResult);
					return;
				}

				labelControlSummary.Text = string.Format(defaultSummaryLabelText, testDebugResult, result.ProblemDescription, result.ResolutionDescription);

				if (result.CanFix)
				{
					buttonFix.Enabled = true;
					labelControlSummary.Text += "<br><br><br><br><size=+6><b>I can try to fix this for you!</b></size><br>Click the button below to attempt to fix this issue automatically.";
					// Without admin rights on Windows Vista or later, a fix needing elevation
					// restarts the program elevated with -autofix instead of running here.
					if (!UAC.IsAdministrator && Environment.OSVersion.Version.Major >= 6 && result.FixRequiresElevation == true)
					{
						buttonFix.Click += elevate_Click;

						// The shield icon is drawn at 16 by 16 on the button to mark that the
						// click asks for elevation.
						using (var uacIcon = new Icon(UAC.ShieldIcon, 16, 16))
						{
							var bitmap = Bitmap.FromHicon(uacIcon.Handle);
							buttonFix.Image = bitmap;
						}

						buttonFix.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
						labelControlSummary.Text += string.Format("<br><br><b>Note: {0}</b>", Properties.Resources.HealthInspectorElevationText);
					}
					else
					{
						// Issue types not listed get no handler, yet the button is still enabled.
						switch (result.IssueType)
						{
							case ConnectionIssueType.ServiceNotRunning:
								buttonFix.Click += fixServiceNotRunning_Click;
								currentFixClickEvent = fixServiceNotRunning_Click;
								break;
							case ConnectionIssueType.DatabaseDoesNotExist:
								buttonFix.Click += updateDatabase_Click;
								currentFixClickEvent = updateDatabase_Click;
								break;
							case ConnectionIssueType.DatabaseNotOnline:
								buttonFix.Click += bringDatabaseOnline_Click;
								currentFixClickEvent = bringDatabaseOnline_Click;
								break;
							case ConnectionIssueType.DatabaseVersionMismatch:
								buttonFix.Click += updateDatabase_Click;
								currentFixClickEvent = updateDatabase_Click;
								break;
						}

						// Records the issue type before clicking, so a repeat of the same issue in
						// the next pass turns autoFix off.
						if (autoFix)
						{
							lastAutoFixIssueType = result.IssueType;
							buttonFix.PerformClick();
						}
					}
					return;
				}

				// Unfixable issues turn the button into a retry that restarts the application.
				buttonFix.Click += restart_Click;
				buttonFix.Enabled = true;
				buttonFix.Image = null;
				buttonFix.Text = "Try again";
				return;
			}
			else
			{
				// No issue found: after five seconds the timer fires on a thread-pool thread and
				// restarts the application.
				StartProgressPanel();
				SetProgressPanel("No issues detected.", "Restarting in 5 seconds...");
				var restartTimer = new System.Timers.Timer(5000);
				restartTimer.Elapsed += (object s, ElapsedEventArgs e2) =>
				{
					RestartUnelevated();
				};
				restartTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Runs the external database updater on a worker, then starts a new test pass or exits
		/// with an error message.
		/// </summary>
		private void updateDatabase_Click(object sender, EventArgs e)
		{
			StartProgressPanel();
			SetProgressPanel("Fixing issue", "Updating RENSATIX Desktop database. This may take several minutes. Please wait...");

			try
			{
				var fixWorker = new System.ComponentModel.BackgroundWorker
				{
					WorkerReportsProgress = true
				};
				fixWorker.DoWork += (object s, System.ComponentModel.DoWorkEventArgs e2) =>
				{
					// Runs on the worker thread; an exception here arrives as e2.Error in the
					// completion handler.
					var exitCode = UpdateDatabase(out string resultMessage);
					e2.Result = new object[] { exitCode, resultMessage };
				};
				fixWorker.RunWorkerCompleted += (object s, System.ComponentModel.RunWorkerCompletedEventArgs e2) =>
				{
					if (e2.Error == null)
					{
						object[] results = (object[])e2.Result;
						var exitCode = (int)results[0];
						var resultMessage = (string)results[1];
						// Exit code 0 (updated) and 2 (no update needed) both count as success;
						// any other code shows the updater's message and exits.
						if (exitCode == 0 || exitCode == 2)
						{
							RunConnectionTests(0);
						}
						else
						{
							XtraMessageBox.Show(resultMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							Application.Exit();
						}
					}
					else
					{
						XtraMessageBox.Show("Error occured while trying to update database.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						Application.Exit();
					}
				};
				fixWorker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
		}

		/// <summary>
		/// Brings the database online on a worker, then starts a new test pass after two seconds
		/// whether or not the attempt succeeded.
		/// </summary>
		private void bringDatabaseOnline_Click(object sender, EventArgs e)
		{
			StartProgressPanel();
			try
			{
				var fixWorker = new System.ComponentModel.BackgroundWorker
				{
					WorkerReportsProgress = true
				};
				fixWorker.DoWork += (object s, System.ComponentModel.DoWorkEventArgs e2) =>
				{
					fixWorker.ReportProgress(0, "Attempting to bring database online...");
					// Uses the admin connection, which may be the candidate string picked during
					// the tests.
					masterConnectionString.SetDatabaseOnline(databaseName);
				};
				fixWorker.ProgressChanged += (object s, System.ComponentModel.ProgressChangedEventArgs e2) =>
				{
					SetProgressPanel("Fixing issue", e2.UserState.ToString());
				};
				fixWorker.RunWorkerCompleted += (object s, System.ComponentModel.RunWorkerCompletedEventArgs e2) =>
				{
					RunConnectionTests(2000);
				};
				fixWorker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
		}

		/// <summary>
		/// Starts the SQL instance service on a worker and then reruns the tests; a failure to
		/// start shows up in the next pass.
		/// </summary>
		private void fixServiceNotRunning_Click(object sender, EventArgs e)
		{
			StartProgressPanel();
			try
			{
				var fixWorker = new System.ComponentModel.BackgroundWorker
				{
					WorkerReportsProgress = true
				};
				fixWorker.DoWork += (object s, System.ComponentModel.DoWorkEventArgs e2) =>
				{
					fixWorker.ReportProgress(0, "Attempting to start Database Service (" + sqlInstanceName + ")...");
					StartService(sqlInstanceName);
				};
				fixWorker.ProgressChanged += (object s, System.ComponentModel.ProgressChangedEventArgs e2) =>
				{
					SetProgressPanel("Fixing issue", e2.UserState.ToString());
				};
				fixWorker.RunWorkerCompleted += (object s, System.ComponentModel.RunWorkerCompletedEventArgs e2) =>
				{
					RunConnectionTests(2000);
				};
				fixWorker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
		}

		/// <summary>
		/// Maps each issue type to its short diagnosis title; unmapped types get the status-unknown
		/// text.
		/// </summary>
		private static string GetLocalizedTestSummary(ConnectionIssueType connectionIssueType)
		{
			switch (connectionIssueType)
			{
				case ConnectionIssueType.ServiceNotRunning:
					return Properties.Resources.HealthInspectorServiceNotRunningSummary;
				case ConnectionIssueType.ServiceDoesNotExist:
					return Properties.Resources.HealthInspectorServiceDoesNotExistSummary;
				case ConnectionIssueType.DatabaseDoesNotExist:
					return Properties.Resources.HealthInspectorDatabaseDoesNotExistSummary;
				case ConnectionIssueType.DatabaseNotOnline:
					return Properties.Resources.HealthInspectorDatabaseNotOnlineSummary;
				case ConnectionIssueType.DatabaseVersionMismatch:
					return Properties.Resources.HealthInspectorDatabaseMismatchSummary;
				case ConnectionIssueType.CannotOpenSqlConnection:
					return Properties.Resources.HealthInspectorCannotOpenSqlConnectionSummary;
				case ConnectionIssueType.CannotResolveServerName:
					return Properties.Resources.HealthInspectorHostNameResolutionSummary;
				case ConnectionIssueType.LoginFailed:
					return Properties.Resources.HealthInspectorLoginFailedSummary;
				case ConnectionIssueType.DatabaseSuspect:
					return Properties.Resources.HealthInspectorDatabaseSuspectSummary;
				default:
					return Properties.Resources.HealthInspectorDatabaseStatusUnknownText;
			}
		}

		/// <summary>
		/// Fills the summary with the failing check, exception type and message, and keeps the
		/// exception for the label's click handler.
		/// </summary>
		private void SetExceptionDetails(ConnectionIssue issue, string testRun)
		{
			labelControlSummary.Text = string.Format(defaultSummaryLabelText, "UNDETERMINED", string.Format(Properties.Resources.HealthInspectorExceptionDescription, testRun, issue.Exception.GetType(), issue.Exception.Message), Properties.Resources.HealthInspectorExceptionResolution);
			testException = issue.Exception;
			labelControlSummary.Click += labelControlSummary_Click;
		}

		/// <summary>
		/// Shows type, message and stack trace, plus the inner exception if any, and copies the
		/// same text to the clipboard.
		/// </summary>
		private void labelControlSummary_Click(object sender, EventArgs e)
		{
			if (testException != null)
			{
				var msg = string.Format("{0}\r\n{1}\r\n\r\n{2}", testException.GetType(), testException.Message, testException.StackTrace);
				if (testException.InnerException != null)
				{
					msg += string.Format("\r\nInner Exception: {0}\r\n{1}\r\n\r\n{2}", testException.InnerException.GetType(), testException.InnerException.Message, testException.InnerException.StackTrace);
				}
				XtraMessageBox.Show(msg, testException.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Clipboard.SetText(msg);
			}
		}

		/// <summary>
		/// Returns the updater's exit code and a matching message; for code 1 the captured standard
		/// output is appended to the message.
		/// </summary>
		private static int UpdateDatabase(out string resultMessage)
		{
			// get install directory
			string installDir = null;
			try
			{
				// A missing key or value makes this line throw, and the exception is wrapped with
				// a registry error message.
				installDir = Registry.LocalMachine.OpenSubKey("Software\\RENSATIX Desktop").GetValue("InstallDir").ToString();
			}
			catch (Exception ex)
			{
				throw new Exception(Properties.Resources.ErrorOpeningTattooManagementStudioRegistry, ex);
			}

			// An empty install directory falls back to the folder of this assembly.
			if (string.IsNullOrEmpty(installDir))
			{
				installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}

			// now update database
			string result = Properties.Resources.DatabaseUpdateDidNotRun;
			int returnCode = int.MinValue;
			string exceptionText = null;
			// Runs the updater silently against the main application's config file, both expected
			// in the install directory.
			var psi = new ProcessStartInfo(string.Format("\"{0}\\ZalnoRo.ExpressApp.DBUpdater.exe\"", installDir), string.Format("-silent \"{0}\\ZalnoRo.ExpressApp.Win.exe.config\"", installDir))
			{
				WindowStyle = ProcessWindowStyle.Minimized,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			};

			using (Process process = Process.Start(psi))
			{
				// Standard output is read to the end before waiting, so a full redirected buffer
				// cannot stall the child process.
				exceptionText = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				returnCode = process.ExitCode;
			}

			// Maps 0, 1 and 2 to their messages; any other code, including the unset int.MinValue,
			// means the update did not run.
			switch (returnCode)
			{
				case 0:
					result = Properties.Resources.DatabaseUpdateCompletedSuccessfully;
					break;
				case 1:
					result = Properties.Resources.DatabaseCouldNotBeUpdated;
					break;
				case 2:
					result = Properties.Resources.DatabaseDidNotNeedToBeUpdated;
					break;
				case int.MinValue:
				default:
					result = Properties.Resources.DatabaseUpdateDidNotRun;
					break;
			}

			resultMessage = result;
			if (returnCode == 1)
			{
				resultMessage += Environment.NewLine + Environment.NewLine + exceptionText;
			}
			return returnCode;
		}

		private void elevate_Click(object sender, EventArgs e)
		{
			RestartElevated(true);
		}

		/// <summary>
		/// Relaunches this executable with the runas verb, which raises the UAC prompt; with
		/// autoFix the new instance gets -autofix.
		/// </summary>
		internal void RestartElevated(bool autoFix = false)
		{
			restarting = true;
			var processInfo = new ProcessStartInfo
			{
				UseShellExecute = true,
				WorkingDirectory = Environment.CurrentDirectory,
				FileName = Application.ExecutablePath,
				Verb = "runas",
				Arguments = autoFix ? "-autofix" : ""
			};

			// Declining the UAC prompt throws Win32Exception; the method then returns and leaves
			// this instance open.
			try
			{
				Process.Start(processInfo);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				return;
			}

			Application.Exit();
		}

		/// <summary>
		/// Application.Restart closes the application and starts it again with the same command
		/// line.
		/// </summary>
		internal void RestartUnelevated()
		{
			Application.Restart();
		}

		/// <summary>
		/// Lets the user view and copy the exception that opened the inspector.
		/// </summary>
		private void pictureBox1_DoubleClick(object sender, EventArgs e)
		{
			if (this.originalException != null)
			{
				string details = string.Format("{0}\r\n{1}\r\n\r\n{2}", originalException.GetType().Name, originalException.Message, originalException.StackTrace);
				XtraMessageBox.Show(details, originalException.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Clipboard.SetText(details);
			}
		}

		private void ConnectionHealthInspector_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing the inspector ends the whole application unless a restart is under way (or
			// Application.Exit is what closes it: under Mono, Exit raises FormClosing again).
			if (!restarting && e.CloseReason != CloseReason.ApplicationExitCall)
			{
				Application.Exit();
			}
		}

		private void remoteSupportButton_Click(object sender, EventArgs e)
		{
			// Opens the support page in the browser.
			BrowserHelper.LaunchUrl("https://www.desktopvendor.example/support/");
		}

		private void restart_Click(object sender, EventArgs e)
		{
			RestartUnelevated();
		}

		private void buttonUserGuide_Click(object sender, EventArgs e)
		{
			// Opens the inspector's help page in the browser.
			BrowserHelper.LaunchUrl("https://www.desktopvendor.example/support/desktop-health-inspector/");
		}

		/// <summary>
		/// Pressing 'i' while the panel has focus shows and copies the original exception, the same
		/// as the picture double-click.
		/// </summary>
		private void progressPanel1_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 'i' && this.originalException != null)
			{
				string details = string.Format("{0}\r\n{1}\r\n\r\n{2}", originalException.GetType().Name, originalException.Message, originalException.StackTrace);
				XtraMessageBox.Show(details, originalException.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Clipboard.SetText(details);
			}
		}
	}
}
