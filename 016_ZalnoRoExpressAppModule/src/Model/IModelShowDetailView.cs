using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

/// <summary>
/// Whether opening an item shows its detail view.
/// </summary>
[Category("Behavior")]
public interface IModelShowDetailView : IModelNode {
    bool ShowDetailView { get; set; }
}
