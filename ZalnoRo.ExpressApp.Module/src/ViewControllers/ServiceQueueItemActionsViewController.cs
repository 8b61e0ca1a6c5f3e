/*
 * Adds three single-selection actions to views of ServiceQueueItem objects, all wired up in
 * InitializeComponent. Starting a service validates and commits the current view first. It then
 * builds a Service from the queue item in a separate object space, marks the item Started and
 * shows the Service in a modal dialog. Paging sends the customer an SMS through the location's
 * workflow options and stamps the paged time. The defer action marks the item Left and commits the
 * view's own object space.
 */
using DevExpress.Data;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using RENSATIX;
using System;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Entities;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class ServiceQueueItemActionsViewController:ViewController {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionStartService;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionServiceQueuePage;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionServiceQueueDefer;

        public ServiceQueueItemActionsViewController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void simpleActionStartService_Execute(object sender,SimpleActionExecuteEventArgs e) {
            // The current object is validated against the Save context before CommitChanges, so
            // the view's pending edits are checked before they are saved.
            Validator.RuleSet.Validate(View.ObjectSpace,
                        View.CurrentObject,
                        ContextIdentifier.Save);
            View.ObjectSpace.CommitChanges();
            // The new Service and the status change live only in this fresh object space, so
            // nothing is saved until the modal dialog commits it; the Committed handler then
            // refreshes the list so it shows the Started status.
            IObjectSpace os = Application.CreateObjectSpace(typeof(Service));
            os.Committed += (object s,EventArgs e2) => {
                View.RefreshDataSource();
            };

            // A null key ends the action without opening any dialog.
            object mServiceQueueItemKey = os.GetKeyValue(e.CurrentObject);
            if(mServiceQueueItemKey == null) {
                return;
            }
            ServiceQueueItem mServiceQueueItem = os.GetObjectByKey<ServiceQueueItem>(mServiceQueueItemKey);
            if(mServiceQueueItem != null) {
                Service mService = os.CreateObject<Service>();
                // Each reference is passed through GetObject so that the new Service holds only
                // objects of the object space that owns it.
                mService.Customer = os.GetObject<Customer>(mServiceQueueItem.Customer);
                mService.ServiceType = os.GetObject<ServiceType>(mServiceQueueItem.ServiceType);
                mService.Employee = os.GetObject<Employee>(mServiceQueueItem.Employee);
                mService.Guardian = os.GetObject<Customer>(mServiceQueueItem.Guardian);
                mService.StartOn = DateTime.Now;
                mService.Status = ServiceStatus.InProgress;
                mService.Area = mServiceQueueItem.Area;
                mService.DesignDescription = mServiceQueueItem.DesignDescription;

                // The status change belongs to os, so it is saved together with the new Service
                // when the dialog commits, or dropped if the dialog is cancelled.
                mServiceQueueItem.Status = ServiceQueueItemStatus.Started;
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, mService);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = DevExpress.ExpressApp.TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DevExpress.ExpressApp.SystemModule.DialogController>());
            }

        }

        private void simpleActionServiceQueuePage_Execute(object sender,SimpleActionExecuteEventArgs e) {
            ServiceQueueItem mServiceQueueItem = e.CurrentObject as ServiceQueueItem;
            // The null-conditional makes a location with no WorkflowOptions count as unconfigured,
            // which throws before anything is sent.
            if(string.IsNullOrEmpty(mServiceQueueItem.Location.WorkflowOptions?.TwilioAccountSid)) {
                throw new REV23DesktopInvalidOperationException("Twilio is not configured. Go to Configuration > Virtual Receptionist Options and configure your Twilio settings.");
            }
            // The action's criteria only exclude a null number, so an empty number reaches this
            // check and the action quietly does nothing.
            if(!string.IsNullOrEmpty(mServiceQueueItem.Customer.MobilePhoneNumber)) {
                // The text is looked up by key for the customer's preferred language, with an
                // empty default, so a missing entry lands in the empty-text check below.
                string mSmsText = mServiceQueueItem.Location.GetLocationCustomTextByKeyName(
                    "SERVICEQUEUE_PAGE_SMS_TEXT",
                        mServiceQueueItem.Customer.PreferredLanguage,
                        string.Empty);
                if(string.IsNullOrEmpty(mSmsText)) {
                    throw new REV23DesktopInvalidOperationException("You have not set the text for the SMS message. Go to Configuration > Custom Text to configure these values and try again.");
                }
                try {
                    // PagedDateTime is set and saved only after SendSms returns; any exception is
                    // shown as a message and leaves the item unchanged.
                    mServiceQueueItem.Location.WorkflowOptions.SendSms(mServiceQueueItem.Customer.MobilePhoneNumber,mSmsText,true);
                    mServiceQueueItem.PagedDateTime = DateTime.Now;
                    mServiceQueueItem.Save();
                }catch(Exception ex) {
                    Application.ShowMessage("Error",ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs after the confirmation prompt set in InitializeComponent; the item is then saved,
        /// committed and refreshed so the view shows the Left status.
        /// </summary>
        private void simpleActionServiceQueueDefer_Execute(object sender,SimpleActionExecuteEventArgs e) {
            ServiceQueueItem mServiceQueueItem = e.CurrentObject as ServiceQueueItem;
            mServiceQueueItem.Status = ServiceQueueItemStatus.Left;


                mServiceQueueItem.Save();

            View.ObjectSpace.CommitChanges();
            View.ObjectSpace.Refresh();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// All three actions need a single selection and only serve the root view. Start is limited
        /// to list views whose item has no ServiceTypes, and Page to items whose customer has a
        /// non-null mobile number. Defer has no criteria.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.simpleActionStartService = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionServiceQueuePage = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionServiceQueueDefer = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionStartService
            // 
            this.simpleActionStartService.Caption = "Start Service";
            this.simpleActionStartService.Category = "ObjectsCreation";
            this.simpleActionStartService.ConfirmationMessage = null;
            this.simpleActionStartService.Id = "StartServiceQueueItem";
            this.simpleActionStartService.ImageName = "BO_Service";
            this.simpleActionStartService.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionStartService.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionStartService.TargetObjectsCriteria = "ServiceTypes.Count() = 0";
            this.simpleActionStartService.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionStartService.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionStartService.ToolTip = "Start a service for the selected item.";
            this.simpleActionStartService.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionStartService.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionStartService_Execute);
            // 
            // simpleActionServiceQueuePage
            // 
            this.simpleActionServiceQueuePage.Caption = "Page Customer";
            this.simpleActionServiceQueuePage.Category = "RecordEdit";
            this.simpleActionServiceQueuePage.ConfirmationMessage = null;
            this.simpleActionServiceQueuePage.Id = "PageServiceQueueItem";
            this.simpleActionServiceQueuePage.ImageName = "BO_Phone";
            this.simpleActionServiceQueuePage.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionServiceQueuePage.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionServiceQueuePage.TargetObjectsCriteria = "Not IsNull(Customer.MobilePhoneNumber)";
            this.simpleActionServiceQueuePage.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionServiceQueuePage.ToolTip = "Send a text message alert to the customer.";
            this.simpleActionServiceQueuePage.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.simpleActionServiceQueuePage.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionServiceQueuePage_Execute);
            // 
            // simpleActionServiceQueueDefer
            // 
            this.simpleActionServiceQueueDefer.Caption = "Changed Mind";
            this.simpleActionServiceQueueDefer.Category = "RecordEdit";
            this.simpleActionServiceQueueDefer.ConfirmationMessage = "Are you sure you want to cancel this queued service?";
            this.simpleActionServiceQueueDefer.Id = "PageServiceQueueDefer";
            this.simpleActionServiceQueueDefer.ImageName = "Action_Feedback_Negative";
            this.simpleActionServiceQueueDefer.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionServiceQueueDefer.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionServiceQueueDefer.TargetObjectsCriteria = "";
            this.simpleActionServiceQueueDefer.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionServiceQueueDefer.ToolTip = "Customer changed their mind and has left.";
            this.simpleActionServiceQueueDefer.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.simpleActionServiceQueueDefer.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionServiceQueueDefer_Execute);
            // 
            // ServiceQueueItemActionsViewController
            // 
            this.Actions.Add(this.simpleActionStartService);
            this.Actions.Add(this.simpleActionServiceQueuePage);
            this.Actions.Add(this.simpleActionServiceQueueDefer);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceQueueItem);

        }
    }
}
