namespace ZalnoRo.AdvancedDB {
	partial class RepairForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.buttonAttach = new System.Windows.Forms.Button();
			this.textBoxServerName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxDBName = new System.Windows.Forms.TextBox();
			this.buttonShrink = new System.Windows.Forms.Button();
			this.buttonDrop = new System.Windows.Forms.Button();
			this.buttonOnline = new System.Windows.Forms.Button();
			this.buttonOffline = new System.Windows.Forms.Button();
			this.buttonResetStatus = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonSetEmergency = new System.Windows.Forms.Button();
			this.buttonCheckDB = new System.Windows.Forms.Button();
			this.buttonSingleUser = new System.Windows.Forms.Button();
			this.buttonCheckDBAllowDataLoss = new System.Windows.Forms.Button();
			this.buttonSetMultiUser = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxConnectionString = new System.Windows.Forms.TextBox();
			this.buttonRecoverSuspectDatabase = new System.Windows.Forms.Button();
			this.buttonDropZalnoRoUser = new System.Windows.Forms.Button();
			this.buttonCheckDBRepairRebuild = new System.Windows.Forms.Button();
			this.buttonCheckDBRepairFast = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// buttonAttach
			// 
			this.buttonAttach.Location = new System.Drawing.Point(6, 19);
			this.buttonAttach.Name = "buttonAttach";
			this.buttonAttach.Size = new System.Drawing.Size(123, 23);
			this.buttonAttach.TabIndex = 0;
			this.buttonAttach.Text = "Attach DB";
			this.buttonAttach.UseVisualStyleBackColor = true;
			this.buttonAttach.Click += new System.EventHandler(this.buttonAttach_Click);
			// 
			// textBoxServerName
			// 
			this.textBoxServerName.Location = new System.Drawing.Point(15, 25);
			this.textBoxServerName.Name = "textBoxServerName";
			this.textBoxServerName.Size = new System.Drawing.Size(524, 22);
			this.textBoxServerName.TabIndex = 1;
			this.textBoxServerName.Text = "(local)\\ZALNORO";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "SQL Server Name";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(87, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Database Name";
			// 
			// textBoxDBName
			// 
			this.textBoxDBName.Location = new System.Drawing.Point(15, 64);
			this.textBoxDBName.Name = "textBoxDBName";
			this.textBoxDBName.Size = new System.Drawing.Size(524, 22);
			this.textBoxDBName.TabIndex = 3;
			this.textBoxDBName.Text = "ZalnoRo.ExpressApp";
			// 
			// buttonShrink
			// 
			this.buttonShrink.Location = new System.Drawing.Point(135, 19);
			this.buttonShrink.Name = "buttonShrink";
			this.buttonShrink.Size = new System.Drawing.Size(123, 23);
			this.buttonShrink.TabIndex = 5;
			this.buttonShrink.Text = "Shrink DB";
			this.buttonShrink.UseVisualStyleBackColor = true;
			this.buttonShrink.Click += new System.EventHandler(this.buttonShrink_Click);
			// 
			// buttonDrop
			// 
			this.buttonDrop.Location = new System.Drawing.Point(393, 19);
			this.buttonDrop.Name = "buttonDrop";
			this.buttonDrop.Size = new System.Drawing.Size(123, 23);
			this.buttonDrop.TabIndex = 6;
			this.buttonDrop.Text = "Drop DB";
			this.buttonDrop.UseVisualStyleBackColor = true;
			this.buttonDrop.Click += new System.EventHandler(this.buttonDrop_Click);
			// 
			// buttonOnline
			// 
			this.buttonOnline.Location = new System.Drawing.Point(6, 19);
			this.buttonOnline.Name = "buttonOnline";
			this.buttonOnline.Size = new System.Drawing.Size(123, 23);
			this.buttonOnline.TabIndex = 7;
			this.buttonOnline.Text = "Bring Online";
			this.buttonOnline.UseVisualStyleBackColor = true;
			this.buttonOnline.Click += new System.EventHandler(this.buttonOnline_Click);
			// 
			// buttonOffline
			// 
			this.buttonOffline.Location = new System.Drawing.Point(135, 19);
			this.buttonOffline.Name = "buttonOffline";
			this.buttonOffline.Size = new System.Drawing.Size(123, 23);
			this.buttonOffline.TabIndex = 8;
			this.buttonOffline.Text = "Take Offline";
			this.buttonOffline.UseVisualStyleBackColor = true;
			this.buttonOffline.Click += new System.EventHandler(this.buttonOffline_Click);
			// 
			// buttonResetStatus
			// 
			this.buttonResetStatus.Location = new System.Drawing.Point(264, 19);
			this.buttonResetStatus.Name = "buttonResetStatus";
			this.buttonResetStatus.Size = new System.Drawing.Size(123, 23);
			this.buttonResetStatus.TabIndex = 9;
			this.buttonResetStatus.Text = "Reset Status";
			this.buttonResetStatus.UseVisualStyleBackColor = true;
			this.buttonResetStatus.Click += new System.EventHandler(this.buttonResetStatus_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 151);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(329, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "DO NOT CLICK THE BUTTONS BELOW UNLESS TOLD BY SUPPORT";
			// 
			// buttonSetEmergency
			// 
			this.buttonSetEmergency.Location = new System.Drawing.Point(393, 19);
			this.buttonSetEmergency.Name = "buttonSetEmergency";
			this.buttonSetEmergency.Size = new System.Drawing.Size(123, 23);
			this.buttonSetEmergency.TabIndex = 11;
			this.buttonSetEmergency.Text = "Set Emergency";
			this.buttonSetEmergency.UseVisualStyleBackColor = true;
			this.buttonSetEmergency.Click += new System.EventHandler(this.buttonSetEmergency_Click);
			// 
			// buttonCheckDB
			// 
			this.buttonCheckDB.Location = new System.Drawing.Point(6, 19);
			this.buttonCheckDB.Name = "buttonCheckDB";
			this.buttonCheckDB.Size = new System.Drawing.Size(123, 23);
			this.buttonCheckDB.TabIndex = 12;
			this.buttonCheckDB.Text = "CHECKDB";
			this.buttonCheckDB.UseVisualStyleBackColor = true;
			this.buttonCheckDB.Click += new System.EventHandler(this.buttonCheckDB_Click);
			// 
			// buttonSingleUser
			// 
			this.buttonSingleUser.Location = new System.Drawing.Point(6, 19);
			this.buttonSingleUser.Name = "buttonSingleUser";
			this.buttonSingleUser.Size = new System.Drawing.Size(123, 23);
			this.buttonSingleUser.TabIndex = 13;
			this.buttonSingleUser.Text = "Set Single User";
			this.buttonSingleUser.UseVisualStyleBackColor = true;
			this.buttonSingleUser.Click += new System.EventHandler(this.buttonSingleUser_Click);
			// 
			// buttonCheckDBAllowDataLoss
			// 
			this.buttonCheckDBAllowDataLoss.Location = new System.Drawing.Point(393, 19);
			this.buttonCheckDBAllowDataLoss.Name = "buttonCheckDBAllowDataLoss";
			this.buttonCheckDBAllowDataLoss.Size = new System.Drawing.Size(123, 23);
			this.buttonCheckDBAllowDataLoss.TabIndex = 14;
			this.buttonCheckDBAllowDataLoss.Text = "ALLOW_DATA_LOSS";
			this.buttonCheckDBAllowDataLoss.UseVisualStyleBackColor = true;
			this.buttonCheckDBAllowDataLoss.Click += new System.EventHandler(this.buttonCheckDBAllowDataLoss_Click);
			// 
			// buttonSetMultiUser
			// 
			this.buttonSetMultiUser.Location = new System.Drawing.Point(135, 19);
			this.buttonSetMultiUser.Name = "buttonSetMultiUser";
			this.buttonSetMultiUser.Size = new System.Drawing.Size(123, 23);
			this.buttonSetMultiUser.TabIndex = 15;
			this.buttonSetMultiUser.Text = "Set Multi User";
			this.buttonSetMultiUser.UseVisualStyleBackColor = true;
			this.buttonSetMultiUser.Click += new System.EventHandler(this.buttonSetMultiUser_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 91);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 13);
			this.label4.TabIndex = 16;
			this.label4.Text = "Connection String";
			// 
			// textBoxConnectionString
			// 
			this.textBoxConnectionString.Location = new System.Drawing.Point(15, 107);
			this.textBoxConnectionString.Name = "textBoxConnectionString";
			this.textBoxConnectionString.Size = new System.Drawing.Size(524, 22);
			this.textBoxConnectionString.TabIndex = 17;
			this.textBoxConnectionString.Text = "Data Source=(local)\\ZALNORO;Integrated Security=True;Pooling=False";
			// 
			// buttonRecoverSuspectDatabase
			// 
			this.buttonRecoverSuspectDatabase.Location = new System.Drawing.Point(6, 19);
			this.buttonRecoverSuspectDatabase.Name = "buttonRecoverSuspectDatabase";
			this.buttonRecoverSuspectDatabase.Size = new System.Drawing.Size(252, 23);
			this.buttonRecoverSuspectDatabase.TabIndex = 18;
			this.buttonRecoverSuspectDatabase.Text = "Recover Suspect Database";
			this.buttonRecoverSuspectDatabase.UseVisualStyleBackColor = true;
			this.buttonRecoverSuspectDatabase.Click += new System.EventHandler(this.buttonRevocerSuspectDatabase_Click);
			// 
			// buttonDropZalnoRoUser
			// 
			this.buttonDropZalnoRoUser.Location = new System.Drawing.Point(264, 19);
			this.buttonDropZalnoRoUser.Name = "buttonDropZalnoRoUser";
			this.buttonDropZalnoRoUser.Size = new System.Drawing.Size(123, 23);
			this.buttonDropZalnoRoUser.TabIndex = 19;
			this.buttonDropZalnoRoUser.Text = "Drop zalnoro User";
			this.buttonDropZalnoRoUser.UseVisualStyleBackColor = true;
			this.buttonDropZalnoRoUser.Click += new System.EventHandler(this.buttonDropZalnoRoUser_Click);
			// 
			// buttonCheckDBRepairRebuild
			// 
			this.buttonCheckDBRepairRebuild.Location = new System.Drawing.Point(264, 19);
			this.buttonCheckDBRepairRebuild.Name = "buttonCheckDBRepairRebuild";
			this.buttonCheckDBRepairRebuild.Size = new System.Drawing.Size(123, 23);
			this.buttonCheckDBRepairRebuild.TabIndex = 20;
			this.buttonCheckDBRepairRebuild.Text = "REPAIR_REBUILD";
			this.buttonCheckDBRepairRebuild.UseVisualStyleBackColor = true;
			this.buttonCheckDBRepairRebuild.Click += new System.EventHandler(this.buttonCheckDBRepairRebuild_Click);
			// 
			// buttonCheckDBRepairFast
			// 
			this.buttonCheckDBRepairFast.Location = new System.Drawing.Point(135, 19);
			this.buttonCheckDBRepairFast.Name = "buttonCheckDBRepairFast";
			this.buttonCheckDBRepairFast.Size = new System.Drawing.Size(123, 23);
			this.buttonCheckDBRepairFast.TabIndex = 21;
			this.buttonCheckDBRepairFast.Text = "REPAIR_FAST";
			this.buttonCheckDBRepairFast.UseVisualStyleBackColor = true;
			this.buttonCheckDBRepairFast.Click += new System.EventHandler(this.buttonCheckDBRepairFast_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.buttonSingleUser);
			this.groupBox1.Controls.Add(this.buttonSetMultiUser);
			this.groupBox1.Location = new System.Drawing.Point(15, 167);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(524, 48);
			this.groupBox1.TabIndex = 22;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonCheckDB);
			this.groupBox2.Controls.Add(this.buttonCheckDBRepairFast);
			this.groupBox2.Controls.Add(this.buttonCheckDBRepairRebuild);
			this.groupBox2.Controls.Add(this.buttonCheckDBAllowDataLoss);
			this.groupBox2.Location = new System.Drawing.Point(15, 329);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(524, 48);
			this.groupBox2.TabIndex = 23;
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.buttonRecoverSuspectDatabase);
			this.groupBox3.Controls.Add(this.buttonDropZalnoRoUser);
			this.groupBox3.Controls.Add(this.buttonDrop);
			this.groupBox3.Location = new System.Drawing.Point(15, 383);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(524, 52);
			this.groupBox3.TabIndex = 24;
			this.groupBox3.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.buttonResetStatus);
			this.groupBox4.Controls.Add(this.buttonSetEmergency);
			this.groupBox4.Controls.Add(this.buttonOnline);
			this.groupBox4.Controls.Add(this.buttonOffline);
			this.groupBox4.Location = new System.Drawing.Point(15, 275);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(524, 48);
			this.groupBox4.TabIndex = 25;
			this.groupBox4.TabStop = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.buttonAttach);
			this.groupBox5.Controls.Add(this.buttonShrink);
			this.groupBox5.Location = new System.Drawing.Point(15, 221);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(524, 48);
			this.groupBox5.TabIndex = 26;
			this.groupBox5.TabStop = false;
			// 
			// RepairForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(550, 455);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.textBoxConnectionString);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxDBName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxServerName);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RepairForm";
			this.Text = "RENSATIX Desktop Advanced DB Operations";
			this.Load += new System.EventHandler(this.RepairForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button buttonAttach;
		private System.Windows.Forms.TextBox textBoxServerName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDBName;
		private System.Windows.Forms.Button buttonShrink;
		private System.Windows.Forms.Button buttonDrop;
		private System.Windows.Forms.Button buttonOnline;
		private System.Windows.Forms.Button buttonOffline;
		private System.Windows.Forms.Button buttonResetStatus;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonSetEmergency;
		private System.Windows.Forms.Button buttonCheckDB;
		private System.Windows.Forms.Button buttonSingleUser;
		private System.Windows.Forms.Button buttonCheckDBAllowDataLoss;
		private System.Windows.Forms.Button buttonSetMultiUser;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxConnectionString;
		private System.Windows.Forms.Button buttonRecoverSuspectDatabase;
		private System.Windows.Forms.Button buttonDropZalnoRoUser;
		private System.Windows.Forms.Button buttonCheckDBRepairRebuild;
		private System.Windows.Forms.Button buttonCheckDBRepairFast;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
	}
}
