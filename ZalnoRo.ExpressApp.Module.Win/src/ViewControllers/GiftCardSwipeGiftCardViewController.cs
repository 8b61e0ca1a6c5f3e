using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors.Controls;
using ZalnoRo.Common.Win.Forms.Invoices;
using ZalnoRo.CreditCard;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Editors;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Adds a swipe button to the GiftCardNumber editor of a gift card detail view and, when it is
    /// clicked, fills the card number and starting balance from a magstripe swipe. The button is
    /// attached in ControlsCreated because the editor control exists only from then on. A swiped
    /// card is accepted only when its card type maps to a payment type whose behavior is GiftCard;
    /// otherwise an exception is thrown and the gift card is left unchanged.
    /// </summary>
    public class GiftCardSwipeGiftCardViewController : ViewController<DetailView>
    {
        public GiftCardSwipeGiftCardViewController()
            : base()
        {            
			TargetObjectType = typeof(GiftCard);            
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            this.View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e)
        {
            foreach(ButtonPropertyEditor editor in View.GetItems<ButtonPropertyEditor>())
            {
                if (editor.Id == "GiftCardNumber")
                {
                    ((ButtonEdit)editor.Control).Properties.Buttons.Clear();
                    // Any existing buttons on the matching editor are cleared and replaced by this
                    // one glyph button, whose Enabled follows the editor's AllowEdit at the time
                    // the controls are created.
                    EditorButton button = new EditorButton()
                    {
                        Enabled = editor.AllowEdit,
                        Kind = ButtonPredefines.Glyph,
                        Image = ImageLoader.Instance.GetImageInfo("CreditCardBack").Image,
                        IsLeft = false,
                        ToolTip = "Swipe Card"
                    };

                    ((ButtonEdit)editor.Control).Properties.Buttons.Add(button);
                    ((ButtonEdit)editor.Control).ButtonClick += Control_ButtonClick;
                }
            }
        }

        void Control_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Delete-kind buttons are ignored, so only other buttons open the swipe dialog.
            if (e.Button.Kind == ButtonPredefines.Delete)
                return;

            using (MagstripePaymentCardSwipeForm paymentCardForm = new MagstripePaymentCardSwipeForm())
            {
                paymentCardForm.SetCaption("Swipe gift card now");

                try
                {
                    paymentCardForm.ShowDialog();

                    PaymentCard card = paymentCardForm.Card;

                    // When the dialog yields no card, the method returns without changing anything
                    // or showing a message.
                    if (card == null)
                        return;

                    GiftCard giftCard = View.CurrentObject as GiftCard;

                    if (giftCard != null)
                    {
                        PaymentType paymentType = GetPaymentType(card.Type);

                        if (paymentType == null || paymentType.BehaviorType != PaymentTypeBehaviorType.GiftCard)
                            throw new REV23DesktopException("The swiped card is not a valid RENSATIX Desktop Gift Card.");

                        // Both fields are assigned only after the payment type check has passed.
                        giftCard.GiftCardNumber = card.PrimaryAccountNumber;
                        giftCard.StartingBalance = card.GiftCardAmount;
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// PaymentCardType.None is looked up by behavior, taking a PaymentType whose BehaviorType
        /// is GiftCard; every other card type is matched to a PaymentType whose Name equals that
        /// type's Description text.
        /// </summary>
        private PaymentType GetPaymentType(PaymentCardType creditCardType)
        {
            //Hacking this special case in here for now
            if (creditCardType == PaymentCardType.None)
                return View.ObjectSpace.FindObject<PaymentType>(new BinaryOperator("BehaviorType",PaymentTypeBehaviorType.GiftCard));
            else
                return View.ObjectSpace.FindObject<PaymentType>(new BinaryOperator("Name", GetDescription(creditCardType)));
        }

        /// <summary>
        /// Reads the DescriptionAttribute on the enum member named by value.ToString() and falls
        /// back to that name when the member has none; value must be a named member, because the
        /// field is looked up by that name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
                return value.ToString();

            return attributes[0].Description;
        }
    }
}
