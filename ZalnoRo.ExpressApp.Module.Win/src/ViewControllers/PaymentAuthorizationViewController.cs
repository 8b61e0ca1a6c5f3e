/*
 * Adds two glyph buttons, a gift-card swipe and a P2PE terminal, to each PaymentType lookup editor
 * in detail views of objects that support payment authorization, except PayoutPayment views. The
 * buttons are inserted once the view's controls exist, and both click handlers are attached to the
 * same editor control, so each handler checks the clicked button's Tag. A click validates the
 * current object in the "P2PE" context, gets the payment to authorize and passes it to a new
 * PaymentServiceWin. A successful result commits the object space, a failed one shows its reason,
 * and a null result does nothing.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors.Controls;
using System;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Win.Services;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {

    public class PaymentAuthorizationViewController : ViewController<DetailView> {

        public PaymentAuthorizationViewController() {
            TargetObjectType = typeof(ISupportPaymentAuthorization);
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Returning before the ControlsCreated subscription means PayoutPayment views never
            // get either button.
            if (View.ObjectTypeInfo.Type == typeof(PayoutPayment)) {
                return;
            }
            View.ControlsCreated += View_ControlsCreated;
        }

        void View_ControlsCreated(object sender, EventArgs e) {
            foreach (LookupPropertyEditor editor in View.GetItems<LookupPropertyEditor>()) {
                // The buttons are added to the editor's control, so an editor whose control has
                // not been created is skipped.
                if (editor.Model.ModelMember.Type == typeof(PaymentType) && editor.Control != null) {
                    // Enabled copies AllowEdit only at creation, so an editor that is read-only at
                    // that moment gets disabled buttons.
                    EditorButton giftCardButton
                        = new EditorButton {
                            Enabled = editor.AllowEdit,
                            Kind = ButtonPredefines.Glyph,
                            Image = ImageLoader.Instance.GetImageInfo("CreditCardBack").Image,
                            IsLeft = false,
                            ToolTip = "Swipe Gift Card",
                            Tag = "Swipe"
                        };
                    // Index 0 puts the gift-card button ahead of any buttons the lookup editor
                    // already had.
                    editor.Control.Properties.Buttons.Insert(0, giftCardButton);
                    editor.Control.ButtonClick += GiftCard_ButtonClick;

                    EditorButton terminalButton
                        = new EditorButton {
                            Enabled = editor.AllowEdit,
                            Kind = ButtonPredefines.Glyph,
                            Image = ImageLoader.Instance.GetImageInfo("BO_P2PEDevice").Image,
                            IsLeft = false,
                            ToolTip = "P2PE",
                            Tag = "P2PE"
                        };
                    // Index 1 puts the terminal button right after the gift-card button, so both
                    // precede the editor's own buttons.
                    editor.Control.Properties.Buttons.Insert(1, terminalButton);
                    // The action button becomes the last one in the collection; with one original
                    // button the count is 3, so index 2 points back at that original button rather
                    // than at either new one.
                    editor.Control.Properties.ActionButtonIndex = editor.Control.Properties.Buttons.Count - 1;

                    editor.Control.ButtonClick += Terminal_ButtonClick;
                }
            }
        }

        /// <summary>
        /// The handler is async void because it is an event handler, and it awaits the card payment
        /// before committing.
        /// </summary>
        async void Terminal_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Both handlers receive every button click on this control, so the Tag decides which
            // one acts.
            if (e.Button.Tag == null || e.Button.Tag.ToString() != "P2PE") {
                return;
            }
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, "P2PE");
            Payment payment = (View.CurrentObject as ISupportPaymentAuthorization).GetPaymentToAuthorize();
            PaymentServiceWin service = new PaymentServiceWin(Application, View.ObjectSpace, View, (Control)View.Control);
            // The payment location's CreditCardShowTipGuidelines setting is passed straight to the
            // service.
            ProcessPaymentResult result = await service.CreateCreditCardPayment(payment, false, payment.Location.CreditCardShowTipGuidelines, null);
            // A null result leaves the object space uncommitted and shows no message.
            if (result != null) {
                if (!result.Success) {
                    Application.ShowMessage("Transaction Failed", result.SuccessReason, InformationType.Error);
                    return;
                }
                View.ObjectSpace.CommitChanges();
            }
        }

        void GiftCard_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if (e.Button.Tag == null || e.Button.Tag.ToString() != "Swipe") {
                return;
            }
            // The gift-card path validates against the same "P2PE" rule context as the terminal
            // path.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, "P2PE");
            Payment payment = (View.CurrentObject as ISupportPaymentAuthorization).GetPaymentToAuthorize();
            PaymentServiceWin service = new PaymentServiceWin(Application, View.ObjectSpace, View, (Control)View.Control);
            // Unlike the terminal path, the gift-card payment runs synchronously.
            ProcessPaymentResult result = service.CreateGiftCardPayment(payment, false);
            if (result != null) {
                if (!result.Success) {
                    Application.ShowMessage("Transaction Failed", result.SuccessReason, InformationType.Error);
                    return;
                }
                View.ObjectSpace.CommitChanges();
            }
        }
    }

}
