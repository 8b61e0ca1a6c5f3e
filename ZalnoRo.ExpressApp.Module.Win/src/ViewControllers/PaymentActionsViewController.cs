/*
 * Adds point-of-sale actions to Payment views: recording a no-sale drawer opening, voiding a
 * payment (first with a remote CardPointe void when the payment carries CardConnect details), and
 * paying employees out in cash for services and tips. InitializeComponent builds the actions and
 * wires their handlers, the constructor registers them, and OnActivated turns each one on or off
 * from the current user's permissions. Both payout actions follow one flow. The popup shows a
 * non-persistent CashPayout or TipPayout in its own object space. Execute then builds a
 * PayoutPayment with one child payout row per selected item in a second object space, commits it,
 * may open the cash drawer, and refreshes the list. GetPaymentMemo builds the memo text from the
 * payout's date range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Win.Properties;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;
using RENSATIX.CardConnect;
using RENSATIX.CardConnect.CardPointe;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class PaymentActionsViewController : ViewController
    {
        /// <summary>
        /// Container that owns every action created in InitializeComponent; Dispose releases it,
        /// and the actions with it.
        /// </summary>
        private IContainer components;
        private SimpleAction simpleActionPrintCreditCardReceipt;
        private SimpleAction simpleActionNoSale;
        private SimpleAction simpleActionVoid;
        private PopupWindowShowAction popupWindowShowActionCashPayout;
        private PopupWindowShowAction popupWindowShowActionTipPayout;

        public PaymentActionsViewController()
        {
            // InitializeComponent must run first, because RegisterActions needs the action
            // instances it creates.
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Active is a keyed set of flags, and an action shows only while every key is true. No
            // Sale and Void both need Write on Payment. The request is checked against the view's
            // object space with no object or member, so it is a type-level check.
            simpleActionNoSale.Active.SetItemValue(
                "Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace,
                    typeof(Payment), SecurityOperations.Write, null, null)));

            simpleActionVoid.Active.SetItemValue(
                "Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace,
                    typeof(Payment), SecurityOperations.Write, null, null)));

            popupWindowShowActionCashPayout.Active.SetItemValue(
                "Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace,
                    typeof(PayoutPayment), SecurityOperations.Create, null, null)));

            popupWindowShowActionTipPayout.Active.SetItemValue(
                "Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace,
                    typeof(PaymentTipPayout), SecurityOperations.Create, null, null)));

            // The payouts also need a separate grant from EntityVisibilityPermissionRequest on top
            // of the Create right above, so either check being false hides the action.
            popupWindowShowActionCashPayout.Active.SetItemValue(
                "SecurityAllEntities",
                SecuritySystem.IsGranted(new EntityVisibilityPermissionRequest()));

            popupWindowShowActionTipPayout.Active.SetItemValue(
                "SecurityAllEntities",
                SecuritySystem.IsGranted(new EntityVisibilityPermissionRequest()));
        }

        private void simpleActionPrintCreditCardReceipt_Execute(
            object sender, SimpleActionExecuteEventArgs e)
        {
            object key = View.ObjectSpace.GetKeyValue(e.CurrentObject);
            if (key == null)
                return;

            Payment payment = View.ObjectSpace.GetObjectByKey<Payment>(key);
        }

        private void simpleActionNoSale_Execute(
            object sender, SimpleActionExecuteEventArgs e)
        {
            // A zero-amount cash payment with direction NoSale, recorded so each drawer opening
            // without a sale leaves an entry.
            Payment payment = View.ObjectSpace.CreateObject<Payment>();
            payment.PaymentDirectionType = PaymentDirectionType.NoSale;
            payment.Amount = default(decimal);
            // The cash payment type is looked up through the XPO session behind the view's object
            // space, so this cast assumes an XPObjectSpace.
            payment.PaymentType = Entities.PaymentType.GetCashPaymentType(((XPObjectSpace)View.ObjectSpace).Session);
            payment.Memo = "No Sale";

            // Only a list view is committed and refreshed here so the new row appears at once. In
            // any other view the new payment stays as an unsaved change in that view's object
            // space.
            if (View is ListView)
            {
                View.ObjectSpace.CommitChanges();
                View.ObjectSpace.Refresh();
            }

            // This reads Settings.Default.UseCashDrawer, while the payout handlers check
            // CashDrawerSettings.UseCashDrawer. The drawer opens only after the payment has been
            // created.
            if (Settings.Default.UseCashDrawer)
            {
                CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName,
                    CashDrawerSettings.CashDrawerCode);
            }
        }


        /// <summary>
        /// Declared async void so the CardPointe call can be awaited; the action handler returns at
        /// the first await, and the rest runs when the response arrives. Local changes are made
        /// only after a remote void succeeds, or directly when the payment has no card details.
        /// </summary>
        private async void simpleActionVoid_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

            object key = View.ObjectSpace.GetKeyValue(e.CurrentObject);
            if (key == null)
                return;

            Payment payment = View.ObjectSpace.GetObjectByKey<Payment>(key);
            if (payment != null)
            {
                // cannot void a payment that was processed before
                if (payment.CreditCardPaymentDetail != null)
                {
                    // Payments carrying the older CreditCardPaymentDetail are refused outright,
                    // before any remote call or local change.
                    throw new REV23DesktopInvalidOperationException("You cannot void a credit card transaction processed from a previous versions of RENSATIX Desktop.");
                }

                if (payment.CardConnectPaymentDetail != null)
                {
                    CardPointeClient client = new CardPointeClient();
                    bool voided = false;
                    try
                    {
                        // The void is sent for payment.RefundableAmount against the stored
                        // merchant id and retrieval reference.
                        CardPointeVoidRequest request = CardPointeVoidRequest.Create(payment.CardConnectPaymentDetail.MerchID, payment.CardConnectPaymentDetail.RetRef, payment.RefundableAmount);
                        CardPointeVoidResponse response = await client.SendRequest<CardPointeVoidRequest, CardPointeVoidResponse>(request);

                        if (response != null)
                        {
                            // Both the Success flag and a VOIDED status are needed. A successful
                            // response with any other status still counts as a failure: it shows
                            // the response text and leaves the payment untouched.
                            if (response.Success && response.AuthorizationResponseStatus == AuthorizationResponseStatus.VOIDED)
                            {
                                Application.ShowMessage("Void", response.ResponseText, InformationType.Success, 2000, WinMessageType.Flyout, InformationPosition.Bottom);
                                voided = true;
                            }
                            else
                            {
                                Application.ShowMessage("Void", response.ResponseText, InformationType.Error, 2000, WinMessageType.Flyout, InformationPosition.Bottom);
                                return;
                            }
                        }
                        else
                        {
                            // A null response, like a CardPointeException below, only shows a
                            // flyout; voided stays false, so the check after the try block returns
                            // without voiding locally.
                            Application.ShowMessage("Void Error", "Void response was null.", InformationType.Error, 2000, WinMessageType.Flyout, InformationPosition.Bottom);
                        }
                    }
                    catch (CardPointeException x)
                    {
                        Application.ShowMessage("Void Error", x.Message, InformationType.Error, 2000, WinMessageType.Flyout, InformationPosition.Bottom);
                    }

                    if (!voided)
                        return;
                }

                // tender payment
                payment.Void();

                // The voided payment is saved at once. This cannot be undone, as the confirmation
                // prompt set in InitializeComponent warns.
                ObjectSpace.CommitChanges();
            }
        }

        private void popupWindowShowActionCashPayout_CustomizePopupWindowParams(
            object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The popup gets its own object space, so edits on the CashPayout form stay out of the
            // list's object space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(PayoutPayment));

            e.View = Application.CreateDetailView(os, new CashPayout
            { ObjectSpace = os });
        }

        private void popupWindowShowActionCashPayout_Execute(
            object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Execute builds the payment in yet another new object space. The selected services
            // and tips belong to the popup's space, so they are reloaded here with GetObject
            // before being linked.
            IObjectSpace os = Application.CreateObjectSpace(typeof(PayoutPayment));
            CashPayout cashPayout = (CashPayout)e.PopupWindow.View.CurrentObject;
            PayoutPayment payment = os.CreateObject<PayoutPayment>();

            // Takes the payment type whose BehaviorType is Cash; FindObject returns the first
            // match.
            payment.PaymentType = os.FindObject<Entities.PaymentType>(
                new BinaryOperator("BehaviorType", PaymentTypeBehaviorType.Cash));


            payment.Memo = GetPaymentMemo(cashPayout);
            // Each selected service gets one ServicePayout linked to the payment, paying its
            // AvailableCashPayout to the service's employee. Tips below follow the same pattern
            // using EmployeePayoutBalance.
            if (cashPayout.PayoutServices)
            {
                foreach (Entities.Service s in cashPayout.Services)
                {
                    Entities.Service sInOs = os.GetObject(s);

                    ServicePayout payout = os.CreateObject<ServicePayout>();
                    payout.Payment = payment;
                    payout.Service = sInOs;
                    payout.Amount = sInOs.AvailableCashPayout;
                    payout.Employee = sInOs.Employee;
                }
            }

            if (cashPayout.PayoutTips)
            {
                foreach (PaymentTip tip in cashPayout.Tips)
                {
                    // get the tip in the object space
                    PaymentTip tipInOS = os.GetObject(tip);

                    PaymentTipPayout payout = os.CreateObject<PaymentTipPayout>();
                    payout.Payment = payment;
                    payout.PaymentTip = tipInOS;
                    payout.Amount = tipInOS.EmployeePayoutBalance;
                    payout.Employee = tipInOS.Employee;
                }
            }

            // The payment amount comes from PayoutAmount on the popup object and is not summed
            // from the payout rows created above.
            payment.Amount = cashPayout.PayoutAmount;

            // The commit happens before the drawer opens. The drawer opens only if both the
            // payment type and CashDrawerSettings allow it.
            os.CommitChanges();

            if (payment.PaymentType.OpenCashDrawer && CashDrawerSettings.UseCashDrawer)
            {
                CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName,
                    CashDrawerSettings.CashDrawerCode);
            }

            // The list view's object space is refreshed so it reloads and shows the payment
            // committed in the other space.
            View.ObjectSpace.Refresh();
        }

        private void popupWindowShowActionTipPayout_CustomizePopupWindowParams(
            object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // As with the cash payout, the popup's TipPayout lives in its own object space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(PayoutPayment));

            e.View = Application.CreateDetailView(os, new TipPayout
            { ObjectSpace = os });
        }

        private void popupWindowShowActionTipPayout_Execute(
            object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // store all changes in a new object space
            IObjectSpace os = Application.CreateObjectSpace(typeof(PayoutPayment));
            // Unlike the cash payout, every tip in Tips is paid out with no flag check, and no
            // service rows are created.
            TipPayout tipPayout = (TipPayout)e.PopupWindow.View.CurrentObject;
            PayoutPayment payment = os.CreateObject<PayoutPayment>();

            payment.PaymentType = os.FindObject<Entities.PaymentType>(
                new BinaryOperator("BehaviorType", PaymentTypeBehaviorType.Cash));

            payment.Memo = GetPaymentMemo(tipPayout);

            foreach (PaymentTip tip in tipPayout.Tips)
            {
                // get the tip in the object space
                PaymentTip tipInOS = os.GetObject(tip);

                PaymentTipPayout payout = os.CreateObject<PaymentTipPayout>();
                payout.Payment = payment;
                payout.PaymentTip = tipInOS;
                payout.Amount = tipInOS.EmployeePayoutBalance;
                payout.Employee = tipInOS.Employee;
            }

            payment.Amount = tipPayout.PayoutAmount;

            os.CommitChanges();

            if (payment.PaymentType.OpenCashDrawer && CashDrawerSettings.UseCashDrawer)
            {
                CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName,
                    CashDrawerSettings.CashDrawerCode);
            }

            View.ObjectSpace.Refresh();

        }

        private string GetPaymentMemo(TipPayout payout)
        {
            string memo = payout.Employee.FullName + " payout";
            // The memo starts as "<employee full name> payout", and DateTime.MinValue means a date
            // is unset. With neither date set it becomes "... through <today>". With only the end
            // set: "... through <end>". With only the start set: "... <start>-<today>". With both
            // set: "... <start>-<end>". ToShortDateString follows the current culture.
            if (payout.StartDate > DateTime.MinValue || payout.EndDate > DateTime.MinValue)
            {
                if (payout.StartDate == DateTime.MinValue && payout.EndDate > DateTime.MinValue)
                {
                    memo = String.Format("{0} through {1}", memo, payout.EndDate.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue && payout.EndDate == DateTime.MinValue)
                {
                    memo = String.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), DateTime.Now.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue && payout.EndDate > DateTime.MinValue)
                {
                    memo = String.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), payout.EndDate.ToShortDateString());
                }
            }
            else
            {
                memo = String.Format("{0} through {1}", memo, DateTime.Now.ToShortDateString());
            }

            return memo;
        }

        private string GetPaymentMemo(CashPayout payout)
        {
            string memo = payout.Employee.FullName + " cash payout";
            // Same date rules as the TipPayout overload, but the text starts as "<employee full
            // name> cash payout".
            if (payout.StartDate > DateTime.MinValue || payout.EndDate > DateTime.MinValue)
            {
                if (payout.StartDate == DateTime.MinValue && payout.EndDate > DateTime.MinValue)
                {
                    memo = String.Format("{0} through {1}", memo, payout.EndDate.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue && payout.EndDate == DateTime.MinValue)
                {
                    memo = String.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), DateTime.Now.ToShortDateString());
                }
                else if (payout.StartDate > DateTime.MinValue && payout.EndDate > DateTime.MinValue)
                {
                    memo = String.Format("{0} {1}-{2}", memo, payout.StartDate.ToShortDateString(), payout.EndDate.ToShortDateString());
                }
            }
            else
            {
                memo = String.Format("{0} through {1}", memo, DateTime.Now.ToShortDateString());
            }

            return memo;
        }

        #region Controller Generated Code

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionPrintCreditCardReceipt = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionNoSale = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionVoid = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.popupWindowShowActionCashPayout = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionTipPayout = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // simpleActionPrintCreditCardReceipt
            // 
            this.simpleActionPrintCreditCardReceipt.Caption = "Print Credit Card Receipt...";
            this.simpleActionPrintCreditCardReceipt.Category = "Print";
            this.simpleActionPrintCreditCardReceipt.ConfirmationMessage = null;
            this.simpleActionPrintCreditCardReceipt.Id = "PrintCreditCardReceipt";
            this.simpleActionPrintCreditCardReceipt.ImageName = "Action_Printing_Print";
            this.simpleActionPrintCreditCardReceipt.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPrintCreditCardReceipt.TargetObjectsCriteria = "CreditCardPaymentDetail is not null";
            this.simpleActionPrintCreditCardReceipt.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionPrintCreditCardReceipt.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPrintCreditCardReceipt.ToolTip = null;
            this.simpleActionPrintCreditCardReceipt.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPrintCreditCardReceipt.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPrintCreditCardReceipt_Execute);
            // 
            // simpleActionNoSale
            // 
            this.simpleActionNoSale.Caption = "No Sale";
            this.simpleActionNoSale.Category = "ObjectsCreation";
            this.simpleActionNoSale.ConfirmationMessage = null;
            this.simpleActionNoSale.Id = "NoSale";
            this.simpleActionNoSale.ImageName = "Action_Payment_NoSale";
            this.simpleActionNoSale.TargetViewId = "Payment_ListView";
            this.simpleActionNoSale.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionNoSale.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionNoSale.ToolTip = null;
            this.simpleActionNoSale.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionNoSale.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionNoSale_Execute);
            // 
            // simpleActionVoid
            // 
            this.simpleActionVoid.Caption = "Void";
            this.simpleActionVoid.Category = "Edit";
            this.simpleActionVoid.ConfirmationMessage = "Are you sure you want to void this payment? You cannot undo this action.";
            this.simpleActionVoid.Id = "Void";
            this.simpleActionVoid.ImageName = "Action_Void";
            this.simpleActionVoid.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionVoid.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionVoid.TargetObjectsCriteria = "Not IsVoided";
            this.simpleActionVoid.ToolTip = null;
            this.simpleActionVoid.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionVoid_Execute);
            // 
            // popupWindowShowActionCashPayout
            // 
            this.popupWindowShowActionCashPayout.AcceptButtonCaption = null;
            this.popupWindowShowActionCashPayout.CancelButtonCaption = null;
            this.popupWindowShowActionCashPayout.Caption = "Cash Payout";
            this.popupWindowShowActionCashPayout.Category = "ObjectsCreation";
            this.popupWindowShowActionCashPayout.ConfirmationMessage = null;
            this.popupWindowShowActionCashPayout.Id = "CashPayout";
            this.popupWindowShowActionCashPayout.ImageName = "Action_Payment_CashPayout";
            this.popupWindowShowActionCashPayout.TargetObjectType = typeof(Entities.Payment);
            this.popupWindowShowActionCashPayout.TargetViewId = "Payment_ListView";
            this.popupWindowShowActionCashPayout.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionCashPayout.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionCashPayout.ToolTip = null;
            this.popupWindowShowActionCashPayout.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionCashPayout.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionCashPayout_CustomizePopupWindowParams);
            this.popupWindowShowActionCashPayout.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionCashPayout_Execute);
            // 
            // popupWindowShowActionTipPayout
            // 
            this.popupWindowShowActionTipPayout.AcceptButtonCaption = null;
            this.popupWindowShowActionTipPayout.CancelButtonCaption = null;
            this.popupWindowShowActionTipPayout.Caption = "Tip Payout";
            this.popupWindowShowActionTipPayout.Category = "ObjectsCreation";
            this.popupWindowShowActionTipPayout.ConfirmationMessage = null;
            this.popupWindowShowActionTipPayout.Id = "TipPayout";
            this.popupWindowShowActionTipPayout.ImageName = "Action_Payment_TipPayout";
            this.popupWindowShowActionTipPayout.TargetObjectType = typeof(Entities.Payment);
            this.popupWindowShowActionTipPayout.TargetViewId = "Payment_ListView";
            this.popupWindowShowActionTipPayout.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionTipPayout.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionTipPayout.ToolTip = null;
            this.popupWindowShowActionTipPayout.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionTipPayout.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionTipPayout_CustomizePopupWindowParams);
            this.popupWindowShowActionTipPayout.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionTipPayout_Execute);
            // 
            // PaymentActionsViewController
            // 
            this.Actions.Add(this.simpleActionPrintCreditCardReceipt);
            this.Actions.Add(this.simpleActionNoSale);
            this.Actions.Add(this.simpleActionVoid);
            this.Actions.Add(this.popupWindowShowActionCashPayout);
            this.Actions.Add(this.popupWindowShowActionTipPayout);
            this.TargetObjectType = typeof(Entities.Payment);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the actions it owns.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion
    }
}
