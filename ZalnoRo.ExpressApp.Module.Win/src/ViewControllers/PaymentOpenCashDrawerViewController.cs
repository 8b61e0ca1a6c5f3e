/*
 * Opens the configured cash drawer when a root detail view of a payment-authorizing object is
 * about to commit a new payment whose payment type asks for it. The handler is attached to the
 * object space's Committing event on activation and removed on deactivation.
 */
using DevExpress.ExpressApp;
using System.ComponentModel;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {

    public class PaymentOpenCashDrawerViewController : ViewController<DetailView> {

        public PaymentOpenCashDrawerViewController() {
            TargetObjectType = typeof(ISupportPaymentAuthorization);
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.ObjectSpace.Committing += ObjectSpace_Committing;
        }

        /// <summary>
        /// Committing fires before the save, so a payment created in this view still counts as new;
        /// once saved, it no longer passes the IsNewObject check.
        /// </summary>
        void ObjectSpace_Committing(object sender, CancelEventArgs e) {
            Entities.Payment payment = (View.CurrentObject as ISupportPaymentAuthorization).GetPaymentToAuthorize();
            // Any null payment or payment type, or a disabled cash-drawer setting, skips opening
            // the drawer.
            if (payment != null
                && payment.PaymentType != null
                && payment.Session.IsNewObject(payment)
                && payment.PaymentType.OpenCashDrawer
                && CashDrawerSettings.UseCashDrawer) {
                CashDrawerManager.OpenCashDrawer(CashDrawerSettings.CashDrawerPrinterName, CashDrawerSettings.CashDrawerCode);
            }
        }

        protected override void OnDeactivated() {
            View.ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }
    }

}
