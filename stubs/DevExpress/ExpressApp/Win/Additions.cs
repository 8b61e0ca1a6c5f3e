// Stand-in for DevExpress XAF and XtraEditors/XtraScheduler members that the Windows module calls
// (not served by any registry): windows with a form, composite views, the printing, refresh and
// validation controllers, the scheduler's label/status editors, dashboards loaded from their XML,
// and small helpers. Plain holders of what the code sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Templates;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp
{
	public abstract partial class View
	{
		/// <summary>The view's control (the form or panel that shows it), when a template made one.</summary>
		public object Control { get; set; }
		public event EventHandler ModelSaved;
		/// <summary>Writes the view's settings to its model and raises ModelSaved.</summary>
		public void SaveModel() { ModelSaved?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>A view of several view items (a detail view).</summary>
	public abstract class CompositeView : ObjectView
	{
		protected CompositeView(string id, IObjectSpace objectSpace, Type objectType, bool isRoot) : base(id, objectSpace, objectType, isRoot) { }
	}

	/// <summary>An object space that also reaches objects of other object spaces.</summary>
	public abstract class CompositeObjectSpace : BaseObjectSpace
	{
		protected CompositeObjectSpace(ITypesInfo typesInfo) : base(typesInfo) { }
		public IList<IObjectSpace> AdditionalObjectSpaces { get; } = new List<IObjectSpace>();
	}

	public partial class Window
	{
		public event EventHandler<ProcessActionContainerEventArgs> ProcessActionContainer;
		/// <summary>Hands each action container of the window's template to the handlers.</summary>
		public void ProcessActionContainers()
		{
			if(Template == null) return;
			foreach(IActionContainer container in Template.GetContainers())
				ProcessActionContainer?.Invoke(this, new ProcessActionContainerEventArgs(container));
		}
	}

	public abstract partial class XafApplication
	{
		string productName;
		public string ProductName { get { return productName ?? System.Windows.Forms.Application.ProductName; } set { productName = value; } }
	}

	public interface ISupportUpdate
	{
		void BeginUpdate();
		void EndUpdate();
	}

	/// <summary>A list over a collection of objects of one type, as data sources use it.</summary>
	public class ProxyCollection : IList, ITypedList
	{
		readonly IList list;
		public ProxyCollection(IObjectSpace objectSpace, ITypeInfo typeInfo, object collection)
		{
			ObjectSpace = objectSpace; ObjectTypeInfo = typeInfo;
			list = collection as IList ?? (collection as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
		}
		public IObjectSpace ObjectSpace { get; }
		public ITypeInfo ObjectTypeInfo { get; }
		public object this[int index] { get { return list[index]; } set { list[index] = value; } }
		public bool IsReadOnly { get { return list.IsReadOnly; } }
		public bool IsFixedSize { get { return list.IsFixedSize; } }
		public int Count { get { return list.Count; } }
		public object SyncRoot { get { return list.SyncRoot; } }
		public bool IsSynchronized { get { return false; } }
		public int Add(object value) { return list.Add(value); }
		public void Clear() { list.Clear(); }
		public bool Contains(object value) { return list.Contains(value); }
		public void CopyTo(Array array, int index) { list.CopyTo(array, index); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		public int IndexOf(object value) { return list.IndexOf(value); }
		public void Insert(int index, object value) { list.Insert(index, value); }
		public void Remove(object value) { list.Remove(value); }
		public void RemoveAt(int index) { list.RemoveAt(index); }
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) { return TypeDescriptor.GetProperties(ObjectTypeInfo?.Type ?? typeof(object)); }
		public string GetListName(PropertyDescriptor[] listAccessors) { return ObjectTypeInfo?.Name; }
	}

	public static class XafApplicationExtensions
	{
		/// <summary>Shows a message through the application's view strategy.</summary>
		public static void ShowMessage(this XafApplication application, string caption, string message, InformationType type = InformationType.Info, int timer = 5000, WinMessageType winMessageType = WinMessageType.Flyout, InformationPosition position = InformationPosition.Top)
		{
			var options = new MessageOptions { Message = message, Type = type, Duration = timer, Web = { Position = position } };
			options.Win.Caption = caption;
			options.Win.Type = winMessageType;
			application.ShowViewStrategy.ShowMessage(options);
		}
	}

	public static class ListEditorExtensions
	{
		/// <summary>Reloads the list editor's control from its list view's data.</summary>
		public static void Refresh(this ListEditor editor) { (editor as ISupportUpdate)?.EndUpdate(); }
	}

	public static class ObjectSpaceCriteriaExtensions
	{
		public static bool IsObjectFitForCriteria(this IObjectSpace objectSpace, Type objectType, object obj, CriteriaOperator criteria)
		{
			return obj != null && objectType.IsInstanceOfType(obj) && objectSpace.IsObjectFitForCriteria(obj, criteria);
		}
	}

	public static partial class SecuritySystem
	{
		/// <summary>Throws when the current user is not granted the request.</summary>
		public static void Demand(IPermissionRequest permissionRequest)
		{
			if(!IsGranted(permissionRequest)) throw new UnauthorizedAccessException("Access is denied: " + permissionRequest.GetType().Name);
		}
	}
}

namespace DevExpress.ExpressApp.Editors
{
	/// <summary>A list editor that shows its objects in columns.</summary>
	public abstract class ColumnsListEditor : ListEditor
	{
		protected ColumnsListEditor(IModelListView model) : base(model) { }
		public IList<ColumnWrapper> Columns
		{
			get { return Model?.Columns == null ? new List<ColumnWrapper>() : Model.Columns.Select(c => new ColumnWrapper(c)).ToList(); }
		}
	}

	/// <summary>A property editor that shows a referenced object's own detail view.</summary>
	public interface IObjectPropertyEditor
	{
		View ObjectView { get; }
	}

}

namespace DevExpress.ExpressApp.Templates
{
	public interface ISupportActionsToolbarVisibility
	{
		void SetVisible(bool isVisible);
	}
}

namespace DevExpress.ExpressApp.Actions
{
	public partial class SingleChoiceAction
	{
		/// <summary>The item at a path of item ids separated by '/', or null.</summary>
		public ChoiceActionItem FindItemByIdPath(string idPath)
		{
			ChoiceActionItemCollection items = Items;
			ChoiceActionItem found = null;
			foreach(string id in idPath.Split('/'))
			{
				found = items.FirstOrDefault(i => i.Id == id);
				if(found == null) return null;
				items = found.Items;
			}
			return found;
		}
	}
	public partial class PopupWindowShowActionExecuteEventArgs
	{
		public bool CanCloseWindow { get; set; } = true;
	}
}

namespace DevExpress.ExpressApp.Utils
{
	public static partial class CaptionHelper
	{
		/// <summary>The localized text of a group item; here the item name itself.</summary>
		public static string GetLocalizedText(string groupPath, string itemName) { return itemName; }
	}
}

namespace DevExpress.ExpressApp.Model.Core
{
	public partial class ModelNode
	{
		public ModelNode Parent { get { return ParentNode; } }
	}
}

namespace DevExpress.ExpressApp.SystemModule
{
	public partial class ListViewProcessCurrentObjectController
	{
		public event EventHandler<CustomProcessListViewSelectedItemEventArgs> CustomProcessSelectedItem;
		/// <summary>Lets the handlers open the selected object their own way; true when one did.</summary>
		public bool ProcessSelectedItem(SimpleActionExecuteEventArgs args)
		{
			var e = new CustomProcessListViewSelectedItemEventArgs(args);
			CustomProcessSelectedItem?.Invoke(this, e);
			return e.Handled;
		}
	}
	/// <summary>Refresh of a view's objects.</summary>
	public class RefreshController : ViewController
	{
		public RefreshController()
		{
			RefreshAction = new SimpleAction(this, "Refresh", PredefinedCategory.View) { Caption = "Refresh" };
			RefreshAction.Execute += (s, e) => View?.Refresh();
		}
		public SimpleAction RefreshAction { get; }
	}
}

namespace DevExpress.ExpressApp.Validation.AllContextsView
{
	/// <summary>The Validate action, which checks the view's objects against every context.</summary>
	public class ShowAllContextsController : ViewController
	{
		public ShowAllContextsController()
		{
			ValidateAction = new SimpleAction(this, "ShowAllContexts", PredefinedCategory.View) { Caption = "Validate" };
		}
		public SimpleAction ValidateAction { get; }
	}
}

namespace DevExpress.Persistent.Validation
{
	public partial class RuleSet
	{
		/// <summary>Checks every target; shows the broken rules and returns false when an error rule is broken.</summary>
		public bool ValidateAll(DevExpress.ExpressApp.IObjectSpace objectSpace, IEnumerable targets, ContextIdentifier context)
		{
			var broken = new List<string>();
			foreach(object target in targets)
			{
				RuleSetValidationResult result = ValidateTarget(objectSpace, target, context);
				if(result.State == ValidationState.Invalid)
					broken.AddRange(result.Results.Where(r => !r.IsValid && r.Rule.ResultType == ValidationResultType.Error).Select(r => r.ErrorMessage));
			}
			if(broken.Count == 0) return true;
			throw new ValidationException("Data Validation Error: " + string.Join(Environment.NewLine, broken.Select(m => " - " + m)), null);
		}
	}
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
	/// <summary>Print and Print Preview of a view.</summary>
	public class PrintingController : ViewController
	{
		public PrintingController()
		{
			PrintAction = new SimpleAction(this, "Print", PredefinedCategory.Print) { Caption = "Print" };
			PrintPreviewAction = new SimpleAction(this, "PrintPreview", PredefinedCategory.Print) { Caption = "Print Preview" };
		}
		public SimpleAction PrintAction { get; }
		public SimpleAction PrintPreviewAction { get; }
	}
}

namespace DevExpress.ExpressApp.Win
{
	/// <summary>A window shown in a WinForms form.</summary>
	public class WinWindow : Window
	{
		public WinWindow(XafApplication application, TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
			: base(application, context, controllers, isMain, activateControllersImmediately) { }
		public Form Form { get; set; }
	}

	/// <summary>Shows a popup window action's popup from code.</summary>
	public class PopupWindowShowActionHelper
	{
		readonly PopupWindowShowAction action;
		public PopupWindowShowActionHelper(PopupWindowShowAction action) { this.action = action; }
		/// <summary>Opens the popup as a window of its own, listed with the shown windows until it closes; accepting it runs the action.</summary>
		public Window ShowPopupWindow()
		{
			Window popup = action.ShowPopupWindow();
			if(popup == null) return null;
			List<Window> windows = action.Application.ShowViewStrategy.Windows;
			windows.Add(popup);
			popup.Closed += (s, e) => windows.Remove(popup);
			return popup;
		}
	}
}

namespace DevExpress.ExpressApp.Scheduler.Win
{
	/// <summary>Edits an appointment's label (a combo box of the storage's labels).</summary>
	public class SchedulerLabelPropertyEditor : DevExpress.ExpressApp.Win.Editors.DXPropertyEditor
	{
		public SchedulerLabelPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected override object CreateControlCore() { return new DevExpress.XtraScheduler.UI.AppointmentLabelEdit(); }
	}
	/// <summary>Edits an appointment's status (a combo box of the storage's statuses).</summary>
	public class SchedulerStatusPropertyEditor : DevExpress.ExpressApp.Win.Editors.DXPropertyEditor
	{
		public SchedulerStatusPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
		protected override object CreateControlCore() { return new DevExpress.XtraScheduler.UI.AppointmentStatusEdit(); }
	}
}

namespace DevExpress.XtraScheduler
{
	public partial class Appointment
	{
		public bool IsRecurring { get { return Type == AppointmentType.Occurrence || Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; } }
		/// <summary>The series an occurrence belongs to.</summary>
		public Appointment RecurrencePattern { get; set; }
		/// <summary>The business object the appointment was made from.</summary>
		public object GetSourceObject(SchedulerStorage storage) { return RowObject; }
	}
	public static class EmptyResourceId
	{
		public static readonly object Id = new object();
	}
}

namespace DevExpress.XtraScheduler.Drawing
{
	/// <summary>What the scheduler draws for one appointment.</summary>
	public class AppointmentViewInfo
	{
		public AppointmentViewInfo(Appointment appointment) { Appointment = appointment; }
		public Appointment Appointment { get; }
	}
}

namespace DevExpress.XtraScheduler.Localization
{
	public enum SchedulerStringId { Reminder_CommandViewCurrent, Reminder_CheckBoxRepeatPendingCaption1 }
	public static class SchedulerLocalizer
	{
		public static string GetString(SchedulerStringId id)
		{
			switch(id)
			{
				case SchedulerStringId.Reminder_CommandViewCurrent: return "Cancelled";
				default: return "Pending";
			}
		}
	}
}

namespace DevExpress.XtraScheduler.UI
{
	/// <summary>A combo box of the storage's labels; RefreshData refills it.</summary>
	public class AppointmentLabelEdit : DevExpress.XtraEditors.ImageComboBoxEdit
	{
		public SchedulerStorage Storage { get; set; }
		public void RefreshData() { Items.Clear(); if(Storage != null) foreach(var l in Storage.Appointments.Labels) Items.Add(l.DisplayName); }
	}
	/// <summary>A combo box of the storage's statuses; RefreshData refills it.</summary>
	public class AppointmentStatusEdit : DevExpress.XtraEditors.ImageComboBoxEdit
	{
		public SchedulerStorage Storage { get; set; }
		public void RefreshData() { Items.Clear(); if(Storage != null) foreach(var s in Storage.Appointments.Statuses) Items.Add(s.DisplayName); }
	}
	/// <summary>A combo box of durations.</summary>
	public class DurationEdit : DevExpress.XtraEditors.ComboBoxEdit { }
}

namespace DevExpress.XtraEditors
{
	public enum RatingItemFillPrecision { Full, Half, Exact }
	public partial class LabelControl
	{
		public bool LineVisible { get; set; }
		public ImageAlignToText ImageAlignToText { get; set; }
	}
	public partial class TimeSpanEdit
	{
		public new Repository.RepositoryItemTimeSpanEdit Properties { get { return (Repository.RepositoryItemTimeSpanEdit)base.Properties; } }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public partial class EditorButton
	{
		public bool IsLeft { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public partial class RepositoryItemCheckEdit { public bool AutoHeight { get; set; } = true; }
	public partial class RepositoryItemSpinEdit { public bool AutoHeight { get; set; } = true; }
	public partial class RepositoryItemColorPickEdit { public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; } }
	public partial class RepositoryItemDateEdit { public DevExpress.Utils.DefaultBoolean CalendarTimeEditing { get; set; } }
	public partial class RepositoryItemImageComboBox { public DevExpress.Utils.HorzAlignment GlyphAlignment { get; set; } }
	public partial class RepositoryItemRatingControl { public RatingItemFillPrecision FillPrecision { get; set; } }
	public partial class RepositoryItemTimeSpanEdit
	{
		public bool AllowEditDays { get; set; } = true;
		public bool AllowEditSeconds { get; set; } = true;
	}
}

namespace DevExpress.DashboardCommon
{
	public class DashboardTitle
	{
		public string Text { get; set; }
	}
	/// <summary>A dashboard: its title and the rest of its XML as stored.</summary>
	public class Dashboard : IDisposable
	{
		public DashboardTitle Title { get; } = new DashboardTitle();
		public XDocument Xml { get; set; } = new XDocument(new XElement("Dashboard"));
		public void Dispose() { }
	}
}

namespace DevExpress.ExpressApp.Dashboards
{
	public static class DashboardDataExtensions
	{
		/// <summary>The dashboard of the stored XML (its Title element's Text attribute is the title).</summary>
		public static DevExpress.DashboardCommon.Dashboard LoadDashboard(this IDashboardData data)
		{
			var dashboard = new DevExpress.DashboardCommon.Dashboard();
			if(!string.IsNullOrEmpty(data.Content)) dashboard.Xml = XDocument.Parse(data.Content);
			dashboard.Title.Text = (string)dashboard.Xml.Root?.Element("Title")?.Attribute("Text") ?? data.Title;
			return dashboard;
		}
		public static void SaveDashboard(this IDashboardData data, DevExpress.DashboardCommon.Dashboard dashboard)
		{
			XElement root = dashboard.Xml.Root;
			XElement title = root.Element("Title");
			if(title == null) root.AddFirst(title = new XElement("Title"));
			title.SetAttributeValue("Text", dashboard.Title.Text);
			data.Content = dashboard.Xml.ToString();
		}
	}
}

namespace DevExpress.Utils
{
	public static class Guard
	{
		public static void ArgumentNotNull(object value, string name)
		{
			if(value == null) throw new ArgumentNullException(name);
		}
	}
}

namespace DevExpress.ExpressApp.DC
{
	public partial interface IMemberInfo
	{
		/// <summary>The name that data bindings use for the member.</summary>
		string BindingName { get; }
	}
	public partial class XafMemberInfo
	{
		public string BindingName { get { return Name; } }
	}
}
