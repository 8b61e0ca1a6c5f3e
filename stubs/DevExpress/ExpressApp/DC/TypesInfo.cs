// Stand-in for DevExpress XAF (DevExpress.ExpressApp.DC), not served by any registry: display
// name and domain attributes, custom model logics, and types info read by reflection over the
// types the modules export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.ExpressApp.DC
{
	[AttributeUsage(AttributeTargets.All)]
	public class XafDisplayNameAttribute : Attribute
	{
		public XafDisplayNameAttribute(string displayName) { DisplayName = displayName; }
		public string DisplayName { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class DomainComponentAttribute : Attribute { }

	/// <summary>Marks a class whose static Get_&lt;Property&gt;(node) methods compute the interface's values.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DomainLogicAttribute : Attribute
	{
		public DomainLogicAttribute(Type interfaceType) { InterfaceType = interfaceType; }
		public Type InterfaceType { get; }
	}

	/// <summary>Logic classes registered for model interfaces by the modules.</summary>
	public class CustomLogics
	{
		readonly List<KeyValuePair<Type, Type>> logics = new List<KeyValuePair<Type, Type>>();
		public void RegisterLogic(Type interfaceType, Type logicType) { logics.Add(new KeyValuePair<Type, Type>(interfaceType, logicType)); }
		internal void RegisterDomainLogics(Assembly assembly)
		{
			foreach(Type t in SafeTypes(assembly))
				foreach(DomainLogicAttribute a in t.GetCustomAttributes(typeof(DomainLogicAttribute), false))
					RegisterLogic(a.InterfaceType, t);
		}
		internal MethodInfo FindGetter(Type interfaceType, string property)
		{
			foreach(var pair in logics.AsEnumerable().Reverse())
			{
				if(!pair.Key.IsAssignableFrom(interfaceType) && !interfaceType.IsAssignableFrom(pair.Key)) continue;
				MethodInfo m = pair.Value.GetMethod("Get_" + property, BindingFlags.Public | BindingFlags.Static);
				if(m != null) return m;
			}
			return null;
		}
		internal static IEnumerable<Type> SafeTypes(Assembly assembly)
		{
			try { return assembly.GetTypes(); }
			catch(ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}

	public interface ITypesInfo
	{
		ITypeInfo FindTypeInfo(Type type);
		ITypeInfo FindTypeInfo(string typeName);
		IEnumerable<ITypeInfo> PersistentTypes { get; }
		void RefreshInfo(Type type);
		void RegisterEntity(Type type);
	}

	public interface IBaseInfo
	{
		T FindAttribute<T>() where T : Attribute;
		IEnumerable<T> FindAttributes<T>() where T : Attribute;
		void AddAttribute(Attribute attribute);
	}

	public interface ITypeInfo : IBaseInfo
	{
		Type Type { get; }
		string Name { get; }
		string FullName { get; }
		ITypeInfo Base { get; }
		bool IsPersistent { get; }
		bool IsAbstract { get; }
		bool IsInterface { get; }
		IEnumerable<IMemberInfo> Members { get; }
		IEnumerable<IMemberInfo> OwnMembers { get; }
		IMemberInfo KeyMember { get; }
		IEnumerable<ITypeInfo> Descendants { get; }
		IMemberInfo FindMember(string name);
		bool IsAssignableFrom(ITypeInfo typeInfo);
	}

	public partial interface IMemberInfo : IBaseInfo
	{
		string Name { get; }
		Type MemberType { get; }
		ITypeInfo Owner { get; }
		ITypeInfo MemberTypeInfo { get; }
		bool IsPersistent { get; }
		bool IsList { get; }
		Type ListElementType { get; }
		bool IsReadOnly { get; }
		bool IsVisible { get; }
		object GetValue(object obj);
		void SetValue(object obj, object value);
	}

	/// <summary>Types info built by reflection; attributes added at run time are kept beside the declared ones.</summary>
	public class TypesInfo : ITypesInfo
	{
		readonly Dictionary<Type, XafTypeInfo> types = new Dictionary<Type, XafTypeInfo>();
		public ITypeInfo FindTypeInfo(Type type)
		{
			if(type == null) return null;
			lock(types)
			{
				if(!types.TryGetValue(type, out XafTypeInfo info))
					types[type] = info = new XafTypeInfo(this, type);
				return info;
			}
		}
		public ITypeInfo FindTypeInfo(string typeName)
		{
			lock(types)
			{
				XafTypeInfo known = types.Values.FirstOrDefault(t => t.FullName == typeName);
				if(known != null) return known;
			}
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(typeName, false);
				if(t != null) return FindTypeInfo(t);
			}
			return null;
		}
		public IEnumerable<ITypeInfo> PersistentTypes { get { lock(types) return types.Values.Where(t => t.IsPersistent).ToList(); } }
		internal IEnumerable<XafTypeInfo> Known { get { lock(types) return types.Values.ToList(); } }
		/// <summary>
		/// RefreshInfo does nothing in this stub, while XAF's TypesInfo reloads its cached metadata
		/// for the given type; here a type's info is built once and kept, and only its member list
		/// is filled on first use.
		/// </summary>
		public void RefreshInfo(Type type) { }
		public void RegisterEntity(Type type) { FindTypeInfo(type); }
	}

	public abstract class BaseInfo : IBaseInfo
	{
		readonly List<Attribute> added = new List<Attribute>();
		protected abstract IEnumerable<Attribute> Declared { get; }
		public IEnumerable<T> FindAttributes<T>() where T : Attribute { return added.OfType<T>().Concat(Declared.OfType<T>()); }
		public T FindAttribute<T>() where T : Attribute { return FindAttributes<T>().FirstOrDefault(); }
		public void AddAttribute(Attribute attribute) { added.Insert(0, attribute); }
	}

	public class XafTypeInfo : BaseInfo, ITypeInfo
	{
		readonly TypesInfo owner;
		List<IMemberInfo> members;
		internal XafTypeInfo(TypesInfo owner, Type type) { this.owner = owner; Type = type; }
		public Type Type { get; }
		public string Name { get { return Type.Name; } }
		public string FullName { get { return Type.FullName; } }
		public ITypeInfo Base { get { return owner.FindTypeInfo(Type.BaseType); } }
		protected override IEnumerable<Attribute> Declared { get { return Type.GetCustomAttributes(true).Cast<Attribute>(); } }
		/// <summary>A class is persistent when it derives from the XPO persistent base and is not marked non-persistent.</summary>
		public bool IsPersistent
		{
			get
			{
				return !Type.IsInterface && typeof(DevExpress.Xpo.PersistentBase).IsAssignableFrom(Type)
					&& !Type.GetCustomAttributes(typeof(DevExpress.Xpo.NonPersistentAttribute), false).Any();
			}
		}
		public bool IsAbstract { get { return Type.IsAbstract; } }
		public bool IsInterface { get { return Type.IsInterface; } }
		public IEnumerable<IMemberInfo> Members
		{
			get
			{
				if(members == null)
					members = Type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
						.Where(p => p.GetIndexParameters().Length == 0)
						.GroupBy(p => p.Name).Select(g => (IMemberInfo)new XafMemberInfo(owner, this, g.First())).ToList();
				return members;
			}
		}
		public IEnumerable<IMemberInfo> OwnMembers { get { return Members.Where(m => ((XafMemberInfo)m).Property.DeclaringType == Type); } }
		public IMemberInfo KeyMember { get { return Members.FirstOrDefault(m => m.FindAttribute<DevExpress.Xpo.KeyAttribute>() != null) ?? FindMember("Oid"); } }
		public IEnumerable<ITypeInfo> Descendants { get { return owner.Known.Where(t => t.Type != Type && Type.IsAssignableFrom(t.Type)); } }
		public IMemberInfo FindMember(string name)
		{
			if(name.Contains("."))
			{
				int dot = name.IndexOf('.');
				IMemberInfo first = FindMember(name.Substring(0, dot));
				return first?.MemberTypeInfo?.FindMember(name.Substring(dot + 1));
			}
			return Members.FirstOrDefault(m => m.Name == name);
		}
		public bool IsAssignableFrom(ITypeInfo typeInfo) { return Type.IsAssignableFrom(typeInfo.Type); }
		public override string ToString() { return FullName; }
	}

	public partial class XafMemberInfo : BaseInfo, IMemberInfo
	{
		readonly TypesInfo typesInfo;
		internal XafMemberInfo(TypesInfo typesInfo, ITypeInfo owner, PropertyInfo property) { this.typesInfo = typesInfo; Owner = owner; Property = property; }
		internal PropertyInfo Property { get; }
		protected override IEnumerable<Attribute> Declared { get { return Property.GetCustomAttributes(true).Cast<Attribute>(); } }
		public string Name { get { return Property.Name; } }
		public Type MemberType { get { return Property.PropertyType; } }
		public ITypeInfo Owner { get; }
		public ITypeInfo MemberTypeInfo { get { return typesInfo.FindTypeInfo(MemberType); } }
		public bool IsList { get { return typeof(IList).IsAssignableFrom(MemberType) || (MemberType.IsGenericType && MemberType.GetGenericTypeDefinition() == typeof(IList<>)); } }
		public Type ListElementType
		{
			get { return IsList && MemberType.IsGenericType ? MemberType.GetGenericArguments()[0] : null; }
		}
		public bool IsPersistent
		{
			get
			{
				if(FindAttribute<DevExpress.Xpo.NonPersistentAttribute>() != null || IsList) return false;
				return Property.CanWrite || FindAttribute<DevExpress.Xpo.PersistentAttribute>() != null;
			}
		}
		public bool IsReadOnly { get { return !Property.CanWrite; } }
		public bool IsVisible { get { var b = FindAttribute<System.ComponentModel.BrowsableAttribute>(); return b == null || b.Browsable; } }
		public object GetValue(object obj) { return Property.GetValue(obj, null); }
		public void SetValue(object obj, object value) { Property.SetValue(obj, value, null); }
		public override string ToString() { return Name; }
	}

	public static class XafTypesInfo
	{
		static readonly TypesInfo instance = new TypesInfo();
		public static ITypesInfo Instance { get { return instance; } }
	}
}
