// Stand-in for DevExpress XAF (DevExpress.ExpressApp), not served by any registry: controllers,
// frames and windows. A frame holds one controller of each type; setting its view deactivates the
// controllers, checks each one's target rules against the new view and activates those that fit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
	public class ActionList : List<ActionBase> { }

	public abstract class Controller : Component
	{
		bool activated;
		protected Controller() { Active.ResultValueChanged += (s, e) => { if(Frame == null || !Frame.Updating) UpdateActivation(); }; }
		public string Id { get { return GetType().FullName; } }
		public string Name { get; set; }
		public XafApplication Application { get; private set; }
		public Frame Frame { get; private set; }
		public BoolList Active { get; } = new BoolList();
		public ActionList Actions { get; } = new ActionList();
		public event EventHandler Activated;
		public event EventHandler Deactivated;
		public event EventHandler FrameAssigned;
		public event EventHandler AfterConstruction;

		/// <summary>Takes the actions that the designer put in the container.</summary>
		protected void RegisterActions(IContainer container)
		{
			if(container == null) return;
			foreach(object c in container.Components)
				if(c is ActionBase a && !Actions.Contains(a)) RegisterAction(a);
		}
		protected void RegisterActions(params ActionBase[] actions) { foreach(ActionBase a in actions) RegisterAction(a); }
		void RegisterAction(ActionBase action) { action.Controller = this; if(!Actions.Contains(action)) Actions.Add(action); }

		internal void Bind(XafApplication application)
		{
			Application = application;
			foreach(ActionBase a in Actions) a.Controller = this;
			OnAfterConstruction();
		}
		protected virtual void OnAfterConstruction() { AfterConstruction?.Invoke(this, EventArgs.Empty); }
		internal void SetFrame(Frame frame)
		{
			Frame = frame;
			OnFrameAssigned();
		}
		protected virtual void OnFrameAssigned() { FrameAssigned?.Invoke(this, EventArgs.Empty); }

		/// <summary>Mirrors Active into the actions (an inactive controller's actions are inactive), then activates or deactivates the controller.</summary>
		internal void UpdateActivation()
		{
			foreach(ActionBase a in Actions) a.Active.SetItemValue("Controller active", Active.ResultValue);
			bool shouldBe = Frame != null && Active.ResultValue;
			if(shouldBe == activated) return;
			activated = shouldBe;
			if(shouldBe)
			{
				OnActivated();
				Activated?.Invoke(this, EventArgs.Empty);
			}
			else
			{
				OnDeactivated();
				Deactivated?.Invoke(this, EventArgs.Empty);
			}
		}
		protected virtual void OnActivated() { }
		protected virtual void OnDeactivated() { }
		internal virtual void OnFrameViewChanging(View view) { }
		internal virtual void OnFrameViewChanged(View view) { }
	}

	public class ViewController : Controller
	{
		View view;
		public ViewController() { Active.SetItemValue("View", false); }
		public Type TargetObjectType { get; set; }
		public ViewType TargetViewType { get; set; }
		public Nesting TargetViewNesting { get; set; }
		public string TargetViewId { get; set; }
		public Type TypeOfView { get; set; }
		public View View { get { return view; } }
		public IObjectSpace ObjectSpace { get { return view?.ObjectSpace; } }
		public event EventHandler ViewControlsCreated;
		public event EventHandler ViewChanged;

		internal override void OnFrameViewChanging(View newView)
		{
			if(view != null) view.ControlsCreated -= View_ControlsCreated;
			Active.SetItemValue("View", false);
		}
		internal override void OnFrameViewChanged(View newView)
		{
			OnViewChanging(newView);
			view = newView;
			if(view != null) view.ControlsCreated += View_ControlsCreated;
			ViewChanged?.Invoke(this, EventArgs.Empty);
			bool fits = view != null && Fits(view);
			foreach(ActionBase a in Actions)
			{
				a.Active.SetItemValue("ControllerTarget", fits);
				a.UpdateState(view);
			}
			Active.SetItemValue("ViewType", fits);
			Active.SetItemValue("View", view != null);
			OnViewChanged();
		}
		protected virtual void OnViewChanging(View view) { }
		protected virtual void OnViewChanged() { }
		void View_ControlsCreated(object sender, EventArgs e) { if(!Active) return; OnViewControlsCreated(); ViewControlsCreated?.Invoke(this, EventArgs.Empty); }
		protected virtual void OnViewControlsCreated() { }

		/// <summary>Does the view meet the controller's target rules?</summary>
		protected internal virtual bool Fits(View view)
		{
			return ViewFits(view, TypeOfView, TargetViewType, TargetViewNesting, TargetViewId) && ObjectTypeFits(view, TargetObjectType);
		}
		/// <summary>The target rules that controllers and actions share: view class, view type, nesting and view id.</summary>
		internal static bool ViewFits(View view, Type typeOfView, ViewType targetViewType, Nesting nesting, string targetViewId)
		{
			if(typeOfView != null && !typeOfView.IsInstanceOfType(view)) return false;
			switch(targetViewType)
			{
				case ViewType.DetailView: if(!(view is DetailView)) return false; break;
				case ViewType.ListView: if(!(view is ListView)) return false; break;
				case ViewType.DashboardView: if(!(view is DashboardView)) return false; break;
			}
			if(nesting == Nesting.Root && !view.IsRoot) return false;
			if(nesting == Nesting.Nested && view.IsRoot) return false;
			return string.IsNullOrEmpty(targetViewId) || targetViewId.Split(';', ',').Select(s => s.Trim()).Contains(view.Id);
		}
		internal static bool ObjectTypeFits(View view, Type targetObjectType)
		{
			return targetObjectType == null || (view is ObjectView ov && ov.ObjectTypeInfo != null && targetObjectType.IsAssignableFrom(ov.ObjectTypeInfo.Type));
		}
		/// <summary>The actions are enabled anew when the view's selection or current object changes, and when its object space reports a changed object or a commit.</summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			if(view != null) { view.SelectionChanged += UpdateActions; view.CurrentObjectChanged += UpdateActions; }
			objectSpace = view?.ObjectSpace;
			if(objectSpace != null) { objectSpace.ObjectChanged += UpdateActions; objectSpace.Committed += UpdateActions; }
		}
		protected override void OnDeactivated()
		{
			if(view != null) { view.SelectionChanged -= UpdateActions; view.CurrentObjectChanged -= UpdateActions; }
			if(objectSpace != null) { objectSpace.ObjectChanged -= UpdateActions; objectSpace.Committed -= UpdateActions; }
			objectSpace = null;
			base.OnDeactivated();
		}
		IObjectSpace objectSpace;
		void UpdateActions(object sender, EventArgs e) { foreach(ActionBase a in Actions) a.UpdateEnabled(view); }
	}

	public class ViewController<ViewType> : ViewController where ViewType : View
	{
		public ViewController() { TypeOfView = typeof(ViewType); }
		public new ViewType View { get { return (ViewType)base.View; } }
	}

	public class ObjectViewController<ViewType, ObjectType> : ViewController<ViewType> where ViewType : ObjectView
	{
		public ObjectViewController() { TargetObjectType = typeof(ObjectType); }
	}

	public enum WindowType { Any, Main, Child }

	public class WindowController : Controller
	{
		public WindowType TargetWindowType { get; set; }
		public Window Window { get { return Frame as Window; } }
		internal bool FitsWindow(Frame frame)
		{
			var w = frame as Window;
			if(w == null) return false;
			return TargetWindowType == WindowType.Any || (TargetWindowType == WindowType.Main) == w.IsMain;
		}
		internal override void OnFrameViewChanged(View view)
		{
			foreach(ActionBase a in Actions) a.UpdateState(view);
		}
	}

	public class Frame : IDisposable
	{
		readonly Dictionary<Type, Controller> controllers = new Dictionary<Type, Controller>();
		public Frame(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers)
		{
			Application = application; Context = context;
			if(controllers != null) RegisterControllers(controllers);
		}
		public XafApplication Application { get; }
		public TemplateContext Context { get; set; }
		public View View { get; private set; }
		public Templates.IFrameTemplate Template { get; set; }
		public IEnumerable<Controller> Controllers { get { return controllers.Values; } }
		internal bool Updating;
		public event EventHandler<ViewChangingEventArgs> ViewChanging;
		public event EventHandler<ViewChangedEventArgs> ViewChanged;
		public event EventHandler Disposed;

		public void RegisterController(Controller controller) { RegisterControllers(new[] { controller }); }
		public void RegisterControllers(IEnumerable<Controller> list)
		{
			var added = new List<Controller>();
			Updating = true;
			foreach(Controller c in list)
			{
				if(c is WindowController wc && !wc.FitsWindow(this)) { wc.Active.SetItemValue("WindowType", false); }
				controllers[c.GetType()] = c;
				added.Add(c);
			}
			foreach(Controller c in added) c.SetFrame(this);
			if(View != null) foreach(Controller c in added) c.OnFrameViewChanged(View);
			Updating = false;
			foreach(Controller c in added) c.UpdateActivation();
		}
		public T GetController<T>() where T : Controller
		{
			if(controllers.TryGetValue(typeof(T), out Controller exact)) return (T)exact;
			return controllers.Values.OfType<T>().FirstOrDefault();
		}
		public bool SetView(View view) { return SetView(view, null); }
		public bool SetView(View view, Frame sourceFrame)
		{
			ViewChanging?.Invoke(this, new ViewChangingEventArgs(view));
			Updating = true;
			foreach(Controller c in controllers.Values.ToList()) c.OnFrameViewChanging(view);
			foreach(Controller c in controllers.Values.ToList()) c.UpdateActivation();
			View = view;
			if(view != null && view.Application == null) view.Application = Application;
			foreach(Controller c in controllers.Values.ToList()) c.OnFrameViewChanged(view);
			Updating = false;
			foreach(Controller c in controllers.Values.ToList()) c.UpdateActivation();
			ViewChanged?.Invoke(this, new ViewChangedEventArgs(this));
			view?.CreateControls();
			// This stub always returns true and never asks the old view whether it may go; XAF's
			// SetView returns false when the change of view is refused.
			return true;
		}
		public virtual void Dispose()
		{
			SetView(null);
			Disposed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class ViewChangingEventArgs : EventArgs
	{
		public ViewChangingEventArgs(View view) { View = view; }
		public View View { get; }
	}

	/// <summary>A frame shown on its own; there is no form, the main window and popups are plain objects.</summary>
	public partial class Window : Frame
	{
		/// <summary>
		/// In this stub activateControllersImmediately is ignored, and controllers whose Active
		/// list is already all true activate as soon as they are registered; XAF waits to activate
		/// them when it is false.
		/// </summary>
		public Window(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers, bool isMain, bool activateControllersImmediately)
			: base(application, context, null)
		{
			IsMain = isMain;
			if(controllers != null) RegisterControllers(controllers);
			// A window other than the main window closes when its view closes.
			if(!isMain) ViewChanged += (s, e) => { View view = View; if(view != null) view.Closed += (v, a) => { if(View == view) Close(); }; };
		}
		public bool IsMain { get; }
		public bool IsClosed { get; private set; }
		public event EventHandler Closing;
		public event EventHandler Closed;
		/// <summary>
		/// This stub always returns true and the close cannot be refused, since Closing is a plain
		/// EventHandler; XAF's Close reports whether the window actually closed.
		/// </summary>
		public bool Close()
		{
			if(IsClosed) return true;
			Closing?.Invoke(this, EventArgs.Empty);
			IsClosed = true;
			View?.Close();
			// A closed window's controllers are deactivated, as when XAF disposes the window.
			foreach(Controller c in Controllers) c.Active.SetItemValue("WindowClosed", false);
			Closed?.Invoke(this, EventArgs.Empty);
			return true;
		}
	}

	public class NestedFrame : Frame
	{
		public NestedFrame(XafApplication application, TemplateContext context, Editors.ViewItem viewItem, IEnumerable<Controller> controllers)
			: base(application, context, controllers) { ViewItem = viewItem; }
		public Editors.ViewItem ViewItem { get; }
	}

	public struct TemplateContext : IEquatable<TemplateContext>
	{
		readonly string name;
		public TemplateContext(string name) { this.name = name; }
		public string Name { get { return name; } }
		public static readonly TemplateContext Undefined = new TemplateContext("");
		public static readonly TemplateContext ApplicationWindow = new TemplateContext("ApplicationWindow");
		public static readonly TemplateContext View = new TemplateContext("View");
		public static readonly TemplateContext PopupWindow = new TemplateContext("PopupWindow");
		public static readonly TemplateContext LookupWindow = new TemplateContext("LookupWindow");
		public static readonly TemplateContext LookupControl = new TemplateContext("LookupControl");
		public static readonly TemplateContext NestedFrame = new TemplateContext("NestedFrame");
		public static readonly TemplateContext LogonWindow = new TemplateContext("LogonWindow");
		public bool Equals(TemplateContext other) { return name == other.name; }
		public override bool Equals(object obj) { return obj is TemplateContext t && Equals(t); }
		public override int GetHashCode() { return (name ?? "").GetHashCode(); }
		public static bool operator ==(TemplateContext a, TemplateContext b) { return a.Equals(b); }
		public static bool operator !=(TemplateContext a, TemplateContext b) { return !a.Equals(b); }
		public override string ToString() { return name; }
	}

	public enum TargetWindow { Default, Current, NewWindow, NewModalWindow }
	public enum NewWindowTarget { Default, Separate, MdiChild }

	public class ShowViewParameters
	{
		public ShowViewParameters() { }
		public ShowViewParameters(View view) { CreatedView = view; }
		public View CreatedView { get; set; }
		public TargetWindow TargetWindow { get; set; }
		public NewWindowTarget NewWindowTarget { get; set; }
		public TemplateContext Context { get; set; }
		public bool CreateAllControllers { get; set; } = true;
		public List<Controller> Controllers { get; } = new List<Controller>();
		public void Assign(ShowViewParameters other)
		{
			CreatedView = other.CreatedView; TargetWindow = other.TargetWindow; NewWindowTarget = other.NewWindowTarget;
			Context = other.Context; CreateAllControllers = other.CreateAllControllers;
			Controllers.Clear(); Controllers.AddRange(other.Controllers);
		}
	}

	public class ShowViewSource
	{
		public ShowViewSource(Frame sourceFrame, ActionBase sourceAction) { SourceFrame = sourceFrame; SourceAction = sourceAction; }
		public Frame SourceFrame { get; }
		public ActionBase SourceAction { get; }
	}

	public enum InformationType { Info, Warning, Error, Success }
	public enum InformationPosition { Top, Bottom, Left, Right, Center }
	public enum WinMessageType { Flyout, Alert, Toast, MessageBox }

	public class MessageOptions
	{
		public string Message { get; set; }
		public InformationType Type { get; set; }
		public int Duration { get; set; }
		public Action OkDelegate { get; set; }
		public Action CancelDelegate { get; set; }
		public WinMessageOptions Win { get; } = new WinMessageOptions();
		public WebMessageOptions Web { get; } = new WebMessageOptions();
	}
	public class WinMessageOptions
	{
		public string Caption { get; set; }
		public WinMessageType Type { get; set; }
	}
	public class WebMessageOptions
	{
		public InformationPosition Position { get; set; }
	}

	/// <summary>
	/// Shows views in plain windows (no forms): each shown view gets a window with a fresh set of
	/// controllers; the windows stay listed until closed. Messages are kept in a list.
	/// </summary>
	public class ShowViewStrategyBase
	{
		public ShowViewStrategyBase(XafApplication application) { Application = application; }
		public XafApplication Application { get; }
		public List<Window> Windows { get; } = new List<Window>();
		public List<MessageOptions> Messages { get; } = new List<MessageOptions>();
		public event EventHandler<EventArgs> ViewShown;
		public virtual void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
		{
			View view = parameters.CreatedView;
			if(view == null) return;
			// Every target other than Current, NewModalWindow included, gets a plain new window
			// that nothing waits on, and NewWindowTarget is not read; XAF opens a modal window for
			// NewModalWindow.
			if(parameters.TargetWindow == TargetWindow.Current && showViewSource?.SourceFrame != null)
			{
				showViewSource.SourceFrame.SetView(view);
			}
			else
			{
				IEnumerable<Controller> list = parameters.CreateAllControllers ? Application.CreateControllers(false) : Enumerable.Empty<Controller>();
				var window = new Window(Application, parameters.Context, list.Concat(parameters.Controllers), false, true);
				window.SetView(view);
				window.Closed += (s, e) => Windows.Remove(window);
				Windows.Add(window);
			}
			ViewShown?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>
		/// This stub only records the options: nothing is displayed and neither OkDelegate nor
		/// CancelDelegate is ever invoked, whereas XAF shows the message to the user.
		/// </summary>
		public virtual void ShowMessage(MessageOptions options) { Messages.Add(options); }
	}
}
