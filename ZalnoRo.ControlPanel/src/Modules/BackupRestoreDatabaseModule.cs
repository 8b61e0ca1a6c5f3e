/*
 * A control-panel page that backs up the configured database to a .bak file or restores it from
 * one. ReadSettings proposes a file path in the backup service's folder. The text box, edited by
 * hand or through the file dialog, is the only input for both actions. Each action reads the
 * database details afresh from the ConnectionString entry, shows a wait form fed by SqlTools'
 * progress, and reports the outcome by whether an error message came back. Restore first reads the
 * backup's description and asks for confirmation before anything is replaced.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using ZalnoRo.Common.Backup;
using ZalnoRo.ControlPanel.BaseModules;
using ZalnoRo.ControlPanel.Forms;
using ZalnoRo.SqlServer;

namespace ZalnoRo.ControlPanel.Modules
{
    /// <summary>
    /// Backs up the RENSATIX Desktop database to a file, or restores it from one, through SqlTools.
    /// A new backup file is named after the database and the time, in the Backup Service's folder.
    /// </summary>
    public class BackupRestoreDatabaseModule : BaseModule
    {
        private IContainer components;
        private XtraScrollableControl xtraScrollableControl1;
        private LabelControl labelControl1;
        private LabelControl labelControlFile;
        private ButtonEdit buttonEditBackupFile;
        private SimpleButton buttonBackup;
        private SimpleButton buttonRestore;

        public BackupRestoreDatabaseModule()
        {
            InitializeComponent();
        }

        public override bool AllowReuse
        {
            get
            {
                return false;
            }
        }

        public override string ModuleName
        {
            get
            {
                return "Backup or Restore Database";
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Backup or Restore Database";
            }
        }

        public override void ReadSettings()
        {
            var info = GetDatabaseInfo();
            var directory = BackupServiceConfiguration.Get(GetSettingsDirectory()).BackupDirectory;
            // The name is the database name followed directly by the local time as yyyyMMdd-HHmmss
            // and then .bak. For a database named Shop, that gives Shop, then the timestamp, then
            // .bak, with no separator between name and time.
            buttonEditBackupFile.Text = Path.Combine(directory, string.Format("{0}{1:yyyyMMdd-HHmmss}.bak", info.DatabaseName, DateTime.Now));
        }

        static DatabaseBackupInfo GetDatabaseInfo()
        {
            // Throws if there is no ConnectionString entry, because the indexer then returns null
            // before ConnectionString is read.
            return DatabaseBackupInfo.FillDatabaseInfo(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
        }

        void ShowWaitForm(string caption)
        {
            // Shows the wait form with its owner set to this page's form, fading in and out. The
            // caption and description are set after it appears, so they replace the form's
            // defaults.
            SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true);
            SplashScreenManager.Default.SetWaitFormCaption(caption);
            SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
        }

        void PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            // Does nothing when no wait form is open. Each event replaces the description, so a
            // percent of 40 shows "40% complete".
            SplashScreenManager.Default?.SetWaitFormDescription(string.Format("{0}% complete", e.Percent));
        }

        void Complete(object sender, ServerMessageEventArgs e)
        {
        }

        private void buttonBackup_Click(object sender, EventArgs e)
        {
            var info = GetDatabaseInfo();
            info.FileName = buttonEditBackupFile.Text;
            // The folder is taken from the chosen file, not from the service setting, so the
            // folder created below is the one the file goes into.
            info.BackupDirectory = Path.GetDirectoryName(info.FileName);

            string message;
            ShowWaitForm("Backing up database");
            try
            {
                Directory.CreateDirectory(info.BackupDirectory);
                // An empty message means success. Any exception is caught and turned into a
                // message, so the wait form is closed below on every path.
                SqlTools.BackupDatabase(info, out message, PercentComplete, Complete);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            SplashScreenManager.CloseForm(false);

            if (string.IsNullOrEmpty(message))
            {
                XtraMessageBox.Show(this, string.Format("The database was backed up to {0}.", info.FileName), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                XtraMessageBox.Show(this, string.Format("The database could not be backed up.\r\n{0}", message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The backup's description is read first, so the user confirms which backup replaces the
        /// database.
        /// </summary>
        private void buttonRestore_Click(object sender, EventArgs e)
        {
            var info = GetDatabaseInfo();
            info.FileName = buttonEditBackupFile.Text;

            string message;
            ShowWaitForm("Restoring database");
            try
            {
                // The description is read before the user is asked. If reading the file fails,
                // control goes to the catch and the database is left untouched.
                string description = SqlTools.GetBackupInfo(info, info.FileName);
                // The wait form is closed for the confirmation box. Answering anything but Yes
                // returns here with no further message, and the form is reopened only for the
                // restore itself.
                SplashScreenManager.CloseForm(false);
                if (XtraMessageBox.Show(this, string.Format("Restoring replaces the database {0} with the backup\r\n{1}\r\nDo you want to continue?", info.DatabaseName, description), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
                ShowWaitForm("Restoring database");
                SqlTools.RestoreDatabase(info, out message, PercentComplete, Complete);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            SplashScreenManager.CloseForm(false);

            if (string.IsNullOrEmpty(message))
            {
                XtraMessageBox.Show(this, "The database was restored.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                XtraMessageBox.Show(this, string.Format("The database could not be restored.\r\n{0}", message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonEditBackupFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // CheckFileExists is false, so the same dialog can name a new backup file as well as
            // pick an existing one to restore. It opens at the path currently in the box.
            using (var dialog = new OpenFileDialog { Filter = "Backup files (*.bak)|*.bak|All files (*.*)|*.*", CheckFileExists = false, FileName = buttonEditBackupFile.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    buttonEditBackupFile.Text = dialog.FileName;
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
        /// Lays out a description, the file box with an ellipsis button that opens the file dialog,
        /// and the two action buttons. The description and the file box stretch with the page's
        /// width.
        /// </summary>
        private void InitializeComponent()
        {
            xtraScrollableControl1 = new XtraScrollableControl();
            labelControl1 = new LabelControl();
            labelControlFile = new LabelControl();
            buttonEditBackupFile = new ButtonEdit();
            buttonBackup = new SimpleButton();
            buttonRestore = new SimpleButton();
            xtraScrollableControl1.SuspendLayout();
            SuspendLayout();

            xtraScrollableControl1.Controls.AddRange(new Control[] { labelControl1, labelControlFile, buttonEditBackupFile, buttonBackup, buttonRestore });
            xtraScrollableControl1.Dock = DockStyle.Fill;
            xtraScrollableControl1.Font = new Font("Segoe UI", 8.25F);
            xtraScrollableControl1.Name = "xtraScrollableControl1";
            xtraScrollableControl1.Size = new Size(478, 200);

            labelControl1.AllowHtmlString = true;
            labelControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl1.Location = new Point(3, 7);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(470, 40);
            labelControl1.Text = "Back up the RENSATIX Desktop database to a file, or replace it with a backup. Close RENSATIX Desktop on every PC before restoring.";

            labelControlFile.Location = new Point(3, 60);
            labelControlFile.Name = "labelControlFile";
            labelControlFile.Size = new Size(60, 13);
            labelControlFile.Text = "Backup file";

            buttonEditBackupFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            buttonEditBackupFile.Location = new Point(70, 57);
            buttonEditBackupFile.Name = "buttonEditBackupFile";
            buttonEditBackupFile.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            buttonEditBackupFile.Size = new Size(400, 20);
            buttonEditBackupFile.ButtonClick += new ButtonPressedEventHandler(buttonEditBackupFile_ButtonClick);

            buttonBackup.Location = new Point(3, 90);
            buttonBackup.Name = "buttonBackup";
            buttonBackup.Size = new Size(110, 23);
            buttonBackup.Text = "Back Up";
            buttonBackup.Click += new EventHandler(buttonBackup_Click);

            buttonRestore.Location = new Point(119, 90);
            buttonRestore.Name = "buttonRestore";
            buttonRestore.Size = new Size(110, 23);
            buttonRestore.Text = "Restore";
            buttonRestore.Click += new EventHandler(buttonRestore_Click);

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(xtraScrollableControl1);
            Name = "BackupRestoreDatabaseModule";
            Size = new Size(478, 200);
            xtraScrollableControl1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
