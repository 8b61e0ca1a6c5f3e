namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Text;

    /// <summary>
    /// License provider for Ptechcharge: at run time it returns the key saved in the license
    /// context; at design time it looks up a key and saves it into that context.
    /// </summary>
    internal sealed class PtechchargeExtraValues : System.ComponentModel.LicenseProvider
    {
        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions)
        {
            int resourceType = 0;
            PaymentGateway.LicenseData lic = null;
            string key;
            Ptechcharge p;

            if (context == null)
                return null;

            if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
            {
                key = null;
                // A key that cannot be read for security or URI reasons is treated the same as no
                // saved key.
                try { key = context.GetSavedLicenseKey(type, null); }
                catch (System.Security.SecurityException) { }
                catch (System.UriFormatException) { }
                if (key != null)
                {
                    // A null terminator is appended before the key text is converted to bytes with
                    // the system default encoding.
                    lic = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(key + "\0"));
                    // The instance is cast to Ptechcharge, so this provider must only be attached
                    // to that type.
                    p = (Ptechcharge)(instance);
                    p.RuntimeLicense = key;
                }
                if (lic != null)
                    return lic;
            }

            if (lic == null)
            {
                key = null;
                // Any exception during lookup leaves the key null, so nothing is saved.
                try { key = PaymentGateway.LicenseHelper.GetRuntimeKey(49, type, ref resourceType); }
                catch (System.Exception) { }
                if (key != null)
                    context.SetSavedLicenseKey(type, key);
            }

            // Without a saved run-time key, the result is license data built from null, not an
            // exception, even when allowExceptions is true.
            return new PaymentGateway.LicenseData(null);
        }
    }
}
