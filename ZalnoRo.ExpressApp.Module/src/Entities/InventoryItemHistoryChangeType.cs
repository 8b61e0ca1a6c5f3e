/*
 * Sources of a change logged in an inventory item's history.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum InventoryItemHistoryChangeType {
    Manual,
    Service,
    Invoice,
    Transfer,
    OrderReceived,
    Return,
    InvoiceDeleted,
    InvoiceItemDeleted
}
