/*
 * Shows a model property only on list view nodes whose editor type is, or derives from,
 * TreeListEditor or CategorizedListEditor; other nodes and a null editor type hide it.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.TreeListEditors.Win;

namespace ZalnoRo.ExpressApp.Module.Win.Model {
	public class TreeListEditorExtenderVisibilityCalculator : IModelIsVisible {
        public bool IsVisible(IModelNode node, string propertyName) {
			IModelListView listView = node as IModelListView;
			return listView != null && listView.EditorType != null &&
				(typeof(TreeListEditor).IsAssignableFrom(listView.EditorType) ||
				typeof(CategorizedListEditor).IsAssignableFrom(listView.EditorType));
		}
	}
}
