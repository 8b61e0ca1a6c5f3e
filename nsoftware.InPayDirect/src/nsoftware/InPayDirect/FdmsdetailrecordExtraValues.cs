/*
 * License provider for Fdmsdetailrecord. A runtime key saved in the license context wins and is
 * copied onto the component. Failing that, LicenseHelper supplies a key that is written back into
 * the context for later lookups.
 */
namespace nsoftware.InPayDirect {
  using System.ComponentModel;

  using PaymentGateway;

  sealed class FdmsdetailrecordExtraValues : LicenseProvider {

    public override License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions) {
      int instanceID = 0;
      LicenseData l = null;
      string key;
      if (null == context)
        return null;

      if (context.UsageMode == LicenseUsageMode.Runtime) {
        key = null;
        try {
          key = context.GetSavedLicenseKey(type, null);
        } catch (System.Security.SecurityException) {
        } catch (System.UriFormatException){}

        // The saved key becomes both the returned license data, with a trailing NUL byte, and the
        // instance's RuntimeLicense. The instance must be a Fdmsdetailrecord.
        if (null != key) {
          l = new LicenseData(System.Text.Encoding.Default.GetBytes(key + "\0"));
          Fdmsdetailrecord c = (Fdmsdetailrecord)instance;
          c.RuntimeLicense = key;
        }
        if (null != l)
          return l;
      }
    
      if (null == l) {
        key = null;
        try {
          // Any exception here is swallowed, so a failed lookup simply skips saving a key.
          key = LicenseHelper.GetRuntimeKey(12, type, ref instanceID);
        } catch (System.Exception){ }
        if (null != key) {
          context.SetSavedLicenseKey(type, key);
        }
      }

      // The returned license carries no key bytes.
      return new LicenseData(null);
    }
  }

}
