/*
 * Wraps a PaymentGateway.BatchSession engine object as a designer-friendly .NET component offering
 * two batch operations, CloseBatch and DepositInquiry, plus Interrupt, Reset and Config. The
 * constructor creates the engine with this component as its host and the shared syncObj, seeds the
 * engine settings, and settles licensing. When no license check has passed by then, rtk_pass stays
 * false, and the first public operation validates the runtime key. Properties forward directly to
 * engine getters and setters, turning EngineException into InPayDirectFdmsomahabatchmgrException.
 * The public Fire methods raise the events: they fill argument objects, can marshal handlers onto
 * the InvokeThrough control's thread, and route handler failures to OnError and obj.ReportError.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using nsoftware.InPayDirect;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// The FDMSOmahaBatchMgr component is used to request Visa/MasterCard FDMS OMAHA batch operations.
  /// </summary>
  /// <remarks>
  /// The FDMSOmahaBatchMgr component can support transaction types of Close Batch and Deposit Inquiry.
  /// </remarks>
  [System.ComponentModel.LicenseProviderAttribute(typeof(FdmsomahabatchmgrExtraValues))]
  [DefaultEvent("OnStatus")]
  public class Fdmsomahabatchmgr : System.ComponentModel.Component, PaymentGateway.IComponentHost2, PaymentGateway.IConfigurable {

    /// <summary>
    /// Shared by all instances as the key for LicenseManager.LockContext and UnlockContext, so the
    /// constructor locks and unlocks the temporary license context with the same object.
    /// </summary>
    private static readonly object licenseManagerLock = new object();
    /// <summary>
    /// Checked first by GetHttpContext; while it is null, the lookup falls back to
    /// GetHttpContextBase.
    /// </summary>
    private static object httpCtx = null;

    /// <summary>
    /// The engine that every property, operation and Fire method goes through. It is created in the
    /// constructor with this component as host and is disposed in MyDispose.
    /// </summary>
    private PaymentGateway.BatchSession obj;
    /// <summary>
    /// Created before obj and handed to the BatchSession constructor; the Fire methods also lock it
    /// while they wait for a marshalled handler to finish.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// Runtime key, set from the constructor argument or the RuntimeLicense setter, or filled
    /// lazily by the RuntimeLicense getter. Every operation passes it to ValidateRuntimeKey while
    /// rtk_pass is still false.
    /// </summary>
    private string rtk;
    /// <summary>
    /// Becomes true once a license check has returned without throwing. Each public operation reads
    /// it and validates rtk only while it is false, so after one success no further validation runs
    /// for this instance.
    /// </summary>
    private bool rtk_pass;
    /// <summary>
    /// License returned by LicenseManager.Validate in the constructor's final branch; MyDispose
    /// disposes it and clears the field.
    /// </summary>
    private License lob;
    /// <summary>
    /// Backing field for InvokeThrough; read again by every Fire method, so a change affects the
    /// next event raised.
    /// </summary>
    private Control invoker;

    /// <summary>
    /// Returns null unconditionally, so GetHttpContext yields null whenever httpCtx is null.
    /// </summary>
    private static object GetHttpContextBase() {
      return null;
    }

    /// <summary>
    /// Returns httpCtx when it is set, otherwise GetHttpContextBase's result. Any exception during
    /// the lookup is swallowed and reported as null, which makes the constructor skip its
    /// HTTP-context licensing branch.
    /// </summary>
    private static object GetHttpContext() {
      try {
        return httpCtx ?? GetHttpContextBase();
      } catch {
        return null;
      }
    }

    /// <summary>
    /// The shorter constructors all chain to the (container, rtk) constructor and pass null for
    /// what they omit. A null rtk sends licensing on to the LicenseManager branches.
    /// </summary>
    public Fdmsomahabatchmgr() : this(null, null) {
    }

    public Fdmsomahabatchmgr(string rtk) : this(null, rtk) {
    }

    public Fdmsomahabatchmgr(System.ComponentModel.IContainer container) : this(container, null) {
    }

    /// <summary>
    /// Engine setup comes first and licensing second. A licensing failure in the explicit-key or
    /// final branch therefore throws after the engine already exists, and the component is already
    /// in the container if one was given.
    /// </summary>
    public Fdmsomahabatchmgr(System.ComponentModel.IContainer container, string rtk) {

      rtk_pass = false;

      // Registering with the container lets the container dispose this component along with its
      // others; this happens before engine setup, so it holds even if that setup fails.
      if (container != null) container.Add(this);
      // An EngineException from creating or seeding the engine is swallowed. The calls after the
      // failing one are skipped, so those settings are simply not seeded, and construction
      // continues into licensing.
      try {
        syncObj = new object();
        // The engine receives this component as its host object together with syncObj, which the
        // Fire methods also lock.
        obj = new PaymentGateway.BatchSession(this, syncObj);
        obj.SetAppId(""); // ApplicationId;
        obj.SetTransactionNumber(0); // BatchNumber;
        obj.SetErrorMessage(""); // ClientRef;
        ((PaymentGateway.IMerchantSettings)obj).SetDeviceId(""); // DatawireId;
        ((PaymentGateway.GatewayConnection)obj).WriteMerchantNumber(""); // DeviceId;
        obj.SetLocalPort(0); // LocalPort;
        obj.SetMerchantNumber(""); // MerchantNumber;
        obj.WriteTerminalId(""); // MerchantTerminalID;
        obj.SetRemoteHost(""); // RemoteHost;
        obj.SetRemotePort(0); // RemotePort;
        // 30 equals Timeout's DefaultValue attribute, so the designer treats an untouched Timeout
        // as the default and does not write it to generated code.
        obj.SetTimeout(30); // Timeout;
        obj.SetTransactionNumber2(0); // TransactionNumber;
        obj.SetUrl("https://staging1.datawire.net/sd/"); // URL;
      } catch (PaymentGateway.EngineException) {
      }
      // Licensing takes the first branch that applies: an already verified license, then an
      // explicit key, then an HTTP context at runtime, then ordinary LicenseManager validation.
      // Only the first two set rtk_pass here.
      if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
        rtk_pass = true;
      } else if (rtk != null) {
        this.rtk = rtk;
        // ValidateRuntimeKey runs before rtk_pass is set, so if it throws, the exception leaves
        // the constructor and rtk_pass is never set to true.
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      } else if (GetHttpContext() != null && (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
        // CurrentContext is process-wide, so the save, swap and restore below are serialized under
        // typeof(LicenseManager). Two constructors locking the same object therefore cannot
        // interleave and restore each other's context.
        lock(typeof(LicenseManager)) {
          LicenseContext savedContext = LicenseManager.CurrentContext;
          try {
            // The RuntimeLicenseContext is installed only around Validate; LockContext prevents
            // other code from replacing CurrentContext until UnlockContext is called with the same
            // lock object.
            LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            LicenseManager.LockContext(licenseManagerLock);
            // The returned License is discarded and any failure is swallowed by the empty catch.
            // rtk_pass stays false either way, so the first operation call validates rtk instead.
            LicenseManager.Validate(typeof(Fdmsomahabatchmgr), this);
          }
          catch (Exception) {
          } finally {
            // The finally unlocks and restores the saved context even when Validate throws, so the
            // temporary context never outlives this constructor.
            LicenseManager.UnlockContext(licenseManagerLock);
            LicenseManager.CurrentContext = savedContext;
          }
        }
      } else {
        // Any other case runs the standard LicenseManager check. A failure throws out of the
        // constructor, the License is kept in lob for disposal, and rtk_pass still stays false for
        // the first operation to settle.
        lob = LicenseManager.Validate(typeof(Fdmsomahabatchmgr), this);
      }
    }

    /// <summary>
    /// lob is cleared after disposal so that a repeated Dispose does not dispose it twice. obj is
    /// only skipped when it is null, which happens only if creating the BatchSession threw.
    /// </summary>
    private void MyDispose() {
      if (lob != null) {
        lob.Dispose();
        lob = null;
      }
      if (obj != null) obj.Dispose();
    }

    /// <summary>Runtime license key (derived automatically from the development license).</summary>
    [Browsable(false),DefaultValue(""),Category("FDMSOmahaBatchMgr"),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Description("Runtime license key (derived automatically from the development license).")]
    public string RuntimeLicense {
      // A non-empty cached key is returned at once without further work. Otherwise the getter asks
      // LicenseHelper for a key derived from the installed license and stores it in rtk for later
      // reads and operations. It returns an empty string rather than null when no key is found or
      // the lookup throws.
      get { 
        if ((rtk != null) && (rtk.Length > 0)) return rtk;
        try {
          int rtkBound = 0;
          // rtkBound is passed by reference, and its value is not read afterwards.
          rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(24, typeof(Fdmsomahabatchmgr), ref rtkBound);
        } catch (Exception) {
        }
        return rtk == null ? "" : rtk; 
      }
      // A null or empty value is ignored and keeps the current key. For "-", the first test stores
      // "-" because it is non-empty, and the second then replaces it with null, so the next get
      // derives the key again.
      set {
        if ((value != null) && (value.Length > 0)) rtk = value;
        if (value == "-") rtk = null;
      }
    }

    /// <summary>
    /// MyDispose runs inside try so that base.Dispose still runs, in the finally, if releasing the
    /// license or engine throws; that exception then still propagates to the caller.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try { MyDispose(); }
      finally { base.Dispose(disposing); }
    }

    #region Event Declarations

    /// <summary>
    /// Each handler receives this component as sender and an argument object that the matching Fire
    /// method fills before invoking it.
    /// </summary>
    public delegate void OnConnectedHandler(object sender, FdmsomahabatchmgrConnectedEventArgs e);
    public delegate void OnDataPacketInHandler(object sender, FdmsomahabatchmgrDataPacketInEventArgs e);
    public delegate void OnDataPacketOutHandler(object sender, FdmsomahabatchmgrDataPacketOutEventArgs e);
    public delegate void OnDisconnectedHandler(object sender, FdmsomahabatchmgrDisconnectedEventArgs e);
    public delegate void OnErrorHandler(object sender, FdmsomahabatchmgrErrorEventArgs e);
    public delegate void OnRevisionInquiryHandler(object sender, FdmsomahabatchmgrRevisionInquiryEventArgs e);
    public delegate void OnSpecificPollHandler(object sender, FdmsomahabatchmgrSpecificPollEventArgs e);
    public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsomahabatchmgrSSLServerAuthenticationEventArgs e);
    public delegate void OnSSLStatusHandler(object sender, FdmsomahabatchmgrSSLStatusEventArgs e);
    public delegate void OnStatusHandler(object sender, FdmsomahabatchmgrStatusEventArgs e);

    /// <summary>
    /// The getter returns a fixed build string and the setter discards any value. The property is
    /// therefore effectively read-only, while still showing in a property grid with the custom
    /// about editor attached.
    /// </summary>
    [Description("Information about the component. Click to visit the product web page.")]
    [ParenthesizePropertyName(true)]
    [Editor(typeof(nsoftware.InPayDirect.AboutFdmsomahabatchmgrTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DefaultValue("Direct Payment Integrator V6 - www.paymentcomponents.example")]
    public string About {
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }

    /// <summary>Fired immediately after a connection completes (or fails).</summary>
    [Description("Fired immediately after a connection completes (or fails).")]
    public event OnConnectedHandler OnConnected;
    /// <summary>Fired when receiving a data packet from the transaction server.</summary>
    [Description("Fired when receiving a data packet from the transaction server.")]
    public event OnDataPacketInHandler OnDataPacketIn;
    /// <summary>Fired when sending a data packet to the transaction server.</summary>
    [Description("Fired when sending a data packet to the transaction server.")]
    public event OnDataPacketOutHandler OnDataPacketOut;
    /// <summary>Fired when a connection is closed.</summary>
    [Description("Fired when a connection is closed.")]
    public event OnDisconnectedHandler OnDisconnected;
    /// <summary>Information about errors during data delivery.</summary>
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError;
    /// <summary>Fired when a revision inquiry request is received from the host.</summary>
    [Description("Fired when a revision inquiry request is received from the host.")]
    public event OnRevisionInquiryHandler OnRevisionInquiry;
    /// <summary>Fired when a specific poll request is received from the host.</summary>
    [Description("Fired when a specific poll request is received from the host.")]
    public event OnSpecificPollHandler OnSpecificPoll;
    /// <summary>Fired after the server presents its certificate to the client.</summary>
    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
    /// <summary>Shows the progress of the secure connection.</summary>
    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus;
    /// <summary>Shows the progress of the FDMS/Datawire connection.</summary>
    [Description("Shows the progress of the FDMS/Datawire connection.")]
    public event OnStatusHandler OnStatus;

    #endregion

    #region Runtime Properties

    /// <summary>
    /// If set to a valid Control, all event calls are synchronized through it.
    /// </summary>
    [Browsable(true),DefaultValue(null),Description("If set to a valid Control, all event calls are synchronized through it.")]
    public Control InvokeThrough {
      // Null means every handler runs synchronously on the thread that called the Fire method; a
      // Control routes handlers through that control when InvokeRequired is true.
      get { return this.invoker; }
      set { this.invoker = value; }
    }

    /// <summary>
    /// Gets or sets an object that can be used to synchronize access to this component.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false),Description("Gets or sets an object that can be used to synchronize access to this component.")]
    public object SyncRoot {
      // The sync root is kept by the engine rather than in this class; it is read through the
      // IEngineAccess interface and written through SetSyncRoot.
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }

    #endregion

    // This method simply fires the OnConnected event. It's main purpose is to
    // allow users to throw the OnConnected event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireConnected(int statusCode, string description) {
      // Arguments are built only when a handler is attached, so with no subscriber nothing is
      // allocated and the engine charset is not queried. Every Fire method copies the engine's
      // current charset onto its argument object this way.
      if (OnConnected != null) {
        FdmsomahabatchmgrConnectedEventArgs e = new FdmsomahabatchmgrConnectedEventArgs();
        e.Charset = obj.GetCharset();
        e._StatusCode = statusCode;
        e._Description = description;
        try {
          // Marshalling happens only when a control is set and reports that the caller is on
          // another thread. BeginInvoke queues the handler on the control's thread, and the loop
          // waits with ThreadWaiter.Wait on syncObj until IsCompleted. EndInvoke then rethrows any
          // exception the handler threw, so the catch below sees it.
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnConnected, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            // Without a marshalling control, the handler runs on the calling thread and its
            // exceptions reach the catch directly.
            OnConnected(this, e);
          }
        } catch (Exception ibI) {
          // A handler failure is wrapped as an EngineException with code -1 and the message
          // prefixed by "External application error: ". This applies to both direct and marshalled
          // handlers. OnError is then raised directly on this thread, never through InvokeThrough.
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          // ReportError runs whether or not an error handler is attached; if the OnError handler
          // itself throws, that exception escapes and ReportError is skipped.
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnDataPacketIn event. It's main purpose is to
    // allow users to throw the OnDataPacketIn event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketIn(byte[] dataPacket) {
      // Follows FireConnected's pattern: the packet is put on the arguments as received, and no
      // value flows back to the caller after the handlers run.
      if (OnDataPacketIn != null) {
        FdmsomahabatchmgrDataPacketInEventArgs e = new FdmsomahabatchmgrDataPacketInEventArgs();
        e.Charset = obj.GetCharset();
        e._DataPacketB = dataPacket;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnDataPacketIn, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            // Handlers run on the calling thread when no marshalling is required.
            OnDataPacketIn(this, e);
          }
        } catch (Exception ibI) {
          // Same error path as FireConnected: code -1, to OnError on this thread, then to
          // obj.ReportError.
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnDataPacketOut event. It's main purpose is to
    // allow users to throw the OnDataPacketOut event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketOut(byte[] dataPacket) {
      // Mirrors FireDataPacketIn for outgoing packets, with the same marshalling and error
      // routing.
      if (OnDataPacketOut != null) {
        FdmsomahabatchmgrDataPacketOutEventArgs e = new FdmsomahabatchmgrDataPacketOutEventArgs();
        e.Charset = obj.GetCharset();
        e._DataPacketB = dataPacket;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnDataPacketOut, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnDataPacketOut(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnDisconnected event. It's main purpose is to
    // allow users to throw the OnDisconnected event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDisconnected(int statusCode, string description) {
      // Carries a status code and description like FireConnected, with identical marshalling and
      // error handling.
      if (OnDisconnected != null) {
        FdmsomahabatchmgrDisconnectedEventArgs e = new FdmsomahabatchmgrDisconnectedEventArgs();
        e.Charset = obj.GetCharset();
        e._StatusCode = statusCode;
        e._Description = description;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnDisconnected, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnDisconnected(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnError event. It's main purpose is to
    // allow users to throw the OnError event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      // Builds its arguments from the given code and description. If the handler itself fails, the
      // failure goes only to obj.ReportError and is never raised to OnError again.
      if (OnError != null) {
        FdmsomahabatchmgrErrorEventArgs e = new FdmsomahabatchmgrErrorEventArgs();
        e.Charset = obj.GetCharset();
        e._ErrorCode = errorCode;
        e._Description = description;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnError, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            // Direct call on the current thread when no control marshalling is needed.
            OnError(this, e);
          }
        } catch (Exception ibI) {
          // Wrapped with code -1 like the other Fire methods, but reported only to the engine.
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnRevisionInquiry event. It's main purpose is to
    // allow users to throw the OnRevisionInquiry event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireRevisionInquiry(int startTransactionNumber, string[] revisionNumbers) {
      // revisionNumbers is a one-element in/out slot: element 0 seeds the argument, and the
      // handler's value is copied back afterwards. The array must be non-null with at least one
      // element whenever a handler is attached; with no handler it is never touched.
      if (OnRevisionInquiry != null) {
        FdmsomahabatchmgrRevisionInquiryEventArgs e = new FdmsomahabatchmgrRevisionInquiryEventArgs();
        e.Charset = obj.GetCharset();
        e._StartTransactionNumber = startTransactionNumber;
        // Reading element 0 happens before the try, so a null or empty array throws straight to
        // the caller rather than through OnError.
        e._RevisionNumbers = revisionNumbers[0];
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnRevisionInquiry, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnRevisionInquiry(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
        // The write-back is outside the try, so it runs even when the handler threw. Element 0
        // then holds whatever the argument had at that point, which is the original value unless
        // the handler changed it before failing.
        revisionNumbers[0] = e._RevisionNumbers;
      }
    }

    // This method simply fires the OnSpecificPoll event. It's main purpose is to
    // allow users to throw the OnSpecificPoll event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSpecificPoll(int transactionNumber, string[] aggregate) {
      // Uses the same one-element in/out pattern as FireRevisionInquiry. Example: with
      // aggregate[0] = "A", a handler that sets the argument's value to "B" leaves aggregate[0]
      // equal to "B" once this returns.
      if (OnSpecificPoll != null) {
        FdmsomahabatchmgrSpecificPollEventArgs e = new FdmsomahabatchmgrSpecificPollEventArgs();
        e.Charset = obj.GetCharset();
        e._TransactionNumber = transactionNumber;
        // A null or empty aggregate array throws here, outside the try, once a handler is
        // attached.
        e._Aggregate = aggregate[0];
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnSpecificPoll, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnSpecificPoll(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
        // Copied back after the try, so a failing handler still leaves its last assigned value, or
        // the original one, in aggregate[0].
        aggregate[0] = e._Aggregate;
      }
    }

    // This method simply fires the OnSSLServerAuthentication event. It's main purpose
    // is to allow users to throw the OnSSLServerAuthentication event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
      // accept[0] seeds the handler's decision and receives it back, so the caller reads the
      // outcome from the same array. A handler that leaves the value alone returns the incoming
      // value unchanged, and with no handler the array is not read or written.
      if (OnSSLServerAuthentication != null) {
        FdmsomahabatchmgrSSLServerAuthenticationEventArgs e = new FdmsomahabatchmgrSSLServerAuthenticationEventArgs();
        e.Charset = obj.GetCharset();
        e._CertEncodedB = certEncoded;
        e._CertSubject = certSubject;
        e._CertIssuer = certIssuer;
        e._Status = status;
        // Reading accept[0] outside the try means a null or empty array fails before any handler
        // runs.
        e._Accept = accept[0];
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnSSLServerAuthentication(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
        // Written back even after a handler exception, so the caller always sees the argument's
        // final value whenever a handler is attached.
        accept[0] = e._Accept;
      }
    }

    // This method simply fires the OnSSLStatus event. It's main purpose is to
    // allow users to throw the OnSSLStatus event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLStatus(string message) {
      // Passes the message through unchanged, with the same marshalling and error routing as the
      // other Fire methods.
      if (OnSSLStatus != null) {
        FdmsomahabatchmgrSSLStatusEventArgs e = new FdmsomahabatchmgrSSLStatusEventArgs();
        e.Charset = obj.GetCharset();
        e._Message = message;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnSSLStatus, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnSSLStatus(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
      }
    }

    // This method simply fires the OnStatus event. It's main purpose is to
    // allow users to throw the OnStatus event.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireStatus(string message) {
      // Same shape as FireSSLStatus, and raised for the event named in DefaultEvent, so it is the
      // one a designer double-click wires up.
      if (OnStatus != null) {
        FdmsomahabatchmgrStatusEventArgs e = new FdmsomahabatchmgrStatusEventArgs();
        e.Charset = obj.GetCharset();
        e._Message = message;
        try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult nullVar = invoker.BeginInvoke(OnStatus, new object[2]{this, e});
              while (!nullVar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(nullVar);
            }
          } else {
            OnStatus(this, e);
          }
        } catch (Exception ibI) {
          PaymentGateway.EngineException iI = new PaymentGateway.EngineException(ibI, -1, "External application error: "+ibI.Message);
          if (OnError != null) {
            FdmsomahabatchmgrErrorEventArgs nullVar_Ec = new FdmsomahabatchmgrErrorEventArgs();
            nullVar_Ec._ErrorCode = iI.GetCode();
            nullVar_Ec._Description = iI.GetDescription();
            OnError(this, nullVar_Ec);
          }
          obj.ReportError(iI);
        }
      }
    }

    #region Methods

    #endregion
    #region Properties

    /// <summary>
    /// Collection of detail records to send in the close batch transaction.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Collection of detail records to send in the close batch transaction."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true)]
    public FDMSOmahaRecordTypeList DetailRecords {
      // Each read builds a new FDMSOmahaRecordTypeList around what obj.SendAck returns, passing
      // false as the second constructor argument. There is no setter, and every read yields a new
      // wrapper object.
      get  {
        try {
          return new FDMSOmahaRecordTypeList(obj.SendAck(), false);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectException(ibI);
        }
      }
    }

    /// <summary>
    /// A set of properties related to proxy access.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("A set of properties related to proxy access."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true)]
    public Proxy Proxy {
      // A null engine value maps to a null Proxy; otherwise a new wrapper is built on every read,
      // so two reads never return the same object.
      get  {
        try {
          PaymentGateway.ProxyData ret = obj.GetProxy();
          return ret == null ? null : new Proxy(ret);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      // null passes through as null; otherwise the wrapper's Unwrap result goes to the engine.
      set {
        try {
          obj.SetProxy(value == null ? null : value.Unwrap());
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Designer serialization writes Proxy only when the getter returns non-null; each check calls
    /// the getter and builds a wrapper that is then discarded.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeProxy() {
      return (this.Proxy == null) == false;
    }

    /// <summary>
    /// Contains the response to an authorization request.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Contains the response to an authorization request."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true),ReadOnly(true)]
    public FDMSOmahaBatchResponse Response {
      // Rebuilt from obj.GetTotals on every read; it returns null whenever the engine returns
      // null, and otherwise a new wrapper object each time.
      get  {
        try {
          PaymentGateway.BatchTotals ret = obj.GetTotals();
          return ret == null ? null : new FDMSOmahaBatchResponse(ret);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Never serialized: Response is read-only output, not designer state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeResponse() {
      return false;
    }

    /// <summary>
    /// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
    /// </summary>
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("FDMSOmahaBatchMgr"),Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true)]
    public Certificate SSLAcceptServerCert {
      // Follows the same null-in, null-out wrapping as Proxy; each read allocates a new
      // Certificate.
      get  {
        try {
          PaymentGateway.CertificateData ret = obj.GetSSLAcceptServerCert();
          return ret == null ? null : new Certificate(ret);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      // A null value clears the certificate in the engine; otherwise the unwrapped data is stored
      // there.
      set {
        try {
          obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Serialized only while a certificate is set; checking calls the getter and allocates a
    /// wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() {
      return (SSLAcceptServerCert == null) == false;
    }

    /// <summary>
    /// The certificate to be used during SSL negotiation.
    /// </summary>
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("FDMSOmahaBatchMgr"),Description("The certificate to be used during SSL negotiation."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true)]
    public Certificate SSLCert {
      // Same wrapping rules as SSLAcceptServerCert, backed by the engine's SSLCert slot.
      get  {
        try {
          PaymentGateway.CertificateData ret = obj.GetSSLCert();
          return ret == null ? null : new Certificate(ret);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetSSLCert(value == null ? null : value.Unwrap());
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Serialized only while a client certificate is set.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() {
      return (SSLCert == null) == false;
    }

    /// <summary>
    /// The server certificate for the last established connection.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The server certificate for the last established connection."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(true),ReadOnly(true)]
    public Certificate SSLServerCert {
      // Read-only and rebuilt from the engine on each read; null when the engine holds no server
      // certificate.
      get  {
        try {
          PaymentGateway.CertificateData ret = obj.GetSSLServerCert();
          return ret == null ? null : new Certificate(ret);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Never serialized, since it only reflects a connection's result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() {
      return false;
    }

    /// <summary>
    /// Identifies the merchant application to the Datawire System.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Identifies the merchant application to the Datawire System."),DefaultValue("YOUR_APPLICATION_ID"),Browsable(true)]
    public string ApplicationId {
      // Reads through the IMerchantSettings interface and writes with SetAppId, the same setter
      // the constructor uses to seed an empty string.
      get  {
        try {
          return ((PaymentGateway.IMerchantSettings)obj).GetAppId();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetAppId(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Number identifying the batch (assigned by the POS device).
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Number identifying the batch (assigned by the POS device)."),DefaultValue(0),Browsable(true)]
    public int BatchNumber {
      // Reads through GetAccountNumber and writes through SetTransactionNumber, which the
      // constructor also uses to seed 0. TransactionNumber uses SetTransactionNumber2, so the two
      // properties must keep their separate setters.
      get  {
        try {
          return obj.GetAccountNumber();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetTransactionNumber(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Uniquely identifies the transaction within the Datawire system.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Uniquely identifies the transaction within the Datawire system."),DefaultValue(""),Browsable(true)]
    public string ClientRef {
      // Reads through ClientReference and writes through SetErrorMessage, the setter the
      // constructor uses to seed an empty string.
      get  {
        try {
          return obj.ClientReference();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetErrorMessage(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Identifies the merchant to the Datawire System.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Identifies the merchant to the Datawire System."),DefaultValue(""),Browsable(true)]
    public string DatawireId {
      // Reads with GetDeviceId on obj directly, but writes through the IMerchantSettings cast,
      // matching the constructor's seeding call.
      get  {
        try {
          return obj.GetDeviceId();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          ((PaymentGateway.IMerchantSettings)obj).SetDeviceId(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// POS Device Identification.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("POS Device Identification."),DefaultValue(""),Browsable(true)]
    public string DeviceId {
      // Reads through MerchantNumber and writes through the GatewayConnection cast to
      // WriteMerchantNumber. The MerchantNumber property uses the IMerchantSettings members
      // instead, so the two properties must not be merged.
      get  {
        try {
          return obj.MerchantNumber();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          ((PaymentGateway.GatewayConnection)obj).WriteMerchantNumber(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// The name of the local host or user-assigned IP interface through which connections are initiated or accepted.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted."),DefaultValue(""),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(true)]
    public string LocalHost {
      // Hidden from designer serialization, so a value set in the designer is not written to
      // generated code; the constructor does not seed it either.
      get  {
        try {
          return obj.GetLocalHost();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetLocalHost(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// The TCP port in the local host where IPPort binds.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The TCP port in the local host where IPPort binds."),DefaultValue(0),Browsable(true)]
    public int LocalPort {
      // Seeded to 0 by the constructor, which matches its DefaultValue.
      get  {
        try {
          return obj.GetLocalPort();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetLocalPort(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// A unique number used to identify the merchant within the FDMS systems.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("A unique number used to identify the merchant within the FDMS systems."),DefaultValue(""),Browsable(true)]
    public string MerchantNumber {
      // Reads through the IMerchantSettings cast and writes through SetMerchantNumber; it is
      // seeded to an empty string.
      get  {
        try {
          return ((PaymentGateway.IMerchantSettings)obj).GetMerchantNumber();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetMerchantNumber(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Used to identify a unique terminal within a merchant location.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Used to identify a unique terminal within a merchant location."),DefaultValue(""),Browsable(true)]
    public string MerchantTerminalID {
      // Reads through the GatewayConnection cast and writes through WriteTerminalId, matching the
      // constructor's seeding call.
      get  {
        try {
          return ((PaymentGateway.GatewayConnection)obj).TerminalId();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.WriteTerminalId(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// The address of the remote host.  Domain names are resolved to IP addresses.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The address of the remote host.  Domain names are resolved to IP addresses."),DefaultValue(""),Browsable(true)]
    public string RemoteHost {
      // Passes the string straight to the engine; this class does no checking or resolution of its
      // own.
      get  {
        try {
          return obj.GetRemoteHost();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetRemoteHost(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// The TCP port in the remote host.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The TCP port in the remote host."),DefaultValue(0),Browsable(true)]
    public int RemotePort {
      // Seeded to 0 by the constructor; any value is passed to the engine without a range check
      // here.
      get  {
        try {
          return obj.GetRemotePort();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetRemotePort(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// A timeout for the component.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("A timeout for the component."),DefaultValue(30),Browsable(true)]
    public int Timeout {
      // The getter goes through the ITimeoutSettings interface.
      get  {
        try {
          return ((PaymentGateway.ITimeoutSettings)obj).D();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      // The value goes to SetTimeout unchanged; this class applies no range check, so zero or
      // negative values reach the engine as given.
      set {
        try {
          obj.SetTimeout(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// The transaction number for the current transaction.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("The transaction number for the current transaction."),DefaultValue(0),Browsable(true)]
    public int TransactionNumber {
      // Reads through GetCustomerName and writes through SetTransactionNumber2, which the
      // constructor uses to seed 0.
      get  {
        try {
          return obj.GetCustomerName();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetTransactionNumber2(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }

    /// <summary>
    /// Location of the Datawire server to which transactions are sent.
    /// </summary>
    [Category("FDMSOmahaBatchMgr"),Description("Location of the Datawire server to which transactions are sent."),DefaultValue("https://staging1.datawire.net/sd/"),Browsable(true)]
    public string URL {
      // The constructor seeds the same string that DefaultValue names, so an untouched URL is not
      // serialized by the designer.
      get  {
        try {
          return obj.GetUrl();
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
      set {
        try {
          obj.SetUrl(value);
        } catch (PaymentGateway.EngineException ibI) {
          throw new InPayDirectFdmsomahabatchmgrException(ibI);
        }
      }
    }
    #endregion

    /// <summary>
    /// Each public operation starts with the same lazy license gate. While rtk_pass is false, it
    /// validates rtk, which may still be null if no key was supplied or read through
    /// RuntimeLicense. rtk_pass is set only after the check returns, so a failed check throws and
    /// runs again on the next call.
    /// </summary>
    public void CloseBatch() {

      // Skipped once any earlier license check for this instance has passed.
      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      }
      try {
        obj.CloseBatch();
      } catch (PaymentGateway.EngineException ibI) {
        throw new InPayDirectFdmsomahabatchmgrException(ibI);
      }
    }

    /// <summary>
    /// The license gate runs even for the NodeID query.
    /// </summary>
    public string Config(string configurationString) {

      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      }
      // Exact, case-sensitive match: "NodeID" is answered by ConfigDefaults without touching the
      // engine. Any other string, including null or "nodeid", is passed to the engine's Config.
      if (configurationString == "NodeID") {
        return PaymentGateway.ConfigDefaults.GetNodeId();
      }
      try {
        return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
      } catch (PaymentGateway.EngineException ibI) {
        throw new InPayDirectFdmsomahabatchmgrException(ibI);
      }
    }

    /// <summary>
    /// After the license gate, this runs obj.SendBatchInquiry; engine failures surface as
    /// InPayDirectFdmsomahabatchmgrException.
    /// </summary>
    public void DepositInquiry() {

      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      }
      try {
        obj.SendBatchInquiry();
      } catch (PaymentGateway.EngineException ibI) {
        throw new InPayDirectFdmsomahabatchmgrException(ibI);
      }
    }

    /// <summary>
    /// After the license gate, this calls obj.ClearInterrupt and translates any EngineException.
    /// </summary>
    public void Interrupt() {

      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      }
      try {
        obj.ClearInterrupt();
      } catch (PaymentGateway.EngineException ibI) {
        throw new InPayDirectFdmsomahabatchmgrException(ibI);
      }
    }

    /// <summary>
    /// After the license gate, this calls obj.ResetState. It does not reset rtk, rtk_pass or
    /// InvokeThrough, which live in this class.
    /// </summary>
    public void Reset() {

      if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(24, typeof(Fdmsomahabatchmgr), rtk);
        rtk_pass = true;
      }
      try {
        obj.ResetState();
      } catch (PaymentGateway.EngineException ibI) {
        throw new InPayDirectFdmsomahabatchmgrException(ibI);
      }
    }

  }
}
