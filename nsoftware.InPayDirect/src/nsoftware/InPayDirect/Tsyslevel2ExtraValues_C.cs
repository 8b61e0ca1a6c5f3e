/*
 * Supplies the license for the Tsyslevel2 component and an editor for its About property. At
 * runtime, a key saved in the license context is returned wrapped in LicenseData and copied into
 * the instance's RuntimeLicense. Otherwise a key is derived through LicenseHelper with 67, saved
 * in the context, and an empty LicenseData is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  internal sealed class Tsyslevel2ExtraValues: LicenseProvider {
    public override License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions) {
      int pa = 0;
      LicenseData license = null;
      if (null == context)
		{
        return null;
      }
      if (context.UsageMode == LicenseUsageMode.Runtime) {
		string savedKey = null;
		try {
			savedKey = context.GetSavedLicenseKey(type, null);
		} catch (System.Security.SecurityException) {
		} catch (System.UriFormatException) {
		}
        if (savedKey != null) {
          license = new LicenseData(Encoding.Default.GetBytes(savedKey + "\0"));
		  // Copying the key into RuntimeLicense fills rtk, which Tsyslevel2 later validates in its
		  // first Config, GetAddendum or Reset call.
		  Tsyslevel2 obj = (Tsyslevel2)instance;
          obj.RuntimeLicense = savedKey;
        }
        if (license != null) {
          return license;
		}
      }

      if (license == null) {
		string masterkey = null;
        try {
  masterkey = LicenseHelper.GetRuntimeKey(67, type, ref pa);
		} catch (Exception) {
		}
        if (masterkey != null) {
          context.SetSavedLicenseKey(type, masterkey);
        }
      }

      // A non-null license is returned even with no key data, so the check does not fail at this
      // step.
      return new LicenseData(null);
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class AboutTsyslevel2TypeEditor: TypeEditorBase {
    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
      return this.I(67, context, provider, value);
    }
  }
}
