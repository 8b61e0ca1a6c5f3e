/*
 * Loads the backup service's configuration and last-backup status from the directory given by
 * GetSettingsDirectory into the editors, and writes the editors back as a
 * BackupServiceConfigurationModel. ReadSettings fills every editor and then the last-backup label.
 * SaveSettings reads the same editors and reports any failure in a message box instead of
 * throwing. Both check boxes route through UpdateEnabledOptions, so the editors that depend on
 * them follow their state. serviceControl's start and restart events share one handler, so the
 * configuration is written before either action.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalnoRo.Common.Backup;
using ZalnoRo.ControlPanel.BaseModules;

namespace ZalnoRo.ControlPanel.Modules
{
    /// <summary>
    /// Settings module for the backup service: hosts serviceControl, shows the last backup the
    /// service recorded, and reads and saves the service's configuration (how often it backs up,
    /// the off-hours window, the backup folder and the clean-up of old backups).
    /// </summary>
    public class BackupServiceModule : BaseModule
    {
        private IContainer components;
        private ServiceControlUserControl serviceControl;
        private XtraScrollableControl xtraScrollableControl1;
        private LabelControl labelControlOptions;
        private LabelControl labelControlEvery;
        private SpinEdit spinEditDurationHours;
        private CheckEdit checkEditOffHours;
        private TimeEdit timeEditOffHoursStart;
        private LabelControl labelControlAnd;
        private TimeEdit timeEditOffHoursEnd;
        private LabelControl labelControlFolder;
        private ButtonEdit buttonEditBackupDirectory;
        private CheckEdit checkEditCleanOldBackups;
        private SpinEdit spinEditBackupsToKeep;
        private LabelControl labelControlLifeSpan;
        private SpinEdit spinEditLifeSpanDays;
        private LabelControl labelControlLastBackup;

        public BackupServiceModule()
        {
            InitializeComponent();
        }

        public override bool RequiresElevation
        {
            get
            {
                return true;
            }
        }

        public override string ModuleName
        {
            get
            {
                return "Backup Service";
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Backup Service";
            }
        }

        #region Settings

        public override void ReadSettings()
        {
            string settingsDirectory = GetSettingsDirectory();
            var settings = BackupServiceConfiguration.Get(settingsDirectory);

            // Clamped to at least 1 to match the editor's minimum. A stored zero or a sub-hour
            // duration (30 minutes gives 0.5) shows as 1, and saving then writes 1 hour back.
            spinEditDurationHours.Value = (decimal)Math.Max(1, settings.Duration.TotalHours);
            checkEditOffHours.Checked = settings.EnableOffHoursBackup;
            // TimeEdit holds a DateTime, so the stored time of day is put on today's date.
            // SaveSettings keeps only TimeOfDay, so the date part never reaches the file.
            timeEditOffHoursStart.EditValue = DateTime.Today.Add(settings.OffHoursStartTime);
            timeEditOffHoursEnd.EditValue = DateTime.Today.Add(settings.OffHoursEndTime);
            buttonEditBackupDirectory.Text = settings.BackupDirectory;
            checkEditCleanOldBackups.Checked = settings.CleanOldBackups;
            // A stored value below 1 shows as 1, the editor's minimum, and is saved back as 1.
            spinEditBackupsToKeep.Value = Math.Max(1, settings.BackupsToKeep);
            // Not clamped. The editor only sets a maximum of 3650 days.
            spinEditLifeSpanDays.Value = (decimal)settings.BackupLifeSpan.TotalDays;
            // Setting Checked raises CheckedChanged only when the value actually changes, so the
            // enabled state is applied explicitly here as well.
            UpdateEnabledOptions();

            // Read from the same settings directory as the configuration. With no recorded
            // LastBackup the label shows the fallback text instead.
            var status = BackupStatus.Get(settingsDirectory);
            labelControlLastBackup.Text = status.LastBackup.HasValue
                ? string.Format("Last backup: {0:g}, {1}", status.LastBackup.Value, status.LastBackupPath)
                : "No backup has been made by the Backup Service yet.";
        }

        public override void SaveSettings()
        {
            try
            {
                // The casts throw if a time editor holds no DateTime, for example when it is
                // cleared. The catch below turns that into the message box and nothing is saved.
                var settings = new BackupServiceConfigurationModel()
                {
                    Duration = TimeSpan.FromHours((double)spinEditDurationHours.Value),
                    EnableOffHoursBackup = checkEditOffHours.Checked,
                    OffHoursStartTime = ((DateTime)timeEditOffHoursStart.EditValue).TimeOfDay,
                    OffHoursEndTime = ((DateTime)timeEditOffHoursEnd.EditValue).TimeOfDay,
                    BackupDirectory = buttonEditBackupDirectory.Text,
                    CleanOldBackups = checkEditCleanOldBackups.Checked,
                    BackupsToKeep = (int)spinEditBackupsToKeep.Value,
                    BackupLifeSpan = TimeSpan.FromDays((double)spinEditLifeSpanDays.Value)
                };

                BackupServiceConfiguration.Save(GetSettingsDirectory(), settings);
            }
            catch (Exception)
            {
                // Any exception from building or saving lands here. The user sees only this
                // message and the method returns normally.
                XtraMessageBox.Show("There was a problem updating the Backup Service configuration file.");
            }
        }

        #endregion

        private void UpdateEnabledOptions()
        {
            // Enabled only blocks editing. SaveSettings still writes these editors' values when
            // their check box is off.
            timeEditOffHoursStart.Enabled = timeEditOffHoursEnd.Enabled = checkEditOffHours.Checked;
            spinEditBackupsToKeep.Enabled = spinEditLifeSpanDays.Enabled = checkEditCleanOldBackups.Checked;
        }

        private void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledOptions();
        }

        /// <summary>
        /// The service reads its configuration when it starts, so it is saved first.
        /// </summary>
        private void serviceControl_StartServiceClick(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void buttonEditBackupDirectory_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The dialog opens at the folder currently typed and is disposed when it closes.
            // Cancelling leaves the text unchanged.
            using (var dialog = new FolderBrowserDialog { SelectedPath = buttonEditBackupDirectory.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    buttonEditBackupDirectory.Text = dialog.SelectedPath;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The spin limits set here (1–720 hours, 1–1000 backups, at most 3650 days) bound what
        /// ReadSettings can display and SaveSettings can write. The 22:00 and 06:00 times are only
        /// initial values that ReadSettings replaces.
        /// </summary>
        private void InitializeComponent()
        {
            xtraScrollableControl1 = new XtraScrollableControl();
            serviceControl = new ServiceControlUserControl();
            labelControlOptions = new LabelControl();
            labelControlEvery = new LabelControl();
            spinEditDurationHours = new SpinEdit();
            checkEditOffHours = new CheckEdit();
            timeEditOffHoursStart = new TimeEdit();
            labelControlAnd = new LabelControl();
            timeEditOffHoursEnd = new TimeEdit();
            labelControlFolder = new LabelControl();
            buttonEditBackupDirectory = new ButtonEdit();
            checkEditCleanOldBackups = new CheckEdit();
            spinEditBackupsToKeep = new SpinEdit();
            labelControlLifeSpan = new LabelControl();
            spinEditLifeSpanDays = new SpinEdit();
            labelControlLastBackup = new LabelControl();
            xtraScrollableControl1.SuspendLayout();
            ((ISupportInitialize)spinEditDurationHours.Properties).BeginInit();
            ((ISupportInitialize)spinEditBackupsToKeep.Properties).BeginInit();
            ((ISupportInitialize)spinEditLifeSpanDays.Properties).BeginInit();
            SuspendLayout();

            xtraScrollableControl1.Controls.AddRange(new Control[] {
                serviceControl, labelControlOptions, labelControlEvery, spinEditDurationHours, checkEditOffHours,
                timeEditOffHoursStart, labelControlAnd, timeEditOffHoursEnd, labelControlFolder, buttonEditBackupDirectory,
                checkEditCleanOldBackups, spinEditBackupsToKeep, labelControlLifeSpan, spinEditLifeSpanDays, labelControlLastBackup });
            xtraScrollableControl1.Dock = DockStyle.Fill;
            xtraScrollableControl1.Font = new Font("Segoe UI", 8.25F);
            xtraScrollableControl1.Name = "xtraScrollableControl1";
            xtraScrollableControl1.Size = new Size(478, 400);

            serviceControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            serviceControl.Location = new Point(0, 0);
            serviceControl.Name = "serviceControl";
            serviceControl.ServiceDescription = "The Backup Service backs up the RENSATIX Desktop database on a schedule, even while RENSATIX Desktop is closed.";
            serviceControl.ServiceName = "REV23DesktopBackupService";
            serviceControl.Size = new Size(478, 172);
            serviceControl.StartServiceClick += new EventHandler(serviceControl_StartServiceClick);
            serviceControl.RestartServiceClick += new EventHandler(serviceControl_StartServiceClick);

            labelControlOptions.AllowHtmlString = true;
            labelControlOptions.Location = new Point(3, 178);
            labelControlOptions.Name = "labelControlOptions";
            labelControlOptions.Size = new Size(64, 25);
            labelControlOptions.Text = "<size=+5>Options</size>";

            labelControlEvery.Location = new Point(3, 213);
            labelControlEvery.Name = "labelControlEvery";
            labelControlEvery.Size = new Size(170, 13);
            labelControlEvery.Text = "Back up every (hours)";

            spinEditDurationHours.Location = new Point(178, 210);
            spinEditDurationHours.Name = "spinEditDurationHours";
            spinEditDurationHours.Properties.IsFloatValue = false;
            spinEditDurationHours.Properties.MinValue = 1;
            spinEditDurationHours.Properties.MaxValue = 720;
            spinEditDurationHours.Size = new Size(80, 20);

            checkEditOffHours.Location = new Point(2, 238);
            checkEditOffHours.Name = "checkEditOffHours";
            checkEditOffHours.Properties.Caption = "Only back up between";
            checkEditOffHours.Size = new Size(171, 18);
            checkEditOffHours.CheckedChanged += new EventHandler(checkEdit_CheckedChanged);

            timeEditOffHoursStart.EditValue = new DateTime(2016, 8, 4, 22, 0, 0, 0);
            timeEditOffHoursStart.Location = new Point(178, 238);
            timeEditOffHoursStart.Name = "timeEditOffHoursStart";
            timeEditOffHoursStart.Properties.Mask.EditMask = "t";
            timeEditOffHoursStart.Size = new Size(80, 20);

            labelControlAnd.Location = new Point(262, 241);
            labelControlAnd.Name = "labelControlAnd";
            labelControlAnd.Size = new Size(20, 13);
            labelControlAnd.Text = "and";

            timeEditOffHoursEnd.EditValue = new DateTime(2016, 8, 4, 6, 0, 0, 0);
            timeEditOffHoursEnd.Location = new Point(286, 238);
            timeEditOffHoursEnd.Name = "timeEditOffHoursEnd";
            timeEditOffHoursEnd.Properties.Mask.EditMask = "t";
            timeEditOffHoursEnd.Size = new Size(80, 20);

            labelControlFolder.Location = new Point(3, 269);
            labelControlFolder.Name = "labelControlFolder";
            labelControlFolder.Size = new Size(170, 13);
            labelControlFolder.Text = "Backup folder";

            buttonEditBackupDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            buttonEditBackupDirectory.Location = new Point(178, 266);
            buttonEditBackupDirectory.Name = "buttonEditBackupDirectory";
            buttonEditBackupDirectory.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            buttonEditBackupDirectory.Size = new Size(290, 20);
            buttonEditBackupDirectory.ButtonClick += new ButtonPressedEventHandler(buttonEditBackupDirectory_ButtonClick);

            checkEditCleanOldBackups.Location = new Point(2, 296);
            checkEditCleanOldBackups.Name = "checkEditCleanOldBackups";
            checkEditCleanOldBackups.Properties.Caption = "Delete old backups, keeping";
            checkEditCleanOldBackups.Size = new Size(171, 18);
            checkEditCleanOldBackups.CheckedChanged += new EventHandler(checkEdit_CheckedChanged);

            spinEditBackupsToKeep.Location = new Point(178, 296);
            spinEditBackupsToKeep.Name = "spinEditBackupsToKeep";
            spinEditBackupsToKeep.Properties.IsFloatValue = false;
            spinEditBackupsToKeep.Properties.MinValue = 1;
            spinEditBackupsToKeep.Properties.MaxValue = 1000;
            spinEditBackupsToKeep.Size = new Size(80, 20);

            labelControlLifeSpan.Location = new Point(262, 299);
            labelControlLifeSpan.Name = "labelControlLifeSpan";
            labelControlLifeSpan.Size = new Size(120, 13);
            labelControlLifeSpan.Text = "backups, for days:";

            spinEditLifeSpanDays.Location = new Point(386, 296);
            spinEditLifeSpanDays.Name = "spinEditLifeSpanDays";
            spinEditLifeSpanDays.Properties.IsFloatValue = false;
            spinEditLifeSpanDays.Properties.MaxValue = 3650;
            spinEditLifeSpanDays.Size = new Size(80, 20);

            labelControlLastBackup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControlLastBackup.Location = new Point(3, 330);
            labelControlLastBackup.Name = "labelControlLastBackup";
            labelControlLastBackup.Size = new Size(470, 13);

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(xtraScrollableControl1);
            Name = "BackupServiceModule";
            Size = new Size(478, 400);
            xtraScrollableControl1.ResumeLayout(false);
            ((ISupportInitialize)spinEditDurationHours.Properties).EndInit();
            ((ISupportInitialize)spinEditBackupsToKeep.Properties).EndInit();
            ((ISupportInitialize)spinEditLifeSpanDays.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
