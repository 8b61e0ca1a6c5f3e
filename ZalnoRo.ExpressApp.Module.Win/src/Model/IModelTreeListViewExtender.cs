/*
 * Adds a model setting, false by default, for expanding all tree-list categories. The visibility
 * calculator decides where it is shown.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Win.Model;

public interface IModelTreeListViewExtender
{
    [ModelBrowsable(typeof(TreeListEditorExtenderVisibilityCalculator)), Category("Behavior")]
    [DefaultValue(false), Description("Specifies whether all categories in the tree list are expanded.")]
    bool AutoExpandCategories { get; set; }
}
