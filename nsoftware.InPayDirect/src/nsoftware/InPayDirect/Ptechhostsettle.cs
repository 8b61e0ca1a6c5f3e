/*
 * Wraps a PaymentGateway.BatchInquiryRequest engine object in a Windows Forms designer component
 * that runs batch inquiry and batch release requests against a settlement server. The constructor
 * seeds the engine with default values and then settles licensing along one of several paths,
 * recording success in rtk_pass. Every public operation re-checks that flag before it delegates.
 * Properties forward to paired getters and setters on obj and rewrap EngineException as library
 * exceptions. The Fire methods raise the public events, either directly or marshalled through the
 * InvokeThrough control while holding syncObj, and report any handler exception through OnError
 * and obj.ReportError.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// OnSSLStatus is the event a designer opens by default. The license provider named here is the
	/// one LicenseManager.Validate consults on the constructor's last two licensing paths.
	/// </summary>
	[DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(PtechhostsettleExtraValues))]
	public class Ptechhostsettle : System.ComponentModel.Component, PaymentGateway.IComponentBase, PaymentGateway.IConfigurable {

		/// <summary>
		/// Engine object that every property and method delegates to. It is created in the
		/// constructor with this component and syncObj, and disposed in MyDispose.
		/// </summary>
		private PaymentGateway.BatchInquiryRequest obj;
		/// <summary>
		/// Lock shared with the engine. A Fire method holds it while a marshalled handler runs on
		/// the control's thread, and waits on it in 10 ms slices until the call completes.
		/// </summary>
		private object syncObj;
		/// <summary>
		/// Runtime key. It is passed to the constructor, assigned through RuntimeLicense, or
		/// fetched lazily by the RuntimeLicense getter. Null means no key is known yet.
		/// </summary>
		private string rtk;
		/// <summary>
		/// License returned by LicenseManager.Validate on the constructor's final branch. MyDispose
		/// disposes it and sets it back to null so it is released only once.
		/// </summary>
		private System.ComponentModel.License lob;

		/// <summary>
		/// Always returns null, so GetHttpContext yields null unless httpCtx holds an object.
		/// </summary>
		static object GetHttpContextBase() { return null; }
		static object GetHttpContext() {
			// Any exception while resolving the context is swallowed and treated as "no context".
			// In that case the constructor falls through to the standard LicenseManager check.
			try { return httpCtx ?? GetHttpContextBase(); }
			catch { return null; }
		}

		/// <summary>
		/// Passed to LockContext and UnlockContext, so no other code can replace
		/// LicenseManager.CurrentContext while the temporary runtime context is in place.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;

		/// <summary>
		///   Creates an instance of Ptechhostsettle.
		/// </summary>
		public Ptechhostsettle() : this(null, null) {
		}

		/// <summary>
		///   Creates an instance of Ptechhostsettle.
		/// </summary>
		public Ptechhostsettle(string rtk) : this(null, rtk) {
		}

		/// <summary>
		///   Creates an instance of Ptechhostsettle with the given IContainer.
		/// </summary>
		public Ptechhostsettle(System.ComponentModel.IContainer container) : this(container, null) {
		}

		/// <summary>
		/// Becomes true once licensing succeeds. While it is false, BatchInquiry, BatchRelease,
		/// Config, Interrupt and Reset first validate rtk and throw if the check fails.
		/// </summary>
		private bool rtk_pass = false;
		/// <summary>
		/// The three shorter constructors chain here, passing null for the missing container or
		/// key.
		/// </summary>
		public Ptechhostsettle(System.ComponentModel.IContainer container, string rtk) {
		if (container != null) {
			// Registering with the container lets the container dispose this component, which runs
			// MyDispose through Dispose(bool).
			container.Add(this);
		}
		try {
		syncObj = new object();
		// The engine receives this component and the same syncObj that the Fire methods lock, so
		// both sides share one lock object.
		obj = new PaymentGateway.BatchInquiryRequest(this, syncObj);
		// These seeds match the DefaultValue attributes on CardType ("99"), ClientNumber,
		// InquiryType (0), MerchantNumber, Password, RequestStatus (0), SequenceNumber (0),
		// Server, TerminalNumber, Timeout (60) and UserId. Because the values match, the designer
		// does not serialize properties that were left unchanged.
		obj.SetInquiryCode("99");
		obj.SetChainCode("");
		obj.SetInquiryType(0);
		obj.SetMerchantNumber("");
		obj.SetPassword("");
		obj.SetRequestStatus(0);
		obj.SetSequenceNumber(0);
		obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
		obj.SetTerminalNumber("");
		obj.SetTimeout(60);
		obj.SetUserId("");

		} catch (PaymentGateway.EngineException) {}
		// Licensing is tried in this order: an already verified license, then an explicit runtime
		// key, then a hosting context at runtime. Otherwise the standard LicenseManager check
		// runs, which throws LicenseException when no valid license is found.
		if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
			rtk_pass = true;
		} else 
		if (rtk != null) {
			this.rtk = rtk;
			// rtk_pass is set only if this call returns without throwing. If it throws, the
			// exception leaves the constructor.
			PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
			rtk_pass = true;
		} else if ((GetHttpContext() != null) && (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
			// Locking on the LicenseManager type serialises the swap of the process-wide
			// CurrentContext with other code that locks the same type object.
			lock (typeof(System.ComponentModel.LicenseManager)) {
				System.ComponentModel.LicenseContext prevContext = System.ComponentModel.LicenseManager.CurrentContext;
				try {
					System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
					System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
					// Any failure on this path is swallowed and rtk_pass stays false. The first
					// operation call then runs ValidateRuntimeKey with rtk instead.
					System.ComponentModel.LicenseManager.Validate(typeof(Ptechhostsettle), this);
				} catch (Exception) {
				} finally {
					// The finally block restores the previous context even if validation throws.
					// It unlocks first, because CurrentContext cannot be assigned while the
					// context is locked.
					System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
					System.ComponentModel.LicenseManager.CurrentContext = prevContext;
				}
			}
		} else {
			// Any LicenseException from this call propagates out of the constructor. On success
			// rtk_pass still stays false, so the first operation also calls ValidateRuntimeKey.
			lob = System.ComponentModel.LicenseManager.Validate(typeof(Ptechhostsettle), this);
		}
	}
		/// <summary>
		/// Releases the license before disposing the engine. Dispose(bool) calls this whether
		/// disposing is true or false.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null)
				obj.Dispose();
		}

		/// <summary>
		/// Hidden from the property grid but still serialized as content, so a key derived at
		/// design time can be written into designer code.
		/// </summary>
		[Category("PTechHostSettle")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DefaultValue("")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			get {
				// A stored non-empty key is returned unchanged. Otherwise the key is fetched from
				// LicenseHelper and cached in rtk for later reads.
				if (rtk != null && rtk.Length > 0)
					return rtk;
				try {
				// rtkf is passed by reference to the helper. Its value is not read afterwards.
				int rtkf = 0;
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(55, typeof(Ptechhostsettle), ref rtkf);
				} catch (Exception) {
				}
				// If the fetch fails, rtk stays null and the getter returns an empty string rather
				// than null.
				return rtk == null ? "" : rtk;
			}
			set {
				// Assigning null or an empty string leaves the key unchanged. Assigning "-" first
				// stores "-" and then clears rtk to null, which is the only way to clear it.
				if (value != null && value.Length > 0)
					rtk = value;
				if (value == "-")
					rtk = null;
			}
		}

		/// <summary>
		/// MyDispose runs first, and the finally block makes sure base disposal still happens if
		/// MyDispose throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			} finally {
				base.Dispose(disposing);
			}
		}

		[Description("Information about the component. Click to visit the product web page.")]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutPtechhostsettleTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About {
			// Returns fixed text. The setter discards any assigned value, so the designer can
			// write the property back without effect.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set { }
		}

		/// <summary>
		/// Each handler receives this component as sender and an event-args object filled in by the
		/// matching Fire method below.
		/// </summary>
		public delegate void OnDataPacketInHandler(object sender, PtechhostsettleDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, PtechhostsettleDataPacketOutEventArgs e);
		public delegate void OnErrorHandler(object sender, PtechhostsettleErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, PtechhostsettleSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, PtechhostsettleSSLStatusEventArgs e);

		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn;

		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut;

		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;

		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		#region Properties

	/// <summary>
	/// Control used to marshal event calls onto its thread. When it is null, or already on that
	/// thread, handlers run on the calling thread.
	/// </summary>
	private System.Windows.Forms.Control invoker;

	/// <summary>
	/// If set to a valid Control, all event calls are synchronized through it.
	/// </summary>
	[Browsable(true), DefaultValue(null), Description("If set to a valid Control, all event calls are synchronized through it.")]
	public System.Windows.Forms.Control InvokeThrough {
		get { return this.invoker; }
		set { this.invoker = value; }
	}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			// Reads and writes the engine's sync root through IEngineAccess. Setting it does not
			// change the syncObj field that the Fire methods lock.
			get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		#endregion
		#region Event Wrappers

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			// Nothing is built or raised when there is no subscriber.
			if (OnDataPacketIn != null) {
				var e = new PtechhostsettleDataPacketInEventArgs();
				e.Charset = obj.GetCharset();
				// The packet array is stored by reference, so a handler sees the caller's buffer.
				e._DataPacketB = dataPacket;
				try {
			// When the control needs invoking, BeginInvoke posts the handlers to the control's
			// thread. This thread polls IsCompleted, waiting on syncObj in 10 ms slices, and
			// EndInvoke then rethrows any handler exception into the catch below.
			if (invoker != null && (invoker.InvokeRequired)) {
				lock (syncObj) {
					// The whole event delegate is posted, so every subscriber runs on the
					// control's thread, in order.
					IAsyncResult tag = invoker.BeginInvoke(this.OnDataPacketIn, new object[] {this, e});
					while (!tag.IsCompleted) { PaymentGateway.ThreadWaiter.Wait(syncObj, 10); }
					invoker.EndInvoke(tag);
				}
			} else {
				OnDataPacketIn(this, e);
			}
				} catch (Exception ex) {
					// A handler exception is wrapped with code -1 and the message prefixed
					// "External application error: ". OnError subscribers are then called directly
					// on this thread, not through the invoker, and finally the error is handed to
					// the engine.
					PaymentGateway.EngineException wte = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						PtechhostsettleErrorEventArgs errEventArgs = new PtechhostsettleErrorEventArgs();
						errEventArgs._ErrorCode = wte.GetCode();
						errEventArgs._Description = wte.GetDescription();
						OnError(this, errEventArgs);
					}
					obj.ReportError(wte);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			if (OnDataPacketOut != null) {
				var e = new PtechhostsettleDataPacketOutEventArgs();
				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;
				try {
			if (invoker != null && (invoker.InvokeRequired)) {
				lock (syncObj) {
					IAsyncResult tag = invoker.BeginInvoke(this.OnDataPacketOut, new object[] {this, e});
					while (!tag.IsCompleted) { PaymentGateway.ThreadWaiter.Wait(syncObj, 10); }
					invoker.EndInvoke(tag);
				}
			} else {
				OnDataPacketOut(this, e);
			}
				} catch (Exception ex) {
					PaymentGateway.EngineException wte = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						PtechhostsettleErrorEventArgs errEventArgs = new PtechhostsettleErrorEventArgs();
						errEventArgs._ErrorCode = wte.GetCode();
						errEventArgs._Description = wte.GetDescription();
						OnError(this, errEventArgs);
					}
					obj.ReportError(wte);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError != null) {
				var e = new PtechhostsettleErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try {
			if (invoker != null && (invoker.InvokeRequired)) {
				lock (syncObj) {
					IAsyncResult tag = invoker.BeginInvoke(this.OnError, new object[] {this, e});
					while (!tag.IsCompleted) { PaymentGateway.ThreadWaiter.Wait(syncObj, 10); }
					invoker.EndInvoke(tag);
				}
			} else {
				OnError(this, e);
			}
				} catch (Exception ex) {
					PaymentGateway.EngineException wte = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(wte);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication != null) {
				var e = new PtechhostsettleSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// An empty accept array makes this line throw IndexOutOfRangeException before any
				// handler runs.
				e._Accept = accept[0];
				try {
			if (invoker != null && (invoker.InvokeRequired)) {
				lock (syncObj) {
					IAsyncResult tag = invoker.BeginInvoke(this.OnSSLServerAuthentication, new object[] {this, e});
					while (!tag.IsCompleted) { PaymentGateway.ThreadWaiter.Wait(syncObj, 10); }
					invoker.EndInvoke(tag);
				}
			} else {
				OnSSLServerAuthentication(this, e);
			}
				} catch (Exception ex) {
					PaymentGateway.EngineException wte = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						PtechhostsettleErrorEventArgs errEventArgs = new PtechhostsettleErrorEventArgs();
						errEventArgs._ErrorCode = wte.GetCode();
						errEventArgs._Description = wte.GetDescription();
						OnError(this, errEventArgs);
					}
					obj.ReportError(wte);
				}
				// The value is written back even when the handler threw, so an Accept value set
				// before the exception still takes effect.
				accept[0] = e._Accept;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus != null) {
				var e = new PtechhostsettleSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
			if (invoker != null && (invoker.InvokeRequired)) {
				lock (syncObj) {
					IAsyncResult tag = invoker.BeginInvoke(this.OnSSLStatus, new object[] {this, e});
					while (!tag.IsCompleted) { PaymentGateway.ThreadWaiter.Wait(syncObj, 10); }
					invoker.EndInvoke(tag);
				}
			} else {
				OnSSLStatus(this, e);
			}
				} catch (Exception ex) {
					PaymentGateway.EngineException wte = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						PtechhostsettleErrorEventArgs errEventArgs = new PtechhostsettleErrorEventArgs();
						errEventArgs._ErrorCode = wte.GetCode();
						errEventArgs._Description = wte.GetDescription();
						OnError(this, errEventArgs);
					}
					obj.ReportError(wte);
				}
			}
		}

		#endregion

		[Browsable(true)]
		[Description("Collection of payment types in the current batch.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		public PTechPaymentTypeList PaymentTypes {
			get {
				try {
					// Every read builds a new list wrapper over obj.Gratuity(). Engine errors
					// surface here as InPayDirectException rather than the component-specific
					// exception used by the scalar properties.
					return new PTechPaymentTypeList(obj.Gratuity(), true);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[Browsable(true)]
		[Description("A set of properties related to proxy access.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public Proxy Proxy {
			get {
				try {
					PaymentGateway.ProxyData x = obj.GetProxy();
					// A null engine proxy yields null. The setter passes null through the same way
					// and otherwise unwraps the value back to engine data.
					return x == null ? null : new Proxy(x);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetProxy(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() {
			// The proxy is serialized only when the getter returns an object.
			return ((this.Proxy != null));
		}

		[Browsable(true)]
		[Description("Contains the response to the settlement.")]
		[Category("PTechHostSettle")]
		[ReadOnly(true)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public PTechSettleResponse Response {
			get {
				try {
					// Built anew from obj.DebitKsn() on every read. It is never serialized, since
					// ShouldSerializeResponse returns false.
					PaymentGateway.BatchData x = obj.DebitKsn();
					return x == null ? null : new PTechSettleResponse(x);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() {
			return false;
		}

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					// Uses the same null-preserving wrap and unwrap as Proxy, over the engine's
					// accepted-server certificate.
					PaymentGateway.CertificateData x = obj.GetSSLAcceptServerCert();
					return x == null ? null : new Certificate(x);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			return ((this.SSLAcceptServerCert != null));
		}

		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
		[Description("The certificate to be used during SSL negotiation.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLCert {
			get {
				try {
					// Same pattern as SSLAcceptServerCert, applied to the client certificate used
					// during the handshake.
					PaymentGateway.CertificateData x = obj.GetSSLCert();
					return x == null ? null : new Certificate(x);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetSSLCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			return ((this.SSLCert != null));
		}

		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("The server certificate for the last established connection.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLServerCert {
			get {
				try {
					// Read-only wrapper over the engine's server certificate. It is not
					// serialized, since ShouldSerializeSSLServerCert returns false.
					PaymentGateway.CertificateData x = obj.GetSSLServerCert();
					return x == null ? null : new Certificate(x);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
			return false;
		}

		[Browsable(true)]
		[Description("Details about each transaction in the current open batch.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		public PTechBatchDetailsList TransactionDetails {
			get {
				try {
					// A new list over obj.IndustryType() is built on every read. Errors surface as
					// InPayDirectException.
					return new PTechBatchDetailsList(obj.IndustryType(), true);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[Browsable(true)]
		[Description("Totals of each card type that has been authorized in the current open batch.")]
		[Category("PTechHostSettle")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		public PTechBatchTotalsList TransactionTotals {
			get {
				try {
					// A new list over obj.SummaryRecords() is built on every read. Errors surface
					// as InPayDirectException.
					return new PTechBatchTotalsList(obj.SummaryRecords(), true);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		/// <summary>
		/// Indicates the card type for which the terminal is requesting totals or details on.
		/// </summary>
		[Browsable(true)]
		[Description("Indicates the card type for which the terminal is requesting totals or details on.")]
		[Category("PTechHostSettle")]
		[DefaultValue("99")]
		public string CardType {
			get {
				try {
					// The getter reads obj.BillingPostalCode(), while the setter writes through
					// SetInquiryCode, the same call the constructor uses to seed "99".
					return obj.BillingPostalCode();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetInquiryCode(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Merchant configuration property, assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
		[Description("Merchant configuration property, assigned by Paymentech.")]
		[Category("PTechHostSettle")]
		[DefaultValue("")]
		public string ClientNumber {
			get {
				try {
					// Reads obj.ChainCode() and writes SetChainCode, which the constructor seeds
					// with an empty string.
					return obj.ChainCode();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetChainCode(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// The type of batch inquiry to be submitted.
		/// </summary>
		[Browsable(true)]
		[Description("The type of batch inquiry to be submitted.")]
		[Category("PTechHostSettle")]
		[DefaultValue(PtechhostsettleInquiryTypes.iSimpleInquiry)]
		public PtechhostsettleInquiryTypes InquiryType {
			get {
				try {
					// The engine's int is cast to the enum without a range check, so values
					// outside the declared members pass through as undefined enum values.
					return (PtechhostsettleInquiryTypes)obj.InquiryType();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetInquiryType((int)value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// A unique number used to identify the merchant, assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
		[Description("A unique number used to identify the merchant, assigned by Paymentech.")]
		[Category("PTechHostSettle")]
		[DefaultValue("")]
		public string MerchantNumber {
			get {
				try {
					// Plain pass-through to the engine's merchant number, seeded empty in the
					// constructor.
					return obj.MerchantNumber();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetMerchantNumber(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Indicates whether the Paymentech server has more data to return.
		/// </summary>
		[Browsable(true)]
		[Description("Indicates whether the Paymentech server has more data to return.")]
		[Category("PTechHostSettle")]
		[DefaultValue(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool MoreData {
			get {
				try {
					// Read-only; the value comes from obj.IsBatchMatched().
					return obj.IsBatchMatched();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Password for authentication with the NetConnect Server .
		/// </summary>
		[Browsable(true)]
		[Description("Password for authentication with the NetConnect Server .")]
		[Category("PTechHostSettle")]
		[DefaultValue("")]
		public string Password {
			get {
				try {
					// The value is stored and returned by the engine; this component keeps no
					// copy.
					return obj.Password();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetPassword(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Used with enhanced BatchInquirys to retrieve the next set of transaction data.
		/// </summary>
		[Browsable(true)]
		[Description("Used with enhanced BatchInquiry s to retrieve the next set of transaction data.")]
		[Category("PTechHostSettle")]
		[DefaultValue(PtechhostsettleRequestStatus.rsInitialRequest)]
		public PtechhostsettleRequestStatus RequestStatus {
			get {
				try {
					// The getter reads obj.DebitPin() cast to the enum, while the setter writes
					// SetRequestStatus with the enum's int value. The constructor seeds 0.
					return (PtechhostsettleRequestStatus)obj.DebitPin();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetRequestStatus((int)value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Sequence number of the transaction.
		/// </summary>
		[Browsable(true)]
		[Description("Sequence number of the transaction.")]
		[Category("PTechHostSettle")]
		[DefaultValue(0)]
		public int SequenceNumber {
			get {
				try {
					// Reads and writes the engine's sequence number, seeded to 0 in the
					// constructor.
					return obj.SequenceNumber();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetSequenceNumber(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// The URL for the PaymenTech NetConnect server.
		/// </summary>
		[Browsable(true)]
		[Description("The URL for the PaymenTech NetConnect server.")]
		[Category("PTechHostSettle")]
		[DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
		public string Server {
			get {
				try {
					// Reads obj.ServiceUrl() and writes SetServiceUrl. The constructor seed
					// matches the DefaultValue attribute.
					return obj.ServiceUrl();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetServiceUrl(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// Terminal number assigned by Paymentech.
		/// </summary>
		[Browsable(true)]
		[Description("Terminal number assigned by Paymentech.")]
		[Category("PTechHostSettle")]
		[DefaultValue("")]
		public string TerminalNumber {
			get {
				try {
					// Reads and writes the engine's terminal number, seeded empty in the
					// constructor.
					return obj.TerminalNumber();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetTerminalNumber(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// A timeout for the component.
		/// </summary>
		[Browsable(true)]
		[Description("A timeout for the component.")]
		[Category("PTechHostSettle")]
		[DefaultValue(60)]
		public int Timeout {
			get {
				try {
					// Read through the ITimeoutSettings interface and written with SetTimeout. The
					// constructor seeds 60, matching DefaultValue.
					return ((PaymentGateway.ITimeoutSettings)obj).D();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		/// <summary>
		/// UserId for authentication with the NetConnect Server .
		/// </summary>
		[Browsable(true)]
		[Description("UserId for authentication with the NetConnect Server .")]
		[Category("PTechHostSettle")]
		[DefaultValue("")]
		public string UserId {
			get {
				try {
					// Reads and writes the engine's user id, seeded empty in the constructor.
					return obj.UserId();
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
			set {
				try {
					obj.SetUserId(value);
				}
				catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectPtechhostsettleException(ex);
				}
			}
		}

		#region Methods

		/// <summary>
		/// Performs a batch settlement inquiry with the PaymenTech NetConnect server.
		/// </summary>
		public void BatchInquiry() {
			// Lazy license check. If the constructor did not set rtk_pass, the stored key is
			// validated now, and a failed check throws before the engine is called.
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
				rtk_pass = true;
			}
			try {
				// The inquiry runs as obj.CloseEmptyBatch(). Engine errors are rewrapped as
				// InPayDirectPtechhostsettleException.
				obj.CloseEmptyBatch();
			}
			catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechhostsettleException(ex);
			}
		}

		/// <summary>
		/// Performs a batch release with the PaymenTech NetConnect server.
		/// </summary>
		public void BatchRelease(string netDeposit) {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
				rtk_pass = true;
			}
			try {
				// netDeposit is passed unchanged to obj.CloseBatch after the same lazy license
				// check.
				obj.CloseBatch(netDeposit);
			}
			catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechhostsettleException(ex);
			}
		}

		/// <summary>
		///   Sets or retrieves a configuration setting.
		/// </summary>
		/// <remarks>
		///   Configuration settings are generally used for debugging or other
		///   special scenarios and should be used with care.  Please see the
		///   documentation for a list of valid configuration strings.
		/// </remarks>
		/// <param name="configurationString">A string containing the configuration command.</param>
		/// <returns>The value of the configuration setting, if applicable.</returns>
		public string Config(string configurationString) {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
				rtk_pass = true;
			}
			// The exact, case-sensitive string "NodeID" is answered from ConfigDefaults without
			// reaching the engine. Every other string goes to the engine's Config.
			if (configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}
			try {
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
			}
			catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechhostsettleException(ex);
			}
		}

		/// <summary>
		/// Interrupts the current operation.
		/// </summary>
		public void Interrupt() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
				rtk_pass = true;
			}
			try {
				// Delegates to the engine's Interrupt after the lazy license check.
				obj.Interrupt();
			}
			catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechhostsettleException(ex);
			}
		}

		/// <summary>
		/// Resets the component.
		/// </summary>
		public void Reset() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(55, typeof(Ptechhostsettle), rtk);
				rtk_pass = true;
			}
			try {
				// Delegates to obj.ResetTransaction after the lazy license check.
				obj.ResetTransaction();
			}
			catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectPtechhostsettleException(ex);
			}
		}
		#endregion

	}
}
