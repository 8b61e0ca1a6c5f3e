// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Model.Core), not served by any registry:
// model nodes as property bags. A node is a Castle DynamicProxy of ModelNode that implements the
// node's model interface and the extender interfaces registered for it; values not set come from
// the domain logic registered for the interface (Get_<Property>), then from [DefaultValue].
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp.Model.Core
{
	public partial class ModelNode
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		internal readonly List<ModelNode> Children = new List<ModelNode>();
		internal string NodeId;
		internal ModelNode ParentNode;
		internal ModelApplicationBase Root;
		internal Type NodeType;
		public virtual string GetId() { return NodeId; }
	}

	public class ModelApplicationBase : ModelNode
	{
		readonly List<string> aspects = new List<string> { "" };
		internal ModelInterfaceExtenders Extenders;
		internal CustomLogics Logics;
		public virtual int AspectCount { get { return aspects.Count; } }
		public virtual string GetAspect(int index) { return aspects[index]; }
		public virtual string CurrentAspect { get { return aspects[0]; } }

		static readonly ProxyGenerator generator = new ProxyGenerator();

		/// <summary>Makes the root node of an application model.</summary>
		public static IModelApplication CreateApplication(ModelInterfaceExtenders extenders, CustomLogics logics)
		{
			var root = (ModelApplicationBase)generator.CreateClassProxy(typeof(ModelApplicationBase),
				Interfaces(typeof(IModelApplication), extenders), new ModelNodeInterceptor());
			root.Extenders = extenders; root.Logics = logics; root.Root = root; root.NodeType = typeof(IModelApplication);
			root.NodeId = "Application";
			return (IModelApplication)root;
		}

		/// <summary>Adds a child node of the given model interface type under parent.</summary>
		public static T AddNode<T>(IModelNode parent, string id) where T : IModelNode { return (T)AddNode(parent, typeof(T), id); }
		public static IModelNode AddNode(IModelNode parent, Type nodeType, string id)
		{
			var p = (ModelNode)parent;
			var node = (ModelNode)generator.CreateClassProxy(typeof(ModelNode), Interfaces(nodeType, p.Root.Extenders), new ModelNodeInterceptor());
			node.NodeId = id; node.ParentNode = p; node.Root = p.Root; node.NodeType = nodeType;
			p.Children.Add(node);
			return (IModelNode)node;
		}

		static Type[] Interfaces(Type nodeType, ModelInterfaceExtenders extenders)
		{
			var list = new List<Type> { nodeType };
			if(extenders != null) list.AddRange(extenders.GetInterfaceExtenders(nodeType));
			return list.Distinct().ToArray();
		}
	}

	class ModelNodeInterceptor : IInterceptor
	{
		public void Intercept(IInvocation invocation)
		{
			MethodInfo m = invocation.Method;
			if(!m.DeclaringType.IsInterface) { invocation.Proceed(); return; }
			var node = (ModelNode)invocation.Proxy;
			string name = m.Name;
			switch(name)
			{
				case "get_Id": invocation.ReturnValue = node.NodeId; return;
				case "get_Parent": invocation.ReturnValue = node.ParentNode; return;
				case "get_Application": invocation.ReturnValue = node.Root; return;
				case "get_Count": invocation.ReturnValue = node.Children.Count; return;
				case "get_Item": invocation.ReturnValue = node.Children.FirstOrDefault(c => c.NodeId == (string)invocation.Arguments[0]); return;
				case "GetEnumerator":
					Type itemType = m.ReturnType.IsGenericType ? m.ReturnType.GetGenericArguments()[0] : typeof(object);
					IList typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
					foreach(ModelNode c in node.Children) if(itemType.IsInstanceOfType(c)) typed.Add(c);
					invocation.ReturnValue = typed.GetEnumerator();
					return;
				case "GetClass":
					invocation.ReturnValue = node.Children.FirstOrDefault(c => c.Values.TryGetValue("TypeInfoType", out object t) && Equals(t, invocation.Arguments[0]));
					return;
			}
			if(name.StartsWith("set_")) { node.Values[name.Substring(4)] = invocation.Arguments[0]; return; }
			if(name.StartsWith("get_"))
			{
				string property = name.Substring(4);
				if(node.Values.TryGetValue(property, out object value)) { invocation.ReturnValue = value; return; }
				invocation.ReturnValue = DefaultValue(node, m, property);
				return;
			}
			// Any other interface method does nothing in this stub and returns its type's default
			// (null, zero or false). XAF model nodes implement the IModelNode methods, such as
			// reading a value by property name.
			invocation.ReturnValue = m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
		}

		static object DefaultValue(ModelNode node, MethodInfo getter, string property)
		{
			Type type = getter.ReturnType;
			MethodInfo logic = node.Root.Logics?.FindGetter(getter.DeclaringType, property);
			if(logic != null) return logic.Invoke(null, new object[] { node });
			PropertyInfo pi = getter.DeclaringType.GetProperty(property);
			var dv = pi?.GetCustomAttributes(typeof(DefaultValueAttribute), true).Cast<DefaultValueAttribute>().FirstOrDefault();
			if(dv != null)
			{
				object v = dv.Value;
				if(v != null && !type.IsInstanceOfType(v))
					v = type.IsEnum ? (v is string s ? Enum.Parse(type, s) : Enum.ToObject(type, v)) : Convert.ChangeType(v, type);
				return v;
			}
			// A child node (read-only property: Options, Items, Columns, Views ...) is made on first read;
			// a settable node property is a reference and stays null until set.
			if(typeof(IModelNode).IsAssignableFrom(type) && pi != null && !pi.CanWrite)
			{
				object child = ModelApplicationBase.AddNode((IModelNode)node, type, property);
				node.Values[property] = child;
				return child;
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}
