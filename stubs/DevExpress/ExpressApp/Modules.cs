// Stand-in for DevExpress XAF modules (Validation, CloneObject, Reports, ReportsV2, Dashboards,
// Chart, Scheduler, AuditTrail, ViewVariants, business class library), not served by any
// registry: the module types the project requires and the members it calls. Validation runs the
// rules for real when a view's object space commits and before an action with validation contexts
// runs; cloning copies persistent members; the audit trail module records what each commit does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Validation
{
	public class CustomizeApplicationRuntimeRulesEventArgs : EventArgs
	{
		public CustomizeApplicationRuntimeRulesEventArgs(List<IRuleSource> ruleSources) { RuleSources = ruleSources; }
		public List<IRuleSource> RuleSources { get; }
	}

	/// <summary>The rule source for rules stored in the database (replaced by the project's own).</summary>
	public class PersistentContainerRuleSource : IRuleSource
	{
		public string Name { get { return "Persistent rules"; } }
		public ICollection<IRule> CreateRules() { return new List<IRule>(); }
	}

	public sealed partial class ValidationModule : ModuleBase
	{
		public event EventHandler<CustomizeApplicationRuntimeRulesEventArgs> CustomizeApplicationRuntimeRules;
		public override void Setup(XafApplication application)
		{
			base.Setup(application);
			application.SetupComplete += (s, e) => InitializeRuleSet();
		}
		public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
		{
			base.ExtendModelInterfaces(extenders);
			extenders.Add<IModelAction, IModelActionValidationContexts>();
		}
		/// <summary>Collects the runtime rule sources (the modules may replace them) into Validator.RuleSet.</summary>
		public void InitializeRuleSet()
		{
			var sources = new List<IRuleSource> { new PersistentContainerRuleSource() };
			CustomizeApplicationRuntimeRules?.Invoke(this, new CustomizeApplicationRuntimeRulesEventArgs(sources));
			Validator.RuleSet.RuleSources.Clear();
			Validator.RuleSet.RuleSources.AddRange(sources);
		}
	}

	/// <summary>The validation contexts (separated by ';') that an action's objects are checked against before it runs.</summary>
	public interface IModelActionValidationContexts
	{
		string ValidationContexts { get; set; }
	}

	/// <summary>Before an action whose model names validation contexts runs, checks the objects it works on (a popup action's: the popup view's) against each; a broken rule stops the action with a ValidationException.</summary>
	public class ActionValidationController : ViewController
	{
		List<ActionBase> actions = new List<ActionBase>();
		protected override void OnActivated()
		{
			base.OnActivated();
			actions = Frame.Controllers.SelectMany(c => c.Actions).ToList();
			foreach(ActionBase action in actions) action.Executing += Action_Executing;
		}
		protected override void OnDeactivated()
		{
			foreach(ActionBase action in actions) action.Executing -= Action_Executing;
			base.OnDeactivated();
		}
		void Action_Executing(object sender, CancelEventArgs e)
		{
			var action = (ActionBase)sender;
			string contexts = (action.Model as IModelActionValidationContexts)?.ValidationContexts;
			if(string.IsNullOrEmpty(contexts)) return;
			View target = (action as PopupWindowShowAction)?.ExecutingPopupWindow?.View ?? View;
			foreach(string context in contexts.Split(';').Select(c => c.Trim()).Where(c => c.Length > 0))
				Validator.RuleSet.ValidateAll(target.ObjectSpace, target.SelectedObjects, context);
		}
	}

	public class CustomGetAggregatedObjectsToValidateEventArgs : HandledEventArgs
	{
		public CustomGetAggregatedObjectsToValidateEventArgs(object ownerObject, IList aggregatedObjects) { OwnerObject = ownerObject; AggregatedObjects = aggregatedObjects; }
		public object OwnerObject { get; }
		public IList AggregatedObjects { get; }
	}

	/// <summary>Checks the Save rules of every new or changed object (and its aggregated objects) when a root view's object space commits.</summary>
	public class PersistenceValidationController : ViewController
	{
		public PersistenceValidationController() { TargetViewNesting = Nesting.Root; }
		public event EventHandler<CustomGetAggregatedObjectsToValidateEventArgs> CustomGetAggregatedObjectsToValidate;
		protected override void OnActivated()
		{
			base.OnActivated();
			if(ObjectSpace != null) ObjectSpace.Committing += ObjectSpace_Committing;
		}
		protected override void OnDeactivated()
		{
			if(ObjectSpace != null) ObjectSpace.Committing -= ObjectSpace_Committing;
			base.OnDeactivated();
		}
		void ObjectSpace_Committing(object sender, CancelEventArgs e)
		{
			var os = (IObjectSpace)sender;
			// Deleted objects are skipped and only Save-context rules run in this stub. XAF also
			// checks rules of the Delete context when objects are deleted.
			foreach(object obj in os.ModifiedObjects.Cast<object>().Where(o => !os.IsDeletedObject(o)).ToList())
			{
				Validator.RuleSet.Validate(os, obj, ContextIdentifier.Save);
				foreach(object aggregated in GetAggregatedObjects(obj).Where(o => !os.IsDeletedObject(o))) Validator.RuleSet.Validate(os, aggregated, ContextIdentifier.Save);
			}
		}
		IEnumerable<object> GetAggregatedObjects(object owner)
		{
			var list = new ArrayList();
			ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(owner.GetType());
			foreach(IMemberInfo m in info.Members.Where(m => m.FindAttribute<AggregatedAttribute>() != null))
			{
				object value = m.GetValue(owner);
				if(value is IEnumerable items && !(value is string)) foreach(object o in items) list.Add(o);
				else if(value != null) list.Add(value);
			}
			var args = new CustomGetAggregatedObjectsToValidateEventArgs(owner, list);
			CustomGetAggregatedObjectsToValidate?.Invoke(this, args);
			return list.Cast<object>();
		}
	}
}

namespace DevExpress.ExpressApp.CloneObject
{
	public sealed class CloneObjectModule : ModuleBase
	{
		public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
		{
			base.ExtendModelInterfaces(extenders);
			extenders.Add<IModelClass, IModelClassCloneable>();
		}
	}

	public interface IModelClassCloneable
	{
		bool IsCloneable { get; set; }
	}

	/// <summary>Copies the persistent members of an object into a new object of the target type; aggregated collections are copied deep, [NonCloneable] members are left out.</summary>
	public class Cloner
	{
		public virtual object CloneTo(IXPSimpleObject sourceObject, Type targetType)
		{
			var source = (PersistentBase)sourceObject;
			var target = (PersistentBase)Activator.CreateInstance(targetType, source.Session);
			Copy(source, target);
			return target;
		}
		void Copy(PersistentBase source, PersistentBase target)
		{
			ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(source.GetType());
			ITypeInfo targetInfo = XafTypesInfo.Instance.FindTypeInfo(target.GetType());
			foreach(IMemberInfo m in info.Members)
			{
				IMemberInfo tm = targetInfo.FindMember(m.Name);
				if(tm == null || m.FindAttribute<NonCloneableAttribute>() != null || m.FindAttribute<KeyAttribute>() != null || m.Name == "Oid") continue;
				if(m.IsList)
				{
					if(m.FindAttribute<AggregatedAttribute>() == null || !(tm.GetValue(target) is IList targetList)) continue;
					foreach(object item in ((IEnumerable)m.GetValue(source)).Cast<object>().ToList())
					{
						var copy = (PersistentBase)Activator.CreateInstance(item.GetType(), source.Session);
						Copy((PersistentBase)item, copy);
						targetList.Add(copy);
					}
				}
				else if(!m.IsReadOnly && m.IsPersistent && !tm.IsReadOnly)
				{
					object value = m.GetValue(source);
					if(m.FindAttribute<AggregatedAttribute>() != null && value is PersistentBase child)
					{
						var copy = (PersistentBase)Activator.CreateInstance(child.GetType(), source.Session);
						Copy(child, copy);
						value = copy;
					}
					tm.SetValue(target, value);
				}
			}
		}
	}

	public class CustomShowClonedObjectEventArgs : HandledEventArgs
	{
		public CustomShowClonedObjectEventArgs(object sourceObject, object clonedObject, IObjectSpace targetObjectSpace, ShowViewParameters showViewParameters)
		{
			SourceObject = sourceObject; ClonedObject = clonedObject; TargetObjectSpace = targetObjectSpace; ShowViewParameters = showViewParameters;
		}
		public object SourceObject { get; }
		public object ClonedObject { get; }
		public IObjectSpace TargetObjectSpace { get; }
		public ShowViewParameters ShowViewParameters { get; }
	}

	/// <summary>The Clone action of views of classes whose model class is cloneable.</summary>
	public class CloneObjectViewController : ViewController<ObjectView>
	{
		public CloneObjectViewController()
		{
			CloneObjectAction = new SingleChoiceAction(this, "CloneObject", PredefinedCategory.RecordEdit) { Caption = "Clone...", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
			CloneObjectAction.Execute += CloneObjectAction_Execute;
		}
		public SingleChoiceAction CloneObjectAction { get; }
		protected override void OnActivated()
		{
			base.OnActivated();
			CloneObjectAction.Items.Clear();
			Type type = View.ObjectTypeInfo?.Type;
			var modelClass = type == null ? null : Application.Model.BOModel.GetClass(type) as IModelClassCloneable;
			CloneObjectAction.Active.SetItemValue("IsCloneable", modelClass != null && modelClass.IsCloneable);
			if(type != null) CloneObjectAction.Items.Add(new ChoiceActionItem(type.FullName, type.Name, type));
		}
		void CloneObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
		{
			IObjectSpace objectSpace = Application.CreateObjectSpace(View.ObjectTypeInfo.Type);
			object source = objectSpace.GetObject(e.CurrentObject);
			Type targetType = e.SelectedChoiceActionItem?.Data as Type ?? source.GetType();
			object clone = new Cloner().CloneTo((IXPSimpleObject)source, targetType);
			var args = new CustomShowClonedObjectEventArgs(source, clone, objectSpace, e.ShowViewParameters);
			OnCustomShowClonedObject(args);
			if(!args.Handled) e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, clone, View);
		}
		protected virtual void OnCustomShowClonedObject(CustomShowClonedObjectEventArgs showClonedObjectArgs) { }
	}
}

namespace DevExpress.ExpressApp.Objects
{
	public sealed class BusinessClassLibraryCustomizationModule : ModuleBase { }
}

namespace DevExpress.ExpressApp.ViewVariantsModule
{
	/// <summary>
	/// The module body is empty here, so it registers no controllers and extends no model
	/// interfaces. XAF's ViewVariantsModule adds the view variant model nodes and the controller
	/// that switches variants.
	/// </summary>
	public sealed class ViewVariantsModule : ModuleBase { }
}

namespace DevExpress.ExpressApp.AuditTrail
{
	public sealed partial class AuditTrailModule : ModuleBase
	{
		public AuditTrailModule()
		{
			AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent));
			AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference));
		}
		/// <summary>With an audit record type set, every object space the application creates records its changes on commit.</summary>
		public override void Setup(XafApplication application)
		{
			base.Setup(application);
			application.ObjectSpaceCreated += (s, e) =>
			{
				if(AuditDataItemPersistentType != null && e.ObjectSpace is Xpo.XPObjectSpace os) new DevExpress.Persistent.BaseImpl.AuditTrail.SessionAuditor(os.Session);
			};
		}
	}
}

namespace DevExpress.ExpressApp.Chart
{
	/// <summary>
	/// The module body is empty here and adds no list editors or model extensions, while XAF's
	/// ChartModule registers its chart list editor and the chart model settings.
	/// </summary>
	public sealed class ChartModule : ModuleBase { }
	public abstract class ChartListEditorBase : ListEditor
	{
		protected ChartListEditorBase(IModelListView model) : base(model) { }
	}
}

namespace DevExpress.ExpressApp.Scheduler
{
	public class ResourceDataSourceCreatedEventArgs : EventArgs
	{
		public ResourceDataSourceCreatedEventArgs(object dataSource) { DataSource = dataSource; }
		public object DataSource { get; set; }
	}
	public abstract class SchedulerListEditorBase : ListEditor
	{
		protected SchedulerListEditorBase(IModelListView model) : base(model) { }
		public event EventHandler<ResourceDataSourceCreatedEventArgs> ResourceDataSourceCreated;
		protected void OnResourceDataSourceCreated(object dataSource) { ResourceDataSourceCreated?.Invoke(this, new ResourceDataSourceCreatedEventArgs(dataSource)); }
	}
	public class SchedulerModuleBase : ModuleBase { }
}
