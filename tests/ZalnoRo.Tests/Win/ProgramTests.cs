using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Win;
using ZalnoRo.ExpressApp.Win.Forms;

namespace ZalnoRo.Tests.Win
{
	/// <summary>
	/// The program's start as Program.Main joins it: the licence gate against the licensing
	/// stand-in, the database set up through the setup wizard, the application's Setup and the
	/// logon in read-only mode.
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
			Assert.False(REV23LicenseContext.Instance.Active);
		}

		[Fact]
		public void The_setup_wizard_updates_a_new_database_with_a_studio_and_its_administrator()
		{
			// The configured (or else the program's default) connection string names a catalog; its
			// store lies under the local application data folder, here a new one.
			string dataHome = Path.Combine(Path.GetTempPath(), "zalnoro-win-" + Guid.NewGuid().ToString("N"));
			string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			try
			{
				SetupWizard.UpdateDatabase();

				using(var app = new ExpressAppWindowsFormsApplication())
				{
					app.Setup();
					using(IObjectSpace os = app.CreateObjectSpace(typeof(Location)))
					{
						Assert.Single(os.GetObjects<Location>());
						Assert.NotNull(os.FindObject<Employee>(new DevExpress.Data.Filtering.BinaryOperator("UserName", "Administrator")));
					}
				}
				Assert.True(File.Exists(Path.Combine(dataHome, "XpoStandIn", "ZalnoRo.ExpressApp.xml")));
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
				if(Directory.Exists(dataHome)) Directory.Delete(dataHome, true);
			}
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
				using(var timer = new System.Windows.Forms.Timer { Interval = 200 })
				{
					timer.Tick += (s, e) =>
					{
						foreach(var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
						{
							prompts.Add(form.GetType().Name);
							form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
						}
					};
					timer.Start();
					app.Logon(parameters);
				}

				Assert.Equal(new[] { "TimeEntryPromptForm" }, prompts);
				Assert.False(SecuritySystem.IsAuthenticated);
			}
		}

		[Fact]
		public void The_update_check_at_start_offers_the_newer_version_the_update_service_has()
		{
			object previous = ZalnoRo.ExpressApp.Win.Properties.Settings.Default["XrmsApiBaseUrl"];
			using(var server = new LicensingServer.LicenseServer(updateVersion: "999.0"))
			{
				server.Start();
				ZalnoRo.ExpressApp.Win.Properties.Settings.Default["XrmsApiBaseUrl"] = server.BaseUri + "api/v2";
				try
				{
					// The call Program.Main makes; its awaits resume on this thread, where the update form opens (and is cancelled).
					using(var dialogs = new ZalnoRo.Tests.ModuleWin.Dialogs())
					{
						var check = new UpdateManager().CheckForUpdatesAsync(REV23AppContext.Instance.RefreshToken);
						Assert.True(dialogs.WaitFor(() => check.IsCompleted));

						Assert.Equal("999.0", check.Result?.Version);
						Assert.Contains(dialogs.Texts, d => d.StartsWith("RENSATIX Desktop Update: Version 999.0 is available."));
					}
				}
				finally
				{
					ZalnoRo.ExpressApp.Win.Properties.Settings.Default["XrmsApiBaseUrl"] = previous;
				}
			}
		}

		[Fact]
		public void The_backup_reminder_is_accepted_only_once_its_disclaimer_is_acknowledged()
		{
			using(var form = new BackupNagForm())
			{
				form.Show();
				var ok = form.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Single().Controls.OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "OK");
				Assert.False(ok.Enabled);
				((DevExpress.XtraEditors.CheckEdit)form.Controls["Acknowledge"]).Checked = true;
				Assert.True(ok.Enabled);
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
