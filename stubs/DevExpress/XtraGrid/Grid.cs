// Stand-in for DevExpress XtraGrid (not served by any registry): the grid control is a
// DataGridView; its main view keeps the columns, options and group summaries that list editors
// and controllers set, and the focused row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Summary;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data.Summary
{
	public interface ISummaryItem
	{
		string FieldName { get; }
		SummaryItemType SummaryType { get; }
		string DisplayFormat { get; set; }
	}
	public interface ISummaryItemsOwner
	{
		List<ISummaryItem> GetItems();
	}
}

namespace DevExpress.XtraGrid
{
	public class GridControl : DataGridView
	{
		public GridControl() { MainView = new GridView(this); }
		public Views.Base.BaseView MainView { get; set; }
		public new object DataSource { get { return base.DataSource; } set { base.DataSource = value; } }
		public void RefreshDataSource() { Refresh(); }
	}

	public class GridSummaryItem : ISummaryItem
	{
		public string FieldName { get; set; }
		public SummaryItemType SummaryType { get; set; }
		public string DisplayFormat { get; set; }
	}

	public class GridGroupSummaryItem : GridSummaryItem
	{
		public GridColumn ShowInGroupColumnFooter { get; set; }
	}

	public class GridGroupSummaryItemCollection : Collection<GridSummaryItem>
	{
		public event CollectionChangeEventHandler CollectionChanged;
		public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
		{
			var item = new GridGroupSummaryItem { SummaryType = summaryType, FieldName = fieldName, ShowInGroupColumnFooter = showInGroupColumnFooter, DisplayFormat = displayFormat };
			Add(item);
			return item;
		}
		protected override void InsertItem(int index, GridSummaryItem item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item)); }
		protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item)); }
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public abstract class BaseView : Component
	{
		public GridControl GridControl { get; protected set; }
		public virtual void LayoutChanged() { GridControl?.Refresh(); }
		public event KeyEventHandler KeyDown;
		protected internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
	}
	public abstract class ColumnView : BaseView
	{
		public GridColumnCollection Columns { get; } = new GridColumnCollection();
		public GridColumnReadOnlyCollection VisibleColumns { get { return new GridColumnReadOnlyCollection(Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList()); } }
		/// <summary>
		/// A plain value here, not moved when the user selects another row of the DataGridView,
		/// while in DevExpress it follows the row the user focuses.
		/// </summary>
		public int FocusedRowHandle { get; set; }
		/// <summary>
		/// Only stored: no rows are hidden, unlike DevExpress, which filters the view by this
		/// criteria string.
		/// </summary>
		public string ActiveFilterString { get; set; }
		public event EventHandler ColumnPositionChanged;
		protected internal void OnColumnPositionChanged() { ColumnPositionChanged?.Invoke(this, EventArgs.Empty); }
		/// <summary>
		/// Only an IList data source gives rows here; a DataTable, which is an IListSource but not
		/// an IList, gives none, while DevExpress binds such sources too.
		/// </summary>
		public IList DataRows { get { return GridControl?.DataSource as IList ?? new object[0]; } }
		public int RowCount { get { return DataRows.Count; } }
		public object GetRow(int rowHandle) { return rowHandle >= 0 && rowHandle < DataRows.Count ? DataRows[rowHandle] : null; }
		public object GetFocusedRow() { return GetRow(FocusedRowHandle); }
		public int[] GetSelectedRows()
		{
			if(GridControl == null || GridControl.SelectedRows.Count == 0) return RowCount > 0 ? new[] { FocusedRowHandle } : new int[0];
			return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray();
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

	public class GridOptionsView
	{
		public GroupFooterShowMode GroupFooterShowMode { get; set; }
		public bool RowAutoHeight { get; set; }
		public bool ShowGroupPanel { get; set; } = true;
		public bool ShowFooter { get; set; }
		public bool ShowAutoFilterRow { get; set; }
	}
	public class GridOptionsFilter
	{
		public bool UseNewCustomFilterDialog { get; set; }
		public bool AllowFilterEditor { get; set; } = true;
	}

	public class GridView : Views.Base.ColumnView, ISummaryItemsOwner
	{
		public GridView() { }
		public GridView(GridControl grid) { GridControl = grid; }
		public GridOptionsView OptionsView { get; } = new GridOptionsView();
		public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
		public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
		public List<ISummaryItem> GetItems() { return GroupSummary.Cast<ISummaryItem>().ToList(); }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		public bool AllowShowHide { get; set; } = true;
		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
	}
	public class OptionsColumnFilter
	{
		public bool AllowFilter { get; set; } = true;
	}

	public class GridColumn : Component
	{
		public string Name { get; set; }
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool Visible { get; set; } = true;
		public int VisibleIndex { get; set; }
		public int Width { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public DevExpress.XtraEditors.Repository.FormatInfo DisplayFormat { get; } = new DevExpress.XtraEditors.Repository.FormatInfo();
		public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
		public ColumnSortOrder SortOrder { get; set; }
	}

	public class GridColumnCollection : Collection<GridColumn>
	{
		public GridColumn this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName || c.Name == fieldName); } }
		public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName }; Add(c); return c; }
	}

	public class GridColumnReadOnlyCollection : ReadOnlyCollection<GridColumn>
	{
		public GridColumnReadOnlyCollection(IList<GridColumn> list) : base(list) { }
	}
}
