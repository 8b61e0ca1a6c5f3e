/*
 * Model visibility rule: the property shows only on list view nodes whose editor type is set and
 * derives from SchedulerListEditorBase; every other node hides it.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;

namespace ZalnoRo.ExpressApp.Module.Model
{
    public class SchedulerExtenderVisibilityCalculator : IModelIsVisible
    {
        public bool IsVisible(IModelNode node, string propertyName)
        {
            return node is IModelListView nodeView && nodeView.EditorType != null &&
                   typeof(SchedulerListEditorBase).IsAssignableFrom(nodeView.EditorType);
        }
    }
}
