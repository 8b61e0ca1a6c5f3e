/*
 * Handles the gift card toolbar actions built in the designer partial: opening an ordering page in
 * the browser, reading a card from a magstripe swipe dialog to show its balance or open it, and
 * erasing a gift card. The balance check and find actions share LookupGiftCardBySwiper, which
 * reports its own errors and returns null, so callers only act on a non-null result. The balance
 * check searches the current view's object space, while find works in a new object space that then
 * backs the detail view it opens.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalnoRo.Common.Win.Forms.Invoices;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.CreditCard;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Editors;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public partial class GiftCardActionsViewController : ViewController
    {
        public GiftCardActionsViewController()
        {
            // InitializeComponent must run first so the actions exist inside components before
            // RegisterActions adds them to this controller.
            InitializeComponent();
            RegisterActions(components);
        }

        private void simpleActionOrderGiftCards_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            BrowserHelper.LaunchUrl("https://www.studio-vendor.example/partners/gift-cards/");
        }

        private void simpleActionGiftCardBalanceCheck_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The lookup runs in the current view's object space, and nothing is committed here.
            GiftCard giftCard = LookupGiftCardBySwiper(View.ObjectSpace);

            if (giftCard != null)
                Application.ShowMessage("Gift Card Balance", String.Format("Available Balance: {0:c}", giftCard.AvailableBalance), InformationType.Success);
        }

        /// <summary>
        /// Shows the swipe dialog modally, then searches for a gift card whose GiftCardNumber
        /// equals the swiped primary account number and whose IsErased is false; both conditions
        /// must hold. When no card data was read or no match exists, it shows an error message
        /// itself and returns null.
        /// </summary>
        private GiftCard LookupGiftCardBySwiper(IObjectSpace objectSpace)
        {
            using (MagstripePaymentCardSwipeForm paymentCardForm = new MagstripePaymentCardSwipeForm())
            {
                try
                {
                    paymentCardForm.ShowDialog();

                    PaymentCard card = paymentCardForm.Card;

                    if (card != null)
                    {
                        GiftCard giftCard = objectSpace.FindObject<GiftCard>(new DevExpress.Data.Filtering.GroupOperator(
                            new DevExpress.Data.Filtering.BinaryOperator("GiftCardNumber", card.PrimaryAccountNumber),
                            new DevExpress.Data.Filtering.BinaryOperator("IsErased", false)
                            ));

                        if (giftCard != null)
                            return giftCard;
                        else
                        {
                            Application.ShowMessage("Gift Card Not Found", "Could not find gift card with number " + card.PrimaryAccountNumber, InformationType.Error);
                            return null;
                        }
                    }
                    else
                    {
                        Application.ShowMessage("Gift Card Read Error", "We couldn't read this card's data. It may be damaged or in an unrecognized format. Please try again", InformationType.Error);
                        return null;
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        private void simpleActionFindGiftCard_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // A new object space keeps the opened detail view's edits apart from the object space
            // of the view the action was started from.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(GiftCard));
            GiftCard giftCard = LookupGiftCardBySwiper(objectSpace);

            if (giftCard != null)
            {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, giftCard);
                e.ShowViewParameters.TargetWindow = TargetWindow.Current;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                // The dialog controller is added to the new view's controllers, and
                // CreateAllControllers keeps the usual controllers as well.
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }
        }

        private void simpleActionEraseGiftCard_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The designer targets this action at the gift card detail view and requires a single
            // object, so View is normally not a ListView and the list editor branch is skipped.
            ListView lView = View as ListView;

            ISupportUpdate sU = null;

            if (lView != null)
                sU = lView.Editor as ISupportUpdate;

            // BeginUpdate and EndUpdate are paired through try/finally so the list editor resumes
            // updating even if erasing or committing throws.
            try
            {
                if (sU != null)
                    sU.BeginUpdate();

                ((GiftCard)e.CurrentObject).EraseGiftCard();

                if (View.IsRoot)
                    // call ObjectSpace.CommitChanges() only for root Views.
                    ObjectSpace.CommitChanges();

                if (lView != null)
                {
                    foreach (GiftCard oView in e.SelectedObjects)
                    {
                        oView.EraseGiftCard();
                    }

                    lView.Editor.Refresh();
                }
            }
            finally
            {
                if (sU != null)
                    sU.EndUpdate();
            }

            if (lView == null && e.SelectedObjects.IndexOf(((ObjectView)View).CurrentObject) >= 0)
                // close Details View since the GiftCard has been already erased.
                View.Close();
        }
    }
}
