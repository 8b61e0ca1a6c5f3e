using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The licence state of the components written for this part (Fdmsdebit, Globaltransactionsearch,
	/// Ptechhealthcare, Ptechhotel, Tsysretail), checked in the order of the other components: an
	/// engine-wide licence, then an explicit runtime key, then LicenseManager validation; without a
	/// pass there, every method checks the runtime key again. No key exists, so that check throws.
	/// </summary>
	internal sealed class ComponentLicence : IDisposable {
		private readonly int productId;
		private readonly Type type;
		private string rtk;
		private License lob;
		private bool passed;

		internal ComponentLicence(int productId, Type type) {
			this.productId = productId;
			this.type = type;
		}

		internal int ProductId {
			get { return productId; }
		}

		/// <summary>
		/// Called from the component's constructor once this object is in place, because the
		/// licence provider hands a saved key back through the component's RuntimeLicense.
		/// </summary>
		internal void Validate(object instance, string runtimeKey) {
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
				passed = true;
			}
			else if (runtimeKey != null) {
				rtk = runtimeKey;
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(productId, type, runtimeKey);
				passed = true;
			}
			else {
				lob = LicenseManager.Validate(type, instance);
			}
		}

		internal void Check() {
			if (!passed) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(productId, type, rtk);
				passed = true;
			}
		}

		/// <summary>
		/// A key that was set is returned as it is; otherwise one is derived from the development
		/// licence, and a failure gives "". Null or empty values are ignored; "-" clears the key.
		/// </summary>
		internal string RuntimeLicense {
			get {
				if (rtk == null || rtk.Length <= 0) {
					try {
						int status = 0;
						rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(productId, type, ref status);
					}
					catch (Exception) {
					}
				}
				return rtk == null ? "" : rtk;
			}
			set {
				if (value != null && value.Length > 0)
					rtk = value;
				if (value == "-")
					rtk = null;
			}
		}

		public void Dispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
		}
	}

	/// <summary>A component whose licence state is a ComponentLicence.</summary>
	internal interface ILicensedComponent {
		ComponentLicence Licence { get; }
	}

	/// <summary>
	/// Licence provider for the written components that have none of their own, in the pattern of
	/// the others: a saved runtime key is handed to the instance, otherwise one is looked up and
	/// saved. Any non-null context yields a licence object; the methods then check the key.
	/// </summary>
	sealed class SavedKeyLicenseProvider : LicenseProvider {
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			if (context == null) return null;
			ComponentLicence licence = ((ILicensedComponent)instance).Licence;
			string licStr = null;
			if (context.UsageMode == LicenseUsageMode.Runtime) {
				try {
					licStr = (string)context.GetSavedLicenseKey(type, null);
				} catch (System.Security.SecurityException) {
				} catch (System.UriFormatException) {}
				if (licStr != null) {
					licence.RuntimeLicense = licStr;
					return new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(licStr + "\0"));
				}
			}
			try {
				int status = 0;
				licStr = PaymentGateway.LicenseHelper.GetRuntimeKey(licence.ProductId, type, ref status);
			} catch (Exception) {}
			if (licStr != null) context.SetSavedLicenseKey(type, licStr);
			return new PaymentGateway.LicenseData(null);
		}
	}
}
