// Stand-in for DevExpress XAF security (DevExpress.ExpressApp.Security), not served by any
// registry: the current user, logon through the authentication, and permission requests. A
// request goes to the processor registered for its type (the project adds its own through
// CustomizeRequestProcessors); PermissionRequest is answered from the user's roles: an
// administrative role allows all, else the roles' type, object and member permissions and their
// default policy decide.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp
{
	public static partial class SecuritySystem
	{
		static ISecurityStrategyBase instance;
		public static ISecurityStrategyBase Instance { get { return instance; } }
		public static void SetInstance(ISecurityStrategyBase security) { instance = security; }
		public static object CurrentUser { get { return (instance as SecurityStrategyBase)?.User; } }
		public static object CurrentUserId { get { return (instance as SecurityStrategyBase)?.UserId; } }
		public static string CurrentUserName { get { return (instance as SecurityStrategyBase)?.UserName; } }
		public static bool IsAuthenticated { get { return instance != null && instance.IsAuthenticated; } }
		public static Type UserType { get { return (instance as SecurityStrategyBase)?.UserType; } }
		/// <summary>Without a security strategy everything is allowed, as in an application with no security.</summary>
		public static bool IsGranted(IPermissionRequest permissionRequest) { return instance == null || instance.IsGranted(permissionRequest); }
	}
}

namespace DevExpress.ExpressApp.Security
{
	public enum SecurityPermissionState { Allow, Deny }

	public static class SecurityOperations
	{
		public const string Read = DevExpress.Persistent.Base.SecurityOperations.Read;
		public const string Write = DevExpress.Persistent.Base.SecurityOperations.Write;
		public const string Create = DevExpress.Persistent.Base.SecurityOperations.Create;
		public const string Delete = DevExpress.Persistent.Base.SecurityOperations.Delete;
		public const string Navigate = DevExpress.Persistent.Base.SecurityOperations.Navigate;
		public const string ReadWriteAccess = DevExpress.Persistent.Base.SecurityOperations.ReadWriteAccess;
		public const string CRUDAccess = DevExpress.Persistent.Base.SecurityOperations.CRUDAccess;
		public const string FullAccess = DevExpress.Persistent.Base.SecurityOperations.FullAccess;
		public const string FullObjectAccess = DevExpress.Persistent.Base.SecurityOperations.FullObjectAccess;
	}
	public enum SecurityPermissionPolicy { DenyAllByDefault, ReadOnlyAllByDefault, AllowAllByDefault }
	public enum ObjectAccess { Read, Write, Create, Delete, Navigate }

	public interface IPermissionRequest
	{
		object GetHashObject();
	}

	public class PermissionRequest : IPermissionRequest
	{
		public PermissionRequest(IObjectSpace objectSpace, Type objectType, string operation, object targetObject = null, string memberName = null)
		{
			ObjectSpace = objectSpace; ObjectType = objectType; Operation = operation; TargetObject = targetObject; MemberName = memberName;
		}
		public PermissionRequest(Type objectType, string operation) : this(null, objectType, operation) { }
		public IObjectSpace ObjectSpace { get; }
		public Type ObjectType { get; }
		public string Operation { get; }
		public object TargetObject { get; }
		public string MemberName { get; }
		public object GetHashObject() { return ObjectType?.FullName + "|" + Operation + "|" + MemberName + "|" + TargetObject?.GetHashCode(); }
	}

	/// <summary>The old-style type permission request (ObjectAccess on a type).</summary>
	public class ObjectAccessPermission : PermissionRequest
	{
		public ObjectAccessPermission(Type objectType, ObjectAccess access) : base(objectType, access.ToString()) { }
	}

	public interface IPermissionRequestProcessor
	{
		bool IsGranted(IPermissionRequest permissionRequest);
	}

	public abstract class PermissionRequestProcessorBase<TRequest> : IPermissionRequestProcessor where TRequest : IPermissionRequest
	{
		public abstract bool IsGranted(TRequest permissionRequest);
		bool IPermissionRequestProcessor.IsGranted(IPermissionRequest permissionRequest) { return IsGranted((TRequest)permissionRequest); }
	}

	public interface IOperationPermission
	{
		string Operation { get; }
	}

	public class PermissionDictionary
	{
		readonly List<IOperationPermission> permissions;
		public PermissionDictionary(IEnumerable<IOperationPermission> permissions) { this.permissions = permissions.ToList(); }
		public IEnumerable<T> GetPermissions<T>() where T : IOperationPermission { return permissions.OfType<T>(); }
		public T FindFirst<T>() where T : IOperationPermission { return permissions.OfType<T>().FirstOrDefault(); }
		public IEnumerable<IOperationPermission> GetPermissions() { return permissions; }
	}

	public class CustomizeRequestProcessorsEventArgs : EventArgs
	{
		public CustomizeRequestProcessorsEventArgs(Dictionary<Type, IPermissionRequestProcessor> processors) { Processors = processors; }
		public Dictionary<Type, IPermissionRequestProcessor> Processors { get; }
	}

	public interface ISecurityUser
	{
		bool IsActive { get; }
		string UserName { get; }
	}
	public interface ISecurityRole
	{
		string Name { get; }
	}
	public interface ISecurityUserWithRoles : ISecurityUser
	{
		IList<ISecurityRole> Roles { get; }
	}
	public interface IAuthenticationStandardUser
	{
		string UserName { get; }
		bool ChangePasswordOnFirstLogon { get; set; }
		bool ComparePassword(string password);
		void SetPassword(string password);
	}

	public interface ISecurityStrategyBase
	{
		bool IsAuthenticated { get; }
		bool IsGranted(IPermissionRequest permissionRequest);
	}

	public class AuthenticationStandardLogonParameters
	{
		public AuthenticationStandardLogonParameters() { }
		public AuthenticationStandardLogonParameters(string userName, string password) { UserName = userName; Password = password; }
		public string UserName { get; set; }
		public string Password { get; set; }
	}

	public class ChangePasswordParameters
	{
		public string OldPassword { get; set; }
		public string NewPassword { get; set; }
		public string ConfirmPassword { get; set; }
	}

	public class AuthenticationException : Exception
	{
		public AuthenticationException(string userName, string message) : base(message) { UserName = userName; }
		public string UserName { get; }
	}

	public abstract class AuthenticationBase
	{
		public Type UserType { get; set; }
		public virtual Type LogonParametersType { get; set; }
		public virtual object LogonParameters { get; set; }
		public virtual bool AskLogonParametersViaUI { get { return true; } }
		public virtual bool IsLogoffEnabled { get { return true; } }
		/// <summary>Finds the user that the logon parameters name, or throws AuthenticationException.</summary>
		public abstract object Authenticate(IObjectSpace objectSpace);
		public virtual void Logoff() { }
		/// <summary>
		/// Does nothing in this stub, and AuthenticationStandard does not override it, so the
		/// password stays in the logon parameters; XAF's AuthenticationStandard clears the password
		/// that was entered at logon.
		/// </summary>
		public virtual void ClearSecuredLogonParameters() { }
		public virtual IList<Type> GetBusinessClasses() { return new List<Type>(); }
	}

	/// <summary>User name and password: the active user with that name whose password matches.</summary>
	public class AuthenticationStandard : AuthenticationBase
	{
		public AuthenticationStandard() { LogonParametersType = typeof(AuthenticationStandardLogonParameters); }
		public AuthenticationStandard(Type userType, Type logonParametersType) { UserType = userType; LogonParametersType = logonParametersType; }
		public override object Authenticate(IObjectSpace objectSpace)
		{
			var parameters = LogonParameters;
			string userName = (string)parameters?.GetType().GetProperty("UserName")?.GetValue(parameters, null);
			string password = (string)parameters?.GetType().GetProperty("Password")?.GetValue(parameters, null);
			if(string.IsNullOrEmpty(userName)) throw new ArgumentException("The user name must not be empty.");
			object user = objectSpace.FindObject(UserType, new BinaryOperator("UserName", userName));
			if(user == null || !((IAuthenticationStandardUser)user).ComparePassword(password))
				throw new AuthenticationException(userName, "Login failed for '" + userName + "'. Make sure your user name and password are correct.");
			if(user is ISecurityUser su && !su.IsActive)
				throw new AuthenticationException(userName, "The user '" + userName + "' is not active.");
			return user;
		}
	}

	public abstract class SecurityStrategyBase : ISecurityStrategyBase
	{
		protected SecurityStrategyBase() { }
		protected SecurityStrategyBase(Type userType, AuthenticationBase authentication)
		{
			UserType = userType; Authentication = authentication;
			if(authentication != null && authentication.UserType == null) authentication.UserType = userType;
		}
		public Type UserType { get; set; }
		public AuthenticationBase Authentication { get; set; }
		public object User { get; private set; }
		public object UserId { get; private set; }
		public string UserName { get { return (User as ISecurityUser)?.UserName ?? (User as IAuthenticationStandardUser)?.UserName; } }
		public object LogonParameters { get { return Authentication?.LogonParameters; } }
		public bool IsAuthenticated { get { return User != null; } }
		public event EventHandler<EventArgs> LoggedOn;
		public event EventHandler<EventArgs> LoggedOff;

		public virtual void Logon(object logonParameters, IObjectSpace objectSpace)
		{
			if(logonParameters != null) Authentication.LogonParameters = logonParameters;
			object user = Authentication.Authenticate(objectSpace);
			User = user;
			UserId = objectSpace.GetKeyValue(user);
			OnLoggedOn();
			LoggedOn?.Invoke(this, EventArgs.Empty);
		}
		protected virtual void OnLoggedOn() { }
		public virtual void Logoff()
		{
			Authentication?.Logoff();
			User = null; UserId = null;
			LoggedOff?.Invoke(this, EventArgs.Empty);
		}
		public abstract bool IsGranted(IPermissionRequest permissionRequest);
	}

	public class SecurityStrategy : SecurityStrategyBase
	{
		public SecurityStrategy() { }
		public SecurityStrategy(Type userType, Type roleType, AuthenticationBase authentication) : base(userType, authentication) { RoleType = roleType; }
		public Type RoleType { get; set; }
		public List<Type> AnonymousAllowedTypes { get; } = new List<Type>();
		public event EventHandler<CustomizeRequestProcessorsEventArgs> CustomizeRequestProcessors;

		/// <summary>Asks the processor registered for the request's type; processors are built again for every request, so they see the current user.</summary>
		public override bool IsGranted(IPermissionRequest permissionRequest)
		{
			if(!IsAuthenticated)
			{
				var pr = permissionRequest as PermissionRequest;
				return pr != null && AnonymousAllowedTypes.Any(t => t.IsAssignableFrom(pr.ObjectType));
			}
			var processors = new Dictionary<Type, IPermissionRequestProcessor>();
			processors[typeof(PermissionRequest)] = new ServerPermissionPolicyRequestProcessor(User);
			processors[typeof(ObjectAccessPermission)] = processors[typeof(PermissionRequest)];
			CustomizeRequestProcessors?.Invoke(this, new CustomizeRequestProcessorsEventArgs(processors));
			for(Type t = permissionRequest.GetType(); t != null; t = t.BaseType)
				if(processors.TryGetValue(t, out IPermissionRequestProcessor processor))
					return processor.IsGranted(permissionRequest);
			throw new InvalidOperationException("No permission request processor for " + permissionRequest.GetType().FullName);
		}
	}

	public class SecurityStrategyComplex : SecurityStrategy
	{
		public SecurityStrategyComplex() { }
		public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication) : base(userType, roleType, authentication) { }
		public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication, object unused) : base(userType, roleType, authentication) { }
		public bool SupportNavigationPermissionsForTypes { get; set; } = true;
	}

	/// <summary>Answers type, object and member requests from the permission-policy roles of the user.</summary>
	public class ServerPermissionPolicyRequestProcessor : IPermissionRequestProcessor
	{
		public static bool AllowPermissionPriorityDifferentRole { get; set; }
		readonly object user;
		public ServerPermissionPolicyRequestProcessor(object user) { this.user = user; }

		public bool IsGranted(IPermissionRequest permissionRequest)
		{
			var request = (PermissionRequest)permissionRequest;
			var roles = (user as IPermissionPolicyUser)?.Roles?.ToList() ?? new List<IPermissionPolicyRole>();
			if(roles.Any(r => r.IsAdministrative)) return true;
			string[] operations = request.Operation.Split(';');
			return operations.All(op => roles.Any(r => IsGranted(r, request, op.Trim())));
		}

		static bool IsGranted(IPermissionPolicyRole role, PermissionRequest request, string operation)
		{
			SecurityPermissionState? state = null;
			// The permission of the nearest type in the hierarchy decides.
			var typePermission = role.TypePermissions
				.Where(p => p.TargetType != null && p.TargetType.IsAssignableFrom(request.ObjectType))
				.OrderBy(p => Depth(request.ObjectType, p.TargetType)).FirstOrDefault();
			if(typePermission != null)
			{
				state = typePermission.GetState(operation);
				if(state == null && request.TargetObject != null && request.ObjectSpace != null)
				{
					foreach(IPermissionPolicyObjectPermissionsObject op in typePermission.ObjectPermissions)
						if(op.GetState(operation) != null && (string.IsNullOrEmpty(op.Criteria) || Fits(request, op.Criteria)))
							state = op.GetState(operation);
				}
				if(request.MemberName != null)
				{
					foreach(IPermissionPolicyMemberPermissionsObject mp in typePermission.MemberPermissions)
						if(mp.GetState(operation) != null && mp.Members.Split(';').Select(m => m.Trim()).Contains(request.MemberName)
							&& (string.IsNullOrEmpty(mp.Criteria) || request.TargetObject == null || Fits(request, mp.Criteria)))
							state = mp.GetState(operation);
				}
				if(state == null && request.TargetObject == null && request.MemberName == null
					&& (typePermission.ObjectPermissions.Any(o => o.GetState(operation) == SecurityPermissionState.Allow)
						|| typePermission.MemberPermissions.Any(m => m.GetState(operation) == SecurityPermissionState.Allow)))
					state = SecurityPermissionState.Allow;
			}
			if(state == null)
			{
				switch(role.PermissionPolicy)
				{
					case SecurityPermissionPolicy.AllowAllByDefault: return true;
					case SecurityPermissionPolicy.ReadOnlyAllByDefault: return operation == SecurityOperations.Read || operation == SecurityOperations.Navigate;
					default: return false;
				}
			}
			return state == SecurityPermissionState.Allow;
		}
		static int Depth(Type type, Type ancestor)
		{
			int d = 0;
			for(Type t = type; t != null && t != ancestor; t = t.BaseType) d++;
			return d;
		}
		static bool Fits(PermissionRequest request, string criteria)
		{
			return request.ObjectSpace.IsObjectFitForCriteria(request.TargetObject, CriteriaOperator.Parse(criteria));
		}
	}

	/// <summary>Helpers that write type, object and member permissions into a role.</summary>
	public static class PermissionSettingHelper
	{
		public static IPermissionPolicyTypePermissionObject FindTypePermissionObject<T>(this IPermissionPolicyRole role) { return role.TypePermissions.FirstOrDefault(p => p.TargetType == typeof(T)); }
		static IPermissionPolicyTypePermissionObject FindOrCreate(IPermissionPolicyRole role, Type type)
		{
			return role.TypePermissions.FirstOrDefault(p => p.TargetType == type) ?? role.CreateTypePermissionObject(type);
		}
		/// <summary>Sets the given operations of the type permission to the state, replacing earlier values.</summary>
		public static IPermissionPolicyTypePermissionObject SetTypePermission<T>(this IPermissionPolicyRole role, string operations, SecurityPermissionState state) { return SetTypePermission(role, typeof(T), operations, state); }
		public static IPermissionPolicyTypePermissionObject SetTypePermission(this IPermissionPolicyRole role, Type type, string operations, SecurityPermissionState state)
		{
			var p = FindOrCreate(role, type);
			foreach(string op in Split(operations)) p.SetState(op, state);
			return p;
		}
		public static IPermissionPolicyTypePermissionObject AddTypePermission<T>(this IPermissionPolicyRole role, string operations, SecurityPermissionState state) { return SetTypePermission(role, typeof(T), operations, state); }
		/// <summary>The type and every exported descendant of it get the permission.</summary>
		public static void AddTypePermissionsRecursively<T>(this IPermissionPolicyRole role, string operations, SecurityPermissionState state)
		{
			SetTypePermission(role, typeof(T), operations, state);
			foreach(var info in DC.XafTypesInfo.Instance.FindTypeInfo(typeof(T)).Descendants.ToList())
				if(!info.IsAbstract) SetTypePermission(role, info.Type, operations, state);
		}
		public static IPermissionPolicyObjectPermissionsObject AddObjectPermission<T>(this IPermissionPolicyRole role, string operations, string criteria, SecurityPermissionState state)
		{
			var p = FindOrCreate(role, typeof(T));
			var o = p.CreateObjectPermission();
			o.Criteria = criteria;
			foreach(string op in Split(operations)) o.SetState(op, state);
			return o;
		}
		public static IPermissionPolicyMemberPermissionsObject AddMemberPermission<T>(this IPermissionPolicyRole role, string operations, string members, string criteria, SecurityPermissionState state)
		{
			return AddMemberPermission(role, typeof(T), operations, members, criteria, state);
		}
		public static IPermissionPolicyMemberPermissionsObject AddMemberPermission(this IPermissionPolicyRole role, Type type, string operations, string members, string criteria, SecurityPermissionState state)
		{
			var p = FindOrCreate(role, type);
			var m = p.CreateMemberPermission();
			m.Members = members; m.Criteria = criteria;
			foreach(string op in Split(operations)) m.SetState(op, state);
			return m;
		}
		public static void AddNavigationPermission(this IPermissionPolicyRole role, string itemPath, SecurityPermissionState state)
		{
			role.CreateNavigationPermission(itemPath, state);
		}
		static IEnumerable<string> Split(string operations) { return (operations ?? "").Split(';', ',').Select(s => s.Trim()).Where(s => s.Length > 0); }
	}
}

namespace DevExpress.ExpressApp.Security
{
	/// <summary>The CurrentUserId() criteria function: the key of the logged-on user (null when nobody is).</summary>
	public class CurrentUserIdOperator : DevExpress.Data.Filtering.ICustomFunctionOperator
	{
		public const string OperatorName = "CurrentUserId";
		public string Name { get { return OperatorName; } }
		public object Evaluate(params object[] operands) { return SecuritySystem.CurrentUserId; }
		public Type ResultType(params Type[] operands) { return typeof(object); }
		public static void Register()
		{
			if(CriteriaOperator.GetCustomFunction(OperatorName) == null) CriteriaOperator.RegisterCustomFunction(new CurrentUserIdOperator());
		}
	}

	/// <summary>GetEnumCaption(value): the caption of an enum value, as XAF registers it.</summary>
	public class GetEnumCaptionOperator : DevExpress.Data.Filtering.ICustomFunctionOperator
	{
		public const string OperatorName = "GetEnumCaption";
		public string Name { get { return OperatorName; } }
		public object Evaluate(params object[] operands)
		{
			object value = operands.Length > 0 ? operands[0] : null;
			return value is Enum ? new DevExpress.ExpressApp.Utils.EnumDescriptor(value.GetType()).GetCaption(value) : value?.ToString();
		}
		public Type ResultType(params Type[] operands) { return typeof(string); }
		public static void Register()
		{
			if(CriteriaOperator.GetCustomFunction(OperatorName) == null) CriteriaOperator.RegisterCustomFunction(new GetEnumCaptionOperator());
		}
	}
}
