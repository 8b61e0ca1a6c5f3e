/*
 * Connects the six invoice actions declared in the designer part to their handlers: printing a
 * receipt, scanning items, price checks, selling or topping up a gift card, and taking a card
 * payment. The print, gift card and payment handlers first run the save validation rules on the
 * current invoice. The print, scan, gift card and payment handlers then work on a nested object
 * space made from the view's object space, so their edits reach the parent only when committed.
 * Scan and payment are switched off on activation when the user lacks write permission. The gift
 * card popup is built in CustomizePopupWindowParams, and its object space is committed in the
 * popup's Execute handler.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win;
using static ZalnoRo.ExpressApp.Module.Entities.CustomerInvoice;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Win.Services;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using ZalnoRo.CreditCard;
using RENSATIX;
using DevExpress.ExpressApp.Security;
using ZalnoRo.Common.Win.Eloqua;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using SecurityOperations = DevExpress.ExpressApp.Security.SecurityOperations;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class CustomerInvoiceActionsViewController : DevExpress.ExpressApp.ViewController
    {
        /// <summary>
        /// InitializeComponent has to run first so the action fields exist before OnActivated reads
        /// them.
        /// </summary>
        public CustomerInvoiceActionsViewController() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();

            // The "Security" key is one entry in the action's Active list, so the action shows
            // only while this entry and all other entries are true; it is re-checked on each
            // activation.
            simpleActionScanItems.Active.SetItemValue("Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Entities.CustomerInvoice), SecurityOperations.Write)));
            simpleActionPay.Active.SetItemValue("Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Entities.InvoicePayment), SecurityOperations.Write)));
        }

        private void simpleActionPrintReceipt_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Validate throws when a save rule fails, so nothing is printed for an invoice that
            // could not be saved.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);

            // The nested space gives the print code its own copy of the invoice; the null check
            // covers a current object that is not a CustomerInvoice.
            var os = View.ObjectSpace.CreateNestedObjectSpace();
            var invoice = os.GetObject(View.CurrentObject as CustomerInvoice);
            if (invoice != null) {
                PrintManager.PrintCustomerInvoiceReceipt(os, invoice, Properties.Settings.Default.DefaultInvoicePrinterName);
            }
        }

        private void simpleActionScanItems_Execute(object sender, SimpleActionExecuteEventArgs e) {
            var os = View.ObjectSpace.CreateNestedObjectSpace();
            // The form gets the nested space, so anything it commits lands in the view's object
            // space rather than going straight to the database.
            using (var form = new Forms.CustomerInvoiceScanBarcodeForm(os, os.GetObject((Entities.CustomerInvoice)View.CurrentObject))) {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Only the GiftCard card type maps to a payment type, namely the first PaymentType whose
        /// BehaviorType is GiftCard; every other card type gives null, which the gift card flow
        /// rejects.
        /// </summary>
        private PaymentType GetPaymentType(PaymentCardType creditCardType, IObjectSpace objectSpace) {
            // If Gift Card
            if (creditCardType == PaymentCardType.GiftCard) {
                return objectSpace.FindObject<PaymentType>(new DevExpress.Data.Filtering.BinaryOperator("BehaviorType", PaymentTypeBehaviorType.GiftCard));
            }
            return null;
        }

        private void simpleActionPriceCheck_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Both price check actions share this handler. It casts the view's own object space to
            // XPObjectSpace, so it fails on any other object space type.
            using (var form = new Forms.PriceCheckForm((XPObjectSpace)View.ObjectSpace)) {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Builds the popup view: it reads a card by swipe or typed number, then offers either a
        /// new gift card or a funds-added entry for an existing one. A cancel at any prompt throws
        /// an exception flagged IgnoreUI, and no popup is shown.
        /// </summary>
        private void simpleActionAddGiftCard_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
			Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);

			var os = View.ObjectSpace.CreateNestedObjectSpace();
            var invoice = os.GetObject(View.CurrentObject as CustomerInvoice);
            if (invoice != null) {
                GiftCard giftCard = null;
                PaymentCard card = null;
                string cardNumber = null;

                using (var form = new Common.Win.Forms.GiftCardReadCardMethodForm()) {
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        if (form.GiftCardReadCardMethod == Common.Win.Forms.GiftCardReadCardMethod.Swipe) {
                            using (var form2 = new Common.Win.Forms.Invoices.MagstripePaymentCardSwipeForm()) {
                                form2.ShowDialog();

                                // A swipe that yields no card stops the flow here.
                                card = form2.Card;
                                if (card == null)
                                    throw new REV23DesktopException("Could not read card.") { IgnoreUI = true };

                                cardNumber = card.PrimaryAccountNumber;
                            }
                        }
                        else {
                            cardNumber = DevExpress.XtraEditors.XtraInputBox.Show("Enter the gift card number", "Manual gift card entry", string.Empty);
                            // An empty entry counts as a cancel. Card is still null on that
                            // branch, so the throw below always runs.
                            if (cardNumber != string.Empty) {
                                card = new PaymentCard();
                                card.PrimaryAccountNumber = cardNumber;
                            }
                            else {
								if (card == null)
									throw new REV23DesktopException("Canceled.") { IgnoreUI = true };
							}
                        }
                    }
                    else {
                        throw new REV23DesktopException("Canceled.") { IgnoreUI = true };
                    }
                }

                // A card whose type does not resolve to a gift card payment type is refused.
                var paymentType = GetPaymentType(card.Type, os);
                if (paymentType == null || paymentType.BehaviorType != PaymentTypeBehaviorType.GiftCard)
                {
                    throw new REV23DesktopException("The swiped card is not a valid RENSATIX Desktop Gift Card.");
                }

                // Erased cards are excluded, so reusing an erased card's number creates a new gift
                // card.
                giftCard = os.FindObject<GiftCard>(new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And,
                                                new DevExpress.Data.Filtering.BinaryOperator("GiftCardNumber", card.PrimaryAccountNumber),
                                                new DevExpress.Data.Filtering.BinaryOperator("IsErased", false)));
                if (giftCard == null) {
                    giftCard = os.CreateObject<GiftCard>();

                    giftCard.CustomerInvoice = invoice;
                    giftCard.GiftCardNumber = card.PrimaryAccountNumber;
                    // A new card's starting balance comes from the amount carried on the read
                    // card.
                    giftCard.StartingBalance = card.GiftCardAmount;

                    e.View = Application.CreateDetailView(os, "GiftCard_DetailView_NewGiftCard", true, giftCard);
                }
                else {
                    // For an existing card, a FundsAdded history item linked to the card and this
                    // invoice is opened.
                    var historyItem = os.CreateObject<GiftCardHistoryItem>();
                    historyItem.HistoryItemType = GiftCardHistoryItemType.FundsAdded;
                    historyItem.GiftCard = giftCard;
                    historyItem.CustomerInvoice = invoice;

                    e.View = Application.CreateDetailView(os, "GiftCardHistoryItem_DetailView_AddFunds", true, historyItem);
                }
            }
        }

        private void simpleActionAddGiftCard_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            // This commits the popup's nested object space into the invoice view's object space.
            // The database is not written until that space is saved.
            e.PopupWindow.View.ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Validates the invoice and commits the view's object space first, so payment starts from
        /// a saved invoice. It then builds a payment request for the remaining balance in a nested
        /// space.
        /// </summary>
        private async void simpleActionPay_Execute(object sender, SimpleActionExecuteEventArgs e) {
			Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
			View.ObjectSpace.CommitChanges();

			var os = View.ObjectSpace.CreateNestedObjectSpace();
            var invoice = os.GetObject((CustomerInvoice)e.CurrentObject);

            try {
                var request = new ProcessPaymentRequest {
                    Amount = invoice.Balance,
                    Employee = invoice.Employee
                };
                var location = invoice.Location;
                // With Always the tip prompt always shows. With ServicesOnly it shows only for an
                // invoice that has at least one service.
                request.PromptForTip = location.CreditCardTipPromptMode == CreditCardTipPromptMode.Always || (location.CreditCardTipPromptMode == CreditCardTipPromptMode.ServicesOnly && invoice.Services.Count > 0);
                request.ShowTipGuidelines = location.CreditCardShowTipGuidelines;
                request.EmployeeContributions = invoice.GetEmployeeContributions(location.CreditCardTipPromptMode == CreditCardTipPromptMode.ServicesOnly);
                request.AvailableDepositsCriteria = invoice.AvailableDepositsCriteria;

                var service = new PaymentServiceWin(Application, os, View, (System.Windows.Forms.Control)View.Control);
                // The handler is async void, so exceptions after this await are caught only by the
                // catch below.
                var result = await service.ProcessPayment<Entities.InvoicePayment>(request);
                if (result != null) {
                    if (result.Success) {
                        if (result.Payment != null) {
                            var payment = (Entities.InvoicePayment)result.Payment;

                            invoice.Payments.Add(payment);

                            os.CommitObjectSpaceHierarchy();
                        }
                        else if (result.SelectedDeposits.Count > 0) {
                            foreach (var selectedDeposit in result.SelectedDeposits) {
                                var tempAmount = selectedDeposit.Amount;
                                decimal tip = 0;

                                if (tempAmount > invoice.Balance) {
                                    tip = tempAmount - invoice.Balance;
                                    tempAmount = invoice.Balance;
                                }

                                // If the balance is already 0 when a deposit is reached, nothing
                                // is removed and the whole deposit becomes tip.
                                if (tempAmount > 0) {
                                    var depositCreditHistoryItem = selectedDeposit.DepositCredit.CreateDepositCreditHistoryItem(Entities.DepositCreditHistoryItemType.FundsRemoved, tempAmount);
                                    invoice.DepositCreditHistoryItems.Add(depositCreditHistoryItem);
                                }

                                if (tip > 0) {
                                    var tipDepositCreditHistoryItem = selectedDeposit.DepositCredit.Tip(tip);
                                    invoice.DepositCreditHistoryItems.Add(tipDepositCreditHistoryItem);
                                }

                                selectedDeposit.DepositCredit.HistoryChanged();
                            }

                            os.CommitObjectSpaceHierarchy();

                            // When deposits leave a balance, the pay action runs again, starting
                            // over with validation and a fresh request for what is left.
                            if (invoice.Balance > 0) {
                                simpleActionPay.DoExecute();
                            }
                        }
                    }
                    else {
                        Application.ShowMessage("Transaction Failed", result.SuccessReason, InformationType.Error, 2000, WinMessageType.Toast);
                    }
                }
            }
            catch (Exception exception) {
                // Only the nested space is rolled back. The commit made before the payment started
                // stays in place.
                Application.ShowMessage("Transaction Failed", exception.Message, InformationType.Error, 2000, WinMessageType.Toast);
                os.Rollback();
            }
        }
    }
}
