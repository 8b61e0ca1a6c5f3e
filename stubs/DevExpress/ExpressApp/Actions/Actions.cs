// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Actions), not served by any registry:
// actions with their Active/Enabled lists, target rules (view type, nesting, object type,
// selection, target-object criteria) and execute events. DoExecute runs an action as a click does;
// a popup action's CustomizePopupWindowParams builds the popup window and its Execute runs on accept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Actions
{
	public enum SelectionDependencyType { Independent, RequireSingleObject, RequireMultipleObjects }
	public enum TargetObjectsCriteriaMode { TrueAtLeastForOne, TrueForAll }
	public enum SingleChoiceActionItemType { ItemIsOperation, ItemIsMode }

	public interface ISelectionContext
	{
		object CurrentObject { get; }
		IList SelectedObjects { get; }
		string Name { get; }
	}

	public abstract class ActionBase : Component
	{
		protected ActionBase() { }
		protected ActionBase(IContainer container) { container?.Add(this); }
		protected ActionBase(Controller owner, string id, string category)
		{
			Id = id; Category = category;
			owner?.Actions.Add(this);
		}
		public string Id { get; set; }
		public string Caption { get; set; }
		public string Category { get; set; }
		public string ImageName { get; set; }
		public string ToolTip { get; set; }
		public string Shortcut { get; set; }
		public string ConfirmationMessage { get; set; }
		public bool QuickAccess { get; set; }
		public object Tag { get; set; }
		public ActionItemPaintStyle PaintStyle { get; set; }
		public SelectionDependencyType SelectionDependencyType { get; set; }
		public Type TargetObjectType { get; set; }
		public ViewType TargetViewType { get; set; }
		public Nesting TargetViewNesting { get; set; }
		public string TargetViewId { get; set; }
		public Type TypeOfView { get; set; }
		public string TargetObjectsCriteria { get; set; }
		public TargetObjectsCriteriaMode TargetObjectsCriteriaMode { get; set; }
		public BoolList Active { get; } = new BoolList();
		public BoolList Enabled { get; } = new BoolList();
		public Controller Controller { get; internal set; }
		public XafApplication Application { get { return Controller?.Application; } }
		public ISelectionContext SelectionContext { get; set; }
		/// <summary>The action's node in the application model, when the model has one.</summary>
		public DevExpress.ExpressApp.Model.IModelAction Model { get { return Application?.Model?.ActionDesign.Actions[Id]; } }
		public event EventHandler<CancelEventArgs> Executing;
		public event EventHandler<ActionBaseEventArgs> Executed;
		public event EventHandler<ActionBaseEventArgs> ExecuteCompleted;

		/// <summary>Sets Active and Enabled for the view the action's controller works on.</summary>
		internal void UpdateState(View view)
		{
			SelectionContext = view as ISelectionContext ?? (view != null ? new ViewSelectionContext(view) : null);
			Active.SetItemValue("ViewType", view == null || ViewController.ViewFits(view, TypeOfView, TargetViewType, TargetViewNesting, TargetViewId));
			Active.SetItemValue("ObjectType", ViewController.ObjectTypeFits(view, TargetObjectType));
			UpdateEnabled(view);
		}
		internal void UpdateEnabled(View view)
		{
			IList selected = view?.SelectedObjects ?? new object[0];
			bool bySelection = SelectionDependencyType == SelectionDependencyType.Independent
				|| (SelectionDependencyType == SelectionDependencyType.RequireSingleObject ? selected.Count == 1 : selected.Count >= 1);
			Enabled.SetItemValue("Selection", bySelection);
			bool byCriteria = true;
			// The criteria is only checked on views the action targets, whose objects have its members.
			if(!string.IsNullOrEmpty(TargetObjectsCriteria) && selected.Count > 0 && view?.ObjectSpace != null && Active["ViewType"] && Active["ObjectType"] && Active["ControllerTarget"])
			{
				CriteriaOperator criteria = CriteriaOperator.Parse(TargetObjectsCriteria);
				var fits = selected.Cast<object>().Select(o => view.ObjectSpace.IsObjectFitForCriteria(o, criteria));
				byCriteria = TargetObjectsCriteriaMode == TargetObjectsCriteriaMode.TrueForAll ? fits.All(f => f) : fits.Any(f => f);
			}
			Enabled.SetItemValue("Criteria", byCriteria);
		}

		/// <summary>Runs the action's handlers, then shows the view they asked for.</summary>
		protected void ExecuteCore(Action<ShowViewParameters> raise)
		{
			if(!Active || !Enabled) throw new InvalidOperationException("The '" + Id + "' action is not active or not enabled.");
			var cancel = new CancelEventArgs();
			Executing?.Invoke(this, cancel);
			if(cancel.Cancel) return;
			var svp = new ShowViewParameters();
			raise(svp);
			var args = new ActionBaseEventArgs(this) { ShowViewParameters = svp };
			Executed?.Invoke(this, args);
			if(svp.CreatedView != null && Application != null)
				Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Controller?.Frame, this));
			ExecuteCompleted?.Invoke(this, args);
		}
	}

	class ViewSelectionContext : ISelectionContext
	{
		readonly View view;
		public ViewSelectionContext(View view) { this.view = view; }
		public object CurrentObject { get { return view.CurrentObject; } }
		public IList SelectedObjects { get { return view.SelectedObjects; } }
		public string Name { get { return view.Id; } }
	}

	public class ActionBaseEventArgs : EventArgs
	{
		public ActionBaseEventArgs(ActionBase action) { Action = action; }
		public ActionBase Action { get; }
		public ShowViewParameters ShowViewParameters { get; internal set; } = new ShowViewParameters();
	}

	public class SimpleActionExecuteEventArgs : ActionBaseEventArgs
	{
		public SimpleActionExecuteEventArgs(ActionBase action, ISelectionContext context) : base(action)
		{
			CurrentObject = context?.CurrentObject;
			SelectedObjects = context?.SelectedObjects ?? new object[0];
		}
		public object CurrentObject { get; }
		public IList SelectedObjects { get; }
	}
	public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

	public class SimpleAction : ActionBase
	{
		public SimpleAction() { }
		public SimpleAction(IContainer container) : base(container) { }
		public SimpleAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category.ToString()) { }
		public SimpleAction(Controller owner, string id, string category) : base(owner, id, category) { }
		public event SimpleActionExecuteEventHandler Execute;
		public void DoExecute()
		{
			ExecuteCore(svp =>
			{
				var e = new SimpleActionExecuteEventArgs(this, SelectionContext) { ShowViewParameters = svp };
				Execute?.Invoke(this, e);
			});
		}
	}

	public class ChoiceActionItem
	{
		public ChoiceActionItem() { }
		public ChoiceActionItem(string id, string caption, object data) { Id = id; Caption = caption; Data = data; }
		public ChoiceActionItem(string caption, object data) : this(caption, caption, data) { }
		public string Id { get; set; }
		public string Caption { get; set; }
		public object Data { get; set; }
		public string ImageName { get; set; }
		public string ToolTip { get; set; }
		public ChoiceActionItemCollection Items { get; } = new ChoiceActionItemCollection();
		public BoolList Active { get; } = new BoolList();
		public BoolList Enabled { get; } = new BoolList();
		public override string ToString() { return Caption; }
	}

	public class ChoiceActionItemCollection : List<ChoiceActionItem>
	{
		public ChoiceActionItem FindItemByID(string id)
		{
			foreach(ChoiceActionItem item in this)
			{
				if(item.Id == id) return item;
				ChoiceActionItem found = item.Items.FindItemByID(id);
				if(found != null) return found;
			}
			return null;
		}
	}

	public class SingleChoiceActionExecuteEventArgs : SimpleActionExecuteEventArgs
	{
		public SingleChoiceActionExecuteEventArgs(ActionBase action, ISelectionContext context, ChoiceActionItem selectedItem) : base(action, context)
		{
			SelectedChoiceActionItem = selectedItem;
		}
		public ChoiceActionItem SelectedChoiceActionItem { get; }
	}
	public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

	public partial class SingleChoiceAction : ActionBase
	{
		public SingleChoiceAction() { }
		public SingleChoiceAction(IContainer container) : base(container) { }
		public SingleChoiceAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category.ToString()) { }
		public SingleChoiceAction(Controller owner, string id, string category) : base(owner, id, category) { }
		public ChoiceActionItemCollection Items { get; } = new ChoiceActionItemCollection();
		public SingleChoiceActionItemType ItemType { get; set; }
		public ChoiceActionItem SelectedItem { get; set; }
		public event SingleChoiceActionExecuteEventHandler Execute;
		public void DoExecute(ChoiceActionItem item)
		{
			SelectedItem = item;
			ExecuteCore(svp =>
			{
				var e = new SingleChoiceActionExecuteEventArgs(this, SelectionContext, item) { ShowViewParameters = svp };
				Execute?.Invoke(this, e);
			});
		}
	}

	public class ParametrizedActionExecuteEventArgs : SimpleActionExecuteEventArgs
	{
		public ParametrizedActionExecuteEventArgs(ActionBase action, ISelectionContext context, object value) : base(action, context)
		{
			ParameterCurrentValue = value;
		}
		public object ParameterCurrentValue { get; }
	}
	public delegate void ParametrizedActionExecuteEventHandler(object sender, ParametrizedActionExecuteEventArgs e);

	public class ParametrizedAction : ActionBase
	{
		public ParametrizedAction() { }
		public ParametrizedAction(IContainer container) : base(container) { }
		public ParametrizedAction(Controller owner, string id, PredefinedCategory category, Type valueType) : base(owner, id, category.ToString()) { ValueType = valueType; }
		public Type ValueType { get; set; }
		public object Value { get; set; }
		public string NullValuePrompt { get; set; }
		public event ParametrizedActionExecuteEventHandler Execute;
		public void DoExecute(object value)
		{
			Value = value;
			ExecuteCore(svp =>
			{
				var e = new ParametrizedActionExecuteEventArgs(this, SelectionContext, value) { ShowViewParameters = svp };
				Execute?.Invoke(this, e);
			});
		}
	}

	public class CustomizePopupWindowParamsEventArgs : EventArgs
	{
		public CustomizePopupWindowParamsEventArgs(PopupWindowShowAction action) { Action = action; Application = action.Application; }
		public PopupWindowShowAction Action { get; }
		public XafApplication Application { get; }
		public View View { get; set; }
		public TemplateContext Context { get; set; } = TemplateContext.PopupWindow;
		public DevExpress.ExpressApp.SystemModule.DialogController DialogController { get; set; }
		public bool IsSizeable { get; set; }
		public int Maximized { get; set; }
	}
	public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);

	public partial class PopupWindowShowActionExecuteEventArgs : SimpleActionExecuteEventArgs
	{
		public PopupWindowShowActionExecuteEventArgs(ActionBase action, ISelectionContext context, Window popupWindow) : base(action, context)
		{
			PopupWindow = popupWindow;
		}
		public Window PopupWindow { get; }
		public View PopupWindowView { get { return PopupWindow?.View; } }
		public object PopupWindowViewCurrentObject { get { return PopupWindowView?.CurrentObject; } }
		public IList PopupWindowViewSelectedObjects { get { return PopupWindowView?.SelectedObjects ?? new object[0]; } }
	}
	public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);

	public class PopupWindowShowAction : ActionBase
	{
		public PopupWindowShowAction() { }
		public PopupWindowShowAction(IContainer container) : base(container) { }
		public PopupWindowShowAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category.ToString()) { }
		public PopupWindowShowAction(Controller owner, string id, string category) : base(owner, id, category) { }
		public string AcceptButtonCaption { get; set; }
		public string CancelButtonCaption { get; set; }
		public bool IsSizeable { get; set; }
		public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
		public event PopupWindowShowActionExecuteEventHandler Execute;
		public event EventHandler Cancel;

		/// <summary>Opens the popup: raises CustomizePopupWindowParams and returns the popup window holding the view it set.</summary>
		public Window ShowPopupWindow()
		{
			if(!Active || !Enabled) throw new InvalidOperationException("The '" + Id + "' action is not active or not enabled.");
			var args = new CustomizePopupWindowParamsEventArgs(this);
			CustomizePopupWindowParams?.Invoke(this, args);
			if(args.View == null) return null;
			// The window is only returned here, for the caller to pass to DoExecute or DoCancel;
			// XAF shows the popup to the user and runs accept or cancel from its buttons.
			Window popup = Application.CreatePopupWindow(args.Context, args.View, args.DialogController);
			return popup;
		}

		/// <summary>Accepts the popup window: raises Execute with it, then shows any view the handler asked for; unless the handler keeps it open, a detail view's changes are saved and the window closes.</summary>
		public void DoExecute(Window popupWindow)
		{
			bool canClose = true;
			ExecutingPopupWindow = popupWindow;
			try
			{
				ExecuteCore(svp =>
				{
					var e = new PopupWindowShowActionExecuteEventArgs(this, SelectionContext, popupWindow) { ShowViewParameters = svp };
					Execute?.Invoke(this, e);
					canClose = e.CanCloseWindow;
				});
			}
			finally { ExecutingPopupWindow = null; }
			if(!canClose) return;
			// As the popup's OK does: a detail view's changes are saved (a nested space's go to its parent) before the window closes.
			if(popupWindow?.View is DetailView view && view.ObjectSpace.IsModified && popupWindow.GetController<DevExpress.ExpressApp.SystemModule.DialogController>()?.SaveOnAccept != false)
				view.ObjectSpace.CommitChanges();
			popupWindow?.Close();
		}
		/// <summary>The popup window being accepted, while Executing and Execute run.</summary>
		internal Window ExecutingPopupWindow { get; private set; }

		/// <summary>Opens and accepts the popup in one step, as a user who clicks OK straight away.</summary>
		public void DoExecute()
		{
			Window popup = ShowPopupWindow();
			DoExecute(popup);
		}

		public void DoCancel(Window popupWindow)
		{
			Cancel?.Invoke(this, EventArgs.Empty);
			popupWindow?.Close();
		}
	}
}
