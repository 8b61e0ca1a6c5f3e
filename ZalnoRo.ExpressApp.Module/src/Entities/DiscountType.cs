/*
 * Discount kinds; Dollar is captioned "Fixed", and None is the zero value.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DiscountType {
    None,
    [XafDisplayName("Fixed")]
    Dollar,
    Percent
}
