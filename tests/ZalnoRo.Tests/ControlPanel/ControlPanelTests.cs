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

namespace ZalnoRo.Tests.ControlPanel
{
    /// <summary>
    /// The control panel as Program.Main starts it, on a machine with no SQL Server, no Windows
    /// services and no sign-in: each job ends in the code's own error handling. Modules keep their
    /// settings in %ProgramData%\RENSATIX Desktop; each test puts back what was there.
    /// </summary>
    public class ControlPanelTests
    {
        const string ConnectionString = @"Data Source=(local)\RENSATIX;Initial Catalog=ZalnoRo.ExpressApp;Integrated Security=True;Connect Timeout=3;";

        public ControlPanelTests()
        {
            if (ConfigurationManager.ConnectionStrings["ConnectionString"] == null)
                ConfigurationManager.ConnectionStrings.Add(new ConnectionStringSettings("ConnectionString", ConnectionString));
        }

        /// <summary>
        /// While in use, closes each modal dialog that opens and records its caption, the message
        /// of a message box (Mono draws it, so it is read from the box) and its controls' text.
        /// </summary>
        static IDisposable AnswerDialogs(List<string> seen)
        {
            var open = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !open.Contains(f)).ToList())
                {
                    var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                    seen.Add(form.Text + ": " + message + " " + string.Join(" ", All(form).Select(c => c.Text)));
                    form.DialogResult = DialogResult.Cancel;
                    open.Add(form);
                }
            };
            timer.Start();
            return timer;
        }

        static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        static void ClickTile(TileControl tiles, TileItem item) => Click(tiles.Controls.Cast<Control>().First(c => c.Tag == item));

        static T Module<T>() where T : BaseModule, new()
        {
            var module = new T();
            module.InitModule(null, null);
            module.ShowModule(null);
            return module;
        }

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
                Assert.True(Ui.WaitFor(() => backupTile.Appearance.BackColor == Color.FromArgb(185, 19, 26)));

                var seen = new List<string>();
                using (AnswerDialogs(seen))
                {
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
                    Click(menu.Controls.Cast<Control>().First(c => c.Text == "RECEPTIONIST"));
                    Assert.IsType<WorkflowServiceModule>(container.Controls[0]);
                }
                Assert.Empty(seen);
            }
        }

        [Fact]
        public void ServiceControlShowsTheErrorAndItsButtonsTakeTheirPaths()
        {
            using (var control = new ServiceControlUserControl { ServiceName = "REV23DesktopBackupService" })
            {
                var status = Ui.Field<LabelControl>(control, "labelServiceStatus");
                Assert.NotEqual("Checking service status...", status.Text);
                Assert.False(Ui.Field<SimpleButton>(control, "buttonStartService").Enabled);

                var clicks = new List<string>();
                control.StartServiceClick += (s, e) => clicks.Add("start");
                control.RestartServiceClick += (s, e) => clicks.Add("restart");
                var seen = new List<string>();
                using (AnswerDialogs(seen))
                {
                    foreach (var handler in new[] { "buttonStartService_Click", "buttonRestartService_Click" })
                        typeof(ServiceControlUserControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
                }
                Assert.Equal(new[] { "start", "restart" }, clicks);
                Assert.Equal(2, seen.Count);
            }
        }

        [Fact]
        public void WorkflowModuleSavesAndReloadsQuietHoursAndItsLogEndsInTheQueryError()
        {
            KeepingSettingsFile("WorkflowServiceConfiguration.json", () =>
            {
                using (var module = Module<WorkflowServiceModule>())
                {
                    var seen = new List<string>();
                    using (AnswerDialogs(seen))
                        typeof(WorkflowServiceModule).GetMethod("windowsUiButtonPanel1_ButtonClick_1", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(module, new object[] { null, null });
                    Assert.Single(seen);

                    Ui.Field<CheckEdit>(module, "checkEditQuietHours").Checked = true;
                    Ui.Field<TimeEdit>(module, "timeEditQuietHoursStart").EditValue = DateTime.Today.AddHours(21.5);
                    Ui.Field<TimeEdit>(module, "timeEditQuietHoursEnd").EditValue = DateTime.Today.AddHours(7);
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
                Assert.EndsWith(".bak", Ui.Field<ButtonEdit>(module, "buttonEditBackupFile").Text);
                Ui.Field<ButtonEdit>(module, "buttonEditBackupFile").Text = Path.Combine(Path.GetTempPath(), "controlpanel-test.bak");
                var seen = new List<string>();
                using (AnswerDialogs(seen))
                {
                    Click(Ui.Field<SimpleButton>(module, "buttonBackup"));
                    Click(Ui.Field<SimpleButton>(module, "buttonRestore"));
                }
                Assert.Equal(2, seen.Count);
                Assert.Contains("could not be backed up", seen[0]);
                Assert.Contains("could not be restored", seen[1]);
            }
        }

        [Fact]
        public void DatabaseModuleEnhancedConnectionsEndInTheSqlErrorAndReprintShowsTheReport()
        {
            var settings = ConfigurationManager.ConnectionStrings["ConnectionString"];
            string saved = settings.ConnectionString;
            using (var module = Module<DatabaseServiceModule>())
            {
                var seen = new List<string>();
                using (AnswerDialogs(seen))
                {
                    Ui.Field<ToggleSwitch>(module, "toggleSwitchSqlConnections").IsOn = true;
                    Assert.Single(seen);
                    Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(DatabaseServiceModule).Assembly.Location), "connectionStrings.config")));

                    settings.ConnectionString = @"Data Source=(local)\RENSATIX;Initial Catalog=ZalnoRo.ExpressApp;User ID=zalnoro;Password=Secret123;";
                    try
                    {
                        Click(Ui.Field<LabelControl>(module, "labelControlReprintInstructions"));
                    }
                    finally
                    {
                        settings.ConnectionString = saved;
                    }
                }
                Assert.Equal(2, seen.Count);
                Assert.Contains(Environment.MachineName + @"\RENSATIX", seen[1]);
                Assert.Contains("zalnoro", seen[1]);
            }
        }

        [Fact]
        public void ResetAdministratorPasswordStopsAtTheSignIn()
        {
            using (var module = Module<ResetAdministratorPasswordModule>())
            {
                var seen = new List<string>();
                using (AnswerDialogs(seen))
                {
                    Click(Ui.Field<SimpleButton>(module, "buttonResetPassword"));
                    Assert.True(Ui.WaitFor(() => seen.Count > 0));
                }
                Assert.Contains(Auth0.OidcClient.Auth0Client.NoSignInMessage, seen.Single());
            }
        }
    }
}
