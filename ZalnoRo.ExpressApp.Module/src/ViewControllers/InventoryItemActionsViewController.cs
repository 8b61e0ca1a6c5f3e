/*
 * Adds three bulk actions for the selected InventoryItem rows in a root list view: move them to a
 * category, assign them a department, and create or update their links to service types at the
 * current location. Each popup builds its picker in a separate object space. The category and
 * department handlers map the picked record into the view's object space, assign it, commit and
 * refresh. The service-type handler builds the links in the popup's own object space, commits
 * that, and then refreshes the view. Each action is switched on or off by a permission check when
 * the controller activates.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class InventoryItemActionsViewController : ViewController
    {
        public InventoryItemActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        /// <summary>
        /// Each action gets a "Security" entry in its Active list, so it stays hidden unless the
        /// permission is granted. The service-type action needs Create on
        /// LocationServiceTypeInventoryItem; the other two need Write on InventoryItem.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            popupWindowShowActionAddToServiceTypes.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(LocationServiceTypeInventoryItem), SecurityOperations.Create)));
            popupWindowShowActionMoveToCategory.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(InventoryItem), SecurityOperations.Write)));
            popupWindowShowActionAssignGroup.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(View.ObjectSpace, typeof(InventoryItem), SecurityOperations.Write)));
        }

        private void popupWindowShowActionMoveToCategory_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The picker lives in its own object space, so browsing or selecting there leaves the
            // view's unsaved data alone.
            IObjectSpace os = Application.CreateObjectSpace(typeof(InventoryCategory));
            e.View = Application.CreateListView(os, typeof(InventoryCategory), true);
        }

        private void popupWindowShowActionMoveToCategory_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            InventoryCategory category = null;

            if (e.PopupWindow.View.CurrentObject != null)
            {
                // The picked category belongs to the popup's object space, so GetObject loads the
                // same record into View.ObjectSpace before it is assigned. With nothing picked, no
                // item changes.
                category = View.ObjectSpace.GetObject<InventoryCategory>(e.PopupWindow.View.CurrentObject as InventoryCategory);
                if (category != null)
                {
                    foreach (InventoryItem item in e.SelectedObjects)
                    {
                        item.Category = category;
                    }
                    // CommitChanges saves every pending change in the view's object space, not
                    // just these category assignments. Refresh then reloads the list.
                    View.ObjectSpace.CommitChanges();
                    View.ObjectSpace.Refresh();
                }
            }
        }

        private void popupWindowShowActionAddToServiceTypes_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(ServiceType));

            // The batch object is seeded only with service types offered at the current location,
            // the same criteria the action uses to enable itself. Its other fields hold the
            // settings copied into every link.
            LocationServiceTypeInventoryItemBatch item = new LocationServiceTypeInventoryItemBatch(os.GetObjects<ServiceType>(CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId()]")));
            e.View = Application.CreateDetailView(os, item);
        }

        private void popupWindowShowActionAddToServiceTypes_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = e.PopupWindow.View.ObjectSpace;

            LocationServiceTypeInventoryItemBatch newItem = (LocationServiceTypeInventoryItemBatch)e.PopupWindow.View.CurrentObject;
            // The rows the user selects in the popup's ServiceTypes list decide which service
            // types get linked. If that editor or its list is missing, or no row is selected, the
            // handler returns without committing.
            ListPropertyEditor listPropertyEditorServiceTypes = ((DetailView)e.PopupWindow.View).FindItem("ServiceTypes") as ListPropertyEditor;

            if (listPropertyEditorServiceTypes == null || listPropertyEditorServiceTypes.ListView == null || listPropertyEditorServiceTypes.ListView.SelectedObjects.Count == 0)
            {
                return;
            }

            // Every selected item is paired with every selected service type, so 3 items and 2
            // service types give up to 6 links. Items come from View.ObjectSpace, so GetObject
            // loads each one into the popup's object space before it is used in the criteria.
            foreach (InventoryItem item in e.SelectedObjects)
            {
                foreach (ServiceType serviceType in listPropertyEditorServiceTypes.ListView.SelectedObjects)
                {
                    LocationInventoryItem locationInventoryItem = os.FindObject<LocationInventoryItem>(CriteriaOperator.Parse("Location.Oid = CurrentLocationId() And InventoryItem = ?", os.GetObject<InventoryItem>(item)));
                    // An item with no LocationInventoryItem at the current location is skipped for
                    // all service types.
                    if (locationInventoryItem != null)
                    {
                        LocationServiceType locationServiceType = os.FindObject<LocationServiceType>(CriteriaOperator.Parse("Location.Oid = CurrentLocationId() And ServiceType = ?", serviceType));
                        // A service type with no LocationServiceType at the current location is
                        // skipped for that item.
                        if (locationServiceType != null)
                        {
                            LocationServiceTypeInventoryItem serviceTypeItem = os.FindObject<LocationServiceTypeInventoryItem>(
                                new GroupOperator(CriteriaOperator.Parse("LocationServiceType = ? And LocationInventoryItem = ?", locationServiceType, locationInventoryItem)));
                            // An existing link for the same pair is reused and overwritten, so
                            // running the action twice updates values instead of adding
                            // duplicates.
                            if (serviceTypeItem == null)
                            {
                                serviceTypeItem = os.CreateObject<LocationServiceTypeInventoryItem>();
                            }
                            serviceTypeItem.LocationInventoryItem = locationInventoryItem;
                            serviceTypeItem.LocationServiceType = locationServiceType;
                            serviceTypeItem.QuantityUsedInService = newItem.QuantityUsedInService;
                            serviceTypeItem.InvoiceToCustomer = newItem.InvoiceToCustomer;
                            serviceTypeItem.UseServicePrice = newItem.UseServicePrice;
                            serviceTypeItem.UseServiceQuantity = newItem.UseServiceQuantity;
                            serviceTypeItem.ServicePrice = newItem.ServicePrice;
                            serviceTypeItem.EmployeeCommissionDollar = newItem.CommissionDollar;
                            serviceTypeItem.EmployeeCommissionPercent = newItem.CommissionPercent;
                            serviceTypeItem.EmployeeCommissionType = newItem.CommissionType;
                            serviceTypeItem.NonTaxable = newItem.NonTaxable;
                        }
                    }
                }
            }

            // The links are saved from the popup's object space. Refreshing View.ObjectSpace then
            // reloads the list so it reflects the committed data.
            os.CommitChanges();
            View.ObjectSpace.Refresh();
        }

        private void simpleActionAddLocationItem_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);

            // A list view gets a fresh object space, while any other view gets a nested one. In
            // the nested case, changes made in the dialog go back into the parent's unsaved state.
            IObjectSpace os = View.GetType() == typeof(ListView) ? Application.CreateObjectSpace(typeof(InventoryItem)) : View.ObjectSpace.CreateNestedObjectSpace();
            InventoryItem item = os.GetObject(e.CurrentObject as InventoryItem);

            if (item != null)
            {
                Location location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);

                if (location != null)
                {
                    LocationInventoryItem locationItem = os.FindObject<LocationInventoryItem>(
                        new GroupOperator(GroupOperatorType.And, new BinaryOperator("InventoryItem", item), new BinaryOperator("Location", location)));

                    // If the item has no record at the current location yet, a new one is created
                    // linking the item to that location. It is then shown in a modal dialog.
                    if (locationItem == null)
                    {
                        locationItem = os.CreateObject<LocationInventoryItem>();
                        locationItem.InventoryItem = item;
                        locationItem.Location = location;
                    }

                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, locationItem);
                    e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                    e.ShowViewParameters.Context = TemplateContext.View;
                    e.ShowViewParameters.CreateAllControllers = true;
                    e.ShowViewParameters.Controllers.Add(Application.CreateController<DevExpress.ExpressApp.SystemModule.DialogController>());
                }
            }
        }
        private void popupWindowShowActionAssignDepartment_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Same picker pattern as the category action, using a separate object space and a root
            // list view.
            IObjectSpace os = Application.CreateObjectSpace(typeof(InventoryDepartment));
            e.View = Application.CreateListView(os, typeof(InventoryDepartment), true);
        }

        private void popupWindowShowActionAssignDepartment_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            InventoryDepartment group = null;

            if (e.PopupWindow.View.CurrentObject != null)
            {
                // The picked department is mapped into View.ObjectSpace before assignment. The
                // later commit saves all pending changes in that space.
                group = View.ObjectSpace.GetObject<InventoryDepartment>(e.PopupWindow.View.CurrentObject as InventoryDepartment);
                if (group != null)
                {
                    foreach (InventoryItem item in e.SelectedObjects)
                    {
                        item.Department = group;
                    }
                    View.ObjectSpace.CommitChanges();
                    View.ObjectSpace.Refresh();
                }
            }
        }
    }
}
