/*
 * Expands every node of the tree list in a list view when the view's model option
 * AutoExpandCategories is set. It handles both a categorized list editor, by expanding its
 * category tree, and a plain tree list editor. The expand is deferred to the tree list's
 * HandleCreated event because the editor's controls exist once ControlsCreated fires, but the tree
 * control has no window handle yet.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.TreeListEditors.Win;
using ZalnoRo.ExpressApp.Module.Win.Model;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class ExpandCategorizedListEditor: ViewController<ListView>
    {
        public ExpandCategorizedListEditor()
        {            
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Subscribed on activation and removed on deactivation so the handler runs only for
            // the view this controller currently serves.
            View.ControlsCreated += ExpandTreeController_ControlsCreated;
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            View.ControlsCreated -= ExpandTreeController_ControlsCreated;
        }

        private void ExpandTreeController_ControlsCreated(object sender, EventArgs e)
        {
            // For a categorized editor the tree to expand is the one showing its categories, not
            // the item list.
            if(View.Editor is CategorizedListEditor cle)
            {
                CategorizedListEditor categorizedListEditor = (CategorizedListEditor)View.Editor;
                TreeListEditor treeListEditor = (TreeListEditor)categorizedListEditor.CategoriesListView.Editor;
                treeListEditor.TreeList.HandleCreated += (s, e2) =>
                {
                    // The model flag is read when the handle is created, so the model value
                    // current at that moment decides whether the tree expands.
                    if (((IModelTreeListViewExtender)View.Model).AutoExpandCategories)
                        treeListEditor.TreeList.ExpandAll();
                };
            }
            else if(View.Editor is TreeListEditor tle)
            {
                TreeListEditor treeListEditor = (TreeListEditor)View.Editor;                
                treeListEditor.TreeList.HandleCreated += (s, e2) =>
                {
                    if (((IModelTreeListViewExtender)View.Model).AutoExpandCategories)
                        treeListEditor.TreeList.ExpandAll();
                };
            }            
        }
    }
}
