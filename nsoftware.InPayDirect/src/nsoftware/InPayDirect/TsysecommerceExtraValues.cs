/*
 * Supplies license objects for Tsysecommerce through the .NET LicenseProvider hook. At runtime a
 * key saved in the license context is wrapped in LicenseData, copied to the component's
 * RuntimeLicense and returned. Otherwise a key comes from LicenseHelper, is saved into the
 * context, and an empty LicenseData is returned. A null context yields null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace nsoftware.InPayDirect {
	sealed class TsysecommerceExtraValues : LicenseProvider {
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			int magic_1 = 0;
			License license=null;
			String licStr = null;
			Tsysecommerce t = null;
			if (context != null) {
				if (context.UsageMode == LicenseUsageMode.Runtime) {
					try {
						licStr = (string)context.GetSavedLicenseKey(type, null);
					} catch (System.Security.SecurityException) {
					} catch (System.UriFormatException) {}
					// Security and URI format exceptions above are swallowed, leaving licStr null
					// so control falls through to the LicenseHelper lookup.
					if (licStr != null) {
						// The key is converted with the platform default encoding, plus a trailing
						// NUL byte.
						license = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(licStr + "\0"));
						t = (Tsysecommerce)instance;
						t.RuntimeLicense = licStr;
					}
					if (license != null)
						return license;
				}
				if (license == null) {
					licStr = null;
					try {
						licStr = (string)PaymentGateway.LicenseHelper.GetRuntimeKey(64, type, ref magic_1);
					} catch (Exception) {}
					if (licStr != null) {
						// Storing the key lets GetSavedLicenseKey find it on a later runtime call.
						context.SetSavedLicenseKey(type, licStr);
					}
				}
				return new PaymentGateway.LicenseData(null);
			}
			return null;
		}
	}
}
