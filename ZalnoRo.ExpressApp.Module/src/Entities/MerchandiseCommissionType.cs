/*
 * Merchandise commission bases: none, a fixed amount, a percent of the subtotal, or a percent of
 * the markup, as the captions state.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum MerchandiseCommissionType {
    None,
    [XafDisplayName("Fixed")]
    Dollar,
    [XafDisplayName("Percent (Subtotal)")]
    Percent,
    [XafDisplayName("Percent (Markup)")]
    PercentMarkup
}
