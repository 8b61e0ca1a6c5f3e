/*
 * Wraps a PaymentRequest engine object as a designer-visible component for gift card transactions.
 * Each public property and action method forwards to obj and rethrows any EngineException as
 * InPayDirectPtechgiftcardException. The constructor gives obj its starting values and then
 * settles licensing. If licensing leaves rtk_pass false, every public method validates the runtime
 * key on its first call. The engine can report activity through the public Fire methods. These
 * build event arguments, optionally run the handler on the InvokeThrough control's thread while
 * polling on syncObj, and send handler failures to OnError and obj.ReportError. Dispose releases
 * the license object and the engine.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
		using PaymentGateway;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// Component that exposes gift card settings as properties and transactions as methods, raises
    /// engine activity as events, and holds a license obtained at construction.
    /// </summary>
    [DefaultEvent("OnSSLStatus")]
    [LicenseProvider(typeof(PtechgiftcardExtraValues))]
    
	public class Ptechgiftcard : System.ComponentModel.Component, IGiftCardComponent, IConfigurable {
        				private static object httpCtx = null;

				/// <summary>
				/// Returns null, so GetHttpContext yields null whenever httpCtx is unset.
				/// </summary>
				private static object GetHttpContextBase() {
					return null;
				}
				/// <summary>
				/// Returns httpCtx when it is set, otherwise GetHttpContextBase's result. Any
				/// exception becomes null, so the constructor's context-based licensing branch is
				/// skipped rather than failing.
				/// </summary>
				private static object GetHttpContext() {
					try { return httpCtx ?? GetHttpContextBase(); }
					catch { return null; }
				}
		/// <summary>
		/// Engine that every property, action method and Fire method delegates to. It is created
		/// once in the constructor and disposed in MyDispose.
		/// </summary>
		private PaymentRequest obj;
        /// <summary>
        /// Lock object shared with the engine at construction. Fire methods also lock on it and
        /// poll on it while a marshalled handler runs.
        /// </summary>
        private object syncObj;
        /// <summary>
        /// Runtime key. The constructor fills it from its argument, RuntimeLicense fills it from
        /// LicenseHelper or the setter, and the lazy checks in the action methods validate against
        /// it.
        /// </summary>
        private string rtk;
        /// <summary>
        /// Static, so LockContext and UnlockContext in every instance use the same key while the
        /// license context is swapped.
        /// </summary>
        private static readonly Object licenseManagerLock = new Object();
        /// <summary>
        /// License returned by LicenseManager.Validate in the constructor's last branch. It stays
        /// null on every other branch.
        /// </summary>
        private System.ComponentModel.License lob;

        // Event delegates:

        // The delegate for the DataPacketIn event.
        public delegate void OnDataPacketInHandler(object sender, PtechgiftcardDataPacketInEventArgs e);
        // The delegate for the DataPacketOut event.
        public delegate void OnDataPacketOutHandler(object sender, PtechgiftcardDataPacketOutEventArgs e);
        // The delegate for the Error event.
        public delegate void OnErrorHandler(object sender, PtechgiftcardErrorEventArgs e);
        // The delegate for the SSLServerAuthentication event.
        public delegate void OnSSLServerAuthenticationHandler(object sender, PtechgiftcardSSLServerAuthenticationEventArgs e);
        // The delegate for the SSLStatus event.
        public delegate void OnSSLStatusHandler(object sender, PtechgiftcardSSLStatusEventArgs e);

        // Event declarations:

        // Fired when receiving a data packet from the transaction server.
        [Description("Fired when receiving a data packet from the transaction server.")]
        public event OnDataPacketInHandler OnDataPacketIn;
        // Fired when sending a data packet to the transaction server.
        [Description("Fired when sending a data packet to the transaction server.")]
        public event OnDataPacketOutHandler OnDataPacketOut;
        // Information about errors during data delivery.
        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError;
        // Fired after the server presents its certificate to the client.
        [Description("Fired after the server presents its certificate to the client.")]
        public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
        // Shows the progress of the secure connection.
        [Description("Shows the progress of the secure connection.")]
        public event OnSSLStatusHandler OnSSLStatus;

        /// <summary>
        /// Builds the component with no container and no runtime key, so licensing falls to the
        /// verified-engine or LicenseManager paths.
        /// </summary>
        public Ptechgiftcard()
            : this((IContainer)null, (string)null) {
        }

        /// <summary>
        /// Builds the component without a container but with an explicit runtime key, which takes
        /// the key-validation branch unless the engine is already verified.
        /// </summary>
        public Ptechgiftcard(string rtk)
            : this((IContainer)null, rtk) {
        }

        /// <summary>
        /// Builds the component inside a designer or other container, with no runtime key.
        /// </summary>
        public Ptechgiftcard(IContainer container) : this(container, null) { }

        /// <summary>
        /// Becomes true once a licensing path has passed. Each public method checks it first and
        /// validates rtk when it is still false.
        /// </summary>
        private bool rtk_pass = false;

        /// <summary>
        /// Registers with the container first, then creates and seeds the engine, then chooses a
        /// licensing path in a fixed order.
        /// </summary>
        public Ptechgiftcard(IContainer container, string rtk) {

            // Adds the component before any other setup, so the container owns it even if a later
            // step throws.
            if (container != null) container.Add(this);
            // All seeding sits in one try block, so an EngineException from any setter skips the
            // setters after it, and construction still continues to licensing.
            try {
                syncObj = new object();
                // Hands the engine this component and the shared lock. The same syncObj is later
                // locked in the Fire methods.
                obj = new PaymentRequest(this, syncObj);
                // Starting values set here are what the properties report until changed. Reset
                // delegates to obj.ResetTransaction for any later return to defaults.
                obj.SetAllowPartial(false);
                obj.SetOrderId("");
                obj.SetChainCode("");
                obj.SetDuplicateIndicator(0);
                obj.SetTransactionRefIndex("");
                obj.SetIndustryType(0);
                obj.SetCustomerName("");
                obj.SetMerchantNumber("");
                obj.SetHasEmvData(false);
                obj.SetPassword("");
                obj.SetPinCapability(0);
                obj.SetSequenceNumber(0);
                // Same value as the Server property's DefaultValue attribute, so designer
                // serialization omits the URL unless it is changed.
                obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
                obj.SetTerminalNumber("");
                // Sixty matches the Timeout property's DefaultValue attribute.
                obj.SetTimeout(60);
                obj.SetTransactionAmount("");
                obj.SetUserId("");
            } catch (EngineException) {
            }

			// The checks run in order: an already verified engine first, then an explicit key,
			// then a context-based check, then LicenseManager. Only the first two branches set
			// rtk_pass.
			if (IEngineAccess.IsLicenseVerified()) { rtk_pass = true;
			} else if (rtk != null) { this.rtk = rtk;
				// The key is stored before validation, so RuntimeLicense returns it afterwards.
				// rtk_pass becomes true only after ValidateRuntimeKey returns.
				LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
			} else if ((GetHttpContext() != null) && (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)) {
							// Locking on the LicenseManager type serialises the swap of the
							// process-wide CurrentContext against other code doing the same.
							lock (typeof(System.ComponentModel.LicenseManager)) {
								// Saves the current context so the finally block can restore it
								// whatever Validate does.
								System.ComponentModel.LicenseContext ctx = System.ComponentModel.LicenseManager.CurrentContext;
								try {
									// A RuntimeLicenseContext is installed and locked so nothing
									// else can replace it during Validate.
									System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
									System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
									// The result is discarded and any exception is swallowed, so
									// this branch leaves lob null and rtk_pass false. The first
									// action call then validates rtk.
									System.ComponentModel.LicenseManager.Validate(typeof(Ptechgiftcard), this);
								} catch (Exception) { } finally {
									// Unlocks before restoring, because LicenseManager refuses to
									// change CurrentContext while it is locked.
									System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
									System.ComponentModel.LicenseManager.CurrentContext = ctx;
								}
							}
					} else lob = System.ComponentModel.LicenseManager.Validate(typeof(Ptechgiftcard), this);}

        
		/// <summary>
		/// Disposes lob once and clears it so a second call skips it, then disposes the engine.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
            if (obj != null) obj.Dispose();
        }

				/// <summary>
				/// Runtime key property, hidden from the property grid. Its getter computes the key
				/// on demand and caches it in rtk.
				/// </summary>
				[Browsable(false)]
				[Category("PTechGiftCard")]
				[DefaultValue("")]
				[Description("Runtime license key (derived automatically from the development license).")]
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
				
				public string RuntimeLicense { get {
					// A non-empty cached key is returned as is, so LicenseHelper is asked at most
					// until a key is obtained.
					if ((rtk != null) && (rtk.Length > 0)) return rtk;
					// Failures from GetRuntimeKey are swallowed, leaving rtk unchanged. Callers
					// then get "" if no key was ever set.
					try { int r = 0;
					rtk = LicenseHelper.GetRuntimeKey(53, typeof(Ptechgiftcard), ref r);
					} catch (Exception) { }
					// Never returns null. A null rtk is reported as the empty string.
					return (rtk == null) ? "" : rtk;
				} set {
					// Null and empty values are ignored, so assigning "" keeps the current key.
					// Any other value replaces it.
					if ((value != null) && (value.Length > 0)) rtk = value;
					// "-" first passes the check above and is stored, then is cleared here. The
					// next get asks LicenseHelper again.
					if (value == "-") rtk = null;
				} }
		
		/// <summary>
		/// Releases the license and engine before the base disposal. The finally block ensures
		/// base.Dispose runs even if MyDispose throws.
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
        /// Informational property with a designer editor. Its value is fixed.
        /// </summary>
        [DefaultValue("Direct Payment Integrator V6 - www.paymentsdk.example")]
        [Description("Information about the component. Click to visit the product web page.")]
        [Editor(typeof(AboutPtechgiftcardTypeEditor), typeof(UITypeEditor))]
        [ParenthesizePropertyName(true)]
        public string About {
            // Always returns the same constant string.
            get { return "Direct Payment Integrator V6 [Build 6160]"; }
            // Assignments are accepted and discarded, so designer-serialized values have no
            // effect.
            set { }
        }

        /// <summary>
        ///Gets or sets an object that can be used to synchronize access to this component.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        public Object SyncRoot {
            // Reads and writes go to the engine's own sync root, not to the syncObj field used by
            // the Fire methods.
            get { return ((IEngineAccess)obj).GetSyncRoot(); }
            set { obj.SetSyncRoot(value); }
        }
        
		/// <summary>
		///If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		[Browsable(true)]
        [DefaultValue(null)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        public Control InvokeThrough
        {
            // When null, or when already on the control's thread, handlers run directly on the
            // thread that called the Fire method.
            get { return invoker; }
            set { invoker = value; }
        }
        /// <summary>
        /// Control through which event handlers are marshalled; see InvokeThrough.
        /// </summary>
        private Control invoker;

		/// <summary>
        ///Fires the OnDataPacketIn event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataPacketIn(byte[] dataPacket) {
            // Does nothing when no handler is attached. Otherwise it copies the engine's charset
            // and the packet into the arguments, then invokes the handler.
            if (OnDataPacketIn != null) {
                PtechgiftcardDataPacketInEventArgs e = new PtechgiftcardDataPacketInEventArgs();
                e.Charset = obj.GetCharset();
e._DataPacketB = dataPacket;
                try {
                // Marshals only when the control reports a different owning thread. BeginInvoke
                // queues the handler there, and the loop polls completion in 10 ms waits on
                // syncObj before EndInvoke collects the result.
                if ((invoker != null) && (invoker.InvokeRequired)) {
                                lock (syncObj) {
										IAsyncResult r = invoker.BeginInvoke(OnDataPacketIn, new object[] { this, e });
										while(!r.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
										invoker.EndInvoke(r);
									}
                    } else this.OnDataPacketIn(this, e);
                } catch (Exception ex) {
                    // Any handler exception is wrapped with code -1 and a message prefixed with
                    // the original text. If OnError has handlers, they are called directly without
                    // marshalling, and then the engine is told through ReportError.
                    EngineException __ex = new EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        PtechgiftcardErrorEventArgs fe = new PtechgiftcardErrorEventArgs();
                        fe._ErrorCode = __ex.GetCode();
                        fe._Description = __ex.GetDescription();
                        this.OnError(this, fe);
                    }
                    obj.ReportError(__ex);
                }
                }}

		/// <summary>
        ///Fires the OnDataPacketOut event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataPacketOut(byte[] dataPacket) {
            // Same flow as FireDataPacketIn, carrying outgoing packet bytes instead.
            if (OnDataPacketOut != null) {
                PtechgiftcardDataPacketOutEventArgs e = new PtechgiftcardDataPacketOutEventArgs();
                e.Charset = obj.GetCharset();
e._DataPacketB = dataPacket;
                try {
                // Cross-thread handlers are queued on the invoker's thread, and this thread holds
                // syncObj while it polls for completion.
                if ((invoker != null) && (invoker.InvokeRequired)) {
                                lock (syncObj) {
										IAsyncResult r = invoker.BeginInvoke(OnDataPacketOut, new object[] { this, e });
										while(!r.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
										invoker.EndInvoke(r);
									}
                    } else this.OnDataPacketOut(this, e);
                } catch (Exception ex) {
                    // Handler failures go to OnError and ReportError exactly as for incoming
                    // packets.
                    EngineException __ex = new EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        PtechgiftcardErrorEventArgs fe = new PtechgiftcardErrorEventArgs();
                        fe._ErrorCode = __ex.GetCode();
                        fe._Description = __ex.GetDescription();
                        this.OnError(this, fe);
                    }
                    obj.ReportError(__ex);
                }
                }}

		/// <summary>
        ///Fires the OnError event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void FireError(int errorCode, string description) {
            // Called with an engine error code and text. Does nothing when no handler is attached.
            if (OnError != null) {
                PtechgiftcardErrorEventArgs e = new PtechgiftcardErrorEventArgs();
                e.Charset = obj.GetCharset();
e._ErrorCode = errorCode;
e._Description = description;
                try {
                // Marshalling follows the same polling pattern as the other Fire methods.
                if ((invoker != null) && (invoker.InvokeRequired)) {
                                lock (syncObj) {
										IAsyncResult r = invoker.BeginInvoke(OnError, new object[] { this, e });
										while(!r.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
										invoker.EndInvoke(r);
									}
                    } else this.OnError(this, e);
                } catch (Exception ex) {
                    // A failing OnError handler is only reported to the engine and is not raised
                    // to OnError again, so an error handler never receives its own exception.
                    EngineException __ex = new EngineException(ex, -1, "External application error: " + ex.Message);
                    obj.ReportError(__ex);
                }
                }}

		/// <summary>
        ///Fires the OnSSLServerAuthentication event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
            // accept is a one-element in-out array. Its first element seeds e._Accept, and a
            // handler can change it before it is copied back.
            if (OnSSLServerAuthentication != null) {
                PtechgiftcardSSLServerAuthenticationEventArgs e = new PtechgiftcardSSLServerAuthenticationEventArgs();
                e.Charset = obj.GetCharset();
e._CertEncodedB = certEncoded;
e._CertSubject = certSubject;
e._CertIssuer = certIssuer;
e._Status = status;
// Assumes accept has at least one element.
e._Accept = accept[0];
                try {
                // The handler may run on the invoker's thread, and the arguments object carries
                // its decision back either way.
                if ((invoker != null) && (invoker.InvokeRequired)) {
                                lock (syncObj) {
										IAsyncResult r = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e });
										while(!r.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
										invoker.EndInvoke(r);
									}
                    } else this.OnSSLServerAuthentication(this, e);
                } catch (Exception ex) {
                    // A throwing handler is reported to OnError and the engine. Any change it made
                    // to Accept before throwing is still copied back below.
                    EngineException __ex = new EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        PtechgiftcardErrorEventArgs fe = new PtechgiftcardErrorEventArgs();
                        fe._ErrorCode = __ex.GetCode();
                        fe._Description = __ex.GetDescription();
                        this.OnError(this, fe);
                    }
                    obj.ReportError(__ex);
                }
                // Runs after success or a caught failure, and only when a handler is attached.
                // With no handler, accept[0] keeps the caller's value.
                accept[0] = e._Accept;
                }}

		/// <summary>
        ///Fires the OnSSLStatus event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLStatus(string message) {
            // Forwards a status message to the handler, with the same marshalling and error
            // routing as the packet events.
            if (OnSSLStatus != null) {
                PtechgiftcardSSLStatusEventArgs e = new PtechgiftcardSSLStatusEventArgs();
                e.Charset = obj.GetCharset();
e._Message = message;
                try {
                // Uses the same InvokeThrough check and polling wait on syncObj as the other
                // events.
                if ((invoker != null) && (invoker.InvokeRequired)) {
                                lock (syncObj) {
										IAsyncResult r = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e });
										while(!r.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
										invoker.EndInvoke(r);
									}
                    } else this.OnSSLStatus(this, e);
                } catch (Exception ex) {
                    // Failures in the status handler are wrapped with code -1 and reported to
                    // OnError and then the engine.
                    EngineException __ex = new EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        PtechgiftcardErrorEventArgs fe = new PtechgiftcardErrorEventArgs();
                        fe._ErrorCode = __ex.GetCode();
                        fe._Description = __ex.GetDescription();
                        this.OnError(this, fe);
                    }
                    obj.ReportError(__ex);
                }
                }}

		/// <summary>
		///Contains the customer's credit card information.
		/// </summary>
		[Browsable(false)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Contains the customer's credit card information.")]
        public CCCard Card {
            // Each read builds a new CCCard around the engine's current card data, or returns null
            // when the engine has none.
            get {
                try {
                    CardData2 _field = obj.CardData();
                    return (_field != null) ? new CCCard(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            // Assigning null passes null to the engine. Otherwise the wrapper's underlying data is
            // handed over through Unwrap.
            set {
                try {
                    obj.SetCard((value != null) ? value.Unwrap() : null);    
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Designer hook: the card is serialized only while the engine holds card data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeCard()
        {
              return this.Card != null;
		}

		/// <summary>
		///A set of properties related to proxy access.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("A set of properties related to proxy access.")]
        public Proxy Proxy {
            // Each read wraps the engine's proxy data in a new Proxy, or returns null.
            get {
                try {
                    ProxyData _field = obj.GetProxy();
                    return (_field != null) ? new Proxy(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            // Null is passed through to the engine, and other values are unwrapped first.
            set {
                try {
                    obj.SetProxy((value != null) ? value.Unwrap() : null);    
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Designer hook that serializes proxy settings only when the engine returns a non-null
		/// proxy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeProxy()
        {
              return this.Proxy == null ? false : true;
		}

		/// <summary>
		///Contains the response to the authorization.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Contains the response to the authorization.")]
        [ReadOnly(true)]
        public PTechGiftCardResponse Response {
            // Read-only result. Each read wraps the engine's current response object in a new
            // PTechGiftCardResponse, or returns null.
            get {
                try {
                    GiftCardResponseBase _field = obj.GetRequest();
                    return (_field != null) ? new PTechGiftCardResponse(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Response data is never written by the designer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeResponse()
        {
              return false;
		}

		/// <summary>
		///Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
        [Editor(typeof(CertificateUITypeEditor),typeof(UITypeEditor))]
        public Certificate SSLAcceptServerCert {
            // Each read wraps the engine's stored certificate in a new Certificate, or returns
            // null.
            get {
                try {
                    CertificateData _field = obj.GetSSLAcceptServerCert();
                    return (_field != null) ? new Certificate(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            // Null is passed through, and a Certificate is unwrapped before it is stored by the
            // engine.
            set {
                try {
                    obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : null);    
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Designer hook that serializes the certificate only while one is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLAcceptServerCert()
        {
              return this.SSLAcceptServerCert == null ? false : true;
		}

		/// <summary>
		///The certificate to be used during SSL negotiation.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The certificate to be used during SSL negotiation.")]
        [Editor(typeof(CertificateUITypeEditor),typeof(UITypeEditor))]
        public Certificate SSLCert {
            // Each read wraps the engine's client certificate, or returns null when none is set.
            get {
                try {
                    CertificateData _field = obj.GetSSLCert();
                    return (_field != null) ? new Certificate(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            // Null is passed through, and a Certificate is unwrapped before reaching the engine.
            set {
                try {
                    obj.SetSSLCert((value != null) ? value.Unwrap() : null);    
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Designer hook that serializes the client certificate only when present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLCert()
        {
              return this.SSLCert == null ? false : true;
		}

		/// <summary>
		///The server certificate for the last established connection.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The server certificate for the last established connection.")]
        [ReadOnly(true)]
        public Certificate SSLServerCert {
            // Read-only. Each read wraps the engine's server certificate data, or returns null.
            get {
                try {
                    CertificateData _field = obj.GetSSLServerCert();
                    return (_field != null) ? new Certificate(_field) : null;
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }
		/// <summary>
		/// Server certificate data is never serialized by the designer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLServerCert()
        {
              return false;
		}

		/// <summary>
		///Indicates to the host that the customer wants the remainder of the card's value returned as cash.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(false)]
        [Description("Indicates to the host that the customer wants the remainder of the card's value returned as cash.")]
        public bool CashOutIndicator {
            // Boolean pass-through to the engine. EngineException is rethrown as
            // InPayDirectPtechgiftcardException, as in every accessor below.
            get { 
                try {
                    return obj.AllowPartial();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetAllowPartial(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Cash Register transaction identifier.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Cash Register transaction identifier.")]
        public string CashRegisterId {
            get { 
                try {
                    return obj.PostalCode();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetOrderId(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Merchant configuration property, assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Merchant configuration property, assigned by Paymentech.")]
        public string ClientNumber {
            // Plain string pass-through. Its starting value is the empty string set in the
            // constructor.
            get { 
                try {
                    return obj.ChainCode();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetChainCode(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Indicates whether duplicate checking is enabled.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(PtechgiftcardDuplicateCheckings.duDoNotSendIndicator)]
        [Description("Indicates whether duplicate checking is enabled.")]
        public PtechgiftcardDuplicateCheckings DuplicateChecking {
            // The engine's integer passes through a PaymentTransaction cast and is then cast to
            // the enum. Values are not range-checked in either direction.
            get { 
                try {
                    return (PtechgiftcardDuplicateCheckings)((PaymentTransaction)obj).DuplicateIndicator();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    // The enum's underlying integer is sent as is, so any int cast to the enum is
                    // accepted here.
                    obj.SetDuplicateIndicator((int)value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Identifies the employee making this transaction.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Identifies the employee making this transaction.")]
        public string EmployeeNumber {
            get { 
                try {
                    return obj.DebitPin();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetTransactionRefIndex(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Determines the merchant's industry type.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(PtechgiftcardIndustryTypes.pitRetail)]
        [Description("Determines the merchant's industry type.")]
        public PtechgiftcardIndustryTypes IndustryType {
            // Integer from the engine cast to the enum without validation.
            get { 
                try {
                    return (PtechgiftcardIndustryTypes)obj.IndustryType();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    // Sends the enum's integer value to the engine.
                    obj.SetIndustryType((int)value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Merchant-generated invoice number.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Merchant-generated invoice number.")]
        public string InvoiceNumber {
            get { 
                try {
                    return ((PaymentTransaction)obj).CustomerName();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetCustomerName(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///A unique number used to identify the merchant, assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("A unique number used to identify the merchant, assigned by Paymentech.")]
        public string MerchantNumber {
            // Plain string pass-through, starting as "".
            get { 
                try {
                    return obj.MerchantNumber();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetMerchantNumber(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Partial Redemption indicator.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(false)]
        [Description("Partial Redemption indicator.")]
        public bool PartialRedemption {
            get { 
                try {
                    return obj.HasEmvData();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetHasEmvData(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Password for authentication with the NetConnect Server .
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Password for authentication with the NetConnect Server .")]
        public string Password {
            // Stored and returned by the engine as given.
            get { 
                try {
                    return obj.Password();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetPassword(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Indicates if the terminal device supports a PIN pad.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(PtechgiftcardPINCapabilities.ppUnknown)]
        [Description("Indicates if the terminal device supports a PIN pad.")]
        public PtechgiftcardPINCapabilities PINCapability {
            get { 
                try {
                    // Engine integer cast to the enum without validation.
                    return (PtechgiftcardPINCapabilities)obj.PinCapability();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetPinCapability((int)value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Sequence number of the transaction.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(0)]
        [Description("Sequence number of the transaction.")]
        public int SequenceNumber {
            // Integer pass-through, starting at 0 from the constructor.
            get { 
                try {
                    return obj.SequenceNumber();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetSequenceNumber(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///The URL for the PaymenTech NetConnect server.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
        [Description("The URL for the PaymenTech NetConnect server.")]
        public string Server {
            // Starts as the URL seeded in the constructor. Assignments go straight to the engine.
            get { 
                try {
                    return obj.ServiceUrl();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetServiceUrl(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Terminal number assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Terminal number assigned by Paymentech.")]
        public string TerminalNumber {
            // Plain string pass-through, starting as "".
            get { 
                try {
                    return obj.TerminalNumber();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetTerminalNumber(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///A timeout for the component.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue(60)]
        [Description("A timeout for the component.")]
        public int Timeout {
            get { 
                try {
                    // Read through the ITimeoutSettings interface, and written through SetTimeout
                    // on the engine. The constructor sets it to 60.
                    return ((ITimeoutSettings)obj).GetTimeout();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetTimeout(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///Purchase amount for an authorization.
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("Purchase amount for an authorization.")]
        public string TransactionAmount {
            // The amount is kept as a string, and the constructor starts it as "".
            get { 
                try {
                    return obj.TransactionAmount();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetTransactionAmount(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
		///UserId for authentication with the NetConnect Server .
		/// </summary>
		[Browsable(true)]
        [Category("PTechGiftCard")]
        [DefaultValue("")]
        [Description("UserId for authentication with the NetConnect Server .")]
        public string UserId {
            // Plain string pass-through, starting as "".
            get { 
                try {
                    return obj.UserId();
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
            set {
                try {
                    obj.SetUserId(value);
                }
                catch (EngineException _ex) {
                    throw new InPayDirectPtechgiftcardException(_ex);
                }
            }
        }

		/// <summary>
        ///Credit card activation.
		/// </summary>
        public void ActivateCard() {
// Lazy license check. If the constructor left rtk_pass false, the stored rtk is validated here,
// possibly as null, and a successful return sets rtk_pass so later calls skip the check.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                // Each action method makes one engine call. Engine failures surface as
                // InPayDirectPtechgiftcardException.
                obj.PriorAuthorize();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Sets up a transaction for adding value to a gift card.
		/// </summary>
        public void AddValue() {
// Same lazy runtime-key check as in ActivateCard.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.Authorize();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Inquires about the balance on a gift card.
		/// </summary>
        public void BalanceInquiry() {
// Same lazy runtime-key check before the engine call.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.Refund();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Provides access to uncommon configuration options.
		/// </summary>
        public string Config(string configurationString) {
// Config is license-gated like the transaction methods.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
// The exact, case-sensitive string "NodeID" is answered from ConfigDefaults without the engine.
// Every other string goes to the engine's Config.
if (configurationString == "NodeID") { return ConfigDefaults.GetNodeId(); }
            try {
                return ((IEngineAccess)obj).Config(configurationString);
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Credit card deactivation.
		/// </summary>
        public void DeactivateCard() {
// Same lazy runtime-key check before the engine call.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.Reversal();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Interrupt the current method.
		/// </summary>
        public void Interrupt() {
// Interrupt is also gated, so it can trigger key validation if nothing earlier did.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.Interrupt();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Reactivates used gift cards.
		/// </summary>
        public void ReactivateCard() {
// Same lazy runtime-key check before the engine call.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.Inquiry();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Deducts value from a gift card.
		/// </summary>
        public void RedeemCard() {
// Same lazy runtime-key check before the engine call.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.ForceSale();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Resets all properties to their default values.
		/// </summary>
        public void Reset() {
// Reset is gated like the transaction methods, then asks the engine to restore its transaction
// state.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.ResetTransaction();
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

		/// <summary>
        ///Voids/cancels a previous transaction.
		/// </summary>
        public void VoidTransaction(string retrievalNumberToVoid, string lastRetrievalNumber) {
// Both retrieval numbers are passed to the engine unchanged and in the given order, after the lazy
// runtime-key check.
if (!rtk_pass) {
LicenseHelper.ValidateRuntimeKey(53, typeof(Ptechgiftcard), rtk); rtk_pass = true;
}
            try {
                obj.ActivateCard(retrievalNumberToVoid, lastRetrievalNumber);
            }
            catch (EngineException _ex) {
                throw new InPayDirectPtechgiftcardException(_ex);
            }
        }

    }

}
