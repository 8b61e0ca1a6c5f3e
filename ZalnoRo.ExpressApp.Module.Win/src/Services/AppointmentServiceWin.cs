/*
 * Moves an appointment to a new start time in the Windows client by copying it into a new
 * Appointment instead of editing it in place. The appointment to move comes from the caller or
 * from RescheduleAppointmentForm. The copy, a note, and the moved attachments, deposits/credits
 * and notes are held in a nested object space shown in a modal detail view. Saving that view
 * deletes the RescheduledAppointment record in the parent space and commits the whole hierarchy.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Forms.Appointments;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Services;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;


namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    public class AppointmentServiceWin : AppointmentService
    {
        public AppointmentServiceWin(XafApplication application, IObjectSpace objectSpace) : base(application,
            objectSpace)
        {
        }

        /// <summary>
        /// Lets a caller pick the appointment up front and pass it to Reschedule. Returns null when
        /// the dialog is closed without OK.
        /// </summary>
        public static RescheduledAppointment ShowRescheduledAppointmentDialog(IObjectSpace objectSpace,
            TimeSpan? duration = null, IWin32Window owner = null)
        {
            using var form = new RescheduleAppointmentForm(objectSpace, duration, null);
            if (form.ShowDialog(owner) == DialogResult.OK)
            {
                return form.RescheduledAppointment;
            }

            return null;
        }

        public override void Reschedule(DateTime newStart, RescheduledAppointment rescheduledAppointment = null,
            TimeSpan? duration = null,
            object resourceId = null)
        {
            if (rescheduledAppointment == null)
            {
                // Guid.TryParse leaves Guid.Empty when parsing fails, so a null resourceId and a
                // non-Guid resourceId both open the form with Guid.Empty.
                var resourceGuid = Guid.Empty;
                if (resourceId != null)
                {
                    Guid.TryParse(resourceId.ToString(), out resourceGuid);
                }

                using var form = new RescheduleAppointmentForm(ObjectSpace, duration, resourceGuid);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    rescheduledAppointment = form.RescheduledAppointment;
                }
            }

            // Null here means the dialog was cancelled, and nothing is created.
            if (rescheduledAppointment != null)
            {
                // The work happens in a nested space, so nothing reaches ObjectSpace until the
                // modal view is saved. GetObject brings the parent's appointment into this nested
                // space.
                var objectSpace = ObjectSpace.CreateNestedObjectSpace();
                var newAppointment = objectSpace.CreateObject<Appointment>();
                var rescheduledAppointmentObject = objectSpace.GetObject(rescheduledAppointment.Appointment);
                Employee employeeResource = null;
                // The empty-resource check compares references, against the EmptyResourceId.Id
                // object itself.
                if (resourceId != null && resourceId != (object) EmptyResourceId.Id)
                {
                    employeeResource = objectSpace.GetObjectByKey<Employee>(resourceId);
                    if (employeeResource.Oid !=
                        rescheduledAppointmentObject.DefaultEmployee?.Oid)
                    {
                        if (XtraMessageBox.Show($"The appointment was scheduled for " +
                                                $"{rescheduledAppointmentObject.DefaultEmployee?.DisplayName} but you are trying " +
                                                $"to reschedule for {employeeResource.DisplayName}. Are you sure you want to reschedule?",
                                "Reschedule Employee", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning) ==
                            DialogResult.No)
                        {
                            // Returning here leaves the new appointment uncommitted in the nested
                            // space, so the parent never sees it.
                            return;
                        }
                    }
                }

                newAppointment.Subject = rescheduledAppointmentObject.Subject;
                newAppointment.Customer = objectSpace.GetObject(rescheduledAppointmentObject.Customer);
                newAppointment.StartOn = newStart;
                // Keeps the original length: an appointment from 10:00 to 11:30 moved to start at
                // 14:00 ends at 15:30.
                newAppointment.EndOn =
                    newStart.Add(rescheduledAppointmentObject.EndOn.Subtract(rescheduledAppointmentObject.StartOn));
                newAppointment.Description = rescheduledAppointmentObject.Description;
                newAppointment.Location = rescheduledAppointmentObject.Location;
                newAppointment.SendEmailReminder = rescheduledAppointmentObject.SendEmailReminder;
                newAppointment.SendSmsReminder = rescheduledAppointmentObject.SendSmsReminder;
                newAppointment.Label = rescheduledAppointmentObject.Label;
                newAppointment.QuotedAmount = rescheduledAppointmentObject.QuotedAmount;

                var rescheduleNote = objectSpace.CreateObject<AppointmentNote>();
                rescheduleNote.Appointment = newAppointment;
                rescheduleNote.Text = $"Rescheduled from {rescheduledAppointmentObject.StartOn:g} using the Reschedule action.";

                foreach (var location in rescheduledAppointmentObject.Locations)
                {
                    newAppointment.Locations.Add(objectSpace.GetObject(location));
                }

                // Empties whatever employees the new appointment starts with. It then ends up with
                // either the chosen resource alone or a copy of the original employees.
                foreach (Employee employee in new IterIsolate(newAppointment.Employees))
                {
                    newAppointment.Employees.Remove(employee);
                }

                if (employeeResource != null)
                {
                    newAppointment.Employees.Add(employeeResource);
                }
                else
                {
                    foreach (var employee in rescheduledAppointmentObject.Employees)
                    {
                        newAppointment.Employees.Add(objectSpace.GetObject(employee));
                    }
                }

                // This commit pushes the new appointment and its note to the parent. The handlers
                // below are attached afterwards, so this commit neither deletes the original nor
                // commits the parent.
                objectSpace.CommitChanges();

                // These reassignments stay pending in the nested space and reach the parent only
                // when the detail view is saved.
                foreach (AppointmentFileAttachment attachment in new IterIsolate(rescheduledAppointmentObject.Attachments))
                {
                    attachment.Appointment = newAppointment;
                }

                foreach (DepositCredit depositCredit in new IterIsolate(rescheduledAppointmentObject.DepositsCredits))
                {
                    depositCredit.Appointment = newAppointment;
                }

                foreach (AppointmentNote note in new IterIsolate(rescheduledAppointmentObject.Notes))
                {
                    note.Appointment = newAppointment;
                }

                // On save, the RescheduledAppointment record is deleted in the parent space,
                // unless the nested space is committing a delete. Once that commit finishes,
                // CommitObjectSpaceHierarchy commits the parent space up its hierarchy.
                objectSpace.Committed += (s, e2) => { ObjectSpace.CommitObjectSpaceHierarchy(); };
                objectSpace.Committing += (s, e2) =>
                {
                    if (!((IObjectSpace) s).IsDeleting)
                    {
                        ObjectSpace.Delete(rescheduledAppointment);
                    }
                };

                // The third argument marks the view as root for objectSpace, and the view opens in
                // a separate modal window.
                var detailView = Application.CreateDetailView(objectSpace, "Appointment_DetailView_Reschedule", true,
                    newAppointment);
                var showViewParameters = new ShowViewParameters
                {
                    CreatedView = detailView,
                    NewWindowTarget = NewWindowTarget.Separate,
                    TargetWindow = TargetWindow.NewModalWindow
                };
                Application.ShowViewStrategy.ShowView(showViewParameters,
                    new ShowViewSource(null, null));
            }
        }
    }
}
