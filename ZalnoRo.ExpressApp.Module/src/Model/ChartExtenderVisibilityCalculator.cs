/*
 * Model visibility rule: the property shows only on list view nodes whose editor type is set and
 * derives from ChartListEditorBase; every other node hides it.
 */
using DevExpress.ExpressApp.Chart;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Model
{
    public class ChartExtenderVisibilityCalculator : IModelIsVisible
    {
        public bool IsVisible(IModelNode node, string propertyName)
        {
            return node is IModelListView nodeView && nodeView.EditorType != null &&
                   typeof(ChartListEditorBase).IsAssignableFrom(nodeView.EditorType);
        }
    }
}
