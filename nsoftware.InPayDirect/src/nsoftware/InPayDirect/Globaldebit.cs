namespace nsoftware.InPayDirect {
using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using PaymentGateway;

	internal sealed class GlobaldebitExtraValues : LicenseProvider {
		public override License GetLicense(LicenseContext context, 
				Type type, Object instance, bool allowExceptions)	{
			int dwError = 0;
			License license = null;

			// With no license context nothing can be read or saved, and the null return is passed
			// straight back to the LicenseManager.
			if (null == context)  return null;
			if (context.UsageMode == LicenseUsageMode.Runtime) {
				String dipkey = null;
				// Reading a saved key can throw a security or URI format exception in restricted
				// or badly configured hosts. Both are treated as "no saved key".
				try { dipkey = context.GetSavedLicenseKey(type, null); } 
					catch (System.Security.SecurityException) { }
					catch (System.UriFormatException) { }
				if (dipkey != null) {
                    // The saved key is passed on with a trailing NUL byte appended, so the bytes
                    // handed to LicenseData always end in a zero terminator. The string is encoded
                    // with the system default code page, not UTF-8.
                    license = new LicenseData(System.Text.Encoding.Default.GetBytes(dipkey + '\0'));
					// The instance is cast without a check, so this provider only works when it
					// validates a Globaldebit; any other instance type throws InvalidCastException
					// here.
					Globaldebit ctrl = (Globaldebit)instance;
					ctrl.RuntimeLicense = dipkey;
				}
				if (license != null) return license;
			}
			// This branch runs at design time, and also at runtime when no saved key was found. In
			// the second case the fetched key is stored in the context but not returned.
			if (license == null) {
				String ownedkey = null;
			    // Any exception from the lookup is swallowed and leaves ownedkey null, so nothing
			    // is saved and validation still falls through to the empty license below.
			    try { ownedkey = LicenseHelper.GetRuntimeKey(44, type, ref dwError); }
					catch (System.Exception) { }
			    if (ownedkey != null)
					context.SetSavedLicenseKey(type, ownedkey);
			}

			// Every path that does not return a license built from a saved key ends here with an
			// empty LicenseData, so this method never returns null once a context is given.
			return new LicenseData(null);
		}
	}

    /// <summary>
	/// The Globaldebit component processes PIN-based debit card transactions against Global Payments.
	/// </summary>
	/// <remarks>
	/// Set the card, amount and PIN data, then call <b>Sale</b> or <b>Refund</b>. The component raises
	/// the <b>OnStatus</b> event while the transaction takes place, and the result is available through
	/// the <b>Response</b> property.
	/// </remarks>
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(GlobaldebitExtraValues))]
	public class Globaldebit : Component, IGlobalDebitComponent, IConfigurable { 

		/// <summary>
		/// A private lock object used only with LicenseManager.LockContext and UnlockContext. It
		/// must be the same object for both calls, which is why it is static and readonly.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		/// <summary>
		/// Nothing in this class ever assigns httpCtx, so GetHttpContext returns whatever
		/// GetHttpContextBase gives.
		/// </summary>
		private static object httpCtx = null;

		public delegate void OnErrorHandler(object sender, GlobaldebitErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, GlobaldebitSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, GlobaldebitSSLStatusEventArgs e);
		public delegate void OnStatusHandler(object sender, GlobaldebitStatusEventArgs e);

		private DebitTransaction obj;
		private object syncObj;
		private string rtk;
		private System.ComponentModel.License lob = null;

		private OnErrorHandler errorEvent = null;
		/// <summary>
		/// Information about errors during data delivery.
		/// </summary>
		/// <remarks>
		/// The <b>OnError</b> event is fired in case of exceptions in the component's event handling logic or other errors. The <i>errorCode</i> and <i>description</i> parameters contain an error code and message describing the error.
		/// </remarks>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError {
			// Synchronized accessors lock the instance, so adding and removing handlers from
			// several threads cannot lose a delegate while Combine or Remove runs.
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { errorEvent = (OnErrorHandler) System.Delegate.Combine(errorEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { errorEvent = (OnErrorHandler) System.Delegate.Remove(errorEvent, value); }
		}

		private OnSSLServerAuthenticationHandler sslServerAuthenticationEvent = null;
		/// <summary>
		/// Fired after the server presents its certificate to the client.
		/// </summary>
		/// <remarks>
		/// The event parameters are the certificate as <i>certEncoded</i>, its <i>certSubject</i> and <i>certIssuer</i>, and a <i>status</i> string. Set <i>accept</i> to decide whether the certificate is accepted.
		/// </remarks>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { sslServerAuthenticationEvent = (OnSSLServerAuthenticationHandler) System.Delegate.Combine(sslServerAuthenticationEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { sslServerAuthenticationEvent = (OnSSLServerAuthenticationHandler) System.Delegate.Remove(sslServerAuthenticationEvent, value); }
		}

		private OnSSLStatusHandler sslStatusEvent = null;
		/// <summary>
		/// Shows the progress of the secure connection.
		/// </summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus {
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { sslStatusEvent = (OnSSLStatusHandler) System.Delegate.Combine(sslStatusEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { sslStatusEvent = (OnSSLStatusHandler) System.Delegate.Remove(sslStatusEvent, value); }
		}

		private OnStatusHandler statusEvent = null;
		/// <summary>
		/// Shows the progress of the Global Payments connection.
		/// </summary>
		[Description("Shows the progress of the Global Payments connection.")]
		public event OnStatusHandler OnStatus {
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { statusEvent = (OnStatusHandler) System.Delegate.Combine(statusEvent, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { statusEvent = (OnStatusHandler) System.Delegate.Remove(statusEvent, value); }
		}

		/// <summary>
		/// When this is set and the caller is on another thread, the Fire methods marshal each
		/// event to the control's thread and wait for it to finish.
		/// </summary>
		private System.Windows.Forms.Control invoker;
		[DefaultValue(null)]
		[Browsable(true)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public System.Windows.Forms.Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}

		private static object GetHttpContextBase() {
			return null;
		}

		/// <summary>
		/// Any failure while looking for an HTTP context counts as "no context", which sends the
		/// constructor down the ordinary validation path.
		/// </summary>
		private static object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			} catch {
				return null;
			}
		}
		/// <summary>The Globaldebit component constructor.</summary>
		public Globaldebit() : this((System.ComponentModel.IContainer) null, (string) null) { }

		/// <summary>The Globaldebit component constructor.</summary>
		public Globaldebit(string rtk) : this((System.ComponentModel.IContainer) null, rtk) { }

		/// <summary>The Globaldebit component constructor.</summary>
		public Globaldebit(System.ComponentModel.IContainer container) : this(container, (string) null) { }

		private bool rtk_pass = false;
		/// <summary>The Globaldebit component constructor.</summary>
		public Globaldebit(System.ComponentModel.IContainer container, string rtk) {
			// The component is added to the container first, so the container disposes it even if
			// licensing fails later.
			if (container != null) {
				container.Add(this);
			}
			// Every field is seeded with an empty string, the server with the default URL and the
			// timeout with 60 seconds, matching the DefaultValue attributes on the public
			// properties. A mismatch would make the designer serialize values the user never
			// changed.
			try { 
				syncObj = new object();
				this.obj = new DebitTransaction(this, syncObj);
				this.obj.PostRequest("");
				((IRegisterSettings)this.obj).SetNameOnCard("");
				this.obj.AppendPin("");
				this.obj.SetInvoiceNumber("");
				this.obj.AppendKeySerial("");
				((GlobalPaymentsBase)this.obj).SetMessage("");
				((IRegisterSettings)this.obj).SendStatus("");
				((GlobalPaymentsBase)this.obj).IndexOfServerUrl("https://api.globalpay.com");
				this.obj.SetTimeout(60);
				this.obj.SetAmount("");
				((GlobalPaymentsBase)this.obj).IndexOfResult("");
			} catch (EngineException ex) { }

			// If this check passes, the constructor returns before any explicit key or
			// LicenseManager validation is done, and the public methods never re-check.
			if (IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
				return;
			}
			// An explicit runtime key skips LicenseManager validation. It is handed to
			// LicenseHelper with the same product number used everywhere else in this class.
			if (rtk != null) { 
				this.rtk = rtk;
				LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), rtk);
				rtk_pass = true;
				return; 
			}
			// When an HTTP context is found and the mode is runtime, validation runs under a fresh
			// RuntimeLicenseContext. The manager is locked so other threads cannot swap the
			// context in the meantime. Any failure is swallowed, and the result is not stored in
			// lob.
			if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				// LicenseManager.CurrentContext is process-wide. Locking on the type and saving
				// the old context keeps other components' validation from seeing the temporary
				// context.
				lock(typeof(LicenseManager)) {
					System.ComponentModel.LicenseContext savedContext = LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new RuntimeLicenseContext();
						LicenseManager.LockContext(licenseManagerLock);
						LicenseManager.Validate(typeof(Globaldebit), this);
					} catch (System.Exception) { }
					finally {
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else
				lob = LicenseManager.Validate(typeof(Globaldebit), this);
		}

		/// <summary>
		/// The license is disposed and cleared before the engine, and the null check makes a second
		/// call a no-op for the license part.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
		if (obj != null) obj.Dispose();
		}

		/// <summary>
		/// Runtime License.
		/// </summary>
		[Browsable(false)]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("GlobalDebit")]
		public string RuntimeLicense {
			get {
				// An explicitly set key takes priority. Only when it is empty is the key asked for
				// again from LicenseHelper, and that result is cached in rtk.
				if (this.rtk != null && this.rtk.Length > 0) return this.rtk;
				try {
					int dwError=0;
					this.rtk = LicenseHelper.GetRuntimeKey(44, typeof(Globaldebit), ref dwError);
				} catch (System.Exception) { };
				return this.rtk == null ? "" : this.rtk;
			}
			set { 
				// Null or empty values are ignored, so once a key is set it cannot be cleared with
				// an empty string; only the value "-" resets it to null.
				if (value != null && value.Length > 0) this.rtk = value;
				if (value == "-") this.rtk = null;
			}
		}
		/// <summary>
		/// The finally block makes sure the base Component disposal, which also removes the
		/// component from its container, still runs if releasing the license or the engine throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try { MyDispose(); } 
			finally { base.Dispose(disposing); }
		}
		/// <summary>
		/// Information about the component. Click to visit the product web page.
		/// </summary>
		/// <remarks>
		/// Use this property to see information about the component.
		/// </remarks>
		[Editor(typeof(AboutGlobaldebitTypeEditor), typeof(UITypeEditor))]
		[Description("Information about the component. Click to visit the product web page.")]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		[ParenthesizePropertyName(true)]
		public string About { get { return "Direct Payment Integrator V6 [Build 6160]"; } set { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			// With no subscribers nothing is built or raised. The other Fire methods follow the
			// same early return.
			if (errorEvent == null) return;
			GlobaldebitErrorEventArgs e = new GlobaldebitErrorEventArgs();
			// The charset is copied from the engine on every raise, so that string conversions in
			// the event arguments follow the current engine setting.
			e.Charset = this.obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					// The event is posted to the UI thread and this thread polls every 10 ms until
					// it finishes. The polling goes through syncObj, the same object the engine
					// was built with, rather than a blocking EndInvoke, so the wait stays tied to
					// that object while the UI thread runs the handler.
					lock(syncObj) {
						System.IAsyncResult ar = invoker.BeginInvoke(errorEvent, new object[] { this, e });
						while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
						invoker.EndInvoke(ar);
					}
				}
				else errorEvent(this, e);
			} catch (System.Exception ex) {
				// An exception thrown by the application's own handler is wrapped with code -1 and
				// handed to the engine instead of being thrown here, so a faulty handler cannot
				// unwind straight through the engine's call stack.
				EngineException ibcex = new EngineException(ex, -1, ("External application error: " + ex.Message));
				this.obj.ReportError(ibcex);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (sslServerAuthenticationEvent == null) return;
			GlobaldebitSSLServerAuthenticationEventArgs e = new GlobaldebitSSLServerAuthenticationEventArgs();
			e.Charset = this.obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			// Only the first element of accept is used. The caller passes a one-element array so
			// the handler's choice can be written back after the event.
			e._Accept = accept[0];
			try {
				if ((invoker != null) && invoker.InvokeRequired) {
					lock(syncObj) {
						System.IAsyncResult ar = invoker.BeginInvoke(sslServerAuthenticationEvent, new object[] { this, e });
						while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
						invoker.EndInvoke(ar);
					}
				}
				else sslServerAuthenticationEvent(this, e);
			} catch (System.Exception ex) {
				EngineException ibcex = new EngineException(ex, -1, ("External application error: " + ex.Message));
				// Before the handler's exception is handed to the engine, OnError is raised
				// directly on the current thread, not through InvokeThrough, using the wrapped
				// code and message.
				if (errorEvent != null) { GlobaldebitErrorEventArgs ee = new GlobaldebitErrorEventArgs(); ee._ErrorCode = ibcex.GetCode(); ee._Description = ibcex.GetDescription(); errorEvent(this, ee); }
				this.obj.ReportError(ibcex);
			}
			// The handler's decision is written back even when the handler threw, so in that case
			// the value last stored in e is returned.
			accept[0] = e._Accept;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (sslStatusEvent == null) return;
			GlobaldebitSSLStatusEventArgs e = new GlobaldebitSSLStatusEventArgs();
			e.Charset = this.obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						System.IAsyncResult ar = invoker.BeginInvoke(sslStatusEvent, new object[] { this, e });
						while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
						invoker.EndInvoke(ar);
					}
				}
				else sslStatusEvent(this, e);
			} catch (System.Exception ex) {
				EngineException ibcex = new EngineException(ex, -1, ("External application error: " + ex.Message));
				if (errorEvent != null) { GlobaldebitErrorEventArgs ee = new GlobaldebitErrorEventArgs(); ee._ErrorCode = ibcex.GetCode(); ee._Description = ibcex.GetDescription(); errorEvent(this, ee); }
				this.obj.ReportError(ibcex);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (statusEvent == null) return;
			GlobaldebitStatusEventArgs e = new GlobaldebitStatusEventArgs();
			e.Charset = this.obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						System.IAsyncResult ar = invoker.BeginInvoke(statusEvent, new object[] { this, e });
						while (!ar.IsCompleted) { ThreadWaiter.Wait(syncObj, 10); }
						invoker.EndInvoke(ar);
					}
				}
				else statusEvent(this, e);
			} catch (System.Exception ex) {
				EngineException ibcex = new EngineException(ex, -1, ("External application error: " + ex.Message));
				if (errorEvent != null) { GlobaldebitErrorEventArgs ee = new GlobaldebitErrorEventArgs(); ee._ErrorCode = ibcex.GetCode(); ee._Description = ibcex.GetDescription(); errorEvent(this, ee); }
				this.obj.ReportError(ibcex);
			}
		}

		/// <summary>
		/// Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			get {
				// SyncRoot is stored in the engine rather than in this class, so the getter
				// returns whatever the engine holds, including a value set through the setter.
				return ((IEngineAccess)this.obj).GetSyncRoot();
			}
			set {
				obj.SetSyncRoot(value);
			}
		}

		/// <summary>
		/// Contains the customer's credit card information.
		/// </summary>
		/// <remarks>
		/// Assign the <b>Card</b> property to a CreditCard object containing the card's information.
		/// </remarks>
		[Browsable(false)]
		[Description("Contains the customer's credit card information.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("GlobalDebit")]
		public CCCard Card { 
			get { 
				try {
					CardData2 cfg = this.obj.GetCard();

					// Each read wraps the engine's current data in a new CCCard, so two reads give
					// different objects. Setting null clears the card in the engine.
					return (cfg == null) ? null : new CCCard(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetCard((value == null) ? (CardData2) null : value.Unwrap());
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		/// <summary>
		/// The designer serializes Card only while one is set. Reading it here goes through the
		/// engine getter and may throw the wrapped exception.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() { return !(Card == null); }

		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		[Category("GlobalDebit")]
		[Description("A set of properties related to proxy access.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Proxy Proxy { 
			get { 
				try {
					ProxyData cfg = this.obj.GetProxy();

					return (cfg == null) ? null : new Proxy(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetProxy((value == null) ? (ProxyData) null : value.Unwrap());
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() { return !(Proxy == null); }

		/// <summary>
		/// Contains the response to a debit transaction.
		/// </summary>
		[Browsable(true)]
		[Description("Contains the response to an EBT transaction.")]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("GlobalDebit")]
		public GlobalDebitResponse Response { 
			get { 
				try {
					RequestFields cfg = this.obj.GetFields();

					return (cfg == null) ? null : new GlobalDebitResponse(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		/// <summary>
		/// Response is filled by the server reply, so it is never written into designer code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() { return false; }

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[Category("GlobalDebit")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLAcceptServerCert { 
			get { 
				try {
					CertificateData cfg = this.obj.GetSSLAcceptServerCert();

					return (cfg == null) ? null : new Certificate(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetSSLAcceptServerCert((value == null) ? (CertificateData) null : value.Unwrap());
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() { return !(SSLAcceptServerCert == null); }

		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		[Category("GlobalDebit")]
		[Description("The certificate to be used during SSL negotiation.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLCert { 
			get { 
				try {
					CertificateData cfg = this.obj.GetSSLCert();

					return (cfg == null) ? null : new Certificate(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetSSLCert((value == null) ? (CertificateData) null : value.Unwrap());
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() { return !(SSLCert == null); }

		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		[Browsable(true)]
		[Category("GlobalDebit")]
		[Description("The server certificate for the last established connection.")]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLServerCert { 
			get { 
				try {
					CertificateData cfg = this.obj.GetSSLServerCert();

					return (cfg == null) ? null : new Certificate(cfg);
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}
		/// <summary>
		/// The server certificate only exists after a connection, so it is never serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() { return false; }

		/// <summary>
		/// Optional cash back amount to return to the customer.
		/// </summary>
		[Description("Optional cash back amount to return to the customer.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Category("GlobalDebit")]
		public string CashBack { 
			get { 
				try {
					return this.obj.GetRawResponse();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.PostRequest(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// The cardholder's name as it appears on the card.
		/// </summary>
		[Category("GlobalDebit")]
		[DefaultValue("")]
		[Browsable(true)]
		[Description("The cardholder's name as it appears on the card.")]
		public string CustomerName { 
			get { 
				try {
					return this.obj.GetNameOnCard();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					((IRegisterSettings)this.obj).SetNameOnCard(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>DUKPT DES encrypted pin block, retrieved from a PIN pad.</summary>
		/// <remarks>
		/// This property should be set to the encrypted pin entered by the cardholder on a pin pad unit.
		/// </remarks>
	[DefaultValue("")]
	[Browsable(true)]
	[Category("GlobalDebit")]
	[Description("DUKPT DES encrypted pin block, retrieved from a PIN pad.")]
		public string EncryptedPIN { 
			get { 
				try {
					return this.obj.GetPin();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.AppendPin(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// Optional invoice tracking number.
		/// </summary>
		/// <remarks>
		/// Set this property to the invoice tracking number (if available).
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("GlobalDebit")]
		[Description("Optional invoice tracking number.")]
		public string InvoiceNumber { 
			get { 
				try {
					return this.obj.GetInvoiceNumber();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetInvoiceNumber(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>Clear-text Key Serial Number retrieved from a PIN pad.</summary>
		/// <remarks>
		/// This property should be set to the non-encrypted key serial number of the PIN Pad unit, retrieved along with the <em>EncryptedPIN</em> value.
		/// </remarks>
	[DefaultValue("")]
	[Category("GlobalDebit")]
	[Description("Clear-text Key Serial Number retrieved from a PIN pad.")]
	[Browsable(true)]
		public string KSN { 
			get { 
				try {
					return this.obj.GetResultBuffer();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.AppendKeySerial(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// Password for authentication with the Global Payments Server .
		/// </summary>
		/// <remarks>
		/// This property should be set to the password provided by Global Payments for the specified
		/// <i>UserId</i>.
		/// </remarks>
		[Category("GlobalDebit")]
		[Description("Password for authentication with the Global Payments Server .")]
		[Browsable(true)]
		[DefaultValue("")]
		public string Password { 
			get { 
				try {
					return this.obj.GetMessageText();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					((GlobalPaymentsBase)this.obj).SetMessage(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// A number that uniquely identifies the register or computer on which the transaction was performed.
		/// </summary>
		[Browsable(true)]
		[Category("GlobalDebit")]
		[Description("A number that uniquely identifies the register or computer on which the transaction was performed.")]
		[DefaultValue("")]
		public string RegisterNumber { 
			get { 
				try {
					return this.obj.GetRegisterNumber();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					((IRegisterSettings)this.obj).SendStatus(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// Global Payments transaction server.
		/// </summary>
		/// <remarks>
		/// This property is set by default to the Global Payments transaction server address, and can be 
		/// set to any other address.
		/// </remarks>
		[Category("GlobalDebit")]
		[DefaultValue("https://api.globalpay.com")]
		[Description("Global Payments transaction server.")]
		[Browsable(true)]
		public string Server { 
			get { 
				try {
					return this.obj.GetServerUrl();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					((GlobalPaymentsBase)this.obj).IndexOfServerUrl(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// A timeout for the component.
		/// </summary>
		/// <remarks>
		/// This property is used to set the time limit (in seconds) that the component will allow to pass before ending its attempt to contact a server.
		/// </remarks>
		[Description("A timeout for the component.")]
		[DefaultValue(60)]
		[Category("GlobalDebit")]
		[Browsable(true)]
		public int Timeout { 
			get { 
				try {
					return ((ITimeoutSettings)this.obj).D();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetTimeout(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// Amount to be charged from (or refunded to) the card.
		/// </summary>
		/// <remarks>
		/// This property is required for processing a sale or refund transaction.
		/// </remarks>
		[Category("GlobalDebit")]
		[DefaultValue("")]
		[Browsable(true)]
		[Description("Amount to be charged from (or refunded to) the card.")]
		public string TransactionAmount { 
			get { 
				try {
					return this.obj.GetAmount();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					this.obj.SetAmount(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// UserId for authentication with the Global Payments Server .
		/// </summary>
		/// <remarks>
		/// This property should be set to the user ID provided by Global Payments, if applicable.
		/// </remarks>
		[Category("GlobalDebit")]
		[Description("UserId for authentication with the Global Payments Server .")]
		[Browsable(true)]
		[DefaultValue("")]
		public string UserId { 
			get { 
				try {
					return ((GlobalPaymentsBase)this.obj).GetResultBuffer();
				} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
			set { 
				try {
					((GlobalPaymentsBase)this.obj).IndexOfResult(value);
				}
				catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
			}
		}

		/// <summary>
		/// Sets or retrieves a configuration setting.
		/// </summary>
		/// <remarks>
		/// The special setting "NodeID" returns the identifier of the current machine.
		/// </remarks>
		public string Config(string configurationString) {
			// The public methods register the stored key with LicenseHelper on first use when the
			// constructor did not do it. The flag keeps this to once per instance, even when rtk
			// is null.
			if (rtk_pass == false) {
					LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), this.rtk);
					rtk_pass = true;
			}
			// "NodeID" is answered before the engine is asked, so it works whatever the engine's
			// state and never raises an engine error.
			if (configurationString == "NodeID") {
				return ConfigDefaults.GetNodeId();
			}
			try {
				return ((IEngineAccess)this.obj).Config(configurationString);
			} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
		}

		/// <summary>Interrupts the current method.</summary>
		public void Interrupt() {
			if (rtk_pass == false) {
					LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), this.rtk);
					rtk_pass = true;
			}
			try {
				this.obj.Interrupt();
			} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
		}

		/// <summary>
		/// Refund the specified transaction.
		/// </summary>
		/// <remarks>
		/// Use this method to refund the amount associated with the supplied transaction ID.
		/// </remarks>
		/// <param name="PNRef">Global Payments unique transaction id for this transaction.</param>
		public void Refund(string PNRef) {
			if (rtk_pass == false) {
					LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), this.rtk);
					rtk_pass = true;
			}
			try {
				this.obj.DebitReturn(PNRef);
			} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
		}

		/// <summary>
		/// Resets the component.
		/// </summary>
		/// <remarks>
		/// Resets the component.
		/// </remarks>
		public void Reset() {
			if (rtk_pass == false) {
					LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), this.rtk);
					rtk_pass = true;
			}
			try {
				this.obj.Reset();
			} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
		}

		/// <summary>
		/// Processes a sale.
		/// </summary>
		/// <remarks>
		/// Debit a card with a specified amount.
		/// </remarks>
		public void Sale() {
			if (rtk_pass == false) {
					LicenseHelper.ValidateRuntimeKey(44, typeof(Globaldebit), this.rtk);
					rtk_pass = true;
			}
			try {
				this.obj.DebitSale();
			} catch (EngineException ex) { throw new InPayDirectGlobaldebitException(ex); }
		}

	}

    [ComVisible(false)]
    public class AboutGlobaldebitTypeEditor : TypeEditorBase {
		/// <summary>
		/// The editor passes the same product number as the licensing calls to the shared base
		/// implementation.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
			return I(44, context, provider, value);
		}
	}

    [Serializable]
    public class InPayDirectGlobaltransactionsearchException : InPayDirectException {
        public InPayDirectGlobaltransactionsearchException () { }

        public InPayDirectGlobaltransactionsearchException (string msg) : base (msg) 
        { }

        public InPayDirectGlobaltransactionsearchException (string msg, Exception e) : base (msg, e) 
        { }

        protected InPayDirectGlobaltransactionsearchException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context) 
        { }
        /// <summary>
        /// The override only forwards to the base, but it repeats the security demand so that
        /// serializing the exception still requires the serialization formatter permission.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Lets engine errors be wrapped in this exception type without going through a message
        /// string.
        /// </summary>
        internal InPayDirectGlobaltransactionsearchException(EngineException exception) : base(exception) { }
    }
}
