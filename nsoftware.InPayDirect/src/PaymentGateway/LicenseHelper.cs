using System;
using System.ComponentModel;

namespace PaymentGateway {
	/// <summary>
	/// The runtime licence check of the components. No licence key exists for this build, so no
	/// key passes and none is found on the machine.
	/// </summary>
	internal static class LicenseHelper {
		/// <summary>
		/// Checks the runtime key <paramref name="rtk"/> of product <paramref name="productId"/>;
		/// throws a LicenseException when it does not hold a licence for <paramref name="type"/>.
		/// </summary>
		public static void ValidateRuntimeKey(int productId, Type type, string rtk) {
			if (rtk == null || rtk.Length == 0) {
				throw new LicenseException(type, null, "No runtime license key was provided for " + type.Name + ".");
			}
			throw new LicenseException(type, null, "The runtime license key of " + type.Name + " is not valid.");
		}

		/// <summary>
		/// The runtime key installed on this machine for product <paramref name="productId"/>, or
		/// null when there is none; <paramref name="status"/> receives 0 when a key was found.
		/// </summary>
		public static string GetRuntimeKey(int productId, Type type, ref int status) {
			status = -1;
			return null;
		}
	}

	/// <summary>
	/// The licence object that the components' licence providers hand to the LicenseManager.
	/// </summary>
	internal sealed class LicenseData : License {
		private string key;

		public LicenseData(byte[] key) {
			if (key != null) {
				this.key = System.Text.Encoding.Default.GetString(key).TrimEnd('\0');
			}
		}

		public override string LicenseKey {
			get { return key ?? ""; }
		}

		public override void Dispose() {
			key = null;
		}
	}

	/// <summary>
	/// A run-time licence context that keeps saved keys for the components validated under it.
	/// </summary>
	internal sealed class RuntimeLicenseContext : LicenseContext {
		private System.Collections.Hashtable keys = new System.Collections.Hashtable();

		public override LicenseUsageMode UsageMode {
			get { return LicenseUsageMode.Runtime; }
		}

		public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly) {
			return (string)keys[type];
		}

		public override void SetSavedLicenseKey(Type type, string key) {
			keys[type] = key;
		}
	}

	internal static class ConfigDefaults {
		/// <summary>
		/// The node id of this machine: the address of its first network adapter, or its name
		/// when it has none.
		/// </summary>
		public static string GetNodeId() {
			try {
				foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
					byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
					if (address.Length > 0) {
						return BitConverter.ToString(address).Replace("-", "");
					}
				}
			}
			catch (Exception) {
			}
			return Environment.MachineName;
		}

		/// <summary>
		/// The keyed checksum of a developer id: HMAC-SHA1 over code and suffix under
		/// <paramref name="secret"/>.
		/// </summary>
		public static byte[] i(byte[] code, byte[] suffix, byte[] secret) {
			using (System.Security.Cryptography.HMACSHA1 mac = new System.Security.Cryptography.HMACSHA1(secret)) {
				byte[] data = new byte[code.Length + suffix.Length];
				Array.Copy(code, data, code.Length);
				Array.Copy(suffix, 0, data, code.Length, suffix.Length);
				return mac.ComputeHash(data);
			}
		}
	}

	internal static class ThreadWaiter {
		/// <summary>
		/// Releases the lock on <paramref name="syncRoot"/>, which the caller holds, for up to
		/// <paramref name="milliseconds"/> so that another thread can take it, then takes it back.
		/// </summary>
		public static bool Wait(object syncRoot, int milliseconds) {
			return System.Threading.Monitor.Wait(syncRoot, milliseconds);
		}
	}

	internal static class ByteStringConverter {
		private static System.Text.Encoding GetEncoding(string charset) {
			if (charset == null || charset.Length == 0) {
				return System.Text.Encoding.Default;
			}
			return System.Text.Encoding.GetEncoding(charset);
		}

		private static System.Text.Encoding GetEncoding(int codePage) {
			return codePage == 0 ? System.Text.Encoding.Default : System.Text.Encoding.GetEncoding(codePage);
		}

		public static string BytesToString(byte[] data, string charset) {
			return data == null ? null : GetEncoding(charset).GetString(data);
		}

		public static string BytesToString(byte[] data, int codePage) {
			return data == null ? null : GetEncoding(codePage).GetString(data);
		}

		/// <summary>
		/// The bytes of <paramref name="text"/> in code page <paramref name="codePage"/>.
		/// </summary>
		public static byte[] k(string text, int codePage) {
			return text == null ? null : GetEncoding(codePage).GetBytes(text);
		}

		public static byte[] k(string text, string charset) {
			return text == null ? null : GetEncoding(charset).GetBytes(text);
		}
	}
}
