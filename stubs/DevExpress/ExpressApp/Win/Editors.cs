// Stand-in for DevExpress XAF for Windows Forms (DevExpress.ExpressApp.Win.Editors), not served by
// any registry: property editors make plain WinForms-based controls (see XtraEditors) and move the
// value between the control and the object through the binding property; list editors keep the
// grid, tree or scheduler control that shows the list view's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.ExpressApp.Model
{
	public partial interface IModelMember
	{
		IMemberInfo MemberInfo { get; }
		Type PropertyEditorType { get; set; }
		string DisplayFormat { get; set; }
		string EditMask { get; set; }
	}
	public partial interface IModelColumn
	{
		IModelMember ModelMember { get; set; }
		string DisplayFormat { get; set; }
	}
	public partial interface IModelViewItem
	{
		string Caption { get; set; }
	}
	/// <summary>A view item bound to a member of the view's object (property editor or column).</summary>
	public interface IModelMemberViewItem : IModelViewItem
	{
		string PropertyName { get; set; }
		IModelMember ModelMember { get; set; }
		Type PropertyEditorType { get; set; }
		string DisplayFormat { get; set; }
		string EditMask { get; set; }
		bool AllowEdit { get; set; }
	}
}

namespace DevExpress.ExpressApp.Editors
{
	/// <summary>Registers a property editor for a member type (as the default editor when isDefaultEditor).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(Type propertyType, bool isDefaultEditor) { PropertyType = propertyType; IsDefaultEditor = isDefaultEditor; }
		public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor) : this(propertyType, isDefaultEditor) { Alias = alias; }
		public Type PropertyType { get; }
		public bool IsDefaultEditor { get; }
		public string Alias { get; }
	}
	/// <summary>Registers a view item class for a model node interface.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ViewItemAttribute : Attribute
	{
		public ViewItemAttribute(Type modelNodeType) { ModelNodeType = modelNodeType; }
		public Type ModelNodeType { get; }
	}

	public interface IComplexViewItem
	{
		void Setup(IObjectSpace objectSpace, XafApplication application);
	}

	public abstract partial class ViewItem
	{
		object control;
		/// <summary>The item's control, made on first use by CreateControlCore.</summary>
		public object Control { get { return control; } }
		public event EventHandler ControlCreated;
		public void CreateControl()
		{
			if(control != null) return;
			control = CreateControlCore();
			OnControlCreated();
		}
		protected virtual object CreateControlCore() { return null; }
		protected virtual void OnControlCreated() { ControlCreated?.Invoke(this, EventArgs.Empty); }
		public virtual bool IsCaptionVisible { get { return true; } }
		public virtual void Refresh() { }
		public virtual void Dispose() { (control as IDisposable)?.Dispose(); control = null; }
	}

	public partial class PropertyEditor
	{
		protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model?.Id)
		{
			Model = model;
			MemberInfo = model?.ModelMember?.MemberInfo;
			Caption = model?.Caption ?? (MemberInfo == null ? null : Utils.CaptionHelper.ConvertCompoundName(MemberInfo.Name));
		}
		public IModelMemberViewItem Model { get; }
		public bool AllowEdit { get; set; } = true;
		public event EventHandler ValueStored;
		public event EventHandler ValueRead;
		/// <summary>Shows the object's value in the control.</summary>
		public void ReadValue()
		{
			if(Control != null) ReadValueCore();
			ValueRead?.Invoke(this, EventArgs.Empty);
		}
		protected virtual void ReadValueCore() { WriteToControl(PropertyValue); }
		/// <summary>Stores the control's value into the object.</summary>
		public void WriteValue()
		{
			if(Control == null || CurrentObject == null) return;
			PropertyValue = ReadFromControl();
			ValueStored?.Invoke(this, EventArgs.Empty);
		}
		protected virtual void WriteToControl(object value) { }
		protected virtual object ReadFromControl() { return PropertyValue; }
		public override void Refresh() { ReadValue(); }
		protected void OnValueStored() { ValueStored?.Invoke(this, EventArgs.Empty); }
	}
}

namespace DevExpress.ExpressApp.Win.Editors
{
	/// <summary>Property editors whose control is a WinForms control; the value moves through ControlBindingProperty.</summary>
	public abstract class WinPropertyEditor : DevExpress.ExpressApp.Editors.PropertyEditor
	{
		protected WinPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		public string ControlBindingProperty { get; set; } = "EditValue";
		public new Control Control { get { return (Control)base.Control; } }
		/// <summary>
		/// The value is copied by reflection only when ReadValue or WriteValue runs. A null headed
		/// for a value-type property becomes that type's default. XAF's WinPropertyEditor instead
		/// binds ControlBindingProperty through WinForms data binding, so here the control does not
		/// follow the object on its own.
		/// </summary>
		protected override void WriteToControl(object value)
		{
			var property = base.Control?.GetType().GetProperty(ControlBindingProperty);
			if(property == null) return;
			if(value == null && property.PropertyType.IsValueType) value = Activator.CreateInstance(property.PropertyType);
			property.SetValue(base.Control, value);
		}
		protected override object ReadFromControl()
		{
			var property = base.Control?.GetType().GetProperty(ControlBindingProperty);
			return property == null ? PropertyValue : property.GetValue(base.Control);
		}
	}

	/// <summary>Property editors over an XtraEditors control and its repository item.</summary>
	public abstract class DXPropertyEditor : WinPropertyEditor
	{
		RepositoryItem repositoryItem;
		protected DXPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
		protected virtual void SetupRepositoryItem(RepositoryItem item)
		{
			item.ReadOnly = !AllowEdit;
			if(!string.IsNullOrEmpty(Model?.DisplayFormat)) item.DisplayFormat.FormatString = Model.DisplayFormat;
		}
		/// <summary>The repository item that lists and the control share.</summary>
		public RepositoryItem RepositoryItem
		{
			get
			{
				if(repositoryItem == null)
				{
					repositoryItem = CreateRepositoryItem();
					if(repositoryItem != null) SetupRepositoryItem(repositoryItem);
				}
				return repositoryItem;
			}
		}
		protected override object CreateControlCore() { return new TextEdit(); }
		protected override void OnControlCreated()
		{
			if(base.Control is BaseEdit edit && edit.Properties != null && RepositoryItem != null && edit.Properties.GetType().IsInstanceOfType(RepositoryItem) == false)
				SetupRepositoryItem(edit.Properties);
			else if(base.Control is BaseEdit e2 && e2.Properties != null)
				SetupRepositoryItem(e2.Properties);
			base.OnControlCreated();
			ReadValue();
		}
		public new BaseEdit Control { get { return base.Control as BaseEdit; } }
	}

	public class StringPropertyEditor : DXPropertyEditor
	{
		public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
	}

	public class BooleanPropertyEditor : DXPropertyEditor
	{
		public BooleanPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { ControlBindingProperty = "Checked"; }
		protected override object CreateControlCore() { return new CheckEdit(); }
		protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
		public override bool IsCaptionVisible { get { return false; } }
	}

	public class DatePropertyEditor : DXPropertyEditor
	{
		public DatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { ControlBindingProperty = "EditValue"; }
		protected override object CreateControlCore() { return new DateEdit(); }
		protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
	}

	public class DecimalPropertyEditor : DXPropertyEditor
	{
		public DecimalPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected override object CreateControlCore() { return new SpinEdit(); }
		protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
	}

	public class IntegerPropertyEditor : DecimalPropertyEditor
	{
		public IntegerPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
	}

	public class ImagePropertyEditor : DXPropertyEditor
	{
		public ImagePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected override object CreateControlCore() { return new PictureEdit(); }
		protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPictureEdit(); }
	}

	/// <summary>Edits a reference property by picking one object of the member's type from a drop-down.</summary>
	public class LookupPropertyEditor : DXPropertyEditor, DevExpress.ExpressApp.Editors.IComplexViewItem
	{
		public LookupPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		public IObjectSpace ObjectSpace { get; private set; }
		public XafApplication Application { get; private set; }
		public void Setup(IObjectSpace objectSpace, XafApplication application) { ObjectSpace = objectSpace; Application = application; }
		protected override object CreateControlCore() { return new LookupEdit(this); }
		public new LookupEdit Control { get { return (LookupEdit)base.Control; } }
	}

	/// <summary>The lookup editor's drop-down: the objects of the member's type; its frame is the popup's frame.</summary>
	public class LookupEdit : ButtonEdit
	{
		readonly LookupPropertyEditor editor;
		public LookupEdit(LookupPropertyEditor editor) { this.editor = editor; }
		public Frame Frame { get; set; }
		public event EventHandler Popup;
		/// <summary>
		/// This only raises Popup, and no drop-down window opens. In XtraEditors, ShowPopup opens
		/// the editor's popup.
		/// </summary>
		public void ShowPopup() { Popup?.Invoke(this, EventArgs.Empty); }
	}

	public class ObjectPropertyEditor : DXPropertyEditor
	{
		public ObjectPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
	}

	public class EnumPropertyEditor : DXPropertyEditor
	{
		public EnumPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected override object CreateControlCore() { return new ImageComboBoxEdit(); }
		/// <summary>
		/// The combo box is never filled with the enum's values here. XAF's EnumPropertyEditor
		/// lists them with their captions and images.
		/// </summary>
		protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageComboBox(); }
	}

	/// <summary>The grid a list view shows its objects in.</summary>
	public class GridListEditor : DevExpress.ExpressApp.Editors.ColumnsListEditor, ISupportUpdate
	{
		public GridListEditor(IModelListView model) : base(model) { }
		/// <summary>
		/// Both methods are close to empty here: BeginUpdate does nothing and EndUpdate only
		/// refreshes the grid. XAF uses this pair to hold back the grid's updates while the data
		/// changes.
		/// </summary>
		public void BeginUpdate() { }
		public void EndUpdate() { Grid.Refresh(); }
		public DevExpress.XtraGrid.GridControl Grid { get; } = new DevExpress.XtraGrid.GridControl();
		public DevExpress.XtraGrid.Views.Grid.GridView GridView { get { return (DevExpress.XtraGrid.Views.Grid.GridView)Grid.MainView; } }
		public object Control { get { return Grid; } }
		public override IList GetSelectedObjects() { return GridView.GetSelectedRows().Select(i => GridView.GetRow(i)).Where(o => o != null).ToList(); }
	}
}
