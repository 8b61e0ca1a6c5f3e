namespace ZalnoRo.ExpressApp.Win.Forms
{
    partial class LicenseActiveStatusChangedForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.LabelControl labelControlReason;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.HyperlinkLabelControl hyperlinkLabelControlReactivate;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControlOperationsRemaining;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControlMinutesRemaining;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.PanelControl panelControlLimits;
        private DevExpress.XtraEditors.LabelControl labelControl9;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseActiveStatusChangedForm));
            labelControlReason = new DevExpress.XtraEditors.LabelControl();
            simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            hyperlinkLabelControlReactivate = new DevExpress.XtraEditors.HyperlinkLabelControl();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControlOperationsRemaining = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControlMinutesRemaining = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            panelControlLimits = new DevExpress.XtraEditors.PanelControl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)panelControlLimits).BeginInit();
            panelControlLimits.SuspendLayout();
            SuspendLayout();
            // 
            // labelControlReason
            // 
            labelControlReason.AllowHtmlString = true;
            labelControlReason.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControlReason.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic);
            labelControlReason.Appearance.Options.UseFont = true;
            labelControlReason.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControlReason.Location = new System.Drawing.Point(12, 39);
            labelControlReason.Name = "labelControlReason";
            labelControlReason.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            labelControlReason.Size = new System.Drawing.Size(412, 37);
            labelControlReason.TabIndex = 1;
            labelControlReason.Text = "ReasonText";
            // 
            // simpleButtonOk
            // 
            simpleButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            simpleButtonOk.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            simpleButtonOk.Appearance.Options.UseFont = true;
            simpleButtonOk.Location = new System.Drawing.Point(299, 387);
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Size = new System.Drawing.Size(125, 24);
            simpleButtonOk.TabIndex = 2;
            simpleButtonOk.Text = "OK";
            simpleButtonOk.Click += SimpleButtonOk_Click;
            // 
            // labelControl3
            // 
            labelControl3.AllowHtmlString = true;
            labelControl3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl3.Appearance.Options.UseFont = true;
            labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl3.Location = new System.Drawing.Point(12, 82);
            labelControl3.Name = "labelControl3";
            labelControl3.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            labelControl3.Size = new System.Drawing.Size(412, 71);
            labelControl3.TabIndex = 3;
            labelControl3.Text = "We don't want to make this weird for you if you're dealing with a client or mess up your flow if you're in the middle of a busy day. So we'll give you some time.";
            // 
            // hyperlinkLabelControlReactivate
            // 
            hyperlinkLabelControlReactivate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            hyperlinkLabelControlReactivate.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            hyperlinkLabelControlReactivate.Appearance.Options.UseFont = true;
            hyperlinkLabelControlReactivate.Location = new System.Drawing.Point(12, 388);
            hyperlinkLabelControlReactivate.Name = "hyperlinkLabelControlReactivate";
            hyperlinkLabelControlReactivate.Size = new System.Drawing.Size(135, 17);
            hyperlinkLabelControlReactivate.TabIndex = 5;
            hyperlinkLabelControlReactivate.Text = "Reactivate Subscription";
            hyperlinkLabelControlReactivate.Click += HyperlinkLabelControlReactivate_Click;
            // 
            // labelControl10
            // 
            labelControl10.AllowHtmlString = true;
            labelControl10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl10.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl10.Appearance.Options.UseFont = true;
            labelControl10.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl10.Location = new System.Drawing.Point(12, 252);
            labelControl10.Name = "labelControl10";
            labelControl10.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            labelControl10.Size = new System.Drawing.Size(412, 71);
            labelControl10.TabIndex = 4;
            labelControl10.Text = "After you hit one of these limits, RENSATIX Desktop will enter read-only mode. Reactivate your license to avoid disruption or contact support@studio-software.example if you don't know why this has happened.</b>";
            // 
            // labelControl1
            // 
            labelControl1.AllowHtmlString = true;
            labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new System.Drawing.Point(12, 12);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(323, 21);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "<size=+2>Your RENSATIX Desktop license has been disabled";
            // 
            // labelControl2
            // 
            labelControl2.AllowHtmlString = true;
            labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI", 10F);
            labelControl2.Appearance.Options.UseFont = true;
            labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl2.Location = new System.Drawing.Point(12, 329);
            labelControl2.Name = "labelControl2";
            labelControl2.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            labelControl2.Size = new System.Drawing.Size(412, 37);
            labelControl2.TabIndex = 6;
            labelControl2.Text = "After you click OK we'll try and validate your license again.";
            // 
            // labelControlOperationsRemaining
            // 
            labelControlOperationsRemaining.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            labelControlOperationsRemaining.Appearance.Options.UseFont = true;
            labelControlOperationsRemaining.Appearance.Options.UseTextOptions = true;
            labelControlOperationsRemaining.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControlOperationsRemaining.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            labelControlOperationsRemaining.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControlOperationsRemaining.Location = new System.Drawing.Point(0, 0);
            labelControlOperationsRemaining.Name = "labelControlOperationsRemaining";
            labelControlOperationsRemaining.Size = new System.Drawing.Size(164, 45);
            labelControlOperationsRemaining.TabIndex = 7;
            labelControlOperationsRemaining.Text = "5";
            // 
            // labelControl5
            // 
            labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            labelControl5.Appearance.Options.UseFont = true;
            labelControl5.Appearance.Options.UseTextOptions = true;
            labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControl5.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl5.Location = new System.Drawing.Point(170, 5);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new System.Drawing.Size(73, 45);
            labelControl5.TabIndex = 8;
            labelControl5.Text = "- or -";
            // 
            // labelControlMinutesRemaining
            // 
            labelControlMinutesRemaining.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            labelControlMinutesRemaining.Appearance.Options.UseFont = true;
            labelControlMinutesRemaining.Appearance.Options.UseTextOptions = true;
            labelControlMinutesRemaining.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControlMinutesRemaining.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            labelControlMinutesRemaining.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControlMinutesRemaining.Location = new System.Drawing.Point(249, 0);
            labelControlMinutesRemaining.Name = "labelControlMinutesRemaining";
            labelControlMinutesRemaining.Size = new System.Drawing.Size(163, 45);
            labelControlMinutesRemaining.TabIndex = 9;
            labelControlMinutesRemaining.Text = "60";
            // 
            // labelControl7
            // 
            labelControl7.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            labelControl7.Appearance.Options.UseFont = true;
            labelControl7.Appearance.Options.UseTextOptions = true;
            labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControl7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl7.Location = new System.Drawing.Point(0, 51);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new System.Drawing.Size(164, 25);
            labelControl7.TabIndex = 10;
            labelControl7.Text = "Record Saves";
            // 
            // labelControl8
            // 
            labelControl8.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            labelControl8.Appearance.Options.UseFont = true;
            labelControl8.Appearance.Options.UseTextOptions = true;
            labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            labelControl8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl8.Location = new System.Drawing.Point(248, 51);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new System.Drawing.Size(164, 25);
            labelControl8.TabIndex = 11;
            labelControl8.Text = "Minutes";
            // 
            // panelControlLimits
            // 
            panelControlLimits.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlLimits.Controls.Add(labelControlOperationsRemaining);
            panelControlLimits.Controls.Add(labelControl8);
            panelControlLimits.Controls.Add(labelControl5);
            panelControlLimits.Controls.Add(labelControl7);
            panelControlLimits.Controls.Add(labelControlMinutesRemaining);
            panelControlLimits.Location = new System.Drawing.Point(12, 160);
            panelControlLimits.Name = "panelControlLimits";
            panelControlLimits.Size = new System.Drawing.Size(412, 86);
            panelControlLimits.TabIndex = 12;
            // 
            // labelControl9
            // 
            labelControl9.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 12F);
            labelControl9.Appearance.Options.UseFont = true;
            labelControl9.Appearance.Options.UseTextOptions = true;
            labelControl9.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            labelControl9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl9.Location = new System.Drawing.Point(12, 167);
            labelControl9.Name = "labelControl9";
            labelControl9.Size = new System.Drawing.Size(412, 70);
            labelControl9.TabIndex = 13;
            labelControl9.Text = "You've used available limits. Reactivate your license to restore functionality to RENSATIX Desktop.";
            // 
            // LicenseActiveStatusChangedForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(436, 423);
            ControlBox = false;
            Controls.Add(panelControlLimits);
            Controls.Add(labelControl9);
            Controls.Add(labelControl2);
            Controls.Add(hyperlinkLabelControlReactivate);
            Controls.Add(labelControl10);
            Controls.Add(labelControl3);
            Controls.Add(simpleButtonOk);
            Controls.Add(labelControlReason);
            Controls.Add(labelControl1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LicenseActiveStatusChangedForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "RENSATIX Desktop License";
            FormClosing += LicenseActiveStatusChangedForm_FormClosing;
            Load += LicenseActiveStatusChangedForm_Load;
            ((System.ComponentModel.ISupportInitialize)panelControlLimits).EndInit();
            panelControlLimits.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
