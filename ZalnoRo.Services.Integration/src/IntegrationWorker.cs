/*
 * Runs one pass of cloud calendar posting against the database. DoWork builds a connection
 * provider and data layer from ConnectionString and hands the layer to
 * RunCloudCalendarIntegration. That method loads the location employees that are due for upload
 * and posts each one through CloudCalendarManager. It then stamps the upload time and commits, one
 * employee at a time. Failures are logged through DoLogMessage at each level instead of being
 * rethrown, so a failing employee does not stop the others.
 */
extern alias CCKit;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Managers;
using ZalnoRo.Services.Core;
using CCIntegrators = ZalnoRo.Services.Integration.Integrators;

namespace ZalnoRo.Services.Integration {
    public class IntegrationWorker : ServiceWorkerBase {
        /// <summary>
        /// Minimum interval between two uploads for the same location employee; it is bound into
        /// the selection criteria.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public IntegrationWorker() : base() { }
        public IntegrationWorker(string connectionString) : base(connectionString) { }
        public IntegrationWorker(string connectionString, int heartbeatInterval) : base(connectionString, heartbeatInterval) { }
        public override async void DoWork(object sender, DoWorkEventArgs e) {
            IDisposable[] toDispose = null;
            try {
                // DatabaseAndSchema creates the database and schema when they are missing;
                // toDispose receives provider objects that the finally block releases after the
                // data layer itself is disposed.
                using (IDataLayer dataLayer = new SimpleDataLayer(XpoDefault.GetConnectionProvider(ConnectionString, AutoCreateOption.DatabaseAndSchema, out toDispose))) {
                    try {
                        await RunCloudCalendarIntegration(dataLayer);
                    } catch (Exception ex) {
                        // Only this inner handler records the stack trace; the outer one catches
                        // failures in creating the provider or data layer and logs just the
                        // message.
                        DoLogMessage(string.Format("Exception during Cloud Calendar Integration. Integration cannot proceed. {0}\r\nStack Trace: {1}", ex.Message, ex.StackTrace));
                    }
                }
            } catch (Exception ex) {
                DoLogMessage(ex.Message);
            } finally {
                // toDispose stays null when GetConnectionProvider throws before assigning it.
                if (toDispose != null) {
                    foreach (IDisposable d in toDispose) {
                        if (d != null)
                            d.Dispose();
                    }
                    toDispose = null;
                }
            }
        }
        public override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { }
        private async Task RunCloudCalendarIntegration(IDataLayer dataLayer) {
            IDisposable[] toDispose = null;
            try {
                using (UnitOfWork uow = new UnitOfWork(dataLayer, toDispose)) {
                    try {
                        // Selects active, non-built-in employees at active locations with the
                        // cloud calendar enabled, either never uploaded or with the last upload
                        // plus Duration at or before local now; for example, with a one-hour
                        // Duration and a last upload at 09:30, the record qualifies from 10:30.
                        CriteriaOperator criteria = CriteriaOperator.Parse("[Employee.IsBuiltInAccount] = False And [UseCloudCalendar] = True And [IsActive] = True And [Employee.IsActive] = True And [Location.IsActive] = True And ([LastCloudCalendarUpload] is null or AddTimeSpan([LastCloudCalendarUpload], ?) <= LocalDateTimeNow())", Duration);
                        using (XPCollection<ZalnoRo.ExpressApp.Module.Entities.LocationEmployee> xpc = new XPCollection<ZalnoRo.ExpressApp.Module.Entities.LocationEmployee>(uow, criteria)) {
                            // Excludes records that are marked deleted but not yet purged.
                            xpc.SelectDeleted = false;
                            xpc.DisplayableProperties = "Oid";
                            foreach(ZalnoRo.ExpressApp.Module.Entities.LocationEmployee le in xpc) {
                                try {
                                    await CloudCalendarManager.PostLocationEmployeeCloudCalendar(dataLayer, le, true);
                                    DoLogMessage(string.Format("Posted {0} @ {1} - {2}", le.UserName, ((ZalnoRoOrganization)le.Location).Name, le.Oid));
                                    // The timestamp is set only after a successful post, so an
                                    // employee whose post throws stays eligible on the next run.
                                    le.LastCloudCalendarUpload = DateTime.Now;
                                    // Committing inside the loop keeps each employee's timestamp
                                    // even if a later employee fails.
                                    uow.CommitChanges();
                                } catch (CCKit::ZalnoRo.Cloud.Calendar.CloudCalendarException ce) {
                                    DoLogMessage(ce.Message);
                                } catch (Exception e) {
                                    DoLogMessage(e.Message);
                                }
                            }
                        }
                    } catch (Exception e) {
                        DoLogMessage(e.Message);
                    }
                }
            } catch (Exception e) {
                DoLogMessage(e.Message);
            } finally {
                if (toDispose != null) {
                    foreach (IDisposable d in toDispose) {
                        if (d != null)
                            d.Dispose();
                    }
                    toDispose = null;
                }
            }
        }
    }
}
