/*
 * Records a payment at a location. Editing Amount, Tip or Surcharge outside XPO loading and saving
 * recomputes the stored TotalAmount. The Register* aliases turn these values into signed figures
 * that drop to zero once the payment is voided. Refund history entries reduce the refundable
 * amount, and a refund is built as a new outbound payment in the same session. Setters keep card
 * and gift card detail objects linked to this payment on both sides. Void and OnDeleting remove
 * dependent tips, details, refund entries and payouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using RENSATIX.Encryption;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.Drawing;




namespace ZalnoRo.ExpressApp.Module.Entities {
    /// <summary>
    /// The appearance rules read the private CanBackdate and CanEdit properties. DateTime is
    /// disabled unless backdating is allowed. Once the object is saved, the listed items are
    /// disabled unless CanEdit holds. The gift card number is hidden in detail views unless the
    /// payment type behaves as a gift card, and voided payments are drawn in italic strikeout.
    /// </summary>
    [DefaultClassOptions]
    [ImageName("BO_Payment")]
    [ObjectCaptionFormat("{0:RegisterAmount:c} {0:PaymentType.Name} {0:DateTime}")]
    [LocationContextCriteria("[Location].Oid= CurrentLocationId()")]
    [DateRangeCriteria("[DateTime] Between(?, ?)")]
    [Appearance("Payment_DateTimeDisabled", TargetItems ="DateTime", Enabled =false, Criteria ="!CanBackdate", Priority =1)]
    [Appearance("Payment_DisabledAfterSaved", TargetItems = "*;DateTime;Memo;Reference;Notes;RefundHistoryItems;Tip;Tips", Enabled = false, Criteria = "!IsNewObject(@This) And !CanEdit", Priority = 2)]
    [Appearance("PaymentGiftDetailsHiddenWhenNotGiftCard", Visibility = ViewItemVisibility.Hide, TargetItems = "GiftCardNumber", Criteria = "PaymentType Is Null Or PaymentType.BehaviorType <> 'GiftCard'", Context = "DetailView")]
    [Appearance("PaymentVoided", TargetItems = "*", FontStyle = DXFontStyle.Italic | DXFontStyle.Strikeout, Criteria = "IsVoided")]
    public class Payment : BaseObject, ISupportZalnoRoNotes, ISupportPaymentAuthorization, ISupportLocation, IPayment {
        public Payment(Session session)
            : base(session) {
        }
        /// <summary>
        /// AfterConstruction runs when a new payment is created, not when one is loaded. Only
        /// Location goes through its setter. The other fields are written directly, so no change
        /// events fire and TotalAmount stays 0 until Amount, Tip or Surcharge is set.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            fCreatedBy = SecuritySystem.CurrentUserName;
            fDateTime = DateTime.Now;
            fPaymentDirectionType = PaymentDirectionType.Inbound;
            // Environment.MachineName returns the NetBIOS name, which fits the 15-character
            // ComputerName column.
            fComputerName = Environment.MachineName;
            fIsVoided = false;
        }
        private PaymentType fPaymentType;
        /// <summary>
        /// ImmediatePostData posts the choice at once, so the gift card visibility rule that reads
        /// PaymentType.BehaviorType updates during editing. The lookup offers only types with
        /// AcceptedAsPayment set.
        /// </summary>
        [ImmediatePostData]
        [RuleRequiredField()]
        [DataSourceCriteria("AcceptedAsPayment = True")]
        public PaymentType PaymentType {
            get {
                return fPaymentType;
            }
            set {
                SetPropertyValue(nameof(PaymentType), ref fPaymentType, value);
            }
        }
        private PaymentDirectionType fPaymentDirectionType;
        [ModelDefault("Caption", "Direction")]
        [ImmediatePostData]
        public PaymentDirectionType PaymentDirectionType {
            get {
                return fPaymentDirectionType;
            }
            set {
                SetPropertyValue(nameof(PaymentDirectionType), ref fPaymentDirectionType, value);
                // Choosing NoSale clears Amount; the field is set directly so the Amount setter
                // does not run, so TotalAmount is recalculated here.
                if (!IsSaving && !IsLoading && value == PaymentDirectionType.NoSale) {
                    fAmount = 0;
                    OnChanged(nameof(Amount));
                    UpdateTotalAmount();
                }
            }
        }
        /// <summary>
        /// Evaluates Location.Oid through XPO criteria and yields null when no location is set.
        /// </summary>
        [PersistentAlias("Location.Oid")]
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public Guid? LocationId {
            get {
                return (Guid?)EvaluateAlias(nameof(LocationId));
            }
        }
        [Association("LocationPayment")]
        [RuleRequiredField(DefaultContexts.Save), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public Location Location {
            get {
                return fLocation;
            }
            set {
                SetPropertyValue(nameof(Location), ref fLocation, value);
            }
        }
        private Location fLocation;
        private DateTime fDateTime;

        [Indexed]
        [ModelDefault("Caption", "Date/Time")]
        [ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g"), ModelDefault("ShowClock", "True")]
        [RuleRequiredField(DefaultContexts.Save)]
        public DateTime DateTime {
            get {
                return fDateTime;
            }
            set {
                SetPropertyValue(nameof(DateTime), ref fDateTime, value);
            }
        }

        private decimal? fAmount;
        /// <summary>
        /// Amount is required, and must differ from zero, except for NoSale payments. The zero
        /// check is also skipped when Tip is positive, so Amount 0 with Tip 5 passes. The zero
        /// check runs in both the Save and P2PE validation contexts.
        /// </summary>
        [ImmediatePostData]
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "PaymentDirectionType != 'NoSale'")]
        [Appearance("AmountDisabledWhenNoSale", Enabled = false, Criteria = "PaymentDirectionType = 'NoSale'")]
        [RuleValueComparison(ValueComparisonType.NotEquals, 0, TargetCriteria = "PaymentDirectionType != 'NoSale' And Tip <= 0", TargetContextIDs = "Save;P2PE")]
        public decimal? Amount {
            get {
                return fAmount;
            }
            set {
                SetPropertyValue(nameof(Amount), ref fAmount, value);
                // Only edits made outside load and save recompute the total. During load or save,
                // TotalAmount keeps the value held in its own column.
                if (!IsSaving && !IsLoading) {
                    UpdateTotalAmount();
                }
            }
        }
        private decimal fTip;
        [ModelDefault("DisplayFormat", "{0:c}"), ModelDefault("Caption", "Tip")]
        public decimal Tip {
            get { return fTip; }
            set {
                SetPropertyValue(nameof(Tip), ref fTip, value);
                if (!IsSaving && !IsLoading) {
                    UpdateTotalAmount();
                }
            }
        }

        private decimal fSurcharge;
        public decimal Surcharge {
            get { return fSurcharge; }
            set {
                SetPropertyValue(nameof(Surcharge), ref fSurcharge, value);
                if (!IsSaving && !IsLoading) {
                    UpdateTotalAmount();
                }
            }
        }


        /// <summary>
        /// Read-only view of the persisted fTotalAmount field. The alias lets criteria and sorting
        /// use the stored column.
        /// </summary>
        [PersistentAlias("fTotalAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalAmount {
            get {
                return fTotalAmount;
            }
        }
        [Association("PaymentTips")]
        [Aggregated]
        public XPCollection<PaymentTip> Tips {
            get { return GetCollection<PaymentTip>("Tips"); }
        }

        /// <summary>
        /// The Register* aliases take the magnitude of a value and apply a sign from the direction
        /// alone. Outbound gives a negative figure, every other direction a positive one, and a
        /// voided payment gives 0. An outbound Amount of 20 or -20 both give -20, and an inbound 15
        /// gives 15. A null Amount evaluates to null, which Convert.ToDecimal turns into 0.
        /// </summary>
        [PersistentAlias("Iif(IsVoided, 0m, Iif(PaymentDirectionType == 'Outbound', Abs(Amount) * -1.0m, Abs(Amount) * 1.0m))")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterAmount {
            get {
                return Convert.ToDecimal(EvaluateAlias(nameof(RegisterAmount)));
            }
        }
        [PersistentAlias("Iif(IsVoided, 0m, Iif(PaymentDirectionType == 'Outbound', Abs(TotalAmount) * -1.0m, Abs(TotalAmount) * 1.0m))")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterTotalAmount {
            get {
                return Convert.ToDecimal(EvaluateAlias(nameof(RegisterTotalAmount)));
            }
        }
        [PersistentAlias("Iif(IsVoided, 0m, Iif(PaymentDirectionType == 'Outbound', Abs(Tip) * -1.0m, Abs(Tip) * 1.0m))")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterTip {
            get {
                return Convert.ToDecimal(EvaluateAlias(nameof(RegisterTip)));
            }
        }
        [PersistentAlias("Iif(IsVoided, 0m, Iif(PaymentDirectionType == 'Outbound', Abs(Surcharge) * -1.0m, Abs(Surcharge) * 1.0m))")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterSurcharge {
            get {
                return Convert.ToDecimal(EvaluateAlias(nameof(RegisterSurcharge)));
            }
        }

        [Size(128)]
        public string Reference {
            get {
                return fReference;
            }
            set {
                SetPropertyValue(nameof(Reference), ref fReference, value);
            }
        }
        [Size(128)]
        public string Memo {
            get {
                return fMemo;
            }
            set {
                SetPropertyValue(nameof(Memo), ref fMemo, value);
            }
        }
        [Size(128)]
        [ModelDefault("AllowEdit", "False")]
        public string CreatedBy {
            get {
                return fCreatedBy;
            }
            set {
                SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value);
            }
        }
        [Size(15)]
        [ModelDefault("AllowEdit", "False")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public string ComputerName {
            get {
                return fComputerName;
            }
            set {
                SetPropertyValue(nameof(ComputerName), ref fComputerName, value);
            }
        }


        /// <summary>
        /// Stored in the TotalAmount column. UpdateTotalAmount is the only code here that writes
        /// it.
        /// </summary>
        [Persistent("TotalAmount")]
        decimal fTotalAmount;

        private string fReference;
        private string fMemo;
        private string fCreatedBy;
        private string fComputerName;

        /// <summary>
        /// A null Amount counts as zero. Amount 20, Tip 3 and Surcharge 0.60 give 23.60, and a
        /// NoSale payment with Tip 2 gives 2. The change event is raised by hand because
        /// TotalAmount has no setter.
        /// </summary>
        private void UpdateTotalAmount() {
            fTotalAmount = fAmount.GetValueOrDefault() + fTip + fSurcharge;
            OnChanged(nameof(TotalAmount));
        }


        /// <summary>
        /// Set by Void. When true, the Register* aliases return 0 and the appearance rule strikes
        /// the payment out.
        /// </summary>
        private bool fIsVoided;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public bool IsVoided {
            get { return fIsVoided; }
            set { SetPropertyValue(nameof(IsVoided), ref fIsVoided, value); }
        }

        /// <summary>
        /// True for unsaved payments and for users in the Administrator role. The class-level
        /// appearance rule consults it only once the object is no longer new.
        /// </summary>
        private bool CanEdit {
            get {
                var isAdmin = SecurityHelper.IsCurrentUserInRole("Administrator");
                return Session.IsNewObject(this) || isAdmin;
            }
        }

        /// <summary>
        /// Works like CanEdit, except that a non-administrator may also backdate a saved payment
        /// when the security system grants BackdatePermissionRequest.
        /// </summary>
        private bool CanBackdate {
            get {
                var isAdmin = SecurityHelper.IsCurrentUserInRole("Administrator") || SecuritySystem.IsGranted(new BackdatePermissionRequest());
                return Session.IsNewObject(this) || isAdmin;
            }
        }

        /// <summary>
        /// The surcharge is never refundable, and every recorded refund is subtracted. With
        /// TotalAmount 23.60, Surcharge 0.60 and one refund of 10, the result is 13. With no refund
        /// entries, the Iif returns TotalAmount minus Surcharge.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(RefundHistoryItems.Exists, (TotalAmount - Surcharge) - RefundHistoryItems[].Sum(RefundAmount), TotalAmount - Surcharge)")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public decimal RefundableAmount { get => (decimal)EvaluateAlias(nameof(RefundableAmount)); }


        /// <summary>
        /// Sums RefundAmount over the refund entries and falls back to a decimal 0 when there are
        /// none.
        /// </summary>
        [PersistentAlias("Iif(RefundHistoryItems.Exists, RefundHistoryItems[].Sum(RefundAmount), ToDecimal(0))")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        public decimal RefundedAmount {
            get {
                return (decimal)EvaluateAlias(nameof(RefundedAmount));
            }
        }
        [Association("PaymentRefundHistoryItem"), Aggregated, ModelDefault("Caption", "Refunds")]
        [Appearance("PaymentRefundsHiddenWhenNoRefunds", Visibility = ViewItemVisibility.Hide, Criteria = "Not RefundHistoryItems[]", Context = "DetailView")]
        public XPCollection<PaymentRefundHistoryItem> RefundHistoryItems {
            get { return GetCollection<PaymentRefundHistoryItem>("RefundHistoryItems"); }
        }
        /// <summary>
        /// Caps a request at RefundableAmount. Asking 50 against 13 yields 13, and asking 5 yields
        /// 5. Nothing bounds the value from below, so zero or a negative request is returned
        /// unchanged.
        /// </summary>
        public decimal RequestRefundAmount(decimal requestedRefundAmount) {

            var calculatedRefund = Math.Min(RefundableAmount, requestedRefundAmount);
            return calculatedRefund;
        }

        /// <summary>
        /// Builds a new payment in this payment's session, so AfterConstruction fills in the
        /// location, creator, time and machine name. Amount goes through its setter and updates
        /// TotalAmount. Setting the direction to Outbound then makes the Register* aliases report
        /// the refund as negative. PaymentType and refund history are not set here.
        /// </summary>
        public virtual Payment CreateRefundPaymentCore(decimal refundAmount) {
            return new Payment(Session) {
                Amount = refundAmount,
                PaymentDirectionType = PaymentDirectionType.Outbound
            };
        }
        private CreditCardPaymentDetail fCreditCardPaymentDetail;

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public CreditCardPaymentDetail CreditCardPaymentDetail {
            get => fCreditCardPaymentDetail;
            set {
                // Assigning the current detail again returns before any side effect or change
                // event.
                if(fCreditCardPaymentDetail == value) {
                    return;
                }

                var creditCardPaymentDetail = fCreditCardPaymentDetail;
                fCreditCardPaymentDetail = value;

                // While XPO loads the object, only the field is set, so loading does not rewrite
                // the detail objects' Payment references.
                if(IsLoading) {
                    return;
                }

                // The old detail is released only if it still points at this payment. A detail
                // that has already moved to another payment is left untouched.
                if(creditCardPaymentDetail != null && creditCardPaymentDetail.Payment == this) {
                    creditCardPaymentDetail.Payment = null;
                }

                if(fCreditCardPaymentDetail != null) {
                    fCreditCardPaymentDetail.Payment = this;
                }

                // Raised by hand because the field is assigned directly instead of through
                // SetPropertyValue.
                OnChanged(nameof(CreditCardPaymentDetail));
            }
        }
        private CardConnectPaymentDetail fCardConnectPaymentDetail;
        [ModelDefault("Caption", "CardConnect Payment Detail")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public CardConnectPaymentDetail CardConnectPaymentDetail {
            get => fCardConnectPaymentDetail;
            set {
                // Uses the same two-way linking as CreditCardPaymentDetail, applied to the
                // CardConnect detail.
                if(fCardConnectPaymentDetail == value) {
                    return;
                }

                var creditCardPaymentDetail = fCardConnectPaymentDetail;
                fCardConnectPaymentDetail = value;

                if(IsLoading) {
                    return;
                }

                if(creditCardPaymentDetail != null && creditCardPaymentDetail.Payment == this) {
                    creditCardPaymentDetail.Payment = null;
                }

                if(fCardConnectPaymentDetail != null) {
                    fCardConnectPaymentDetail.Payment = this;
                }

                OnChanged(nameof(CardConnectPaymentDetail));
            }
        }
        private GiftCardPaymentDetail fGiftCardPaymentDetail;

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public GiftCardPaymentDetail GiftCardPaymentDetail {
            get => fGiftCardPaymentDetail;
            set {
                // Uses the same two-way linking as CreditCardPaymentDetail, applied to the gift
                // card detail.
                if(fGiftCardPaymentDetail == value) {
                    return;
                }

                var giftCardPaymentDetail = fGiftCardPaymentDetail;
                fGiftCardPaymentDetail = value;

                if(IsLoading) {
                    return;
                }

                if(giftCardPaymentDetail != null && giftCardPaymentDetail.Payment == this) {
                    giftCardPaymentDetail.Payment = null;
                }

                if(fGiftCardPaymentDetail != null) {
                    fGiftCardPaymentDetail.Payment = this;
                }

                OnChanged(nameof(GiftCardPaymentDetail));
            }
        }

        [Association("PaymentNote"), Aggregated]
        public XPCollection<PaymentNote> Notes {
            get { return GetCollection<PaymentNote>("Notes"); }
        }
        public Type GetZalnoRoNoteType() {
            return typeof(PaymentNote);
        }
        public ZalnoRoNote CreateZalnoRoNote(Session session) {
            // The note is created in the given session and is already linked to this payment.
            return new PaymentNote(session) { Payment = this };
        }
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
            return null;
        }

        public Payment GetPaymentToAuthorize() {
            return this;
        }
        public virtual void Void() {
            // Setting IsVoided makes every Register* value of this payment read 0 while the record
            // itself is kept.
            IsVoided = true;

            // delete sale gift item that is generated when gift card item is sold
            GiftCardPaymentDetail?.GiftCardHistoryItem?.Delete();
            // The history item is deleted first because it is reached through the detail. Both
            // calls do nothing when there is no gift card detail.
            GiftCardPaymentDetail?.Delete();

            // Deleting a tip removes it from the aggregated Tips collection, so the loop deletes
            // index 0 until the collection is empty. A foreach would fail because the collection
            // changes while it is being enumerated.
            while(Tips.Count > 0) {
                Tips[0].Delete();
            }
        }

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public string Name {
            get {
                // Falls back to fixed text when no payment type is set.
                if(fPaymentType != null) {
                    return fPaymentType.Name;
                }

                return "Unknown payment type";
            }
        }

        [PersistentAlias("ObjectType.TypeName")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public string DataType {
            get {
                // Returns the caption of the runtime class, so a subclass such as PayoutPayment
                // reports its own caption.
                return CaptionHelper.GetClassCaption(GetType().FullName);
            }
        }

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public bool IsRegisterPayment {
            get {
                return true;
            }
        }

        protected override void OnDeleting() {
            base.OnDeleting();
            // Deleting a payment also deletes the refund history entry that names it as
            // RefundPayment, and FindObject returns at most one such entry. It also deletes the
            // CardConnect detail and, for a PayoutPayment, each payout, always taking index 0
            // because each deletion shrinks the collection.
            var refundItem = Session.FindObject<PaymentRefundHistoryItem>(new BinaryOperator(nameof(PaymentRefundHistoryItem.RefundPayment), this));

            if(refundItem != null) {
                refundItem.Delete();
            }
            if(fCardConnectPaymentDetail != null) {
                fCardConnectPaymentDetail.Delete();
            }

            if(this is PayoutPayment payoutPayment) {
                while(payoutPayment.Payouts.Count > 0) {
                    payoutPayment.Payouts[0].Delete();
                }
            }
        }

        public virtual string CustomerName { get => null; }

        public bool CanBeRefunded()
        {
            // A Cash refund type always allows a refund. With the Default refund type, the Cash,
            // CreditCard and Default behaviors allow it. Anything else returns false, including a
            // null PaymentType, because each lifted comparison then fails. For example, a GiftCard
            // behavior with the Default refund type cannot be refunded.
            if (PaymentType?.PaymentTypeRefundType == PaymentTypeRefundType.Cash)
            {
                return true;
            }
            if((PaymentType?.BehaviorType == PaymentTypeBehaviorType.Cash || PaymentType?.BehaviorType == PaymentTypeBehaviorType.CreditCard)
                && PaymentType?.PaymentTypeRefundType == PaymentTypeRefundType.Default)
            {
                return true;
            }

            if(PaymentType?.BehaviorType == PaymentTypeBehaviorType.Default  && PaymentType?.PaymentTypeRefundType == PaymentTypeRefundType.Default)
            {
                return true;
            }
            return false;
        }
    }
}
