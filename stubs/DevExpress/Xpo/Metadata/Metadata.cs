// Stand-in for DevExpress XPO metadata (DevExpress.Xpo.Metadata; served by no registry): class
// and member information read by reflection from the persistent classes and their mapping
// attributes, which the session uses to store, load and relate objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace DevExpress.Xpo.Metadata
{
    public abstract class XPDictionary
    {
        /// <summary>
        /// These caches are static, so every XPDictionary instance shares one set of class infos,
        /// and each XPClassInfo keeps the dictionary that first asked for it. In DevExpress XPO,
        /// each dictionary holds its own metadata.
        /// </summary>
        static readonly Dictionary<Type, XPClassInfo> classInfos = new Dictionary<Type, XPClassInfo>();
        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        public XPClassInfo GetClassInfo(Type classType)
        {
            return QueryClassInfo(classType) ?? throw new ArgumentException("The type " + classType + " is not a persistent class.");
        }

        public XPClassInfo GetClassInfo(object theObject) { return GetClassInfo(theObject.GetType()); }

        public XPClassInfo QueryClassInfo(Type classType)
        {
            if (classType == null || !typeof(PersistentBase).IsAssignableFrom(classType)) return null;
            lock (classInfos)
            {
                if (classInfos.TryGetValue(classType, out var info)) return info;
                info = new XPClassInfo(this, classType);
                classInfos[classType] = info;
                return info;
            }
        }

        public ICollection<XPClassInfo> Classes { get { lock (classInfos) return classInfos.Values.ToList(); } }

        /// <summary>Finds a persistent class by full or short name among the loaded assemblies.</summary>
        internal Type ResolveType(string name)
        {
            lock (typesByName)
            {
                if (typesByName.TryGetValue(name, out var t) && t != null) return t;
                t = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic) continue;
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(PersistentBase).IsAssignableFrom(x));
                    if (t != null) break;
                }
                typesByName[name] = t;
                return t;
            }
        }

        internal IEnumerable<Type> PersistentTypesAssignableTo(Type baseType, IEnumerable<string> storedTypeNames)
        {
            return storedTypeNames.Select(ResolveType).Where(t => t != null && baseType.IsAssignableFrom(t));
        }
    }

    public class ReflectionDictionary : XPDictionary { }

    public class XPClassInfo
    {
        readonly Dictionary<string, XPMemberInfo> members = new Dictionary<string, XPMemberInfo>();
        readonly List<XPMemberInfo> memberList = new List<XPMemberInfo>();

        // Members of these classes are the framework's own, not mapped ones.
        static readonly Type[] frameworkBases = { typeof(PersistentBase), typeof(XPBaseObject), typeof(XPCustomObject), typeof(XPLiteObject), typeof(object) };

        internal XPClassInfo(XPDictionary dictionary, Type classType)
        {
            Dictionary = dictionary;
            ClassType = classType;
            // The loop stops at PersistentBase, XPBaseObject, XPCustomObject, XPLiteObject and
            // object, so members declared on those bases are never collected. In DevExpress XPO,
            // Members also lists service members such as GCRecord and OptimisticLockField.
            for (Type t = classType; t != null && !frameworkBases.Contains(t); t = t.BaseType)
                CollectMembers(t);
            KeyProperty = memberList.FirstOrDefault(m => m.IsKey);
            Type root = classType;
            while (root.BaseType != null && !frameworkBases.Contains(root.BaseType) && root.BaseType != typeof(XPObject) && root.BaseType != typeof(BaseObject))
                root = root.BaseType;
            RootType = root;
        }

        void CollectMembers(Type t)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var p in t.GetProperties(flags))
            {
                if (p.GetIndexParameters().Length > 0 || members.ContainsKey(p.Name)) continue;
                var m = new XPMemberInfo(this, p);
                members[p.Name] = m; memberList.Add(m);
            }
            foreach (var f in t.GetFields(flags))
            {
                if (members.ContainsKey(f.Name) || !f.IsDefined(typeof(PersistentAttribute), true)) continue;
                var m = new XPMemberInfo(this, f);
                members[f.Name] = m; memberList.Add(m);
            }
        }

        public XPDictionary Dictionary { get; }
        public Type ClassType { get; }
        public string FullName => ClassType.FullName;
        /// <summary>
        /// Every class in a hierarchy gets its root class's name here, and a PersistentAttribute on
        /// the class is ignored. By default, DevExpress XPO gives each class its own table and
        /// honours the mapped name.
        /// </summary>
        public string TableName => RootType.Name;
        public string AssemblyName => ClassType.Assembly.GetName().Name;
        internal Type RootType { get; }
        public XPMemberInfo KeyProperty { get; }
        public bool IsPersistent => !ClassType.IsDefined(typeof(NonPersistentAttribute), false);
        public XPClassInfo BaseClass => Dictionary.QueryClassInfo(ClassType.BaseType);

        public ICollection<XPMemberInfo> Members => memberList;
        public IEnumerable<XPMemberInfo> PersistentProperties => memberList.Where(m => m.IsPersistent);
        public IEnumerable<XPMemberInfo> CollectionProperties => memberList.Where(m => m.IsAssociationList);
        public IEnumerable<XPMemberInfo> AssociationListProperties => CollectionProperties;

        public XPMemberInfo FindMember(string memberName)
        {
            return members.TryGetValue(memberName, out var m) ? m : null;
        }

        public XPMemberInfo GetMember(string memberName)
        {
            return FindMember(memberName) ?? throw new Data.Filtering.Exceptions.InvalidPropertyPathException(
                "The member '" + memberName + "' was not found in the class " + FullName + ".");
        }

        public object CreateNewObject(Session session) { return Activator.CreateInstance(ClassType, session); }
        public object CreateObject(Session session) { return CreateNewObject(session); }

        public bool IsAssignableTo(XPClassInfo other) { return other.ClassType.IsAssignableFrom(ClassType); }

        public Attribute FindAttributeInfo(Type attributeType) { return Attribute.GetCustomAttribute(ClassType, attributeType, true); }
        public bool HasAttribute(Type attributeType) { return ClassType.IsDefined(attributeType, true); }

        public override string ToString() { return FullName; }
    }

    public class XPMemberInfo
    {
        readonly PropertyInfo property;
        readonly FieldInfo field;
        CriteriaOperator aliasCriteria;
        bool associatedResolved;
        XPMemberInfo associated;

        internal XPMemberInfo(XPClassInfo owner, PropertyInfo property)
        {
            Owner = owner; this.property = property; Name = property.Name; MemberType = property.PropertyType;
            Init(property);
            bool isList = typeof(IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(string) && MemberType != typeof(byte[]);
            if (isList && (association != null || IsManyToManyAlias)) IsAssociationList = !IsManyToManyAlias;
            else if (AliasExpression == null && !property.IsDefined(typeof(NonPersistentAttribute), true) && !isList)
            {
                var setter = property.GetSetMethod(true);
                IsPersistent = property.IsDefined(typeof(PersistentAttribute), true)
                    || (setter != null && setter.IsPublic && property.GetGetMethod() != null);
            }
        }

        internal XPMemberInfo(XPClassInfo owner, FieldInfo field)
        {
            Owner = owner; this.field = field; Name = field.Name; MemberType = field.FieldType;
            Init(field);
            IsPersistent = true;
        }

        AssociationAttribute association;

        void Init(MemberInfo mi)
        {
            association = (AssociationAttribute)Attribute.GetCustomAttribute(mi, typeof(AssociationAttribute), true);
            AliasExpression = ((PersistentAliasAttribute)Attribute.GetCustomAttribute(mi, typeof(PersistentAliasAttribute), true))?.AliasExpression;
            var conv = (ValueConverterAttribute)Attribute.GetCustomAttribute(mi, typeof(ValueConverterAttribute), true);
            if (conv != null) Converter = conv.Converter;
            var key = (KeyAttribute)Attribute.GetCustomAttribute(mi, typeof(KeyAttribute), true);
            IsKey = key != null;
            IsAutoGenerate = key?.AutoGenerate ?? false;
            IsAggregated = mi.IsDefined(typeof(AggregatedAttribute), true);
            IsDelayed = mi.IsDefined(typeof(DelayedAttribute), true);
            ManyToManyAlias = (ManyToManyAliasAttribute)Attribute.GetCustomAttribute(mi, typeof(ManyToManyAliasAttribute), true);
            MappingField = ((PersistentAttribute)Attribute.GetCustomAttribute(mi, typeof(PersistentAttribute), true))?.MapTo ?? mi.Name;
            Attributes = Attribute.GetCustomAttributes(mi, true);
        }

        public string Name { get; }
        public Type MemberType { get; }
        public XPClassInfo Owner { get; }
        public string MappingField { get; private set; }
        public bool IsPersistent { get; }
        public bool IsKey { get; private set; }
        public bool IsAutoGenerate { get; private set; }
        public bool IsAggregated { get; private set; }
        public bool IsDelayed { get; private set; }
        public bool IsAliased => AliasExpression != null;
        public string AliasExpression { get; private set; }
        public ValueConverter Converter { get; private set; }
        public Attribute[] Attributes { get; private set; }
        public bool IsReadOnly => field == null && property.GetSetMethod(true) == null;
        internal ManyToManyAliasAttribute ManyToManyAlias { get; private set; }
        internal bool IsManyToManyAlias => ManyToManyAlias != null;
        public bool IsAssociationList { get; }
        public bool IsCollection => IsAssociationList;
        public bool IsAssociation => association != null;
        public string AssociationName => association?.Name;
        public XPClassInfo ReferenceType => IsAssociationList ? null : Owner.Dictionary.QueryClassInfo(MemberType);
        public bool IsReference => ReferenceType != null;

        public XPClassInfo CollectionElementType
        {
            get
            {
                if (!IsAssociationList && !IsManyToManyAlias) return null;
                Type element = association?.ElementType ?? (MemberType.IsGenericType ? MemberType.GetGenericArguments()[0] : null);
                return Owner.Dictionary.QueryClassInfo(element);
            }
        }

        /// <summary>True for a collection whose other end is a collection too.</summary>
        public bool IsManyToMany => IsAssociationList && GetAssociatedMember()?.IsAssociationList == true;

        internal CriteriaOperator AliasCriteria => aliasCriteria ?? (aliasCriteria = CriteriaOperator.Parse(AliasExpression));

        /// <summary>The member at the other end of the association.</summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (associatedResolved || association == null) return associated;
            XPClassInfo other = IsAssociationList ? CollectionElementType : ReferenceType;
            if (other != null)
            {
                associated = other.Members.FirstOrDefault(m => m != this && m.IsAssociation && m.AssociationName == AssociationName
                    && Relates(m, Owner.ClassType));
            }
            associatedResolved = true;
            return associated;
        }

        static bool Relates(XPMemberInfo m, Type ownerType)
        {
            Type t = m.IsAssociationList ? m.CollectionElementType?.ClassType : m.MemberType;
            return t != null && (t.IsAssignableFrom(ownerType) || ownerType.IsAssignableFrom(t));
        }

        public object GetValue(object theObject)
        {
            try { return field != null ? field.GetValue(theObject) : property.GetValue(theObject, null); }
            catch (TargetInvocationException e) when (e.InnerException != null) { throw e.InnerException; }
        }

        public void SetValue(object theObject, object theValue)
        {
            try
            {
                if (field != null) field.SetValue(theObject, theValue);
                else if (property.GetSetMethod(true) != null) property.SetValue(theObject, theValue, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null) { throw e.InnerException; }
        }

        public Attribute FindAttributeInfo(Type attributeType) { return Attributes.FirstOrDefault(attributeType.IsInstanceOfType); }
        public bool HasAttribute(Type attributeType) { return FindAttributeInfo(attributeType) != null; }

        public override string ToString() { return Name; }
    }

    /// <summary>Converts a member's value to and from the form that is stored.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    public class UtcDateTimeConverter : ValueConverter
    {
        public override Type StorageType => typeof(DateTime);
        public override object ConvertToStorageType(object value) { return value is DateTime d ? d.ToUniversalTime() : value; }
        public override object ConvertFromStorageType(object value) { return value is DateTime d ? DateTime.SpecifyKind(d, DateTimeKind.Utc).ToLocalTime() : value; }
    }
}
