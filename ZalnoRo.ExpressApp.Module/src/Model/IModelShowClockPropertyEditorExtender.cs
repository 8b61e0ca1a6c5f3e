using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Model;

/// <summary>
/// The member's ShowClock setting on each of its property editors.
/// </summary>
public interface IModelShowClockPropertyEditorExtender : IModelNode {
    [ModelBrowsable(typeof(DateTimeVisibilityCalculator))]
    bool ShowClock { get; set; }
}
