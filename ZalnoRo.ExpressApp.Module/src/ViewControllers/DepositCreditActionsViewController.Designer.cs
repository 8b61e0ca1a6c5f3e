namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class DepositCreditActionsViewController
    {
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Simple action to show the payment of a deposit.
        /// </summary>
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionShowDepositCreditPayment;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionForfeitDeposit;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionTipDeposit;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DepositCreditActionsViewController()
        {
            this.InitializeComponent();
            this.RegisterActions(this.components);
        }

        #region Clean up any resources being used

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupWindowShowActionForfeitDeposit = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionTipDeposit = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionShowDepositCreditPayment = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // popupWindowShowActionForfeitDeposit
            // 
            this.popupWindowShowActionForfeitDeposit.AcceptButtonCaption = null;
            this.popupWindowShowActionForfeitDeposit.CancelButtonCaption = null;
            this.popupWindowShowActionForfeitDeposit.Caption = "Forfeit";
            this.popupWindowShowActionForfeitDeposit.Category = "RecordEdit";
            this.popupWindowShowActionForfeitDeposit.ConfirmationMessage = null;
            this.popupWindowShowActionForfeitDeposit.Id = "ForfeitDeposit";
            this.popupWindowShowActionForfeitDeposit.ImageName = "Action_DepositCredit_Forfeit";
            this.popupWindowShowActionForfeitDeposit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionForfeitDeposit.TargetObjectsCriteria = "[AvailableBalance] > 0";
            this.popupWindowShowActionForfeitDeposit.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionForfeitDeposit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.popupWindowShowActionForfeitDeposit.ToolTip = null;
            this.popupWindowShowActionForfeitDeposit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.popupWindowShowActionForfeitDeposit.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionForfeitDeposit_CustomizePopupWindowParams);
            this.popupWindowShowActionForfeitDeposit.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionForfeitDeposit_Execute);
            // 
            // popupWindowShowActionTipDeposit
            // 
            this.popupWindowShowActionTipDeposit.AcceptButtonCaption = null;
            this.popupWindowShowActionTipDeposit.CancelButtonCaption = null;
            this.popupWindowShowActionTipDeposit.Caption = "Apply as Tip";
            this.popupWindowShowActionTipDeposit.Category = "RecordEdit";
            this.popupWindowShowActionTipDeposit.ConfirmationMessage = null;
            this.popupWindowShowActionTipDeposit.Id = "TipDeposit";
            this.popupWindowShowActionTipDeposit.ImageName = "Action_Payment_TipPayout";
            this.popupWindowShowActionTipDeposit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionTipDeposit.TargetObjectsCriteria = "[AvailableBalance] > 0";
            this.popupWindowShowActionTipDeposit.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionTipDeposit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.popupWindowShowActionTipDeposit.ToolTip = null;
            this.popupWindowShowActionTipDeposit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.popupWindowShowActionTipDeposit.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionTipDeposit_CustomizePopupWindowParams);
            this.popupWindowShowActionTipDeposit.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionTipDeposit_Execute);
            // 
            // simpleActionShowDepositCreditPayment
            // 
            this.simpleActionShowDepositCreditPayment.Caption = "Show Payment";
            this.simpleActionShowDepositCreditPayment.Category = "View";
            this.simpleActionShowDepositCreditPayment.ConfirmationMessage = null;
            this.simpleActionShowDepositCreditPayment.Id = "ShowDepositCreditPayment";
            this.simpleActionShowDepositCreditPayment.ImageName = "BO_Payment";
            this.simpleActionShowDepositCreditPayment.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionShowDepositCreditPayment.TargetObjectsCriteria = "DepositCreditType = \'Deposit\' And Payment is not null";
            this.simpleActionShowDepositCreditPayment.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionShowDepositCreditPayment.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.simpleActionShowDepositCreditPayment.TargetViewId = "DepositCredit_DetailView";
            this.simpleActionShowDepositCreditPayment.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionShowDepositCreditPayment.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionShowDepositCreditPayment.ToolTip = null;
            this.simpleActionShowDepositCreditPayment.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionShowDepositCreditPayment.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionShowDepositCreditPayment_Execute);
            // 
            // DepositCreditActionsViewController
            // 
            this.Actions.Add(this.simpleActionShowDepositCreditPayment);
            this.Actions.Add(this.popupWindowShowActionForfeitDeposit);
            this.Actions.Add(this.popupWindowShowActionTipDeposit);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.DepositCredit);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        #endregion
        #endregion
    }
}
