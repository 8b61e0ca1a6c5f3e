/*
 * Adds four popup actions to the root detail view of a customer invoice: link uninvoiced services,
 * add a sale item, add a special-order item, and apply a percentage discount to the whole invoice.
 * Each action builds its popup view in a CustomizePopupWindowParams handler, mostly on a nested
 * object space of the invoice view, and applies the result in its Execute handler. Objects chosen
 * or created in a popup belong to that nested space. They are either fetched into the invoice's
 * object space with GetObject or committed from the nested space into its parent.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using DevExpress.ExpressApp.Security;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.Editors;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class CustomerInvoiceActionsViewController : ViewController
    {
        private IContainer components;
        private PopupWindowShowAction popupWindowShowActionAddServiceToInvoice;
        private PopupWindowShowAction simpleActionAddItem;
        private PopupWindowShowAction simpleActionAddSpecialOrderItem;
        private PopupWindowShowAction popupWindowShowActionDiscountInvoice;
        /// <summary>
        /// InitializeComponent fills the components container that RegisterActions reads, so the
        /// two calls cannot be swapped.
        /// </summary>
        public CustomerInvoiceActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The action is active only while every entry in its Active list is true. This
            // "Security" entry hides Link Services and Apply Discount from users without Write
            // permission on CustomerInvoice; the two add-item actions are not gated here.
            popupWindowShowActionAddServiceToInvoice.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), DevExpress.Persistent.Base.SecurityOperations.Write)));
            popupWindowShowActionDiscountInvoice.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), DevExpress.Persistent.Base.SecurityOperations.Write)));
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void popupWindowShowActionAddServiceToInvoice_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The lookup list uses a nested object space, so selecting services leaves the
            // invoice's object space untouched until Execute moves them over.
            IObjectSpace nestedObjectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            e.View = Application.CreateListView("Service_LookupListView_FilterUninvoicedServices", new CollectionSource(nestedObjectSpace, typeof(Service)), true);
        }

        private void popupWindowShowActionAddServiceToInvoice_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            CustomerInvoice customerInvoice = View.CurrentObject as CustomerInvoice;
            // Selected services belong to the popup's nested space, so GetObject fetches each
            // one's instance in the invoice's object space before it joins the collection. Nothing
            // is committed here; the links are saved with the invoice.
            foreach (Service selectedObject in e.PopupWindow.View.SelectedObjects)
            {
                customerInvoice.Services.Add(View.ObjectSpace.GetObject(selectedObject));
            }
        }
        private void popupWindowShowActionDiscountInvoice_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            // The batch is created with new rather than through the object space. Its payout
            // adjustment type is preset from the location whose key
            // ZalnoRoSecuritySystem.CurrentLocationId holds.
            CustomerInvoiceDiscountBatch customerInvoiceDiscountBatch = new CustomerInvoiceDiscountBatch();
            Location currentLocation = View.ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            customerInvoiceDiscountBatch.CustomerDiscountPayoutAdjustmentType = currentLocation.DefaultDiscountPayoutAdjustmentTypeInvoiceItem;
            e.View = Application.CreateDetailView(objectSpace, customerInvoiceDiscountBatch);
        }

        private void popupWindowShowActionDiscountInvoice_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            CustomerInvoiceDiscountBatch discountBatch = (CustomerInvoiceDiscountBatch)e.PopupWindow.View.CurrentObject;
            if (View.CurrentObject != null)
            {
                CustomerInvoice customerInvoice = View.CurrentObject as CustomerInvoice;
                if (customerInvoice != null)
                {
                    // Lines that are not CustomerInvoiceItem are skipped. When
                    // OverwriteExistingDiscounts is false, only lines whose discount type is None
                    // get the batch percent: at 10 percent, an item already at 5 keeps 5 and an
                    // undiscounted one gets 10. The adjustment type is passed through GetObject so
                    // lines reference the invoice space's instance.
                    foreach (InvoiceItem item in customerInvoice.Items)
                    {
                        CustomerInvoiceItem customerItem = item as CustomerInvoiceItem;
                        if (customerItem != null)
                        {
                            // Apply item discount
                            if (discountBatch.OverwriteExistingDiscounts || customerItem.CustomerDiscountType == DiscountType.None)
                            {
                                customerItem.SetDiscount(DiscountType.Percent, discountBatch.CustomerDiscountPercent, 0, View.ObjectSpace.GetObject(discountBatch.CustomerDiscountPayoutAdjustmentType));
                            }
                        }
                    }

                    foreach (Service service in customerInvoice.Services)
                    {
                        // Apply service discount
                        if (discountBatch.OverwriteExistingDiscounts || service.CustomerDiscountType == DiscountType.None)
                        {
                            service.SetDiscount(DiscountType.Percent, discountBatch.CustomerDiscountPercent, 0, View.ObjectSpace.GetObject(discountBatch.CustomerDiscountPayoutAdjustmentType), true);
                        }
                    }
                }
            }
        }

        private void simpleActionAddSpecialOrderItem_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Validate raises an error when the invoice breaks its Save rules, so no popup opens
            // and no line is attached to such an invoice.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            IObjectSpace nestedObjectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            CustomerInvoiceSpecialOrderItem item = nestedObjectSpace.CreateObject<CustomerInvoiceSpecialOrderItem>();
            // The item must point at the nested space's copy of the invoice, because an object
            // cannot reference one owned by another object space.
            item.Invoice = nestedObjectSpace.GetObject(View.CurrentObject as CustomerInvoice);
            e.View = Application.CreateDetailView(nestedObjectSpace, "CustomerInvoiceSpecialOrderItem_DetailView_NewCustomerInvoiceSpecialOrderItem", true, item);

        }

        private void simpleActionAddSpecialOrderItem_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Committing a nested object space pushes the new item into the invoice's object
            // space, not the database; the invoice still has to be saved.
            e.PopupWindow.View.ObjectSpace.CommitChanges();
        }

        private void simpleActionAddItem_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            IObjectSpace nestedObjectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            CustomerInvoiceItem item = nestedObjectSpace.CreateObject<CustomerInvoiceItem>();
            item.Invoice = nestedObjectSpace.GetObject(View.CurrentObject as CustomerInvoice);
            e.View = Application.CreateDetailView(nestedObjectSpace, "CustomerInvoiceItem_DetailView_NewCustomerInvoiceItem", true, item);
        }

        private void simpleActionAddItem_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            e.PopupWindow.View.ObjectSpace.CommitChanges();
        }

        private void simpleActionReceivePayment_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            // A new, non-nested object space is used here, so committing it would save the payment
            // apart from the invoice view. The amount defaults to the invoice's current Balance.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(InvoicePayment));
            CustomerInvoice customerInvoice = objectSpace.GetObject<CustomerInvoice>(View.CurrentObject as CustomerInvoice);
            InvoicePayment item = objectSpace.CreateObject<InvoicePayment>();
            item.Invoice = customerInvoice;
            item.PaymentDirectionType = PaymentDirectionType.Inbound;
            item.Amount = customerInvoice.Balance;
            e.View = Application.CreateDetailView(objectSpace, "InvoicePayment_DetailView_NewInvoicePayment", true, item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// TargetObjectsCriteria is checked against the current invoice. The add actions are
        /// unavailable on deleted invoices. Apply Discount needs at least one item or service,
        /// CanEdit, and a PaymentStatus other than FullyPaid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            popupWindowShowActionAddServiceToInvoice = new PopupWindowShowAction(components);
            simpleActionAddItem = new PopupWindowShowAction(components);
            simpleActionAddSpecialOrderItem = new PopupWindowShowAction(components);
            popupWindowShowActionDiscountInvoice = new PopupWindowShowAction(components);
            //
            // popupWindowShowActionAddServiceToInvoice
            //
            popupWindowShowActionAddServiceToInvoice.AcceptButtonCaption = null;
            popupWindowShowActionAddServiceToInvoice.CancelButtonCaption = null;
            popupWindowShowActionAddServiceToInvoice.Caption = "Link Services";
            popupWindowShowActionAddServiceToInvoice.Category = "CustomerInvoiceActions";
            popupWindowShowActionAddServiceToInvoice.ConfirmationMessage = null;
            popupWindowShowActionAddServiceToInvoice.Id = "AddServiceToInvoice";
            popupWindowShowActionAddServiceToInvoice.ImageName = "BO_Service";
            popupWindowShowActionAddServiceToInvoice.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            popupWindowShowActionAddServiceToInvoice.TargetObjectsCriteria = "!IsDeleted";
            popupWindowShowActionAddServiceToInvoice.ToolTip = "Shows a list of services that have not yet been added to an invoice to select from.";
            popupWindowShowActionAddServiceToInvoice.CustomizePopupWindowParams += popupWindowShowActionAddServiceToInvoice_CustomizePopupWindowParams;
            popupWindowShowActionAddServiceToInvoice.Execute += popupWindowShowActionAddServiceToInvoice_Execute;
            //
            // simpleActionAddItem
            //
            simpleActionAddItem.AcceptButtonCaption = null;
            simpleActionAddItem.CancelButtonCaption = null;
            simpleActionAddItem.Caption = "Add Sale Item";
            simpleActionAddItem.Category = "CustomerInvoiceActions";
            simpleActionAddItem.ConfirmationMessage = null;
            simpleActionAddItem.Id = "AddSaleItem";
            simpleActionAddItem.ImageName = "BO_CustomerInvoiceItem";
            simpleActionAddItem.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            simpleActionAddItem.TargetObjectsCriteria = "!IsDeleted";
            simpleActionAddItem.ToolTip = null;
            simpleActionAddItem.CustomizePopupWindowParams += simpleActionAddItem_CustomizePopupWindowParams;
            simpleActionAddItem.Execute += simpleActionAddItem_Execute;
            //
            // simpleActionAddSpecialOrderItem
            //
            simpleActionAddSpecialOrderItem.AcceptButtonCaption = null;
            simpleActionAddSpecialOrderItem.CancelButtonCaption = null;
            simpleActionAddSpecialOrderItem.Caption = "Add Special Order Item";
            simpleActionAddSpecialOrderItem.Category = "CustomerInvoiceActions";
            simpleActionAddSpecialOrderItem.ConfirmationMessage = null;
            simpleActionAddSpecialOrderItem.Id = "AddSpecialOrderItem";
            simpleActionAddSpecialOrderItem.ImageName = "BO_CustomerInvoiceSpecialOrderItem";
            simpleActionAddSpecialOrderItem.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            simpleActionAddSpecialOrderItem.TargetObjectsCriteria = "!IsDeleted";
            simpleActionAddSpecialOrderItem.ToolTip = null;
            simpleActionAddSpecialOrderItem.CustomizePopupWindowParams += simpleActionAddSpecialOrderItem_CustomizePopupWindowParams;
            simpleActionAddSpecialOrderItem.Execute += simpleActionAddSpecialOrderItem_Execute;
            popupWindowShowActionDiscountInvoice.AcceptButtonCaption = null;
            popupWindowShowActionDiscountInvoice.CancelButtonCaption = null;
            popupWindowShowActionDiscountInvoice.Caption = "Apply Discount";
            popupWindowShowActionDiscountInvoice.Category = "CustomerInvoicePaymentActions";
            popupWindowShowActionDiscountInvoice.ConfirmationMessage = null;
            popupWindowShowActionDiscountInvoice.Id = "ApplyCustomerInvoiceDiscount";
            popupWindowShowActionDiscountInvoice.ImageName = "Coupon";
            popupWindowShowActionDiscountInvoice.TargetObjectsCriteria = "(Items[].Count() > 0 Or Services[].Count() > 0) And (CanEdit And PaymentStatus <> 'FullyPaid')";
            popupWindowShowActionDiscountInvoice.ToolTip = "Apply a discount to all services and items currently on this invoice.";
            popupWindowShowActionDiscountInvoice.CustomizePopupWindowParams += popupWindowShowActionDiscountInvoice_CustomizePopupWindowParams;
            popupWindowShowActionDiscountInvoice.Execute += popupWindowShowActionDiscountInvoice_Execute;
            //
            // CustomerInvoiceActionsViewController
            //
            Actions.Add(popupWindowShowActionAddServiceToInvoice);
            Actions.Add(simpleActionAddItem);
            Actions.Add(simpleActionAddSpecialOrderItem);
            Actions.Add(popupWindowShowActionDiscountInvoice);
            TargetObjectType = typeof(CustomerInvoice);
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.DetailView;
            TypeOfView = typeof(DetailView);

        }

    }
}
