/*
 * Defines the persistent link between an employee and a location. It also serves as the security
 * user that the location-scoped permission system logs in with. Each record holds per-location
 * data: employee number, pay, calendar flags, commission rates, time-clock options and a weekly
 * in/out schedule, plus the roles, notes and attachments. Identity and account state come from the
 * linked Employee: UserName is read from it, and its built-in flag locks editing and blocks
 * deletion. New records get defaults, an optional generated number and the default role in
 * AfterConstruction. The OnChanged override keeps each day's times cleared whenever that day's
 * flag is turned off.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The two uniqueness rules are checked on save. One allows only one record per Location,
    /// Employee and IsDeleted combination. The other keeps EmployeeNumber unique within a Location,
    /// but records with an empty number are skipped. Appearance rules disable every item when the
    /// linked employee is a built-in account, and disable AllowTipShare while UseTimeEntry is off.
    /// </summary>
    [ImageName("BO_Employee")]
    [EntityNumberSequenceId("employeeNumber")]
    [LocationContextCriteria("Location.Oid = CurrentLocationId()", Exclusions = "Employee_Locations_ListView;Location_Employees_ListView")]
    [DevExpress.Persistent.Validation.RuleCombinationOfPropertiesIsUnique(DevExpress.Persistent.Validation.DefaultContexts.Save, "Location;Employee;IsDeleted")]
    [DevExpress.Persistent.Validation.RuleCombinationOfPropertiesIsUnique("DevExpress.Persistent.Validation.RuleCombinationOfPropertiesIsUnique_ZalnoRo.ExpressApp.Module.Entities.LocationEmployee_EmployeeNumber", DevExpress.Persistent.Validation.DefaultContexts.Save, "EmployeeNumber;Location", SkipNullOrEmptyValues = true)]
    [Appearance("LocationEmployeeDisabledWhenBuiltIn", TargetItems = "*", Enabled = false, Criteria = "Employee is not null And Employee.IsBuiltInAccount")]
    [Appearance("AllowTipShareDisabled", TargetItems = "AllowTipShare", Criteria = "!UseTimeEntry", Enabled = false)]
    [CreatableItem(false)]
    
    public class LocationEmployee : BaseObject, IPermissionPolicyUser, ISecurityUserWithRoles, ICloneable, ISupportZalnoRoNotes
    {
        /// <summary>
        /// XPO needs the session constructor to load and create instances. Defaults for new objects
        /// are set in AfterConstruction, not here.
        /// </summary>
        public LocationEmployee(Session session) : base(session) { }

        private Employee fEmployee;

        /// <summary>
        /// The lookup offers only employees that are active, are not built-in accounts, and already
        /// have an active link to the current location.
        /// </summary>
        [Association("EmployeeLocation")]
        [DataSourceCriteria("[IsActive] = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True] And !IsBuiltInAccount")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Employee Employee
        {
            get { return fEmployee; }
            set { SetPropertyValue("Employee", ref fEmployee, value); }
        }
        // START - ISecurityUserWithRoles
        public string UserName
        {
            get
            {
                if (fEmployee != null) {
                    return fEmployee.UserName;
                }
                return null;
            }
        }
        private bool fIsActive;

        /// <summary>
        /// This link's own active flag, independent of Employee.IsActive, which is the flag
        /// ReleaseDate's appearance rule checks. AfterConstruction sets it to true.
        /// </summary>
        public bool IsActive
        {
            get { return fIsActive; }
            set { SetPropertyValue("IsActive", ref fIsActive, value); }
        }

        /// <summary>
        /// The explicit interface member builds a new list on each read and wraps it read-only, so
        /// callers of the interface cannot add or remove roles through it.
        /// </summary>
        IList<ISecurityRole> ISecurityUserWithRoles.Roles
        {
            get
            {
                IList<ISecurityRole> roles = new List<ISecurityRole>();
                // Every item in Roles is cast to ZalnoRoRole. The collection is typed that
                // way, so the cast matches every item.
                foreach (ZalnoRoRole role in Roles)
                {
                    roles.Add(role);
                }
                return new ReadOnlyCollection<ISecurityRole>(roles);
            }
        }
        // END - ISecurityUserWithRoles

        [Association("LocationEmployee")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get { return fLocation; }
            set { SetPropertyValue("Location", ref fLocation, value); }
        }


        private Location fLocation;
        private string fEmployeeNumber;
        /// <summary>
        /// Editable only when the location's generation type is 'Custom' and hidden when it is
        /// 'None'. With no location set, neither rule matches, so the field stays visible and
        /// editable.
        /// </summary>
        [Size(50)]
        [Appearance("LocationEmployeeNumberDisabled", Priority = 1, Enabled = false, Criteria = "Location is not null and Location.EntityNumberGenerationType <> 'Custom'")]
        [Appearance("LocationEmployeeNumberHidden", Priority = 2, Visibility = ViewItemVisibility.Hide, Criteria = "Location is not null and Location.EntityNumberGenerationType = 'None'")]
        public string EmployeeNumber
        {
            get { return fEmployeeNumber; }
            set { SetPropertyValue("EmployeeNumber", ref fEmployeeNumber, value); }
        }
        private decimal fHourlyRate;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyRate
        {
            get { return fHourlyRate; }
            set { SetPropertyValue("HourlyRate", ref fHourlyRate, value); }
        }
        private decimal fSalary;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Salary
        {
            get { return fSalary; }
            set { SetPropertyValue("Salary", ref fSalary, value); }
        }
        private string fJobTitle;
        [Size(50)]
        public string JobTitle
        {
            get { return fJobTitle; }
            set { SetPropertyValue("JobTitle", ref fJobTitle, value); }
        }
        /// <summary>
        /// Aggregated, so notes are edited as part of this object and removed with it when it is
        /// deleted.
        /// </summary>
        [Aggregated]
        [Association("LocationEmployeeNote")]
        public XPCollection<LocationEmployeeNote> Notes
        {
            get { return GetCollection<LocationEmployeeNote>("Notes"); }
        }

        #region CalendarProperties


        bool fUseCalendar;
        /// <summary>
        /// ImmediatePostData posts the change at once. The appearance rules on UseCloudCalendar,
        /// CloudCalendarIncludeCustomerInfo and CalendarIndex then re-evaluate without a save.
        /// </summary>
        [ImmediatePostData]
        public bool UseCalendar
        {
            get
            {
                return fUseCalendar;
            }
            set
            {
                SetPropertyValue<bool>("UseCalendar", ref fUseCalendar, value);
            }
        }

        bool fUseCloudCalendar;
        [ImmediatePostData]
        [Appearance("LocationEmployeeUseCloudCalenderWhenNotUseCalendar", Criteria = "!UseCalendar", Enabled = false)]
        public bool UseCloudCalendar
        {
            get
            {
                return fUseCloudCalendar;
            }
            set
            {
                SetPropertyValue<bool>("UseCloudCalendar", ref fUseCloudCalendar, value);
            }
        }

        bool fCloudCalendarIncludeCustomerInfo;
        /// <summary>
        /// Disabled unless both UseCalendar and UseCloudCalendar are on. Turning either flag off
        /// leaves the stored value unchanged.
        /// </summary>
        [ModelDefault("Caption", "Customer contact information visible in Cloud Calendar")]
        [Appearance("LocationEmployeeCloudCalendarIncludeCustomerInfoDisabledWhenNotUseCloudCalendar", Criteria = "!UseCloudCalendar or !UseCalendar", Enabled = false)]
        public bool CloudCalendarIncludeCustomerInfo
        {
            get
            {
                return fCloudCalendarIncludeCustomerInfo;
            }
            set
            {
                SetPropertyValue<bool>("CloudCalendarIncludeCustomerInfo", ref fCloudCalendarIncludeCustomerInfo, value);
            }
        }

        private DateTime fLastCloudCalendarUpload;
        /// <summary>
        /// Hidden from every view. The merge behavior tells XPO to ignore optimistic-locking
        /// conflicts on this member when merging, so a concurrent upload timestamp write does not
        /// fail a save of the other fields.
        /// </summary>
        [MergeCollisionBehavior(OptimisticLockingReadMergeBehavior.Ignore)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Browsable(false)]
        public DateTime LastCloudCalendarUpload
        {
            get { return fLastCloudCalendarUpload; }
            set { SetPropertyValue("LastCloudCalendarUpload", ref fLastCloudCalendarUpload, value); }
        }

        private int fCalendarIndex;
        [ModelDefault("Caption", "Calendar Order")]
        [Appearance("LocationEmployeeCalendarIndexDisabledWhenNotUseCalendar", Criteria = "!UseCalendar", Enabled = false)]
        public int CalendarIndex
        {
            get { return fCalendarIndex; }
            set { SetPropertyValue("CalendarIndex", ref fCalendarIndex, value); }
        }
        #endregion

        private bool fIsGuest;
        [ModelDefault("Caption", "Guest")]
        public bool IsGuest
        {
            get { return fIsGuest; }
            set { SetPropertyValue("IsGuest", ref fIsGuest, value); }
        }

        #region MerchandiseCommission
        private MerchandiseCommissionType fMerchandiseCommissionType;

        /// <summary>
        /// Posted immediately because the visibility of MerchandiseCommissionPercent and
        /// MerchandiseCommissionDollar depends on this value.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Retail Commission Type")]
        public MerchandiseCommissionType MerchandiseCommissionType
        {
            get { return fMerchandiseCommissionType; }
            set { SetPropertyValue("MerchandiseCommissionType", ref fMerchandiseCommissionType, value); }
        }

        /// <summary>
        /// The database column holds the percentage as a fraction. MerchandiseCommissionPercent is
        /// the non-persistent view that scales it by 100.
        /// </summary>
        [Persistent("MerchandiseCommissionPercent")]
        decimal fMerchandiseCommissionPercentCore;
        /// <summary>
        /// The range rule checks the scaled value, so the stored fraction stays within 0 to 1. For
        /// example, entering 15 stores 0.15, and reading returns 0.15 * 100 = 15. Shown only for
        /// the Percent and PercentMarkup types.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [ModelDefault("Caption", "Retail Commission Percentage")]
        [Appearance("LocationEmployeeMerchCommissionPercentHidden", Visibility = ViewItemVisibility.Hide, Criteria = "Not MerchandiseCommissionType in ('Percent', 'PercentMarkup')")]
        public decimal MerchandiseCommissionPercent
        {
            get { return fMerchandiseCommissionPercentCore * 100; }
            // The setter writes the field directly instead of calling SetPropertyValue. OnChanged
            // is raised by hand so views and the object's change tracking see the update.
            set { fMerchandiseCommissionPercentCore = value / 100; OnChanged("MerchandiseCommissionPercent"); }
        }
        private decimal fMerchandiseCommissionDollar;
        /// <summary>
        /// Shown only when MerchandiseCommissionType is 'Dollar'. It is kept in a separate field
        /// from the percentage, so switching types does not erase either value.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Retail Commission Amount")]
        [Appearance("LocationEmployeeMerchComissionDollarHidden", Visibility = ViewItemVisibility.Hide, Criteria = "MerchandiseCommissionType != 'Dollar'")]
        public decimal MerchandiseCommissionDollar
        {
            get { return fMerchandiseCommissionDollar; }
            set { SetPropertyValue("MerchandiseCommissionDollar", ref fMerchandiseCommissionDollar, value); }
        }
        private decimal fRecommendedDepositAmount;
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Recommended Deposit")]
        public decimal RecommendedDepositAmount
        {
            get { return fRecommendedDepositAmount; }
            set { SetPropertyValue("RecommendedDepositAmount", ref fRecommendedDepositAmount, value); }
        }
        /// <summary>
        /// Stored as a fraction under the column name given, in the same way as the retail
        /// commission. The property below converts to and from a 0–100 percentage.
        /// </summary>
        [Persistent("DepositCommissionPercent")]
        decimal fDepositCommissionPercentCore;
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange("RuleRange for LocationEmployee.DepositCommissionPercent", DefaultContexts.Save, 0, 100, "Value must be between 0 and 100.")]
        [ModelDefault("Caption", "Deposit Commission Percentage")]
        public decimal DepositCommissionPercent
        {
            // For example, a stored fraction of 0.075 reads as 7.5, and the save rule rejects
            // values outside 0–100.
            get { return fDepositCommissionPercentCore * 100; }
            set
            {
                fDepositCommissionPercentCore = value / 100;
                OnChanged("DepositCommissionPercent");
            }
        }

        /// <summary>
        /// Stored as a fraction. ForfeitDepositCommissionPercent exposes it multiplied by 100.
        /// </summary>
        [Persistent("ForfeitDepositCommissionPercent")]
        decimal fForfeitDepositCommissionPercentCore;
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange("RuleRange for LocationEmployee.ForfeitDepositCommissionPercent", DefaultContexts.Save, 0, 100, "Value must be between 0 and 100.")]
        [ModelDefault("Caption", "Forfeit Deposit Commission Percentage")]
        public decimal ForfeitDepositCommissionPercent
        {
            // Entering 50 stores 0.5. Reading multiplies back, giving 50.
            get { return fForfeitDepositCommissionPercentCore * 100; }
            set { fForfeitDepositCommissionPercentCore = value / 100; OnChanged("ForfeitDepositCommissionPercent"); }
        }

        private bool fAllowMerchandiseCommissionForOverriddenItems;
        [ModelDefault("Caption", "Allow overridden retail commission")]
        public bool AllowMerchandiseCommissionForOverriddenItems
        {
            get { return fAllowMerchandiseCommissionForOverriddenItems; }
            set { SetPropertyValue("AllowMerchandiseCommissionForOverriddenItems", ref fAllowMerchandiseCommissionForOverriddenItems, value); }
        }

        #endregion
        #region TimeClockSetting

        /// <summary>
        /// The class-level appearance rule makes this read-only whenever UseTimeEntry is false.
        /// </summary>
        private bool fAllowTipShare;
        [ModelDefault("Caption", "Eligible for Tip Share")]
        public bool AllowTipShare
        {
            get { return fAllowTipShare; }
            set { SetPropertyValue("AllowTipShare", ref fAllowTipShare, value); }
        }
        private DateTime fHireDate;
        public DateTime HireDate
        {
            get { return fHireDate; }
            set { SetPropertyValue("HireDate", ref fHireDate, value); }
        }
        private DateTime fReleaseDate;
        /// <summary>
        /// Disabled while the linked Employee is active, not while this record's own IsActive is
        /// true. It becomes editable once the employee is deactivated or when no employee is
        /// linked.
        /// </summary>
        [Appearance("LocationEmployeeReleaseDateDisabledWhenActive", Criteria = "Employee is not null and Employee.IsActive", Enabled = false)]
        public DateTime ReleaseDate
        {
            get { return fReleaseDate; }
            set { SetPropertyValue("ReleaseDate", ref fReleaseDate, value); }
        }
        private ScheduleGroup fScheduleGroup;
        [ModelDefault("Caption", "Rotating Schedule Group")]
        [ImmediatePostData]
        public ScheduleGroup ScheduleGroup
        {
            get { return fScheduleGroup; }
            set { SetPropertyValue("ScheduleGroup", ref fScheduleGroup, value); }
        }
        /// <summary>
        /// Posted immediately so that AllowTipShare's enabled state follows this flag at once. Its
        /// backing field is declared with the schedule fields below.
        /// </summary>
        [ModelDefault("Caption", "Enable clock-in/clock-out")]
        [ImmediatePostData]
        public bool UseTimeEntry
        {
            get { return fUseTimeEntry; }
            set { SetPropertyValue("UseTimeEntry", ref fUseTimeEntry, value); }
        }
        /// <summary>
        /// The alias lets queries and criteria use this member on the server. The getter runs the
        /// equivalent lookup in the session: Employee and Location match this record and there is
        /// no ClockOutDateTime. FindObject returns null when the employee is not clocked in here.
        /// </summary>
        [PersistentAlias("[<EmployeeTimeEntry>][Employee = ^.Employee.Oid And Location = ^.Location.Oid And ClockOutDateTime is null].Single()")]
        public EmployeeTimeEntry CurrentClockedInTimeEntry
        {
            get
            {
                return Session.FindObject<EmployeeTimeEntry>(new GroupOperator(
                    new BinaryOperator("Employee", fEmployee), new BinaryOperator("Location", fLocation),
                    CriteriaOperator.Parse("ClockOutDateTime is null")));
            }
        }
        #endregion

        #region TimeClockScheduling

        /// <summary>
        /// Each day has a flag and an in/out pair. The OnChanged override depends on these members
        /// following the InOn&lt;Day&gt;, &lt;Day&gt;In and &lt;Day&gt;Out naming exactly.
        /// </summary>
        private bool fUseTimeEntry;
        private bool fInOnSunday;
        private DateTime fSundayIn;
        private DateTime fSundayOut;
        private bool fInOnMonday;
        private DateTime fMondayIn;
        private DateTime fMondayOut;
        private bool fInOnTuesday;
        private DateTime fTuesdayIn;
        private DateTime fTuesdayOut;
        private bool fInOnWednesday;
        private DateTime fWednesdayIn;
        private DateTime fWednesdayOut;
        private bool fInOnThursday;
        private DateTime fThursdayIn;
        private DateTime fThursdayOut;
        private bool fInOnFriday;
        private DateTime fFridayIn;
        private DateTime fFridayOut;
        private bool fInOnSaturday;
        private DateTime fSaturdayIn;
        private DateTime fSaturdayOut;
        /// <summary>
        /// Posted immediately so the SundayIn and SundayOut editors enable or disable as soon as
        /// the box is toggled.
        /// </summary>
        [ImmediatePostData]
        public bool InOnSunday
        {
            get { return fInOnSunday; }
            set { SetPropertyValue("InOnSunday", ref fInOnSunday, value); }
        }
        /// <summary>
        /// Only the time of day is shown and edited ("t" format). The field is disabled while
        /// InOnSunday is off, and OnChanged resets it to DateTime.MinValue when the flag is
        /// cleared.
        /// </summary>
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeSundayInDisabled", Enabled = false, Criteria = "!InOnSunday")]
        public DateTime SundayIn
        {
            get { return fSundayIn; }
            set { SetPropertyValue("SundayIn", ref fSundayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeSundayOutDisabled", Enabled = false, Criteria = "!InOnSunday")]
        public DateTime SundayOut
        {
            get { return fSundayOut; }
            set { SetPropertyValue("SundayOut", ref fSundayOut, value); }
        }
        /// <summary>
        /// Posted immediately so the Monday time editors follow the flag. Unchecking it clears both
        /// times through OnChanged.
        /// </summary>
        [ImmediatePostData]
        public bool InOnMonday
        {
            get { return fInOnMonday; }
            set { SetPropertyValue("InOnMonday", ref fInOnMonday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeMondayInDisabled", Enabled = false, Criteria = "!InOnMonday")]
        public DateTime MondayIn
        {
            get { return fMondayIn; }
            set { SetPropertyValue("MondayIn", ref fMondayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeMondayOutDisabled", Enabled = false, Criteria = "!InOnMonday")]
        public DateTime MondayOut
        {
            get { return fMondayOut; }
            set { SetPropertyValue("MondayOut", ref fMondayOut, value); }
        }
        /// <summary>
        /// Posted immediately. Unchecking resets TuesdayIn and TuesdayOut to DateTime.MinValue.
        /// </summary>
        [ImmediatePostData]
        public bool InOnTuesday
        {
            get { return fInOnTuesday; }
            set { SetPropertyValue("InOnTuesday", ref fInOnTuesday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeTuesdayInDisabled", Enabled = false, Criteria = "!InOnTuesday")]
        public DateTime TuesdayIn
        {
            get { return fTuesdayIn; }
            set { SetPropertyValue("TuesdayIn", ref fTuesdayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeTuesdayOutDisabled", Enabled = false, Criteria = "!InOnTuesday")]
        public DateTime TuesdayOut
        {
            get { return fTuesdayOut; }
            set { SetPropertyValue("TuesdayOut", ref fTuesdayOut, value); }
        }
        /// <summary>
        /// Posted immediately. Unchecking resets WednesdayIn and WednesdayOut to DateTime.MinValue.
        /// </summary>
        [ImmediatePostData]
        public bool InOnWednesday
        {
            get { return fInOnWednesday; }
            set { SetPropertyValue("InOnWednesday", ref fInOnWednesday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeWednesdayInDisabled", Enabled = false, Criteria = "!InOnWednesday")]
        public DateTime WednesdayIn
        {
            get { return fWednesdayIn; }
            set { SetPropertyValue("WednesdayIn", ref fWednesdayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeWednesdayOutDisabled", Enabled = false, Criteria = "!InOnWednesday")]
        public DateTime WednesdayOut
        {
            get { return fWednesdayOut; }
            set { SetPropertyValue("WednesdayOut", ref fWednesdayOut, value); }
        }
        /// <summary>
        /// Posted immediately. Unchecking resets ThursdayIn and ThursdayOut to DateTime.MinValue.
        /// </summary>
        [ImmediatePostData]
        public bool InOnThursday
        {
            get { return fInOnThursday; }
            set { SetPropertyValue("InOnThursday", ref fInOnThursday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeThursdayInDisabled", Enabled = false, Criteria = "!InOnThursday")]
        public DateTime ThursdayIn
        {
            get { return fThursdayIn; }
            set { SetPropertyValue("ThursdayIn", ref fThursdayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeThursdayOutDisabled", Enabled = false, Criteria = "!InOnThursday")]
        public DateTime ThursdayOut
        {
            get { return fThursdayOut; }
            set { SetPropertyValue("ThursdayOut", ref fThursdayOut, value); }
        }
        /// <summary>
        /// Posted immediately. Unchecking resets FridayIn and FridayOut to DateTime.MinValue.
        /// </summary>
        [ImmediatePostData]
        public bool InOnFriday
        {
            get { return fInOnFriday; }
            set { SetPropertyValue("InOnFriday", ref fInOnFriday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeFridayInDisabled", Enabled = false, Criteria = "!InOnFriday")]
        public DateTime FridayIn
        {
            get { return fFridayIn; }
            set { SetPropertyValue("FridayIn", ref fFridayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeFridayOutDisabled", Enabled = false, Criteria = "!InOnFriday")]
        public DateTime FridayOut
        {
            get { return fFridayOut; }
            set { SetPropertyValue("FridayOut", ref fFridayOut, value); }
        }
        /// <summary>
        /// Posted immediately. Unchecking resets SaturdayIn and SaturdayOut to DateTime.MinValue.
        /// </summary>
        [ImmediatePostData]
        public bool InOnSaturday
        {
            get { return fInOnSaturday; }
            set { SetPropertyValue("InOnSaturday", ref fInOnSaturday, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeSaturdayInDisabled", Enabled = false, Criteria = "!InOnSaturday")]
        public DateTime SaturdayIn
        {
            get { return fSaturdayIn; }
            set { SetPropertyValue("SaturdayIn", ref fSaturdayIn, value); }
        }
        [ModelDefault("DisplayFormat", "t")]
        [ModelDefault("EditMask", "t")]
        [Appearance("LocationEmployeeSaturdayOutDisabled", Enabled = false, Criteria = "!InOnSaturday")]
        public DateTime SaturdayOut
        {
            get { return fSaturdayOut; }
            set { SetPropertyValue("SaturdayOut", ref fSaturdayOut, value); }
        }

        #endregion


        /// <summary>
        /// Many-to-many with roles through an intermediate table named after the association. It is
        /// hidden from the UI and must not be empty on save. Both interface Roles members read from
        /// this collection.
        /// </summary>
        [Association("LocationUserRole", UseAssociationNameAsIntermediateTableName = true)]
        [RuleRequiredField(DefaultContexts.Save)]
        [Browsable(false)]
        public XPCollection<ZalnoRoRole> Roles
        {
            get { return GetCollection<ZalnoRoRole>("Roles"); }
        }

        /// <summary>
        /// XPO calls this once for a newly created object, not when an existing one is loaded.
        /// Defaults placed here therefore never overwrite stored data.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Number generation runs only for an authenticated user, because the target location
            // comes from the signed-in user's current location id.
            if (SecuritySystem.IsAuthenticated == true)
            {
                Location userLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                // The incremental number is computed before the switch. Only the Incremental case
                // assigns it. For None and Custom the number stays empty, and for Custom the user
                // types it in.
                string employeeNumber = ZalnoRo.ExpressApp.Module.Helpers.EntityHelper.GenerateEntityNumberIncremental<LocationEmployee>(Session);
                
                switch(userLocation.EntityNumberGenerationType)
                {
                    case EntityNumberGenerationType.None:
                        break;
                    case EntityNumberGenerationType.Incremental:
                        EmployeeNumber = employeeNumber;
                        break;
                    case EntityNumberGenerationType.Custom:
                        break;
                    default:
                        break;
                }
            }

            // These defaults are written to the fields directly, bypassing SetPropertyValue. No
            // change notifications or OnChanged handling fire for them during construction.
            fUseCalendar = true;
            fUseCloudCalendar = false;
            fIsActive = true;
            fIsGuest = false;

            // Every new record starts with a role whose IsDefaultRole is true. FindObject returns
            // the first such role found, so this helps satisfy the required-Roles rule on save.
            Roles.Add(Session.FindObject<ZalnoRoRole>(new BinaryOperator("IsDefaultRole", true)));
        }

        /// <summary>
        /// Throws before deletion goes ahead when the linked employee is a built-in account. The
        /// exception stops the delete, so such links cannot be removed through this object.
        /// </summary>
        protected override void OnDeleting()
        {
            if (fEmployee != null && fEmployee.IsBuiltInAccount)
            {
                throw new REV23DesktopInvalidOperationException("Built-in accounts cannot be deleted.");
            }
        }

        /// <summary>
        /// The base call runs first so normal change tracking happens before the schedule cleanup.
        /// Setting &lt;Day&gt;In and &lt;Day&gt;Out re-enters this method, but those names do not
        /// start with "InOn", so there is no further cleanup.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            if (propertyName.StartsWith("InOn"))
            {
                try
                {
                    // A non-bool newValue throws in this cast. It is caught below and its message
                    // written to the console, so the property change itself still stands.
                    bool isChecked = (bool)newValue;
                    // Strips the prefix to get the day. For example, "InOnFriday" gives "Friday",
                    // and the following lines then set "FridayIn" and "FridayOut".
                    string dayName = propertyName.Remove(0, "InOn".Length);

                    // Only clearing the flag resets the times. Checking it leaves whatever times
                    // are stored.
                    if (isChecked == false)
                    {
                        SetMemberValue(dayName + "In", DateTime.MinValue);
                        SetMemberValue(dayName + "Out", DateTime.MinValue);
                    }
                }
                catch (Exception oops)
                {
                    Console.WriteLine(oops.Message);
                }
            }
        }

        #region IPermissionPolicyUser Members

        /// <summary>
        /// OfType is evaluated lazily and yields only the roles that implement
        /// IPermissionPolicyRole, skipping any others in the collection.
        /// </summary>
        IEnumerable<IPermissionPolicyRole> IPermissionPolicyUser.Roles
        {
            get { return Roles.OfType<IPermissionPolicyRole>(); }
        }
        #endregion


        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are duplicated, while reference
        /// fields such as the Employee, Location and ScheduleGroup objects are shared with the
        /// source instance.
        /// </summary>
        public object Clone()
        {
            LocationEmployee clone = (LocationEmployee)MemberwiseClone();
            return clone;
        }

        /// <summary>
        /// Tells note-handling code which note class belongs to this entity, matching the type that
        /// CreateZalnoRoNote builds.
        /// </summary>
        public Type GetZalnoRoNoteType()
        {
            return typeof(LocationEmployeeNote);
        }

        /// <summary>
        /// The note is created in the session passed in, not necessarily this object's session. It
        /// is linked back through its LocationEmployee property, which places it in this object's
        /// Notes association.
        /// </summary>
        public ZalnoRoNote CreateZalnoRoNote(Session session)
        {
            return new LocationEmployeeNote(session) { LocationEmployee = this };
        }

        /// <summary>
        /// Always returns null. Callers receive no collection of notes to display when this object
        /// is opened.
        /// </summary>
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session)
        {
            return null;
        }

        /// <summary>
        /// Aggregated like Notes, so attachments are edited with this object and deleted along with
        /// it.
        /// </summary>
        [Association("LocationEmployeeFileAttachments")]
        [Aggregated]
        public XPCollection<LocationEmployeeFileAttachment> Attachments
        {
            get { return GetCollection<LocationEmployeeFileAttachment>("Attachments"); }
        }
    }
}
