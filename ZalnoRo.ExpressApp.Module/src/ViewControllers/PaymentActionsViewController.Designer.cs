namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class PaymentActionsViewController
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupWindowShowActionCheckPayout = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionOpenPaymentOrigin = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // popupWindowShowActionCheckPayout
            // 
            this.popupWindowShowActionCheckPayout.AcceptButtonCaption = null;
            this.popupWindowShowActionCheckPayout.CancelButtonCaption = null;
            this.popupWindowShowActionCheckPayout.Caption = "Check Payout";
            this.popupWindowShowActionCheckPayout.Category = "ObjectsCreation";
            this.popupWindowShowActionCheckPayout.ConfirmationMessage = null;
            this.popupWindowShowActionCheckPayout.Id = "CheckPayout";
            this.popupWindowShowActionCheckPayout.ImageName = "Action_Payment_CheckPayout";
            this.popupWindowShowActionCheckPayout.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Payment);
            this.popupWindowShowActionCheckPayout.TargetViewId = "Payment_ListView";
            this.popupWindowShowActionCheckPayout.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionCheckPayout.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionCheckPayout.ToolTip = null;
            this.popupWindowShowActionCheckPayout.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionCheckPayout.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionCheckPayout_CustomizePopupWindowParams);
            this.popupWindowShowActionCheckPayout.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionCheckPayout_Execute);
            // 
            // simpleActionOpenPaymentOrigin
            // 
            this.simpleActionOpenPaymentOrigin.Caption = "Open Payment Origin";
            this.simpleActionOpenPaymentOrigin.Category = "View";
            this.simpleActionOpenPaymentOrigin.ConfirmationMessage = null;
            this.simpleActionOpenPaymentOrigin.Id = "OpenPaymentOrigin";
            this.simpleActionOpenPaymentOrigin.ImageName = "Action_Payment_OpenPaymentOrigin";
            this.simpleActionOpenPaymentOrigin.TargetObjectsCriteria = "not (IsExactType(This, \'ZalnoRo.ExpressApp.Module.Entities.Payment\'))";
            this.simpleActionOpenPaymentOrigin.TargetViewId = "Payment_ListView";
            this.simpleActionOpenPaymentOrigin.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionOpenPaymentOrigin.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionOpenPaymentOrigin.ToolTip = null;
            this.simpleActionOpenPaymentOrigin.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionOpenPaymentOrigin.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionOpenPaymentOrigin_Execute);
            // 
            // Actions
            // 
            this.Actions.Add(this.popupWindowShowActionCheckPayout);
            this.Actions.Add(this.simpleActionOpenPaymentOrigin);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Payment);
            // 
            // TypeOfView
            // 
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionCheckPayout;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionOpenPaymentOrigin;
    }
}
