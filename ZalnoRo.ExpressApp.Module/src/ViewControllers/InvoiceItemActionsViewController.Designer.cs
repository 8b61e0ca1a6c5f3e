namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class InvoiceItemActionsViewController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.popupWindowShowActionRefundInvoiceItem = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionRefundInvoiceItem
            // 
            this.popupWindowShowActionRefundInvoiceItem.AcceptButtonCaption = null;
            this.popupWindowShowActionRefundInvoiceItem.CancelButtonCaption = null;
            this.popupWindowShowActionRefundInvoiceItem.Caption = "Refund Item";
            this.popupWindowShowActionRefundInvoiceItem.Category = "RecordEdit";
            this.popupWindowShowActionRefundInvoiceItem.ConfirmationMessage = null;
            this.popupWindowShowActionRefundInvoiceItem.Id = "RefundInvoiceItem";
            this.popupWindowShowActionRefundInvoiceItem.ImageName = "Action_Invoice_RefundCustomer";
            this.popupWindowShowActionRefundInvoiceItem.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.popupWindowShowActionRefundInvoiceItem.TargetObjectsCriteria = "<CustomerInvoiceItem>RefundableQuantity > 0";
            this.popupWindowShowActionRefundInvoiceItem.TargetObjectType = typeof (ZalnoRo.ExpressApp.Module.Entities.InvoiceItem);
            this.popupWindowShowActionRefundInvoiceItem.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.popupWindowShowActionRefundInvoiceItem.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionRefundInvoiceItem.ToolTip = null;
            this.popupWindowShowActionRefundInvoiceItem.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionRefundInvoiceItem.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionRefundInvoiceItem_CustomizePopupWindowParams);
            this.popupWindowShowActionRefundInvoiceItem.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionRefundInvoiceItem_Execute);
            // 
            // InvoiceItemActionsViewController
            // 
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.InvoiceItem);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionRefundInvoiceItem;
    }
}
