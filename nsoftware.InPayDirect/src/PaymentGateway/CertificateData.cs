using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// A certificate: given as its encoded bytes, or found by subject in a store (0 the user's
	/// store, 1 the machine's, 2 a PFX file, 3 a PFX blob, other types a certificate file or blob
	/// that .NET reads). Subject "*" takes the first certificate of the store.
	/// </summary>
	internal class CertificateData : ICloneable, IDisposable {
		/// <summary>
		/// Null until a lookup succeeds; while it is null the field getters return empty text or 0.
		/// </summary>
		private X509Certificate2 certificate;
		private byte[] encoded;
		/// <summary>
		/// Chooses how OpenStore reads store: 0 and 1 open a named system store, 3 imports store as
		/// a PFX blob, and any other value treats store as a UTF-8 file path.
		/// </summary>
		private int storeType;
		private byte[] store = new byte[0];
		private string storePassword = "";
		private string subject = "";
		/// <summary>
		/// extendedKeyUsage, publicKeyAlgorithm, usage and usageFlags are overrides: when non-empty
		/// or nonzero, their getters return them instead of reading the certificate, and Load never
		/// resets them.
		/// </summary>
		private string extendedKeyUsage = "";
		private string publicKeyAlgorithm = "";
		private string usage = "";
		private int usageFlags;

		public CertificateData() {
		}

		public CertificateData(string certificateFile) {
			// Any type other than 0, 1 and 3 sends OpenStore down the file path branch. The path
			// is kept in store so E returns it and later lookups reopen the same file; errors from
			// reading the file here are not wrapped in EngineException.
			storeType = 99;
			store = Encoding.UTF8.GetBytes(certificateFile ?? "");
			Load(new X509Certificate2(certificateFile));
		}

		public CertificateData(byte[] certificateData) {
			I(certificateData);
		}

		public CertificateData(int storeType, string store, string storePassword, string subject)
			: this(storeType, Encoding.UTF8.GetBytes(store ?? ""), storePassword, subject) {
		}

		public CertificateData(int storeType, string store, string storePassword, byte[] encoded)
			: this(storeType, Encoding.UTF8.GetBytes(store ?? ""), storePassword, encoded) {
		}

		public CertificateData(int storeType, byte[] store, string storePassword, string subject) {
			// The fields are assigned before J because J searches through OpenStore, which reads
			// them; a subject that matches nothing makes the constructor throw.
			this.storeType = storeType;
			this.store = store ?? new byte[0];
			this.storePassword = storePassword ?? "";
			J(subject);
		}

		public CertificateData(int storeType, byte[] store, string storePassword, byte[] encoded) {
			this.storeType = storeType;
			this.store = store ?? new byte[0];
			this.storePassword = storePassword ?? "";
			I(encoded);
		}

		private void Load(X509Certificate2 value) {
			certificate = value;
			// The three fields are always set together, so Gb, GW and the other getters describe
			// the same certificate; null clears all three.
			encoded = value == null ? null : value.RawData;
			subject = value == null ? "" : value.Subject;
		}

		/// <summary>The certificate for a TLS connection, with its private key when the store has it.</summary>
		internal X509Certificate2 GetCertificate() {
			return certificate;
		}

		private X509Certificate2Collection OpenStore() {
			string name = Encoding.UTF8.GetString(store);
			try {
				switch (storeType) {
				case 0:
				case 1: {
						// An empty store name falls back to the personal store "MY"; type 0 reads
						// the current user's location and 1 the local machine's.
						X509Store windowsStore = new X509Store(name.Length == 0 ? "MY" : name, storeType == 0 ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
						windowsStore.Open(OpenFlags.ReadOnly);
						X509Certificate2Collection found = windowsStore.Certificates;
						windowsStore.Close();
						return found;
					}
				case 3: {
						X509Certificate2Collection found = new X509Certificate2Collection();
						// The raw store bytes are imported as a PFX blob; the Exportable flag is
						// what lets OO export private key parameters later.
						found.Import(store, storePassword, X509KeyStorageFlags.Exportable);
						return found;
					}
				default: {
						X509Certificate2Collection found = new X509Certificate2Collection();
						found.Import(name, storePassword, X509KeyStorageFlags.Exportable);
						return found;
					}
				}
			}
			catch (CryptographicException e) {
				// Only CryptographicException is turned into code 280, with the library's message
				// appended; other exceptions pass through unchanged.
				throw new EngineException(e, 280, "Cannot open certificate store: " + e.Message);
			}
		}

		// Encoded form.

		public byte[] Gb() {
			return encoded;
		}

		public void I(byte[] value) {
			// Null or empty input clears the certificate instead of throwing.
			if (value == null || value.Length == 0) {
				Load(null);
				return;
			}
			// With type 0 and no store name there is nothing configured to search, so the bytes
			// are parsed directly. Otherwise a store certificate with identical raw bytes is
			// preferred, since it is the one that can carry a private key.
			if (storeType != 0 || store.Length > 0) {
				foreach (X509Certificate2 candidate in OpenStore()) {
					if (ByteArrays.Equal(candidate.RawData, value)) {
						Load(candidate);
						return;
					}
				}
			}
			try {
				Load(new X509Certificate2(value));
			}
			catch (CryptographicException e) {
				// Bytes that match no store certificate and do not parse throw code 280; errors
				// opening the store are raised before this point.
				throw new EngineException(e, 280, "Invalid certificate: " + e.Message);
			}
		}

		public void O(byte[] value, int offset, int length) {
			// Copies length bytes starting at offset and then loads them: offset 2 and length 3
			// over a 10-byte array take indexes 2 to 4.
			byte[] part = new byte[length];
			Array.Copy(value, offset, part, 0, length);
			I(part);
		}

		/// <summary>How binary values are given as text: 0 as the bytes' characters.</summary>
		public int P() {
			return 0;
		}

		// Store.

		public byte[] E() {
			return store;
		}

		public void h(byte[] value) {
			store = value ?? new byte[0];
		}

		public void b(byte[] value, int offset, int length) {
			byte[] part = new byte[length];
			Array.Copy(value, offset, part, 0, length);
			h(part);
		}

		public string t() {
			return storePassword;
		}

		public void c(string value) {
			storePassword = value ?? "";
		}

		public int I() {
			return storeType;
		}

		public void y(int value) {
			storeType = value;
		}

		/// <summary>The subject; setting it finds the certificate in the store ("*" the first one).</summary>
		public string GW() {
			return subject;
		}

		public void J(string value) {
			subject = value ?? "";
			if (subject.Length == 0) {
				Load(null);
				return;
			}
			foreach (X509Certificate2 candidate in OpenStore()) {
				// The first candidate passing any test wins, so for "CN=Test" an earlier
				// "CN=Test2" is taken by the case-insensitive substring test before a later exact
				// match is reached.
				if (subject == "*" || candidate.Subject == subject || candidate.Subject.IndexOf(subject, StringComparison.OrdinalIgnoreCase) >= 0) {
					Load(candidate);
					return;
				}
			}
			// By this point subject already holds the new text, while certificate and encoded keep
			// their previous values.
			throw new EngineException(280, "Certificate not found: " + subject);
		}

		// Fields of the certificate.

		public string GE() {
			// Formats as day, abbreviated month name and four-digit year, then 24-hour time; the
			// month name comes from the current culture.
			return certificate == null ? "" : certificate.NotBefore.ToString("dd-MMM-yyyy HH:mm:ss");
		}

		public string Gt() {
			return certificate == null ? "" : certificate.NotAfter.ToString("dd-MMM-yyyy HH:mm:ss");
		}

		public string Gf() {
			// An override set through B wins. Otherwise the OIDs of every enhanced key usage
			// extension are joined with commas, so two usages give "oid1,oid2", and no such
			// extension gives empty text.
			if (extendedKeyUsage.Length > 0 || certificate == null) return extendedKeyUsage;
			StringBuilder usages = new StringBuilder();
			foreach (X509Extension extension in certificate.Extensions) {
				X509EnhancedKeyUsageExtension enhanced = extension as X509EnhancedKeyUsageExtension;
				if (enhanced == null) continue;
				foreach (Oid oid in enhanced.EnhancedKeyUsages) {
					if (usages.Length > 0) usages.Append(',');
					usages.Append(oid.Value);
				}
			}
			return usages.ToString();
		}

		public void B(string value) {
			extendedKeyUsage = value ?? "";
		}

		public string OI() {
			return OR();
		}

		public string Gz() {
			return certificate == null ? "" : certificate.Issuer;
		}

		public string OO() {
			if (certificate == null || !certificate.HasPrivateKey) return "";
			try {
				// Any failure, such as a key that is not RSA or cannot be exported, yields empty
				// text instead of an exception.
				return Convert.ToBase64String(((RSA)certificate.PrivateKey).ExportParameters(true).Modulus ?? new byte[0]);
			}
			catch (Exception) {
				return "";
			}
		}

		public bool OG() {
			return certificate != null && certificate.HasPrivateKey;
		}

		public string Ob() {
			return "";
		}

		public string OY() {
			return certificate == null ? "" : Convert.ToBase64String(certificate.GetPublicKey());
		}

		public string OK() {
			if (publicKeyAlgorithm.Length > 0 || certificate == null) return publicKeyAlgorithm;
			return certificate.PublicKey.Oid.FriendlyName ?? certificate.PublicKey.Oid.Value;
		}

		public void E(string value) {
			publicKeyAlgorithm = value ?? "";
		}

		public int OX() {
			return certificate == null || certificate.PublicKey.Key == null ? 0 : certificate.PublicKey.Key.KeySize;
		}

		public string Oj() {
			return certificate == null ? "" : certificate.SerialNumber;
		}

		public string Od() {
			return certificate == null ? "" : certificate.SignatureAlgorithm.FriendlyName ?? certificate.SignatureAlgorithm.Value;
		}

		public string Gq() {
			if (certificate == null) return "";
			foreach (X509Extension extension in certificate.Extensions) {
				// Returns the single-line formatted text of the first extension with this OID, or
				// empty text when there is none.
				if (extension.Oid.Value == "2.5.29.17") return extension.Format(false);
			}
			return "";
		}

		private string Hash(HashAlgorithm algorithm) {
			// Fingerprints are computed over the stored encoded bytes, so they remain available
			// after Dispose.
			if (encoded == null) return "";
			byte[] hash = algorithm.ComputeHash(encoded);
			StringBuilder text = new StringBuilder();
			foreach (byte b in hash) {
				if (text.Length > 0) text.Append(':');
				// Produces lowercase hex pairs joined by colons: hash bytes 0A and FF give
				// "0a:ff", and a 20-byte SHA-1 hash gives 59 characters.
				text.Append(b.ToString("x2"));
			}
			return text.ToString();
		}

		public string Of() {
			return Hash(MD5.Create());
		}

		public string OR() {
			return Hash(SHA1.Create());
		}

		public string OS() {
			if (usage.Length > 0 || certificate == null) return usage;
			foreach (X509Extension extension in certificate.Extensions) {
				X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
				if (keyUsage != null) return keyUsage.KeyUsages.ToString();
			}
			return "";
		}

		public void O(string value) {
			usage = value ?? "";
		}

		public int OU() {
			// Zero means no override, so passing 0 to l restores the flag bits read from the key
			// usage extension.
			if (usageFlags != 0 || certificate == null) return usageFlags;
			foreach (X509Extension extension in certificate.Extensions) {
				X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
				if (keyUsage != null) return (int)keyUsage.KeyUsages;
			}
			return 0;
		}

		public void l(int value) {
			usageFlags = value;
		}

		public string Om() {
			// A version of 3 gives "X509v3".
			return certificate == null ? "" : "X509v" + certificate.Version;
		}

		public object Clone() {
			// The copy shares the same certificate object and byte arrays; a setter called later
			// replaces the field in one copy only.
			return MemberwiseClone();
		}

		public void Dispose() {
			// Only drops the certificate reference; encoded and subject are kept, so Gb, GW and
			// the fingerprints still report the last certificate.
			certificate = null;
		}
	}
}
