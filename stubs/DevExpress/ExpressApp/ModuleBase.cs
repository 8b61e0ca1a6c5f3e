// Stand-in for DevExpress XAF (DevExpress.ExpressApp), not served by any registry: modules. A
// module names the modules it requires, exports its business types, declares its controllers
// (found by reflection) and hands out its database updaters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;

namespace DevExpress.ExpressApp
{
	public abstract partial class ModuleBase : Component
	{
		public XafApplication Application { get; private set; }
		public List<Type> AdditionalExportedTypes { get; } = new List<Type>();
		public List<Type> RequiredModuleTypes { get; } = new List<Type>();
		public List<Type> AdditionalControllerTypes { get; } = new List<Type>();
		public virtual string Name { get { return GetType().Name; } }
		public virtual Version Version { get { return GetType().Assembly.GetName().Version; } }
		public string Description { get; set; }

		public virtual void Setup(XafApplication application) { Application = application; }
		public virtual void CustomizeTypesInfo(ITypesInfo typesInfo) { }
		public virtual void CustomizeLogics(CustomLogics customLogics) { }
		public virtual void ExtendModelInterfaces(ModelInterfaceExtenders extenders) { }
		public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
		{
			return ModuleUpdater.EmptyModuleUpdaters;
		}
		/// <summary>Registers the module's property editors, each for the member type its [PropertyEditor] names.</summary>
		public virtual void RegisterEditorDescriptors(Editors.EditorDescriptorsFactory editorDescriptorsFactory)
		{
			foreach(Type t in OwnTypes.Where(t => typeof(Editors.PropertyEditor).IsAssignableFrom(t) && !t.IsAbstract))
				foreach(Editors.PropertyEditorAttribute a in t.GetCustomAttributes(typeof(Editors.PropertyEditorAttribute), false))
					editorDescriptorsFactory.RegisterPropertyEditor(a.PropertyType, t, a.IsDefaultEditor);
		}

		/// <summary>True for the framework's own modules, which share one assembly and are told apart by namespace.</summary>
		bool IsFrameworkModule { get { return GetType().Assembly == typeof(ModuleBase).Assembly; } }
		IEnumerable<Type> OwnTypes
		{
			get
			{
				IEnumerable<Type> types = CustomLogics.SafeTypes(GetType().Assembly).Where(t => t.IsPublic || t.IsNestedPublic);
				return IsFrameworkModule ? types.Where(t => t.Namespace == GetType().Namespace) : types;
			}
		}

		/// <summary>The public, non-abstract controller classes of the module, plus AdditionalControllerTypes. Dialog controllers are made by whoever opens the dialog.</summary>
		public virtual IEnumerable<Type> GetControllerTypes()
		{
			return OwnTypes.Where(t => typeof(Controller).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& !typeof(SystemModule.DialogController).IsAssignableFrom(t)
				&& t.GetConstructor(Type.EmptyTypes) != null).Concat(AdditionalControllerTypes).Distinct();
		}

		/// <summary>The business classes of the module: XPO persistent classes, domain components and non-persistent classes marked as such, plus AdditionalExportedTypes.</summary>
		public virtual IEnumerable<Type> GetExportedTypes()
		{
			IEnumerable<Type> declared = IsFrameworkModule ? Enumerable.Empty<Type>() : OwnTypes.Where(t => t.IsClass
				&& (typeof(DevExpress.Xpo.PersistentBase).IsAssignableFrom(t)
					|| t.IsDefined(typeof(DomainComponentAttribute), false)
					|| t.IsDefined(typeof(DevExpress.Xpo.NonPersistentAttribute), false)));
			return declared.Concat(AdditionalExportedTypes).Distinct();
		}
		protected override void Dispose(bool disposing) { base.Dispose(disposing); }
	}

	public class ModuleList : BindingList<ModuleBase>
	{
		public T FindModule<T>() where T : ModuleBase { return this.OfType<T>().FirstOrDefault(); }
		public ModuleBase FindModule(Type type) { return this.FirstOrDefault(m => type.IsInstanceOfType(m)); }
		public void AddRange(IEnumerable<ModuleBase> modules) { foreach(ModuleBase m in modules) Add(m); }
	}
}
