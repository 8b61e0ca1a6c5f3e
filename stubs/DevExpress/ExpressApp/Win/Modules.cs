// Stand-in for DevExpress XAF for Windows Forms (not served by any registry): the Windows modules
// the project requires (plain modules; their controllers are the classes of their namespace) and
// the Windows flavours of the system controllers that the project subclasses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Security;

namespace DevExpress.ExpressApp
{
	/// <summary>Where a model difference store is asked for; a handler sets Store.</summary>
	public class CreateCustomModelDifferenceStoreEventArgs : HandledEventArgs
	{
		public ModelStoreBase Store { get; set; }
	}
	public abstract class ModelStoreBase
	{
		public abstract string Name { get; }
		public virtual bool ReadOnly { get { return false; } }
	}
	/// <summary>Model differences kept in the database, in objects of the given type, under one context name.</summary>
	public class ModelDifferenceDbStore : ModelStoreBase
	{
		public ModelDifferenceDbStore(XafApplication application, Type modelDifferenceType, bool isSharedModelDifference, string contextId)
		{
			Application = application; ModelDifferenceType = modelDifferenceType; IsSharedModelDifference = isSharedModelDifference; ContextId = contextId;
		}
		public XafApplication Application { get; }
		public Type ModelDifferenceType { get; }
		public bool IsSharedModelDifference { get; }
		public string ContextId { get; }
		public override string Name { get { return ContextId; } }

		public const string EmptyXafml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Application />";
		public static ITypeInfo UserTypeInfo { get { return XafTypesInfo.Instance.FindTypeInfo(SecuritySystem.UserType ?? typeof(object)); } }
		/// <summary>
		/// This always gives the Guid converter. XAF takes the converter from the key type of the
		/// security user class, so other key types are not handled here.
		/// </summary>
		public static TypeConverter UserIdTypeConverter { get { return TypeDescriptor.GetConverter(typeof(Guid)); } }
		public static Type GetModelDifferenceAspectType(ITypesInfo typesInfo, Type modelDifferenceType)
		{
			IMemberInfo aspects = typesInfo.FindTypeInfo(modelDifferenceType).FindMember("Aspects");
			return aspects?.ListElementType ?? typeof(DevExpress.Persistent.BaseImpl.ModelDifferenceAspect);
		}
	}
}

namespace DevExpress.ExpressApp.Model.Core
{
	/// <summary>Changes the nodes a model node generator made.</summary>
	public abstract class ModelNodesGeneratorUpdater<T> : IModelNodesGeneratorUpdater where T : ModelNodesGeneratorBase
	{
		public abstract void UpdateNode(ModelNode node);
		public Type GeneratorType { get { return typeof(T); } }
	}
	public interface IModelNodesGeneratorUpdater
	{
		Type GeneratorType { get; }
		void UpdateNode(ModelNode node);
	}
	public abstract class ModelNodesGeneratorBase { }
	public class ModelNodesGeneratorUpdaters : List<IModelNodesGeneratorUpdater> { }
}

namespace DevExpress.ExpressApp.Model.NodeGenerators
{
	/// <summary>Makes the member nodes of a class node.</summary>
	public class ModelBOModelMemberNodesGenerator : DevExpress.ExpressApp.Model.Core.ModelNodesGeneratorBase { }
}

namespace DevExpress.ExpressApp.SystemModule
{
	public enum ModificationsHandlingMode { Confirmation, AutoCommit, AutoRollback, None }

	/// <summary>Save and Cancel of a view's changes.</summary>
	public class ModificationsController : ViewController<ObjectView>
	{
		public ModificationsController()
		{
			SaveAction = new SimpleAction(this, "Save", PredefinedCategory.Save) { Caption = "Save" };
			SaveAction.Execute += (s, e) => Save(e);
			CancelAction = new SimpleAction(this, "Cancel", PredefinedCategory.Save) { Caption = "Cancel" };
			CancelAction.Execute += (s, e) => ObjectSpace.Rollback();
		}
		public SimpleAction SaveAction { get; }
		public SimpleAction CancelAction { get; }
		/// <summary>
		/// This value is only stored, and nothing in this stub reads it. XAF uses it to decide what
		/// happens to unsaved changes when a view closes.
		/// </summary>
		public ModificationsHandlingMode ModificationsHandlingMode { get; set; }
		protected virtual void Save(SimpleActionExecuteEventArgs args) { ObjectSpace.CommitChanges(); }
	}

	/// <summary>Delete of the selected objects.</summary>
	public class DeleteObjectsViewController : ViewController<ObjectView>
	{
		public DeleteObjectsViewController()
		{
			DeleteAction = new SimpleAction(this, "Delete", PredefinedCategory.Edit) { Caption = "Delete", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects };
			DeleteAction.Execute += (s, e) => Delete(e);
		}
		public SimpleAction DeleteAction { get; }
		/// <summary>The Delete action shows only where the security grants deleting objects of the view's type.</summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			Type type = View.ObjectTypeInfo?.Type;
			DeleteAction.Active.SetItemValue("Security", type == null || SecuritySystem.IsGranted(new PermissionRequest(ObjectSpace, type, DevExpress.Persistent.Base.SecurityOperations.Delete)));
		}
		protected virtual void Delete(SimpleActionExecuteEventArgs args)
		{
			// The objects are deleted at once. XAF's Delete action first asks the user to confirm.
			var objects = args.SelectedObjects.Cast<object>().ToList();
			ObjectSpace.Delete(objects);
			if(View.IsRoot || View is DetailView) ObjectSpace.CommitChanges();
			if(View is DetailView) View.Close();
			else (View as ListView)?.CollectionSource.Reload();
		}
	}

	public class CustomizeWindowStatusMessagesEventArgs : EventArgs
	{
		public CustomizeWindowStatusMessagesEventArgs(Window window, List<string> statusMessages) { Window = window; StatusMessages = statusMessages; }
		public Window Window { get; }
		public List<string> StatusMessages { get; }
	}
	public class CustomizeWindowCaptionEventArgs : EventArgs
	{
		public WindowCaption WindowCaption { get; } = new WindowCaption();
	}
	public class WindowCaption
	{
		public string Text { get; set; }
		public string FirstPart { get; set; }
		public string SecondPart { get; set; }
	}
	/// <summary>Keeps a window's caption and status messages up to date.</summary>
	public class WindowTemplateController : WindowController
	{
		public event EventHandler<CustomizeWindowStatusMessagesEventArgs> CustomizeWindowStatusMessages;
		public event EventHandler<CustomizeWindowCaptionEventArgs> CustomizeWindowCaption;
		public List<string> StatusMessages { get; } = new List<string>();
		public void UpdateWindowStatusMessage()
		{
			var args = new CustomizeWindowStatusMessagesEventArgs(Window, new List<string>());
			CustomizeWindowStatusMessages?.Invoke(this, args);
			StatusMessages.Clear();
			StatusMessages.AddRange(args.StatusMessages);
		}
		/// <summary>
		/// The handlers' WindowCaption is dropped, so no window caption ever changes here. XAF
		/// applies the resulting text to the window.
		/// </summary>
		public void UpdateWindowCaption() { CustomizeWindowCaption?.Invoke(this, new CustomizeWindowCaptionEventArgs()); }
		protected override void OnActivated() { base.OnActivated(); UpdateWindowStatusMessage(); }
	}

	public partial interface IModelApplicationNavigationItems : IModelNode { }
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
	public sealed class SystemWindowsFormsModule : ModuleBase
	{
		public SystemWindowsFormsModule() { RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule)); }
		/// <summary>A reference to a persistent object is edited in the lookup editor.</summary>
		public override void RegisterEditorDescriptors(DevExpress.ExpressApp.Editors.EditorDescriptorsFactory editorDescriptorsFactory)
		{
			base.RegisterEditorDescriptors(editorDescriptorsFactory);
			editorDescriptorsFactory.RegisterPropertyEditor(typeof(DevExpress.Xpo.PersistentBase), typeof(DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor), true);
		}
	}

	public class WinNewObjectViewController : NewObjectViewController
	{
		protected override void OnActivated()
		{
			base.OnActivated();
			UpdateActionState();
		}
		/// <summary>Refills the New action's items.</summary>
		protected virtual void UpdateActionState() { }
	}

	public class WinModificationsController : ModificationsController { }

	public class CustomOpenObjectEventArgs : HandledEventArgs
	{
		public CustomOpenObjectEventArgs(object objectToOpen, SimpleActionExecuteEventArgs innerArgs) { ObjectToOpen = objectToOpen; InnerArgs = innerArgs; }
		public object ObjectToOpen { get; }
		public SimpleActionExecuteEventArgs InnerArgs { get; }
	}
	/// <summary>Opens the object that a reference property points to.</summary>
	public class OpenObjectController : ViewController
	{
		public OpenObjectController()
		{
			OpenObjectAction = new SimpleAction(this, "OpenObject", PredefinedCategory.OpenObject) { Caption = "Open Related Record" };
			OpenObjectAction.Execute += (s, e) => Open(e);
		}
		public SimpleAction OpenObjectAction { get; }
		public event EventHandler<CustomOpenObjectEventArgs> CustomOpenObject;
		void Open(SimpleActionExecuteEventArgs e)
		{
			// This opens the action's current object itself. XAF's OpenObjectController opens the
			// object that the focused reference property holds.
			var args = new CustomOpenObjectEventArgs(e.CurrentObject, e);
			CustomOpenObject?.Invoke(this, args);
			if(args.Handled || e.CurrentObject == null) return;
			IObjectSpace os = Application.CreateObjectSpace(e.CurrentObject.GetType());
			e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, os.GetObject(e.CurrentObject));
		}
	}

	/// <summary>The skin chooser; skins are not drawn here, so it offers none.</summary>
	public class ChooseSkinController : WindowController
	{
		public ChooseSkinController()
		{
			TargetWindowType = WindowType.Main;
			ChooseSkinAction = new SingleChoiceAction(this, "ChooseSkin", PredefinedCategory.View) { Caption = "Skin" };
			ChooseSkinAction.Execute += (s, e) => DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = (string)e.SelectedChoiceActionItem.Data;
		}
		public SingleChoiceAction ChooseSkinAction { get; }
	}
}

namespace DevExpress.ExpressApp.Win.Templates
{
	/// <summary>Captions of the main form's template, exported to the model.</summary>
	public class MainFormTemplateLocalizer { }
	public class DetailViewFormTemplateLocalizer { }
}

namespace DevExpress.ExpressApp.Scheduler.Win
{
	/// <summary>Shows the list views of events (IEvent objects) in a scheduler list editor.</summary>
	public sealed class SchedulerWindowsFormsModule : SchedulerModuleBase
	{
		public override void Setup(XafApplication application)
		{
			base.Setup(application);
			application.ViewCreated += (s, e) =>
			{
				if(e.View is ListView listView && listView.Editor == null && typeof(DevExpress.Persistent.Base.General.IEvent).IsAssignableFrom(listView.ObjectType))
					listView.Editor = new SchedulerListEditor(listView.Model);
			};
		}
	}
}
namespace DevExpress.ExpressApp.Reports.Win
{
	public sealed class ReportsWindowsFormsModule : ModuleBase
	{
		public ReportsWindowsFormsModule() { RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Reports.ReportsModule)); }
	}
}
namespace DevExpress.ExpressApp.ReportsV2.Win
{
	public sealed class ReportsWindowsFormsModuleV2 : ModuleBase
	{
		public ReportsWindowsFormsModuleV2() { RequiredModuleTypes.Add(typeof(ReportsModuleV2)); }
		public override void Setup(XafApplication application)
		{
			base.Setup(application);
			ReportDataProvider.Application = application;
		}
	}
}
namespace DevExpress.ExpressApp.TreeListEditors.Win
{
	public sealed class TreeListEditorsWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.Chart.Win
{
	public sealed class ChartWindowsFormsModule : ModuleBase
	{
		public ChartWindowsFormsModule() { RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Chart.ChartModule)); }
	}
}
namespace DevExpress.ExpressApp.PivotGrid.Win
{
	public sealed class PivotGridWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.PivotChart.Win
{
	public sealed class PivotChartWindowsFormsModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.Validation.Win
{
	public sealed class ValidationWindowsFormsModule : ModuleBase
	{
		public ValidationWindowsFormsModule() { RequiredModuleTypes.Add(typeof(ValidationModule)); }
	}
}
namespace DevExpress.ExpressApp.Dashboards.Win
{
	public sealed partial class DashboardsWindowsFormsModule : ModuleBase
	{
		public DashboardsWindowsFormsModule() { RequiredModuleTypes.Add(typeof(DashboardsModule)); }
	}
}

namespace DevExpress.ExpressApp
{
	public abstract partial class XafApplication
	{
		public event EventHandler<CreateCustomModelDifferenceStoreEventArgs> CreateCustomModelDifferenceStore;
		public event EventHandler<CreateCustomModelDifferenceStoreEventArgs> CreateCustomUserModelDifferenceStore;
		/// <summary>The shared and the user model difference stores that the handlers give.</summary>
		public ModelStoreBase[] GetModelDifferenceStores()
		{
			var shared = new CreateCustomModelDifferenceStoreEventArgs();
			CreateCustomModelDifferenceStore?.Invoke(this, shared);
			var user = new CreateCustomModelDifferenceStoreEventArgs();
			CreateCustomUserModelDifferenceStore?.Invoke(this, user);
			return new[] { shared.Store, user.Store };
		}
	}
}

namespace DevExpress.ExpressApp
{
	public abstract partial class ModuleBase
	{
		/// <summary>Adds updaters of the nodes that the model node generators make.</summary>
		public virtual void AddGeneratorUpdaters(ModelNodesGeneratorUpdaters updaters) { }
		/// <summary>Localizer classes whose strings go into the model.</summary>
		public List<Type> ResourcesExportedToModel { get; } = new List<Type>();
	}
}

namespace DevExpress.ExpressApp.Win.Templates
{
	/// <summary>Settings of the office navigation bar of the main form template.</summary>
	public interface IModelTemplateOfficeNavigationBarCustomization : IModelNode
	{
		bool Compact { get; set; }
	}
}
