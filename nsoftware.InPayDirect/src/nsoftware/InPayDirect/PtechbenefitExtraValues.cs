/*
 * Acts as a .NET LicenseProvider. At run time it first asks the license context for a saved key.
 * If one is found, it wraps the key in a LicenseData, copies the key onto the Ptechbenefit
 * instance and returns it. Otherwise, and always at design time, it asks LicenseHelper for a
 * runtime key under identifier 47, saves any key it gets into the context, and returns a
 * LicenseData built from null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace nsoftware.InPayDirect {
    internal sealed class PtechbenefitExtraValues: LicenseProvider {
		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions) {
            int status = 0;
            PaymentGateway.LicenseData license = null;
            string key;

            if (context == null)
                return null;

            if (context.UsageMode == LicenseUsageMode.Runtime)
            {
                key = null;
                try
                {
                    // Security and URI-format errors are ignored, so a failed lookup leaves key
                    // null and falls through to the LicenseHelper path.
                    key = context.GetSavedLicenseKey(type, (Assembly)null);
                }
                catch (System.Security.SecurityException)
                {
                }
                catch (UriFormatException)
                {
                }

                if (key != null)
                {
                    // The appended "\0" ends the default-encoded bytes with a zero terminator.
                    license = new PaymentGateway.LicenseData(Encoding.Default.GetBytes(key + "\0"));
                    // Requires instance to be a Ptechbenefit, since the cast and property
                    // assignment run without a check.
                    Ptechbenefit component = (Ptechbenefit)instance;
                    component.RuntimeLicense = key;
                }

                if (license != null)
                    return license;
            }

            key = null;
            try
            {
                // Any exception here is ignored and leaves key null, so nothing is saved; status
                // is not read afterwards.
                key = PaymentGateway.LicenseHelper.GetRuntimeKey(47, type, ref status);
            }
            catch (System.Exception)
            {
            }

            if (key != null)
                context.SetSavedLicenseKey(type, key);

            return new PaymentGateway.LicenseData(null);
        }
    }
}
