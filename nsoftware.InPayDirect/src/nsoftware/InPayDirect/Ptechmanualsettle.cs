/*
 * Wraps a batch settlement engine as a designer-friendly component. The constructor creates the
 * engine with this object as its event sink, loads default settings and runs the licence check.
 * After that, each property getter and setter forwards to one engine call and rewraps engine
 * errors as the component's own exception types. The engine calls back through the Fire methods,
 * which build event argument objects, raise the public events either directly or on the
 * InvokeThrough control's thread, and report handler failures back to the engine. The action
 * methods run a one-time runtime key check before delegating, and disposal releases the licence
 * object and the engine.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// The LicenseProvider attribute tells LicenseManager.Validate which provider type grants
    /// licences for this class. DefaultEvent makes OnSSLStatus the event a designer opens by
    /// default.
    /// </summary>
    [System.ComponentModel.LicenseProvider(typeof(PtechmanualsettleExtraValues))]
    [System.ComponentModel.DefaultEvent("OnSSLStatus")]
    public class  Ptechmanualsettle : System.ComponentModel.Component, PaymentGateway.BatchEventSink, PaymentGateway.IConfigurable {
        /// <summary>
        /// All three convenience constructors funnel into the two-argument constructor, passing
        /// null for whichever of container or runtime key the caller left out.
        /// </summary>
        public Ptechmanualsettle() : this((IContainer)null, null) {
        }
        public Ptechmanualsettle(string rtk) : this((IContainer)null, rtk ) {
        }
        public Ptechmanualsettle(IContainer container) : this(container, null) {
        }
        /// <summary>
        /// Static key passed to LicenseManager.LockContext and UnlockContext. The same object must
        /// be used for both, so it is shared by every instance rather than created per call.
        /// </summary>
        private static readonly object licenseManagerLock = new object();
        /// <summary>
        /// Cached context object. GetHttpContext returns it whenever it is non-null.
        /// </summary>
        private static object httpCtx = null;
        /// <summary>
        /// Always returns null, so while httpCtx is unset the constructor's hosted-runtime licence
        /// branch is not taken.
        /// </summary>
        private static object GetHttpContextBase() {
            return null;
        }
        /// <summary>
        /// Any exception while looking up the context is swallowed and reported as null. The
        /// constructor then falls through to the plain LicenseManager.Validate branch instead of
        /// failing.
        /// </summary>
        private static object GetHttpContext() {
            try {
                if (httpCtx != null) return httpCtx;
                else return GetHttpContextBase();
            } catch {
                return null;
            }
        }
        /// <summary>
        /// Engine instance behind every property and action. It is created once in the constructor
        /// and released in MyDispose.
        /// </summary>
        private PaymentGateway.BatchSettlement obj;
        /// <summary>
        /// Lock object handed to the engine at construction and locked by each Fire method while it
        /// waits for a marshalled handler. A later SyncRoot assignment does not change which object
        /// the Fire methods lock.
        /// </summary>
        private object syncObj;
        /// <summary>
        /// Runtime key. It can come from the constructor, the RuntimeLicense setter, or lazy
        /// derivation in the RuntimeLicense getter, and it is what the deferred checks in the
        /// action methods validate.
        /// </summary>
        private string rtk;
        /// <summary>
        /// Licence granted by LicenseManager.Validate in the constructor's last branch. It stays
        /// null in every other branch and is reset to null after disposal.
        /// </summary>
        private System.ComponentModel.License lob;
        /// <summary>
        /// Becomes true once a licence check passes. The action methods test it so
        /// ValidateRuntimeKey only runs while no check has yet succeeded.
        /// </summary>
        private bool rtk_pass = false;
        
        public Ptechmanualsettle(IContainer container, string rtk) {
            // Registering with the container lets the container dispose this component along with
            // its other members.
            if (container != null) container.Add(this);
            // If any default setter throws an EngineException, the remaining setters are skipped
            // and construction continues. The engine then keeps whatever defaults were applied
            // before the failure.
            try {
                syncObj = new object();
                obj = new PaymentGateway.BatchSettlement(this, syncObj);
                obj.SetBatchNumber(1);
                obj.SetChainCode("");
                obj.SetIndustryType(0);
                obj.SetMerchantNumber("");
                obj.SetPassword("");
                obj.SetSequenceNumber(0);
                obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
                obj.SetTerminalNumber("");
                obj.SetTimeout(60);
                obj.SetUserId("");
            } catch (PaymentGateway.EngineException) {}
            // The licence is checked in a fixed order: an already verified engine licence, then an
            // explicit runtime key, then a hosted runtime context, and finally a standard
            // LicenseManager.Validate.
            if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
            	rtk_pass = true;
            } else {
          if (rtk != null) {
            	// The key is stored before validation, so it is kept even if validation throws.
            	// rtk_pass is set only when ValidateRuntimeKey returns normally.
            	this.rtk = rtk;
        	PaymentGateway.LicenseHelper.ValidateRuntimeKey(57, typeof(Ptechmanualsettle), rtk);
        	rtk_pass = true;
			} else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
	            // Locking on the LicenseManager type serializes the swap of the process-wide
	            // CurrentContext across concurrent constructors. Validation errors here are
	            // swallowed, leaving rtk_pass false and lob null, so the licence is checked again
	            // on the first action method call.
	            lock(typeof(System.ComponentModel.LicenseManager)) {
	                // The caller's context is saved so the finally block can put it back whether
	                // or not Validate succeeds.
	                System.ComponentModel.LicenseContext savedContext = System.ComponentModel.LicenseManager.CurrentContext;
	                try {
	                    System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
	                    // Locking the context stops other code from replacing CurrentContext while
	                    // Validate runs against the temporary runtime context.
	                    System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
	                    System.ComponentModel.LicenseManager.Validate(typeof(Ptechmanualsettle), this);
	                } catch (Exception) {
	                } finally {
	                    // Unlock must come before the restore, because assigning
	                    // LicenseManager.CurrentContext while it is locked throws
	                    // InvalidOperationException.
	                    System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
	                    System.ComponentModel.LicenseManager.CurrentContext = savedContext;
	                }
	            }
	        } else {
	                // LicenseManager.Validate throws LicenseException when no licence is granted,
	                // so construction fails here. Otherwise the returned licence is kept so
	                // MyDispose can release it; rtk_pass still stays false on this path.
	                lob = System.ComponentModel.LicenseManager.Validate(typeof(Ptechmanualsettle), this);
	        }
    	}
		}
		
        /// <summary>
        /// lob is nulled after disposal, so a second call skips it. obj is not nulled, so a
        /// repeated Dispose reaches obj.Dispose again.
        /// </summary>
        private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}
	
        /// <summary>
        /// Exposes the runtime key: returns the stored key, or derives one from the development
        /// licence when none is stored.
        /// </summary>
        [System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
        [System.ComponentModel.Browsable(false)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("PTechManualSettle")]
        public string RuntimeLicense {
		    get { 
		    	// A stored non-empty key is returned without any derivation.
		    	if (rtk != null && rtk.Length > 0) return rtk;
		    	try {
        		int i =0;
					// Derivation failures are swallowed and the counter passed by reference is not
					// read afterwards. A successful result is cached in rtk for later reads and
					// licence checks.
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(57, typeof(Ptechmanualsettle), ref i);
			    } catch (Exception) {}
			    // The getter never returns null; an underived key reads as an empty string.
			    return (rtk != null) ? rtk : "";
		    }
		    set {
		        // Null or empty input leaves the key unchanged. "-" first stores "-" and then
		        // clears rtk to null, so the next get tries derivation again.
		        if (value != null && value.Length > 0) rtk = value;
		        if (value == "-") rtk = null;
		    }
        }
        /// <summary>
        /// MyDispose runs inside try so that base.Dispose still runs in finally even if releasing
        /// the licence or engine throws.
        /// </summary>
        protected override void Dispose(bool disposing) {
			try {
			    MyDispose();
			} finally {
				base.Dispose(disposing);
			}
		}

        /// <summary>
        /// Returns a fixed product and build string. The setter discards its value so designer
        /// assignments have no effect.
        /// </summary>
        [System.ComponentModel.ParenthesizePropertyName(true)]
        [System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
        [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
        [Editor(typeof(AboutPtechmanualsettleTypeEditor), typeof(UITypeEditor))]
        public string About {
            get {
                return "Direct Payment Integrator V6 [Build 6160]";
            }
            set {}
        }

        /**
         * Fired when receiving a data packet from the transaction server.
         */ 
        public delegate void OnDataPacketInHandler(object sender, PtechmanualsettleDataPacketInEventArgs e);
        [Description("Fired when receiving a data packet from the transaction server.")]
        public event OnDataPacketInHandler OnDataPacketIn;
    
        /**
         * Fired when sending a data packet to the transaction server.
         */ 
        public delegate void OnDataPacketOutHandler(object sender, PtechmanualsettleDataPacketOutEventArgs e);
        [Description("Fired when sending a data packet to the transaction server.")]
        public event OnDataPacketOutHandler OnDataPacketOut;

        /**
         * Information about errors during data delivery.
         */ 
        public delegate void OnErrorHandler(object sender, PtechmanualsettleErrorEventArgs e);
        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError;
    
        /**
         * Fired after the server presents its certificate to the client.
         */ 
        public delegate void OnSSLServerAuthenticationHandler(object sender, PtechmanualsettleSSLServerAuthenticationEventArgs e);
        [Description("Fired after the server presents its certificate to the client.")]
        public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

        /**
         * Shows the progress of the secure connection.
         */ 
        public delegate void OnSSLStatusHandler(object sender, PtechmanualsettleSSLStatusEventArgs e);
        [Description("Shows the progress of the secure connection.")]
        public event OnSSLStatusHandler OnSSLStatus;
    
        /// <summary>
        /// When set, and the caller is on a different thread than the control, every Fire method
        /// raises its event through the control's BeginInvoke.
        /// </summary>
        private System.Windows.Forms.Control invoker;
        [DefaultValue(null)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        [Browsable(true)]
        public System.Windows.Forms.Control InvokeThrough { get { return invoker; } set { invoker = value; } }

        /// <summary>
        /// Reads the root through the engine's IEngineAccess interface and writes it through
        /// SetSyncRoot. The value is hidden from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        [Browsable(false)]
        public object SyncRoot { get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); } set { obj.SetSyncRoot(value); } }

        /// <summary>
        /// Does nothing and builds no arguments when there are no subscribers. The charset is read
        /// from the engine at the moment the event fires.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireDataPacketIn(byte[] dataPacket) {
            if (OnDataPacketIn != null) {
                PtechmanualsettleDataPacketInEventArgs e = new PtechmanualsettleDataPacketInEventArgs();
                e.Charset = obj.GetCharset();
                e._DataPacketB = dataPacket;
                try {
                    // On the marshalled path, the handler is queued on the control's thread,
                    // waited on in a loop while syncObj is held, then completed with EndInvoke.
                    // The engine thread stays blocked until the handler finishes.
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            System.IAsyncResult iar = invoker.BeginInvoke(OnDataPacketIn, new object[] {this, e});
                            while (!iar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(iar);
                        }
                    }
                    else OnDataPacketIn(this, e);
                } catch (Exception ex) {
				    // A handler exception becomes an engine error with code -1; a handler throwing
				    // "bad" yields "External application error: bad". OnError is raised directly
				    // on the current thread, then the error is reported to the engine.
				    PaymentGateway.EngineException err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
				    if (OnError != null) {
						PtechmanualsettleErrorEventArgs exc = new PtechmanualsettleErrorEventArgs();
						exc._ErrorCode = err.GetCode();
						exc._Description = err.GetDescription();
						OnError(this, exc);	
				    }
			        obj.ReportError(err);
				}
            }
        }

        /// <summary>
        /// Follows the same raise, marshal and error-report path as FireDataPacketIn, using the
        /// outgoing packet bytes.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireDataPacketOut(byte[] dataPacket) {
            if (OnDataPacketOut != null) {
                PtechmanualsettleDataPacketOutEventArgs e = new PtechmanualsettleDataPacketOutEventArgs();
                e.Charset = obj.GetCharset();
                e._DataPacketB = dataPacket;
                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            System.IAsyncResult iar = invoker.BeginInvoke(OnDataPacketOut, new object[] {this, e});
                            while (!iar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(iar);
                        }
                    }
                    else OnDataPacketOut(this, e);
                } catch (Exception ex) {
				    PaymentGateway.EngineException err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
				    if (OnError != null) {
						PtechmanualsettleErrorEventArgs exc = new PtechmanualsettleErrorEventArgs();
						exc._ErrorCode = err.GetCode();
						exc._Description = err.GetDescription();
						OnError(this, exc);	
				    }
			        obj.ReportError(err);
				}
            }
        }

        /// <summary>
        /// The catch block does not raise OnError again, because the failing handler is OnError
        /// itself. The failure is only passed to the engine through ReportError.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireError(int errorCode, string description) {
            if (OnError != null) {
                PtechmanualsettleErrorEventArgs e = new PtechmanualsettleErrorEventArgs();
                e.Charset = obj.GetCharset();
                e._ErrorCode = errorCode;
                e._Description = description;
                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            System.IAsyncResult iar = invoker.BeginInvoke(OnError, new object[] {this, e});
                            while (!iar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(iar);
                        }
                    }
                    else OnError(this, e);
                } catch (Exception ex) {
				    PaymentGateway.EngineException err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
			        obj.ReportError(err);
				}
            }
        }
 
        /// <summary>
        /// accept is a one-element in/out array. Its first element seeds e._Accept and receives the
        /// handler's decision afterwards; an empty array throws at the seeding step before any
        /// handler runs.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
            if (OnSSLServerAuthentication != null) {
                PtechmanualsettleSSLServerAuthenticationEventArgs e = new PtechmanualsettleSSLServerAuthenticationEventArgs();
                e.Charset = obj.GetCharset();
                e._CertEncodedB = certEncoded;
                e._CertSubject = certSubject;
                e._CertIssuer = certIssuer;
                e._Status = status;
                e._Accept = accept[0];
                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            System.IAsyncResult iar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});
                            while (!iar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(iar);
                        }
                    }
                    else OnSSLServerAuthentication(this, e);
                } catch (Exception ex) {
				    PaymentGateway.EngineException err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
				    if (OnError != null) {
						PtechmanualsettleErrorEventArgs exc = new PtechmanualsettleErrorEventArgs();
						exc._ErrorCode = err.GetCode();
						exc._Description = err.GetDescription();
						OnError(this, exc);	
				    }
			        obj.ReportError(err);
				}
                // The write-back happens even when the handler threw. The engine then sees the
                // initial value, or whatever the handler set before throwing.
                accept[0] = e._Accept;
            }
        }

        /// <summary>
        /// Uses the same raise, marshal and error-report path as the other Fire methods, carrying
        /// one status message.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireSSLStatus(string message) {
            if (OnSSLStatus != null) {
                PtechmanualsettleSSLStatusEventArgs e = new PtechmanualsettleSSLStatusEventArgs();
                e.Charset = obj.GetCharset();
                e._Message = message;
                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            System.IAsyncResult iar = invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});
                            while (!iar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(iar);
                        }
                    }
                    else OnSSLStatus(this, e);
                } catch (Exception ex) {
				    PaymentGateway.EngineException err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
				    if (OnError != null) {
						PtechmanualsettleErrorEventArgs exc = new PtechmanualsettleErrorEventArgs();
						exc._ErrorCode = err.GetCode();
						exc._Description = err.GetDescription();
						OnError(this, exc);	
				    }
			        obj.ReportError(err);
				}
            }
        }

        /// <summary>
        /// Each read builds a new list wrapper over the engine's batch records. Engine errors here
        /// surface as InPayDirectException rather than the component-specific exception.
        /// </summary>
        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Collection of detail records to send in the settlement.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
public PTechRecordTypeList DetailRecords {
get {
    try {
return new PTechRecordTypeList(obj.GetBatchRecords(), false);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("A set of properties related to proxy access.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
public Proxy Proxy {
// Each read returns a new wrapper around the engine's proxy data, or null when the engine holds
// none.
get {
    try {
PaymentGateway.ProxyData val = obj.GetProxy();
return val != null ? new Proxy(val) : null;
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
// The wrapper is unwrapped before being handed to the engine, and null passes straight through.
obj.SetProxy(value != null ? value.Unwrap() : null);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        /// <summary>
        /// Designers call ShouldSerialize methods to decide whether to emit code for a property.
        /// Proxy is emitted only when a proxy object exists, and reading Proxy here can throw the
        /// component exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeProxy() {
return (this.Proxy != null ? true : false);
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Contains the response to the settlement.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [ReadOnly(true)]
public PTechSettleResponse Response {
// Builds a new response wrapper from the engine's DebitKsn result on each read, or returns null
// when the engine returns none.
get {
    try {
PaymentGateway.BatchData val = obj.DebitKsn();
return val != null ? new PTechSettleResponse(val) : null;
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        /// <summary>
        /// Never serialized, since Response only holds the outcome of a settlement and is
        /// read-only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeResponse() {
            return false;
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
public Certificate SSLAcceptServerCert {
get {
    try {
// Returns a new certificate wrapper on each read, or null when the engine has no accepted server
// certificate.
PaymentGateway.CertificateData val = obj.GetSSLAcceptServerCert();
return val != null ? new Certificate(val) : null;
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
// The certificate is unwrapped for the engine, and null is passed through unchanged.
obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLAcceptServerCert() {
// The accepted server certificate is serialized only when one is set.
return (this.SSLAcceptServerCert != null ? true : false);
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("The certificate to be used during SSL negotiation.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
public Certificate SSLCert {
get {
    try {
// Returns a new wrapper on each read, or null when the engine has no client certificate.
PaymentGateway.CertificateData val = obj.GetSSLCert();
return val != null ? new Certificate(val) : null;
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
// The certificate is unwrapped before it reaches the engine, and null passes through.
obj.SetSSLCert(value != null ? value.Unwrap() : null);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLCert() {
// The client certificate is emitted by the designer only when present.
return (this.SSLCert != null ? true : false);
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("The server certificate for the last established connection.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [ReadOnly(true)]
public Certificate SSLServerCert {
get {
    try {
// Reflects the certificate from the last connection; the wrapper is rebuilt on each read and is
// null when there is none.
PaymentGateway.CertificateData val = obj.GetSSLServerCert();
return val != null ? new Certificate(val) : null;
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLServerCert() {
            // Never serialized, since the server certificate is filled in by a connection rather
            // than configured.
            return false;
}

        /// <summary>
        /// DefaultValue 1 matches the value the constructor sets, so a designer only emits code for
        /// this property after it is changed.
        /// </summary>
        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Number to assign to this batch.")]
        [DefaultValue(1)]
        [Browsable(true)]
public int BatchNumber {
get {
    try {
return obj.GetBatchNumber();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetBatchNumber(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Merchant configuration property, assigned by Paymentech.")]
        [DefaultValue("")]
        [Browsable(true)]
public string ClientNumber {
// Stored and read through the engine's chain code accessors, SetChainCode and ChainCode.
get {
    try {
return obj.ChainCode();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetChainCode(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Determines the merchant's industry type.")]
        [DefaultValue(PtechmanualsettleIndustryTypes.pitRetail)]
        [Browsable(true)]
public PtechmanualsettleIndustryTypes IndustryType {
get {
    try {
// The engine keeps the industry type as an int and both directions cast it. This code does not
// check that the value is a defined member of the enum.
return (PtechmanualsettleIndustryTypes)((PaymentGateway.PaymentTransaction)obj).IndustryType();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetIndustryType((int)value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("A unique number used to identify the merchant, assigned by Paymentech.")]
        [DefaultValue("")]
        [Browsable(true)]
public string MerchantNumber {
get {
    try {
return obj.MerchantNumber();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetMerchantNumber(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Net amount (charges - credits) of all transactions in the batch.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [ReadOnly(true)]
public string NetAmount {
// Read-only text from the engine's DebitPin result. It is hidden from designer serialization and
// the property grid.
get {
    try {
return obj.DebitPin();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Password for authentication with the NetConnect Server .")]
        [DefaultValue("")]
        [Browsable(true)]
public string Password {
// Passed straight to and from the engine. Its DefaultValue of "" matches the constructor's empty
// default.
get {
    try {
return obj.Password();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetPassword(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Sequence number of the transaction.")]
        [DefaultValue(0)]
        [Browsable(true)]
public int SequenceNumber {
// DefaultValue 0 matches the constructor's initial sequence number.
get {
    try {
return obj.SequenceNumber();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetSequenceNumber(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("The URL for the PaymenTech NetConnect server.")]
        [DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
        [Browsable(true)]
public string Server {
// Both the getter and setter go through the engine's service URL accessors. The DefaultValue
// matches the URL the constructor sets.
get {
    try {
return obj.ServiceUrl();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetServiceUrl(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("Terminal number assigned by Paymentech.")]
        [DefaultValue("")]
        [Browsable(true)]
public string TerminalNumber {
// Forwarded to the engine's terminal number accessors. The default is "", as set in the
// constructor.
get {
    try {
return obj.TerminalNumber();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetTerminalNumber(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("A timeout for the component.")]
        [DefaultValue(60)]
        [Browsable(true)]
public int Timeout {
get {
    try {
// The getter reaches the timeout through the engine's ITimeoutSettings interface, while the setter
// calls SetTimeout directly. The default of 60 matches the constructor.
return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetTimeout(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        [System.ComponentModel.Category("PTechManualSettle")]
        [Description("UserId for authentication with the NetConnect Server .")]
        [DefaultValue("")]
        [Browsable(true)]
public string UserId {
// Forwarded to the engine's user id accessors. The default is "", as set in the constructor.
get {
    try {
return obj.UserId();
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
set {
    try {
obj.SetUserId(value);
} catch (PaymentGateway.EngineException ex) {
throw new InPayDirectPtechmanualsettleException(ex);
}
}
}

        public string Config(string configurationString) {
            // The first action call runs the deferred runtime key check when construction did not
            // pass it; rtk may be null here. Later calls skip the check once it succeeds.
            if (!rtk_pass) {
            	PaymentGateway.LicenseHelper.ValidateRuntimeKey(57, typeof(Ptechmanualsettle), rtk);
            	rtk_pass = true;
            }
            // The exact string "NodeID" (case-sensitive) is answered by ConfigDefaults without
            // involving the engine. Every other string is forwarded to the engine's Config.
            if (configurationString == "NodeID"){
                return PaymentGateway.ConfigDefaults.GetNodeId();
            }
			try {
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechmanualsettleException(ex);
			}
        }

        /// <summary>
        /// Performs the same deferred licence check as Config, then asks the engine to interrupt.
        /// Engine errors are rethrown as the component exception.
        /// </summary>
        public void Interrupt() {
            if (!rtk_pass) {
            	PaymentGateway.LicenseHelper.ValidateRuntimeKey(57, typeof(Ptechmanualsettle), rtk);
            	rtk_pass = true;
            }
			try {
				obj.Interrupt();
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechmanualsettleException(ex);
			}
        }

        /// <summary>
        /// Runs the licence check, then has the engine reset its transaction state through
        /// ResetTransaction.
        /// </summary>
        public void Reset() {
            if (!rtk_pass) {
            	PaymentGateway.LicenseHelper.ValidateRuntimeKey(57, typeof(Ptechmanualsettle), rtk);
            	rtk_pass = true;
            }
			try {
				obj.ResetTransaction();
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechmanualsettleException(ex);
			}
        }

        /// <summary>
        /// Runs the licence check, then sends the batch through the engine's CloseBatch. Engine
        /// failures during the send arrive as the component-specific exception.
        /// </summary>
        public void SendSettlement() {
            if (!rtk_pass) {
            	PaymentGateway.LicenseHelper.ValidateRuntimeKey(57, typeof(Ptechmanualsettle), rtk);
            	rtk_pass = true;
            }
			try {
				obj.CloseBatch();
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechmanualsettleException(ex);
			}
        }

    }
}
