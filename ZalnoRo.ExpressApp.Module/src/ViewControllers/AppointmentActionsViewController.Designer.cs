namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class AppointmentActionsViewController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DevExpress.ExpressApp.Actions.SimpleAction simpleActionStartEditService;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction singleChoiceActionSetAppointmentServiceStatus;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionUploadCloudCalendars;
        public DevExpress.ExpressApp.Actions.SimpleAction simpleActionRescheduleAppointment;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionStartEditService = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.singleChoiceActionSetAppointmentServiceStatus = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.simpleActionUploadCloudCalendars = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionRescheduleAppointment = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionStartEditService
            // 
            this.simpleActionStartEditService.Caption = "Start Service";
            this.simpleActionStartEditService.Category = "ObjectsCreation";
            this.simpleActionStartEditService.ConfirmationMessage = null;
            this.simpleActionStartEditService.Id = "AppointmentStartService";
            this.simpleActionStartEditService.ImageName = "BO_Service";
            this.simpleActionStartEditService.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.simpleActionStartEditService.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionStartEditService.TargetObjectsCriteria = "Customer is not null";
            this.simpleActionStartEditService.ToolTip = null;
            this.simpleActionStartEditService.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionStartEditService_Execute);
            // 
            // singleChoiceActionSetAppointmentServiceStatus
            // 
            this.singleChoiceActionSetAppointmentServiceStatus.Caption = "Set Status";
            this.singleChoiceActionSetAppointmentServiceStatus.Category = "Edit";
            this.singleChoiceActionSetAppointmentServiceStatus.ConfirmationMessage = null;
            this.singleChoiceActionSetAppointmentServiceStatus.Id = "SetAppointmentServiceStatus";
            this.singleChoiceActionSetAppointmentServiceStatus.ImageName = "Action_Appointment_SetStatus";
            this.singleChoiceActionSetAppointmentServiceStatus.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.singleChoiceActionSetAppointmentServiceStatus.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.singleChoiceActionSetAppointmentServiceStatus.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.singleChoiceActionSetAppointmentServiceStatus.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.singleChoiceActionSetAppointmentServiceStatus.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.singleChoiceActionSetAppointmentServiceStatus.ToolTip = null;
            this.singleChoiceActionSetAppointmentServiceStatus.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.singleChoiceActionSetAppointmentServiceStatus.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.singleChoiceActionSetAppointmentServiceStatus_Execute);
            // 
            // simpleActionUploadCloudCalendars
            // 
            this.simpleActionUploadCloudCalendars.Caption = "Upload Cloud Calendars";
            this.simpleActionUploadCloudCalendars.Category = "Tools";
            this.simpleActionUploadCloudCalendars.ConfirmationMessage = null;
            this.simpleActionUploadCloudCalendars.Id = "UploadCloudCalendars";
            this.simpleActionUploadCloudCalendars.ImageName = "CloudCalendar";
            this.simpleActionUploadCloudCalendars.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment);
            this.simpleActionUploadCloudCalendars.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionUploadCloudCalendars.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionUploadCloudCalendars.ToolTip = null;
            this.simpleActionUploadCloudCalendars.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionUploadCloudCalendars.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionUploadCloudCalendars_Execute);
            // 
            // simpleActionRescheduleAppointment
            // 
            this.simpleActionRescheduleAppointment.Caption = "Reschedule";
            this.simpleActionRescheduleAppointment.Category = "RecordEdit";
            this.simpleActionRescheduleAppointment.ConfirmationMessage = null;
            this.simpleActionRescheduleAppointment.Id = "AppointmentReschedule";
            this.simpleActionRescheduleAppointment.ImageName = "Action_Appointment_Reschedule";
            this.simpleActionRescheduleAppointment.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.simpleActionRescheduleAppointment.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionRescheduleAppointment.TargetObjectsCriteria = "Service is null";
            this.simpleActionRescheduleAppointment.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionRescheduleAppointment.ToolTip = null;
            this.simpleActionRescheduleAppointment.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionRescheduleAppointment_Execute);
            // 
            // AppointmentActionsViewController
            // 
            this.Actions.Add(this.simpleActionStartEditService);
            this.Actions.Add(this.singleChoiceActionSetAppointmentServiceStatus);
            this.Actions.Add(this.simpleActionUploadCloudCalendars);
            this.Actions.Add(this.simpleActionRescheduleAppointment);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;

        }

        #endregion
    }
}
