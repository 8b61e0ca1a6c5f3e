/*
 * Adds three actions to root DepositCredit detail views: printing a receipt, refunding a deposit
 * through a popup, and capturing a customer signature on a deposit. Each action is hidden unless
 * the current user holds a matching permission, which is checked when the controller activates.
 * For a record that was new when the view opened, the controller watches for saves and, when the
 * view closes, may print the receipt according to the location's prompt mode. The refund popup
 * uses its own object space, and its commit in turn commits and refreshes the view's object space
 * so the deposit shows the refund.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.Common.Win.Signature;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Win.Properties;
using ZalnoRo.ExpressApp.Module.Win.Services;
using DevExpress.ExpressApp.Security;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Actions for the DepositCredit class
    /// </summary>
    public partial class DepositCreditActionsViewController : ViewController
    {
        /// <summary>
        /// True when the current object was new at activation; only then does closing the view
        /// consider printing.
        /// </summary>
        private bool promptToPrint;
        /// <summary>
        /// Set by any commit of the view's object space, so closing a new record that was never
        /// saved prints nothing.
        /// </summary>
        private bool objectCommitted;
        /// <summary>
        /// Keeps the Print mode from printing twice if Closing is raised again on the same
        /// controller.
        /// </summary>
        private bool printed;

        /// <summary>
        /// Class constructor
        /// </summary>
        public DepositCreditActionsViewController()
        {
            InitializeComponent();

            // Hands the container built by InitializeComponent to the controller so the
            // designer-created actions are registered with it.
            RegisterActions(components);            
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //  Configure primary action authorization
            simpleActionPrintDepositCredit.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), SecurityOperations.Read));
            // Refund needs Create on the history item type, because the popup creates a new
            // DepositCreditReturnRefundHistoryItem.
            popupWindowShowActionRefundDeposit.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(DepositCreditReturnRefundHistoryItem), SecurityOperations.Create));
            simpleActionSigCaptureDeposit.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(DepositCredit), SecurityOperations.Write));

            // Read once here, so a later save in the same view, after which the object is no
            // longer new, still leaves the close-time print logic enabled.
            promptToPrint = View.ObjectSpace.IsNewObject(View.CurrentObject);

            // Both handlers are removed in OnDeactivated so a reactivated controller does not
            // subscribe twice or keep listening to a view it no longer serves.
            View.ObjectSpace.Committed += ObjectSpace_Committed;
            View.Closing += View_Closing;
        }

        private void ObjectSpace_Committed(object sender, EventArgs e) => objectCommitted = true;
        /// <summary>
        /// Acts only for a new object that was saved at least once while open and has a Location.
        /// Print prints without asking, Prompt asks each time, and any other mode
        /// prints nothing.
        /// </summary>
        private void View_Closing(object sender, EventArgs e)
        {
            if (promptToPrint && objectCommitted)
            {
                if (View.CurrentObject is DepositCredit d && d.Location != null)
                {
                    bool shouldPrint = false;
                    if (d.Location.DepositCreditPrinterPromptMode == PrinterPromptMode.Print)
                    {
                        shouldPrint = !printed;
                    }
                    else if (d.Location.DepositCreditPrinterPromptMode == PrinterPromptMode.Prompt)
                    {
                        shouldPrint = XtraMessageBox.Show("Print Deposit/Credit Receipt?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }
                    if (shouldPrint)
                    {
                        ZalnoRo.Common.Win.Managers.PrintManager.PrintDepositCreditReceipt(View.ObjectSpace, View.CurrentObject as DepositCredit, Settings.Default.DefaultDepositCreditPrinterName);
                        // Only this path sets printed. The manual print action does not, so a
                        // manual print does not stop the Print mode print.
                        printed = true;
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            View.Closing -= View_Closing;
            View.ObjectSpace.Committed -= ObjectSpace_Committed;

            base.OnDeactivated();
        }

        private void simpleActionPrintDepositCredit_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ZalnoRo.Common.Win.Managers.PrintManager.PrintDepositCreditReceipt(View.ObjectSpace, View.CurrentObject as DepositCredit, Settings.Default.DefaultDepositCreditPrinterName);
        }

        private void popupWindowShowActionRefundDeposit_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The action requires exactly one selected object, and its criteria require a deposit
            // with a Payment, so index 0 and Payment are present here.
            DepositCredit depositCredit = e.Action.SelectionContext.SelectedObjects[0] as DepositCredit;
            // Throwing here stops the popup from opening at all.
            if (!depositCredit.Payment.CanBeRefunded())
            {
                throw new REV23DesktopInvalidOperationException("This deposit cannot be refunded because the refund would result in an in-store credit. The Refund Type must be changed in Configuration > Payment Types if you wish to refund deposits taken with this payment method.");
            }

            // A separate object space keeps the new history item out of the parent view until the
            // refund succeeds.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(DepositCreditReturnRefundHistoryItem));
            // When the popup commits, the parent view saves and reloads so the deposit shows its
            // new refundable amount.
            objectSpace.Committed += (s, e2) =>
            {
                View.ObjectSpace.CommitChanges();
                View.ObjectSpace.Refresh();
            };

            // Objects from the parent object space are fetched into the popup's own object space
            // through GetObject, since the new item may only reference objects of its own space.
            DepositCreditReturnRefundHistoryItem newObject = objectSpace.CreateObject<DepositCreditReturnRefundHistoryItem>();
            newObject.DepositCredit = objectSpace.GetObject<DepositCredit>(depositCredit);
            newObject.Employee = objectSpace.GetObject<Employee>(depositCredit.Employee);
            e.View = Application.CreateDetailView(objectSpace, "DepositCreditReturnRefundHistoryItem_DetailView_NewReturnRefund", true, newObject);
        }

        private async void popupWindowShowActionRefundDeposit_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = e.PopupWindow.View.ObjectSpace;
            // Validation runs before any payment call, so a refund with an invalid history item is
            // never started.
            Validator.RuleSet.Validate(os, e.PopupWindow.View.CurrentObject, DevExpress.Persistent.Validation.ContextIdentifier.Save);
            // The handler yields at the first await and returns to the popup, so closing is turned
            // off now and the window is closed explicitly only after a successful refund.
            e.CanCloseWindow = false;
            try
            {
            DepositCreditReturnRefundHistoryItem depositRefund = (DepositCreditReturnRefundHistoryItem)e.PopupWindowView.CurrentObject;
            Payment paymentToRefund = depositRefund.DepositCredit.Payment;
            PaymentServiceWin paymentService = new PaymentServiceWin(Application, e.PopupWindowView.ObjectSpace, e.PopupWindowView, (Control)e.PopupWindowView.Control);
            var result = await paymentService.Refund(paymentToRefund, depositRefund.RefundSubtotal, depositRefund.DepositCredit.Customer, true);
            if (result != null)
            {
                if (result.Success)
                {
                    e.CanCloseWindow = true;
                    // Records the amount the payment service actually refunded, which may differ
                    // from the requested RefundSubtotal, on the deposit before committing.
                    depositRefund.DepositCredit.Refund(result.RefundedAmount);
                    depositRefund.DepositCredit.HistoryChanged();
                    // This commit also raises the Committed handler set in
                    // CustomizePopupWindowParams, which commits and refreshes the parent view.
                    e.PopupWindowView.ObjectSpace.CommitChanges();
                    // The drawer opens only when both the refund's payment type asks for it and
                    // the cash drawer setting is on.
                    if (result.RefundPayment.PaymentType.OpenCashDrawer && CashDrawerSettings.UseCashDrawer)
                    {
                        CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName, CashDrawerSettings.CashDrawerCode);
                    }
                    Application.ShowMessage("Refund", result.RefundSummary, result.Success ? DevExpress.ExpressApp.InformationType.Success : DevExpress.ExpressApp.InformationType.Error);
                    e.PopupWindowView.Close();
                }
                else
                {
                    // On failure, a null result or an exception, the popup stays open because
                    // CanCloseWindow is still false, so the user can retry or cancel.
                    Application.ShowMessage("Refund", result.SuccessReason, DevExpress.ExpressApp.InformationType.Error);
                }
            }
            else
            {
                Application.ShowMessage("Refund", "Refund result returned null.", DevExpress.ExpressApp.InformationType.Error);
            }
            }
            catch (Exception ex)
            {
                Application.ShowMessage("Refund", ex.Message, DevExpress.ExpressApp.InformationType.Error);
            }
        }

        private void simpleActionSigCaptureDeposit_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            DepositCredit deposit = e.CurrentObject as DepositCredit;

            DepositServiceWin depositService = new DepositServiceWin(Application, View.ObjectSpace, View);
            // A null result means nothing was signed; the deposit is left unchanged and nothing is
            // saved.
            var signResult = depositService.SignDepositAgreement(deposit);
            if(signResult != null)
            {
                deposit.CustomerSignatureData = signResult.SignatureData;
                deposit.CustomerSignatureImage = signResult.SignatureImage;
                // Saves the whole view's object space right away, so any other unsaved edits in
                // the deposit are committed together with the signature.
                View.ObjectSpace.CommitChanges();
            }
        }
    }
}
