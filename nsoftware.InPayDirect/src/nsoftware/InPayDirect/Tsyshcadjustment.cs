/*
 * Tsyshcadjustment is a designer-visible component that wraps one engine AdjustmentRequest built
 * in its constructor. Each property accessor forwards to a getter or setter on that engine and
 * rethrows any EngineException as InPayDirectTsyshcadjustmentException. The public operations
 * AdjustTransaction, Config, Interrupt and Reset first make sure the runtime license has been
 * checked once, tracked by rtk_pass. The engine is given this component and syncObj when it is
 * created. The Fire methods raise the public events either directly or marshalled through the
 * InvokeThrough control while holding syncObj. TsyshcadjustmentExtraValues supplies licenses when
 * LicenseManager validates this type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Text;
using PaymentGateway;
namespace nsoftware.InPayDirect{
 using System.Windows.Forms;
 using System.Runtime.CompilerServices;
  /// <summary>
  /// The LicenseProvider attribute makes LicenseManager.Validate on this type go through
  /// TsyshcadjustmentExtraValues.GetLicense, which SetRuntimeLicense relies on.
  /// </summary>
  [DefaultEvent("OnSSLStatus")]
   [LicenseProvider(typeof(TsyshcadjustmentExtraValues))]
    public class Tsyshcadjustment : System.ComponentModel.Component , PaymentGateway.ErrorNotifier , PaymentGateway.IConfigurable { 
    /// <summary>
    /// The engine object behind every property and operation; it is created in the constructor and
    /// released in MyDispose.
    /// </summary>
    private PaymentGateway.AdjustmentRequest obj;
    /// <summary>
    /// Shared with the engine at construction and used by the Fire methods as both the lock and the
    /// wait object while a marshalled event runs, so engine work and event delivery synchronise on
    /// the same object.
    /// </summary>
    private object syncObj;

    /// <summary>
    /// The three shorter constructors all chain into the two-argument one, passing null for a
    /// missing container or runtime key.
    /// </summary>
    public Tsyshcadjustment() : this((IContainer) null, (string) null) {
} 

    public Tsyshcadjustment(string rtk) : this((IContainer) null, rtk) {
} 

    public Tsyshcadjustment(IContainer container) : this(container, (string) null) {
} 

    public Tsyshcadjustment(IContainer container, string rtk){
		 // Registering with a container lets the container dispose this component, which in turn
		 // releases the engine and the license.
		 if(container != null) container.Add(this);

  // Seeds the engine with zero and empty-string values and a timeout of 30. Any EngineException
  // raised during this setup is swallowed, so construction continues to the license check.
  try{
   syncObj = new object(); 
   obj = new PaymentGateway.AdjustmentRequest(this,syncObj); 
   obj.SetCaptureMode( 0 );
   obj.SetResponseNumber( 0 );
   obj.SetProcessingCode( 0 );
   ((PaymentGateway.GatewayClient2)obj).SetMerchantId( "" );
   obj.SetGoodsIndicator( 0 );
   obj.SetShipToName( "" );
   ((PaymentGateway.GatewayClient2)obj).SetUserName( "" );
   obj.SetInvoiceNumber( "" );
   obj.SetMerchantId( "" );
   obj.SetRoutingId( "" );
   obj.SetRetrievalNumber( "" );
   // The value 30 matches the DefaultValue(30) on the Timeout property, so the designer treats a
   // fresh component as unchanged.
   obj.SetTimeout( 30 );
   obj.SetRawResponse( "" );
   obj.SetTransactionNumber( 0 );
  } catch(PaymentGateway.EngineException){}

	 // Runs after the engine exists. A null rtk leaves the decision to the engine's verified flag
	 // or to LicenseManager, as traced in SetRuntimeLicense.
	 this.SetRuntimeLicense(rtk);
}

  /// <summary>
  /// Runtime license key (derived automatically from the development license).
  /// </summary>
  [DefaultValue("")]
  [Browsable(false)]
  [Description("Runtime license key (derived automatically from the development license).")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Category("TSYSHCAdjustment")]
  public string RuntimeLicense {
   // Returns a cached non-empty key first. Otherwise it asks LicenseHelper for a key and stores
   // the answer in rtk, so later reads reuse it. Exceptions from that lookup are swallowed, and a
   // null result is reported as "".
   get{
   if(rtk != null && rtk.Length>0)return rtk;
	try{
	 int info = 0;
	 rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(75,typeof(Tsyshcadjustment),ref info);
	}catch(Exception ex){}
	if(rtk==null)return "";
    return rtk;
  }
   set{
 // Null or "" leaves rtk unchanged. Any other text is stored. For "-", the first line stores "-"
 // and the next line clears rtk to null, so the getter looks the key up again.
 if(value!=null && value.Length>0)rtk = value;
 if(value == "-")rtk = null;
}
  }

  /// <summary>
  /// False until a key has been validated or the engine reports the license as verified. Each
  /// public operation validates on first use and then sets this flag. If validation throws, the
  /// flag stays false and the next call tries again.
  /// </summary>
  private bool rtk_pass = false;
  private string rtk;
  private static object httpCtx = null;
   
   /// <summary>
   /// A single static key passed to both LockContext and UnlockContext, because LicenseManager only
   /// unlocks its context with the same object that locked it.
   /// </summary>
   private static readonly object licenseManagerLock = new object(); 
   /// <summary>
   /// The license returned by LicenseManager.Validate, held for the component's lifetime and
   /// disposed in MyDispose.
   /// </summary>
   private System.ComponentModel.License lob; 
   
 
   private static object GetHttpContextBase() {
     return null;
   }

   /// <summary>
   /// Prefers the static httpCtx and otherwise uses GetHttpContextBase. Any exception is turned
   /// into null, so callers only need to test for null.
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
   /// Checks are tried in order: an already verified engine, then an explicit key, then
   /// LicenseManager. Only the explicit-key path can pass a wrong key to ValidateRuntimeKey, so an
   /// exception there propagates to the constructor.
   /// </summary>
   private void SetRuntimeLicense(string rtk){
	 // When the engine already reports a verified license, no key is needed and later operations
	 // skip validation.
	 if(PaymentGateway.IEngineAccess.IsLicenseVerified()){
      rtk_pass = true;
      return;
     }
     if(rtk!=null){
      this.rtk = rtk;
      // rtk is stored before validation, so the RuntimeLicense getter returns the supplied key
      // even if ValidateRuntimeKey throws and rtk_pass stays false.
      PaymentGateway.LicenseHelper.ValidateRuntimeKey(75,typeof(nsoftware.InPayDirect.Tsyshcadjustment),rtk);
      rtk_pass = true;
	  return;
	 }
     // This branch applies only when an HTTP context object is found and LicenseManager is in
     // runtime mode. In that case validation runs under a temporary RuntimeLicenseContext instead
     // of the current one.
     if(GetHttpContext()!=null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime){
	  // Locking on the LicenseManager type serialises the swap of the process-wide CurrentContext
	  // between instances.
	  lock(typeof(System.ComponentModel.LicenseManager)){
       // Saves the current context so the finally block can put it back even when Validate throws.
       System.ComponentModel.LicenseContext bckup = System.ComponentModel.LicenseManager.CurrentContext;
       try{
        System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
        System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
        // Any failure here is swallowed, so this branch never stops construction, and lob is not
        // set on this path.
        System.ComponentModel.LicenseManager.Validate(typeof(Tsyshcadjustment),this);
       }catch(Exception ex){}
	   finally{
        // Unlocks before restoring the saved context, because LicenseManager refuses to change
        // CurrentContext while it is locked.
        System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
        System.ComponentModel.LicenseManager.CurrentContext = bckup;
	   }
	  }
	 } else {
       // Outside the HTTP branch the returned license is kept in lob, and LicenseManager.Validate
       // throws LicenseException if the provider returns no license.
       lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsyshcadjustment), this);
	 }
	}

   /// <summary>
   /// Releases the license before the engine, and nulls lob so a second call does not dispose it
   /// twice.
   /// </summary>
   private void MyDispose() {
	if(lob!=null) {
     lob.Dispose();
	 lob = null;
    }
	if (obj != null) obj.Dispose();
  } 

  [Description("Information about the component. Click to visit the product web page.")]
  [EditorAttribute(typeof(nsoftware.InPayDirect.AboutTsyshcadjustmentTypeEditor), typeof(UITypeEditor))]
  [ParenthesizePropertyName(true)]
  [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
  public string About {
    // Returns fixed text. The empty setter lets the designer show the property through its type
    // editor without storing anything.
    get { return "Direct Payment Integrator V6 [Build 6160]"; }
    set { }
  }

  
  /// <summary>
  /// Runs MyDispose whatever the disposing flag is. The finally block makes sure base.Dispose runs
  /// even if releasing the engine throws.
  /// </summary>
  protected override void Dispose(bool disposing) {
   try{MyDispose();}
    finally {
     base.Dispose(disposing);
    }
  }

  #region Events
  /// <summary>
  /// Information about errors during data delivery.
  ///
  /// Remarks:
  /// The OnError event is fired in case of exceptions in the component's underlying thread.
  /// Normally these exceptions should not occur and indicate either improper use of the component,
  /// or a bug - either in the component or the software it utilizes.
  /// 
  /// </summary>
  public delegate void OnErrorHandler(object sender, TsyshcadjustmentErrorEventArgs e);
  [Description("Information about errors during data delivery.")]
  public event OnErrorHandler OnError;
   
  /// <summary>
  /// Fired after the server presents its certificate to the client.
  ///
  /// Remarks:
  /// This event is fired after the server presents its certificate during secure connection establishment.  It is
  /// recommended that the users inspect the certificate and make sure that it is valid.
  /// 			
  /// 			The accept variable indicates whether the client should continue with connection establishment.  If the variable is set 
  /// 			to false (default), the connection will be terminated.  If the user has accepted the certificate, 
  /// 			the variable should be set to true before the event handler returns.
  /// 
  ///   
  /// 		   Status is a text description of the validation result. It will be empty when the certificate is valid, and contain 
  /// 		   an error message when the certificate has been deemed invalid.
  /// 
  /// </summary>
  public delegate void OnSSLServerAuthenticationHandler(object sender, TsyshcadjustmentSSLServerAuthenticationEventArgs e);
  [Description("Fired after the server presents its certificate to the client.")]
  public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
   
  /// <summary>
  /// Shows the progress of the secure connection.
  ///
  /// Remarks:
  /// The event is fired for informational 
  /// purposes to provide the status of the secured connection.
  /// 
  /// </summary>
  public delegate void OnSSLStatusHandler(object sender, TsyshcadjustmentSSLStatusEventArgs e);
  [Description("Shows the progress of the secure connection.")]
  public event OnSSLStatusHandler OnSSLStatus;  
  #endregion
  #region FireEvents
  /// <summary>
  /// Builds the event arguments only when a handler is attached, so nothing is allocated when no
  /// one listens.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireError(int errorCode, string description) {
    if(OnError != null) {
     TsyshcadjustmentErrorEventArgs e = new TsyshcadjustmentErrorEventArgs();
     // Copies the engine's charset into the arguments before the handler sees them.
     e.Charset = obj.GetCharset();
     e._ErrorCode = errorCode;
     e._Description = description;
     // An exception from the handler, whether it ran directly or through EndInvoke, is wrapped as
     // an EngineException with code -1 and passed to obj.ReportError. Unlike the other Fire
     // methods, this one does not raise OnError again.
     try {
      // Marshals only when InvokeThrough is set and the caller is not on that control's thread.
      // Otherwise the handler runs on the calling thread.
      if(invoker != null && invoker.InvokeRequired) {
        IAsyncResult ar;
       lock(syncObj) {
        // The handler is queued on the control's thread while syncObj is held. The loop then polls
        // IsCompleted through ThreadWaiter.Wait on syncObj in 10-unit steps until the call
        // finishes.
        ar = invoker.BeginInvoke(OnError, new object[] {this, e});
        while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj,10);
        // Collects the result of the marshalled call while still inside the lock, so the Fire
        // method returns only after the handler has finished.
        invoker.EndInvoke(ar);
       }
      } else OnError(this, e);
     }catch(Exception oException){ EngineException oEx = new EngineException(oException, -1, "External application error: " + oException.Message); this.obj.ReportError(oEx); }
    }
  } 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
    if(OnSSLServerAuthentication != null) {
     TsyshcadjustmentSSLServerAuthenticationEventArgs e = new TsyshcadjustmentSSLServerAuthenticationEventArgs();
     e.Charset = obj.GetCharset();
     // The engine's array is stored as it is. The CertEncoded getter hands out a new copy on each
     // read, so handlers cannot change the stored bytes.
     e._CertEncodedB = certEncoded;
     e._CertSubject = certSubject;
     e._CertIssuer = certIssuer;
     e._Status = status;
     // The handler starts from the engine's current decision rather than false, so a handler that
     // leaves Accept alone keeps that decision.
     e._Accept = accept[0];
     try {
      if(invoker != null && invoker.InvokeRequired) {
	    IAsyncResult ar;
	    // Locks on syncObj and also waits on it, matching the other Fire methods.
	    object lockObj = syncObj;
        
        lock(lockObj) {
         ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});
         while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj,10);
         invoker.EndInvoke(ar);
		}
       } else OnSSLServerAuthentication(this, e);
     }catch(Exception oException){ EngineException oEx = new EngineException(oException, -1, "External application error: " + oException.Message); if(OnError != null) { TsyshcadjustmentErrorEventArgs eo = new TsyshcadjustmentErrorEventArgs(); eo._ErrorCode = oEx.GetCode(); eo._Description = oEx.GetDescription(); OnError(this, eo); } this.obj.ReportError(oEx); }
     // Writes the decision back even after a handler exception. With no handler attached,
     // accept[0] is left untouched.
     accept[0] = e.Accept;
    }
  } 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLStatus(string message) {
    if(OnSSLStatus != null) {
     TsyshcadjustmentSSLStatusEventArgs e = new TsyshcadjustmentSSLStatusEventArgs();
     e.Charset = obj.GetCharset();
     e._Message = message;
     try {
      if(invoker != null && invoker.InvokeRequired) {
        IAsyncResult ar;
       lock(syncObj) {
        ar = invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});
        while(!ar.IsCompleted) ThreadWaiter.Wait(syncObj,10);
        invoker.EndInvoke(ar);
       }
      } else OnSSLStatus(this, e);
     }catch(Exception oException){ EngineException oEx = new EngineException(oException, -1, "External application error: " + oException.Message); if(OnError != null) { TsyshcadjustmentErrorEventArgs eo = new TsyshcadjustmentErrorEventArgs(); eo._ErrorCode = oEx.GetCode(); eo._Description = oEx.GetDescription(); OnError(this, eo); } this.obj.ReportError(oEx); }
    }
  } 
  #endregion 

  /// <remarks>
  /// If set to a valid Control, all event calls are synchronized through it.
  /// </remarks>
  [DefaultValue(null)]
  [Browsable(true)]
  [Description("If set to a valid Control, all event calls are synchronized through it.")]
  public Control InvokeThrough {
   // A null control turns marshalling off, and every Fire method then calls its handler on the
   // engine's calling thread.
   get { return invoker;}
   set { invoker = value; }
  }
  
  private Control invoker;

  [Browsable(false)]
  [Description("Gets or sets an object that can be used to synchronize access to this component.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Object SyncRoot {
   // Both accessors go straight to the engine, so callers can lock the same object the engine
   // uses.
   get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot();}
   set { obj.SetSyncRoot(value);}
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeLevel2(){
   return(this.Level2 != null);
  }

  /// <summary>
  /// Validates the license on first use, then runs the engine adjustment. Engine failures surface
  /// as InPayDirectTsyshcadjustmentException.
  /// </summary>
  public void AdjustTransaction() {
   if(!rtk_pass) {
    PaymentGateway.LicenseHelper.ValidateRuntimeKey(75,typeof(nsoftware.InPayDirect.Tsyshcadjustment),rtk);
    rtk_pass = true;
   }
   try  {
     obj.Adjust();
    } catch (PaymentGateway.EngineException e) {
     throw new InPayDirectTsyshcadjustmentException(e);
    }
   } 

  public string Config(string configurationString) {
   if(!rtk_pass) {
    PaymentGateway.LicenseHelper.ValidateRuntimeKey(75,typeof(nsoftware.InPayDirect.Tsyshcadjustment),rtk);
    rtk_pass = true;
   }
   // The "NodeID" query is answered from ConfigDefaults without touching the engine, but only
   // after the license check. Every other string is passed to the engine's Config.
   if(configurationString == ("NodeID")){ return PaymentGateway.ConfigDefaults.GetNodeId();}; try  {
     return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
    } catch (PaymentGateway.EngineException e) {
     throw new InPayDirectTsyshcadjustmentException(e);
    }
   } 

  /// <summary>
  /// Follows the same license-then-engine pattern as AdjustTransaction and only forwards the call
  /// to the engine's Interrupt.
  /// </summary>
  public void Interrupt() {
   if(!rtk_pass) {
    PaymentGateway.LicenseHelper.ValidateRuntimeKey(75,typeof(nsoftware.InPayDirect.Tsyshcadjustment),rtk);
    rtk_pass = true;
   }
   try  {
     obj.Interrupt();
    } catch (PaymentGateway.EngineException e) {
     throw new InPayDirectTsyshcadjustmentException(e);
    }
   } 

  /// <summary>
  /// Uses the same pattern and forwards to the engine's Reset.
  /// </summary>
  public void Reset() {
   if(!rtk_pass) {
    PaymentGateway.LicenseHelper.ValidateRuntimeKey(75,typeof(nsoftware.InPayDirect.Tsyshcadjustment),rtk);
    rtk_pass = true;
   }
   try  {
     obj.Reset();
    } catch (PaymentGateway.EngineException e) {
     throw new InPayDirectTsyshcadjustmentException(e);
    }
   } 

  /// <summary>
  /// Level2 Corporate Purchasing Card data.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [Description("Level2 Corporate Purchasing Card data.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public TSYSHCLevel2 Level2 {
   // Each read wraps the engine's data in a new TSYSHCLevel2 instance, and returns null when the
   // engine holds none.
   get { 
     try {
       PaymentGateway.Level2Data2 obj2 = obj.GetAccountData();
       return obj2==null ? (TSYSHCLevel2)null : new TSYSHCLevel2(obj2);
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
   set { 
     try {
       // A null value clears the engine's data. Any other value is unwrapped to the engine type
       // before it is stored.
       obj.SetAccountData(value==null ? (PaymentGateway.Level2Data2)null : value.Unwrap());
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeResponse(){
   return false;
  }

  /// <summary>
  /// Contains the response to an adjustment request.
  /// </summary>
  [ReadOnly(true)]
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [Description("Contains the response to an adjustment request.")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public TSYSHCAdjustmentResponse Response{
   // Read-only. Each read builds a new TSYSHCAdjustmentResponse around the engine's data block, or
   // returns null when the engine has none.
   get {
     try {
       PaymentGateway.ExtendedDataBlock obj2 = obj.GetUserName();
       return obj2==null ? (TSYSHCAdjustmentResponse)null : new TSYSHCAdjustmentResponse(obj2);
   }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
    }
  }
  /// <summary>
  /// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
  [EditorAttribute(typeof(nsoftware.InPayDirect.CertificateUITypeEditor), typeof(UITypeEditor))]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Certificate SSLAcceptServerCert {
   // Wraps the engine's certificate data in a new Certificate on each read. A null set clears the
   // certificate.
   get { 
     try {
       PaymentGateway.CertificateData obj2 = obj.GetSSLAcceptServerCert();
       return obj2==null ? (Certificate)null : new Certificate(obj2);
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
   set { 
     try {
       obj.SetSSLAcceptServerCert(value==null ? (PaymentGateway.CertificateData)null : value.Unwrap());
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLAcceptServerCert(){
   return (this.SSLAcceptServerCert != null);
  }

  /// <summary>
  /// The certificate to be used during SSL negotiation.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [Description("The certificate to be used during SSL negotiation.")]
  [EditorAttribute(typeof(nsoftware.InPayDirect.CertificateUITypeEditor), typeof(UITypeEditor))]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Certificate SSLCert {
   get { 
     try {
       PaymentGateway.CertificateData obj2 = obj.GetSSLCert();
       return obj2==null ? (Certificate)null : new Certificate(obj2);
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
   set { 
     try {
       obj.SetSSLCert(value==null ? (PaymentGateway.CertificateData)null : value.Unwrap());
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLCert(){
   return (this.SSLCert != null);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLServerCert(){
   return false;
  }

  /// <summary>
  /// The server certificate for the last established connection.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [Description("The server certificate for the last established connection.")]
  [ReadOnly(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Certificate SSLServerCert {
   // Read-only. Each read wraps whatever certificate the engine recorded, or returns null.
   get { 
     try {
       PaymentGateway.CertificateData obj2 = obj.GetSSLServerCert();
       return obj2==null ? (Certificate)null : new Certificate(obj2);
     }catch(EngineException e){
       throw new InPayDirectTsyshcadjustmentException(e);
     }
   }
  }

  /// <summary>
  /// The capture mode to be used when performing an authorization or adjustment.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(TsyshcadjustmentCaptureModes.cmNormal)]
  [Description("The capture mode to be used when performing an authorization or adjustment.")]
  public TsyshcadjustmentCaptureModes CaptureMode{
    get{
      // The engine's integer is cast to the enum without a range check, so a value the enum does
      // not name comes back as an unnamed enum value.
      try { return (TsyshcadjustmentCaptureModes) obj.GetCaptureMode();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      // The enum's underlying integer is what the engine stores.
      try { obj.SetCaptureMode((int)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The total number of installment payments.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(0)]
  [Description("The total number of installment payments.")]
  public int ClearingSequenceCount{
    get{
      try { return obj.GetResponseNumber();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetResponseNumber(value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The payment number of the total number of installment payments.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(0)]
  [Description("The payment number of the total number of installment payments.")]
  public int ClearingSequenceNumber{
    get{
      try { return obj.GetProcessingCode();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetProcessingCode(value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The unique GenKey value used to identify a POS device.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The unique GenKey value used to identify a POS device.")]
  public string GenKey{
    get{
      try { return obj.GetMerchantId();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { ((PaymentGateway.GatewayClient2)obj).SetMerchantId((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// Used to identify the type of goods purchased over the Internet.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(TsyshcadjustmentGoodsIndicators.tgiNotUsed)]
  [Description("Used to identify the type of goods purchased over the Internet.")]
  public TsyshcadjustmentGoodsIndicators GoodsIndicator{
    get{
      try { return (TsyshcadjustmentGoodsIndicators) obj.GetGoodsIndicator();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetGoodsIndicator((int)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// Invoice number for the purchase.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("Invoice number for the purchase.")]
  public string InvoiceNumber{
    get{
      try { return obj.GetShipToName();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetShipToName((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The unique ID that associates the POS device with the merchant account.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The unique ID that associates the POS device with the merchant account.")]
  public string MerchantId{
    get{
      try { return ((PaymentGateway.GatewayClient2)obj).GetUserName();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { ((PaymentGateway.GatewayClient2)obj).SetUserName((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The original authorized amount for the transaction to be adjusted.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The original authorized amount for the transaction to be adjusted.")]
  public string OriginalAmount{
    get{
      try { return obj.GetOriginalAmount();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetInvoiceNumber((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The retrieval reference number (RRN) used to identify a transaction.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The retrieval reference number (RRN) used to identify a transaction.")]
  public string RetrievalNumber{
    get{
      try { return obj.GetTransactionNumber();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetMerchantId((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The Routing ID assigned to the merchant by TSYS.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The Routing ID assigned to the merchant by TSYS.")]
  public string RoutingId{
    get{
      try { return obj.GetRoutingId();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetRoutingId((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// The final settlement amount.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("The final settlement amount.")]
  public string SettleAmount{
    get{
      try { return obj.GetOrderId();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetRetrievalNumber((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// A timeout for the component.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(30)]
  [Description("A timeout for the component.")]
  public int Timeout{
    get{
      // Read through the ITimeoutSettings interface of the engine and written through the engine's
      // own SetTimeout.
      try { return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetTimeout(value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// Soft (Dynamic) Descriptor.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue("")]
  [Description("Soft (Dynamic) Descriptor.")]
  public string TransactionDesc{
    get{
      try { return obj.GetCustomerReference();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetRawResponse((String)value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
  /// <summary>
  /// Sequence number of this transaction.
  /// </summary>
  [Browsable(true)]
  [Category("TSYSHCAdjustment")]
  [DefaultValue(0)]
  [Description("Sequence number of this transaction.")]
  public int TransactionNumber{
    get{
      // Read through the TransactionRequest view of the engine and written through the engine's
      // own SetTransactionNumber.
      try { return ((PaymentGateway.TransactionRequest)obj).GetTransactionNumber();
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
    set{
      try { obj.SetTransactionNumber(value);
      }catch(EngineException e){
        throw new InPayDirectTsyshcadjustmentException(e);
      }
    }
  }
 } 

 /// <summary>
 /// The license provider named by Tsyshcadjustment's LicenseProvider attribute.
 /// LicenseManager.Validate calls GetLicense with the current context and the component instance.
 /// </summary>
 internal sealed class TsyshcadjustmentExtraValues : LicenseProvider {
  public override License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions) {
   PaymentGateway.LicenseData lic = null;
   // Without a context no license can be produced, and returning null makes LicenseManager treat
   // the instance as unlicensed.
   if (null == context)
    return null;

   if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
    string rq = null;
    try{
     // A security or URI format failure while reading the saved key is treated the same as having
     // no saved key.
     rq = context.GetSavedLicenseKey(type, null);
    }catch(System.Security.SecurityException){} catch(System.UriFormatException){}
    if(rq!=null){
     // The key text plus a terminating NUL is encoded with the system default encoding. For
     // example, a key "K" yields the two bytes for 'K' and 0.
     lic = new PaymentGateway.LicenseData(System.Text.Encoding.Default.GetBytes(rq + "\0"));
     Tsyshcadjustment ctl = ((Tsyshcadjustment)instance);
     // Pushes the saved key into the instance through the RuntimeLicense setter, so its getter
     // later returns this key without another lookup. The cast assumes the instance is a
     // Tsyshcadjustment.
     ctl.RuntimeLicense = rq;
    }
    if(lic!=null){
     return lic;
    }
   }

   // Reached at design time, or at runtime when no saved key was found.
   if(lic == null) {
     string runtimeKey = null;
     try{
      int info = 0;
      runtimeKey = PaymentGateway.LicenseHelper.GetRuntimeKey(75,type,ref info);
     }catch(Exception ex){}
     // Stores the key the helper derives in the context, so a later runtime read of
     // GetSavedLicenseKey can find it. Lookup exceptions are swallowed and leave nothing saved.
     if(runtimeKey!=null)context.SetSavedLicenseKey(type, runtimeKey);
    }

   // The fallback returns a license object with no key data, so Validate still receives a non-null
   // license.
   return new PaymentGateway.LicenseData(null);
  }
 } 

 [System.Runtime.InteropServices.ComVisible(false)]
 public class AboutTsyshcadjustmentTypeEditor : PaymentGateway.TypeEditorBase {
  public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) {
   // Hands the designer request to the base editor, using the same product number that the license
   // calls in Tsyshcadjustment use.
   return I(75,context, provider, value);
  }
 } 
}
