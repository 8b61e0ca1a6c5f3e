/*
 * Represents a customer's membership at a single location. It holds per-location settings such as
 * the customer number, rating, discount percentages, referral source and eligibility flags.
 * Read-only totals, balances and service dates are derived from the linked customer's invoices,
 * services, deposits/credits and points history, filtered to this record's location. A new record
 * is stamped with its creation time and may take an incremental number from the signed-in user's
 * current location. Saving stamps the update time and can issue a one-time referral credit to the
 * referring customer.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Filtering;
using ZalnoRo.CreditCard;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Import;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_Customer")]
    [DateRangeCriteria("[CreatedOn] Between(?, ?)")]
    [LocationContextCriteria("Location.Oid = CurrentLocationId()", Exclusions = "LocationCustomer_LookupListView;Customer_Locations_ListView;Location_Customers_ListView")]
    [EntityNumberSequenceId("customerNumber")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "CustomerNumber;Location", SkipNullOrEmptyValues = true)]
    [VisibleInReports]
    public class LocationCustomer : BaseObject, ICloneable, ISupportZalnoRoNotes
    {
        public LocationCustomer(Session session) : base(session) { }
        private Customer fCustomer;
        /// <summary>
        /// The unique index on Location and GCRecord (XPO's deferred-deletion marker) allows one
        /// live link per customer and location. A deleted row therefore does not block a new one.
        /// </summary>
        [Association("CustomerLocation"),
        Indexed("Location", "GCRecord", Unique = true),
        RuleRequiredField(DefaultContexts.Save)]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }

        private Location fLocation;
        [Association("LocationCustomer"),
        RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get => fLocation;
            set => SetPropertyValue(nameof(Location), ref fLocation, value);
        }

        private string fCustomerNumber;
        /// <summary>
        /// Editing is disabled unless the location's generation type is Custom, and the field is
        /// hidden when it is None. With no location, neither rule applies and the field stays
        /// editable.
        /// </summary>
        [Size(50),
        Appearance("LocationCustomerNumberDisabled", Enabled = false,
            Criteria = "Location is not null and Location.EntityNumberGenerationType <> 'Custom'", Priority = 1),
        Appearance("LocationCustomerNumberHidden", Visibility = ViewItemVisibility.Hide,
            Criteria = "Location is not null and Location.EntityNumberGenerationType = 'None'", Priority = 2)]
        public string CustomerNumber
        {
            get => fCustomerNumber;
            set => SetPropertyValue(nameof(CustomerNumber), ref fCustomerNumber, value);
        }

        private int fCustomerRating;
        [ImmediatePostData,
        NullValue(0)]
        public int CustomerRating
        {
            get => fCustomerRating;
            set => SetPropertyValue(nameof(CustomerRating), ref fCustomerRating, value);
        }

        [ModelDefault("Caption", "Mailing List"),
        VisibleInListView(false),
        VisibleInLookupListView(false),
        VisibleInDetailView(false),
        Browsable(false)]
        public bool MailingListSubscriber
        {
            // Reads true for every instance and is hidden from all views, so it has no stored
            // value.
            get { return true; }
        }


        [NonPersistent,
        ModelDefault("DisplayFormat", "{0:N}%"),
        ModelDefault("EditMask", "##0.##\\%"),
        RuleRange(DefaultContexts.Save, 0, 100),
        ModelDefault("Caption", "Retail Discount Percentage")]
        public decimal MerchandiseDiscountPercent
        {
            // The value is stored as a fraction and shown as a percentage. Setting 15 stores 0.15
            // and reading it back gives 15 again. The 0–100 range rule checks the displayed value,
            // not the stored fraction.
            get => fMerchandiseDiscountPercentCore * 100;
            set => SetPropertyValue(nameof(MerchandiseDiscountPercent), ref fMerchandiseDiscountPercentCore, value / 100);
        }

        /// <summary>
        /// Maps the fractional value to the database column named after the public property. The
        /// public property is non-persistent and only converts to and from this field.
        /// </summary>
        [Persistent("MerchandiseDiscountPercent")]
        private decimal fMerchandiseDiscountPercentCore;

        [NonPersistent,
        ModelDefault("DisplayFormat", "{0:N}%"),
        ModelDefault("EditMask", "##0.##\\%"),
        RuleRange(DefaultContexts.Save, 0, 100),
        ModelDefault("Caption", "Service Discount Percentage")]
        public decimal ServiceDiscountPercent
        {
            get => fServiceDiscountPercentCore * 100;
            set => SetPropertyValue(nameof(ServiceDiscountPercent), ref fServiceDiscountPercentCore, value / 100);
        }

        /// <summary>
        /// Holds the fraction behind ServiceDiscountPercent; 0.2 here displays as 20%.
        /// </summary>
        [Persistent("ServiceDiscountPercent")]
        private decimal fServiceDiscountPercentCore;

        private Source fSource;
        public Source Source
        {
            get => fSource;
            set => SetPropertyValue(nameof(Source), ref fSource, value);
        }

        private Customer fReferredBy;
        public Customer ReferredBy
        {
            get => fReferredBy;
            set => SetPropertyValue(nameof(ReferredBy), ref fReferredBy, value);
        }

        private DepositCredit fReferralCredit;
        [VisibleInDetailView(false),
        VisibleInListView(false),
        VisibleInLookupListView(false)]
        public DepositCredit ReferralCredit
        {
            // Set during OnSaving when a referral credit is issued. While it stays non-null, no
            // further credit is created for this record.
            get => fReferralCredit;
            set => SetPropertyValue(nameof(ReferralCredit), ref fReferralCredit, value);
        }

        private Flag fFlag;
        [NullValue(Flag.None)]
        public Flag Flag
        {
            get => fFlag;
            set => SetPropertyValue(nameof(Flag), ref fFlag, value);
        }

        private CustomerDepositSuggestionType fDepositSuggestionType;
        [ModelDefault("Caption", "Deposit Suggestion Mode")]
        public CustomerDepositSuggestionType DepositSuggestionType
        {
            get => fDepositSuggestionType;
            set => SetPropertyValue(nameof(DepositSuggestionType), ref fDepositSuggestionType, value);
        }

        [ModelDefault("Caption", "Send Text Messages"),
        VisibleInDetailView(false),
        VisibleInListView(false),
        VisibleInLookupListView(false),
        Browsable(false)]
        public bool ReceiveSmsCommunications
        {
            get { return true; }
        }

        [ModelDefault("Caption", "Send Email"),
        VisibleInDetailView(false),
        VisibleInListView(false),
        VisibleInLookupListView(false),
        Browsable(false)]
        public bool ReceiveEmailCommunications
        {
            get { return true; }
        }

        private bool fIneligibleForPoints;
        public bool IneligibleForPoints
        {
            get => fIneligibleForPoints;
            set => SetPropertyValue(nameof(IneligibleForPoints), ref fIneligibleForPoints, value);
        }

        private bool fIneligibleForReferralCredits;
        public bool IneligibleForReferralCredits
        {
            get => fIneligibleForReferralCredits;
            set => SetPropertyValue(nameof(IneligibleForReferralCredits), ref fIneligibleForReferralCredits, value);
        }

        private DateTime fCreatedOn;
        [VisibleInDetailView(false),
        VisibleInListView(false),
        VisibleInLookupListView(false)]
        public DateTime CreatedOn
        {
            get => fCreatedOn;
            set => SetPropertyValue(nameof(CreatedOn), ref fCreatedOn, value);
        }

        private DateTime fUpdatedOn;
        [VisibleInDetailView(false),
        VisibleInListView(false),
        VisibleInLookupListView(false)]
        public DateTime UpdatedOn
        {
            get => fUpdatedOn;
            set => SetPropertyValue(nameof(UpdatedOn), ref fUpdatedOn, value);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Uses local time, so the creation date range filter on CreatedOn compares local
            // timestamps.
            CreatedOn = DateTime.Now;
            if (SecuritySystem.IsAuthenticated)
            {
                var currentLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                // The next number is generated before the location check and before the mode is
                // known. It is only kept when the location uses Incremental numbering.
                var customerNumber = EntityHelper.GenerateEntityNumberIncremental<LocationCustomer>(Session);

                // Without a resolvable current location the number stays empty. The uniqueness
                // rule skips empty numbers.
                if (currentLocation is null)
                    return;

                switch (currentLocation.EntityNumberGenerationType)
                {
                    case EntityNumberGenerationType.Incremental:
                        CustomerNumber = customerNumber;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Only invoices whose location matches this record's location are summed. Because the
        /// alias is persistent, the total can be used in criteria and sorting as well as read here.
        /// </summary>
        [PersistentAlias("Customer.Invoices[[^.^.Location.Oid] = [Location.Oid]].Sum(Subtotal)"),
        ModelDefault("DisplayFormat", "{0:c}"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public decimal TotalSpentInvoices
        {
            get => Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentInvoices)));
        }
        /// <summary>
        /// Same location filter as TotalSpentInvoices, but each invoice contributes the sum of its
        /// line-item subtotals rather than its own Subtotal.
        /// </summary>
        [PersistentAlias("Customer.Invoices[[^.^.Location.Oid] = [Location.Oid]].Sum(Items[].Sum(Subtotal))"),
        ModelDefault("DisplayFormat", "{0:c}"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public decimal TotalSpentInvoiceItems
        {
            get => Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentInvoiceItems)));
        }

        [PersistentAlias("Customer.Services[[^.^.Location.Oid] = [Location.Oid]].Sum(Subtotal)"),
        ModelDefault("DisplayFormat", "{0:c}"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public decimal TotalSpentServices
        {
            get => Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentServices)));
        }

        /// <summary>
        /// Counts a deposit/credit when it belongs to this location or is redeemable anywhere, is
        /// unexpired, and has a positive balance. For example, balances of 40 (here), 25
        /// (elsewhere, redeemable anywhere) and 0 give 65.
        /// </summary>
        [PersistentAlias("Customer.DepositsCredits[([^.^.Location.Oid] = [Location.Oid] Or RedeemableAtAnyLocation = True) And (ExpirationDate is null or ExpirationDate > Now()) And AvailableBalance > 0].Sum(AvailableBalance)"),
        ModelDefault("DisplayFormat", "{0:c}"),
        ModelDefault("Caption", "Available Deposits/Credits"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public decimal AvailableDepositsCredits
        {
            get
            {
                // Evaluates the same expression directly in the session's transaction, restricted
                // to this object's Oid. Uncommitted changes held in the session are therefore
                // included in the result.
                return Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<LocationCustomer>(),
                CriteriaOperator.Parse("Customer.DepositsCredits[([^.^.Location.Oid] = [Location.Oid] Or RedeemableAtAnyLocation = True) And (ExpirationDate is null or ExpirationDate > Now()) And AvailableBalance > 0].Sum(AvailableBalance)"),
                new BinaryOperator("Oid", Oid)));
            }
        }

        [PersistentAlias("Customer.PointsHistory[([^.^.Location.Oid] = [Location.Oid] Or RedeemableAtAnyLocation = True) And (ExpirationDate is null or ExpirationDate > Now())].Sum(RegisterPoints)"),
        ModelDefault("DisplayFormat", "n"), ModelDefault("EditMask", "n"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public double AvailablePoints
        {
            // Sums RegisterPoints over unexpired entries from this location or redeemable
            // anywhere. No positivity filter is applied, so negative entries reduce the total.
            get => Convert.ToDouble(Session.EvaluateInTransaction(Session.GetClassInfo<LocationCustomer>(),
                CriteriaOperator.Parse("Customer.PointsHistory[([^.^.Location.Oid] = [Location.Oid] Or RedeemableAtAnyLocation = True) And (ExpirationDate is null or ExpirationDate > Now())].Sum(RegisterPoints)"),
                new BinaryOperator("Oid", Oid)));
        }

        [ModelDefault("DisplayFormat", "n"),
        ModelDefault("EditMask", "n"),
        SearchMemberOptions(SearchMemberMode.Include),
        VisibleInListView(false),
        VisibleInDetailView(false),
        VisibleInLookupListView(false)]
        public double PointsRequiredToRedeem
        {
            get
            {
                // Subtracts the available points from the location's threshold. With a threshold
                // of 500 and 320 points available, this gives 180. The result goes negative once
                // the customer has more points than required, and it is 0 when there is no
                // location.
                return fLocation is null ? 0 : fLocation.PointsRequiredToRedeem - AvailablePoints;
            }
        }
        [ToolTip("The date of the customer's first service.", "First Service Date"),
        PersistentAlias("GetDate(Customer.Services[[^.^.Location.Oid] = [Location.Oid]].Min(StartOn))"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public DateTime FirstServiceDate
        {
            // GetDate drops the time of day. If no service exists at this location, the alias
            // yields null and Convert.ToDateTime returns DateTime.MinValue.
            get => Convert.ToDateTime(EvaluateAlias(nameof(FirstServiceDate)));
        }

        [ToolTip("The date of the customer's last service.", "Last Service Date"),
        PersistentAlias("GetDate(Customer.Services[[^.^.Location.Oid] = [Location.Oid]].Max(StartOn))"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public DateTime LastServiceDate
        {
            get => Convert.ToDateTime(EvaluateAlias(nameof(LastServiceDate)));
        }

        /// <summary>
        /// The alias yields 0 when the first and last service dates are equal or there is no first
        /// date, and 1 otherwise. The getter parses that number as a CustomerStatus value.
        /// </summary>
        [PersistentAlias("Iif((FirstServiceDate = LastServiceDate) Or FirstServiceDate is null, 0, 1)"),
        SearchMemberOptions(SearchMemberMode.Include)]
        public CustomerStatus CustomerStatus
        {
            get => (CustomerStatus)Enum.Parse(typeof(CustomerStatus), Convert.ToString(EvaluateAlias(nameof(CustomerStatus))));
        }

        protected override void OnSaving()
        {
            // The credit is created at most once per record. After it exists, later saves skip the
            // whole block.
            if (fReferralCredit is null)
            {
                // All conditions must hold: the location grants credits per customer, a referrer
                // is set with a positive location amount, and the referrer's location context
                // exists and is eligible for points.
                if (
          fLocation?.ReferralCreditMode == ReferralCreditModeType.PerCustomer //Location flow enables referral credits
          && fReferredBy is not null
          && fLocation.ReferralCreditAmount > 0
          && fReferredBy.LocationContext is not null
          && fReferredBy.LocationContext.IneligibleForPoints == false
          )
                {
                    // The credit is owned by the referrer, not by the new customer. The referrer
                    // is re-fetched by key so the credit references an object in this record's
                    // session.
                    fReferralCredit = new DepositCredit(this.Session)
                    {
                        Location = fLocation,
                        Memo = "Referral Credit for New Customer",
                        Customer = Session.GetObjectByKey<Customer>(fReferredBy.Oid)
                    };
                    // The starting balance and the Credit type are set after construction through
                    // methods rather than through the initializer.
                    fReferralCredit.SetStartingBalance(fLocation.ReferralCreditAmount);
                    fReferralCredit.SetDepositCreditType(DepositCreditType.Credit);
                }
            }
            // The update time is stamped on every save, including the first one, so a new record
            // gets both CreatedOn and UpdatedOn.
            UpdatedOn = DateTime.Now;
            base.OnSaving();
        }

        #region ZalnoRoNotes
        /// <summary>
        /// Aggregated, so attachments are treated as parts of this record and are removed with it.
        /// </summary>
        [Association("LocationCustomerFileAttachments"), Aggregated]
        public XPCollection<LocationCustomerFileAttachment> Attachments
        {
            get { return GetCollection<LocationCustomerFileAttachment>(nameof(Attachments)); }
        }

        [Association("LocationCustomerNote"), Aggregated]
        public XPCollection<LocationCustomerNote> Notes
        {
            get { return GetCollection<LocationCustomerNote>(nameof(Notes)); }
        }
        #endregion

        #region ICloneable
        public object Clone()
        {
            // Produces a shallow copy. The clone shares the session and every referenced object
            // and collection field with the original.
            return (LocationCustomer)this.MemberwiseClone();
        }
        #endregion

        #region ISupportZalnoRoNotes
        public Type GetZalnoRoNoteType()
        {
            return typeof(LocationCustomerNote);
        }

        public ZalnoRoNote CreateZalnoRoNote(Session session)
        {
            // The note is linked back to this record, so it joins the Notes association once
            // saved.
            return new LocationCustomerNote(session) { LocationCustomer = this };
        }
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session)
        {
            return null;
        }
        #endregion
    }
}
