/*
 * Builds a SchedulerStorage bound to persistent XPO data for one employee at one location. Inside
 * a BeginInit/EndInit pair, it maps scheduler fields onto entity property names and binds filtered
 * appointments and all employees as data sources. It also adds custom fields for customer name and
 * quoted amount, with contact details only on request. The returned storage belongs to the caller,
 * who disposes it.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Managers
{
    public static class SchedulerStorageManager
    {
        public static SchedulerStorage GetSchedulerStorage(DevExpress.Xpo.UnitOfWork uow, Guid locationId, Guid employeeId, bool includeCustomerDetails)
        {
            var schedulerStorage = new SchedulerStorage();
            schedulerStorage.BeginInit();

            var resourceMapping = schedulerStorage.Resources.Mappings;
            var appointmentMapping = schedulerStorage.Appointments.Mappings;

            // Set resource data mappings.
            resourceMapping.Id = "Id";
            resourceMapping.Caption = "UserName";

            // Set appointment data mappings.
            appointmentMapping.Start = "StartOn";
            appointmentMapping.End = "EndOn";
            appointmentMapping.Subject = "Subject";
            appointmentMapping.Description = "Description";
            appointmentMapping.Location = "Location";
            appointmentMapping.Label = "Label";
            appointmentMapping.Status = "Status";
            appointmentMapping.AllDay = "AllDay";
            appointmentMapping.RecurrenceInfo = "RecurrenceInfoXml";
            appointmentMapping.Type = "Type";
            appointmentMapping.AppointmentId = "AppointmentId";

            // Keeps appointments starting from last week onward, plus any recurring series
            // regardless of start. They must also have AppointmentServiceStatus 0 or 1, be
            // assigned to the employee, and be tied either to no location or to this one. An
            // appointment with an empty Locations collection shows up for every location.
            var appointments = new XPCollection<Entities.Appointment>(uow, CriteriaOperator.Parse("(StartOn >= LocalDateTimeLastWeek() Or Not IsNullOrEmpty([RecurrenceInfoXml])) And AppointmentServiceStatus in (0, 1) And Employees[Oid = ?] And (Locations.Count = 0 or Locations[Oid = ?])", employeeId, locationId));

            // Resources are not filtered, so every employee is loaded.
            var resources = new XPCollection<Employee>(uow);

            ((PersistentObjectStorage<DevExpress.XtraScheduler.Appointment>) schedulerStorage.Appointments).DataSource = appointments;
            ((PersistentObjectStorage<DevExpress.XtraScheduler.Resource>) schedulerStorage.Resources).DataSource = resources;

            schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerFirstName", "Customer.FirstName"));
            schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerLastName", "Customer.LastName"));
            schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("QuotedAmount", "QuotedAmount"));
            // Email and phone numbers are mapped only when includeCustomerDetails is set; names
            // and quoted amount always are.
            if (includeCustomerDetails)
            {
                schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerEmail", "Customer.Email"));
                schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerHomePhone", "Customer.HomePhoneNumber"));
                schedulerStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CustomerMobilePhone", "Customer.MobilePhoneNumber"));
            }

            schedulerStorage.EndInit();
            return schedulerStorage;
        }
    }
}
