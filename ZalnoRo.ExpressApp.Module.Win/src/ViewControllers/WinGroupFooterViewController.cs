/*
 * Adds group footers with summaries to grid list views whose model enables them, and writes the
 * summary types the user picks back to the model. When controls are created, one group summary
 * item is added per extended model column. Each item takes the model's summary type and the grid
 * column's display format, and the formats are then merged with the model's. Later changes to the
 * summary collection reapply that merge until the model is saved. On save, the handler is removed
 * and each item's summary type is stored on its column model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ZalnoRo.ExpressApp.Module.Model;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class WinGroupFooterViewController : ViewController<ListView> {
        protected override void OnActivated() {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
            View.ModelSaved += View_ModelSaved;
        }

        void View_ModelSaved(object sender, EventArgs e) {
            ListView viewModel = View;
            if (viewModel != null) {
                IModelListViewExtender extendedViewModel = viewModel.Model as IModelListViewExtender;
                if (extendedViewModel != null && extendedViewModel.IsGroupFooterVisible) {
                    var listEditor = viewModel.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                    if (listEditor != null) {
                        GridView gridView = listEditor.GridView;
                        if (gridView != null) {
                            // Unsubscribing first stops the format merge from running on summary
                            // changes after this save.
                            gridView.GroupSummary.CollectionChanged -= GroupSummary_CollectionChanged;
                            for (int i = 0; i < gridView.GroupSummary.Count; i++) {
                                // Items are matched to model columns by field name; items without
                                // an extended column node are skipped.
                                var colModel = viewModel.Model.Columns[gridView.GroupSummary[i].FieldName] as IModelColumnExtender;
                                if (colModel != null) {
                                    colModel.GroupFooterSummaryType = gridView.GroupSummary[i].SummaryType;
                                }
                            }
                        }
                    }
                }
            }
        }

        void View_ControlsCreated(object sender, EventArgs e) {
            ListView viewModel = View;
            if (viewModel != null) {
                IModelListViewExtender extendedViewModel = viewModel.Model as IModelListViewExtender;
                if (extendedViewModel != null && extendedViewModel.IsGroupFooterVisible) {
                    var listEditor = viewModel.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                    if (listEditor != null) {
                        GridView gridView = listEditor.GridView;
                        // VisibleAlways shows group footers whether or not the group is expanded.
                        gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
                        foreach (IModelColumn colViewModel in viewModel.Model.Columns) {
                            IModelColumnExtender colViewModelExtender = colViewModel as IModelColumnExtender;
                            if (colViewModelExtender != null) {
                                // The grid column is looked up by model id first and by the
                                // member's binding name otherwise. A column that is still not
                                // found gets a summary item with an empty format.
                                GridColumn gridColumn = gridView.Columns[colViewModel.Id];
                                if (gridColumn == null) {
                                    gridColumn = gridView.Columns[colViewModel.ModelMember.MemberInfo.BindingName];
                                }
                                string footerFormat = gridColumn != null && gridColumn.DisplayFormat != null ? gridColumn.DisplayFormat.FormatString : string.Empty;
                                gridView.GroupSummary.Add(colViewModelExtender.GroupFooterSummaryType, colViewModel.Id, gridColumn, footerFormat);
                            }
                        }
                        // The merge runs before subscribing, so adding the items above does not
                        // trigger it.
                        UpdateGroupSummaryDisplayFormat();
                        gridView.GroupSummary.CollectionChanged += GroupSummary_CollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Used to set the correct group summary display format (DevExpress.ExpressApp.Win.Editors.GridListEditor.ApplyDisplayFormat doesn't consider the new format from model)
        /// </summary>
        void UpdateGroupSummaryDisplayFormat() {
            ListView viewModel = View;
            if (viewModel != null) {
                var listEditor = viewModel.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                if (listEditor != null) {
                    var gridView = listEditor.GridView;
                    foreach (IModelColumn colViewModel in View.Model.Columns) {
                        // Only the first item whose field name equals the column id is updated.
                        foreach (DevExpress.Data.Summary.ISummaryItem summaryItem in ((DevExpress.Data.Summary.ISummaryItemsOwner)gridView).GetItems()) {
                            var item = (DevExpress.XtraGrid.GridGroupSummaryItem)summaryItem;
                            if (item.FieldName == colViewModel.Id) {
                                // The item's format serves as the pattern and the model's format
                                // as its argument. Example: an item format of "Total: {0}" with a
                                // model format of "{0:c}" gives "Total: {0:c}".
                                item.DisplayFormat = string.Format(item.DisplayFormat, colViewModel.DisplayFormat);
                                break;
                            }
                        }
                    }
                }
            }
        }

        void GroupSummary_CollectionChanged(object sender, CollectionChangeEventArgs e) {
            UpdateGroupSummaryDisplayFormat();
        }
    }
}
