/*
 * Builds an in-memory list of inventory items at the current location for barcode label printing,
 * one row per item with a print quantity. Nothing is loaded until ObjectSpace is assigned. After
 * that, changing Criteria reloads the rows, and changing QuantityOfEach overwrites every row's
 * quantity. RefreshItems always filters to items linked to the current location that have a
 * barcode. When a user filter is entered, it is ANDed onto that base filter. The view is told of
 * each change through PropertyChanged so it can rebind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [DomainComponent]
    public class BarcodePrinter : INotifyPropertyChanged
    {
        /// <summary>
        /// Replaced by a new list on each RefreshItems call rather than edited in place, so
        /// anything holding the old list will not see later reloads.
        /// </summary>
        public IList<BarcodePrinterInventoryItem> InventoryItems { get; private set; }
        [Browsable(false)]
        public IObjectSpace ObjectSpace
        {
            get { return objectSpace; }
            set
            {
                objectSpace = value;
                // Assigning the object space is what first fills InventoryItems; until then
                // RefreshItems returns immediately and the list stays unset.
                RefreshItems();
            }
        }

        [ModelDefault("Caption", "Labels to skip")]
        public int SkipCount { get; set; }

        private int quantityOfEach;
        [ModelDefault("Caption", "Print quantity of each")]
        [ImmediatePostData]
        public int QuantityOfEach
        {
            get
            {
                return quantityOfEach;
            }
            set
            {
                quantityOfEach = value;
                // Pushes the new value into every existing row, overwriting any quantity edited on
                // a single row; rows built later by RefreshItems also start from this value.
                SetAllValues(value);
            }
        }

        /// <summary>
        /// Iterates InventoryItems, which holds rows only once ObjectSpace has been set and
        /// RefreshItems has run.
        /// </summary>
        private void SetAllValues(int quantity)
        {
            foreach (BarcodePrinterInventoryItem item in InventoryItems)
            {
                item.Quantity = quantity;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InventoryItems)));
            }
        }

        /// <summary>
        /// Limits the report lookup to stored reports over LocationInventoryItem whose display name
        /// contains 'Barcode'; the PrintBarcodes validation context requires one to be picked.
        /// </summary>
        [DataSourceCriteria("DataTypeName = 'ZalnoRo.ExpressApp.Module.Entities.LocationInventoryItem' And Contains(DisplayName,'Barcode')")]
        [ModelDefault("Caption", "Barcode Report")]
        [RuleRequiredField(TargetContextIDs = "PrintBarcodes")]
        public ReportDataV2 ReportData { get; set; }

        private Type objectType;
        [ValueConverter(typeof(TypeToStringConverter))]
        [ImmediatePostData()]
        [TypeConverter(typeof(LocalizedClassInfoTypeConverter))]
        [Browsable(false)]
        public Type ObjectType
        {
            get { return objectType; }
            set
            {
                objectType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ObjectType)));
                // Resetting the filter on a type change goes through the Criteria setter, so it
                // also raises a change notification and reloads the rows.
                Criteria = string.Empty;
            }
        }

        private string criteria;
        [ImmediatePostData]
        [CriteriaOptions(nameof(ObjectType))]
        [Size(-1)]
        [EditorAlias("PopupCriteriaPropertyEditor")]
        public string Criteria
        {
            get { return criteria; }
            set
            {
                criteria = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Criteria)));
                // The criteria editor is bound to ObjectType, so this string is written against
                // InventoryItem properties and parsed by the object space in RefreshItems.
                RefreshItems();
            }
        }

        private DevExpress.ExpressApp.IObjectSpace objectSpace;
        private void RefreshItems()
        {
            if (ObjectSpace == null)
                return;

            // Base filter: the item must have a Locations entry for the current location, and that
            // entry must carry a barcode. Items without a barcode at this location never appear.
            CriteriaOperator co = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And Barcode is not null]");

            if (!string.IsNullOrEmpty(criteria))
            {
                // A user filter such as "Name like 'A%'" becomes base AND user filter, so it can
                // only narrow the base set, never widen it.
                co = new GroupOperator(GroupOperatorType.And, co, objectSpace.ParseCriteria(criteria));
            }

            // The cast requires the object space to hand back an XPO collection; the sorting set
            // next relies on that type.
            XPCollection<InventoryItem> items = (XPCollection<InventoryItem>)ObjectSpace.GetObjects<InventoryItem>(co);
            items.Sorting = new SortingCollection(new SortProperty[]
            {
                new SortProperty(nameof(InventoryItem.Name), DevExpress.Xpo.DB.SortingDirection.Ascending),
                new SortProperty(nameof(InventoryItem.Name), DevExpress.Xpo.DB.SortingDirection.Ascending)
            });

            IList<BarcodePrinterInventoryItem> printItems = new List<BarcodePrinterInventoryItem>();
            foreach (InventoryItem item in items)
            {
                // Every rebuild starts all quantities at QuantityOfEach, so a criteria change
                // discards per-item quantities entered since.
                printItems.Add(new BarcodePrinterInventoryItem() { LocationInventoryItem = item.LocationContext, Quantity = quantityOfEach });
            }

            InventoryItems = printItems;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InventoryItems)));
        }

        public BarcodePrinter()
            : base()
        {
            // Fixes the criteria editor to InventoryItem. ObjectSpace is still null here, so the
            // Criteria reset inside the setter loads nothing.
            ObjectType = typeof(InventoryItem);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
#endregion INotifyPropertyChanged
    }
}
