/*
 * Wraps a payment gateway engine object as a designer-friendly Component that authenticates and
 * deactivates a POS device and exposes merchant data, the authorization response, SSL certificates
 * and connection settings as properties. Each property and method forwards to the engine and
 * rethrows its EngineException as InPayDirectTsysterminalmgrException. The engine calls back
 * through the EventSink interface into the Fire methods, which build event args and run subscribed
 * handlers, either directly or marshalled through the InvokeThrough control. Construction sets
 * engine defaults and runs one license check, and the public methods repeat the runtime key check
 * while no check has passed yet.
 */
namespace nsoftware.InPayDirect {
	using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    using PaymentGateway;

    [DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(TsysterminalmgrExtraValues))]
	public class Tsysterminalmgr : System.ComponentModel.Component, PaymentGateway.EventSink, PaymentGateway.IConfigurable
	{
		
		/// <summary>
		/// Token passed to LicenseManager.LockContext and UnlockContext, so only code holding this
		/// same object can unlock the context that the constructor swaps in.
		/// </summary>
		static readonly object licenseManagerLock = new object();
        /// <summary>
        /// Context object that GetHttpContext returns when it is non-null, before falling back to
        /// GetHttpContextBase.
        /// </summary>
        static object httpCtx = null;

        /// <summary>
        /// Returns null, so GetHttpContext yields null unless httpCtx has been set.
        /// </summary>
        private static object GetHttpContextBase()
        {
            return null;
        } 

        private static object GetHttpContext()
        {
            // Any exception while resolving the context yields null, which makes the constructor
            // skip the runtime-context license branch.
            try
            {
                return httpCtx ?? GetHttpContextBase();
            }
            catch
            {
                return null;
            }
        }   
		
        /// <summary>
        /// Engine that holds all component state. Every property and method forwards to it, and it
        /// calls back into the Fire methods through the EventSink interface.
        /// </summary>
        private PaymentGateway.EventForwarder obj;
	    /// <summary>
	    /// Lock shared with the engine from construction onward. The Fire methods hold it while
	    /// they wait for a marshalled handler to finish.
	    /// </summary>
	    private object syncObj; 
        /// <summary>
        /// Runtime license key, either passed to the constructor or set or derived through
        /// RuntimeLicense. It stays null until one of those happens.
        /// </summary>
        private string rtk;
		/// <summary>
		/// License returned by LicenseManager.Validate on the default path. MyDispose disposes it.
		/// </summary>
		private System.ComponentModel.License lob;

		/// <summary>
		/// One handler type per event, each taking its matching event args class.
		/// </summary>
		public delegate void OnConnectedHandler(object sender, TsysterminalmgrConnectedEventArgs e);
		public delegate void OnDataPacketInHandler(object sender, TsysterminalmgrDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, TsysterminalmgrDataPacketOutEventArgs e);
		public delegate void OnDisconnectedHandler(object sender, TsysterminalmgrDisconnectedEventArgs e);
		public delegate void OnErrorHandler(object sender, TsysterminalmgrErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, TsysterminalmgrSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, TsysterminalmgrSSLStatusEventArgs e);
		/// <summary>
		/// Backing delegates for the events. Each is null while it has no subscribers, and the Fire
		/// methods test that before building any args.
		/// </summary>
		private OnConnectedHandler onConnected;
		private OnDataPacketInHandler onDataPacketIn;
		private OnDataPacketOutHandler onDataPacketOut;
		private OnDisconnectedHandler onDisconnected;
		private OnErrorHandler onError;
		private OnSSLServerAuthenticationHandler onSSLServerAuthentication;
		private OnSSLStatusHandler onSSLStatus;

        /// <summary>
        /// All constructors chain to the two-argument one. A null container skips container
        /// registration, and a null key falls through to the LicenseManager branches.
        /// </summary>
        public Tsysterminalmgr() : this((System.ComponentModel.IContainer)null, (string)null) {}
        public Tsysterminalmgr(string rtk) : this((System.ComponentModel.IContainer)null, rtk) {}
        public Tsysterminalmgr(System.ComponentModel.IContainer container) : this(container, null) {}

        /// <summary>
        /// Becomes true once a license check passes. While it is false, each public method
        /// validates rtk before calling the engine.
        /// </summary>
        private bool rtk_pass = false;
        public Tsysterminalmgr(System.ComponentModel.IContainer container, string rtk)
		{
			System.ComponentModel.LicenseContext oldContext;

            // Registering with the container first means the container's disposal also disposes
            // this component.
            if (container != null) container.Add(this);
			// These defaults match the DefaultValue attributes on AuthenticationCode, GenKey,
			// Timeout and TransactionNumber, so the designer sees those properties as unchanged.
			try {
				syncObj = new object();
				obj = new PaymentGateway.EventForwarder((PaymentGateway.EventSink)this, syncObj);
				obj.SetAuthenticationCode("");
				((PaymentGateway.GatewayClient)obj).SetGenKey("");
				obj.SetIndustryType(1);
				obj.SetTimeout(30);
				obj.SetTransactionNumber(0);
			}
			catch (PaymentGateway.EngineException) { }

            // The branches are tried in order: engine already verified, explicit key, runtime
            // context, and finally standard validation. Only the first two set rtk_pass.
            if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
                rtk_pass = true;
            } else if (rtk != null) {
                // rtk_pass is set only after ValidateRuntimeKey returns normally. If the check
                // throws, the exception leaves the constructor.
                this.rtk = rtk; PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true;
            } else if (GetHttpContext()!=null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
                // LicenseManager.CurrentContext is process-wide. Locking on the LicenseManager
                // type serialises this swap across instances, and LockContext stops other code
                // from changing the context while validation runs.
                lock (typeof(System.ComponentModel.LicenseManager)) {
                    oldContext = System.ComponentModel.LicenseManager.CurrentContext;
                    try {
                        System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
                        System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
                        // Exceptions from this validation are swallowed. rtk_pass then stays
                        // false, so the first public method call checks rtk instead.
                        System.ComponentModel.LicenseManager.Validate(typeof(Tsysterminalmgr), this);
                    }
                    catch (Exception) { }
                    finally {
                        // The finally block unlocks and restores the previous context whether or
                        // not validation succeeded, so the temporary context never outlives this
                        // block.
                        System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
                        System.ComponentModel.LicenseManager.CurrentContext = oldContext;
                    }
                }
            }
            else {
                // Default path. The returned license is kept in lob for disposal, and rtk_pass
                // stays false, so later method calls still validate rtk.
                lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsysterminalmgr), this);
            }
        }

        /// <summary>
        /// Releases the license first and then the engine. lob is nulled, so a second call will not
        /// dispose the license again.
        /// </summary>
        private void MyDispose()
        {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
        }

        [Browsable(false),Category("TSYSTerminalMgr"),Description("Runtime license key (derived automatically from the development license)."),DefaultValue(""),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string RuntimeLicense
        {
            get {
                // Returns a non-empty stored key as is. Otherwise it derives one from the
                // development license with GetRuntimeKey, caches it in rtk, and returns "" if
                // derivation fails or yields null.
                if (rtk != null && rtk.Length > 0) return rtk; else {
                    // ver is required by the GetRuntimeKey signature, and its returned value is
                    // not used.
                    try { int ver = 0; rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(73, typeof(Tsysterminalmgr), ref ver); } catch (Exception) { }
                    return (rtk == null ? "" : rtk);
                }
            }
            // A null or empty value leaves rtk unchanged. The value "-" is first stored and then
            // cleared to null, so the next get derives the key again.
            set { if (value != null && value.Length > 0) rtk = value; if (value == "-") rtk = null; }
        }

		/// <summary>
		/// The finally block makes base.Dispose run even if releasing the license or the engine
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

        [Description("Information about the component. Click to visit the product web page."),DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com"),ParenthesizePropertyName(true),Editor(typeof(AboutTsysterminalmgrTypeEditor), typeof(UITypeEditor))]
        public string About
        {
			// The getter returns a fixed build string, and the empty setter discards designer
			// edits.
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {}
        }

		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected
		{
			// Synchronized accessors lock this instance, so concurrent subscriptions cannot lose
			// each other's updates. The Fire methods read the delegate fields without that lock.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onConnected += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onConnected -= value;
			}
		}

		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onDataPacketIn += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onDataPacketIn -= value;
			}
		}

		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onDataPacketOut += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onDataPacketOut -= value;
			}
		}

		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onDisconnected += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onDisconnected -= value;
			}
		}

		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onError += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onError -= value;
			}
		}

		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onSSLServerAuthentication += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onSSLServerAuthentication -= value;
			}
		}

		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				onSSLStatus += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				onSSLStatus -= value;
			}
		}

        /// <summary>
        /// When it is set and InvokeRequired is true on the calling thread, every Fire method runs
        /// handlers on this control's thread instead of the engine's.
        /// </summary>
        private System.Windows.Forms.Control invoker;
        [Browsable(true), DefaultValue(null)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        public System.Windows.Forms.Control InvokeThrough
        {
            set { invoker = value; }
            get { return invoker; }
        }

        [Browsable(false),Description("Gets or sets an object that can be used to synchronize access to this component."),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SyncRoot
        {
            // Both accessors forward to the engine, which owns the synchronisation object.
            get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
            set { obj.SetSyncRoot(value); }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			if (onConnected != null) {
				TsysterminalmgrConnectedEventArgs e = new TsysterminalmgrConnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try {
					// Marshal path: BeginInvoke queues the handlers on the control's thread, and
					// this thread polls IsCompleted while holding syncObj, calling
					// ThreadWaiter.Wait(syncObj, 10) between checks.
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onConnected, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							// EndInvoke rethrows any exception that a handler threw on the
							// control's thread, so both dispatch paths reach the same catch block.
							invoker.EndInvoke(iar);
						}
					}
					else {
						onConnected(this, e);
					}
				} catch (Exception exc) {
					// A handler failure becomes an EngineException with code -1 and an "External
					// application error: " prefix. It is sent to OnError directly, without
					// marshalling, and then handed to the engine's ReportError.
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			if (onDataPacketIn != null) {
				TsysterminalmgrDataPacketInEventArgs e = new TsysterminalmgrDataPacketInEventArgs();
				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;
				try {
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onDataPacketIn, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onDataPacketIn(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			if (onDataPacketOut != null) {
				TsysterminalmgrDataPacketOutEventArgs e = new TsysterminalmgrDataPacketOutEventArgs();
				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;
				try {
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onDataPacketOut, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onDataPacketOut(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			if (onDisconnected != null) {
				TsysterminalmgrDisconnectedEventArgs e = new TsysterminalmgrDisconnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try {
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onDisconnected, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onDisconnected(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (onError != null) {
				TsysterminalmgrErrorEventArgs e = new TsysterminalmgrErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
                try { 
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onError, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onError(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc,-1, "External application error: " + exc.Message);
					obj.ReportError(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (onSSLServerAuthentication != null) {
				TsysterminalmgrSSLServerAuthenticationEventArgs e = new TsysterminalmgrSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				e._Accept = accept[0];
				try {
					if ((invoker != null) && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onSSLServerAuthentication, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onSSLServerAuthentication(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
				// The handlers' decision is written back even if a handler threw, so the engine
				// sees whatever Accept held at that point.
				accept[0] = e._Accept;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (onSSLStatus != null) {
				TsysterminalmgrSSLStatusEventArgs e = new TsysterminalmgrSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if (invoker != null && invoker.InvokeRequired)
					{
						System.IAsyncResult iar;
						object oLock;
						lock (oLock = syncObj)
						{
							iar = invoker.BeginInvoke(onSSLStatus, new object[] { this, e });
							while (!iar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(iar);
						}
					}
					else {
						onSSLStatus(this, e);
					}
				} catch (Exception exc) {
					PaymentGateway.EngineException ex = new PaymentGateway.EngineException(exc, -1, "External application error: " + exc.Message);
					if (onError != null) {
						TsysterminalmgrErrorEventArgs ee = new TsysterminalmgrErrorEventArgs();
						ee._ErrorCode = ex.GetCode();
						ee._Description = ex.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(ex);
				}
			}
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("Contains the merchant's setup information."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TSYSMerchant Merchant 
		{
			// Each read wraps the engine's MerchantData in a new TSYSMerchant, and a null from the
			// engine stays null.
			get {
				try {
					PaymentGateway.MerchantData val = obj.GetMerchantInfo();
					return (val == null ? null : new TSYSMerchant(val));
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					// Stores the unwrapped engine data, and null is passed through to the engine
					// as null.
					obj.SetMerchantInfo(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeMerchant()
		{
			// The designer serialises Merchant only when it is non-null. The check reads the
			// property, so an engine failure surfaces here as well.
			return (Merchant != null);
		}
		
		[Browsable(true), Category("TSYSTerminalMgr"), Description("Contains the response to an authorization request."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),ReadOnly(true)]
		public TSYSResponse Response 
		{
			get {
				try {
					// The response is rebuilt by BuildAggregate on every read, so callers should
					// keep the returned object rather than read the property repeatedly.
					PaymentGateway.ResponseData2 val = obj.BuildAggregate();
					return (val == null ? null : new TSYSResponse(val));
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeResponse()
		{
			// The response is read-only output and is never written into designer code.
			return false;
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSLAcceptServerCert 
		{
			get {
				try {
					// Wraps the engine's accepted-certificate data on each read, and null means
					// none is set.
					PaymentGateway.CertificateData val = obj.GetSSLAcceptServerCert();
					return (val == null ? null : new Certificate(val));
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					// Null clears the accepted certificate in the engine. Otherwise the wrapped
					// certificate's engine data is stored.
					obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeSSLAcceptServerCert()
		{
			return (SSLAcceptServerCert != null);
		}
		
		[Browsable(true), Category("TSYSTerminalMgr"), Description("The certificate to be used during SSL negotiation."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSLCert 
		{
			get {
				try {
					// Wraps the engine's client certificate data on each read, with null passed
					// through.
					PaymentGateway.CertificateData val = obj.GetSSLCert();
					return (val == null ? null : new Certificate(val));
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					obj.SetSSLCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeSSLCert()
		{
			// Serialised only when a client certificate is set.
			return (SSLCert != null);
		}
		
		[Browsable(true), Category("TSYSTerminalMgr"), Description("The server certificate for the last established connection."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),ReadOnly(true)]
		public Certificate SSLServerCert 
		{
			get {
				try {
					// Certificate of the last established connection, as reported by the engine.
					// It is null if the engine has none.
					PaymentGateway.CertificateData val = obj.GetSSLServerCert();
					return (val == null ? null : new Certificate(val));
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeSSLServerCert()
		{
			// The server certificate is runtime output and is never serialised.
			return false;
		}
		
		[Browsable(true), Category("TSYSTerminalMgr"), Description("An alphanumeric code used during the POS device authentication process."),DefaultValue("")]
		public string AuthenticationCode 
		{
			get {
				try {
					// The constructor sets this to "" in the engine, which matches the
					// DefaultValue attribute.
					return obj.GetAuthenticationCode();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					obj.SetAuthenticationCode(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("A random alphanumeric value returned by TSYS."),DefaultValue("")]
		public string GenKey 
		{
			get {
				try {
					// The constructor sets this to "" through the GatewayClient interface, which
					// the setter also uses.
					return obj.GetGenKey();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					((PaymentGateway.GatewayClient)obj).SetGenKey(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("Code which indicates the industry the merchant is engaged in."),DefaultValue(TsysterminalmgrIndustryTypes.sitRetail)]
		public TsysterminalmgrIndustryTypes IndustryType 
		{
			get {
				try {
					// Casts the engine's integer to the enum without a range check, so an
					// undefined value shows up as a bare number.
					return (TsysterminalmgrIndustryTypes)obj.GetIndustryType();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					// Any enum value, including undefined ones, is passed to the engine as its
					// integer, and the engine decides whether it is valid.
					obj.SetIndustryType((int)value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("A timeout for the component."),DefaultValue(30)]
		public int Timeout 
		{
			get {
				try {
					// Read through ITimeoutSettings, while the setter calls the engine directly.
					// The constructor sets 30.
					return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		[Browsable(true), Category("TSYSTerminalMgr"), Description("Sequence number of this transaction."),DefaultValue(0)]
		public int TransactionNumber 
		{
			get {
				try {
					// The constructor sets the engine value to 0, which matches the DefaultValue
					// attribute.
					return obj.GetTransactionNumber();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
			set {
				try {
					obj.SetTransactionNumber(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysterminalmgrException(e);
				}
			}
		}

		/// <summary>Authenticate the POS device.
		///	</summary>
		public void AuthenticateDevice() {
			// Validates rtk only while no earlier check has passed. A failing check throws before
			// the engine is touched.
			if(!rtk_pass) { 
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true; 
			}
			try {
				// Device authentication is performed by the engine's Open call.
				obj.Open();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysterminalmgrException(e);
			}
		}

		/// <summary>Set or retrieve a configuration setting.
		///	</summary>
		public string Config(string configurationString) {
            // Only rtk_pass decides whether the key is checked. conf_pass keeps the value from
            // before that check.
            bool conf_pass = rtk_pass;
            if(!conf_pass) { 
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true;
            }
			// An exact, case-sensitive "NodeID" is answered from ConfigDefaults without reaching
			// the engine. All other strings go to the engine's Config.
			if (configurationString == "NodeID") return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				return obj.Config(configurationString);
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysterminalmgrException(e);
			}
		}

		/// <summary>Deactivate the POS device.
		///	</summary>
		public void DeactivateDevice() {
			if(!rtk_pass) { 
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true; 
			}
			try {
				// Deactivation is performed by the engine's TerminalId call, after the same lazy
				// license check.
				obj.TerminalId();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysterminalmgrException(e);
			}
		}

		/// <summary>Interrupt the current operation.
		///	</summary>
		public void Interrupt() {
			if(!rtk_pass) { 
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true; 
			}
			try {
				// Forwards to the engine's Interrupt after the lazy license check, and engine
				// failures come back as InPayDirectTsysterminalmgrException.
				obj.Interrupt();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysterminalmgrException(e);
			}
		}

		/// <summary>Reset the component.
		///	</summary>
		public void Reset() {
			if(!rtk_pass) { 
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(73, typeof(Tsysterminalmgr), rtk); rtk_pass = true; 
			}
			try {
				// Resets engine state after the lazy license check. Whether the constructor
				// defaults are restored is left to the engine.
				obj.Reset();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysterminalmgrException(e);
			}
		}

    }
}
