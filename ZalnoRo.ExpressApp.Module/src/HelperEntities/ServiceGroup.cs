/*
 * Collects the input for adding a set of services for a customer and validates it. Setting
 * Employee rebuilds Services from that employee's service types at the current location, sorted by
 * name. If the group was built with initial service types, only those are kept, each with quantity
 * 1. Otherwise all are listed with quantity 0. Validate then requires some quantity, and a
 * guardian when any chosen service's required age exceeds the customer's age.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [DomainComponent]
    public class ServiceGroup : INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private Employee employee;
        private IList<ServiceType> initialServiceTypes;

        [RuleRequiredField]
        public Customer Customer { get; set; }
        public Customer Guardian { get; set; }

        [ImmediatePostData]
        [RuleRequiredField()]
        public Employee Employee
        {
            get { return employee; }
            set
            {
                employee = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Employee"));
                // Services stays null until an employee is set, since neither constructor calls
                // RefreshServices.
                RefreshServices();
            }
        }

        private void RefreshServices()
        {
            // Clearing the employee leaves the previous Services list as it is.
            if (Employee == null) return;
            var services = new List<ServiceGroupService>();
            // Writes the backing field rather than the property, so the setter and its refresh do
            // not run again.
            employee = this.objectSpace.GetObject(employee);
            var eServiceTypes = employee.ServiceTypes;
            // Filters the employee's service types to those linked to the current location, and
            // sorts them by service name.
            eServiceTypes.Criteria = CriteriaOperator.Parse("LocationEmployeeServiceTypes[Location.Oid = CurrentLocationId()]");
            eServiceTypes.Sorting = new DevExpress.Xpo.SortingCollection(new DevExpress.Xpo.SortProperty("ServiceType.Name", DevExpress.Xpo.DB.SortingDirection.Ascending));

            foreach (var eServiceType in eServiceTypes)
            {
                // A null list means every service type is offered. An empty, non-null list matches
                // nothing, so Services ends up empty.
                if (initialServiceTypes == null || initialServiceTypes.Any(x => x.Oid == eServiceType?.ServiceType.Oid))
                {
                    var service = new ServiceGroupService();
                    service.ServiceType = eServiceType.ServiceType;
                    // With two initial types, each matching service starts at quantity 1. With no
                    // list, Count is null, so the comparison is false and the quantity is 0.
                    service.Quantity = initialServiceTypes?.Count > 0 ? 1 : 0;
                    // The service's location default decides the price source. Any other pricing
                    // source leaves Amount at its default value.
                    switch (eServiceType.ServiceType.LocationContext.DefaultPricingSource)
                    {
                        case ServicePricingSourceType.Employee:
                            // Uses the employee-specific price at this location. The Location case
                            // below uses the service type's own location price.
                            service.Amount = eServiceType.LocationContext.Amount;
                            break;
                        case ServicePricingSourceType.Location:
                            service.Amount = eServiceType.ServiceType.LocationContext.Amount;
                            break;
                    }
                    services.Add(service);
                }
            }
            this.Services = services;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Services"));
        }

        public bool SignConsentForms { get; set; } = true;
        /// <summary>
        /// Defaults to true. The second constructor can override it through the AddToInvoice
        /// setter.
        /// </summary>
        private bool addToInvoice = true;

        public ServiceGroup(IObjectSpace objectSpace)
        {
            this.objectSpace = objectSpace;
        }

        public ServiceGroup(IObjectSpace objectSpace, IList<ServiceType> initialServiceTypes, bool signConsentForms = true, bool addToInvoice = true, bool showInvoiceDetailView = false) 
            : this(objectSpace)
        {
            this.initialServiceTypes = initialServiceTypes;
            SignConsentForms = signConsentForms;
            AddToInvoice = addToInvoice;
            ShowInvoiceDetailView = showInvoiceDetailView;
        }

        [ImmediatePostData]
        [ModelDefault("Caption", "Create New Sale && Link Services")]
        public bool AddToInvoice
        {
            get { return addToInvoice; }
            set
            {
                addToInvoice = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AddToInvoice"));
            }
        }

        /// <summary>
        /// Hides the option when no sale is being created. Because AddToInvoice posts immediately,
        /// toggling it shows or hides this field at once.
        /// </summary>
        [DevExpress.ExpressApp.ConditionalAppearance.Appearance("ServiceGroupShowInvoiceDetailViewHidden", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide, Criteria = "AddToInvoice = False")]
        [ModelDefault("Caption", "Show Sale In New Window")]
        public bool ShowInvoiceDetailView { get; set; }
        public IList<ServiceGroupService> Services { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the passed-in serviceGroup, not this instance. The quantity check comes before the
        /// guardian check, so only the first failure is reported.
        /// </summary>
        public bool Validate(ServiceGroup serviceGroup, out string errorCaption, out string errorMessage)
        {
            errorMessage = null;
            errorCaption = null;

            if (serviceGroup.Services.Sum(x => x.Quantity) == 0)
            {
                errorCaption = "Quantity Required";
                errorMessage = "You must specify the quantity of at least one service.";
                return false;
            }

            // Under-age means a service with positive quantity whose required age exceeds the
            // customer's age. For example, a required age of 18 and a customer aged 16 counts.
            var underAgeServices = serviceGroup.Services.Where(x => x.Quantity > 0 && (x.ServiceType.LocationContext.RequiredAge > serviceGroup.Customer.Age)).ToList();
            if (underAgeServices.Count > 0 && serviceGroup.Guardian == null)
            {
                // With no guardian chosen, a missing guardian consent form on any under-age
                // service gives the form error. Otherwise the plain guardian error is returned.
                // Once a guardian is set, both checks pass.
                if (underAgeServices.Any(x => x.ServiceType.LocationContext.GuardianConsentForm == null))
                {
                    errorCaption = "Guardian Form Required";
                    errorMessage = "This customer requires a guardian for one or more services, but a Guardian Release Form is not set.";
                    return false;
                } else
                {
                    errorCaption = "Guardian Required";
                    errorMessage = "A guardian is required for one or more services.";
                    return false;
                }
            }

            return true;
        }
    }
}
