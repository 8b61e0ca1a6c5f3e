/*
 * Persists one billable service that an employee does for a customer at a location, and keeps its
 * price, discount, tax, totals and payout split in step as fields are edited. Most setters do
 * nothing extra while the object is loading or saving. Otherwise they feed a chain: the pricing
 * source fills Amount, UpdateSubtotal and UpdateTotalAmount derive the discount, subtotal, tax and
 * total, and UpdatePayouts splits the result between location and employee through the static
 * GetPayoutAmounts. Rates and defaults are copied from the LocationServiceType and
 * EmployeeServiceType rows that match the chosen service type, location and employee. OnSaving
 * applies dynamic commission tiers, zeroes deferred services, refreshes the invoice, and may add a
 * referral credit, remove a wait list entry and create a follow-up task. The static refund helpers
 * run the same subtotal, tax and payout math on a service's current settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using ZalnoRo.ExpressApp.Module.Api;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities {
    /// <summary>
    /// The class-level rules are criteria. List views grey out rows from other locations through
    /// LocationId. The detail view hides the tax fields unless the rate is positive, and hides the
    /// piercing fields unless the type's family is Piercing. On save, ServiceNumber must be unique
    /// per Location. SkipNullOrEmptyValues lets many services share an empty number, which is what
    /// None numbering leaves in AfterConstruction.
    /// </summary>
    [DefaultClassOptions]
    [VisibleInTemplates]
    [DefaultProperty(nameof(Name))]
    [EntityNumberSequenceId("serviceNumber")]
    [ImageName("BO_Service")]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()", Exclusions = "Customer_Services_ListView")]
    [Appearance("ServiceInOtherLocation", TargetItems = "*", Criteria = "LocationId != CurrentLocationId()", Context = "ListView", FontColor = "InactiveCaption")]
    [EntityVisibilityCriteria("[Employee].Oid = CurrentUserId()")]
    [DateRangeCriteria("[StartOn] Between(?, ?)")]
    [RuleCombinationOfPropertiesIsUnique("RuleCombinationOfPropertiesIsUnique_Location_ServiceNumber", DefaultContexts.Save, "ServiceNumber;Location", SkipNullOrEmptyValues = true)]
    [Appearance("ServiceTaxFieldsHiddenWhenNoTax", AppearanceItemType = "ViewItem", TargetItems = "ServiceTaxRate;TaxAmount", Visibility = ViewItemVisibility.Hide, Context = "DetailView", Criteria = "ServiceType is null OR ServiceTaxRate is null OR ServiceTaxRate <= 0", Priority = 0)]
    [Appearance("PiercingGaugeHiddenWhenNotPiercing", AppearanceItemType = "ViewItem", TargetItems = "PiercingGauge;PiercingLengthDiameter;PiercingDermalAnchorRise;PiercingAutoclaveCycle", Visibility = ViewItemVisibility.Hide, Context = "DetailView", Criteria = "ServiceType is null or ServiceType.ServiceTypeFamily != 'Piercing'", Priority = 0)]
    public class Service : BaseObject, ISupportZalnoRoNotes, ISupportLocation {
        /// <summary>
        /// Most private fields back a property and are written through SetPropertyValue. The
        /// recalculation methods also assign several of them directly, so the matching setter's
        /// side effects, such as repricing or mirroring into the Manual discount fields, do not
        /// run.
        /// </summary>
        private string fServiceNumber;
        private Employee fEmployee;
        private Customer fCustomer;
        private Appointment fAppointment;
        private ServiceType fServiceType;
        /// <summary>
        /// Created on the first read of AvailableServiceTypeEmployees and reused after that. While
        /// it is null, RefreshAvailableEmployees returns at once, so service type changes before
        /// that first read do not filter anything.
        /// </summary>
        private XPCollection<Employee> availableServiceTypeEmployees;
        /// <summary>
        /// Caches for the LocationServiceType and EmployeeServiceType getters. Each is reused only
        /// while its ServiceType, and its Location or Employee, still match the current fields, so
        /// a change to any of them causes a fresh lookup on the next read.
        /// </summary>
        private LocationServiceType locationServiceType;
        private EmployeeServiceType employeeServiceType;
        private DateTime fStartOn;
        private DateTime fEndOn;
        private ZalnoRoTask fFollowUpTask;
        private DateTime fEndOnRounded;
        private ServicePricingSourceType fPricingSource;
        /// <summary>
        /// Fields with a Persistent attribute map to the named columns. Their public properties are
        /// read-only PersistentAlias wrappers, so the stored figures change only when the
        /// recalculation methods write these fields, never through a setter.
        /// </summary>
        [DevExpress.Xpo.Persistent("TotalDiscount")]
        protected internal decimal fTotalDiscount;
        private decimal fAmount;
        private double fQuantity;
        protected internal decimal fServiceTaxRate;
        private PointsType fServicePointsType;
        private double fServicePointsSubtotalMultiple;
        private double fServicePointsCustom;
        [DevExpress.Xpo.Persistent("Subtotal")]
        protected internal decimal fSubtotal;
        [DevExpress.Xpo.Persistent("TotalAmount")]
        private decimal fTotalAmount;
        [DevExpress.Xpo.Persistent("TaxAmount")]
        protected internal decimal fTaxAmount;
        private DiscountType fCustomerDiscountType;
        /// <summary>
        /// Stored under the CustomerDiscountPercent column because the property of that name is
        /// NonPersistent and only converts to and from this field.
        /// </summary>
        [DevExpress.Xpo.Persistent("CustomerDiscountPercent")]
        private decimal fCustomerDiscountPercentCore;
        private decimal fCustomerDiscountDollar;
        private DiscountPayoutAdjustmentType fCustomerDiscountPayoutAdjustmentType;
        private DiscountType fManualCustomerDiscountType;
        [DevExpress.Xpo.Persistent("ManualCustomerDiscountPercent")]
        private decimal fManualCustomerDiscountPercentCore;
        private decimal fManualCustomerDiscountDollar;
        private DiscountPayoutAdjustmentType fManualCustomerDiscountPayoutAdjustmentType;
        private ServiceTypeBulkDiscountTier fAppliedBulkDiscountTier;
        private CommissionType fLocationCommissionType;
        private bool fUseDynamicCommission;
        private DynamicCommission fDynamicCommission;
        private DynamicCommissionTier fAppliedDynamicCommissionTier;
        private decimal fLocationCommissionDollar;
        /// <summary>
        /// Stored as a fraction like the discount percent. UpdatePayouts passes this fraction
        /// straight to GetPayoutAmounts, which expects 0.40 rather than 40.
        /// </summary>
        [DevExpress.Xpo.Persistent("LocationCommissionPercent")]
        private decimal fLocationCommissionPercentCore;
        [DevExpress.Xpo.Persistent("LocationPayout")]
        private decimal fLocationPayout;
        [DevExpress.Xpo.Persistent("RemainingPayout")]
        private decimal fRemainingPayout;
        private CommissionType fEmployeeCommissionType;
        private decimal fEmployeeCommissionDollar;
        /// <summary>
        /// The employee's stored fraction. SetEmployeeCommissionByDynamicCommissionTier writes it
        /// directly from a tier, and UpdatePayouts passes it unconverted to GetPayoutAmounts.
        /// </summary>
        [DevExpress.Xpo.Persistent("EmployeeCommissionPercent")]
        private decimal fEmployeeCommissionPercentCore;
        private decimal fEmployeeAreaRate;
        private decimal fEmployeeHourlyRate;
        private decimal fEmployeeHourlyMinimum;
        private TimeRoundingDirectionType fEmployeeTimeRoundingDirection;
        private TimeRoundingIntervalType fEmployeeTimeRoundingInterval;
        [DevExpress.Xpo.Persistent("EmployeePayout")]
        private decimal fEmployeePayout;
        private decimal fTip;
        private ServiceStatus fStatus;
        private string fArea;
        private string fDesignDescription;
        private string fDescription;
        private Service fServiceReference;
        private Employee fSaleEmployee;
        private CustomerInvoice fInvoice;
        private Location fLocation;
        private Customer fGuardian;
        private int fCustomerRating;
        private int fSatisfactionRating;
        /// <summary>
        /// The duration the user types for TimeManual pricing. TotalHours returns it in place of
        /// the start and end difference when that pricing source is active.
        /// </summary>
        private TimeSpan fTotalHoursManual;
        private DepositCredit fReferralCredit;
        private IdentificationType fSecondaryIdentificationType;
        private double fHeight;
        private double fWidth;
        [DevExpress.Xpo.Persistent("AreaSize")]
        protected internal double fAreaSize;
        private Gauge fPiercingGauge;
        private LengthDiameter fPiercingLengthDiameter;
        private LengthDiameter fPiercingDermalAnchorRise;
        private string fPiercingAutoclaveCycle;
        /// <summary>
        /// Starts as true. SetEmployeeCommissionByDynamicCommissionTier overwrites it, and OnSaving
        /// looks up a tier only while it is true. It is private and not marked persistent, so a
        /// freshly loaded object starts at true again.
        /// </summary>
        private bool updateDynamicCommission = true;
        /// <summary>
        /// XPO builds new and loaded objects alike through this session constructor. Setup for new
        /// records lives in AfterConstruction, which XPO calls only for newly created objects, so
        /// loading a saved service never resets its values.
        /// </summary>
        public Service(Session session) : base(session) {
        }
        /// <summary>
        /// New services default to the current location and its default service type. The start
        /// time is set to now, without seconds.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            // Location is set first. Its setter fills the tax rate and pricing source, and the
            // later ServiceType setter needs fLocation to find the matching LocationServiceType
            // row. At this point ServiceType is still null, so the rate from this call is 0.
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            if (fLocation.DefaultServiceType is not null) {
                // Set through the property, so the whole ServiceType chain runs: tax rate, points,
                // employee list, pricing source, default amount, commissions and payouts. When the
                // location has no default type, all of that waits until the user picks one.
                ServiceType = fLocation.DefaultServiceType;
            }
            // A number is generated even for the None type, but it is stored only for Incremental
            // and DateTime numbering.
            var generatedServiceNumber = EntityHelper.GenerateEntityNumberIncremental<Service>(Session);
            // Custom numbering has no case, so ServiceNumber stays empty. The
            // ServiceNumberDisabled appearance leaves the field editable only for Custom, so the
            // user types the number there.
            switch (Location.ServiceNumberGenerationType) {
                case InvoiceNumberGenerationType.Incremental:
                    ServiceNumber = generatedServiceNumber;
                    break;
                case InvoiceNumberGenerationType.DateTime:
                    ServiceNumber = EntityHelper.GenerateEntityNumberForTodaysDate<Service>(Location.ServiceNumberDateTimeFormat, generatedServiceNumber);
                    break;
                case InvoiceNumberGenerationType.None:
                    break;
            }
            // Set through the property, so the same value is mirrored into
            // ManualCustomerDiscountPayoutAdjustmentType and payouts are recomputed.
            CustomerDiscountPayoutAdjustmentType = fLocation.DefaultDiscountPayoutAdjustmentTypeService;
            // The date parts come from Today and the time parts from Now, which gives the current
            // minute with seconds at 0. The StartOn setter then reprices Time-based services
            // against this start.
            StartOn = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            // Quantity starts at 1. Its setter runs UpdateDefaultAmount without reloading fixed
            // pricing, then UpdatePayouts, so totals and payouts exist before the first save.
            Quantity = 1d;
        }
        [Size(50)]
        [Appearance("ServiceNumberDisabled", Enabled = false, Criteria = "Location is not null and Location.ServiceNumberGenerationType <> 'Custom'", Priority = 1)]
        [Appearance("ServiceNumberHidden", Visibility = ViewItemVisibility.Hide, Criteria = "Location is not null and Location.ServiceNumberGenerationType = 'None'", Priority = 2)]
        public string ServiceNumber {
            get { return fServiceNumber; }
            set {
                SetPropertyValue(nameof(ServiceNumber), ref fServiceNumber, value);
            }
        }
        /// <summary>
        /// The lookup draws from AvailableServiceTypeEmployees, so the editor offers only employees
        /// who suit the current service type and location, or all active staff there when none are
        /// set up.
        /// </summary>
        [Association("EmployeeService"), DataSourceProperty(nameof(AvailableServiceTypeEmployees)), RuleRequiredField]
        [ImmediatePostData]
        public Employee Employee {
            get { return fEmployee; }
            set {
                SetPropertyValue(nameof(Employee), ref fEmployee, value);
                // A new employee means a different EmployeeServiceType row. The fixed Employee
                // price is reloaded, commission, hourly and area settings are copied from the new
                // row, and payouts are split last because they read both the amount and the
                // commission settings.
                if (!IsSaving && !IsLoading) {
                    UpdateDefaultAmount(true);
                    UpdateDefaultCommission();
                    UpdatePayouts();
                }
            }
        }
        [Association("CustomerService"), RuleRequiredField]
        [ImmediatePostData]
        public Customer Customer {
            get { return fCustomer; }
            set {
                SetPropertyValue(nameof(Customer), ref fCustomer, value);
                // The customer's service discount for this location is applied only when that
                // context exists. A value of 0 still overwrites the current percentage but keeps
                // the discount type set before. A value such as 10 also switches the type to
                // Percent.
                if (!IsSaving && !IsLoading && fCustomer is not null && fCustomer.LocationContext is not null) {
                    CustomerDiscountPercent = fCustomer.LocationContext.ServiceDiscountPercent;
                    if (CustomerDiscountPercent > 0) {
                        CustomerDiscountType = DiscountType.Percent;
                    }
                }
            }
        }
        /// <summary>
        /// Hidden from lookup, list and detail views but available to dashboards. The association
        /// puts the service in its appointment's services collection.
        /// </summary>
        [Association("AppointmentServices")]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(true)]
        public Appointment Appointment {
            get { return fAppointment; }
            set {
                SetPropertyValue(nameof(Appointment), ref fAppointment, value);
            }
        }
        [Browsable(false)]
        public XPCollection<Employee> AvailableServiceTypeEmployees {
            get {
                // The first read builds the collection with the broad filter: active employees who
                // are active at the current location. RefreshAvailableEmployees then narrows it to
                // the current service type.
                if (availableServiceTypeEmployees is null) {
                    availableServiceTypeEmployees = new XPCollection<Employee>(Session) {
                        Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")
                    };
                    RefreshAvailableEmployees();
                }
                return availableServiceTypeEmployees;
            }
        }
        [ImmediatePostData]
        [RuleRequiredField]
        public ServiceType ServiceType {
            get { return fServiceType; }
            set {
                SetPropertyValue(nameof(ServiceType), ref fServiceType, value);
                if (!IsSaving && !IsLoading) {
                    // The tax rate is written to the field and announced with OnChanged, not set
                    // through the property. With no Tax row the rate becomes 0, which also hides
                    // the tax fields through the class-level appearance rule.
                    if (fServiceType is not null && fServiceType.LocationContext is not null) {
                        if (fServiceType.LocationContext.Tax is not null) {
                            fServiceTaxRate = fServiceType.LocationContext.Tax.Rate;
                        }
                        else {
                            fServiceTaxRate = .0m;
                        }
                        OnChanged(nameof(ServiceTaxRate));
                        ServicePointsType = fServiceType.LocationContext.PointsType;
                        ServicePointsCustom = fServiceType.LocationContext.PointsCustom;
                        ServicePointsSubtotalMultiple = fServiceType.LocationContext.PointsSubtotalMultiple;
                        // Piercing defaults are copied only for the Piercing family. For any other
                        // family the piercing fields keep their earlier values and stay hidden.
                        if (fServiceType.ServiceTypeFamily == ServiceTypeFamily.Piercing) {
                            PiercingGauge = fServiceType.LocationContext.DefaultPiercingGauge;
                            PiercingLengthDiameter = fServiceType.LocationContext.DefaultPiercingLengthDiameter;
                            PiercingDermalAnchorRise = fServiceType.LocationContext.DefaultPiercingDermalAnchorRise;
                        }
                    }
                    // The employee list is narrowed first. UpdatePricingSource already runs
                    // UpdateDefaultAmount(true) when a LocationServiceType row exists, and the
                    // explicit call after it covers the case where none does. Commissions come
                    // next, and payouts come last because they need both amount and commission.
                    RefreshAvailableEmployees();
                    UpdatePricingSource();
                    UpdateDefaultAmount(true);
                    UpdateDefaultCommission();
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// The field is written directly, so the PricingSource setter's extra step, which resets
        /// quantity for Custom, does not run here. When the service type has no row for this
        /// location, the current pricing source is kept.
        /// </summary>
        private void UpdatePricingSource() {
            if (LocationServiceType is not null) {
                fPricingSource = LocationServiceType.DefaultPricingSource;
                OnChanged(nameof(PricingSource));
                UpdateDefaultAmount(true);
            }
        }
        /// <summary>
        /// The list is narrowed to employees set up for this service type at the current location.
        /// When that list is empty, every active employee at the location is shown instead.
        /// </summary>
        private void RefreshAvailableEmployees() {
            if (availableServiceTypeEmployees is null || fServiceType is null) return;
            // Keeps employees who have an entry for this service type that is set up at the
            // current location, and who are active both overall and at that location. The service
            // type is passed as a parameter, so the filter follows whichever type is set now.
            var filter = CriteriaOperator.Parse("ServiceTypes[ServiceType = ? AND [LocationEmployeeServiceTypes][Location.Oid = CurrentLocationId()]] And IsActive = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True]", fServiceType);
            availableServiceTypeEmployees.Criteria = filter;
            // Reading Count makes the collection load with the new filter, which is how an empty
            // match is detected before falling back.
            if (availableServiceTypeEmployees.Count == 0) {
                availableServiceTypeEmployees.Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True");
            }
        }
        /// <summary>
        /// The alias lets criteria such as the Amount and Area validation rules use
        /// LocationServiceType in queries. Code reads it through this getter instead, which
        /// searches the service type's Locations collection in memory, takes the first row whose
        /// Location Oid matches, and returns null when none does.
        /// </summary>
        [PersistentAlias("[<LocationServiceType>][ServiceType = ^.ServiceType And Location = ^.Location].Single()")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public LocationServiceType LocationServiceType {
            get {
                if (fLocation is null || fServiceType is null) {
                    return null;
                }
                // The cached row is reused only while it still matches the current service type
                // and location.
                if (locationServiceType is null || locationServiceType.ServiceType != fServiceType || locationServiceType.Location != fLocation) {
                    locationServiceType = fServiceType.Locations.Where(x => x.Location.Oid == fLocation.Oid).FirstOrDefault();
                }
                return locationServiceType;
            }
        }
        /// <summary>
        /// The same pattern for the employee side. The alias serves criteria, and the getter takes
        /// the first row in the service type's Employees collection whose Employee Oid matches, or
        /// null.
        /// </summary>
        [PersistentAlias("[<EmployeeServiceType>][ServiceType = ^.ServiceType And Employee = ^.Employee].Single()")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public EmployeeServiceType EmployeeServiceType {
            get {
                if (fEmployee is null || fServiceType is null) {
                    return null;
                }
                if (employeeServiceType is null || employeeServiceType.ServiceType != fServiceType || employeeServiceType.Employee != fEmployee) {
                    employeeServiceType = fServiceType.Employees.Where(x => x.Employee.Oid == fEmployee.Oid).FirstOrDefault();
                }
                return employeeServiceType;
            }
        }

        //-- Time
        [Indexed]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [RuleRequiredField]
        [ImmediatePostData]
        public DateTime StartOn {
            get => fStartOn;
            set {
                SetPropertyValue(nameof(StartOn), ref fStartOn, value);
                // StartOn is indexed, and DateRangeCriteria and the dynamic commission sums in
                // OnSaving both filter on it. The setter reprices only Time pricing, because
                // CalculateAmountBasedOnStartAndEndTime leaves Amount alone for every other
                // pricing source.
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnStartAndEndTime();
                }
            }
        }
        /// <summary>
        /// Required only for services whose Status is Completed. DateTime.MinValue counts as "not
        /// set" in the time pricing, in the Invoice setter and in OnSaving.
        /// </summary>
        [RuleRequiredField(CustomMessageTemplate = "End On is required for completed services.", TargetCriteria = "Status = 'Completed'")]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ImmediatePostData]
        public DateTime EndOn {
            get => fEndOn;
            set {
                SetPropertyValue(nameof(EndOn), ref fEndOn, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnStartAndEndTime();
                }
            }
        }
        /// <summary>
        /// Set once by CreateFollowUpTask. Because it is then non-null, OnSaving does not create a
        /// second task.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public ZalnoRoTask FollowUpTask {
            get { return fFollowUpTask; }
            set {
                SetPropertyValue(nameof(FollowUpTask), ref fFollowUpTask, value);
            }
        }

        private void CreateFollowUpTask() {
            // Every condition must hold: a customer, no task yet, a service type whose location
            // context asks for follow-ups, and a positive FollowUpDays.
            if (fCustomer is not null && fFollowUpTask is null && fServiceType is not null && fServiceType.LocationContext is not null && fServiceType.LocationContext.CreateFollowUpTask && fServiceType.LocationContext.FollowUpDays > 0) {
                // The due date is the end date at midnight plus FollowUpDays. For example, an end
                // at 14:30 on a Friday with 7 days gives midnight of the next Friday. The subject
                // is passed through TruncateAtWord with a limit of 100.
                ZalnoRoTask task = new ZalnoRoTask(Session) {
                    AssignedTo = fEmployee,
                    DueDate = fEndOn.Date.AddDays(fServiceType.LocationContext.FollowUpDays),
                    Subject = $"Customer Follow Up - {fCustomer.FullName} - {fServiceType.Name}".TruncateAtWord(100),
                    Description = $"Follow up with customer {fCustomer.FullName} for {fServiceType.Name} from {fStartOn.ToLongDateString()}."
                };
                // Adds this.Employee through the property, which returns the same fEmployee
                // already used for AssignedTo.
                task.Employees.Add(this.Employee);
                // The extra newline leaves a blank line before the contact lines. Each phone or
                // email line is added only when that value is non-empty.
                task.Description += Environment.NewLine;
                if (!string.IsNullOrEmpty(fCustomer.HomePhoneNumber))
                    task.Description += $"{Environment.NewLine}Home: {fCustomer.HomePhoneNumber}";
                if (!string.IsNullOrEmpty(fCustomer.MobilePhoneNumber))
                    task.Description += $"{Environment.NewLine}Mobile: {fCustomer.MobilePhoneNumber}";
                if (!string.IsNullOrEmpty(fCustomer.Email))
                    task.Description += $"{Environment.NewLine}Email: {fCustomer.Email}";
                // The type name and key string point the task back at this service.
                task.TargetObjectTypeName = GetType().FullName;
                task.TargetObjectHandle = ZalnoRoTask.GetTargetObjectKeyString(Oid);
                // This method is called from OnSaving, so the task is saved through the same
                // session as this service.
                task.Save();
                // Assigned to the field, not the property, so no change notification is raised in
                // the middle of OnSaving.
                fFollowUpTask = task;
            }
        }

        /// <summary>
        /// Maps the rounding interval to minutes. None, or any other value, gives 0, which
        /// CalculateAmountBasedOnStartAndEndTime treats as no rounding.
        /// </summary>
        private static int GetInterval(TimeRoundingIntervalType interval) {
            switch (interval) {
                case TimeRoundingIntervalType.Quarter:
                    return 15;
                case TimeRoundingIntervalType.Half:
                    return 30;
                case TimeRoundingIntervalType.Full:
                    return 60;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// The amount is hourly rate × Height × Width. Nothing happens when the rate is 0, so an
        /// earlier amount stays in place.
        /// </summary>
        private void CalculateAmountBasedOnAreaSize() {
            // Runs only for Area pricing with a positive rate. Example: rate 5 with Height 10 and
            // Width 4 gives AreaSize 40 and Amount 200. The product is not rounded. Amount is set
            // through its property, so totals and payouts follow.
            if (fPricingSource == ServicePricingSourceType.Area && fEmployeeAreaRate > 0) {
                Amount = fEmployeeAreaRate * (decimal)fAreaSize;
            }
        }

        /// <summary>
        /// Bills the manually entered duration at the hourly rate, with a floor of HourlyMinimum. A
        /// duration of 0 or less gives an amount of 0.
        /// </summary>
        private void CalculateAmountBasedOnTimeManual() {
            // Example: rate 80 and a manual 1:45 give 1.75 h and 140. With an HourlyMinimum of
            // 150, the amount becomes 150. Unlike the Time method, hours are not rounded before
            // multiplying, and the rounding settings are ignored.
            if (fPricingSource == ServicePricingSourceType.TimeManual && fEmployeeHourlyRate > 0) {
                if (fTotalHoursManual.TotalMinutes > 0) {
                    decimal amount = fEmployeeHourlyRate * (decimal)fTotalHoursManual.TotalHours;
                    if (fEmployeeHourlyMinimum > amount) {
                        amount = fEmployeeHourlyMinimum;
                    }
                    Amount = Math.Round(amount, 2);
                }
                else {
                    Amount = 0m;
                }
            }
        }
        /// <summary>
        /// Prices the service by wall-clock time. Seconds are dropped, and only the end time is
        /// rounded to the employee's interval. Example: 10:00 to 11:20 with Quarter Up gives 1.33
        /// h; with Half Up, end 11:30 gives 1.5 h at the hourly rate, raised to the minimum if that
        /// is higher.
        /// </summary>
        private void CalculateAmountBasedOnStartAndEndTime() {
            // Both times must be set, since MinValue marks an unset time. When either is missing,
            // or the source is not Time, or the rate is 0, Amount is left as it was.
            if (fPricingSource == ServicePricingSourceType.Time && fEmployeeHourlyRate > 0 && fStartOn != DateTime.MinValue && fEndOn != DateTime.MinValue) {
                // An end time at or before the start gives an amount of 0, not a negative price.
                if (fStartOn < fEndOn) {
                    DateTime start = fStartOn;
                    // Subtracting the seconds component drops them from both ends, so they cannot
                    // add part of a minute to the billed time.
                    start = start.AddSeconds(start.Second * -1);
                    DateTime end = fEndOn;
                    end = end.AddSeconds(end.Second * -1);
                    int interval = GetInterval(fEmployeeTimeRoundingInterval);
                    // Rounding is skipped when the interval is None or the end already falls on an
                    // interval boundary.
                    if (interval > 0 && end.Minute % interval != 0) {
                        if (fEmployeeTimeRoundingDirection == TimeRoundingDirectionType.Up)
                            end = end.Ceiling(new TimeSpan(0, interval, 0));
                        else if (fEmployeeTimeRoundingDirection == TimeRoundingDirectionType.Down)
                            end = end.Floor(new TimeSpan(0, interval, 0));
                    }
                    // Stores the end actually billed, with seconds dropped and any rounding
                    // applied. Only this Time path writes it.
                    EndOnRounded = end;
                    // Minutes divided by 60 give decimal hours, so 90 minutes becomes 1.5.
                    double totalHours = ((TimeSpan)(end - start)).TotalMinutes / 60;
                    // Hours are rounded to 2 decimals before multiplying, so 80 minutes bills as
                    // 1.33 h and not 1.3333 h.
                    totalHours = Math.Round(totalHours, 2, MidpointRounding.ToEven);
                    // Example: 1.33 h at a rate of 90 gives 119.70. With a minimum of 120, the
                    // amount is raised to 120 before the final rounding.
                    decimal amount = fEmployeeHourlyRate * (decimal)totalHours;
                    if (fEmployeeHourlyMinimum > amount) {
                        amount = fEmployeeHourlyMinimum;
                    }
                    Amount = Math.Round(amount, 2);
                }
                else {
                    Amount = 0m;
                }
            }
        }

        /// <summary>
        /// Hidden from every view; it records the billed end time that the Time calculation
        /// produced.
        /// </summary>
        [Browsable(false)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        public DateTime EndOnRounded {
            get => fEndOnRounded;
            set => SetPropertyValue(nameof(EndOnRounded), ref fEndOnRounded, value);
        }
        /// <summary>
        /// Notes are aggregated, so they belong to this service and are deleted with it.
        /// </summary>
        [Association("ServiceNote"), Aggregated]
        public XPCollection<ServiceNote> Notes => GetCollection<ServiceNote>(nameof(Notes));
        /// <summary>
        /// Delayed members load from the database only when first read, so long text and images
        /// stay out of ordinary loads.
        /// </summary>
        [Delayed(true)]
        [Size(SizeAttribute.Unlimited)]
        public string InventoryNotes {
            get => GetDelayedPropertyValue<string>(nameof(InventoryNotes));
            set => SetDelayedPropertyValue(nameof(InventoryNotes), value);
        }
        [Delayed(true)]
        [Size(SizeAttribute.Unlimited)]
        public string ComplicationNotes {
            get => GetDelayedPropertyValue<string>(nameof(ComplicationNotes));
            set => SetDelayedPropertyValue(nameof(ComplicationNotes), value);
        }
        /// <summary>
        /// Switching to Employee or Location reloads the fixed price because of the true flag.
        /// Switching to Time, TimeManual or Area recomputes from the times or the size. Custom
        /// recomputes nothing and leaves the last amount in the Amount field, which is now
        /// editable.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Pricing Type")]
        public ServicePricingSourceType PricingSource {
            get => fPricingSource;
            set {
                SetPropertyValue(nameof(PricingSource), ref fPricingSource, value);
                if (!IsSaving && !IsLoading) {
                    // Custom pricing enters one total amount, so quantity is reset to 1.
                    if (fPricingSource == ServicePricingSourceType.Custom) {
                        fQuantity = 1d;
                        OnChanged(nameof(Quantity));
                    }
                    UpdateDefaultAmount(true);
                    UpdatePayouts();
                }
            }
        }

        /// <summary>
        /// The rate is a whole percentage and is divided by 100. Example: 10.05 at 7.5% is 0.75375,
        /// which rounds to 0.75. A midpoint such as 0.125 becomes 0.12 with ToEven and 0.13 with
        /// AwayFromZero.
        /// </summary>
        public static decimal GetTaxAmount(decimal taxableAmount, decimal taxRate, MidpointRounding roundingType)
            => Math.Round(taxableAmount * (taxRate / 100M), 2, roundingType);
        /// <summary>
        /// Tax is based either on the discounted subtotal or on the undiscounted line, depending on
        /// the location's tax calculation type. When the rounding setting does not parse, TryParse
        /// falls back to ToEven.
        /// </summary>
        protected internal void UpdateTaxAmount() {
            // Example: amount 100, quantity 2, discount 20. With the Subtotal calculation type the
            // tax base is 180. With any other type, or with no tax row, it is the undiscounted
            // 200.
            decimal taxableAmount = LocationServiceType?.Tax?.CalculationType == TaxCalculationType.Subtotal ? fSubtotal : GetSubtotal(0m);
            // When LocationServiceType or its Tax is null, the whole argument is null, TryParse
            // fails and roundingType stays at its default, ToEven. The location's rounding type is
            // matched to MidpointRounding by name.
            Enum.TryParse(LocationServiceType?.Tax?.MidpointRoundingType.ToString(), out MidpointRounding roundingType);
            fTaxAmount = GetTaxAmount(taxableAmount, fServiceTaxRate, roundingType);
            OnChanged(nameof(TaxAmount));
        }

        /// <summary>
        /// Only Employee and Location pricing reload their fixed price, and only when
        /// useCurrentFixedPricing is true. This keeps a Quantity edit from overwriting a price the
        /// user already has. Subtotal and totals are always recomputed.
        /// </summary>
        protected internal void UpdateDefaultAmount(bool useCurrentFixedPricing = false) {
            // Employee pricing reads the price from the employee's location context. fAmount is
            // written directly, so the Amount setter's own totals and payouts do not run. The
            // UpdateSubtotal and UpdateTotalAmount calls at the end cover the totals, and callers
            // run UpdatePayouts afterwards.
            if (fPricingSource == ServicePricingSourceType.Employee & useCurrentFixedPricing) {
                if (EmployeeServiceType is not null && EmployeeServiceType.LocationContext is not null) {
                    fAmount = EmployeeServiceType.LocationContext.Amount;
                    OnChanged(nameof(Amount));
                }
            }
            else if (fPricingSource == ServicePricingSourceType.Location & useCurrentFixedPricing) {
                if (LocationServiceType is not null) {
                    fAmount = LocationServiceType.Amount;
                    OnChanged(nameof(Amount));
                }
            }
            else if (fPricingSource == ServicePricingSourceType.Time) {
                // Time, TimeManual and Area set Amount through its property, which already
                // recalculates totals and payouts. The UpdateSubtotal and UpdateTotalAmount calls
                // below then run once more on the same values.
                CalculateAmountBasedOnStartAndEndTime();
            }
            else if (fPricingSource == ServicePricingSourceType.TimeManual) {
                CalculateAmountBasedOnTimeManual();
            }
            else if (fPricingSource == ServicePricingSourceType.Area) {
                CalculateAmountBasedOnAreaSize();
            }
            // Runs for every pricing source, including Custom and the fixed sources when the flag
            // is false. A new quantity or discount therefore still reaches the subtotal and total
            // even when the price is kept.
            UpdateSubtotal();
            UpdateTotalAmount();
        }
        /// <summary>
        /// The discount is subtracted only when the line total is positive, so a line at 0 never
        /// turns negative from a discount.
        /// </summary>
        public static decimal GetSubtotal(decimal amount, double quantity, decimal totalCustomerDiscountAmount) {
            // Example: amount 50, quantity 3 and discount 15 give 135. A discount larger than the
            // line still applies, so 100 with a 120 discount gives -20. A line at 0 or below keeps
            // its value unchanged.
            var itemTotal = (decimal)amount * (decimal)quantity;
            if (itemTotal > 0) { itemTotal -= totalCustomerDiscountAmount; }
            return itemTotal;
        }

        private decimal GetSubtotal(decimal totalCustomerDiscountAmount) => GetSubtotal(fAmount, fQuantity, totalCustomerDiscountAmount);
        /// <summary>
        /// TotalDiscount is stored here and read later by UpdatePayouts. Any change to amount,
        /// quantity or discount must therefore pass through UpdateSubtotal before UpdatePayouts
        /// runs, or payouts use the old discount.
        /// </summary>
        protected internal void UpdateSubtotal() {
            decimal customerDiscount = GetCustomerDiscountAmount();
            fTotalDiscount = customerDiscount;
            OnChanged(nameof(TotalDiscount));
            fSubtotal = GetSubtotal(customerDiscount);
            OnChanged(nameof(Subtotal));
        }
        /// <summary>
        /// A read-only view of the stored total discount. The alias lets queries use the column
        /// directly.
        /// </summary>
        [PersistentAlias(nameof(fTotalDiscount))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal TotalDiscount => fTotalDiscount;
        /// <summary>
        /// UpdateSubtotal must run before the tax, because the tax reads fSubtotal.
        /// </summary>
        protected internal void UpdateTotalAmount() {
            // UpdateSubtotal runs here too, so callers do not need to call it first. Example:
            // subtotal 180 and tax 14.85 give a total of 194.85. The invoice is refreshed last, so
            // its sums include the new total.
            UpdateSubtotal();
            UpdateTaxAmount();
            fTotalAmount = fSubtotal + fTaxAmount;
            OnChanged(nameof(TotalAmount));
            if (fInvoice is not null) {
                fInvoice.UpdateAmountsAndBalance();
            }
        }

        /// <summary>
        /// The first rule rejects a negative amount on save. The second, under its own id, requires
        /// a positive amount when the location's service type sets RequireAmount, except for
        /// Deferred services, which OnSaving sets to 0.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0)]
        [RuleValueComparison("DevExpress.Persistent.Validation.RuleValueComparison_ZalnoRo.ExpressApp.Module.Entities.Service_Amount2", DefaultContexts.Save, ValueComparisonType.GreaterThan, 0, TargetCriteria = "LocationServiceType.RequireAmount = True And Status <> 'Deferred'")]
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [Appearance("ServiceAmountDisabledWhenPricingSourceIsNotCustom", Enabled = false, Criteria = "PricingSource != 'Custom'")]
        public decimal Amount {
            get {
                return fAmount;
            }
            set {
                SetPropertyValue(nameof(Amount), ref fAmount, value);
                if (!IsSaving && !IsLoading) {
                    // Totals come before payouts because UpdatePayouts reads the total discount
                    // that UpdateSubtotal stores.
                    UpdateTotalAmount();
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Quantity is shown only for Location and Employee pricing, and it must be above 0 on
        /// save. The setter leaves out the fixed-pricing flag, so a price already on the service is
        /// kept while the line total is multiplied again.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        [Appearance("QuantityInvisibleWhenPricingSourceIsCustom", Visibility = ViewItemVisibility.Hide, Criteria = "Not PricingSource in ('Location', 'Employee')")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        public double Quantity {
            get {
                return fQuantity;
            }
            set {
                SetPropertyValue(nameof(Quantity), ref fQuantity, value);
                if (!IsSaving && !IsLoading) {
                    UpdateDefaultAmount();
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Not editable in the UI. The ServiceType and Location setters copy it from the matching
        /// Tax rate. It holds a whole percentage, such as 8.25.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("AllowEdit", "False")]
        public decimal ServiceTaxRate {
            get {
                return fServiceTaxRate;
            }
            set {
                SetPropertyValue(nameof(ServiceTaxRate), ref fServiceTaxRate, value);
            }
        }
        /// <summary>
        /// Copied from the service type's location context whenever the type changes, and kept
        /// read-only.
        /// </summary>
        [ImmediatePostData]
        [Browsable(false), ModelDefault("AllowEdit", "False")]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public PointsType ServicePointsType {
            get {
                return fServicePointsType;
            }
            set {
                SetPropertyValue(nameof(ServicePointsType), ref fServicePointsType, value);
            }
        }
        [Appearance("ServicePointsSubtotalMultipleHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PointsType != 'SubtotalMultiple'")]
        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public double ServicePointsSubtotalMultiple {
            get {
                return fServicePointsSubtotalMultiple;
            }
            set {
                SetPropertyValue(nameof(ServicePointsSubtotalMultiple), ref fServicePointsSubtotalMultiple, value);
            }
        }
        [Appearance("ServicePointsCustomHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PointsType != 'Custom'")]
        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public double ServicePointsCustom {
            get {
                return fServicePointsCustom;
            }
            set {
                SetPropertyValue(nameof(ServicePointsCustom), ref fServicePointsCustom, value);
            }
        }
        /// <summary>
        /// A read-only view of the stored subtotal, which UpdateSubtotal writes in this class.
        /// </summary>
        [PersistentAlias(nameof(fSubtotal))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Subtotal => fSubtotal;

        /// <summary>
        /// Subtotal plus tax; only UpdateTotalAmount writes the private field behind it.
        /// </summary>
        [PersistentAlias(nameof(fTotalAmount))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalAmount => fTotalAmount;
        /// <summary>
        /// Written in this class by UpdateTaxAmount, which UpdateTotalAmount calls after the
        /// subtotal is current.
        /// </summary>
        [PersistentAlias(nameof(fTaxAmount))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TaxAmount => fTaxAmount;

        /// <summary>
        /// The type decides whether the discount helper uses the percent or the dollar value, so
        /// totals and payouts are recomputed after each user change.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Discount Type")]
        [ProtectedDiscountMember]
        public DiscountType CustomerDiscountType {
            get {
                return fCustomerDiscountType;
            }
            set {
                SetPropertyValue(nameof(CustomerDiscountType), ref fCustomerDiscountType, value);
                if (!IsSaving && !IsLoading) {
                    // Every user edit to the customer discount is mirrored into the Manual fields,
                    // so a bulk-tier discount can later be undone back to this value.
                    ManualCustomerDiscountType = value;
                    UpdateTotalAmount();
                    UpdatePayouts();
                }
            }
        }
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [ModelDefault("Caption", "Discount Percentage")]
        [ImmediatePostData]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [Appearance("ServiceCustomerDiscountPercentHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "CustomerDiscountType != 'Percent'")]
        [NonPersistent]
        [ProtectedDiscountMember]
        public decimal CustomerDiscountPercent {
            // The field stores a fraction (0.15) while this property shows a whole percentage
            // (15). Setting it also copies the value into the manual discount, which is what
            // RevertToManualDiscount restores later.
            get {
                return fCustomerDiscountPercentCore * 100m;
            }
            set {
                fCustomerDiscountPercentCore = value / 100m;
                // The property is NonPersistent, so OnChanged is raised by hand after the backing
                // field changes.
                OnChanged(nameof(CustomerDiscountPercent));
                if (!IsSaving && !IsLoading) {
                    ManualCustomerDiscountPercent = value;
                    UpdateTotalAmount();
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// A dollar discount for the whole line. The value is mirrored into the manual dollar
        /// field, and totals and payouts are recomputed.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Discount Amount")]
        [ImmediatePostData]
        [Appearance("ServiceCustomerDiscountDollarHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "CustomerDiscountType != 'Dollar'")]
        [ProtectedDiscountMember]
        public decimal CustomerDiscountDollar {
            get {
                return fCustomerDiscountDollar;
            }
            set {
                SetPropertyValue(nameof(CustomerDiscountDollar), ref fCustomerDiscountDollar, value);
                if (!IsSaving && !IsLoading) {
                    ManualCustomerDiscountDollar = value;
                    UpdateTotalAmount();
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// The adjustment type changes only how the discount is charged within payouts. It does not
        /// touch the subtotal or the tax, so only UpdatePayouts runs.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Payout Adjustment")]
        [Appearance("DiscountPayoutAdjustmentTypeHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "CustomerDiscountType = 'None'")]
        [ProtectedDiscountMember]
        public DiscountPayoutAdjustmentType CustomerDiscountPayoutAdjustmentType {
            get {
                return fCustomerDiscountPayoutAdjustmentType;
            }
            set {
                SetPropertyValue(nameof(CustomerDiscountPayoutAdjustmentType), ref fCustomerDiscountPayoutAdjustmentType, value);
                if (!IsSaving && !IsLoading) {
                    ManualCustomerDiscountPayoutAdjustmentType = value;
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// The Manual fields hold the discount the user last entered. They are hidden from all
        /// views and have no side effects when set. The customer discount setters, and SetDiscount
        /// with updateManualDiscount, fill them, and RevertToManualDiscount copies them back.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Manual Discount Type")]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public DiscountType ManualCustomerDiscountType {
            get {
                return fManualCustomerDiscountType;
            }
            set {
                SetPropertyValue(nameof(ManualCustomerDiscountType), ref fManualCustomerDiscountType, value);
            }
        }
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [ModelDefault("Caption", "Manual Discount Percentage")]
        [ImmediatePostData]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [Appearance("ServiceManualCustomerDiscountPercentHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "ManualCustomerDiscountType != 'Percent'")]
        [NonPersistent]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public decimal ManualCustomerDiscountPercent {
            // A whole percentage for display, backed by the fraction stored in
            // fManualCustomerDiscountPercentCore.
            get {
                return fManualCustomerDiscountPercentCore * 100;
            }
            set {
                fManualCustomerDiscountPercentCore = value / 100m;
            }
        }
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Manual Discount Amount")]
        [ImmediatePostData]
        [Appearance("ServiceManualCustomerDiscountDollarHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "ManualCustomerDiscountType != 'Dollar'")]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public decimal ManualCustomerDiscountDollar {
            get {
                return fManualCustomerDiscountDollar;
            }
            set {
                SetPropertyValue(nameof(ManualCustomerDiscountDollar), ref fManualCustomerDiscountDollar, value);
            }
        }
        [ImmediatePostData]
        [ModelDefault("Caption", "Manual Payout Adjustment")]
        [Appearance("ManualDiscountPayoutAdjustmentTypeHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "ManualCustomerDiscountType = 'None'")]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public DiscountPayoutAdjustmentType ManualCustomerDiscountPayoutAdjustmentType {
            get {
                return fManualCustomerDiscountPayoutAdjustmentType;
            }
            set {
                SetPropertyValue(nameof(ManualCustomerDiscountPayoutAdjustmentType), ref fManualCustomerDiscountPayoutAdjustmentType, value);
            }
        }

        /// <summary>
        /// Passes the stored fraction and dollar value to DiscountHelper, together with the current
        /// amount and quantity. UpdateSubtotal stores the result as TotalDiscount.
        /// </summary>
        public decimal GetCustomerDiscountAmount() => DiscountHelper.GetDiscountAmount(fAmount, fQuantity, fCustomerDiscountType, fCustomerDiscountPercentCore, fCustomerDiscountDollar);
        /// <summary>
        /// The same computation on the manual discount values. It gives what that discount would
        /// come to, without applying it.
        /// </summary>
        public decimal GetManualCustomerDiscountAmount() => DiscountHelper.GetDiscountAmount(fAmount, fQuantity, fManualCustomerDiscountType, fManualCustomerDiscountPercentCore, fManualCustomerDiscountDollar);

        /// <summary>
        /// The bulk discount tier on this service. SetDiscount with updateManualDiscount and the
        /// Invoice setter clear it. While it is set, GetRefundAmountsByQuantity treats the current
        /// discount as a tier discount.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public ServiceTypeBulkDiscountTier AppliedBulkDiscountTier {
            get {
                return fAppliedBulkDiscountTier;
            }
            set {
                SetPropertyValue(nameof(AppliedBulkDiscountTier), ref fAppliedBulkDiscountTier, value);
            }
        }

        /// <summary>
        /// Aggregated refund records. The detail item is hidden while there are none.
        /// </summary>
        [ModelDefault("Caption", "Refunds")]
        [Appearance("ServiceRefundsHiddenWhenNoRefunds", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Context = "DetailView", Criteria = "Not ReturnRefundHistoryItems[]")]
        [Association("ServiceReturnRefundHistoryItem"), Aggregated]
        public XPCollection<ServiceReturnRefundHistoryItem> ReturnRefundHistoryItems => GetCollection<ServiceReturnRefundHistoryItem>(nameof(ReturnRefundHistoryItems));
        /// <summary>
        /// Example: quantity 5 with refunds of 2 leaves 3. With no refunds, it is the whole
        /// quantity.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ModelDefault("DisplayFormat", "n")]
        [ModelDefault("EditMask", "n")]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, Quantity - ReturnRefundHistoryItems[].Sum(RefundQuantity), Quantity)")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public double RefundableQuantity => Convert.ToDouble(EvaluateAlias(nameof(RefundableQuantity)));

        /// <summary>
        /// Evaluates the expression as a query filtered on this service's Oid, not through
        /// EvaluateAlias. Example: a subtotal of 180 with refunds of 60 leaves 120.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, Subtotal - ReturnRefundHistoryItems[].Sum(RefundSubtotal), Subtotal)")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundableAmount => Convert.ToDecimal(Session.Evaluate<Service>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, Subtotal - ReturnRefundHistoryItems[].Sum(RefundSubtotal), Subtotal)"), CriteriaOperator.Parse(nameof(Oid) + " = ?", Oid)));

        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ModelDefault("DisplayFormat", "n")]
        [ModelDefault("EditMask", "n")]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundQuantity), ToDouble(0))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public double RefundedQuantity => (double)EvaluateAlias(nameof(RefundedQuantity));
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundSubtotal), ToDecimal(0))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundedSubtotal => (decimal)EvaluateAlias(nameof(RefundedSubtotal));
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTaxAmount), ToDecimal(0))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundedTaxAmount => (decimal)EvaluateAlias(nameof(RefundedTaxAmount));
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTotalAmount), ToDecimal(0))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundedTotalAmount => (decimal)EvaluateAlias(nameof(RefundedTotalAmount));
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTipAmount), ToDecimal(0))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundedTipAmount => (decimal)EvaluateAlias(nameof(RefundedTipAmount));
        /// <summary>
        /// Uses the same query style as RefundableAmount. Example: a tip of 20 with 5 refunded
        /// leaves 15.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, Tip - ReturnRefundHistoryItems[].Sum(RefundTipAmount), Tip)")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal RefundableTipAmount => Convert.ToDecimal(Session.Evaluate<Service>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, Tip - ReturnRefundHistoryItems[].Sum(RefundTipAmount), Tip)"), CriteriaOperator.Parse(nameof(Oid) + " = ?", Oid)));

        /// <summary>
        /// Copies the employee's commission, hourly, minimum, rounding and area settings from the
        /// matching EmployeeServiceType location context, or resets most of them when there is
        /// none. Most values go straight to fields, so the rate setters do not reprice.
        /// EmployeeCommissionPercent goes through its property, which also runs UpdatePayouts with
        /// the values set so far.
        /// </summary>
        private void UpdateSelectedEmployeeDefaultCommission() {
            if (EmployeeServiceType is not null && EmployeeServiceType.LocationContext is not null) {
                fEmployeeCommissionType = GetCommissionTypeFromServiceCommissionType(EmployeeServiceType.LocationContext.CommissionType);
                fEmployeeCommissionDollar = EmployeeServiceType.LocationContext.CommissionDollar;
                EmployeeCommissionPercent = EmployeeServiceType.LocationContext.CommissionPercent;
                fEmployeeHourlyRate = EmployeeServiceType.LocationContext.HourlyRate;
                fEmployeeHourlyMinimum = EmployeeServiceType.LocationContext.HourlyMinimum;
                fEmployeeTimeRoundingDirection = EmployeeServiceType.LocationContext.TimeRoundingDirection;
                fEmployeeTimeRoundingInterval = EmployeeServiceType.LocationContext.TimeRoundingInterval;
                fEmployeeAreaRate = EmployeeServiceType.LocationContext.AreaRate;
                // ServiceTypeCommissionType is read directly here, because the mapped value turns
                // Dynamic into Percent.
                fUseDynamicCommission = EmployeeServiceType.LocationContext.CommissionType == ServiceTypeCommissionType.Dynamic;
                fDynamicCommission = GetDynamicCommission();
            }
            else {
                // With no matching row, the employee gets no commission and no rates. Hourly and
                // area pricing then leave the amount alone until a row exists.
                fEmployeeCommissionType = CommissionType.None;
                fEmployeeCommissionDollar = 0.00m;
                EmployeeCommissionPercent = 0m;
                fEmployeeTimeRoundingDirection = TimeRoundingDirectionType.None;
                fEmployeeHourlyRate = 0m;
                fEmployeeHourlyMinimum = 0m;
                fEmployeeAreaRate = 0m;
                fUseDynamicCommission = false;
                fDynamicCommission = GetDynamicCommission();
            }
            OnChanged(nameof(EmployeeCommissionType));
            OnChanged(nameof(EmployeeCommissionDollar));
            OnChanged(nameof(EmployeeHourlyRate));
            OnChanged(nameof(EmployeeHourlyMinimum));
            OnChanged(nameof(EmployeeTimeRoundingDirection));
            OnChanged(nameof(EmployeeAreaRate));
            OnChanged(nameof(DynamicCommission));
            OnChanged(nameof(UseDynamicCommission));
        }
        /// <summary>
        /// The employee's dynamic commission scheme takes precedence over the location's. Null when
        /// neither is set.
        /// </summary>
        private DynamicCommission GetDynamicCommission() {
            if (LocationServiceType?.DynamicCommission is null && EmployeeServiceType?.LocationContext?.DynamicCommission is null) {
                return null;
            }
            if (EmployeeServiceType?.LocationContext?.DynamicCommission is not null) {
                return EmployeeServiceType.LocationContext.DynamicCommission;
            }
            if (LocationServiceType?.DynamicCommission is not null && EmployeeServiceType?.LocationContext?.DynamicCommission is null) {
                return LocationServiceType.DynamicCommission;
            }
            return null;
        }
        /// <summary>
        /// The location's CommissionType is used as is, without mapping. fDynamicCommission is
        /// chosen again here, so its final value reflects both the employee and the location rows.
        /// </summary>
        private void UpdateLocationDefaultCommission() {
            if (LocationServiceType is not null) {
                fLocationCommissionType = LocationServiceType.CommissionType;
                fLocationCommissionDollar = LocationServiceType.CommissionDollar;
                LocationCommissionPercent = LocationServiceType.CommissionPercent;
                fDynamicCommission = GetDynamicCommission();
                OnChanged(nameof(LocationCommissionType));
                OnChanged(nameof(LocationCommissionDollar));
                OnChanged(nameof(DynamicCommission));
            }
            else {
                fLocationCommissionType = CommissionType.None;
                fLocationCommissionDollar = 0.0m;
                LocationCommissionPercent = 0.0m;
                fDynamicCommission = GetDynamicCommission();
                OnChanged(nameof(LocationCommissionType));
                OnChanged(nameof(LocationCommissionDollar));
                OnChanged(nameof(DynamicCommission));
            }
        }
        /// <summary>
        /// Converts the employee row's commission type into the CommissionType used for payouts.
        /// Any value not listed gives None.
        /// </summary>
        private CommissionType GetCommissionTypeFromServiceCommissionType(ServiceTypeCommissionType serviceTypeCommissionType) {
            switch (serviceTypeCommissionType) {
                case ServiceTypeCommissionType.None:
                    return CommissionType.None;
                case ServiceTypeCommissionType.Percent:
                    return CommissionType.Percent;
                case ServiceTypeCommissionType.Dollar:
                    return CommissionType.Dollar;
                case ServiceTypeCommissionType.Remainder:
                    return CommissionType.Remainder;
                // A Dynamic commission is stored as Percent, and its rate comes from a tier.
                case ServiceTypeCommissionType.Dynamic:
                    return CommissionType.Percent;
                default:
                    return CommissionType.None;
            }
        }
        /// <summary>
        /// Loads the employee's settings first and the location's second, because the dynamic
        /// commission choice needs both. With an active dynamic scheme, the employee starts at 0%
        /// until OnSaving picks a tier.
        /// </summary>
        private void UpdateDefaultCommission() {
            UpdateSelectedEmployeeDefaultCommission();
            UpdateLocationDefaultCommission();
            // fDynamicCommission can come from the location row alone. This override also needs
            // fUseDynamicCommission, which only the employee row's Dynamic type sets.
            if (EmployeeServiceType is not null &&
                EmployeeServiceType.LocationContext is not null &&
                fUseDynamicCommission &&
                fDynamicCommission is not null) {
                fEmployeeCommissionType = CommissionType.Percent;
                fEmployeeCommissionDollar = 0m;
                EmployeeCommissionPercent = 0m;
                OnChanged(nameof(EmployeeCommissionType));
                OnChanged(nameof(EmployeeCommissionDollar));
            }
        }
        #region Location Payout

        /// <summary>
        /// The location's share of the line. With Remainder, it receives whatever the employee's
        /// share leaves, as worked out in GetPayoutAmounts.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Draw Type")]
        [ProtectedPayoutMember]
        public CommissionType LocationCommissionType {
            get {
                return fLocationCommissionType;
            }
            set {
                SetPropertyValue(nameof(LocationCommissionType), ref fLocationCommissionType, value);
                if (!IsSaving && !IsLoading) {
                    // Both sides cannot take the Remainder at once, so choosing it here clears it
                    // on the employee side.
                    if (value == CommissionType.Remainder && fEmployeeCommissionType == CommissionType.Remainder) {
                        fEmployeeCommissionType = CommissionType.None;
                        OnChanged(nameof(EmployeeCommissionType));
                    }
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Set from the employee row's commission type. OnSaving uses it together with
        /// DynamicCommission to decide whether to look up a tier.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public bool UseDynamicCommission {
            get {
                return fUseDynamicCommission;
            }
            set {
                SetPropertyValue(nameof(UseDynamicCommission), ref fUseDynamicCommission, value);
            }
        }
        /// <summary>
        /// The scheme picked by GetDynamicCommission. OnSaving reads its mode and its tiers.
        /// </summary>
        [ProtectedPayoutMember]
        [VisibleInDetailView(false)]
        public DynamicCommission DynamicCommission {
            get {
                return fDynamicCommission;
            }
            set {
                SetPropertyValue(nameof(DynamicCommission), ref fDynamicCommission, value);
            }
        }
        /// <summary>
        /// The tier last applied by SetEmployeeCommissionByDynamicCommissionTier.
        /// EmployeeCommissionSummary appends "(Dynamic)" when it is set.
        /// </summary>
        [ProtectedPayoutMember]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public DynamicCommissionTier AppliedDynamicCommissionTier {
            get {
                return fAppliedDynamicCommissionTier;
            }
            set {
                SetPropertyValue(nameof(AppliedDynamicCommissionTier), ref fAppliedDynamicCommissionTier, value);
            }
        }
        /// <summary>
        /// Payouts are recomputed on each user change. The value counts only while
        /// LocationCommissionType is Dollar.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Draw Amount")]
        [ProtectedPayoutMember]
        [Appearance("ServiceLocationCommissionDollarHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "LocationCommissionType != 'Dollar'")]
        public decimal LocationCommissionDollar {
            get {
                return fLocationCommissionDollar;
            }
            set {
                SetPropertyValue(nameof(LocationCommissionDollar), ref fLocationCommissionDollar, value);
                if (!IsSaving && !IsLoading) {
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// A whole percentage over the stored fraction. RuleRange keeps it within 0 to 100, and
        /// ValidCommissionPercentages caps it together with the employee percentage.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Draw Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [Appearance("ServiceLocationCommissionPercentHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "LocationCommissionType != 'Percent'")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [NonPersistent]
        [ProtectedPayoutMember]
        public decimal LocationCommissionPercent {
            get {
                return fLocationCommissionPercentCore * 100;
            }
            set {
                fLocationCommissionPercentCore = value / 100m;
                OnChanged(nameof(LocationCommissionPercent));
                if (!IsSaving && !IsLoading) {
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Only UpdatePayouts writes it. It can be negative when the location absorbs a discount.
        /// </summary>
        [PersistentAlias(nameof(fLocationPayout))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal LocationPayout => fLocationPayout;
        /// <summary>
        /// Hidden when 0 or less, which also hides a negative remainder.
        /// </summary>
        [PersistentAlias(nameof(fRemainingPayout))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [Appearance("ServiceRemainingPayoutHiddenWhenUnnecessary", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "RemainingPayout <= 0")]
        [ProtectedPayoutMember]
        public decimal RemainingPayout => fRemainingPayout;

        #endregion Location Payout

        #region Service Employee Payout

        /// <summary>
        /// With Remainder, the employee receives what is left after the location's share.
        /// </summary>
        [ImmediatePostData]
        [ProtectedPayoutMember]
        public CommissionType EmployeeCommissionType {
            get {
                return fEmployeeCommissionType;
            }
            set {
                SetPropertyValue(nameof(EmployeeCommissionType), ref fEmployeeCommissionType, value);
                if (!IsSaving && !IsLoading) {
                    // The mirror of the location rule: both sides cannot take the Remainder.
                    if (value == CommissionType.Remainder && fLocationCommissionType == CommissionType.Remainder) {
                        fLocationCommissionType = CommissionType.None;
                        OnChanged(nameof(LocationCommissionType));
                    }
                    UpdatePayouts();
                }
            }
        }
        [ImmediatePostData]
        [ModelDefault("Caption", "Commission Amount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        [Appearance("ServiceEmployeeCommissionDollarHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "EmployeeCommissionType != 'Dollar'")]
        public decimal EmployeeCommissionDollar {
            get {
                return fEmployeeCommissionDollar;
            }
            set {
                SetPropertyValue(nameof(EmployeeCommissionDollar), ref fEmployeeCommissionDollar, value);
                if (!IsSaving && !IsLoading) {
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Dynamic tiers bypass this setter and write the stored fraction directly.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Commission Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [Appearance("ServiceEmployeeCommissionPercentHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "EmployeeCommissionType != 'Percent'")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [NonPersistent]
        [ProtectedPayoutMember]
        public decimal EmployeeCommissionPercent {
            get {
                return fEmployeeCommissionPercentCore * 100;
            }
            set {
                fEmployeeCommissionPercentCore = value / 100m;
                OnChanged(nameof(EmployeeCommissionPercent));
                if (!IsSaving && !IsLoading) {
                    UpdatePayouts();
                }
            }
        }
        /// <summary>
        /// Recomputes only the area price, through CalculateAmountBasedOnAreaSize, which acts only
        /// for Area pricing with a positive rate.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        [ImmediatePostData]
        [Appearance("ServiceEmployeeAreaRateHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PricingSource != 'Area'")]
        public decimal EmployeeAreaRate {
            get {
                return fEmployeeAreaRate;
            }
            set {
                SetPropertyValue(nameof(EmployeeAreaRate), ref fEmployeeAreaRate, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnAreaSize();
                }
            }
        }
        /// <summary>
        /// Both calculators are called. Each returns at once unless the pricing source is its own,
        /// so at most one of them changes Amount.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        [ImmediatePostData]
        [Appearance("ServiceEmployeeHourlyRateHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "Not PricingSource in ('Time', 'TimeManual')")]
        public decimal EmployeeHourlyRate {
            get {
                return fEmployeeHourlyRate;
            }
            set {
                SetPropertyValue(nameof(EmployeeHourlyRate), ref fEmployeeHourlyRate, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnStartAndEndTime();
                    CalculateAmountBasedOnTimeManual();
                }
            }
        }
        /// <summary>
        /// Not repriced on change. A new minimum takes effect at the next repricing from a time,
        /// rate or source change.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [Appearance("ServiceEmployeeHourlyMinimumRateHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "Not PricingSource in ('Time', 'TimeManual')")]
        [ProtectedPayoutMember]
        public decimal EmployeeHourlyMinimum {
            get {
                return fEmployeeHourlyMinimum;
            }
            set {
                SetPropertyValue(nameof(EmployeeHourlyMinimum), ref fEmployeeHourlyMinimum, value);
            }
        }
        /// <summary>
        /// Only the Time calculation uses the direction. CalculateAmountBasedOnTimeManual does not
        /// read the rounding settings.
        /// </summary>
        [ImmediatePostData]
        [Appearance("ServiceEmployeeRoundingDirectionHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "Not PricingSource in ('Time')")]
        public TimeRoundingDirectionType EmployeeTimeRoundingDirection {
            get {
                return fEmployeeTimeRoundingDirection;
            }
            set {
                SetPropertyValue(nameof(EmployeeTimeRoundingDirection), ref fEmployeeTimeRoundingDirection, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnStartAndEndTime();
                    CalculateAmountBasedOnTimeManual();
                }
            }
        }
        /// <summary>
        /// Together with the direction, it sets how the Time end is rounded. It is shown only for
        /// Time pricing with a direction other than None.
        /// </summary>
        [ImmediatePostData]
        [Appearance("ServiceEmployeeRoundingInterval", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "Not PricingSource in ('Time') Or EmployeeTimeRoundingDirection == 'None'")]
        public TimeRoundingIntervalType EmployeeTimeRoundingInterval {
            get {
                return fEmployeeTimeRoundingInterval;
            }
            set {
                SetPropertyValue(nameof(EmployeeTimeRoundingInterval), ref fEmployeeTimeRoundingInterval, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnStartAndEndTime();
                    CalculateAmountBasedOnTimeManual();
                }
            }
        }
        /// <summary>
        /// Only UpdatePayouts writes it, from GetPayoutAmounts.
        /// </summary>
        [PersistentAlias(nameof(fEmployeePayout))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal EmployeePayout => fEmployeePayout;
        /// <summary>
        /// Example: a payout of 120 and a tip of 20 give 140.
        /// </summary>
        [PersistentAlias("EmployeePayout + Tip")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutSubtotal => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutSubtotal)));
        /// <summary>
        /// Example: 140 owed with 100 already paid out leaves 40.
        /// </summary>
        [PersistentAlias("EmployeePayoutSubtotal - TotalEmployeePayouts")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutBalance => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutBalance)));
        /// <summary>
        /// The Iif gives 0 when there are no payouts, instead of an empty sum.
        /// </summary>
        [PersistentAlias("Iif(Payouts.Exists, Payouts.Sum(Amount), 0)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal TotalEmployeePayouts => Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePayouts)));

        /// <summary>
        /// Aggregated payout records. Their amounts feed TotalEmployeePayouts and, for cash
        /// payments, TotalEmployeeCashPayouts.
        /// </summary>
        [Association("ServicePayout"), Aggregated]
        [Appearance("ServicePayoutsHiddenWhenNoPayouts", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Context = "DetailView", Criteria = "Not Payouts[]")]
        [ProtectedPayoutMember]
        public XPCollection<ServicePayout> Payouts => GetCollection<ServicePayout>(nameof(Payouts));
        /// <summary>
        /// Not editable in the UI, and hidden when 0 or less. The setter recomputes payouts and
        /// asks the invoice to update its amounts and balance.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ImmediatePostData]
        [ModelDefault("AllowEdit", "False")]
        [Appearance("ServiceTipHiddenWhenNoTip", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Context = "DetailView", Criteria = "Tip <= 0")]
        public decimal Tip {
            get => fTip;
            set {
                SetPropertyValue(nameof(Tip), ref fTip, value);
                if (!IsSaving && !IsLoading) {
                    UpdatePayouts();
                    if (fInvoice is not null) {
                        fInvoice.UpdateAmountsAndBalance();
                    }
                }
            }
        }
        /// <summary>
        /// Writes the field directly and recomputes payouts, even while saving or loading. Unlike
        /// the Tip setter, it does not update the invoice.
        /// </summary>
        [Obsolete("Do not use Service.Tip")]
        public void SetTip(decimal tipAmount) {
            fTip = tipAmount;
            OnChanged(nameof(Tip));
            UpdatePayouts();
        }
        #endregion Service Employee Payout
        /// <summary>
        /// The setter has no side effects. A Deferred, Paid or Completed status takes effect in
        /// validation and in OnSaving.
        /// </summary>
        [ImmediatePostData]
        public ServiceStatus Status {
            get {
                return fStatus;
            }
            set {
                SetPropertyValue(nameof(Status), ref fStatus, value);
            }
        }
        /// <summary>
        /// Required only when the location's service type sets RequireArea.
        /// </summary>
        [Size(128)]
        [ModelDefault("Caption", "Placement Area")]
        [RuleRequiredField(TargetCriteria = "LocationServiceType.RequireArea = True")]
        public string Area {
            get { return fArea; }
            set {
                SetPropertyValue(nameof(Area), ref fArea, value);
            }
        }
        [Size(128)]
        public string DesignDescription {
            get { return fDesignDescription; }
            set {
                SetPropertyValue(nameof(DesignDescription), ref fDesignDescription, value);
            }
        }
        [Size(SizeAttribute.Unlimited)]
        public string Description {
            get { return fDescription; }
            set {
                SetPropertyValue(nameof(Description), ref fDescription, value);
            }
        }
        /// <summary>
        /// Offers the same customer's other services, leaving out this one. The field is disabled
        /// when the customer has at most one service.
        /// </summary>
        [DataSourceProperty("Customer.Services"), DataSourceCriteria("Oid != '@This.Oid'")]
        [Appearance("ServiceReferenceDisabledWhenNoServicesExistToReference", Enabled = false, Criteria = "Customer.Services.Count <= 1")]
        public Service ServiceReference {
            get {
                return fServiceReference;
            }
            set {
                SetPropertyValue(nameof(ServiceReference), ref fServiceReference, value);
            }
        }
        /// <summary>
        /// Limited to employees who are active and active at the current location.
        /// </summary>
        [DataSourceCriteria("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")]
        [ModelDefault("Caption", "Sales Person")]
        public Employee SaleEmployee {
            get {
                return fSaleEmployee;
            }
            set {
                SetPropertyValue(nameof(SaleEmployee), ref fSaleEmployee, value);
            }
        }
        #region References
        [Association("CustomerInvoiceService")]
        public CustomerInvoice Invoice {
            get {
                return fInvoice;
            }
            set {
                // The old value must be read before SetPropertyValue replaces fInvoice. The
                // removal block below runs only when the new value is null, so moving a service
                // straight to another invoice skips it.
                var oldInvoice = fInvoice;
                SetPropertyValue(nameof(Invoice), ref fInvoice, value);
                if (!IsSaving && !IsLoading) {
                    // When the service leaves its invoice, the invoice's bulk tiers are recomputed
                    // without it, and a tier discount on this service is reverted.
                    if (oldInvoice is not null && value is null) {
                        oldInvoice.CalculateBulkDiscountCodesForService(this);
                        oldInvoice.UpdateAmountsAndBalance();
                        if (fAppliedBulkDiscountTier is not null) {
                            AppliedBulkDiscountTier = null;
                            // Puts back the user's own discount and recomputes totals and payouts,
                            // now that the tier no longer applies.
                            RevertToManualDiscount();
                        }
                    }
                    // Ends the service at the current time when it is added to an invoice, if the
                    // location asks for this and no end time is set yet.
                    if (fLocation is not null && fLocation.SetServiceEndTimeWhenAddedToInvoice && fEndOn == DateTime.MinValue && DateTime.Now > StartOn && value is not null) {
                        // Goes through EndOn, so Time pricing reprices against the new end.
                        EndOn = DateTime.Now;
                    }
                }
            }
        }
        #endregion References
        #region Convenience functions
        #region Total Hours
        /// <summary>
        /// For TimeManual it returns the manual duration. Otherwise it takes the whole minutes
        /// between the raw StartOn and EndOn, not the rounded end, and divides by 60. Example:
        /// 10:00 to 11:20 gives 1.333.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(PricingSource == 'TimeManual', TotalHoursManual, Iif(EndOn is null, 0, DateDiffMinute([StartOn], [EndOn]) / 60.0))")]
        [ModelDefault("DisplayFormat", "n")]
        [ModelDefault("EditMask", "n")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public double TotalHours => Convert.ToDouble(EvaluateAlias(nameof(TotalHours)));
        /// <summary>
        /// Entered as hh:mm and shown only for TimeManual pricing. Each change reprices through
        /// CalculateAmountBasedOnTimeManual.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Total Hours (Manual)")]
        [ModelDefault("EditMask", "hh:mm")]
        [ModelDefault("DisplayFormat", "{0:hh\\:mm}")]
        [Appearance("TotalHoursManualHiddenWhenPricingSourceIsNotTimeManual", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PricingSource != 'TimeManual'")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        public TimeSpan TotalHoursManual {
            get => fTotalHoursManual;
            set {
                SetPropertyValue(nameof(TotalHoursManual), ref fTotalHoursManual, value);
                if (!IsSaving && !IsLoading) {
                    CalculateAmountBasedOnTimeManual();
                }
            }
        }
        #endregion Total Hours
        #region Service Attachments and Images
        /// <summary>
        /// Aggregated file attachments owned by this service.
        /// </summary>
        [Association("ServiceFileAttachments"), Aggregated]
        public XPCollection<ServiceFileAttachment> Attachments => GetCollection<ServiceFileAttachment>(nameof(Attachments));

        #endregion Service Attachments and Images
        /// <summary>
        /// Image bytes are delayed, so they load only when read.
        /// </summary>
        [ImageEditor()]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] Photo {
            get => GetDelayedPropertyValue<byte[]>(nameof(Photo));
            set => SetDelayedPropertyValue<byte[]>(nameof(Photo), value);
        }
        [ImageEditor()]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] DesignImage {
            get => GetDelayedPropertyValue<byte[]>(nameof(DesignImage));
            set => SetDelayedPropertyValue<byte[]>(nameof(DesignImage), value);
        }
        #endregion Convenience functions
        #region Referral credit
        /// <summary>
        /// OnSaving creates it for a new service when referral credit applies. While it is set, no
        /// second credit is made.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public DepositCredit ReferralCredit {
            get => fReferralCredit;
            set => SetPropertyValue(nameof(ReferralCredit), ref fReferralCredit, value);
        }
        #endregion Referral credit
        #region Customer Secondary Identification
        /// <summary>
        /// With NullValue, None is stored as a database null.
        /// </summary>
        [ModelDefault("Caption", "Secondary ID Type")]
        [NullValue(IdentificationType.None)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public IdentificationType SecondaryIdentificationType {
            get => fSecondaryIdentificationType;
            set => SetPropertyValue(nameof(SecondaryIdentificationType), ref fSecondaryIdentificationType, value);
        }
        #endregion Customer Secondary Identification
        #region Placement Size
        /// <summary>
        /// Each change recomputes AreaSize and then the area price. Negative values fail validation
        /// on save.
        /// </summary>
        [ImmediatePostData]
        [Appearance("ServiceHeightHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PricingSource != 'Area'")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0)]
        public double Height {
            get {
                return fHeight;
            }
            set {
                SetPropertyValue(nameof(Height), ref fHeight, value);
                if (!IsSaving && !IsLoading) {
                    CalulateAreaSize();
                }
            }
        }

        [ImmediatePostData]
        [Appearance("ServiceWidthHidden", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "PricingSource != 'Area'")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0)]
        public double Width {
            get {
                return fWidth;
            }
            set {
                SetPropertyValue(nameof(Width), ref fWidth, value);
                if (!IsSaving && !IsLoading) {
                    CalulateAreaSize();
                }
            }
        }

        #endregion Placement Size
        #region Piercing Properties
        /// <summary>
        /// Filled from the service type's defaults when a Piercing type is chosen. Lookups show
        /// DisplayName.
        /// </summary>
        [ModelDefault("Caption", "Gauge")]
        [ModelDefault("LookupProperty", nameof(Gauge.DisplayName))]
        public Gauge PiercingGauge {
            get {
                return fPiercingGauge;
            }
            set {
                SetPropertyValue(nameof(PiercingGauge), ref fPiercingGauge, value);
            }
        }
        [ModelDefault("Caption", "Length/Diameter")]
        [ModelDefault("LookupProperty", nameof(LengthDiameter.DisplayName))]
        public LengthDiameter PiercingLengthDiameter {
            get {
                return fPiercingLengthDiameter;
            }
            set {
                SetPropertyValue(nameof(PiercingLengthDiameter), ref fPiercingLengthDiameter, value);
            }
        }
        [ModelDefault("Caption", "Anchor Rise")]
        [ModelDefault("LookupProperty", nameof(LengthDiameter.DisplayName))]
        public LengthDiameter PiercingDermalAnchorRise {
            get {
                return fPiercingDermalAnchorRise;
            }
            set {
                SetPropertyValue(nameof(PiercingDermalAnchorRise), ref fPiercingDermalAnchorRise, value);
            }
        }
        [ModelDefault("Caption", "Autoclave Cycle")]
        public string PiercingAutoclaveCycle {
            get {
                return fPiercingAutoclaveCycle;
            }
            set {
                SetPropertyValue(nameof(PiercingAutoclaveCycle), ref fPiercingAutoclaveCycle, value);
            }
        }
        #endregion Piercing Properties
        /// <summary>
        /// Read-only. CalulateAreaSize writes the stored field.
        /// </summary>
        [PersistentAlias(nameof(fAreaSize))]
        public double AreaSize => fAreaSize;
        private void CalulateAreaSize() {
            // Example: Height 3 and Width 4 give 12, and the area price is then recomputed from
            // it.
            fAreaSize = (fHeight * fWidth);
            OnChanged(nameof(AreaSize));
            CalculateAmountBasedOnAreaSize();
        }
        /// <summary>
        /// A many-to-many link. The intermediate table is named after the association.
        /// </summary>
        [Association("ServiceStyle", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<Style> Styles {
            get {
                return GetCollection<Style>(nameof(Styles));
            }
        }
        /// <summary>
        /// Sets the employee percentage from a tier that uses whole percentages. The flag is saved
        /// and read by the next OnSaving, so a recalculation does not trigger another one.
        /// </summary>
        public void SetEmployeeCommissionByDynamicCommissionTier(DynamicCommissionTier dynamicCommissionTier, bool updateDynamicCommission) {
            // The flag is stored even when the tier is null. Only the percentage changes, so the
            // commission type stays as UpdateDefaultCommission left it, which is Percent when a
            // dynamic scheme applies.
            this.updateDynamicCommission = updateDynamicCommission;
            if (dynamicCommissionTier is not null) {
                fAppliedDynamicCommissionTier = dynamicCommissionTier;
                fEmployeeCommissionPercentCore = dynamicCommissionTier.CommissionPercent / 100;
                OnChanged(nameof(EmployeeCommissionPercent));
                UpdatePayouts();
            }
        }

        /// <summary>
        /// Sets the discount as a whole percentage. With updateManualDiscount, it also replaces the
        /// saved manual discount and clears any bulk tier. Otherwise the manual values are kept for
        /// RevertToManualDiscount.
        /// </summary>
        public void SetDiscount(DiscountType discountType, decimal discountPercent, decimal discountAmount, DiscountPayoutAdjustmentType discountPayoutAdjustmentType, bool updateManualDiscount = false) {
            // The fields are written directly, so the public setters' mirroring into the Manual
            // fields does not happen; updateManualDiscount decides that instead. The percentage
            // arrives whole and is stored as a fraction.
            fCustomerDiscountType = discountType;
            fCustomerDiscountPercentCore = discountPercent / 100;
            fCustomerDiscountDollar = discountAmount;
            fCustomerDiscountPayoutAdjustmentType = discountPayoutAdjustmentType;
            OnChanged(nameof(CustomerDiscountType));
            OnChanged(nameof(CustomerDiscountPercent));
            OnChanged(nameof(CustomerDiscountDollar));
            OnChanged(nameof(CustomerDiscountPayoutAdjustmentType));
            if (updateManualDiscount) {
                fManualCustomerDiscountType = discountType;
                fManualCustomerDiscountPercentCore = discountPercent / 100;
                fManualCustomerDiscountDollar = discountAmount;
                fManualCustomerDiscountPayoutAdjustmentType = discountPayoutAdjustmentType;
                OnChanged(nameof(ManualCustomerDiscountType));
                OnChanged(nameof(ManualCustomerDiscountPercent));
                OnChanged(nameof(ManualCustomerDiscountDollar));
                OnChanged(nameof(ManualCustomerDiscountPayoutAdjustmentType));
                fAppliedBulkDiscountTier = null;
                OnChanged(nameof(AppliedBulkDiscountTier));
            }
            UpdateTotalAmount();
            UpdatePayouts();
        }
        /// <summary>
        /// Restores the discount the user last chose. This is used when a bulk tier no longer
        /// applies.
        /// </summary>
        public void RevertToManualDiscount() {
            // AppliedBulkDiscountTier is left unchanged here. The Invoice setter clears it before
            // calling this method.
            fCustomerDiscountType = fManualCustomerDiscountType;
            fCustomerDiscountPercentCore = fManualCustomerDiscountPercentCore;
            fCustomerDiscountDollar = fManualCustomerDiscountDollar;
            fCustomerDiscountPayoutAdjustmentType = fManualCustomerDiscountPayoutAdjustmentType;
            OnChanged(nameof(CustomerDiscountType));
            OnChanged(nameof(CustomerDiscountPercent));
            OnChanged(nameof(CustomerDiscountDollar));
            OnChanged(nameof(CustomerDiscountPayoutAdjustmentType));
            UpdateTotalAmount();
            UpdatePayouts();
        }
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public string EmployeeCommissionSummary {
            // Example: a Percent core of 0.125 is formatted with P2 as 12.50 with the culture's
            // percent sign, and a dynamic tier adds " (Dynamic)". An unknown type returns null,
            // without the suffix.
            get {
                string ret;
                switch (this.EmployeeCommissionType) {
                    case CommissionType.None:
                        ret = "No commission";
                        break;
                    case CommissionType.Dollar:
                        ret = string.Format("{0:c}", fEmployeeCommissionDollar);
                        break;
                    case CommissionType.Percent:
                        ret = string.Format("{0:P2}", fEmployeeCommissionPercentCore);
                        break;
                    case CommissionType.Remainder:
                        ret = "Remainder";
                        break;
                    default:
                        return null;
                }
                if (fAppliedDynamicCommissionTier is not null) {
                    ret += " (Dynamic)";
                }
                return ret;
            }
        }
        /// <summary>
        /// Example: cash payments of 300 on the invoice and a share of 25 give 75. Floor drops any
        /// fraction.
        /// </summary>
        [PersistentAlias("Floor(Invoice.TotalServicesCashPayments * (PercentageOfInvoiceSubtotal / 100m))")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        public decimal EligibleCashAmount => Convert.ToDecimal(EvaluateAlias(nameof(EligibleCashAmount)));

        /// <summary>
        /// Example: a payout of 60 on a subtotal of 200 gives 30. A subtotal of 0 or less gives 0
        /// instead of dividing.
        /// </summary>
        [PersistentAlias("Iif(Subtotal > 0, (EmployeePayout/Subtotal) * 100m, 0m)")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [ProtectedPayoutMember]
        public decimal CalculatedEmployeeCommissionPercentage => Convert.ToDecimal(EvaluateAlias(nameof(CalculatedEmployeeCommissionPercentage)));
        /// <summary>
        /// This service's share of the invoice's services subtotal. Example: 200 of 800 gives 25.
        /// It is 0 when the invoice subtotal is not positive.
        /// </summary>
        [PersistentAlias("Iif(Invoice.ServicesSubtotal > 0, (Subtotal/Invoice.ServicesSubtotal) * 100m, 0m)")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        public double PercentageOfInvoiceSubtotal => Convert.ToDouble(EvaluateAlias(nameof(PercentageOfInvoiceSubtotal)));
        /// <summary>
        /// Mode 0 caps the cash payout at the whole-unit employee payout. Other modes pay the
        /// commission share of this service's cash amount.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif(Location.DefaultServiceCashPayoutMode = 0, Min(EligibleCashAmount, Floor(EmployeePayout * 1.0)), Min(Floor(EligibleCashAmount * (CalculatedEmployeeCommissionPercentage / 100m)), Floor(EligibleCashAmount)))")]
        [ProtectedPayoutMember]
        public decimal CashPayoutAmount => Convert.ToDecimal(EvaluateAlias(nameof(CashPayoutAmount)));
        /// <summary>
        /// Sums this service's payouts whose payment type behaves as Cash, or 0 when there are
        /// none.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [PersistentAlias("Iif([<ServicePayout>][^.Oid = Service.Oid And Payment.PaymentType.BehaviorType = 'Cash'].Exists, [<ServicePayout>][^.Oid = Service.Oid And Payment.PaymentType.BehaviorType = 'Cash'].Sum(Amount), 0m)")]
        [ProtectedPayoutMember]
        public decimal TotalEmployeeCashPayouts => Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeeCashPayouts)));
        /// <summary>
        /// Example: in mode 0, an EligibleCashAmount of 75 and an EmployeePayout of 60.40 give a
        /// CashPayoutAmount of min(75, 60) = 60. With 10 already paid in cash, 50 remains.
        /// </summary>
        [PersistentAlias("CashPayoutAmount - TotalEmployeeCashPayouts")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal AvailableCashPayout => Convert.ToDecimal(EvaluateAlias(nameof(AvailableCashPayout)));
        /// <summary>
        /// The absolute value of the register amounts in the invoice's deposit credit history,
        /// counting only credits that belong to this service's employee.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [PersistentAlias("Abs(Invoice.DepositCreditHistoryItems[DepositCredit.Employee = ^.Employee].Sum(RegisterAmount))")]
        public decimal InvoiceEmployeeDeposits => Convert.ToDecimal(EvaluateAlias(nameof(InvoiceEmployeeDeposits)));
        /// <summary>
        /// Example: deposits of 100 and a share of 25 give 25.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [PersistentAlias("Floor(InvoiceEmployeeDeposits * (PercentageOfInvoiceSubtotal / 100m))")]
        public decimal UsedDepositAmount => Convert.ToDecimal(EvaluateAlias(nameof(UsedDepositAmount)));
        /// <summary>
        /// A positive Tip on the service wins. Otherwise it sums the tips recorded on this
        /// invoice's payments for the same employee.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [PersistentAlias("Iif(Tip > 0, Tip, [<PaymentTip>][Payment.<InvoicePayment>Invoice = ^.Invoice And Employee = ^.Employee].Sum(Amount))")]
        public decimal PaymentTips => Convert.ToDecimal(EvaluateAlias(nameof(PaymentTips)));
        /// <summary>
        /// The class-level appearance rule compares this value with CurrentLocationId() to grey out
        /// rows from other locations.
        /// </summary>
        [PersistentAlias("Location.Oid")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public Guid? LocationId => (Guid?)EvaluateAlias(nameof(LocationId));
        /// <summary>
        /// Unlike most setters, this one also runs during saving and skips only loading.
        /// LocationServiceType is looked up again for the new location, so the tax rate, pricing
        /// source and fixed price follow it.
        /// </summary>
        [Association("LocationService"), RuleRequiredField]
        public Location Location {
            get {
                return fLocation;
            }
            set {
                SetPropertyValue(nameof(Location), ref fLocation, value);
                if (!IsLoading) {
                    if (LocationServiceType is not null && LocationServiceType.Tax is not null) {
                        fServiceTaxRate = LocationServiceType.Tax.Rate;
                    }
                    else {
                        fServiceTaxRate = .0m;
                    }
                    UpdatePricingSource();
                    UpdateDefaultAmount(true);
                }
            }
        }
        #region Guardian and Customer Ages
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomerAgeOnServiceDate {
            get {
                // 0 when there is no customer or no start. Otherwise it is the age on the start
                // date, from Customer.GetAge.
                if (fCustomer is not null && fStartOn != DateTime.MinValue) {
                    return fCustomer.GetAge(fStartOn.Date);
                }
                return 0;
            }
        }
        /// <summary>
        /// When LocationServiceType is null, comparing with a null int? is false, so no guardian is
        /// required. Example: age 16 against a RequiredAge of 18 gives true.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public bool RequiresGuardian => CustomerAgeOnServiceDate < LocationServiceType?.RequiredAge;
        /// <summary>
        /// Required, and shown, only while RequiresGuardian is true.
        /// </summary>
        [RuleRequiredField(TargetCriteria = "RequiresGuardian")]
        [Appearance("ServiceGuardianDisabledWhenUnnecessary", AppearanceItemType = "ViewItem", Visibility = ViewItemVisibility.Hide, Criteria = "!RequiresGuardian")]
        public Customer Guardian {
            get { return fGuardian; }
            set {
                SetPropertyValue(nameof(Guardian), ref fGuardian, value);
            }
        }
        #endregion Guardian and Customer Ages
        #region Customer Satisfaction Ratings
        /// <summary>
        /// With NullValue(0), a rating of 0 is stored as a database null.
        /// </summary>
        [ImmediatePostData]
        [NullValue(0)]
        public int CustomerRating {
            get { return fCustomerRating; }
            set {
                SetPropertyValue(nameof(CustomerRating), ref fCustomerRating, value);
            }
        }
        [ImmediatePostData]
        [NullValue(0)]
        public int SatisfactionRating {
            get { return fSatisfactionRating; }
            set {
                SetPropertyValue(nameof(SatisfactionRating), ref fSatisfactionRating, value);
            }
        }
        #endregion Customer Satisfaction Ratings
        #region Convenience methods
        /// <summary>
        /// Offered for one or more selected services that are not yet Completed. Only Status
        /// changes here. Its effects, the EndOn rule and the wait list removal, happen on
        /// validation and save.
        /// </summary>
        [Action(Caption = "Complete Service",
            ToolTip = "Complete the service by setting the end time, rating the customer and confirming inventory usage. This action should only be executed by the employee that performed the service.",
            ImageName = "Action_Service_CompleteService",
            TargetObjectsCriteria = "[Status] != 'Completed'",
            SelectionDependencyType = MethodActionSelectionDependencyType.RequireMultipleObjects,
            Category = nameof(PredefinedCategory.RecordEdit))]
        public void SetServiceCompleted() {
            Status = ServiceStatus.Completed;
        }
        [Action(Caption = "Set End Time",
            ToolTip = "Set the service end time to now.",
            ImageName = "Action_Service_SetEndTime",
            TargetObjectsCriteria = "EndOn is null",
            SelectionDependencyType = MethodActionSelectionDependencyType.RequireMultipleObjects,
            Category = nameof(PredefinedCategory.RecordEdit))]
        public void SetEndOnTime() {
            // Seconds are zeroed, and the EndOn setter reprices Time pricing.
            EndOn = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
        }

        /// <summary>
        /// Refunds a fixed money amount as if it were one unit with no discount. locationPayback is
        /// always returned as 0.
        /// </summary>
        public static void GetRefundAmountsByAmount(Service service, decimal refundAmount, out decimal refundSubtotal, out decimal refundTaxAmount, out decimal refundTotalAmount, out decimal employeePayback, out decimal locationPayback) {
            // Every output starts at 0, so a null service returns zeros.
            refundTotalAmount = refundTaxAmount = refundSubtotal = 0;
            locationPayback = employeePayback = 0;
            if (service is null) { return; }
            // One unit at refundAmount with no discount. Example: a refundAmount of 50 gives a
            // subtotal of 50, and the total is that plus the tax from InvoiceItem.GetTaxAmount.
            refundSubtotal = GetSubtotal(refundAmount, 1, 0m);
            // The tax uses banker's rounding regardless of the location's tax rounding setting.
            refundTaxAmount = InvoiceItem.GetTaxAmount(refundSubtotal, service.ServiceTaxRate, MidpointRounding.ToEven);
            // Payback is computed with the service's current commission settings, treating
            // refundAmount as the unit price.
            GetPayoutAmounts(refundAmount, 1, service.LocationCommissionType, service.LocationCommissionPercent / 100, service.LocationCommissionDollar,
                service.EmployeeCommissionType, service.EmployeeCommissionPercent / 100, service.EmployeeCommissionDollar, 0m, service.CustomerDiscountPayoutAdjustmentType,
                out _, out employeePayback, out _);
            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }
        /// <summary>
        /// Works out what refunding refundQuantity units of a service returns to the customer and
        /// takes back from the employee. locationPayback is always returned as 0. Nothing is
        /// computed when the service is null, or when the quantity is not in (0, service.Quantity].
        /// </summary>
        public static void GetRefundAmountsByQuantity(Service service, double refundQuantity, out decimal refundSubtotal, out decimal refundTaxAmount, out decimal refundTotalAmount, out decimal employeePayback, out decimal locationPayback) {
            refundTotalAmount = refundTaxAmount = refundSubtotal = 0;
            locationPayback = employeePayback = 0;
            if (service is null) { return; }
            // The Cp values are the discount settings applied to the refunded units. The ManualCp
            // values feed the tier deduction further down. All start as no discount.
            DiscountType refundCpDiscountType = DiscountType.None;
            decimal refundCpPercent = 0;
            decimal refundCpDollar = 0;
            DiscountType refundManualCpDiscountType = DiscountType.None;
            decimal refundManualCpPercent = 0;
            decimal refundManualCpDollar = 0;

            // Holds the applied tier's StartQuantity when the tier path is taken, and stays 0
            // otherwise.
            double refundTierQuantity = 0;

            // A Percent discount type counts even when the percentage is 0, while a Dollar
            // discount type counts only when the amount is above 0.
            bool checkCustomerDiscount =
                    service.CustomerDiscountType == DiscountType.Dollar && service.CustomerDiscountDollar > 0 ||
                    service.CustomerDiscountType == DiscountType.Percent && service.CustomerDiscountPercent >= 0;

            // True only when the bulk tier is recalculated. Later steps use it to choose between
            // prorating a dollar discount and the tier adjustment.
            bool adjustCustomerDiscount = false;
            double tierQuantity = 0;
            double discountedTierQuantity = 0;
            double qtyRemainingInTier = 0;

            // Example with quantity 3: a refund of 0 or of 4 returns all zeros.
            if (refundQuantity <= 0 || refundQuantity > service.Quantity) {
                return;
            }

            if (checkCustomerDiscount) //This checks to see if there is a customer discount to deal with.
            {
                //if bulkDiscount was applied to this service, update it to match existing invoice BD, plus this refund
                if (service.AppliedBulkDiscountTier is not null && service.Invoice is not null) //This checks to see if there is a bulk discount to deal with.
                {
                    // The bulk tier is recomputed only when the refunded quantity already recorded
                    // equals this refund, or is larger than it. Otherwise the refund falls through
                    // to the plain discount handling below.
                    if (service.RefundedQuantity == refundQuantity || ((service.RefundedQuantity - refundQuantity) > 0 && service.RefundableQuantity >= 0))
                    {
                        adjustCustomerDiscount = true;
                        // Remembers where the applied tier starts, so the tier window can be
                        // recomputed as if this refund had been removed.
                        refundTierQuantity = service.AppliedBulkDiscountTier.StartQuantity;
                        // Returns three tier quantities for the invoice through out parameters.
                        // tierQuantity and discountedTierQuantity are used below.
                        CustomerInvoice.GetQuantityForServicesInBulkDiscountTier(
                           service.Invoice,
                           service.AppliedBulkDiscountTier,
                           out tierQuantity,
                           out discountedTierQuantity,
                           out qtyRemainingInTier);

                        // The current discount is copied twice: once as the refund's own discount
                        // and once, as the ManualCp values, for the tier deduction. Percentages
                        // stay whole here and are divided by 100 where they are used.
                        refundCpDiscountType = service.CustomerDiscountType;
                        refundCpPercent = service.CustomerDiscountPercent;
                        refundCpDollar = service.CustomerDiscountDollar;

                        refundManualCpDiscountType = service.CustomerDiscountType;
                        refundManualCpPercent = service.CustomerDiscountPercent;
                        refundManualCpDollar = service.CustomerDiscountDollar;
                    }
                }
                if (!adjustCustomerDiscount) {
                    if (service.AppliedBulkDiscountTier is null) {
                        refundCpDiscountType = service.CustomerDiscountType;
                        refundCpPercent = service.CustomerDiscountPercent;
                        refundCpDollar = service.CustomerDiscountDollar;
                    }
                    else {
                        // A service in a bulk tier that is not being recomputed refunds at full
                        // price, with no share of the bulk discount.
                        refundCpDiscountType = DiscountType.None;
                        refundCpPercent = 0;
                        refundCpDollar = 0;
                    }
                }
            }

            // The discount on the refunded units. CustomerDiscountPercent is a whole percentage,
            // so it is divided by 100 to get the fraction the helper expects.
            decimal refundDiscountAmount = DiscountHelper.GetDiscountAmount(service.Amount, refundQuantity, refundCpDiscountType, refundCpPercent / 100, refundCpDollar);

            //Correct for when this service was part of a bulk discount.
            if (refundCpDiscountType == DiscountType.Dollar && !adjustCustomerDiscount) {
                // A Dollar discount covers the whole line, so it is prorated per unit. Example: a
                // 30 discount on quantity 3 with 1 refunded gives 10.
                refundDiscountAmount = (refundDiscountAmount / (decimal)service.Quantity) * (decimal)refundQuantity;
            }

            // Example: amount 50 and 2 refunded units with a refund discount of 10 give a subtotal
            // of 90, which the tax is then based on.
            refundSubtotal = GetSubtotal(service.Amount, refundQuantity, refundDiscountAmount);
            refundTaxAmount = InvoiceItem.GetTaxAmount(refundSubtotal, service.ServiceTaxRate, MidpointRounding.ToEven);
            // The employee payback uses the same refund discount, charged as the service's payout
            // adjustment type says.
            GetPayoutAmounts(service.Amount, refundQuantity, service.LocationCommissionType, service.LocationCommissionPercent / 100, service.LocationCommissionDollar,
                service.EmployeeCommissionType, service.EmployeeCommissionPercent / 100, service.EmployeeCommissionDollar, refundDiscountAmount, service.CustomerDiscountPayoutAdjustmentType,
                out _, out employeePayback, out _);

            //Adjust the refund amount if this invoice was part of a bulk discount and the refund places it into another tier
            if (checkCustomerDiscount && adjustCustomerDiscount && tierQuantity > refundQuantity) {
                // Counts the discounted units left once the refund is taken out.
                double qtyAfterRefund = discountedTierQuantity - refundQuantity;
                double adjustedTierQty = 0;
                // The first quantity position after the tier start, once the refund is taken out.
                // Example: tierQuantity 5 and StartQuantity 2 gives 4.
                double adjustedTierStart = tierQuantity - refundTierQuantity + 1;
                double adjustedTierEnd = adjustedTierStart - qtyAfterRefund;

                // Example: tierQuantity 5, discountedTierQuantity 3, refund 2 and StartQuantity 2
                // give qtyAfterRefund 1, adjustedTierStart 4 and adjustedTierEnd 3. Since 5 - 2 is
                // not 0 and 2 < 3, adjustedTierQty is 2.
                if (tierQuantity - refundQuantity == 0) {
                    adjustedTierQty = refundQuantity;
                }
                else if (refundQuantity >= adjustedTierEnd) {
                    adjustedTierQty = adjustedTierEnd;
                }
                else if (refundQuantity < adjustedTierEnd) {
                    adjustedTierQty = refundQuantity;
                }
                else { adjustedTierQty = 0; }

                // Example: a refund discount of 10 on amount 50 with adjustedTierStart 4 gives 10
                // / 200 = 0.05, so the discount becomes 9.50.
                if (refundCpDiscountType == DiscountType.Dollar) {
                    decimal oldDiscountPercent = 0;
                    // Guards the division when the amount or the adjusted start is 0.
                    if ((service.Amount * (decimal)adjustedTierStart) > 0) {
                        oldDiscountPercent = refundDiscountAmount / (service.Amount * (decimal)adjustedTierStart);
                    }
                    if (oldDiscountPercent > 0) {
                        refundDiscountAmount = refundDiscountAmount - (refundDiscountAmount * oldDiscountPercent);
                    }
                }

                if (adjustedTierQty > 0) //Check to see if the refund was not comletely taken out of the new bulk discount.  Ex: Buy 2 get 3 at 10%-Refund 3 of 5- 2 are full price 3 at discount
                {
                    // Example: if the helper gives 25 for the whole tier, dividing by
                    // adjustedTierStart 4 gives 6.25 per position, and multiplying by
                    // adjustedTierQty 2 gives 12.50.
                    decimal refundBdDeductionFull = DiscountHelper.GetDiscountAmount(service.Amount, tierQuantity, refundManualCpDiscountType, refundManualCpPercent / 100, refundManualCpDollar);
                    refundBdDeductionFull = refundBdDeductionFull / ((decimal)adjustedTierStart);
                    refundBdDeductionFull = refundBdDeductionFull * (decimal)adjustedTierQty;

                    // The subtotal of the refunded units less this prorated tier deduction. The
                    // tier tax is then computed from it with ToEven rounding.
                    decimal tierSubtotal = CustomerInvoiceItem.GetSubtotal(service.Amount, refundQuantity, refundBdDeductionFull);
                    decimal tierTaxAmount = InvoiceItem.GetTaxAmount(tierSubtotal, service.ServiceTaxRate, MidpointRounding.ToEven);

                    // This sets refundSubtotal to tierSubtotal. It is written as a subtraction of
                    // the difference.
                    refundSubtotal = refundSubtotal - (refundSubtotal - tierSubtotal);
                    // Sets the tax to the tier tax, with the difference rounded to cents.
                    refundTaxAmount = refundTaxAmount - Math.Round(refundTaxAmount - tierTaxAmount, 2);

                    GetPayoutAmounts(service.Amount, refundQuantity, service.LocationCommissionType, service.LocationCommissionPercent / 100, service.LocationCommissionDollar,
                             service.EmployeeCommissionType, service.EmployeeCommissionPercent / 100, service.EmployeeCommissionDollar, refundDiscountAmount, service.CustomerDiscountPayoutAdjustmentType,
                             out _, out decimal tierEmployeeCommission, out _);
                    // The tier payback uses refundDiscountAmount, as possibly reduced above for
                    // Dollar discounts.
                    employeePayback = employeePayback - (employeePayback - tierEmployeeCommission);
                }
                else {
                    // Every refunded unit falls outside the discounted tier, so it is refunded
                    // undiscounted, with tax rounded by the location's rule.
                    refundSubtotal = GetSubtotal(service.Amount, refundQuantity, 0);
                    System.Enum.TryParse(service.LocationServiceType?.Tax?.MidpointRoundingType.ToString(), out MidpointRounding roundingType);
                    refundTaxAmount = GetTaxAmount(refundSubtotal, service.ServiceTaxRate, roundingType);
                    GetPayoutAmounts(service.Amount, refundQuantity, service.LocationCommissionType, service.LocationCommissionPercent / 100, service.LocationCommissionDollar,
                                     service.EmployeeCommissionType, service.EmployeeCommissionPercent / 100, service.EmployeeCommissionDollar, 0, service.CustomerDiscountPayoutAdjustmentType,
                                     out _, out decimal tierEmployeeCommission, out _);
                    // The payback is replaced outright by the undiscounted figure for the refunded
                    // units.
                    employeePayback = tierEmployeeCommission;
                }
            }
            // Subtotal plus tax, from whichever path set them.
            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }

        /// <summary>
        /// Splits one line into location, employee and remaining payouts. Commission inputs are
        /// fractions, not percentages: 0.40 means 40%. Example: amount 100, quantity 2, no
        /// discount, location 40% and employee Remainder gives location 80, employee 120 and
        /// remaining 0.
        /// </summary>
        public static void GetPayoutAmounts(decimal amount, double quantity, CommissionType locationCommissionType, decimal locationCommissionPercentCore, decimal locationCommissionAmount, CommissionType employeeCommissionType, decimal employeeCommissionPercentCore, decimal employeeCommssionAmount, decimal totalCustomerDiscountAmount, DiscountPayoutAdjustmentType discountPayoutAdjustmentType, out decimal locationPayout, out decimal employeePayout, out decimal remainingPayout) {
            // Every output starts at 0, so a side whose commission type is None gets 0 before any
            // discount adjustment.
            locationPayout = employeePayout = remainingPayout = 0;
            decimal subtotal = GetSubtotal(amount, quantity, totalCustomerDiscountAmount);
            // Despite its name, this holds the undiscounted line total (amount × quantity), which
            // is the base for the discount ratio below.
            decimal customerDiscountAmount = (amount * (decimal)quantity);
            // With Reduce, percent commissions are taken from the discounted subtotal. With any
            // other adjustment they are taken from the full line total, and the discount is
            // charged to one side further down.
            decimal customerDiscountPayoutAdjustment = discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Subtotal ? subtotal : GetSubtotal(amount, quantity, 0m);
            decimal discountPercentForPayoutCalculation = 0;
            // The discount as a share of the line total. A 20 discount on 200 gives 0.1. It stays
            // 0 when the line total is 0, so the division below never divides by zero.
            if (customerDiscountAmount > 0) { discountPercentForPayoutCalculation = totalCustomerDiscountAmount / customerDiscountAmount; }
            if (locationCommissionType == CommissionType.Dollar) {
                locationPayout = CommissionHelper.GetDollarCommissionAmount(locationCommissionAmount, quantity);
                // Under Reduce, a dollar commission shrinks by the same share the customer saved.
                // Example: a 30 draw with a 10% discount becomes 27.
                if (discountPercentForPayoutCalculation > 0 && discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Subtotal) {
                    locationPayout = locationPayout - (locationPayout * discountPercentForPayoutCalculation);
                }
            }
            else if (locationCommissionType == CommissionType.Percent) {
                // Percent commissions take their base from customerDiscountPayoutAdjustment: the
                // discounted subtotal under the Subtotal type, and the full line total otherwise.
                locationPayout = CommissionHelper.GetPercentCommissionAmount(customerDiscountPayoutAdjustment, locationCommissionPercentCore);
            }
            if (employeeCommissionType == CommissionType.Dollar) {
                employeePayout = CommissionHelper.GetDollarCommissionAmount(employeeCommssionAmount, quantity);
                if (discountPercentForPayoutCalculation > 0 && discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Subtotal) {
                    employeePayout = employeePayout - (employeePayout * discountPercentForPayoutCalculation);
                }
            }
            else if (employeeCommissionType == CommissionType.Percent) {
                employeePayout = CommissionHelper.GetPercentCommissionAmount(customerDiscountPayoutAdjustment, employeeCommissionPercentCore);
            }
            // With Location or Employee adjustment, that side absorbs the whole discount amount,
            // so its payout can drop below zero.
            if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Location) {
                locationPayout = locationPayout - totalCustomerDiscountAmount;
            }
            else if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Employee) {
                employeePayout = employeePayout - totalCustomerDiscountAmount;
            }

            // Example with Location adjustment: amount 100, quantity 2 and discount 20 give a
            // subtotal of 180. If the location's percent share comes to 80, it drops to 60. With
            // an employee Remainder, the employee gets 180 - 60 = 120, so the two payouts add up
            // to the subtotal.
            decimal subtotalAfterCommission = 0;
            // Both branches compute the same difference; the order of subtraction does not change
            // the result.
            if (locationPayout > employeePayout) {
                subtotalAfterCommission = subtotal - locationPayout - employeePayout;
            }
            else {
                subtotalAfterCommission = subtotal - employeePayout - locationPayout;
            }
            // Location is checked first, so when both sides are set to Remainder, location takes
            // all of the remainder and the employee gets 0. The setters of both commission types
            // prevent that combination during editing.
            if (locationCommissionType == CommissionType.Remainder) {
                locationPayout = subtotalAfterCommission;
                // The Location adjustment was already applied at the check above, so under
                // Remainder the discount is subtracted from location's share a second time.
                if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Location) {
                    locationPayout = locationPayout - totalCustomerDiscountAmount;
                }
                // Zeroing marks the remainder as claimed, so an employee Remainder after this gets
                // 0 and RemainingPayout is 0.
                subtotalAfterCommission = 0;
            }
            if (employeeCommissionType == CommissionType.Remainder) {
                employeePayout = subtotalAfterCommission;
                if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Employee) {
                    employeePayout = employeePayout - totalCustomerDiscountAmount;
                }
                subtotalAfterCommission = 0;
            }
            // Anything not claimed by a Remainder side is left as RemainingPayout. It is negative
            // when the fixed commissions exceed the subtotal.
            remainingPayout = subtotalAfterCommission;
        }


        /// <summary>
        /// Passes the stored fractions directly, and uses fTotalDiscount from the last
        /// UpdateSubtotal instead of computing the discount again.
        /// </summary>
        protected internal void UpdatePayouts() {
            GetPayoutAmounts(fAmount, fQuantity, fLocationCommissionType, fLocationCommissionPercentCore, fLocationCommissionDollar,
                fEmployeeCommissionType, fEmployeeCommissionPercentCore, fEmployeeCommissionDollar, fTotalDiscount, fCustomerDiscountPayoutAdjustmentType,
                out decimal locationPayout, out decimal employeePayout, out decimal remainingPayout);
            fLocationPayout = locationPayout;
            OnChanged(nameof(LocationPayout));
            fEmployeePayout = employeePayout;
            OnChanged(nameof(EmployeePayout));
            fRemainingPayout = remainingPayout;
            OnChanged(nameof(RemainingPayout));
        }
        #endregion Convenience methods
        /// <summary>
        /// Dynamic commission is recalculated here before payouts, so the tier from sales so far
        /// decides the rate that will be saved.
        /// </summary>
        protected override void OnSaving() {
            // After base.OnSaving, the steps run in a fixed order: dynamic commission, deferral,
            // payouts, invoice, referral credit, wait list and follow-up task.
            base.OnSaving();
            // updateDynamicCommission is false when this save comes from recalculating another
            // service, so the recalculation does not cascade further.
            if (fDynamicCommission is not null && fUseDynamicCommission && updateDynamicCommission && !IsDeleted) {
                // The period window for the tier: dateFrom starts the sum, and dateTo bounds only
                // the services updated below.
                DateTime dateTo;
                DateTime dateFrom;
                // Daily and DayForward compare sales within the location's open hours for the day.
                // Other modes use the location's weekly hours.
                if (fDynamicCommission.DynamicCommissionMode is DynamicCommissionMode.Day or DynamicCommissionMode.DayForward) {
                    // The day's window runs from the location's opening to its closing time on the
                    // start date. The sum still stops at this service's StartOn, not at dateTo.
                    dateFrom = fLocation.GetLocationOpenTimeForDate(fStartOn);
                    dateTo = fLocation.GetLocationCloseTimeForDate(fStartOn);
                }
                else {
                    fLocation.GetWeeklyHoursForDate(fStartOn, out dateFrom, out dateTo, true);
                }
                // Sums this employee's subtotals at the location from the start of the period up
                // to this service's start. This includes this service, because the query runs
                // inside the transaction.
                decimal subtotal = Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<Employee>(), CriteriaOperator.Parse("Services[Location.Oid = ? And (StartOn >= ? and StartOn <= ?)].Sum(Subtotal)", Location.Oid, dateFrom, fStartOn), new BinaryOperator(nameof(Oid), fEmployee.Oid)));
                // GetTierByAmount picks the tier for the summed subtotal. When it returns null, no
                // commission changes.
                DynamicCommissionTier dynamicCommissionTier = fDynamicCommission.GetTierByAmount(subtotal);
                if (dynamicCommissionTier is not null) {
                    SetEmployeeCommissionByDynamicCommissionTier(dynamicCommissionTier, true);
                    // In WeekToDate and Daily modes, the new tier is also applied to the
                    // employee's other services in the same period that use the same commission
                    // scheme. Those are marked not to recalculate again.
                    if (dynamicCommissionTier.DynamicCommission.DynamicCommissionMode == DynamicCommissionMode.WeekToDate || dynamicCommissionTier.DynamicCommission.DynamicCommissionMode == DynamicCommissionMode.Day) {
                        // DayForward and the other modes are not listed, so in those modes only
                        // this service gets the tier. The other services are visited in StartOn
                        // order, and this service is excluded by Oid.
                        foreach (Service service in Session.GetObjects(Session.GetClassInfo<Service>(), CriteriaOperator.Parse("Location.Oid = ? And Employee.Oid = ?  And (StartOn >= ? and StartOn <= ?) And Oid <> ? And DynamicCommission = ?", fLocation.Oid, fEmployee.Oid, dateFrom, dateTo, Oid, fDynamicCommission), new SortingCollection() { new SortProperty("StartOn", SortingDirection.Ascending) }, 0, 0, false, true)) {
                            service.SetEmployeeCommissionByDynamicCommissionTier(dynamicCommissionTier, false);
                        }
                    }
                }
            }
            // A deferred service is saved with no charge and no employee commission. Payouts are
            // recomputed right after this.
            if (fStatus == ServiceStatus.Deferred) {
                fAmount = 0;
                fEmployeeCommissionType = CommissionType.None;
            }
            // Payouts are recomputed on every save, even when nothing above changed, so the stored
            // payouts match the final amount and commission.
            UpdatePayouts();
            // The invoice is recalculated after payouts, so bulk discounts and the balance see
            // this service's final figures.
            if (fInvoice is not null && !fInvoice.IsDeleted) {
                fInvoice.CalculateBulkDiscountCodesForService(this);
                fInvoice.UpdateAmountsAndBalance();
            }
            // Referral credit is given once, when the service is first saved, and only while
            // ReferralCredit is still null. Both Customer and Location must be set, because they
            // are read here without a null check.
            if (Session.IsNewObject(this) && fLocation.ReferralCreditMode == ReferralCreditModeType.PerService && fReferralCredit is null && fCustomer.LocationContext?.ReferredBy is not null && fLocation.ReferralCreditAmount > 0 && fCustomer.LocationContext.ReferredBy.LocationContext is not null && !fCustomer.LocationContext.ReferredBy.LocationContext.IneligibleForPoints) {
                // The referrer is loaded by key in this session, so the new credit refers to an
                // object from the same session.
                fReferralCredit = new DepositCredit(Session) {
                    Location = fLocation,
                    Memo = "Referral Credit for Service",
                    Customer = Session.GetObjectByKey<Customer>(fCustomer.LocationContext.ReferredBy.Oid)
                };
                fReferralCredit.SetStartingBalance(fLocation.ReferralCreditAmount);
                fReferralCredit.SetDepositCreditType(DepositCreditType.Credit);
            }
            // When a service is Paid or Completed, one wait list item for the same customer and
            // employee is removed, provided its Persistent member is false. FindObject returns at
            // most one match.
            if (Status == ServiceStatus.Paid || Status == ServiceStatus.Completed) {
                if (Customer is not null && Employee is not null) {
                    var activeWaitListItem = Session.FindObject<WaitListItem>(new GroupOperator(GroupOperatorType.And,
                        new BinaryOperator(nameof(WaitListItem.Customer), Customer),
                        new BinaryOperator(nameof(WaitListItem.Employee), Employee),
                        new BinaryOperator("Persistent", false)));
                    if (activeWaitListItem is not null) {
                        activeWaitListItem.Delete();
                    }
                }
            }
            // A follow-up task is created only after an end time exists, and never twice, because
            // FollowUpTask is then set.
            if (fEndOn > DateTime.MinValue && fFollowUpTask is null) {
                CreateFollowUpTask();
            }
        }

        /// <summary>
        /// Checked only when both sides use Percent. Example: 60 and 45 make 105, and the save
        /// fails.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save,
                 CustomMessageTemplate = "Employee commission percentage and Location commission percentage can not total more than 100%",
                 TargetCriteria = "EmployeeCommissionType == 'Percent' AND LocationCommissionType == 'Percent'",
                 UsedProperties = "EmployeeCommissionPercent;LocationCommissionPercent")]
        protected bool ValidCommissionPercentages => LocationCommissionPercent + EmployeeCommissionPercent <= 100;

        #region Signatures (Not for Day By Day Calendar)
        /// <summary>
        /// Each signature has a displayed image and a hidden data array. All are delayed, so they
        /// load only when read.
        /// </summary>
        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] CustomerSignatureImage {get => GetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureImage));
            set => SetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureImage), value);}

        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public byte[] CustomerSignatureData {get => GetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureData));
            set => SetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureData), value);}

        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] EmployeeSignatureImage {get => GetDelayedPropertyValue<byte[]>(nameof(EmployeeSignatureImage));
            set => SetDelayedPropertyValue<byte[]>(nameof(EmployeeSignatureImage), value);}

        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public byte[] EmployeeSignatureData {get => GetDelayedPropertyValue<byte[]>(nameof(EmployeeSignatureData));
            set => SetDelayedPropertyValue<byte[]>(nameof(EmployeeSignatureData), value);}

        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] GuardianSignatureImage {get => GetDelayedPropertyValue<byte[]>(nameof(GuardianSignatureImage));
            set => SetDelayedPropertyValue<byte[]>(nameof(GuardianSignatureImage), value);}

        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public byte[] GuardianSignatureData {
            get => GetDelayedPropertyValue<byte[]>(nameof(GuardianSignatureData));
            set => SetDelayedPropertyValue<byte[]>(nameof(GuardianSignatureData), value);
        }
        #endregion Signatures
        /// <summary>
        /// DefaultProperty points here, so lookups and captions show the ToString text.
        /// </summary>
        public string Name => ToString();

        /// <summary>
        /// Produces "[short date] type name - customer full name". A missing type or customer
        /// leaves that part empty, and any exception falls back to the type's full name.
        /// </summary>
        public override string ToString() {
            try {
                string customerName = fCustomer is not null ? fCustomer.FullName : string.Empty;
                string date = fStartOn.ToShortDateString();
                string serviceType = fServiceType is not null ? ServiceType.Name : string.Empty;
                return $"[{date}] {serviceType} - {customerName}";
            }
            catch {
                return GetType().FullName;
            }
        }

        /// <summary>
        /// True for a new service, for a user in the Administrator role, or when the backdate
        /// permission is granted.
        /// </summary>
        private bool CanBackdate {
            get {
                bool currentUserIsAdmin = SecurityHelper.IsCurrentUserInRole("Administrator");
                bool backDatePermissionIsGranted = SecuritySystem.IsGranted(new BackdatePermissionRequest());
                bool isNewEntity = Session.IsNewObject(this);
                return isNewEntity || currentUserIsAdmin || backDatePermissionIsGranted;
            }
        }
        /// <summary>
        /// Both methods tie notes to ServiceNote: the type is reported here, and CreateZalnoRoNote
        /// builds one with Service set to this object.
        /// </summary>
        public Type GetZalnoRoNoteType() {
            return typeof(ServiceNote);
        }
        public ZalnoRoNote CreateZalnoRoNote(Session session) {
            return new ServiceNote(session) { Service = this };
        }
        /// <summary>
        /// Returns null for services.
        /// </summary>
        public static XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
            return null;
        }
    }
}
