/*
 * Supplies licenses for the Ptechgiftcard component through the .NET LicenseProvider mechanism. At
 * runtime, a license key saved in the context is copied to the instance's RuntimeLicense and
 * returned wrapped in LicenseData. Otherwise LicenseHelper is asked for a runtime key, any key it
 * returns is saved into the context, and a LicenseData with no bytes is returned.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PaymentGateway;
namespace nsoftware.InPayDirect {
internal sealed class PtechgiftcardExtraValues : LicenseProvider
	{
	public override License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions)
		{
			int mode = 0;
			LicenseData ctx = null;
			string key;
			// A null context yields no license at all.
			if (context == null)
				return null;
			if (context.UsageMode == LicenseUsageMode.Runtime)
				{
				key = null;
				try { key = context.GetSavedLicenseKey(type, null); }
				catch (System.Security.SecurityException){}
				catch (System.UriFormatException){}
				if (key != null)
					{
					// The key gets a trailing NUL before encoding, so "abc" becomes the four bytes
					// of "abc\0".
					ctx = new LicenseData(Encoding.Default.GetBytes(key + "\0"));
					Ptechgiftcard achtung = (Ptechgiftcard)instance;
					achtung.RuntimeLicense = key;
					}
				if (ctx != null)
					return ctx;
				}
			// Reached at design time, or at runtime when no saved key could be read.
			if (ctx == null)
				{
				key = null;
				try
					{key = LicenseHelper.GetRuntimeKey(53, type, ref mode);}
				catch (Exception){}
				if (key != null)
					context.SetSavedLicenseKey(type, key);
				}
			return new LicenseData(null);
		}
	}
}
