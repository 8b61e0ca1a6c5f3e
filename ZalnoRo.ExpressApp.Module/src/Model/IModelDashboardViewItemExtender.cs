/*
 * Per-item dashboard settings: whether to apply the dashboard's date range, whether to limit items
 * to the current user's visible entities, and an optional custom date range criteria string.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelDashboardViewItemExtender {
    [Category("Behavior")]
    [DefaultValue(true)]
    bool UseDateRangeCriteriaWhenAvailable { get; set; }

    [Category("Behavior")]
    [DefaultValue(false)]
    bool UseCurrentUserEntityVisibilityCriteria { get; set; }

    [Category("Behavior")]
    string CustomDateRangeCriteria { get; set; }
}
