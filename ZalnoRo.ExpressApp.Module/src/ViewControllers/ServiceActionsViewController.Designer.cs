namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class ServiceActionsViewController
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
            this.simpleActionCreateInvoice = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.popupWindowShowActionPayoutEmployee = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionRefundService = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionAddStyles = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionCreateSale = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionCreateInvoice
            // 
            this.simpleActionCreateInvoice.Caption = "Sale";
            this.simpleActionCreateInvoice.Category = "ServiceActions";
            this.simpleActionCreateInvoice.ConfirmationMessage = null;
            this.simpleActionCreateInvoice.Id = "CreateInvoice";
            this.simpleActionCreateInvoice.ImageName = "BO_CustomerInvoice";
            this.simpleActionCreateInvoice.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.simpleActionCreateInvoice.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionCreateInvoice.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionCreateInvoice.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionCreateInvoice.ToolTip = null;
            this.simpleActionCreateInvoice.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionCreateInvoice.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionCreateInvoice_Execute);
            // 
            // popupWindowShowActionPayoutEmployee
            // 
            this.popupWindowShowActionPayoutEmployee.AcceptButtonCaption = null;
            this.popupWindowShowActionPayoutEmployee.CancelButtonCaption = null;
            this.popupWindowShowActionPayoutEmployee.Caption = "Payout Employee";
            this.popupWindowShowActionPayoutEmployee.Category = "ServicePayoutActions";
            this.popupWindowShowActionPayoutEmployee.ConfirmationMessage = null;
            this.popupWindowShowActionPayoutEmployee.Id = "PayoutEmployee";
            this.popupWindowShowActionPayoutEmployee.ImageName = "Action_Service_PayoutEmployee";
            this.popupWindowShowActionPayoutEmployee.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionPayoutEmployee.TargetObjectsCriteria = "[EmployeePayoutBalance] > 0";
            this.popupWindowShowActionPayoutEmployee.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.popupWindowShowActionPayoutEmployee.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.popupWindowShowActionPayoutEmployee.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionPayoutEmployee.ToolTip = "Creates an outbound payment for the payout which includes commission, deposit and tip.";
            this.popupWindowShowActionPayoutEmployee.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionPayoutEmployee_CustomizePopupWindowParams);
            this.popupWindowShowActionPayoutEmployee.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionPayoutEmployee_Execute);
            // 
            // popupWindowShowActionRefundService
            // 
            this.popupWindowShowActionRefundService.AcceptButtonCaption = null;
            this.popupWindowShowActionRefundService.CancelButtonCaption = null;
            this.popupWindowShowActionRefundService.Caption = "Refund Service";
            this.popupWindowShowActionRefundService.Category = "RecordEdit";
            this.popupWindowShowActionRefundService.ConfirmationMessage = null;
            this.popupWindowShowActionRefundService.Id = "RefundService";
            this.popupWindowShowActionRefundService.ImageName = "Action_Invoice_RefundCustomer";
            this.popupWindowShowActionRefundService.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.popupWindowShowActionRefundService.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionRefundService.TargetObjectsCriteria = "RefundableQuantity > 0";
            this.popupWindowShowActionRefundService.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.popupWindowShowActionRefundService.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.popupWindowShowActionRefundService.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionRefundService.ToolTip = null;
            this.popupWindowShowActionRefundService.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionRefundService.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionRefundService_CustomizePopupWindowParams);
            this.popupWindowShowActionRefundService.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionRefundService_Execute);
            // 
            // popupWindowShowActionAddStyles
            // 
            this.popupWindowShowActionAddStyles.AcceptButtonCaption = null;
            this.popupWindowShowActionAddStyles.CancelButtonCaption = null;
            this.popupWindowShowActionAddStyles.Caption = "Add Styles";
            this.popupWindowShowActionAddStyles.Category = "RecordEdit";
            this.popupWindowShowActionAddStyles.ConfirmationMessage = null;
            this.popupWindowShowActionAddStyles.Id = "AddStylesToService";
            this.popupWindowShowActionAddStyles.ImageName = "BO_Skull";
            this.popupWindowShowActionAddStyles.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionAddStyles.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.popupWindowShowActionAddStyles.TargetViewId = "Service_DetailView";
            this.popupWindowShowActionAddStyles.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionAddStyles.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.popupWindowShowActionAddStyles.ToolTip = null;
            this.popupWindowShowActionAddStyles.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.popupWindowShowActionAddStyles.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAddStyles_CustomizePopupWindowParams);
            this.popupWindowShowActionAddStyles.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAddStyles_Execute);
            // 
            // simpleActionCreateSale
            // 
            this.simpleActionCreateSale.Caption = "Sale";
            this.simpleActionCreateSale.Category = "ObjectsCreation";
            this.simpleActionCreateSale.ConfirmationMessage = null;
            this.simpleActionCreateSale.Id = "CreateInvoiceList";
            this.simpleActionCreateSale.ImageName = "BO_CustomerInvoice";
            this.simpleActionCreateSale.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.simpleActionCreateSale.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionCreateSale.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionCreateSale.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionCreateSale.ToolTip = null;
            this.simpleActionCreateSale.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionCreateSale.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionCreateInvoice_Execute);
            // 
            // ServiceActionsViewController
            // 
            this.Actions.Add(this.simpleActionCreateInvoice);
            this.Actions.Add(this.popupWindowShowActionPayoutEmployee);
            this.Actions.Add(this.popupWindowShowActionRefundService);
            this.Actions.Add(this.popupWindowShowActionAddStyles);
            this.Actions.Add(this.simpleActionCreateSale);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionCreateInvoice;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionPayoutEmployee;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionRefundService;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionAddStyles;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionCreateSale;
    }
}
