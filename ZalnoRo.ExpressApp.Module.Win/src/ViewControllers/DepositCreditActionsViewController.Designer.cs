namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class DepositCreditActionsViewController
    {
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPrintDepositCredit;

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionPrintDepositCredit = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.popupWindowShowActionRefundDeposit = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionSigCaptureDeposit = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionPrintDepositCredit
            // 
            this.simpleActionPrintDepositCredit.Caption = "Print Deposit/Credit Receipt...";
            this.simpleActionPrintDepositCredit.Category = "Print";
            this.simpleActionPrintDepositCredit.ConfirmationMessage = null;
            this.simpleActionPrintDepositCredit.Id = "PrintDepositCredit";
            this.simpleActionPrintDepositCredit.ImageName = "Action_Printing_Print";
            this.simpleActionPrintDepositCredit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPrintDepositCredit.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.simpleActionPrintDepositCredit.TargetViewId = "DepositCredit_DetailView";
            this.simpleActionPrintDepositCredit.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionPrintDepositCredit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPrintDepositCredit.ToolTip = null;
            this.simpleActionPrintDepositCredit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPrintDepositCredit.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPrintDepositCredit_Execute);
            // 
            // popupWindowShowActionRefundDeposit
            // 
            this.popupWindowShowActionRefundDeposit.AcceptButtonCaption = null;
            this.popupWindowShowActionRefundDeposit.CancelButtonCaption = null;
            this.popupWindowShowActionRefundDeposit.Caption = "Refund Deposit";
            this.popupWindowShowActionRefundDeposit.Category = "RecordEdit";
            this.popupWindowShowActionRefundDeposit.ConfirmationMessage = null;
            this.popupWindowShowActionRefundDeposit.Id = "RefundDeposit";
            this.popupWindowShowActionRefundDeposit.ImageName = "Action_Invoice_RefundCustomer";
            this.popupWindowShowActionRefundDeposit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionRefundDeposit.TargetObjectsCriteria = "DepositCreditType = \'Deposit\' and Payment is not null And RefundableAmount > 0";
            this.popupWindowShowActionRefundDeposit.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.popupWindowShowActionRefundDeposit.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.popupWindowShowActionRefundDeposit.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionRefundDeposit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.popupWindowShowActionRefundDeposit.ToolTip = null;
            this.popupWindowShowActionRefundDeposit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.popupWindowShowActionRefundDeposit.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionRefundDeposit_CustomizePopupWindowParams);
            this.popupWindowShowActionRefundDeposit.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionRefundDeposit_Execute);
            // 
            // simpleActionSigCaptureDeposit
            // 
            this.simpleActionSigCaptureDeposit.Caption = "Sign Deposit Agreement";
            this.simpleActionSigCaptureDeposit.Category = "DepositCreditActions";
            this.simpleActionSigCaptureDeposit.ConfirmationMessage = null;
            this.simpleActionSigCaptureDeposit.Id = "SignatureCaptureDeposit";
            this.simpleActionSigCaptureDeposit.ImageName = "Signature";
            this.simpleActionSigCaptureDeposit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionSigCaptureDeposit.TargetObjectsCriteria = "DepositCreditType = \'Deposit\' And Customer is not null";
            this.simpleActionSigCaptureDeposit.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionSigCaptureDeposit.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.simpleActionSigCaptureDeposit.TargetViewId = "DepositCredit_DetailView_NewDeposit";
            this.simpleActionSigCaptureDeposit.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionSigCaptureDeposit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionSigCaptureDeposit.ToolTip = null;
            this.simpleActionSigCaptureDeposit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionSigCaptureDeposit.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionSigCaptureDeposit_Execute);
            // 
            // DepositCreditActionsViewController
            // 
            this.Actions.Add(this.simpleActionPrintDepositCredit);
            this.Actions.Add(this.popupWindowShowActionRefundDeposit);
            this.Actions.Add(this.simpleActionSigCaptureDeposit);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
        }
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionRefundDeposit;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionSigCaptureDeposit;

        #endregion
    }
}
