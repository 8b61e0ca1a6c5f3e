/*
 * Supplies the license for the Tsyshealthcare component and an editor for its About property. At
 * runtime, GetLicense first looks for a key saved in the license context; if it finds one, it
 * returns that key wrapped in LicenseData and copies it into the instance's RuntimeLicense.
 * Otherwise, it derives a key through LicenseHelper with 66, stores it in the context for later
 * runtime use, and returns an empty LicenseData.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  internal sealed class TsyshealthcareExtraValues: LicenseProvider {
    public override License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions) {
      int pa = 0;
      LicenseData license = null;
      // A null context yields a null license, which LicenseManager treats as not granted.
      if (null == context)
		{
        return null;
      }
      if (context.UsageMode == LicenseUsageMode.Runtime) {
		string savedKey = null;
		// Security or URI errors while reading the saved key are ignored, so the code falls
		// through to deriving a key.
		try {
			savedKey = context.GetSavedLicenseKey(type, null);
		} catch (System.Security.SecurityException) {
		} catch (System.UriFormatException) {
		}
        if (savedKey != null) {
          license = new LicenseData(Encoding.Default.GetBytes(savedKey + "\0"));
		  Tsyshealthcare obj = (Tsyshealthcare)instance;
          obj.RuntimeLicense = savedKey;
        }
        if (license != null) {
          return license;
		}
      }

      if (license == null) {
		string masterkey = null;
        try {
  masterkey = LicenseHelper.GetRuntimeKey(66, type, ref pa);
		} catch (Exception) {
		}
        if (masterkey != null) {
          context.SetSavedLicenseKey(type, masterkey);
        }
      }

      return new LicenseData(null);
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class AboutTsyshealthcareTypeEditor: TypeEditorBase {
    internal static char[] Delimiters;

    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
      return this.I(66, context, provider, value);
    }
  }
}
