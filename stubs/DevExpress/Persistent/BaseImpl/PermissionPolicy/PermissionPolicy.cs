// Stand-in for DevExpress XAF (DevExpress.Persistent.BaseImpl.PermissionPolicy), not served by any
// registry: the stored permission-policy role, user and permission objects that security reads.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using SecurityOperations = DevExpress.Persistent.Base.SecurityOperations;

namespace DevExpress.Persistent.BaseImpl.PermissionPolicy
{
	public abstract class PermissionPolicyRoleBase : BaseObject, IPermissionPolicyRole, ISecurityRole
	{
		protected PermissionPolicyRoleBase(Session session) : base(session) { }
		string name;
		bool isAdministrative, canEditModel;
		SecurityPermissionPolicy permissionPolicy;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		public bool IsAdministrative { get { return isAdministrative; } set { SetPropertyValue(nameof(IsAdministrative), ref isAdministrative, value); } }
		public bool CanEditModel { get { return canEditModel; } set { SetPropertyValue(nameof(CanEditModel), ref canEditModel, value); } }
		public SecurityPermissionPolicy PermissionPolicy { get { return permissionPolicy; } set { SetPropertyValue(nameof(PermissionPolicy), ref permissionPolicy, value); } }
		[Association("RoleTypePermissions"), Aggregated]
		public XPCollection<PermissionPolicyTypePermissionObject> TypePermissions { get { return GetCollection<PermissionPolicyTypePermissionObject>(nameof(TypePermissions)); } }
		[Association("RoleNavigationPermissions"), Aggregated]
		public XPCollection<PermissionPolicyNavigationPermissionObject> NavigationPermissions { get { return GetCollection<PermissionPolicyNavigationPermissionObject>(nameof(NavigationPermissions)); } }
		IEnumerable<IPermissionPolicyTypePermissionObject> IPermissionPolicyRole.TypePermissions { get { return TypePermissions.Where(p => !p.IsDeleted); } }
		IPermissionPolicyTypePermissionObject IPermissionPolicyRole.CreateTypePermissionObject(Type targetType)
		{
			var p = new PermissionPolicyTypePermissionObject(Session) { TargetType = targetType };
			TypePermissions.Add(p);
			return p;
		}
		void IPermissionPolicyRole.CreateNavigationPermission(string itemPath, SecurityPermissionState state)
		{
			NavigationPermissions.Add(new PermissionPolicyNavigationPermissionObject(Session) { ItemPath = itemPath, NavigateState = state });
		}
		public override string ToString() { return Name; }
	}

	public class PermissionPolicyRole : PermissionPolicyRoleBase
	{
		public PermissionPolicyRole(Session session) : base(session) { }
		[Association("PermissionPolicyUsers-PermissionPolicyRoles")]
		public XPCollection<PermissionPolicyUser> Users { get { return GetCollection<PermissionPolicyUser>(nameof(Users)); } }
	}

	public class PermissionPolicyUser : BaseObject, ISecurityUserWithRoles, IAuthenticationStandardUser, IPermissionPolicyUser
	{
		public PermissionPolicyUser(Session session) : base(session) { }
		string userName, storedPassword;
		bool isActive = true, changePasswordOnFirstLogon;
		public string UserName { get { return userName; } set { SetPropertyValue(nameof(UserName), ref userName, value); } }
		public bool IsActive { get { return isActive; } set { SetPropertyValue(nameof(IsActive), ref isActive, value); } }
		public bool ChangePasswordOnFirstLogon { get { return changePasswordOnFirstLogon; } set { SetPropertyValue(nameof(ChangePasswordOnFirstLogon), ref changePasswordOnFirstLogon, value); } }
		[Persistent, Size(SizeAttribute.Unlimited)]
		protected string StoredPassword { get { return storedPassword; } set { SetPropertyValue(nameof(StoredPassword), ref storedPassword, value); } }
		[Association("PermissionPolicyUsers-PermissionPolicyRoles")]
		public XPCollection<PermissionPolicyRole> Roles { get { return GetCollection<PermissionPolicyRole>(nameof(Roles)); } }
		public bool ComparePassword(string password) { return PasswordCryptographer.VerifyHashedPassword(StoredPassword, password); }
		public void SetPassword(string password) { StoredPassword = PasswordCryptographer.HashPassword(password); }
		IList<ISecurityRole> ISecurityUserWithRoles.Roles { get { return Roles.Cast<ISecurityRole>().ToList(); } }
		IEnumerable<IPermissionPolicyRole> IPermissionPolicyUser.Roles { get { return Roles; } }
	}

	/// <summary>One state per operation; null leaves the decision to the role's policy.</summary>
	public abstract class PermissionPolicyStatesObject : BaseObject
	{
		protected PermissionPolicyStatesObject(Session session) : base(session) { }
		/// <summary>
		/// The stub gives every states object all five operations. In XAF, member permissions carry
		/// only read and write states, and object permissions have no create state.
		/// </summary>
		SecurityPermissionState? readState, writeState, createState, deleteState, navigateState;
		public SecurityPermissionState? ReadState { get { return readState; } set { SetPropertyValue(nameof(ReadState), ref readState, value); } }
		public SecurityPermissionState? WriteState { get { return writeState; } set { SetPropertyValue(nameof(WriteState), ref writeState, value); } }
		public SecurityPermissionState? CreateState { get { return createState; } set { SetPropertyValue(nameof(CreateState), ref createState, value); } }
		public SecurityPermissionState? DeleteState { get { return deleteState; } set { SetPropertyValue(nameof(DeleteState), ref deleteState, value); } }
		public SecurityPermissionState? NavigateState { get { return navigateState; } set { SetPropertyValue(nameof(NavigateState), ref navigateState, value); } }
		public SecurityPermissionState? GetState(string operation)
		{
			switch(operation)
			{
				case SecurityOperations.Read: return ReadState;
				case SecurityOperations.Write: return WriteState;
				case SecurityOperations.Create: return CreateState;
				case SecurityOperations.Delete: return DeleteState;
				case SecurityOperations.Navigate: return NavigateState;
				default: throw new ArgumentException("Unknown security operation '" + operation + "'");
			}
		}
		public void SetState(string operation, SecurityPermissionState? state)
		{
			switch(operation)
			{
				case SecurityOperations.Read: ReadState = state; break;
				case SecurityOperations.Write: WriteState = state; break;
				case SecurityOperations.Create: CreateState = state; break;
				case SecurityOperations.Delete: DeleteState = state; break;
				case SecurityOperations.Navigate: NavigateState = state; break;
				default: throw new ArgumentException("Unknown security operation '" + operation + "'");
			}
		}
	}

	public class PermissionPolicyTypePermissionObject : PermissionPolicyStatesObject, IPermissionPolicyTypePermissionObject
	{
		public PermissionPolicyTypePermissionObject(Session session) : base(session) { }
		PermissionPolicyRoleBase role;
		string targetTypeFullName;
		[Association("RoleTypePermissions")]
		public PermissionPolicyRoleBase Role { get { return role; } set { SetPropertyValue(nameof(Role), ref role, value); } }
		[Size(512)]
		public string TargetTypeFullName { get { return targetTypeFullName; } set { SetPropertyValue(nameof(TargetTypeFullName), ref targetTypeFullName, value); } }
		[NonPersistent]
		public Type TargetType
		{
			get { return targetTypeFullName == null ? null : DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(targetTypeFullName)?.Type; }
			set { TargetTypeFullName = value?.FullName; }
		}
		[Association("TypePermissionObjects"), Aggregated]
		public XPCollection<PermissionPolicyObjectPermissionsObject> ObjectPermissions { get { return GetCollection<PermissionPolicyObjectPermissionsObject>(nameof(ObjectPermissions)); } }
		[Association("TypePermissionMembers"), Aggregated]
		public XPCollection<PermissionPolicyMemberPermissionsObject> MemberPermissions { get { return GetCollection<PermissionPolicyMemberPermissionsObject>(nameof(MemberPermissions)); } }
		IEnumerable<IPermissionPolicyObjectPermissionsObject> IPermissionPolicyTypePermissionObject.ObjectPermissions { get { return ObjectPermissions.Where(p => !p.IsDeleted); } }
		IEnumerable<IPermissionPolicyMemberPermissionsObject> IPermissionPolicyTypePermissionObject.MemberPermissions { get { return MemberPermissions.Where(p => !p.IsDeleted); } }
		public IPermissionPolicyObjectPermissionsObject CreateObjectPermission()
		{
			var p = new PermissionPolicyObjectPermissionsObject(Session);
			ObjectPermissions.Add(p);
			return p;
		}
		public IPermissionPolicyMemberPermissionsObject CreateMemberPermission()
		{
			var p = new PermissionPolicyMemberPermissionsObject(Session);
			MemberPermissions.Add(p);
			return p;
		}
	}

	public class PermissionPolicyObjectPermissionsObject : PermissionPolicyStatesObject, IPermissionPolicyObjectPermissionsObject
	{
		public PermissionPolicyObjectPermissionsObject(Session session) : base(session) { }
		PermissionPolicyTypePermissionObject typePermissionObject;
		string criteria;
		[Association("TypePermissionObjects")]
		public PermissionPolicyTypePermissionObject TypePermissionObject { get { return typePermissionObject; } set { SetPropertyValue(nameof(TypePermissionObject), ref typePermissionObject, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Criteria { get { return criteria; } set { SetPropertyValue(nameof(Criteria), ref criteria, value); } }
	}

	public class PermissionPolicyMemberPermissionsObject : PermissionPolicyStatesObject, IPermissionPolicyMemberPermissionsObject
	{
		public PermissionPolicyMemberPermissionsObject(Session session) : base(session) { }
		PermissionPolicyTypePermissionObject typePermissionObject;
		string members, criteria;
		[Association("TypePermissionMembers")]
		public PermissionPolicyTypePermissionObject TypePermissionObject { get { return typePermissionObject; } set { SetPropertyValue(nameof(TypePermissionObject), ref typePermissionObject, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Members { get { return members; } set { SetPropertyValue(nameof(Members), ref members, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Criteria { get { return criteria; } set { SetPropertyValue(nameof(Criteria), ref criteria, value); } }
	}

	public class PermissionPolicyNavigationPermissionObject : BaseObject
	{
		public PermissionPolicyNavigationPermissionObject(Session session) : base(session) { }
		PermissionPolicyRoleBase role;
		string itemPath;
		SecurityPermissionState? navigateState;
		[Association("RoleNavigationPermissions")]
		public PermissionPolicyRoleBase Role { get { return role; } set { SetPropertyValue(nameof(Role), ref role, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string ItemPath { get { return itemPath; } set { SetPropertyValue(nameof(ItemPath), ref itemPath, value); } }
		public SecurityPermissionState? NavigateState { get { return navigateState; } set { SetPropertyValue(nameof(NavigateState), ref navigateState, value); } }
	}
}
