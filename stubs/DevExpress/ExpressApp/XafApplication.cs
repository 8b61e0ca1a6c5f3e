// Stand-in for DevExpress XAF (DevExpress.ExpressApp), not served by any registry: the
// application. Setup loads the modules with the ones they require, collects the exported types,
// builds the application model (with the modules' extenders and logics), makes the object space
// providers and finds the controllers by reflection; CheckCompatibility (run when the first object
// space is created) runs the database updaters; Logon goes through the security strategy. No
// windows are drawn here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;

namespace DevExpress.ExpressApp
{
	public enum DatabaseUpdateMode { Never, UpdateDatabaseAlways, UpdateOldDatabase }
	public enum CheckCompatibilityType { DatabaseSchema, ModuleInfo }

	public class ViewCreatedEventArgs : EventArgs
	{
		public ViewCreatedEventArgs(View view) { View = view; }
		public View View { get; }
	}

	public class LogonEventArgs : EventArgs
	{
		public LogonEventArgs(object logonParameters) { LogonParameters = logonParameters; }
		public object LogonParameters { get; }
	}

	public class CustomHandleExceptionEventArgs : HandledEventArgs
	{
		public CustomHandleExceptionEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
	}

	public class CreateCustomLogonWindowObjectSpaceEventArgs : EventArgs
	{
		public CreateCustomLogonWindowObjectSpaceEventArgs(Type objectType) { ObjectType = objectType; }
		public Type ObjectType { get; }
		public IObjectSpace ObjectSpace { get; set; }
		public object LogonParameters { get; set; }
	}

	public class SetupEventArgs : EventArgs { }

	public abstract partial class XafApplication : Component
	{
		readonly List<Type> controllerTypes = new List<Type>();
		readonly TypesInfo typesInfo = (TypesInfo)XafTypesInfo.Instance;
		ShowViewStrategyBase showViewStrategy;

		protected XafApplication()
		{
			Modules.Add(new SystemModule.SystemModule());
		}

		public string ApplicationName { get; set; }
		public string Title { get; set; }
		public string ConnectionString { get; set; }
		public DatabaseUpdateMode DatabaseUpdateMode { get; set; } = DatabaseUpdateMode.Never;
		public CheckCompatibilityType CheckCompatibilityType { get; set; } = CheckCompatibilityType.ModuleInfo;
		public ModuleList Modules { get; } = new ModuleList();
		public List<IObjectSpaceProvider> ObjectSpaceProviders { get; } = new List<IObjectSpaceProvider>();
		public IObjectSpaceProvider ObjectSpaceProvider { get { return ObjectSpaceProviders.FirstOrDefault(); } }
		public ISecurityStrategyBase Security { get; set; }
		public IModelApplication Model { get; private set; }
		public ITypesInfo TypesInfo { get { return typesInfo; } }
		/// <summary>The property editors the modules registered (see ModuleBase.RegisterEditorDescriptors).</summary>
		internal Editors.EditorDescriptorsFactory EditorDescriptors { get; private set; }
		public bool IsSetupComplete { get; private set; }
		public Window MainWindow { get; protected set; }
		public IEnumerable<Type> ControllerTypes { get { return controllerTypes; } }
		public ShowViewStrategyBase ShowViewStrategy
		{
			get { return showViewStrategy ?? (showViewStrategy = CreateShowViewStrategy()); }
			set { showViewStrategy = value; }
		}
		protected virtual ShowViewStrategyBase CreateShowViewStrategy() { return new ShowViewStrategyBase(this); }

		public event EventHandler<ObjectSpaceCreatedEventArgs> ObjectSpaceCreated;
		public event EventHandler<ViewCreatedEventArgs> ViewCreated;
		public event EventHandler<EventArgs> SetupComplete;
		public event EventHandler<DatabaseVersionMismatchEventArgs> DatabaseVersionMismatch;
		public event EventHandler<CreateCustomObjectSpaceProviderEventArgs> CreateCustomObjectSpaceProvider;
		public event EventHandler<LogonEventArgs> LoggingOn;
		public event EventHandler<LogonEventArgs> LoggedOn;
		public event EventHandler<EventArgs> LoggedOff;
		public event EventHandler<CustomHandleExceptionEventArgs> CustomHandleException;
		public event EventHandler<CreateCustomLogonWindowObjectSpaceEventArgs> CreateCustomLogonWindowObjectSpace;

		public void Setup(string applicationName, IObjectSpaceProvider objectSpaceProvider, ModuleList modules, ISecurityStrategyBase security)
		{
			ApplicationName = applicationName;
			if(objectSpaceProvider != null) ObjectSpaceProviders.Add(objectSpaceProvider);
			if(modules != null) foreach(ModuleBase m in modules) if(Modules.FindModule(m.GetType()) == null) Modules.Add(m);
			if(security != null) Security = security;
			Setup();
		}

		public void Setup()
		{
			if(IsSetupComplete) return;
			CurrentUserIdOperator.Register();
			GetEnumCaptionOperator.Register();
			LoadRequiredModules();
			// Types info: the exported business classes of every module.
			foreach(ModuleBase module in Modules)
				foreach(Type t in module.GetExportedTypes()) typesInfo.RegisterEntity(t);
			if(Security is SecurityStrategy strategy)
			{
				if(strategy.UserType != null) typesInfo.RegisterEntity(strategy.UserType);
				if(strategy.RoleType != null) typesInfo.RegisterEntity(strategy.RoleType);
			}
			foreach(ModuleBase module in Modules) module.CustomizeTypesInfo(typesInfo);
			Model = CreateModel();
			EditorDescriptors = new Editors.EditorDescriptorsFactory();
			foreach(ModuleBase module in Modules) module.RegisterEditorDescriptors(EditorDescriptors);
			CreateObjectSpaceProviders();
			controllerTypes.Clear();
			foreach(ModuleBase module in Modules)
				foreach(Type t in module.GetControllerTypes())
					if(!controllerTypes.Contains(t)) controllerTypes.Add(t);
			// A controller class that another found class derives from is replaced by the derived one.
			controllerTypes.RemoveAll(t => controllerTypes.Any(o => o != t && t.IsAssignableFrom(o) && !o.IsAbstract && o.Assembly != typeof(XafApplication).Assembly && t.Assembly == typeof(XafApplication).Assembly));
			foreach(ModuleBase module in Modules.ToList()) module.Setup(this);
			SecuritySystem.SetInstance(Security);
			IsSetupComplete = true;
			SetupComplete?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Adds every required module (depth first) before the module that requires it.</summary>
		void LoadRequiredModules()
		{
			var ordered = new List<ModuleBase>();
			foreach(ModuleBase m in Modules.ToList()) AddWithRequired(m, ordered);
			Modules.RaiseListChangedEvents = false;
			Modules.Clear();
			Modules.RaiseListChangedEvents = true;
			foreach(ModuleBase m in ordered) Modules.Add(m);
		}
		void AddWithRequired(ModuleBase module, List<ModuleBase> ordered)
		{
			if(ordered.Any(m => m.GetType() == module.GetType())) return;
			foreach(Type required in module.RequiredModuleTypes)
			{
				ModuleBase existing = ordered.FirstOrDefault(m => required.IsInstanceOfType(m)) ?? Modules.FindModule(required) ?? (ModuleBase)Activator.CreateInstance(required);
				AddWithRequired(existing, ordered);
			}
			ordered.Add(module);
		}

		IModelApplication CreateModel()
		{
			var extenders = new ModelInterfaceExtenders();
			var logics = new CustomLogics();
			foreach(ModuleBase module in Modules)
			{
				module.ExtendModelInterfaces(extenders);
				module.CustomizeLogics(logics);
				logics.RegisterDomainLogics(module.GetType().Assembly);
			}
			IModelApplication model = ModelApplicationBase.CreateApplication(extenders, logics);
			model.Title = Title ?? ApplicationName;
			foreach(ITypeInfo info in typesInfo.Known.ToList())
			{
				IModelClass modelClass = ModelApplicationBase.AddNode<IModelClass>(model.BOModel, info.FullName);
				((ModelNode)modelClass).Values["TypeInfoType"] = info.Type;
				((ModelNode)modelClass).Values["Name"] = info.FullName;
				modelClass.Caption = Utils.CaptionHelper.GetClassCaption(info.FullName);
				foreach(var md in info.FindAttributes<ModelDefaultAttribute>())
					((ModelNode)modelClass).Values[md.PropertyName] = ConvertModelValue(modelClass, md.PropertyName, md.PropertyValue);
				var detail = ModelApplicationBase.AddNode<IModelDetailView>(model.Views, info.Name + "_DetailView");
				detail.ModelClass = modelClass;
				var list = ModelApplicationBase.AddNode<IModelListView>(model.Views, info.Name + "_ListView");
				list.ModelClass = modelClass; list.DetailView = detail;
				var lookup = ModelApplicationBase.AddNode<IModelListView>(model.Views, info.Name + "_LookupListView");
				lookup.ModelClass = modelClass; lookup.DetailView = detail;
				modelClass.DefaultDetailView = detail; modelClass.DefaultListView = list; modelClass.DefaultLookupListView = lookup;
			}
			ModelDesignedDiffs.Apply(model, typesInfo, Modules.Select(m => m.GetType().Assembly));
			return model;
		}
		static object ConvertModelValue(IModelNode node, string property, string value)
		{
			var pi = node.GetType().GetInterfaces().Select(i => i.GetProperty(property)).FirstOrDefault(p => p != null);
			if(pi == null || pi.PropertyType == typeof(string)) return value;
			if(pi.PropertyType.IsEnum) return Enum.Parse(pi.PropertyType, value);
			return Convert.ChangeType(value, pi.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
		}

		void CreateObjectSpaceProviders()
		{
			if(ObjectSpaceProviders.Count > 0) return;
			var args = new CreateCustomObjectSpaceProviderEventArgs(ConnectionString);
			CreateCustomObjectSpaceProvider?.Invoke(this, args);
			if(args.ObjectSpaceProvider != null) ObjectSpaceProviders.Add(args.ObjectSpaceProvider);
			ObjectSpaceProviders.AddRange(args.ObjectSpaceProviders);
			if(ObjectSpaceProviders.Count == 0)
			{
				CreateDefaultObjectSpaceProvider(args);
				ObjectSpaceProviders.AddRange(args.ObjectSpaceProviders);
			}
			if(args.ObjectSpaceProvider != null && !ObjectSpaceProviders.Contains(args.ObjectSpaceProvider)) ObjectSpaceProviders.Add(args.ObjectSpaceProvider);
			if(!ObjectSpaceProviders.OfType<NonPersistentObjectSpaceProvider>().Any())
				ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(typesInfo, null));
		}
		/// <summary>By default the persistent objects go to an XPO provider over ConnectionString.</summary>
		protected virtual void CreateDefaultObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args)
		{
			args.ObjectSpaceProvider = new Xpo.XPObjectSpaceProvider(args.ConnectionString, null);
		}

		// ---- object spaces ----
		public IObjectSpace CreateObjectSpace() { return CreateObjectSpace(null); }
		public IObjectSpace CreateObjectSpace<T>() { return CreateObjectSpace(typeof(T)); }
		public IObjectSpace CreateObjectSpace(Type objectType)
		{
			CheckCompatibilityOnce();
			IObjectSpace os = CreateObjectSpaceCore(objectType);
			OnObjectSpaceCreated(os);
			return os;
		}
		/// <summary>An object space of the provider that holds the type (the first provider when none is named).</summary>
		protected virtual IObjectSpace CreateObjectSpaceCore(Type objectType)
		{
			IObjectSpaceProvider provider = (objectType == null ? null : ObjectSpaceProviders.FirstOrDefault(p => p.Handles(objectType))) ?? ObjectSpaceProvider;
			if(provider == null) throw new InvalidOperationException("No object space provider: call Setup first.");
			IObjectSpace os = provider.CreateObjectSpace();
			if(os is NonPersistentObjectSpace np)
				foreach(IObjectSpaceProvider other in ObjectSpaceProviders.Where(p => !(p is NonPersistentObjectSpaceProvider)))
					np.AdditionalObjectSpaces.Add(other.CreateObjectSpace());
			return os;
		}
		protected virtual void OnObjectSpaceCreated(IObjectSpace objectSpace) { ObjectSpaceCreated?.Invoke(this, new ObjectSpaceCreatedEventArgs(objectSpace)); }
		public IObjectSpace GetObjectSpaceToShowDetailViewFrom(Frame sourceFrame, Type objectType)
		{
			View view = sourceFrame?.View;
			if(view is DetailView && view.ObjectSpace != null) return view.ObjectSpace;
			return CreateObjectSpace(objectType);
		}

		// ---- views ----
		public string FindDetailViewId(Type type) { return FindView(type, "_DetailView"); }
		public string FindListViewId(Type type) { return FindView(type, "_ListView"); }
		public string FindLookupListViewId(Type type) { return FindView(type, "_LookupListView"); }
		string FindView(Type type, string suffix)
		{
			if(type == null) return null;
			string id = type.Name + suffix;
			return Model?.Views[id] != null ? id : null;
		}
		IModelView FindModel(string viewId) { return viewId == null ? null : Model?.Views[viewId]; }
		IModelView EnsureModel<T>(string viewId) where T : IModelView
		{
			IModelView model = FindModel(viewId);
			if(model == null && viewId != null && Model != null) model = ModelApplicationBase.AddNode<T>(Model.Views, viewId);
			return model;
		}

		public DetailView CreateDetailView(IObjectSpace objectSpace, object obj) { return CreateDetailView(objectSpace, obj, true); }
		public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, View sourceView) { return CreateDetailView(objectSpace, obj, true); }
		public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot)
		{
			return CreateDetailView(objectSpace, obj == null ? null : obj.GetType().Name + "_DetailView", isRoot, obj);
		}
		public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot) { return CreateDetailView(objectSpace, detailViewId, isRoot, null); }
		public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot, object obj)
		{
			var view = new DetailView(detailViewId, objectSpace, obj, isRoot) { Application = this };
			view.Model = (IModelDetailView)EnsureModel<IModelDetailView>(detailViewId);
			view.Caption = (view.Model as IModelObjectView)?.ModelClass?.Caption ?? detailViewId;
			OnViewCreated(view);
			return view;
		}
		public CollectionSourceBase CreateCollectionSource(IObjectSpace objectSpace, Type objectType, string listViewId)
		{
			// listViewId is ignored here, so a plain CollectionSource over the object space and
			// type is always returned. XAF reads the list view's model to choose the kind of
			// collection source.
			return new CollectionSource(objectSpace, objectType);
		}
		public ListView CreateListView(IObjectSpace objectSpace, Type objectType, bool isRoot)
		{
			return CreateListView(objectType.Name + "_ListView", new CollectionSource(objectSpace, objectType), isRoot);
		}
		public ListView CreateListView(string listViewId, CollectionSourceBase collectionSource, bool isRoot)
		{
			var view = new ListView(listViewId, collectionSource, isRoot) { Application = this };
			view.Model = (IModelListView)EnsureModel<IModelListView>(listViewId);
			view.Caption = view.Model?.ModelClass?.Caption ?? listViewId;
			string criteria = view.Model?.Criteria;
			if(!string.IsNullOrEmpty(criteria)) collectionSource.Criteria["ModelCriteria"] = Data.Filtering.CriteriaOperator.Parse(criteria);
			OnViewCreated(view);
			return view;
		}
		public DashboardView CreateDashboardView(IObjectSpace objectSpace, string dashboardViewId, bool isRoot)
		{
			var view = new DashboardView(dashboardViewId, objectSpace, isRoot) { Application = this };
			view.Model = (IModelDashboardView)EnsureModel<IModelDashboardView>(dashboardViewId);
			view.Caption = view.Model?.Caption ?? dashboardViewId;
			foreach(IModelDashboardViewItem item in view.Model?.Items.OfType<IModelDashboardViewItem>() ?? Enumerable.Empty<IModelDashboardViewItem>())
			{
				View inner = null;
				if(item.View is IModelListView lv && lv.ModelClass != null)
				{
					Type type = lv.ModelClass.TypeInfoType;
					var cs = new CollectionSource(CreateObjectSpace(type), type);
					if(!string.IsNullOrEmpty(item.Criteria)) cs.Criteria["DashboardViewItem"] = Data.Filtering.CriteriaOperator.Parse(item.Criteria);
					// A dashboard item's view owns its object space: a root view in a nested frame.
					inner = CreateListView(lv.Id, cs, true);
				}
				var viewItem = new Editors.DashboardViewItem(item.Id, inner);
				viewItem.Frame = new NestedFrame(this, TemplateContext.NestedFrame, viewItem, CreateControllers(false));
				if(inner != null) viewItem.Frame.SetView(inner);
				view.AddItem(viewItem);
				viewItem.RaiseControlCreated();
			}
			OnViewCreated(view);
			return view;
		}
		protected virtual void OnViewCreated(View view) { ViewCreated?.Invoke(this, new ViewCreatedEventArgs(view)); }

		// ---- controllers and windows ----
		public T CreateController<T>() where T : Controller, new()
		{
			var controller = new T();
			controller.Bind(this);
			return controller;
		}
		/// <summary>A new instance of every controller the modules declare.</summary>
		public List<Controller> CreateControllers(bool isMainWindow)
		{
			var list = new List<Controller>();
			foreach(Type t in controllerTypes)
			{
				var c = (Controller)Activator.CreateInstance(t);
				c.Bind(this);
				list.Add(c);
			}
			return list;
		}
		public Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain)
		{
			IEnumerable<Controller> all = CreateControllers(isMain);
			if(controllers != null) all = all.Concat(controllers);
			return new Window(this, context, all, isMain, true);
		}
		/// <summary>A frame for a view nested in another (a list in a detail view), with every controller; its template is the Windows nested frame control.</summary>
		public NestedFrame CreateNestedFrame(Editors.ViewItem viewItem, TemplateContext context)
		{
			var frame = new NestedFrame(this, context, viewItem, CreateControllers(false)) { Template = new Win.Templates.NestedFrameTemplateV2() };
			if(viewItem is Editors.ListPropertyEditor editor) editor.Frame = frame;
			return frame;
		}
		public Window CreatePopupWindow(TemplateContext context, View view, DialogController dialogController)
		{
			var extra = new List<Controller>();
			if(dialogController != null) { dialogController.Bind(this); extra.Add(dialogController); }
			Window window = CreateWindow(context, extra, false);
			window.SetView(view);
			return window;
		}
		/// <summary>Opens the main window (a plain object) with every controller, in place of one still open; the navigation controller fills its items.</summary>
		public Window ShowMainWindow()
		{
			MainWindow?.Close();
			MainWindow = CreateWindow(TemplateContext.ApplicationWindow, null, true);
			return MainWindow;
		}

		// ---- database ----
		public DatabaseUpdater CreateDatabaseUpdater()
		{
			return new DatabaseUpdater(ObjectSpaceProvider, Modules, ApplicationName);
		}
		bool compatibilityChecked;
		/// <summary>
		/// The database is checked once, when the first object space is created (see CheckCompatibility).
		/// A new store, in which no module has a version yet, is not checked: it is created on first
		/// access, as XPO does, and the application's own setup fills it.
		/// </summary>
		void CheckCompatibilityOnce()
		{
			if(compatibilityChecked || ObjectSpaceProvider == null) return;
			compatibilityChecked = true;
			DatabaseUpdater updater = CreateDatabaseUpdater();
			using(IObjectSpace os = ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
				if(updater.GetStoredVersions(os).Count == 0) return;
			CheckCompatibility();
		}
		/// <summary>Compares the modules' versions with those stored; on a mismatch raises DatabaseVersionMismatch or, with UpdateDatabaseAlways, updates.</summary>
		public void CheckCompatibility()
		{
			compatibilityChecked = true;
			DatabaseUpdater updater = CreateDatabaseUpdater();
			CompatibilityError error = updater.CheckCompatibility();
			if(error == null) return;
			var args = new DatabaseVersionMismatchEventArgs(updater, error);
			DatabaseVersionMismatch?.Invoke(this, args);
			if(args.Handled) return;
			if(DatabaseUpdateMode == DatabaseUpdateMode.UpdateDatabaseAlways || (DatabaseUpdateMode == DatabaseUpdateMode.UpdateOldDatabase && error is CompatibilityDatabaseIsOldError))
				updater.Update();
			else
				throw new CompatibilityException(error);
		}

		// ---- security ----
		public object LogonParameters { get { return (Security as SecurityStrategyBase)?.LogonParameters; } }
		public void Logon(object logonParameters)
		{
			LoggingOn?.Invoke(this, new LogonEventArgs(logonParameters));
			if(Security == null) throw new InvalidOperationException("No security strategy");
			var args = new CreateCustomLogonWindowObjectSpaceEventArgs(logonParameters?.GetType()) { LogonParameters = logonParameters };
			CreateCustomLogonWindowObjectSpace?.Invoke(this, args);
			// Any ObjectSpace that a CreateCustomLogonWindowObjectSpace handler sets on the
			// arguments is never read in this stub. Logon always opens a new object space of the
			// user type, whereas XAF uses the handler's object space.
			using(IObjectSpace os = CreateObjectSpace(((SecurityStrategyBase)Security).UserType))
			{
				((SecurityStrategyBase)Security).Logon(logonParameters, os);
			}
			SecuritySystem.SetInstance(Security);
			LoggedOn?.Invoke(this, new LogonEventArgs(logonParameters));
		}
		public void Logoff()
		{
			(Security as SecurityStrategyBase)?.Logoff();
			LoggedOff?.Invoke(this, EventArgs.Empty);
		}
		public bool HandleException(Exception e)
		{
			var args = new CustomHandleExceptionEventArgs(e);
			CustomHandleException?.Invoke(this, args);
			return args.Handled;
		}
		/// <summary>Closing the application logs its user off and leaves no security system behind.</summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && Security is SecurityStrategyBase strategy)
			{
				if(strategy.IsAuthenticated) strategy.Logoff();
				if(SecuritySystem.Instance == Security) SecuritySystem.SetInstance(null);
			}
			base.Dispose(disposing);
		}
		protected virtual string GetModulesVersionInfoFilePath() { return null; }
		protected virtual string GetModelAssemblyFilePath() { return null; }
	}
}
