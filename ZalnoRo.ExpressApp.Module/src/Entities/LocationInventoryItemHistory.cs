/*
 * History record for a quantity change at one location's inventory item. Setting
 * LocationInventoryItem from the UI or code also copies that item's InventoryItem into the
 * inherited property, so the record appears in both histories.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;

    [VisibleInReports()]
    [ImageName("BO_Audit_ChangeHistory")]
    public class LocationInventoryItemHistory : InventoryItemHistory {
        public LocationInventoryItemHistory(Session session) : base(session) { }
        
        LocationInventoryItem fLocationInventoryItem;
        [Association("LocationInventoryItemHistory")]
        public LocationInventoryItem LocationInventoryItem {
            get { return fLocationInventoryItem; }
            set {
                SetPropertyValue<LocationInventoryItem>("LocationInventoryItem", ref fLocationInventoryItem, value);
                // Skipped while loading or saving and when the value is null, so clearing the link
                // leaves InventoryItem unchanged.
                if(!IsSaving && !IsLoading && value != null) {
                    this.InventoryItem = value.InventoryItem;
                }
            }
        }
    }
}
