/*
 * Wraps a reversal transaction engine object as a designer-friendly component. The component
 * exposes the engine's fields as properties and forwards Reverse, Reset, Interrupt and Config to
 * it. The constructor builds the engine around a shared lock object, seeds default field values
 * and then runs one of several license checks. Each public method repeats a runtime-key check once
 * if the constructor did not already pass. While the engine works it calls the Fire methods, which
 * raise the public events, optionally on a UI thread through InvokeThrough, and turn handler
 * exceptions into reported errors. Property and method accessors rethrow EngineException as
 * InPayDirectPtechreversalException.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// DefaultEvent makes the designer open OnSSLStatus by default, and LicenseProvider names the
  /// provider type that LicenseManager.Validate consults for this class.
  /// </summary>
  [DefaultEvent("OnSSLStatus")]
  [LicenseProvider(typeof(PtechreversalExtraValues))]
  public class Ptechreversal : System.ComponentModel.Component, PaymentGateway.IPaymentComponent5, PaymentGateway.IConfigurable {

    /// <summary>
    /// Key object passed to both LockContext and UnlockContext, so the license context locked by
    /// this class can only be unlocked with this same instance.
    /// </summary>
    static readonly object licenseManagerLock = new object();

    /// <summary>
    /// Static context object that GetHttpContext returns when set; while it is null the lookup
    /// falls back to GetHttpContextBase.
    /// </summary>
    static object httpCtx = null;

    /// <summary>
    /// Returns null as shown, so whenever httpCtx is null, GetHttpContext also yields null.
    /// </summary>
    static object GetHttpContextBase() {
      return null;
    }

    /// <summary>
    /// Any exception during the lookup is swallowed and turned into null, so the constructor only
    /// has to test the result for null.
    /// </summary>
    static object GetHttpContext() {
      try {
        object canUseWeb = httpCtx ?? GetHttpContextBase();
        return canUseWeb;
      }
      catch{}
      return null;
    }

    /// <summary>
    /// Engine transaction that holds every field value; all properties, events and methods go
    /// through it. It is created in the constructor and disposed in MyDispose.
    /// </summary>
    private PaymentGateway.ReversalTransaction obj;
    /// <summary>
    /// Lock object handed to the engine at construction and also used by the Fire methods while
    /// they wait for a marshalled handler to finish.
    /// </summary>
    private object syncObj;

    /// <summary>
    /// Runtime key, taken from the constructor argument or the RuntimeLicense setter, or fetched
    /// lazily by the RuntimeLicense getter. It is what ValidateRuntimeKey checks.
    /// </summary>
    private string rtk;
    /// <summary>
    /// License object returned by LicenseManager.Validate in the constructor's last branch; it is
    /// kept only so MyDispose can dispose it.
    /// </summary>
    private System.ComponentModel.License lob;

    /// <summary>
    /// All three shorter constructors chain to the two-argument constructor, passing null for the
    /// missing container or key.
    /// </summary>
    public Ptechreversal()
      : this(null, null) {
    }

    public Ptechreversal(string rtk)
      : this(null, rtk) {
    }

    public Ptechreversal(System.ComponentModel.IContainer container)
      : this(container, null) {
    }

    /// <summary>
    /// Set to true once a license check has passed. Config, Interrupt, Reset and Reverse validate
    /// rtk on their first call while this is false and then set it, so later calls skip the check.
    /// </summary>
    bool rtk_pass = false;

    /// <summary>
    /// Order matters: the engine is built and seeded before licensing runs, so a license failure
    /// thrown from here happens after obj already exists.
    /// </summary>
    public Ptechreversal(System.ComponentModel.IContainer container, string rtk) {
      // Adding to the container means disposing the container also disposes this component.
      if (container != null) {
        container.Add(this);
      }
      // An EngineException raised while seeding defaults is swallowed, so construction still
      // reaches licensing. In that case obj may exist with only some defaults applied.
      try {
        syncObj = new object();
        // The engine receives this component and the shared lock object.
        obj = new PaymentGateway.ReversalTransaction(this, syncObj);
        // These seeds line up with the DefaultValue attributes of the properties whose setters
        // call the same methods. For example, SetCardType(1) matches CardExpMonth's default of 1,
        // and SetTimeout(60) matches Timeout's default of 60.
        obj.SetCardType(1);
        obj.BatchDateAt(0);
        obj.SetCardNumber("");
        obj.SetChainCode("");
        obj.SetIndustryType(0);
        obj.SetMerchantNumber("");
        obj.SetFieldValue("");
        obj.SetOriginalTransactionType(0);
        obj.SetPassword("");
        obj.SetPinCapability(0);
        obj.SetRecordNumber("");
        obj.SetReversalReason(0);
        obj.SetSequenceNumber(0);
        // Same string as the Server property's DefaultValue, so the designer treats an untouched
        // Server as default and does not serialize it.
        obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
        obj.SetTerminalNumber("");
        obj.SetTimeout(60);
        obj.SetUserId("");
      }
      catch(PaymentGateway.EngineException) {
      }

      // The checks run in order, and the first that applies wins. If the engine reports the
      // license already verified, the component passes. Otherwise an explicit key is validated,
      // and rtk_pass is set only if that call returns. Otherwise, when a web context exists at
      // runtime, a temporary license context is used. Otherwise LicenseManager.Validate runs and
      // its License goes into lob, with rtk_pass left false.
      if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
        rtk_pass = true;
      }
      else if (rtk != null) {
        this.rtk = rtk;
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(59, typeof(Ptechreversal), rtk);
        rtk_pass = true;
      }
      else if (GetHttpContext() != null
        && System.ComponentModel.LicenseManager.CurrentContext.UsageMode
          == System.ComponentModel.LicenseUsageMode.Runtime) {
        // Locking on the LicenseManager type serializes the swap of the process-wide
        // CurrentContext among all code that locks the same type.
        lock(typeof(System.ComponentModel.LicenseManager)) { 
          // The previous context is saved so the finally block can restore it whether validation
          // succeeds or throws.
          System.ComponentModel.LicenseContext oldContext = System.ComponentModel.LicenseManager.CurrentContext;
          try {
            System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            // LockContext stops other code from replacing CurrentContext during validation.
            // CurrentContext cannot be reassigned while it is locked, which is why the finally
            // block unlocks before restoring oldContext.
            System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
            // A failure here is swallowed and rtk_pass stays false, so the first call to a public
            // method then validates rtk instead.
            System.ComponentModel.LicenseManager.Validate(typeof(Ptechreversal), this);
          }
          catch(System.Exception) {
          }
          finally {
            System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
            System.ComponentModel.LicenseManager.CurrentContext = oldContext;
          }
        }
      }
      else
        lob = System.ComponentModel.LicenseManager.Validate(typeof(Ptechreversal), this);
    }

    /// <summary>
    /// The license is released before the engine. lob is nulled so a second dispose skips it, but
    /// obj is not nulled, so each call to MyDispose calls obj.Dispose again.
    /// </summary>
    private void MyDispose() {
      if (lob != null) {
        lob.Dispose();
        lob = null;
      }
      if (obj != null) obj.Dispose();
    }

    /// <summary>
    /// Hidden from the property grid but still serialized by the designer as content, so a key
    /// fetched at design time can be written into the form's code.
    /// </summary>
    [DefaultValue("")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    [Description("Runtime license key (derived automatically from the development license).")]
    [Category("PTechReversal")]
    public string RuntimeLicense {
      get {
        // A missing or empty key is fetched on demand. If the fetch throws, the exception is
        // swallowed and the getter returns an empty string instead of throwing.
        if (rtk == null || rtk.Length <= 0) {
          try {
            int ret_code = 0;
            rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(59, typeof(Ptechreversal), ref ret_code);
          }
          catch(Exception) {
          }
        }
        return rtk == null ? "" : rtk;
      }
      // Null and empty values are ignored, so the current key is kept. The value "-" clears it: it
      // first passes the length check and becomes rtk, then the second test replaces it with null,
      // so the next get fetches a key again.
      set {
        if (value != null && value.Length > 0)
          rtk = value;
        if (value == "-")
          rtk = null;
      }
    }

    /// <summary>
    /// The finally block makes base.Dispose run even if MyDispose throws, so the component is still
    /// removed from its container and raises Disposed.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      }
      finally {
        base.Dispose(disposing);
      }
    }


    /// <summary>
    /// The getter returns a fixed string and the setter discards its value, so assigning this
    /// property, including through designer serialization, changes nothing.
    /// </summary>
    [Description("Information about the component. Click to visit the product web page.")]
    [ParenthesizePropertyName(true)]
    [Editor(typeof(AboutPtechreversalTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
    public string About {
      get {
        return "Direct Payment Integrator V6 [Build 6160]";
      }
      set { } 
    }

    /// <summary>
    /// Each event has its own delegate type taking a matching EventArgs class. The engine raises
    /// them only through the Fire methods below.
    /// </summary>
    [Description("Fired when receiving a data packet from the transaction server.")]
    public event OnDataPacketInHandler OnDataPacketIn;
    public delegate void OnDataPacketInHandler(object sender, PtechreversalDataPacketInEventArgs e);
    [Description("Fired when sending a data packet to the transaction server.")]
    public event OnDataPacketOutHandler OnDataPacketOut;
    public delegate void OnDataPacketOutHandler(object sender, PtechreversalDataPacketOutEventArgs e);
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError;
    public delegate void OnErrorHandler(object sender, PtechreversalErrorEventArgs e);
    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
    public delegate void OnSSLServerAuthenticationHandler(object sender, PtechreversalSSLServerAuthenticationEventArgs e);
    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus;
    public delegate void OnSSLStatusHandler(object sender, PtechreversalSSLStatusEventArgs e);

    /// <summary>
    /// Null by default, which makes handlers run on whichever thread the engine calls the Fire
    /// method from.
    /// </summary>
    private System.Windows.Forms.Control invoker = null;
    [Browsable(true)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    [DefaultValue(null)]
    public System.Windows.Forms.Control InvokeThrough {
      get { return invoker; }
      set { invoker = value; }
    }

    /// <summary>
    /// Both accessors forward to the engine, so the object returned is the one the engine itself
    /// synchronizes on.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [Browsable(false)]
    public object SyncRoot {
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }

    /// <summary>
    /// Called by the engine with the raw received bytes. Returning early when there are no
    /// subscribers avoids building the event args.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketIn(byte[] dataPacket) {
      if (OnDataPacketIn == null) return;
      PtechreversalDataPacketInEventArgs e = new PtechreversalDataPacketInEventArgs();
      e.Charset = obj.GetCharset();
      e._DataPacketB = dataPacket;
      try {
        // The handler is marshalled only when a Control is set and the caller is not on that
        // Control's thread; otherwise it runs inline.
        if (invoker != null && invoker.InvokeRequired) {
          lock(syncObj) {
            // The loop waits through ThreadWaiter.Wait on syncObj in 10 ms steps until the UI
            // thread finishes the handler. EndInvoke then surfaces any exception the handler
            // threw, so it reaches the catch below.
            IAsyncResult ar = invoker.BeginInvoke(this.OnDataPacketIn, new object[2] { this, e });
            while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            invoker.EndInvoke(ar);
          }
        }
        else {
          this.OnDataPacketIn(this, e);
        }
      }
      catch (Exception ee) {
        // A handler exception is wrapped with code -1 and a message prefix, for example "External
        // application error: " followed by the handler's message. The error goes to OnError first,
        // if anyone subscribes, and is then reported to the engine.
        PaymentGateway.EngineException me = new PaymentGateway.EngineException(ee, -1, "External application error: " + ee.Message);
        if (this.OnError != null) {
          PtechreversalErrorEventArgs ei = new PtechreversalErrorEventArgs();
          ei._ErrorCode = me.GetCode();
          ei._Description = me.GetDescription();
          this.OnError(this, ei);
        }
        obj.ReportError(me);
      }
    }
    
    /// <summary>
    /// Mirror of FireDataPacketIn for bytes being sent: same marshalling, waiting and error path.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketOut(byte[] dataPacket) {
      if (OnDataPacketOut == null) return;
      PtechreversalDataPacketOutEventArgs e = new PtechreversalDataPacketOutEventArgs();
      e.Charset = obj.GetCharset();
      e._DataPacketB = dataPacket;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock(syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(this.OnDataPacketOut, new object[2] { this, e });
            while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            invoker.EndInvoke(ar);
          }
        }
        else {
          this.OnDataPacketOut(this, e);
        }
      }
      catch (Exception ee) {
        PaymentGateway.EngineException me = new PaymentGateway.EngineException(ee, -1, "External application error: " + ee.Message);
        if (this.OnError != null) {
          PtechreversalErrorEventArgs ei = new PtechreversalErrorEventArgs();
          ei._ErrorCode = me.GetCode();
          ei._Description = me.GetDescription();
          this.OnError(this, ei);
        }
        obj.ReportError(me);
      }
    }
    
    /// <summary>
    /// Unlike the other Fire methods, the catch does not raise OnError again. A failing error
    /// handler is only reported to the engine, so it cannot loop back into itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      if (OnError == null) return;
      PtechreversalErrorEventArgs e = new PtechreversalErrorEventArgs();
      e.Charset = obj.GetCharset();
      e._ErrorCode = errorCode;
      e._Description = description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock(syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(this.OnError, new object[2] { this, e });
            while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            invoker.EndInvoke(ar);
          }
        }
        else {
          this.OnError(this, e);
        }
      }
      catch (Exception ee) {
        PaymentGateway.EngineException me = new PaymentGateway.EngineException(ee, -1, "External application error: " + ee.Message);
        obj.ReportError(me);
      }
    }
    
    /// <summary>
    /// accept is a one-element array used as an in/out flag. Its value seeds e.Accept, and whatever
    /// the handler leaves there is written back after the call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
      if (OnSSLServerAuthentication == null) return;
      PtechreversalSSLServerAuthenticationEventArgs e = new PtechreversalSSLServerAuthenticationEventArgs();
      e.Charset = obj.GetCharset();
      e._CertEncodedB = certEncoded;
      e._CertSubject = certSubject;
      e._CertIssuer = certIssuer;
      e._Status = status;
      e._Accept = accept[0];
      try {
        // The branches appear in the opposite order from the other Fire methods, but the rule is
        // the same: run inline unless a Control is set and requires invoke.
        if (invoker == null || !invoker.InvokeRequired) {
          OnSSLServerAuthentication(this, e);
        }
        else {
          lock(syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(this.OnSSLServerAuthentication, new object[2] { this, e });
            while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            invoker.EndInvoke(ar);
          }
        }
      }
      catch (Exception ee) {
        PaymentGateway.EngineException me = new PaymentGateway.EngineException(ee, -1, "External application error: " + ee.Message);
        if (this.OnError != null) {
          PtechreversalErrorEventArgs ei = new PtechreversalErrorEventArgs();
          ei._ErrorCode = me.GetCode();
          ei._Description = me.GetDescription();
          this.OnError(this, ei);
        }
        obj.ReportError(me);
      }
      // This runs after the try/catch, so the handler's Accept value is copied back even when the
      // handler threw after changing it.
      accept[0] = e._Accept;
    }
    
    /// <summary>
    /// Carries a progress message for the secure connection and uses the same marshalling and error
    /// path as the packet events.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLStatus(string message) {
      if (OnSSLStatus == null) return;
      PtechreversalSSLStatusEventArgs e = new PtechreversalSSLStatusEventArgs();
      e.Charset = obj.GetCharset();
      e._Message = message;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock(syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(this.OnSSLStatus, new object[2] { this, e });
            while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            invoker.EndInvoke(ar);
          }
        }
        else {
          this.OnSSLStatus(this, e);
        }
      }
      catch (Exception ee) {
        PaymentGateway.EngineException me = new PaymentGateway.EngineException(ee, -1, "External application error: " + ee.Message);
        if (this.OnError != null) {
          PtechreversalErrorEventArgs ei = new PtechreversalErrorEventArgs();
          ei._ErrorCode = me.GetCode();
          ei._Description = me.GetDescription();
          this.OnError(this, ei);
        }
        obj.ReportError(me);
      }
    }
    
    /// <summary>
    /// Each get wraps the engine's proxy data in a new Proxy object. Null maps to null in both
    /// directions, and set passes the unwrapped engine data.
    /// </summary>
    [Browsable(true)]
    [Description("A set of properties related to proxy access.")]
    [Category("PTechReversal")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Proxy Proxy {
      get {
        try {
          PaymentGateway.ProxyData internalObject = obj.GetProxy();
          return internalObject != null ? new Proxy(internalObject) : null;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetProxy(value != null ? value.Unwrap() : null);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// The designer finds this method by its ShouldSerialize naming pattern and writes Proxy into
    /// generated code only when it is non-null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeProxy() { return Proxy == null ? false : true; }

    /// <summary>
    /// Read-only. Each get builds a fresh PTechChargeResponse from the data returned by
    /// obj.BuildRequest, or returns null when that data is null.
    /// </summary>
    [Description("Contains the response to an authorization.")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("PTechReversal")]
    [ReadOnly(true)]
    public PTechChargeResponse Response {
      get {
        try {
          PaymentGateway.ChargeResponseData internalObject = obj.BuildRequest();
          return internalObject != null ? new PTechChargeResponse(internalObject) : null;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Always false, so the designer never serializes the response.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeResponse() { return false; }

    /// <summary>
    /// Same wrapping as Proxy: null clears the engine value and non-null passes the unwrapped
    /// certificate data.
    /// </summary>
    [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    [Browsable(true)]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("PTechReversal")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Certificate SSLAcceptServerCert {
      get {
        try {
          PaymentGateway.CertificateData internalObject = obj.GetSSLAcceptServerCert();
          return internalObject != null ? new Certificate(internalObject) : null;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert == null ? false : true; }

    /// <summary>
    /// Certificate for this side of the SSL negotiation, stored in the engine through the same
    /// wrap/unwrap pattern.
    /// </summary>
    [Description("The certificate to be used during SSL negotiation.")]
    [Browsable(true)]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("PTechReversal")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Certificate SSLCert {
      get {
        try {
          PaymentGateway.CertificateData internalObject = obj.GetSSLCert();
          return internalObject != null ? new Certificate(internalObject) : null;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetSSLCert(value != null ? value.Unwrap() : null);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() { return SSLCert == null ? false : true; }

    /// <summary>
    /// Read-only, filled by the engine after a connection. ShouldSerializeSSLServerCert returns
    /// false, so it never appears in generated code.
    /// </summary>
    [Description("The server certificate for the last established connection.")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("PTechReversal")]
    [ReadOnly(true)]
    public Certificate SSLServerCert {
      get {
        try {
          PaymentGateway.CertificateData internalObject = obj.GetSSLServerCert();
          return internalObject != null ? new Certificate(internalObject) : null;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() { return false; }

    /// <summary>
    /// From here on, each scalar property's get and set forward to a single engine method, and any
    /// EngineException is rethrown as InPayDirectPtechreversalException so callers see only the
    /// component's exception type.
    /// </summary>
    [DefaultValue(1)]
    [Browsable(true)]
    [Description("Expiration month of the credit card specified by CardNumber .")]
    [Category("PTechReversal")]
    public int CardExpMonth {
      get {
        try {
          return obj.GetCardType();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetCardType(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue(0)]
    [Browsable(true)]
    [Description("Expiration year of the credit card specified by CardNumber .")]
    [Category("PTechReversal")]
    public int CardExpYear {
      get {
        try {
          return obj.GetCardSequence();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.BatchDateAt(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("Credit card used in the transaction that is now being reversed.")]
    [Category("PTechReversal")]
    public string CardNumber {
      get {
        try {
          return obj.PostalCode();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetCardNumber(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("Merchant configuration property, assigned by Paymentech.")]
    [Category("PTechReversal")]
    public string ClientNumber {
      get {
        try {
          return obj.ChainCode();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetChainCode(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Enum values are cast to and from int without range checks, so an engine value outside the
    /// enum yields an undefined enum value rather than an error.
    /// </summary>
    [DefaultValue(PtechreversalIndustryTypes.pitRetail)]
    [Browsable(true)]
    [Description("Determines the merchant's industry type.")]
    [Category("PTechReversal")]
    public PtechreversalIndustryTypes IndustryType {
      get {
        try {
          return (PtechreversalIndustryTypes)(((PaymentGateway.PaymentTransaction)obj).IndustryType());
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetIndustryType((int)value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("A unique number used to identify the merchant, assigned by Paymentech.")]
    [Category("PTechReversal")]
    public string MerchantNumber {
      get {
        try {
          return obj.MerchantNumber();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetMerchantNumber(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// The amount is kept as a string and passed through unchanged; no numeric parsing or
    /// formatting happens here.
    /// </summary>
    [DefaultValue("")]
    [Browsable(true)]
    [Description("Transaction amount sent in the original sale or auth-only transaction.")]
    [Category("PTechReversal")]
    public string OriginalTransactionAmount {
      get {
        try {
          return obj.Amount();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetFieldValue(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Enum cast to and from int as with IndustryType; the default shown matches the
    /// SetOriginalTransactionType(0) seed in the constructor.
    /// </summary>
    [DefaultValue(PtechreversalOriginalTransactionTypes.ottSale)]
    [Browsable(true)]
    [Description("Indicates whether the original transaction was an auth-only or a sale.")]
    [Category("PTechReversal")]
    public PtechreversalOriginalTransactionTypes OriginalTransactionType {
      get {
        try {
          return (PtechreversalOriginalTransactionTypes)(obj.Gratuity());
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetOriginalTransactionType((int)value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("Password for authentication with the NetConnect Server .")]
    [Category("PTechReversal")]
    public string Password {
      get {
        try {
          return obj.Password();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetPassword(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Same int-to-enum mapping; the constructor seeds 0, which corresponds to the DefaultValue
    /// given here.
    /// </summary>
    [DefaultValue(PtechreversalPINCapabilities.ppUnknown)]
    [Browsable(true)]
    [Description("Indicates if the terminal device supports a PIN pad.")]
    [Category("PTechReversal")]
    public PtechreversalPINCapabilities PINCapability {
      get {
        try {
          return (PtechreversalPINCapabilities)(obj.PinCapability());
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetPinCapability((int)value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("Merchant-generated reference number from the original transaction.")]
    [Category("PTechReversal")]
    public string POSRetrievalNumber {
      get {
        try {
          return obj.RecordNumber();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetRecordNumber(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue(PtechreversalReversalReasons.rrNotSet)]
    [Browsable(true)]
    [Description("Reason the transaction is being reversed.")]
    [Category("PTechReversal")]
    public PtechreversalReversalReasons ReversalReason {
      get {
        try {
          return (PtechreversalReversalReasons)(obj.IndustryType());
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetReversalReason((int)value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Plain int passed through to the engine; the constructor seeds 0 to match DefaultValue(0).
    /// </summary>
    [DefaultValue(0)]
    [Browsable(true)]
    [Description("Sequence number of the transaction.")]
    [Category("PTechReversal")]
    public int SequenceNumber {
      get {
        try {
          return obj.SequenceNumber();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetSequenceNumber(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
    [Browsable(true)]
    [Description("The URL for the PaymenTech NetConnect server.")]
    [Category("PTechReversal")]
    public string Server {
      get {
        try {
          return obj.ServiceUrl();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetServiceUrl(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("Terminal number assigned by Paymentech.")]
    [Category("PTechReversal")]
    public string TerminalNumber {
      get {
        try {
          return obj.TerminalNumber();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetTerminalNumber(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    /// <summary>
    /// Read through the ITimeoutSettings interface but written through the engine directly. The
    /// unit is whatever the engine uses, and the default 60 matches the constructor seed.
    /// </summary>
    [DefaultValue(60)]
    [Browsable(true)]
    [Description("A timeout for the component.")]
    [Category("PTechReversal")]
    public int Timeout {
      get {
        try {
          return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetTimeout(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }

    [DefaultValue("")]
    [Browsable(true)]
    [Description("UserId for authentication with the NetConnect Server .")]
    [Category("PTechReversal")]
    public string UserId {
      get {
        try {
          return obj.UserId();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
      set {
        try {
          obj.SetUserId(value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectPtechreversalException(ex);
        }
      }
    }
    /// <summary>
    /// "NodeID" is answered before the engine is consulted, using an exact, case-sensitive
    /// comparison. Any other string, including "nodeid", goes to the engine's Config.
    /// </summary>
    public string Config(string configurationString) {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(59, typeof(Ptechreversal), rtk);
        rtk_pass = true;
      }
      if (configurationString == "NodeID")
        return PaymentGateway.ConfigDefaults.GetNodeId();
      try {
        return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectPtechreversalException(ex);
      }
    }

    /// <summary>
    /// Asks the engine to stop the operation in progress. It is subject to the same one-time
    /// runtime-key check as the other methods.
    /// </summary>
    public void Interrupt() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(59, typeof(Ptechreversal), rtk);
        rtk_pass = true;
      }
      try {
        obj.Interrupt();
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectPtechreversalException(ex);
      }
    }

    /// <summary>
    /// Calls the engine's ResetTransaction after the one-time key check, converting engine failures
    /// to the component exception type.
    /// </summary>
    public void Reset() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(59, typeof(Ptechreversal), rtk);
        rtk_pass = true;
      }
      try {
        obj.ResetTransaction();
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectPtechreversalException(ex);
      }
    }

    /// <summary>
    /// Sends the reversal using the current property values. The engine raises the packet, SSL and
    /// error events through the Fire methods while this call runs.
    /// </summary>
    public void Reverse() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(59, typeof(Ptechreversal), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitReversal();
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectPtechreversalException(ex);
      }
    }
  }
}
