/*
 * Adds a "Refund Item" action for invoice items in nested list views. Its popup shows a new
 * return/refund record for the first selected item, prefilled with that item and, where the item
 * has one, its employee. The record is built in a nested object space of the view's space.
 * Accepting the popup commits it back into the parent, where it is saved along with the parent.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class InvoiceItemActionsViewController : ViewController
    {
        public InvoiceItemActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            popupWindowShowActionRefundInvoiceItem.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(InvoiceItemReturnRefundHistoryItem), SecurityOperations.Create)));
        }

        private void popupWindowShowActionRefundInvoiceItem_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Only the first selected object is used; any other selected rows are ignored.
            InvoiceItem item = e.Action.SelectionContext.SelectedObjects[0] as InvoiceItem;
            // A nested space keeps the new record out of the parent until the popup is accepted.
            // Cancelling discards it.
            IObjectSpace os = View.ObjectSpace.CreateNestedObjectSpace();
            InvoiceItemReturnRefundHistoryItem returnRefundHistoryItem = os.CreateObject<InvoiceItemReturnRefundHistoryItem>();
            returnRefundHistoryItem.InvoiceItem = os.GetObject(item) as InvoiceItem;
            // The employee is copied only for these two item types; for any other invoice item it
            // is left unset.
            if (item is CustomerInvoiceItem)
            {
                returnRefundHistoryItem.Employee = os.GetObject<Employee>(((CustomerInvoiceItem)item).Employee);
            }
            else
            if (item is CustomerInvoiceSpecialOrderItem)
            {
                returnRefundHistoryItem.Employee = os.GetObject<Employee>(((CustomerInvoiceSpecialOrderItem)item).Employee);
            }
            e.View = Application.CreateDetailView(os, "InvoiceItemReturnRefundHistoryItem_DetailView_NewReturnRefund", true, returnRefundHistoryItem);
        }
        private void popupWindowShowActionRefundInvoiceItem_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Committing a nested object space pushes the record into the parent object space, not
            // straight to the database.
            e.PopupWindow.View.ObjectSpace.CommitChanges();
        }
    }
}
