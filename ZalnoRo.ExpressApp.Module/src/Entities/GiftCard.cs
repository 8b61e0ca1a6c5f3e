/*
 * Models a gift card issued at a location, with a balance kept as the sum of RegisterAmount over
 * its history items. On construction a card takes the current date and time, location and user,
 * plus a starting-balance history item. Assigning a location copies that location's gift-card
 * defaults: redeemability, point settings and, optionally, an expiration date. On the first save,
 * OnSaving fills the starting-balance item from StartingBalance and the invoice. AvailableBalance
 * is a stored value that only HistoryChanged updates. Erasing only flags the card, and because the
 * uniqueness rule ignores erased cards, the same number can then be issued again.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The appearance rules make StartingBalance read-only once the card has been saved. They also
    /// show only the discount field of the starting-balance item that matches its discount type.
    /// </summary>
    [DefaultClassOptions]
    [ImageName("BO_GiftCard")]
    [DefaultProperty("GiftCardNumber")]
    [ObjectCaptionFormat("{0:GiftCardNumber}")]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId() Or RedeemableAtAnyLocation = True")]
    [DateRangeCriteria("[DateTime] Between(?, ?)")]
    [Appearance("StartingBalanceDisabledAfterSave", TargetItems = nameof(StartingBalance), Enabled = false, Criteria = "!IsNewObject(@This)")]
    [Appearance("GiftCardStartingBalanceHistoryItemCustomerDiscountPercentHidden", TargetItems = "StartingBalanceHistoryItem.CustomerDiscountPercent"
        , Visibility = ViewItemVisibility.Hide, Criteria = "StartingBalanceHistoryItem.CustomerDiscountType != 'Percent'")]
    [Appearance("GiftCardStartingBalanceHistoryItemCustomerDiscountDollarHidden", TargetItems = "StartingBalanceHistoryItem.CustomerDiscountDollar"
        , Visibility = ViewItemVisibility.Hide, Criteria = "StartingBalanceHistoryItem.CustomerDiscountType != 'Dollar'")]
    [RuleCombinationOfPropertiesIsUnique(CustomMessageTemplate = "The gift card number must be unique. If you wish to reuse this gift card, first locate it, then erase it using the Erase Gift Card action.", 
        ContextIDs = DefaultContexts.Save, Properties = "GiftCardNumber;IsErased;IsDeleted", TargetCriteria = "IsErased = False")]
    public class GiftCard : BaseObject, ISupportZalnoRoNotes
    {
        private string fGiftCardNumber;
        private bool fIsActive;
        private Customer fCustomer;
        private DateTime fDateTime;
        private DateTime fExpirationDate;
        private Location fLocation;
        private CustomerInvoice fCustomerInvoice;
        private bool fRedeemableAtAnyLocation;
        private GiftCardPointApplicationType fPointApplicationType;
        private decimal fStartingBalance;
        private string fCreatedBy;
        private Employee fSaleEmployee;
        private bool fIsPromotional;
        /// <summary>
        /// Persisted under the AvailableBalance column; only HistoryChanged assigns it.
        /// </summary>
        [Persistent("AvailableBalance")]
        protected internal decimal fAvailableBalance;
        private PointsType fGiftCardPointsType;
        private double fGiftCardPointsSubtotalMultiple;
        private double fGiftCardPointsCustom;
        private bool fIsErased;
        private DateTime fErasedDateTime;

        public GiftCard(Session session) : base(session) {
            
        }

        public override void AfterConstruction() {
            base.AfterConstruction();

            // DateTime must be set before Location, because the Location setter bases
            // ExpirationDate on the DateTime property. In the reverse order the expiration date
            // would count from DateTime.MinValue.
            DateTime = DateTime.Now;
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            CreatedBy = SecuritySystem.CurrentUserName;
            IsErased = false;

            // Default the "IsActive" field to true if the activate on invoice paid option is false at this location.
            if (Location != null) {
                // When the location activates cards only once the invoice is paid, a new card
                // starts inactive. A null location leaves IsActive false.
                IsActive = !Location.ActivateGiftCardOnInvoicePaid;
            }

            // Create Starting Balance History Item
            var giftCardHistoryItem = new GiftCardHistoryItem(Session) {
                HistoryItemType = GiftCardHistoryItemType.StartingBalance,
                GiftCard = this
            };

        }

        /// <summary>
        /// Required on save; uniqueness is checked only among cards that have not been erased.
        /// </summary>
        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        public string GiftCardNumber { 
            get => fGiftCardNumber;     
            set => SetPropertyValue(nameof(GiftCardNumber), ref fGiftCardNumber, value);
        }

        public bool IsActive { 
            get => fIsActive;   
            set => SetPropertyValue(nameof(IsActive), ref fIsActive, value);
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public Customer Customer { 
            get => fCustomer;   
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }

        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        [ModelDefault("Caption", "Date/Time")]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        public DateTime DateTime { 
            get => fDateTime;   
            set => SetPropertyValue(nameof(DateTime), ref fDateTime, value);
        }

        public DateTime ExpirationDate { 
            get => fExpirationDate; 
            set => SetPropertyValue(nameof(ExpirationDate), ref fExpirationDate, value);
        }

        [Association("LocationGiftCard")]
        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public Location Location {
            get => fLocation;
            set {
                SetPropertyValue(nameof(Location), ref fLocation, value);

                // Runs on every location change outside load and save, so any manual edits to
                // these defaults are replaced.
                if (!IsSaving && !IsLoading && fLocation != null) {
                    RedeemableAtAnyLocation = fLocation.DefaultGiftCardsRedeemableAtAnyLocation;
                    PointApplicationType = fLocation.DefaultGiftCardPointApplicationType;
                    GiftCardPointsType = fLocation.GiftCardPointsType;
                    GiftCardPointsCustom = fLocation.GiftCardPointsCustom;
                    GiftCardPointsSubtotalMultiple = fLocation.GiftCardPointsSubtotalMultiple;

                    // With a positive day count the card expires that many days after its own
                    // date, at the same time of day; for example, 30 days gives a date 30 days
                    // later. Otherwise the existing ExpirationDate is left unchanged.
                    if (fLocation.DefaultGiftCardExpirationDays > 0) {
                        ExpirationDate = DateTime.AddDays(fLocation.DefaultGiftCardExpirationDays);
                    }
                }
            }
        }

        [ModelDefault("AllowEdit", "False")]
        public CustomerInvoice CustomerInvoice { 
            get => fCustomerInvoice;   
            set => SetPropertyValue(nameof(CustomerInvoice), ref fCustomerInvoice, value);
        }

        [ModelDefault("Caption", "Redeemable at any connected studio")]
        [Appearance("GiftCardRedeemableAtAnyLocationHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool RedeemableAtAnyLocation { 
            get => fRedeemableAtAnyLocation;   
            set => SetPropertyValue(nameof(RedeemableAtAnyLocation), ref fRedeemableAtAnyLocation, value);
        }

        public GiftCardPointApplicationType PointApplicationType { 
            get => fPointApplicationType;   
            set => SetPropertyValue(nameof(PointApplicationType), ref fPointApplicationType, value);
        }

        /// <summary>
        /// Must be greater than 0 to save. This value is copied into the starting-balance history
        /// item only when the card is first saved.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        public decimal StartingBalance {
            get => fStartingBalance;
            set {
                SetPropertyValue<decimal>(nameof(StartingBalance), ref fStartingBalance, value);
            }
        }

        [Size(128)]
        [ModelDefault("AllowEdit", "False")]
        public string CreatedBy {
            get => fCreatedBy;
            set => SetPropertyValue<string>(nameof(CreatedBy), ref fCreatedBy, value);
        }

        [ModelDefault("Caption", "Sales Person")]
        [DataSourceCriteria("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")]
        public Employee SaleEmployee {
            get => fSaleEmployee;
            set => SetPropertyValue<Employee>(nameof(SaleEmployee), ref fSaleEmployee, value);
        }

        public bool IsPromotional {
            get => fIsPromotional;
            set => SetPropertyValue(nameof(IsPromotional), ref fIsPromotional, value);
        }

        /// <summary>
        /// Aggregated, so history items belong to the card and are deleted with it. Their
        /// RegisterAmount values make up AvailableBalance.
        /// </summary>
        [Association("GiftCardHistory"), Aggregated]
        public XPCollection<GiftCardHistoryItem> History => GetCollection<GiftCardHistoryItem>(nameof(History));

        [Association("GiftCardNote"), Aggregated()]
        public XPCollection<GiftCardNote> Notes {
            get {
                return GetCollection<GiftCardNote>(nameof(Notes));
            }
        }

        [PersistentAlias("fAvailableBalance")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal AvailableBalance => fAvailableBalance;

        [ImmediatePostData]
        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public PointsType GiftCardPointsType {
            get => fGiftCardPointsType;
            set => SetPropertyValue(nameof(GiftCardPointsType), ref fGiftCardPointsType, value);
        }

        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [Appearance("GiftCardPointsSubtotalMultipleHidden", Visibility = ViewItemVisibility.Hide, Criteria = "GiftCardPointsType != 'SubtotalMultiple'")]
        public double GiftCardPointsSubtotalMultiple {
            get => fGiftCardPointsSubtotalMultiple;
            set => SetPropertyValue(nameof(GiftCardPointsSubtotalMultiple), ref fGiftCardPointsSubtotalMultiple, value);
        }

        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [Appearance("GiftCardPointsCustomHidden", Visibility = ViewItemVisibility.Hide, Criteria = "GiftCardPointsType != 'Custom'")]
        public double GiftCardPointsCustom {
            get => fGiftCardPointsCustom;
            set => SetPropertyValue(nameof(GiftCardPointsCustom), ref fGiftCardPointsCustom, value);
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public bool IsErased {
            get => fIsErased;
            set => SetPropertyValue(nameof(IsErased), ref fIsErased, value);
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public DateTime ErasedDateTime {
            get => fErasedDateTime;
            set => SetPropertyValue(nameof(ErasedDateTime), ref fErasedDateTime, value);
        }

        /// <summary>
        /// Sums RegisterAmount over this card's history inside the current transaction, so items
        /// not yet committed still count. For example, items of 50 and -20 give a balance of 30.
        /// </summary>
        public void HistoryChanged() {
            fAvailableBalance = Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<GiftCard>(), CriteriaOperator.Parse("History[].Sum(RegisterAmount)"),
                new BinaryOperator("Oid", Oid)));
            // Needed because the field is written directly and bypasses SetPropertyValue's change
            // notification.
            OnChanged("AvailableBalance");
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [PersistentAlias("History[HistoryItemType = 'StartingBalance'].Single()")]
        public GiftCardHistoryItem StartingBalanceHistoryItem => Session.FindObject<GiftCardHistoryItem>(PersistentCriteriaEvaluationBehavior.InTransaction,
            new GroupOperator(new BinaryOperator("GiftCard", this), new BinaryOperator("HistoryItemType", GiftCardHistoryItemType.StartingBalance)));

        /// <summary>
        /// Only the first save of a new card copies the invoice and starting balance onto its
        /// starting-balance item. Later saves leave that item unchanged.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            // This sets the adjustment amount on the gift card. Note that the gift card start balance is not debited to the
            // customer invoice subtotal, and this instead is used to exclude an amount from the deposits report when
            // a customer adds additional balance to a gift card that was previously added with an invoice from the myAccount page.

            if (Session.IsNewObject(this))
            {
                var giftCardHistoryItem = Session.FindObject<GiftCardHistoryItem>(PersistentCriteriaEvaluationBehavior.InTransaction,
                new GroupOperator(new BinaryOperator("GiftCard", this), new BinaryOperator("HistoryItemType", GiftCardHistoryItemType.StartingBalance)));

                // The item can be missing if it was removed from the session before the first
                // save; in that case nothing is copied.
                if (giftCardHistoryItem != null)
                {
                    giftCardHistoryItem.CustomerInvoice = CustomerInvoice;
                    giftCardHistoryItem.AdjustmentAmount = StartingBalance;
                    // Recomputes the history item's subtotal now that its adjustment amount has
                    // been set.
                    giftCardHistoryItem.UpdateSubtotal();
                }
            }
        }

        /// <summary>
        /// Sets the erased flag and timestamp instead of deleting the record. This takes the card
        /// out of the number-uniqueness check.
        /// </summary>
        public void EraseGiftCard() {
            IsErased = true;
            ErasedDateTime = DateTime.Now;
        }

        #region ISupportZalnoRoNotes Implementation
        /// <summary>
        /// Returns the card number, which is null for a new card not yet numbered. The type name is
        /// returned only if reading the field throws.
        /// </summary>
        public override string ToString() {
            try {
                return fGiftCardNumber;
            } catch {
                return GetType().FullName;
            }
        }

        public Type GetZalnoRoNoteType() {
            return typeof(GiftCardNote);
        }

        /// <summary>
        /// The note is created in the session passed in and is tied to this card through its
        /// GiftCard reference.
        /// </summary>
        public ZalnoRoNote CreateZalnoRoNote(Session session) {
            return new GiftCardNote(session) { GiftCard = this };
        }

        /// <summary>
        /// Returns null rather than an empty collection, so no gift-card notes are marked to appear
        /// when the card is opened.
        /// </summary>
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
            return null;
        }
        #endregion
    }
}
