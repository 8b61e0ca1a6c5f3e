/*
 * Supplies license data at runtime from a key saved in the license context, null-terminating and
 * wrapping it and also storing it on the Ptechhealthcare instance. Failing that, it fetches a
 * runtime key and saves it to the context for later.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect{
	internal sealed class PtechhealthcareExtraValues : System.ComponentModel.LicenseProvider{
		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, 
				System.Type type, object instance, bool allowExceptions){
			int status = 0;
			PaymentGateway.LicenseData License = null;
			
			// Without a context, no key can be read or saved.
			if (context == null) return null;
            
			if (context.UsageMode == LicenseUsageMode.Runtime){
				string RTKey = null;
				try {
					RTKey = context.GetSavedLicenseKey(type, null);
				} 
				catch(System.Security.SecurityException){}
				catch(System.UriFormatException){}

				if(RTKey != null) {
					
					License = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(RTKey + "\0"));

					Ptechhealthcare ptechhealthcareObj = (Ptechhealthcare) instance;
					ptechhealthcareObj.RuntimeLicense = RTKey;
				}

				if (License != null) return License;
            }

			if (License == null) {
				string AdeKey = null;
				try {
					// Any failure here is swallowed, so no key gets saved.
					AdeKey = PaymentGateway.LicenseHelper.GetRuntimeKey(54, type, ref status);
				} catch (Exception) {}

				if(AdeKey != null)
					context.SetSavedLicenseKey(type, AdeKey);
			}

			// Reached whenever no saved runtime key was found, including at design time.
			return new PaymentGateway.LicenseData(null);
		}
	}
}
