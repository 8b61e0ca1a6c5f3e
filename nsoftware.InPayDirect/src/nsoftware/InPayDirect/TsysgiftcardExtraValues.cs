/*
 * Supplies licenses for the Tsysgiftcard component and an editor for its About entry. At runtime
 * the provider first reads a saved license key from the license context and, if one exists, wraps
 * it into license data and also copies it onto the component instance. When no key is found, or
 * outside runtime, it asks LicenseHelper for a runtime key, saves any key it gets back into the
 * context, and returns license data built from null.
 */
using PaymentGateway;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Security;
using System.Text;
namespace nsoftware.InPayDirect
{
	internal sealed class TsysgiftcardExtraValues : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			int flags = 0;
			LicenseData license = null;
			string licenseKey;
			Tsysgiftcard tsysgiftcard;
			if (null == context)
			{
				return null;
			}
			if (context.UsageMode == LicenseUsageMode.Runtime)
			{
				licenseKey = null;
				try
				{
					// A SecurityException or UriFormatException from the lookup is swallowed,
					// leaving licenseKey null so control falls through to the LicenseHelper path.
					licenseKey = context.GetSavedLicenseKey(type, (Assembly)null);
				}
				catch (SecurityException)
				{
				}
				catch (UriFormatException)
				{
				}
				if (licenseKey != null)
				{
					// The key is given a trailing NUL before Encoding.Default turns it into bytes.
					license = new LicenseData(Encoding.Default.GetBytes(licenseKey + "\0"));
					// The cast needs instance to be a Tsysgiftcard; any other non-null object
					// throws InvalidCastException here.
					tsysgiftcard = (Tsysgiftcard)instance;
					tsysgiftcard.RuntimeLicense = licenseKey;
				}
				if (license != null)
				{
					return license;
				}
			}
			if (license == null)
			{
				licenseKey = null;
				try
				{
					licenseKey = LicenseHelper.GetRuntimeKey(65, type, ref flags);
				}
				catch (Exception)
				{
				}
				if (licenseKey != null)
				{
					// The key is only saved, not returned; this call still ends with the
					// null-backed license below.
					context.SetSavedLicenseKey(type, licenseKey);
				}
			}
			// Every path that does not return early ends here, so the caller gets a non-null
			// license object even when no key was found.
			return new LicenseData((byte[])null);
		}
	}
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class AboutTsysgiftcardTypeEditor : TypeEditorBase
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Passes the same 65 that GetLicense gives LicenseHelper.
			return base.I(65, context, provider, value);
		}
	}
}
