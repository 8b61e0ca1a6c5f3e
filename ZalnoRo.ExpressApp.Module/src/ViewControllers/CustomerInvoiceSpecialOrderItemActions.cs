/*
 * Adds two actions for CustomerInvoiceSpecialOrderItem. Set Status is a choice list built from the
 * SpecialOrderItemStatus enum; it writes the picked status to the selected item and saves at once.
 * Open Invoice saves the current view, then shows the item's invoice in a modal window on a
 * separate object space. Set Status appears only in root list views and only to users with Write
 * permission on the item type. Open Invoice has no view-type limit.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.Security;
using System.Linq.Expressions;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class CustomerInvoiceSpecialOrderItemActions : ViewController
    {
        private IContainer components;
        private SingleChoiceAction singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus;
        private SimpleAction simpleActionSpecialOrderItemOpenInvoice;
        public CustomerInvoiceSpecialOrderItemActions()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoiceSpecialOrderItem), DevExpress.Persistent.Base.SecurityOperations.Write)));

            // Items are cleared first because OnActivated runs on every activation, and appending
            // again would list each status twice. Each enum value becomes one entry: its caption
            // and image come from the enum's metadata, and its Data carries the value back to
            // Execute.
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Items.Clear();
            foreach (SpecialOrderItemStatus enumItem in Enum.GetValues(typeof(SpecialOrderItemStatus)))
            {
                ChoiceActionItem choiceActionItem = new ChoiceActionItem();
                DevExpress.ExpressApp.Utils.EnumDescriptor enumDescriptor = new DevExpress.ExpressApp.Utils.EnumDescriptor(typeof(SpecialOrderItemStatus));
                choiceActionItem.Caption = enumDescriptor.GetCaption(enumItem);
                choiceActionItem.ImageName = enumDescriptor.GetImageInfo(enumItem).ImageName;
                choiceActionItem.Data = enumItem;
                singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Items.Add(choiceActionItem);
            }

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            SpecialOrderItemStatus status = (SpecialOrderItemStatus)e.SelectedChoiceActionItem.Data;

            // The selected object is looked up again by key in the view's object space. A missing
            // key or object ends the call with no change. Otherwise the status is set and
            // committed straight away from this root view.
            object specialOrderItemKey = ObjectSpace.GetKeyValue(e.CurrentObject);
            if (specialOrderItemKey == null)
                return;

            CustomerInvoiceSpecialOrderItem specialOrderItem = ObjectSpace.GetObjectByKey<CustomerInvoiceSpecialOrderItem>(specialOrderItemKey);
            if (specialOrderItem == null)
                return;

            specialOrderItem.Status = status;
            View.ObjectSpace.CommitChanges();
        }

        private void simpleActionSpecialOrderItemOpenInvoice_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits are saved first so the separate object space reads current data. Its
            // Committed handler refreshes this view so changes saved in the modal invoice show up
            // here.
            View.ObjectSpace.CommitChanges();
            IObjectSpace nestedObjectSpace = Application.CreateObjectSpace(typeof(CustomerInvoiceSpecialOrderItem));
            nestedObjectSpace.Committed += (s2, e2) => View.ObjectSpace.Refresh();

            object specialOrderItemKey = nestedObjectSpace.GetKeyValue(e.CurrentObject);
            if (specialOrderItemKey == null)
                return;

            CustomerInvoiceSpecialOrderItem specialOrderItem = nestedObjectSpace.GetObjectByKey<CustomerInvoiceSpecialOrderItem>(specialOrderItemKey);
            
            // The modal opens only when both the item and its invoice are found. The
            // DialogController supplies the dialog's accept and cancel handling. Otherwise the
            // action ends without showing a view.
            if (specialOrderItem != null && specialOrderItem.Invoice != null)
            {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(nestedObjectSpace, specialOrderItem.Invoice);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
            }

        }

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
            components = new Container();
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus = new SingleChoiceAction(components);
            simpleActionSpecialOrderItemOpenInvoice = new SimpleAction(components);
            // 
            // singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus
            // 
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Caption = "Set Status";
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Category = "Edit";
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.ConfirmationMessage = null;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Id = "SetCustomerInvoiceSpecialOrderItemStatus";
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.ImageName = "Action_CustomerInvoiceSpecialOrderItem_PickedUp";
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.TargetViewNesting = Nesting.Root;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.TargetViewType = ViewType.ListView;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.ToolTip = null;
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.TypeOfView = typeof(ListView);
            singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus.Execute += singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus_Execute;
            // 
            // simpleActionSpecialOrderItemOpenInvoice
            // 
            simpleActionSpecialOrderItemOpenInvoice.Caption = "Open Invoice";
            simpleActionSpecialOrderItemOpenInvoice.Category = "View";
            simpleActionSpecialOrderItemOpenInvoice.ConfirmationMessage = null;
            simpleActionSpecialOrderItemOpenInvoice.Id = "SpecialOrderItemOpenInvoice";
            simpleActionSpecialOrderItemOpenInvoice.ImageName = "Action_InvoiceItem_OpenInvoice";
            simpleActionSpecialOrderItemOpenInvoice.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            simpleActionSpecialOrderItemOpenInvoice.ToolTip = null;
            simpleActionSpecialOrderItemOpenInvoice.Execute += simpleActionSpecialOrderItemOpenInvoice_Execute;
            //
            // CustomerInvoiceSpecialOrderItemActions
            //
            Actions.Add(singleChoiceActionSetCustomerInvoiceSpecialOrderItemStatus);
            Actions.Add(simpleActionSpecialOrderItemOpenInvoice);
            TargetObjectType = typeof(CustomerInvoiceSpecialOrderItem);
        }

        #endregion

    }
}
