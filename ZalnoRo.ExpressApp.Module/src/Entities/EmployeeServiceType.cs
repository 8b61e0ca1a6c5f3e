/*
 * Joins an employee to a service type and owns one pricing row per location. LocationContext
 * reaches the current location's row by two paths: the PersistentAlias lets queries evaluate it in
 * the database, while the getter walks the loaded collection in memory and keeps the first match
 * in a field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A service type an employee performs, with the licence for it. The pricing and commission
    /// at each studio are in its LocationEmployeeServiceType rows.
    /// </summary>
    [DefaultProperty(nameof(ServiceType))]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Employee;ServiceType;IsDeleted")]
    public class EmployeeServiceType : BaseObject
    {
        public EmployeeServiceType(Session session) : base(session) { }

        Employee fEmployee;
        [Association("EmployeeServiceType")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Employee Employee
        {
            get => fEmployee;
            set => SetPropertyValue(nameof(Employee), ref fEmployee, value);
        }

        ServiceType fServiceType;
        [Association("ServiceTypeEmployee")]
        [RuleRequiredField(DefaultContexts.Save)]
        public ServiceType ServiceType
        {
            get => fServiceType;
            set => SetPropertyValue(nameof(ServiceType), ref fServiceType, value);
        }

        string fLicenseNumber;
        public string LicenseNumber
        {
            get => fLicenseNumber;
            set => SetPropertyValue(nameof(LicenseNumber), ref fLicenseNumber, value);
        }

        DateTime fLicenseExpirationDate;
        public DateTime LicenseExpirationDate
        {
            get => fLicenseExpirationDate;
            set => SetPropertyValue(nameof(LicenseExpirationDate), ref fLicenseExpirationDate, value);
        }

        /// <summary>
        /// Aggregated, so the location rows belong to this object: they are deleted with it and
        /// edited inside its detail view.
        /// </summary>
        [Association("EmployeeServiceTypeLocationEmployeeServiceType"), Aggregated]
        public XPCollection<LocationEmployeeServiceType> LocationEmployeeServiceTypes => GetCollection<LocationEmployeeServiceType>(nameof(LocationEmployeeServiceTypes));

        // The row for the current location, looked up once like ServiceType.LocationContext.
        private LocationEmployeeServiceType locationContext;
        /// <summary>
        /// Single() relies on the uniqueness rule on LocationEmployeeServiceType keeping at most
        /// one live row per location.
        /// </summary>
        [PersistentAlias("[<LocationEmployeeServiceType>][EmployeeServiceType.Oid = ^.Oid And Location.Oid = CurrentLocationId()].Single()")]
        [ExpandObjectMembers(ExpandObjectMembers.InDetailView)]
        public LocationEmployeeServiceType LocationContext
        {
            get
            {
                // Skipped until a user is authenticated; a null result is not stored, so the
                // search repeats on each read until a row matches.
                if (locationContext == null && SecuritySystem.IsAuthenticated)
                {
                    // The unboxing cast needs CurrentLocationId to hold a Guid; rows with no
                    // location never match.
                    locationContext = LocationEmployeeServiceTypes.Where(x => x.Location?.Oid == (Guid)ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
                }
                return locationContext;
            }
        }
    }
}
