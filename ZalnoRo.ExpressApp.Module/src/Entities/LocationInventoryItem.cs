/*
 * Holds one inventory item's settings and stock count for one studio as an XPO persistent object,
 * tied to a Location and an InventoryItem. The pair must be unique among rows with the same
 * deletion state. New rows start active, sellable and commissionable, and setting Location on a
 * new row fills an empty Tax from that studio. Every real change of OnHand made outside loading
 * and saving creates a LocationInventoryItemHistory entry in the same session and raises
 * HistoryItemAdded so the caller can tag it. Markup is computed as SalePrice − VendorPrice, so
 * 25.00 and 10.00 give 15.00. CreateReorderTask turns the stock and reorder fields into an
 * uncommitted ZalnoRoTask that points back to this row.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// An inventory item's settings and stock at one studio: price, tax, commission, points,
    /// barcode, vendor and reorder levels. Each change of OnHand writes a history entry.
    /// </summary>
    [VisibleInReports]
    [ImageName("BO_Product")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Location;InventoryItem;IsDeleted")]
    public class LocationInventoryItem : BaseObject
    {
        public LocationInventoryItem(Session session) : base(session) { }

        /// <summary>
        /// AfterConstruction runs only when a new object is created in code, not when XPO loads a
        /// stored row, so these defaults never overwrite saved values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Active = true;
            Sellable = true;
            Commissionable = true;
        }

        /// <summary>
        /// Raised when a change of OnHand has written its history entry, so the code that changed
        /// the stock can tag the entry.
        /// </summary>
        public event EventHandler<LocationInventoryItemHistoryItemEventArgs> HistoryItemAdded;

        Location fLocation;
        [Association("LocationInventoryItem")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get => fLocation;
            set
            {
                SetPropertyValue(nameof(Location), ref fLocation, value);
                // A new row takes the studio's default sales tax.
                if (!IsSaving && !IsLoading && value != null && fTax == null)
                {
                    // The tax is assigned through the property so the change is tracked and saved.
                    // Because the check needs Tax to be empty, a row that already has a tax keeps
                    // it when it is moved to another studio.
                    Tax = value.DefaultInventoryItemTax;
                }
            }
        }

        InventoryItem fInventoryItem;
        [Association("InventoryItemLocation")]
        [RuleRequiredField(DefaultContexts.Save)]
        public InventoryItem InventoryItem
        {
            get => fInventoryItem;
            set => SetPropertyValue(nameof(InventoryItem), ref fInventoryItem, value);
        }

        bool fActive;
        public bool Active
        {
            get => fActive;
            set => SetPropertyValue(nameof(Active), ref fActive, value);
        }

        bool fSellable;
        /// <summary>
        /// ImmediatePostData posts the value as soon as it is edited, so the view can refresh at
        /// once the fields that depend on it. The same applies to the other flagged properties
        /// below.
        /// </summary>
        [ImmediatePostData]
        public bool Sellable
        {
            get => fSellable;
            set => SetPropertyValue(nameof(Sellable), ref fSellable, value);
        }

        decimal fSalePrice;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal SalePrice
        {
            get => fSalePrice;
            set => SetPropertyValue(nameof(SalePrice), ref fSalePrice, value);
        }

        Tax fTax;
        public Tax Tax
        {
            get => fTax;
            set => SetPropertyValue(nameof(Tax), ref fTax, value);
        }

        BulkDiscountCode fBulkDiscountCode;
        public BulkDiscountCode BulkDiscountCode
        {
            get => fBulkDiscountCode;
            set => SetPropertyValue(nameof(BulkDiscountCode), ref fBulkDiscountCode, value);
        }

        bool fCommissionable;
        [ImmediatePostData]
        public bool Commissionable
        {
            get => fCommissionable;
            set => SetPropertyValue(nameof(Commissionable), ref fCommissionable, value);
        }

        bool fOverrideEmployeeCommission;
        [ImmediatePostData]
        public bool OverrideEmployeeCommission
        {
            get => fOverrideEmployeeCommission;
            set => SetPropertyValue(nameof(OverrideEmployeeCommission), ref fOverrideEmployeeCommission, value);
        }

        MerchandiseCommissionType fCommissionType;
        [ImmediatePostData]
        public MerchandiseCommissionType CommissionType
        {
            get => fCommissionType;
            set => SetPropertyValue(nameof(CommissionType), ref fCommissionType, value);
        }

        decimal fCommissionDollar;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CommissionDollar
        {
            get => fCommissionDollar;
            set => SetPropertyValue(nameof(CommissionDollar), ref fCommissionDollar, value);
        }

        /// <summary>
        /// A whole percentage: 10 means 10%.
        /// </summary>
        decimal fCommissionPercent;
        /// <summary>
        /// The range rule is checked only in the Save context. A value such as 150 can be typed in,
        /// but it blocks the commit, while 0 and 100 both pass.
        /// </summary>
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal CommissionPercent
        {
            get => fCommissionPercent;
            set => SetPropertyValue(nameof(CommissionPercent), ref fCommissionPercent, value);
        }

        bool fOverridePoints;
        /// <summary>
        /// The override flag and the points type post immediately, so the view can show or hide the
        /// multiple and custom points fields below as they change.
        /// </summary>
        [ImmediatePostData]
        public bool OverridePoints
        {
            get => fOverridePoints;
            set => SetPropertyValue(nameof(OverridePoints), ref fOverridePoints, value);
        }

        PointsType fPointsType;
        [ImmediatePostData]
        public PointsType PointsType
        {
            get => fPointsType;
            set => SetPropertyValue(nameof(PointsType), ref fPointsType, value);
        }

        double fPointsSubtotalMultiple;
        public double PointsSubtotalMultiple
        {
            get => fPointsSubtotalMultiple;
            set => SetPropertyValue(nameof(PointsSubtotalMultiple), ref fPointsSubtotalMultiple, value);
        }

        double fPointsCustom;
        public double PointsCustom
        {
            get => fPointsCustom;
            set => SetPropertyValue(nameof(PointsCustom), ref fPointsCustom, value);
        }

        string fBarcode;
        /// <summary>
        /// The barcode is limited to 50 characters and indexed in the database, so looking a row up
        /// by scanned barcode stays fast.
        /// </summary>
        [Size(50)]
        [Indexed]
        public string Barcode
        {
            get => fBarcode;
            set => SetPropertyValue(nameof(Barcode), ref fBarcode, value);
        }

        string fStockKeepingUnit;
        [Size(50)]
        [ModelDefault("Caption", "SKU")]
        public string StockKeepingUnit
        {
            get => fStockKeepingUnit;
            set => SetPropertyValue(nameof(StockKeepingUnit), ref fStockKeepingUnit, value);
        }

        Vendor fPrimaryVendor;
        public Vendor PrimaryVendor
        {
            get => fPrimaryVendor;
            set => SetPropertyValue(nameof(PrimaryVendor), ref fPrimaryVendor, value);
        }

        string fVendorPartNumber;
        public string VendorPartNumber
        {
            get => fVendorPartNumber;
            set => SetPropertyValue(nameof(VendorPartNumber), ref fVendorPartNumber, value);
        }

        decimal fVendorPrice;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal VendorPrice
        {
            get => fVendorPrice;
            set => SetPropertyValue(nameof(VendorPrice), ref fVendorPrice, value);
        }

        /// <summary>
        /// What the studio makes on one unit: sale price less vendor price.
        /// </summary>
        [PersistentAlias("SalePrice - VendorPrice")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Markup => Convert.ToDecimal(EvaluateAlias(nameof(Markup)));

        /// <summary>
        /// ReorderPoint and ReorderQuantity are doubles, like OnHand. CreateReorderTask prints all
        /// three without decimals.
        /// </summary>
        double fReorderPoint;
        public double ReorderPoint
        {
            get => fReorderPoint;
            set => SetPropertyValue(nameof(ReorderPoint), ref fReorderPoint, value);
        }

        double fReorderQuantity;
        public double ReorderQuantity
        {
            get => fReorderQuantity;
            set => SetPropertyValue(nameof(ReorderQuantity), ref fReorderQuantity, value);
        }

        bool fUseAutomaticOrdering;
        public bool UseAutomaticOrdering
        {
            get => fUseAutomaticOrdering;
            set => SetPropertyValue(nameof(UseAutomaticOrdering), ref fUseAutomaticOrdering, value);
        }

        bool fUseReorderNotification;
        public bool UseReorderNotification
        {
            get => fUseReorderNotification;
            set => SetPropertyValue(nameof(UseReorderNotification), ref fUseReorderNotification, value);
        }

        double fOnHand;
        /// <summary>
        /// The count is stored as a double but shown and edited with the n0 format, so the view
        /// presents it as a whole number.
        /// </summary>
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        public double OnHand
        {
            get => fOnHand;
            set
            {
                // The old value must be read before SetPropertyValue, because SetPropertyValue
                // overwrites fOnHand through the ref.
                var oldValue = fOnHand;
                // SetPropertyValue returns true only when the value actually differs, so setting 5
                // on a row already at 5 writes no history. The IsLoading and IsSaving checks mean
                // that reading a row from the database or committing it never counts as an
                // adjustment.
                if (SetPropertyValue(nameof(OnHand), ref fOnHand, value) && !IsLoading && !IsSaving)
                {
                    // The entry is created in this row's Session, so it commits together with the
                    // row, and setting its LocationInventoryItem links it to this row. For
                    // example, a change from 5 to 3 gives OldValue 5, NewValue 3 and Adjustment
                    // −2, marked Manual until a handler changes it.
                    var history = new LocationInventoryItemHistory(Session)
                    {
                        LocationInventoryItem = this,
                        OldValue = oldValue,
                        NewValue = value,
                        Adjustment = value - oldValue,
                        ChangeType = InventoryItemHistoryChangeType.Manual,
                    };
                    // The event fires after the new count is already stored and the entry exists.
                    // With no subscriber, the entry stays Manual.
                    HistoryItemAdded?.Invoke(this, new LocationInventoryItemHistoryItemEventArgs { LocationInventoryItemHistory = history });
                }
            }
        }

        /// <summary>
        /// Aggregated marks the history entries and the service-type links as owned by this row, so
        /// they are deleted together with it.
        /// </summary>
        [Association("LocationInventoryItemHistory"), Aggregated]
        public XPCollection<LocationInventoryItemHistory> History => GetCollection<LocationInventoryItemHistory>(nameof(History));

        [Association("LocationInventoryItemLocationServiceTypeInventoryItem"), Aggregated]
        public XPCollection<LocationServiceTypeInventoryItem> ServiceTypeInventoryItems => GetCollection<LocationServiceTypeInventoryItem>(nameof(ServiceTypeInventoryItems));

        /// <summary>
        /// A task for the studio to reorder this item from its vendor.
        /// </summary>
        public ZalnoRoTask CreateReorderTask()
        {
            // The task is created in this row's session but is not committed here; the caller
            // saves it along with the session. The subject is cut to 100 characters to fit
            // ZalnoRoTask.Subject. With no InventoryItem, the name is empty text. With no primary
            // vendor, the description still ends in a period, as in "Needle is at 3 on hand
            // (reorder point 5). Reorder 20." DueDate is today's local date at midnight.
            var task = new ZalnoRoTask(Session)
            {
                Subject = $"Reorder {fInventoryItem?.Name}".TruncateAtWord(100),
                Description = $"{fInventoryItem?.Name} is at {fOnHand:n0} on hand (reorder point {fReorderPoint:n0}). Reorder {fReorderQuantity:n0}"
                    + (fPrimaryVendor != null ? $" from {fPrimaryVendor.Name}." : "."),
                DueDate = DateTime.Today,
                TargetObjectTypeName = GetType().FullName,
                TargetObjectHandle = ZalnoRoTask.GetTargetObjectKeyString(Oid),
            };
            // The task points back here through this type's full name and the Oid as text.
            // ZalnoRoTask.GetTargetObjectKeyFromString parses that text back into a Guid.
            return task;
        }
    }
}
