/*
 * Acts as the LicenseProvider for Fdmslevel3 and hands LicenseManager a
 * PaymentGateway.LicenseData. At run time a key already saved in the license context is wrapped as
 * the license and copied into the component's RuntimeLicense. Otherwise it looks up a runtime key,
 * saves it into the context when found, and returns an empty license object.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Security;

namespace nsoftware.InPayDirect {
  internal sealed class Fdmslevel3ExtraValues : LicenseProvider
  {
    public override License GetLicense(LicenseContext context, Type type,
                                       object instance, bool allowExceptions)
    {

      int fileIndex = 0;
      PaymentGateway.LicenseData lice = null;
      Object temp = null;

      // A null context yields no license, which LicenseManager.Validate treats as a failure.
      if (null == context)
        return null;

      if (context.UsageMode == LicenseUsageMode.Runtime)
      {
        String savedKey = null;

        // context.GetSavedLicenseKey can throw a security exception in some integrations - in this instance, we can safely ignore this issue
        try
        {
          // Exceptions of these two types while reading the saved key are ignored and leave
          // savedKey null, so the lookup falls through to the runtime-key search below.
          savedKey = context.GetSavedLicenseKey(type, null);
        }
        catch (SecurityException) {}
        catch (System.UriFormatException) {}


        if ((Object)savedKey != null)
        {
          // The key text is NUL-terminated before conversion with the platform default encoding;
          // the instance cast throws if the provider is used for a type other than Fdmslevel3.
          lice = new PaymentGateway.LicenseData(Encoding.Default.GetBytes(savedKey + '\0'));
          ((Fdmslevel3) instance).RuntimeLicense = savedKey;
        }

        if (lice != null)
        {
          return lice;
        }
      }


      if (lice == null)
      {
        temp = null;
        try
        {
          temp = PaymentGateway.LicenseHelper.GetRuntimeKey(18, type, ref fileIndex);
        }
        catch (Exception) {}

        if ((Object)temp != null)
        {
          // Saving the key lets a later run-time request find it through GetSavedLicenseKey.
          context.SetSavedLicenseKey(type, (String)temp);
        }
      }


      // Every path past the early returns produces a LicenseData built from null, whether or not a
      // key was found.
      return new PaymentGateway.LicenseData(null);
    }

    public Fdmslevel3ExtraValues() : base()
    {}
  }
}
