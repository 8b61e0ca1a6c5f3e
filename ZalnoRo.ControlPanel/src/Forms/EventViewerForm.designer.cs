namespace ZalnoRo.ControlPanel.Forms {
    partial class EventViewerForm {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            windowsUIButtonPanel1 = new DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel();
            ((System.ComponentModel.ISupportInitialize)listBoxControl1).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxControl1
            // 
            listBoxControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            listBoxControl1.Appearance.Options.UseFont = true;
            listBoxControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            listBoxControl1.ItemAutoHeight = true;
            listBoxControl1.Location = new System.Drawing.Point(0, 0);
            listBoxControl1.Name = "listBoxControl1";
            listBoxControl1.Size = new System.Drawing.Size(841, 440);
            listBoxControl1.TabIndex = 0;
            // 
            // windowsUIButtonPanel1
            // 
            windowsUIButtonPanel1.AppearanceButton.Normal.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            windowsUIButtonPanel1.AppearanceButton.Normal.Options.UseFont = true;
            windowsUIButtonPanel1.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] { new DevExpress.XtraBars.Docking2010.WindowsUIButton("Copy", global::ZalnoRo.ControlPanel.Properties.Resources.copy, -1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, -1) });
            windowsUIButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            windowsUIButtonPanel1.Location = new System.Drawing.Point(0, 440);
            windowsUIButtonPanel1.Name = "windowsUIButtonPanel1";
            windowsUIButtonPanel1.Size = new System.Drawing.Size(841, 64);
            windowsUIButtonPanel1.TabIndex = 1;
            windowsUIButtonPanel1.Text = "windowsUIButtonPanel1";
            windowsUIButtonPanel1.ButtonClick += windowsUIButtonPanel1_ButtonClick;
            // 
            // EventViewerForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(841, 504);
            this.Controls.Add(listBoxControl1);
            this.Controls.Add(windowsUIButtonPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.MinimizeBox = false;
            this.Name = "EventViewerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Event Viewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)listBoxControl1).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ListBoxControl listBoxControl1;
        private DevExpress.XtraBars.Docking2010.WindowsUIButtonPanel windowsUIButtonPanel1;
    }
}
