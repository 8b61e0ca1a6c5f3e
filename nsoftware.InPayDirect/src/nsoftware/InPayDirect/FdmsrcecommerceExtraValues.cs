/*
 * Acts as the .NET license provider for the Fdmsrcecommerce component. With no context it returns
 * null. At runtime it first looks for a saved key; if one exists, it turns the key plus a trailing
 * NUL into bytes, wraps them in LicenseData, and copies the key into the instance's
 * RuntimeLicense. Otherwise it asks LicenseHelper for a key under code 32, saves any key it gets
 * back into the context, and returns a LicenseData built from null.
 */
using System;

namespace nsoftware.InPayDirect {
  internal sealed class FdmsrcecommerceExtraValues : System.ComponentModel.LicenseProvider {
    public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions) {
      int status = 0;
      PaymentGateway.LicenseData license = null;
      if (context == null) { return null; }
      if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
        string key = null;
        // Security and URI-format failures are swallowed, leaving key null so the helper lookup
        // below runs instead.
        try { key = context.GetSavedLicenseKey(type, null); } catch (System.Security.SecurityException) { } catch (System.UriFormatException) { }
        if (key != null) {
          license = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(key + "\0"));
          // The instance must be an Fdmsrcecommerce, or this cast throws.
          Fdmsrcecommerce component = (Fdmsrcecommerce)instance;
          component.RuntimeLicense = key;
        }
        if (license != null) { return license; }
      }
      if (license == null) {
        string key = null;
        try { key = PaymentGateway.LicenseHelper.GetRuntimeKey(32, type, ref status); } catch (System.Exception) { }
        if (key != null) {
          context.SetSavedLicenseKey(type, key);
        }
      }
      return new PaymentGateway.LicenseData(null);
    }
  }
}
