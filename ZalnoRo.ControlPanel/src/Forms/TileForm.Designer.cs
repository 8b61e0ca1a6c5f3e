namespace ZalnoRo.ControlPanel.Forms
{
    partial class TileForm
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
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.TileItemElement tileItemElement1 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement2 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement3 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement4 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement5 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement6 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement7 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement8 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement9 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement10 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement11 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement12 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement13 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement14 = new DevExpress.XtraEditors.TileItemElement();
            DevExpress.XtraEditors.TileItemElement tileItemElement15 = new DevExpress.XtraEditors.TileItemElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TileForm));
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(MyWaitForm), true, true);
            this.tileControlMain = new DevExpress.XtraEditors.TileControl();
            this.tileGroup2 = new DevExpress.XtraEditors.TileGroup();
            this.tileItemDatabaseService = new DevExpress.XtraEditors.TileItem();
            this.tileItemBackupService = new DevExpress.XtraEditors.TileItem();
            this.tileItemIntegrationService = new DevExpress.XtraEditors.TileItem();
            this.tileItemWorkflowService = new DevExpress.XtraEditors.TileItem();
            this.tileGroup9 = new DevExpress.XtraEditors.TileGroup();
            this.tileItemBackupRestoreDatabase = new DevExpress.XtraEditors.TileItem();
            this.tileItemResetAdministratorPassword = new DevExpress.XtraEditors.TileItem();
            this.tileGroup8 = new DevExpress.XtraEditors.TileGroup();
            this.tileGroup7 = new DevExpress.XtraEditors.TileGroup();
            this.tileGroup1 = new DevExpress.XtraEditors.TileGroup();
            this.tileGroup5 = new DevExpress.XtraEditors.TileGroup();
            this.tileGroup6 = new DevExpress.XtraEditors.TileGroup();
            this.pnlDetail = new DevExpress.XtraEditors.PanelControl();
            this.pnlDetailContainer = new DevExpress.XtraEditors.PanelControl();
            this.pnlSeparator = new DevExpress.XtraEditors.PanelControl();
            this.pnlTop = new DevExpress.XtraEditors.PanelControl();
            this.menuPanel1 = new ZalnoRo.ControlPanel.Controls.MenuPanel();
            this.backLabel1 = new DevExpress.XtraEditors.LabelControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tileGroup4 = new DevExpress.XtraEditors.TileGroup();
            this.serviceControllerNotificationService = new ServiceControllerEx();
            this.serviceControllerWorkflowService = new ServiceControllerEx();
            this.serviceControllerBackupService = new ServiceControllerEx();
            this.serviceControllerDatabaseService = new ServiceControllerEx();
            this.serviceControllerIntegrationService = new ServiceControllerEx();
            this.timerServiceStatus = new System.Windows.Forms.Timer(this.components);
            this.timerDatabaseSize = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetail)).BeginInit();
            this.pnlDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetailContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // tileControlMain
            // 
            this.tileControlMain.AllowDrag = false;
            this.tileControlMain.AppearanceItem.Normal.BorderColor = System.Drawing.Color.Transparent;
            this.tileControlMain.AppearanceItem.Normal.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileControlMain.AppearanceItem.Normal.Options.UseBorderColor = true;
            this.tileControlMain.AppearanceItem.Normal.Options.UseFont = true;
            this.tileControlMain.DragSize = new System.Drawing.Size(0, 0);
            this.tileControlMain.Groups.Add(this.tileGroup2);
            this.tileControlMain.Groups.Add(this.tileGroup9);
            this.tileControlMain.ItemImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            this.tileControlMain.ItemSize = 165;
            this.tileControlMain.Location = new System.Drawing.Point(12, 24);
            this.tileControlMain.Name = "tileControlMain";
            this.tileControlMain.ScrollMode = DevExpress.XtraEditors.TileControlScrollMode.ScrollButtons;
            this.tileControlMain.Size = new System.Drawing.Size(849, 484);
            this.tileControlMain.TabIndex = 0;
            this.tileControlMain.Text = "tileControl1";
            this.tileControlMain.ItemClick += new DevExpress.XtraEditors.TileItemClickEventHandler(this.tileControlMain_ItemClick);
            // 
            // tileGroup2
            // 
            this.tileGroup2.Items.Add(this.tileItemDatabaseService);
            this.tileGroup2.Items.Add(this.tileItemBackupService);
            this.tileGroup2.Items.Add(this.tileItemIntegrationService);
            this.tileGroup2.Items.Add(this.tileItemWorkflowService);
            this.tileGroup2.Name = "tileGroup2";
            this.tileGroup2.Text = null;
            // 
            // tileItemDatabaseService
            // 
            this.tileItemDatabaseService.BackgroundImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopRight;
            tileItemElement1.Image = global::ZalnoRo.ControlPanel.Properties.Resources.database;
            tileItemElement1.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement1.Text = "";
            tileItemElement2.Text = "";
            tileItemElement3.Text = "Database Service";
            this.tileItemDatabaseService.Elements.Add(tileItemElement1);
            this.tileItemDatabaseService.Elements.Add(tileItemElement2);
            this.tileItemDatabaseService.Elements.Add(tileItemElement3);
            this.tileItemDatabaseService.Name = "tileItemDatabaseService";
            // 
            // tileItemBackupService
            // 
            this.tileItemBackupService.BackgroundImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopRight;
            tileItemElement4.Image = global::ZalnoRo.ControlPanel.Properties.Resources.export_database;
            tileItemElement4.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement4.Text = "";
            tileItemElement5.Text = "";
            tileItemElement6.Text = "Backup Service";
            this.tileItemBackupService.Elements.Add(tileItemElement4);
            this.tileItemBackupService.Elements.Add(tileItemElement5);
            this.tileItemBackupService.Elements.Add(tileItemElement6);
            this.tileItemBackupService.Name = "tileItemBackupService";
            // 
            // tileItemIntegrationService
            // 
            this.tileItemIntegrationService.BackgroundImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopRight;
            tileItemElement7.Image = global::ZalnoRo.ControlPanel.Properties.Resources.protocol2;
            tileItemElement7.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement7.Text = "";
            tileItemElement8.Text = "";
            tileItemElement9.Text = "Integration Service";
            this.tileItemIntegrationService.Elements.Add(tileItemElement7);
            this.tileItemIntegrationService.Elements.Add(tileItemElement8);
            this.tileItemIntegrationService.Elements.Add(tileItemElement9);
            this.tileItemIntegrationService.Name = "tileItemIntegrationService";
            // 
            // tileItemWorkflowService
            // 
            this.tileItemWorkflowService.BackgroundImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopRight;
            tileItemElement10.Image = global::ZalnoRo.ControlPanel.Properties.Resources.woman;
            tileItemElement10.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement10.Text = "";
            tileItemElement11.Text = "Virtual Receptionist";
            tileItemElement11.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            this.tileItemWorkflowService.Elements.Add(tileItemElement10);
            this.tileItemWorkflowService.Elements.Add(tileItemElement11);
            this.tileItemWorkflowService.Name = "tileItemWorkflowService";
            // 
            // tileGroup9
            // 
            this.tileGroup9.Items.Add(this.tileItemBackupRestoreDatabase);
            this.tileGroup9.Items.Add(this.tileItemResetAdministratorPassword);
            this.tileGroup9.Name = "tileGroup9";
            this.tileGroup9.Text = null;
            // 
            // tileItemBackupRestoreDatabase
            // 
            tileItemElement12.Image = global::ZalnoRo.ControlPanel.Properties.Resources.import_database;
            tileItemElement12.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement12.Text = "";
            tileItemElement13.Text = "Backup or Restore Database";
            tileItemElement13.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            this.tileItemBackupRestoreDatabase.Elements.Add(tileItemElement12);
            this.tileItemBackupRestoreDatabase.Elements.Add(tileItemElement13);
            this.tileItemBackupRestoreDatabase.Name = "tileItemBackupRestoreDatabase";
            // 
            // tileItemResetAdministratorPassword
            // 
            tileItemElement14.Image = global::ZalnoRo.ControlPanel.Properties.Resources.password2;
            tileItemElement14.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileItemElement14.Text = "";
            tileItemElement15.Text = "Reset Administrator Password";
            tileItemElement15.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft;
            this.tileItemResetAdministratorPassword.Elements.Add(tileItemElement14);
            this.tileItemResetAdministratorPassword.Elements.Add(tileItemElement15);
            this.tileItemResetAdministratorPassword.Name = "tileItemResetAdministratorPassword";
            // 
            // tileGroup8
            // 
            this.tileGroup8.Name = "tileGroup8";
            this.tileGroup8.Text = null;
            // 
            // tileGroup7
            // 
            this.tileGroup7.Name = "tileGroup7";
            this.tileGroup7.Text = null;
            // 
            // tileGroup1
            // 
            this.tileGroup1.Name = "tileGroup1";
            this.tileGroup1.Text = null;
            // 
            // tileGroup5
            // 
            this.tileGroup5.Name = "tileGroup5";
            this.tileGroup5.Text = null;
            // 
            // tileGroup6
            // 
            this.tileGroup6.Name = "tileGroup6";
            this.tileGroup6.Text = null;
            // 
            // pnlDetail
            // 
            this.pnlDetail.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlDetail.Controls.Add(this.pnlDetailContainer);
            this.pnlDetail.Controls.Add(this.pnlSeparator);
            this.pnlDetail.Controls.Add(this.pnlTop);
            this.pnlDetail.Location = new System.Drawing.Point(594, 12);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(403, 626);
            this.pnlDetail.TabIndex = 2;
            // 
            // pnlDetailContainer
            // 
            this.pnlDetailContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlDetailContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetailContainer.Location = new System.Drawing.Point(40, 91);
            this.pnlDetailContainer.Name = "pnlDetailContainer";
            this.pnlDetailContainer.Size = new System.Drawing.Size(363, 535);
            this.pnlDetailContainer.TabIndex = 1;
            // 
            // pnlSeparator
            // 
            this.pnlSeparator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlSeparator.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlSeparator.Location = new System.Drawing.Point(0, 91);
            this.pnlSeparator.Name = "pnlSeparator";
            this.pnlSeparator.Size = new System.Drawing.Size(40, 535);
            this.pnlSeparator.TabIndex = 4;
            // 
            // pnlTop
            // 
            this.pnlTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlTop.Controls.Add(this.menuPanel1);
            this.pnlTop.Controls.Add(this.backLabel1);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(403, 91);
            this.pnlTop.TabIndex = 3;
            // 
            // menuPanel1
            // 
            this.menuPanel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.menuPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.menuPanel1.Location = new System.Drawing.Point(393, 0);
            this.menuPanel1.Name = "menuPanel1";
            this.menuPanel1.Size = new System.Drawing.Size(10, 91);
            this.menuPanel1.TabIndex = 1;
            this.menuPanel1.ItemClick += new System.EventHandler(this.menuPanel1_ItemClick);
            // 
            // backLabel1
            // 
            this.backLabel1.AllowHtmlString = true;
            this.backLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backLabel1.Location = new System.Drawing.Point(0, 0);
            this.backLabel1.Name = "backLabel1";
            this.backLabel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.backLabel1.Size = new System.Drawing.Size(46, 51);
            this.backLabel1.TabIndex = 0;
            this.backLabel1.Text = "<image=#Arrow;size=46,46>";
            this.backLabel1.Click += new System.EventHandler(this.backLabel1_Click);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(858, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 555);
            this.barDockControlBottom.Size = new System.Drawing.Size(858, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 555);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(858, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 555);
            // 
            // tileGroup4
            // 
            this.tileGroup4.Name = "tileGroup4";
            this.tileGroup4.Text = null;
            // 
            // serviceControllerNotificationService
            // 
            this.serviceControllerNotificationService.ServiceName = "ZalnoRoNotificationService";
            // 
            // serviceControllerWorkflowService
            // 
            this.serviceControllerWorkflowService.ServiceName = "REV23DesktopWorkflowService";
            // 
            // serviceControllerBackupService
            // 
            this.serviceControllerBackupService.ServiceName = "REV23DesktopBackupService";
            // 
            // serviceControllerDatabaseService
            // 
            this.serviceControllerDatabaseService.ServiceName = "MSSQL$RENSATIX";
            // 
            // serviceControllerIntegrationService
            // 
            this.serviceControllerIntegrationService.ServiceName = "REV23DesktopIntegrationService";
            // 
            // timerServiceStatus
            // 
            this.timerServiceStatus.Enabled = true;
            this.timerServiceStatus.Interval = 1000;
            this.timerServiceStatus.Tick += new System.EventHandler(this.timerServiceStatus_Tick);
            // 
            // timerDatabaseSize
            // 
            this.timerDatabaseSize.Enabled = true;
            this.timerDatabaseSize.Interval = 60000;
            this.timerDatabaseSize.Tick += new System.EventHandler(this.timerDatabaseSize_Tick);
            // 
            // TileForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(858, 555);
            this.Controls.Add(this.tileControlMain);
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "TileForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RENSATIX Desktop Control Panel";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TileForm_FormClosing);
            this.Load += new System.EventHandler(this.TileForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetail)).EndInit();
            this.pnlDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetailContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraEditors.TileControl tileControlMain;
        private DevExpress.XtraEditors.TileGroup tileGroup2;
        private DevExpress.XtraEditors.TileGroup tileGroup7;
        private DevExpress.XtraEditors.TileGroup tileGroup1;
        private DevExpress.XtraEditors.TileGroup tileGroup5;
        private DevExpress.XtraEditors.TileGroup tileGroup6;
        private DevExpress.XtraEditors.PanelControl pnlDetail;
        private DevExpress.XtraEditors.PanelControl pnlDetailContainer;
        private DevExpress.XtraEditors.PanelControl pnlSeparator;
        private DevExpress.XtraEditors.PanelControl pnlTop;
        private DevExpress.XtraEditors.LabelControl backLabel1;
        private ZalnoRo.ControlPanel.Controls.MenuPanel menuPanel1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.TileGroup tileGroup4;
        private DevExpress.XtraEditors.TileItem tileItemIntegrationService;
        private DevExpress.XtraEditors.TileItem tileItemBackupService;
        private DevExpress.XtraEditors.TileGroup tileGroup8;
        private ServiceControllerEx serviceControllerNotificationService;
        private ServiceControllerEx serviceControllerWorkflowService;
        private ServiceControllerEx serviceControllerBackupService;
        private ServiceControllerEx serviceControllerDatabaseService;
        private ServiceControllerEx serviceControllerIntegrationService;
        private System.Windows.Forms.Timer timerServiceStatus;
        private DevExpress.XtraEditors.TileItem tileItemDatabaseService;
        private DevExpress.XtraEditors.TileItem tileItemWorkflowService;
        private DevExpress.XtraEditors.TileGroup tileGroup9;
        private DevExpress.XtraEditors.TileItem tileItemResetAdministratorPassword;
        private DevExpress.XtraEditors.TileItem tileItemBackupRestoreDatabase;
        private System.Windows.Forms.Timer timerDatabaseSize;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
    }
}
