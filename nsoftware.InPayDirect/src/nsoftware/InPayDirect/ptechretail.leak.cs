/*
 * Provides Ptechretail licensing through the .NET LicenseProvider model and an About editor for
 * the designer.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
  using PaymentGateway;

internal sealed class PtechretailExtraValues : LicenseProvider
{
   public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
   {
     int rt = 0;
     LicenseData license = null;
     if (context == null)
       return null;
     // In runtime mode a key saved in the context is tried first and copied onto the instance.
     if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
     {
       string licenseKey = null;
       try {
         licenseKey = context.GetSavedLicenseKey(type, null);
       } catch (System.Security.SecurityException) {
       } catch (UriFormatException) {
       }
       if (licenseKey != null) {
         // Encoded with the default encoding plus a trailing NUL.
         license = new LicenseData(System.Text.Encoding.Default.GetBytes(licenseKey + "\0"));
         Ptechretail p = (Ptechretail)instance;
         p.RuntimeLicense = licenseKey;
       }
       if (license != null)
         return license;
     }
     if (license == null) {
       // Otherwise a key from LicenseHelper, if any, is saved to the context; its exceptions are
       // swallowed.
       string licenseKey = null;
       try {
         licenseKey = LicenseHelper.GetRuntimeKey(58, type, ref rt);
       } catch (System.Exception) {}
       if (licenseKey != null)
         context.SetSavedLicenseKey(type, licenseKey);
     }
     // Reached without a saved runtime key; returns a license with no data.
     return new LicenseData(null);
   }

}
[System.Runtime.InteropServices.ComVisible(false)]
public class AboutPtechretailTypeEditor : TypeEditorBase {
  public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
    return I(58, context, provider, value);
  }
}
}
