/*
 * Wraps an engine transaction object (obj) as a designer-friendly component for EBT benefit-card
 * transactions: balance inquiry, sale, credit, force, reset and interrupt. The constructor first
 * loads default settings into obj and then settles the license state; each public operation checks
 * rtk_pass and validates the runtime key on its first call before delegating to obj. Properties
 * read and write obj and turn its EngineException into InPayDirectPtechbenefitException. The
 * engine reports progress through the Fire* methods, which raise the public events, marshalling
 * them onto the InvokeThrough control's thread when one is set. syncObj is the lock shared by obj
 * and those event calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
/// <summary>
/// DefaultEvent picks the event a designer opens on double-click; LicenseProvider names the
/// provider that the LicenseManager.Validate calls in the constructor use for this type.
/// </summary>
[DefaultEvent("OnSSLStatus")]
[LicenseProvider(typeof(nsoftware.InPayDirect.PtechbenefitExtraValues))]
public class Ptechbenefit : System.ComponentModel.Component, PaymentGateway.IComponentCore, PaymentGateway.IConfigurable {

    /// <summary>
    /// Engine object that holds all transaction state; every property and operation delegates to
    /// it, and MyDispose disposes it.
    /// </summary>
    private PaymentGateway.EbtTransaction obj;
    /// <summary>
    /// Lock object created in the constructor and passed to obj, so the engine and the event
    /// marshalling in the Fire* methods lock the same object.
    /// </summary>
    private object syncObj;

    /// <summary>
    /// Runtime key from the constructor or the RuntimeLicense setter; it is passed to
    /// LicenseHelper.ValidateRuntimeKey, and the RuntimeLicense getter fills it lazily when it is
    /// empty.
    /// </summary>
    private string rtk;
    /// <summary>
    /// License returned by LicenseManager.Validate in the constructor's last branch; it is held so
    /// that MyDispose can dispose it.
    /// </summary>
    private System.ComponentModel.License lob;
    
    /// <summary>
    /// Passed to LicenseManager.LockContext and UnlockContext, so only the holder of this object
    /// can change the license context while it is swapped.
    /// </summary>
    private readonly static object licenseManagerLock = new object();
    /// <summary>
    /// Context object that GetHttpContext returns when it is set; when it is null, GetHttpContext
    /// falls back to GetHttpContextBase.
    /// </summary>
    static private object httpCtx = null;

  	/// <summary>
  	/// Any exception from the lookup is swallowed and reported as null, so the constructor's branch
  	/// test never throws.
  	/// </summary>
  	private static object GetHttpContext(){
        try{
            return httpCtx ?? GetHttpContextBase();
        }catch{
            return null;
        }
    }

    private static object GetHttpContextBase() {
        return null;
    }
    
    /// <summary>
    /// One delegate type per event; each takes the sender and that event's own EventArgs class from
    /// PtechbenefitEventArgs.cs.
    /// </summary>
    public delegate void OnDataPacketInHandler(object sender, PtechbenefitDataPacketInEventArgs e);
    public delegate void OnDataPacketOutHandler(object sender, PtechbenefitDataPacketOutEventArgs e);
    public delegate void OnErrorHandler(object sender, PtechbenefitErrorEventArgs e);
    public delegate void OnSSLServerAuthenticationHandler(object sender, PtechbenefitSSLServerAuthenticationEventArgs e);
    public delegate void OnSSLStatusHandler(object sender, PtechbenefitSSLStatusEventArgs e);
    
    /// <summary>
    /// Control set through InvokeThrough; when it is non-null and reports InvokeRequired, the Fire*
    /// methods run handlers on its thread through BeginInvoke.
    /// </summary>
    private Control invoker;

    // -------------------------------------------------
    //                CLASS CONSTRUCTORS
    // --------------------------------------------------
    //
    public Ptechbenefit() : this(null, null) {
    }

    /// <summary>
    /// Both of the shorter overloads chain to the two-argument constructor, so construction and
    /// licensing always take the same path.
    /// </summary>
    public Ptechbenefit(string rtk) : this(null, rtk) {
    }

    public Ptechbenefit(System.ComponentModel.IContainer container) : this(container, null) {
    }

    /// <summary>
    /// True once licensing has passed; every public operation validates the runtime key while this
    /// is false and then sets it, so validation happens at most once per instance after success.
    /// </summary>
    private bool rtk_pass = false;
    /// <summary>
    /// The order matters: settings are loaded into obj before licensing, and licensing checks run
    /// from the cheapest outcome (engine already verified) to full LicenseManager validation.
    /// </summary>
    public Ptechbenefit(System.ComponentModel.IContainer container, string rtk) {
        // Adding to the container lets the designer's container dispose this component along with
        // its other members.
        if (container != null) {
            container.Add(this);
        }
        // Loads every setting into obj with its default value; an EngineException from any setter
        // is swallowed, so the component still constructs, and the setters after the failing one
        // do not run.
        try {
            syncObj = new object();
            obj = new PaymentGateway.EbtTransaction(this, syncObj);
            obj.SetBenefitType(0);  // mBenefitType
            obj.SetDebitKsn("");  // mCardKSN
            obj.SetPinBlock("");  // mCardPIN
            obj.SetCardKsn("");  // mCashBack
            obj.SetChainCode("");  // mClientNumber
            obj.SetDuplicateIndicator(0);  // mDuplicateChecking
            obj.SetIndustryType(0);  // mIndustryType
            obj.SetMerchantNumber("");  // mMerchantNumber
            obj.SetPassword("");  // mPassword
            obj.SetSequenceNumber(0);  // mSequenceNumber
            obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");  /* mServer */
            obj.SetTerminalNumber("");  // mTerminalNumber
            obj.SetTimeout(60);  // mTimeout
            obj.SetTransactionAmount("");  // mTransactionAmount
            obj.SetUserId("");  // mUserId
        }
        catch (PaymentGateway.EngineException ex) {  }

        // If the engine already reports a verified license, no key is needed. Otherwise an
        // explicit rtk is validated at once, and an invalid key makes ValidateRuntimeKey's
        // exception escape the constructor.
        if (PaymentGateway.IEngineAccess.IsLicenseVerified()) rtk_pass=true; else
        if (rtk != null) { // Design Time.
            this.rtk = rtk;
            // 47 is passed through unchanged to every ValidateRuntimeKey and GetRuntimeKey call in
            // this class.
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
            // Locking on the LicenseManager type serializes this swap of the process-wide
            // CurrentContext with other code that locks the same type.
            lock(typeof(System.ComponentModel.LicenseManager)) {
                System.ComponentModel.LicenseContext current = System.ComponentModel.LicenseManager.CurrentContext;
                try {
                    // Validation runs under a fresh RuntimeLicenseContext. Any failure is
                    // swallowed and rtk_pass stays false, so the first operation call validates
                    // the runtime key instead.
                    System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
                    System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
                    System.ComponentModel.LicenseManager.Validate(typeof(Ptechbenefit),this);
                }
                catch( Exception ) {}
                finally {
                    // The finally block unlocks and then puts the previous context back, so other
                    // components see the original context even if Validate threw.
                    System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
                    System.ComponentModel.LicenseManager.CurrentContext = current;
                }
            }
        }else{
            // Plain LicenseManager validation; a failure throws out of the constructor. rtk_pass
            // stays false here, so operations still check the runtime key on their first call.
            lob = System.ComponentModel.LicenseManager.Validate(typeof(Ptechbenefit), this);
        }
    }
    
    /// <summary>
    /// Disposes the license object and then obj. lob is set to null so a second call does not
    /// dispose it again; obj is left as is.
    /// </summary>
    private void MyDispose() {

        if (lob != null) {
            lob.Dispose();
            lob = null;
        }

        // The null check covers the case where creating obj in the constructor threw before the
        // field was assigned.
        if (obj != null) obj.Dispose();
    }

    [Category("PTechBenefit")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [DefaultValue("")]
    [Description("Runtime license key (derived automatically from the development license).")]
    public string RuntimeLicense {
        get {
			// An empty or null key is filled lazily from the development license; if GetRuntimeKey
			// throws, the exception is swallowed and rtk stays as it was.
			if (rtk == null || rtk.Length <= 0)
			{
				try {
                    // rso is handed over by reference because GetRuntimeKey requires it; its value
                    // is not read afterwards.
                    int rso = 0;
					rtk = LicenseHelper.GetRuntimeKey(47, typeof(Ptechbenefit), ref rso);
				}
				catch (Exception ex) { }
			}

			// A null key is shown as an empty string, so the getter never returns null.
			if (rtk == null)
				return "";
			else
        		return rtk;
        }
        set {
			// Null and empty values are ignored, so assigning an empty string does not clear an
			// existing key.
			if (value != null && value.Length > 0)
				rtk = value;

			// The string "-" is the only way to clear the key. Because it is non-empty, the first
			// branch stores "-" and this branch then resets rtk to null, so the next get derives a
			// fresh key.
			if (value == "-")
				rtk = null;
        }
    }

    /// <summary>
    /// MyDispose runs inside try and base.Dispose inside finally, so Component cleanup still
    /// happens if disposing the license or obj throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
        try {
            MyDispose();
        }
        finally {
            base.Dispose(disposing);
        }
    }

    [System.ComponentModel.Editor(typeof(nsoftware.InPayDirect.AboutPtechbenefitTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ParenthesizePropertyName(true)]
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")] 
    [Description("Information about the component. Click to visit the product web page.")]
    public string About {
        // Returns a fixed string. The empty setter lets the designer show and serialize the
        // property without any value being stored.
        get {
            return "Direct Payment Integrator V6 [Build 6160]";
        }
        set { }
    }

    /* Information about the received data as it becomes available. */
    [Description("Fired when receiving a data packet from the transaction server.")]
    public event nsoftware.InPayDirect.Ptechbenefit.OnDataPacketInHandler OnDataPacketIn;

    /* Information about outgoing data as it is sent. */
    [Description("Fired when sending a data packet to the transaction server.")]
    public event nsoftware.InPayDirect.Ptechbenefit.OnDataPacketOutHandler OnDataPacketOut;

    /* Information about errors during data delivery. */
    [Description("Information about errors during data delivery.")]
    public event nsoftware.InPayDirect.Ptechbenefit.OnErrorHandler OnError;

    [Description("Fired after the server presents its certificate to the client.")]
    public event nsoftware.InPayDirect.Ptechbenefit.OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

    /* This event is fired to indicate changes in the secure connection. */
    [Description("Shows the progress of the secure connection.")]
    public event nsoftware.InPayDirect.Ptechbenefit.OnSSLStatusHandler OnSSLStatus;

    /// <summary>
    /// Null by default, so events are raised on whatever thread the engine calls Fire* from.
    /// </summary>
    [DefaultValue(null)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    [Browsable(true)]
    public System.Windows.Forms.Control InvokeThrough {
        get{ return invoker; }
        set { invoker = value; }
    }

    /* syncRoot object. */
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [Browsable(false)]
    public object SyncRoot {
        // The sync root lives inside obj and is read through the IEngineAccess interface; this
        // property only passes it through.
        get {
        return ((IEngineAccess) obj).GetSyncRoot();
        }
        set {
            obj.SetSyncRoot(value);
        }
    }

    /// <summary>
    /// Called by the engine for each incoming packet. It builds the args only when a handler
    /// exists, passes the raw bytes, and carries obj's charset so DataPacket can decode them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketIn(byte[] dataPacket) {
        nsoftware.InPayDirect.PtechbenefitDataPacketInEventArgs e = null;
        if (OnDataPacketIn != null) {
            e = new nsoftware.InPayDirect.PtechbenefitDataPacketInEventArgs();
            e.Charset=obj.GetCharset();
            e._DataPacketB = dataPacket;
            try {
              // When the control needs marshalling, the handler is queued with BeginInvoke. The
              // loop then waits on syncObj in steps of 10 until it completes, and EndInvoke
              // rethrows any exception the handler threw on the UI thread.
              if (invoker != null && invoker.InvokeRequired) {
                lock(syncObj) {
                  System.IAsyncResult asyncResult = invoker.BeginInvoke(OnDataPacketIn, new object[]{this, e});
                  while (!asyncResult.IsCompleted) {
                    PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                  }
                  invoker.EndInvoke(asyncResult);
                }
              } else {
                // Without an invoker, or when already on the control's thread, the handler runs
                // synchronously on the caller's thread.
                OnDataPacketIn(this, e);
              }
            }
            catch (Exception ex) {
                // A handler exception becomes an EngineException with code -1 and the handler's
                // message after the "External application error: " prefix. OnError is raised
                // directly, without the invoker.
                PaymentGateway.EngineException wmEx = new PaymentGateway.EngineException(ex, -1, "External application error: "+ex.Message);
                if (OnError != null) {
                   nsoftware.InPayDirect.PtechbenefitErrorEventArgs ee = new nsoftware.InPayDirect.PtechbenefitErrorEventArgs();
                   ee._ErrorCode = wmEx.GetCode();
                   ee._Description = wmEx.GetDescription();
                   OnError(this, ee);
                }
                // After OnError, the wrapped error is passed to obj.ReportError, so the engine
                // learns that the user code failed.
                obj.ReportError(wmEx);
            }
        }
    }

    /// <summary>
    /// Same marshalling and error path as FireDataPacketIn, for packets being sent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketOut(byte[] dataPacket) {
        nsoftware.InPayDirect.PtechbenefitDataPacketOutEventArgs e = null;
        if (OnDataPacketOut != null) {
            e = new nsoftware.InPayDirect.PtechbenefitDataPacketOutEventArgs();
            e.Charset=obj.GetCharset();
            e._DataPacketB = dataPacket;
            try {
              if (invoker != null && invoker.InvokeRequired) {
                lock(syncObj) {
                  System.IAsyncResult asyncResult = invoker.BeginInvoke(OnDataPacketOut, new object[]{this, e});
                  while (!asyncResult.IsCompleted) {
                    PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                  }
                  invoker.EndInvoke(asyncResult);
                }
              } else {
                OnDataPacketOut(this, e);
              }
            }
            catch (Exception ex) {
                PaymentGateway.EngineException wmEx = new PaymentGateway.EngineException(ex, -1, "External application error: "+ex.Message);
                if (OnError != null) {
                   nsoftware.InPayDirect.PtechbenefitErrorEventArgs ee = new nsoftware.InPayDirect.PtechbenefitErrorEventArgs();
                   ee._ErrorCode = wmEx.GetCode();
                   ee._Description = wmEx.GetDescription();
                   OnError(this, ee);
                }
                obj.ReportError(wmEx);
            }
        }
    }

    /// <summary>
    /// Raises OnError with the engine's code and text. Its catch block only reports to obj and does
    /// not raise OnError again, so a failing error handler cannot trigger itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
        nsoftware.InPayDirect.PtechbenefitErrorEventArgs e = null;
        if (OnError != null) {
            e = new nsoftware.InPayDirect.PtechbenefitErrorEventArgs();
            e.Charset=obj.GetCharset();
            e._ErrorCode = errorCode;
            e._Description = description;
            try {
              if (invoker != null && invoker.InvokeRequired) {
                lock(syncObj) {
                  System.IAsyncResult asyncResult = invoker.BeginInvoke(OnError, new object[]{this, e});
                  while (!asyncResult.IsCompleted) {
                    PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                  }
                  invoker.EndInvoke(asyncResult);
                }
              } else {
                OnError(this, e);
              }
            }
            catch (Exception ex) {
                PaymentGateway.EngineException wmEx = new PaymentGateway.EngineException(ex, -1, "External application error: "+ex.Message);
                obj.ReportError(wmEx);
            }
        }
    }

    /// <summary>
    /// accept is an in/out array and must hold at least one element. Its first slot gives the
    /// engine's current decision to the handler, which may change e.Accept.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
        nsoftware.InPayDirect.PtechbenefitSSLServerAuthenticationEventArgs e = null;
        if (OnSSLServerAuthentication != null) {
            e = new nsoftware.InPayDirect.PtechbenefitSSLServerAuthenticationEventArgs();
            e.Charset=obj.GetCharset();
            e._CertEncodedB = certEncoded;
            e._CertSubject = certSubject;
            e._CertIssuer = certIssuer;
            e._Status = status;
            // Indexing accept[0] before the try means an empty array throws out of this method
            // instead of going through the error path.
            e._Accept = accept[0];
            try {
              if (invoker != null && invoker.InvokeRequired) {
                lock(syncObj) {
                  System.IAsyncResult asyncResult = invoker.BeginInvoke(OnSSLServerAuthentication, new object[]{this, e});
                  while (!asyncResult.IsCompleted) {
                    PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                  }
                  invoker.EndInvoke(asyncResult);
                }
              } else {
                OnSSLServerAuthentication(this, e);
              }
            }
            catch (Exception ex) {
                PaymentGateway.EngineException wmEx = new PaymentGateway.EngineException(ex, -1, "External application error: "+ex.Message);
                if (OnError != null) {
                   nsoftware.InPayDirect.PtechbenefitErrorEventArgs ee = new nsoftware.InPayDirect.PtechbenefitErrorEventArgs();
                   ee._ErrorCode = wmEx.GetCode();
                   ee._Description = wmEx.GetDescription();
                   OnError(this, ee);
                }
                obj.ReportError(wmEx);
            }
            // The handler's decision is copied back into accept[0] even after a handler exception,
            // so the engine reads whatever Accept held when the handler stopped.
            accept[0] = e._Accept;
        }
    }

    /// <summary>
    /// Same marshalling and error handling as the other Fire* methods; it carries a single status
    /// message.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLStatus(string message) {
        nsoftware.InPayDirect.PtechbenefitSSLStatusEventArgs e = null;
        if (OnSSLStatus != null) {
            e = new nsoftware.InPayDirect.PtechbenefitSSLStatusEventArgs();
            e.Charset=obj.GetCharset();
            e._Message = message;
            try {
              if (invoker != null && invoker.InvokeRequired) {
                lock(syncObj) {
                  System.IAsyncResult asyncResult = invoker.BeginInvoke(OnSSLStatus, new object[]{this, e});
                  while (!asyncResult.IsCompleted) {
                    PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                  }
                  invoker.EndInvoke(asyncResult);
                }
              } else {
                OnSSLStatus(this, e);
              }
            }
            catch (Exception ex) {
                PaymentGateway.EngineException wmEx = new PaymentGateway.EngineException(ex, -1, "External application error: "+ex.Message);
                if (OnError != null) {
                   nsoftware.InPayDirect.PtechbenefitErrorEventArgs ee = new nsoftware.InPayDirect.PtechbenefitErrorEventArgs();
                   ee._ErrorCode = wmEx.GetCode();
                   ee._Description = wmEx.GetDescription();
                   OnError(this, ee);
                }
                obj.ReportError(wmEx);
            }
        }
    }

    /// <summary>
    /// Designer convention: these ShouldSerialize methods tell the code serializer whether to save
    /// a property; Card is saved only when obj returns card data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeCard() { 
        return Card!=null;
    }

    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [Description("Contains the customer's credit card information.")]
    public CCCard Card {
        // Each get wraps obj's data in a new CCCard, so two reads return different wrapper
        // objects. Null stays null.
        get {
            try {
                PaymentGateway.CardData2 ret;
                ret = this.obj.CardData();
                return ret != null ? new nsoftware.InPayDirect.CCCard(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
        try {
                // The wrapper's Unwrap result is handed to obj, and a null value is passed through
                // as null.
                this.obj.SetCard(value != null ? value.Unwrap() : null);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Proxy is saved by the designer only when obj returns proxy data. Its Content visibility
    /// serializes the proxy's own members.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeProxy() { 
        return Proxy!=null;
    }

    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Description("A set of properties related to proxy access.")]
    public Proxy Proxy {
        get {
            try {
                PaymentGateway.ProxyData ret;
                // Like Card, each read builds a new Proxy wrapper around obj's data.
                ret = this.obj.GetProxy();
                return ret != null ? new nsoftware.InPayDirect.Proxy(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
        try {
                this.obj.SetProxy(value != null ? value.Unwrap() : null);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Always false, so the designer never persists the response, which only holds data returned
    /// from a transaction.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeResponse() { 
        return false;
    }

    /// <summary>
    /// ReadOnly with no setter: the value is produced by obj after an operation, and each read
    /// wraps it in a new PTechBenefitResponse.
    /// </summary>
    [ReadOnly(true)]
    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Description("Contains the response to the authorization.")]
    public PTechBenefitResponse Response {
        get {
            try {
                PaymentGateway.BenefitResponseRecord ret;
                ret = this.obj.GetRequest();
                return ret != null ? new nsoftware.InPayDirect.PTechBenefitResponse(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Saved only when a certificate to accept has been assigned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() { 
        return SSLAcceptServerCert!=null;
    }

    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    public Certificate SSLAcceptServerCert {
        get {
            try {
                PaymentGateway.CertificateData ret;
                // Returns a new Certificate wrapper on each read, or null when obj holds none.
                ret = this.obj.GetSSLAcceptServerCert();
                return ret != null ? new nsoftware.InPayDirect.Certificate(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                // Unwraps the Certificate into engine data before storing it in obj; null is
                // passed through.
                this.obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// The client certificate is saved by the designer only when one is assigned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() { 
        return SSLCert!=null;
    }

    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Description("The certificate to be used during SSL negotiation.")]
    public Certificate SSLCert {
        get {
            try {
                PaymentGateway.CertificateData ret;
                ret = this.obj.GetSSLCert();
                return ret != null ? new nsoftware.InPayDirect.Certificate(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                this.obj.SetSSLCert(value != null ? value.Unwrap() : null);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Always false: the server certificate comes from the last connection, so it is never saved.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() { 
        return false;
    }

    /// <summary>
    /// Read-only view of the certificate obj recorded for the last connection; it is null when obj
    /// has none.
    /// </summary>
    [ReadOnly(true)]
    [Category("PTechBenefit")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Description("The server certificate for the last established connection.")]
    public Certificate SSLServerCert {
        get {
            try {
                PaymentGateway.CertificateData ret;
                ret = this.obj.GetSSLServerCert();
                return ret != null ? new nsoftware.InPayDirect.Certificate(ret) : null;
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Enum values cross into obj as ints; the getter casts whatever int obj holds back to
    /// PtechbenefitBenefitTypes without range checking.
    /// </summary>
    [DefaultValue(PtechbenefitBenefitTypes.btCashBenefits)]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Indicates whether the EBT card is a Food Stamps card or Cash Benefits card.")]
    public PtechbenefitBenefitTypes BenefitType {
        get {
            try {
                return (PtechbenefitBenefitTypes) obj.GetBenefitType();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetBenefitType((int) value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Clear-text Key Sequence Number that is associated with the CardPIN .")]
    public string CardKSN {
        get {
            try {
                return obj.ChainCode();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetDebitKsn(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("DUKPT DES encrypted PIN block.")]
    public string CardPIN {
        get {
            try {
                return obj.Gratuity();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetPinBlock(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Optional cash back amount for debit transactions.")]
    public string CashBack {
        get {
            try {
                return obj.TrackData();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetCardKsn(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Merchant configuration property, assigned by Paymentech.")]
    public string ClientNumber {
        get {
            try {
                return ((PaymentGateway.PaymentTransaction)obj).ChainCode();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetChainCode(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// The int stored in obj is cast to the enum on read, and a value outside the defined members
    /// is returned without being checked.
    /// </summary>
    [DefaultValue(PtechbenefitDuplicateCheckings.duDoNotSendIndicator)]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Indicates whether duplicate checking is enabled.")]
    public nsoftware.InPayDirect.PtechbenefitDuplicateCheckings DuplicateChecking {
        get {
            try {
                return (nsoftware.InPayDirect.PtechbenefitDuplicateCheckings) ((PaymentGateway.PaymentTransaction)obj).DuplicateIndicator();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetDuplicateIndicator((int) value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Stored in obj as an int through a cast, like BenefitType.
    /// </summary>
    [DefaultValue(PtechbenefitIndustryTypes.pitRetail)]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Determines the merchant's industry type.")]
    public PtechbenefitIndustryTypes IndustryType {
        get {
            try {
                return (PtechbenefitIndustryTypes) obj.IndustryType();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetIndustryType((int) value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("A unique number used to identify the merchant, assigned by Paymentech.")]
    public string MerchantNumber {
        get {
            try {
                return ((PaymentGateway.PaymentTransaction)obj).MerchantNumber();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetMerchantNumber(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Password for authentication with the NetConnect Server .")]
    public string Password {
        get {
            try {
                return obj.Password();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetPassword(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Passed to obj as given; this wrapper does no range checking.
    /// </summary>
    [DefaultValue(0)]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Sequence number of the transaction.")]
    public int SequenceNumber {
        get {
            try {
                return obj.SequenceNumber();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetSequenceNumber(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// This DefaultValue matches the URL the constructor writes into obj, so the designer treats an
    /// unchanged server as default and does not serialize it.
    /// </summary>
    [DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("The URL for the PaymenTech NetConnect server.")]
    public string Server {
        get {
            try {
                return obj.ServiceUrl();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetServiceUrl(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Terminal number assigned by Paymentech.")]
    public string TerminalNumber {
        get {
            try {
                return obj.TerminalNumber();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetTerminalNumber(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// The default of 60 matches the constructor's SetTimeout(60); the getter reads it back through
    /// the ITimeoutSettings interface.
    /// </summary>
    [DefaultValue(60)]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("A timeout for the component.")]
    public int Timeout {
        get {
            try {
                return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetTimeout(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// The amount is kept as a string and passed to obj unparsed.
    /// </summary>
    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("Purchase amount for an authorization.")]
    public string TransactionAmount {
        get {
            try {
                return obj.TransactionAmount();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetTransactionAmount(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    [DefaultValue("")]
    [Category("PTechBenefit")]
    [Browsable(true)]
    [Description("UserId for authentication with the NetConnect Server .")]
    public string UserId {
        get {
            try {
                return obj.UserId();
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
        set {
            try {
                obj.SetUserId(value);
            }
            catch (PaymentGateway.EngineException ex) {
                throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
            }
        }
    }

    /// <summary>
    /// Every operation follows the same pattern: validate the runtime key once if licensing has not
    /// yet passed, then call obj and rethrow any EngineException as
    /// InPayDirectPtechbenefitException.
    /// </summary>
    public void BalanceInquiry() {
        //Validate License
        if(!rtk_pass) {
            // With no key set, rtk is null here, and the outcome is left to ValidateRuntimeKey; if
            // it throws, rtk_pass stays false and the next call tries again.
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.RequestBalanceInquiry();
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    /// <summary>
    /// Passes a configuration string to obj and returns its reply, after the same one-time license
    /// check.
    /// </summary>
    public string Config(string configurationString) {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        // The exact, case-sensitive string "NodeID" is answered from ConfigDefaults without
        // consulting obj, so it works even if obj has no such setting.
        if (configurationString == "NodeID") {
            return PaymentGateway.ConfigDefaults.GetNodeId();
        }

        try {
            // Every other string is passed unchanged to the engine's Config through IEngineAccess.
            return ((PaymentGateway.IEngineAccess) obj).Config(configurationString);
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    public void Credit() {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.RequestCredit();
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    /// <summary>
    /// Both arguments are passed to obj unchanged; this method does not validate them.
    /// </summary>
    public void Force(string voiceAuthCode, string voucherNum) {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.RequestSale(voiceAuthCode, voucherNum);
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    /// <summary>
    /// Goes through the same license check as the transaction calls, so calling it first on an
    /// unlicensed instance can throw the license exception.
    /// </summary>
    public void Interrupt() {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.Interrupt();
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    /// <summary>
    /// Asks obj to reset its transaction state, after the one-time license check.
    /// </summary>
    public void Reset() {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.ResetTransaction();
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

    /// <summary>
    /// Delegates to obj.RequestCashBack, so the CashBack and TransactionAmount values set on obj
    /// are the inputs.
    /// </summary>
    public void Sale() {
        //Validate License
        if(!rtk_pass) {
            LicenseHelper.ValidateRuntimeKey(47, typeof(Ptechbenefit), rtk);
            rtk_pass=true;
        }

        try {
            this.obj.RequestCashBack();
        }
        catch (PaymentGateway.EngineException ex) {
            throw new nsoftware.InPayDirect.InPayDirectPtechbenefitException(ex);
        }
    }

}
}
