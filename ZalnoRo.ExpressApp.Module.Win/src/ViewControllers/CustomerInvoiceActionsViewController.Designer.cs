namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    partial class CustomerInvoiceActionsViewController {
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

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.simpleActionPrintReceipt = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionAddGiftCard = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionPriceCheck = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionScanItems = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionPriceCheckGlobal = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionPay = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionPrintReceipt
            // 
            this.simpleActionPrintReceipt.Caption = "Print Receipt...";
            this.simpleActionPrintReceipt.Category = "Print";
            this.simpleActionPrintReceipt.ConfirmationMessage = null;
            this.simpleActionPrintReceipt.Id = "PrintReceipt";
            this.simpleActionPrintReceipt.ImageName = "Action_Printing_Print";
            this.simpleActionPrintReceipt.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPrintReceipt.TargetViewId = "CustomerInvoice_DetailView";
            this.simpleActionPrintReceipt.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionPrintReceipt.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPrintReceipt.ToolTip = null;
            this.simpleActionPrintReceipt.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPrintReceipt.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPrintReceipt_Execute);
            // 
            // simpleActionAddGiftCard
            // 
            this.simpleActionAddGiftCard.AcceptButtonCaption = null;
            this.simpleActionAddGiftCard.CancelButtonCaption = null;
            this.simpleActionAddGiftCard.Caption = "Add Gift Card";
            this.simpleActionAddGiftCard.Category = "CustomerInvoiceActions";
            this.simpleActionAddGiftCard.ConfirmationMessage = null;
            this.simpleActionAddGiftCard.Id = "AddGiftCard";
            this.simpleActionAddGiftCard.ImageName = "BO_GiftCard";
            this.simpleActionAddGiftCard.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionAddGiftCard.TargetObjectsCriteria = "!IsDeleted";
            this.simpleActionAddGiftCard.TargetViewId = "CustomerInvoice_DetailView";
            this.simpleActionAddGiftCard.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionAddGiftCard.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionAddGiftCard.ToolTip = null;
            this.simpleActionAddGiftCard.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionAddGiftCard.CustomizePopupWindowParams += this.simpleActionAddGiftCard_CustomizePopupWindowParams;
            this.simpleActionAddGiftCard.Execute += this.simpleActionAddGiftCard_Execute;
            // 
            // simpleActionPriceCheck
            // 
            this.simpleActionPriceCheck.Caption = "Price Check";
            this.simpleActionPriceCheck.Category = "CustomerInvoiceActions";
            this.simpleActionPriceCheck.ConfirmationMessage = null;
            this.simpleActionPriceCheck.Id = "PriceCheck";
            this.simpleActionPriceCheck.ImageName = "Action_PriceCheck";
            this.simpleActionPriceCheck.ToolTip = null;
            this.simpleActionPriceCheck.Execute += this.simpleActionPriceCheck_Execute;
            // 
            // simpleActionScanItems
            // 
            this.simpleActionScanItems.Caption = "Scan Items";
            this.simpleActionScanItems.Category = "CustomerInvoiceActions";
            this.simpleActionScanItems.ConfirmationMessage = null;
            this.simpleActionScanItems.Id = "ScanItems";
            this.simpleActionScanItems.ImageName = "Action_ScanBarcode";
            this.simpleActionScanItems.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionScanItems.TargetObjectsCriteria = "!IsDeleted";
            this.simpleActionScanItems.TargetViewId = "CustomerInvoice_DetailView";
            this.simpleActionScanItems.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionScanItems.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionScanItems.ToolTip = null;
            this.simpleActionScanItems.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionScanItems.Execute += this.simpleActionScanItems_Execute;
            // 
            // simpleActionPriceCheckGlobal
            // 
            this.simpleActionPriceCheckGlobal.Caption = "Price Check";
            this.simpleActionPriceCheckGlobal.Category = "View";
            this.simpleActionPriceCheckGlobal.ConfirmationMessage = null;
            this.simpleActionPriceCheckGlobal.Id = "PriceCheckGlobal";
            this.simpleActionPriceCheckGlobal.ImageName = "Action_PriceCheck";
            this.simpleActionPriceCheckGlobal.TargetViewId = "CustomerInvoice_ListView";
            this.simpleActionPriceCheckGlobal.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionPriceCheckGlobal.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionPriceCheckGlobal.ToolTip = null;
            this.simpleActionPriceCheckGlobal.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionPriceCheckGlobal.Execute += this.simpleActionPriceCheck_Execute;
            // 
            // simpleActionPay
            // 
            this.simpleActionPay.Caption = "Take Payment";
            this.simpleActionPay.Category = "CustomerInvoicePaymentActions";
            this.simpleActionPay.ConfirmationMessage = null;
            this.simpleActionPay.Id = "P2PEReadCard";
            this.simpleActionPay.ImageName = "BO_Payment";
            this.simpleActionPay.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPay.TargetObjectsCriteria = "!IsDeleted";
            this.simpleActionPay.TargetViewId = "CustomerInvoice_DetailView";
            this.simpleActionPay.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.simpleActionPay.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPay.ToolTip = null;
            this.simpleActionPay.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPay.Execute += this.simpleActionPay_Execute;
            // 
            // CustomerInvoiceActionsViewController
            // 
            this.Actions.Add(this.simpleActionPrintReceipt);
            this.Actions.Add(this.simpleActionAddGiftCard);
            this.Actions.Add(this.simpleActionPriceCheck);
            this.Actions.Add(this.simpleActionScanItems);
            this.Actions.Add(this.simpleActionPriceCheckGlobal);
            this.Actions.Add(this.simpleActionPay);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.CustomerInvoice);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPrintReceipt;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction simpleActionAddGiftCard;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPriceCheck;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionScanItems;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPriceCheckGlobal;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPay;
    }
}
