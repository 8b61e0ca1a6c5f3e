/*
 * Exposes a debit card transaction engine (a BillPaymentTransaction held in obj) as a Windows
 * Forms component that can be dropped on a designer. The constructor builds the engine, seeds its
 * settings with empty strings or defaults, and then runs the license check. Each property forwards
 * its get and set to the engine and converts EngineException into InPayDirectFdmsrcdebitException.
 * Each action method first passes a one-time runtime key gate and then calls a single engine
 * operation. The engine receives this instance at construction, and the public Fire methods raise
 * the events, either directly or marshaled through InvokeThrough while holding the shared syncObj.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Design;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// LicenseManager.Validate looks up the provider named here, FdmsrcdebitExtraValues, for both
  /// license paths in the constructor. DefaultEvent makes the designer wire OnStatus when the
  /// component is double-clicked.
  /// </summary>
  [LicenseProviderAttribute(typeof(FdmsrcdebitExtraValues))]
  [DefaultEvent("OnStatus")]
  public class Fdmsrcdebit : System.ComponentModel.Component, BillPaymentEvents, IConfigurable  {
    /// <summary>
    /// Key passed to LicenseManager.LockContext and UnlockContext. Unlock only succeeds with the
    /// same object that locked, so it is static and read-only, and all instances share it.
    /// </summary>
    private static readonly object licenseManagerLock = new object();

    /// <summary>
    /// The engine behind every property, event argument charset and action method. It is created
    /// once in the constructor and disposed in MyDispose.
    /// </summary>
    private BillPaymentTransaction obj;
    /// <summary>
    /// Lock shared with the engine, which receives it in its constructor. A Fire method holds it
    /// for the whole time a marshaled handler is pending on the control's thread.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// Runtime key. It stays null until it is passed to the constructor, assigned through
    /// RuntimeLicense, or generated lazily by RuntimeLicense's getter. A null value is still handed
    /// to ValidateRuntimeKey by the action methods.
    /// </summary>
    private string rtk = null;
    /// <summary>
    /// Becomes true once a license check has succeeded, so the gate at the top of every action
    /// method runs ValidateRuntimeKey at most once per instance after success.
    /// </summary>
    private bool rtk_pass = false;

    private static object httpCtx = null;
    private static Object GetHttpContextBase() {
      return null;
    }
    /// <summary>
    /// Returns httpCtx when it is non-null, otherwise GetHttpContextBase's result, which is null.
    /// Any exception also gives null. With httpCtx null, the constructor therefore takes the plain
    /// LicenseManager.Validate branch.
    /// </summary>
    private static Object GetHttpContext() {
      try {
        object cur;
        // Reads the static field into a local once, so the null test and the returned value are
        // the same object even if another thread changes the field in between.
        if ((cur = httpCtx) != null) return cur;
        return GetHttpContextBase();
      }
      catch {
        return null;
      }
    }

    /// <summary>
    /// License object returned by LicenseManager.Validate in the non-web path. It is kept only so
    /// MyDispose can dispose it, and it stays null on the other license paths.
    /// </summary>
    private License lob = null;

    /// <summary>
    /// All three shorter constructors forward to the container-and-key constructor, passing null
    /// for whichever argument they lack.
    /// </summary>
    public Fdmsrcdebit() : this(null, null) {
    }

    public Fdmsrcdebit(string rtk) : this(null, rtk) {
    }

    public Fdmsrcdebit(System.ComponentModel.IContainer container) : this(container, null) {
    }

    public Fdmsrcdebit(System.ComponentModel.IContainer container, string rtk) {
      // Adding to the container means the container disposes this component, and with it the
      // engine, when the container itself is disposed.
      if (container != null) {  container.Add(this); }
      // The whole seeding sequence sits in one try that silently swallows EngineException. If one
      // setter throws, every setter after it is skipped and keeps the engine's own initial value,
      // and construction still continues to the license check.
      try { syncObj = new object(); obj = new BillPaymentTransaction(this, syncObj);
      ((IMerchantSettings)obj).SetAppId("");
      obj.SetCashBack("");
      obj.SetDeviceId("");
      obj.SetEmvData("");
      // ReadTransactionField is called here without a cast and again below through the
      // FdmsTransaction cast. EncryptedPIN's setter uses this uncast form and TransactionNumber's
      // setter uses the cast form, so this seeds each property's storage path with an empty
      // string.
      obj.ReadTransactionField("");
      obj.SetGroupId("");
      obj.SetIndustryType(0);
      obj.SetDebitKsn("");
      obj.SetTerminalCardCapabilityText("");
      obj.SetTerminalId("");
      obj.SetOrderNumber("");
      obj.SetReferenceNumber("");
      obj.SetReversalKind(0);
      obj.SetReversalReason(0);
      obj.SetStan("");
      // The seed of 30 matches Timeout's DefaultValue attribute. The designer therefore omits
      // Timeout from generated code until it is changed.
      obj.SetTimeout(30);
      obj.SetTppIdParts("");
      obj.SetTransactionAmount("");
      ((FdmsTransaction)obj).ReadTransactionField("");
      // This seed equals URL's DefaultValue attribute, so an unchanged URL is not written by the
      // designer.
      obj.SetUrl("https://staging1.datawire.net/sd/");
      obj.SetVisaParts(""); } catch (EngineException) {  }
      // The license is decided in this order: an engine-wide verification wins, then an explicit
      // runtime key, then LicenseManager. rtk_pass is set on the key path only if
      // ValidateRuntimeKey returns without throwing. On both LicenseManager paths it stays false,
      // so the first action method performs the runtime key check.
      if (IEngineAccess.IsLicenseVerified()) {
        rtk_pass = true;
      }
      else if (rtk != null) {
        this.rtk = rtk;        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);        rtk_pass = true;
      }
      else {
        // The web-runtime branch runs only when an HTTP context is found and LicenseManager
        // reports runtime usage. It validates against a fresh RuntimeLicenseContext and ignores
        // any failure, leaving lob null.
        if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
          // CurrentContext is process-wide, so this lock serializes the swap-validate-restore
          // sequence across threads and instances that use the same pattern.
          lock (typeof(LicenseManager)) {
            LicenseContext licenseContext = LicenseManager.CurrentContext;
            try {
              LicenseManager.CurrentContext = new RuntimeLicenseContext();
              LicenseManager.LockContext(licenseManagerLock);
              LicenseManager.Validate(typeof(Fdmsrcdebit), this);
            }
            catch(System.Exception) {           
            }
            finally {
              // The context is unlocked before it is restored, because LicenseManager refuses to
              // change CurrentContext while the context is locked. Reversing these two lines would
              // make the restore throw and leave the temporary context in place.
              LicenseManager.UnlockContext(licenseManagerLock);
              LicenseManager.CurrentContext = licenseContext;
            }
          }
        }
        else {
          // In design mode or outside a web context, LicenseManager.Validate throws
          // LicenseException when no valid license exists, so construction fails. On success, the
          // returned license is kept for disposal.
          this.lob = LicenseManager.Validate(typeof(Fdmsrcdebit), this);
        }
      }
    }

    /// <summary>
    /// Releases the license first and then the engine. lob is cleared so a repeated call skips it,
    /// while obj is left assigned and its Dispose is called on every invocation.
    /// </summary>
    void MyDispose() {
      if (this.lob != null) {
        this.lob.Dispose();
        this.lob = null;
      }
      if (obj != null)
        obj.Dispose();
    }

    [BrowsableAttribute(false)]
    [DefaultValueAttribute("")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("Runtime license key (derived automatically from the development license).")]
    [CategoryAttribute("FDMSRcDebit")]
    public string RuntimeLicense {
      get {
        if (rtk == null || rtk.Length <= 0) { try { int len = 0;          rtk = LicenseHelper.GetRuntimeKey(31, typeof(Fdmsrcdebit), ref len); } catch (Exception) { } }        return rtk == null ? "" : rtk;
      }
      set {
        if (value != null && value.Length > 0) {
          this.rtk = value;
        }
        if (value == "-") {
          this.rtk = null;
        }
      }
    }

    /// <summary>
    /// MyDispose runs inside try so that base.Dispose, which removes the component from its site
    /// and raises Disposed, still runs if releasing the license or engine throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      }
      finally {
        base.Dispose(disposing);
      }
    }

    [DefaultValueAttribute("Direct Payment Integrator V6 - www.vendor.example")]
    [Editor(typeof(AboutFdmsrcdebitTypeEditor), typeof(UITypeEditor))]
    [ParenthesizePropertyName(true)]
    [DescriptionAttribute("Information about the component. Click to visit the product web page.")]
    public string About {
      get {
        return "Direct Payment Integrator V6 [Build 6160]";
      }
      set { }
    }

    #region OnConnected Event

    /// <summary>
    /// Handler signature for OnConnected. The args carry the status code and description passed to
    /// FireConnected.
    /// </summary>
    public delegate void OnConnectedHandler(object sender, FdmsrcdebitConnectedEventArgs e);
    private OnConnectedHandler m_OnConnected;
    [Description("Fired immediately after a connection completes (or fails).")]
    public event OnConnectedHandler OnConnected {

      // Synchronized makes the accessor lock the component instance, so concurrent subscribe and
      // unsubscribe calls cannot lose a handler from the multicast delegate. Every event in this
      // class repeats the same add/remove pattern.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnConnected += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnConnected -= value;
      }
    }

    #endregion

    #region OnDataPacketIn Event

    /// <summary>
    /// Handler type for OnDataPacketIn. Its args carry the raw bytes given to FireDataPacketIn.
    /// </summary>
    public delegate void OnDataPacketInHandler(object sender, FdmsrcdebitDataPacketInEventArgs e);
    private OnDataPacketInHandler m_OnDataPacketIn;
    [Description("Fired when receiving a data packet from the transaction server.")]
    public event OnDataPacketInHandler OnDataPacketIn {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnDataPacketIn += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnDataPacketIn -= value;
      }
    }

    #endregion

    #region OnDataPacketOut Event

    /// <summary>
    /// Handler type for OnDataPacketOut. Its args carry the raw bytes given to FireDataPacketOut.
    /// </summary>
    public delegate void OnDataPacketOutHandler(object sender, FdmsrcdebitDataPacketOutEventArgs e);
    private OnDataPacketOutHandler m_OnDataPacketOut;
    [Description("Fired when sending a data packet to the transaction server.")]
    public event OnDataPacketOutHandler OnDataPacketOut {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnDataPacketOut += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnDataPacketOut -= value;
      }
    }

    #endregion

    #region OnDisconnected Event

    public delegate void OnDisconnectedHandler(object sender, FdmsrcdebitDisconnectedEventArgs e);
    private OnDisconnectedHandler m_OnDisconnected;
    [Description("Fired when a connection is closed.")]
    public event OnDisconnectedHandler OnDisconnected {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnDisconnected += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnDisconnected -= value;
      }
    }

    #endregion

    #region OnError Event

    /// <summary>
    /// Handler type for OnError. Besides FireError, every other Fire method also uses OnError to
    /// report an exception thrown by its own handler.
    /// </summary>
    public delegate void OnErrorHandler(object sender, FdmsrcdebitErrorEventArgs e);
    private OnErrorHandler m_OnError;
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnError += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnError -= value;
      }
    }

    #endregion

    #region OnSSLServerAuthentication Event

    /// <summary>
    /// Handler type for OnSSLServerAuthentication. Its args hold the certificate data and an accept
    /// flag that is copied back to the caller after the handler runs.
    /// </summary>
    public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsrcdebitSSLServerAuthenticationEventArgs e);
    private OnSSLServerAuthenticationHandler m_OnSSLServerAuthentication;
    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnSSLServerAuthentication += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnSSLServerAuthentication -= value;
      }
    }

    #endregion

    #region OnSSLStatus Event

    public delegate void OnSSLStatusHandler(object sender, FdmsrcdebitSSLStatusEventArgs e);
    private OnSSLStatusHandler m_OnSSLStatus;
    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnSSLStatus += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnSSLStatus -= value;
      }
    }

    #endregion

    #region OnStatus Event

    public delegate void OnStatusHandler(object sender, FdmsrcdebitStatusEventArgs e);
    private OnStatusHandler m_OnStatus;
    [Description("Shows the progress of the FDMS/Datawire connection.")]
    public event OnStatusHandler OnStatus {

      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        m_OnStatus += value;
      }


      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        m_OnStatus -= value;
      }
    }

    #endregion

    /// <summary>
    /// When this holds a Control and the firing thread is not that control's UI thread
    /// (InvokeRequired is true), each Fire method runs its handler on the control's thread. When it
    /// is null, or the event is already raised on that thread, handlers run directly on the
    /// caller's thread.
    /// </summary>
    [BrowsableAttribute(true)]
    [DefaultValueAttribute(null)]
    [DescriptionAttribute("If set to a valid Control, all event calls are synchronized through it.")]
    public System.Windows.Forms.Control InvokeThrough {
      get {
        return this.invoker;
      }
      set {
        this.invoker = value;
      }
    }
    private Control invoker = null;

    #region SyncObj
    /// <summary>
    /// Reads and writes go straight to the engine's GetSyncRoot and SetSyncRoot. This property does
    /// not expose the private syncObj field.
    /// </summary>
    [BrowsableAttribute(false)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    [DescriptionAttribute("Gets or sets an object that can be used to synchronize access to this component.")]
    public object SyncRoot {
      get {
        return ((IEngineAccess)obj).GetSyncRoot();
      }
      set {
        obj.SetSyncRoot(value);
      }
    }
    #endregion SyncObj

    
    /// <summary>
    /// Every Fire method follows this shape. If nobody subscribed, nothing is built. Otherwise it
    /// fills the args with the engine's charset and the given values, then invokes the handler
    /// directly or through InvokeThrough. Any exception from the handler is converted into an
    /// EngineException with code -1, shown to OnError, and then passed to the engine's ReportError
    /// instead of escaping to the caller.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireConnected(int statusCode, string description)
    {
      if (m_OnConnected != null) {
        FdmsrcdebitConnectedEventArgs e = new FdmsrcdebitConnectedEventArgs();
        e.Charset = obj.GetCharset();
        e._StatusCode = statusCode;
        e._Description = description;
        try {
          // InvokeRequired is checked on each call, so the same component can fire from worker
          // threads (marshaled) and from the UI thread (direct) without deadlocking on itself.
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              // BeginInvoke queues the handler on the control's thread, and the loop below keeps
              // this thread inside the syncObj lock until the handler has finished. The event is
              // therefore synchronous for the engine, and the handler's changes to e are visible
              // when this method returns.
              IAsyncResult ar = invoker.BeginInvoke(m_OnConnected, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnConnected(this, e);
          }
        }
        catch(System.Exception e2) {
          // The handler's exception is wrapped with code -1 and its message prefixed. OnError is
          // then raised directly on this thread without marshaling, even when InvokeThrough is
          // set.
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          // The engine is told of the handler failure even when OnError has no subscribers. What
          // it does with the error is decided inside the engine.
          obj.ReportError(ex2);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireDataPacketIn(byte[] dataPacket)
    {
      if (m_OnDataPacketIn != null) {
        FdmsrcdebitDataPacketInEventArgs e = new FdmsrcdebitDataPacketInEventArgs();
        e.Charset = obj.GetCharset();
        // The byte array is stored as given, not copied here, so the handler sees the same array
        // instance the engine passed in.
        e._DataPacketB = dataPacket;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnDataPacketIn, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnDataPacketIn(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireDataPacketOut(byte[] dataPacket)
    {
      if (m_OnDataPacketOut != null) {
        FdmsrcdebitDataPacketOutEventArgs e = new FdmsrcdebitDataPacketOutEventArgs();
        e.Charset = obj.GetCharset();
        // As with incoming packets, the outgoing byte array is handed to the args unchanged, so
        // the handler sees the same array instance.
        e._DataPacketB = dataPacket;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnDataPacketOut, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnDataPacketOut(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireDisconnected(int statusCode, string description)
    {
      if (m_OnDisconnected != null) {
        // Mirrors FireConnected: the status code and description from the engine go into the args,
        // and the handler may run on InvokeThrough's thread.
        FdmsrcdebitDisconnectedEventArgs e = new FdmsrcdebitDisconnectedEventArgs();
        e.Charset = obj.GetCharset();
        e._StatusCode = statusCode;
        e._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnDisconnected, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnDisconnected(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
      }
    }

    /// <summary>
    /// Unlike the other Fire methods, an exception from an OnError handler is not fed back into
    /// OnError, which would call the failing handler again. It goes only to the engine's
    /// ReportError.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description)
    {
      if (m_OnError != null) {
        FdmsrcdebitErrorEventArgs e = new FdmsrcdebitErrorEventArgs();
        e.Charset = obj.GetCharset();
        e._ErrorCode = errorCode;
        e._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnError, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnError(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          obj.ReportError(ex2);
        }
      }
    }

    /// <summary>
    /// accept works as a one-element in/out flag. Its value seeds the args, the handler may change
    /// the args' accept value, and the result is written back into accept[0] for the engine to
    /// read.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept)
    {
      if (m_OnSSLServerAuthentication != null) {
        FdmsrcdebitSSLServerAuthenticationEventArgs e = new FdmsrcdebitSSLServerAuthenticationEventArgs();
        e.Charset = obj.GetCharset();
        e._CertEncodedB = certEncoded;
        e._CertSubject = certSubject;
        e._CertIssuer = certIssuer;
        e._Status = status;
        // accept must be non-null with at least one element. This read sits outside the try, so a
        // null or empty array throws straight to the caller instead of being reported.
        e._Accept = accept[0];
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnSSLServerAuthentication, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnSSLServerAuthentication(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
        // The write-back is outside the try, so it also runs after a handler exception. Whatever
        // accept value the args held when the handler threw is what the engine receives.
        accept[0] = e._Accept;
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireSSLStatus(string message)
    {
      if (m_OnSSLStatus != null) {
        FdmsrcdebitSSLStatusEventArgs e = new FdmsrcdebitSSLStatusEventArgs();
        e.Charset = obj.GetCharset();
        // Only the message text is passed. As with every Fire method, nothing is built when no
        // handler is attached.
        e._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnSSLStatus, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnSSLStatus(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public void FireStatus(string message)
    {
      if (m_OnStatus != null) {
        FdmsrcdebitStatusEventArgs e = new FdmsrcdebitStatusEventArgs();
        e.Charset = obj.GetCharset();
        // OnStatus is the DefaultEvent. It is raised the same way as OnSSLStatus, carrying a
        // single message string.
        e._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(m_OnStatus, new object[]{ this, e });
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            m_OnStatus(this, e);
          }
        }
        catch(System.Exception e2) {
          EngineException ex2 = new EngineException(e2, -1, "External application error: " + e2.Message);
          if (m_OnError != null)
          {
            FdmsrcdebitErrorEventArgs e3 = new FdmsrcdebitErrorEventArgs();
            e3._ErrorCode = ex2.GetCode();
            e3._Description = ex2.GetDescription();
            m_OnError(this, e3);
          }
          obj.ReportError(ex2);
        }
      }
    }


    /// <summary>
    /// Each read wraps the engine's card data in a new CCCard, so two reads give different wrapper
    /// objects, and null means the engine holds no card. The setter passes the unwrapped engine
    /// data, or null to clear it. Like every property here, only EngineException is converted.
    /// Other exceptions pass through unchanged.
    /// </summary>
    [BrowsableAttribute(false)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    [DescriptionAttribute("Contains the customer's credit card information.")]
    [CategoryAttribute("FDMSRcDebit")]
    public CCCard Card {
      get {
        try {
          CardData2 val = ((GatewayTransaction)obj).GetCardData();
          return val == null ? null : new CCCard(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetCardData(value != null ? value.Unwrap() : null);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    /// <summary>
    /// The designer calls this to decide whether to emit code for Card. It reads the property, and
    /// so queries the engine, and serializes only when a card is present.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeCard() {
      return (Card != null);
    }

    [BrowsableAttribute(true)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("A set of properties related to proxy access.")]
    [CategoryAttribute("FDMSRcDebit")]
    public Proxy Proxy {
      // Like Card, the proxy is rewrapped in a new Proxy object on each read. Changes made to a
      // returned wrapper reach the engine only if that wrapper refers to the engine's data, which
      // is decided inside Proxy.
      get {
        try {
          ProxyData val = obj.GetProxy();
          return val == null ? null : new Proxy(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetProxy(value != null ? value.Unwrap() : null);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeProxy() {
      return (Proxy != null);
    }

    [BrowsableAttribute(true)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("Contains the response to an authorization request.")]
    [ReadOnlyAttribute(true)]
    [CategoryAttribute("FDMSRcDebit")]
    public FDMSRcResponse Response {
      // Each read calls the engine's SubmitKeyUpdate and wraps the EmvTagSet it returns. There is
      // no caching here, so every access goes back to the engine. Null from the engine gives a
      // null Response.
      get {
        try {
          EmvTagSet val = obj.SubmitKeyUpdate();
          return val == null ? null : new FDMSRcResponse(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    /// <summary>
    /// Response is read-only output, so the designer never serializes it.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeResponse() {
      return false;
    }

    [BrowsableAttribute(true)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
    [CategoryAttribute("FDMSRcDebit")]
    public Certificate SSLAcceptServerCert {
      // The getter converts engine CertificateData into a new Certificate, and the setter passes
      // the unwrapped data, or null to remove the accepted certificate.
      get {
        try {
          CertificateData val = obj.GetSSLAcceptServerCert();
          return val == null ? null : new Certificate(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() {
      return (SSLAcceptServerCert != null);
    }

    [BrowsableAttribute(true)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("The certificate to be used during SSL negotiation.")]
    [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
    [CategoryAttribute("FDMSRcDebit")]
    public Certificate SSLCert {
      get {
        try {
          CertificateData val = obj.GetSSLCert();
          return val == null ? null : new Certificate(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetSSLCert(value != null ? value.Unwrap() : null);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() {
      return (SSLCert != null);
    }

    [BrowsableAttribute(true)]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
    [DescriptionAttribute("The server certificate for the last established connection.")]
    [ReadOnlyAttribute(true)]
    [CategoryAttribute("FDMSRcDebit")]
    public Certificate SSLServerCert {
      get {
        try {
          CertificateData val = obj.GetSSLServerCert();
          return val == null ? null : new Certificate(val);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    /// <summary>
    /// SSLServerCert reflects the last connection and has no setter, so it is never written into
    /// designer code.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() {
      return false;
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("APPLICATION_ID_PLACEHOLDER")]
    [DescriptionAttribute("Identifies the merchant application to the Datawire System.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string ApplicationId {
      // The getter reads GetAppId directly, while the setter writes through the IMerchantSettings
      // cast, the same call the constructor uses to seed an empty value.
      get {
        try {
          return obj.GetAppId();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          ((IMerchantSettings)obj).SetAppId(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Optional cash back amount to return to the customer.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string CashBack {
      get {
        try {
          return obj.GetCashBack();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetCashBack(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Identifies the merchant to the Datawire System.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string DatawireId {
      get {
        try {
          return obj.GetDeviceId();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetDeviceId(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("The EMV Data returned from a Pin Pad after reading an EMV card.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string EMVData {
      get {
        try {
          return obj.GetEmvData();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetEmvData(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("DUKPT DES encrypted pin block, retrieved from a PIN pad.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string EncryptedPIN {
      get {
        try {
          // The PIN block is read back through GetCustomerReference and written through the uncast
          // ReadTransactionField. The value therefore travels through those two engine members,
          // not through dedicated PIN members.
          return obj.GetCustomerReference();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.ReadTransactionField(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("The Id assigned by FDMS to identify the merchant or group of merchants.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string GroupId {
      get {
        try {
          // The getter goes through the IMerchantSettings cast and the setter calls SetGroupId on
          // the engine directly.
          return ((IMerchantSettings)obj).GetGroupId();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetGroupId(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute(FdmsrcdebitIndustryTypes.fditRetail)]
    [DescriptionAttribute("The merchant's industry type.")]
    [CategoryAttribute("FDMSRcDebit")]
    public FdmsrcdebitIndustryTypes IndustryType {
      get {
        try {
          // The engine stores an int, read here with GetIndustryType2 and written with
          // SetIndustryType. C# enum casts do not check range, so an engine value with no matching
          // enum member is returned as an unnamed enum value rather than throwing.
          return (FdmsrcdebitIndustryTypes) obj.GetIndustryType2();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetIndustryType((int) value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Clear-text Key Sequence Number retrieved from a PIN pad.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string KSN {
      get {
        try {
          // The KSN is stored as a plain string in the engine. GetDebitKsn and SetDebitKsn read
          // and write it without changing it here.
          return obj.GetDebitKsn();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetDebitKsn(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("A unique Id used to identify the merchant within the FDMS and Datawire systems.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string MerchantId {
      get {
        try {
          // Reads come from GetMerchantNumber and writes go to SetTerminalCardCapabilityText, so a
          // value set here is only seen again on read if the engine links those two members.
          return obj.GetMerchantNumber();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetTerminalCardCapabilityText(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Used to identify a unique terminal within a merchant location.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string MerchantTerminalNumber {
      get {
        try {
          // Read through the IMerchantSettings cast, written with the engine's SetTerminalId,
          // which the constructor also seeds with an empty string.
          return ((IMerchantSettings)obj).GetTerminalId();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetTerminalId(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("A merchant assigned order number to uniquely reference the transaction.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string OrderNumber {
      get {
        try {
          return obj.GetOrderNumber();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetOrderNumber(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("A value assigned by the merchant to uniquely reference a transaction and any subsequent related transactions.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string ReferenceNumber {
      get {
        try {
          return obj.GetReferenceNumber();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetReferenceNumber(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute(FdmsrcdebitReversalTransactionTypes.frttAuthOnly)]
    [DescriptionAttribute("The type of transaction to reverse.")]
    [CategoryAttribute("FDMSRcDebit")]
    public FdmsrcdebitReversalTransactionTypes ReversalTransactionType {
      get {
        try {
          // The reversal transaction kind is kept as an int in the engine via GetReversalKind and
          // SetReversalKind. The constructor seeds it with 0.
          return (FdmsrcdebitReversalTransactionTypes) obj.GetReversalKind();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetReversalKind((int) value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute(FdmsrcdebitReversalTypes.fdrtFullReversal)]
    [DescriptionAttribute("The type of reversal.")]
    [CategoryAttribute("FDMSRcDebit")]
    public FdmsrcdebitReversalTypes ReversalType {
      get {
        try {
          // The getter reads GetIndustryType (not GetIndustryType2, which IndustryType uses) and
          // the setter writes SetReversalReason. Both are cast between int and
          // FdmsrcdebitReversalTypes without a range check.
          return (FdmsrcdebitReversalTypes) obj.GetIndustryType();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetReversalReason((int) value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("The merchant assigned System Trace Audit Number(STAN).")]
    [CategoryAttribute("FDMSRcDebit")]
    public string STAN {
      get {
        try {
          return obj.GetStan();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetStan(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute(30)]
    [DescriptionAttribute("A timeout for the component.")]
    [CategoryAttribute("FDMSRcDebit")]
    public int Timeout {
      get {
        try {
          // Read through the ITimeoutSettings cast and written with SetTimeout. The value reaches
          // the engine without any check here, so zero or negative values are handled entirely by
          // the engine.
          return ((ITimeoutSettings)obj).GetTimeout();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetTimeout(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Third Party Processor Identifier assigned by FDMS.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string TPPID {
      get {
        try {
          // The getter reads GetTppId while the setter writes through SetTppIdParts, so whatever
          // that setter does with the string decides what a later read returns.
          return obj.GetTppId();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetTppIdParts(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("The transaction amount to be authorized.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string TransactionAmount {
      get {
        try {
          // The amount is a string passed unchanged to the engine. No parsing or formatting
          // happens in this class, so the engine decides the accepted format.
          return obj.GetTransactionAmount();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetTransactionAmount(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Uniquely identifies the transaction.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string TransactionNumber {
      get {
        try {
          // Both directions go through the FdmsTransaction cast. The setter uses the cast form of
          // ReadTransactionField, which is distinct from the uncast call behind EncryptedPIN.
          return ((FdmsTransaction)obj).GetTransactionNumber();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          ((FdmsTransaction)obj).ReadTransactionField(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("https://staging1.datawire.net/sd/")]
    [DescriptionAttribute("Location of the Datawire server to which transactions are sent.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string URL {
      get {
        try {
          // The URL goes to the engine as given. The constructor seeds the same value as the
          // DefaultValue attribute, so a fresh component reports that default.
          return obj.GetUrl();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetUrl(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    [BrowsableAttribute(true)]
    [DefaultValueAttribute("")]
    [DescriptionAttribute("Additional merchant identification field used when authorizing Visa transactions.")]
    [CategoryAttribute("FDMSRcDebit")]
    public string VisaIdentifier {
      get {
        try {
          // Read with GetVisaParts and written with SetVisaParts. An empty string is the
          // constructor's seed.
          return obj.GetVisaParts();
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
      set {
        try {
          obj.SetVisaParts(value);
        }
        catch(EngineException ex) {
          throw new InPayDirectFdmsrcdebitException(ex);
        }
      }
    }

    /// <summary>
    /// The gate is the same in every action method. The first call after a LicenseManager-based
    /// construction validates rtk, which may still be null. Any failure escapes as the validator's
    /// exception before the engine is touched, and after success later calls skip the check. The
    /// flag is not locked, so concurrent first calls may each validate.
    /// </summary>
    public void BalanceInquiry()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        obj.RunBalanceInquiry();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    /// <summary>
    /// "NodeID" is matched exactly and case-sensitively, and answered from ConfigDefaults without
    /// reaching the engine. Any other string, including "nodeid", is passed to the engine's Config.
    /// The license gate runs first even for this local answer.
    /// </summary>
    public string Config(string configurationString)
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      if (configurationString == "NodeID") {
        return ConfigDefaults.GetNodeId();
      }

      try {
        return ((IEngineAccess)obj).Config(configurationString);
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void Credit()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // Credit runs the engine's RunRefund with whatever card, amount and identifiers were set
        // through the properties beforehand.
        obj.RunRefund();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public string GetDetailAggregate()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // Returns the engine's GetRawResponse string. SetDetailAggregate, further down, is the
        // member that sends a string into the engine's ParseResponse.
        return obj.GetRawResponse();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void Interrupt()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // Interrupt must also pass the license gate. If ValidateRuntimeKey throws, Interrupt
        // throws as well and the engine's Interrupt is not called.
        obj.Interrupt();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void Reset()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // ResetState is delegated to the engine. This wrapper keeps its rtk, rtk_pass, invoker and
        // event subscriptions across the reset.
        obj.ResetState();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void Reverse()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // Reverse runs the engine's RunReversal. The ReversalTransactionType and ReversalType
        // values set earlier are held in the engine, not in this class.
        obj.RunReversal();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void Sale()
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // Sale runs the engine's RunSale. Like the other actions, only EngineException is
        // rewrapped; any other exception type reaches the caller unchanged.
        obj.RunSale();
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

    public void SetDetailAggregate(string aggregate)
    {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(31, typeof(Fdmsrcdebit), rtk);
        rtk_pass = true;
      }

      try {
        // The aggregate string is handed to the engine's ParseResponse unchanged. A parse failure
        // reported as EngineException surfaces as InPayDirectFdmsrcdebitException.
        obj.ParseResponse(aggregate);
      }
      catch(EngineException ex) {
        throw new InPayDirectFdmsrcdebitException(ex);
      }
    }

  }
}
