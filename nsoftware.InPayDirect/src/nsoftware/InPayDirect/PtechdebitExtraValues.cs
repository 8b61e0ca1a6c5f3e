/*
 * Gives the .NET license manager licenses for Ptechdebit. A null context yields null. At run time,
 * a key saved in the context, if any, is wrapped in license data, copied to the component's
 * RuntimeLicense and returned. Otherwise a key looked up with identifier 50 is saved into the
 * context and empty license data is returned.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
internal sealed class PtechdebitExtraValues : LicenseProvider {
public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
int validationType = 0;
PaymentGateway.LicenseData licenseObject = null;
bool condition = context == null;
string contextLicenseKey;
if (condition) {
	return null;
}
condition = context.UsageMode == LicenseUsageMode.Runtime;
if (condition) {
	contextLicenseKey = null;
	try {
		contextLicenseKey = context.GetSavedLicenseKey(type, null);
	}
	catch (System.Security.SecurityException) {
	}
	catch (System.UriFormatException) {
	}
	condition = contextLicenseKey != null;
	if (condition) {
		// The key is passed as bytes in the default encoding, with a terminating NUL character
		// appended.
		licenseObject = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(contextLicenseKey + "\0"));
		Ptechdebit extInstance;
		extInstance = (Ptechdebit)instance;
		extInstance.RuntimeLicense = contextLicenseKey;
	}
	condition = licenseObject != null;
	if (condition) {
		return licenseObject;
	}
}
condition = licenseObject == null;
if (condition) {
	contextLicenseKey = null;
	try {
		contextLicenseKey = PaymentGateway.LicenseHelper.GetRuntimeKey(50, type, ref validationType);
	}
	catch (System.Exception) {
	}
	condition = contextLicenseKey != null;
	if (condition) {
		context.SetSavedLicenseKey(type, contextLicenseKey);
	}
}
return new PaymentGateway.LicenseData(null);
}
} // end of [ class PtechdebitExtraValues] class
} // end of namespace
