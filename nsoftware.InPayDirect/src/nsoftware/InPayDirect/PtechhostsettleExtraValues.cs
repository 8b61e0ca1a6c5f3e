/*
 * Acts as the .NET license provider for Ptechhostsettle. In runtime mode it reads the key saved in
 * the license context, wraps it in a LicenseData, copies it to the component's RuntimeLicense and
 * returns it. Otherwise it asks LicenseHelper for a runtime key, stores any key it gets in the
 * context, and returns a LicenseData built from null.
 */
using System;
using System.ComponentModel;
using System.Security;
using PaymentGateway;

namespace nsoftware.InPayDirect{
	internal sealed class PtechhostsettleExtraValues : LicenseProvider {
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
      int status = 0;
      PaymentGateway.LicenseData license = null;
      string key;

      // A null context gives a null license, not an exception.
      if (context == null)
        return null;

      if (context.UsageMode == LicenseUsageMode.Runtime) {
        key = null;
        try {
          // Security and URI format failures are swallowed, leaving key null so the helper path
          // runs.
          key = context.GetSavedLicenseKey(type, null);
        } catch (System.Security.SecurityException) {
        } catch (System.UriFormatException) {
        }
        if (key != null) {
          // The key gets a trailing NUL character before it is encoded with the system default
          // code page.
          license = new LicenseData(System.Text.Encoding.Default.GetBytes(key + (char) 0));
          // The cast throws unless instance is a Ptechhostsettle.
          Ptechhostsettle component = (Ptechhostsettle) instance;
          component.RuntimeLicense = key;
        }
        if (license != null)
          return license;
      }

      if (license == null) {
        key = null;
        try {
          // Any exception from the helper is swallowed, so nothing is saved.
          key = PaymentGateway.LicenseHelper.GetRuntimeKey(55, type, ref status);
        } catch (Exception) {
        }
        if (key != null) {
          context.SetSavedLicenseKey(type, key);
        }
      }

      return new LicenseData(null);
    }
  }
}
