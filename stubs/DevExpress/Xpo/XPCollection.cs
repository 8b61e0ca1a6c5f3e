// Stand-in for DevExpress XPO collections (DevExpress.Xpo; served by no registry): a query over a
// session (class, criteria, sorting, top) or one end of an [Association], kept in sync with the
// reference at the other end; Filter and Sorting apply to the loaded objects; ListChanged is raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public enum CollectionBindingBehavior { AllowNew = 1, AllowRemove = 2, AllowNone = 0, AllowNewAndRemove = 3 }

    public enum XPCollectionChangedType { BeforeAdd, AfterAdd, BeforeRemove, AfterRemove }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType type, object changedObject) { CollectionChangedType = type; ChangedObject = changedObject; }
        public XPCollectionChangedType CollectionChangedType { get; }
        public object ChangedObject { get; }
    }

    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    public abstract class XPBaseCollection : IBindingList, ISessionProvider, IDisposable
    {
        readonly PersistentBase owner;
        readonly XPMemberInfo property;
        List<object> items;
        List<object> view;
        CriteriaOperator criteria, filter;
        SortingCollection sorting = new SortingCollection();
        int suspended;
        PersistentCriteriaEvaluationBehavior behavior;

        protected XPBaseCollection(Session session, Type objectType, CriteriaOperator criteria, SortProperty[] sortProperties)
        {
            Session = session ?? XpoDefault.Session;
            ObjectType = objectType;
            this.criteria = criteria;
            if (sortProperties != null) sorting.AddRange(sortProperties);
        }

        protected XPBaseCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, Type objectType, CriteriaOperator criteria)
            : this(session, objectType, criteria, null)
        {
            this.behavior = behavior;
        }

        internal XPBaseCollection(Session session, PersistentBase owner, XPMemberInfo property, Type objectType) : this(session, objectType, null, null)
        {
            this.owner = owner; this.property = property;
        }

        public Session Session { get; }
        public Type ObjectType { get; }
        public XPClassInfo ObjectClassInfo => Session.GetClassInfo(ObjectType);
        public bool IsLoaded => items != null;
        public bool LoadingEnabled { get; set; } = true;
        public bool SelectDeleted { get; set; }
        public int TopReturnedObjects { get; set; }
        public bool DeleteObjectOnRemove { get; set; }
        public string DisplayableProperties { get; set; }
        /// <summary>
        /// BindingBehavior is only stored in this stub and changes nothing. In DevExpress XPO it
        /// decides whether a bound control may add or remove items through IBindingList.
        /// </summary>
        public CollectionBindingBehavior BindingBehavior { get; set; } = CollectionBindingBehavior.AllowNewAndRemove;

        public CriteriaOperator Criteria
        {
            get => criteria;
            set
            {
                criteria = value;
                if (owner == null) Reset();
                else { view = null; Changed(ListChangedType.Reset, -1); }
            }
        }

        public CriteriaOperator Filter
        {
            get => filter;
            set { filter = value; view = null; Changed(ListChangedType.Reset, -1); }
        }

        public SortingCollection Sorting
        {
            get => sorting;
            set { sorting = value ?? new SortingCollection(); view = null; Changed(ListChangedType.Reset, -1); }
        }

        public event ListChangedEventHandler ListChanged;
        public event XPCollectionChangedEventHandler CollectionChanged;

        public void SuspendChangedEvents() { suspended++; }
        public void ResumeChangedEvents() { if (--suspended == 0) Changed(ListChangedType.Reset, -1); }

        void Changed(ListChangedType type, int index)
        {
            if (suspended == 0) ListChanged?.Invoke(this, new ListChangedEventArgs(type, index));
        }

        void Reset()
        {
            items = null; view = null;
            Changed(ListChangedType.Reset, -1);
        }

        public void Reload() { Reset(); Load(); }

        public void Load()
        {
            if (items != null) return;
            if (owner != null) items = Session.LoadAssociation(owner, property).Cast<object>().ToList();
            else if (!LoadingEnabled) items = new List<object>();
            else items = Session.Query(ObjectType, criteria, null, 0, SelectDeleted, behavior == PersistentCriteriaEvaluationBehavior.InTransaction).Cast<object>().ToList();
        }

        List<object> View
        {
            get
            {
                Load();
                if (view != null) return view;
                // an association collection applies its Criteria to its members
                var v = items.Where(o => (owner == null || CriteriaEvaluator.Fit(criteria, o, Session)) && CriteriaEvaluator.Fit(filter, o, Session)).ToList();
                v = Session.Sort(v, sorting, Session);
                if (TopReturnedObjects > 0) v = v.Take(TopReturnedObjects).ToList();
                return view = v;
            }
        }

        // A collection that nobody has read yet is only loaded when someone listens to it.
        internal void AddFromAssociation(object item)
        {
            if (items == null && ListChanged != null) Load();
            if (items == null || (items.Contains(item) && view != null && view.Contains(item))) return;
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeAdd, item));
            if (!items.Contains(item)) items.Add(item);
            view = null;
            Changed(ListChangedType.ItemAdded, View.IndexOf(item));
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterAdd, item));
        }

        internal void RemoveFromAssociation(object item)
        {
            if (items == null && ListChanged != null) { Load(); Changed(ListChangedType.Reset, -1); }
            if (items == null || !items.Contains(item)) return;
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeRemove, item));
            int index = View.IndexOf(item);
            items.Remove(item);
            view = null;
            Changed(ListChangedType.ItemDeleted, index);
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterRemove, item));
        }

        public int BaseAdd(object newObject)
        {
            if (newObject == null) return -1;
            Load();
            if (owner == null) AddFromAssociation(newObject);
            else
            {
                var other = property.GetAssociatedMember();
                var item = (PersistentBase)newObject;
                if (other.IsAssociationList) Session.Link(owner, property, item, true);
                else item.ClassInfo.GetMember(other.Name).SetValue(item, owner);
                AddFromAssociation(newObject);
            }
            return View.IndexOf(newObject);
        }

        public bool BaseRemove(object theObject)
        {
            Load();
            if (!items.Contains(theObject)) return false;
            if (owner == null) RemoveFromAssociation(theObject);
            else
            {
                var other = property.GetAssociatedMember();
                var item = (PersistentBase)theObject;
                if (other.IsAssociationList) Session.Link(owner, property, item, false);
                else
                {
                    var back = item.ClassInfo.GetMember(other.Name);
                    if (back.GetValue(item) == owner) back.SetValue(item, null);
                }
                RemoveFromAssociation(theObject);
            }
            if (DeleteObjectOnRemove) Session.Delete(theObject);
            return true;
        }

        public int Count => View.Count;
        public object this[int index] => View[index];
        public bool Contains(object value) { return View.Contains(value); }
        public int IndexOf(object value) { return View.IndexOf(value); }
        public IEnumerator GetEnumerator() { return View.ToList().GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)View).CopyTo(array, index); }

        public virtual void Dispose() { }

        // IList / IBindingList
        object IList.this[int index] { get => View[index]; set => throw new NotSupportedException(); }
        int IList.Add(object value) { return BaseAdd(value); }
        void IList.Remove(object value) { BaseRemove(value); }
        void IList.Clear() { foreach (var o in View.ToList()) BaseRemove(o); }
        void IList.Insert(int index, object value) { BaseAdd(value); }
        void IList.RemoveAt(int index) { BaseRemove(View[index]); }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        /// <summary>
        /// This stub always reports false here, whatever BindingBehavior holds. In DevExpress XPO,
        /// AllowNew follows the AllowNew flag of BindingBehavior.
        /// </summary>
        bool IBindingList.AllowNew => false;
        bool IBindingList.AllowEdit => true;
        /// <summary>
        /// This stub always reports true here, even when BindingBehavior is AllowNone. In
        /// DevExpress XPO, AllowRemove follows the AllowRemove flag of BindingBehavior.
        /// </summary>
        bool IBindingList.AllowRemove => true;
        bool IBindingList.SupportsChangeNotification => true;
        bool IBindingList.SupportsSearching => false;
        bool IBindingList.SupportsSorting => false;
        bool IBindingList.IsSorted => sorting.Count > 0;
        PropertyDescriptor IBindingList.SortProperty => null;
        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;
        /// <summary>
        /// This stub always throws here. In DevExpress XPO, AddNew creates a new object of the
        /// collection's class in its Session and adds it, when BindingBehavior allows it.
        /// </summary>
        object IBindingList.AddNew() { throw new NotSupportedException(); }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
        int IBindingList.Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }
    }

    public class XPCollection : XPBaseCollection
    {
        public XPCollection(Session session, Type objectType) : base(session, objectType, null, null) { }
        public XPCollection(Session session, Type objectType, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, objectType, theCriteria, sortProperties) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, Type objectType, CriteriaOperator condition)
            : base(behavior, session, objectType, condition) { }
        internal XPCollection(Session session, PersistentBase owner, XPMemberInfo property)
            : base(session, owner, property, property.CollectionElementType.ClassType) { }

        public int Add(object newObject) { return BaseAdd(newObject); }
        public bool Remove(object theObject) { return BaseRemove(theObject); }
    }

    public class XPCollection<T> : XPBaseCollection, IList<T>
    {
        public XPCollection() : this(XpoDefault.Session) { }
        public XPCollection(Session session) : base(session, typeof(T), null, null) { }
        public XPCollection(Session session, bool loadingEnabled) : base(session, typeof(T), null, null) { LoadingEnabled = loadingEnabled; }
        public XPCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, typeof(T), theCriteria, sortProperties) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, CriteriaOperator condition)
            : base(behavior, session, typeof(T), condition) { }
        public XPCollection(Session session, IEnumerable originalCollection) : base(session, typeof(T), null, null)
        {
            LoadingEnabled = false;
            foreach (var o in originalCollection) BaseAdd(o);
        }
        internal XPCollection(Session session, PersistentBase owner, XPMemberInfo property)
            : base(session, owner, property, typeof(T)) { }

        public new T this[int index] { get => (T)base[index]; set => throw new NotSupportedException(); }
        public void Add(T newObject) { BaseAdd(newObject); }
        public void AddRange(IEnumerable<T> newObjects) { foreach (var o in newObjects.ToList()) BaseAdd(o); }
        public bool Remove(T theObject) { return BaseRemove(theObject); }
        public bool Contains(T item) { return base.Contains(item); }
        public int IndexOf(T item) { return base.IndexOf(item); }
        public void Insert(int index, T item) { BaseAdd(item); }
        public void RemoveAt(int index) { BaseRemove(base[index]); }
        public void Clear() { foreach (var o in this.ToList()) BaseRemove(o); }
        public void CopyTo(T[] array, int arrayIndex) { foreach (T o in (IEnumerable)this) array[arrayIndex++] = o; }
        public bool IsReadOnly => false;
        public new IEnumerator<T> GetEnumerator() { return ((IEnumerable)this).Cast<T>().ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return base.GetEnumerator(); }
    }

    /// <summary>One row of a view: the values of its named properties, read by name as an object's members are.</summary>
    public class ViewRecord : CustomTypeDescriptor
    {
        readonly IDictionary<string, object> values;
        public ViewRecord(IDictionary<string, object> values) { this.values = values; }
        public object this[string name] => values[name];
        public override PropertyDescriptorCollection GetProperties() => new PropertyDescriptorCollection(values.Keys.Select(k => (PropertyDescriptor)new Property(k)).ToArray());
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => GetProperties();

        sealed class Property : PropertyDescriptor
        {
            public Property(string name) : base(name, null) { }
            public override Type ComponentType => typeof(ViewRecord);
            public override Type PropertyType => typeof(object);
            public override bool IsReadOnly => true;
            public override object GetValue(object component) => ((ViewRecord)component)[Name];
            public override void SetValue(object component, object value) { throw new NotSupportedException(); }
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
