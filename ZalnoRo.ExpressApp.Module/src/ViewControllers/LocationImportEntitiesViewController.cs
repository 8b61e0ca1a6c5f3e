/*
 * Lets a user with a multi-location license link shared records to the studio they are working in.
 * Each action's CustomizePopupWindowParams handler builds a popup list in its own new object
 * space. When the popup is accepted, the matching Execute handler works in that popup view's
 * object space, links or copies the chosen records, commits, and refreshes the host view's object
 * space so the nested list shows the result. Customers, employees and vendors get new link
 * objects, and taxes and templates get the current location added to their Locations collection.
 * Service types and inventory items have their per-location settings copied to the current
 * location, while KPI definitions are copied once per chosen location.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.Kpi;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    /// <summary>
    /// View controller that declares eight popup actions, one per linkable entity type, each wired
    /// to a popup-building handler and an execute handler.
    /// </summary>
    public class LocationImportEntitiesViewController : ViewController
    {
        public LocationImportEntitiesViewController()
        {
            // The activation check runs once, when the controller is constructed. With a
            // LocationCount of 1, the item is false, the controller stays inactive and none of its
            // actions are shown.
            Active.SetItemValue("LicensedMultipleLocations", REV23LicenseContext.Instance.LocationCount > 1);

            // TargetViewId, TargetObjectType and Nesting.Nested together limit the action to the
            // Customer_ListView when it is shown as a nested list, not as a root view.
            PopupWindowShowAction importCustomers = new PopupWindowShowAction(this, "ImportCustomers", PredefinedCategory.View)
            {
                Caption = "Connect Customers",
                ImageName = "Action_ImportCustomers",
                TargetObjectType = typeof(Customer),
                TargetViewId = "Customer_ListView",
                TargetViewNesting = Nesting.Nested
            };
            // CustomizePopupWindowParams runs before the popup opens and supplies its list view;
            // Execute runs only when the user accepts that popup.
            importCustomers.CustomizePopupWindowParams += customerAction_CustomizePopupWindowParams;
            importCustomers.Execute += customerAction_Execute;

            PopupWindowShowAction importEmployees = new PopupWindowShowAction(this, "ImportEmployees", PredefinedCategory.View)
            {
                Caption = "Connect Employees",
                ImageName = "Action_ImportEmployees",
                TargetObjectType = typeof(Employee),
                TargetViewId = "Employee_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importEmployees.CustomizePopupWindowParams += employeeAction_CustomizePopupWindowParams;
            importEmployees.Execute += employeeAction_Execute;

            PopupWindowShowAction importVendors = new PopupWindowShowAction(this, "ImportVendors", PredefinedCategory.View)
            {
                Caption = "Connect Vendors",
                ImageName = "Action_ImportVendors",
                TargetObjectType = typeof(Vendor),
                TargetViewId = "Vendor_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importVendors.CustomizePopupWindowParams += vendorAction_CustomizePopupWindowParams;
            importVendors.Execute += vendorAction_Execute;

            PopupWindowShowAction importLetters = new PopupWindowShowAction(this, "ImportTemplates", PredefinedCategory.View)
            {
                Caption = "Connect Templates",
                ImageName = "Action_ImportTemplates",
                TargetObjectType = typeof(Template),
                TargetViewId = "Template_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importLetters.CustomizePopupWindowParams += letterAction_CustomizePopupWindowParams;
            importLetters.Execute += letterAction_Execute;

            PopupWindowShowAction importTaxes = new PopupWindowShowAction(this, "ImportTaxes", PredefinedCategory.View)
            {
                Caption = "Connect Taxes",
                ImageName = "Action_ImportTaxes",
                TargetObjectType = typeof(Tax),
                TargetViewId = "Tax_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importTaxes.CustomizePopupWindowParams += taxAction_CustomizePopupWindowParams;
            importTaxes.Execute += taxAction_Execute;

            PopupWindowShowAction importServiceTypes = new PopupWindowShowAction(this, "ImportServiceTypes", PredefinedCategory.View)
            {
                Caption = "Connect Service Types",
                ImageName = "Action_LinkUnlink_Link",
                TargetObjectType = typeof(ServiceType),
                TargetViewId = "ServiceType_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importServiceTypes.CustomizePopupWindowParams += serviceTypeAction_CustomizePopupWindowParams;
            importServiceTypes.Execute += serviceTypeAction_Execute;

            PopupWindowShowAction importInventoryItems = new PopupWindowShowAction(this, "ImportInventoryItems", PredefinedCategory.View)
            {
                Caption = "Connect Inventory Items",
                ImageName = "Action_LinkUnlink_Link",
                TargetObjectType = typeof(InventoryItem),
                TargetViewId = "InventoryItem_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importInventoryItems.CustomizePopupWindowParams += inventoryItemAction_CustomizePopupWindowParams;
            importInventoryItems.Execute += inventoryItemAction_Execute;

            // The definitions selected in the host list act as templates, and the popup picks the
            // locations to generate copies for.
            PopupWindowShowAction importKPI = new PopupWindowShowAction(this, "GenerateStudioKPI", PredefinedCategory.View)
            { 
                Caption = "Generate KPI Definitions For Studios",
                ImageName = "BO_KPI_Scorecard",
                TargetObjectType = typeof(KpiDefinition),
                TargetViewId = "KpiDefinition_ListView",
                TargetViewNesting = Nesting.Nested
            };
            importKPI.CustomizePopupWindowParams += kpiAction_CustomizePopupWindowParams;
            importKPI.Execute += kpiAction_Execute;
        }

        /// <summary>
        /// Builds one KpiDefinition per pair of a selected location and a selected source
        /// definition, creating or updating it in the popup's object space. For example, 2
        /// locations and 3 definitions give 6 generated definitions.
        /// </summary>
        private void kpiAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // New and updated definitions live in the popup's object space, so the single commit
            // below saves all of them together.
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            // Uses SelectedObjects, so several locations can be processed in one run; an empty
            // selection commits nothing new.
            foreach (Location loc in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                // The source definitions come from the host view and are only read here; their
                // values are copied, not re-parented.
                foreach (KpiDefinition def in this.View.SelectedObjects)
                {
                    // A source named "Sales" and a location named "Downtown" give the name "Sales
                    // (Downtown)".
                    string name = string.Format("{0} ({1})", def.Name, loc.Name);
                    // Looking the target up by its generated name means running the action again
                    // updates the earlier copy instead of adding a duplicate, as long as neither
                    // name has changed.
                    KpiDefinition target = os.FindObject<KpiDefinition>(new BinaryOperator("Name", name));

                    if (target == null)
                    {
                        target = os.CreateObject<KpiDefinition>();
                        target.Name = name;
                    }
                    target.TargetObjectType = def.TargetObjectType;
                    target.Active = def.Active;
                    target.Compare = def.Compare;
                    // The criteria is the source criteria text in parentheses joined with "And" to
                    // a location filter, so an "Or" in the source criteria still applies only
                    // within the studio. The source text is passed to string.Format as an
                    // argument, so braces in it (a {guid} literal) are kept as they are.
                    target.Criteria = string.Format(@"({0}) And [Location] = '@ObjectType:ZalnoRo.ExpressApp.Module.Entities.Location@ObjectID:{1}'", def.Criteria, loc.Oid);
                    target.Direction = def.Direction;
                    target.Expression = def.Expression;
                    target.GreenZone = def.GreenZone;
                    target.Range = def.Range;
                    target.RangeToCompare = def.RangeToCompare;
                    target.RedZone = def.RedZone;
                    target.SuppressedSeries = def.SuppressedSeries;
                    target.MeasurementFrequency = def.MeasurementFrequency;
                }
            }
            // One commit after both loops saves every generated definition at once.
            os.CommitChanges();
            // The host view uses a different object space, so it must be refreshed to show
            // definitions committed from the popup's space.
            this.View.ObjectSpace.Refresh();
        }

        /// <summary>
        /// The popup lists all locations, with no filter on the current one, since KPIs may be
        /// generated for any studio.
        /// </summary>
        private void kpiAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Location));
            e.View = Application.CreateListView("Location_LookupListView", new CollectionSource(os, typeof(Location)), false);
        }

        /// <summary>
        /// Copies inventory-item settings from one chosen source location to the current location,
        /// adding links only for items that are active there and not yet linked here.
        /// </summary>
        private void inventoryItemAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            Location loc = null;
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;

            // Only the focused CurrentObject is used, so exactly one source location is read. If
            // nothing is focused, the method does nothing and commits nothing.
            if (((DevExpress.ExpressApp.Frame)e.PopupWindow).View.CurrentObject != null)
            {
                // GetObject returns the location as an object of this object space, so the
                // criteria and the new links below all refer to objects in the same space.
                loc = os.GetObject<Location>(((Location)((DevExpress.ExpressApp.Frame)e.PopupWindow).View.CurrentObject));
                if (loc != null)
                {
                    // Picks items with an active link at the source location and no link at all at
                    // the current location. For example, an item active at the source and already
                    // linked here is skipped, which keeps repeated runs from adding a second link.
                    // The result is cast to XPCollection, which holds only because this is an XPO
                    // object space.
                    XPCollection<InventoryItem> items = (XPCollection<InventoryItem>)os.GetObjects<InventoryItem>(CriteriaOperator.Parse("[Locations][[Location.Oid] = ? And [Active] = True] And Not [Locations][[Location.Oid] = CurrentLocationId()]", loc.Oid));
                    foreach (InventoryItem iItem in items)
                    {
                        // Fetches the source location's link for this item so its per-location
                        // values can be copied.
                        LocationInventoryItem currLocation = os.FindObject<LocationInventoryItem>(CriteriaOperator.Parse("Location = ? And InventoryItem = ?", loc, iItem));
                        // Skipped when no such link is found.
                        if (currLocation != null)
                        {
                            // The new link is for the current studio; the fields below are
                            // copied from the source link.
                            LocationInventoryItem newLocation = os.CreateObject<LocationInventoryItem>();
                            newLocation.InventoryItem = currLocation.InventoryItem;
                            // The new link's location is loaded by key into the same object space
                            // as the link itself.
                            newLocation.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                            newLocation.ReorderPoint = currLocation.ReorderPoint;
                            newLocation.ReorderQuantity = currLocation.ReorderQuantity;
                            newLocation.SalePrice = currLocation.SalePrice;
                            newLocation.Sellable = currLocation.Sellable;
                            newLocation.Commissionable = currLocation.Commissionable;

                            newLocation.PrimaryVendor = currLocation.PrimaryVendor;
                            newLocation.StockKeepingUnit = currLocation.StockKeepingUnit;
                            newLocation.UseAutomaticOrdering = currLocation.UseAutomaticOrdering;
                            newLocation.UseReorderNotification = currLocation.UseReorderNotification;
                            newLocation.BulkDiscountCode = currLocation.BulkDiscountCode;

                            newLocation.OverrideEmployeeCommission = currLocation.OverrideEmployeeCommission;
                            newLocation.OverridePoints = currLocation.OverridePoints;
                            newLocation.PointsCustom = currLocation.PointsCustom;
                            newLocation.PointsSubtotalMultiple = currLocation.PointsSubtotalMultiple;
                            newLocation.PointsType = currLocation.PointsType;
                            newLocation.CommissionDollar = currLocation.CommissionDollar;
                            newLocation.CommissionPercent = currLocation.CommissionPercent;
                            newLocation.CommissionType = currLocation.CommissionType;
                            newLocation.Active = currLocation.Active;
                        }
                    }
                    // The commit and refresh sit inside the location check, so a missing location
                    // leaves both object spaces untouched.
                    os.CommitChanges();
                    this.View.ObjectSpace.Refresh();
                }
            }
        }

        /// <summary>
        /// Uses the lookup view whose id names a current-location filter, built with true as the
        /// last argument, unlike the KPI popup.
        /// </summary>
        private void inventoryItemAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Location));
            e.View = Application.CreateListView("Location_LookupListView_FilterCurrentLocation", new CollectionSource(os, typeof(Location)), true);
        }

        /// <summary>
        /// For each selected location, copies each of its service-type settings onto the current
        /// location's link for the same service type. A link is created when the current location
        /// has none, and an existing link is overwritten.
        /// </summary>
        private void serviceTypeAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Location location in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                // Reads the links through the selected location's ServiceTypes collection, loaded
                // in the popup's object space.
                foreach (LocationServiceType srvType in location.ServiceTypes)
                {
                    // Looks for the current location's link with the same ServiceType, which lets
                    // the method update existing links instead of always creating new ones.
                    LocationServiceType target = os.FindObject<LocationServiceType>(CriteriaOperator.Parse("ServiceType = ? And Location.Oid = CurrentLocationId()", srvType.ServiceType));

                    if (target == null)
                        target = os.CreateObject<LocationServiceType>();

                    target.AftercareForm = srvType.AftercareForm;
                    target.Amount = srvType.Amount;
                    target.CommissionDollar = srvType.CommissionDollar;
                    target.CommissionPercent = srvType.CommissionPercent;
                    target.CommissionType = srvType.CommissionType;
                    target.ConsentForm = srvType.ConsentForm;
                    target.DefaultPricingSource = srvType.DefaultPricingSource;
                    target.GuardianConsentForm = srvType.GuardianConsentForm;
                    // The location is set on both new and existing links, so a new link is
                    // attached to the current location before the commit.
                    target.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                    target.RequiredAge = srvType.RequiredAge;
                    target.ServiceType = srvType.ServiceType;
                    target.Tax = srvType.Tax;

                    target.RequireAmount = srvType.RequireAmount;
                    target.RequireArea = srvType.RequireArea;
                    target.FollowUpDays = srvType.FollowUpDays;
                    target.CreateFollowUpTask = srvType.CreateFollowUpTask;
                    target.SendSmsEmailFollowUp = srvType.SendSmsEmailFollowUp;
                    target.BulkDiscountCode = srvType.BulkDiscountCode;

                    target.DefaultPiercingDermalAnchorRise = srvType.DefaultPiercingDermalAnchorRise;
                    target.DefaultPiercingGauge = srvType.DefaultPiercingGauge;
                    target.DefaultPiercingLengthDiameter = srvType.DefaultPiercingLengthDiameter;
                    target.DynamicCommission = srvType.DynamicCommission;

                    target.OverridePoints = srvType.OverridePoints;
                    target.PointsCustom = srvType.PointsCustom;
                    target.PointsSubtotalMultiple = srvType.PointsSubtotalMultiple;
                    target.PointsType = srvType.PointsType;
                }
            }
            // One commit after both loops saves every created and updated link together.
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        private void serviceTypeAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Location));
            e.View = Application.CreateListView("Location_LookupListView_FilterCurrentLocation", new CollectionSource(os, typeof(Location)), false);
        }

        /// <summary>
        /// Adds the current location to each selected tax's Locations collection.
        /// </summary>
        private void taxAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Tax tax in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                // The location is loaded in the same object space as the tax, because XPO
                // associations can only join objects of one session.
                tax.Locations.Add(os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));
            }
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        /// <summary>
        /// The tax popup uses its own import lookup view, built with false as the last argument.
        /// </summary>
        private void taxAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Tax));
            e.View = Application.CreateListView("Tax_LookupListView_Import", new CollectionSource(os, typeof(Tax)), false);
        }

        /// <summary>
        /// Adds the current location to each selected template's Locations collection, in the same
        /// way as the tax handler.
        /// </summary>
        private void letterAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Template letter in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                // As with taxes, the location is loaded in the template's own object space so the
                // association can be saved.
                letter.Locations.Add(os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));
            }
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        private void letterAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Template));
            e.View = Application.CreateListView("Template_LookupListView_Import", new CollectionSource(os, typeof(Template)), true);
        }

        /// <summary>
        /// Creates one new LocationVendor per selected vendor, joining it to the current location.
        /// This method does not look for an existing link first.
        /// </summary>
        private void vendorAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Vendor vendor in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                LocationVendor newLocation = os.CreateObject<LocationVendor>();
                newLocation.Vendor = vendor;
                // The location is loaded by key in the popup's object space, the same space as the
                // new link and the selected vendor.
                newLocation.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            }
            // The commit is followed by a refresh of the host object space so the nested vendor
            // list shows the new links.
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        private void vendorAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Vendor));
            e.View = Application.CreateListView("Vendor_LookupListView_Import", new CollectionSource(os, typeof(Vendor)), true);
        }

        /// <summary>
        /// Creates one new LocationEmployee per selected employee for the current location, without
        /// checking for an existing link.
        /// </summary>
        private void employeeAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Employee employee in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                LocationEmployee newLocation = os.CreateObject<LocationEmployee>();
                newLocation.Employee = employee;
                // The location is loaded in the popup's object space so the link, the employee and
                // the location all belong to one session.
                newLocation.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            }
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        /// <summary>
        /// The employee popup uses an import lookup view built with false as the last argument.
        /// </summary>
        private void employeeAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Employee));
            e.View = Application.CreateListView("Employee_LookupListView_Import", new CollectionSource(os, typeof(Employee)), false);
        }

        /// <summary>
        /// Creates one new LocationCustomer per selected customer for the current location, without
        /// checking for an existing link.
        /// </summary>
        private void customerAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace os = ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.ObjectSpace;
            foreach (Customer customer in ((DevExpress.ExpressApp.Frame)e.PopupWindow).View.SelectedObjects)
            {
                LocationCustomer newLocation = os.CreateObject<LocationCustomer>();
                newLocation.Customer = customer;
                // The location is loaded in the same object space as the customer and the new
                // link, as in the other link handlers.
                newLocation.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            }
            // The host view is refreshed after the commit so the nested customer list picks up
            // links saved through the popup's object space.
            os.CommitChanges();
            this.View.ObjectSpace.Refresh();
        }

        /// <summary>
        /// The customer popup uses an import lookup view built with false as the last argument.
        /// </summary>
        private void customerAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(Customer));
            e.View = Application.CreateListView("Customer_LookupListView_Import", new CollectionSource(os, typeof(Customer)), false);
        }
    }
}
