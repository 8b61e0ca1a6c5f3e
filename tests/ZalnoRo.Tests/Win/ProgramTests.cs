using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.XtraEditors;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Win;
using ZalnoRo.ExpressApp.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.ModuleWin;

namespace ZalnoRo.Tests.Win
{
	/// <summary>
	/// The program's start as Program.Main joins it, and Program.Main itself: the licence gate and
	/// the activation form against the licensing stand-in, the health inspector for a store it
	/// cannot open, the backup reminder, and the logon in read-only mode.
	/// </summary>
	[Collection("XafApplication")]
	public class ProgramTests : IDisposable
	{
		readonly string store = Path.Combine(Path.GetTempPath(), "zalnoro-win-" + Guid.NewGuid().ToString("N") + ".xml");
		string ConnectionString { get { return "Data Source=(local);AttachDbFilename=" + store; } }

		public void Dispose()
		{
			REV23LicenseContext.Instance.ForceReadOnly = false;
			File.Delete(store);
		}

		static LicenseManager NewLicenseManager()
		{
			return new LicenseManager("cd0eb86b-88be-42d2-bca5-58bbf0c36606", REV23AppContext.Instance.ProductVariantId, "1.0.0.0", LicenseManager.VersionComparisonType.MajorMinor);
		}

		[Fact]
		public void Without_a_key_activation_is_needed()
		{
			Assert.False(NewLicenseManager().InitializeLicense(out string message));
			Assert.Equal("Could not decrypt license model from key.", message);
			Assert.False(REV23LicenseContext.Instance.Active);
		}

		[Fact]
		public void In_read_only_mode_the_administrator_logs_on_and_writes_are_denied()
		{
			using(var app = NewApplication())
			{
				app.CreateDatabaseUpdater().Update();
				NewLicenseManager().ReadOnlyMode();

				app.Logon(AdministratorAtTheStudio(app));

				Assert.Equal("Administrator", SecuritySystem.CurrentUserName);
				using(IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
				{
					os.CreateObject<Customer>().FirstName = "Ada";
					Assert.Throws<UserFriendlySecurityException>(() => os.CommitChanges());
				}
			}
		}

		[Fact]
		public void After_logon_an_employee_who_uses_the_time_clock_is_prompted_and_leaving_the_prompt_logs_off()
		{
			using(var app = NewApplication())
			{
				app.CreateDatabaseUpdater().Update();
				using(IObjectSpace os = app.ObjectSpaceProvider.CreateObjectSpace())
				{
					foreach(LocationEmployee locationEmployee in os.GetObjects<LocationEmployee>())
						locationEmployee.UseTimeEntry = true;
					os.CommitChanges();
				}
				NewLicenseManager().ReadOnlyMode();
				var parameters = AdministratorAtTheStudio(app);

				var prompts = new System.Collections.Generic.List<string>();
				using(new Dialogs((typeof(System.Windows.Forms.Form), f => prompts.Add(f.GetType().Name))))
					app.Logon(parameters);

				Assert.Equal(new[] { "TimeEntryPromptForm" }, prompts);
				Assert.False(SecuritySystem.IsAuthenticated);
			}
		}

		[Fact]
		public void The_update_check_at_start_offers_the_newer_version_the_update_service_has()
		{
			AtTheLicensingStandIn(() =>
			{
				// The call Program.Main makes; its awaits resume on this thread, where the update form opens (and is cancelled).
				using(var dialogs = new ZalnoRo.Tests.ModuleWin.Dialogs())
				{
					var check = new UpdateManager().CheckForUpdatesAsync(REV23AppContext.Instance.RefreshToken);
					Assert.True(dialogs.WaitFor(() => check.IsCompleted));

					Assert.Equal("999.0", check.Result?.Version);
					Assert.Contains(dialogs.Texts, d => d.StartsWith("RENSATIX Desktop Update: Version 999.0 is available."));
				}
			}, updateVersion: "999.0");
		}

		/// <summary>Runs the work with the program's licensing and update service at the licensing stand-in (offering this update, if any); the setting is put back afterwards.</summary>
		static void AtTheLicensingStandIn(Action work, string updateVersion = null)
		{
			var settings = ZalnoRo.ExpressApp.Win.Properties.Settings.Default;
			string api = settings.XrmsApiBaseUrl;
			using(var server = new LicensingServer.LicenseServer(updateVersion: updateVersion))
				try
				{
					server.Start();
					settings["XrmsApiBaseUrl"] = server.BaseUri + "api/v2";
					work();
				}
				finally
				{
					settings["XrmsApiBaseUrl"] = api;
				}
		}

		/// <summary>
		/// Runs Program.Main as this workstation is configured: the connection string names the store
		/// and no other database is listed; the licensing and update service is the licensing
		/// stand-in. The caller's Dialogs answer what it shows. What Main leaves process-wide (its
		/// error handler, its application's security system, the options it reads from the
		/// configuration) is taken back afterwards.
		/// </summary>
		void RunProgramMain()
		{
			Type program = typeof(ExpressAppWindowsFormsApplication).Assembly.GetType("ZalnoRo.ExpressApp.Win.Program");
			ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings["ConnectionString"];
			string configured = connection?.ConnectionString;
			if(connection == null) ConfigurationManager.ConnectionStrings.Add(connection = new ConnectionStringSettings("ConnectionString", ConnectionString));
			else connection.ConnectionString = ConnectionString;
			string list = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop", "connectionStrings.json");
			byte[] listed = File.Exists(list) ? File.ReadAllBytes(list) : null;
			Directory.CreateDirectory(Path.GetDirectoryName(list));
			File.WriteAllText(list, "[]");
			bool legacyFloridaNumber = RENSATIX.Identification.Options.UseLegacyFLMagstripeDLNumber, cardTestHosts = RENSATIX.CardConnect.CardConnectManager.UseTest;
			AtTheLicensingStandIn(() =>
			{
				try
				{
					program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
				}
				catch(TargetInvocationException ex)
				{
					ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				}
				finally
				{
					AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), program.GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Static));
					SecuritySystem.SetInstance(null);
					RENSATIX.Identification.Options.UseLegacyFLMagstripeDLNumber = legacyFloridaNumber;
					RENSATIX.CardConnect.CardConnectManager.UseTest = cardTestHosts;
					if(configured == null) ConfigurationManager.ConnectionStrings.Remove("ConnectionString");
					else connection.ConnectionString = configured;
					if(listed != null) File.WriteAllBytes(list, listed);
					else File.Delete(list);
				}
			});
		}

		/// <summary>The store set up by the program's updater, as the setup wizard leaves it; with newer modules, as a newer program left it.</summary>
		void SetUpStore(bool newer = false)
		{
			using(var app = NewApplication())
			{
				app.CreateDatabaseUpdater().Update();
				using(IObjectSpace os = app.ObjectSpaceProvider.CreateObjectSpace())
				{
					foreach(DevExpress.ExpressApp.Updating.ModuleInfo info in os.GetObjects<DevExpress.ExpressApp.Updating.ModuleInfo>().Where(i => newer))
						info.Version = new Version(99, 0).ToString();
					os.CommitChanges();
				}
			}
			SecuritySystem.SetInstance(null);
		}

		static void Click(Control control) =>
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

		[Fact]
		public void Without_a_licence_the_program_asks_for_activation_and_a_trial_is_refused()
		{
			SetUpStore();
			Dialogs dialogs = null;
			using(dialogs = new Dialogs((typeof(ActivationForm), f =>
			{
				Ui.Field<TextEdit>(f, "textEditTrialEmail").Text = "ada@example.com";
				Ui.Field<TextEdit>(f, "textEditTrialName").Text = "Ada Lovelace";
				Ui.Field<TextEdit>(f, "textEditTrialCompany").Text = "Analytical Ink";
				Ui.Field<TextEdit>(f, "textEditTrialPhoneNumber").Text = "555-0100";
				Click(Ui.Field<HyperlinkLabelControl>(f, "hyperlinkLabelControlActivateTrial"));
				// The refusal shows over the form, which stays open; leaving it ends the program.
				Assert.True(dialogs.WaitFor(() => dialogs.Texts.Count(t => t.StartsWith("RENSATIX Desktop Activation:")) == 2, 20000), string.Join("; ", dialogs.Texts));
			})))
				RunProgramMain();

			// The update check at start found no sign-in; then the form, its trial refused.
			Assert.Equal(new[] { "RENSATIX ID Authentication Error", "RENSATIX Desktop Activation", "RENSATIX Desktop Activation" }, dialogs.Texts.Select(t => t.Split(':')[0]));
			Assert.Equal("RENSATIX Desktop Activation: Response status code does not indicate success: 403 (Forbidden). OK", dialogs.Texts.Last());
			Assert.False(REV23LicenseContext.Instance.Active || REV23LicenseContext.Instance.IsTrial);
			Assert.False(NewLicenseManager().InitializeLicense(out _));
		}

		[Fact]
		public void The_program_goes_past_the_backup_reminder_only_once_its_disclaimer_is_acknowledged()
		{
			SetUpStore();
			var settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default;
			int before = settings.BackupNagAcknoweldgementVersion;
			settings.BackupNagAcknoweldgementVersion = 0;
			try
			{
				foreach(bool acknowledge in new[] { false, true })
					using(var dialogs = new Dialogs(
						(typeof(ActivationForm), f => Click(Ui.Field<HyperlinkLabelControl>(f, "hyperlinkLabelControlReadOnlyMode"))),
						(typeof(BackupNagForm), f =>
						{
							var ok = f.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<SimpleButton>().Single(b => b.Text == "OK");
							Assert.False(ok.Enabled);
							if(!acknowledge) { Ui.Click(f, "Cancel"); return; }
							((CheckEdit)f.Controls["Acknowledge"]).Checked = true;
							Ui.Click(f, "OK");
						})))
					{
						RunProgramMain();
						// Refused, the program stops with its message; acknowledged, it goes on to the logon window (cancelled here).
						var after = dialogs.Texts.SkipWhile(t => !t.StartsWith("RENSATIX Desktop Backups:")).Skip(1);
						Assert.StartsWith(acknowledge ? "ZalnoRo.ExpressApp: " : "RENSATIX Desktop: You cannot proceed until you acknowledge the backup disclaimer.", Assert.Single(after));
						Assert.Equal(acknowledge ? 1 : 0, settings.BackupNagAcknoweldgementVersion);
					}
			}
			finally
			{
				settings.BackupNagAcknoweldgementVersion = before;
				settings.Save();
			}
		}

		[Fact]
		public void On_a_store_of_a_newer_version_the_program_opens_the_health_inspector_and_goes_no_further()
		{
			SetUpStore(newer: true);
			using(var dialogs = new Dialogs())
			{
				RunProgramMain();
				Assert.StartsWith("RENSATIX Health Inspector:", Assert.Single(dialogs.Texts));
			}
		}

		/// <summary>The logon window's parameters as the user fills them: the studio, Administrator, no password.</summary>
		static ZalnoRoLogonParameters AdministratorAtTheStudio(ExpressAppWindowsFormsApplication app)
		{
			var parameters = (ZalnoRoLogonParameters)((SecurityStrategyBase)app.Security).Authentication.LogonParameters;
			parameters.ObjectSpace = app.CreateObjectSpace(typeof(Location));
			parameters.Location = parameters.AvailableLocations.Single();
			parameters.Employee = parameters.AvailableEmployees.Cast<Employee>().Single(e => e.UserName == "Administrator");
			parameters.Password = string.Empty;
			return parameters;
		}

		ExpressAppWindowsFormsApplication NewApplication()
		{
			var app = new ExpressAppWindowsFormsApplication { ConnectionString = ConnectionString };
			app.Setup();
			return app;
		}
	}
}
