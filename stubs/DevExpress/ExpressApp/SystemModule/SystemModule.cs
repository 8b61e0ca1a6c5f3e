// Stand-in for DevExpress XAF (DevExpress.ExpressApp.SystemModule), not served by any registry:
// the system module and the standard controllers the project hooks into (new object, dialog,
// navigation, link/unlink, open current object, model differences, business-object method
// actions). They run without UI: executing their actions does the work.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.SystemModule
{
	public sealed class SystemModule : ModuleBase
	{
		/// <summary>The application model gets its navigation items node.</summary>
		public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
		{
			base.ExtendModelInterfaces(extenders);
			extenders.Add<IModelApplication, IModelApplicationNavigationItems>();
		}
	}

	/// <summary>Accept and Cancel of a popup window.</summary>
	public class DialogController : WindowController
	{
		public DialogController()
		{
			AcceptAction = new SimpleAction(this, "DialogOK", PredefinedCategory.PopupActions) { Caption = "OK" };
			CancelAction = new SimpleAction(this, "DialogCancel", PredefinedCategory.PopupActions) { Caption = "Cancel" };
			AcceptAction.Execute += (s, e) =>
			{
				var args = new DialogControllerAcceptingEventArgs(e);
				Accepting?.Invoke(this, args);
				if(args.Cancel) return;
				if(SaveOnAccept && Window?.View is DetailView && Window.View.ObjectSpace != null) Window.View.ObjectSpace.CommitChanges();
				Window?.Close();
			};
			CancelAction.Execute += (s, e) => { Cancelling?.Invoke(this, EventArgs.Empty); Window?.Close(); };
		}
		public SimpleAction AcceptAction { get; }
		public SimpleAction CancelAction { get; }
		public bool SaveOnAccept { get; set; } = true;
		public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
		public event EventHandler Cancelling;
	}

	public class ObjectCreatingEventArgs : CancelEventArgs
	{
		public ObjectCreatingEventArgs(Type objectType, IObjectSpace objectSpace) { ObjectType = objectType; ObjectSpace = objectSpace; }
		public Type ObjectType { get; }
		public IObjectSpace ObjectSpace { get; set; }
		public object NewObject { get; set; }
		public bool ShowDetailView { get; set; } = true;
	}
	public class ObjectCreatedEventArgs : EventArgs
	{
		public ObjectCreatedEventArgs(object createdObject, IObjectSpace objectSpace) { CreatedObject = createdObject; ObjectSpace = objectSpace; }
		public object CreatedObject { get; }
		public IObjectSpace ObjectSpace { get; }
	}
	public class CollectTypesEventArgs : EventArgs
	{
		public CollectTypesEventArgs(IEnumerable<Type> types) { Types = new List<Type>(types); }
		public List<Type> Types { get; }
	}

	/// <summary>The New action: one item per creatable type (the view's type and its descendants).</summary>
	public class NewObjectViewController : ViewController<ObjectView>
	{
		public NewObjectViewController()
		{
			NewObjectAction = new SingleChoiceAction(this, "New", PredefinedCategory.ObjectsCreation) { Caption = "New" };
			NewObjectAction.Execute += (s, e) => New(e);
		}
		public SingleChoiceAction NewObjectAction { get; }
		public event EventHandler<ObjectCreatingEventArgs> ObjectCreating;
		public event EventHandler<ObjectCreatedEventArgs> ObjectCreated;
		public event EventHandler<CollectTypesEventArgs> CollectDescendantTypes;
		/// <summary>The New action shows only where the security grants creating objects of the view's type.</summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			Type type = View.ObjectTypeInfo?.Type;
			NewObjectAction.Active.SetItemValue("SecurityAllowNewByPermissions", type == null || SecuritySystem.IsGranted(new Security.PermissionRequest(ObjectSpace, type, SecurityOperations.Create)));
			UpdateItems();
		}
		public void UpdateItems()
		{
			NewObjectAction.Items.Clear();
			ITypeInfo info = View.ObjectTypeInfo;
			if(info == null) return;
			var types = new List<Type>();
			if(!info.IsAbstract) types.Add(info.Type);
			types.AddRange(info.Descendants.Where(d => !d.IsAbstract).Select(d => d.Type));
			var args = new CollectTypesEventArgs(types);
			CollectDescendantTypes?.Invoke(this, args);
			foreach(Type t in args.Types)
				NewObjectAction.Items.Add(new ChoiceActionItem(t.FullName, Utils.CaptionHelper.GetClassCaption(t.FullName), t));
		}
		protected virtual void New(SingleChoiceActionExecuteEventArgs args)
		{
			Type type = (args.SelectedChoiceActionItem?.Data as Type) ?? View.ObjectTypeInfo.Type;
			IObjectSpace objectSpace = View is DetailView && !View.IsRoot ? View.ObjectSpace : Application.CreateObjectSpace(type);
			var creating = new ObjectCreatingEventArgs(type, objectSpace);
			ObjectCreating?.Invoke(this, creating);
			if(creating.Cancel) return;
			object obj = creating.NewObject ?? creating.ObjectSpace.CreateObject(type);
			ObjectCreated?.Invoke(this, new ObjectCreatedEventArgs(obj, creating.ObjectSpace));
			if(creating.ShowDetailView)
			{
				args.ShowViewParameters.CreatedView = Application.CreateDetailView(creating.ObjectSpace, obj, View);
				args.ShowViewParameters.TargetWindow = TargetWindow.Default;
			}
		}
	}

	/// <summary>The navigation: one group per [NavigationItem] group, one item per class list view ([NavigationItem] or [DefaultClassOptions] classes); executing an item shows its view.</summary>
	public class ShowNavigationItemController : WindowController
	{
		public ShowNavigationItemController()
		{
			TargetWindowType = WindowType.Main;
			ShowNavigationItemAction = new SingleChoiceAction(this, "ShowNavigationItem", PredefinedCategory.Unspecified) { Caption = "Navigation" };
			ShowNavigationItemAction.Execute += (s, e) => ShowNavigationItem(e);
		}
		public SingleChoiceAction ShowNavigationItemAction { get; }
		public event EventHandler ItemsInitialized;
		protected override void OnActivated()
		{
			base.OnActivated();
			InitializeItems();
		}
		void InitializeItems()
		{
			ShowNavigationItemAction.Items.Clear();
			foreach(IModelClass modelClass in Application.Model.BOModel)
			{
				Type type = modelClass.TypeInfoType;
				var attr = type?.GetCustomAttributes(typeof(NavigationItemAttribute), true).Cast<NavigationItemAttribute>().FirstOrDefault();
				// [DefaultClassOptions] puts a class into the "Default" group too, unless [NavigationItem(false)].
				if(attr == null ? type?.IsDefined(typeof(DefaultClassOptionsAttribute), true) != true : !attr.IsNavigationItem) continue;
				string group = attr?.GroupName ?? "Default";
				ChoiceActionItem groupItem = ShowNavigationItemAction.Items.FirstOrDefault(i => i.Id == group);
				if(groupItem == null) ShowNavigationItemAction.Items.Add(groupItem = new ChoiceActionItem(group, group, null));
				string viewId = type.Name + "_ListView";
				groupItem.Items.Add(new ChoiceActionItem(viewId, modelClass.Caption, viewId));
			}
			AddModelItems();
			OnItemsInitialized();
		}
		/// <summary>The navigation items of the model (the modules' designed differences), each under its group.</summary>
		void AddModelItems()
		{
			foreach(IModelNavigationItem group in ((IModelApplicationNavigationItems)Application.Model).NavigationItems.Items)
			{
				ChoiceActionItem groupItem = ShowNavigationItemAction.Items.FirstOrDefault(i => i.Id == group.Id);
				if(groupItem == null) ShowNavigationItemAction.Items.Add(groupItem = new ChoiceActionItem(group.Id, group.Caption ?? group.Id, null));
				foreach(IModelNavigationItem item in group.Items)
					groupItem.Items.Add(new ChoiceActionItem(item.Id, item.Caption ?? item.Id, item));
			}
		}
		protected virtual void OnItemsInitialized() { ItemsInitialized?.Invoke(this, EventArgs.Empty); }
		protected virtual void ShowNavigationItem(SingleChoiceActionExecuteEventArgs args)
		{
			var item = args.SelectedChoiceActionItem?.Data as IModelNavigationItem;
			string viewId = item?.View?.Id ?? args.SelectedChoiceActionItem?.Data as string ?? args.SelectedChoiceActionItem?.Id;
			var model = Application.Model.Views[viewId] as IModelObjectView;
			Type type = model?.ModelClass?.TypeInfoType;
			if(type == null) return;
			IObjectSpace os = Application.CreateObjectSpace(type);
			// The one object key parameter the model names: the logged-on user.
			object key = item?.ObjectKey == "@CurrentUserID" ? SecuritySystem.CurrentUserId : null;
			args.ShowViewParameters.CreatedView = model is IModelListView
				? (View)Application.CreateListView(viewId, new CollectionSource(os, type), true)
				: Application.CreateDetailView(os, viewId, true, key == null ? null : os.GetObjectByKey(type, key));
			args.ShowViewParameters.TargetWindow = TargetWindow.Current;
		}
	}

	/// <summary>Link and Unlink on nested list views of collection properties.</summary>
	public class LinkUnlinkController : ViewController<ListView>
	{
		public LinkUnlinkController()
		{
			TargetViewNesting = Nesting.Nested;
			// The Link action gets no handler of any kind here, so executing it adds nothing to
			// the collection. In XAF, Link shows a popup list of objects and adds the chosen ones
			// to the nested collection.
			LinkAction = new PopupWindowShowAction(this, "Link", PredefinedCategory.Link) { Caption = "Link" };
			UnlinkAction = new SimpleAction(this, "Unlink", PredefinedCategory.Unlink) { Caption = "Unlink", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects };
			UnlinkAction.Active.SetItemValue("ViewAllowDelete", false);
			UnlinkAction.Execute += (s, e) =>
			{
				if(View.CollectionSource is PropertyCollectionSource pcs && pcs.MemberInfo.GetValue(pcs.MasterObject) is System.Collections.IList list)
					foreach(object o in e.SelectedObjects.Cast<object>().ToList()) { list.Remove(o); View.CollectionSource.Remove(o); }
			};
		}
		public PopupWindowShowAction LinkAction { get; }
		public SimpleAction UnlinkAction { get; }
	}

	/// <summary>Opening the current object of a list view in its detail view, unless a CustomProcessSelectedItem handler opens it.</summary>
	public partial class ListViewProcessCurrentObjectController : ViewController<ListView>
	{
		public ListViewProcessCurrentObjectController()
		{
			ProcessCurrentObjectAction = new SimpleAction(this, "ListViewShowObject", "ListView")
			{ Caption = "Open", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
			ProcessCurrentObjectAction.Execute += (s, e) =>
			{
				if(ProcessSelectedItem(e)) return;
				IObjectSpace os = Application.CreateObjectSpace(e.CurrentObject.GetType());
				e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, os.GetObject(e.CurrentObject), View);
			};
		}
		public SimpleAction ProcessCurrentObjectAction { get; }
	}

	/// <summary>The action that writes every user's model differences (CreateModelDifferences does the work).</summary>
	public class ModelDifferenceViewController : ViewController
	{
		public ModelDifferenceViewController()
		{
			TargetObjectType = typeof(IModelDifference);
			CreateModelDifferencesAction = new SimpleAction(this, "CreateModelDifferences", PredefinedCategory.Tools) { Caption = "Create Model Differences" };
			CreateModelDifferencesAction.Execute += (s, e) => CreateModelDifferences();
		}
		public SimpleAction CreateModelDifferencesAction { get; }
		public Type ModelDifferenceType { get { return typeof(DevExpress.Persistent.BaseImpl.ModelDifference); } }
		/// <summary>
		/// This body is empty, so the Create Model Differences action does nothing in this stub. In
		/// XAF, the action creates model difference records for the users.
		/// </summary>
		protected virtual void CreateModelDifferences() { }
	}

	/// <summary>Turns the [Action] methods of business classes into actions of their views; executing one calls the method on each selected object.</summary>
	public class ObjectMethodActionsViewController : ViewController<ObjectView>
	{
		readonly List<SimpleAction> methodActions = new List<SimpleAction>();
		protected override void OnViewChanging(View view)
		{
			base.OnViewChanging(view);
			foreach(SimpleAction a in methodActions) Actions.Remove(a);
			methodActions.Clear();
			Type type = (view as ObjectView)?.ObjectTypeInfo?.Type;
			if(type == null) return;
			foreach(MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				var attr = method.GetCustomAttributes(typeof(ActionAttribute), true).Cast<ActionAttribute>().FirstOrDefault();
				if(attr == null) continue;
				var action = new SimpleAction(this, type.Name + "." + method.Name, attr.Category ?? PredefinedCategory.RecordEdit.ToString())
				{
					Caption = attr.Caption ?? Utils.CaptionHelper.ConvertCompoundName(method.Name),
					ImageName = attr.ImageName, ConfirmationMessage = attr.ConfirmationMessage, ToolTip = attr.ToolTip,
					TargetObjectsCriteria = attr.TargetObjectsCriteria,
					TargetObjectsCriteriaMode = attr.TargetObjectsCriteriaMode,
					SelectionDependencyType = attr.SelectionDependencyType == MethodActionSelectionDependencyType.RequireMultipleObjects ? SelectionDependencyType.RequireMultipleObjects : SelectionDependencyType.RequireSingleObject
				};
				bool autoCommit = attr.AutoCommit;
				action.Execute += (s, e) =>
				{
					foreach(object o in e.SelectedObjects.Cast<object>().ToList()) method.Invoke(o, null);
					// Committed in list views; an edited detail view keeps the changes for its Save.
					if(autoCommit && View is ListView) View.ObjectSpace.CommitChanges();
				};
				action.Controller = this;
				methodActions.Add(action);
			}
		}
	}
}
