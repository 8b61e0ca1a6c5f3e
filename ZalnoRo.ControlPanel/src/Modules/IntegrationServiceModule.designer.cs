namespace ZalnoRo.ControlPanel.Modules {
    partial class IntegrationServiceModule {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions windowsUIButtonImageOptions1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonImageOptions();
            this.serviceControl = new ZalnoRo.ControlPanel.ServiceControlUserControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.windowsUiButtonPanel1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel();
            this.xtraScrollableControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // serviceControl
            // 
            this.serviceControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serviceControl.Location = new System.Drawing.Point(3, 3);
            this.serviceControl.Name = "serviceControl";
            this.serviceControl.ServiceDescription = "<size=+5>What\'s this do?</size> The Integration Service keeps RENSATIX Desktop in syn" +
    "c with Cloud Calendar and other services.";
            this.serviceControl.ServiceName = "REV23DesktopIntegrationService";
            this.serviceControl.Size = new System.Drawing.Size(504, 160);
            this.serviceControl.TabIndex = 9;
            this.serviceControl.StartServiceClick += new System.EventHandler(this.serviceControl_StartServiceClick);
            this.serviceControl.RestartServiceClick += new System.EventHandler(this.serviceControl_RestartServiceClick);
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.serviceControl);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(506, 251);
            this.xtraScrollableControl1.TabIndex = 14;
            // 
            // windowsUiButtonPanel1
            // 
            this.windowsUiButtonPanel1.AppearanceButton.Hovered.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.windowsUiButtonPanel1.AppearanceButton.Hovered.Options.UseFont = true;
            this.windowsUiButtonPanel1.AppearanceButton.Normal.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.windowsUiButtonPanel1.AppearanceButton.Normal.Options.UseFont = true;
            this.windowsUiButtonPanel1.AppearanceButton.Pressed.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.windowsUiButtonPanel1.AppearanceButton.Pressed.Options.UseFont = true;
            windowsUIButtonImageOptions1.Image = global::ZalnoRo.ControlPanel.Properties.Resources.folder;
            this.windowsUiButtonPanel1.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraBars.Docking2010.WindowsUIButton("Show Log", true, windowsUIButtonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", -1, true, null, true, false, true, null, -1, false)});
            this.windowsUiButtonPanel1.ContentAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.windowsUiButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowsUiButtonPanel1.Location = new System.Drawing.Point(0, 251);
            this.windowsUiButtonPanel1.Name = "windowsUiButtonPanel1";
            this.windowsUiButtonPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.windowsUiButtonPanel1.Size = new System.Drawing.Size(506, 68);
            this.windowsUiButtonPanel1.TabIndex = 23;
            this.windowsUiButtonPanel1.ButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.windowsUiButtonPanel1_ButtonClick);
            // 
            // IntegrationServiceModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.xtraScrollableControl1);
            this.Controls.Add(this.windowsUiButtonPanel1);
            this.Name = "IntegrationServiceModule";
            this.Size = new System.Drawing.Size(506, 319);
            this.xtraScrollableControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ServiceControlUserControl serviceControl;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel windowsUiButtonPanel1;
    }
}
