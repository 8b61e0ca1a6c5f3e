/*
 * Adds two actions to Appointment views. "Find Opening" opens a free-time calculator over the
 * scheduler, then either reschedules the chosen appointment or creates a new one. The popup action
 * starts a group of services on the current appointment. The scheduler control is captured when a
 * list view's controls are created, and the free-time action relies on that capture. The
 * service-group popup is built in CustomizePopupWindowParams from a fresh object space and
 * remembered settings. Execute then validates it, creates each service in a nested object space,
 * commits, optionally generates consent forms and opens the new invoice.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraScheduler;
using DevExpress.XtraSplashScreen;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Forms.Appointments;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Controllers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Utility;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Win.Properties;
using ZalnoRo.ExpressApp.Module.Win.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;
using ListView = DevExpress.ExpressApp.ListView;
using ServiceGroupService = ZalnoRo.ExpressApp.Module.HelperEntities.ServiceGroupService;
namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class AppointmentActionsViewController : ViewController {
        /// <summary>
        /// Set only in View_ControlsCreated for a list view with a scheduler editor; otherwise it
        /// stays null and is passed to the form and used as is.
        /// </summary>
        private SchedulerControl schedulerControl;
        /// <summary>
        /// Reused across executions until disposed, so the calculator is shown again with its
        /// earlier state; closed and cleared on deactivation.
        /// </summary>
        private FreeTimeCalculatorForm freeTimeCalcForm;
        private IContainer components;
        private SimpleAction simpleActionFreeTimeCalculator;
        private PopupWindowShowAction popupWindowShowActionServiceGroup;

        public PopupWindowShowAction StartServiceGroupAction {
            get {
                return popupWindowShowActionServiceGroup;
            }
        }
        public AppointmentActionsViewController() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Hides the free-time action unless the user may create Appointment objects; the
            // "Security" key lets other reasons toggle Active independently.
            simpleActionFreeTimeCalculator.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Appointment), SecurityOperations.Create)));
            // Removed again in OnDeactivated, so handlers do not pile up across activations.
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            // Only a list view whose editor is a SchedulerListEditor supplies a scheduler; other
            // views leave schedulerControl unchanged.
            if(View is ListView) {
                SchedulerListEditor listEditor = ((ListView)View).Editor as SchedulerListEditor;
                if(listEditor != null) {
                    schedulerControl = listEditor.SchedulerControl;
                }
            }
        }

        private void simpleActionFreeTimeCalculator_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if(freeTimeCalcForm == null || freeTimeCalcForm.IsDisposed) {
                freeTimeCalcForm = new FreeTimeCalculatorForm(schedulerControl, View.ObjectSpace) {
                    Owner = ((WinWindow)Frame).Form
                };
            }

            // Only OK combined with the Reschedule choice acts; any other outcome just keeps the
            // form for the next run.
            if(freeTimeCalcForm.ShowDialog(((WinWindow)Frame).Form) == DialogResult.OK && freeTimeCalcForm.FreeTimeIntervalFoundDialogResult == FreeTimeIntervalFoundDialogResult.Reschedule) {
                // With no appointment to move, the scheduler's own new-appointment flow is started
                // instead.
                if(freeTimeCalcForm.RescheduledAppointment == null) {
                    schedulerControl.CreateNewAppointment();
                    return;
                }
                SchedulerListEditor listEditor = ((ListView)View).Editor as SchedulerListEditor;
                if(listEditor != null) {
                    // Rescheduling runs in a separate object space, and its commit refreshes the
                    // view's space so the scheduler shows the change.
                    IObjectSpace objSpace = Application.CreateObjectSpace(typeof(Appointment));
                    objSpace.Committed += (s, e2) => View.ObjectSpace.Refresh();
                    Resource employeeResource = listEditor.SelectedResource;
                    // The new start is the scheduler's selected interval start, and the selected
                    // resource's id, if any, is passed as the employee.
                    new AppointmentServiceWin(Application, objSpace).Reschedule(listEditor.SelectedInterval.Start, objSpace.GetObject(freeTimeCalcForm.RescheduledAppointment), null, employeeResource != null ? employeeResource.Id : null);
                    // Cleared so a reused form cannot reschedule the same appointment twice.
                    freeTimeCalcForm.RescheduledAppointment = null;
                }
            }
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            View.ControlsCreated -= View_ControlsCreated;
            if(freeTimeCalcForm != null) {
                freeTimeCalcForm.Close();
                freeTimeCalcForm = null;
            }
        }

        private void popupWindowShowActionServiceGroup_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            ServiceGroup serviceGroup = e.PopupWindowViewCurrentObject as ServiceGroup;
            string errorMessage;
            string errorCaption;
            // On invalid input the popup stays open and a top flyout shows the error for 2000 ms.
            if(!serviceGroup.Validate(serviceGroup, out errorMessage, out errorCaption)) {
                Application.ShowMessage(errorMessage, errorCaption, InformationType.Error, 2000, WinMessageType.Flyout, InformationPosition.Top);
                e.CanCloseWindow = false;
                return;
            }

            // The current object belongs to the view's space, so it is reloaded here by key;
            // committing this space refreshes the view.
            IObjectSpace objSpace = Application.CreateObjectSpace(typeof(Appointment));
            objSpace.Committed += (s2, e2) => View.ObjectSpace.Refresh();
            object appointmentKey = objSpace.GetKeyValue(View.CurrentObject);
            // With no key nothing is created and the popup closes normally.
            if(appointmentKey == null) {
                return;
            }
            Appointment appointment = objSpace.GetObjectByKey<Appointment>(appointmentKey);

            SignatureServiceWin signatureService = new SignatureServiceWin(Application, objSpace, View, null);
            CustomerInvoice invoice = null;
            // One invoice is created in the outer space and linked to every service through
            // GetObject in each nested space.
            if(serviceGroup.AddToInvoice) {
                invoice = objSpace.CreateObject<CustomerInvoice>();
                invoice.Customer = objSpace.GetObject(serviceGroup.Customer);
                invoice.Employee = objSpace.GetObject(serviceGroup.Employee);
            }
            List<Service> services = new List<Service>();
            // Stays false for the first service passed to SignConsentForm and becomes true after
            // each committed service.
            bool first = false;
            foreach(ServiceGroupService serviceGroupService in serviceGroup.Services) {
                // Lines with zero or negative quantity are skipped.
                if(serviceGroupService.Quantity > 0) {
                    // Each service gets its own nested space, so a declined consent form rolls
                    // back only that service. Earlier services reached only objSpace, which this
                    // early return never commits.
                    IObjectSpace nestedObjectSpace = objSpace.CreateNestedObjectSpace();
                    Service service = nestedObjectSpace.CreateObject<Service>();
                    service.Appointment = nestedObjectSpace.GetObject(appointment);
                    service.Customer = nestedObjectSpace.GetObject(serviceGroup.Customer);
                    service.Employee = nestedObjectSpace.GetObject(serviceGroup.Employee);
                    service.ServiceType = nestedObjectSpace.GetObject(serviceGroupService.ServiceType);
                    if(service.RequiresGuardian && serviceGroup.Guardian != null) {
                        service.Guardian = nestedObjectSpace.GetObject(serviceGroup.Guardian);
                    }
                    service.Quantity = serviceGroupService.Quantity;
                    service.Amount = serviceGroupService.Amount;
                    if(invoice != null) {
                        service.Invoice = nestedObjectSpace.GetObject(invoice);
                    }
                    if(serviceGroup.SignConsentForms) {
                        bool accepted = signatureService.SignConsentForm(service, first);
                        if(!accepted) {
                            nestedObjectSpace.Rollback(true);
                            e.CanCloseWindow = false;
                            return;
                        }
                        e.CanCloseWindow = accepted;
                    }

                    services.Add(service);
                    // Pushes the service into objSpace only; the database write happens in the
                    // single commit below.
                    nestedObjectSpace.CommitChanges();
                    first = true;
                }
            }
            // Appointment status, services and invoice are saved together in one commit.
            appointment.AppointmentServiceStatus = AppointmentServiceStatus.Started;
            objSpace.CommitChanges();

            // Consent forms are generated after the commit, each with a fresh object space, under
            // a wait form that closes even if generation throws.
            if(serviceGroup.SignConsentForms) {
                Control control = (Control)View.Control;
                SplashScreenManager.ShowForm(control.FindForm(), typeof(ZalnoRoWaitForm), true, true);
                SplashScreenManager.Default.SetWaitFormCaption("Generating consent forms");
                SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                try {
                    foreach(Service service in services) {
                        ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(control.FindForm(), service, Application.CreateObjectSpace(typeof(Service)), false);
                        // Printing uses the printer name kept in settings, only when the service's
                        // location asks for printing after signing.
                        if(service.Location.PrintConsentFormAfterSign) {
                            ServiceFormsManager.PrintConsentForm(service, Settings.Default.DefaultConsentFormAftercarePrinterName);
                        }
                    }
                } finally {
                    SplashScreenManager.CloseForm(false);
                }
            }

            // The invoice is reloaded into its own object space before its detail view is shown.
            if(serviceGroup.ShowInvoiceDetailView && invoice != null) {
                IObjectSpace invoiceObjectSpace = Application.CreateObjectSpace(typeof(CustomerInvoice));
                ShowViewParameters parameters = new ShowViewParameters() {
                    CreatedView = Application.CreateDetailView(invoiceObjectSpace, invoiceObjectSpace.GetObject(invoice), true),
                    NewWindowTarget = NewWindowTarget.Default,
                    TargetWindow = TargetWindow.Default
                };

                Application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(null, null));
            }

            // These choices become the defaults the next time the popup is built.
            Settings.Default.ServiceGroupAddToInvoice = serviceGroup.AddToInvoice;
            Settings.Default.ServiceGroupShowInvoiceDetailView = serviceGroup.ShowInvoiceDetailView;
            Settings.Default.ServiceGroupSignConsentForms = serviceGroup.SignConsentForms;
        }

        private void popupWindowShowActionServiceGroup_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // Pending edits in the view are committed first so the new object space reads the
            // current appointment.
            View.ObjectSpace.CommitChanges();
            IObjectSpace objSpace = Application.CreateObjectSpace(typeof(Appointment));
            object appointmentKey = objSpace.GetKeyValue(View.CurrentObject);
            // With no key e.View is not set.
            if(appointmentKey == null) {
                return;
            }
            Appointment appointment = objSpace.GetObjectByKey<Appointment>(appointmentKey);
            if(appointment != null) {
                // Customer and first employee come from the appointment, the three options from
                // settings; the ServiceGroup and its view share objSpace.
                e.View = Application.CreateDetailView(objSpace, new ServiceGroup(objSpace) {
                    Customer = appointment.Customer,
                    Employee = appointment.Employees[0],
                    AddToInvoice = Settings.Default.ServiceGroupAddToInvoice,
                    ShowInvoiceDetailView = Settings.Default.ServiceGroupShowInvoiceDetailView,
                    SignConsentForms = Settings.Default.ServiceGroupSignConsentForms
                });
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The free-time action targets only the root Appointment_ListView. The service-group
        /// action needs exactly one selected appointment that has no services yet, so a group
        /// cannot be started on an appointment that already has them.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.simpleActionFreeTimeCalculator = new SimpleAction(this.components);
            this.popupWindowShowActionServiceGroup = new PopupWindowShowAction(this.components);
            // 
            // simpleActionFreeTimeCalculator
            // 
            this.simpleActionFreeTimeCalculator.Caption = "Find Opening";
            this.simpleActionFreeTimeCalculator.Category = "ObjectsCreation";
            this.simpleActionFreeTimeCalculator.ConfirmationMessage = null;
            this.simpleActionFreeTimeCalculator.Id = "FreeTimeCalculator";
            this.simpleActionFreeTimeCalculator.ImageName = "Action_Appointment_FindOpening";
            this.simpleActionFreeTimeCalculator.TargetViewId = "Appointment_ListView";
            this.simpleActionFreeTimeCalculator.TargetViewNesting = Nesting.Root;
            this.simpleActionFreeTimeCalculator.TargetViewType = ViewType.ListView;
            this.simpleActionFreeTimeCalculator.ToolTip = "Open the Free Time Calculator";
            this.simpleActionFreeTimeCalculator.TypeOfView = typeof(ListView);
            this.simpleActionFreeTimeCalculator.Execute += new SimpleActionExecuteEventHandler(this.simpleActionFreeTimeCalculator_Execute);
            // 
            // popupWindowShowActionServiceGroup
            // 
            this.popupWindowShowActionServiceGroup.AcceptButtonCaption = null;
            this.popupWindowShowActionServiceGroup.CancelButtonCaption = null;
            this.popupWindowShowActionServiceGroup.Caption = "Start Service Group";
            this.popupWindowShowActionServiceGroup.Category = "ObjectsCreation";
            this.popupWindowShowActionServiceGroup.ConfirmationMessage = null;
            this.popupWindowShowActionServiceGroup.Id = "AppointmentServiceGroup";
            this.popupWindowShowActionServiceGroup.ImageName = "BO_Service";
            this.popupWindowShowActionServiceGroup.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionServiceGroup.TargetObjectsCriteria = "Services.Count = 0";
            this.popupWindowShowActionServiceGroup.ToolTip = null;
            this.popupWindowShowActionServiceGroup.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionServiceGroup_CustomizePopupWindowParams);
            this.popupWindowShowActionServiceGroup.Execute += new PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionServiceGroup_Execute);
            // 
            // AppointmentActionsViewController
            // 
            this.Actions.Add(this.simpleActionFreeTimeCalculator);
            this.Actions.Add(this.popupWindowShowActionServiceGroup);
            this.TargetObjectType = typeof(Appointment);
        }
    }
}
