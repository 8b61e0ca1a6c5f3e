// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Model), not served by any registry: the
// application model interfaces that the project reads and extends. Nodes are property bags made
// by ModelNodeFactory (Castle DynamicProxy), so registered extender interfaces can be cast to.
using System;
using System.Collections.Generic;

namespace DevExpress.ExpressApp.Model
{
	public interface IModelNode
	{
		string Id { get; }
		IModelNode Parent { get; }
		IModelApplication Application { get; }
	}
	public interface IModelList<T> : IModelNode, IEnumerable<T> where T : IModelNode
	{
		T this[string id] { get; }
		int Count { get; }
	}
	public interface IModelApplication : IModelNode
	{
		string Title { get; set; }
		IModelOptions Options { get; }
		IModelBOModel BOModel { get; }
		IModelViews Views { get; }
		IModelActionDesign ActionDesign { get; }
	}
	public interface IModelActionDesign : IModelNode
	{
		IModelActions Actions { get; }
	}
	public interface IModelActions : IModelList<IModelAction> { }
	/// <summary>An action's model node, by the action's Id.</summary>
	public interface IModelAction : IModelNode { }
	public interface IModelOptions : IModelNode { }
	public interface IModelBOModel : IModelList<IModelClass>
	{
		IModelClass GetClass(Type type);
	}
	public interface IModelClass : IModelNode
	{
		string Name { get; }
		string Caption { get; set; }
		Type TypeInfoType { get; }
		string ImageName { get; set; }
		IModelList<IModelMember> OwnMembers { get; }
		IModelDetailView DefaultDetailView { get; set; }
		IModelListView DefaultListView { get; set; }
		IModelListView DefaultLookupListView { get; set; }
	}
	public partial interface IModelMember : IModelNode
	{
		string Name { get; }
		string Caption { get; set; }
		Type Type { get; }
	}
	public interface IModelViews : IModelList<IModelView> { }
	public interface IModelView : IModelNode
	{
		string Caption { get; set; }
		string ImageName { get; set; }
	}
	public interface IModelObjectView : IModelView
	{
		IModelClass ModelClass { get; set; }
		bool AllowEdit { get; set; }
		bool AllowNew { get; set; }
		bool AllowDelete { get; set; }
	}
	public partial interface IModelViewItem : IModelNode { }
	public interface IModelViewItems : IModelList<IModelViewItem> { }
	public interface IModelPropertyEditor : IModelViewItem
	{
		string PropertyName { get; set; }
		IModelMember ModelMember { get; set; }
	}
	public partial interface IModelColumn : IModelNode
	{
		string PropertyName { get; set; }
		int Index { get; set; }
	}
	public interface IModelColumns : IModelList<IModelColumn> { }
	public partial interface IModelListView : IModelObjectView
	{
		Type EditorType { get; set; }
		string Criteria { get; set; }
		IModelColumns Columns { get; }
		bool IsFooterVisible { get; set; }
		IModelDetailView DetailView { get; set; }
	}
	public interface IModelDetailView : IModelObjectView
	{
		IModelViewItems Items { get; }
	}
	public interface IModelDashboardView : IModelView
	{
		IModelViewItems Items { get; }
	}
	public interface IModelDashboardViewItem : IModelViewItem
	{
		IModelView View { get; set; }
		string Criteria { get; set; }
	}

	/// <summary>Marks a model property as one that must have a value.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class RequiredAttribute : Attribute
	{
		public RequiredAttribute() { }
		public RequiredAttribute(Type requiredCalculatorType) { RequiredCalculatorType = requiredCalculatorType; }
		public Type RequiredCalculatorType { get; }
	}

	/// <summary>Decides whether a model property shows in the model editor.</summary>
	public interface IModelIsVisible
	{
		bool IsVisible(IModelNode node, string propertyName);
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Interface)]
	public class ModelBrowsableAttribute : Attribute
	{
		public ModelBrowsableAttribute(Type visibilityCalculatorType) { VisibilityCalculatorType = visibilityCalculatorType; }
		public ModelBrowsableAttribute(bool browsable) { Browsable = browsable; }
		public Type VisibilityCalculatorType { get; }
		public bool Browsable { get; } = true;
	}

	/// <summary>Overrides a model property of the class or member it decorates.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
	public class ModelDefaultAttribute : Attribute
	{
		public ModelDefaultAttribute(string propertyName, string propertyValue)
		{
			PropertyName = propertyName; PropertyValue = propertyValue;
		}
		public string PropertyName { get; }
		public string PropertyValue { get; }
	}

	/// <summary>Interfaces that modules add to model node types before the model is built.</summary>
	public class ModelInterfaceExtenders
	{
		readonly Dictionary<Type, List<Type>> extenders = new Dictionary<Type, List<Type>>();
		public void Add<TTarget, TExtender>() { Add(typeof(TTarget), typeof(TExtender)); }
		public void Add(Type target, Type extender)
		{
			if(!extenders.TryGetValue(target, out List<Type> list)) extenders[target] = list = new List<Type>();
			if(!list.Contains(extender)) list.Add(extender);
		}
		/// <summary>The extenders of the node type and of every model interface it derives from.</summary>
		public IList<Type> GetInterfaceExtenders(Type target)
		{
			var result = new List<Type>();
			foreach(var pair in extenders)
				if(pair.Key.IsAssignableFrom(target))
					foreach(Type t in pair.Value)
						if(!result.Contains(t)) result.Add(t);
			return result;
		}
	}
}
