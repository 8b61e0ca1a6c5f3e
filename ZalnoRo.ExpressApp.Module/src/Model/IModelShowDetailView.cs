using DevExpress.ExpressApp.DC;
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

/// <summary>
/// A list view that does not set ShowDetailView takes the Views node's DefaultShowDetailViewFromListView.
/// </summary>
[DomainLogic(typeof(IModelShowDetailView))]
public static class ModelShowDetailViewLogic {
    public static bool Get_ShowDetailView(IModelShowDetailView model) {
        return ((IModelDefaultShowDetailView)model.Application.Views).DefaultShowDetailViewFromListView;
    }
}
