/*
 * Adds actions to views of Service objects: open or create a customer invoice, pay out the
 * employee, record a refund, and attach styles. Four of the actions are shown only when the user
 * holds a matching create or write permission, set when the controller activates. The invoice,
 * payout and refund actions edit in a second object space and show it in a modal or popup window;
 * those spaces write their results back to the view's own object space. The style popup uses a
 * separate space, and the chosen styles are loaded into the view's space before they are linked.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class ServiceActionsViewController : ViewController
    {
        public ServiceActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Each Active list turns the action on only while all its items are true. The
            // "Security" item makes the action follow the user's right to create or write the
            // related type in this view's object space.
            simpleActionCreateInvoice.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), SecurityOperations.Create)));
            popupWindowShowActionPayoutEmployee.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Payment), SecurityOperations.Create)));
            popupWindowShowActionRefundService.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(ServiceReturnRefundHistoryItem), SecurityOperations.Create)));
            popupWindowShowActionAddStyles.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Service), SecurityOperations.Write)));

        }

        private void simpleActionCreateInvoice_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Saves pending edits first, because the separate object space created next reads only
            // saved data and would not see them.
            View.ObjectSpace.CommitChanges();
            var os = Application.CreateObjectSpace(typeof(CustomerInvoice));
            // Once the invoice is saved in its own space, the view's space is committed and
            // reloaded so the service picks up its new invoice link.
            os.Committed += (s, e2) => {
                View.ObjectSpace.CommitChanges();
                View.ObjectSpace.Refresh();
            };
            // Loads the same service into the new space; the result is null when the current
            // object is not a Service, and then nothing is shown.
            var s1 = os.GetObject((View.CurrentObject as Service));
            if (s1 != null) {
                CustomerInvoice invoice = null;
                // A service that already has an invoice reopens it instead of getting a second
                // one.
                if (s1.Invoice == null)
                {
                    invoice = os.CreateObject<CustomerInvoice>();
                    invoice.Services.Add(s1);
                    invoice.Customer = s1.Customer;
                    invoice.Employee = s1.Employee;
                }
                else
                {
                    invoice = s1.Invoice;
                }
                // The invoice opens in a modal window, and the DialogController gives that window
                // its accept and cancel buttons.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, invoice);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }
        }

        private void popupWindowShowActionPayoutEmployee_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // Checks the service against its Save rules before the popup opens, so a broken rule
            // stops the payout.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            // A nested space commits into the view's space and not to the database, so the handler
            // commits the view's space to save the result.
            var os = View.ObjectSpace.CreateNestedObjectSpace();
            os.Committed += (s, e2) => {
                View.ObjectSpace.CommitChanges();
                View.ObjectSpace.Refresh();
            };
            var s1 = os.GetObject((View.CurrentObject as Service));
            if (s1 != null) { 
                var paymentIn = os.CreateObject<PayoutPayment>();
                paymentIn.Memo = $"Payout for {s1.Employee.FullName}";
                // The amount starts at the full payout balance, which the action's criteria
                // require to be above zero.
                paymentIn.Amount = s1.EmployeePayoutBalance;
                e.View = Application.CreateDetailView(os, "PayoutPayment_DetailView_NewServicePayoutPayment", true, paymentIn);
            }
        }

        private void popupWindowShowActionRefundService_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The single-object selection rule means the first selected row is the service to
            // refund.
            var currentService = (e.Action).SelectionContext.SelectedObjects[0] as Service;
            var os = View.ObjectSpace.CreateNestedObjectSpace();
            var refundItem = os.CreateObject<ServiceReturnRefundHistoryItem>();
            refundItem.Service = os.GetObject(currentService);
            refundItem.Employee = os.GetObject(currentService.Employee);
            e.View = Application.CreateDetailView(os, "ServiceReturnRefundHistoryItem_DetailView_NewReturnRefund", true, refundItem);
        }

        private void popupWindowShowActionRefundService_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            var os = e.PopupWindow.View.ObjectSpace;
            // Runs the Save rules on the popup's object before anything is committed.
            Validator.RuleSet.Validate(os, e.PopupWindow.View.CurrentObject, ContextIdentifier.Save);
            os.CommitChanges();
        }

        private void popupWindowShowActionPayoutEmployee_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            var os = e.PopupWindow.View.ObjectSpace;
            Validator.RuleSet.Validate(os, e.PopupWindow.View.CurrentObject, ContextIdentifier.Save);
            var payment = os.CreateObject<ServicePayout>();
            payment.Service = os.GetObject((View.CurrentObject as Service));
            payment.Payment = e.PopupWindow.View.CurrentObject as PayoutPayment;
            // A payment with no amount gives a payout of 0.
            payment.Amount = payment.Payment.Amount.GetValueOrDefault();
            os.CommitObjectSpaceHierarchy();
            if (View is ListView)
            {
                View.ObjectSpace.CommitChanges();
            }
        }

        private void popupWindowShowActionAddStyles_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // Styles are listed from their own object space, so the styles picked there must be
            // loaded into the view's space before they are linked.
            var os = Application.CreateObjectSpace(typeof(Style));
            e.View = Application.CreateListView("Style_LookupListView",
                new CollectionSource(os, typeof(Style)), true);
        }

        private void popupWindowShowActionAddStyles_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            var collection = (View.CurrentObject as Service).Styles;
            foreach (Style s in e.PopupWindow.View.SelectedObjects) {
                if (!collection.Contains(s)) {
                    collection.Add(View.ObjectSpace.GetObject(s));
                }
            }
            // Marks the service as changed so the added styles are saved along with the rest of
            // the view.
            View.ObjectSpace.SetModified(View.CurrentObject);
        }
    }
}
