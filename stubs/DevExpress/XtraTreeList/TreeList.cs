// Stand-in for DevExpress XtraTreeList (not served by any registry): a TreeView whose nodes hold
// one value per column; operations visit every node depth first.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
	/// <summary>
	/// These flags are only stored. This stub draws no indicator, column headers or grid lines
	/// whatever they say, while DevExpress shows or hides each of them by its flag.
	/// </summary>
	public class TreeListOptionsView
	{
		public bool ShowIndicator { get; set; } = true;
		public bool ShowColumns { get; set; } = true;
		public bool ShowHorzLines { get; set; } = true;
		public bool ShowVertLines { get; set; } = true;
	}

	public class TreeList : TreeView, ISupportInitialize
	{
		public TreeList() { NodesIterator = new TreeListNodesIterator(this); }
		public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
		public new TreeListNodes Nodes { get; } = new TreeListNodes(null);
		public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
		public TreeListNodesIterator NodesIterator { get; }
		public TreeListNode FocusedNode { get; set; }
		public event CancelEventHandler ShowingEditor;
		public void BeginInit() { }
		public void EndInit() { }
		/// <summary>Adds a node with one value per column (in column order) under parentNode (a root node when null).</summary>
		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { return AppendNode(nodeData, parentNode, null); }
		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
		{
			var node = new TreeListNode(this, parentNode) { Tag = tag };
			if(nodeData is object[] values)
				for(int i = 0; i < values.Length && i < Columns.Count; i++) node[Columns[i]] = values[i];
			(parentNode == null ? Nodes : parentNode.Nodes).Add(node);
			var viewNode = new TreeNode(values0(nodeData)) { Tag = node };
			if(parentNode?.ViewNode != null) parentNode.ViewNode.Nodes.Add(viewNode); else base.Nodes.Add(viewNode);
			node.ViewNode = viewNode;
			if(FocusedNode == null) FocusedNode = node;
			return node;
		}
		static string values0(object nodeData) { return nodeData is object[] v && v.Length > 0 ? Convert.ToString(v[0]) : Convert.ToString(nodeData); }
		/// <summary>Asks whether the focused cell may be edited; a handler can cancel.</summary>
		public bool ShowEditor()
		{
			var e = new CancelEventArgs();
			ShowingEditor?.Invoke(this, e);
			return !e.Cancel;
		}
		protected override void OnAfterSelect(TreeViewEventArgs e) { FocusedNode = e.Node?.Tag as TreeListNode; base.OnAfterSelect(e); }
	}

	public class TreeListNodesIterator
	{
		readonly TreeList treeList;
		internal TreeListNodesIterator(TreeList treeList) { this.treeList = treeList; }
		public void DoOperation(TreeListOperation operation) { Visit(treeList.Nodes, operation); }
		static bool Visit(TreeListNodes nodes, TreeListOperation operation)
		{
			foreach(TreeListNode node in nodes)
			{
				if(!operation.CanContinueIteration(node)) return false;
				operation.Execute(node);
				if(operation.NeedsVisitChildren(node) && !Visit(node.Nodes, operation)) return false;
			}
			return true;
		}
	}
}

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
	}

	public class TreeListColumn : Component
	{
		public string Caption { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public bool Visible { get; set; }
		public int VisibleIndex { get; set; } = -1;
		public int Width { get; set; }
		/// <summary>
		/// SortOrder is only stored, and nodes stay in the order they were appended. DevExpress
		/// sorts the nodes by a column whose SortOrder is set.
		/// </summary>
		public SortOrder SortOrder { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		public void AddRange(TreeListColumn[] columns) { foreach(var c in columns) Add(c); }
		public TreeListColumn this[string fieldName] { get { foreach(var c in this) if(c.FieldName == fieldName) return c; return null; } }
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNode
	{
		readonly Dictionary<Columns.TreeListColumn, object> values = new Dictionary<Columns.TreeListColumn, object>();
		internal TreeListNode(TreeList treeList, TreeListNode parent)
		{
			TreeList = treeList; ParentNode = parent; Nodes = new TreeListNodes(this);
		}
		internal TreeNode ViewNode;
		public TreeList TreeList { get; }
		public TreeListNode ParentNode { get; }
		public TreeListNodes Nodes { get; }
		public object Tag { get; set; }
		public bool Checked { get; set; }
		/// <summary>
		/// Setting Expanded changes only the flag here, not the view node. In DevExpress it expands
		/// or collapses the node on screen. ExpandAll below does expand the view node too.
		/// </summary>
		public bool Expanded { get; set; }
		public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
		public object this[Columns.TreeListColumn column]
		{
			get { return column != null && values.TryGetValue(column, out object v) ? v : null; }
			set { values[column] = value; }
		}
		public object GetValue(Columns.TreeListColumn column) { return this[column]; }
		public void SetValue(Columns.TreeListColumn column, object value) { this[column] = value; }
		public void ExpandAll() { Expanded = true; foreach(TreeListNode n in Nodes) n.ExpandAll(); ViewNode?.ExpandAll(); }
	}

	public class TreeListNodes : Collection<TreeListNode>
	{
		internal TreeListNodes(TreeListNode owner) { Owner = owner; }
		public TreeListNode Owner { get; }
	}
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
	/// <summary>Work done on every node that the iterator visits.</summary>
	public abstract class TreeListOperation
	{
		public abstract void Execute(TreeListNode node);
		public virtual bool NeedsVisitChildren(TreeListNode node) { return true; }
		public virtual bool CanContinueIteration(TreeListNode node) { return true; }
	}
}

namespace DevExpress.XtraTreeList.Data { internal static class NamespaceAnchor { } }
