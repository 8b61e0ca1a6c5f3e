/*
 * Wraps a PaymentGateway.SettlementClient engine in a designer-friendly Component that exposes
 * batch settlement settings as properties, raises the engine's callbacks as .NET events and checks
 * licensing before its public methods run. The constructor creates the engine with a private sync
 * object, seeds its defaults, then takes one of four licensing paths. The property accessors
 * forward to engine getters and setters, most of them rewrapping EngineException as
 * InPayDirectTsyssettleException. The engine calls back into the Fire methods, which build event
 * args, can marshal them onto the InvokeThrough control's thread, and send handler exceptions to
 * OnError and to the engine.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using PaymentGateway;
namespace nsoftware.InPayDirect {
/// <summary>
/// Makes OnSSLStatus the event a designer wires up by default, for example when the component is
/// double-clicked.
/// </summary>
[DefaultEvent("OnSSLStatus")]
[LicenseProviderAttribute(typeof(TsyssettleExtraValues))]
public class Tsyssettle: System.ComponentModel.Component, PaymentGateway.ClientEvents, PaymentGateway.IConfigurable {
  /// <summary>
  /// Token passed to LicenseManager.LockContext and UnlockContext, so CurrentContext cannot be
  /// changed by other code while the swapped runtime context is in place.
  /// </summary>
  private static readonly object licenseManagerLock = new Object();
	/// <summary>
	/// Preferred context for GetHttpContext. When it is null, GetHttpContext falls back to
	/// GetHttpContextBase.
	/// </summary>
	private static object httpCtx = null;

  /// <summary>
  /// Returns null, so GetHttpContext is non-null only when httpCtx holds a value.
  /// </summary>
  private static Object GetHttpContextBase() {
			return null;
	}
  private static Object GetHttpContext() {
			try {
        // Any exception while resolving the context is caught and treated as no context, which
        // sends the constructor to a different licensing branch.
        return httpCtx ?? GetHttpContextBase();
      } catch {
							return null;
			}
  }



  PaymentGateway.SettlementClient obj;     // the object that implements most behavior
  object syncObj;    // the object used for synchronization

  /// <summary>
  /// Runtime key from the constructor or from RuntimeLicense. Every ValidateRuntimeKey call in this
  /// class receives it.
  /// </summary>
  private String rtk;
	private System.ComponentModel.License lob; // for design-time licensing
/// <summary>
/// Chains to the main constructor with no container and no runtime key, so licensing goes through
/// the engine check or LicenseManager.
/// </summary>
public Tsyssettle() : this((System.ComponentModel.IContainer) null, (string)null) {
}
public Tsyssettle(string rtk) : this((System.ComponentModel.IContainer) null, rtk) {
}
public Tsyssettle(System.ComponentModel.IContainer container) : this(container, (string)null) {
}
/// <summary>
/// Set once a license check has passed. Config, Interrupt, Reset and SendSettlement validate rtk
/// lazily while it is false, then set it so later calls skip the check.
/// </summary>
private bool rtk_pass = false;
/// <summary>
/// Builds the engine first and checks licensing second, so the engine already exists whichever
/// licensing branch runs or throws.
/// </summary>
public Tsyssettle(System.ComponentModel.IContainer container, string rtk) {
			// Registering with the container lets the container dispose this component along with
			// its other children.
			if (container != null) {
    container.Add(this);
    }
				


    try {

    syncObj = new object();
    // The engine receives this instance as its event sink and shares syncObj, which the Fire
    // methods also lock while marshalling.
    obj = new PaymentGateway.SettlementClient(this, syncObj);
    // These engine setters back the public properties: SetMerchantBankId backs AgentBankNumber,
    // SetKeyBlock backs AgentChainNumber's setter, SetPort backs BatchNumber's setter,
    // SetTerminalId backs MerchantLocalPhone and SetMerchantCode backs TerminalId. The seeded
    // values match those properties' DefaultValue attributes.
    obj.SetMerchantBankId("000000");
    obj.SetKeyBlock("000000");
    obj.SetPort(0);
    obj.SetIndustryType(1);
    obj.SetTerminalId("");
    obj.SetMerchantCode("00000001");

    // Default Property Settings
    obj.SetTimeout(30);                 
    } catch (PaymentGateway.EngineException e) { }
   // Holds the caller's LicenseManager context so the web branch can restore it afterwards.
   System.ComponentModel.LicenseContext ctx;
    // If the engine reports an already verified license, no further check is made.
    if (PaymentGateway.IEngineAccess.IsLicenseVerified())  { 
        rtk_pass = true;
    } else if (rtk != null) { 
        this.rtk = rtk; 
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(72, typeof(Tsyssettle), rtk);
        rtk_pass = true;
   
    } else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
					// Locking on the LicenseManager type serializes the context swap between
					// instances constructed on different threads.
					lock (typeof(System.ComponentModel.LicenseManager)) { 
							ctx = System.ComponentModel.LicenseManager.CurrentContext;
							try {
									// A RuntimeLicenseContext replaces the current context for the
									// Validate call, and LockContext stops other code from
									// replacing it meanwhile. Validation exceptions are swallowed
									// here.
									System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
									System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
									System.ComponentModel.LicenseManager.Validate(typeof(Tsyssettle), this);
							}  catch (System.Exception ex) { }
							finally {
									// Runs even if Validate threw, so the lock is released and the
									// caller's context restored every time this branch is taken.
									System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
									System.ComponentModel.LicenseManager.CurrentContext = ctx;
							}
					}
		} else { 
					// Standard LicenseManager.Validate, which throws LicenseException when no
					// valid license exists. The returned License is kept in lob so MyDispose can
					// release it. rtk_pass stays false on this path as well.
					lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsyssettle), this);
			}
}

/// <summary>
/// Releases the license first, then the engine. lob is nulled so a repeated call does not dispose
/// the license again.
/// </summary>
private void MyDispose() {
    if (lob != null) {
     lob.Dispose();
     lob = null;
     }
    if (obj != null) obj.Dispose();
}



 [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
 [Category("TSYSSettle")]
 [Description("Runtime license key (derived automatically from the development license).")]
 [DefaultValue("")]
 [Browsable(false)]
  	public string RuntimeLicense {
			get {
							// An empty or null key is derived lazily. stateInfo is passed by
							// reference and ignored afterwards, and a failed derivation is
							// swallowed so the getter returns "".
							if (rtk == null || rtk.Length <= 0) {
												try {
                          int stateInfo = 0;
            rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(72, typeof(Tsyssettle), ref stateInfo);
												} catch (Exception e_) { }
							}
							return (rtk == null) ? "" : rtk;
			}
			set {
							// Null or empty values are ignored, so assigning "" keeps the current
							// key. Assigning "-" clears it: "-" has length 1, so rtk first becomes
							// "-" and the next check immediately sets it to null.
							if (value != null && value.Length > 0) {
									rtk = value;
							}
							if (value == "-") {
									rtk = null;
							}
			}
	}

  /// <summary>
  /// The finally block makes base.Dispose run even when releasing the license or the engine throws.
  /// </summary>
  protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      } finally {
        base.Dispose(disposing);
      }
  }

/*
 * Information About Component
 */
    [Editor(typeof(AboutTsyssettleTypeEditor),typeof(UITypeEditor))]
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]    [ParenthesizePropertyName(true)]
    [Description("Information about the component. Click to visit the product web page.")]
      public string About {
      // Fixed string. The no-op setter exists only so designer serialization accepts the property.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { /* nop (to enable DesignerSerialization) */ }
    }



  #region Event Declarations

  /// <summary>
  /// One delegate per event, each taking a matching args class that the Fire methods below fill in.
  /// </summary>
  public delegate void OnConnectedHandler(object sender, TsyssettleConnectedEventArgs e);
  public delegate void OnDataPacketInHandler(object sender, TsyssettleDataPacketInEventArgs e);
  public delegate void OnDataPacketOutHandler(object sender, TsyssettleDataPacketOutEventArgs e);
  public delegate void OnDisconnectedHandler(object sender, TsyssettleDisconnectedEventArgs e);
  public delegate void OnErrorHandler(object sender, TsyssettleErrorEventArgs e);
  public delegate void OnSSLServerAuthenticationHandler(object sender, TsyssettleSSLServerAuthenticationEventArgs e);
  public delegate void OnSSLStatusHandler(object sender, TsyssettleSSLStatusEventArgs e);



  [Description("Fired immediately after a connection completes (or fails).")]
  public event OnConnectedHandler OnConnected;

  [Description("Fired when receiving a data packet from the transaction server.")]
  public event OnDataPacketInHandler OnDataPacketIn;

  [Description("Fired when sending a data packet to the transaction server.")]
  public event OnDataPacketOutHandler OnDataPacketOut;

  [Description("Fired when a connection is closed.")]
  public event OnDisconnectedHandler OnDisconnected;

  [Description("Information about errors during data delivery.")]
  public event OnErrorHandler OnError;

  [Description("Fired after the server presents its certificate to the client.")]
  public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

  [Description("Shows the progress of the secure connection.")]
  public event OnSSLStatusHandler OnSSLStatus;
  #endregion

  /// <summary>
  /// When non-null, the Fire methods check InvokeRequired on this control and marshal handler calls
  /// onto its thread.
  /// </summary>
  Control invoker = null;

  [ Description("If set to a valid Control, all event calls are synchronized through it.")]
  [ DefaultValue(null)]
  [ Browsable(true) ]
  public Control InvokeThrough {
    get { return invoker; }
    set { invoker = value; }
  }

  [ Description("Gets or sets an object that can be used to synchronize access to this component.")]
  [ Browsable(false) ]
  [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
  public object SyncRoot {
    // Reads and writes the engine's sync root through IEngineAccess. The Fire methods keep locking
    // the syncObj created in the constructor, whatever value is assigned here.
    get { return ((PaymentGateway.IEngineAccess) obj).GetSyncRoot(); }
    set { obj.SetSyncRoot(value); }
  }

  #region Event Firing Methods

  /// <summary>
  /// Raised by the engine. No args are built when nobody subscribed. Handler exceptions never
  /// propagate to the engine caller: they become an OnError event and an engine error report.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireConnected(
             int statusCode, 
             string description) {

    if (OnConnected != null) {
      TsyssettleConnectedEventArgs e = new TsyssettleConnectedEventArgs();
      // Copies the engine's charset into the args, presumably so they can convert between strings
      // and bytes.
      e.Charset = obj.GetCharset();
      
      e._StatusCode = (int) statusCode;
      e._Description = (string) description;
      try {
        // Off the control's thread, the handler is queued with BeginInvoke. The caller then holds
        // syncObj and calls ThreadWaiter.Wait with syncObj and 10 until IsCompleted, and EndInvoke
        // rethrows any handler exception into the catch below.
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnConnected, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnConnected(this, e);
        } // else
      } catch (Exception ex) {
        // Wraps the handler's exception with code -1 and an "External application error: " prefix.
        // For example, a handler throwing "boom" yields the description "External application
        // error: boom".
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          // OnError is raised directly on the current thread, not through invoker, and only if it
          // has subscribers. ReportError then runs either way.
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
    }
  }

  /// <summary>
  /// Same dispatch as FireConnected. The engine's byte array is handed to the args without copying,
  /// so the handler sees the same array.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDataPacketIn(
             byte[] dataPacket) {

    if (OnDataPacketIn != null) {
      TsyssettleDataPacketInEventArgs e = new TsyssettleDataPacketInEventArgs();
      e.Charset = obj.GetCharset();
      
      e._DataPacketB = (byte[]) dataPacket;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnDataPacketIn, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnDataPacketIn(this, e);
        } // else
      } catch (Exception ex) {
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
    }
  }

  /// <summary>
  /// Same dispatch as FireConnected, for outgoing packets. The array is shared with the engine, not
  /// copied.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDataPacketOut(
             byte[] dataPacket) {

    if (OnDataPacketOut != null) {
      TsyssettleDataPacketOutEventArgs e = new TsyssettleDataPacketOutEventArgs();
      e.Charset = obj.GetCharset();
      
      e._DataPacketB = (byte[]) dataPacket;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnDataPacketOut, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnDataPacketOut(this, e);
        } // else
      } catch (Exception ex) {
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
    }
  }

  /// <summary>
  /// Same dispatch as FireConnected for connection close, carrying the status code and description.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDisconnected(
             int statusCode, 
             string description) {

    if (OnDisconnected != null) {
      TsyssettleDisconnectedEventArgs e = new TsyssettleDisconnectedEventArgs();
      e.Charset = obj.GetCharset();
      
      e._StatusCode = (int) statusCode;
      e._Description = (string) description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnDisconnected, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnDisconnected(this, e);
        } // else
      } catch (Exception ex) {
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
    }
  }

  /// <summary>
  /// Raises OnError with the same marshalling as the other events.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireError(
             int errorCode, 
             string description) {

    if (OnError != null) {
      TsyssettleErrorEventArgs e = new TsyssettleErrorEventArgs();
      e.Charset = obj.GetCharset();
      
      e._ErrorCode = (int) errorCode;
      e._Description = (string) description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnError(this, e);
        } // else
      } catch (Exception ex) {
        // A failing OnError handler is only reported to the engine. OnError is not raised again,
        // so an error handler that throws cannot trigger itself.
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        obj.ReportError(exc);
      }
    }
  }

  /// <summary>
  /// accept is an in/out flag: accept[0] seeds e._Accept, and the handler's final choice is written
  /// back for the engine. It must have at least one element, because indexing it sits outside the
  /// try block.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLServerAuthentication(
             byte[] certEncoded, 
             string certSubject, 
             string certIssuer, 
             string status, 
             bool[] accept) {

    if (OnSSLServerAuthentication != null) {
      TsyssettleSSLServerAuthenticationEventArgs e = new TsyssettleSSLServerAuthenticationEventArgs();
      e.Charset = obj.GetCharset();
      
      e._CertEncodedB = (byte[]) certEncoded;
      e._CertSubject = (string) certSubject;
      e._CertIssuer = (string) certIssuer;
      e._Status = (string) status;
      e._Accept = (bool) accept[0];
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnSSLServerAuthentication(this, e);
        } // else
      } catch (Exception ex) {
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
      // Runs after the catch too, so the engine receives whatever Accept value the handler set
      // before any exception. Example: accept[0] is false, the handler sets Accept to true and
      // then throws, and the engine still reads true.
      accept[0] = (bool) e._Accept;
    }
  }

  /// <summary>
  /// Same dispatch as FireConnected, passing a progress message for the secure connection.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLStatus(
             string message) {

    if (OnSSLStatus != null) {
      TsyssettleSSLStatusEventArgs e = new TsyssettleSSLStatusEventArgs();
      e.Charset = obj.GetCharset();
      
      e._Message = (string) message;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e });
            while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
            invoker.EndInvoke(ar);
          }
        } else {
          OnSSLStatus(this, e);
        } // else
      } catch (Exception ex) {
        PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
        if (OnError != null) {
          TsyssettleErrorEventArgs ee = new TsyssettleErrorEventArgs();
          ee._ErrorCode = exc.GetCode();
          ee._Description = exc.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(exc);
      }
    }
  }

  #endregion



  #region Property Accessors

    /// <summary>
  ///   Contains information about the batch settlement, as computed by the component.
  /// </summary>
  [Description("Contains information about the batch settlement, as computed by the component.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public TSYSBatchInfo Batch {
    // Each get builds a new TSYSBatchInfo over the engine's batch data, or returns null when the
    // engine has none.
    get {
      try {
        BatchInfoData retVal__ = obj.GetBatchInfo();

        return ((retVal__ != null) ? (new TSYSBatchInfo(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  /// <summary>
  /// Designers call ShouldSerialize methods by naming convention. Returning false keeps this
  /// read-only, engine-computed value out of generated code.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeBatch() {
    return false;
  }
    /// <summary>
  ///   Collection of detail records to send in the settlement.
  /// </summary>
  [Description("Collection of detail records to send in the settlement.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  public TSYSRecordTypeList DetailRecords {
    get {
      try {

        // Builds a new list wrapper over the engine's detail collection on every get. Unlike most
        // accessors here, engine errors surface as InPayDirectException.
        return new TSYSRecordTypeList(obj.GetDetails(), false);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
    }
  }
    /// <summary>
  ///   Contains information about settlement errors.
  /// </summary>
  [Description("Contains information about settlement errors.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public TSYSBatchErrorInfo Error {
    get {
      try {
        // Error info comes from the engine's GetTerminalInfo and is null when the engine returns
        // nothing.
        BatchErrorData retVal__ = obj.GetTerminalInfo();

        return ((retVal__ != null) ? (new TSYSBatchErrorInfo(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeError() {
    return false;
  }
    /// <summary>
  ///   Contains the merchant's setup information.
  /// </summary>
  [Description("Contains the merchant's setup information.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  public TSYSMerchant Merchant {
    get {
      try {
        MerchantData retVal__ = obj.GetMerchantInfo();

        return ((retVal__ != null) ? (new TSYSMerchant(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        // Null passes straight through to the engine. Otherwise the wrapper's underlying engine
        // data is stored via Unwrap.
        obj.SetMerchantInfo((value != null) ? value.Unwrap() : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeMerchant() {
    // The merchant is serialized only when the engine holds merchant data. Reading Merchant here
    // builds a new wrapper.
    return (Merchant != null);
  }
    /// <summary>
  ///   Contains the response to a batch settlement.
  /// </summary>
  [Description("Contains the response to a batch settlement.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public TSYSSettleResponse Response {
    get {
      try {
        // Settlement response data is read from the engine's GetMerchantInfo2 and exposed after
        // SendSettlement.
        ISettleResponseNative retVal__ = obj.GetMerchantInfo2();

        return ((retVal__ != null) ? (new TSYSSettleResponse(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeResponse() {
    return false;
  }
    /// <summary>
  ///   Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
  /// </summary>
  [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
  [Browsable(true)]
  public Certificate SSLAcceptServerCert {
    get {
      try {
        CertificateData retVal__ = obj.GetSSLAcceptServerCert();

        // Builds a new Certificate wrapper on every read, or returns null when the engine has no
        // accepted certificate.
        return ((retVal__ != null) ? (new Certificate(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        // A null value is forwarded as null. Otherwise the certificate's engine data is stored
        // through Unwrap.
        obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLAcceptServerCert() {
    // Serialized only while the engine holds a certificate to accept.
    return (SSLAcceptServerCert != null);
  }
    /// <summary>
  ///   The certificate to be used during SSL negotiation.
  /// </summary>
  [Description("The certificate to be used during SSL negotiation.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
  [Browsable(true)]
  public Certificate SSLCert {
    get {
      try {
        CertificateData retVal__ = obj.GetSSLCert();

        // Each read wraps the engine's client certificate data in a new Certificate, or returns
        // null when none is set.
        return ((retVal__ != null) ? (new Certificate(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetSSLCert((value != null) ? value.Unwrap() : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLCert() {
    return (SSLCert != null);
  }
    /// <summary>
  ///   The server certificate for the last established connection.
  /// </summary>
  [Description("The server certificate for the last established connection.")]
  [Category("TSYSSettle")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [ReadOnly(true)]
  public Certificate SSLServerCert {
    get {
      try {
        CertificateData retVal__ = obj.GetSSLServerCert();

        // Reflects the last connection's server certificate, so it is never serialized.
        return ((retVal__ != null) ? (new Certificate(retVal__)) : null);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLServerCert() {
    return false;
  }
    /// <summary>
  ///   Identifies a specific agent entity of the member bank or processor.
  /// </summary>
  [Description("Identifies a specific agent entity of the member bank or processor.")]
  [DefaultValue("000000")]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public string AgentBankNumber {
    get {
      try {
        // Reads through GetMerchantBankId2 and writes through SetMerchantBankId, which the
        // constructor seeded with "000000".
        return obj.GetMerchantBankId2();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetMerchantBankId(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   Identifies a specific chain of an agent organization.
  /// </summary>
  [Description("Identifies a specific chain of an agent organization.")]
  [DefaultValue("000000")]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public string AgentChainNumber {
    get {
      try {
        // The getter reads GetAgentBankNumber and the setter writes SetKeyBlock, the setter the
        // constructor seeded with "000000".
        return obj.GetAgentBankNumber();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetKeyBlock(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   Sequence number of this batch transaction.
  /// </summary>
  [Description("Sequence number of this batch transaction.")]
  [DefaultValue(0)]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public int BatchNumber {
    get {
      try {
        // The getter reads GetBatchNumber and the setter writes SetPort, which the constructor
        // seeded with 0.
        return obj.GetBatchNumber();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetPort(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   Code which indicates the industry the merchant is engaged in.
  /// </summary>
  [Description("Code which indicates the industry the merchant is engaged in.")]
  [DefaultValue(TsyssettleIndustryTypes.sitRetail)]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public TsyssettleIndustryTypes IndustryType {
    get {
      try {
        // Plain casts between int and the enum. An engine value with no matching enum member still
        // converts without error.
        return (TsyssettleIndustryTypes) obj.GetIndustryType();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetIndustryType((int) value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   Merchant's local phone number. Used in settlement only.
  /// </summary>
  [Description("Merchant's local phone number. Used in settlement only.")]
  [DefaultValue("")]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public string MerchantLocalPhone {
    get {
      try {
        // Backed by the engine's terminal id field, which the constructor seeded with "".
        return obj.GetTerminalId();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetTerminalId(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   Contains number to accommodate a POS device tracking number.
  /// </summary>
  [Description("Contains number to accommodate a POS device tracking number.")]
  [DefaultValue("00000001")]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public string TerminalId {
    get {
      try {
        // Backed by the engine's merchant code field, which the constructor seeded with
        // "00000001".
        return obj.GetMerchantCode();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetMerchantCode(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
    /// <summary>
  ///   A timeout for the component.
  /// </summary>
  [Description("A timeout for the component.")]
  [DefaultValue(30)]
  [Category("TSYSSettle")]
  [Browsable(true)]
  public int Timeout {
    get {
      try {
        // Read through the ITimeoutSettings interface and written with SetTimeout, which the
        // constructor seeded with 30.
        return ((ITimeoutSettings) obj).D();

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
    set {
      try {

        obj.SetTimeout(value);

      } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
    }
  }
  #endregion



  #region Methods

  /// <summary>
  /// Each public method starts with the same lazy license check. A key that fails validation stops
  /// the call before the engine is touched.
  /// </summary>
  public string Config(string configurationString) {
    if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(72, typeof(Tsyssettle), rtk);
        rtk_pass = true;
    }
    // Exact, case-sensitive match. "NodeID" is answered from ConfigDefaults without calling the
    // engine, while every other string is forwarded.
    if (configurationString == "NodeID") {
        return PaymentGateway.ConfigDefaults.GetNodeId();
    }
    try {

    // Engine errors from configuration come back as InPayDirectTsyssettleException.
    return ((PaymentGateway.IEngineAccess) obj).Config(configurationString);

    } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
  }

  /// <summary>
  /// Forwards to the engine's Interrupt after the license check.
  /// </summary>
  public void Interrupt() {
    if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(72, typeof(Tsyssettle), rtk);
        rtk_pass = true;
    }
    try {

    obj.Interrupt();

    } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
  }

  /// <summary>
  /// Forwards to the engine's Reset after the license check, rewrapping engine errors.
  /// </summary>
  public void Reset() {
    if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(72, typeof(Tsyssettle), rtk);
        rtk_pass = true;
    }
    try {

    obj.Reset();

    } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
  }

  /// <summary>
  /// Runs the engine's SettleBatch with the current properties and detail records. Results are read
  /// back through Response, Batch and Error.
  /// </summary>
  public void SendSettlement() {
    if (!rtk_pass) {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(72, typeof(Tsyssettle), rtk);
        rtk_pass = true;
    }
    try {

    obj.SettleBatch();

    } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyssettleException(e); }
  }

  #endregion


}
}
