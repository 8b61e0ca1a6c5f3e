/*
 * A wait dialog that shows a status line, a progress bar and an optional Cancel button, which
 * closes it with DialogResult.Cancel. The bar is either a looping marquee or a percentage bar.
 * Three properties show or hide the matching panels, and callers update the text and value through
 * ReportProgress.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    public class WaitForm : XtraForm
    {
        bool showCancelButton;
        bool showProgressText;
        bool knowsProgress;

        System.ComponentModel.IContainer components;
        PanelControl panelControlForm;
        PanelControl panelProgressBars;
        MarqueeProgressBarControl marqueeProgressBarControl;
        PanelControl panelCancelButton;
        SimpleButton buttonCancel;
        PanelControl panelProgressText;
        LabelControl labelControlProgress;
        ProgressBarControl progressBarControl;

        public bool ShowCancelButton
        {
            get { return showCancelButton; }
            set
            {
                showCancelButton = value;
                panelCancelButton.Visible = showCancelButton;
            }
        }
        public bool ShowProgressText
        {
            get { return showProgressText; }
            set
            {
                showProgressText = value;
                panelProgressText.Visible = showProgressText;
            }
        }
        public bool KnowsProgress
        {
            get { return knowsProgress; }
            set
            {
                knowsProgress = value;
                // Only one of the two bars is visible at a time.
                marqueeProgressBarControl.Visible = !knowsProgress;
                progressBarControl.Visible = knowsProgress;
            }
        }

        public WaitForm()
        {
            InitializeComponent();
            ShowCancelButton = false;
            ShowProgressText = true;
            KnowsProgress = false;
            // The marquee starts stopped, and OnActivated starts it only when progress is unknown.
            // If KnowsProgress changes after activation, the animation state is not updated until
            // the form is activated again.
            marqueeProgressBarControl.Properties.Stopped = true;
        }
        
        public void ReportProgress(string progress)
        {
            labelControlProgress.Text = progress;
        }

        public void ReportProgress(string progress, int percentage)
        {
            labelControlProgress.Text = progress;
            // The percentage goes straight to the bar's value, with no range check here.
            progressBarControl.EditValue = percentage;
        }

        protected override void OnActivated(System.EventArgs e)
        {
            base.OnActivated(e);
            marqueeProgressBarControl.Properties.Stopped = knowsProgress;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelControlForm = new PanelControl();
            panelProgressBars = new PanelControl();
            progressBarControl = new ProgressBarControl();
            marqueeProgressBarControl = new MarqueeProgressBarControl();
            panelCancelButton = new PanelControl();
            buttonCancel = new SimpleButton();
            panelProgressText = new PanelControl();
            labelControlProgress = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)panelControlForm).BeginInit();
            panelControlForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelProgressBars).BeginInit();
            panelProgressBars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)progressBarControl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)marqueeProgressBarControl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelCancelButton).BeginInit();
            panelCancelButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelProgressText).BeginInit();
            panelProgressText.SuspendLayout();
            SuspendLayout();
            // panelControlForm
            panelControlForm.AutoSize = true;
            panelControlForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelControlForm.BorderStyle = BorderStyles.NoBorder;
            panelControlForm.Controls.Add(panelProgressBars);
            panelControlForm.Controls.Add(panelCancelButton);
            panelControlForm.Controls.Add(panelProgressText);
            panelControlForm.Dock = DockStyle.Fill;
            panelControlForm.Location = new Point(0, 0);
            panelControlForm.Name = "panelControlForm";
            panelControlForm.Size = new Size(455, 94);
            panelControlForm.TabIndex = 0;
            // panelProgressBars
            panelProgressBars.AutoSize = true;
            panelProgressBars.BorderStyle = BorderStyles.NoBorder;
            panelProgressBars.Controls.Add(progressBarControl);
            panelProgressBars.Controls.Add(marqueeProgressBarControl);
            panelProgressBars.Dock = DockStyle.Fill;
            panelProgressBars.Location = new Point(0, 21);
            panelProgressBars.Name = "panelProgressBars";
            panelProgressBars.Padding = new Padding(0, 0, 0, 10);
            panelProgressBars.Size = new Size(455, 36);
            panelProgressBars.TabIndex = 7;
            // progressBarControl
            progressBarControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBarControl.Location = new Point(12, 9);
            progressBarControl.Name = "progressBarControl";
            progressBarControl.Size = new Size(431, 18);
            progressBarControl.TabIndex = 2;
            // marqueeProgressBarControl
            marqueeProgressBarControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            marqueeProgressBarControl.EditValue = 0;
            marqueeProgressBarControl.Location = new Point(12, 9);
            marqueeProgressBarControl.Name = "marqueeProgressBarControl";
            marqueeProgressBarControl.Size = new Size(431, 18);
            marqueeProgressBarControl.TabIndex = 1;
            // panelCancelButton
            panelCancelButton.BorderStyle = BorderStyles.NoBorder;
            panelCancelButton.Controls.Add(buttonCancel);
            panelCancelButton.Dock = DockStyle.Bottom;
            panelCancelButton.Location = new Point(0, 57);
            panelCancelButton.Name = "panelCancelButton";
            panelCancelButton.Size = new Size(455, 37);
            panelCancelButton.TabIndex = 6;
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(189, 6);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            // panelProgressText
            panelProgressText.AutoSize = true;
            panelProgressText.BorderStyle = BorderStyles.NoBorder;
            panelProgressText.Controls.Add(labelControlProgress);
            panelProgressText.Dock = DockStyle.Top;
            panelProgressText.Location = new Point(0, 0);
            panelProgressText.Name = "panelProgressText";
            panelProgressText.Size = new Size(455, 21);
            panelProgressText.TabIndex = 8;
            // labelControlProgress
            labelControlProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControlProgress.Appearance.Options.UseTextOptions = true;
            labelControlProgress.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            labelControlProgress.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
            labelControlProgress.AutoSizeMode = LabelAutoSizeMode.None;
            labelControlProgress.Location = new Point(12, 5);
            labelControlProgress.Name = "labelControlProgress";
            labelControlProgress.Size = new Size(431, 13);
            labelControlProgress.TabIndex = 0;
            labelControlProgress.Text = "Progress";
            // WaitForm
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowOnly;
            ClientSize = new Size(455, 94);
            ControlBox = false;
            Controls.Add(panelControlForm);
            Cursor = Cursors.WaitCursor;
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WaitForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Please wait";
            ((System.ComponentModel.ISupportInitialize)panelControlForm).EndInit();
            panelControlForm.ResumeLayout(false);
            panelControlForm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)panelProgressBars).EndInit();
            panelProgressBars.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)progressBarControl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)marqueeProgressBarControl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelCancelButton).EndInit();
            panelCancelButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelProgressText).EndInit();
            panelProgressText.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
