/*
 * Supplies licensing for a component. At runtime, a key saved in the license context is wrapped,
 * with a null terminator appended, into license data and also handed to the instance. Otherwise a
 * helper supplies a key, which is saved into the context. Also holds a designer editor that
 * forwards its call, and error event arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using PaymentGateway;
namespace nsoftware.InPayDirect {
internal sealed class TsysdebitExtraValues: LicenseProvider {
public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
	int _f = 0;
	LicenseData _fD = null;
	string _v = null;
	Tsysdebit _t;
	// A null context yields no license object at all.
	if (null == context) {
		return null;
	}
	if (context.UsageMode == LicenseUsageMode.Runtime) {
		_v = null;
		// Security and URI errors are swallowed, which leaves the key null, so the helper path
		// runs.
		try {
			_v = context.GetSavedLicenseKey(type, null);
		}
		catch (System.Security.SecurityException) {
		}
		catch (UriFormatException) {
		}
		if (_v != null) {
			_fD = new LicenseData(System.Text.Encoding.Default.GetBytes(_v+"\0"));
			_t = (Tsysdebit)instance;
			_t.RuntimeLicense = _v;
		}
		if (_fD != null) {
			return _fD;
		}
	}
	if (_fD == null) {
		_v = null;
		try{ _v = LicenseHelper.GetRuntimeKey(62,type, ref _f); } catch(Exception) { }
		if (_v != null) {
			// Saving the key lets a later runtime call read it back through GetSavedLicenseKey.
			context.SetSavedLicenseKey(type, _v);
		}
	}
	return new LicenseData(null);
}
}
[ComVisible(false)]
public class AboutTsysdebitTypeEditor: TypeEditorBase {
public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
  return I(62, context, provider, value);
 }
}
public class TsysdetailrecordErrorEventArgs : EventArgs {
 internal static char[] Separators;
internal string Charset = null;
public int ErrorCode {get{ return _ErrorCode; }}
internal int _ErrorCode = 0;
public string Description {get{ return _Description; }}
internal string _Description = null;
}
}
