// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Xpo), not served by any registry: the object
// space over an XPO unit of work of the XPO stand-in, and its provider (one data layer over the
// store the connection string names). A nested object space works in a nested unit of work over
// its parent's: its commit hands the changes to the parent, which writes them when it commits;
// what it does not commit stays out of the parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace DevExpress.ExpressApp.Xpo
{
	public enum XPInstantFeedbackSourceMappingMode { AllProperties, RequiredProperties }

	public class XPObjectSpace : BaseObjectSpace, INestedObjectSpace
	{
		readonly XPObjectSpace parent;
		public XPObjectSpace(ITypesInfo typesInfo, UnitOfWork unitOfWork) : base(typesInfo)
		{
			Session = unitOfWork;
			Session.ObjectChanged += Session_ObjectChanged;
		}
		XPObjectSpace(XPObjectSpace parent) : this(parent.TypesInfo, new NestedUnitOfWork(parent.Session)) { this.parent = parent; }
		public UnitOfWork Session { get; }
		public IObjectSpace ParentObjectSpace { get { return parent; } }
		void Session_ObjectChanged(object sender, ObjectChangeEventArgs e)
		{
			if(e.Reason == ObjectChangeReason.PropertyChanged) RaiseObjectChanged(e.Object, e.PropertyName, e.OldValue, e.NewValue);
		}
		public override IList ModifiedObjects { get { return Session.GetObjectsToSave().Cast<object>().Concat(Session.GetObjectsToDelete().Cast<object>()).ToList(); } }

		public override object CreateObject(Type type)
		{
			object obj = Activator.CreateInstance(type, Session);
			if(obj is IObjectSpaceLink link) link.ObjectSpace = this;
			return obj;
		}
		/// <summary>The same object as this space's session sees it: itself when it is already here, else loaded by key.</summary>
		public override object GetObject(object obj)
		{
			if(obj == null) return null;
			if(obj is PersistentBase pb)
			{
				if(pb.Session == Session) return obj;
				object key = pb.Session.GetKeyValue(obj);
				return Session.GetObjectByKey(obj.GetType(), key);
			}
			return obj;
		}
		public override object GetObjectByKey(Type type, object key)
		{
			if(key == null) return null;
			Type keyType = GetKeyPropertyType(type);
			if(keyType == typeof(Guid) && key is string s) key = new Guid(s);
			return Session.GetObjectByKey(type, key);
		}
		public override object FindObject(Type type, CriteriaOperator criteria, bool inTransaction)
		{
			// The inTransaction argument is ignored here, so the search always takes in
			// uncommitted changes in the session, whereas XAF searches only the database when it
			// is false.
			return Session.FindObject(PersistentCriteriaEvaluationBehavior.InTransaction, type, criteria);
		}
		/// <summary>Persistent objects come as a live collection on this space's unit of work, as in XPO.</summary>
		public override IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction)
		{
			if(!typeof(DevExpress.Xpo.PersistentBase).IsAssignableFrom(typeof(T))) return base.GetObjects<T>(criteria, inTransaction);
			return new XPCollection<T>(PersistentCriteriaEvaluationBehavior.InTransaction, Session, criteria);
		}
		public override IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction)
		{
			// The inTransaction argument is ignored here too, and the result is a copied list, not
			// XAF's live XPCollection.
			return Session.GetObjectsInTransaction(Session.GetClassInfo(type), criteria, false).Cast<object>().ToList();
		}
		public override int GetObjectsCount(Type type, CriteriaOperator criteria)
		{
			return Convert.ToInt32(Session.EvaluateInTransaction(type, CriteriaOperator.Parse("Count()"), criteria));
		}
		public override object GetKeyValue(object obj) { return obj == null ? null : Session.GetKeyValue(obj); }
		public override Type GetKeyPropertyType(Type type) { return Session.GetClassInfo(type).KeyProperty?.MemberType ?? base.GetKeyPropertyType(type); }
		public override bool IsNewObject(object obj) { return Session.IsNewObject(obj); }
		public override bool IsDeletedObject(object obj) { return Session.IsObjectToDelete(obj) || Session.IsObjectMarkedDeleted(obj); }
		public override bool IsObjectFitForCriteria(object obj, CriteriaOperator criteria)
		{
			return ReferenceEquals(criteria, null) || CriteriaEvaluator.Fit(criteria, obj, Session);
		}
		public override object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria)
		{
			return Session.EvaluateInTransaction(objectType, expression, criteria);
		}
		protected override void DeleteCore(IList<object> objects) { foreach(object o in objects) Session.Delete(o); }
		public override void SetModified(object obj) { if(obj is PersistentBase pb) Session.Save(pb); }
		protected override void DoCommit() { Session.CommitChanges(); }
		protected override void DoRollback() { Session.RollbackTransaction(); }
		protected override void DoRefresh()
		{
			Session.RollbackTransaction();
			foreach(PersistentBase o in Session.LoadedObjects) Session.Reload(o);
		}
		public override object ReloadObject(object obj) { if(obj is PersistentBase pb) Session.Reload(pb); return obj; }
		public override IObjectSpace CreateNestedObjectSpace() { return new XPObjectSpace(this); }
		protected override void DisposeCore()
		{
			Session.ObjectChanged -= Session_ObjectChanged;
			Session.Dispose();
		}
	}

	public interface IXpoDataStoreProvider
	{
		string ConnectionString { get; }
		IDataStore CreateWorkingStore(out IDisposable[] disposableObjects);
	}

	public class ConnectionStringDataStoreProvider : IXpoDataStoreProvider
	{
		public ConnectionStringDataStoreProvider(string connectionString) { ConnectionString = connectionString; }
		public string ConnectionString { get; }
		public IDataStore CreateWorkingStore(out IDisposable[] disposableObjects)
		{
			return XpoDefault.GetConnectionProvider(ConnectionString, AutoCreateOption.DatabaseAndSchema, out disposableObjects);
		}
	}

	public class XPObjectSpaceProvider : IObjectSpaceProvider
	{
		readonly IXpoDataStoreProvider dataStoreProvider;
		IDataLayer dataLayer;
		/// <summary>
		/// The connection argument is dropped in this stub, and threadSafe is fixed to true,
		/// whereas XAF uses a given connection.
		/// </summary>
		public XPObjectSpaceProvider(string connectionString, IDbConnection connection) : this(new ConnectionStringDataStoreProvider(connectionString), true) { }
		public XPObjectSpaceProvider(string connectionString) : this(connectionString, null) { }
		public XPObjectSpaceProvider(IXpoDataStoreProvider dataStoreProvider, bool threadSafe) : this(dataStoreProvider, XafTypesInfo.Instance, threadSafe) { }
		public XPObjectSpaceProvider(IXpoDataStoreProvider dataStoreProvider, bool threadSafe, bool useSeparateDataLayers) : this(dataStoreProvider, threadSafe) { }
		public XPObjectSpaceProvider(IXpoDataStoreProvider dataStoreProvider, ITypesInfo typesInfo, bool threadSafe)
		{
			this.dataStoreProvider = dataStoreProvider; TypesInfo = typesInfo;
		}
		public static IXpoDataStoreProvider GetDataStoreProvider(string connectionString, IDbConnection connection, bool enablePoolingInConnectionString)
		{
			// Only the connection string is used here: the connection and the pooling flag are
			// ignored, unlike XAF, which works over a given connection.
			return new ConnectionStringDataStoreProvider(connectionString);
		}
		public ITypesInfo TypesInfo { get; }
		public string ConnectionString { get { return dataStoreProvider.ConnectionString; } set { } }
		public IDataLayer DataLayer
		{
			get
			{
				if(dataLayer == null)
					dataLayer = new SimpleDataLayer(XpoDefault.Dictionary, dataStoreProvider.CreateWorkingStore(out IDisposable[] _));
				return dataLayer;
			}
		}
		public IObjectSpace CreateObjectSpace() { return new XPObjectSpace(TypesInfo, new UnitOfWork(DataLayer)); }
		/// <summary>
		/// The allowUpdateSchema flag is ignored here, whereas in XAF it decides whether that space
		/// may change the database schema.
		/// </summary>
		public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema) { return CreateObjectSpace(); }
		public bool Handles(Type type) { return type != null && TypesInfo.FindTypeInfo(type).IsPersistent; }
		public void UpdateSchema() { using(var uow = new UnitOfWork(DataLayer)) uow.UpdateSchema(); }
	}
}
