// Stand-in for DevExpress XAF (DevExpress.ExpressApp), not served by any registry: object spaces
// (the unit of work a view edits through) and their providers. XPObjectSpace (Xpo folder) does
// the persistent work over the XPO stand-in; NonPersistentObjectSpace holds plain objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp
{
	public interface IObjectSpace : IDisposable
	{
		ITypesInfo TypesInfo { get; }
		object Owner { get; set; }
		bool IsModified { get; }
		bool IsDisposed { get; }
		IList ModifiedObjects { get; }
		T CreateObject<T>();
		object CreateObject(Type type);
		T GetObject<T>(T obj);
		object GetObject(object obj);
		T GetObjectByKey<T>(object key);
		object GetObjectByKey(Type type, object key);
		T FindObject<T>(CriteriaOperator criteria);
		T FindObject<T>(CriteriaOperator criteria, bool inTransaction);
		object FindObject(Type type, CriteriaOperator criteria);
		object FindObject(Type type, CriteriaOperator criteria, bool inTransaction);
		IList<T> GetObjects<T>();
		IList<T> GetObjects<T>(CriteriaOperator criteria);
		IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction);
		IList<T> GetObjects<T>(CriteriaOperator criteria, IList<DevExpress.Xpo.SortProperty> sorting, bool inTransaction);
		IList GetObjects(Type type);
		IList GetObjects(Type type, CriteriaOperator criteria);
		IQueryable<T> GetObjectsQuery<T>(bool inTransaction = false);
		int GetObjectsCount(Type type, CriteriaOperator criteria);
		IList CreateCollection(Type type);
		IList CreateCollection(Type type, CriteriaOperator criteria);
		object GetKeyValue(object obj);
		string GetKeyValueAsString(object obj);
		Type GetKeyPropertyType(Type type);
		bool IsNewObject(object obj);
		bool IsDeletedObject(object obj);
		/// <summary>True while Delete runs.</summary>
		bool IsDeleting { get; }
		bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria);
		object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria);
		CriteriaOperator ParseCriteria(string criteria);
		void Delete(object obj);
		void SetModified(object obj);
		void CommitChanges();
		void Rollback();
		bool Rollback(bool askConfirmation);
		void Refresh();
		object ReloadObject(object obj);
		IObjectSpace CreateNestedObjectSpace();
		event EventHandler<CancelEventArgs> Committing;
		event EventHandler Committed;
		event EventHandler<ObjectChangedEventArgs> ObjectChanged;
		event EventHandler<CancelEventArgs> RollingBack;
		event EventHandler Reloaded;
		event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
		event EventHandler Disposed;
	}

	public interface INestedObjectSpace : IObjectSpace
	{
		IObjectSpace ParentObjectSpace { get; }
	}

	/// <summary>Business objects that are handed their object space.</summary>
	public interface IObjectSpaceLink
	{
		IObjectSpace ObjectSpace { get; set; }
	}

	public class ObjectChangedEventArgs : EventArgs
	{
		public ObjectChangedEventArgs(object obj, string propertyName, object oldValue, object newValue)
		{
			Object = obj; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue;
		}
		public object Object { get; }
		public string PropertyName { get; }
		public object OldValue { get; }
		public object NewValue { get; }
	}

	public class ObjectsManipulatingEventArgs : EventArgs
	{
		public ObjectsManipulatingEventArgs(ICollection objects) { Objects = objects; }
		public ICollection Objects { get; }
	}

	/// <summary>Shared bookkeeping of the object spaces: owner, events, nested spaces.</summary>
	public abstract class BaseObjectSpace : IObjectSpace
	{
		protected BaseObjectSpace(ITypesInfo typesInfo) { TypesInfo = typesInfo ?? XafTypesInfo.Instance; }
		public ITypesInfo TypesInfo { get; }
		public object Owner { get; set; }
		public bool IsDisposed { get; private set; }
		public virtual bool IsModified { get { return ModifiedObjects.Count > 0; } }
		public abstract IList ModifiedObjects { get; }

		public event EventHandler<CancelEventArgs> Committing;
		public event EventHandler Committed;
		public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
		public event EventHandler<CancelEventArgs> RollingBack;
		public event EventHandler Reloaded;
		public event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
		public event EventHandler Disposed;

		public T CreateObject<T>() { return (T)CreateObject(typeof(T)); }
		public abstract object CreateObject(Type type);
		public T GetObject<T>(T obj) { return (T)GetObject((object)obj); }
		public abstract object GetObject(object obj);
		public T GetObjectByKey<T>(object key) { return (T)GetObjectByKey(typeof(T), key); }
		public abstract object GetObjectByKey(Type type, object key);
		public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(typeof(T), criteria, false); }
		public T FindObject<T>(CriteriaOperator criteria, bool inTransaction) { return (T)FindObject(typeof(T), criteria, inTransaction); }
		public object FindObject(Type type, CriteriaOperator criteria) { return FindObject(type, criteria, false); }
		public abstract object FindObject(Type type, CriteriaOperator criteria, bool inTransaction);
		public IList<T> GetObjects<T>() { return GetObjects<T>(null, false); }
		public IList<T> GetObjects<T>(CriteriaOperator criteria) { return GetObjects<T>(criteria, false); }
		public virtual IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction) { return GetObjects(typeof(T), criteria, inTransaction).Cast<T>().ToList(); }
		/// <summary>The objects sorted by each sort property in turn (its expression evaluated on the object).</summary>
		public IList<T> GetObjects<T>(CriteriaOperator criteria, IList<DevExpress.Xpo.SortProperty> sorting, bool inTransaction)
		{
			IEnumerable<T> objects = GetObjects<T>(criteria, inTransaction);
			IOrderedEnumerable<T> ordered = null;
			foreach(DevExpress.Xpo.SortProperty sort in sorting ?? new List<DevExpress.Xpo.SortProperty>())
			{
				Func<T, object> key = o => Evaluate(o, sort.Property);
				bool asc = sort.Direction == DevExpress.Xpo.DB.SortingDirection.Ascending;
				ordered = ordered == null ? (asc ? objects.OrderBy(key) : objects.OrderByDescending(key)) : (asc ? ordered.ThenBy(key) : ordered.ThenByDescending(key));
			}
			return (ordered ?? objects).ToList();
		}
		static object Evaluate(object obj, CriteriaOperator expression) { return CriteriaEvaluator.Evaluate(expression, obj); }
		public IList GetObjects(Type type) { return GetObjects(type, null, false); }
		public IList GetObjects(Type type, CriteriaOperator criteria) { return GetObjects(type, criteria, false); }
		public abstract IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction);
		/// <summary>
		/// Here every matching object is loaded and then queried in memory, and GetObjectsCount
		/// below also counts a loaded list. In XAF the queryable and the count are translated into
		/// a database query by the object space.
		/// </summary>
		public IQueryable<T> GetObjectsQuery<T>(bool inTransaction = false) { return GetObjects<T>(null, inTransaction).AsQueryable(); }
		public virtual int GetObjectsCount(Type type, CriteriaOperator criteria) { return GetObjects(type, criteria, false).Count; }
		public IList CreateCollection(Type type) { return GetObjects(type, null, false); }
		public IList CreateCollection(Type type, CriteriaOperator criteria) { return GetObjects(type, criteria, false); }
		public abstract object GetKeyValue(object obj);
		public string GetKeyValueAsString(object obj) { return Convert.ToString(GetKeyValue(obj)); }
		public virtual Type GetKeyPropertyType(Type type) { return TypesInfo.FindTypeInfo(type)?.KeyMember?.MemberType; }
		public abstract bool IsNewObject(object obj);
		public abstract bool IsDeletedObject(object obj);
		public abstract bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria);
		public abstract object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria);
		public CriteriaOperator ParseCriteria(string criteria) { return CriteriaOperator.Parse(criteria); }
		public bool IsDeleting { get; private set; }
		/// <summary>
		/// Only ObjectDeleted is raised in this stub, after DeleteCore. XAF's object spaces also
		/// raise ObjectDeleting before the objects are deleted.
		/// </summary>
		public void Delete(object obj)
		{
			var objects = obj is IEnumerable list && !(obj is string) ? list.Cast<object>().ToList() : new List<object> { obj };
			IsDeleting = true;
			try { DeleteCore(objects); }
			finally { IsDeleting = false; }
			ObjectDeleted?.Invoke(this, new ObjectsManipulatingEventArgs(objects));
		}
		protected abstract void DeleteCore(IList<object> objects);
		public abstract void SetModified(object obj);

		public void CommitChanges()
		{
			var args = new CancelEventArgs();
			Committing?.Invoke(this, args);
			if(args.Cancel) return;
			DoCommit();
			Committed?.Invoke(this, EventArgs.Empty);
		}
		protected abstract void DoCommit();
		public void Rollback()
		{
			var args = new CancelEventArgs();
			RollingBack?.Invoke(this, args);
			if(args.Cancel) return;
			DoRollback();
		}
		protected abstract void DoRollback();
		/// <summary>No one is asked here: the changes are dropped.</summary>
		public bool Rollback(bool askConfirmation) { Rollback(); return true; }
		public void Refresh()
		{
			DoRefresh();
			Reloaded?.Invoke(this, EventArgs.Empty);
		}
		protected abstract void DoRefresh();
		public abstract object ReloadObject(object obj);
		public abstract IObjectSpace CreateNestedObjectSpace();

		protected void RaiseObjectChanged(object obj, string propertyName, object oldValue, object newValue)
		{
			ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(obj, propertyName, oldValue, newValue));
		}

		public void Dispose()
		{
			if(IsDisposed) return;
			IsDisposed = true;
			DisposeCore();
			Disposed?.Invoke(this, EventArgs.Empty);
		}
		protected virtual void DisposeCore() { }
	}

	/// <summary>Object space of objects that are not stored; persistent objects come from the additional spaces.</summary>
	public class NonPersistentObjectSpace : CompositeObjectSpace
	{
		readonly List<object> objects = new List<object>();
		readonly List<object> modified = new List<object>();
		public NonPersistentObjectSpace(ITypesInfo typesInfo) : base(typesInfo) { }
		public override IList ModifiedObjects { get { return modified; } }
		/// <summary>
		/// Any persistent type goes to the first additional space that is not itself
		/// non-persistent, whatever types that space holds. XAF's composite object space instead
		/// asks each additional space whether it knows the type.
		/// </summary>
		IObjectSpace Owning(Type type) { return AdditionalObjectSpaces.FirstOrDefault(os => !(os is NonPersistentObjectSpace) && TypesInfo.FindTypeInfo(type).IsPersistent); }
		public override object CreateObject(Type type)
		{
			IObjectSpace other = Owning(type);
			if(other != null) return other.CreateObject(type);
			object obj = Activator.CreateInstance(type);
			if(obj is IObjectSpaceLink link) link.ObjectSpace = this;
			objects.Add(obj); modified.Add(obj);
			return obj;
		}
		public override object GetObject(object obj)
		{
			if(obj == null) return null;
			IObjectSpace other = Owning(obj.GetType());
			if(other != null) return other.GetObject(obj);
			if(!objects.Contains(obj)) objects.Add(obj);
			return obj;
		}
		public override object GetObjectByKey(Type type, object key)
		{
			IObjectSpace other = Owning(type);
			return other != null ? other.GetObjectByKey(type, key) : objects.FirstOrDefault(o => type.IsInstanceOfType(o) && Equals(GetKeyValue(o), key));
		}
		public override object FindObject(Type type, CriteriaOperator criteria, bool inTransaction)
		{
			IObjectSpace other = Owning(type);
			return other != null ? other.FindObject(type, criteria, inTransaction) : GetObjects(type, criteria, inTransaction).Cast<object>().FirstOrDefault();
		}
		public override IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction)
		{
			IObjectSpace other = Owning(type);
			if(other != null) return other.GetObjects(type, criteria);
			return objects.Where(o => type.IsInstanceOfType(o) && IsObjectFitForCriteria(o, criteria)).ToList();
		}
		public override object GetKeyValue(object obj)
		{
			if(obj == null) return null;
			IObjectSpace other = Owning(obj.GetType());
			if(other != null) return other.GetKeyValue(obj);
			return TypesInfo.FindTypeInfo(obj.GetType()).KeyMember?.GetValue(obj);
		}
		public override bool IsNewObject(object obj) { return false; }
		public override bool IsDeletedObject(object obj) { return false; }
		public override bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria)
		{
			if(ReferenceEquals(criteria, null)) return true;
			return CriteriaEvaluator.Fit(criteria, obj);
		}
		public override object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria)
		{
			IObjectSpace other = Owning(objectType);
			if(other != null) return other.Evaluate(objectType, expression, criteria);
			throw new NotSupportedException("Evaluate over non-persistent objects");
		}
		protected override void DeleteCore(IList<object> list)
		{
			foreach(object o in list) { IObjectSpace other = Owning(o.GetType()); if(other != null) other.Delete(o); else objects.Remove(o); }
		}
		public override void SetModified(object obj) { if(obj != null && !modified.Contains(obj)) modified.Add(obj); }
		protected override void DoCommit() { foreach(IObjectSpace os in AdditionalObjectSpaces) os.CommitChanges(); modified.Clear(); }
		protected override void DoRollback() { foreach(IObjectSpace os in AdditionalObjectSpaces) os.Rollback(); modified.Clear(); }
		protected override void DoRefresh() { foreach(IObjectSpace os in AdditionalObjectSpaces) os.Refresh(); }
		public override object ReloadObject(object obj) { return obj; }
		public override IObjectSpace CreateNestedObjectSpace()
		{
			var nested = new NonPersistentObjectSpace(TypesInfo);
			foreach(IObjectSpace os in AdditionalObjectSpaces) nested.AdditionalObjectSpaces.Add(os);
			return nested;
		}
	}

	public interface IObjectSpaceProvider
	{
		ITypesInfo TypesInfo { get; }
		string ConnectionString { get; set; }
		IObjectSpace CreateObjectSpace();
		IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema);
		/// <summary>True when the provider's object spaces hold objects of this type.</summary>
		bool Handles(Type type);
		void UpdateSchema();
	}

	public class NonPersistentObjectSpaceProvider : IObjectSpaceProvider
	{
		public NonPersistentObjectSpaceProvider(ITypesInfo typesInfo, object entityStore) { TypesInfo = typesInfo ?? XafTypesInfo.Instance; }
		public NonPersistentObjectSpaceProvider() : this(null, null) { }
		public ITypesInfo TypesInfo { get; }
		public string ConnectionString { get; set; }
		public IObjectSpace CreateObjectSpace() { return new NonPersistentObjectSpace(TypesInfo); }
		public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema) { return CreateObjectSpace(); }
		public bool Handles(Type type) { return type != null && !TypesInfo.FindTypeInfo(type).IsPersistent; }
		public void UpdateSchema() { }
	}

	public class ObjectSpaceCreatedEventArgs : EventArgs
	{
		public ObjectSpaceCreatedEventArgs(IObjectSpace objectSpace) { ObjectSpace = objectSpace; }
		public IObjectSpace ObjectSpace { get; }
	}

	public class CreateCustomObjectSpaceProviderEventArgs : EventArgs
	{
		public CreateCustomObjectSpaceProviderEventArgs(string connectionString) { ConnectionString = connectionString; }
		public string ConnectionString { get; }
		public System.Data.IDbConnection Connection { get; set; }
		public IObjectSpaceProvider ObjectSpaceProvider { get; set; }
		public IList<IObjectSpaceProvider> ObjectSpaceProviders { get; } = new List<IObjectSpaceProvider>();
	}
}
