/*
 * Inventory categories; Any is captioned "General" in the UI.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum InventoryItemType {
    [XafDisplayName("General")]
    Any,
    Tattoo,
    Piercing
}
