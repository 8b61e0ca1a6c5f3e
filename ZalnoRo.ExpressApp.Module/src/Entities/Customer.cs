/*
 * Customer is a persistent XPO entity whose per-location data lives in LocationCustomer link
 * objects instead of on the customer itself. When a new customer is built, it gets a link for the
 * signed-in user's current location and one for each other location that adds customers
 * automatically. LocationContext picks out the current location's link, and the appearance rules
 * and note creation go through it. The spending, deposit and point totals are criteria aliases.
 * These are evaluated in memory here and can also be used in queries. PointsHistoryChanged turns
 * points past a location's threshold into a reward credit and writes a matching redemption entry.
 */
using DevExpress.ExpressApp;
using System;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;
using DevExpress.ExpressApp.ConditionalAppearance;
using ZalnoRo.ExpressApp.Module.Security;
using System.Data;
using DevExpress.Data.Linq;
using DevExpress.Data.Helpers;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
namespace ZalnoRo.ExpressApp.Module.Entities {
    // The appearance rules grey out every item of the default customer and colour list rows by the
    // current location's flag. They also lock the location-specific customer number unless that
    // location's number generation type is Custom. They depend on LocationContext resolving, so a
    // customer with no link to the current location gets no flag colour.
    [DefaultClassOptions]
    [VisibleInTemplates]
    [LocationContextCriteria("Locations[Location.Oid = CurrentLocationId()]", Exclusions = "Customer_LookupListView_Import")]
    [DateRangeCriteria("[LocationContext.CreatedOn] Between(?, ?)")]
    [ImageName("BO_Customer")]
    [Appearance("Customer_DisabledWhenDefault",
        TargetItems = "*", 
        Enabled = false,
        Criteria = "IsDefaultCustomer")]
    [Appearance("Customer_CustomerBlueFlag",
        TargetItems = "*", 
        Context = "ListView",
        BackColor = "#8DB3E2",
        Criteria = "LocationContext.Flag = 'Blue'")]
    [Appearance("Customer_CustomerRedFlag",
        TargetItems = "*",
        Context = "ListView",
        BackColor = "#D99694",
        Criteria = "LocationContext.Flag = 'Red'")]
    [Appearance("Customer_CustomerGreenFlag",
        TargetItems = "*",
        Context = "ListView",
        BackColor = "#C3D69B",
        Criteria = "LocationContext.Flag = 'Green'")]
    [Appearance("Customer_CustomerYellowFlag",
        TargetItems = "*",
        Context = "ListView",
        BackColor = "#F5F2D8",
        Criteria = "LocationContext.Flag = 'Yellow'")]
    [Appearance("Customer.CustomerNumber_DisabledLocationContext",
    TargetItems = "LocationContext.CustomerNumber",
    Context = "DetailView",
    Enabled = false,
    Criteria = "LocationContext.Location.EntityNumberGenerationType <> 'Custom'",
    Priority = 1)]
    [Appearance("Customer.CustomerNumber_HiddenLocationContext",
        TargetItems = "LocationContext.CustomerNumber",
        Context = "DetailView",
        Visibility = ViewItemVisibility.Show,
        Criteria = "LocationContext.Location.EntityNumberGenerationType = 'None'",
        Priority = 2)]
    [DeleteObjectConfirmation("Customer {0}.",
        "{0} customers.",
        "Customer record along with points history will be deleted. Services, Invoices and Deposits are not affected.", null,
        "CUSTOMER")]
    public class Customer : ZalnoRoPerson, ISupportZalnoRoNotes {
        // This holds the same expression as the AvailableDepositsCredits alias: unexpired credits
        // with a positive balance, summed over all locations.
        public static string AvailableDepositsCreditsCriteriaString = "DepositsCredits[(ExpirationDate is null or ExpirationDate > Now()) And AvailableBalance > 0].Sum(AvailableBalance)";
        // This variant also keeps only credits from the current location or credits marked
        // redeemable anywhere.
        public static string AvailableLocationDepositsCreditsCriteriaString = "DepositsCredits[([Location.Oid] = CurrentLocationId() Or RedeemableAtAnyLocation = True) And (ExpirationDate is null or ExpirationDate > Now()) And AvailableBalance > 0].Sum(AvailableBalance)";
        public Customer(Session session) : base(session) { }
        // XPO runs AfterConstruction only for newly created objects, not ones loaded from the
        // database, so links are set up once per new customer.
        public override void AfterConstruction() {
            base.AfterConstruction();
            fIsDefaultCustomer = false;
            fImported = false;
            // Without an authenticated user and a current location, no link objects are made, and
            // LocationContext stays null until a link is added.
            if (SecuritySystem.IsAuthenticated && ZalnoRoSecuritySystem.CurrentLocation != null) {
                LocationCustomer locationContext = new LocationCustomer(Session) {
                    Customer = this,
                    Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId)
                };
                // The current location's link becomes the default. The customer's state and SMS
                // gateway are copied from that location as starting values.
                DefaultLocation = locationContext;
                IdentificationState = locationContext.Location.StateProvince;
                this.SmsGateway = locationContext.Location.DefaultSmsGateway;


                // The criteria exclude the current location, which already got its link above, so
                // no customer ends up with two links to one location.
                foreach (Location location in new XPCollection<Location>(Session, new GroupOperator(GroupOperatorType.And, new UnaryOperator(UnaryOperatorType.Not, new BinaryOperator("Oid", ZalnoRoSecuritySystem.CurrentLocationId)), new BinaryOperator("AutomaticallyAddCustomers", true)))) {
                    // Setting Customer is enough to attach the link through the CustomerLocation
                    // association, and it is saved with the session, so the local variable is not
                    // needed afterwards.
                    LocationCustomer backgroundLocationContext = new LocationCustomer(Session) {
                        Customer = this,
                        Location = location
                    };
                }
            }
        }
        // Deleting the default customer throws before the base deletion runs. Aggregated
        // collections such as Locations and PointsHistory are therefore left untouched.
        protected override void OnDeleting() {
            if(fIsDefaultCustomer) {
                throw new REV23DesktopInvalidOperationException("The default customer cannot be deleted.");
            }
            base.OnDeleting();
        }
        // This flag is hidden in every view. It drives the all-items-disabled appearance rule and
        // the deletion guard.
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public bool IsDefaultCustomer {
            get { return fIsDefaultCustomer; }
            set { SetPropertyValue(nameof(IsDefaultCustomer), ref fIsDefaultCustomer, value); }
        }
        private bool fIsDefaultCustomer;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public LocationCustomer DefaultLocation
        {
            get { return fDefaultLocation; }
            set { SetPropertyValue(nameof(DefaultLocation), ref fDefaultLocation, value); }
        }
        private LocationCustomer fDefaultLocation;
        // The flag is set to false for new customers and is not read anywhere else in this class.
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public bool Imported {
            get { return fImported; }
            set { SetPropertyValue(nameof(Imported), ref fImported, value); }
        }
        private bool fImported;
        [Association("CustomerAppointment")]
        public XPCollection<Appointment> Appointments {
            get {
                return GetCollection<Appointment>(nameof(Appointments));
            }
        }
        // Because the collection is aggregated, the per-location link objects are owned by the
        // customer and deleted with it.
        [Association("CustomerLocation")]
        [Aggregated]
        [Appearance("Customer.Locations_HiddenWhenNotLicensed",
    Criteria = "LicensedLocationCount() <= 1",
    Context = "DetailView",
    Visibility = ViewItemVisibility.Show)]
        public XPCollection<LocationCustomer> Locations {
            get {
                return GetCollection<LocationCustomer>(nameof(Locations));
            }
        }
        [Association("CustomerService")]
        public XPCollection<Service> Services {
            get {
                return GetCollection<Service>(nameof(Services));
            }
        }
        [Association("CustomerInvoice")]
        public XPCollection<CustomerInvoice> Invoices {
            get {
                return GetCollection<CustomerInvoice>(nameof(Invoices));
            }
        }
        [Association("CustomerDepositCredit")]
        public XPCollection<DepositCredit> DepositsCredits {
            get {
                return GetCollection<DepositCredit>(nameof(DepositsCredits));
            }
        }
        [Association("CustomerPointsHistory")]
        [Aggregated]
        public XPCollection<PointsHistoryItem> PointsHistory {
            get {
                return GetCollection<PointsHistoryItem>(nameof(PointsHistory));
            }
        }
        // The alias lets criteria and list columns reach the current location's link on the server
        // side. The getter does the same lookup in memory over Locations. It caches only a
        // non-null match, so a missing link is searched for again on each read. A found link is
        // kept even if the current location changes later.
        [ExpandObjectMembers(ExpandObjectMembers.InDetailView)]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [PersistentAlias("[<LocationCustomer>][Customer = ^.Oid And Location = CurrentLocationId()].Single()")]
        public LocationCustomer LocationContext {
            get {
                if(locationContext == null && SecuritySystem.IsAuthenticated) {
                    locationContext = Locations.Where(x => x.Location?.Oid == ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
                }
                return locationContext;
            }
        }
        LocationCustomer locationContext;
        // EvaluateAlias computes the alias over the loaded collections. Convert.ToDecimal turns a
        // null sum, as with no invoices, into 0.
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [PersistentAlias("Invoices[].Sum(Subtotal)")]
        public decimal TotalSpentInvoices {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentInvoices))); }
        }
        // This sums invoice item subtotals instead of invoice subtotals, so it can differ from
        // TotalSpentInvoices if invoice-level amounts differ from their items.
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [PersistentAlias("Invoices[].Sum(Items[].Sum(Subtotal))")]
        public decimal TotalSpentInvoiceItems {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentInvoiceItems))); }
        }
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [PersistentAlias("Services[].Sum(Subtotal)")]
        public decimal TotalSpentServices {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalSpentServices))); }
        }
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Available Deposits/Credits")]
        [PersistentAlias("DepositsCredits[(ExpirationDate is null or ExpirationDate > Now()) And AvailableBalance > 0].Sum(AvailableBalance)")]
        public decimal AvailableDepositsCredits {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(AvailableDepositsCredits))); }
        }
        // Points from every location are counted here. PointsHistoryChanged counts only points
        // usable at the current location.
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "n")]
        [ModelDefault("EditMask", "n")]
        [PersistentAlias("PointsHistory[(ExpirationDate is null or ExpirationDate > Now())].Sum(RegisterPoints)")]
        public double AvailablePoints {
            get { return Convert.ToDouble(EvaluateAlias(nameof(AvailablePoints))); }
        }
        // EvaluateInTransaction includes history items that are still unsaved in this session, so
        // a just-added entry is counted. Only unexpired points from the current location, or
        // points redeemable anywhere, are summed.
        public void PointsHistoryChanged() {
            var currentPoints = Convert.ToDouble(Session.EvaluateInTransaction(Session.GetClassInfo<Customer>(), CriteriaOperator.Parse(
                "PointsHistory[(ExpirationDate is null or ExpirationDate > Now()) And (Location.Oid = CurrentLocationId() Or RedeemableAtAnyLocation = True)].Sum(RegisterPoints)"), new BinaryOperator("Oid", Oid)));
            var currentLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            // Nothing is redeemed when there is no current location or either setting is zero or
            // negative. This also keeps the divisions below from dividing by zero.
            if(currentLocation != null && currentLocation.AutoRedeemPointsThreshold > 0 && currentLocation.PointConversionRate > 0) {
                var pointConversionRate = currentLocation.PointConversionRate / 100;
                var autoRedeemPointsThreshold = currentLocation.AutoRedeemPointsThreshold;
                // Credit is issued in whole multiples of the threshold. Take 57 points, a
                // conversion rate of 200 (2 after dividing by 100) and a threshold of 10. That
                // gives floor(57 × 2 / 10) = 11 units, a credit of 110, and 110 / 2 = 55 points
                // redeemed, leaving 2 points.
                var availableRewardDeposits = Math.Floor((decimal)currentPoints * pointConversionRate / autoRedeemPointsThreshold);
                var pointsRedeemed = (double)(availableRewardDeposits * autoRedeemPointsThreshold / pointConversionRate);
                if(availableRewardDeposits > 0) {
                    var reward = new DepositCredit(Session) {
                        Customer = this,
                        Location = currentLocation,
                        Memo = "Reward Credit",
                        ExpirationDate = currentLocation.PointExpirationDays > 0 ? DateTime.Today.AddDays(currentLocation.PointExpirationDays) : DateTime.MinValue
                    };
                    // The starting balance and type are set through methods, not property
                    // initialisers, after the object is created.
                    reward.SetStartingBalance(availableRewardDeposits * autoRedeemPointsThreshold);
                    reward.SetDepositCreditType(DepositCreditType.Reward);
                    // The redemption entry links to the issued credit and records the points
                    // consumed. Later evaluations see the reduced balance through it.
                    var pointsHistoryItem = new PointsHistoryItem(Session) {
                        Customer = this,
                        HistoryItemType = PointsHistoryItemType.Redeemed,
                        IssuedCredit = reward,
                        Points = pointsRedeemed
                    };
                }
            }
        }
        #region ISupportZalnoRoNotes
        // Notes for customers are stored per location as LocationCustomerNote.
        public Type GetZalnoRoNoteType() {
            return typeof(LocationCustomerNote);
        }
        // The new note is tied to the current location's link. When LocationContext is null, the
        // note gets no link.
        public ZalnoRoNote CreateZalnoRoNote(Session session) {
            return new LocationCustomerNote(session) {
                LocationCustomer = LocationContext
            };
        }

        // Returning null means no notes are shown automatically when a customer is opened.
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
            return null;
        }
        #endregion
    }
}
