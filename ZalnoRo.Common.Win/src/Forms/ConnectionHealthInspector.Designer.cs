namespace ZalnoRo.Common.Win.Forms
{
	partial class ConnectionHealthInspector
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionHealthInspector));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.backgroundWorkerTestConnection = new System.ComponentModel.BackgroundWorker();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelControlSummary = new DevExpress.XtraEditors.LabelControl();
			this.buttonFix = new DevExpress.XtraEditors.SimpleButton();
			this.buttonRemoteSupport = new DevExpress.XtraEditors.SimpleButton();
			this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
			this.buttonUserGuide = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.AllowHtmlString = true;
			this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl1.Location = new System.Drawing.Point(90, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(505, 63);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = resources.GetString("labelControl1.Text");
			// 
			// backgroundWorkerTestConnection
			// 
			this.backgroundWorkerTestConnection.WorkerReportsProgress = true;
			this.backgroundWorkerTestConnection.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerTestConnection_DoWork);
			this.backgroundWorkerTestConnection.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerTestConnection_ProgressChanged);
			this.backgroundWorkerTestConnection.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerTestConnection_RunWorkerCompleted);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::ZalnoRo.Common.Win.Properties.Resources.people_doctor_64;
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(64, 64);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
			// 
			// labelControlSummary
			// 
			this.labelControlSummary.AllowHtmlString = true;
			this.labelControlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelControlSummary.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSummary.Appearance.Options.UseFont = true;
			this.labelControlSummary.Appearance.Options.UseTextOptions = true;
			this.labelControlSummary.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControlSummary.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControlSummary.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControlSummary.Location = new System.Drawing.Point(12, 122);
			this.labelControlSummary.Name = "labelControlSummary";
			this.labelControlSummary.Size = new System.Drawing.Size(583, 102);
			this.labelControlSummary.TabIndex = 3;
			this.labelControlSummary.Text = "<size=+6>Diagnosis: {0}</size>\r\n{1}\r\n\r\n\r\n<size=+6>Treatment:</size>\r\n{2}";
			// 
			// buttonFix
			// 
			this.buttonFix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFix.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.buttonFix.Appearance.Options.UseFont = true;
			this.buttonFix.Enabled = false;
			this.buttonFix.Image = global::ZalnoRo.Common.Win.Properties.Resources.ok_button;
			this.buttonFix.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.buttonFix.ImageToTextIndent = 5;
			this.buttonFix.Location = new System.Drawing.Point(392, 580);
			this.buttonFix.Name = "buttonFix";
			this.buttonFix.Size = new System.Drawing.Size(203, 36);
			this.buttonFix.TabIndex = 3;
			this.buttonFix.Text = "FIX IT";
			// 
			// buttonRemoteSupport
			// 
			this.buttonRemoteSupport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonRemoteSupport.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.buttonRemoteSupport.Appearance.Options.UseFont = true;
			this.buttonRemoteSupport.Location = new System.Drawing.Point(169, 580);
			this.buttonRemoteSupport.Name = "buttonRemoteSupport";
			this.buttonRemoteSupport.Size = new System.Drawing.Size(151, 36);
			this.buttonRemoteSupport.TabIndex = 5;
			this.buttonRemoteSupport.Text = "RENSATIX Support";
			this.buttonRemoteSupport.Click += new System.EventHandler(this.remoteSupportButton_Click);
			// 
			// progressPanel1
			// 
			this.progressPanel1.AllowHtmlTextInToolTip = DevExpress.Utils.DefaultBoolean.False;
			this.progressPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.progressPanel1.AnimationToTextDistance = 50;
			this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.progressPanel1.Appearance.Options.UseBackColor = true;
			this.progressPanel1.AppearanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.progressPanel1.AppearanceCaption.Options.UseFont = true;
			this.progressPanel1.AppearanceCaption.Options.UseTextOptions = true;
			this.progressPanel1.AppearanceDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.progressPanel1.AppearanceDescription.Options.UseFont = true;
			this.progressPanel1.BarAnimationElementThickness = 2;
			this.progressPanel1.Caption = "Diagnosing RENSATIX Desktop connection issues";
			this.progressPanel1.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.progressPanel1.Description = "Please wait...";
			this.progressPanel1.Location = new System.Drawing.Point(12, 316);
			this.progressPanel1.Name = "progressPanel1";
			this.progressPanel1.Size = new System.Drawing.Size(583, 212);
			this.progressPanel1.TabIndex = 1;
			this.progressPanel1.Text = "progressPanel1";
			this.progressPanel1.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line;
			this.progressPanel1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.progressPanel1_KeyPress);
			// 
			// buttonUserGuide
			// 
			this.buttonUserGuide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonUserGuide.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.buttonUserGuide.Appearance.Options.UseFont = true;
			this.buttonUserGuide.Location = new System.Drawing.Point(12, 580);
			this.buttonUserGuide.Name = "buttonUserGuide";
			this.buttonUserGuide.Size = new System.Drawing.Size(151, 36);
			this.buttonUserGuide.TabIndex = 4;
			this.buttonUserGuide.Text = "More Info";
			this.buttonUserGuide.Click += new System.EventHandler(this.buttonUserGuide_Click);
			// 
			// ConnectionHealthInspector
			// 
			this.AcceptButton = this.buttonFix;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(607, 629);
			this.Controls.Add(this.progressPanel1);
			this.Controls.Add(this.buttonFix);
			this.Controls.Add(this.labelControlSummary);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.buttonUserGuide);
			this.Controls.Add(this.buttonRemoteSupport);
			this.LookAndFeel.SkinName = "Metropolis";
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionHealthInspector";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RENSATIX Health Inspector";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnectionHealthInspector_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraEditors.LabelControl labelControl1;
		private System.ComponentModel.BackgroundWorker backgroundWorkerTestConnection;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.LabelControl labelControlSummary;
		private DevExpress.XtraEditors.SimpleButton buttonFix;
		private DevExpress.XtraEditors.SimpleButton buttonRemoteSupport;
		private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
		private DevExpress.XtraEditors.SimpleButton buttonUserGuide;
	}
}
