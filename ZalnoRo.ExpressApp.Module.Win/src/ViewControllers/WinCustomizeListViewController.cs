/*
 * Applies grid options from the extended list-view model once a list view's controls are created.
 * These cover the new custom filter dialog, row auto-height with word wrap, moving to the next row
 * on Enter, and actions toolbar visibility. It also keeps at least one grid column visible by
 * recomputing which columns may be hidden whenever a column position changes.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using ZalnoRo.ExpressApp.Module.Model;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class WinCustomizeListViewController : ViewController {
        public WinCustomizeListViewController() {
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            IModelListViewExtender viewModel = View.Model as IModelListViewExtender;
            if (viewModel != null) {
                var listEditor = ((ListView)View).Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                if (listEditor != null) {
                    var gridView = listEditor.GridView;
                    gridView.OptionsFilter.UseNewCustomFilterDialog = true;
                    gridView.ColumnPositionChanged += (s, args) => UpdateColumnsAllowShowHide(gridView);
                    UpdateColumnsAllowShowHide(gridView);
                    // Wrapping is switched on per column only when auto-height is on, so long cell
                    // text grows the row instead of being cut.
                    gridView.OptionsView.RowAutoHeight = viewModel.RowAutoHeight;
                    if (gridView.OptionsView.RowAutoHeight) {
                        foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in gridView.Columns) {
                            gridColumn.AppearanceCell.Options.UseTextOptions = true;
                            gridColumn.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                        }
                    }
                    if (viewModel.MoveToNextRowOnEnterKey) {
                        gridView.KeyDown += gridView_KeyDown;
                    }
                }
                var actionsToolbarVisibilityProvider = Frame.Template as ISupportActionsToolbarVisibility;
                // DontCare leaves the template as it is. ShowAll shows the toolbar, and any other
                // value hides it.
                if (actionsToolbarVisibilityProvider != null && viewModel.ActionsToolbarVisibility != ActionsToolbarVisibility.DontCare) {
                    actionsToolbarVisibilityProvider.SetVisible(viewModel.ActionsToolbarVisibility == ActionsToolbarVisibility.ShowAll);
                }
            }
        }
        void UpdateColumnsAllowShowHide(DevExpress.XtraGrid.Views.Grid.GridView gridView) {
            if (gridView == null) {
                return;
            }
            // Example: with one visible column, that column gets AllowShowHide false and the
            // hidden columns get true. With three visible columns, every column gets true.
            bool hideColumnsManagerVisible = gridView.VisibleColumns.Count <= 1;
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns) {
                column.OptionsColumn.AllowShowHide = !(hideColumnsManagerVisible && column.Visible);
            }
        }

        void gridView_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == System.Windows.Forms.Keys.Return) {
                var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                int newRowIndex = view.FocusedRowHandle;
                // The next handle is the current one plus one. Setting Handled stops the grid's
                // default Enter processing.
                view.FocusedRowHandle = newRowIndex + 1;
                e.Handled = true;
            }
        }
    }
}
