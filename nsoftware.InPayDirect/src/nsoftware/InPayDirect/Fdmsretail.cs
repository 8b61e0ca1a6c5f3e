/*
 * Wraps an internal transaction engine as a designer-friendly component. The constructor creates
 * the engine, seeds its defaults and runs the license checks. Each property forwards its get and
 * set to the engine and turns engine exceptions into the component's own exception type. Each
 * public method first runs a one-time runtime-key check and then calls one engine operation. The
 * Fire methods raise the component's events either directly or marshalled through an optional
 * Windows Forms control, sharing the syncObj lock with the engine; Dispose releases the license
 * and the engine.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;

#pragma warning disable

	/// <summary>
	/// LicenseManager.Validate, called in the constructor, looks up the license provider through
	/// this attribute, so removing it changes how validation behaves.
	/// </summary>
	[System.ComponentModel.LicenseProviderAttribute(typeof(FdmsretailExtraValues))]
	[System.ComponentModel.DefaultEvent("OnStatus")]
	public class Fdmsretail : System.ComponentModel.Component, PaymentGateway.IFdmsComponent, PaymentGateway.IConfigurable {
		/// <summary>
		/// Key handed to LicenseManager.LockContext and UnlockContext; both calls must use this
		/// same object, because UnlockContext with a different key throws.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		/// <summary>
		/// Static and read only by GetHttpContext; nothing in this class assigns it, so it stays
		/// null unless set elsewhere.
		/// </summary>
		static object httpCtx = null;
		static private object GetHttpContextBase() { return null; }
		/// <summary>
		/// Returns httpCtx when set, otherwise GetHttpContextBase's result, which is null as
		/// written; any exception also becomes null, so callers need only a null test.
		/// </summary>
		static private object GetHttpContext() {
			try { return httpCtx != null ? httpCtx : GetHttpContextBase(); } catch { return null; }
		}
		/// <summary>
		/// The engine that stores every setting and performs every operation; created once in the
		/// constructor and disposed in MyDispose, so all members assume it is non-null.
		/// </summary>
		private PaymentGateway.DirectMarketingTransaction obj;
		/// <summary>
		/// Lock object shared with the engine at construction; the Fire methods hold it while
		/// waiting for a marshalled handler to finish.
		/// </summary>
		private object syncObj;
		/// <summary>
		/// Runtime key, either passed to the constructor or filled lazily by the RuntimeLicense
		/// getter; the deferred check in each public method validates it.
		/// </summary>
		private string rtk;
		/// <summary>
		/// Becomes true once licensing has passed; public methods re-validate rtk only while this
		/// is false, so the check runs at most once after it succeeds.
		/// </summary>
		private bool rtk_pass;
		/// <summary>
		/// License object returned by LicenseManager.Validate on the non-context path; kept only so
		/// MyDispose can dispose it.
		/// </summary>
		private System.ComponentModel.License lob;

		/// <summary>
		/// The three shorter constructors chain to the two-argument one, passing null for whatever
		/// they omit.
		/// </summary>
		public Fdmsretail() : this(null, null)
		{
		}
		public Fdmsretail(string rtk) : this(null, rtk)
		{
		}
		public Fdmsretail(System.ComponentModel.IContainer container) : this(container, null)
		{
		}
		/// <summary>
		/// Order matters: join the container, build and seed the engine, then try the license paths
		/// in turn, returning at the first one that succeeds.
		/// </summary>
		public Fdmsretail(System.ComponentModel.IContainer container, string rtk)
		{
			// Every path that does not explicitly succeed leaves this false, which defers
			// validation to the first public method call.
			rtk_pass = false;
			if (container != null) {
				// A container that disposes its components will also dispose this one, reaching
				// MyDispose through Dispose(bool).
				container.Add(this);
			}
			try {
				{
					syncObj = new object();
					// The engine receives this component and the shared lock, so engine-side
					// locking and event marshalling use the same object.
					obj = new PaymentGateway.DirectMarketingTransaction(this, syncObj);
					((PaymentGateway.IMerchantSettings)obj).SetAppId("");
					// These seeded values are what the matching properties return before the
					// caller sets anything; for example, Timeout reads back 30 here.
					obj.SetTrack1Data("");
					obj.SetTrack2Data("");
					((PaymentGateway.IMerchantSettings)obj).SetDeviceId("");
					// These ints are read back through enum casts in FDMSPlatform and
					// IndustryType, so they must stay in step with those enums' values.
					obj.SetPlatform(0);
					obj.SetIndustryType(1);
					((PaymentGateway.IMerchantSettings)obj).SetMerchantNumber("");
					obj.SetTerminalId("");
					obj.SetTimeout(30);
					obj.SetThirdPartyIds("YOUR_TPPID");
					obj.SetTransactionAmount("");
					// TransactionNumber's setter uses this same engine call, so this seeds that
					// property's starting value.
					obj.ReadTransactionField("");
					obj.SetUrl("https://staging1.datawire.net/sd/");
					obj.SetProcessingFlagIds("");
				}
			} catch (PaymentGateway.EngineException) {
			}
			// When the engine reports a verified license, every other check is skipped and
			// rtk_pass is set at once.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified())
			{
				rtk_pass = true;
				return;
			}
			// An explicit key is validated immediately; ValidateRuntimeKey is not caught here, so
			// a bad key makes the constructor throw and the instance is never returned.
			if (rtk != null) {
				this.rtk = rtk;
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
				return;
			}
			// This branch needs both a non-null context and runtime usage mode; otherwise the
			// plain LicenseManager.Validate call in the else branch runs instead.
			if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
				// LicenseManager.CurrentContext is process-wide, so swapping it is serialized by
				// locking on the LicenseManager type.
				lock ( typeof(System.ComponentModel.LicenseManager) ) {
					System.ComponentModel.LicenseContext prevContext;
					// Saved so the finally block can put the caller's context back.
					prevContext = System.ComponentModel.LicenseManager.CurrentContext;
					try {
						System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
						// While locked, any other attempt to set CurrentContext throws, so nothing
						// can swap the context out during Validate.
						System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
						// A failed validation here is caught, so lob stays null and rtk_pass stays
						// false; the first public method call then runs ValidateRuntimeKey
						// instead.
						System.ComponentModel.LicenseManager.Validate(typeof(Fdmsretail), this);
					} catch (Exception ) {
					} finally{
						// Unlock has to come before the restore, because assigning CurrentContext
						// while it is locked throws.
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = prevContext;
					}
				}
			} else {
				// On this path a LicenseException is not caught and propagates out of the
				// constructor; rtk_pass stays false even when validation succeeds.
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Fdmsretail), this);
			}
		}

		/// <summary>
		/// Disposes the license before the engine; lob is nulled so a second call skips it.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		/// <summary>
		/// Hidden from the property grid; it reads or replaces the key that the deferred checks
		/// validate.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.DefaultValue("")]
		public string RuntimeLicense {
			get {
				// Lazy: a null or empty key is replaced with one obtained from LicenseHelper, and
				// any failure there is ignored, leaving rtk as it was.
				if (rtk == null || rtk.Length <= 0) {
					try {
						// The ref output is not used after the call.
						int boxedOut = 0;
						rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(20, typeof(Fdmsretail), ref boxedOut);
					} catch (Exception ) {
					}
				}
				// Never returns null; with no key available the result is an empty string.
				return rtk == null ? "" : rtk;
			}
			set {
				// Null or empty input leaves the current key unchanged, while "-" clears it: "-"
				// first passes this test and is stored, then the next line sets rtk to null, so
				// the following get tries to obtain a key again.
				if (value != null && value.Length > 0) rtk = value;
				if (value == "-") rtk = null;
			}
		}

		/// <summary>
		/// The finally block makes sure base.Dispose runs even if MyDispose throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			} finally {
				base.Dispose(disposing);
			}
		}


		#region About

		/// <summary>
		/// Display-only property: the getter returns a fixed string and the empty setter discards
		/// any assigned value, so designer writes have no effect.
		/// </summary>
		[System.ComponentModel.ParenthesizePropertyName(true)]
		[System.ComponentModel.DefaultValue("Direct Payment Integrator V6 - www.paymentvendor.example")]
		[System.ComponentModel.Editor(typeof(AboutFdmsretailTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
		public string About {
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set { }
		}

		#endregion


		#region Event Declarations
		/// <summary>
		/// Each handler receives the component as sender plus an event-specific argument object
		/// built by the matching Fire method.
		/// </summary>
		public delegate void OnConnectedHandler(object sender, FdmsretailConnectedEventArgs e);
		public delegate void OnDisconnectedHandler(object sender, FdmsretailDisconnectedEventArgs e);
		public delegate void OnErrorHandler(object sender, FdmsretailErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsretailSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, FdmsretailSSLStatusEventArgs e);
		public delegate void OnStatusHandler(object sender, FdmsretailStatusEventArgs e);

		/// <summary>
		/// Synchronized accessors lock on the instance, so concurrent adds and removes cannot lose
		/// a subscription on the shared backing field.
		/// </summary>
		[System.ComponentModel.Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { connectedHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { connectedHandler -= value; }
		}
		/// <summary>
		/// The Fire methods read this field directly; null means no subscriber, and the event is
		/// then skipped entirely.
		/// </summary>
		private OnConnectedHandler connectedHandler;

		[System.ComponentModel.Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { disconnectedHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { disconnectedHandler -= value; }
		}
		private OnDisconnectedHandler disconnectedHandler;

		[System.ComponentModel.Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { errorHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { errorHandler -= value; }
		}
		private OnErrorHandler errorHandler;

		[System.ComponentModel.Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { sslServerAuthenticationHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { sslServerAuthenticationHandler -= value; }
		}
		private OnSSLServerAuthenticationHandler sslServerAuthenticationHandler;

		[System.ComponentModel.Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { sslStatusHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { sslStatusHandler -= value; }
		}
		private OnSSLStatusHandler sslStatusHandler;

		[System.ComponentModel.Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { statusHandler += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { statusHandler -= value; }
		}
		private OnStatusHandler statusHandler;

		#endregion


		#region Runtime Properties

		/// <summary>
		/// If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		[System.ComponentModel.Description("If set to a valid Control, all event calls are synchronized through it.")]
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Browsable(true)]
		public System.Windows.Forms.Control InvokeThrough {
			// When this is null, or when the call is already on the control's thread, handlers run
			// directly on the raising thread.
			get { return invoker; }
			set { invoker = value; }
		}
		private System.Windows.Forms.Control invoker;
	
		/// <summary>
		/// Hidden from the designer; both accessors go straight to the engine, so the component
		/// keeps no copy of this value.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public object SyncRoot {
			get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			if (connectedHandler != null) {
				FdmsretailConnectedEventArgs args = new FdmsretailConnectedEventArgs();
				// Charset is copied from the engine so the args can convert their string data the
				// same way the engine does.
				args.Charset = obj.GetCharset();
				args._StatusCode = statusCode;
				args._Description = description;
				try{
					{
						// InvokeRequired is true only when the caller is not on the control's
						// thread; only then is the call marshalled.
						if (invoker != null && invoker.InvokeRequired) {
							// syncObj is held for the whole marshalled call, and the loop keeps
							// passing it to the waiter until the UI thread reports the call
							// complete, so this method returns only after the handler has
							// finished.
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(connectedHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							// Direct call on the raising thread; an exception here goes to the
							// catch below.
							connectedHandler(this, args);
						}
					}
				} catch (Exception e) {
					// Wraps the handler's exception with code -1 and a prefixed message so it can
					// be reported like an engine error.
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					// OnError is called directly, never marshalled, and outside any try; if that
					// handler throws, the exception escapes and ReportError below is not reached.
					if (errorHandler != null) {
						FdmsretailErrorEventArgs args2 = new FdmsretailErrorEventArgs();
						args2._ErrorCode = e2.GetCode();
						args2._Description = e2.GetDescription();
						errorHandler(this, args2);
					}
					// Runs whether or not an OnError handler exists, so the engine always learns
					// of the failure when this line is reached.
					obj.ReportError(e2);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			if (disconnectedHandler != null) {
				FdmsretailDisconnectedEventArgs args = new FdmsretailDisconnectedEventArgs();
				args.Charset = obj.GetCharset();
				args._StatusCode = statusCode;
				args._Description = description;
				try{
					{
						if (invoker != null && invoker.InvokeRequired) {
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(disconnectedHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							disconnectedHandler(this, args);
						}
					}
				} catch (Exception e) {
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					if (errorHandler != null) {
						FdmsretailErrorEventArgs args2 = new FdmsretailErrorEventArgs();
						args2._ErrorCode = e2.GetCode();
						args2._Description = e2.GetDescription();
						errorHandler(this, args2);
					}
					obj.ReportError(e2);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (errorHandler != null) {
				FdmsretailErrorEventArgs args = new FdmsretailErrorEventArgs();
				args.Charset = obj.GetCharset();
				args._ErrorCode = errorCode;
				args._Description = description;
				try{
					{
						if (invoker != null && invoker.InvokeRequired) {
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(errorHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							errorHandler(this, args);
						}
					}
				} catch (Exception e) {
					// No errorHandler call here, so an exception in the OnError handler cannot
					// re-enter itself through this path.
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					obj.ReportError(e2);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (sslServerAuthenticationHandler != null) {
				FdmsretailSSLServerAuthenticationEventArgs args = new FdmsretailSSLServerAuthenticationEventArgs();
				args.Charset = obj.GetCharset();
				args._CertEncodedB = certEncoded;
				args._CertSubject = certSubject;
				args._CertIssuer = certIssuer;
				args._Status = status;
				// Example: with accept {false}, a handler that sets Accept to true leaves
				// accept[0] true when the method returns.
				args._Accept = accept[0];
				try{
					{
						if (invoker != null && invoker.InvokeRequired) {
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(sslServerAuthenticationHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							sslServerAuthenticationHandler(this, args);
						}
					}
				} catch (Exception e) {
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					if (errorHandler != null) {
						FdmsretailErrorEventArgs args2 = new FdmsretailErrorEventArgs();
						args2._ErrorCode = e2.GetCode();
						args2._Description = e2.GetDescription();
						errorHandler(this, args2);
					}
					obj.ReportError(e2);
				}
				// The write-back sits after the try/catch, so it happens even when the handler
				// threw, keeping whatever value args held at that point.
				accept[0] = args._Accept;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (sslStatusHandler != null) {
				FdmsretailSSLStatusEventArgs args = new FdmsretailSSLStatusEventArgs();
				args.Charset = obj.GetCharset();
				args._Message = message;
				try{
					{
						if (invoker != null && invoker.InvokeRequired) {
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(sslStatusHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							sslStatusHandler(this, args);
						}
					}
				} catch (Exception e) {
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					if (errorHandler != null) {
						FdmsretailErrorEventArgs args2 = new FdmsretailErrorEventArgs();
						args2._ErrorCode = e2.GetCode();
						args2._Description = e2.GetDescription();
						errorHandler(this, args2);
					}
					obj.ReportError(e2);
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (statusHandler != null) {
				FdmsretailStatusEventArgs args = new FdmsretailStatusEventArgs();
				args.Charset = obj.GetCharset();
				args._Message = message;
				try{
					{
						if (invoker != null && invoker.InvokeRequired) {
							lock (syncObj) {
								System.IAsyncResult ar = invoker.BeginInvoke(statusHandler, new object[]{this, args});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								invoker.EndInvoke(ar);
							}
						} else {
							statusHandler(this, args);
						}
					}
				} catch (Exception e) {
					PaymentGateway.EngineException e2 = new PaymentGateway.EngineException(e, -1, "External application error: " + e.Message);
					if (errorHandler != null) {
						FdmsretailErrorEventArgs args2 = new FdmsretailErrorEventArgs();
						args2._ErrorCode = e2.GetCode();
						args2._Description = e2.GetDescription();
						errorHandler(this, args2);
					}
					obj.ReportError(e2);
				}
			}
		}

		#endregion





		#region Entity Getters/Setters


		/// <summary>
		/// Contains the customer's credit card information.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("Contains the customer's credit card information.")]
		public CCCard Card {
			// Each read wraps the engine's data in a new CCCard, so two reads give different
			// objects; a null card stays null. The setter passes the unwrapped data, or null, to
			// the engine.
			get { try { PaymentGateway.CardData2 card = obj.GetCard();  return card != null ? new CCCard(card) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			set { try { obj.SetCard(value == null ? null : value.Unwrap()); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		/// <summary>
		/// The designer serializes Card only when it is non-null; the check runs the getter and
		/// therefore builds a wrapper.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeCard() { return Card != null; }

		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("A set of properties related to proxy access.")]
		public Proxy Proxy {
			// Same wrap-on-read and unwrap-on-write scheme as Card, using the engine's proxy data.
			get { try { PaymentGateway.ProxyData proxy = obj.GetProxy();  return proxy != null ? new Proxy(proxy) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			set { try { obj.SetProxy(value == null ? null : value.Unwrap()); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeProxy() { return this.Proxy != null; }

		/// <summary>
		/// Contains the response to an authorization request.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("Contains the response to an authorization request.")]
		public FDMSResponse Response {
			// Read-only; each read calls the engine's BuildRequest and wraps the result in a new
			// FDMSResponse, or returns null when the engine returns null.
			get { try { PaymentGateway.ResponseData3 response = obj.BuildRequest();  return response != null ? new FDMSResponse(response) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeResponse() { return false; }

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[System.ComponentModel.Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLAcceptServerCert {
			// Same wrap and unwrap scheme as Card; assigning null passes null to the engine.
			get { try { PaymentGateway.CertificateData cert = obj.GetSSLAcceptServerCert();  return cert != null ? new Certificate(cert) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			set { try { obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap()); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert != null; }

		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("The certificate to be used during SSL negotiation.")]
		[System.ComponentModel.Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLCert {
			// Same scheme as SSLAcceptServerCert, for the certificate the component presents
			// itself.
			get { try { PaymentGateway.CertificateData cert = obj.GetSSLCert();  return cert != null ? new Certificate(cert) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			set { try { obj.SetSSLCert(value == null ? null : value.Unwrap()); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeSSLCert() { return SSLCert != null; }

		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Category("FDMSRetail")]
		[System.ComponentModel.Description("The server certificate for the last established connection.")]
		public Certificate SSLServerCert {
			// Read-only wrapper over the engine's server certificate; null when the engine has
			// none, and never serialized because of the method below.
			get { try { PaymentGateway.CertificateData cert = obj.GetSSLServerCert();  return cert != null ? new Certificate(cert) : null; } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		bool ShouldSerializeSSLServerCert() { return false; }

		#endregion


		#region Setting Getter/Setters



			/// <summary>
			/// Identifies the merchant application to the Datawire System.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Identifies the merchant application to the Datawire System.")]
			[System.ComponentModel.DefaultValue("YOUR_APPLICATION_ID")]
			public string ApplicationId {
				// Reads and writes through the IMerchantSettings interface of the engine; engine
				// exceptions are rethrown as InPayDirectFdmsretailException, as in every setting
				// below.
				get { try { return ((PaymentGateway.IMerchantSettings)obj).GetAppId(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { ((PaymentGateway.IMerchantSettings)obj).SetAppId(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// The customer's billing address.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("The customer's billing address.")]
			[System.ComponentModel.DefaultValue("")]
			public string CustomerAddress {
				// Backed by the engine's Track1Data accessors, which the constructor seeds with an
				// empty string.
				get { try { return obj.GetTrack1Data(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetTrack1Data(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Customer's zip code (or postal code if outside of the USA).
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Customer's zip code (or postal code if outside of the USA).")]
			[System.ComponentModel.DefaultValue("")]
			public string CustomerZip {
				// Backed by the engine's Track2Data accessors.
				get { try { return obj.GetTrack2Data(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetTrack2Data(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Identifies the merchant to the Datawire System.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Identifies the merchant to the Datawire System.")]
			[System.ComponentModel.DefaultValue("")]
			public string DatawireId {
				// The getter calls the engine directly, while the setter goes through
				// IMerchantSettings.
				get { try { return obj.GetDeviceId(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { ((PaymentGateway.IMerchantSettings)obj).SetDeviceId(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Specifies the FDMS platform that the transactions will be processed on.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Specifies the FDMS platform that the transactions will be processed on.")]
			[System.ComponentModel.DefaultValue(FdmsretailFDMSPlatforms.fpNorth)]
			public FdmsretailFDMSPlatforms FDMSPlatform {
				// A plain enum cast: an int from the engine that no enum member names still
				// converts without error and comes back as an unnamed value.
				get { try { return (FdmsretailFDMSPlatforms)obj.GetPlatform(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetPlatform((int)value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Code which indicates the industry the merchant is engaged in.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Code which indicates the industry the merchant is engaged in.")]
			[System.ComponentModel.DefaultValue(FdmsretailIndustryTypes.fitRetail)]
			public FdmsretailIndustryTypes IndustryType {
				// Same int-to-enum cast scheme as FDMSPlatform, seeded with 1 by the constructor.
				get { try { return (FdmsretailIndustryTypes)obj.GetIndustryType(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetIndustryType((int)value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// A unique number used to identify the merchant within the FDMS and Datawire systems.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
			[System.ComponentModel.DefaultValue("")]
			public string MerchantNumber {
				// The getter reads the engine directly; the setter writes through
				// IMerchantSettings.
				get { try { return obj.GetMerchantNumber(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { ((PaymentGateway.IMerchantSettings)obj).SetMerchantNumber(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Used to identify a unique terminal within a merchant location.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Used to identify a unique terminal within a merchant location.")]
			[System.ComponentModel.DefaultValue("")]
			public string MerchantTerminalNumber {
				// The getter reads through IMerchantSettings; the setter calls the engine
				// directly.
				get { try { return ((PaymentGateway.IMerchantSettings)obj).GetTerminalId(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetTerminalId(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// A timeout for the component.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("A timeout for the component.")]
			[System.ComponentModel.DefaultValue(30)]
			public int Timeout {
				// The getter reads through the ITimeoutSettings interface, while the setter calls
				// the engine's SetTimeout; the constructor seeds 30.
				get { try { return ((PaymentGateway.ITimeoutSettings)obj).D(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetTimeout(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Third Party Processor Identifier assigned by FDMS.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Third Party Processor Identifier assigned by FDMS.")]
			[System.ComponentModel.DefaultValue("YOUR_TPPID")]
			public string TPPID {
				// The getter reads the engine's GetCommercialTags, and the setter writes through
				// SetThirdPartyIds.
				get { try { return obj.GetCommercialTags(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetThirdPartyIds(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Purchase amount to be authorized.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Purchase amount to be authorized.")]
			[System.ComponentModel.DefaultValue("")]
			public string TransactionAmount {
				// The getter reads the engine's SubmitKeyUpdate, and the setter writes
				// SetTransactionAmount; the value is a string with no parsing done here.
				get { try { return obj.SubmitKeyUpdate(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetTransactionAmount(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Uniquely identifies the transaction.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Uniquely identifies the transaction.")]
			[System.ComponentModel.DefaultValue("")]
			public string TransactionNumber {
				// The getter reads GetTransactionNumber, and the setter writes through
				// ReadTransactionField.
				get { try { return obj.GetTransactionNumber(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.ReadTransactionField(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Location of the Datawire server to which transactions are sent.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Location of the Datawire server to which transactions are sent.")]
			[System.ComponentModel.DefaultValue("https://staging1.datawire.net/sd/")]
			public string URL {
				// Plain pass-through to the engine's URL accessors; the constructor seeds the same
				// value as the DefaultValue attribute.
				get { try { return obj.GetUrl(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetUrl(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}

			/// <summary>
			/// Additional merchant identification field used when authorizing Visa transactions.
			/// </summary>
			[System.ComponentModel.Browsable(true)]
			[System.ComponentModel.Category("FDMSRetail")]
			[System.ComponentModel.Description("Additional merchant identification field used when authorizing Visa transactions.")]
			[System.ComponentModel.DefaultValue("")]
			public string VisaIdentifier {
				// The getter reads GetProcessingFlags, and the setter writes SetProcessingFlagIds.
				get { try { return obj.GetProcessingFlags(); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
				set { try { obj.SetProcessingFlagIds(value); } catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); } }
			}



		#endregion


		#region Public Methods


		/// <summary>
		/// Deferred license check shared by every public method: while rtk_pass is false, rtk
		/// (possibly null) is validated. A failure throws before the engine is touched and is not
		/// wrapped; success sets the flag so later calls skip the check.
		/// </summary>
		public void Authorize() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.Authorize();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}

		/// <summary>
		/// After the license check this runs the engine's Capture operation.
		/// </summary>
		public void AVSAndCVVOnly() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.Capture();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}

		/// <summary>
		/// After the license check this runs the engine's Void operation.
		/// </summary>
		public void BalanceInquiry() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.Void();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}

		/// <summary>
		/// Returns the engine's answer for a configuration string; the license check still runs
		/// first, even for the NodeID case.
		/// </summary>
		public string Config(string configurationString) {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			// Only the exact, case-sensitive string "NodeID" is answered from ConfigDefaults
			// without the engine; every other string, including null, goes to the engine.
			if (configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			} else {
				try {
					return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
				} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
			}
		}

		/// <summary>
		/// Returns the string the engine builds with BuildDetailAggregate; engine errors are
		/// wrapped as in the other methods.
		/// </summary>
		public string GetDetailAggregate() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				return obj.BuildDetailAggregate();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}

		/// <summary>
		/// Forwards to the engine's Interrupt after the license check.
		/// </summary>
		public void Interrupt() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}

		/// <summary>
		/// Calls the engine's ResetState; the component's own fields, such as rtk, InvokeThrough
		/// and the handlers, are not touched.
		/// </summary>
		public void Reset() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(20, typeof(Fdmsretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.ResetState();
			} catch(PaymentGateway.EngineException e) { throw new InPayDirectFdmsretailException(e); }
		}



		#endregion
	
	}

}
