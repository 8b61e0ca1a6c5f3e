/*
 * Sets working hours and drag rules for the scheduler in any Appointment list view. When the
 * controls are created, the controller loads the current location and builds an
 * XtraSchedulerHelper. That helper adds work days and then answers QueryWorkTime, and also custom
 * time-cell drawing when the location enables it. The controller also sets the first day of the
 * week and scrolls the day views to the current hour. When dragging, copies are always allowed and
 * moves of appointments that have services are kept to the same date. Drops can ask for
 * confirmation. Saving the model stores the group type, and deactivation disposes the helper.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Model;
using ZalnoRo.ExpressApp.Module.Security;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class SchedulerWorkInvervalViewController : ViewController {
        /// <summary>
        /// Both fields are set in View_ControlsCreated and are used by the scheduler event handlers
        /// afterwards. The helper is null before that and again after deactivation, which the
        /// handlers check for.
        /// </summary>
        Location location;
        XtraSchedulerHelper xtraSchedulerHelper;
        /// <summary>
        /// Stays true unless the view model carries the scheduler extender, in which case its
        /// setting is copied in.
        /// </summary>
        bool showEmployeeWorkTimes = true;

        public SchedulerWorkInvervalViewController()
            : base() {
            TargetObjectType = typeof(Appointment);
            TargetViewNesting = Nesting.Any;
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.ControlsCreated += new EventHandler(View_ControlsCreated);
            View.ModelSaved += new EventHandler(View_ModelSaved);
        }

        protected override void OnDeactivated() {
            View.ModelSaved -= new EventHandler(View_ModelSaved);
            View.ControlsCreated -= new EventHandler(View_ControlsCreated);
            // Disposing the helper and clearing the field makes any late QueryWorkTime or draw
            // events skip the helper.
            if(xtraSchedulerHelper != null) {
                xtraSchedulerHelper.Dispose();
                xtraSchedulerHelper = null;
            }
            base.OnDeactivated();
        }

        void View_ModelSaved(object sender, EventArgs e) {
            var schedulerListEditor = ((ListView)View).Editor as SchedulerListEditor;
            if(schedulerListEditor != null) {
                SchedulerControl schedulerControl = schedulerListEditor.SchedulerControl;
                if(schedulerListEditor.Model is IModelListViewSchedulerExtender model) {
                    // The group type stored here is the same model value that the navigation
                    // controller restores.
                    model.SchedulerGroupType = schedulerControl.GroupType;
                }
            }
        }

        void View_ControlsCreated(object sender, EventArgs e) {
            var schedulerListEditor = ((ListView)View).Editor as SchedulerListEditor;
            if(schedulerListEditor != null) {
                SchedulerControl schedulerControl = schedulerListEditor.SchedulerControl;
                if(schedulerListEditor.Model is IModelListViewSchedulerExtender model) {
                    showEmployeeWorkTimes = model.ShowEmployeeWorkTimesInEmployeeGroupType;
                }
                if(schedulerControl != null) {
                    location = ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                    // The helper is built with the view's object space and the current location,
                    // and it provides work days, work time and cell drawing.
                    xtraSchedulerHelper = new XtraSchedulerHelper(View.ObjectSpace, location);
                    xtraSchedulerHelper.AddWorkDays(schedulerControl, location);
                    // Both work times are reset to a default TimeOfDayInterval. Per-cell work time
                    // is then answered by QueryWorkTime through the helper.
                    schedulerControl.DayView.WorkTime = new TimeOfDayInterval();
                    schedulerControl.WorkWeekView.WorkTime = new TimeOfDayInterval();
                    schedulerControl.OptionsView.FirstDayOfWeek = GetDevExpressFirstDayOfWeek(location.SchedulerFirstDayOfWeek);
                    // Only the hour is kept. At 14:37, for example, both views open with 14:00 as
                    // the top row.
                    schedulerControl.DayView.TopRowTime = TimeSpan.FromHours(DateTime.Now.Hour);
                    schedulerControl.WorkWeekView.TopRowTime = TimeSpan.FromHours(DateTime.Now.Hour);
                    schedulerControl.QueryWorkTime += new QueryWorkTimeEventHandler(scheduler_QueryWorkTime);
                    schedulerControl.AppointmentDrop += new AppointmentDragEventHandler(schedulerControl_AppointmentDrop);
                    schedulerControl.AppointmentDrag += new AppointmentDragEventHandler(Scheduler_AppointmentDrag);
                    // Custom time-cell drawing is attached only when the location asks for the
                    // additional off-hours elements.
                    if(location.ShowAdditionalOffHoursElements) {
                        schedulerControl.CustomDrawTimeCell += new CustomDrawObjectEventHandler(Scheduler_CustomDrawTimeCell);
                    }
                }
            }
        }

        private void Scheduler_AppointmentDrag(object sender, AppointmentDragEventArgs e) {
            // Copy drags are always allowed and skip the services check.
            if(e.CopyEffect) {
                e.Allow = true;
                return;
            }
            // Determine if the appointment has services assigned.
            Appointment appointment = e.SourceAppointment.GetSourceObject(((SchedulerControl)sender).DataStorage) as Appointment;
            if(appointment != null && appointment.Services.Count > 0) {
                // If we are dragging appointments with services assigned.
                // We need to limit the dropping spots to prevent changing the dates of any of the assigned services.
                DateTime appt1Time = e.SourceAppointment.Start;
                DateTime appt2Time = e.EditedAppointment.Start;
                // Only allow the appointments to drop on the same date.
                e.Allow = (appt1Time.Date == appt2Time.Date);
            }
        }

        void Scheduler_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e) {
            if(xtraSchedulerHelper != null) {
                xtraSchedulerHelper.CustomDrawTimeCell(sender, e);
            }
        }

        private void schedulerControl_AppointmentDrop(object sender, AppointmentDragEventArgs e) {
            if(e.CopyEffect) {
                e.Allow = true;
                return;
            }
            DateTime appt1Time = e.SourceAppointment.Start;
            DateTime appt2Time = e.EditedAppointment.Start;
            string dragDropString;
            // A source start of DateTime.MinValue is reported as creating an appointment rather
            // than moving one.
            if(appt1Time == DateTime.MinValue) {
                dragDropString = string.Format(
                    "Creating an appointment at {0} on {1}.",
                    appt2Time.ToShortTimeString(),
                    appt2Time.ToShortDateString());
            } else {
                dragDropString = string.Format(
                    "Moving the appointment from {0} on {1} to {2} on {3}.",
                    appt1Time.ToShortTimeString(),
                    appt1Time.ToShortDateString(),
                    appt2Time.ToShortTimeString(),
                    appt2Time.ToShortDateString());
            }
            // The question is asked only when the location has ConfirmDragDropAppointment set.
            // Answering No cancels the drop, while Yes leaves e.Allow unchanged.
            if(location.ConfirmDragDropAppointment && XtraMessageBox.Show(dragDropString + "\r\nDo you want to do this?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                e.Allow = false;
            }
        }

        /// <summary>
        /// Maps each DayOfWeek to the FirstDayOfWeek member of the same name. Any value outside the
        /// seven days falls back to FirstDayOfWeek.System.
        /// </summary>
        private static FirstDayOfWeek GetDevExpressFirstDayOfWeek(DayOfWeek dayOfWeek) {
            switch(dayOfWeek) {
                case DayOfWeek.Sunday:
                    return FirstDayOfWeek.Sunday;
                case DayOfWeek.Monday:
                    return FirstDayOfWeek.Monday;
                case DayOfWeek.Tuesday:
                    return FirstDayOfWeek.Tuesday;
                case DayOfWeek.Wednesday:
                    return FirstDayOfWeek.Wednesday;
                case DayOfWeek.Thursday:
                    return FirstDayOfWeek.Thursday;
                case DayOfWeek.Friday:
                    return FirstDayOfWeek.Friday;
                case DayOfWeek.Saturday:
                    return FirstDayOfWeek.Saturday;
                default:
                    return FirstDayOfWeek.System;
            }
        }

        private void scheduler_QueryWorkTime(object sender, QueryWorkTimeEventArgs e) {
            // Work time for each cell comes entirely from the helper. While the helper is null,
            // the event arguments are left untouched.
            if(xtraSchedulerHelper != null) {
                xtraSchedulerHelper.QueryWorkTime(sender, e);
            }
        }
    }
}
