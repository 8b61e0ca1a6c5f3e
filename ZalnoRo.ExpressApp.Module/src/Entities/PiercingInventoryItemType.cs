/*
 * Piercing inventory subtypes: jewelry or needle.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PiercingInventoryItemType {
        Jewelry,
        Needle
    }
}
