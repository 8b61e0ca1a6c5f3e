/*
 * Stores a hierarchical inventory category built on HCategory, adding a default item type and a
 * default department. When a category's Parent is changed outside saving or loading, it copies
 * those two defaults from the parent, and InventoryItem's Category setter reads them in the same
 * way. Deletion is refused while the category has subcategories or any assigned items. FullPath
 * builds a backslash-separated name by walking up the Parent chain. LocationSellableItemsCount
 * runs one count query and caches the result on the instance.
 */
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [DefaultProperty("Name")]
    [ImageName("BO_Category")]
    public class InventoryCategory : HCategory
    {
        public InventoryCategory(Session session)
            : base(session)
        { }

        /// <summary>
        /// Typed view of the inherited Parent; the explicit cast passes null through but throws if
        /// Parent holds an HCategory that is not an InventoryCategory.
        /// </summary>
        [PersistentAlias("Parent")]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public InventoryCategory ParentCategory
        {
            get { return (InventoryCategory)Parent; }
            set { Parent = value; }
        }

        /// <summary>
        /// Both checks throw before base.OnDeleting runs, so the delete is aborted and nothing of
        /// the category is removed.
        /// </summary>
        protected override void OnDeleting()
        {
            // delete only if no children
            if (Children.Count > 0)
                throw new REV23DesktopInvalidOperationException("Cannot delete this category because it has subcategories. Delete all subcategories then try again.");

            // delete only if no inventory items, regardless of being deactivated
            if ((int)Session.Evaluate<InventoryItem>(CriteriaOperator.Parse("Count()"), CriteriaOperator.Parse("Category = ?", this)) > 0)
                throw new REV23DesktopInvalidOperationException("Cannot delete this category because it has inventory items assigned to it. Delete or move inventory items from this category then try again.");

            base.OnDeleting();
        }

        private InventoryItemType fDefaultInventoryItemType;
        public InventoryItemType DefaultInventoryItemType
        {
            get { return fDefaultInventoryItemType; }
            set { SetPropertyValue(nameof(DefaultInventoryItemType), ref fDefaultInventoryItemType, value); }
        }

        private InventoryDepartment fDefaultInventoryDepartment;
        public InventoryDepartment DefaultInventoryDepartment
        {
            get { return fDefaultInventoryDepartment; }
            set { SetPropertyValue(nameof(DefaultInventoryDepartment), ref fDefaultInventoryDepartment, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public string FullPath
        {
            get
            {
                var result = Name;
                HCategory item = this;

                // Each pass prepends the parent's name, so Root > Rings > Gold yields
                // "Root\Rings\Gold", and a top-level category yields just its own Name.
                while (item.Parent != null)
                {
                    result = $"{item.Parent.Name}\\{result}";
                    item = item.Parent;
                }

                return result;
            }
        }

        /// <summary>
        /// -1 marks "not yet computed"; the count is queried on first read and then kept for this
        /// object's lifetime, so later item changes are not reflected.
        /// </summary>
        private int locationSellableItemsCount = -1;

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public int LocationSellableItemsCount
        {
            get
            {
                if (locationSellableItemsCount == -1)
                {
                    // Counts location records whose item's category is this one or one of its
                    // direct Children (grandchildren are not included), that are both Sellable and
                    // Active, and that belong to the current location; with children A and B,
                    // items in A's own subcategories are left out.
                    locationSellableItemsCount =
                        (int)Session.Evaluate<LocationInventoryItem>(CriteriaOperator.Parse("Count()"),
                                                GroupOperator.And(
                                                    GroupOperator.Or(
                                                        new InOperator(nameof(LocationInventoryItem.InventoryItem) + "." + nameof(InventoryItem.Category), Children),
                                                        new BinaryOperator(nameof(LocationInventoryItem.InventoryItem) + "." + nameof(InventoryItem.Category), this)
                                                    ),
                                                    new BinaryOperator(nameof(LocationInventoryItem.Sellable), true),
                                                    new BinaryOperator(nameof(LocationInventoryItem.Active), true),
                                                    new BinaryOperator(nameof(LocationInventoryItem.Location) + "." + nameof(LocationInventoryItem.Oid), ZalnoRoSecuritySystem.CurrentLocationId)
                                                )
                                            );
                }

                return locationSellableItemsCount;
            }
        }

        #region Square

        /// <summary>
        /// Delayed loading means the image bytes are fetched only when this property is read, not
        /// when the category is loaded.
        /// </summary>
        [ImageEditor]
        [Size(-1), Delayed(true)]
        public byte[] TileImage { get { return GetDelayedPropertyValue<byte[]>(nameof(TileImage)); } set { SetDelayedPropertyValue(nameof(TileImage), value); } }

        private bool fTileIsLarge;
        [Browsable(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public bool TileIsLarge { get { return fTileIsLarge; } set { SetPropertyValue(nameof(TileIsLarge), ref fTileIsLarge, value); } }

        #endregion Square

        /// <summary>
        /// Runs base first so the Parent change is recorded, then copies the parent's defaults only
        /// for edits made outside saving and loading; assigning a parent overwrites any defaults
        /// already set here, while clearing the parent leaves them unchanged.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            if (!IsSaving && !IsLoading && propertyName == nameof(Parent))
            {
                var parent = GetMemberValue(nameof(Parent)) as InventoryCategory;

                if (parent != null)
                {
                    DefaultInventoryItemType = parent.DefaultInventoryItemType;
                    DefaultInventoryDepartment = parent.DefaultInventoryDepartment;
                }
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
