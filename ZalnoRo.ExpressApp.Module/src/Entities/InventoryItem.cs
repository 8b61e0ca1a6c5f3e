/*
 * Stores an inventory item together with its per-location records (LocationInventoryItem), which
 * hold stock, price and commission settings. A new item made while a user is authenticated gets a
 * location record for the current location. LocationContext finds that record among Locations, and
 * LocationOnHand reads and writes stock through it. The class-level appearance rules key off
 * LocationContext fields to disable or hide related editors. Choosing a Category copies its
 * default type and department. The jewelry-details setter keeps the back-reference on
 * PiercingInventoryItem in step.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // The appearance rules chain: for example, CommissionPercent shows only when Commissionable
    // and OverrideEmployeeCommission are both true and CommissionType is Percent or PercentMarkup,
    // while Tax and SalePrice stay visible but disabled whenever Sellable is false.
    [NavigationItem]
    [VisibleInReports]
    [VisibleInDashboards]
    [DefaultProperty("Name")]
    [ImageName("BO_InventoryItem")]
    [ModelDefault("IsCloneable", "True")]
    [Appearance("InventoryItem.LocationInventoryItemTaxDisabledWhenNotSellable",
        TargetItems = "LocationContext.Tax",
        Enabled = false,
        Criteria = "!LocationContext.Sellable")]
    [Appearance("InventoryItem.LocationInventoryItemSalePriceDisabledWhenNotSellable",
        TargetItems = "LocationContext.SalePrice",
        Enabled = false,
        Criteria = "!LocationContext.Sellable")]
    [Appearance("InventoryItem.LocationInventoryItemOverrideEmployeeCommissionHidden",
        TargetItems = "LocationContext.OverrideEmployeeCommission",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.Commissionable = False")]
    [Appearance("InventoryItem.LocationInventoryItemCommissionTypeHidden",
        TargetItems = "LocationContext.CommissionType",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.Commissionable = False Or LocationContext.OverrideEmployeeCommission = False")]
    [Appearance("InventoryItem.LocationInventoryItemCommissionPercentHidden",
        TargetItems = "LocationContext.CommissionPercent",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.Commissionable = False Or LocationContext.OverrideEmployeeCommission = False Or Not LocationContext.CommissionType in ('Percent', 'PercentMarkup')")]
    [Appearance("InventoryItem.LocationInventoryItemCommissionDollarHidden",
        TargetItems = "LocationContext.CommissionDollar",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.Commissionable = False Or LocationContext.OverrideEmployeeCommission = False Or LocationContext.CommissionType != 'Dollar'")]
    [Appearance("InventoryItem.LocationInventoryItemPointsTypeHidden",
        TargetItems = "LocationContext.PointsType",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.OverridePoints = False")]
    [Appearance("InventoryItem.InventoryItemPointsSubtotalMultipleHidden",
        TargetItems = "LocationContext.PointsSubtotalMultiple",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.PointsType != 'SubtotalMultiple'")]
    [Appearance("InventoryItem.InventoryItemPointsCustomHidden",
        TargetItems = "LocationContext.PointsCustom",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "LocationContext.PointsType != 'Custom'")]
    public class InventoryItem : BaseObject, ICategorizedItem
    {
        private string fName;

        [Size(256), RuleRequiredField(DefaultContexts.Save)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        private string fDescription;

        [Size(1024)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue(nameof(Description), ref fDescription, value); }
        }

        private Manufacturer fManufacturer;

        public Manufacturer Manufacturer
        {
            get { return fManufacturer; }
            set { SetPropertyValue(nameof(Manufacturer), ref fManufacturer, value); }
        }

        private string fModelNumber;

        [Size(128)]
        public string ModelNumber
        {
            get { return fModelNumber; }
            set { SetPropertyValue(nameof(ModelNumber), ref fModelNumber, value); }
        }

        private string fUpc;

        // RuleUniqueValue rejects a save when another saved item already has the same Upc.
        [Size(50)]
        [ModelDefault("Caption", "UPC Barcode")]
        [RuleUniqueValue(DefaultContexts.Save)]
        [ToolTip("The UPC barcode as printed from the manufacturer. If this item doesn't have a manufacturer UPC on the package, you can leave this blank and a barcode will be generated for you.", "UPC Barcode", ToolTipIconType.Help)]
        public string Upc
        {
            get { return fUpc; }
            set { SetPropertyValue(nameof(Upc), ref fUpc, value); }
        }

        private InventoryCategory fCategory;

        [RuleRequiredField(DefaultContexts.Save)]
        public InventoryCategory Category
        {
            get { return fCategory; }
            set
            {
                // The defaults are copied on every user assignment, even of the same category, and
                // they overwrite a type or department already chosen. For example, a category
                // whose default type is Piercing sets InventoryItemType to Piercing, which in turn
                // unhides PiercingInventoryItem.
                SetPropertyValue(nameof(Category), ref fCategory, value);

                if (!IsSaving && !IsLoading && value != null)
                {
                    InventoryItemType = value.DefaultInventoryItemType;
                    Department = value.DefaultInventoryDepartment;
                }
            }
        }

        private InventoryDepartment fDepartment;

        public InventoryDepartment Department
        {
            get { return fDepartment; }
            set { SetPropertyValue(nameof(Department), ref fDepartment, value); }
        }

        private Material fMaterial;

        public Material Material
        {
            get { return fMaterial; }
            set { SetPropertyValue(nameof(Material), ref fMaterial, value); }
        }

        private PiercingInventoryItem fPiercingInventoryItem;

        [VisibleInListView(false), VisibleInLookupListView(false)]
        [ModelDefault("Caption", "Jewelry Details")]
        [Aggregated]
        [ExpandObjectMembers(ExpandObjectMembers.Never), Appearance("PiercingHiddenWhenNull", Visibility = ViewItemVisibility.Hide, Criteria = "InventoryItemType != 'Piercing'")]
        [ImmediatePostData]
        public PiercingInventoryItem PiercingInventoryItem
        {
            get { return fPiercingInventoryItem; }
            set
            {
                // Written by hand instead of with SetPropertyValue so that the two-way link can be
                // managed; the field is stored before the IsLoading check, so loading from the
                // database never touches the back-reference.
                if (fPiercingInventoryItem == value) return;

                var previousPiercingJewelryItem = fPiercingInventoryItem;
                fPiercingInventoryItem = value;

                if (IsLoading)
                    return;

                // The old details object is detached only if it still points here, so it does not
                // clear a link that now belongs to another item.
                if (previousPiercingJewelryItem != null && previousPiercingJewelryItem.InventoryItem == this)
                    previousPiercingJewelryItem.InventoryItem = null;

                if (fPiercingInventoryItem != null)
                    fPiercingInventoryItem.InventoryItem = this;

                // The change notification is raised explicitly because the field was assigned
                // directly.
                OnChanged(nameof(PiercingInventoryItem));

                // An empty name is filled from the details' summary, but an existing name is never
                // overwritten.
                if (string.IsNullOrEmpty(fName) && value != null)
                {
                    Name = value.DisplaySummary;
                }
            }
        }

        private double fQuantityPerUnit;

        // The save rule requires a value above 0; AfterConstruction starts new items at 1 so they
        // pass it by default.
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        [ToolTip("The actual quantity of items in this unit.", "Quantity Per Unit", ToolTipIconType.Help)]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        public double QuantityPerUnit
        {
            get { return fQuantityPerUnit; }
            set { SetPropertyValue(nameof(QuantityPerUnit), ref fQuantityPerUnit, value); }
        }

        private string fSize;

        [Size(128)]
        [ToolTip("The generic size classification (S, M, L, XL, etc...) for this item. Gauge, Length and Diameter are set elsewhere.", "Size", ToolTipIconType.Help)]
        public string Size
        {
            get { return fSize; }
            set { SetPropertyValue(nameof(Size), ref fSize, value); }
        }

        private Color fColor;

        public Color Color
        {
            get { return fColor; }
            set { SetPropertyValue(nameof(Color), ref fColor, value); }
        }

        [ImageEditor]
        [Size(-1), Delayed(true)]
        public byte[] Image { get { return GetDelayedPropertyValue<byte[]>(nameof(Image)); } set { SetDelayedPropertyValue(nameof(Image), value); } }

        private InventoryItemType fInventoryItemType;

        [ImmediatePostData]
        public InventoryItemType InventoryItemType
        {
            get { return fInventoryItemType; }
            set { SetPropertyValue(nameof(InventoryItemType), ref fInventoryItemType, value); }
        }

        // The PersistentAlias supplies the query-side expression, while the getter searches the
        // already loaded Locations in memory. A found record is cached. A null result, when no
        // user is authenticated or no record matches, is not cached and the search is retried on
        // the next read.
        private LocationInventoryItem locationContext;
        [ExpandObjectMembers(ExpandObjectMembers.Always), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        [PersistentAlias("[<LocationInventoryItem>][InventoryItem = ^.Oid And Location = CurrentLocationId()].Single()")]
        public LocationInventoryItem LocationContext
        {
            get
            {
                if (locationContext == null && SecuritySystem.IsAuthenticated)
                {
                    locationContext = Locations.Where(x => x.Location?.Oid == (Guid)ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
                }

                return locationContext;
            }
        }

        [NonPersistent, VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        [Appearance("InventoryItemLocationOnHandDisabledWhenNoLocationContext", BackColor = "InactiveCaption", Enabled = false, Criteria = "LocationContext is null")]
        public double LocationOnHand
        {
            // Reads 0 and silently ignores writes when the item has no record for the current
            // location.
            get => LocationContext?.OnHand ?? 0;
            set { if (LocationContext != null) LocationContext.OnHand = value; }
        }

        // Aggregated makes the location records part of this item, so they are deleted with it;
        // the detail-view list is hidden unless more than one location is licensed.
        [Association("InventoryItemLocation"), Aggregated]
        [Appearance("InventoryItemLocationsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
        public XPCollection<LocationInventoryItem> Locations
        {
            get { return GetCollection<LocationInventoryItem>(nameof(Locations)); }
        }

        // NonCloneable means a cloned item starts with an empty history.
        [Association("InventoryItemHistory"), Aggregated]
        [NonCloneable]
        public XPCollection<InventoryItemHistory> History
        {
            get { return GetCollection<InventoryItemHistory>(nameof(History)); }
        }

        // Not aggregated, so invoice lines are not deleted with the item, and they are not copied
        // by cloning.
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        [Association("InventoryItemCustomerInvoiceItem"), NonCloneable]
        public XPCollection<CustomerInvoiceItem> CustomerInvoiceItems
        {
            get { return GetCollection<CustomerInvoiceItem>(nameof(CustomerInvoiceItems)); }
        }

        public InventoryItem(Session session)
            : base(session)
        { }

        // Sets the defaults that a new item needs to pass validation. The location record is not
        // stored in a variable because assigning InventoryItem adds it to this item's Locations
        // through the association. No record is created when no user is authenticated.
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            QuantityPerUnit = 1;

            if (SecuritySystem.IsAuthenticated)
            {
                new LocationInventoryItem(Session)
                {
                    InventoryItem = this,
                    Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId)
                };
            }
        }

        // The interface setter casts to InventoryCategory, so passing any other ITreeNode throws,
        // and it goes through the class's Category setter, which also copies that category's
        // defaults.
        ITreeNode ICategorizedItem.Category
        {
            get => Category;
            set => Category = (InventoryCategory)value;
        }
    }
}
