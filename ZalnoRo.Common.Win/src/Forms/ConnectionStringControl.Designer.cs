namespace ZalnoRo.Common.Win.Forms {
	partial class ConnectionStringControl {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.textEditSqlDatabaseName = new DevExpress.XtraEditors.TextEdit();
			this.labelControlSqlDatabaseName = new DevExpress.XtraEditors.LabelControl();
			this.textEditSqlPassword = new DevExpress.XtraEditors.TextEdit();
			this.textEditSqlUsername = new DevExpress.XtraEditors.TextEdit();
			this.textEditSqlServerName = new DevExpress.XtraEditors.TextEdit();
			this.comboBoxEditSqlAuthentication = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlSqlPassword = new DevExpress.XtraEditors.LabelControl();
			this.labelControlSqlUsername = new DevExpress.XtraEditors.LabelControl();
			this.labelControlSqlAuthentication = new DevExpress.XtraEditors.LabelControl();
			this.labelControlSqlServerName = new DevExpress.XtraEditors.LabelControl();
			this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlDatabaseName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlUsername.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlServerName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSqlAuthentication.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// textEditSqlDatabaseName
			// 
			this.textEditSqlDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textEditSqlDatabaseName.EditValue = "ZalnoRo.ExpressApp";
			this.textEditSqlDatabaseName.Location = new System.Drawing.Point(97, 106);
			this.textEditSqlDatabaseName.Name = "textEditSqlDatabaseName";
			this.textEditSqlDatabaseName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.textEditSqlDatabaseName.Properties.Appearance.Options.UseFont = true;
			this.textEditSqlDatabaseName.Size = new System.Drawing.Size(363, 20);
			this.textEditSqlDatabaseName.TabIndex = 59;
			this.textEditSqlDatabaseName.Validating += new System.ComponentModel.CancelEventHandler(this.textEditSqlDatabaseName_Validating);
			// 
			// labelControlSqlDatabaseName
			// 
			this.labelControlSqlDatabaseName.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSqlDatabaseName.Appearance.Options.UseFont = true;
			this.labelControlSqlDatabaseName.Location = new System.Drawing.Point(3, 109);
			this.labelControlSqlDatabaseName.Name = "labelControlSqlDatabaseName";
			this.labelControlSqlDatabaseName.Size = new System.Drawing.Size(82, 13);
			this.labelControlSqlDatabaseName.TabIndex = 58;
			this.labelControlSqlDatabaseName.Text = "Database name:";
			// 
			// textEditSqlPassword
			// 
			this.textEditSqlPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textEditSqlPassword.Location = new System.Drawing.Point(119, 80);
			this.textEditSqlPassword.Name = "textEditSqlPassword";
			this.textEditSqlPassword.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.textEditSqlPassword.Properties.Appearance.Options.UseFont = true;
			this.textEditSqlPassword.Properties.UseSystemPasswordChar = true;
			this.textEditSqlPassword.Size = new System.Drawing.Size(283, 20);
			this.textEditSqlPassword.TabIndex = 57;
			// 
			// textEditSqlUsername
			// 
			this.textEditSqlUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textEditSqlUsername.Location = new System.Drawing.Point(119, 54);
			this.textEditSqlUsername.Name = "textEditSqlUsername";
			this.textEditSqlUsername.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.textEditSqlUsername.Properties.Appearance.Options.UseFont = true;
			this.textEditSqlUsername.Size = new System.Drawing.Size(283, 20);
			this.textEditSqlUsername.TabIndex = 55;
			this.textEditSqlUsername.Validating += new System.ComponentModel.CancelEventHandler(this.textEditSqlUsername_Validating);
			// 
			// textEditSqlServerName
			// 
			this.textEditSqlServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textEditSqlServerName.Location = new System.Drawing.Point(97, 0);
			this.textEditSqlServerName.Name = "textEditSqlServerName";
			this.textEditSqlServerName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.textEditSqlServerName.Properties.Appearance.Options.UseFont = true;
			this.textEditSqlServerName.Size = new System.Drawing.Size(363, 20);
			this.textEditSqlServerName.TabIndex = 51;
			this.textEditSqlServerName.Validating += new System.ComponentModel.CancelEventHandler(this.textEditSqlServerName_Validating);
			// 
			// comboBoxEditSqlAuthentication
			// 
			this.comboBoxEditSqlAuthentication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxEditSqlAuthentication.EditValue = "SQL Server Authentication";
			this.comboBoxEditSqlAuthentication.Location = new System.Drawing.Point(97, 26);
			this.comboBoxEditSqlAuthentication.Name = "comboBoxEditSqlAuthentication";
			this.comboBoxEditSqlAuthentication.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.comboBoxEditSqlAuthentication.Properties.Appearance.Options.UseFont = true;
			this.comboBoxEditSqlAuthentication.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditSqlAuthentication.Properties.Items.AddRange(new object[] {
			"Windows Authentication",
			"SQL Server Authentication"});
			this.comboBoxEditSqlAuthentication.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditSqlAuthentication.Size = new System.Drawing.Size(363, 20);
			this.comboBoxEditSqlAuthentication.TabIndex = 53;
			this.comboBoxEditSqlAuthentication.EditValueChanged += new System.EventHandler(this.comboBoxEditSqlAuthentication_EditValueChanged);
			// 
			// labelControlSqlPassword
			// 
			this.labelControlSqlPassword.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSqlPassword.Appearance.Options.UseFont = true;
			this.labelControlSqlPassword.Location = new System.Drawing.Point(25, 83);
			this.labelControlSqlPassword.Name = "labelControlSqlPassword";
			this.labelControlSqlPassword.Size = new System.Drawing.Size(52, 13);
			this.labelControlSqlPassword.TabIndex = 56;
			this.labelControlSqlPassword.Text = "Password:";
			// 
			// labelControlSqlUsername
			// 
			this.labelControlSqlUsername.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSqlUsername.Appearance.Options.UseFont = true;
			this.labelControlSqlUsername.Location = new System.Drawing.Point(25, 57);
			this.labelControlSqlUsername.Name = "labelControlSqlUsername";
			this.labelControlSqlUsername.Size = new System.Drawing.Size(58, 13);
			this.labelControlSqlUsername.TabIndex = 54;
			this.labelControlSqlUsername.Text = "User Name:";
			// 
			// labelControlSqlAuthentication
			// 
			this.labelControlSqlAuthentication.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSqlAuthentication.Appearance.Options.UseFont = true;
			this.labelControlSqlAuthentication.Location = new System.Drawing.Point(3, 29);
			this.labelControlSqlAuthentication.Name = "labelControlSqlAuthentication";
			this.labelControlSqlAuthentication.Size = new System.Drawing.Size(80, 13);
			this.labelControlSqlAuthentication.TabIndex = 52;
			this.labelControlSqlAuthentication.Text = "Authentication:";
			// 
			// labelControlSqlServerName
			// 
			this.labelControlSqlServerName.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControlSqlServerName.Appearance.Options.UseFont = true;
			this.labelControlSqlServerName.Location = new System.Drawing.Point(3, 3);
			this.labelControlSqlServerName.Name = "labelControlSqlServerName";
			this.labelControlSqlServerName.Size = new System.Drawing.Size(65, 13);
			this.labelControlSqlServerName.TabIndex = 50;
			this.labelControlSqlServerName.Text = "Server name:";
			// 
			// dxErrorProvider1
			// 
			this.dxErrorProvider1.ContainerControl = this;
			// 
			// ConnectionStringControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textEditSqlDatabaseName);
			this.Controls.Add(this.labelControlSqlDatabaseName);
			this.Controls.Add(this.textEditSqlPassword);
			this.Controls.Add(this.textEditSqlUsername);
			this.Controls.Add(this.textEditSqlServerName);
			this.Controls.Add(this.comboBoxEditSqlAuthentication);
			this.Controls.Add(this.labelControlSqlPassword);
			this.Controls.Add(this.labelControlSqlUsername);
			this.Controls.Add(this.labelControlSqlAuthentication);
			this.Controls.Add(this.labelControlSqlServerName);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ConnectionStringControl";
			this.Size = new System.Drawing.Size(460, 133);
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlDatabaseName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlUsername.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditSqlServerName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSqlAuthentication.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraEditors.TextEdit textEditSqlDatabaseName;
		private DevExpress.XtraEditors.LabelControl labelControlSqlDatabaseName;
		private DevExpress.XtraEditors.TextEdit textEditSqlPassword;
		private DevExpress.XtraEditors.TextEdit textEditSqlUsername;
		private DevExpress.XtraEditors.TextEdit textEditSqlServerName;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSqlAuthentication;
		private DevExpress.XtraEditors.LabelControl labelControlSqlPassword;
		private DevExpress.XtraEditors.LabelControl labelControlSqlUsername;
		private DevExpress.XtraEditors.LabelControl labelControlSqlAuthentication;
		private DevExpress.XtraEditors.LabelControl labelControlSqlServerName;
		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
	}
}
