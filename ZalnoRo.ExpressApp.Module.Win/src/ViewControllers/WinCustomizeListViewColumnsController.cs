/*
 * Once a list view's controls exist, applies per-column sort and group permissions from the
 * extended list-view model. This applies to any list view whose editor is column based.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using ZalnoRo.ExpressApp.Module.Model;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class WinCustomizeListViewColumnsController : ViewController {
        public WinCustomizeListViewColumnsController() {
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            var listEditor = ((ListView)View).Editor as ColumnsListEditor;
            if (listEditor != null) {
                foreach (ColumnWrapper columnWrapper in listEditor.Columns) {
                    // Columns whose model node lacks the extender are left as they are.
                    var columnModel = listEditor.Model.Columns[columnWrapper.PropertyName] as IModelColumnExtender;
                    if (columnModel != null) {
                        // Only columns that still allow changes are touched. Disallowing sorting
                        // also clears the current sort order and index, so a saved sort on a
                        // locked column is dropped.
                        if (columnWrapper.AllowSortingChange && !columnModel.AllowSort) {
                            columnWrapper.AllowSortingChange = false;
                            columnWrapper.SortOrder = DevExpress.Data.ColumnSortOrder.None;
                            columnWrapper.SortIndex = -1;
                        }
                        // Grouping works the same way: an existing group index is reset to -1.
                        if (columnWrapper.AllowGroupingChange && !columnModel.AllowGroup) {
                            columnWrapper.AllowGroupingChange = false;
                            columnWrapper.GroupIndex = -1;
                        }
                    }
                }
            }
        }
    }
}
