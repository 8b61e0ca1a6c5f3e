using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
  internal sealed class TsysdetailrecordExtraValues : LicenseProvider {
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
      int i = 0; PaymentGateway.LicenseData f = null;
      if (context == null) return null;
      if (context.UsageMode == LicenseUsageMode.Runtime) {
        string key = null;
        try { key = context.GetSavedLicenseKey(type, null); } catch (System.Security.SecurityException) { } catch (UriFormatException) {}
        // The key gets a trailing NUL before encoding, and instance must be a Tsysdetailrecord or
        // the cast throws.
        if (key != null) { f = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(key + "\0")); Tsysdetailrecord x; x = (Tsysdetailrecord)instance; x.RuntimeLicense = key; }
        if (f != null) return f;
      }
      if (f == null) {
        string s = null;
        try { s = PaymentGateway.LicenseHelper.GetRuntimeKey(63, type, ref i); } catch (Exception) { }
        if (s != null) context.SetSavedLicenseKey(type, s);
      }
      return new PaymentGateway.LicenseData(null);
    }
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  public class AboutTsysdetailrecordTypeEditor : PaymentGateway.TypeEditorBase {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) { return this.I(63, context, provider, value); }
  }
}
