// Stand-in for DevExpress audit trail (DevExpress.Persistent.AuditTrail and
// DevExpress.Persistent.BaseImpl.AuditTrail), not served by any registry: the service the program
// sets its auditing mode on, and the recorder that the audit trail module puts on each object
// space's session: on commit it writes an audit record for each created and deleted object and
// (unless the mode records creation only) each changed persistent property, with the old and new
// value, the user and the time.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl.AuditTrail.Services;
using DevExpress.Xpo;

namespace DevExpress.Persistent.AuditTrail
{
	public enum ObjectAuditingMode { Full, Lightweight, CreationOnly }
}

namespace DevExpress.Persistent.BaseImpl.AuditTrail
{
	/// <summary>Keeps the first old value of each changed property of a session's objects and writes the audit records when the session commits.</summary>
	internal sealed class SessionAuditor
	{
		readonly Session session;
		readonly Dictionary<(PersistentBase obj, string property), object> oldValues = new Dictionary<(PersistentBase, string), object>();
		readonly Dictionary<PersistentBase, AuditedObjectWeakReference> targets = new Dictionary<PersistentBase, AuditedObjectWeakReference>();
		readonly Dictionary<Type, XPObjectType> types = new Dictionary<Type, XPObjectType>();

		public SessionAuditor(Session session)
		{
			this.session = session;
			session.ObjectChanged += (s, e) =>
			{
				if(e.Object is PersistentBase obj && !NotAudited(obj) && !oldValues.ContainsKey((obj, e.PropertyName))) oldValues[(obj, e.PropertyName)] = e.OldValue;
			};
			session.BeforeCommitTransaction += (s, e) => Record();
			session.AfterCommitTransaction += (s, e) => oldValues.Clear();
			session.AfterRollbackTransaction += (s, e) => oldValues.Clear();
		}

		static bool NotAudited(PersistentBase obj) { return obj is AuditDataItemPersistent || obj is AuditedObjectWeakReference || obj is XPObjectType; }

		void Record()
		{
			var created = session.GetObjectsToSave().Cast<PersistentBase>().Where(o => session.IsNewObject(o) && !NotAudited(o)).ToList();
			var deleted = session.GetObjectsToDelete().Cast<PersistentBase>().Where(o => !NotAudited(o)).ToList();
			var changes = oldValues.ToList();
			oldValues.Clear();
			targets.Clear();
			types.Clear();
			foreach(PersistentBase obj in created) Add(obj, "ObjectCreated", null, null, null);
			if(AuditTrailService.Instance.ObjectAuditingMode == DevExpress.Persistent.AuditTrail.ObjectAuditingMode.CreationOnly) return;
			foreach(var change in changes)
			{
				PersistentBase obj = change.Key.obj;
				var member = obj.ClassInfo.PersistentProperties.FirstOrDefault(m => m.Name == change.Key.property && !m.IsKey);
				if(member == null || obj.IsDeleted || created.Contains(obj)) continue;
				string oldText = Text(change.Value), newText = Text(member.GetValue(obj));
				if(oldText != newText) Add(obj, "ObjectChanged", member.Name, oldText, newText);
			}
			foreach(PersistentBase obj in deleted) Add(obj, "ObjectDeleted", null, null, null);
		}

		static string Text(object value) { return value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture); }

		void Add(PersistentBase obj, string operation, string property, string oldValue, string newValue)
		{
			if(!targets.TryGetValue(obj, out AuditedObjectWeakReference target))
			{
				if(!types.TryGetValue(obj.GetType(), out XPObjectType type)) types[obj.GetType()] = type = session.GetObjectType(obj);
				string key = XPWeakReference.KeyToString(session.GetKeyValue(obj));
				if(operation != "ObjectCreated")
					target = session.FindObject<AuditedObjectWeakReference>(CriteriaOperator.And(new BinaryOperator("TargetType", type), new BinaryOperator("TargetKey", key)));
				targets[obj] = target = target ?? new AuditedObjectWeakReference(session) { TargetType = type, TargetKey = key };
			}
			new AuditDataItemPersistent(session)
			{
				AuditedObject = target, ModifiedOn = DateTime.Now, UserName = SecuritySystem.CurrentUserName,
				OperationType = operation, PropertyName = property, OldValue = oldValue, NewValue = newValue,
			};
		}
	}
}

namespace DevExpress.Persistent.BaseImpl.AuditTrail.Services
{
	public abstract class AuditTrailServiceBase
	{
		public DevExpress.Persistent.AuditTrail.ObjectAuditingMode ObjectAuditingMode { get; set; }
	}

	public sealed class AuditTrailService : AuditTrailServiceBase
	{
		public static AuditTrailServiceBase Instance { get; } = new AuditTrailService();
	}
}
