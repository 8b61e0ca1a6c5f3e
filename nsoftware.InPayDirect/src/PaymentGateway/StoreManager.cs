using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Lists certificate stores and the certificates of one store for the certificate selector:
	/// the user (0) and machine (1) stores of Windows, and PFX files (2 and above). What it finds
	/// goes to the listener: store names through R(string), certificates through R(byte[], ...).
	/// </summary>
	internal sealed class StoreManager {
		private IImportListener listener;
		private int storeType;
		private byte[] store = new byte[0];
		private string password = "";
		private X509Certificate2Collection certificates = new X509Certificate2Collection();
		private CertificateData selected;

		public StoreManager(IImportListener listener, object owner) {
			this.listener = listener;
		}

		/// <summary>The type of the store to open: 0 user, 1 machine, 2 PFX file.</summary>
		public void k(int value) {
			storeType = value;
		}

		public int a() {
			return storeType;
		}

		/// <summary>The password of a PFX store.</summary>
		public void X(string value) {
			password = value ?? "";
		}

		public string r() {
			return password;
		}

		/// <summary>The name (or PFX file) of the open store.</summary>
		public byte[] B() {
			return store;
		}

		/// <summary>Opens the store named <paramref name="name"/>; a store that cannot be opened is error 280.</summary>
		public void O(byte[] name) {
			store = name ?? new byte[0];
			string text = Encoding.UTF8.GetString(store);
			certificates = new X509Certificate2Collection();
			try {
				if (storeType == 0 || storeType == 1) {
					X509Store windowsStore = new X509Store(text.Length == 0 ? "MY" : text, storeType == 0 ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
					windowsStore.Open(OpenFlags.ReadOnly);
					certificates.AddRange(windowsStore.Certificates);
					windowsStore.Close();
				} else {
					certificates.Import(text, password, X509KeyStorageFlags.Exportable);
				}
			} catch (CryptographicException e) {
				throw new EngineException(e, 280, "Cannot open certificate store: " + e.Message);
			}
		}

		/// <summary>Lists the user stores.</summary>
		public void Q() {
			ListStores();
		}

		/// <summary>Lists the machine stores.</summary>
		public void N() {
			ListStores();
		}

		private void ListStores() {
			foreach (string name in Enum.GetNames(typeof(StoreName))) {
				listener.R(name);
			}
		}

		/// <summary>Lists the certificates of the open store.</summary>
		public void E() {
			foreach (X509Certificate2 certificate in certificates) {
				listener.R(certificate.RawData, certificate.Subject, certificate.Issuer, certificate.Subject, certificate.HasPrivateKey);
			}
		}

		/// <summary>The certificate the user picked.</summary>
		public void y(CertificateData value) {
			selected = value;
		}
	}
}
