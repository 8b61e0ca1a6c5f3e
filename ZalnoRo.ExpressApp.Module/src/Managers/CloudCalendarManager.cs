/*
 * Pushes scheduler data to a cloud calendar for location-employee pairs and deletes cloud
 * calendars by id. PostCloudCalendars selects the qualifying pairs and awaits one upload at a
 * time. Each upload is told not to rethrow, so a failing upload does not stop the rest. Each
 * upload opens its own unit of work, builds a scheduler storage through SchedulerStorageManager
 * and sends it. Delete ignores any failure.
 */
using System;
using System.Threading.Tasks;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using ZalnoRo.Cloud.Calendar;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Managers
{
    public static class CloudCalendarManager
    {
        public static async Task PostCloudCalendars(IDataLayer dataLayer)
        {
            using (var uow = new UnitOfWork(dataLayer))
            {
                try
                {
                    // Only active pairs with cloud calendar enabled, whose employee is active and
                    // not a built-in account.
                    var locationEmployees = new XPCollection<LocationEmployee>(uow, CriteriaOperator.Parse("IsActive = True And UseCloudCalendar = True And Employee.IsActive = True And Employee.IsBuiltInAccount = False"));
                    foreach (LocationEmployee locationEmployee in locationEmployees)
                    {
                        await PostLocationEmployeeCloudCalendar(dataLayer, locationEmployee, false);
                    }
                }
                finally
                {
                }
            }
        }

        public static async Task PostLocationEmployeeCloudCalendar(IDataLayer dataLayer, LocationEmployee le, bool rethrowExceptions)
        {
            using (var uow = new UnitOfWork(dataLayer))
            {
                try
                {
                    using (var schedulerStorage = SchedulerStorageManager.GetSchedulerStorage(uow, le.Location.Oid, le.Employee.Oid, le.CloudCalendarIncludeCustomerInfo))
                    {
                        var schedulerName = le.Location.Name;
                        // The calendar id is the location-employee Oid as a string, and the
                        // location name is passed as the scheduler name.
                        var schedulerId = le.Oid.ToString();
                        var schedulerUserName = le.Employee.UserName;                    
                        try
                        {
                            await CloudCalendar.Upload(schedulerStorage, schedulerUserName, schedulerName, schedulerId, le.CloudCalendarIncludeCustomerInfo);
                        }
                        catch(Exception ex)
                        {
                            // With rethrowExceptions false, the upload error is dropped without
                            // trace and the method completes normally.
                            if(rethrowExceptions)
                            {
                                throw ex;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
        }

        public static async Task Delete(IDataLayer dataLayer, string id)
        {
            using (var uow = new UnitOfWork(dataLayer))
            {
                try
                {
                    await CloudCalendar.Delete(id);
                }
                catch
                {
                }
                finally
                {
                }
            }
        }
    }
}
