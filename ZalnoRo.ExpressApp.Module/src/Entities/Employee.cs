/*
 * Defines a persisted employee record that is also the application's security user: username,
 * password, active flag and role lookups all go through an internal UserImpl helper. Each employee
 * links to locations through LocationEmployee records. LocationContext picks the link for the
 * current location, and Roles takes its roles from that link when one exists. A new employee
 * created while someone is logged on gets a link to the current location at once. Saving the
 * employee also saves that link. Deleting it first marks it inactive, and built-in accounts cannot
 * be deleted at all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // The list is filtered to employees linked to the current location that are not service
    // accounts. Built-in accounts are read-only and cannot be deleted. Inactive rows are greyed
    // out. Per-location fields are disabled or hidden according to values on the LocationContext
    // link, such as commission type, number generation type, calendar use and which weekdays are
    // worked.
    [NavigationItem]
    [VisibleInReports(true)]
    [ImageName("BO_Employee")]
    [LocationContextCriteria("Locations[Location.Oid = CurrentLocationId()] And IsServiceAccount = 'False'", Exclusions = "Employee_LookupListView_Import")]
    [DeleteObjectConfirmation("Employee {0}", "{0} employees", "Employee will be deleted.", null, "EMPLOYEE")]
    [Appearance("EmployeeDisabledWhenBuiltIn", TargetItems = "*", Enabled = false, Criteria = "IsBuiltInAccount")]
    [Appearance("EmployeeDeleteActionDisabledWhenBuiltIt", AppearanceItemType = "Action", TargetItems = "Delete", Enabled = false, Criteria = "IsBuiltInAccount")]
    [Appearance("EmployeeDisabled", TargetItems = "*", FontColor = "InactiveCaption", Criteria = "IsActive = False", Context = "ListView")]
    [Appearance("EmployeeMerchCommissionPercentHidden", TargetItems = "LocationContext.MerchandiseCommissionPercent", Visibility = ViewItemVisibility.Hide, Criteria = "Not LocationContext.MerchandiseCommissionType in ('Percent', 'PercentMarkup')")]
    [Appearance("EmployeeMerchCommissionDollarHidden", TargetItems = "LocationContext.MerchandiseCommissionDollar", Visibility = ViewItemVisibility.Hide, Criteria = "LocationContext.MerchandiseCommissionType != 'Dollar'")]
    [Appearance("EmployeeNumberDisabled", TargetItems = "LocationContext.EmployeeNumber", Enabled = false, Criteria = "LocationContext.Location.EntityNumberGenerationType <> 'Custom'", Priority = 1)]
    [Appearance("EmployeeNumberHidden", TargetItems = "LocationContext.EmployeeNumber", Visibility = ViewItemVisibility.Hide, Criteria = "LocationContext.Location.EntityNumberGenerationType = 'None'", Priority = 2, Context = "Any")]
    [Appearance("EmployeeCalendarIndexDisabledWhenNotUseCalendar", TargetItems = "LocationContext.CalendarIndex", Enabled = false, Criteria = "!LocationContext.UseCalendar")]
    [Appearance("EmployeeUseCloudCalendarDisabledWhenNotUseCalendar", TargetItems = "LocationContext.UseCloudCalendar", Enabled = false, Criteria = "!LocationContext.UseCalendar")]
    [Appearance("EmployeeCloudCalendarIncludeCustomerInfoDisabledWhenNotUseCloudCalendar", TargetItems = "LocationContext.CloudCalendarIncludeCustomerInfo", Enabled = false, Criteria = "!LocationContext.UseCloudCalendar or !LocationContext.UseCalendar")]
    [Appearance("EmployeeInOutSundayDisabled", TargetItems = "LocationContext.SundayIn;LocationContext.SundayOut", Enabled = false, Criteria = "!LocationContext.InOnSunday")]
    [Appearance("EmployeeInOutMondayDisabled", TargetItems = "LocationContext.MondayIn;LocationContext.MondayOut", Enabled = false, Criteria = "!LocationContext.InOnMonday")]
    [Appearance("EmployeeInOutTuesdayDisabled", TargetItems = "LocationContext.TuesdayIn;LocationContext.TuesdayOut", Enabled = false, Criteria = "!LocationContext.InOnTuesday")]
    [Appearance("EmployeeInOutWednesdayDisabled", TargetItems = "LocationContext.WednesdayIn;LocationContext.WednesdayOut", Enabled = false, Criteria = "!LocationContext.InOnWednesday")]
    [Appearance("EmployeeInOutThursdayDisabled", TargetItems = "LocationContext.ThursdayIn;LocationContext.ThursdayOut", Enabled = false, Criteria = "!LocationContext.InOnThursday")]
    [Appearance("EmployeeInOutFridayDisabled", TargetItems = "LocationContext.FridayIn;LocationContext.FridayOut", Enabled = false, Criteria = "!LocationContext.InOnFriday")]
    [Appearance("EmployeeInOutSaturdayDisabled", TargetItems = "LocationContext.SaturdayIn;LocationContext.SaturdayOut", Enabled = false, Criteria = "!LocationContext.InOnSaturday")]
    [Appearance("EmployeeAllowTipShareDisabled", TargetItems = "LocationContext.AllowTipShare", Enabled = false, Criteria = "!LocationContext.UseTimeEntry")]
    public class Employee : ZalnoRoPerson, IResource, ISecurityUser, IAuthenticationStandardUser, IPermissionPolicyUser, ISecurityUserWithRoles, ISupportZalnoRoNotes
    {
        #region Security Fields
        // Holds the username, password, active flag and change-password flag; the matching
        // properties below read and write through it instead of their own fields.
        private UserImpl user;
        private bool fIsBuiltInAccount;
        private bool fIsServiceAccount;
        #endregion

        // Cache for LocationContext; it stays null until a link for the current location is found.
        private LocationEmployee locationContext;
        private bool fRequireScheduledPasswordChange;
        private int fPasswordExpirationDays;
        private DateTime fPasswordLastChangedOn;
        // The colour is stored as one ARGB integer in a column named Color, while the Color
        // property itself is not persisted.
        [PersistentAttribute("Color")]
        private int fColor;
        private bool fAppointmentsVisibleAtAnyLocation;
        // Cache for Roles, filled on first access and kept for the life of this object.
        private XPCollection<ZalnoRoRole> roles;

        public Employee(Session session) : base(session)
        {
            // Created in the constructor so it is ready both for new objects and for objects
            // loaded from the database.
            user = new UserImpl(this);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // A random pastel colour is the default display colour (used for OleColor below). The
            // password starts out with no scheduled change and a 30-day expiry.
            Color = ColorHelper.GetRandomPastelColor();
            RequireScheduledPasswordChange = false;
            PasswordExpirationDays = 30;
            IsBuiltInAccount = false;
            // The link can only be made while a user is logged on, because the current location
            // comes from the security system.
            if (SecuritySystem.IsAuthenticated)
            {
                // The link is tied to both this employee and the current location, so
                // LocationContext and Roles can find it before anything is saved.
                LocationEmployee locationEmployee = new LocationEmployee(Session);
                locationEmployee.Employee = this;
                locationEmployee.Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            }
        }

        #region Security Methods/Properties
        // Built-in accounts are locked by the appearance rules on the class, and OnDeleting
        // refuses to delete them.
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool IsBuiltInAccount
        {
            get => fIsBuiltInAccount;
            set => SetPropertyValue(nameof(IsBuiltInAccount), ref fIsBuiltInAccount, value);
        }

        // Service accounts are left out of the class's location filter, and when they have no
        // location link Roles gives them the Administrator role.
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool IsServiceAccount
        {
            get => fIsServiceAccount;
            set => SetPropertyValue(nameof(IsServiceAccount), ref fIsServiceAccount, value);
        }

        // Delayed means the image bytes are loaded only when this property is first read, not with
        // the rest of the employee.
        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] DisplayImage
        {
            get => GetDelayedPropertyValue<byte[]>("DisplayImage");
            set => SetDelayedPropertyValue("DisplayImage", value);
        }

        // The alias lets queries and criteria reach the current location's link in the database.
        // The getter gets the same link by searching the loaded Locations collection in memory,
        // and ExpandObjectMembers shows the link's fields inline in this object's views.
        [ImmediatePostData]
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [PersistentAlias("[<LocationEmployee>][Employee = ^.Oid And Location = CurrentLocationId()].Single()")]
        public LocationEmployee LocationContext
        {
            get
            {
                // Not searched when nobody is logged on, so the result is null in that case. A
                // search that finds nothing leaves the cache null, and the next read searches
                // again.
                if (locationContext == null && SecuritySystem.IsAuthenticated)
                {
                    // Links whose Location is null are skipped by the null-conditional check. If
                    // several links match, the first is used.
                    locationContext = Locations.Where(x => x.Location?.Oid == (Guid)ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
                }
                return locationContext;
            }
        }

        [Association("EmployeeAppointment", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<Appointment> Appointments => GetCollection<Appointment>(nameof(Appointments));

        // Aggregated: the LocationEmployee links belong to this employee and are edited as part of
        // it. The list is hidden in the detail view when one location or fewer is licensed.
        [Association("EmployeeLocation")]
        [Aggregated]
        [Appearance("EmployeeLocationsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationEmployee> Locations => GetCollection<LocationEmployee>(nameof(Locations));

        [Association("EmployeeService")]
        public XPCollection<Service> Services => GetCollection<Service>(nameof(Services));

        [Association("EmployeeCustomerInvoiceItem")]
        public XPCollection<CustomerInvoiceItem> CustomerInvoiceItems => GetCollection<CustomerInvoiceItem>(nameof(CustomerInvoiceItems));

        [Association("EmployeeCustomerInvoiceSpecialOrderItem")]
        public XPCollection<CustomerInvoiceSpecialOrderItem> CustomerInvoiceSpecialOrderItems => GetCollection<CustomerInvoiceSpecialOrderItem>(nameof(CustomerInvoiceSpecialOrderItems));

        [Association("EmployeeServiceType")]
        [Aggregated]
        public XPCollection<EmployeeServiceType> ServiceTypes => GetCollection<EmployeeServiceType>(nameof(ServiceTypes));

        [Association("EmployeeTask", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<ZalnoRoTask> Tasks => GetCollection<ZalnoRoTask>(nameof(Tasks));

        [Association("EmployeeReturnRefundHistoryItem")]
        public XPCollection<ReturnRefundHistoryItem> ReturnRefundHistoryItems => GetCollection<ReturnRefundHistoryItem>(nameof(ReturnRefundHistoryItems));

        [Association("EmployeePayout")]
        public XPCollection<Payout> Payouts => GetCollection<Payout>(nameof(Payouts));

        [Association("EmployeeDepositCredit")]
        public XPCollection<DepositCredit> DepositsCredits => GetCollection<DepositCredit>(nameof(DepositsCredits));

        [Association("EmployeeDepositCreditHistoryItems")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInReports(true)]
        public XPCollection<DepositCreditHistoryItem> DepositsCreditHistoryItems => GetCollection<DepositCreditHistoryItem>(nameof(DepositsCreditHistoryItems));

        [Association("EmployeeTip")]
        public XPCollection<PaymentTip> Tips => GetCollection<PaymentTip>(nameof(Tips));

        // When a property whose name starts with "InOn" is switched off, the matching In and Out
        // time members are reset.
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // Skipped while loading from the database, so stored values are not changed just by
            // reading them.
            if (!IsLoading && propertyName.StartsWith("InOn"))
            {
                try
                {
                    // A non-boolean new value or a missing In/Out member throws here. The empty
                    // catch swallows it, and then nothing is reset.
                    bool fieldOn = (bool)newValue;
                    // Turns "InOnMonday" into "Monday", from which the member names "MondayIn" and
                    // "MondayOut" are built.
                    string memberBeingSet = propertyName.Remove(0, "InOn".Length);
                    if (!fieldOn)
                    {
                        // DateTime.MinValue stands for no time set.
                        SetMemberValue(memberBeingSet + "In", DateTime.MinValue);
                        SetMemberValue(memberBeingSet + "Out", DateTime.MinValue);
                    }
                }
                catch { }
            }
        }

        #region IUser and ISecurityUser
        // Stored in the database but hidden from the UI; the value lives in UserImpl.
        [Persistent, Browsable(false)]
        [Size(256)]
        string StoredPassword
        {
            get => user.StoredPassword;
            set
            {
                user.StoredPassword = value;
                OnChanged(nameof(StoredPassword));
                // Every assignment, including loading from the database, sets the change date to
                // the current local time.
                PasswordLastChangedOn = DateTime.Now;
            }
        }

        // ImmediatePostData sends the change at once, so the appearance rule on
        // PasswordExpirationDays can show or hide that field straight away.
        [ImmediatePostData]
        [ModelDefault("Caption", "Require a scheduled password change")]
        public bool RequireScheduledPasswordChange
        {
            get => fRequireScheduledPasswordChange;
            set => SetPropertyValue(nameof(RequireScheduledPasswordChange), ref fRequireScheduledPasswordChange, value);
        }

        // Hidden unless a scheduled change is required. Saving fails when the value is zero or
        // negative.
        [Appearance("PasswordExpirationDaysHidden", Visibility = ViewItemVisibility.Hide, Criteria = "!RequireScheduledPasswordChange")]
        [ModelDefault("Caption", "Expire the password after this many days")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        public int PasswordExpirationDays
        {
            get => fPasswordExpirationDays;
            set => SetPropertyValue(nameof(PasswordExpirationDays), ref fPasswordExpirationDays, value);
        }

        // Set only by the StoredPassword setter.
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime PasswordLastChangedOn
        {
            get => fPasswordLastChangedOn;
            set => SetPropertyValue(nameof(PasswordLastChangedOn), ref fPasswordLastChangedOn, value);
        }

        // Kept in UserImpl, so OnChanged is raised by hand so that bindings and the persistence
        // layer see the change. It is also set to false by OnDeleting.
        [ModelDefault("Caption", "Active")]
        [ImmediatePostData]
        public bool IsActive
        { 
            get => user.IsActive; 
            set
            {
                user.IsActive = value;
                OnChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// Gets or sets the username. It is also used for authentication.
        /// </summary>
        [Size(128)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValueAttribute(DefaultContexts.Save)]
        public string UserName
        {
            get => user.UserName;
            set
            {
                user.UserName = value;
                OnChanged(nameof(UserName));
            }
        }

        // Used as the resource caption and always mirrors UserName; assignments are ignored.
        [Browsable(false)]
        public string Caption
        {
            get => UserName;
            set { }
        }

        [Browsable(false)]
        public object Id => Oid;

        // The display colour converted to OLE colour format, worked out from the stored ARGB
        // integer on every read.
        [Browsable(false)]
        public int OleColor => ColorTranslator.ToOle(System.Drawing.Color.FromArgb(fColor));

        // Converts between Color and the stored ARGB integer. Setting it raises a change
        // notification for Color, which marks the object as modified.
        [NonPersistent]
        [ModelDefault("Caption", "Display Color")]
        public System.Drawing.Color Color
        {
            get => System.Drawing.Color.FromArgb(fColor);
            set => SetPropertyValue(nameof(Color), ref fColor, value.ToArgb());
        }

        // Hidden in the detail view when one location or fewer is licensed.
        [ModelDefault("Caption", "Appointments visible at all user's studios")]
        [Appearance("AppointmentsVisibleAtAnyLocationHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public bool AppointmentsVisibleAtAnyLocation
        {
            get => fAppointmentsVisibleAtAnyLocation;
            set => SetPropertyValue(nameof(AppointmentsVisibleAtAnyLocation), ref fAppointmentsVisibleAtAnyLocation, value);
        }

        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public byte[] SignatureImage
        {
            get => GetDelayedPropertyValue<byte[]>("SignatureImage");
            set => SetDelayedPropertyValue("SignatureImage", value);
        }

        // Stored through UserImpl's ChangePasswordAfterLogon flag.
        [ModelDefault("Caption", "Require a password change on next log on")]
        public bool ChangePasswordOnFirstLogon
        {
            get => user.ChangePasswordAfterLogon;
            set
            {
                user.ChangePasswordAfterLogon = value;
                OnChanged(nameof(ChangePasswordOnFirstLogon));
            }
        }

        // Both password methods hand the work to UserImpl.
        public bool ComparePassword(string password) => user.ComparePassword(password);

        public void SetPassword(string password) => user.SetPassword(password);
        #endregion

        // Saves the current location's link together with the employee, which includes a link
        // created in AfterConstruction. Nothing extra is saved when LocationContext is null.
        protected override void OnSaving()
        {
            base.OnSaving();

            LocationContext?.Save();
        }

        protected override void OnDeleting()
        {
            // The check happens before anything is changed, so a built-in account is never marked
            // inactive here.
            if (fIsBuiltInAccount)
            {
                throw new REV23DesktopInvalidOperationException("Built-in accounts cannot be deleted.");
            }

            // Disable the item instead of deleting it to prevent issues with orphaned entity type history items.
            IsActive = false;

            base.OnDeleting();
        }

        // Copies Roles into a read-only list of ISecurityRole for the security interfaces.
        protected virtual IEnumerable<ISecurityRole> GetSecurityRoles()
        {
            IList<ISecurityRole> roles = new List<ISecurityRole>();

            foreach(ZalnoRoRole role in Roles)
            { 
                roles.Add(role);
            }
            return new ReadOnlyCollection<ISecurityRole>(roles);
        }

        // The save rule applies only to active employees: an inactive one may be saved without
        // roles.
        [RuleRequiredField("SecuritySystemUser_Roles_RuleRequiredField", DefaultContexts.Save, TargetCriteria = "IsActive=True", CustomMessageTemplate = "An active user must have at least one role assigned")]
        public XPCollection<ZalnoRoRole> Roles
        {
            get
            {
                // Looks for the current location's link in this session, using InTransaction so
                // that unsaved links are found too. If the link is found, its own Roles collection
                // is returned directly, so changes to it change the link's roles.
                if (roles == null)
                {
                    // Check for associated custom roles
                    LocationEmployee locationEmployee = Session.FindObject<LocationEmployee>(PersistentCriteriaEvaluationBehavior.InTransaction, new GroupOperator(
                        new BinaryOperator(nameof(LocationEmployee.Location), Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId)),
                        new BinaryOperator(nameof(LocationEmployee.Employee), this)));

                    if (locationEmployee != null)
                    {
                        roles = locationEmployee.Roles;
                    }
                    else
                    {
                        // Service accounts with no link for the current location get a collection
                        // holding only the role named "Administrator".
                        if (IsServiceAccount)
                        {
                            // LoadingEnabled = false keeps the collection from querying the
                            // database, so it holds only the objects added here.
                            roles = new XPCollection<ZalnoRoRole>(Session) { LoadingEnabled = false };
                            roles.Add(Session.FindObject<ZalnoRoRole>(new BinaryOperator(nameof(ZalnoRoRole.Name), "Administrator")));
                        }
                        else
                        {
                            // An employee with no link for the current location gets, in memory
                            // only, the roles of every location it is linked to.
                            roles = new XPCollection<ZalnoRoRole>(Session) { LoadingEnabled = false };
                            // Inherit roles from parent scope
                            foreach (LocationEmployee location in Locations)
                            {
                                roles.AddRange(location.Roles);
                            }
                        }
                    }
                }

                return roles;
            }
        }

        // Builds a new read-only list on every read, from GetSecurityRoles, which itself copies
        // Roles.
        IList<ISecurityRole> ISecurityUserWithRoles.Roles
        {
            get
            {
                IList<ISecurityRole> roles = new List<ISecurityRole>();
                foreach (ZalnoRoRole role in GetSecurityRoles())
                {
                    roles.Add(role);
                }
                return new ReadOnlyCollection<ISecurityRole>(roles);
            }
        }
        // Returns the roles that implement IPermissionPolicyRole; any other roles are left out.
        IEnumerable<IPermissionPolicyRole> IPermissionPolicyUser.Roles =>
            Roles.OfType<IPermissionPolicyRole>();

        #endregion
        #region ISupportZalnoRoNotes
        // Notes are attached to the current location's link, which is null when nobody is logged
        // on or there is no link for the current location.
        public ZalnoRoNote CreateZalnoRoNote(Session session)
        {
            return new LocationEmployeeNote(session) { LocationEmployee = LocationContext };
        }

        public Type GetZalnoRoNoteType()
        {
            return typeof(LocationEmployeeNote);
        }

        // Returns null, so no notes are picked for showing when the object is loaded.
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session)
        {
            return null;
        }
        #endregion
    }
}
