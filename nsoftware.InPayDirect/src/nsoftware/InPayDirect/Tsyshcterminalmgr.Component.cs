/*
 * Wraps a DeviceActivation engine as a designer-visible component whose properties and methods
 * forward to engine getters, setters and calls, rethrowing each EngineException as
 * InPayDirectTsyshcterminalmgrException. Construction builds the engine first, then settles
 * licensing; any public method called while no license check has passed validates the runtime key
 * before reaching the engine. The Fire methods raise the error and SSL events, optionally
 * marshalling handlers onto the InvokeThrough control's thread while holding the lock object
 * shared with the engine. The license provider class reads a saved key at runtime or stores a
 * freshly obtained one otherwise, and the remaining classes carry event data, editor and exception
 * types.
 */
using PaymentGateway;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;

namespace nsoftware.InPayDirect{
#region Component
/// <summary>
/// LicenseProvider points LicenseManager.Validate at TsyshcterminalmgrExtraValues below;
/// DefaultEvent makes OnSSLStatus the event a designer opens by default.
/// </summary>
[DefaultEvent("OnSSLStatus")]
[LicenseProvider(typeof(TsyshcterminalmgrExtraValues))]
public class Tsyshcterminalmgr : System.ComponentModel.Component, ITerminalComponent, IConfigurable{
	// Default Constructors

	public Tsyshcterminalmgr() : this(null, null)
	{}
	public Tsyshcterminalmgr(string rtk) : this(null, rtk)
	{}
	public Tsyshcterminalmgr(System.ComponentModel.IContainer container) : this(container, null)
	{}

	/// <summary>
	/// The engine every property and method forwards to; it receives this component and syncObj
	/// when built and is disposed in MyDispose.
	/// </summary>
	private DeviceActivation obj;
	/// <summary>
	/// Lock object shared with the engine; the Fire methods hold it while waiting for a marshalled
	/// handler to finish.
	/// </summary>
	private object syncObj;
	/// <summary>
	/// Backing field for InvokeThrough; when set, event handlers run on that control's thread.
	/// </summary>
	private System.Windows.Forms.Control invoker;

	/// <summary>
	/// Becomes true once a license check has passed; while false, each public method validates the
	/// runtime key first.
	/// </summary>
	private bool rtk_pass = false;
	private static object httpCtx = null;
	private static object GetHttpContextBase()
	{
		return null;
	}
	/// <summary>
	/// Returns httpCtx when set, else the GetHttpContextBase result, and null if either throws; a
	/// non-null result selects the constructor's web licensing branch.
	/// </summary>
	private static object GetHttpContext()
	{
		try {
			return httpCtx != null ? httpCtx : GetHttpContextBase();
		} catch ( Exception ) {
			return null;
		}
	}

	/// <summary>
	/// The other constructors chain here with null for missing arguments. Engine setup runs first,
	/// seeding empty strings and a timeout of 30 to match the DefaultValue attributes; an
	/// EngineException there is swallowed so licensing still runs.
	/// </summary>
	public Tsyshcterminalmgr(System.ComponentModel.IContainer container, string rtk)
	{
		if (container != null)
			container.Add(this);

		try {
			syncObj = new object();
			obj = new DeviceActivation(this, syncObj);
			obj.SetAuthCodeValue("");
			obj.SetUserName("");
			obj.SetTerminalId("");
			obj.SetMerchantZip("");
			obj.SetRoutingId("");
			obj.SetTimeout(30);
		} catch (EngineException ) { }

		// Checks in order: an engine license already verified, then an explicit runtime key, then
		// the web branch, then a plain LicenseManager validation.
		if (IEngineAccess.IsLicenseVerified()) 
		{
			rtk_pass = true;
		}
		else
		{
			if (rtk != null)
			{
				this.rtk = rtk;
				// If ValidateRuntimeKey throws, the exception leaves the constructor before
				// rtk_pass is set.
				LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
				rtk_pass = true;
			}
			else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// Locking the LicenseManager type keeps other threads from seeing the swapped
				// context; the saved context is restored in finally, and a validation failure is
				// ignored, leaving lob null and rtk_pass false.
				Monitor.Enter(typeof(LicenseManager));
				try
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new RuntimeLicenseContext();
						// LockContext with the private static object stops CurrentContext from
						// being changed elsewhere until UnlockContext is called with the same
						// object.
						LicenseManager.LockContext(licenseManagerLock);

						LicenseManager.Validate(typeof(Tsyshcterminalmgr), this);
					}
					catch ( Exception ) { }
					finally
					{
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = savedContext;
					}
				}
				finally
				{
					Monitor.Exit(typeof(LicenseManager));
				}
			}
			else
				lob = LicenseManager.Validate(typeof(Tsyshcterminalmgr), this);
		}
	}

	// Licensing stuff

	private static readonly object licenseManagerLock = new object();
	private string rtk;
	private System.ComponentModel.License lob;

	/// <summary>
	/// Releases the license, then the engine; lob is nulled so a second call skips it.
	/// </summary>
	private void MyDispose() {
		if (lob != null) { lob.Dispose(); lob = null; }
		if (obj != null) obj.Dispose();
	}

	[DefaultValue(""), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("TSYSHCTerminalMgr"), Description("Runtime license key (derived automatically from the development license).")]
	public string RuntimeLicense {
		// Returns the cached key if non-empty; otherwise asks LicenseHelper and caches the result,
		// mapping null to "" so callers never get null. Lookup errors are swallowed.
		get {
			if (rtk != null && rtk.Length > 0) return rtk;

			try {
				int ret = 0;
				rtk = LicenseHelper.GetRuntimeKey(84, typeof(Tsyshcterminalmgr), ref ret);
			} catch ( Exception ) {}

			if (rtk == null) return "";
			return rtk;
		}
		set {
			// Null or empty values are ignored. "-" clears the key: the first check stores "-",
			// the second replaces it with null, so the next get looks the key up again.
			if (value != null && value.Length > 0) rtk = value;
			if (value == "-") rtk = null;
		}
	}

	/// <summary>
	/// base.Dispose sits in finally so the component is still removed from its container if
	/// MyDispose throws.
	/// </summary>
	protected override void Dispose(bool disposing) {
		try {
			MyDispose();
		}
		finally {
			base.Dispose( disposing );  //call super.dispose()
		}
	}

	// Component Property
	[ParenthesizePropertyName(true), DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com"), Editor(typeof(AboutTsyshcterminalmgrTypeEditor), typeof(UITypeEditor)), Description("Information about the component. Click to visit the product web page.")]
	public string About{ get { return "Direct Payment Integrator V6 [Build 6160]"; } set {} }


#region Events
	public delegate void OnErrorHandler(object sender, TsyshcterminalmgrErrorEventArgs e);
	[Description("Information about errors during data delivery.")]
	public event OnErrorHandler OnError;
	public delegate void OnSSLServerAuthenticationHandler(object sender, TsyshcterminalmgrSSLServerAuthenticationEventArgs e);
	[Description("Fired after the server presents its certificate to the client.")]
	public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
	public delegate void OnSSLStatusHandler(object sender, TsyshcterminalmgrSSLStatusEventArgs e);
	[Description("Shows the progress of the secure connection.")]
	public event OnSSLStatusHandler OnSSLStatus;
	[DefaultValue(null), Browsable(true), Description("If set to a valid Control, all event calls are synchronized through it.")]
	public System.Windows.Forms.Control InvokeThrough {
		get { return invoker; }
		set { invoker = value; }
	}
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Description("Gets or sets an object that can be used to synchronize access to this component.")]
	public object SyncRoot {
		get { return ((IEngineAccess)obj).GetSyncRoot(); }
		set {	obj.SetSyncRoot(value); }
	}
#endregion
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void FireError(int errorCode, string description) {
		// Copying the delegate to a local means a handler removed on another thread between the
		// null check and the call cannot cause a NullReferenceException.
		OnErrorHandler fireE = OnError;
		if (fireE != null) {
			TsyshcterminalmgrErrorEventArgs e = new TsyshcterminalmgrErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				// When InvokeThrough is set and this runs off that control's thread, the handler
				// is posted with BeginInvoke and this thread waits on syncObj until it completes,
				// so the call stays synchronous; EndInvoke rethrows any exception the handler
				// threw.
				if (invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar;
					lock (syncObj) {
						ar = invoker.BeginInvoke(fireE, new object[] {this, e});
						while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else {
					fireE(this, e);
				}
			} catch (Exception ex) {
				// A handler exception becomes an EngineException with code -1 and goes to the
				// engine's ReportError; unlike the other Fire methods, OnError is not raised again
				// here.
				EngineException se = new EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(se);
			}
		}
	}

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
		OnSSLServerAuthenticationHandler fireE = OnSSLServerAuthentication;
		if (fireE != null) {
			TsyshcterminalmgrSSLServerAuthenticationEventArgs e = new TsyshcterminalmgrSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			e._Accept = accept[0];
			try {
				if (invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar;
					lock (syncObj) {
						ar = invoker.BeginInvoke(fireE, new object[] {this, e});
						while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else {
					fireE(this, e);
				}
			} catch (Exception ex) {
				EngineException se = new EngineException(ex, -1, "External application error: " + ex.Message);
				// A failing handler is reported through OnError directly on the current thread,
				// not through InvokeThrough, before the engine's ReportError.
				if (OnError != null) {
					TsyshcterminalmgrErrorEventArgs ee = new TsyshcterminalmgrErrorEventArgs();
					ee._ErrorCode = se.GetCode();
					ee._Description = se.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(se);
			}
			// Runs after the catch, so a handler that changed Accept and then threw still has its
			// choice returned.
			accept[0] = e._Accept;
		}
	}

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public void FireSSLStatus(string message) {
		// Follows the same marshalling and error path as FireSSLServerAuthentication, with no
		// value passed back.
		OnSSLStatusHandler fireE = OnSSLStatus;
		if (fireE != null) {
			TsyshcterminalmgrSSLStatusEventArgs e = new TsyshcterminalmgrSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar;
					lock (syncObj) {
						ar = invoker.BeginInvoke(fireE, new object[] {this, e});
						while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else {
					fireE(this, e);
				}
			} catch (Exception ex) {
				EngineException se = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					TsyshcterminalmgrErrorEventArgs ee = new TsyshcterminalmgrErrorEventArgs();
					ee._ErrorCode = se.GetCode();
					ee._Description = se.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(se);
			}
		}
	}

#region Properties
	[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), ReadOnly(true), Category("TSYSHCTerminalMgr"), Description("Contains the response to an authentication\\deactivation request.")]
	public TSYSHCTerminalResponse Response {
		// Builds a new wrapper on each get from the engine's current fields, or null when there
		// are none; as in every property below, EngineException is rethrown as the component's
		// exception type.
		get {
			try {
				DeviceFields ret = obj.GetFields();
				return ret != null ? new TSYSHCTerminalResponse(ret) : null;
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)] 
	private bool ShouldSerializeResponse() { return false; }
	[Category("TSYSHCTerminalMgr"), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor)), Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
	public Certificate SSLAcceptServerCert {
		get {
			try {
				CertificateData ret = obj.GetSSLAcceptServerCert();
				return ret != null ? new Certificate(ret) : null;
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				// Null passes through to the engine to clear the setting; otherwise the wrapper's
				// unwrapped engine data is stored.
				obj.SetSSLAcceptServerCert((value != null ? value.Unwrap() : null));
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)] 
	private bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert != null; }
	[Category("TSYSHCTerminalMgr"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true), Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor)), Description("The certificate to be used during SSL negotiation.")]
	public Certificate SSLCert {
		get {
			try {
				CertificateData ret = obj.GetSSLCert();
				return ret != null ? new Certificate(ret) : null;
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetSSLCert((value != null ? value.Unwrap() : null));
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)] 
	private bool ShouldSerializeSSLCert() { return SSLCert != null; }
	[Category("TSYSHCTerminalMgr"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true), ReadOnly(true), Description("The server certificate for the last established connection.")]
	public Certificate SSLServerCert {
		get {
			try {
				CertificateData ret = obj.GetSSLServerCert();
				return ret != null ? new Certificate(ret) : null;
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)] 
	private bool ShouldSerializeSSLServerCert() { return false; }
	[Category("TSYSHCTerminalMgr"), Browsable(true), DefaultValue(""), Description("An alphanumeric code used during the POS device authentication process.")]
	public string AuthenticationCode {
		get {
			try {
				return obj.GetRoutingId();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetAuthCodeValue(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[Category("TSYSHCTerminalMgr"), Browsable(true), DefaultValue(""), Description("The unique ID that associates the POS device with the merchant account.")]
	public string MerchantId {
		get {
			try {
				return obj.GetUserName();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetUserName(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[Category("TSYSHCTerminalMgr"), Browsable(true), DefaultValue(""), Description("The merchant's phone number.")]
	public string MerchantPhone {
		get {
			try {
				return obj.GenKeyValue();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetTerminalId(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[Browsable(true), DefaultValue(""), Category("TSYSHCTerminalMgr"), Description("The merchant's 5 digit US zip code or 6 character postal code.")]
	public string MerchantZip {
		get {
			try {
				return obj.GetTerminalId();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetMerchantZip(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	[Browsable(true), DefaultValue(""), Category("TSYSHCTerminalMgr"), Description("The Routing ID assigned to the merchant by TSYS.")]
	public string RoutingId {
		get {
			try {
				return ((GatewayClient2)obj).GetRoutingId();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetRoutingId(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
	/// <summary>
	/// The default of 30 matches the value the constructor passes to SetTimeout.
	/// </summary>
	[Browsable(true), DefaultValue(30), Category("TSYSHCTerminalMgr"), Description("A timeout for the component.")]
	public int Timeout {
		get {
			try {
				return ((ITimeoutSettings)obj).D();
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
		set {
			try {
				obj.SetTimeout(value);
			} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
			}
		}
	}
#endregion

	// Methods

	public void AuthenticateDevice() {
		// If construction recorded no pass, the runtime key, possibly null, is validated now; a
		// throw leaves rtk_pass false so the next call checks again. The same gate opens every
		// public method below.
		if (rtk_pass == false) {
			LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
			rtk_pass = true;
		}

		try {
			obj.ActivateDevice();
		} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
		}
	}
	public string Config(string configurationString) {
		if (rtk_pass == false) {
			LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
			rtk_pass = true;
		}

		// "NodeID" is answered from ConfigDefaults without reaching the engine; the match is exact
		// and case-sensitive. Any other string goes to the engine's Config, whose result is
		// returned.
		if ( configurationString == "NodeID" )
			return ConfigDefaults.GetNodeId();

		try {
			return ((IEngineAccess)obj).Config(configurationString);
		} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
		}
	}
	public void DeactivateDevice(string genKey) {
		if (rtk_pass == false) {
			LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
			rtk_pass = true;
		}

		try {
			obj.DeactivateDevice(genKey);
		} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
		}
	}
	public void Interrupt() {
		if (rtk_pass == false) {
			LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
			rtk_pass = true;
		}

		try {
			obj.Interrupt();
		} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
		}
	}
	public void Reset() {
		if (rtk_pass == false) {
			LicenseHelper.ValidateRuntimeKey(84, typeof(Tsyshcterminalmgr), rtk);
			rtk_pass = true;
		}

		try {
			obj.Reset();
		} catch(EngineException ex) { 
				throw new InPayDirectTsyshcterminalmgrException(ex); 
		}
	}

}
#endregion

#region EventArg Classes
/// <summary>
/// Read-only error data; the internal fields are filled before any handler runs.
/// </summary>
public class TsyshctransactiondetailsErrorEventArgs : EventArgs {
	internal string Charset = null;
	internal int _ErrorCode = 0;
	public int ErrorCode { get { return _ErrorCode; } }
	internal string _Description = null;
	public string Description { get { return _Description; } }
}

public class TsyshctransactiondetailsSSLServerAuthenticationEventArgs : EventArgs {
	internal string Charset = null;
	internal byte[] _CertEncodedB = null;
	public byte[] CertEncodedB { get { return _CertEncodedB; } }
	/// <summary>
	/// Decodes the raw certificate bytes with ByteStringConverter, using the Charset copied from
	/// the engine.
	/// </summary>
	public string CertEncoded { get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
	internal string _CertSubject = null;
	public string CertSubject { get { return _CertSubject; } }
	internal string _CertIssuer = null;
	public string CertIssuer { get { return _CertIssuer; } }
	internal string _Status = null;
	public string Status { get { return _Status; } }
	internal bool _Accept = false;
	/// <summary>
	/// The only settable member; whatever a handler leaves here is what gets handed back to the
	/// caller.
	/// </summary>
	public bool Accept {
		get { return _Accept; }
		set { _Accept = value; }
	}
}

public class TsyshctransactiondetailsSSLStatusEventArgs : EventArgs {
	internal string Charset = null;
	internal string _Message = null;
	public string Message { get { return _Message; } }
}

#endregion

#region EditorTypeStuff

#region AboutEditor
[ComVisible(false)]
public class AboutTsyshcterminalmgrTypeEditor : TypeEditorBase{
	/// <summary>
	/// Delegates to the base editor's I, passing the same 84 given to LicenseHelper.
	/// </summary>
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){ return I(84, context, provider, value); }
}
#endregion

#endregion

#region Exceptions
/// <summary>
/// The protected serialization constructor and the GetObjectData override let this [Serializable]
/// exception round-trip; GetObjectData demands SerializationFormatter permission.
/// </summary>
[Serializable()]
public class InPayDirectTsyshctransactiondetailsException : InPayDirectException {

	public InPayDirectTsyshctransactiondetailsException() : base() {}
	public InPayDirectTsyshctransactiondetailsException(string msg) : base(msg) {}
	public InPayDirectTsyshctransactiondetailsException(string msg, Exception e) : base(msg, e) {}
	protected InPayDirectTsyshctransactiondetailsException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {base.GetObjectData(info, context);}
	/// <summary>
	/// Builds the exception from an EngineException, the form the component's property and method
	/// wrappers use.
	/// </summary>
	internal InPayDirectTsyshctransactiondetailsException(EngineException e) : base(e) {}
}
#endregion

#region LicenseProvider Classes
internal sealed class TsyshcterminalmgrExtraValues : System.ComponentModel.LicenseProvider {	
	/// <summary>
	/// Called by LicenseManager.Validate. A null context yields null, which Validate treats as no
	/// license. At runtime the saved key is read, and security or URI errors while reading it are
	/// ignored.
	/// </summary>
	public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions){
		int ret = 0; LicenseData lob = null;

		if (null == context)
			return null;

		if(context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
			string text = null;
			try { text = context.GetSavedLicenseKey(type, null); }
			catch (System.Security.SecurityException) {
			} catch (UriFormatException) {
			}

			if (text != null) {
				// Stores the key's default-encoding bytes plus a trailing NUL (key "abc" gives
				// four bytes) and pushes the key into RuntimeLicense; the cast throws
				// InvalidCastException if instance is another type.
				lob = new LicenseData(System.Text.Encoding.Default.GetBytes(text + "\0"));
				Tsyshcterminalmgr component = (Tsyshcterminalmgr)instance;
				component.RuntimeLicense = text;
			}

			if (lob != null)
				return lob;
		}

		if (lob == null) {
			string toSave = null;
			// find key by running internal method.
			try { toSave = LicenseHelper.GetRuntimeKey(84, type, ref ret); } catch (Exception ) {}
			if (toSave != null) {
				// once found save it
				context.SetSavedLicenseKey(type, toSave);
			}
		}

		// otherwise we return a local, undocumented, license.
		return new LicenseData(null);
	}
}
#endregion
}
