#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// DefaultEvent makes the designer wire OnStatus when the component is double-clicked. The
    /// LicenseProvider attribute names the provider type that LicenseManager.Validate uses for this
    /// class.
    /// </summary>
    [System.ComponentModel.DefaultEvent("OnStatus")]
    [LicenseProviderAttribute(typeof(FdmsomaharetailExtraValues))]
    public class Fdmsomaharetail : System.ComponentModel.Component, AuthEvents, IConfigurable {
        /// <summary>
        /// Per-instance lock object. It is created before the engine and handed to the engine's
        /// constructor, and the Fire* methods hold it while a marshalled handler call is in
        /// progress.
        /// </summary>
        private Object syncObj;
        /// <summary>
        /// Static, so every instance passes the same object to LicenseManager.LockContext and
        /// UnlockContext; UnlockContext has to receive the object that was given to LockContext.
        /// </summary>
        private readonly static Object licenseManagerLock = new Object();
        /// <summary>
        /// Engine that the wrapper properties and operations delegate to. The casts to
        /// GatewayConnection, EbtTransaction4, IMerchantSettings, IEngineAccess and
        /// ITimeoutSettings below choose which member a call binds through, so keep them as they
        /// are when editing.
        /// </summary>
        private EbtTransaction3 obj;
        /// <summary>
        /// Runtime license key, taken from the constructor or the RuntimeLicense setter, or filled
        /// in by the RuntimeLicense getter's lookup; null until one of these supplies it.
        /// </summary>
        private String rtk;
        /// <summary>
        /// True once licensing has passed. While it is false, each public operation calls
        /// ValidateRuntimeKey with rtk and then sets it. If that call throws, the flag stays false
        /// and the next operation checks again.
        /// </summary>
        private bool rtk_pass = false;
        /// <summary>
        /// License returned by LicenseManager.Validate in the constructor's fallback branch;
        /// MyDispose disposes it and sets it back to null.
        /// </summary>
        private System.ComponentModel.License lob;
        /// <summary>
        /// Backing delegates for the eight public events. The add and remove accessors change them,
        /// the Fire* methods read them, and null means no handler is attached.
        /// </summary>
        private OnDisconnectedHandler FdmsomaharetailDisconnectedEvent;
        private OnDataPacketInHandler FdmsomaharetailDataPacketInEvent;
        private OnConnectedHandler FdmsomaharetailConnectedEvent;
        private OnErrorHandler FdmsomaharetailErrorEvent;
        private OnDataPacketOutHandler FdmsomaharetailDataPacketOutEvent;
        private OnStatusHandler FdmsomaharetailStatusEvent;
        private OnSSLServerAuthenticationHandler FdmsomaharetailSSLServerAuthenticationEvent;
        private OnSSLStatusHandler FdmsomaharetailSSLStatusEvent;
        /// <summary>
        /// Control used to marshal event calls; set through InvokeThrough.
        /// </summary>
        private System.Windows.Forms.Control invoker;
        /// <summary>
        /// Static and shared by all instances; GetHttpContext returns it whenever it is non-null.
        /// </summary>
        private static object httpCtx = null;
        /// <summary>
        /// Fallback for GetHttpContext when httpCtx is null. It returns null, so the fallback never
        /// supplies a context.
        /// </summary>
        private static object GetHttpContextBase()
        {
            return null;
        }

        /// <summary>
        /// The result picks the constructor's licensing branch: a non-null value together with
        /// runtime usage mode selects the swapped-context validation.
        /// </summary>
        private static object GetHttpContext()
        {
            // Any exception while reading the context becomes a null result, which sends the
            // constructor to its other licensing branches.
            try
            {
                var ctx = httpCtx;
                return ctx ?? GetHttpContextBase();
            }
            catch { return null; }
        }

        /// <summary>
        /// The parameterless, key-only and container-only constructors all delegate to the
        /// two-argument constructor, passing null for whatever they omit.
        /// </summary>
        public Fdmsomaharetail() : this(null, null){}
        
        public Fdmsomaharetail(String rtk) : this(null, rtk) {}

        public Fdmsomaharetail(IContainer container) : this(container, null) {}

        /// <summary>
        /// Runs in three stages: container registration, engine creation and seeding, then
        /// licensing. A license failure thrown at the end leaves the component already added to
        /// container.
        /// </summary>
        public Fdmsomaharetail(IContainer container, String rtk) {
            // Adding to a container lets the container dispose this component together with the
            // others it holds.
            if (container != null)
                container.Add(this);
            // Each call below seeds one engine setting. An EngineException from any of them is
            // caught after the block, which skips the remaining seeds but lets licensing and
            // construction continue.
            try {
                this.syncObj = new Object();
                // syncObj must exist first because the engine constructor receives it together
                // with this component.
                obj = new EbtTransaction3(this, syncObj);
                obj.SetAppId("");
                obj.SetCardPresence(0);
                obj.SetErrorMessage("");
                obj.SetTerminalId("");
                obj.SetDeviceId("");
                obj.SetConfirmationNumber("");
                obj.SetDebitKsn("");
                obj.SetDebitPin("");
                ((GatewayConnection)obj).WriteMerchantNumber("");
                obj.SetPaymentType(0);
                obj.SetVoucherCode("");
                obj.SetVoucherNumber("");
                obj.SetMerchantId("");
                obj.SetLocalPort(0);
                obj.SetMerchantNumber("");
                ((GatewayConnection)obj).WriteTerminalId("");
                obj.SetTrackData("");
                obj.SetFundingSource("");
                obj.SetRemoteHost("");
                obj.SetRemotePort(0);
                obj.SetAccountId("");
                ((EbtTransaction4)obj).SetDateCode("");
                // 30 matches Timeout's DefaultValue(30). Each seed here uses the engine call that
                // the matching property setter uses, so changing a default means changing both
                // this line and the attribute.
                obj.SetTimeout(30);
                // Seeded through SetTrackData2, the call the TPPID setter uses, so TPPID starts at
                // its DefaultValue.
                obj.SetTrackData2("VNB005");
                obj.SetCashierId("");
                obj.SetTransactionNumber(0);
                // Same string as the URL property's DefaultValue; keep the two identical so the
                // designer treats the initial value as the default.
                obj.SetUrl("https://staging1.datawire.net/sd/");
                ((EbtTransaction4)obj).WriteMerchantNumber("");
            } catch (EngineException ex) {}
            // If the engine reports that no runtime key is required, operations are unlocked at
            // once and LicenseManager is never consulted.
            if (!IEngineAccess.RequiresRuntimeKey())
            {
                rtk_pass = true;
            } else {
                // An explicit key is checked immediately. rtk_pass is set only after
                // ValidateRuntimeKey returns.
                if (rtk != null)
                {
                    this.rtk = rtk;
                    LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                    rtk_pass = true;
                } else if (!(GetHttpContext() == null) && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
                {
                    // Locking on the LicenseManager type serializes the swap of the process-wide
                    // CurrentContext among threads that lock the same object.
                    lock(typeof(LicenseManager))
                    {
                        // Saved so the finally block can restore whatever context was current,
                        // even when validation throws.
                        var oldCtx = LicenseManager.CurrentContext;
                        try
                        {
                            // The new RuntimeLicenseContext becomes current for this Validate call
                            // only. LockContext then stops other code from replacing
                            // CurrentContext until UnlockContext runs.
                            LicenseManager.CurrentContext = new RuntimeLicenseContext();
                            LicenseManager.LockContext(licenseManagerLock);
                            // Any exception from this Validate is swallowed, its License result is
                            // not stored, and rtk_pass stays false, so operations still validate
                            // rtk on their first call.
                            LicenseManager.Validate(typeof(Fdmsomaharetail), this);
                        }
                        catch ( Exception ) {}
                        finally
                        {
                            // Unlock comes before the restore because LicenseManager does not
                            // allow CurrentContext to be set while the context is locked.
                            LicenseManager.UnlockContext(licenseManagerLock);
                            LicenseManager.CurrentContext = oldCtx;
                        }
                    }
                } else {
                    // Fallback branch. The returned License is kept in lob so it can be disposed,
                    // rtk_pass stays false, and a LicenseException from Validate propagates out of
                    // the constructor.
                    lob = LicenseManager.Validate(typeof(Fdmsomaharetail), this);
                }
            }
        }
        
        /// <summary>
        /// Cleanup shared by Dispose. The license is released before the engine, and lob is set to
        /// null so a second call skips it.
        /// </summary>
        private void MyDispose() {
            if (lob != null) {
                lob.Dispose ();
                lob = null;
            }
            if (obj != null)
            	obj.Dispose();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Runtime license key (derived automatically from the development license).")]
        [Category("FDMSOmahaRetail")]
        [DefaultValue("")]
        [Browsable(false)] 
        public String RuntimeLicense
        {
            // A cached non-empty key is returned directly. An empty string is treated like null
            // and triggers a lookup.
            get { if (rtk != null && (rtk.Length > 0))
                        return rtk;
                  try {
                       int pck = 0;
                       // The looked-up key is cached in rtk. pck receives an extra value from
                       // GetRuntimeKey that this getter does not use, and any exception leaves rtk
                       // unchanged.
                       rtk = LicenseHelper.GetRuntimeKey(28, typeof(Fdmsomaharetail), ref pck);
                  } catch (Exception) {}
                  // Never returns null; a missing key reads as an empty string.
                  return (rtk == null ? "" : rtk); }
            // Null and empty values are ignored, so they cannot clear the key; any other value
            // replaces it.
            set {
                if (value != null && value.Length > 0)
                    rtk = value;
                // The value "-" clears the key. The check above first stores "-", then this line
                // sets rtk to null, so the next get performs a fresh lookup.
                if (value == "-")
                    rtk = null;
            }
         }

        /// <summary>
        /// MyDispose runs whatever the disposing flag is, so it also runs when Component's
        /// finalizer calls Dispose(false). The finally makes base.Dispose run even if MyDispose
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing) {
            try {
                MyDispose();
            }
            finally {
                base.Dispose(disposing);
            }
        }

        [Editor(typeof(AboutFdmsomaharetailTypeEditor), typeof(UITypeEditor))]
            [DefaultValue("Direct Payment Integrator V6 - www.componentvendor.example")]
            [ParenthesizePropertyName(true)]
            [Description("Information about the component. Click to visit the product web page.")]
       	public String About
        {
            // Returns a fixed build string.
            get { return "Direct Payment Integrator V6 [Build 6160]"; }
            // Any value assigned is discarded.
            set { }
        }

        [Description("Fired immediately after a connection completes (or fails).")]
        public event OnConnectedHandler OnConnected {
            // Synchronized on an instance accessor locks this component, so add and remove calls
            // for all eight events are serialized against each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailConnectedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailConnectedEvent -= value; }
        }

        [Description("Fired when receiving a data packet from the transaction server.")]
        public event OnDataPacketInHandler OnDataPacketIn {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailDataPacketInEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailDataPacketInEvent -= value; }
        }

        [Description("Fired when sending a data packet to the transaction server.")]
        public event OnDataPacketOutHandler OnDataPacketOut {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailDataPacketOutEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailDataPacketOutEvent -= value; }
        }

        [Description("Fired when a connection is closed.")]
        public event OnDisconnectedHandler OnDisconnected {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailDisconnectedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailDisconnectedEvent -= value; }
        }

        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailErrorEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailErrorEvent -= value; }
        }

        [Description("Fired after the server presents its certificate to the client.")]
        public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailSSLServerAuthenticationEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailSSLServerAuthenticationEvent -= value; }
        }

        [Description("Shows the progress of the secure connection.")]
        public event OnSSLStatusHandler OnSSLStatus {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailSSLStatusEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailSSLStatusEvent -= value; }
        }

        [Description("Shows the progress of the FDMS/Datawire connection.")]
        public event OnStatusHandler OnStatus {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FdmsomaharetailStatusEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FdmsomaharetailStatusEvent -= value; }
        }

        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        [Browsable(true)]
        [DefaultValue(null)]
        public System.Windows.Forms.Control InvokeThrough {
            get { return invoker; }
            set { invoker = value; }
        }

        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object SyncRoot
        {
            // Read through IEngineAccess.GetSyncRoot and written through obj.SetSyncRoot, so the
            // value lives in the engine rather than in this wrapper.
            get { return ((IEngineAccess)obj).GetSyncRoot(); }
            set { obj.SetSyncRoot(value); }
        }

        /// <summary>
        /// Raises OnConnected with the status code and description. Like the other Fire* methods it
        /// is hidden from editors and returns at once when no handler is attached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireConnected(int statusCode, String description) {
            if (FdmsomaharetailConnectedEvent == null) return;
            FdmsomaharetailConnectedEventArgs e = new FdmsomaharetailConnectedEventArgs();
            // Each args object gets the engine's charset as it stands at the moment the event
            // fires.
            e.Charset = obj.GetCharset();
            
            
            e._StatusCode = statusCode;
            e._Description = description;
            try {
                    // InvokeRequired is true when the current thread is not the thread that owns
                    // the control's handle. Otherwise, or with no invoker, the multicast delegate
                    // is called directly and handlers run in attachment order.
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	// syncObj stays locked for the whole marshalled call, so threads that fire
                    	// events through the control take turns.
                    	lock (syncObj)
                    	{
                    		// The whole multicast delegate is passed, so every attached handler
                    		// runs on the control's thread and receives (this, e).
                    		ar = invoker.BeginInvoke(FdmsomaharetailConnectedEvent, new object[] { this, e });
                    		// Loops on IsCompleted and calls ThreadWaiter.Wait with syncObj
                    		// between checks; it does not block on the async wait handle.
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailConnectedEvent(this, e);
            }  catch (Exception ee) {
                // An exception from a handler or from the marshalling is wrapped as an
                // EngineException with code -1 and a message prefix, and it is handled here rather
                // than passed back to the caller.
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                // OnError handlers for the wrapped failure are called directly on the current
                // thread, not through the invoker.
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                // The engine is told about the failure after OnError has had its turn.
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Raises OnDataPacketIn for a packet received from the server. The byte array is stored in
        /// the args' _DataPacketB, and dispatch and error routing follow FireConnected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataPacketIn(byte[] dataPacket) {
            if (FdmsomaharetailDataPacketInEvent == null) return;
            FdmsomaharetailDataPacketInEventArgs e = new FdmsomaharetailDataPacketInEventArgs();
            e.Charset = obj.GetCharset();
            
            e._DataPacketB = dataPacket;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailDataPacketInEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailDataPacketInEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Raises OnDataPacketOut for a packet being sent. It stores the array in _DataPacketB and
        /// uses the same dispatch and error routing as FireConnected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataPacketOut(byte[] dataPacket) {
            if (FdmsomaharetailDataPacketOutEvent == null) return;
            FdmsomaharetailDataPacketOutEventArgs e = new FdmsomaharetailDataPacketOutEventArgs();
            e.Charset = obj.GetCharset();
            
            e._DataPacketB = dataPacket;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailDataPacketOutEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailDataPacketOutEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Raises OnDisconnected with the status code and description. It mirrors FireConnected
        /// step for step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDisconnected(int statusCode, String description) {
            if (FdmsomaharetailDisconnectedEvent == null) return;
            FdmsomaharetailDisconnectedEventArgs e = new FdmsomaharetailDisconnectedEventArgs();
            e.Charset = obj.GetCharset();
            
            
            e._StatusCode = statusCode;
            e._Description = description;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailDisconnectedEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailDisconnectedEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Raises OnError. Unlike the other Fire* methods, a failing OnError handler is reported
        /// only to obj.ReportError and is not fed back into OnError, which would call the failing
        /// handler again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireError(int errorCode, String description) {
            if (FdmsomaharetailErrorEvent == null) return;
            FdmsomaharetailErrorEventArgs e = new FdmsomaharetailErrorEventArgs();
            e.Charset = obj.GetCharset();
            
            e._ErrorCode = errorCode;
            e._Description = description;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailErrorEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailErrorEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Lets handlers decide whether to accept the server certificate. accept is an in/out
        /// array: its first element brings the proposed answer in and carries the handlers' answer
        /// back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLServerAuthentication(byte[] certEncoded, String certSubject, String certIssuer, String status, bool[] accept) {
            if (FdmsomaharetailSSLServerAuthenticationEvent == null) return;
            FdmsomaharetailSSLServerAuthenticationEventArgs e = new FdmsomaharetailSSLServerAuthenticationEventArgs();
            e.Charset = obj.GetCharset();
            
            e._CertEncodedB = certEncoded;
            e._CertSubject = certSubject;
            e._CertIssuer = certIssuer;
            e._Status = status;
            // Only accept[0] is read. A null or empty array throws here, before any handler runs
            // and outside the try, so the exception reaches the caller.
            e._Accept = accept[0];
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailSSLServerAuthenticationEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailSSLServerAuthenticationEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
            // Written back after the try/catch, so whatever value the handlers that ran left in
            // e._Accept is returned even if a later handler threw.
            accept[0] = e._Accept;
        }

        /// <summary>
        /// Raises OnSSLStatus with a progress message, using the same dispatch and error routing as
        /// FireConnected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLStatus(String message) {
            if (FdmsomaharetailSSLStatusEvent == null) return;
            FdmsomaharetailSSLStatusEventArgs e = new FdmsomaharetailSSLStatusEventArgs();
            e.Charset = obj.GetCharset();
            
            e._Message = message;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailSSLStatusEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailSSLStatusEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
        }

        /// <summary>
        /// Raises OnStatus, the default event, with a progress message, using the same dispatch and
        /// error routing as FireConnected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireStatus(String message) {
            if (FdmsomaharetailStatusEvent == null) return;
            FdmsomaharetailStatusEventArgs e = new FdmsomaharetailStatusEventArgs();
            e.Charset = obj.GetCharset();
            
            e._Message = message;
            try {
                    if (invoker != null && invoker.InvokeRequired)
                    {
                    	IAsyncResult ar;
                    	lock (syncObj)
                    	{
                    		ar = invoker.BeginInvoke(FdmsomaharetailStatusEvent, new object[] { this, e });
                    		while (!ar.IsCompleted)
                    			ThreadWaiter.Wait(syncObj, 10);
                    		invoker.EndInvoke(ar);
                    	}
                    }
                    else
                        FdmsomaharetailStatusEvent(this, e);
            }  catch (Exception ee) {
                EngineException ge = new EngineException(ee, -1, "External application error: " + ee.Message);
                if (FdmsomaharetailErrorEvent != null) 
                {
                	FdmsomaharetailErrorEventArgs ee2 = new FdmsomaharetailErrorEventArgs();
                    ee2._ErrorCode = ge.GetCode();
                    ee2._Description = ge.GetDescription();
                	FdmsomaharetailErrorEvent(this, ee2);
                }
                obj.ReportError(ge);
            }
        }
        
        /// <summary>
        /// Handler signatures for the eight events; each receives this component as sender and its
        /// matching args type.
        /// </summary>
        public delegate void OnConnectedHandler(Object sender, FdmsomaharetailConnectedEventArgs e);
        public delegate void OnDataPacketInHandler(Object sender, FdmsomaharetailDataPacketInEventArgs e);
        public delegate void OnDataPacketOutHandler(Object sender, FdmsomaharetailDataPacketOutEventArgs e);
        public delegate void OnDisconnectedHandler(Object sender, FdmsomaharetailDisconnectedEventArgs e);
        public delegate void OnErrorHandler(Object sender, FdmsomaharetailErrorEventArgs e);
        public delegate void OnSSLServerAuthenticationHandler(Object sender, FdmsomaharetailSSLServerAuthenticationEventArgs e);
        public delegate void OnSSLStatusHandler(Object sender, FdmsomaharetailSSLStatusEventArgs e);
        public delegate void OnStatusHandler(Object sender, FdmsomaharetailStatusEventArgs e);

        // Card
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Contains the customer's credit card information.")]
        [Category("FDMSOmahaRetail")]
        public CCCard Card {
            // Each read wraps the engine's card data in a new CCCard, so two reads give different
            // wrapper instances; null when the engine has no card. EngineException becomes
            // InPayDirectFdmsomaharetailException.
            get { try { CardData2 ret = obj.GetCard(); return ret == null ? null : new CCCard(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            // Null is passed through to the engine. Otherwise Unwrap hands the engine the data
            // object behind the wrapper.
            set { try { obj.SetCard(value == null ? null : value.Unwrap()); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
            
         /// <summary>
         /// Designer hook found by its name: the card is written only when one is set. Because it
         /// calls the getter, an engine error surfaces during serialization as
         /// InPayDirectFdmsomaharetailException.
         /// </summary>
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeCard() {
            return !(this.Card == null);
        }

        // Proxy
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("A set of properties related to proxy access.")]
        [Category("FDMSOmahaRetail")]
        public Proxy Proxy {
            // Same wrapping pattern as Card, with Proxy around ProxyData; its content is
            // serialized and shown in the property grid.
            get { try { ProxyData ret = obj.GetProxy(); return ret == null ? null : new Proxy(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetProxy(value == null ? null : value.Unwrap()); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
        
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeProxy() {
            return !(this.Proxy == null);
        }

        // Response
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        [Description("Contains the response to an authorization request.")]
        [Category("FDMSOmahaRetail")]
        public FDMSOmahaResponse Response {
            // Read-only. The engine's transaction data comes from obj.GetDateCode and is wrapped
            // in a new response object on each read, or null when the engine returns none.
            get { try { TransactionData2 ret = obj.GetDateCode(); return ret == null ? null : new FDMSOmahaResponse(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
            
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeResponse() {
            // Always false, so the designer never writes the response into generated code even
            // though the grid shows its content.
            return false;
        }

        // SSLAcceptServerCert
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
        [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
        [Category("FDMSOmahaRetail")]
        public Certificate SSLAcceptServerCert {
            // Certificate wrapper over the engine's CertificateData, with the same null handling
            // as Card; the Editor attribute gives the grid a certificate picker.
            get { try { CertificateData ret = obj.GetSSLAcceptServerCert(); return ret == null ? null : new Certificate(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap()); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
        
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLAcceptServerCert() {
            return !(this.SSLAcceptServerCert == null);
        }

        // SSLCert
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
        [Description("The certificate to be used during SSL negotiation.")]
        [Category("FDMSOmahaRetail")]
        public Certificate SSLCert {
            // Same get/set pattern as SSLAcceptServerCert, backed by obj.GetSSLCert and
            // obj.SetSSLCert.
            get { try { CertificateData ret = obj.GetSSLCert(); return ret == null ? null : new Certificate(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetSSLCert(value == null ? null : value.Unwrap()); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
        
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLCert() {
            return !(this.SSLCert == null);
        }

        // SSLServerCert
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        [Description("The server certificate for the last established connection.")]
        [Category("FDMSOmahaRetail")]
        public Certificate SSLServerCert {
            // Read-only view of the engine's server certificate data, wrapped anew on each read.
            get { try { CertificateData ret = obj.GetSSLServerCert(); return ret == null ? null : new Certificate(ret);} catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
            
         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLServerCert() {
            // Always false, so the designer never serializes this property.
            return false;
        }
        // ApplicationId
	/// <summary>
    ///     Identifies the merchant application to the Datawire System. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("APPLICATION_ID_PLACEHOLDER")]
        [Description("Identifies the merchant application to the Datawire System.")]
        [Category("FDMSOmahaRetail")]
        public String ApplicationId {
            // Read through the IMerchantSettings cast and written with obj.SetAppId.
            get { try { return ((IMerchantSettings)obj).GetAppId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetAppId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // BatchNumber
	/// <summary>
    ///     Number identifying the batch (assigned by the POS device). 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        [Description("Number identifying the batch (assigned by the POS device).")]
        [Category("FDMSOmahaRetail")]
        public int BatchNumber {
            // Integer setting seeded with 0 in the constructor through SetCardPresence, the call
            // this setter uses; the getter reads obj.ReadResponse.
            get { try { return obj.ReadResponse(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetCardPresence(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // ClientRef
	/// <summary>
    ///     Uniquely identifies the transaction within the Datawire system. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Uniquely identifies the transaction within the Datawire system.")]
        [Category("FDMSOmahaRetail")]
        public String ClientRef {
            // Seeded empty through SetErrorMessage, the call the setter uses; read back with
            // obj.ClientReference.
            get { try { return obj.ClientReference(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetErrorMessage(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // CustomerCode
	/// <summary>
    ///     Merchant-assigned customer code. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Merchant-assigned customer code.")]
        [Category("FDMSOmahaRetail")]
        public String CustomerCode {
            // Read with the EbtTransaction4 cast's GetAccountNumber and written with
            // SetTerminalId, which the constructor also uses for the empty seed.
            get { try { return ((EbtTransaction4)obj).GetAccountNumber(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetTerminalId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // DatawireId
	/// <summary>
    ///     Identifies the merchant to the Datawire System. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Identifies the merchant to the Datawire System.")]
        [Category("FDMSOmahaRetail")]
        public String DatawireId {
            // Forwards to the engine's GetDeviceId and SetDeviceId; seeded empty.
            get { try { return obj.GetDeviceId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetDeviceId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // DebitCashBackAmount
	/// <summary>
    ///     Optional cash back amount to return to the customer. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Optional cash back amount to return to the customer.")]
        [Category("FDMSOmahaRetail")]
        public String DebitCashBackAmount {
            // Stored as a string and passed to the engine unparsed; seeded empty through
            // SetConfirmationNumber.
            get { try { return obj.GetConfirmationNumber(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetConfirmationNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // DebitKSN
	/// <summary>
    ///     Clear-text Key Sequence Number, used for Debit and EBT transactions. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Clear-text Key Sequence Number, used for Debit and EBT transactions.")]
        [Category("FDMSOmahaRetail")]
        public String DebitKSN {
            // Passed through unchanged by this wrapper; seeded empty.
            get { try { return obj.GetDebitKsn(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetDebitKsn(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // DebitPIN
	/// <summary>
    ///     DUKPT DES encrypted PIN block, used for Debit and EBT transactions. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("DUKPT DES encrypted PIN block, used for Debit and EBT transactions.")]
        [Category("FDMSOmahaRetail")]
        public String DebitPIN {
            // Passed to the engine as a string; this wrapper neither checks nor changes it. Seeded
            // empty.
            get { try { return obj.GetDebitPin(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetDebitPin(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // DeviceId
	/// <summary>
    ///     POS Device Identification. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("POS Device Identification.")]
        [Category("FDMSOmahaRetail")]
        public String DeviceId {
            // Written through the GatewayConnection cast, the same form the constructor uses for
            // the empty seed; read with obj.MerchantNumber.
            get { try { return obj.MerchantNumber(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { ((GatewayConnection)obj).WriteMerchantNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // EBTPaymentType
	/// <summary>
    ///     Indicates the type of EBT transaction to process. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(FdmsomaharetailEBTPaymentTypes.etNotApplicable)]
        [Description("Indicates the type of EBT transaction to process.")]
        [Category("FDMSOmahaRetail")]
        public FdmsomaharetailEBTPaymentTypes EBTPaymentType {
            // The engine stores an int. The getter's cast succeeds for any int, including ones
            // that no enum member names, and the setter passes the enum's underlying value; seeded
            // with 0.
            get { try { return (FdmsomaharetailEBTPaymentTypes)obj.GetPaymentType(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetPaymentType((int)value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // EBTVoucherCode
	/// <summary>
    ///     Used to clear (force) a Food Stamp Voucher that was previously voice-authorized. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.")]
        [Category("FDMSOmahaRetail")]
        public String EBTVoucherCode {
            // Seeded empty; forwards to the engine's voucher code calls.
            get { try { return obj.GetVoucherCode(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetVoucherCode(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // EBTVoucherNumber
	/// <summary>
    ///     Used to clear (force) a Food Stamp Voucher that was previously voice-authorized. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.")]
        [Category("FDMSOmahaRetail")]
        public String EBTVoucherNumber {
            // Seeded empty; forwards to the engine's voucher number calls.
            get { try { return obj.GetVoucherNumber(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetVoucherNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // InvoiceNumber
	/// <summary>
    ///     Merchant-defined invoice number. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Merchant-defined invoice number.")]
        [Category("FDMSOmahaRetail")]
        public String InvoiceNumber {
            // Read with obj.TerminalId and written with obj.SetMerchantId, which also seeds it
            // empty.
            get { try { return obj.TerminalId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetMerchantId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // LocalHost
	/// <summary>
    ///     The name of the local host or user-assigned IP interface through which connections are initiated or accepted.  
	/// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        [Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
        [Category("FDMSOmahaRetail")]
        public String LocalHost {
            // The constructor does not seed this, and it is hidden from designer serialization, so
            // it starts with whatever the engine holds.
            get { try { return obj.GetLocalHost(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetLocalHost(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // LocalPort
	/// <summary>
    ///     The TCP port in the local host where IPPort binds. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        [Description("The TCP port in the local host where IPPort binds.")]
        [Category("FDMSOmahaRetail")]
        public int LocalPort {
            // Seeded with 0 to match DefaultValue(0).
            get { try { return obj.GetLocalPort(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetLocalPort(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // MerchantNumber
	/// <summary>
    ///     A unique number used to identify the merchant within the FDMS systems. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("A unique number used to identify the merchant within the FDMS systems.")]
        [Category("FDMSOmahaRetail")]
        public String MerchantNumber {
            // Read through the IMerchantSettings cast; the constructor's SetMerchantNumber seed
            // leaves it empty.
            get { try { return ((IMerchantSettings)obj).GetMerchantNumber(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetMerchantNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // MerchantTerminalID
	/// <summary>
    ///     Used to identify a unique terminal within a merchant location. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Used to identify a unique terminal within a merchant location.")]
        [Category("FDMSOmahaRetail")]
        public String MerchantTerminalID {
            // Both directions go through the GatewayConnection cast, and the constructor seeds it
            // empty the same way.
            get { try { return ((GatewayConnection)obj).TerminalId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { ((GatewayConnection)obj).WriteTerminalId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // OperatorID
	/// <summary>
    ///     Merchant-assigned operator code identifying the operator who entered the transaction. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Merchant-assigned operator code identifying the operator who entered the transaction.")]
        [Category("FDMSOmahaRetail")]
        public String OperatorID {
            // Read with obj.GetAccountId; written and seeded with SetTrackData.
            get { try { return obj.GetAccountId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetTrackData(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // OrderNumber
	/// <summary>
    ///     Merchant-defined number identifying the purchase or service.
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Merchant-defined number identifying the purchase or service.")]
        [Category("FDMSOmahaRetail")]
        public String OrderNumber {
            // Read with the EbtTransaction4 cast's GetCustomerName; written and seeded with
            // SetFundingSource.
            get { try { return ((EbtTransaction4)obj).GetCustomerName(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetFundingSource(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // RemoteHost
	/// <summary>
    ///     The address of the remote host.  Domain names are resolved to IP addresses. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("The address of the remote host.  Domain names are resolved to IP addresses.")]
        [Category("FDMSOmahaRetail")]
        public String RemoteHost {
            // Forwards to the engine's remote host calls; seeded empty.
            get { try { return obj.GetRemoteHost(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetRemoteHost(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // RemotePort
	/// <summary>
    ///     The TCP port in the remote host. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        [Description("The TCP port in the remote host.")]
        [Category("FDMSOmahaRetail")]
        public int RemotePort {
            // Seeded with 0, matching DefaultValue(0).
            get { try { return obj.GetRemotePort(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetRemotePort(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // ShipToZipCode
	/// <summary>
    ///     The zip code where the purchased items will be shipped to. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("The zip code where the purchased items will be shipped to.")]
        [Category("FDMSOmahaRetail")]
        public String ShipToZipCode {
            // Read with the EbtTransaction4 cast's GetCashierId; written and seeded with
            // SetAccountId.
            get { try { return ((EbtTransaction4)obj).GetCashierId(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetAccountId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // TaxAmount
	/// <summary>
    ///     Dollar-and-cent amount of tax for the purchase. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Dollar-and-cent amount of tax for the purchase.")]
        [Category("FDMSOmahaRetail")]
        public String TaxAmount {
            // Written and seeded through the EbtTransaction4 cast's SetDateCode and read with
            // obj.GetFundingSource. The amount stays a string, so this wrapper does no numeric
            // parsing.
            get { try { return obj.GetFundingSource(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { ((EbtTransaction4)obj).SetDateCode(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // Timeout
	/// <summary>
    ///     A timeout for the component. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(30)]
        [Description("A timeout for the component.")]
        [Category("FDMSOmahaRetail")]
        public int Timeout {
            // Read through the ITimeoutSettings cast; written with SetTimeout, the same call that
            // seeds 30.
            get { try { return ((ITimeoutSettings)obj).D(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetTimeout(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // TPPID
	/// <summary>
    ///     Third Party Processor Identifier assigned by FDMS. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("VNB005")]
        [Description("Third Party Processor Identifier assigned by FDMS.")]
        [Category("FDMSOmahaRetail")]
        public String TPPID {
            // Read with the EbtTransaction4 cast's GetTrackData; written with SetTrackData2, which
            // seeds the value shown in DefaultValue.
            get { try { return ((EbtTransaction4)obj).GetTrackData(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetTrackData2(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // TransactionAmount
	/// <summary>
    ///     Purchase amount to be charged to the cardholders account. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Purchase amount to be charged to the cardholders account.")]
        [Category("FDMSOmahaRetail")]
        public String TransactionAmount {
            // Read with the EbtTransaction4 cast's GetDateCode; written and seeded with
            // SetCashierId. The amount is kept as a string.
            get { try { return ((EbtTransaction4)obj).GetDateCode(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetCashierId(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // TransactionNumber
	/// <summary>
    ///     The transaction number for the current transaction. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        [Description("The transaction number for the current transaction.")]
        [Category("FDMSOmahaRetail")]
        public int TransactionNumber {
            // Read with obj.SendData; written with SetTransactionNumber, which seeds 0.
            get { try { return obj.SendData(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetTransactionNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // URL
	/// <summary>
    ///     Location of the Datawire server to which transactions are sent. 
	/// </summary>
        [Browsable(true)]
        [DefaultValue("https://staging1.datawire.net/sd/")]
        [Description("Location of the Datawire server to which transactions are sent.")]
        [Category("FDMSOmahaRetail")]
        public String URL {
            // Forwards to obj.GetUrl and obj.SetUrl; seeded with the same string as DefaultValue.
            get { try { return obj.GetUrl(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { obj.SetUrl(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }

        // VisaIdentifier
	/// <summary>
    ///     Additional merchant identification field used when authorizing Visa transactions.
	/// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Additional merchant identification field used when authorizing Visa transactions.")]
        [Category("FDMSOmahaRetail")]
        public String VisaIdentifier {
            // Written through the EbtTransaction4 cast of WriteMerchantNumber, unlike DeviceId,
            // which uses the GatewayConnection cast; read with obj.GetAuthCode.
            get { try { return obj.GetAuthCode(); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
            set { try { ((EbtTransaction4)obj).WriteMerchantNumber(value); } catch (EngineException ex) { throw new InPayDirectFdmsomaharetailException(ex); } }
        }
            

        /// <summary>
        /// Each operation from here on has the same shape: a license check, one engine call, and
        /// any EngineException rethrown as InPayDirectFdmsomaharetailException, while other
        /// exception types pass through unwrapped. This one calls obj.GetAccountNumber.
        /// </summary>
        public void AuthOnly() {
            // Runs only when licensing has not yet passed. rtk may still be null here if no key
            // was supplied or looked up.
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.GetAccountNumber(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Returns a configuration value for the given string, mostly taken from the engine.
        /// </summary>
        public String Config(String configurationString) {
    // The license check runs before the NodeID test, so even that lookup requires licensing to
    // pass.
    if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            // Exact, case-sensitive comparison: only the string NodeID is answered by
            // ConfigDefaults.GetNodeId without reaching the engine. Any other string, null
            // included, goes to the engine.
            if (configurationString == "NodeID") {
                return ConfigDefaults.GetNodeId();
            }
            try {
                 return ((IEngineAccess)obj).Config(configurationString); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.Refund once licensing has passed.
        /// </summary>
        public void DebitRefund() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.Refund(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// The caller's string goes to obj.VoidSale unchanged.
        /// </summary>
        public void DebitVoidTransaction(String detailAggregate) {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.VoidSale(detailAggregate); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.GetZipValue after the license check and returns nothing to the caller.
        /// </summary>
        public void EBTBalanceInquiry() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.GetZipValue(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.Withdraw after the license check.
        /// </summary>
        public void EBTCashWithdrawal() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.Withdraw(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Returns the string from obj.GetTrackData; like every other operation, it is subject to
        /// the license check first.
        /// </summary>
        public String GetDetailAggregate() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 return obj.GetTrackData(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.ClearInterrupt. On an unlicensed component the license check throws before the
        /// engine is reached.
        /// </summary>
        public void Interrupt() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.ClearInterrupt(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.ResetState. Event handlers, InvokeThrough and rtk are private fields of this
        /// wrapper, so that call leaves them as they were.
        /// </summary>
        public void Reset() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.ResetState(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }

        /// <summary>
        /// Calls obj.Sale after the license check.
        /// </summary>
        public void Sale() {
            if (!rtk_pass) {
                LicenseHelper.ValidateRuntimeKey(28, typeof(Fdmsomaharetail), rtk);
                rtk_pass = true;
            }
            try {
                 obj.Sale(); 
            }
            catch (EngineException ex) { 
                throw new InPayDirectFdmsomaharetailException(ex); 
            }
        }


    }
}
