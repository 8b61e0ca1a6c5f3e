// Stand-in for DevExpress XAF for Windows Forms templates (not served by any registry): a window's
// template is a form that lists its action containers; the navigation container holds a nav bar;
// the main window's is a ribbon form.
// Plus the XAF event arguments that the Windows controllers handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;

namespace DevExpress.ExpressApp.Templates
{
	public interface IActionContainer
	{
		string ContainerId { get; }
	}
	public interface IFrameTemplate
	{
		ICollection<IActionContainer> GetContainers();
		void SetView(View view);
	}
	public enum ActionItemPaintStyleWin { Default }
}

namespace DevExpress.ExpressApp.Templates.ActionContainers
{
	public enum ItemsDisplayStyle { Default, LargeIcons, List }
	public enum NavigationStyle { NavBar, TreeList, Accordion }
}

namespace DevExpress.ExpressApp.SystemModule
{
	public interface IModelNavigationItems : IModelNode
	{
		DevExpress.ExpressApp.Templates.ActionContainers.ItemsDisplayStyle DefaultChildItemsDisplayStyle { get; set; }
		DevExpress.ExpressApp.Templates.ActionContainers.NavigationStyle NavigationStyle { get; set; }
		IModelNavigationItemList Items { get; }
	}
	public interface IModelNavigationItemList : IModelList<IModelNavigationItem> { }
	/// <summary>A navigation item: a group of items, or an item that shows a view (of the object ObjectKey names).</summary>
	public interface IModelNavigationItem : IModelNode
	{
		string Caption { get; set; }
		IModelView View { get; set; }
		string ObjectKey { get; set; }
		IModelNavigationItemList Items { get; }
	}
	public partial interface IModelApplicationNavigationItems
	{
		IModelNavigationItems NavigationItems { get; }
	}
	public class CustomProcessListViewSelectedItemEventArgs : HandledEventArgs
	{
		public CustomProcessListViewSelectedItemEventArgs(DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs innerArgs) { InnerArgs = innerArgs; }
		public DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs InnerArgs { get; }
	}
	public class DialogControllerAcceptingEventArgs : CancelEventArgs
	{
		public DialogControllerAcceptingEventArgs(DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs acceptActionArgs) { AcceptActionArgs = acceptActionArgs; }
		public DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs AcceptActionArgs { get; }
		public bool CanCloseWindow { get; set; } = true;
	}
}

namespace DevExpress.ExpressApp
{
	public class CustomizeTemplateEventArgs : EventArgs
	{
		public CustomizeTemplateEventArgs(IFrameTemplate template, TemplateContext context) { Template = template; Context = context; }
		public IFrameTemplate Template { get; }
		public TemplateContext Context { get; }
	}
	public class ProcessActionContainerEventArgs : EventArgs
	{
		public ProcessActionContainerEventArgs(IActionContainer actionContainer) { ActionContainer = actionContainer; }
		public IActionContainer ActionContainer { get; }
	}
	public class ViewChangedEventArgs : EventArgs
	{
		public ViewChangedEventArgs(Frame sourceFrame) { SourceFrame = sourceFrame; }
		public Frame SourceFrame { get; }
	}
	public class ObjectManipulatingEventArgs : EventArgs
	{
		public ObjectManipulatingEventArgs(object obj) { Object = obj; }
		public object Object { get; }
	}
	public abstract partial class XafApplication
	{
		public event EventHandler<CustomizeTemplateEventArgs> CustomizeTemplate;
		/// <summary>Lets the handlers change a window's template.</summary>
		public void OnCustomizeTemplate(IFrameTemplate template, TemplateContext context) { CustomizeTemplate?.Invoke(this, new CustomizeTemplateEventArgs(template, context)); }
	}
}

namespace DevExpress.ExpressApp.Win.Templates
{
	/// <summary>The form of a nested frame (a list inside a detail view).</summary>
	public class NestedFrameTemplateV2 : UserControl, IFrameTemplate
	{
		readonly List<IActionContainer> containers = new List<IActionContainer>();
		public ICollection<IActionContainer> GetContainers() { return containers; }
		/// <summary>
		/// The view is ignored in this stub, unlike XAF's nested frame template, which hosts the
		/// view's control.
		/// </summary>
		public void SetView(View view) { }
	}
}

namespace DevExpress.ExpressApp.Win.Templates.Bars
{
	/// <summary>The main window's ribbon form: its ribbon (with the Home page) docked at the top.</summary>
	public class MainFormV2 : DevExpress.XtraBars.Ribbon.RibbonForm, IFrameTemplate
	{
		readonly List<IActionContainer> containers = new List<IActionContainer>();
		public MainFormV2()
		{
			Ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl { Name = "Ribbon", Dock = DockStyle.Top, Pages = { new DevExpress.XtraBars.Ribbon.RibbonPage("Home") { Name = "HomePage" } } };
			Controls.Add(Ribbon);
		}
		public ICollection<IActionContainer> GetContainers() { return containers; }
		public void SetView(View view) { Text = view?.Caption; }
	}
}

namespace DevExpress.ExpressApp.Win.Templates.ActionContainers
{
	/// <summary>The navigation action container; NavigationControl is the nav bar it made.</summary>
	public class NavigationActionContainer : IActionContainer
	{
		public string ContainerId { get; set; } = "ViewsNavigation";
		public object NavigationControl { get; set; }
		public event EventHandler NavigationControlCreated;
		public void SetNavigationControl(object control) { NavigationControl = control; NavigationControlCreated?.Invoke(this, EventArgs.Empty); }
	}
	public class NavBarNavigationControl : DevExpress.XtraNavBar.NavBarControl { }
}

namespace DevExpress.ExpressApp.Win.Core.ModelEditor
{
	public class RepositoryItemFieldPicker : DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit
	{
		/// <summary>The class whose member paths are offered.</summary>
		public Type ClassType { get; set; }
	}
	/// <summary>Picks a member path of a class; the text is the path.</summary>
	public class FieldPicker : DevExpress.XtraEditors.ButtonEdit
	{
		protected override DevExpress.XtraEditors.Repository.RepositoryItem CreateRepositoryItem() { return new RepositoryItemFieldPicker(); }
		public new RepositoryItemFieldPicker Properties { get { return (RepositoryItemFieldPicker)base.Properties; } }
	}
}

namespace DevExpress.ExpressApp.XtraGrid { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraNavBar
{
	public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList, ControlContainer }
	public class NavBarGroup : Component
	{
		public string Name { get; set; }
		public string Caption { get; set; }
		public NavBarGroupStyle GroupStyle { get; set; }
		public bool Expanded { get; set; }
	}
	public class NavBarGroupCollection : System.Collections.ObjectModel.Collection<NavBarGroup>
	{
		public NavBarGroup this[string name] { get { foreach(var g in this) if(g.Name == name) return g; return null; } }
	}
	public class NavBarGroupEventArgs : EventArgs
	{
		public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
		public NavBarGroup Group { get; }
	}
	public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
	/// <summary>A panel of groups; the active group is the open one.</summary>
	public class NavBarControl : Panel
	{
		NavBarGroup activeGroup;
		public NavBarGroupCollection Groups { get; } = new NavBarGroupCollection();
		public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
		public int NavigationPaneMaxVisibleGroups { get; set; } = -1;
		public event NavBarGroupEventHandler ActiveGroupChanged;
		public NavBarGroup ActiveGroup
		{
			get { return activeGroup; }
			set { if(activeGroup == value) return; activeGroup = value; ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value)); }
		}
	}
}

namespace DevExpress.XtraSpellChecker
{
	public class SpellChecker : Component
	{
		public System.Globalization.CultureInfo Culture { get; set; }
		public string SpellCheckMode { get; set; }
	}
}

namespace DevExpress.Utils.Menu { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Extensions { internal static class NamespaceAnchor { } }
namespace DevExpress.Dashboard.Model { internal static class NamespaceAnchor { } }
namespace DevExpress.DashboardWin { internal static class NamespaceAnchor { } }
