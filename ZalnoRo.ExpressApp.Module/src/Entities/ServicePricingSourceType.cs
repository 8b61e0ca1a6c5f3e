/*
 * Where a service's price comes from, as named by the XafDisplayName captions.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ServicePricingSourceType {
    [XafDisplayName("Custom")]
    Custom,
    [XafDisplayName("Fixed - Employee")]
    Employee,
    [XafDisplayName("Fixed - Location")]
    Location,
    [XafDisplayName("Time (Start/End)")]
    Time,
    [XafDisplayName("Area/Size")]
    Area,
    /// <summary>
    /// Captioned "Duration", unlike Time, whose caption names start and end times.
    /// </summary>
    [XafDisplayName("Duration")]
    TimeManual
}
