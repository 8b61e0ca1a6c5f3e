/*
 * Whether tax is applied after discounts (subtotal) or before them (total).
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum TaxCalculationType {
    [XafDisplayName("After discounts (subtotal)")]
    Subtotal,
    [XafDisplayName("Before discounts (total)")]
    Total
}
