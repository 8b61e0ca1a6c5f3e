/*
 * Model-wide default, true unless changed, that list views use when their own ShowDetailView is
 * not set.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelDefaultShowDetailView: IModelNode {
    [DefaultValue(true)]
    bool DefaultShowDetailViewFromListView { get; set; }
}
