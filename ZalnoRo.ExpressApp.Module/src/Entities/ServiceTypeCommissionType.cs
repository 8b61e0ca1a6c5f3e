/*
 * Commission kinds for service types; Dollar is captioned "Fixed".
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ServiceTypeCommissionType {
    None,
    [XafDisplayName("Fixed")]
    Dollar,
    Percent,
    Remainder,
    Dynamic
}
