/*
 * Turns the root Appointment agenda list view on the today dashboard into a read-only, one-day
 * agenda. It also adds an action that opens the full appointment scheduler in a separate window.
 * The constructor restricts the controller to that single view id. OnActivated subscribes to
 * ControlsCreated, and the control is reconfigured only when the list editor is a scheduler
 * editor.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraScheduler;
using ZalnoRo.ExpressApp.Module.Entities;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class TodayDashboardAgendaViewController : ViewController {
        public TodayDashboardAgendaViewController() {
            TargetObjectType = typeof(Appointment);
            TargetViewNesting = Nesting.Root;
            TargetViewId = "Appointment_ListView_Agenda_Today";
            InitializeComponent();
            simpleActionPopoutScheduler.Execute += simpleActionPopoutScheduler_Execute;
        }

        /// <summary>
        /// Opens the full appointment scheduler in its own window.
        /// </summary>
        private void simpleActionPopoutScheduler_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // A new object space keeps the popped-out list independent of the dashboard's data.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Appointment));
            e.ShowViewParameters.CreatedView = Application.CreateListView(objectSpace, typeof(Appointment), true);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            // Other editors are left untouched.
            if (((ListView)View).Editor is SchedulerListEditor schedulerListEditor) {
                ((DateNavigator)schedulerListEditor.DateNavigator).Visible = false;

                SchedulerControl schedulerControl = schedulerListEditor.SchedulerControl;
                // BeginUpdate and EndUpdate batch all the changes below into one refresh.
                schedulerControl.BeginUpdate();
                schedulerControl.GoToToday();
                schedulerControl.AgendaView.AppointmentDisplayOptions.ShowResource = true;
                // The limit runs from midnight today to midnight tomorrow. With one agenda day and
                // hidden navigation, the control cannot leave today.
                schedulerControl.LimitInterval.Start = DateTime.Today;
                schedulerControl.LimitInterval.End = DateTime.Today.AddDays(1);
                // With every other view disabled, only the agenda view remains.
                schedulerControl.Views.DayView.Enabled = false;
                schedulerControl.Views.WeekView.Enabled = false;
                schedulerControl.Views.WorkWeekView.Enabled = false;
                schedulerControl.Views.MonthView.Enabled = false;
                schedulerControl.Views.GanttView.Enabled = false;
                schedulerControl.Views.TimelineView.Enabled = false;
                // In-place editing is off. The flyout and the views submenu are also suppressed,
                // so the user cannot switch views from the context menu.
                schedulerControl.OptionsCustomization.AllowInplaceEditor = UsedAppointmentType.None;
                schedulerControl.AgendaView.NavigationButtonVisibility = NavigationButtonVisibility.Never;
                schedulerControl.AgendaView.AppointmentDisplayOptions.ShowReminder = false;
                schedulerControl.AgendaView.DayCount = 1;
                schedulerControl.AgendaView.AppointmentDisplayOptions.SubjectBold = true;
                schedulerControl.AgendaView.AppointmentDisplayOptions.AllowMultiLineSubject = false;
                schedulerControl.DateNavigationBar.Visible = false;
                schedulerControl.AppointmentFlyoutShowing += (s, e2) => e2.Cancel = true;
                schedulerControl.PopupMenuShowing += (s, e2) => {
                    if(e2.Menu.Id == SchedulerMenuItemId.ViewsSubMenu) {
                        e2.Menu.Items.Clear();
                    }
                };
                schedulerControl.EndUpdate();
            }
        }
    }
}
