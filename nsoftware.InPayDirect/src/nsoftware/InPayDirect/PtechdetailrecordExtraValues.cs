/*
 * License provider named on Ptechdetailrecord and reached through LicenseManager.Validate in that
 * class's constructor. A null context yields null, and at run time a key saved in the context
 * wins. Otherwise a key looked up with identifier 51 is written back into the context and empty
 * license data is returned.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
internal sealed class PtechdetailrecordExtraValues : LicenseProvider {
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
		licenseObject = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(contextLicenseKey + "\0"));
		Ptechdetailrecord extInstance;
		extInstance = (Ptechdetailrecord)instance;
		// Setting RuntimeLicense stores the key in the component, so Config, GetDetailAggregate,
		// ParseAggregate and Reset validate with it while the constructor has left the license
		// unmarked as passed.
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
		contextLicenseKey = PaymentGateway.LicenseHelper.GetRuntimeKey(51, type, ref validationType);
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
} // end of [ class PtechdetailrecordExtraValues] class
} // end of namespace
