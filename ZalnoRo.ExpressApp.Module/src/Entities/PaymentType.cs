/*
 * Defines the persistent payment type that a sale is tendered with: its name, behavior, refund
 * preference, cash-drawer flag and a surcharge kept as a fraction but shown as a percentage.
 * Static helpers resolve a stored type from a session in three ways: by the cash behavior, by a
 * card type, or by a card token. A token is parsed, its first two digits are matched against a
 * pattern to get a card type, and that type is looked up either by the gift-card behavior or by a
 * Name equal to the card type's Description text. Built-in types keep a read-only name and cannot
 * be deleted.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using RENSATIX.CardConnect.Helpers;
using ZalnoRo.CreditCard;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [NavigationItem, ImageName("BO_PaymentType"), DefaultProperty(nameof(Name))]
    public class PaymentType : BaseObject {
        public PaymentType(Session session) : base(session) { }
        /// <summary>
        /// Runs only for newly created objects, so these defaults never overwrite values loaded
        /// from the database.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            fAcceptedAsPayment = true;
            fIsBuiltInPaymentType = false;
            fBehaviorType = PaymentTypeBehaviorType.Default;
            fOpenCashDrawer = false;
            fSurcharge = 0;
        }

        string fName;
        [Size(128), RuleRequiredField(DefaultContexts.Save), RuleUniqueValue(DefaultContexts.Save), ToolTip("The name of this payment type.", "Name"),
        Appearance("PaymentTypeNameDisabledWhenBuiltIn", Enabled = false, Criteria = "IsBuiltInPaymentType")]
        public string Name {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }
        PaymentTypeBehaviorType fBehaviorType;
        /// <summary>
        /// The uniqueness check covers only Cash and GiftCard rows, so one of each may exist but
        /// not two of either. GetCashPaymentType depends on this to find a single match.
        /// </summary>
        [XafDisplayName("Behavior"), ImmediatePostData, ToolTip("The behavior of this payment type.", "Behavior"),
         RuleUniqueValue(DefaultContexts.Save, SkipNullOrEmptyValues = true, TargetCriteria = "BehaviorType = 'Cash' Or BehaviorType = 'GiftCard'", CustomMessageTemplate = "Only one Payment Type can be selected as Cash or Gift Card behaviors.")]
        public PaymentTypeBehaviorType BehaviorType {
            get { return fBehaviorType; }
            set { SetPropertyValue(nameof(BehaviorType), ref fBehaviorType, value); }
        }
        bool fAcceptedAsPayment;
        [ToolTip("If checked, this payment type will be accepted as a form of payment. If not, the payment will not be allowed.", "Accepted As Payment")]
        public bool AcceptedAsPayment {
            get { return fAcceptedAsPayment; }
            set { SetPropertyValue(nameof(AcceptedAsPayment), ref fAcceptedAsPayment, value); }
        }
        bool fOpenCashDrawer;
        [ToolTip("If checked, when a payment with this type is tendered the cash drawer will pop open if installed.", "Open Cash Drawer")]
        public bool OpenCashDrawer {
            get { return fOpenCashDrawer; }
            set { SetPropertyValue(nameof(OpenCashDrawer), ref fOpenCashDrawer, value); }
        }
        PaymentTypeRefundType fPaymentTypeRefundType;
        [XafDisplayName("Refund Type"), ToolTip("The preferred payment type when this payment type is refunded. If default, an attempt will be made to restore this original payment type.", "Refund Type")]
        public PaymentTypeRefundType PaymentTypeRefundType {
            get { return fPaymentTypeRefundType; }
            set { SetPropertyValue(nameof(PaymentTypeRefundType), ref fPaymentTypeRefundType, value); }
        }
        bool fIsBuiltInPaymentType;
        /// <summary>
        /// When true, Name becomes read-only and OnDeleting refuses deletion. The flag is hidden
        /// from every view and is not copied when the object is cloned.
        /// </summary>
        [NonCloneable, VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public bool IsBuiltInPaymentType {
            get { return fIsBuiltInPaymentType; }
            set { SetPropertyValue(nameof(IsBuiltInPaymentType), ref fIsBuiltInPaymentType, value); }
        }

        /// <summary>
        /// The database column holds the fraction, while the Surcharge property is non-persistent
        /// and only converts to and from it.
        /// </summary>
        [Persistent("Surcharge")]
        decimal fSurcharge;
        [NonPersistent, ModelDefault("DisplayFormat", "{0:N}%"), ModelDefault("EditMask", @"##0.##\%"), ImmediatePostData,
        RuleRange(DefaultContexts.Save, 0, 4),
        ToolTip("A surcharge to add to the transaction when using this payment type. It is your responsibility to know what surcharge, if any is allowed in your state per card type.", "Surcharge"),
        Appearance("PaymentTypeSurchargeHiddenWhenNotCreditCard", Visibility = ViewItemVisibility.Show, Criteria = "BehaviorType <> 'CreditCard'")]
        public decimal Surcharge {
            // Stored 0.03 is returned as 3. RuleRange therefore checks the percentage, allowing 0
            // to 4 percent.
            get { return Convert.ToDecimal(fSurcharge * 100); }
            set {
                // Entering 3 stores 0.03. The change notice is raised by hand because the field is
                // assigned directly and not through SetPropertyValue.
                fSurcharge = value / 100; OnChanged(nameof(Surcharge));
            }
        }

        /// <summary>
        /// Returns the enum member's DescriptionAttribute text, or its plain name when it has none.
        /// Card lookups compare this text with PaymentType.Name, so names must match those
        /// descriptions.
        /// </summary>
        private static string GetDescription(Enum value) {
            var fi = value.GetType().GetField(value.ToString());
            var attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
        public static PaymentType GetPaymentTypeFromCreditCardType(Session session, PaymentCardType creditCardType) {
            // A gift card is found by behavior rather than by name, which relies on the single
            // GiftCard row allowed by the BehaviorType rule.
            if (creditCardType == PaymentCardType.GiftCard)
                return session.FindObject<PaymentType>(new DevExpress.Data.Filtering.BinaryOperator(nameof(BehaviorType), PaymentTypeBehaviorType.GiftCard));
            return session.FindObject<PaymentType>(new DevExpress.Data.Filtering.BinaryOperator(nameof(Name), GetDescription(creditCardType)));
        }
        public static PaymentType GetCashPaymentType(Session session) {
            return session.FindObject<PaymentType>(new DevExpress.Data.Filtering.BinaryOperator(nameof(BehaviorType), PaymentTypeBehaviorType.Cash));
        }

        public static PaymentType GetPaymentTypeFromToken(Session session, string token) {
            TokenizedCardInfo parsedToken = TokenizedCardInfo.ParseToken(token);
            // A token that cannot be parsed yields null and no query is run.
            if (parsedToken != null)
                return GetPaymentTypeFromCreditCardType(session, GetCreditCardType(parsedToken.FirstTwo));
            return null;
        }
        /// <summary>
        /// Each group name is meant to equal a PaymentCardType member name, so the matching group
        /// can be turned back into the enum. For example, "37" matches AmericanExpress and "41"
        /// matches Visa.
        /// </summary>
        const string CARD_REGEX = @"(?<Visa>4\d{1})|(?<MasterCard>5[1-5])|(?<Discover>6[05])|(?<AmericanExpress>3[47])|(?<DinersClub>30)|(?<JapanCreditBureau>(?:21|18))";
        static PaymentCardType GetCreditCardType(string firstTwoDigits) {
            if (String.IsNullOrEmpty(firstTwoDigits)) return PaymentCardType.__Invalid__;
            var result = Regex.Match(firstTwoDigits, CARD_REGEX, RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline);
            // Regex.Match does not return null. A failed match has an empty Value, as with "99",
            // which falls through to __Invalid__.
            if (result != null && !String.IsNullOrEmpty(result.Value)) {
                foreach (var item in Enum.GetNames(typeof(PaymentCardType))) {
                    // Looking up a group name that the pattern lacks returns an unsuccessful group
                    // with an empty Value. Only the alternative that actually matched captures
                    // text, so this returns that member.
                    if (!String.IsNullOrEmpty(result.Groups[item].Value)) {
                        return (PaymentCardType)Enum.Parse(typeof(PaymentCardType), item);
                    }
                }
            }
            return PaymentCardType.__Invalid__;
        }

        protected override void OnDeleting() {
            // The exception stops the delete before the base handling runs.
            if (fIsBuiltInPaymentType) {
                throw new REV23DesktopInvalidOperationException("Built-in payment types cannot be deleted.");
            } else {
                base.OnDeleting();
            }
        }
    }
}
