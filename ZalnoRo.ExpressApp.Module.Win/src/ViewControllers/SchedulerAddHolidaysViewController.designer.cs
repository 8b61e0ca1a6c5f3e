using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraScheduler;
using DevExpress.XtraSplashScreen;
using System;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {

    public class SchedulerAddHolidaysViewController : ViewController {

        private const string OutlookHolidaysFileName = "Holidays.HOL";

        private SchedulerControl schedulerControl;

        private System.ComponentModel.IContainer components;
        private SimpleAction simpleActionAddHolidays;

        public SchedulerAddHolidaysViewController() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            simpleActionAddHolidays.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment), SecurityOperations.Create)));
            simpleActionAddHolidays.Active.SetItemValue("SecurityEntities", SecuritySystem.IsGranted(new SchedulerResourceVisibilityPermissionRequest()));
            View.ControlsCreated += View_ControlsCreated;
        }

        void View_ControlsCreated(object sender, EventArgs e) {
            SchedulerListEditor schedulerListEditor = ((DevExpress.ExpressApp.ListView)View).Editor as SchedulerListEditor;
            if (schedulerListEditor != null) {
                schedulerControl = schedulerListEditor.SchedulerControl;
            }
        }

        private void simpleActionAddHolidays_Execute(object sender, SimpleActionExecuteEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Holidays files (*.hol)|*.hol|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.FileName = OutlookHolidaysFileName;
            openFileDialog.DefaultExt = "*.hol";
            openFileDialog.CheckFileExists = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                using (HolidaysForm holidaysForm = new HolidaysForm(View.ObjectSpace.CreateNestedObjectSpace(), schedulerControl, openFileDialog.FileName)) {
                    if (holidaysForm.ShowDialog() == DialogResult.OK) {
                        SplashScreenManager.ShowForm(((Control)View.Control).FindForm(), typeof(ZalnoRoWaitForm), true, true);
                        SplashScreenManager.Default.SetWaitFormCaption("Adding Holidays");
                        SplashScreenManager.Default.SetWaitFormDescription("This may take several minutes. Please wait...");
                        try {
                            View.ObjectSpace.CommitChanges();
                            Frame.GetController<RefreshController>().RefreshAction.DoExecute();
                        }
                        finally {
                            SplashScreenManager.CloseForm(false);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            simpleActionAddHolidays = new SimpleAction(components);
            simpleActionAddHolidays.Caption = "Add Holidays To Calendar";
            simpleActionAddHolidays.Category = "Tools";
            simpleActionAddHolidays.ConfirmationMessage = null;
            simpleActionAddHolidays.Id = "AddHolidaysToCalendar";
            simpleActionAddHolidays.ImageName = "Action_Appointment_AddHolidays";
            simpleActionAddHolidays.ToolTip = null;
            simpleActionAddHolidays.Execute += new SimpleActionExecuteEventHandler(simpleActionAddHolidays_Execute);
            TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment);
            TargetViewId = "Appointment_ListView";
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
            TypeOfView = typeof(DevExpress.ExpressApp.ListView);
        }
    }


}
