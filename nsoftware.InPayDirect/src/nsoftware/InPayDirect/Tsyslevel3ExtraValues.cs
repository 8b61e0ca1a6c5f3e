/*
 * License provider that LicenseManager.Validate uses for Tsyslevel3. In runtime mode it looks for
 * a key saved in the context and, if one is found, returns it as license data and copies it into
 * the component's RuntimeLicense. Otherwise it tries to get a runtime key, saves it in the
 * context, and returns empty license data.
 */
using System;
using System.ComponentModel;
using System.Text;
namespace nsoftware.InPayDirect
{
	using System;
	using System.ComponentModel;
	internal sealed class Tsyslevel3ExtraValues : LicenseProvider
	{
		public override License GetLicense(LicenseContext context,
			Type type, object instance,
			bool allowExceptions)
		{
		  int dummy = 0;
		  PaymentGateway.LicenseData lic = null;
			// With no context there is nothing to read from or save to, so the result is null.
			if (null == context)
				return null;
			if (context.UsageMode == LicenseUsageMode.Runtime)
			{
				String rtk = null;
				try {
					rtk = context.GetSavedLicenseKey(type, null);
				} catch (System.Security.SecurityException) {
				} catch (UriFormatException) {
				}
				if (rtk != null) {
				  // The key gets a trailing NUL and is then encoded with the system default
				  // encoding.
				  lic = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(rtk + '\0'));
					// The instance must be a Tsyslevel3; any other type makes this cast throw.
					Tsyslevel3 ctl = (Tsyslevel3)instance;
					ctl.RuntimeLicense = rtk;
				}
				if(lic != null)
					return lic;
				
			}
			// This is always true here, since a found runtime key has already returned.
			if (lic == null)
			{
				String rtk = null;
				try {
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(68, type, ref dummy);
				} catch (Exception) {
					// eat the exception; we just won't write a design-time runtime license (because we may not be able to)
				}
				if (rtk != null) {
					context.SetSavedLicenseKey(type, rtk);
				}
			}

			return new PaymentGateway.LicenseData(null);
		}
	}
}
