// Stand-in for DevExpress XPO persistent base classes (DevExpress.Xpo; served by no registry):
// objects keep their values, raise their change hooks, reach their association collections and
// evaluate their PersistentAlias expressions; the Session stores and loads them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public interface ISessionProvider
    {
        Session Session { get; }
    }

    public interface IXPSimpleObject : ISessionProvider
    {
        XPClassInfo ClassInfo { get; }
    }

    public enum ObjectChangeReason { PropertyChanged, Reset, BeginEdit, EndEdit, CancelEdit, Delete }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(Session session, object obj, ObjectChangeReason reason, string propertyName, object oldValue, object newValue)
        {
            Session = session; Object = obj; Reason = reason; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue;
        }
        public Session Session { get; }
        public object Object { get; }
        public ObjectChangeReason Reason { get; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    public abstract class PersistentBase : IXPSimpleObject, INotifyPropertyChanged
    {
        // Set by the session just before it constructs an object that it loads from the store.
        [ThreadStatic] internal static Type typeBeingLoaded;

        readonly Session session;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal readonly Dictionary<string, XPBaseCollection> collections = new Dictionary<string, XPBaseCollection>();
        internal int loadingCount;
        internal bool isSaving;
        internal bool isDeleted;

        protected PersistentBase() : this(XpoDefault.Session) { }

        protected PersistentBase(Session session)
        {
            this.session = session ?? XpoDefault.Session;
            if (typeBeingLoaded == GetType())
            {
                typeBeingLoaded = null;
                loadingCount = 1;
                return;
            }
            this.session.RegisterNewObject(this);
            AfterConstruction();
        }

        public Session Session => session;
        public XPClassInfo ClassInfo => session.GetClassInfo(this);
        public bool IsLoading => loadingCount > 0;
        public bool IsSaving => isSaving;
        public bool IsDeleted => isDeleted;
        public object This => this;

        public event ObjectChangeEventHandler Changed;
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void AfterConstruction() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void OnLoading() { }
        protected virtual void OnLoaded() { }

        internal void CallOnSaving() { OnSaving(); }
        internal void CallOnSaved() { OnSaved(); }
        internal void CallOnDeleting() { OnDeleting(); }
        internal void CallOnDeleted() { OnDeleted(); }
        internal void CallOnLoading() { OnLoading(); }
        internal void CallOnLoaded() { OnLoaded(); }

        protected void OnChanged(string propertyName) { OnChanged(propertyName, null, null); }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (IsLoading) return;
            session.MarkModified(this);
            Changed?.Invoke(this, new ObjectChangeEventArgs(session, this, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            session.RaiseObjectChanged(this, propertyName, oldValue, newValue);
        }

        /// <summary>A value a nested unit of work committed here: the object is modified and its change is told, as OnChanged tells it.</summary>
        internal void RaiseChanged(string propertyName, object oldValue, object newValue)
        {
            session.MarkModified(this);
            Changed?.Invoke(this, new ObjectChangeEventArgs(session, this, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            session.RaiseObjectChanged(this, propertyName, oldValue, newValue);
        }

        void Assigned(string propertyName, object oldValue, object newValue)
        {
            if (!IsLoading && oldValue != newValue && (oldValue is PersistentBase || newValue is PersistentBase))
                session.AssociationReferenceChanged(this, propertyName, oldValue as PersistentBase, newValue as PersistentBase);
            OnChanged(propertyName, oldValue, newValue);
        }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            T oldValue = propertyValueHolder;
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue)) return false;
            propertyValueHolder = newValue;
            Assigned(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            values.TryGetValue(propertyName, out object oldValue);
            if (Equals(oldValue, newValue)) return false;
            values[propertyName] = newValue;
            Assigned(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue) { return SetPropertyValue(propertyName, (object)newValue); }

        protected object GetPropertyValue(string propertyName)
        {
            return values.TryGetValue(propertyName, out object v) ? v : null;
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            return values.TryGetValue(propertyName, out object v) && v != null ? (T)v : default(T);
        }

        /// <summary>
        /// Delayed properties are kept and read here like any other value, with no deferred load
        /// from the store on the first read as XPO performs.
        /// </summary>
        protected object GetDelayedPropertyValue(string propertyName) { return GetPropertyValue(propertyName); }
        protected T GetDelayedPropertyValue<T>(string propertyName) { return GetPropertyValue<T>(propertyName); }
        protected bool SetDelayedPropertyValue(string propertyName, object value) { return SetPropertyValue(propertyName, value); }
        protected bool SetDelayedPropertyValue<T>(string propertyName, T value) { return SetPropertyValue(propertyName, (object)value); }

        protected XPCollection<T> GetCollection<T>([CallerMemberName] string propertyName = null)
        {
            if (!collections.TryGetValue(propertyName, out var c))
            {
                c = CreateCollection<T>(ClassInfo.GetMember(propertyName));
                collections[propertyName] = c;
            }
            return (XPCollection<T>)c;
        }

        protected XPCollection GetCollection(string propertyName)
        {
            if (!collections.TryGetValue(propertyName, out var c))
            {
                var member = ClassInfo.GetMember(propertyName);
                c = new XPCollection(session, this, member);
                collections[propertyName] = c;
            }
            return (XPCollection)c;
        }

        protected virtual XPCollection<T> CreateCollection<T>(XPMemberInfo property)
        {
            return new XPCollection<T>(session, this, property);
        }

        protected IList<T> GetList<T>([CallerMemberName] string propertyName = null)
        {
            var member = ClassInfo.GetMember(propertyName);
            if (member.IsManyToManyAlias)
            {
                var links = (XPBaseCollection)ClassInfo.GetMember(member.ManyToManyAlias.OneToManyCollectionName).GetValue(this);
                return new ManyToManyAliasList<T>(links, member.ManyToManyAlias.ReferenceInTheIntermediateTableName);
            }
            return GetCollection<T>(propertyName);
        }

        public object Evaluate(CriteriaOperator expression) { return CriteriaEvaluator.Evaluate(expression, this, session); }
        public object Evaluate(string expression) { return Evaluate(CriteriaOperator.Parse(expression)); }

        public object EvaluateAlias(string memberName)
        {
            var member = ClassInfo.GetMember(memberName);
            if (!member.IsAliased) throw new InvalidOperationException("The member " + memberName + " has no PersistentAlias.");
            return CriteriaEvaluator.Evaluate(member.AliasCriteria, this, session);
        }

        internal object GetMemberValueForCriteria(string name)
        {
            var member = ClassInfo.FindMember(name);
            if (member != null) return member.GetValue(this);
            if (name == "Session") return session;
            if (name == "ObjectType") return session.GetObjectType(ClassInfo);
            return CriteriaEvaluator.GetReflectedMember(this, name);
        }

        public void Save() { session.Save(this); }
        public void Delete() { session.Delete(this); }
        public void Reload() { session.Reload(this); }

        internal static object GetKeyOf(object value)
        {
            if (value is PersistentBase pb) return pb.ClassInfo.KeyProperty?.GetValue(pb);
            return value;
        }
    }

    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject() { }
        protected XPBaseObject(Session session) : base(session) { }

        public object GetMemberValue(string propertyName) { return ClassInfo.GetMember(propertyName).GetValue(this); }
        public void SetMemberValue(string propertyName, object newValue) { ClassInfo.GetMember(propertyName).SetValue(this, newValue); }
    }

    /// <summary>
    /// XPCustomObject and XPLiteObject add nothing to XPBaseObject here; in XPO, XPCustomObject
    /// turns on deferred deletion and optimistic locking, and XPLiteObject turns both off.
    /// </summary>
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
    }

    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject() { }
        protected XPLiteObject(Session session) : base(session) { }
    }

    /// <summary>A persistent object with an int key that the store numbers on first save.</summary>
    public abstract class XPObject : XPCustomObject
    {
        [Persistent("OID"), Key(true)]
        int oid = -1;

        protected XPObject() { }
        protected XPObject(Session session) : base(session) { }

        [PersistentAlias("oid")]
        public int Oid => oid;
    }

    /// <summary>Holds a value that is loaded only when read; here it is kept like any other.</summary>
    public sealed class XPDelayedProperty
    {
        public object Value { get; set; }
        public bool IsLoaded => true;
    }

    /// <summary>The persistent type register; one record per class that the store has seen.</summary>
    public class XPObjectType : XPObject
    {
        public XPObjectType(Session session) : base(session) { }

        string typeName;
        public string TypeName { get => typeName; set => SetPropertyValue(nameof(TypeName), ref typeName, value); }

        string assemblyName;
        public string AssemblyName { get => assemblyName; set => SetPropertyValue(nameof(AssemblyName), ref assemblyName, value); }
    }

    /// <summary>A stored pointer to any persistent object: its type and its key as text.</summary>
    public class XPWeakReference : XPCustomObject
    {
        [Persistent("Oid"), Key(true)]
        Guid oid = Guid.Empty;

        public XPWeakReference(Session session) : base(session) { }
        public XPWeakReference(Session session, object target) : base(session) { Target = target; }

        public override void AfterConstruction() { base.AfterConstruction(); oid = XpoDefault.NewGuid(); }

        [PersistentAlias("oid")]
        public Guid Oid => oid;

        XPObjectType targetType;
        public XPObjectType TargetType { get => targetType; set => SetPropertyValue(nameof(TargetType), ref targetType, value); }

        string targetKey;
        public string TargetKey { get => targetKey; set => SetPropertyValue(nameof(TargetKey), ref targetKey, value); }

        [NonPersistent]
        public object Target
        {
            get
            {
                Type type = targetType == null ? null : Session.Dictionary.ResolveType(targetType.TypeName);
                return type == null ? null : Session.GetObjectByKey(type, StringToKey(targetKey));
            }
            set
            {
                TargetType = value == null ? null : Session.GetObjectType(value);
                TargetKey = value == null ? null : KeyToString(GetKeyOf(value));
            }
        }

        /// <summary>"[Type]value", so that StringToKey can rebuild the key.</summary>
        public static string KeyToString(object key)
        {
            if (key == null) return null;
            return "[" + key.GetType().FullName + "]" + (key is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : key.ToString());
        }

        public static object StringToKey(string value)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '[') return value;
            int end = value.IndexOf(']');
            Type type = Type.GetType(value.Substring(1, end - 1));
            string text = value.Substring(end + 1);
            if (type == typeof(Guid)) return new Guid(text);
            return type == null ? text : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The targets of a collection of link objects: adding a target makes a link object, removing
    /// one deletes its link object.
    /// </summary>
    sealed class ManyToManyAliasList<T> : IList<T>
    {
        readonly XPBaseCollection links;
        readonly string reference;

        public ManyToManyAliasList(XPBaseCollection links, string reference) { this.links = links; this.reference = reference; }

        object Target(object link) { return ((PersistentBase)link).ClassInfo.GetMember(reference).GetValue(link); }
        List<T> Targets => links.Cast<object>().Select(Target).OfType<T>().ToList();

        public void Add(T item)
        {
            if (item == null) return;
            var link = (PersistentBase)links.Session.GetClassInfo(links.ObjectType).CreateNewObject(links.Session);
            link.ClassInfo.GetMember(reference).SetValue(link, item);
            links.BaseAdd(link);
        }

        public bool Remove(T item)
        {
            var link = links.Cast<object>().FirstOrDefault(l => Equals(Target(l), item));
            if (link == null) return false;
            links.BaseRemove(link);
            links.Session.Delete(link);
            return true;
        }

        public T this[int index] { get => Targets[index]; set => throw new NotSupportedException(); }
        public int Count => Targets.Count;
        public bool IsReadOnly => false;
        public void Clear() { foreach (var t in Targets) Remove(t); }
        public bool Contains(T item) { return Targets.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { Targets.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return Targets.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public int IndexOf(T item) { return Targets.IndexOf(item); }
        public void Insert(int index, T item) { Add(item); }
        public void RemoveAt(int index) { Remove(Targets[index]); }
    }
}
