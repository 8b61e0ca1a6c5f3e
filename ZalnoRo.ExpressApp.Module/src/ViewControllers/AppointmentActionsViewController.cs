/*
 * Adds four appointment actions to root Appointment views: starting a service, setting the service
 * status, uploading cloud calendars, and queuing a reschedule. The start-service and reschedule
 * handlers first commit the current view's object space. They then work in a new object space
 * whose Committed event refreshes the current view, so the list shows changes saved from the modal
 * detail view or the queue record. Status choices are rebuilt from the AppointmentServiceStatus
 * enum on each activation. Two actions are deactivated when security denies creating a Service or
 * writing an Appointment.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Managers;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class AppointmentActionsViewController: ViewController
    {
        public AppointmentActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        public SimpleAction StartServiceAction { get => simpleActionStartEditService; }
        public SimpleAction RescheduleAction { get => simpleActionRescheduleAppointment; }

        #region Event Handlers
        private void simpleActionStartEditService_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits in the current view are saved first, so the new object space, which
            // loads from storage, sees them.
            View.ObjectSpace.CommitChanges();
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Appointment));
            objectSpace.Committed += ObjectSpace_Committed;

            // The appointment is reloaded by key into the new object space. If the key is null,
            // the handler returns and nothing is shown.
            object key = objectSpace.GetKeyValue(e.CurrentObject);
            if (key == null) return;

            var appointment = objectSpace.GetObjectByKey<Appointment>(key);
            if (appointment != null)
            {
                appointment.AppointmentServiceStatus = AppointmentServiceStatus.Started;

                // An existing Service linked to this appointment is reused. A new one, prefilled
                // from the appointment, is created only when none is found. The Started status is
                // not saved until the detail view commits.
                var service = objectSpace.FindObject<Service>(new BinaryOperator("Appointment", appointment));

                if (service == null)
                {
                    service = objectSpace.CreateObject<Service>();
                    service.Status = ServiceStatus.InProgress;
                    if (appointment != null)
                    {
                        service.StartOn = appointment.StartOn;
                        service.Description = appointment.Description;
                        service.Amount = appointment.QuotedAmount;
                        service.Appointment = appointment;
                        // An employee is assigned only when the appointment has exactly one. With
                        // zero or several employees, the field stays unset.
                        if (appointment.Employees.Count > 0 && appointment.Employees.Count == 1)
                            service.Employee = appointment.Employees[0];
                        service.Customer = appointment.Customer;
                    }
                }
                // The modal detail view shares objectSpace. Saving it commits both the service and
                // the appointment status, and that commit fires ObjectSpace_Committed to refresh
                // this view.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, service);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The "Security" item of Active hides each action when the permission check against
            // the current view's object space fails.
            simpleActionStartEditService.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Service), SecurityOperations.Create)));
            singleChoiceActionSetAppointmentServiceStatus.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Appointment), SecurityOperations.Write)));

            // Clearing the items first keeps repeated activations from duplicating entries. Each
            // item's Data holds its enum value, which the execute handler reads back.
            singleChoiceActionSetAppointmentServiceStatus.Items.Clear();
            foreach (AppointmentServiceStatus enumMember in Enum.GetValues(typeof(AppointmentServiceStatus)))
            {
                var item = new ChoiceActionItem();
                var helper = new EnumDescriptor(typeof(AppointmentServiceStatus));
                item.Caption = helper.GetCaption(enumMember);
                item.ImageName = helper.GetImageInfo(enumMember).ImageName;
                item.Data = enumMember;
                singleChoiceActionSetAppointmentServiceStatus.Items.Add(item);
            }
        }
        private void singleChoiceActionSetAppointmentServiceStatus_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            var status = (AppointmentServiceStatus)e.SelectedChoiceActionItem.Data;

            var key = View.ObjectSpace.GetKeyValue(e.CurrentObject);
            if (key == null) return;

            var appointment = View.ObjectSpace.GetObjectByKey<Appointment>(key);
            if (appointment != null)
            {
                appointment.AppointmentServiceStatus = status;

                // The commit uses the view's own object space, so any other pending edits in that
                // view are saved along with the status.
                View.ObjectSpace.CommitChanges();
            }
        }

        private async void simpleActionUploadCloudCalendars_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The cast requires the view's object space to be an XPObjectSpace. The manager
            // receives that session's data layer rather than the object space.
            await CloudCalendarManager.PostCloudCalendars(((XPObjectSpace)View.ObjectSpace).Session.DataLayer);
        }

        private void simpleActionRescheduleAppointment_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            View.ObjectSpace.CommitChanges();
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Appointment));
            objectSpace.Committed += ObjectSpace_Committed;

            if (e.CurrentObject != null)
            {
                object key = objectSpace.GetKeyValue(e.CurrentObject);
                if (key == null) return;

                var appointment = objectSpace.GetObjectByKey<Appointment>(key);

                if (appointment != null)
                {
                    // The queue is searched by the appointment's Oid through the "Appointment.Oid"
                    // criteria path. A match throws instead of adding an entry, so this action
                    // never queues one appointment twice.
                    var rescheduled = objectSpace.FindObject<RescheduledAppointment>(new BinaryOperator(nameof(RescheduledAppointment.Appointment) + "." + nameof(Appointment.Oid), appointment.Oid));
                    if (rescheduled != null)
                    {
                        throw new REV23DesktopInvalidOperationException("This appointment is already queued for reschedule.");
                    }
                    else
                    {
                        var appt = objectSpace.CreateObject<RescheduledAppointment>();
                        appt.Appointment = appointment;
                        appointment.AppointmentServiceStatus = AppointmentServiceStatus.Rescheduled;
                        // This single commit saves the queue entry and the Rescheduled status
                        // together, and it fires ObjectSpace_Committed. The toast then stays up
                        // for 2000 ms.
                        objectSpace.CommitChanges();
                        Application.ShowMessage("Appointment queued for rescheduling.", "Appointment has been added to the reschedule queue. When ready, create a new appointment using the 'New Rescheduled Appointment' option or use the Find Opening action.", InformationType.Success, 2000, WinMessageType.Toast, InformationPosition.Top);
                    }
                }

            }
        }

        /// <summary>
        /// Both the start-service and reschedule handlers use this method. It refreshes the current
        /// view's object space after their separate object space commits, so the view reloads the
        /// saved data.
        /// </summary>
        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            View.ObjectSpace.Refresh();
        }
        #endregion
    }
}
