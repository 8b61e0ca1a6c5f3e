// Stand-in for DevExpress XAF (DevExpress.Persistent.Base and .General), not served by any
// registry: the business-object interfaces the entities implement, the permission-policy
// interfaces that security reads, password hashing, the trace log and settings storage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DevExpress.ExpressApp.Security;

namespace DevExpress.Persistent.Base
{
	public interface ITreeNode
	{
		string Name { get; }
		ITreeNode Parent { get; }
		IList Children { get; }
	}
	public interface ICategorizedItem
	{
		ITreeNode Category { get; set; }
	}
	public interface IFileData
	{
		string FileName { get; set; }
		int Size { get; }
		void LoadFromStream(string fileName, Stream stream);
		void SaveToStream(Stream stream);
		void Clear();
	}
	public interface IEmptyCheckable
	{
		bool IsEmpty { get; }
	}

	/// <summary>Storage of name/value settings (logon parameters and the like).</summary>
	public abstract class SettingsStorage
	{
		public abstract string LoadOption(string optionPath, string optionName);
		public abstract void SaveOption(string optionPath, string optionName, string optionValue);
		public abstract void DeleteOption(string optionPath, string optionName);
	}
	/// <summary>Settings kept in memory, keyed by path and name.</summary>
	public class SettingsStorageOnDictionary : SettingsStorage
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public override string LoadOption(string optionPath, string optionName) { return values.TryGetValue(optionPath + "\\" + optionName, out string v) ? v : null; }
		public override void SaveOption(string optionPath, string optionName, string optionValue) { values[optionPath + "\\" + optionName] = optionValue; }
		public override void DeleteOption(string optionPath, string optionName) { values.Remove(optionPath + "\\" + optionName); }
	}
	public interface ICustomObjectSerialize
	{
		void ReadPropertyValues(SettingsStorage storage);
		void WritePropertyValues(SettingsStorage storage);
	}

	public interface IPermissionPolicyRole
	{
		string Name { get; }
		bool IsAdministrative { get; set; }
		bool CanEditModel { get; set; }
		SecurityPermissionPolicy PermissionPolicy { get; set; }
		IEnumerable<IPermissionPolicyTypePermissionObject> TypePermissions { get; }
		IPermissionPolicyTypePermissionObject CreateTypePermissionObject(Type targetType);
		void CreateNavigationPermission(string itemPath, SecurityPermissionState state);
	}
	public interface IPermissionPolicyUser
	{
		IEnumerable<IPermissionPolicyRole> Roles { get; }
	}
	public interface IPermissionPolicyTypePermissionObject
	{
		Type TargetType { get; }
		SecurityPermissionState? GetState(string operation);
		void SetState(string operation, SecurityPermissionState? state);
		IEnumerable<IPermissionPolicyObjectPermissionsObject> ObjectPermissions { get; }
		IEnumerable<IPermissionPolicyMemberPermissionsObject> MemberPermissions { get; }
		IPermissionPolicyObjectPermissionsObject CreateObjectPermission();
		IPermissionPolicyMemberPermissionsObject CreateMemberPermission();
	}
	public interface IPermissionPolicyObjectPermissionsObject
	{
		string Criteria { get; set; }
		SecurityPermissionState? GetState(string operation);
		void SetState(string operation, SecurityPermissionState? state);
	}
	public interface IPermissionPolicyMemberPermissionsObject
	{
		string Members { get; set; }
		string Criteria { get; set; }
		SecurityPermissionState? GetState(string operation);
		void SetState(string operation, SecurityPermissionState? state);
	}

	/// <summary>Salted PBKDF2 password hashes: "base64(salt)*base64(hash)"; an empty stored value matches an empty password.</summary>
	public static class PasswordCryptographer
	{
		const int SaltSize = 16, HashSize = 32, Iterations = 10000;
		/// <summary>
		/// The stub reads neither flag. Hashing is always PBKDF2, and verification never matches a
		/// SHA-512 hash. In XAF, these flags choose PBKDF2 for new hashes and let older SHA-512
		/// hashes still verify.
		/// </summary>
		public static bool EnableRfc2898 { get; set; } = true;
		public static bool SupportLegacySha512 { get; set; } = true;
		public static string HashPassword(string password)
		{
			byte[] salt = new byte[SaltSize];
			using(var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
			return Convert.ToBase64String(salt) + "*" + Convert.ToBase64String(Derive(password ?? "", salt));
		}
		public static bool VerifyHashedPassword(string saltedPassword, string password)
		{
			if(string.IsNullOrEmpty(saltedPassword)) return string.IsNullOrEmpty(password);
			int star = saltedPassword.IndexOf('*');
			if(star < 0) return false;
			byte[] salt, expected;
			try
			{
				salt = Convert.FromBase64String(saltedPassword.Substring(0, star));
				expected = Convert.FromBase64String(saltedPassword.Substring(star + 1));
			}
			catch(FormatException) { return false; }
			byte[] actual = Derive(password ?? "", salt);
			int diff = expected.Length ^ actual.Length;
			for(int i = 0; i < Math.Min(expected.Length, actual.Length); i++) diff |= expected[i] ^ actual[i];
			return diff == 0;
		}
		static byte[] Derive(string password, byte[] salt)
		{
			using(var kdf = new Rfc2898DeriveBytes(password, salt, Iterations)) return kdf.GetBytes(HashSize);
		}
	}

	/// <summary>The trace log: lines go to System.Diagnostics.Trace.</summary>
	public class Tracer
	{
		/// <summary>
		/// Every method here only writes a line to System.Diagnostics.Trace. The XAF Tracer writes
		/// to its own log file.
		/// </summary>
		public static void LogText(string text) { System.Diagnostics.Trace.WriteLine(text); }
		public static void LogText(string format, params object[] args) { System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args)); }
		public static void LogError(Exception exception) { System.Diagnostics.Trace.WriteLine(exception.ToString()); }
		public static void LogValue(string name, object value) { System.Diagnostics.Trace.WriteLine(name + ": " + value); }
		public static void LogSeparator(string text) { System.Diagnostics.Trace.WriteLine("==== " + text); }
	}

	public interface IModelDifference
	{
		string UserId { get; set; }
		string ContextId { get; set; }
		int Version { get; set; }
		string UserName { get; }
		IList<IModelDifferenceAspect> Aspects { get; }
	}
	public interface IModelDifferenceAspect
	{
		string Name { get; set; }
		string Xml { get; set; }
		IModelDifference Owner { get; set; }
	}
}

namespace DevExpress.Persistent.Base.General
{
	using DevExpress.Persistent.Base;

	public interface IEvent
	{
		bool AllDay { get; set; }
		object AppointmentId { get; }
		string Description { get; set; }
		DateTime EndOn { get; set; }
		int Label { get; set; }
		string Location { get; set; }
		string ResourceId { get; set; }
		DateTime StartOn { get; set; }
		int Status { get; set; }
		string Subject { get; set; }
		int Type { get; set; }
	}
	public interface IRecurrentEvent : IEvent
	{
		string RecurrenceInfoXml { get; set; }
		IRecurrentEvent RecurrencePattern { get; set; }
	}
	public interface IResource
	{
		string Caption { get; set; }
		object Id { get; }
		int OleColor { get; }
	}
}
