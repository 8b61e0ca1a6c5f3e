// Stand-in for DevExpress XAF (DevExpress.ExpressApp), not served by any registry: views as plain
// objects (no controls of their own): a detail view over one object (its property editors make
// their controls), a list view over a collection source with named criteria, a dashboard view of
// nested view items; current and selected objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
	public enum ViewType { Any, DetailView, ListView, DashboardView }
	public enum Nesting { Any, Root, Nested }

	public abstract partial class View : IDisposable
	{
		object currentObject;
		protected View(string id, bool isRoot) { Id = id; IsRoot = isRoot; }
		public string Id { get; set; }
		public string Caption { get; set; }
		public bool IsRoot { get; set; }
		public IModelView Model { get; set; }
		public IObjectSpace ObjectSpace { get; protected set; }
		public virtual ITypeInfo ObjectTypeInfo { get { return null; } }
		public BoolList AllowEdit { get; } = new BoolList();
		public BoolList AllowNew { get; } = new BoolList();
		public BoolList AllowDelete { get; } = new BoolList();
		public bool IsControlCreated { get; private set; }
		public bool IsDisposed { get; private set; }
		public XafApplication Application { get; internal set; }
		public virtual object CurrentObject
		{
			get { return currentObject; }
			set
			{
				if(ReferenceEquals(currentObject, value)) return;
				currentObject = value;
				CurrentObjectChanged?.Invoke(this, EventArgs.Empty);
				SelectionChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public virtual IList SelectedObjects { get { return CurrentObject == null ? new object[0] : new[] { CurrentObject }; } }
		public event EventHandler CurrentObjectChanged;
		public event EventHandler SelectionChanged;
		public event EventHandler ControlsCreated;
		public event EventHandler Closing;
		public event EventHandler Closed;
		public event EventHandler Disposing;
		protected void OnSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }
		/// <summary>There are no controls here; this only marks the view as shown and raises ControlsCreated.</summary>
		public void CreateControls()
		{
			if(IsControlCreated) return;
			IsControlCreated = true;
			CreateItemControls();
			ControlsCreated?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>Makes the controls of the view's items that are made with the view's controls.</summary>
		protected virtual void CreateItemControls() { }
		public virtual void Refresh() { }
		public virtual void RefreshDataSource() { Refresh(); }
		public bool Close()
		{
			Closing?.Invoke(this, EventArgs.Empty);
			Closed?.Invoke(this, EventArgs.Empty);
			Dispose();
			return true;
		}
		public virtual IEnumerable<ViewItem> Items { get { return Enumerable.Empty<ViewItem>(); } }
		public IList<T> GetItems<T>() { return Items.OfType<T>().ToList(); }
		public ViewItem FindItem(string id) { return Items.FirstOrDefault(i => i.Id == id); }
		public void Dispose()
		{
			if(IsDisposed) return;
			Disposing?.Invoke(this, EventArgs.Empty);
			IsDisposed = true;
		}
		public override string ToString() { return Id; }
	}

	public abstract class ObjectView : View
	{
		protected ObjectView(string id, IObjectSpace objectSpace, Type objectType, bool isRoot) : base(id, isRoot)
		{
			ObjectSpace = objectSpace;
			ObjectType = objectType;
			if(isRoot && objectSpace != null && objectSpace.Owner == null) objectSpace.Owner = this;
		}
		public Type ObjectType { get; }
		public override ITypeInfo ObjectTypeInfo { get { return ObjectType == null ? null : (ObjectSpace?.TypesInfo ?? XafTypesInfo.Instance).FindTypeInfo(ObjectType); } }
		public new IModelObjectView Model { get { return base.Model as IModelObjectView; } set { base.Model = value; } }
		/// <summary>Shows the objects' current values again; the data are not reloaded from the database.</summary>
		public override void Refresh() { }
	}

	public class DetailView : CompositeView
	{
		List<ViewItem> items;
		public DetailView(string id, IObjectSpace objectSpace, object obj, bool isRoot) : base(id, objectSpace, obj?.GetType(), isRoot)
		{
			CurrentObject = obj;
		}
		public DetailView(string id, IObjectSpace objectSpace, Type objectType, object obj, bool isRoot) : base(id, objectSpace, objectType, isRoot)
		{
			CurrentObject = obj;
		}
		public ViewEditMode ViewEditMode { get; set; } = ViewEditMode.Edit;
		System.ComponentModel.INotifyPropertyChanged observed;
		/// <summary>As bound controls do, the editors listen to the object and show the values it changes itself.</summary>
		public override object CurrentObject
		{
			get { return base.CurrentObject; }
			set
			{
				if(observed != null) observed.PropertyChanged -= ObjectPropertyChanged;
				observed = value as System.ComponentModel.INotifyPropertyChanged;
				if(observed != null) observed.PropertyChanged += ObjectPropertyChanged;
				base.CurrentObject = value;
			}
		}
		void ObjectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			foreach(PropertyEditor editor in (items ?? new List<ViewItem>()).OfType<PropertyEditor>().Where(i => i.PropertyName == e.PropertyName))
				editor.ReadValue();
		}
		public new IModelDetailView Model { get { return base.Model as IModelDetailView; } set { base.Model = value; } }
		/// <summary>One property editor per visible public property of the object's class (the one the model names, else the default one registered for its type, if any).</summary>
		public override IEnumerable<ViewItem> Items
		{
			get
			{
				if(items == null)
				{
					items = new List<ViewItem>();
					if(ObjectTypeInfo != null)
						foreach(IMemberInfo m in ObjectTypeInfo.Members.Where(m => m.IsVisible))
							items.Add(m.IsList ? new ListPropertyEditor(this, m) : ModelEditor(m) ?? DefaultEditor(m) ?? new PropertyEditor(this, m));
				}
				return items;
			}
		}
		/// <summary>The editor whose type the view's model names for the member, with its control made.</summary>
		PropertyEditor ModelEditor(IMemberInfo member)
		{
			var item = Model?.Items.OfType<IModelMemberViewItem>().FirstOrDefault(i => i.PropertyName == member.Name && i.PropertyEditorType != null);
			if(item == null) return null;
			PropertyEditor editor = NewEditor(item.PropertyEditorType, item);
			editor.CreateControl();
			return editor;
		}
		/// <summary>An editor of the type for the model item, in this view, set up with its object space and application.</summary>
		PropertyEditor NewEditor(Type editorType, IModelMemberViewItem item)
		{
			var editor = (PropertyEditor)Activator.CreateInstance(editorType, ObjectType, item);
			editor.View = this;
			(editor as IComplexViewItem)?.Setup(ObjectSpace, Application);
			return editor;
		}
		readonly List<PropertyEditor> defaultEditors = new List<PropertyEditor>();
		/// <summary>The default editor that the application's modules registered for the member's type (see EditorDescriptorsFactory), if any.</summary>
		PropertyEditor DefaultEditor(IMemberInfo member)
		{
			Type editorType = Application?.EditorDescriptors?.FindDefaultPropertyEditorType(member.MemberType);
			if(editorType == null || Model?.ModelClass == null) return null;
			var item = Model.Items[member.Name] as IModelMemberViewItem ?? DevExpress.ExpressApp.Model.Core.ModelDesignedDiffs.AddPropertyEditor(Model, member, member.Name, member.Name);
			PropertyEditor editor = NewEditor(editorType, item);
			defaultEditors.Add(editor);
			return editor;
		}
		protected override void CreateItemControls()
		{
			foreach(PropertyEditor editor in Items.OfType<PropertyEditor>().Where(defaultEditors.Contains)) editor.CreateControl();
		}
	}

	public class ListView : ObjectView
	{
		IList selected = new List<object>();
		public ListView(string id, CollectionSourceBase collectionSource, bool isRoot) : base(id, collectionSource.ObjectSpace, collectionSource.ObjectTypeInfo?.Type, isRoot)
		{
			CollectionSource = collectionSource;
		}
		public CollectionSourceBase CollectionSource { get; }
		/// <summary>The list editor a UI module put in; none here.</summary>
		public ListEditor Editor { get; set; }
		public new IModelListView Model { get { return base.Model as IModelListView; } set { base.Model = value; } }
		public override IList SelectedObjects { get { return selected; } }
		/// <summary>Selects the given objects (the first becomes the current object), as a user does in the grid.</summary>
		public void Select(params object[] objects)
		{
			selected = objects.ToList();
			base.CurrentObject = objects.FirstOrDefault();
			OnSelectionChanged();
		}
		public override object CurrentObject
		{
			get { return base.CurrentObject; }
			set { selected = value == null ? new List<object>() : new List<object> { value }; base.CurrentObject = value; }
		}
		public override void Refresh() { base.Refresh(); CollectionSource.Reload(); }
		public override void RefreshDataSource() { CollectionSource.Reload(); }
	}

	public class DashboardView : View
	{
		readonly List<ViewItem> items = new List<ViewItem>();
		public DashboardView(string id, IObjectSpace objectSpace, bool isRoot) : base(id, isRoot)
		{
			ObjectSpace = objectSpace;
		}
		public new IModelDashboardView Model { get { return base.Model as IModelDashboardView; } set { base.Model = value; } }
		public override IEnumerable<ViewItem> Items { get { return items; } }
		public void AddItem(ViewItem item) { items.Add(item); }
		/// <summary>Refreshes the view of each item.</summary>
		public override void Refresh() { foreach(var item in items.OfType<DashboardViewItem>()) item.InnerView?.Refresh(); }
	}

	/// <summary>Named criteria of a collection source; each change reloads the list.</summary>
	public class CriteriaDictionary : Dictionary<string, CriteriaOperator>
	{
		internal event EventHandler Changed;
		public new CriteriaOperator this[string key]
		{
			get { return TryGetValue(key, out CriteriaOperator c) ? c : null; }
			set { base[key] = value; Changed?.Invoke(this, EventArgs.Empty); }
		}
		public new void Remove(string key) { if(base.Remove(key)) Changed?.Invoke(this, EventArgs.Empty); }
		public CriteriaOperator GetCriteria() { return GroupOperator.And(Values.Where(c => !ReferenceEquals(c, null))); }
	}

	public enum CollectionSourceMode { Normal, Proxy }
	public enum CollectionSourceDataAccessMode { Client, Server, DataView, ServerView, InstantFeedback, InstantFeedbackView, Queryable }

	public abstract class CollectionSourceBase
	{
		/// <summary>A criteria no object fits: the list stays empty.</summary>
		public static readonly CriteriaOperator EmptyCollectionCriteria = CriteriaOperator.Parse("1=0");
		IList list;
		readonly List<object> added = new List<object>();
		protected CollectionSourceBase(IObjectSpace objectSpace)
		{
			ObjectSpace = objectSpace;
			Criteria.Changed += (s, e) => Reload();
			// A refreshed object space's collections are read again.
			if(objectSpace != null) objectSpace.Reloaded += (s, e) => Reload();
		}
		public IObjectSpace ObjectSpace { get; }
		public abstract ITypeInfo ObjectTypeInfo { get; }
		public CriteriaDictionary Criteria { get; } = new CriteriaDictionary();
		public IList List { get { if(list == null) list = LoadList(); return list; } }
		public object Collection { get { return List; } }
		protected abstract IList RecreateList();
		IList LoadList()
		{
			var result = RecreateList().Cast<object>().ToList();
			foreach(object o in added) if(!result.Contains(o)) result.Add(o);
			return result;
		}
		/// <summary>Raised when the list is reloaded, or an object is added to it or removed from it.</summary>
		public event EventHandler CollectionChanged;
		public void Reload() { list = null; CollectionChanged?.Invoke(this, EventArgs.Empty); }
		public void Add(object obj) { added.Add(obj); if(list != null && !list.Contains(obj)) list.Add(obj); CollectionChanged?.Invoke(this, EventArgs.Empty); }
		public void Remove(object obj) { added.Remove(obj); list?.Remove(obj); CollectionChanged?.Invoke(this, EventArgs.Empty); }
	}

	public class CollectionSource : CollectionSourceBase
	{
		readonly Type objectType;
		public CollectionSource(IObjectSpace objectSpace, Type objectType) : base(objectSpace) { this.objectType = objectType; }
		public CollectionSource(IObjectSpace objectSpace, Type objectType, bool isServerMode) : this(objectSpace, objectType) { }
		public CollectionSource(IObjectSpace objectSpace, Type objectType, CollectionSourceDataAccessMode dataAccessMode, CollectionSourceMode mode) : this(objectSpace, objectType) { }
		public override ITypeInfo ObjectTypeInfo { get { return ObjectSpace.TypesInfo.FindTypeInfo(objectType); } }
		protected override IList RecreateList() { return ObjectSpace.GetObjects(objectType, Criteria.GetCriteria()); }
	}

	/// <summary>The objects of a collection property of a master object.</summary>
	public class PropertyCollectionSource : CollectionSourceBase
	{
		public PropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo) : base(objectSpace)
		{
			MasterObject = masterObject; MemberInfo = memberInfo;
		}
		public object MasterObject { get; }
		public IMemberInfo MemberInfo { get; }
		public override ITypeInfo ObjectTypeInfo { get { return ObjectSpace.TypesInfo.FindTypeInfo(MemberInfo.ListElementType ?? typeof(object)); } }
		protected override IList RecreateList()
		{
			var all = (IEnumerable)MemberInfo.GetValue(MasterObject) ?? new object[0];
			CriteriaOperator c = Criteria.GetCriteria();
			return all.Cast<object>().Where(o => ObjectSpace.IsObjectFitForCriteria(o, c)).ToList();
		}
	}
}

namespace DevExpress.ExpressApp.Editors
{
	public enum ViewItemVisibility { Show, Hide, ShowEmptySpace }
	public enum ViewEditMode { View, Edit }

	public abstract partial class ViewItem
	{
		protected ViewItem(Type objectType, string id) { ObjectType = objectType; Id = id; }
		public string Id { get; }
		public Type ObjectType { get; }
		public View View { get; internal set; }
		public string Caption { get; set; }
		public object CurrentObject { get { return View?.CurrentObject; } }
	}

	public partial class PropertyEditor : ViewItem
	{
		public PropertyEditor(View view, IMemberInfo member) : base(view.ObjectTypeInfo.Type, member.Name)
		{
			View = view; MemberInfo = member; Caption = Utils.CaptionHelper.ConvertCompoundName(member.Name);
		}
		public IMemberInfo MemberInfo { get; }
		public string PropertyName { get { return MemberInfo.Name; } }
		public object PropertyValue
		{
			get { return CurrentObject == null ? null : MemberInfo.GetValue(CurrentObject); }
			set { MemberInfo.SetValue(CurrentObject, value); }
		}
	}

	/// <summary>Shows a collection property through a nested list view.</summary>
	public class ListPropertyEditor : PropertyEditor
	{
		ListView listView;
		public ListPropertyEditor(View view, IMemberInfo member) : base(view, member) { }
		public ListView ListView
		{
			get
			{
				if(listView == null && CurrentObject != null)
					listView = new ListView(View.Id + "_" + PropertyName + "_ListView",
						new PropertyCollectionSource(View.ObjectSpace, ObjectType, CurrentObject, MemberInfo), false) { Application = View.Application };
				return listView;
			}
		}
		public Frame Frame { get; internal set; }
	}

	/// <summary>The control that shows a list view's objects (supplied by a UI module).</summary>
	public abstract class ListEditor
	{
		protected ListEditor(IModelListView model) { Model = model; }
		public IModelListView Model { get; }
		public virtual System.Collections.IList GetSelectedObjects() { return new object[0]; }
	}

	/// <summary>A dashboard item that shows another view in its own nested frame.</summary>
	public class DashboardViewItem : ViewItem
	{
		public DashboardViewItem(string id, View innerView) : base(null, id)
		{
			InnerView = innerView;
		}
		public View InnerView { get; internal set; }
		public Frame Frame { get; internal set; }
		public event EventHandler ControlCreated;
		internal void RaiseControlCreated() { ControlCreated?.Invoke(this, EventArgs.Empty); }
	}
}
