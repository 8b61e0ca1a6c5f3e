namespace nsoftware.InPayDirect {
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Runtime.InteropServices;
  using System.Text;
  using PaymentGateway;

  internal sealed class PtechecommerceExtraValues : LicenseProvider {
    public override License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions) {
      int _pi = 0;
      PaymentGateway.LicenseData remoteLicense = null;
      string licenseKey;
      // A null context yields no license object at all.
      if (null == context) {
        return null;
        }
      if (context.UsageMode == LicenseUsageMode.Runtime) {
        licenseKey = null;
        try {
          // Security and URI format errors are swallowed, leaving the key null so the fallback
          // path below runs.
          licenseKey = context.GetSavedLicenseKey(type, null);
        }
        catch (System.Security.SecurityException) {
        }
        catch (System.UriFormatException) {
        }
        if (null != licenseKey) {
          // The key gets a trailing NUL character before it is encoded with the system default
          // encoding.
          remoteLicense = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(licenseKey+"\0"));
          // The cast requires instance to be a Ptechecommerce; any other type throws
          // InvalidCastException.
          Ptechecommerce target = (Ptechecommerce) instance;
          target.RuntimeLicense = licenseKey;
        }
        if (null != remoteLicense) {
        return remoteLicense;
        }
      }

      if (null == remoteLicense) {
        licenseKey = null;
        try {
          // Any exception leaves the key null. A key found here is saved so later runtime calls
          // take the saved-key branch above.
          licenseKey = PaymentGateway.LicenseHelper.GetRuntimeKey(52, type, ref _pi);
        }
        catch (System.Exception) {
        }
        if (null != licenseKey) {
          context.SetSavedLicenseKey(type, licenseKey);
        }
      }
      return new PaymentGateway.LicenseData(null);
    }
  }
    [ComVisible(false)]
  public class AboutPtechecommerceTypeEditor : PaymentGateway.TypeEditorBase {
    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
                                     System.IServiceProvider provider, object value) {
      return I(52, context, provider, value);
    }
  }
} // InPayDirect namespace
