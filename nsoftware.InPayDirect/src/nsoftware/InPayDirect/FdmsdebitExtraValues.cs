/*
 * Licenses the Fdmsdebit component. At runtime it reuses a key saved in the license context.
 * Otherwise it asks LicenseHelper for a runtime key and stores that key in the context.
 */
namespace nsoftware.InPayDirect {
  using System.ComponentModel;

  using PaymentGateway;

  sealed class FdmsdebitExtraValues : LicenseProvider {

    public override License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions) {
      int instanceID = 0;
      LicenseData l = null;
      string key;
      if (null == context)
        return null;

      // Only runtime mode looks up a saved key. Security or URI errors during the lookup leave key
      // null, so control falls through to the LicenseHelper path.
      if (context.UsageMode == LicenseUsageMode.Runtime) {
        key = null;
        try {
          key = context.GetSavedLicenseKey(type, null);
        } catch (System.Security.SecurityException) {
        } catch (System.UriFormatException){}

        if (null != key) {
          // The key is NUL-terminated and encoded with the default code page. The cast requires
          // instance to be an Fdmsdebit.
          l = new LicenseData(System.Text.Encoding.Default.GetBytes(key + "\0"));
          Fdmsdebit c = (Fdmsdebit)instance;
          c.RuntimeLicense = key;
        }
        if (null != l)
          return l;
      }
    
      if (null == l) {
        key = null;
        try {
          key = LicenseHelper.GetRuntimeKey(11, type, ref instanceID);
        } catch (System.Exception){ }
        if (null != key) {
          context.SetSavedLicenseKey(type, key);
        }
      }

      // Reached whenever no saved key exists, including design time. allowExceptions is never
      // consulted.
      return new LicenseData(null);
    }
  }

}
