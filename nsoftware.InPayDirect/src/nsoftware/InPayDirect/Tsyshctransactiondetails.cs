/*
 * Wraps an engine object that runs a transaction-detail request in a component that designers can
 * host. The constructor creates the engine with a shared lock object, gives it empty strings, a
 * timeout of 30 and a sequence number of 0, and then checks licensing by one of several paths.
 * Properties forward to engine getters and setters and rewrap engine failures in this component's
 * exception type. Public methods first repeat the license check if construction did not mark it
 * passed. The engine calls back through the Fire methods, which raise the public events and can
 * marshal them through a Windows Forms control.
 */
namespace nsoftware.InPayDirect {
using PaymentGateway;
using System;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[DefaultEvent("OnSSLStatus")]
[LicenseProvider(typeof(TsyshctransactiondetailsExtraValues))] public class Tsyshctransactiondetails : System.ComponentModel.Component, PaymentGateway.CommercialListener, PaymentGateway.IConfigurable {
  /// <summary>
  /// The engine behind most members here; it is created in the constructor and released in
  /// MyDispose.
  /// </summary>
  private CommercialAdjustment obj;
  /// <summary>
  /// Lock shared with the engine at construction; the Fire methods hold it while waiting for a
  /// marshalled handler call to finish.
  /// </summary>
  private object syncObj;
  /// <summary>
  /// Runtime key, supplied to the constructor, set through RuntimeLicense, or fetched lazily by
  /// that property's getter.
  /// </summary>
  private string rtk;
  /// <summary>
  /// License returned by LicenseManager.Validate on the default path; MyDispose disposes and clears
  /// it.
  /// </summary>
  private License lob;
  /// <summary>
  /// Handler chains behind the OnError, OnSSLServerAuthentication and OnSSLStatus events, in that
  /// order.
  /// </summary>
  private OnErrorHandler cbn;
  private OnSSLServerAuthenticationHandler cbo;
  private OnSSLStatusHandler cbp;
  /// <summary>
  /// When set and InvokeRequired is true, handlers run on this control's thread; when null, they
  /// run on the calling thread.
  /// </summary>
  private System.Windows.Forms.Control invoker;

  /// <summary>
  /// Returns null here, so GetHttpContext depends on httpCtx alone.
  /// </summary>
  private static object GetHttpContextBase() {
    return null;
  }
  
  /// <summary>
  /// Any exception is swallowed and reported as null, which the constructor treats as having no web
  /// context.
  /// </summary>
  private static Object GetHttpContext() {
    try { return httpCtx != null ? httpCtx : GetHttpContextBase(); } catch { return null; }
  }
  
  public Tsyshctransactiondetails() : this(null, null) { }
  public Tsyshctransactiondetails(string rtk) : this(null, rtk) { }
  public Tsyshctransactiondetails(IContainer container) : this(container, null) { }

  /// <summary>
  /// Set once a license check succeeds. Config, GetDetails, Interrupt and Reset run
  /// ValidateRuntimeKey first while it is false.
  /// </summary>
  private bool rtk_pass = false;
  public Tsyshctransactiondetails(IContainer container, string rtk)
  {
    
    // Adding the component to a container lets the container dispose it along with itself.
    if (container != null) {
      container.Add(this);
    }

    // Engine failures during setup are swallowed so the component can still be constructed. The
    // values set here match the DefaultValue attributes on GenKey, MerchantId, RetrievalNumber,
    // RoutingId, Timeout and TransactionNumber.
    try {
      syncObj =  new object();
      obj = new CommercialAdjustment(this, syncObj);


      obj.SetMerchantId("");
      obj.SetUserName("");
      obj.SetTerminalId("");
      obj.SetRoutingId("");
      obj.SetTimeout(30);
      obj.SetTransactionNumber(0);

    }
    catch (EngineException)
    {
    }

    
    // Checks run in this order: the engine-level verified flag, then an explicit runtime key, then
    // the web-context path, and otherwise standard LicenseManager validation, whose license is
    // kept in lob.
    if (IEngineAccess.IsLicenseVerified()) { rtk_pass = true; }
    else {
    if (rtk != null) {
      this.rtk = rtk; 
      // rtk_pass becomes true only if ValidateRuntimeKey returns without throwing.
      PaymentGateway.LicenseHelper.ValidateRuntimeKey(85, typeof(Tsyshctransactiondetails), rtk); rtk_pass = true;
    } else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
      // LicenseManager.CurrentContext is process-wide, so it is swapped under a lock and restored
      // in finally. Validation errors on this path are swallowed and leave rtk_pass false, which
      // defers the check to the first public method call.
      lock (typeof(LicenseManager)) {
        LicenseContext b = LicenseManager.CurrentContext;
        try {
          LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
          LicenseManager.LockContext(licenseManagerLock);
          LicenseManager.Validate(typeof(Tsyshctransactiondetails), this);
        } catch (Exception) {
        } finally 
          { LicenseManager.UnlockContext(licenseManagerLock); LicenseManager.CurrentContext = b; }
        }
      } 
      else lob = LicenseManager.Validate(typeof(Tsyshctransactiondetails), this);
    }

  }
  
  /// <summary>
  /// The null checks let this run even if construction failed before the engine existed.
  /// </summary>
  private void MyDispose() {
    if (lob != null) { lob.Dispose(); lob = null; }
    if (obj != null) obj.Dispose();
    
  }




  [Category("TSYSHCTransactionDetails")]
  [Description("Runtime license key (derived automatically from the development license).")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(false)]
  [DefaultValue("")]
  public string RuntimeLicense
  {
    // Returns a cached non-empty key. Otherwise it asks the license helper for one and caches it
    // in rtk, falling back to an empty string if the call throws or yields null.
    get {
      if (rtk != null && rtk.Length > 0) return rtk;
      try {
        int licenseError = 0;
        rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(85, typeof(Tsyshctransactiondetails), ref licenseError);
      } catch (Exception) { }
      return rtk != null ? rtk : Convert.ToString("");
    }
    
    // Null and empty values are ignored and keep the existing key. The string "-" clears the key,
    // so the next read fetches a fresh one.
    set
    {
      if (value != null && value.Length > 0) rtk = value;
      if (value == "-") rtk = null;
    }
    
  }


  /// <summary>
  /// MyDispose runs first, and finally ensures the base Component dispose still runs if it throws.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    try {
      MyDispose();
    } finally {
      base.Dispose(disposing);
    }
  }


  [ParenthesizePropertyName(true)]
  [Editor(typeof(AboutTsyshctransactiondetailsTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [Description("Information about the component. Click to visit the product web page.")]
  [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
  public string About
  {
    get {
      return "Direct Payment Integrator V6 [Build 6160]";
    }
    // The setter discards any value, so reads always return the same fixed string.
    set
    {
      
    } 
  }

  [Description("Information about errors during data delivery.")]
  public event OnErrorHandler OnError
  {
    // Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe calls
    // cannot lose handlers; the other two events do the same.
    [MethodImpl(MethodImplOptions.Synchronized)] add { cbn += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] remove { cbn -= value; }
  }

  [Description("Fired after the server presents its certificate to the client.")]
  public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication
  {
    [MethodImpl(MethodImplOptions.Synchronized)] add { cbo += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] remove { cbo -= value; }
  }

  [Description("Shows the progress of the secure connection.")]
  public event OnSSLStatusHandler OnSSLStatus
  {
    [MethodImpl(MethodImplOptions.Synchronized)] add { cbp += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] remove { cbp -= value; }
  }

  [Browsable(true)]
  [DefaultValue(null)]
  [Description("If set to a valid Control, all event calls are synchronized through it.")]
  public System.Windows.Forms.Control InvokeThrough { get { return invoker; } set { invoker = value; } }


  /// <summary>
  /// Both directions go to the engine, so the object returned may differ from the syncObj the Fire
  /// methods lock on.
  /// </summary>
  [Browsable(false)]
  [Description("Gets or sets an object that can be used to synchronize access to this component.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public object SyncRoot { get { return ((IEngineAccess)obj).GetSyncRoot(); } set { obj.SetSyncRoot(value); } }
  

  /// <summary>
  /// Called by the engine to raise OnError. With InvokeThrough set and a cross-thread caller, the
  /// handler is queued by BeginInvoke and this thread polls every 10 ms under syncObj until it
  /// completes; EndInvoke then rethrows any handler exception. A throwing handler is wrapped with
  /// code -1 and passed to the engine's ReportError instead of escaping.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireError(int errorCode, string description)
  {
    TsyshctransactiondetailsErrorEventArgs args = new TsyshctransactiondetailsErrorEventArgs();
    args.Charset = obj.GetCharset();
    args._ErrorCode = errorCode;
    args._Description = description;
    if (cbn != null) {
      try { 
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) { IAsyncResult ar = invoker.BeginInvoke(cbn, new object[] {this, args}); while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); }
        } else {
          cbn(this, args);
        }
      }
      catch (Exception ex) {
        EngineException e = new EngineException(ex, -1, "External application error: " + ex.Message); 
        obj.ReportError(e);
      }
    }
  }
  

  /// <summary>
  /// accept is a one-element in/out array. Its first value seeds Accept, and after the handler
  /// runs, the possibly changed Accept is written back for the engine. With no subscriber, the
  /// array is left as given.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept)
  {
    TsyshctransactiondetailsSSLServerAuthenticationEventArgs args = new TsyshctransactiondetailsSSLServerAuthenticationEventArgs();
    args.Charset = obj.GetCharset();
    args._CertEncodedB = certEncoded;
    args._CertSubject = certSubject;
    args._CertIssuer = certIssuer;
    args._Status = status;
    args._Accept = accept[0];
    if (cbo != null) {
      try { 

                if (invoker != null && invoker.InvokeRequired) {

          object __localSyncObj = syncObj; 
          lock (__localSyncObj) { IAsyncResult ar = invoker.BeginInvoke(cbo, new object[] {this, args}); while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); }
        } else {
          cbo(this, args);
        }
      }
      catch (Exception ex) {
        EngineException e = new EngineException(ex, -1, "External application error: " + ex.Message); 
        if (cbn != null) {
          TsyshctransactiondetailsErrorEventArgs errorargs = new TsyshctransactiondetailsErrorEventArgs();
          errorargs._ErrorCode = e.GetCode();
          errorargs._Description = e.GetDescription();
          cbn(this, errorargs);
        }
        obj.ReportError(e);
      }
      accept[0] = args._Accept;
    }
  }
  

  /// <summary>
  /// Dispatches like FireError. A handler exception, however, goes to OnError subscribers directly
  /// on this thread before it reaches the engine's ReportError.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLStatus(string message)
  {
    TsyshctransactiondetailsSSLStatusEventArgs args = new TsyshctransactiondetailsSSLStatusEventArgs();
    args.Charset = obj.GetCharset();
    args._Message = message;
    if (cbp != null) {
      try { 
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) { IAsyncResult ar = invoker.BeginInvoke(cbp, new object[] {this, args}); while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); }
        } else {
          cbp(this, args);
        }
      }
      catch (Exception ex) {
        EngineException e = new EngineException(ex, -1, "External application error: " + ex.Message); 
        if (cbn != null) {
          TsyshctransactiondetailsErrorEventArgs errorargs = new TsyshctransactiondetailsErrorEventArgs();
          errorargs._ErrorCode = e.GetCode();
          errorargs._Description = e.GetDescription();
          cbn(this, errorargs);
        }
        obj.ReportError(e);
      }
    }
  }
  


  /// <summary>
  /// Each read builds a new result wrapper from the engine call, or returns null when the engine
  /// returns null.
  /// </summary>
  [Category("TSYSHCTransactionDetails")]
  [Description("Contains the response to a transaction detail request.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public TSYSHCTransactionResult Response {
    get {
    try {
      ExtendedResponseFields tmp = obj.EncodeTimestamp();
      return tmp != null ? new TSYSHCTransactionResult(tmp) : null;
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  /// <summary>
  /// Returning false keeps designers from writing this read-only value into generated code;
  /// SSLServerCert does the same.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeResponse() { return false;
   }
  
  /// <summary>
  /// Setting null clears the engine setting; otherwise the underlying certificate data from Unwrap
  /// is handed over. Each read builds a new Certificate.
  /// </summary>
  [Category("TSYSHCTransactionDetails")]
  [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [Browsable(true)]
  public Certificate SSLAcceptServerCert {
    get {
    try {
      CertificateData tmp = obj.GetSSLAcceptServerCert();
      return tmp != null ? new Certificate(tmp) : null;
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }

    }
    set {
      try { obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : null);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  /// <summary>
  /// Written to designer code only when a certificate is set. Because this reads the property, an
  /// engine failure throws here too.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert != null;
   }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("The certificate to be used during SSL negotiation.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [Browsable(true)]
  public Certificate SSLCert {
    get {
    try {
      CertificateData tmp = obj.GetSSLCert();
      return tmp != null ? new Certificate(tmp) : null;
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }

    }
    set {
      try { obj.SetSSLCert((value != null) ? value.Unwrap() : null);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLCert() { return SSLCert != null;
   }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("The server certificate for the last established connection.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public Certificate SSLServerCert {
    get {
    try {
      CertificateData tmp = obj.GetSSLServerCert();
      return tmp != null ? new Certificate(tmp) : null;
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLServerCert() { return false;
   }
  
  /// <summary>
  /// Backed by the engine's SetMerchantId/GetMerchantId, whereas the MerchantId property below uses
  /// the engine's user-name accessors.
  /// </summary>
  [Category("TSYSHCTransactionDetails")]
  [Description("The unique GenKey value used to identify a POS device.")]
  [Browsable(true)]
  [DefaultValue("")]
  public string GenKey {
    get{
      try { return obj.GetMerchantId();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetMerchantId(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("The unique ID that associates the POS device with the merchant account.")]
  [Browsable(true)]
  [DefaultValue("")]
  public string MerchantId {
    get{
      try { return obj.GetUserName();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetUserName(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("The retrieval reference number (RRN) used to identify a transaction.")]
  [Browsable(true)]
  [DefaultValue("")]
  public string RetrievalNumber {
    get{
      try { return obj.GetRawRequest();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetTerminalId(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("The Routing ID assigned to the merchant by TSYS.")]
  [Browsable(true)]
  [DefaultValue("")]
  public string RoutingId {
    get{
      try { return obj.GetRoutingId();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetRoutingId(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("A timeout for the component.")]
  [Browsable(true)]
  [DefaultValue(30)]
  public int Timeout {
    get{
      try { return ((ITimeoutSettings)obj).GetTimeout();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetTimeout(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  [Category("TSYSHCTransactionDetails")]
  [Description("Sequence number of this transaction.")]
  [Browsable(true)]
  [DefaultValue(0)]
  public int TransactionNumber {
    get{
      try { return obj.GetTransactionNumber();
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
    set {
      try { obj.SetTransactionNumber(value);
      } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
    }
  }
  
  /// <summary>
  /// The key "NodeID" is answered locally from ConfigDefaults without touching the engine, but only
  /// after the license check; every other string passes to the engine's Config.
  /// </summary>
  public string Config(string configurationString)
  {
    if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(85, typeof(Tsyshctransactiondetails), rtk); rtk_pass = true; }
    if (configurationString == "NodeID")
      return PaymentGateway.ConfigDefaults.GetNodeId();
    try {
      return ((IEngineAccess)obj).Config(configurationString);
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
  }
  
  /// <summary>
  /// Runs the request through the engine's BuildAdjustment after the same lazy license check used
  /// by the other public methods.
  /// </summary>
  public void GetDetails()
  {
    if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(85, typeof(Tsyshctransactiondetails), rtk); rtk_pass = true; }
    try {
      obj.BuildAdjustment();
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
  }
  
  public void Interrupt()
  {
    if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(85, typeof(Tsyshctransactiondetails), rtk); rtk_pass = true; }
    try {
      obj.Interrupt();
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
  }
  
  /// <summary>
  /// Only the engine is reset; event subscriptions, InvokeThrough and the runtime key held here are
  /// untouched.
  /// </summary>
  public void Reset()
  {
    if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(85, typeof(Tsyshctransactiondetails), rtk); rtk_pass = true; }
    try {
      obj.Reset();
    } catch (EngineException ex) { throw new InPayDirectTsyshctransactiondetailsException(ex); }
  }

  /// <summary>
  /// Static key passed to LockContext and UnlockContext, so while the context is swapped, only code
  /// holding this key can change it.
  /// </summary>
  private static readonly object licenseManagerLock = new object();
  /// <summary>
  /// Read by GetHttpContext; while it is null, the constructor never takes its web-context branch.
  /// </summary>
  private static object httpCtx = null;

  public delegate void OnErrorHandler(object sender, TsyshctransactiondetailsErrorEventArgs e);

  public delegate void OnSSLServerAuthenticationHandler(object sender, TsyshctransactiondetailsSSLServerAuthenticationEventArgs e);

  public delegate void OnSSLStatusHandler(object sender, TsyshctransactiondetailsSSLStatusEventArgs e);
}

/// <summary>
/// License provider named by the component's LicenseProvider attribute. At runtime it returns
/// license data built from a saved key and copies that key into the component's RuntimeLicense.
/// Otherwise it fetches a runtime key, saves it in the context, and returns license data built from
/// null.
/// </summary>
internal sealed class TsyshctransactiondetailsExtraValues : LicenseProvider {
  public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
    int licenseError = 0; PaymentGateway.LicenseData lBy = null;
    // A null context yields no license, which makes LicenseManager.Validate throw.
    if (null == context) return null;
    if (context.UsageMode == LicenseUsageMode.Runtime) {
      string l = null;
      // Security and URI-format failures while reading the saved key are ignored and treated as no
      // key.
      try { l = context.GetSavedLicenseKey(type, null); } catch(System.Security.SecurityException) { } catch(System.UriFormatException) {
      }
      if (l != null) {
        // The key is NUL-terminated and converted with the system default encoding; the cast
        // requires the instance to be this component.
        lBy = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(l + "\0"));
        ((Tsyshctransactiondetails)instance).RuntimeLicense = l;
      }
      if (lBy != null) return lBy;
    }
    // Always true when reached: in design mode, or at runtime with no saved key. A fetched key is
    // saved into the context.
    if (lBy == null) {
      string k = null;
      try { k = PaymentGateway.LicenseHelper.GetRuntimeKey(85, type, ref licenseError); } catch (Exception) { } 
      if (k != null) { context.SetSavedLicenseKey(type, k); }
    }
    return new PaymentGateway.LicenseData(null);

  }
}

[ComVisible(false)]
public class AboutTsyshctransactiondetailsTypeEditor : PaymentGateway.TypeEditorBase {

  public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
    return I(85, context, provider, value);
  }
}
}
