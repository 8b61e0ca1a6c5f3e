/*
 * Represents a walk-in customer waiting at the current location for a service, with a queue
 * status, an optional assigned employee and a guardian. Creating one stamps the time, binds it to
 * the current location and picks that location's default service type. Changing the service type
 * re-filters the employee lookup. That lookup is built lazily and falls back to every active
 * employee at the location when none offers the chosen service. The customer's age on the service
 * date, compared with the location's required age, decides whether a guardian is needed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Editors;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [CreatableItem, NavigationItem, VisibleInReports, ImageName("BO_ServiceQueueItem")]
    [LocationContextCriteria("[Location.Oid] = CurrentLocationId()")]
    [ModelDefault("Caption", "Walk-In")]
    public class ServiceQueueItem : BaseObject
    {
        public ServiceQueueItem(Session session) : base(session) { }

        private DateTime fDateTime;
        [ModelDefault("Caption", "Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [RuleRequiredField(DefaultContexts.Save)]
        public DateTime DateTime
        {
            get { return fDateTime; }
            set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
        }

        private Location fLocation;
        [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get { return fLocation; }
            set { SetPropertyValue(nameof(Location), ref fLocation, value); }
        }

        private Customer fCustomer;
        [RuleRequiredField(DefaultContexts.Save)]
        public Customer Customer
        {
            get { return fCustomer; }
            set { SetPropertyValue(nameof(Customer), ref fCustomer, value); }
        }

        private ServiceType fServiceType;
        [ImmediatePostData]
        [RuleRequiredField(DefaultContexts.Save)]
        public ServiceType ServiceType
        {
            get { return fServiceType; }
            set
            {
                SetPropertyValue(nameof(ServiceType), ref fServiceType, value);
                // Only user edits re-filter the employee list; during load or save it is left
                // alone. ImmediatePostData posts the value at once, so the Employee editor sees
                // the new list.
                if (!IsSaving && !IsLoading)
                {
                    RefreshAvailableEmployees();
                }
            }
        }

        private LocationServiceType locationServiceType;
        /// <summary>
        /// The alias gives criteria a query form of this link. The getter computes the same link in
        /// memory from the service type's location list.
        /// </summary>
        [PersistentAlias("[<LocationServiceType>][ServiceType = ^.ServiceType And Location = ^.Location].Single()")]
        [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
        public LocationServiceType LocationServiceType
        {
            get
            {
                if (fLocation == null || fServiceType == null)
                    return null;

                // The cached link is reused while it still belongs to the current service type;
                // otherwise it is looked up again. It stays null when the service type has no
                // entry for this location.
                if (locationServiceType == null || locationServiceType.ServiceType != fServiceType)
                {
                    locationServiceType = fServiceType.Locations.Where(x => x.Location.Oid == fLocation.Oid).FirstOrDefault();
                }

                return locationServiceType;
            }
        }

        [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
        public int CustomerAgeOnServiceDate
        {
            get
            {
                // Returns 0 when there is no customer or the date is unset (MinValue). The age is
                // taken at the date part only.
                if (fCustomer != null && fDateTime != DateTime.MinValue)
                {
                    return fCustomer.GetAge(fDateTime.Date);
                }
                return 0;
            }
        }

        private Customer fGuardian;
        /// <summary>
        /// A guardian is required on save only when a customer is set and that customer's age on
        /// the service date is below the location's required age. For example, age 16 against a
        /// required age of 18 demands a guardian. The appearance rule uses the inverse criterion.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "Customer is not null and CustomerAgeOnServiceDate < LocationServiceType.RequiredAge", ResultType = ValidationResultType.Error)]
        [Appearance("ServiceQueueItemGuardianDisabledWhenUnnecessary", Criteria = "Customer is null or CustomerAgeOnServiceDate >= LocationServiceType.RequiredAge", Visibility = ViewItemVisibility.Show)]
        public Customer Guardian
        {
            get { return fGuardian; }
            set { SetPropertyValue(nameof(Guardian), ref fGuardian, value); }
        }

        private Employee fEmployee;
        [DataSourceProperty("AvailableServiceTypeEmployees")]
        public Employee Employee
        {
            get { return fEmployee; }
            set { SetPropertyValue(nameof(Employee), ref fEmployee, value); }
        }

        private XPCollection<Employee> availableServiceTypeEmployees;
        [Browsable(false)]
        public XPCollection<Employee> AvailableServiceTypeEmployees
        {
            get
            {
                // Built on first access with the location-only filter, then narrowed by
                // RefreshAvailableEmployees if a service type is already set. Until the list
                // exists, ServiceType changes have nothing to refresh.
                if (availableServiceTypeEmployees == null)
                {
                    availableServiceTypeEmployees = new XPCollection<Employee>(Session)
                    {
                        Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")
                    };
                    RefreshAvailableEmployees();
                }
                return availableServiceTypeEmployees;
            }
        }

        private void RefreshAvailableEmployees()
        {
            // Nothing to do before the lookup exists or while no service type is chosen.
            if (availableServiceTypeEmployees == null || fServiceType == null)
                return;

            // The ? placeholder is bound to the current service type. An employee qualifies by
            // offering that service at the current location, being active, and having an active
            // assignment there.
            CriteriaOperator availableEmployeesCriteria = CriteriaOperator.Parse("ServiceTypes[ServiceType = ? AND [LocationEmployeeServiceTypes][Location.Oid = CurrentLocationId()]] And IsActive = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True]", fServiceType);
            availableServiceTypeEmployees.Criteria = availableEmployeesCriteria;

            // Count loads the narrowed list. If no employee offers the service here, the filter
            // reverts to every active employee at the location, so the service filter alone does
            // not empty the lookup.
            if (availableServiceTypeEmployees.Count == 0)
            {
                availableServiceTypeEmployees.Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True");
            }
        }

        private string fArea;
        [Size(128)]
        [ModelDefault("Caption", "Placement Area")]
        public string Area
        {
            get { return fArea; }
            set { SetPropertyValue(nameof(Area), ref fArea, value); }
        }

        private string fDesignDescription;
        [Size(128)]
        public string DesignDescription
        {
            get { return fDesignDescription; }
            set { SetPropertyValue(nameof(DesignDescription), ref fDesignDescription, value); }
        }

        private DateTime fPagedDateTime;
        [ModelDefault("Caption", "Paged Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        public DateTime PagedDateTime
        {
            get { return fPagedDateTime; }
            set { SetPropertyValue(nameof(PagedDateTime), ref fPagedDateTime, value); }
        }

        private ServiceQueueItemStatus fStatus;
        public ServiceQueueItemStatus Status
        {
            get { return fStatus; }
            set
            {
                SetPropertyValue(nameof(Status), ref fStatus, value);
                // Leaving stamps DeactivatedOn with the current time, but only for user changes.
                // The field is set directly and OnChanged is raised so views refresh. A later
                // change to another status does not clear the stamp.
                if (!IsSaving && !IsLoading && value == ServiceQueueItemStatus.Left)
                {
                    fDeactivatedOn = DateTime.Now;
                    OnChanged(nameof(DeactivatedOn));
                }
            }
        }

        private DateTime fDeactivatedOn;
        public DateTime DeactivatedOn
        {
            get { return fDeactivatedOn; }
            set { SetPropertyValue(nameof(DeactivatedOn), ref fDeactivatedOn, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // The time goes straight to the field. Location and ServiceType go through their
            // properties, but the ServiceType refresh does nothing yet because the employee lookup
            // is not built.
            fDateTime = System.DateTime.Now;
            this.Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            if (fLocation.DefaultServiceType != null)
            {
                this.ServiceType = fLocation.DefaultServiceType;
            }

            // New items start Queued; the field is set directly, so no change is raised.
            fStatus = ServiceQueueItemStatus.Queued;
        }

        /// <summary>
        /// Extra service types in a many-to-many link whose intermediate table is named after the
        /// association.
        /// </summary>
        [Association("ServiceQueueItemServiceTypes", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<ServiceType> ServiceTypes
        {
            get { return GetCollection<ServiceType>(nameof(ServiceTypes)); }
        }

        [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
        public string ConcatenatedServiceTypeNames
        {
            get
            {
                if (!ServiceTypes.Any())
                    return "";

                // Starts with a comma so it can be appended after the main service type name. For
                // names A and B the result is ", A, B"; with no entries it is an empty string.
                return ", " + 
                    ServiceTypes
                        .Select(st => st.Name)
                        .Aggregate("", (string current, string name) => current + (current == "" ? "" : ", ") + name);
            }
        }

        [PersistentAlias("Customer.MobilePhoneNumber + ' - ' + ServiceType.Name + ConcatenatedServiceTypeNames")]
        public string Summary
        {
            // The alias is evaluated by the criteria engine, and Convert.ToString turns a null
            // result into an empty string.
            get { return Convert.ToString(EvaluateAlias(nameof(Summary))); }
        }
    }
}
