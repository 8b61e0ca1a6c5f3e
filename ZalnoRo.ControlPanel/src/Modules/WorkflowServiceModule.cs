/*
 * A settings page that runs a Windows service control, a Show Log button and a quiet-hours setting
 * with a start and an end time. InitializeComponent builds all the controls in the constructor, so
 * they exist before ReadSettings or SaveSettings use them. ReadSettings loads the stored
 * configuration from the settings directory into the editors. SaveSettings builds a new model from
 * the editors and writes it back. The checkbox handler and ReadSettings use the same rule for
 * enabling the two time editors.
 */
using ZalnoRo.ControlPanel.Forms;
using ZalnoRo.Common.Workflow;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalnoRo.ControlPanel.BaseModules;

namespace ZalnoRo.ControlPanel.Modules
{
    /// <summary>
    /// Settings module for the reception service: hosts serviceControl, opens the service log and
    /// reads and saves the quiet hours.
    /// </summary>
    public class WorkflowServiceModule : BaseModule
    {
        private IContainer components;
        private ServiceControlUserControl serviceControl;
        private XtraScrollableControl xtraScrollableControl1;
        private WindowsUIButtonPanel windowsUiButtonPanel1;
        private TimeEdit timeEditQuietHoursEnd;
        private LabelControl labelControl4;
        private CheckEdit checkEditQuietHours;
        private TimeEdit timeEditQuietHoursStart;
        private LabelControl labelControl1;

        public WorkflowServiceModule() : base()
        {
            InitializeComponent();
        }

        #region ServiceHelper

        /// <summary>
        /// Fixed to true; this getter reads no state.
        /// </summary>
        public override bool RequiresElevation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the same text as ModuleCaption.
        /// </summary>
        public override string ModuleName
        {
            get
            {
                return "Virtual Receptionist Service";
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Virtual Receptionist Service";
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The panel holds only the Show Log button, so any click opens the log viewer.
        /// </summary>
        private void windowsUiButtonPanel1_ButtonClick_1(object sender, ButtonEventArgs e)
        {
            // The using block disposes the form after the dialog closes, or at once if it was
            // never shown.
            using (EventViewerForm form = new EventViewerForm())
            {
                // A form whose event log could not be read has closed itself (and is disposed).
                if (!form.IsDisposed)
                    form.ShowDialog();
            }
        }

        #endregion

        #region Settings

        public override void ReadSettings()
        {
            // Whatever WorkflowServiceConfiguration.Get returns is used as-is; a null result would
            // throw at the next line.
            var settings = WorkflowServiceConfiguration.Get(GetSettingsDirectory());

            checkEditQuietHours.Checked = settings.EnableQuietHours;

            if (settings.QuietHoursStart.HasValue)
            {
                // The stored time of day is placed on today's date because the editor holds a
                // DateTime; a missing value keeps the designer default.
                timeEditQuietHoursStart.EditValue = DateTime.Today.Add(settings.QuietHoursStart.Value);
            }

            if (settings.QuietHoursEnd.HasValue)
            {
                timeEditQuietHoursEnd.EditValue = DateTime.Today.Add(settings.QuietHoursEnd.Value);
            }

            // The time editors are enabled only while quiet hours are on, the same rule that
            // checkEditQuietHours_CheckedChanged applies.
            timeEditQuietHoursStart.Enabled = timeEditQuietHoursEnd.Enabled = checkEditQuietHours.Checked;

            // Runs validation on the child controls after they have been filled.
            ValidateChildren();
        }

        /// <summary>
        /// If an editor holds no DateTime, for example when it was cleared, the cast throws and
        /// control goes to the catch, so nothing is written. A value of 20:00 on any date is saved
        /// as TimeOfDay 20:00:00.
        /// </summary>
        public override void SaveSettings()
        {
            try
            {
                string settingsDirectory = GetSettingsDirectory();

                // Only the time of day is kept and the date part is dropped. Both times are saved
                // even when quiet hours are off.
                var settings = new WorkflowServiceConfigurationModel()
                {
                    EnableQuietHours = checkEditQuietHours.Checked,
                    QuietHoursStart = ((DateTime)timeEditQuietHoursStart.EditValue).TimeOfDay,
                    QuietHoursEnd = ((DateTime)timeEditQuietHoursEnd.EditValue).TimeOfDay
                };

                WorkflowServiceConfiguration.Save(settingsDirectory, settings);
            }
            catch (Exception)
            {
                // Only this fixed text is shown; the exception is neither shown nor rethrown.
                XtraMessageBox.Show("There was a problem updating the Virtual Receptionist Service configuration file.");
            }
        }

        #endregion

        /// <summary>
        /// Wired in InitializeComponent, so it also runs when ReadSettings changes Checked.
        /// </summary>
        private void checkEditQuietHours_CheckedChanged(object sender, EventArgs e)
        {
            timeEditQuietHoursStart.Enabled = timeEditQuietHoursEnd.Enabled = checkEditQuietHours.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer defaults are 20:00 for the start and 08:00 for the end; their date part
        /// does not matter, because ReadSettings replaces it with today and SaveSettings keeps only
        /// the time of day. serviceControl gets its service name and its description from resources
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowServiceModule));
            WindowsUIButtonImageOptions showLogImageOptions = new WindowsUIButtonImageOptions();
            xtraScrollableControl1 = new XtraScrollableControl();
            labelControl1 = new LabelControl();
            timeEditQuietHoursEnd = new TimeEdit();
            labelControl4 = new LabelControl();
            checkEditQuietHours = new CheckEdit();
            timeEditQuietHoursStart = new TimeEdit();
            serviceControl = new ServiceControlUserControl();
            windowsUiButtonPanel1 = new WindowsUIButtonPanel();
            xtraScrollableControl1.SuspendLayout();
            ((ISupportInitialize)timeEditQuietHoursEnd.Properties).BeginInit();
            ((ISupportInitialize)checkEditQuietHours.Properties).BeginInit();
            ((ISupportInitialize)timeEditQuietHoursStart.Properties).BeginInit();
            SuspendLayout();

            xtraScrollableControl1.Controls.Add(labelControl1);
            xtraScrollableControl1.Controls.Add(timeEditQuietHoursEnd);
            xtraScrollableControl1.Controls.Add(labelControl4);
            xtraScrollableControl1.Controls.Add(checkEditQuietHours);
            xtraScrollableControl1.Controls.Add(timeEditQuietHoursStart);
            xtraScrollableControl1.Controls.Add(serviceControl);
            xtraScrollableControl1.Controls.Add(windowsUiButtonPanel1);
            xtraScrollableControl1.Dock = DockStyle.Fill;
            xtraScrollableControl1.Font = new Font("Segoe UI", 8.25F);
            xtraScrollableControl1.Location = new Point(0, 0);
            xtraScrollableControl1.Name = "xtraScrollableControl1";
            xtraScrollableControl1.Size = new Size(478, 344);
            xtraScrollableControl1.TabIndex = 10;

            labelControl1.AllowHtmlString = true;
            labelControl1.Appearance.Font = new Font("Segoe UI", 8.25F);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new Point(3, 178);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(64, 25);
            labelControl1.TabIndex = 31;
            labelControl1.Text = "<size=+5>Options</size>";

            timeEditQuietHoursEnd.EditValue = new DateTime(2016, 8, 4, 8, 0, 0, 0);
            timeEditQuietHoursEnd.Location = new Point(286, 208);
            timeEditQuietHoursEnd.Margin = new Padding(2);
            timeEditQuietHoursEnd.Name = "timeEditQuietHoursEnd";
            timeEditQuietHoursEnd.Properties.Appearance.Font = new Font("Segoe UI", 8.25F);
            timeEditQuietHoursEnd.Properties.Appearance.Options.UseFont = true;
            timeEditQuietHoursEnd.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            timeEditQuietHoursEnd.Properties.DisplayFormat.FormatString = "t";
            timeEditQuietHoursEnd.Properties.DisplayFormat.FormatType = FormatType.DateTime;
            timeEditQuietHoursEnd.Properties.EditFormat.FormatString = "t";
            timeEditQuietHoursEnd.Properties.EditFormat.FormatType = FormatType.DateTime;
            timeEditQuietHoursEnd.Properties.Mask.EditMask = "t";
            timeEditQuietHoursEnd.Size = new Size(80, 20);
            timeEditQuietHoursEnd.TabIndex = 30;

            labelControl4.Appearance.Font = new Font("Segoe UI", 8.25F);
            labelControl4.Appearance.Options.UseFont = true;
            labelControl4.Location = new Point(262, 211);
            labelControl4.Margin = new Padding(2);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new Size(20, 13);
            labelControl4.TabIndex = 29;
            labelControl4.Text = "and";

            checkEditQuietHours.Location = new Point(2, 208);
            checkEditQuietHours.Margin = new Padding(2);
            checkEditQuietHours.Name = "checkEditQuietHours";
            checkEditQuietHours.Properties.Appearance.Font = new Font("Segoe UI", 8.25F);
            checkEditQuietHours.Properties.Appearance.Options.UseFont = true;
            checkEditQuietHours.Properties.Caption = "Enable Quiet Hours between";
            checkEditQuietHours.Size = new Size(171, 18);
            checkEditQuietHours.TabIndex = 28;
            checkEditQuietHours.CheckedChanged += new EventHandler(checkEditQuietHours_CheckedChanged);

            timeEditQuietHoursStart.EditValue = new DateTime(2016, 8, 4, 20, 0, 0, 0);
            timeEditQuietHoursStart.Location = new Point(178, 208);
            timeEditQuietHoursStart.Margin = new Padding(2);
            timeEditQuietHoursStart.Name = "timeEditQuietHoursStart";
            timeEditQuietHoursStart.Properties.Appearance.Font = new Font("Segoe UI", 8.25F);
            timeEditQuietHoursStart.Properties.Appearance.Options.UseFont = true;
            timeEditQuietHoursStart.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            timeEditQuietHoursStart.Properties.DisplayFormat.FormatString = "t";
            timeEditQuietHoursStart.Properties.DisplayFormat.FormatType = FormatType.DateTime;
            timeEditQuietHoursStart.Properties.EditFormat.FormatString = "t";
            timeEditQuietHoursStart.Properties.EditFormat.FormatType = FormatType.DateTime;
            timeEditQuietHoursStart.Properties.Mask.EditMask = "t";
            timeEditQuietHoursStart.Size = new Size(80, 20);
            timeEditQuietHoursStart.TabIndex = 27;

            serviceControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            serviceControl.Location = new Point(0, 0);
            serviceControl.Name = "serviceControl";
            serviceControl.ServiceDescription = resources.GetString("serviceControl.ServiceDescription");
            serviceControl.ServiceName = "REV23DesktopWorkflowService";
            serviceControl.Size = new Size(478, 172);
            serviceControl.TabIndex = 9;

            windowsUiButtonPanel1.AppearanceButton.Hovered.Font = new Font("Segoe UI", 8.25F);
            windowsUiButtonPanel1.AppearanceButton.Hovered.Options.UseFont = true;
            windowsUiButtonPanel1.AppearanceButton.Normal.Font = new Font("Segoe UI", 8.25F);
            windowsUiButtonPanel1.AppearanceButton.Normal.Options.UseFont = true;
            windowsUiButtonPanel1.AppearanceButton.Pressed.Font = new Font("Segoe UI", 8.25F);
            windowsUiButtonPanel1.AppearanceButton.Pressed.Options.UseFont = true;
            showLogImageOptions.Image = Properties.Resources.folder;
            windowsUiButtonPanel1.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
                new WindowsUIButton("Show Log", true, showLogImageOptions, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", -1, true, null, true, false, true, null, -1, false) });
            windowsUiButtonPanel1.ContentAlignment = ContentAlignment.MiddleRight;
            windowsUiButtonPanel1.Dock = DockStyle.Bottom;
            windowsUiButtonPanel1.Font = new Font("Segoe UI", 8.25F);
            windowsUiButtonPanel1.Location = new Point(0, 276);
            windowsUiButtonPanel1.Name = "windowsUiButtonPanel1";
            windowsUiButtonPanel1.Padding = new Padding(0, 0, 10, 0);
            windowsUiButtonPanel1.Size = new Size(478, 68);
            windowsUiButtonPanel1.TabIndex = 23;
            windowsUiButtonPanel1.ButtonClick += new ButtonEventHandler(windowsUiButtonPanel1_ButtonClick_1);

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(xtraScrollableControl1);
            Name = "WorkflowServiceModule";
            Size = new Size(478, 344);
            xtraScrollableControl1.ResumeLayout(false);
            xtraScrollableControl1.PerformLayout();
            ((ISupportInitialize)timeEditQuietHoursEnd.Properties).EndInit();
            ((ISupportInitialize)checkEditQuietHours.Properties).EndInit();
            ((ISupportInitialize)timeEditQuietHoursStart.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
