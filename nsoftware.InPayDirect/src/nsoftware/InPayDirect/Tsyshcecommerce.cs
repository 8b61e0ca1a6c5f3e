/*
 * Wraps one PaymentGateway.EcommerceRequest engine object as a designer component: its main
 * property group forwards each get and set to an engine accessor and rethrows any EngineException
 * as InPayDirectTsyshcecommerceException. Structured values cross the boundary through wrapper
 * classes, built fresh around engine data on read and unwrapped on write. The constructor first
 * loads the engine's initial values and then settles licensing; every operation method validates
 * the runtime key lazily when the constructor did not. The engine calls back into the Fire
 * methods, which raise the public events either directly or marshalled through the InvokeThrough
 * control while holding the lock object shared with the engine.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
namespace nsoftware.InPayDirect {
  [DefaultEvent("OnSSLStatus")]
  [LicenseProvider(typeof(TsyshcecommerceExtraValues))]
  public class Tsyshcecommerce : Component, PaymentGateway.ErrorSink, PaymentGateway.IConfigurable {

    #region Runtime Licensing
    /// <summary>
    /// Static, so all instances pass the same key to LicenseManager.LockContext and UnlockContext;
    /// unlocking only works with the object used to lock.
    /// </summary>
    private static readonly object licenseManagerLock = new object();
    /// <summary>
    /// Static and initially null; GetHttpContext returns it when set and otherwise falls back to
    /// GetHttpContextBase.
    /// </summary>
    private static object httpCtx = null;
    #endregion
    #region Public Properties

    [Category("TSYSHCECommerce")]
    [Description("Runtime license key (derived automatically from the development license).")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [DefaultValue("")]
    public string RuntimeLicense {
      get {
        // A cached non-empty key is returned as is, so the key is derived at most once per
        // instance after a successful derivation.
        if (!(rtk == null) && rtk.Length > 0) return rtk;
        try {
          int _state = 0;
          // Any exception from key derivation is swallowed, so reading this property does not
          // throw; the cache simply stays null.
          rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(79, typeof(Tsyshcecommerce), ref _state);
        } catch (Exception) {
        }
        // Null is mapped to an empty string, which matches the DefaultValue("") attribute above.
        return (rtk == null) ? "" : rtk;
      }
      set {
        // Null or empty input leaves the cached key unchanged; "-" is first stored and then
        // immediately cleared by the next line, so the getter re-derives the key on its next read.
        if (!(value == null) && value.Length > 0) rtk = value;
        if (value == "-") rtk = null;
      }
    }

    /// <summary>
    /// MyDispose runs inside try so base.Dispose still runs if releasing the license or the engine
    /// throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      } finally {
        base.Dispose(disposing);
      }
     }

    [ParenthesizePropertyName(true)]
    [Description("Information about the component. Click to visit the product web page.")]
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
    [Editor(typeof(AboutTsyshcecommerceTypeEditor), typeof(UITypeEditor))]
    public string About {
      // The getter always returns the same fixed text and the setter discards its value.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }
    #endregion

    #region Object Hook
    /// <summary>
    /// Cached runtime key: filled by the constructor or the RuntimeLicense property, and passed to
    /// ValidateRuntimeKey by the operation methods.
    /// </summary>
    private string rtk;
    /// <summary>
    /// The single engine instance that every forwarding property and operation method calls.
    /// </summary>
    private PaymentGateway.EcommerceRequest obj;
    /// <summary>
    /// Lock object created in the constructor, shared with the engine and also locked by the Fire
    /// methods while they wait for marshalled handlers.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// License returned by LicenseManager.Validate in the constructor's last branch; held until
    /// MyDispose releases it.
    /// </summary>
    private System.ComponentModel.License lob;
    /// <summary>
    /// Releases the license before the engine; lob is set to null so a repeated call skips it.
    /// </summary>
    private void MyDispose() {
      if (lob != null) {
        lob.Dispose();
        lob = null;
      }
      if (obj != null) obj.Dispose();
    }

    public delegate void OnErrorHandler(
      object sender, TsyshcecommerceErrorEventArgs e);
    public delegate void OnSSLServerAuthenticationHandler(
      object sender, TsyshcecommerceSSLServerAuthenticationEventArgs e);
    public delegate void OnSSLStatusHandler(
      object sender, TsyshcecommerceSSLStatusEventArgs e);
    /// <summary>
    /// Backing delegates for the public events; the Fire methods read them directly instead of
    /// raising the events.
    /// </summary>
    private OnErrorHandler errorHandler;
    private OnSSLServerAuthenticationHandler sslServerAuthenticationHandler;
    private OnSSLStatusHandler sslStatusHandler;
    /// <summary>
    /// Control used to marshal event handlers onto its thread; null means handlers run on the
    /// thread that calls a Fire method.
    /// </summary>
    private System.Windows.Forms.Control invoker;
    #endregion
    #region Contructors
    // http/https invocation support
    private static object GetHttpContextBase() {
      // Always null here, so GetHttpContext yields null unless httpCtx has been set.
      return null;
    }

    private static object GetHttpContext() {
      try {
        // Any exception is mapped to null, which makes the constructor treat the call as having no
        // HTTP context.
        return httpCtx ?? GetHttpContextBase();
      } catch {
        return null;
      }
    }

    /// <summary>
    /// The public constructors all funnel into the two-argument constructor below, with null
    /// standing for "no container" or "no explicit key".
    /// </summary>
    public Tsyshcecommerce() : this(null, null) { }

    public Tsyshcecommerce(string rtk) : this(null, rtk) { }

    public Tsyshcecommerce(System.ComponentModel.IContainer container) : this(container, null) { }

    /// <summary>
    /// True once licensing has succeeded; each operation method checks it and calls
    /// ValidateRuntimeKey only while it is false.
    /// </summary>
    private bool rtk_pass = false;

    /// <summary>
    /// Order matters: the engine is created and filled before licensing runs, so the license check
    /// can use an initialized instance.
    /// </summary>
    public Tsyshcecommerce(System.ComponentModel.IContainer container, string rtk) {
      if (container != null) {
        // Registering with the container lets the container dispose this component along with its
        // other components.
        container.Add(this);
      }
      // An EngineException thrown here is dropped, skipping the remaining initial values;
      // construction still continues to the license checks.
      try {
        syncObj = new object();
        // The engine gets this component as its error sink, which is how engine callbacks reach
        // the Fire methods, plus the shared lock object.
        obj = new PaymentGateway.EcommerceRequest(this, syncObj);
        // Initial values: Timeout 30 matches its DefaultValue(30) attribute, and the rest are
        // zero, empty strings or false.
        obj.SetCaptureMode(0);
        ((PaymentGateway.TransactionRequest)obj).SetResponseNumber(0);
        obj.SetProcessingCode(0);
        obj.SetUserName("");
        obj.SetRawRequest("");
        obj.SetMerchantId("");
        obj.SetGoodsIndicator(0);
        obj.SetShipToName("");
        ((PaymentGateway.GatewayClient2)obj).SetTerminalId("");
        ((PaymentGateway.GatewayClient2)obj).SetUserName("");
        obj.SetIsRepeat(false);
        ((PaymentGateway.GatewayClient2)obj).SetRoutingId("");
        obj.SetTimeout(30);
        obj.SetDeveloperId("");
        obj.SetRawResponse("");
        obj.SetTransactionNumber(0);
        obj.SetResponseNumber(0);
      } catch (PaymentGateway.EngineException _e) {
      }
      // runtime license validation
      if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
        // An already-verified license skips every other branch, including storing an explicitly
        // passed key.
        rtk_pass = true;
        return;
      }
      // An explicit key is cached first and rtk_pass is set only after ValidateRuntimeKey returns.
      if (rtk != null) {
        this.rtk = rtk;
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      } else if (GetHttpContext() != null &&
                 System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
        // The global LicenseManager context is swapped only under a type-wide lock, so concurrent
        // constructors cannot interleave their swaps.
        lock (typeof(System.ComponentModel.LicenseManager)) {
          // The previous context is kept so the finally block can restore it for the rest of the
          // process.
          System.ComponentModel.LicenseContext old = System.ComponentModel.LicenseManager.CurrentContext;
          try {
            System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            // LockContext stops other code from replacing CurrentContext while Validate runs.
            System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
            // In this branch any exception from Validate is swallowed and the returned License is
            // not kept, so lob stays null and rtk_pass stays false.
            System.ComponentModel.LicenseManager.Validate(typeof(Tsyshcecommerce), this);
          } catch (Exception ex) {
          } finally {
            // Unlock comes before the restore because LicenseManager refuses to change
            // CurrentContext while it is locked.
            System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
            System.ComponentModel.LicenseManager.CurrentContext = old;
          }
        }
      } else {
        // Validate throws LicenseException when no valid license is found; on success the grant is
        // kept in lob for MyDispose, while rtk_pass stays false so the first operation still calls
        // ValidateRuntimeKey.
        lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsyshcecommerce), this);
      }
    }
    #endregion
    #region Safe Invoke Methods
    /// <summary>
    /// SyncRoot gets or sets an object used to synchronize
    /// access to this TSYSHCECommerce component.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	Description("Gets or sets an object that can be used to synchronize access to this component.")]
    public object SyncRoot {
      // Both accessors forward to the engine, so the lock object is owned by the engine.
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }
    #endregion
    #region Event Firing Methods

    [
    EditorBrowsable(EditorBrowsableState.Never)
    ]
    public void FireError(int errorCode, string description) {
      if (errorHandler != null) {
        TsyshcecommerceErrorEventArgs e = new TsyshcecommerceErrorEventArgs();
        e.Charset = obj.GetCharset();
        e._ErrorCode = errorCode;
        e._Description = description;
        try {
          // Handlers are marshalled only when a control is set and reports that the current thread
          // is not its own.
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              // The wait loop polls IsCompleted with ThreadWaiter.Wait on syncObj every 10 ms,
              // then EndInvoke rethrows any exception the handler raised on the control's thread.
              IAsyncResult r = invoker.BeginInvoke(errorHandler, new object[] { this, e});
              while (!r.IsCompleted) {
                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(r);
            }
          } else errorHandler(this, e);
        }
        catch (System.Exception e_) {
          // A handler exception becomes an EngineException with code -1 and an "External
          // application error: " prefix, and goes to the engine instead of propagating to the
          // caller.
          PaymentGateway.EngineException ex_ = new PaymentGateway.EngineException(e_, -1, "External application error: " + e_.Message);
          obj.ReportError(ex_);
        }
      }
    }

    [
    EditorBrowsable(EditorBrowsableState.Never)
    ]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
      if (sslServerAuthenticationHandler != null) {
        TsyshcecommerceSSLServerAuthenticationEventArgs e = new TsyshcecommerceSSLServerAuthenticationEventArgs();
        e.Charset = obj.GetCharset();
        e._CertEncodedB = certEncoded;
        e._CertSubject = certSubject;
        e._CertIssuer = certIssuer;
        e._Status = status;
        // Only index 0 is read, so accept must hold at least one element or this line throws.
        e._Accept = accept[0];
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult r = invoker.BeginInvoke(sslServerAuthenticationHandler, new object[] { this, e});
              while (!r.IsCompleted) {
                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(r);
            }
          } else sslServerAuthenticationHandler(this, e);
        }
        catch (System.Exception e_) {
          PaymentGateway.EngineException ex_ = new PaymentGateway.EngineException(e_, -1, "External application error: " + e_.Message);
          // When the certificate handler throws, the error handler is invoked directly with the
          // wrapped code and description, not through the control and without a Charset, before
          // the error is reported to the engine.
          if (errorHandler != null) {
            TsyshcecommerceErrorEventArgs e2 = new TsyshcecommerceErrorEventArgs();
            e2._ErrorCode = ex_.GetCode();
            e2._Description = ex_.GetDescription();
            errorHandler(this, e2);
          }
          obj.ReportError(ex_);
        }
        // Written back even when the handler threw, so whatever the handler set before failing
        // still takes effect.
        accept[0] = e._Accept;
      }
    }

    [
    EditorBrowsable(EditorBrowsableState.Never)
    ]
    public void FireSSLStatus(string message) {
      if (sslStatusHandler != null) {
        TsyshcecommerceSSLStatusEventArgs e = new TsyshcecommerceSSLStatusEventArgs();
        e.Charset = obj.GetCharset();
        e._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult r = invoker.BeginInvoke(sslStatusHandler, new object[] { this, e});
              while (!r.IsCompleted) {
                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(r);
            }
          } else sslStatusHandler(this, e);
        }
        catch (System.Exception e_) {
          PaymentGateway.EngineException ex_ = new PaymentGateway.EngineException(e_, -1, "External application error: " + e_.Message);
          // The error handler is called directly with the wrapped details before the engine
          // receives the error.
          if (errorHandler != null) {
            TsyshcecommerceErrorEventArgs e2 = new TsyshcecommerceErrorEventArgs();
            e2._ErrorCode = ex_.GetCode();
            e2._Description = ex_.GetDescription();
            errorHandler(this, e2);
          }
          obj.ReportError(ex_);
        }
      }
    }
    #endregion
    #region Public Events
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError {
      // Synchronized accessors lock this instance, so concurrent subscriptions cannot lose one
      // another's delegates during Combine or Remove.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { errorHandler = (OnErrorHandler)System.Delegate.Combine(errorHandler, value); }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { errorHandler = (OnErrorHandler)System.Delegate.Remove(errorHandler, value); }
    }

    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
      // Same synchronized combine and remove pattern as OnError.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { sslServerAuthenticationHandler = (OnSSLServerAuthenticationHandler)System.Delegate.Combine(sslServerAuthenticationHandler, value); }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { sslServerAuthenticationHandler = (OnSSLServerAuthenticationHandler)System.Delegate.Remove(sslServerAuthenticationHandler, value); }
    }

    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus {
      // Same synchronized combine and remove pattern as OnError.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { sslStatusHandler = (OnSSLStatusHandler)System.Delegate.Combine(sslStatusHandler, value); }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { sslStatusHandler = (OnSSLStatusHandler)System.Delegate.Remove(sslStatusHandler, value); }
    }
    #endregion
    #region Conditional Serialization

    /// <summary>
    /// If set to a valid Control, all event calls are synchronized through it.
    /// </summary>
    [Browsable(true), DefaultValue(null),
	Description("If set to a valid Control, all event calls are synchronized through it.")]
    public Control InvokeThrough {
      // Setting null turns marshalling off, so later events run on the firing thread.
      get { return invoker; }
      set { invoker = value; }
    }
    #endregion
    #region Public Methods

    [Category("TSYSHCECommerce")]
    [Browsable(false)]
    [Description("Contains the customer's credit card information.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CCCard Card {
      // Each read wraps the engine's current card data in a new CCCard, so changes to the returned
      // object reach the engine only through that wrapper's own forwarding; a null engine value
      // yields null.
      get {
        try {
          PaymentGateway.CardData2 _val = obj.GetCardData();
          return (_val != null) ? new CCCard(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          // Null is passed through to the engine; otherwise the wrapper's underlying engine data
          // is handed over via Unwrap.
          obj.SetCardData((value != null) ? value.Unwrap() : null);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Designer serialization hook; it reads Card, so an engine failure surfaces here as
    /// InPayDirectTsyshcecommerceException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeCard() { return !(Card == null); }

    [Category("TSYSHCECommerce")]
    [Browsable(true)]
    [Description("Level2 Corporate Purchasing Card data.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public TSYSHCLevel2 Level2 {
      // Same pattern as Card, with TSYSHCLevel2 wrapping the engine's Level2Data2 value.
      get {
        try {
          PaymentGateway.Level2Data2 _val = obj.GetAccountData();
          return (_val != null) ? new TSYSHCLevel2(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetAccountData((value != null) ? value.Unwrap() : null);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeLevel2() { return !(Level2 == null); }

    [Category("TSYSHCECommerce")]
    [Browsable(true)]
    [Description("Contains the response to an authorization request.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [ReadOnly(true)]
    public TSYSHCResponse Response {
      // Read-only: there is no setter, and the designer never serializes it because its
      // ShouldSerialize method returns false.
      get {
        try {
          PaymentGateway.ResponseData _val = obj.GetMerchantId();
          return (_val != null) ? new TSYSHCResponse(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeResponse() { return false; }

    [Category("TSYSHCECommerce")]
    [Browsable(true)]
    [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
    public Certificate SSLAcceptServerCert {
      // The certificate wrapper is rebuilt on every read, and a null engine value comes back as
      // null.
      get {
        try {
          PaymentGateway.CertificateData _val = obj.GetSSLAcceptServerCert();
          return (_val != null) ? new Certificate(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          // Setting null forwards null to the engine.
          obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : null);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() { return !(SSLAcceptServerCert == null); }

    [Category("TSYSHCECommerce")]
    [Browsable(true)]
    [Description("The certificate to be used during SSL negotiation.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
    public Certificate SSLCert {
      // Same get and set pattern as SSLAcceptServerCert.
      get {
        try {
          PaymentGateway.CertificateData _val = obj.GetSSLCert();
          return (_val != null) ? new Certificate(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetSSLCert((value != null) ? value.Unwrap() : null);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() { return !(SSLCert == null); }

    [Category("TSYSHCECommerce")]
    [Browsable(true)]
    [Description("The server certificate for the last established connection.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [ReadOnly(true)]
    public Certificate SSLServerCert {
      // Read-only, like Response, and excluded from designer serialization.
      get {
        try {
          PaymentGateway.CertificateData _val = obj.GetSSLServerCert();
          return (_val != null) ? new Certificate(_val) : null;
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() { return false; }

    /// <summary>
    /// The capture mode to be used when performing an authorization or adjustment.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(TsyshcecommerceCaptureModes.cmNormal),
	Description("The capture mode to be used when performing an authorization or adjustment.")]
    public TsyshcecommerceCaptureModes CaptureMode {
      // The engine integer is cast to the enum without a range check, so an undefined engine value
      // comes back as an unnamed enum value.
      get {
        try {
          return (TsyshcecommerceCaptureModes)obj.GetCaptureMode();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          // The enum is sent to the engine as its underlying integer.
          obj.SetCaptureMode((int)value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The total number of installment payments.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(0),
	Description("The total number of installment payments.")]
    public int ClearingSequenceCount {
      get {
        try {
          // The getter and the setter reach the engine through different accessor names.
          return obj.GetResponseNumber();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          ((PaymentGateway.TransactionRequest)obj).SetResponseNumber(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The payment number of the total number of installment payments.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(0),
	Description("The payment number of the total number of installment payments.")]
    public int ClearingSequenceNumber {
      get {
        try {
          // The raw integer is returned and passed on with no range check here.
          return obj.GetProcessingCode();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetProcessingCode(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The customer's billing address.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("The customer's billing address.")]
    public string CustomerAddress {
      get {
        try {
          // The getter and the setter use different engine accessors; null handling is left to the
          // engine.
          return obj.GetLanguage();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetUserName(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Customer's zip code (or postal code if outside of the USA).
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("Customer's zip code (or postal code if outside of the USA).")]
    public string CustomerZip {
      get {
        try {
          // The getter goes through the TransactionRequest view of the engine, while the setter
          // calls the engine directly.
          return ((PaymentGateway.TransactionRequest)obj).GetMerchantNumber();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetRawRequest(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The unique GenKey value used to identify a POS device.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("The unique GenKey value used to identify a POS device.")]
    public string GenKey {
      get {
        try {
          // The getter goes through the GatewayClient2 view of the engine, while the setter calls
          // the engine directly.
          return ((PaymentGateway.GatewayClient2)obj).GetMerchantId();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetMerchantId(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Used to identify the type of goods purchased over the Internet.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(TsyshcecommerceGoodsIndicators.tgiNotUsed),
	Description("Used to identify the type of goods purchased over the Internet.")]
    public TsyshcecommerceGoodsIndicators GoodsIndicator {
      get {
        try {
          // Cast without a range check, the same way CaptureMode is.
          return (TsyshcecommerceGoodsIndicators)obj.GetGoodsIndicator();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetGoodsIndicator((int)value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Invoice number for the purchase.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("Invoice number for the purchase.")]
    public string InvoiceNumber {
      get {
        try {
          // The getter and the setter use the same engine accessor pair.
          return obj.GetShipToName();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetShipToName(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Classifies a merchant by the type of store.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("Classifies a merchant by the type of store.")]
    public string MerchantCategoryCode {
      get {
        try {
          // Both directions go through the GatewayClient2 view of the engine.
          return ((PaymentGateway.GatewayClient2)obj).GetTerminalId();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          ((PaymentGateway.GatewayClient2)obj).SetTerminalId(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The unique ID that associates the POS device with the merchant account.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("The unique ID that associates the POS device with the merchant account.")]
    public string MerchantId {
      get {
        try {
          // Both directions go through the GatewayClient2 view of the engine.
          return ((PaymentGateway.GatewayClient2)obj).GetUserName();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          ((PaymentGateway.GatewayClient2)obj).SetUserName(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Indicates whether a transaction is a repeat of a previous transaction attempt.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(false),
	Description("Indicates whether a transaction is a repeat of a previous transaction attempt.")]
    public bool RepeatIndicator {
      get {
        try {
          // The boolean is forwarded unchanged in both directions.
          return obj.GetIsRepeat();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetIsRepeat(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The Routing ID assigned to the merchant by TSYS.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("The Routing ID assigned to the merchant by TSYS.")]
    public string RoutingId {
      get {
        try {
          // The getter calls the engine directly, while the setter goes through the GatewayClient2
          // view.
          return obj.GetRoutingId();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          ((PaymentGateway.GatewayClient2)obj).SetRoutingId(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// A timeout for the component.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(30),
	Description("A timeout for the component.")]
    public int Timeout {
      get {
        try {
          // Read through the ITimeoutSettings view; the constructor starts it at 30, which matches
          // DefaultValue(30).
          return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetTimeout(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Purchase amount to be authorized.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("Purchase amount to be authorized.")]
    public string TransactionAmount {
      get {
        try {
          // Kept as a string, so no numeric parsing or rounding happens here; the engine receives
          // the text as given.
          return obj.GetDeveloperId();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetDeveloperId(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Soft (Dynamic) Descriptor.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(""),
	Description("Soft (Dynamic) Descriptor.")]
    public string TransactionDesc {
      get {
        try {
          // The getter and the setter use different engine accessors.
          return obj.GetCustomerReference();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetRawResponse(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// Sequence number of this transaction.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(0),
	Description("Sequence number of this transaction.")]
    public int TransactionNumber {
      get {
        try {
          // The getter uses the TransactionRequest view, while the setter calls the engine
          // directly.
          return ((PaymentGateway.TransactionRequest)obj).GetTransactionNumber();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetTransactionNumber(value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }

    /// <summary>
    /// The type of e-commerce transaction.
    /// </summary>
    [Category("TSYSHCECommerce"), Browsable(true), DefaultValue(TsyshcecommerceTransactionTypes.dmtECommerce),
	Description("The type of e-commerce transaction.")]
    public TsyshcecommerceTransactionTypes TransactionType {
      get {
        try {
          // The engine value is cast to the enum without a range check, and the setter sends the
          // enum's integer.
          return (TsyshcecommerceTransactionTypes)obj.GetUserName();
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
      set {
        try {
          obj.SetResponseNumber((int)value);
        } catch (PaymentGateway.EngineException _ex) {
          throw new InPayDirectTsyshcecommerceException(_ex);
        }
      }
    }
    /// <summary>
    /// Like every operation below, it validates the cached key once if the constructor left
    /// rtk_pass false, then forwards to the engine and rethrows EngineException as
    /// InPayDirectTsyshcecommerceException.
    /// </summary>
    public void AuthenticateCard() {
      if (!rtk_pass) {
        // rtk may be null here when no key was passed or assigned; the result then depends on
        // ValidateRuntimeKey.
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitRefund();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    public void BillPayment() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        // The engine call's result is discarded; only its side effects and any exception matter.
        obj.GetTransactionNumber();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// The license check runs before the special case below, so even the "NodeID" query needs a
    /// passing license.
    /// </summary>
    public string Config(string configurationString) {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      // Matched exactly and case-sensitively; only this string is answered locally, and every
      // other configuration string is forwarded to the engine.
      if (configurationString == "NodeID") return PaymentGateway.ConfigDefaults.GetNodeId();
      try {
        return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// It uses the same lazy license check and exception wrapping as AuthenticateCard.
    /// </summary>
    public void Credit() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitCompletion();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// The three strings are passed to the engine unchanged and in the same order.
    /// </summary>
    public void Force(string approvalCode, string transactionDate, string transactionTime) {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitVoidWithReference(approvalCode, transactionDate, transactionTime);
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// Interrupt also requires a passing license before it reaches the engine.
    /// </summary>
    public void Interrupt() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.Interrupt();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// Reset applies the same lazy license check before forwarding to the engine.
    /// </summary>
    public void Reset() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.Reset();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// Sale applies the same lazy license check and exception wrapping as the other operations.
    /// </summary>
    public void Sale() {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitSale();
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }

    /// <summary>
    /// Both arguments are forwarded to the engine unchanged and in the same order.
    /// </summary>
    public void VoidTransaction(string retrievalNumber, string originalAmount) {
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(79, typeof(Tsyshcecommerce), rtk);
        rtk_pass = true;
      }
      try {
        obj.SubmitReferencedReturn(retrievalNumber, originalAmount);
      } catch (PaymentGateway.EngineException _ex) {
        throw new InPayDirectTsyshcecommerceException(_ex);
      }
    }
    #endregion
  }
}
