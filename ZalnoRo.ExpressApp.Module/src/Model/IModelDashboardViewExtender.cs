/*
 * Adds a DateRange setting to dashboard view model nodes; it defaults to ThisMonth rather than
 * AllTime, the zero value of DateRangeType.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelDashboardViewExtender {
    [Category("Data")]
    [DefaultValue(DateRangeType.ThisMonth)]
    DateRangeType DateRange { get; set; }
}
