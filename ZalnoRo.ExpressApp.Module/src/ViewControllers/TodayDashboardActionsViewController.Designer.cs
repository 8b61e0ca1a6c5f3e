namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class TodayDashboardActionsViewController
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
            this.simpleActionQuickSale = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionQuickService = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionPopoutScheduler = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionQuickWalkInQueue = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionNews = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionQuickSale
            // 
            this.simpleActionQuickSale.Caption = "New Sale";
            this.simpleActionQuickSale.Category = "ObjectsCreation";
            this.simpleActionQuickSale.ConfirmationMessage = null;
            this.simpleActionQuickSale.Id = "TodayQuickSale";
            this.simpleActionQuickSale.ImageName = "BO_CustomerInvoice";
            this.simpleActionQuickSale.ToolTip = null;
            this.simpleActionQuickSale.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionQuickSale_Execute);
            // 
            // simpleActionQuickService
            // 
            this.simpleActionQuickService.Caption = "New Walk-In";
            this.simpleActionQuickService.Category = "ObjectsCreation";
            this.simpleActionQuickService.ConfirmationMessage = null;
            this.simpleActionQuickService.Id = "TodayQuickService";
            this.simpleActionQuickService.ImageName = "BO_Service";
            this.simpleActionQuickService.ToolTip = null;
            this.simpleActionQuickService.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionQuickService_Execute);
            // 
            // simpleActionPopoutScheduler
            // 
            this.simpleActionPopoutScheduler.Caption = "Appointments";
            this.simpleActionPopoutScheduler.Category = "ObjectsCreation";
            this.simpleActionPopoutScheduler.ConfirmationMessage = null;
            this.simpleActionPopoutScheduler.Id = "TodayPopoutScheduler";
            this.simpleActionPopoutScheduler.ImageName = "BO_Appointment";
            this.simpleActionPopoutScheduler.ToolTip = null;
            this.simpleActionPopoutScheduler.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPopoutScheduler_Execute);
            // 
            // simpleActionQuickWalkInQueue
            // 
            this.simpleActionQuickWalkInQueue.Caption = "New Walk-In (Queued)";
            this.simpleActionQuickWalkInQueue.Category = "ObjectsCreation";
            this.simpleActionQuickWalkInQueue.ConfirmationMessage = null;
            this.simpleActionQuickWalkInQueue.Id = "TodayQuickWalkInQueue";
            this.simpleActionQuickWalkInQueue.ImageName = "BO_ServiceQueueItem";
            this.simpleActionQuickWalkInQueue.ToolTip = null;
            this.simpleActionQuickWalkInQueue.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionQuickWalkInQueue_Execute);
            // 
            // simpleActionNews
            // 
            this.simpleActionNews.Caption = "RENSATIX News";
            this.simpleActionNews.Category = "View";
            this.simpleActionNews.ConfirmationMessage = null;
            this.simpleActionNews.Id = "REV23News";
            this.simpleActionNews.ImageName = "BO_NewsFeed";
            this.simpleActionNews.ToolTip = null;
            this.simpleActionNews.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionNews_Execute);
            // 
            // TodayDashboardActionsViewController
            // 
            this.Actions.Add(this.simpleActionQuickSale);
            this.Actions.Add(this.simpleActionQuickService);
            this.Actions.Add(this.simpleActionPopoutScheduler);
            this.Actions.Add(this.simpleActionQuickWalkInQueue);
            this.Actions.Add(this.simpleActionNews);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DashboardView;
        }

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionQuickSale;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionQuickService;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPopoutScheduler;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionQuickWalkInQueue;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionNews;
    }
}
