/*
 * Wraps a CreditTransaction engine object as a designer-friendly component for debit transactions.
 * Properties pass straight through to the engine's getters and setters, and the methods at the end
 * forward to engine operations. The engine calls back into the Fire methods, which raise the
 * public events. The constructor seeds engine defaults and settles licensing, recording success in
 * rtk_pass; each public method checks rtk_pass before forwarding. Handlers can be marshalled onto
 * a UI thread through InvokeThrough, and syncObj is shared between the engine and the Fire
 * methods' waits.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Drawing.Design;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows.Forms;

// Accepts and transforms .NET events and methods
using PaymentGateway;

/// <summary>
/// The class implements CreditEventSink so the engine it creates can call back into the Fire
/// methods. The LicenseProvider attribute names the provider that LicenseManager.Validate consults
/// in the constructor.
/// </summary>
[LicenseProvider(typeof(TsysdebitExtraValues))]
[DefaultEvent("OnSSLStatus")]
public class Tsysdebit : System.ComponentModel.Component, CreditEventSink, IConfigurable {
  /// <summary>
  /// Returns null, so GetHttpContext yields whatever httpCtx holds and this fallback adds nothing.
  /// </summary>
  private static object GetHttpContextBase() {
    return null;
  }

  /// <summary>
  /// Any exception during the lookup yields null, which sends the constructor past its
  /// runtime-context branch.
  /// </summary>
  private static object GetHttpContext() {
    try {
      return httpCtx ?? GetHttpContextBase();
    }
    catch {
      return null;
    }
  }

  /// <summary>
  /// Holds the runtime key from the constructor, from the RuntimeLicense setter, or as derived
  /// lazily by the RuntimeLicense getter. The methods at the end pass it to ValidateRuntimeKey
  /// while rtk_pass is still false.
  /// </summary>
  private string rtk;
  /// <summary>
  /// Passed to both LockContext and UnlockContext, so only this pair of calls can free the license
  /// context the constructor locks.
  /// </summary>
  private static readonly object licenseManagerLock = new object();
  /// <summary>
  /// Nothing in this class assigns it, so it stays null unless set elsewhere.
  /// </summary>
  private static object httpCtx = null;
  
  /// <summary>
  /// The engine that holds all transaction state; it is created in the constructor and disposed in
  /// MyDispose.
  /// </summary>
  private CreditTransaction obj;
  /// <summary>
  /// The same instance is handed to the engine and locked and waited on by every Fire method, so
  /// both sides coordinate on one monitor.
  /// </summary>
  private object syncObj; // An object that can be used to synchronize access to this component.

  /*
   * Default constructor, sets up the object's initial state
   */
  public Tsysdebit() : this((System.ComponentModel.IContainer)null, (string)null) {
  }

  public Tsysdebit(string rtk) : this((System.ComponentModel.IContainer)null, rtk) {
  }

  public Tsysdebit(System.ComponentModel.IContainer container) : this(container, (string)null) {
  }

  /// <summary>
  /// Once true, the methods skip runtime-key validation. Only the first two licensing branches set
  /// it, so after the runtime-context or LicenseManager branches the first method call still
  /// validates rtk.
  /// </summary>
  private bool rtk_pass = false;
  /*
   * Overloaded constructor
   */
  public Tsysdebit(System.ComponentModel.IContainer container, string rtk) {
		// Adding the component to the container lets the container dispose it, which runs
		// MyDispose.
		if (container != null) {
			container.Add(this);
    }
    // Seeds the engine with the values named by the properties' DefaultValue attributes, for
    // example "000000" for AgentBankNumber, 1 for BatchNumber, 30 for Timeout and 0 for
    // TransactionNumber. An EngineException here is swallowed, so construction still goes on to
    // licensing.
    try {
      syncObj = new object();
      // The engine receives this component as its event sink and the shared syncObj.
      obj = new CreditTransaction(this, syncObj);
      obj.SetClerkId("000000");
obj.SetStoreNumber("000000");
obj.SetBatchNumber(1);
obj.SetCardNumber("");
obj.SetCashBackAmount("");
obj.SetCustomerAddress("");
obj.SetCardPin("");
obj.SetIndustryType(1);
obj.SetDeviceCode("");
obj.SetXid("");
obj.SetIncrementalTransId("");
obj.SetReimbursementAttribute(0);
obj.SetSharingGroup("");
obj.SetTimeout(30);
obj.SetGenKey("");
obj.SetTransactionNumber(0);
    }
    catch (EngineException) {
    }

    // Licensing is tried in order: an already verified engine, then an explicit runtime key, then
    // runtime validation when an HTTP context is present at runtime, and otherwise standard
    // LicenseManager validation.
    if (IEngineAccess.IsLicenseVerified()) {
      rtk_pass = true;
	}
    else if (rtk != null) {
      this.rtk = rtk;
      // rtk_pass is set only if this call returns normally.
      LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk);
      rtk_pass = true;
    }
    else if (GetHttpContext() != null &&  global::System.ComponentModel.LicenseManager.CurrentContext.UsageMode == global::System.ComponentModel.LicenseUsageMode.Runtime) {
      // Locking the LicenseManager type serializes this context swap with any other code that
      // locks it the same way. Validate then runs against a RuntimeLicenseContext, and the finally
      // block always unlocks and restores the caller's context. A failed Validate is swallowed
      // here, and its result is not kept.
      lock (typeof(global::System.ComponentModel.LicenseManager)) {
        var savedContext = global::System.ComponentModel.LicenseManager.CurrentContext;
        try {
          global::System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
          global::System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
          global::System.ComponentModel.LicenseManager.Validate(typeof(Tsysdebit), this);
        }
        catch (global::System.Exception) {
        }
        finally {
          global::System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
          global::System.ComponentModel.LicenseManager.CurrentContext = savedContext;
        }
      }
   }
    else {
      // LicenseManager.Validate throws LicenseException when no valid license is found, which
      // aborts construction. The returned License is kept in lob until MyDispose releases it.
      lob = global::System.ComponentModel.LicenseManager.Validate(typeof(Tsysdebit), this);
    }
 }

  private System.ComponentModel.License lob = null;
  /// <summary>
  /// Releases the license and nulls lob, so a second call cannot dispose it twice. The engine is
  /// disposed on each call, because obj is not cleared.
  /// </summary>
  private void MyDispose() {
    if (lob != null) {
      lob.Dispose();
      lob = null;
    }
    if (obj != null) obj.Dispose();
  }

[Browsable(false)]
[DefaultValue("")]
[Description("Runtime license key (derived automatically from the development license).")]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
[Category("TSYSDebit")]
public string RuntimeLicense {
  // Returns a cached non-empty key at once. Otherwise it asks LicenseHelper to derive one,
  // swallows any failure and ignores status. The getter never returns null: with no key it returns
  // "".
  get {
    if (rtk != null && rtk.Length > 0) return rtk;
    try {
      int status = 0;
      rtk = LicenseHelper.GetRuntimeKey(62, typeof(Tsysdebit), ref status);
    }
    catch (Exception) {
    }
    return rtk == null ? "" : rtk;
  }
  // Null or empty values are ignored, so the old key stays. For "-", the first check stores "-"
  // and the second then clears rtk to null, so the next get derives a key again.
  set {
    if (value != null && value.Length > 0) rtk = value;
    if (value == "-") rtk = null;
  }
}


  /// <summary>
  /// The finally block makes base.Dispose run even if releasing the license or the engine throws.
  /// </summary>
  protected override void Dispose(bool disposing) {
    try {
      MyDispose();
    }
    finally {
      base.Dispose(disposing);
    }
  }

  [Description("Information about the component. Click to visit the product web page.")]
  [ParenthesizePropertyName(true)]
  [Editor(typeof(AboutTsysdebitTypeEditor), typeof(UITypeEditor))]
  [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
  public string About {
    // Returns a fixed string. The empty setter lets designer serialization assign a value without
    // error.
    get {
      return "Direct Payment Integrator V6 [Build 6160]";
    }
    set {  }
  }

	#region Events

  //To assist with the firing of events
  private Control invoker;

  [Description("Fired immediately after a connection completes (or fails).")]
	public event OnConnectedHandler OnConnected;
	public delegate void OnConnectedHandler(object sender, TsysdebitConnectedEventArgs e);

  [Description("Fired when receiving a data packet from the transaction server.")]
	public event OnDataPacketInHandler OnDataPacketIn;
	public delegate void OnDataPacketInHandler(object sender, TsysdebitDataPacketInEventArgs e);

  [Description("Fired when sending a data packet to the transaction server.")]
	public event OnDataPacketOutHandler OnDataPacketOut;
	public delegate void OnDataPacketOutHandler(object sender, TsysdebitDataPacketOutEventArgs e);

  [Description("Fired when a connection is closed.")]
	public event OnDisconnectedHandler OnDisconnected;
	public delegate void OnDisconnectedHandler(object sender, TsysdebitDisconnectedEventArgs e);

  [Description("Information about errors during data delivery.")]
	public event OnErrorHandler OnError;
	public delegate void OnErrorHandler(object sender, TsysdebitErrorEventArgs e);

  [Description("Fired after the server presents its certificate to the client.")]
	public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
	public delegate void OnSSLServerAuthenticationHandler(object sender, TsysdebitSSLServerAuthenticationEventArgs e);

  [Description("Shows the progress of the secure connection.")]
	public event OnSSLStatusHandler OnSSLStatus;
	public delegate void OnSSLStatusHandler(object sender, TsysdebitSSLStatusEventArgs e);
	#endregion

	#region Properties
  [DefaultValue(null)]
  [Description("If set to a valid Control, all event calls are synchronized through it.")]
  [Browsable(true)]
  public Control InvokeThrough {
    get {
      return invoker;
		}
    set {
      invoker = value;
    }
  }

 [Description("Gets or sets an object that can be used to synchronize access to this component.")]
 [Browsable(false)]
 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
 public Object SyncRoot{
	 // Reads through the IEngineAccess view of the engine. Unlike the other properties, neither
	 // accessor converts an EngineException.
	 get { return (Object)((IEngineAccess)obj).GetSyncRoot(); }
	 set { obj.SetSyncRoot(value); }
 } // SyncRoot

[EditorBrowsable(EditorBrowsableState.Never)]
public void FireConnected(int statusCode, string description) {
TsysdebitConnectedEventArgs e = null;
  if (OnConnected != null) {
    e = new TsysdebitConnectedEventArgs();
    e.Charset = obj.GetCharset();
    	e._StatusCode = statusCode;
	e._Description = description;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnConnected, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnConnected(this, e);
    }
    }
    catch (Exception wEe) {
      // Any exception from the handler becomes an EngineException with code -1 and an "External
      // application error: " prefix. It is raised through OnError directly on the current thread,
      // without marshalling, and then passed to obj.ReportError so the engine learns of the
      // failure.
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireDataPacketIn(byte[] dataPacket) {
TsysdebitDataPacketInEventArgs e = null;
  if (OnDataPacketIn != null) {
    e = new TsysdebitDataPacketInEventArgs();
    e.Charset = obj.GetCharset();
    	e._DataPacketB = dataPacket;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnDataPacketIn, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnDataPacketIn(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireDataPacketOut(byte[] dataPacket) {
TsysdebitDataPacketOutEventArgs e = null;
  if (OnDataPacketOut != null) {
    e = new TsysdebitDataPacketOutEventArgs();
    e.Charset = obj.GetCharset();
    	e._DataPacketB = dataPacket;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnDataPacketOut, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnDataPacketOut(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireDisconnected(int statusCode, string description) {
TsysdebitDisconnectedEventArgs e = null;
  if (OnDisconnected != null) {
    e = new TsysdebitDisconnectedEventArgs();
    e.Charset = obj.GetCharset();
    	e._StatusCode = statusCode;
	e._Description = description;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnDisconnected, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnDisconnected(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireError(int errorCode, string description) {
TsysdebitErrorEventArgs e = null;
  if (OnError != null) {
    e = new TsysdebitErrorEventArgs();
    e.Charset = obj.GetCharset();
    e._ErrorCode = errorCode;
	e._Description = description;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnError, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnError(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
	obj.ReportError(wt);
  			}
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
TsysdebitSSLServerAuthenticationEventArgs e = null;
  if (OnSSLServerAuthentication != null) {
    e = new TsysdebitSSLServerAuthenticationEventArgs();
    e.Charset = obj.GetCharset();
    	e._CertEncodedB = certEncoded;
	e._CertSubject = certSubject;
	e._CertIssuer = certIssuer;
	e._Status = status;
	e._Accept = accept[0];
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnSSLServerAuthentication, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnSSLServerAuthentication(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  	// This sits outside the try, so a value the handler set before throwing is still copied back.
  	accept[0] = e._Accept;
  }
}


[EditorBrowsable(EditorBrowsableState.Never)]
public void FireSSLStatus(string message) {
TsysdebitSSLStatusEventArgs e = null;
  if (OnSSLStatus != null) {
    e = new TsysdebitSSLStatusEventArgs();
    e.Charset = obj.GetCharset();
    	e._Message = message;
try {
    if (invoker != null && invoker.InvokeRequired) {
			lock (syncObj) {
				IAsyncResult asyncResult;
    		  asyncResult = invoker.BeginInvoke((Delegate)OnSSLStatus, new object[] { this, e });
      	  while (!asyncResult.IsCompleted)
	      	{
	        	ThreadWaiter.Wait(syncObj, 10);
	    	  }
    	  	invoker.EndInvoke(asyncResult);
     		}
    }
    else {
      OnSSLStatus(this, e);
    }
    }
    catch (Exception wEe) {
      EngineException wt = new EngineException(wEe, -1, "External application error: " + wEe.Message);
     if (OnError != null) {

       	TsysdebitErrorEventArgs err = new TsysdebitErrorEventArgs();
       	err._ErrorCode = wt.GetCode();
      	err._Description = wt.GetDescription();
       	OnError(this, err);
    }
	obj.ReportError(wt);
  			}
  }
}

	#endregion
/* Handle properties */

	#region Inner class support stuff

 [Category("TSYSDebit")]
 [Browsable(true)]
 [Description("Contains the merchant's setup information.")]
 [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
 public TSYSMerchant Merchant {
    // Each read builds a new TSYSMerchant around the engine's MerchantData, so changes to a
    // returned wrapper reach the engine only as far as they write through that data. Null from the
    // engine stays null.
    get {
     try {
       MerchantData ret = obj.GetMerchantInfo();
       return ret != null ? new TSYSMerchant(ret) : null;
		}
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
    set {
      try {
        // Assigning null clears the engine's merchant info; otherwise the unwrapped engine data is
        // stored.
        obj.SetMerchantInfo(value != null ? value.Unwrap() : null);
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
  }
  /// <summary>
  /// The designer serializes Merchant only when the getter returns non-null, which makes it read
  /// the engine.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeMerchant() { return (Merchant != null); }

 [Category("TSYSDebit")]
 [Browsable(true)]
 [ReadOnly(true)]
 [Description("Contains the response to a debit authorization request.")]
 [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
 public TSYSDebitResponse Response {
    // Reads through the TransactionBase view of the engine via GetRentalDuration, the same call
    // Credit makes, and wraps the result in a new TSYSDebitResponse.
    get {
     try {
       DebitResponseData ret = ((TransactionBase)obj).GetRentalDuration();
       return ret != null ? new TSYSDebitResponse(ret) : null;
		}
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
  }
  /// <summary>
  /// Never serialized, because the value is produced by a transaction rather than set in the
  /// designer.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeResponse() { return false; }

[Category("TSYSDebit")]
[Browsable(true)]
[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
public Certificate SSLAcceptServerCert {
    get {
     try {
       // Null from the engine stays null; otherwise it is wrapped in a new Certificate on each
       // read.
       CertificateData ret = obj.GetSSLAcceptServerCert();
       return ret != null ? new Certificate(ret) : null;
		}
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
    set {
      try {
        // Assigning null passes null to the engine.
        obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLAcceptServerCert() { return (SSLAcceptServerCert != null); }

[Category("TSYSDebit")]
[Browsable(true)]
[Description("The certificate to be used during SSL negotiation.")]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
public Certificate SSLCert {
    get {
     try {
       // Same wrap-on-read and unwrap-on-write scheme as SSLAcceptServerCert.
       CertificateData ret = obj.GetSSLCert();
       return ret != null ? new Certificate(ret) : null;
		}
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
    set {
      try {
        obj.SetSSLCert(value != null ? value.Unwrap() : null);
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLCert() { return (SSLCert != null); }

[Category("TSYSDebit")]
[Browsable(true)]
[ReadOnly(true)]
[Description("The server certificate for the last established connection.")]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
public Certificate SSLServerCert {
    get {
     try {
       // Read-only: it reflects the last established connection, so ShouldSerializeSSLServerCert
       // returns false.
       CertificateData ret = obj.GetSSLServerCert();
       return ret != null ? new Certificate(ret) : null;
		}
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLServerCert() { return false; }

  [DefaultValue("000000")]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Identifies a specific agent entity of the member bank or processor.")]
	public string AgentBankNumber {
		// Read through GetClerkId and written through SetClerkId. The constructor seeds "000000"
		// through SetClerkId to match DefaultValue.
		get {
			try {
				return obj.GetClerkId();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetClerkId((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // AgentBankNumber

  [DefaultValue("000000")]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Identifies a specific chain of an agent organization.")]
	public string AgentChainNumber {
		// Read through GetPrestigiousIndicator and written through SetStoreNumber, which the
		// constructor seeds with "000000".
		get {
			try {
				return obj.GetPrestigiousIndicator();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetStoreNumber((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // AgentChainNumber

  [DefaultValue(1)]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("The batch number that this transaction will be included in.")]
	public int BatchNumber {
		// The constructor seeds 1 to match DefaultValue(1).
		get {
			try {
				return obj.GetBatchNumber();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetBatchNumber((int) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // BatchNumber

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Track 2 data for a debit transaction.")]
	public string CardTrack2Data {
		// Read through GetMagneticStripe and written through SetCardNumber, which the constructor
		// seeds with "".
		get {
			try {
				return obj.GetMagneticStripe();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetCardNumber((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // CardTrack2Data

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Amount returned to the customer in cash.")]
	public string CashBackAmount {
		get {
			try {
				return obj.GetCashBackAmount();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetCashBackAmount((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // CashBackAmount

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Clear-text Key Sequence Number, used for Debit and EBT transactions.")]
	public string DebitKSN {
		// Read through GetCardKsn and written through SetCustomerAddress.
		get {
			try {
				return obj.GetCardKsn();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetCustomerAddress((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // DebitKSN

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("DUKPT DES encrypted PIN block, used for Debit and EBT transactions.")]
	public string DebitPIN {
		get {
			try {
				return obj.GetCardPin();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetCardPin((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // DebitPIN

  [DefaultValue(TsysdebitIndustryTypes.sitRetail)]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Code which indicates the industry the merchant is engaged in.")]
	public TsysdebitIndustryTypes IndustryType {
		// The enum is exchanged with the engine as its underlying int, so both sides must agree on
		// the numbering.
		get {
			try {
				return (TsysdebitIndustryTypes) obj.GetIndustryType();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetIndustryType((int) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // IndustryType

	[DefaultValue("")]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Merchant's routing number.")]
	public string MerchantABANumber {
		// Read through GetMerchantAbaNumber and written through SetDeviceCode.
		get {
			try {
				return obj.GetMerchantAbaNumber();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetDeviceCode((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // MerchantABANumber

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Merchant's settling agent.")]
	public string MerchantSettlementAgent {
		// Read through GetSettlementAgent and written through SetXid.
		get {
			try {
				return obj.GetSettlementAgent();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetXid((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // MerchantSettlementAgent

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Date and time of original purchase, used for returns.")]
	public string OriginalPurchaseDate {
		// Read through GetOriginalPurchaseDate and written through SetIncrementalTransId.
		get {
			try {
				return obj.GetOriginalPurchaseDate();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetIncrementalTransId((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // OriginalPurchaseDate

  [DefaultValue(TsysdebitReimbursementAttributes.raStandardRetail)]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Indicates the type of fee applicable to this transaction.")]
	public TsysdebitReimbursementAttributes ReimbursementAttribute {
		// Exchanged with the engine as an int. The constructor seeds 0 through
		// SetReimbursementAttribute.
		get {
			try {
				return (TsysdebitReimbursementAttributes) obj.GetReimbursementAttribute();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetReimbursementAttribute((int) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // ReimbursementAttribute

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("List of Debit and EBT networks that the merchant supports.")]
	public string SharingGroup {
		get {
			try {
				return obj.GetSharingGroup();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetSharingGroup((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // SharingGroup

  [DefaultValue(30)]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("A timeout for the component.")]
	public int Timeout {
		// Read through the ITimeoutSettings view of the engine and written through SetTimeout. The
		// constructor seeds 30.
		get {
			try {
				return ((ITimeoutSettings) obj).D();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetTimeout((int) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // Timeout

	[Category("TSYSDebit")]
	[Browsable(true)]
	[DefaultValue("")]
	[Description("Purchase amount to be authorized.")]
	public string TransactionAmount {
		// Read through GetTransactionAmount and written through SetGenKey.
		get {
			try {
				return obj.GetTransactionAmount();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetGenKey((String) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // TransactionAmount

  [DefaultValue(0)]
	[Category("TSYSDebit")]
	[Browsable(true)]
	[Description("Sequence number of this transaction.")]
	public int TransactionNumber {
		// The constructor seeds 0 to match DefaultValue(0).
		get {
			try {
				return obj.GetTransactionNumber();
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
		set {
			try {
				  obj.SetTransactionNumber((int) value);
			}
			catch (EngineException wEe) {
				throw new InPayDirectTsysdebitException(wEe);
			}
		}
	} // TransactionNumber
	#endregion
/* Handle methods */

    public void BalanceInquiry() {
      // Each of the methods below repeats this check: if the constructor did not settle licensing,
      // the first call validates rtk and sets rtk_pass only when validation returns normally, so
      // later calls skip it. The engine call's return value is ignored here.
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        obj.GetIncrementalTransId();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public String Config(string configurationString) {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      // Only the exact, case-sensitive key "NodeID" is answered from ConfigDefaults without
      // touching the engine; every other string goes to the engine's Config.
      if (configurationString == "NodeID") {
        return ConfigDefaults.GetNodeId();
      }
      try {
        return obj.Config(configurationString);
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public void Credit() {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        // Calls the same engine member the Response getter reads from, and discards the return
        // value.
        obj.GetRentalDuration();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public String GetDetailAggregate() {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        // Returns the engine's string unchanged; an EngineException is converted like everywhere
        // else.
        return obj.BuildDetailAggregate();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public void Interrupt() {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        // Goes through the same license gate as the other methods before reaching the engine.
        obj.Interrupt();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public void Reset() {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        // Resets only the engine's state. The license state and the event subscriptions on this
        // component are left as they are.
        obj.Reset();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }

    public void Sale() {
      if (!rtk_pass) {LicenseHelper.ValidateRuntimeKey(62, typeof(Tsysdebit), rtk); rtk_pass = true;}
      try {
        // Any EngineException from the sale surfaces to the caller as
        // InPayDirectTsysdebitException, carrying the engine exception.
        obj.ProcessSale();
      }
      catch (EngineException wEe) {
        throw new InPayDirectTsysdebitException(wEe);
      }
    }


}
}
