// Stand-in for the DevExpress XPO session, unit of work and data layers (DevExpress.Xpo; served
// by no registry): an identity map of persistent objects over the in-memory store of a connection
// string (InMemoryDataStore), with new, changed and deleted objects written on commit and the
// OnSaving/OnSaved/OnDeleting/OnDeleted hooks called as XPO calls them (an object is marked
// deleted before its OnDeleting, so a cascade back to it does not delete it again).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using static DevExpress.Xpo.DB.InMemoryDataStore;

namespace DevExpress.Xpo
{
    public enum PersistentCriteriaEvaluationBehavior { BeforeTransaction, InTransaction }

    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) : this(new OperandProperty(propertyName), direction) { }
        public SortProperty(CriteriaOperator property, SortingDirection direction) { Property = property; Direction = direction; }
        public CriteriaOperator Property { get; set; }
        public string PropertyName => Property is OperandProperty p ? p.PropertyName : Property?.ToString();
        public SortingDirection Direction { get; set; }
    }

    public class SortingCollection : List<SortProperty>
    {
        public SortingCollection() { }
        // The owner collection that callers may pass first (as null) is not kept.
        public SortingCollection(params SortProperty[] sortProperties) : base((sortProperties ?? new SortProperty[0]).Where(p => p != null)) { }
    }

    public class ObjectManipulationEventArgs : EventArgs
    {
        public ObjectManipulationEventArgs(Session session, object obj) { Session = session; Object = obj; }
        public Session Session { get; }
        public object Object { get; }
    }

    public delegate void ObjectManipulationEventHandler(object sender, ObjectManipulationEventArgs e);

    public class SessionManipulationEventArgs : EventArgs
    {
        public SessionManipulationEventArgs(Session session) { Session = session; }
        public Session Session { get; }
    }

    public delegate void SessionManipulationEventHandler(object sender, SessionManipulationEventArgs e);

    public interface IDataLayer : IDisposable
    {
        XPDictionary Dictionary { get; }
        IDataStore ConnectionProvider { get; }
        AutoCreateOption AutoCreateOption { get; }
    }

    public class SimpleDataLayer : IDataLayer
    {
        public SimpleDataLayer(IDataStore provider) : this(XpoDefault.Dictionary, provider) { }
        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? XpoDefault.Dictionary;
            ConnectionProvider = provider ?? new InMemoryDataStore();
        }
        public XPDictionary Dictionary { get; }
        public IDataStore ConnectionProvider { get; }
        public AutoCreateOption AutoCreateOption => ConnectionProvider.AutoCreateOption;
        public void Dispose() { }
    }

    /// <summary>
    /// This class adds nothing to SimpleDataLayer here; in XPO it is the layer meant to be shared
    /// by several threads at once.
    /// </summary>
    public class ThreadSafeDataLayer : SimpleDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider) : base(provider) { }
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
    }

    public static class XpoDefault
    {
        static IDataLayer dataLayer;
        static Session session;
        static readonly XPDictionary dictionary = new ReflectionDictionary();

        public static string ConnectionString { get; set; }
        public static bool TrackPropertiesModifications { get; set; }
        public static XPDictionary Dictionary => dictionary;

        public static IDataLayer DataLayer
        {
            get => dataLayer ?? (dataLayer = GetDataLayer(ConnectionString, AutoCreateOption.DatabaseAndSchema));
            set => dataLayer = value;
        }

        public static Session Session
        {
            get => session ?? (session = new Session(DataLayer));
            set => session = value;
        }

        public static Guid NewGuid() { return Guid.NewGuid(); }

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
        {
            // Every connection string gives an in-memory store here, whatever provider it names;
            // XPO picks a database provider from the connection string.
            return InMemoryDataStore.ForConnectionString(connectionString, autoCreateOption);
        }

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            // Nothing is ever handed back to dispose on disconnect: the array is always empty.
            objectsToDisposeOnDisconnect = new IDisposable[0];
            return GetConnectionProvider(connectionString, autoCreateOption);
        }

        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption)
        {
            return new SimpleDataLayer(dictionary, GetConnectionProvider(connectionString, autoCreateOption));
        }
    }

    public class Session : Component, ISessionProvider
    {
        readonly Dictionary<string, PersistentBase> identity = new Dictionary<string, PersistentBase>();
        readonly List<PersistentBase> newObjects = new List<PersistentBase>();
        readonly List<PersistentBase> modified = new List<PersistentBase>();
        readonly List<PersistentBase> deleted = new List<PersistentBase>();
        /// <summary>The objects in the identity map (an object space's Refresh reloads them all).</summary>
        internal List<PersistentBase> LoadedObjects => identity.Values.ToList();
        readonly Dictionary<string, ManyToManyLinks> links = new Dictionary<string, ManyToManyLinks>();
        /// <summary>The session a nested unit of work reads from and commits to.</summary>
        internal Session parentSession;
        bool explicitTransaction;
        bool committing;
        bool linksChanged;
        Session committedView;
        int committedViewVersion;

        sealed class ManyToManyLinks
        {
            public XPMemberInfo Member;
            public readonly HashSet<string> Original = new HashSet<string>();
            public readonly List<(PersistentBase left, PersistentBase right)> Pairs = new List<(PersistentBase, PersistentBase)>();
        }

        public Session() : this(XpoDefault.DataLayer) { }
        public Session(IDataLayer layer)
        {
            DataLayer = layer ?? XpoDefault.DataLayer;
        }

        public IDataLayer DataLayer { get; }
        public XPDictionary Dictionary => DataLayer.Dictionary;
        Session ISessionProvider.Session => this;
        internal InMemoryDataStore Store => (InMemoryDataStore)DataLayer.ConnectionProvider;
        public virtual bool InTransaction => explicitTransaction;
        public bool IsConnected => true;
        public bool TrackPropertiesModifications { get; set; }
        public bool IsObjectsSaving => committing;

        public event ObjectManipulationEventHandler ObjectSaving;
        public event ObjectManipulationEventHandler ObjectSaved;
        public event ObjectManipulationEventHandler ObjectDeleting;
        public event ObjectManipulationEventHandler ObjectDeleted;
        public event ObjectChangeEventHandler ObjectChanged;
        public event SessionManipulationEventHandler BeforeCommitTransaction;
        public event SessionManipulationEventHandler AfterCommitTransaction;
        public event SessionManipulationEventHandler AfterRollbackTransaction;

        /// <summary>
        /// Connecting and disconnecting do nothing here, and IsConnected is always true; XPO opens
        /// and closes a database connection.
        /// </summary>
        public void Connect() { }
        public void Disconnect() { }
        /// <summary>
        /// Both overloads do nothing here; XPO creates or alters the tables for the given classes.
        /// </summary>
        public void UpdateSchema(params Type[] types) { }
        public void UpdateSchema() { }

        // ---- metadata ----
        public XPClassInfo GetClassInfo(Type classType) { return Dictionary.GetClassInfo(classType); }
        public XPClassInfo GetClassInfo<T>() { return GetClassInfo(typeof(T)); }
        public XPClassInfo GetClassInfo(object theObject) { return GetClassInfo(theObject.GetType()); }

        public object GetKeyValue(object theObject) { return PersistentBase.GetKeyOf(theObject); }

        // ---- state ----
        internal void RegisterNewObject(PersistentBase obj) { newObjects.Add(obj); }

        internal void MarkModified(PersistentBase obj)
        {
            if (!obj.isDeleted && !newObjects.Contains(obj) && !modified.Contains(obj)) modified.Add(obj);
        }

        internal void RaiseObjectChanged(PersistentBase obj, string propertyName, object oldValue, object newValue)
        {
            ObjectChanged?.Invoke(this, new ObjectChangeEventArgs(this, obj, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue));
        }

        public bool IsNewObject(object theObject) { return theObject is PersistentBase pb && (newObjects.Contains(pb) || parentSession?.IsNewId(IdOf(pb)) == true); }
        bool IsNewId(string id) { return newObjects.Any(o => IdOf(o) == id) || parentSession?.IsNewId(id) == true; }
        public bool IsObjectToSave(object theObject) { return theObject is PersistentBase pb && (newObjects.Contains(pb) || modified.Contains(pb)); }
        public bool IsObjectToDelete(object theObject) { return theObject is PersistentBase pb && deleted.Contains(pb); }
        public bool IsObjectMarkedDeleted(object theObject) { return theObject is PersistentBase pb && pb.isDeleted; }
        public ICollection GetObjectsToSave() { return newObjects.Concat(modified).Where(o => !o.isDeleted).ToList(); }
        public ICollection GetObjectsToDelete() { return deleted.ToList(); }

        // ---- keys ----
        static string KeyText(object key)
        {
            switch (key)
            {
                case null: return null;
                case Guid g: return g.ToString();
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return key.ToString();
            }
        }

        internal string IdOf(PersistentBase obj)
        {
            var ci = obj.ClassInfo;
            return ci.RootType.FullName + "|" + KeyText(ci.KeyProperty.GetValue(obj));
        }

        static object ConvertKey(object key, Type keyType)
        {
            if (key == null || keyType.IsInstanceOfType(key)) return key;
            if (key is PersistentBase pb) return PersistentBase.GetKeyOf(pb);
            if (keyType == typeof(Guid)) return key is string s ? new Guid(s) : key;
            return Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture);
        }

        // ---- loading ----
        List<Record> StoredRecords()
        {
            if (parentSession != null) return parentSession.CurrentRecords();
            Store.RefreshIfChanged();
            lock (Store.SyncRoot) return Store.Records.Values.ToList();
        }

        Record StoredRecord(string id)
        {
            if (parentSession != null) return parentSession.CurrentRecord(id);
            lock (Store.SyncRoot) return Store.Records.TryGetValue(id, out var r) ? r : null;
        }

        /// <summary>The records as this session has them, its pending changes included: what a nested unit of work reads.</summary>
        List<Record> CurrentRecords()
        {
            var result = StoredRecords().Where(r => !identity.ContainsKey(r.Id)).ToList();
            result.AddRange(identity.Values.Concat(newObjects).Where(o => !o.isDeleted).Select(o => { AssignKey(o); return ToRecord(o); }));
            return result;
        }

        Record CurrentRecord(string id)
        {
            var obj = FindById(id, false);
            return obj == null ? StoredRecord(id) : obj.isDeleted ? null : ToRecord(obj);
        }

        /// <summary>This session's object of the id: loaded, new, or (when load is set) loaded now.</summary>
        PersistentBase FindById(string id, bool load)
        {
            if (identity.TryGetValue(id, out var obj)) return obj;
            obj = newObjects.FirstOrDefault(o => IdOf(o) == id);
            if (obj != null || !load) return obj;
            var r = StoredRecord(id);
            return r == null ? null : Materialize(r);
        }

        PersistentBase Materialize(Record r)
        {
            if (identity.TryGetValue(r.Id, out var existing)) return existing;
            Type type = Dictionary.ResolveType(r.Type);
            if (type == null || type.IsAbstract) return null;
            PersistentBase.typeBeingLoaded = type;
            PersistentBase obj;
            try { obj = (PersistentBase)Activator.CreateInstance(type, this); }
            finally { PersistentBase.typeBeingLoaded = null; }
            obj.loadingCount = 0;
            identity[r.Id] = obj;
            LoadValues(obj, r);
            return obj;
        }

        void LoadValues(PersistentBase obj, Record r)
        {
            obj.loadingCount++;
            try
            {
                obj.CallOnLoading();
                var ci = obj.ClassInfo;
                foreach (var member in ci.PersistentProperties.OrderBy(m => m.IsKey ? 0 : 1))
                {
                    if (member.IsReadOnly || !r.Values.TryGetValue(member.Name, out var sv)) continue;
                    object value;
                    try { value = FromStored(member, sv); }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException) { continue; } // a value the class no longer reads
                    member.SetValue(obj, value);
                }
            }
            finally { obj.loadingCount--; }
            obj.CallOnLoaded();
        }

        object FromStored(XPMemberInfo member, StoredValue sv)
        {
            if (sv.Text == null) return member.MemberType.IsValueType ? Activator.CreateInstance(member.MemberType) : null;
            if (sv.RefType != null)
            {
                Type refType = Dictionary.ResolveType(sv.RefType) ?? member.MemberType;
                return GetObjectByKey(refType, sv.Text);
            }
            if (member.Converter != null)
                return member.Converter.ConvertFromStorageType(ValueText.Parse(sv.Text, member.Converter.StorageType));
            return ValueText.Parse(sv.Text, member.MemberType);
        }

        Record ToRecord(PersistentBase obj)
        {
            var ci = obj.ClassInfo;
            var r = new Record { Type = obj.GetType().FullName, Root = ci.RootType.FullName, Key = KeyText(ci.KeyProperty.GetValue(obj)) };
            foreach (var member in ci.PersistentProperties)
            {
                object v = member.GetValue(obj);
                if (v is PersistentBase reference)
                {
                    r.Values[member.Name] = reference.isDeleted ? new StoredValue()
                        : new StoredValue { Text = KeyText(PersistentBase.GetKeyOf(reference)), RefType = reference.GetType().FullName };
                    continue;
                }
                Type type = member.MemberType;
                if (member.Converter != null) { v = member.Converter.ConvertToStorageType(v); type = member.Converter.StorageType; }
                if (v == null) { r.Values[member.Name] = new StoredValue(); continue; }
                if (ValueText.TryFormat(v, out string text)) r.Values[member.Name] = new StoredValue { Text = text };
            }
            return r;
        }

        /// <summary>Whether this session holds changes not yet committed.</summary>
        bool HoldsChanges => newObjects.Count > 0 || modified.Count > 0 || deleted.Count > 0 || linksChanged;

        /// <summary>
        /// What the store holds without this session's pending changes: queries that run "before
        /// the transaction", as XPO's run against the database, are evaluated there.
        /// </summary>
        Session CommittedView()
        {
            if (!HoldsChanges) return this;
            if (parentSession != null) return new NestedUnitOfWork(parentSession);
            Store.RefreshIfChanged();
            if (committedView == null || committedViewVersion != Store.Version)
            {
                committedView = new Session(DataLayer);
                committedViewVersion = Store.Version;
            }
            return committedView;
        }

        /// <summary>This session's instance of an object that another session loaded.</summary>
        PersistentBase FromOtherSession(PersistentBase obj)
        {
            if (obj == null || obj.Session == this) return obj;
            string id = IdOf(obj);
            if (identity.TryGetValue(id, out var own)) return own;
            var r = StoredRecord(id);
            return r == null ? null : Materialize(r);
        }

        internal IEnumerable<PersistentBase> GetObjectsInTransaction(Type type)
        {
            return GetObjectsCore(GetClassInfo(type), null, null, 0, false, true);
        }

        List<PersistentBase> GetObjectsCore(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int top, bool selectDeleted, bool inTransaction)
        {
            if (!inTransaction)
            {
                var view = CommittedView();
                if (view != this)
                    return view.GetObjectsCore(classInfo, criteria, sorting, top, true, true).Select(FromOtherSession)
                        .Where(o => o != null && (selectDeleted || !o.isDeleted)).ToList();
            }
            var result = new List<PersistentBase>();
            Type type = classInfo.ClassType;
            var typeCache = new Dictionary<string, bool>();
            // As XPO reads by default: with no unsaved changes here, a loaded object that changed in the store is read again.
            bool reread = !HoldsChanges;
            foreach (var r in StoredRecords())
            {
                if (!typeCache.TryGetValue(r.Type, out bool fits))
                {
                    Type t = Dictionary.ResolveType(r.Type);
                    typeCache[r.Type] = fits = t != null && type.IsAssignableFrom(t);
                }
                if (!fits) continue;
                if (reread && identity.TryGetValue(r.Id, out var loaded) && !loaded.isDeleted && ToRecord(loaded).Values
                    .Any(v => r.Values.TryGetValue(v.Key, out var sv) && (sv.Text != v.Value.Text || sv.RefType != v.Value.RefType)))
                    LoadValues(loaded, r);
                var obj = Materialize(r);
                if (obj != null && (selectDeleted || !obj.isDeleted)) result.Add(obj);
            }
            if (inTransaction) result.AddRange(newObjects.Where(o => type.IsInstanceOfType(o) && !o.isDeleted));
            if (!ReferenceEquals(criteria, null)) result = result.Where(o => CriteriaEvaluator.Fit(criteria, o, this)).ToList();
            result = Sort(result, sorting, this);
            return top > 0 ? result.Take(top).ToList() : result;
        }

        internal static List<T> Sort<T>(List<T> items, IList<SortProperty> sorting, Session session)
        {
            if (sorting == null || sorting.Count == 0) return items;
            IOrderedEnumerable<T> ordered = null;
            foreach (var sp in sorting)
            {
                var comparer = Comparer<object>.Create((a, b) => CriteriaEvaluator.Compare(a, b) ?? (a == null ? (b == null ? 0 : -1) : 1));
                Func<T, object> key = o => CriteriaEvaluator.Evaluate(sp.Property, o, session);
                ordered = ordered == null
                    ? (sp.Direction == SortingDirection.Ascending ? items.OrderBy(key, comparer) : items.OrderByDescending(key, comparer))
                    : (sp.Direction == SortingDirection.Ascending ? ordered.ThenBy(key, comparer) : ordered.ThenByDescending(key, comparer));
            }
            return ordered.ToList();
        }

        // ---- queries ----
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force)
        {
            // The force argument is ignored here.
            return GetObjectsCore(classInfo, criteria, sorting, topSelectedRecords, selectDeleted, false);
        }

        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force)
        {
            return GetObjectsCore(classInfo, criteria, sorting, 0, selectDeleted, false).Skip(skipSelectedRecords)
                .Take(topSelectedRecords > 0 ? topSelectedRecords : int.MaxValue).ToList();
        }

        public ICollection GetObjectsInTransaction(XPClassInfo classInfo, CriteriaOperator criteria, bool selectDeleted)
        {
            return GetObjectsCore(classInfo, criteria, null, 0, selectDeleted, true);
        }

        internal List<PersistentBase> Query(Type type, CriteriaOperator criteria, SortingCollection sorting, int top, bool selectDeleted, bool inTransaction)
        {
            return GetObjectsCore(GetClassInfo(type), criteria, sorting, top, selectDeleted, inTransaction);
        }

        public object GetObjectByKey(XPClassInfo classInfo, object id)
        {
            if (id == null) return null;
            object key = ConvertKey(id, classInfo.KeyProperty.MemberType);
            string keyText = KeyText(key);
            string fullId = classInfo.RootType.FullName + "|" + keyText;
            if (!identity.TryGetValue(fullId, out var obj))
            {
                obj = newObjects.FirstOrDefault(o => classInfo.ClassType.IsInstanceOfType(o) && Equals(PersistentBase.GetKeyOf(o), key));
                if (obj == null)
                {
                    Store.RefreshIfChanged();
                    var r = StoredRecord(fullId);
                    obj = r == null ? null : Materialize(r);
                }
            }
            return obj != null && !obj.isDeleted && classInfo.ClassType.IsInstanceOfType(obj) ? obj : null;
        }

        /// <summary>
        /// The alwaysGetFromDb argument is ignored here: an object already in the identity map is
        /// returned as it is, where XPO rereads it from the database.
        /// </summary>
        public object GetObjectByKey(XPClassInfo classInfo, object id, bool alwaysGetFromDb) { return GetObjectByKey(classInfo, id); }
        public object GetObjectByKey(Type classType, object id) { return GetObjectByKey(GetClassInfo(classType), id); }
        public object GetObjectByKey(Type classType, object id, bool alwaysGetFromDb) { return GetObjectByKey(GetClassInfo(classType), id); }
        public T GetObjectByKey<T>(object id) { return (T)GetObjectByKey(GetClassInfo(typeof(T)), id); }
        public T GetObjectByKey<T>(object id, bool alwaysGetFromDb) { return GetObjectByKey<T>(id); }

        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, XPClassInfo classInfo, CriteriaOperator criteria, bool selectDeleted)
        {
            return GetObjectsCore(classInfo, criteria, null, 0, selectDeleted, behavior == PersistentCriteriaEvaluationBehavior.InTransaction).FirstOrDefault();
        }

        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria, bool selectDeleted) { return FindObject(PersistentCriteriaEvaluationBehavior.BeforeTransaction, classInfo, criteria, selectDeleted); }
        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria) { return FindObject(classInfo, criteria, false); }
        public object FindObject(Type classType, CriteriaOperator criteria) { return FindObject(GetClassInfo(classType), criteria, false); }
        public object FindObject(Type classType, CriteriaOperator criteria, bool selectDeleted) { return FindObject(GetClassInfo(classType), criteria, selectDeleted); }
        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, Type classType, CriteriaOperator criteria) { return FindObject(behavior, GetClassInfo(classType), criteria, false); }
        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, XPClassInfo classInfo, CriteriaOperator criteria) { return FindObject(behavior, classInfo, criteria, false); }
        public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(typeof(T), criteria); }
        public T FindObject<T>(CriteriaOperator criteria, bool selectDeleted) { return (T)FindObject(typeof(T), criteria, selectDeleted); }
        public T FindObject<T>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria) { return (T)FindObject(behavior, typeof(T), criteria); }

        public object Evaluate(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria)
        {
            var view = CommittedView();
            object result = CriteriaEvaluator.EvaluateOver(expression, view.GetObjectsCore(classInfo, criteria, null, 0, false, true), view);
            return result is PersistentBase pb ? FromOtherSession(pb) : result;
        }

        public object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria) { return Evaluate(GetClassInfo(objectType), expression, criteria); }
        public object Evaluate<T>(CriteriaOperator expression, CriteriaOperator criteria) { return Evaluate(GetClassInfo(typeof(T)), expression, criteria); }

        public object EvaluateInTransaction(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria)
        {
            return CriteriaEvaluator.EvaluateOver(expression, GetObjectsCore(classInfo, criteria, null, 0, false, true), this);
        }

        public object EvaluateInTransaction(Type objectType, CriteriaOperator expression, CriteriaOperator criteria) { return EvaluateInTransaction(GetClassInfo(objectType), expression, criteria); }
        public object EvaluateInTransaction<T>(CriteriaOperator expression, CriteriaOperator criteria) { return EvaluateInTransaction(GetClassInfo(typeof(T)), expression, criteria); }

        // ---- SQL: not on the in-memory store ----
        NotSupportedException NoSql(string sql)
        {
            return new NotSupportedException("T-SQL cannot run on the in-memory XPO store (" + (Store.FileName ?? "memory only")
                + "); this statement needs Microsoft SQL Server: " + sql);
        }

        /// <summary>
        /// These always throw here; XPO sends the statement to the database.
        /// </summary>
        public int ExecuteNonQuery(string sql) { throw NoSql(sql); }
        public object ExecuteScalar(string sql) { throw NoSql(sql); }
        public SelectedData ExecuteQuery(string sql) { throw NoSql(sql); }

        // ---- object type records ----
        public XPObjectType GetObjectType(XPClassInfo classInfo)
        {
            var criteria = new BinaryOperator(nameof(XPObjectType.TypeName), classInfo.FullName);
            var existing = FindObject<XPObjectType>(PersistentCriteriaEvaluationBehavior.InTransaction, criteria);
            if (existing != null) return existing;
            // registered at once, outside this session's transaction
            using (var uow = new UnitOfWork(DataLayer))
            {
                new XPObjectType(uow) { TypeName = classInfo.FullName, AssemblyName = classInfo.AssemblyName };
                uow.CommitChanges();
            }
            return FindObject<XPObjectType>(criteria);
        }

        public XPObjectType GetObjectType(object theObject) { return GetObjectType(GetClassInfo(theObject)); }

        public void CreateObjectTypeRecords(params Type[] types)
        {
            foreach (var t in types) GetObjectType(GetClassInfo(t));
        }

        // ---- associations ----
        internal void AssociationReferenceChanged(PersistentBase obj, string propertyName, PersistentBase oldOwner, PersistentBase newOwner)
        {
            var member = obj.ClassInfo.FindMember(propertyName);
            if (member == null || !member.IsAssociation || member.IsAssociationList) return;
            var collectionMember = member.GetAssociatedMember();
            if (collectionMember == null) return;
            if (oldOwner != null && oldOwner.collections.TryGetValue(collectionMember.Name, out var oldCollection)) oldCollection.RemoveFromAssociation(obj);
            if (newOwner != null && newOwner.collections.TryGetValue(collectionMember.Name, out var newCollection)) newCollection.AddFromAssociation(obj);
        }

        /// <summary>The objects at the other end of owner's association collection.</summary>
        internal List<PersistentBase> LoadAssociation(PersistentBase owner, XPMemberInfo collectionMember)
        {
            var other = collectionMember.GetAssociatedMember()
                ?? throw new InvalidOperationException("The association of " + collectionMember.Owner.FullName + "." + collectionMember.Name + " has no other end.");
            if (other.IsAssociationList)
            {
                var m2m = GetLinks(collectionMember);
                bool left = IsLeft(collectionMember);
                return m2m.Pairs.Where(p => (left ? p.left : p.right) == owner).Select(p => left ? p.right : p.left)
                    .Where(o => !o.isDeleted).ToList();
            }
            var elementType = collectionMember.CollectionElementType.ClassType;
            return GetObjectsCore(GetClassInfo(elementType), null, null, 0, false, true)
                .Where(o => o.ClassInfo.FindMember(other.Name)?.GetValue(o) == owner).ToList();
        }

        static bool IsLeft(XPMemberInfo collectionMember)
        {
            var other = collectionMember.GetAssociatedMember();
            return string.CompareOrdinal(collectionMember.Owner.RootType.FullName + collectionMember.Name, other.Owner.RootType.FullName + other.Name) <= 0;
        }

        ManyToManyLinks GetLinks(XPMemberInfo collectionMember)
        {
            string name = collectionMember.AssociationName;
            if (links.TryGetValue(name, out var set)) return set;
            set = new ManyToManyLinks { Member = collectionMember };
            bool left = IsLeft(collectionMember);
            var leftType = left ? collectionMember.Owner.ClassType : collectionMember.CollectionElementType.ClassType;
            var rightType = left ? collectionMember.CollectionElementType.ClassType : collectionMember.Owner.ClassType;
            HashSet<string> stored;
            if (parentSession != null)
                stored = new HashSet<string>(parentSession.GetLinks(collectionMember).Pairs.Where(p => !p.left.isDeleted && !p.right.isDeleted)
                    .Select(p => parentSession.IdOf(p.left) + "\n" + parentSession.IdOf(p.right)));
            else lock (Store.SyncRoot) stored = Store.Links.TryGetValue(name, out var s) ? new HashSet<string>(s) : new HashSet<string>();
            foreach (var pair in stored)
            {
                var parts = pair.Split('\n');
                var l = GetObjectByKey(leftType, parts[0].Substring(parts[0].IndexOf('|') + 1)) as PersistentBase;
                var r = GetObjectByKey(rightType, parts[1].Substring(parts[1].IndexOf('|') + 1)) as PersistentBase;
                set.Original.Add(pair);
                if (l != null && r != null) set.Pairs.Add((l, r));
            }
            links[name] = set;
            return set;
        }

        internal void Link(PersistentBase owner, XPMemberInfo collectionMember, PersistentBase item, bool add)
        {
            var m2m = GetLinks(collectionMember);
            bool left = IsLeft(collectionMember);
            var pair = left ? (owner, item) : (item, owner);
            bool present = m2m.Pairs.Contains(pair);
            if (add == present) return;
            if (add) m2m.Pairs.Add(pair); else m2m.Pairs.Remove(pair);
            linksChanged = true;
            MarkModified(owner);
            var other = collectionMember.GetAssociatedMember();
            if (owner.collections.TryGetValue(collectionMember.Name, out var c1)) { if (add) c1.AddFromAssociation(item); else c1.RemoveFromAssociation(item); }
            if (item.collections.TryGetValue(other.Name, out var c2)) { if (add) c2.AddFromAssociation(owner); else c2.RemoveFromAssociation(owner); }
        }

        // ---- save, delete, commit ----
        public void Save(object theObject)
        {
            if (theObject is PersistentBase pb) MarkModified(pb);
            if (!InTransaction) CommitChangesCore();
        }

        public void Save(ICollection objects)
        {
            foreach (var o in objects.OfType<PersistentBase>()) MarkModified(o);
            if (!InTransaction) CommitChangesCore();
        }

        public void Delete(object theObject)
        {
            if (!(theObject is PersistentBase obj) || obj.isDeleted) return;
            obj.isDeleted = true; // before OnDeleting and the cascade, so that a cascade back to it stops here
            ObjectDeleting?.Invoke(this, new ObjectManipulationEventArgs(this, obj));
            obj.CallOnDeleting();
            var ci = obj.ClassInfo;
            foreach (var member in ci.Members.Where(m => m.IsAggregated))
            {
                if (member.IsAssociationList) foreach (var item in ((IEnumerable)member.GetValue(obj)).Cast<object>().ToList()) Delete(item);
                else if (member.IsReference) Delete(member.GetValue(obj));
            }
            foreach (var member in ci.CollectionProperties.Where(m => m.IsManyToMany))
                foreach (var item in LoadAssociation(obj, member)) Link(obj, member, item, false);
            MarkDeleted(obj);
            obj.CallOnDeleted();
            ObjectDeleted?.Invoke(this, new ObjectManipulationEventArgs(this, obj));
            if (!InTransaction) CommitChangesCore();
        }

        void MarkDeleted(PersistentBase obj)
        {
            obj.isDeleted = true;
            foreach (var member in obj.ClassInfo.PersistentProperties.Where(m => m.IsAssociation))
            {
                var collectionMember = member.GetAssociatedMember();
                if (collectionMember != null && member.GetValue(obj) is PersistentBase owner && owner.collections.TryGetValue(collectionMember.Name, out var c))
                    c.RemoveFromAssociation(obj);
            }
            if (!newObjects.Remove(obj)) { modified.Remove(obj); deleted.Add(obj); }
        }

        /// <summary>
        /// A nested unit of work's commit: its new objects made here, its values set on this
        /// session's objects (their change events raised), its deletions and links taken over.
        /// Its OnSaving and OnDeleting hooks have run; here they run when this session commits.
        /// </summary>
        void TakeFromNested(Session nested, List<Record> records, List<string> deletedIds, List<(string name, string pair, bool add)> linkChanges)
        {
            var targets = new List<(PersistentBase, Record)>();
            foreach (var r in records)
            {
                var obj = FindById(r.Id, true);
                if (obj == null)
                {
                    PersistentBase.typeBeingLoaded = Dictionary.ResolveType(r.Type);
                    try { obj = (PersistentBase)Activator.CreateInstance(PersistentBase.typeBeingLoaded, this); }
                    finally { PersistentBase.typeBeingLoaded = null; }
                    var key = obj.ClassInfo.KeyProperty;
                    key.SetValue(obj, FromStored(key, r.Values[key.Name]));
                    obj.loadingCount = 0;
                    RegisterNewObject(obj);
                }
                targets.Add((obj, r));
            }
            foreach (var (obj, r) in targets)
                foreach (var member in obj.ClassInfo.PersistentProperties.Where(m => !m.IsKey && !m.IsReadOnly && r.Values.ContainsKey(m.Name)))
                {
                    object oldValue = member.GetValue(obj), value = FromStored(member, r.Values[member.Name]);
                    if (Equals(oldValue, value)) continue;
                    obj.loadingCount++;
                    try { member.SetValue(obj, value); }
                    finally { obj.loadingCount--; }
                    if (oldValue is PersistentBase || value is PersistentBase) AssociationReferenceChanged(obj, member.Name, oldValue as PersistentBase, value as PersistentBase);
                    obj.RaiseChanged(member.Name, oldValue, value);
                }
            foreach (var obj in deletedIds.Select(id => FindById(id, true)).Where(o => o != null && !o.isDeleted)) MarkDeleted(obj);
            foreach (var (name, pair, add) in linkChanges)
            {
                var member = nested.links[name].Member;
                var ids = pair.Split('\n');
                PersistentBase left = FindById(ids[0], true), right = FindById(ids[1], true);
                if (left != null && right != null)
                    if (IsLeft(member)) Link(left, member, right, add); else Link(right, member, left, add);
            }
        }

        public void Delete(ICollection objects)
        {
            foreach (var o in objects.Cast<object>().ToList()) Delete(o);
        }

        public void BeginTransaction() { explicitTransaction = true; }

        public void CommitTransaction()
        {
            CommitChangesCore();
            explicitTransaction = false;
        }

        public void RollbackTransaction()
        {
            RollbackCore();
            explicitTransaction = false;
        }

        protected void CommitChangesCore()
        {
            if (committing) return;
            committing = true;
            var processed = new List<PersistentBase>();
            try
            {
                BeforeCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
                while (true)
                {
                    var pending = newObjects.Concat(modified).Where(o => !o.isDeleted && !processed.Contains(o)).ToList();
                    if (pending.Count == 0) break;
                    foreach (var o in pending)
                    {
                        processed.Add(o);
                        o.isSaving = true;
                        ObjectSaving?.Invoke(this, new ObjectManipulationEventArgs(this, o));
                        o.CallOnSaving();
                    }
                }
                processed.RemoveAll(o => o.isDeleted);
                foreach (var o in processed.Where(o => newObjects.Contains(o))) AssignKey(o);
                var records = processed.Where(o => o.ClassInfo.IsPersistent).Select(ToRecord).ToList();
                var linkChanges = new List<(string, string, bool)>();
                foreach (var l in links)
                {
                    var now = new HashSet<string>(l.Value.Pairs.Where(p => !p.left.isDeleted && !p.right.isDeleted).Select(p => IdOf(p.left) + "\n" + IdOf(p.right)));
                    linkChanges.AddRange(now.Except(l.Value.Original).Select(p => (l.Key, p, true)));
                    linkChanges.AddRange(l.Value.Original.Except(now).Select(p => (l.Key, p, false)));
                    l.Value.Original.Clear();
                    l.Value.Original.UnionWith(now);
                }
                if (parentSession != null) parentSession.TakeFromNested(this, records, deleted.Select(IdOf).ToList(), linkChanges);
                else Store.Commit(records, deleted.Select(IdOf).ToList(), linkChanges);
                foreach (var o in processed) identity[IdOf(o)] = o;
                foreach (var o in deleted) identity.Remove(IdOf(o));
                newObjects.Clear(); modified.Clear(); deleted.Clear();
                linksChanged = false;
            }
            finally
            {
                foreach (var o in processed) o.isSaving = false;
                committing = false;
            }
            foreach (var o in processed)
            {
                o.CallOnSaved();
                ObjectSaved?.Invoke(this, new ObjectManipulationEventArgs(this, o));
            }
            AfterCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        void AssignKey(PersistentBase o)
        {
            var key = o.ClassInfo.KeyProperty;
            object value = key.GetValue(o);
            if (key.MemberType == typeof(int) && (int)value <= 0) key.SetValue(o, Store.NextSequence(o.ClassInfo.RootType.FullName));
            else if (key.MemberType == typeof(Guid) && (Guid)value == Guid.Empty) key.SetValue(o, XpoDefault.NewGuid());
        }

        protected void RollbackCore()
        {
            foreach (var o in newObjects) o.isDeleted = true;
            var changed = modified.Concat(deleted).Distinct().ToList();
            newObjects.Clear(); modified.Clear(); deleted.Clear();
            links.Clear();
            linksChanged = false;
            foreach (var o in changed)
            {
                o.isDeleted = false;
                Reload(o);
            }
            foreach (var o in identity.Values) o.collections.Clear();
            AfterRollbackTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        public void Reload(object theObject)
        {
            if (!(theObject is PersistentBase obj)) return;
            var r = StoredRecord(IdOf(obj));
            if (r != null) LoadValues(obj, r);
            obj.collections.Clear();
        }
    }

    public partial class UnitOfWork : Session
    {
        public UnitOfWork() { }
        public UnitOfWork(IDataLayer layer) : base(layer) { }
        public override bool InTransaction => true;

        public void CommitChanges() { CommitChangesCore(); }
        public new void CommitTransaction() { CommitChangesCore(); }
        public new void RollbackTransaction() { RollbackCore(); }
    }

    /// <summary>A unit of work over its parent session's objects: it reads them as the parent has them and commits into the parent.</summary>
    public class NestedUnitOfWork : UnitOfWork
    {
        public NestedUnitOfWork(Session parent) : base(parent.DataLayer) { parentSession = parent; }
        public Session Parent => parentSession;
    }

    /// <summary>Text form of stored values: invariant, round-trip, enums by name, bytes as base64.</summary>
    internal static class ValueText
    {
        public static bool TryFormat(object v, out string text)
        {
            var ci = CultureInfo.InvariantCulture;
            switch (v)
            {
                case string s: text = s; return true;
                case DateTime d: text = d.ToString("o", ci); return true;
                case byte[] b: text = Convert.ToBase64String(b); return true;
                case TimeSpan t: text = t.ToString("c", ci); return true;
                case double d: text = d.ToString("R", ci); return true;
                case float f: text = f.ToString("R", ci); return true;
                case Enum e: text = e.ToString(); return true;
                case Type t: text = t.AssemblyQualifiedName; return true;
                case IFormattable f: text = f.ToString(null, ci); return true;
                case bool b: text = b ? "True" : "False"; return true;
                case char c: text = c.ToString(); return true;
            }
            var converter = TypeDescriptor.GetConverter(v.GetType());
            if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
            {
                text = converter.ConvertToInvariantString(v); return true;
            }
            if (converter.CanConvertTo(typeof(byte[])))
            {
                text = Convert.ToBase64String((byte[])converter.ConvertTo(v, typeof(byte[]))); return true;
            }
            text = null;
            return false;
        }

        public static object Parse(string s, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            var ci = CultureInfo.InvariantCulture;
            if (type == typeof(string) || type == typeof(object)) return s;
            if (type == typeof(DateTime)) return DateTime.Parse(s, ci, DateTimeStyles.RoundtripKind);
            if (type == typeof(byte[])) return Convert.FromBase64String(s);
            if (type == typeof(TimeSpan)) return TimeSpan.ParseExact(s, "c", ci);
            if (type == typeof(Guid)) return new Guid(s);
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type == typeof(Type)) return Type.GetType(s);
            if (type == typeof(bool)) return bool.Parse(s);
            if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(s, type, ci);
            var converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(typeof(string))) return converter.ConvertFromInvariantString(s);
            return converter.ConvertFrom(Convert.FromBase64String(s));
        }
    }
}
