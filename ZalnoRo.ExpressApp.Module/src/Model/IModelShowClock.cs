/*
 * Adds a ShowClock flag to a model node; DateTimeVisibilityCalculator decides whether it appears
 * in the model editor.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using Microsoft.Win32;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelShowClock : IModelNode {
    [ModelBrowsable(typeof(DateTimeVisibilityCalculator))]
    bool ShowClock { get; set; }
}
