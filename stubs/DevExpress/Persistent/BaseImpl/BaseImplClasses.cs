// Stand-in for DevExpress XAF (DevExpress.Persistent.BaseImpl), not served by any registry: the
// stored library classes the project uses or exports (categories, model differences, audit
// records, report data, countries) and the user helper behind the project's user class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl
{
	/// <summary>A category in a tree.</summary>
	[System.ComponentModel.DefaultProperty(nameof(Name))]
	public class HCategory : BaseObject, ITreeNode
	{
		public HCategory(Session session) : base(session) { }
		string name;
		HCategory parent;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		[Association("HCategoryParent-HCategoryChildren")]
		public HCategory Parent { get { return parent; } set { SetPropertyValue(nameof(Parent), ref parent, value); } }
		[Association("HCategoryParent-HCategoryChildren"), Aggregated]
		public XPCollection<HCategory> Children { get { return GetCollection<HCategory>(nameof(Children)); } }
		ITreeNode ITreeNode.Parent { get { return Parent; } }
		IList ITreeNode.Children { get { return Children; } }
		public override string ToString() { return Name; }
	}

	public class ModelDifference : BaseObject, IModelDifference
	{
		public ModelDifference(Session session) : base(session) { }
		string userId, contextId;
		int version;
		public string UserId { get { return userId; } set { SetPropertyValue(nameof(UserId), ref userId, value); } }
		public string ContextId { get { return contextId; } set { SetPropertyValue(nameof(ContextId), ref contextId, value); } }
		public int Version { get { return version; } set { SetPropertyValue(nameof(Version), ref version, value); } }
		public string UserName { get { return UserId; } }
		[Association, Aggregated]
		public XPCollection<ModelDifferenceAspect> Aspects { get { return GetCollection<ModelDifferenceAspect>(nameof(Aspects)); } }
		IList<IModelDifferenceAspect> IModelDifference.Aspects { get { return Aspects.Cast<IModelDifferenceAspect>().ToList(); } }
	}

	public class ModelDifferenceAspect : BaseObject, IModelDifferenceAspect
	{
		public ModelDifferenceAspect(Session session) : base(session) { }
		string name, xml;
		ModelDifference owner;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Xml { get { return xml; } set { SetPropertyValue(nameof(Xml), ref xml, value); } }
		[Association]
		public ModelDifference Owner { get { return owner; } set { SetPropertyValue(nameof(Owner), ref owner, value); } }
		IModelDifference IModelDifferenceAspect.Owner { get { return Owner; } set { Owner = (ModelDifference)value; } }
	}

	public class Country : BaseObject
	{
		public Country(Session session) : base(session) { }
		string name, phoneCode;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		public string PhoneCode { get { return phoneCode; } set { SetPropertyValue(nameof(PhoneCode), ref phoneCode, value); } }
		public override string ToString() { return Name; }
	}

	/// <summary>The audited object an audit record points to: its stored type and key as text.</summary>
	public class AuditedObjectWeakReference : BaseObject
	{
		public AuditedObjectWeakReference(Session session) : base(session) { }
		XPObjectType targetType;
		string targetKey, guidId;
		public XPObjectType TargetType { get { return targetType; } set { SetPropertyValue(nameof(TargetType), ref targetType, value); } }
		public string TargetKey { get { return targetKey; } set { SetPropertyValue(nameof(TargetKey), ref targetKey, value); } }
		[Association("AuditedObjectWeakReference-AuditDataItemPersistent")]
		public XPCollection<AuditDataItemPersistent> AuditDataItems { get { return GetCollection<AuditDataItemPersistent>(nameof(AuditDataItems)); } }
	}

	public class AuditDataItemPersistent : BaseObject
	{
		public AuditDataItemPersistent(Session session) : base(session) { }
		DateTime modifiedOn;
		string operationType, description, propertyName, oldValue, newValue, userName;
		AuditedObjectWeakReference auditedObject;
		public DateTime ModifiedOn { get { return modifiedOn; } set { SetPropertyValue(nameof(ModifiedOn), ref modifiedOn, value); } }
		public string OperationType { get { return operationType; } set { SetPropertyValue(nameof(OperationType), ref operationType, value); } }
		public string UserName { get { return userName; } set { SetPropertyValue(nameof(UserName), ref userName, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Description { get { return description; } set { SetPropertyValue(nameof(Description), ref description, value); } }
		public string PropertyName { get { return propertyName; } set { SetPropertyValue(nameof(PropertyName), ref propertyName, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string OldValue { get { return oldValue; } set { SetPropertyValue(nameof(OldValue), ref oldValue, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string NewValue { get { return newValue; } set { SetPropertyValue(nameof(NewValue), ref newValue, value); } }
		[Association("AuditedObjectWeakReference-AuditDataItemPersistent")]
		public AuditedObjectWeakReference AuditedObject { get { return auditedObject; } set { SetPropertyValue(nameof(AuditedObject), ref auditedObject, value); } }
	}

	/// <summary>
	/// Holds the user name, stored password hash, active flag and change-on-logon flag of a user
	/// class that keeps them in its own persistent members.
	/// </summary>
	public class UserImpl
	{
		readonly object owner;
		public UserImpl(object owner) { this.owner = owner; IsActive = true; }
		public string UserName { get; set; }
		public string StoredPassword { get; set; }
		public bool IsActive { get; set; }
		public bool ChangePasswordAfterLogon { get; set; }
		public bool ComparePassword(string password) { return PasswordCryptographer.VerifyHashedPassword(StoredPassword, password); }
		/// <summary>Stores a new salted hash through the owner's StoredPassword member when it has one, so the change is persisted.</summary>
		public void SetPassword(string password)
		{
			string hash = PasswordCryptographer.HashPassword(password);
			var pi = owner?.GetType().GetProperty("StoredPassword", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if(pi != null && pi.CanWrite) pi.SetValue(owner, hash, null);
			else StoredPassword = hash;
		}
	}
}

namespace DevExpress.Persistent.BaseImpl
{
	/// <summary>The library's person and organization classes; the project names them only.</summary>
	public class Person : BaseObject
	{
		/// <summary>
		/// This stub Person adds no members to BaseObject, while the library's Person carries name,
		/// birthday and e-mail data.
		/// </summary>
		public Person(Session session) : base(session) { }
	}
	public class Organization : BaseObject
	{
		/// <summary>
		/// This stub Organization adds no members to BaseObject, while the library's Organization
		/// has a name and contact data.
		/// </summary>
		public Organization(Session session) : base(session) { }
	}
}
