/*
 * Adds two actions to the root Payment list view. Check Payout opens a CheckPayout helper in a
 * popup. On accept it builds, in a fresh object space, an optional PayoutPayment plus one payout
 * or payback record per selected service, tip, invoice item, special-order item, deposit and
 * refund, then commits them and refreshes the list. Open Payment Origin reloads the selected
 * payment and opens the object it came from in a modal window. Check Payout is shown only when
 * both permission checks made at activation pass.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class PaymentActionsViewController : DevExpress.ExpressApp.ViewController
    {
        public PaymentActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            // Both Active items must be true for the action to appear: Create rights on
            // PayoutPayment and the module's own entity-visibility permission.
            popupWindowShowActionCheckPayout.Active.SetItemValue("Security", DevExpress.ExpressApp.SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(PayoutPayment), DevExpress.Persistent.Base.SecurityOperations.Create, null, null)));
            popupWindowShowActionCheckPayout.Active.SetItemValue("SecurityAllEntities", DevExpress.ExpressApp.SecuritySystem.IsGranted(new ZalnoRo.ExpressApp.Module.Security.EntityVisibilityPermissionRequest()));
        }

        private void popupWindowShowActionCheckPayout_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The helper is created with new rather than through the object space, so the space is
            // handed to it through its ObjectSpace property.
            var objectSpace = Application.CreateObjectSpace(typeof(PayoutPayment));
            e.View = Application.CreateDetailView(objectSpace, new CheckPayout() { ObjectSpace = objectSpace });
        }

        private void popupWindowShowActionCheckPayout_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        { 
            // This is a second object space, separate from the popup's, so each selected object is
            // fetched into it with GetObject before new records refer to it.
            var objectSpace = Application.CreateObjectSpace(typeof(PayoutPayment));
            CheckPayout checkPayout = (CheckPayout)e.PopupWindow.View.CurrentObject;

            PayoutPayment payment = null;
            // Without a PaymentType no PayoutPayment is created, and every record below is saved
            // with a null Payment.
            if (checkPayout.PaymentType != null)
            {
                payment = objectSpace.CreateObject<PayoutPayment>();
                payment.Reference = checkPayout.Reference;
                payment.PaymentType = objectSpace.GetObject(checkPayout.PaymentType);
                payment.Memo = GetPaymentMemo(checkPayout);
            }

            foreach (Service service in checkPayout.Services)
            {
                var os = objectSpace.GetObject(service);

                var servicePayout = objectSpace.CreateObject<ServicePayout>();
                servicePayout.Payment = payment;
                servicePayout.Service = os;
                // Each payout pays the item's current EmployeePayoutBalance to that item's
                // employee; the next four loops follow the same pattern.
                servicePayout.Amount = os.EmployeePayoutBalance;
                servicePayout.Employee = os.Employee;
            }
            foreach (PaymentTip tip in checkPayout.Tips)
            {
                var os = objectSpace.GetObject(tip);

                var tipPayout = objectSpace.CreateObject<PaymentTipPayout>();
                tipPayout.Payment = payment;
                tipPayout.PaymentTip = os;
                tipPayout.Amount = os.EmployeePayoutBalance;
                tipPayout.Employee = os.Employee;
            }

            foreach (CustomerInvoiceItem invoiceItem in checkPayout.InvoiceItems)
            {
                var os = objectSpace.GetObject(invoiceItem);

                var invoiceItemPayout = objectSpace.CreateObject<CustomerInvoiceItemPayout>();
                invoiceItemPayout.Payment = payment;
                invoiceItemPayout.CustomerInvoiceItem = os;
                invoiceItemPayout.Amount = os.EmployeePayoutBalance;
                invoiceItemPayout.Employee = os.Employee;
            }
            foreach (CustomerInvoiceSpecialOrderItem invoiceSpecialOrderItem in checkPayout.SpecialOrderItems)
            {
                var os = objectSpace.GetObject(invoiceSpecialOrderItem);

                var invoiceSpecialOrderItemPayout = objectSpace.CreateObject<CustomerInvoiceSpecialOrderItemPayout>();
                invoiceSpecialOrderItemPayout.Payment = payment;
                invoiceSpecialOrderItemPayout.CustomerInvoiceSpecialOrderItem = os;
                invoiceSpecialOrderItemPayout.Amount = os.EmployeePayoutBalance;
                invoiceSpecialOrderItemPayout.Employee = os.Employee;
            }

            foreach (DepositCreditHistoryItem deposit in checkPayout.Deposits)
            {
                var os = objectSpace.GetObject(deposit);

                var depositPayout = objectSpace.CreateObject<DepositCreditHistoryItemPayout>();
                depositPayout.Payment = payment;
                depositPayout.DepositCreditHistoryItem = os;
                depositPayout.Amount = os.EmployeePayoutBalance;
                depositPayout.Employee = os.Employee;
            }

            foreach (ReturnRefundHistoryItem refund in checkPayout.ReturnRefundHistoryItems)
            {
                var os = objectSpace.GetObject(refund);

                var payback = objectSpace.CreateObject<ReturnRefundPayback>();
                payback.Payment = payment;
                payback.ReturnRefundHistoryItem = os;
                // Paybacks are always stored as negative amounts: an EmployeePaybackAmount of 25
                // or of -25 both give -25.
                payback.Amount = Math.Abs(os.EmployeePaybackAmount) * -1;
            }

            if (payment != null)
            {
                // The total comes from the helper's PayoutAmount, not from summing the records
                // created above.
                payment.Amount = checkPayout.PayoutAmount;
            }

            // All records are saved in one commit; View.ObjectSpace is then refreshed so the list
            // picks up the new payment.
            objectSpace.CommitChanges();

            View.ObjectSpace.Refresh();
        }

        /// <summary>
        /// Builds "&lt;FullName&gt; payout" plus a period, treating DateTime.MinValue as an unset
        /// date. Both unset gives "through &lt;today&gt;", only the end set gives "through
        /// &lt;end&gt;", only the start set gives "&lt;start&gt;-&lt;today&gt;", and both set gives
        /// "&lt;start&gt;-&lt;end&gt;". Dates use the current culture's short format. Employee must
        /// be set, since FullName is read without a null check.
        /// </summary>
        string GetPaymentMemo(CheckPayout payout)
        {
            string memo = payout.Employee.FullName + " payout";

            if (payout.StartDate > DateTime.MinValue ||
                payout.EndDate > DateTime.MinValue)
            {
                if (payout.StartDate == DateTime.MinValue &&
                    payout.EndDate > DateTime.MinValue)
                {
                    memo = string.Format("{0} through {1}", memo, payout.EndDate.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue &&
                    payout.EndDate == DateTime.MinValue)
                {
                    memo = string.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), DateTime.Now.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue &&
                    payout.EndDate > DateTime.MinValue)
                {
                    memo = string.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), payout.EndDate.ToShortDateString());
                }
            }
            else
            {
                memo = string.Format("{0} through {1}", memo, DateTime.Now.ToShortDateString());
            }

            return memo;
        }

        private void simpleActionOpenPaymentOrigin_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The selected row is reloaded by key in a new object space, so the detail view works
            // on its own copy.
            var objectSpace = Application.CreateObjectSpace(typeof(Payment));
            var paymentId = objectSpace.GetKeyValue(e.CurrentObject);
            if (paymentId == null)
            {
                return;
            }
            var payment = objectSpace.GetObjectByKey<Payment>(paymentId);
            if (payment != null)
            {
                // TargetObjectsCriteria keeps plain Payment rows out, so only subclasses reach
                // here. DepositPayment maps to its DepositCredit, InvoicePayment to its Invoice,
                // and PayoutPayment to itself. Any other subclass, or a null reference, leaves obj
                // null and nothing opens.
                DevExpress.Persistent.BaseImpl.BaseObject obj = null;
                if (payment is DepositPayment)
                {
                    obj = ((DepositPayment)payment).DepositCredit;
                }
                else if (payment is PayoutPayment)
                {
                    obj = (PayoutPayment)payment;
                }
                else if (payment is InvoicePayment)
                {
                    obj = ((InvoicePayment)payment).Invoice;
                }

                if (obj != null)
                {
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, obj);
                    e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                    e.ShowViewParameters.Context = TemplateContext.PopupWindow;
                }

            }
        }

        /// <summary>
        /// Disposing the designer container also disposes the two actions created with it, before
        /// the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
