/*
 * Drives the control panel's tile form, its service control and each settings module directly. The
 * tests invoke private click handlers and read private fields by reflection, and collect message
 * box text through Dialogs. The constructor makes sure a connection string named ConnectionString
 * exists before any module reads the configuration. Settings tests run inside KeepingSettingsFile.
 * They prove the round trip by reading the saved JSON back, either through a fresh module or
 * through BackupServiceConfiguration.Get.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;
using ZalnoRo.Common.Backup;
using ZalnoRo.Common.Workflow;
using ZalnoRo.ControlPanel;
using ZalnoRo.ControlPanel.BaseModules;
using ZalnoRo.ControlPanel.Controls;
using ZalnoRo.ControlPanel.Firewall;
using ZalnoRo.ControlPanel.Forms;
using ZalnoRo.ControlPanel.Modules;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.ModuleWin;

namespace ZalnoRo.Tests.ControlPanel
{
    /// <summary>
    /// The control panel as Program.Main starts it, on a machine with no SQL Server, no Windows
    /// services and no sign-in: each job ends in the code's own error handling. Modules keep their
    /// settings in %ProgramData%\RENSATIX Desktop; each test puts back what was there.
    /// </summary>
    public class ControlPanelTests
    {
        /// <summary>
        /// The three-second connect timeout keeps each failed connection attempt short.
        /// </summary>
        const string ConnectionString = @"Data Source=(local)\RENSATIX;Initial Catalog=ZalnoRo.ExpressApp;Integrated Security=True;Connect Timeout=3;";

        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one. The null check
        /// adds the entry only once per process.
        /// </summary>
        public ControlPanelTests()
        {
            if (ConfigurationManager.ConnectionStrings["ConnectionString"] == null)
                ConfigurationManager.ConnectionStrings.Add(new ConnectionStringSettings("ConnectionString", ConnectionString));
        }

        /// <summary>
        /// Invoking the protected OnClick raises Click as a user's click would, including on labels
        /// and editor controls that have no PerformClick.
        /// </summary>
        static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        /// <summary>
        /// Finds the tile control's child whose Tag is the given item and clicks it. First throws
        /// if no child carries that item.
        /// </summary>
        static void ClickTile(TileControl tiles, TileItem item) => Click(tiles.Controls.Cast<Control>().First(c => c.Tag == item));

        /// <summary>
        /// InitModule and ShowModule are called in this order with null arguments, so the saved
        /// settings are loaded before a test reads the module's fields.
        /// </summary>
        static T Module<T>() where T : BaseModule, new()
        {
            var module = new T();
            module.InitModule(null, null);
            module.ShowModule(null);
            return module;
        }

        /// <summary>
        /// Copies the settings file before running test. Afterwards the copy is written back, or
        /// the file is deleted if none existed before, even when test throws.
        /// </summary>
        static void KeepingSettingsFile(string fileName, Action test)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop", fileName);
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                test();
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(path, saved);
                else if (File.Exists(path)) File.Delete(path);
            }
        }

        [Fact]
        public void TileFormShowsServiceErrorsAndOpensEachModuleFromItsTileAndMenu()
        {
            using (var form = new TileForm())
            {
                form.Show();
                var tiles = Ui.Field<TileControl>(form, "tileControlMain");
                var container = Ui.Field<PanelControl>(form, "pnlDetailContainer");
                var backupTile = Ui.Field<TileItem>(form, "tileItemBackupService");
                // The backup tile taking this colour shows that the form has finished its service
                // check and is showing the error. WaitFor pumps messages while it waits.
                Assert.True(Ui.WaitFor(() => backupTile.Appearance.BackColor == Color.FromArgb(185, 19, 26)));

                using (var dialogs = new Dialogs())
                {
                    // Each tile field name is paired with the module type it must place first in
                    // the detail panel. After each one, the back label must bring the tile grid
                    // back.
                    var modules = new[]
                    {
                        ("tileItemDatabaseService", typeof(DatabaseServiceModule)),
                        ("tileItemBackupService", typeof(BackupServiceModule)),
                        ("tileItemIntegrationService", typeof(IntegrationServiceModule)),
                        ("tileItemWorkflowService", typeof(WorkflowServiceModule)),
                        ("tileItemBackupRestoreDatabase", typeof(BackupRestoreDatabaseModule)),
                        ("tileItemResetAdministratorPassword", typeof(ResetAdministratorPasswordModule)),
                    };
                    foreach (var (tile, type) in modules)
                    {
                        ClickTile(tiles, Ui.Field<TileItem>(form, tile));
                        Assert.IsType(type, container.Controls[0]);
                        Click(Ui.Field<LabelControl>(form, "backLabel1"));
                        Assert.True(tiles.Visible);
                    }

                    ClickTile(tiles, Ui.Field<TileItem>(form, "tileItemBackupService"));
                    var menu = Ui.Field<MenuPanel>(form, "menuPanel1");
                    // With a module open, the menu panel's RECEPTIONIST entry must switch the
                    // detail panel to the workflow module.
                    Click(menu.Controls.Cast<Control>().First(c => c.Text == "RECEPTIONIST"));
                    Assert.IsType<WorkflowServiceModule>(container.Controls[0]);
                    // No message box may appear anywhere during this navigation.
                    Assert.Empty(dialogs.Texts);
                }
            }
        }

        [Fact]
        public void ServiceControlShowsTheErrorAndItsButtonsTakeTheirPaths()
        {
            // The assertions expect the status check to be over by the time ServiceName has been
            // set. The label must have left its checking text, and the start button must stay
            // disabled.
            using (var control = new ServiceControlUserControl { ServiceName = "REV23DesktopBackupService" })
            {
                var status = Ui.Field<LabelControl>(control, "labelServiceStatus");
                Assert.NotEqual("Checking service status...", status.Text);
                Assert.False(Ui.Field<SimpleButton>(control, "buttonStartService").Enabled);

                var clicks = new List<string>();
                control.StartServiceClick += (s, e) => clicks.Add("start");
                control.RestartServiceClick += (s, e) => clicks.Add("restart");
                using (var dialogs = new Dialogs())
                {
                    // Invoking the private handlers reaches them even though the start button is
                    // disabled. The recorded clicks show that each handler raises its public event
                    // in turn.
                    foreach (var handler in new[] { "buttonStartService_Click", "buttonRestartService_Click" })
                        typeof(ServiceControlUserControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
                    Assert.Equal(new[] { "start", "restart" }, clicks);
                    // Each button's service call fails here (Mono has no service control) and shows its error.
                    Assert.Equal(new[] { ": The method or operation is not implemented. OK", ": The method or operation is not implemented. OK" }, dialogs.Texts);
                }
            }
        }

        [Fact]
        public void WorkflowModuleSavesAndReloadsQuietHoursAndItsLogEndsInTheQueryError()
        {
            KeepingSettingsFile("WorkflowServiceConfiguration.json", () =>
            {
                using (var module = Module<WorkflowServiceModule>())
                {
                    using (var dialogs = new Dialogs())
                    {
                        typeof(WorkflowServiceModule).GetMethod("windowsUiButtonPanel1_ButtonClick_1", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(module, new object[] { null, null });
                        // The event log's WMI query fails here (Mono has no WMI) and its error is shown.
                        Assert.Equal(": The method or operation is not implemented. OK", Assert.Single(dialogs.Texts));
                    }

                    Ui.Field<CheckEdit>(module, "checkEditQuietHours").Checked = true;
                    // 21.5 hours from midnight is half past nine in the evening. Only the time of
                    // day is compared after the reload, not the date.
                    Ui.Field<TimeEdit>(module, "timeEditQuietHoursStart").EditValue = DateTime.Today.AddHours(21.5);
                    Ui.Field<TimeEdit>(module, "timeEditQuietHoursEnd").EditValue = DateTime.Today.AddHours(7);
                    // The second module below reads these values back, which shows they reached
                    // the settings file.
                    module.SaveSettings();
                }
                using (var module = Module<WorkflowServiceModule>())
                {
                    Assert.True(Ui.Field<CheckEdit>(module, "checkEditQuietHours").Checked);
                    Assert.Equal(TimeSpan.FromHours(21.5), ((DateTime)Ui.Field<TimeEdit>(module, "timeEditQuietHoursStart").EditValue).TimeOfDay);
                    Assert.Equal(TimeSpan.FromHours(7), ((DateTime)Ui.Field<TimeEdit>(module, "timeEditQuietHoursEnd").EditValue).TimeOfDay);
                }
            });
        }

        [Fact]
        public void BackupServiceModuleSavesTheConfigurationTheServiceReads()
        {
            KeepingSettingsFile("BackupServiceConfiguration.json", () =>
            {
                using (var module = Module<BackupServiceModule>())
                {
                    Ui.Field<SpinEdit>(module, "spinEditDurationHours").Value = 6;
                    Ui.Field<CheckEdit>(module, "checkEditOffHours").Checked = true;
                    Ui.Field<ButtonEdit>(module, "buttonEditBackupDirectory").Text = "/srv/backups";
                    Ui.Field<CheckEdit>(module, "checkEditCleanOldBackups").Checked = true;
                    Ui.Field<SpinEdit>(module, "spinEditBackupsToKeep").Value = 5;
                    module.SaveSettings();
                }
                // new BaseModule().GetSettingsDirectory() gives the folder the modules save to.
                // BackupServiceConfiguration.Get reads it there, so the 6 in the spin edit must
                // arrive as a Duration of six hours.
                var config = BackupServiceConfiguration.Get(new BaseModule().GetSettingsDirectory());
                Assert.Equal(TimeSpan.FromHours(6), config.Duration);
                Assert.True(config.EnableOffHoursBackup && config.CleanOldBackups);
                Assert.Equal("/srv/backups", config.BackupDirectory);
                Assert.Equal(5, config.BackupsToKeep);
                using (var module = Module<BackupServiceModule>())
                    Assert.Equal(6, Ui.Field<SpinEdit>(module, "spinEditDurationHours").Value);
            });
        }

        [Fact]
        public void BackupAndRestoreEndInTheirFailureMessagesWithoutSqlServer()
        {
            using (var module = Module<BackupRestoreDatabaseModule>())
            {
                // The backup file box starts with a default name ending in .bak, before it is
                // replaced by a path in the temp folder.
                Assert.EndsWith(".bak", Ui.Field<ButtonEdit>(module, "buttonEditBackupFile").Text);
                Ui.Field<ButtonEdit>(module, "buttonEditBackupFile").Text = Path.Combine(Path.GetTempPath(), "controlpanel-test.bak");
                using (var dialogs = new Dialogs())
                {
                    Click(Ui.Field<SimpleButton>(module, "buttonBackup"));
                    Click(Ui.Field<SimpleButton>(module, "buttonRestore"));
                    // Backup and restore must each end in exactly one message box, in that order.
                    Assert.Equal(2, dialogs.Texts.Count);
                    Assert.Contains("could not be backed up", dialogs.Texts[0]);
                    Assert.Contains("could not be restored", dialogs.Texts[1]);
                }
            }
        }

        [Fact]
        public void DatabaseModuleEnhancedConnectionsEndInTheSqlErrorAndReprintShowsTheReport()
        {
            var settings = ConfigurationManager.ConnectionStrings["ConnectionString"];
            string saved = settings.ConnectionString;
            using (var module = Module<DatabaseServiceModule>())
            {
                using (var dialogs = new Dialogs())
                {
                    // Turning the toggle on must show exactly one message box and leave no
                    // connectionStrings.config beside the module's assembly.
                    Ui.Field<ToggleSwitch>(module, "toggleSwitchSqlConnections").IsOn = true;
                    Assert.Single(dialogs.Texts);
                    Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(DatabaseServiceModule).Assembly.Location), "connectionStrings.config")));

                    // The SQL login string is set only for the reprint click and is restored in
                    // finally, so later tests see the Windows-authentication string again.
                    settings.ConnectionString = @"Data Source=(local)\RENSATIX;Initial Catalog=ZalnoRo.ExpressApp;User ID=zalnoro;Password=Secret123;";
                    try
                    {
                        Click(Ui.Field<LabelControl>(module, "labelControlReprintInstructions"));
                    }
                    finally
                    {
                        settings.ConnectionString = saved;
                    }
                    Assert.Equal(2, dialogs.Texts.Count);
                    // The reprinted report must name the server with the machine name in place of
                    // (local), and must name the user ID taken from the connection string.
                    Assert.Contains(Environment.MachineName + @"\RENSATIX", dialogs.Texts[1]);
                    Assert.Contains("zalnoro", dialogs.Texts[1]);
                }
            }
        }

        [Fact]
        public void ResetAdministratorPasswordStopsAtTheSignIn()
        {
            using (var module = Module<ResetAdministratorPasswordModule>())
            {
                using (var dialogs = new Dialogs())
                {
                    Click(Ui.Field<SimpleButton>(module, "buttonResetPassword"));
                    // WaitFor keeps pumping messages for up to ten seconds, until a message box
                    // has been captured.
                    Assert.True(dialogs.WaitFor(() => dialogs.Texts.Count > 0, 10000));
                    Assert.Contains(Auth0.OidcClient.Auth0Client.NoSignInMessage, dialogs.Texts.Single());
                }
            }
        }
    }
}
