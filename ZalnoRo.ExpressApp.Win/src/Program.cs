/*
 * Starts the desktop application and guides it through its startup checks. Main sets framework,
 * tracing and device options, reads held modifier keys and command-line switches, initializes the
 * license and picks a connection string. It then sets up the application, checks the database for
 * studios, loads saved tokens, checks for updates, and runs activation, the setup wizard and a
 * backup acknowledgement before starting the application. The order matters: the tokens must be
 * loaded into REV23AppContext.Instance before the update check and the activation decision read
 * them. Helpers restart the process elevated, save the chosen connection string, keep a JSON list
 * of extra connection strings, schedule license validation and launch the backup tool.
 * UpdateManager asks the update API for a newer version and shows the updater form when one
 * exists.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.AuditTrail;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl.AuditTrail;
using DevExpress.Persistent.BaseImpl.AuditTrail.Services;
using DevExpress.Persistent.BaseImpl.Xpo;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.Security;
using ZalnoRo.Common.Backup;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Licensing;
using ZalnoRo.ExpressApp.Win.Forms;
using ZalnoRo.SqlServer;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Refit;
using RENSATIX.CardConnect;
using RENSATIX.IdentityProvider;
using RENSATIX.Identification;
using RENSATIX.Xrms.ApiClient.Licensing;
using RENSATIX.Xrms.Common.Models.Auth0;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
namespace ZalnoRo.ExpressApp.Win {
	static class Program {
		/// <summary>
		/// Written beside the executable by UpdateConfigurationFileConnectionString, and it holds
		/// only the entry named "ConnectionString".
		/// </summary>
		private const string CONNECTION_STRINGS_CONFIG_NAME = "connectionStrings.config";

		[STAThread]
		static void Main(string[] args) {
			var resetLicense = false;
			var resetConnection = false;
			var autoFix = false;
			FrameworkSettings.DefaultSettingsCompatibilityMode = FrameworkSettingsCompatibilityMode.v21_1;
			PasswordCryptographer.SupportLegacySha512 = true;
			DevExpress.XtraReports.Configuration.Settings.Default.AllowCodeDomLayoutDeserialization = false;
			ScriptPermissionManager.GlobalInstance = new ScriptPermissionManager(ExecutionMode.Unrestricted);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			AppearanceObject.DefaultFont = new Font("Segoe UI", 8.25f);
			DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("Office 2016 Colorful");
			DevExpress.Skins.SkinManager.EnableFormSkins();
			Tracing.LogName = "ZalnoRo.ExpressApp";
			if(Tracing.GetFileLocationFromSettings() == FileLocation.CurrentUserApplicationDataFolder) {
				Tracing.LocalUserAppDataPath = Application.LocalUserAppDataPath;
			}
			Tracing.Initialize();
			SecurityAdapterHelper.Enable(DevExpress.ExpressApp.Security.Adapters.ReloadPermissionStrategy.Always, null);
			XpoDefault.TrackPropertiesModifications = true;
			try {
				// CallUpgrade defaults to true, so the first run of a new settings version copies
				// both settings sets from the previous version and then clears the flag; the
				// cleared flag is saved with the other settings after the application has run.
				if(Properties.Settings.Default.CallUpgrade) {
					Module.Win.Properties.Settings.Default.Upgrade();
					Properties.Settings.Default.Upgrade();
					Properties.Settings.Default.CallUpgrade = false;
				}
			} catch(ConfigurationErrorsException ee) {
				// The corrupt file is named by the inner exception, which is cast to
				// ConfigurationErrorsException. Yes deletes the file and restarts so that default
				// settings load; No kills the process at once.
				string filename = ((ConfigurationErrorsException)ee.InnerException).Filename;
				if(DevExpress.XtraEditors.XtraMessageBox.Show($"Whoops! It seems the RENSATIX Desktop settings file on this PC has become corrupted. This may have occurred due to a crash or improper shut down of RENSATIX Desktop.\r\n\r\nDON'T WORRY, these are just the settings that store your default printers and a few other things, so this isn't a critical error.\r\n\r\nClick YES to reset these settings to default. You can then go to the Tools tab > Device Options to set them back to your desired settings.\r\nClick NO to quit RENSATIX Desktop and attempt to recover these settings manually.\r\n\r\nIf this continues to be a problem, please contact RENSATIX support.\r\n\r\nFilename: {filename}", "RENSATIX Desktop", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
					File.Delete(filename);
					Application.Restart();
					return;
				} else {
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
			}
			if(ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default.ForceTwain1xBehavior) {
				Atalasoft.Twain.TwainManager.ForceTwain1xBehavior = true;
			}
			// A missing or unparseable UseLegacyFLMagstripeDLNumber leaves legacy mode on, so only
			// an explicit "false" turns it off.
			if(bool.TryParse(ConfigurationManager.AppSettings["UseLegacyFLMagstripeDLNumber"], out bool bval)) {
				RENSATIX.Identification.Options.UseLegacyFLMagstripeDLNumber = bval;
			} else {
				RENSATIX.Identification.Options.UseLegacyFLMagstripeDLNumber = true;
			}
			// A failed parse leaves bval false, so CardConnect test mode is on only for an
			// explicit "true".
			bool.TryParse(ConfigurationManager.AppSettings["UseCardConnectDevMode"], out bval);
			CardConnectManager.UseTest = bval;
			var shiftDown = NativeMethods.IsShiftKeyDown();
			var controlDown = NativeMethods.IsControlKeyDown();
			var altDown = NativeMethods.IsAltKeyDown();
			Console.WriteLine($"Shift {shiftDown}, Ctrl {controlDown}, Alt {altDown}");
			// Holding Shift alone at launch forces the connection dialog, and holding Ctrl+Alt
			// together, with or without Shift, forces activation. The switches below can only turn
			// these on, and they match by substring, so "--autofix" also sets autoFix.
			resetConnection = shiftDown && !controlDown && !altDown;
			resetLicense = controlDown && altDown;
			autoFix = false;
			Array.ForEach(args, arg => {
				if(arg.Contains("-releaselicx")) { resetLicense = true; }
				if(arg.Contains("-resetconnection")) { if(!resetConnection) resetConnection = true; }
				if(arg.Contains("-autofix")) { autoFix = true; }
			});
			// Initialize License
			LicenseManager licenseManager = null;
			var needActivation = true;
			string dumpstr = null;
			try {
				licenseManager = new LicenseManager(Constants.PRODUCT_ID, REV23AppContext.Instance.ProductVariantId, Application.ProductVersion, LicenseManager.VersionComparisonType.MajorMinor);
				// The non-short-circuit | makes InitializeLicense run and fill dumpstr even when
				// resetLicense already forces activation; ActivationForm later receives dumpstr.
				needActivation = !licenseManager.InitializeLicense(out dumpstr) | resetLicense;
			} catch(ManagementException me) {
				XtraMessageBox.Show($"{me.Message}\r\n{Application.ProductName} could not load PC information, such as the Windows version or hardware information. This could be caused by WMI services being stopped or corrupted in your Windows install.\r\nTry rebooting your PC and trying again. You may also try to reach out to support@rensatix.com but this really seems like more of a Windows issue.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			} catch(UnauthorizedAccessException unauthEx) {
				XtraMessageBox.Show($"{unauthEx.Message}\r\nThis error generally occurs because anti-virus, such as Avast has temporarily blocked {Application.ProductName}. Try again later.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			EditModelPermission.AlwaysGranted = Debugger.IsAttached;
			((AuditTrailServiceBase)AuditTrailService.Instance).ObjectAuditingMode = ObjectAuditingMode.Full;
			// Auditing stays Full unless AuditTrailObjectAuditingMode parses as an
			// ObjectAuditingMode name.
			if(Enum.TryParse<DevExpress.Persistent.AuditTrail.ObjectAuditingMode>(ConfigurationManager.AppSettings["AuditTrailObjectAuditingMode"],out ObjectAuditingMode auditMode)) {
				((AuditTrailServiceBase)AuditTrailService.Instance).ObjectAuditingMode = auditMode;
			}
			ObjectAccessComparerBase.SetCurrentComparer(new ObjectAccessComparer(ObjectAccessCompareMode.Default));
			var connectionString = ConfigurationManager.ConnectionStrings[@"ConnectionString"]?.ConnectionString;
			// When the JSON file does not yet exist, this call may relaunch the process elevated
			// and exit.
			var connectionSettings = GetConnectionStringList(args); // Support multiple connection strings.
			var app = new ExpressAppWindowsFormsApplication();
			// The dialog appears when there is neither a configured string nor any JSON entry, or
			// when a reset was asked for. On Windows major version 6 or later without
			// administrator rights, the process first relaunches elevated with -resetconnection
			// and exits with code 1, even if elevation was refused.
			if((string.IsNullOrEmpty(connectionString) && connectionSettings.Count == 0) || resetConnection) {
				if(!UAC.IsAdministrator && Environment.OSVersion.Version.Major >= 6) {
					RestartElevated(new[] { "-resetconnection" });
					Environment.Exit(1);
					return;
				}
				using(var csf = new ConnectionStringForm(connectionString)) {
					if(csf.ShowDialog() == DialogResult.OK) {
						// A failed save only warns, and the entered string is still used for this
						// run; the helper reports failure only for an empty string.
						if(!UpdateConfigurationFileConnectionString(csf.ConnectionString)) {
							XtraMessageBox.Show("Unable to save connection string to configuration. Please contact support.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						connectionString = csf.ConnectionString;
					} else {
						return;
					}
				}
			} else if(connectionSettings?.Count >= 1) { // Support multiple connection strings.
				// The configured string is offered as "Default" ahead of the JSON entries. The
				// selector returns a name, and an unmatched name keeps the configured string.
				// Cancel exits with code 1.
				var clist = new List<ConnectionStringInfo>();
				if(!string.IsNullOrEmpty(connectionString)) {
					clist.Add(new ConnectionStringInfo() { Name = "Default", ConnectionString = connectionString });
				}
				clist.AddRange(connectionSettings);
				using(var csf = new ConnectionStringSelector(clist)) {
					if(csf.ShowDialog() == DialogResult.OK) {
						var csInfo = clist.Find(c => c.Name == csf.SelectedConnectionString);
						if(csInfo != null) {
							connectionString = csInfo.ConnectionString;
						}
					} else {
						Environment.Exit(1);
						return;
					}
				}
			}

			// 11/7/21: Set TrustServerCertificate flag
			connectionString = new SqlConnectionStringBuilder(connectionString) {
				TrustServerCertificate = true
			}.ConnectionString;

			// Both properties get the same string, and FullConnectionString is the one handed to
			// ConnectionHealthInspector.
			app.ConnectionString = connectionString;
			app.FullConnectionString = connectionString;
			try {
				DialogResult approveWizard = DialogResult.OK;
				Location singleLocation = null;
				IObjectSpace wizardObjectSpace = null;
				bool forceSetupWizard = false;
				try {
					// Setup runs behind the splash screen, and the first query of Location objects
					// detects an empty or not yet named database.
					app.SplashScreen = new DevExpress.ExpressApp.Win.Utils.DXSplashScreen(typeof(Forms.ZalnoRoSplashScreen));
					app.Setup();
					wizardObjectSpace = app.CreateObjectSpace(typeof(Location));
					var locations = wizardObjectSpace.GetObjects<Location>();
					// No Location means the default data is missing. Yes runs the database updater
					// and restarts; either answer ends this run.
					if(locations.Count == 0) {
						if(XtraMessageBox.Show("No studios exist in the RENSATIX Desktop Database.\r\nDo you want to attempt to run the Database Updater to set default data?" + "\r\n\r\nIf this problem persists, please contact support.", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes) {
							SetupWizard.UpdateDatabase();
							Application.Restart();
						}
						return;
					}
					// A single Location whose Name is empty marks a fresh database, so the wizard
					// is forced. Its object space stays open so the wizard's edit can be committed
					// later.
					if(locations.Count == 1 && string.IsNullOrEmpty(((ZalnoRoOrganization)locations[0]).Name)) {
						singleLocation = locations[0];
						forceSetupWizard = true;
					}
				} catch(DevExpress.ExpressApp.Updating.CompatibilityException cex) {
					if(!string.IsNullOrEmpty(app.ConnectionString)) {
						app.SplashScreen.Stop();
						using(var cih = new ConnectionHealthInspector(cex, app.FullConnectionString, autoFix)) {
							cih.ShowDialog();
						}
						return;
					}
				} catch(InvalidOperationException ioex) {
					if(!string.IsNullOrEmpty(app.ConnectionString)) {
						app.SplashScreen.Stop();
						using(var cih = new ConnectionHealthInspector(ioex, app.FullConnectionString, autoFix)) {
							cih.ShowDialog();
						}
						return;
					}
				}
				// The tokens come from the isolated-storage files ".refresh" and ".id", and any
				// failure reading them is ignored.
				try {
					var refreshToken = ZalnoRo.Common.Win.IsolatedStorage.ReadFileAsString(".refresh");
					var idToken = ZalnoRo.Common.Win.IsolatedStorage.ReadFileAsString(".id");
					REV23AppContext.Instance.InitializeTokens(idToken, refreshToken);
				} catch(Exception) {
				}
				UpdateManager updateManager = new UpdateManager();
				// Runs the async check synchronously. Errors while getting tokens propagate to the
				// outer catch, while errors from the update request itself come back as null.
				AsyncHelper.RunSync(() => updateManager.CheckForUpdatesAsync(REV23AppContext.Instance.RefreshToken));
				// Get License
				if(needActivation || (string.IsNullOrEmpty(REV23AppContext.Instance.RefreshToken) && !REV23LicenseContext.Instance.IsTrial)) {
					app.SplashScreen.Stop();
					using(var activationForm = new ActivationForm(licenseManager, dumpstr, REV23AppContext.Instance.RefreshToken, REV23AppContext.Instance.IdentityToken)) {
						if(activationForm.ShowDialog() != DialogResult.OK) {
							return;
						}
					}
					if(!forceSetupWizard) {
						app.SplashScreen.Start();
					}
				}
				// Finish copies the entered name into the Location, and the change is committed
				// only on OK. Cancel leaves approveWizard as Cancel, which skips starting the
				// application below.
				if(forceSetupWizard) {
					using(var wizard = new SetupWizard(wizardObjectSpace, singleLocation)) {
						approveWizard = wizard.ShowDialog();
						if(approveWizard == DialogResult.OK) {
							if(wizardObjectSpace != null) {
								wizardObjectSpace.CommitChanges();
							}
						}
					}
				}
				// Disposed whether or not the wizard ran, before the application starts.
				if(wizardObjectSpace != null) {
					wizardObjectSpace.Dispose();
					wizardObjectSpace = null;
				}
				// 8/23: BackupNagForm
				if(Module.Win.Properties.Settings.Default.BackupNagAcknoweldgementVersion < 1) {
					using(var bnf = new BackupNagForm()) {
						bnf.StartPosition = FormStartPosition.CenterScreen;
						if(bnf.ShowDialog() != DialogResult.OK) {
							XtraMessageBox.Show($"You cannot proceed until you acknowledge the backup disclaimer. Please contact support if you have questions regarding your backup strategy.", "RENSATIX Desktop", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultBoolean.True);
							return;
						}
						ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default.BackupNagAcknoweldgementVersion = 1;
						ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default.Save();
					}
				}
				// approveWizard stays OK unless the wizard was shown and cancelled. The validation
				// timer is armed before Start, settings are saved after Start returns, and the
				// backup check runs only when SqlTools finds that this PC hosts the database
				// server.
				if(approveWizard == DialogResult.OK) {
					InitializeLicenseValidation(licenseManager);
					app.Start();
					Module.Win.Properties.Settings.Default.Save();
					ZalnoRo.ExpressApp.Win.Properties.Settings.Default.Save();
					if(SqlTools.IsCurrentMachineServer(app.ConnectionString)) {
						CheckDatabaseBackupStatus();
					}
				}
			} catch(Exception e) {
				// Any other startup exception is passed to the application's exception handling
				// instead of reaching the unhandled-exception form.
				app.HandleException(e);
			}
			return;
		}

		// Validates the license periodically
		internal static void InitializeLicenseValidation(LicenseManager licenseManager) {
			// The interval is 2.0 × 3600000 = 7,200,000 ms, so the first check comes two hours
			// after start, not at once. A successful result copies Active into ValidationActive
			// but only ever sets Active to true, never to false.
			if(REV23LicenseContext.Instance.RequiresValidation) {
				System.Timers.Timer t = new System.Timers.Timer(2.0 * 3600000); // run every 2 hours
				t.Elapsed += async (s, e2) => {
					var validateResult = await licenseManager.ValidateAsync(REV23AppContext.Instance.RefreshToken).ConfigureAwait(false);
					if(validateResult.Success) {
						REV23LicenseContext.Instance.ValidationActive = validateResult.Model.Active;
						if(validateResult.Model.Active) {
							REV23LicenseContext.Instance.Active = true;
						}
					}
				};
				t.Enabled = true;
			}
		}

		/// <summary>
		/// Joins the arguments with trailing spaces, so {"-resetconnection"} becomes
		/// "-resetconnection ". The runas verb with shell execute requests elevation. After a
		/// refusal this returns without Application.Exit, and the callers then exit with code 1.
		/// </summary>
		internal static void RestartElevated(string[] args) {
			string argstr = null;
			foreach(var arg in args) {
				argstr += $"{arg} ";
			}
			var start = new ProcessStartInfo() {
				Arguments = argstr,
				UseShellExecute = true,
				WorkingDirectory = Environment.CurrentDirectory,
				FileName = Application.ExecutablePath,
				Verb = "runas"
			};
			try {
				using(Process.Start(start)) {
				}
			} catch(Win32Exception) {
				return; // The user refused the elevation
			}
			Application.Exit();
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
			UnhandledExceptionForm.ShowUnhandledExceptionForm((Exception)e.ExceptionObject, Application.ProductVersion);
		}

		/// <summary>
		/// A missing LastBackup counts as DateTime.MinValue, so a PC that was never backed up is
		/// overdue. For a last backup on the 1st: on the 9th, 1st + 7 = 8th &lt; 9th and the tool
		/// launches; on the 8th it does not. The tool starts only if ZalnoRo.DBBackup.exe exists
		/// beside the executable.
		/// </summary>
		private static void CheckDatabaseBackupStatus() {
			var bs = BackupStatus.Get(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop"));
			if(bs.LastBackup.GetValueOrDefault().AddDays(7) < DateTime.Today) {
				// Open the Backup Tool
				var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ZalnoRo.DBBackup.exe");
				if(File.Exists(path)) {
					Process.Start(path);
				}
			}
		}

		/// <summary>
		/// On first use this builds connectionStrings.json in common application data from the
		/// app.config entries, skipping LocalSqlServer, ConnectionString and empty strings, after
		/// an elevation restart when needed. args is used only for that restart. The file is read
		/// and deserialized on every call.
		/// </summary>
		private static List<ConnectionStringInfo> GetConnectionStringList(string[] args) {
			var filepath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop"), "connectionStrings.json");
			if(!File.Exists(filepath)) {
				if(!UAC.IsAdministrator && Environment.OSVersion.Version.Major >= 6) {
					RestartElevated(args);
					Environment.Exit(1);
				}
				// Build the connection string file from app.config connection strings
				var connectionInfoList = ConfigurationManager.ConnectionStrings
					.Cast<ConnectionStringSettings>()
					.Where(s => s.Name != "LocalSqlServer" && s.Name != "ConnectionString" && !string.IsNullOrEmpty(s.ConnectionString))
					.Select(s => new ConnectionStringInfo() { Name = s.Name, ConnectionString = s.ConnectionString })
					.ToArray();
				using(var sw = File.CreateText(filepath)) {
					var jsonWriter = new JsonSerializer() { Formatting = Formatting.Indented };
					jsonWriter.Serialize(sw, connectionInfoList);
				}
			}
			var json = File.ReadAllText(filepath);
			return JsonConvert.DeserializeObject<List<ConnectionStringInfo>>(json);
		}

		/// <summary>
		/// Overwrites the file with a connectionStrings element holding one add element named
		/// ConnectionString. An empty string writes nothing and returns false, which is the only
		/// false result.
		/// </summary>
		private static bool UpdateConfigurationFileConnectionString(string connectionString) {
			var retVal = false;
			var configurationFileName = CONNECTION_STRINGS_CONFIG_NAME;
			if(!string.IsNullOrEmpty(connectionString)) {
				using(StreamWriter stream = new StreamWriter(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), configurationFileName), false)) {
					var settings = new System.Xml.XmlWriterSettings();
					settings.OmitXmlDeclaration = true;
					settings.Indent = true;
					using(var writer = System.Xml.XmlWriter.Create(stream, settings)) {
						writer.WriteStartElement("connectionStrings");
						writer.WriteStartElement("add");
						writer.WriteAttributeString("name", "ConnectionString");
						writer.WriteAttributeString("connectionString", connectionString);
						writer.WriteEndElement();
						writer.Close();
					}
				}
				retVal = true;
			}
			return retVal;
		}
	}

	public class UpdateManager {

		/// <summary>
		/// The refresh token is exchanged for tokens before the try. A null token result sends a
		/// bare "Bearer " header. A null update means there is nothing newer. DownloadUpdate opens
		/// the download page with the variant and both versions, and any error after the exchange
		/// returns null.
		/// </summary>
		public async System.Threading.Tasks.Task<RENSATIX.Xrms.Common.Models.Licensing.ProductUpdateModel> CheckForUpdatesAsync(string refreshToken) {
			var authManager = new AuthManager(scope: "openid profile email offline_access");
			AuthTokens tokens = await authManager.GetTokensAsync(refreshToken);
			try {
				var updateClient = RestService.For<IUpdateClient>(Constants.XRMS_API_BASE_URL);
				var update = await updateClient.CheckForUpdateAsync(new Guid(REV23AppContext.Instance.ProductVariantId), Application.ProductVersion, "Bearer " + tokens?.AccessToken);
				if(update != null) {
					using(var updaterForm = new Forms.UpdaterForm(update, Application.ProductVersion)) {
						if(updaterForm.ShowDialog() == DialogResult.OK) {
							if(updaterForm.Action == UpdaterForm.UpdateAction.DownloadUpdate) {
								BrowserHelper.LaunchUrl($"https://www.rensatix.com/download/?productVariantId={REV23AppContext.Instance.ProductVariantId}&previousVersion={Application.ProductVersion}&updateVersion={update.Version}");
							}
						}
					}
				}
				return update;
			} catch(Exception) {
				// ignore
				return null;
			}
		}
	}
}
