/*
 * Adds customer actions to Customer views: start a service, add to the wait list, show notes, and
 * start a sale. InitializeComponent builds the actions and wires their handlers, and OnActivated
 * hides each action unless the user has the matching permission. The create handlers first
 * validate and save the current customer. They then reload it by key in a new object space, create
 * the related object there, and open it in a modal detail view. The wait list popup works in a
 * nested object space, so its changes reach the database through the view's own object space.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class CustomerActionsViewController : ViewController
    {
        private IContainer components;  // required for designer support
        private SimpleAction simpleActionStartService;

        private PopupWindowShowAction popupWindowShowActionAddToWaitList;

        private SimpleAction simpleActionShowNotes;

        private SimpleAction simpleActionCreateCustomerSale;

        public CustomerActionsViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        /// <summary>
        /// Runs each time the controller activates, so the permission checks reflect the current
        /// user and object space. An action is shown only while every Active item is true.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            simpleActionStartService.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Service), "Create")));

            // This key is always false, so the start-service action stays inactive whatever the
            // Security item says.
            simpleActionStartService.Active.SetItemValue("DisableUntilIfigureOutHowToFixFreezingIfNewAppointmentNewCustomerThenClickThis", false);

            popupWindowShowActionAddToWaitList.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(WaitListItem), "Create")));

            simpleActionShowNotes.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(ZalnoRoNote), "Read")));

            simpleActionCreateCustomerSale.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), "Create")));

        }

        private void simpleActionStartService_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Validate throws when a Save rule fails, which stops the commit below. Committing
            // first ensures the customer exists in storage, so the separate object space can load
            // it by key.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            View.ObjectSpace.CommitChanges();

            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Service));
            // The key comes from the selected object in the view's space and is used to load the
            // same customer in the new space, because objects must not cross object spaces.
            object oid = objectSpace.GetKeyValue(e.CurrentObject);
            if (oid == null) return;
            Customer customer = objectSpace.GetObjectByKey<Customer>(oid);
            if (customer != null)
            {
                Service service = objectSpace.CreateObject<Service>();
                service.Customer = customer;
                service.StartOn = DateTime.Now;
                service.Status = ServiceStatus.InProgress;
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, service);
                // The modal window keeps the new service tied to this customer. DialogController
                // adds accept and cancel buttons to it.
                e.ShowViewParameters.TargetWindow = DevExpress.ExpressApp.TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }
        }

        private void popupWindowShowActionAddToWaitList_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Validation runs before the popup opens, so a customer that fails Save rules never
            // gets a wait list popup.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            // With a nested space, accepting the popup commits into View.ObjectSpace rather than
            // straight to the database.
            IObjectSpace objectspace = View.ObjectSpace.CreateNestedObjectSpace();
            object oid = objectspace.GetKeyValue(View.CurrentObject);
            if (oid == null) return;
            Customer customer = objectspace.GetObjectByKey<Customer>(oid);
            if (customer == null) return;
            // If the customer already has a wait list item, it is opened for editing instead of
            // creating another one.
            WaitListItem waitlistitem = objectspace.FindObject<WaitListItem>(new BinaryOperator("Customer", customer));
            if (waitlistitem == null)
            {
                waitlistitem = objectspace.CreateObject<WaitListItem>();
                waitlistitem.Customer = customer;
            }
            e.View = Application.CreateDetailView(objectspace, waitlistitem);
        }

        /// <summary>
        /// Runs when the popup is accepted. The first commit only pushes the nested changes into
        /// the parent space.
        /// </summary>
        private void popupWindowShowActionAddToWaitList_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            (e.PopupWindow.View as DetailView).ObjectSpace.CommitChanges();

            // A list view has no Save action of its own, so the parent space is committed here. In
            // a detail view, the user saves it.
            if (View is ListView)
            {
                View.ObjectSpace.CommitChanges();
            }
        }

        private void simpleActionShowNotes_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(ZalnoRoNote));
            object oid = objectSpace.GetKeyValue(e.CurrentObject);
            if (oid == null) return;
            Customer customer = objectSpace.GetObjectByKey<Customer>(oid);
            if (customer == null) return;

            // The collection source loads every note type, and the criteria below narrow it to
            // this customer's notes.
            CollectionSource collectionSource = new CollectionSource(objectSpace, typeof(ZalnoRoNote));

            // Each clause joins a note subtype on the same Oid and checks that the note's owner
            // belongs to the customer. Each of the seven placeholders is bound to the same
            // customer. Location notes are also limited to the location returned by
            // CurrentLocationId().
            collectionSource.Criteria["AllCustomerNotes"] =
                CriteriaOperator.Parse(
                    "[<AppointmentNote>][^.Oid = Oid And Appointment.Customer = ?] " +
                    "Or [<ServiceNote>][^.Oid = Oid And Service.Customer = ?] " +
                    "Or [<LocationCustomerNote>][^.Oid = Oid And LocationCustomer.Customer = ? And LocationCustomer.Location.Oid = CurrentLocationId()] " +
                    "Or [<CustomerInvoiceNote>][^.Oid = Oid And CustomerInvoice.Customer = ?] " +
                    "Or [<CustomerInvoiceSpecialOrderItemNote>][^.Oid = Oid And CustomerInvoiceSpecialOrderItem.Invoice.<CustomerInvoice>Customer = ?] " +
                    "Or [<DepositCreditNote>][^.Oid = Oid And DepositCredit.Customer = ?] " +
                    "Or [<WaitListItemNote>][^.Oid = Oid And WaitListItem.Customer = ?]", customer, customer, customer, customer, customer, customer, customer);

            // Uses the default list view for the note type. The final false creates it as a
            // non-root view.
            e.ShowViewParameters.CreatedView = Application.CreateListView(Application.FindListViewId(typeof(ZalnoRoNote)), collectionSource, false);
            e.ShowViewParameters.CreatedView.Caption = $"{customer.FullName} Notes";
            e.ShowViewParameters.Context = TemplateContext.View;
            e.ShowViewParameters.TargetWindow = DevExpress.ExpressApp.TargetWindow.NewModalWindow;
        }

        private void simpleActionCreateCustomerSale_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Same sequence as the start-service handler: validate, save, reload the customer in a
            // new space, then create an invoice for it.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            View.ObjectSpace.CommitChanges();

            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(CustomerInvoice));
            object oid = objectSpace.GetKeyValue(e.CurrentObject);
            if (oid == null) return;
            Customer customer = objectSpace.GetObjectByKey<Customer>(oid);
            if (customer != null)
            {
                CustomerInvoice customerInvoice = objectSpace.CreateObject<CustomerInvoice>();
                customerInvoice.Customer = customer;
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, customerInvoice);
                e.ShowViewParameters.TargetWindow = DevExpress.ExpressApp.TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }
        }

        /// <summary>
        /// Disposing the container also disposes the actions created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// RequireSingleObject enables each action only when exactly one customer is selected.
        /// Nesting.Root keeps three of them out of nested views. The notes criteria disables that
        /// action for unsaved customers, which have no stored notes to query. TargetObjectType
        /// limits the controller to Customer views.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionStartService = new SimpleAction(this.components);
            this.popupWindowShowActionAddToWaitList = new PopupWindowShowAction(this.components);
            this.simpleActionShowNotes = new SimpleAction(this.components);
            this.simpleActionCreateCustomerSale = new SimpleAction(this.components);
            // 
            // simpleActionStartService
            // 
            this.simpleActionStartService.Caption = "New Walk-In";
            this.simpleActionStartService.Category = "ObjectsCreation";
            this.simpleActionStartService.ConfirmationMessage = null;
            this.simpleActionStartService.Id = "CustomerStartService";
            this.simpleActionStartService.ImageName = "BO_Service";
            this.simpleActionStartService.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionStartService.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionStartService.ToolTip = "Start a service for the selected customer.";
            this.simpleActionStartService.Execute += new SimpleActionExecuteEventHandler(this.simpleActionStartService_Execute);
            // 
            // popupWindowShowActionAddToWaitList
            // 
            this.popupWindowShowActionAddToWaitList.AcceptButtonCaption = null;
            this.popupWindowShowActionAddToWaitList.CancelButtonCaption = null;
            this.popupWindowShowActionAddToWaitList.Caption = "Add To Waiting List";
            this.popupWindowShowActionAddToWaitList.Category = "ObjectsCreation";
            this.popupWindowShowActionAddToWaitList.ConfirmationMessage = null;
            this.popupWindowShowActionAddToWaitList.Id = "AddCustomerToWaitingList";
            this.popupWindowShowActionAddToWaitList.ImageName = "BO_WaitListItem";
            this.popupWindowShowActionAddToWaitList.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionAddToWaitList.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionAddToWaitList.ToolTip = null;
            this.popupWindowShowActionAddToWaitList.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAddToWaitList_CustomizePopupWindowParams);
            this.popupWindowShowActionAddToWaitList.Execute += new PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAddToWaitList_Execute);
            // 
            // simpleActionShowNotes
            // 
            this.simpleActionShowNotes.Caption = "Show Customer Notes";
            this.simpleActionShowNotes.Category = "View";
            this.simpleActionShowNotes.ConfirmationMessage = null;
            this.simpleActionShowNotes.Id = "ShowCustomerNotes";
            this.simpleActionShowNotes.ImageName = "Action_Customer_ShowNotes";
            this.simpleActionShowNotes.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionShowNotes.TargetObjectsCriteria = "!IsNewObject(this)";
            this.simpleActionShowNotes.ToolTip = null;
            this.simpleActionShowNotes.Execute += new SimpleActionExecuteEventHandler(this.simpleActionShowNotes_Execute);
            // 
            // simpleActionCreateCustomerSale
            // 
            this.simpleActionCreateCustomerSale.Caption = "New Sale";
            this.simpleActionCreateCustomerSale.Category = "ObjectsCreation";
            this.simpleActionCreateCustomerSale.ConfirmationMessage = null;
            this.simpleActionCreateCustomerSale.Id = "CustomerCreateSale";
            this.simpleActionCreateCustomerSale.ImageName = "BO_CustomerInvoice";
            this.simpleActionCreateCustomerSale.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionCreateCustomerSale.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionCreateCustomerSale.ToolTip = "Start a sale for the selected customer.";
            this.simpleActionCreateCustomerSale.Execute += new SimpleActionExecuteEventHandler(this.simpleActionCreateCustomerSale_Execute);
            // 
            // CustomerActionsViewController
            // 
            this.Actions.Add(this.simpleActionStartService);
            this.Actions.Add(this.popupWindowShowActionAddToWaitList);
            this.Actions.Add(this.simpleActionShowNotes);
            this.Actions.Add(this.simpleActionCreateCustomerSale);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Customer);
        }
    }
}
