/*
 * Customizes the scheduler list view for Entities.Appointment objects in the Windows client. Once
 * the view's controls exist, it hooks the scheduler control's display text, image, background
 * painting and context menu events, and it unhooks them when the controller deactivates. Each
 * handler maps the scheduler's Appointment back to its Entities.Appointment through the editor's
 * SourceObjectHelper, then reads that object's status, progress, customer and related collections.
 * Context menu items forward to actions held by AppointmentActionsViewController in the same
 * frame, while the status items write to the view's object space and commit at once.
 */
using System;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Model;
using ZalnoRo.ExpressApp.Module.ViewControllers;
using ZalnoRo.ExpressApp.Module.Win.Services;
using DevExpress.ExpressApp.Actions;
using Appointment = DevExpress.XtraScheduler.Appointment;
using Color = System.Drawing.Color;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Works only through events: nothing runs until View_ControlsCreated finds a scheduler editor,
    /// and every scheduler handler reads schedulerEditor, which only that method sets.
    /// </summary>
    public class SchedulerCustomizeAppointmentViewController : ViewController<ListView>
    {
        /// <summary>
        /// Set in View_ControlsCreated and used by every handler to reach the scheduler control,
        /// its model and the source-object mapping.
        /// </summary>
        private SchedulerListEditor schedulerEditor;
        /// <summary>
        /// Holds the first selected scheduler appointment from the most recent appointment context
        /// menu.
        /// </summary>
        private Appointment appt;

        /// <summary>
        /// The business object behind the last appointment context menu. It is kept in a field
        /// because the status check items carry only the status in their Tag, so
        /// item_CheckedChanged needs this to know which appointment to change.
        /// </summary>
        private Entities.Appointment myAppt;

        public SchedulerCustomizeAppointmentViewController()
        {

            // Together these limit activation to root list views whose objects are
            // Entities.Appointment, so nested list views of appointments get none of this
            // customization.
            TargetObjectType = typeof(Entities.Appointment);
            TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The scheduler control is hooked only after the view has created its controls, so the
            // hooking waits for this event rather than running here.
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e)
        {
            // Any other list editor, such as a grid, leaves schedulerEditor null and hooks
            // nothing.
            if (View.Editor is SchedulerListEditor)
            {
                this.schedulerEditor = View.Editor as SchedulerListEditor;
                if (this.schedulerEditor != null)
                {
                    DevExpress.XtraScheduler.SchedulerControl schedulerControl = this.schedulerEditor.SchedulerControl;

                    // Synchronous loading.
                    schedulerControl.OptionsBehavior.UseAsyncMode = false;

                    // These handlers run for each appointment the scheduler shows, and each one
                    // looks up the matching business object again instead of caching it.
                    schedulerControl.InitAppointmentDisplayText += new AppointmentDisplayTextEventHandler(schedulerControl_InitAppointmentDisplayText);
                    schedulerControl.InitAppointmentImages += new AppointmentImagesEventHandler(schedulerControl_InitAppointmentImages);
                    schedulerControl.CustomDrawAppointmentBackground += new CustomDrawObjectEventHandler(schedulerControl_CustomDrawAppointmentBackground);
                    schedulerControl.PopupMenuShowing += schedulerControl_PopupMenuShowing;
                }
            }
        }

        /// <summary>
        /// Adds entries to two of the scheduler's menus: the empty-area menu gets a new rescheduled
        /// appointment item, and the appointment menu gets service, reschedule and status items.
        /// Delete icon replacement then runs for whichever menu is showing.
        /// </summary>
        void schedulerControl_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            //This will be called every time a context menu is going to show. We'll check against the menu's Id and determine which entries to add.

            SchedulerControl schedulerControl = (SchedulerControl)sender;

            if (e.Menu.Id == DevExpress.XtraScheduler.SchedulerMenuItemId.DefaultMenu)
            {
                // The Agenda view gets no "New Rescheduled Appointment" item, because that item
                // reads the selected time interval and resource.
                if (schedulerControl.ActiveView.Type != SchedulerViewType.Agenda)
                {
                    SchedulerMenuItem viewRescheduled = new SchedulerMenuItem("New Rescheduled Appointment", this.RescheduledItemClick);
                    viewRescheduled.BeginGroup = true;
                    viewRescheduled.Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceStatus_Rescheduled").Image;
                    e.Menu.Items.Insert(3, viewRescheduled);
                }
            }

            if (e.Menu.Id == DevExpress.XtraScheduler.SchedulerMenuItemId.AppointmentMenu)
            {

                if (schedulerControl.SelectedAppointments.Count > 0)
                {
                    // Only the first selected appointment is used, even when several are selected.
                    appt = schedulerControl.SelectedAppointments[0];

                    Entities.Appointment tattooAppt = (Entities.Appointment)this.schedulerEditor.SourceObjectHelper.GetSourceObject(appt);

                    if (tattooAppt != null)
                    {
                        // Stored before the items are built, so a later status click acts on this
                        // appointment and not on one from an earlier menu.
                        myAppt = tattooAppt;
                        SchedulerMenuItem startService = new SchedulerMenuItem("Start Service", this.StartServiceItemClick);
                        startService.BeginGroup = true;
                        startService.Image = (Image)ImageLoader.Instance.GetImageInfo("BO_Service").Image;
                        // Each item mirrors the Enabled state of the matching action, so the menu
                        // follows the same rules as the toolbar. A missing action leaves the item
                        // disabled. Inserting at 1, 2, 3 and 4 in sequence places the four new
                        // entries in a row after the menu's first item.
                        startService.Enabled = Frame.GetController<ZalnoRo.ExpressApp.Module.ViewControllers.AppointmentActionsViewController>().StartServiceAction?.Enabled ?? false;
                        e.Menu.Items.Insert(1, startService);

                        SchedulerMenuItem startServiceGroup = new SchedulerMenuItem("Start Service Group", this.StartServiceGroupItemClick);
                        startServiceGroup.BeginGroup = false;
                        startServiceGroup.Image = (Image)ImageLoader.Instance.GetImageInfo("BO_Service").Image;
                        startServiceGroup.Enabled = Frame.GetController<AppointmentActionsViewController>().StartServiceGroupAction?.Enabled ?? false;
                        e.Menu.Items.Insert(2, startServiceGroup);

                        SchedulerMenuItem rescheduled = new SchedulerMenuItem("Reschedule", this.RescheduleItemClick);
                        rescheduled.BeginGroup = true;
                        rescheduled.Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceStatus_Rescheduled").Image;
                        rescheduled.Enabled = Frame.GetController<ZalnoRo.ExpressApp.Module.ViewControllers.AppointmentActionsViewController>().RescheduleAction?.Enabled ?? false;
                        e.Menu.Items.Insert(3, rescheduled);

                        SchedulerPopupMenu statusMenu = new SchedulerPopupMenu();
                        statusMenu.Caption = "Set Status";
                        statusMenu.Image = (Image)ImageLoader.Instance.GetImageInfo("Action_Appointment_SetStatus").Image;

                        // One check item is built per AppointmentServiceStatus value, and only the
                        // value equal to the appointment's current status starts checked.
                        foreach (AppointmentServiceStatus status in Enum.GetValues(typeof(AppointmentServiceStatus)))
                        {
                            {
                                EnumDescriptor ed = new EnumDescriptor(typeof(AppointmentServiceStatus));
                                string caption = ed.GetCaption(status);
                                // The caption and image name come from the enum's own metadata, so
                                // these items match how the status appears elsewhere in the
                                // application.
                                string imageName = ed.GetImageInfo(status).ImageName;
                                SchedulerMenuCheckItem menuStatusItem = new SchedulerMenuCheckItem(caption, false);
                                menuStatusItem.Tag = status;
                                if (tattooAppt.AppointmentServiceStatus == status)
                                {
                                    menuStatusItem.Checked = true;
                                }
                                menuStatusItem.Image = (Image)ImageLoader.Instance.GetImageInfo(imageName).Image;
                                // The handler is attached after Checked has been set, so
                                // pre-checking the current status does not itself change the
                                // status or commit.
                                menuStatusItem.CheckedChanged += item_CheckedChanged;
                                statusMenu.Items.Add(menuStatusItem);
                            }
                        }

                        e.Menu.Items.Insert(4, statusMenu);
                    }
                }

            }
            // Replace the delete image.
            this.ReplacePopupMenuIcon(e.Menu, SchedulerMenuItemId.DeleteAppointment, "Action_Delete");
        }

        /// <summary>
        /// Looks up the menu's delete appointment item and swaps its image for the named one. A
        /// menu without that item is left unchanged.
        /// </summary>
        void ReplacePopupMenuIcon(SchedulerPopupMenu popupMenu, SchedulerMenuItemId itemId, string imageName)
        {
            SchedulerMenuItem deleteMenuItem = popupMenu.GetMenuItemById(SchedulerMenuItemId.DeleteAppointment);
            if (deleteMenuItem != null)
            {
                deleteMenuItem.Image = (Image)ImageLoader.Instance.GetImageInfo(imageName).Image;
            }
        }

        /// <summary>
        /// Runs the shared StartServiceAction as if it had been triggered from the toolbar. If the
        /// action is null, nothing happens.
        /// </summary>
        private void StartServiceItemClick(object sender, EventArgs e)
        {
            Frame.GetController<ZalnoRo.ExpressApp.Module.ViewControllers.AppointmentActionsViewController>().StartServiceAction?.DoExecute();
        }

        private void StartServiceGroupItemClick(object sender, EventArgs e)
        {
            // A PopupWindowShowAction is run through PopupWindowShowActionHelper, which opens the
            // action's popup window the way a toolbar click would.
            PopupWindowShowAction startServiceGroupAction = Frame.GetController<AppointmentActionsViewController>().StartServiceGroupAction;
            if (startServiceGroupAction != null)
            {
                new PopupWindowShowActionHelper(startServiceGroupAction).ShowPopupWindow();
            }
        }

        private void RescheduleItemClick(object sender, EventArgs e)
        {

            // Runs the shared RescheduleAction, which works on the view's current selection and
            // not on the myAppt field.
            Frame.GetController<ZalnoRo.ExpressApp.Module.ViewControllers.AppointmentActionsViewController>().RescheduleAction?.DoExecute();

        }

        private void RescheduledItemClick(object sender, EventArgs e)
        {
            if (schedulerEditor != null)
            {
                // The new appointment is built in its own object space, so cancelling it leaves
                // the list view's object space untouched.
                IObjectSpace objSpc = this.Application.CreateObjectSpace(typeof(Entities.Appointment));


                objSpc.Committed += new EventHandler((s, e2) =>
                {
                    // After a save in the separate space, the list's object space is refreshed so
                    // the new appointment shows up in the scheduler.
                    View.ObjectSpace.Refresh();
                });
                // Passes the selected interval's start and duration and the selected resource's
                // Id, or null when no resource is selected, with null as the second argument.
                new AppointmentServiceWin(this.Application, objSpc).Reschedule(schedulerEditor.SelectedInterval.Start, null, schedulerEditor.SelectedInterval.Duration, schedulerEditor.SelectedResource?.Id);
            }
        }

        /// <summary>
        /// Fires when a status check item is toggled. It writes that item's status to myAppt and
        /// commits right away, and because CommitChanges works on the whole view object space, any
        /// other pending edits in that space are saved too.
        /// </summary>
        void item_CheckedChanged(object sender, EventArgs e)
        {
            SchedulerMenuCheckItem selMenu = sender as SchedulerMenuCheckItem;

            if (myAppt != null)
            {
                myAppt.AppointmentServiceStatus = (AppointmentServiceStatus)selMenu.Tag;
              
                this.View.ObjectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Paints appointments that are not in the current location as a translucent dark block
        /// instead of the normal background. All other appointments, and any that cannot be mapped,
        /// fall back to default painting through Handled = false.
        /// </summary>
        void schedulerControl_CustomDrawAppointmentBackground(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            AppointmentViewInfo appointmentViewInfo = e.ObjectInfo as AppointmentViewInfo;
            if (appointmentViewInfo == null)
            {
                return;
            }

            SchedulerControl schedulerControl = sender as SchedulerControl;
            if (schedulerControl != null)
            {
                Appointment appt = appointmentViewInfo.Appointment;

                Entities.Appointment tattooAppt = (Entities.Appointment)this.schedulerEditor.SourceObjectHelper.GetSourceObject(appt);

                if (tattooAppt != null)
                {
                    if (!tattooAppt.IsAppointmentInCurrentLocation)
                    {
                        // An alpha of 50 out of 255 gives a black fill at roughly 20% opacity over
                        // the appointment bounds.
                        using (Brush brush = new SolidBrush(Color.FromArgb(50, Color.Black)))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }

                        // Setting Handled to true stops the scheduler from painting its own
                        // background for this appointment, so only the overlay is drawn.
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Builds the icon strip for each appointment in a fixed order: status (left out for
        /// Scheduled), progress, attachments, notes, deposits or credits, Google Calendar origin,
        /// SMS reminder, email reminder.
        /// </summary>
        void schedulerControl_InitAppointmentImages(object sender, AppointmentImagesEventArgs e)
        {
            Appointment apt = e.Appointment;
            Entities.Appointment aptSrc = (Entities.Appointment)this.schedulerEditor.SourceObjectHelper.GetSourceObject(apt);

            if (aptSrc != null)
            {
                if (aptSrc.AppointmentServiceStatus != AppointmentServiceStatus.Scheduled)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = this.GetAppointmentServiceStatusImage(aptSrc.AppointmentServiceStatus) });
                }

                // A progress value with no case below adds no progress icon.
                switch (aptSrc.AppointmentServiceProgress)
                {
                    case AppointmentServiceProgressType.New:
                        e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceProgressType_New").Image });
                        break;
                    case AppointmentServiceProgressType.WorkInProgress25:
                        e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceProgressType_WorkInProgress-25").Image });
                        break;
                    case AppointmentServiceProgressType.WorkInProgress50:
                        e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceProgressType_WorkInProgress-50").Image });
                        break;
                    case AppointmentServiceProgressType.WorkInProgress75:
                        e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceProgressType_WorkInProgress-75").Image });
                        break;
                    case AppointmentServiceProgressType.Final:
                        e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceProgressType_Final").Image });
                        break;
                }

                // Each of these collection checks adds one icon when the collection holds at least
                // one item, whatever the count.
                if (aptSrc.Attachments.Count > 0)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("Action_FileAttachment_Attach").Image });
                }

                if (aptSrc.Notes.Count > 0)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("BO_Note").Image });
                }

                if (aptSrc.DepositsCredits.Count > 0)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("BO_DepositCredit").Image });
                }

                if (aptSrc.Origin == AppointmentOriginType.GoogleCalendar)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("Android").Image });
                }
                if (aptSrc.SendSmsReminder)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("BO_Phone").Image });
                }
                if (aptSrc.SendEmailReminder)
                {
                    e.ImageInfoList.Add(new AppointmentImageInfo() { Image = (Image)ImageLoader.Instance.GetImageInfo("Email").Image });
                }
            }
        }

        /// <summary>
        /// Builds the image name from the enum member name. For example, Rescheduled gives
        /// "State_AppointmentServiceStatus_Rescheduled", the same name the reschedule menu items
        /// use.
        /// </summary>
        private Image GetAppointmentServiceStatusImage(AppointmentServiceStatus appointmentServiceStatus)
        {
            return (Image)ImageLoader.Instance.GetImageInfo("State_AppointmentServiceStatus_" + appointmentServiceStatus.ToString()).Image;
        }


        /// <summary>
        /// Detaches the four scheduler handlers attached in View_ControlsCreated, so a scheduler
        /// control that outlives this controller stops calling into it. Removing a newly created
        /// delegate works because delegates compare equal when they share the same target and
        /// method.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            if (schedulerEditor != null)
            {
                DevExpress.XtraScheduler.SchedulerControl schedulerControl = schedulerEditor.SchedulerControl;
                if (schedulerControl != null)
                {
                    schedulerControl.InitAppointmentDisplayText -= new AppointmentDisplayTextEventHandler(schedulerControl_InitAppointmentDisplayText);
                    schedulerControl.InitAppointmentImages -= new AppointmentImagesEventHandler(schedulerControl_InitAppointmentImages);
                    schedulerControl.CustomDrawAppointmentBackground -= new CustomDrawObjectEventHandler(schedulerControl_CustomDrawAppointmentBackground);
                    schedulerControl.PopupMenuShowing -= schedulerControl_PopupMenuShowing;
                }
            }
        }

        /// <summary>
        /// Puts the customer's name in front of the appointment text and builds the description
        /// from the phone number, quoted amount and appointment description, in that order.
        /// </summary>
        private void schedulerControl_InitAppointmentDisplayText(object sender, AppointmentDisplayTextEventArgs e)
        {
            // Mobile is the default whenever the list view model does not implement
            // IModelListViewSchedulerExtender.
            PredefinedPhoneNumberType displayPhoneNumberType = PredefinedPhoneNumberType.Mobile;
            IModelListViewSchedulerExtender extendingModel = this.schedulerEditor.Model as IModelListViewSchedulerExtender;
            if (extendingModel != null)
            {
                displayPhoneNumberType = extendingModel.PreferredDisplayPhoneNumber;
            }

            DevExpress.XtraScheduler.Appointment xpoTattooAppointment = e.Appointment;
            // A recurring occurrence is swapped for its pattern because the business object is
            // mapped to the pattern and not to each occurrence.
            if (xpoTattooAppointment.IsRecurring)
            {
                xpoTattooAppointment = e.Appointment.RecurrencePattern;
            }
            Entities.Appointment tattooAppt = (Entities.Appointment)this.schedulerEditor.SourceObjectHelper.GetSourceObject(xpoTattooAppointment);
            // Prefix the base text with the customer's name and build the description.

            if (tattooAppt != null && tattooAppt.Customer != null)
            {
                // For example, a customer whose FullName is "X Y" and a base text of "Session"
                // produce "X Y Session".
                e.Text = string.Format("{0} {1}", tattooAppt.Customer.FullName, e.Text);
                // A blank or whitespace-only phone result adds no phone line.
                string preferredFormattedPhoneNumberForDisplay = tattooAppt.Customer.GetPreferredFormattedPhoneNumberForDisplay(displayPhoneNumberType);
                string detailDescription = string.Empty;

                // Block 1:  Phone Number
                if (!string.IsNullOrWhiteSpace(preferredFormattedPhoneNumberForDisplay))
                {
                    detailDescription += preferredFormattedPhoneNumberForDisplay + Environment.NewLine;
                }

                // Block 2:  Quoted Amount
                if (tattooAppt.QuotedAmount > 0.0M)
                {
                    // The amount uses the current culture's currency format. Zero or negative
                    // amounts add no line.
                    detailDescription += string.Format("Quoted Amount: {0:c}", tattooAppt.QuotedAmount) + Environment.NewLine;
                }

                // Block X:  Notes
                detailDescription += tattooAppt.Description;

                // Description replaces the scheduler's own description only when the appointment
                // has a customer. Otherwise the default text and description stay as they were.
                e.Description = detailDescription;
            }
        }
    }
}
