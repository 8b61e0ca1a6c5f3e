/*
 * Wraps a PtDebitTransaction engine object as a designer-friendly component for sending Paymentech
 * debit sales and refunds. The constructor creates the engine with this component as its host and
 * seeds its defaults. It then settles licensing. If the constructor did not set rtk_pass, Config,
 * Credit, Interrupt, Reset and Sale check the runtime key on first use. The transaction properties
 * forward to engine getters and setters and rethrow any EngineException as
 * InPayDirectPtechdebitException. The Fire methods raise the public events, running handlers on
 * the InvokeThrough control's thread when one is set and turning handler exceptions into error
 * reports.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace nsoftware.InPayDirect{
	///<summary>
	///  The PTechDebit component interfaces with the gateway used by Paymentech, allowing merchants to process debit transactions.
	///</summary>
	///<remarks>
	///  <p>Debit Sales, with an optional cash back amount, and Credits (Refunds) are supported.</p>
	///  <p>After a call to Sale or Credit has succeeded, the gateway's answer may be retrieved from the Response property.</p>
	///</remarks>
	[DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(PtechdebitExtraValues))]
	public class Ptechdebit : System.ComponentModel.Component, PaymentGateway.PtDebitHost, PaymentGateway.IConfigurable
	{
		/// <summary>
		/// MyDispose runs inside the try so that base.Dispose still runs even if releasing the
		/// license or the engine throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try { MyDispose(); } finally { base.Dispose(disposing); }
		}

		#region Constructors
	
		/// <summary>
		/// The engine that holds all transaction state. Every property and method below reads or
		/// writes through it, so it must exist before any of them are used.
		/// </summary>
		private PaymentGateway.PtDebitTransaction obj;
		/// <summary>
		/// Lock object handed to the engine at construction. The Fire methods hold it while waiting
		/// for a marshalled handler, so the engine and the event path share the same lock.
		/// </summary>
		private object syncObj;
		/// <summary>
		/// The shorter constructors all funnel into the (container, rtk) constructor, passing null
		/// for whichever argument is missing.
		/// </summary>
		public Ptechdebit() : this(null, null) {}
		public Ptechdebit(string rtk) : this(null, rtk) {}
		public Ptechdebit(System.ComponentModel.IContainer container) : this(container, null) {}
		/// <summary>
		/// Static key passed to LicenseManager.LockContext and UnlockContext. Only a holder of this
		/// object can change the license context while it is swapped.
		/// </summary>
		static readonly object licenseManagerLock = new object();
		/// <summary>
		/// Static field that GetHttpContext prefers over GetHttpContextBase when it is non-null.
		/// </summary>
		static object httpCtx = null;

		/// <summary>
		/// Registers with the designer container first, then builds the engine, then settles
		/// licensing in one of four ways.
		/// </summary>
		public Ptechdebit(System.ComponentModel.IContainer container, string rtk) {
			if (container != null)
				container.Add(this);

			// Seeds the engine fields, including the Server URL and the 60-second Timeout that
			// their DefaultValue attributes also state. An EngineException from any setter is
			// swallowed, so every default after the failing call is left as the engine had it.
			try {
				syncObj = new object();
				obj = new PaymentGateway.PtDebitTransaction(this, syncObj);
				// This overload is the one the CardMagneticStripe setter writes through.
				obj.SetBillingPostalCode("");
				obj.SetChainCode("");
				((PaymentGateway.PaymentTransaction) (obj)).SetBillingPostalCode("");
				obj.SetDebitKsn("");
				obj.SetDebitPin("");
				obj.SetDuplicateIndicator(0);
				obj.SetIndustryType(0);
				obj.SetCustomerName("");
				obj.SetMerchantNumber("");
				obj.SetPassword("");
				obj.SetSequenceNumber(0);
				obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
				obj.SetTerminalNumber("");
				obj.SetTimeout(60);
				obj.SetTransactionAmount("");
				obj.SetUserId("");
			}
			catch (PaymentGateway.EngineException) {}

			// An engine license that is already verified needs nothing more. An explicit runtime
			// key is validated now. Otherwise LicenseManager validates, through a temporary
			// RuntimeLicenseContext when an HTTP context exists at run time, or directly with the
			// result kept in lob.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified())
				rtk_pass = true;
			else if (rtk != null) {
				this.rtk = rtk;
				// rtk_pass is set only after ValidateRuntimeKey returns, so a throwing validation
				// fails the constructor instead of leaving the flag set.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			else if ((GetHttpContext() != null) && (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
				System.ComponentModel.LicenseContext oldContext = null;
				// CurrentContext is process-wide, so locking the LicenseManager type serializes
				// this swap with other code that takes the same monitor.
				Monitor.Enter(typeof(LicenseManager));
				try {
					oldContext = LicenseManager.CurrentContext;
					LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
					// LockContext stops other callers from replacing the context while validation
					// runs against the runtime context.
					LicenseManager.LockContext(licenseManagerLock);
					// Failures here are swallowed, no license is stored in lob, and rtk_pass stays
					// false, so the first later call to Config, Credit, Interrupt, Reset or Sale
					// validates the runtime key.
					LicenseManager.Validate(typeof(Ptechdebit), this);
				}
				catch (System.Exception) {
				}
				finally {
					// The context is unlocked and restored before the monitor is released, the
					// reverse of the order they were taken, so the global context comes back even
					// if Validate throws.
					LicenseManager.UnlockContext(licenseManagerLock);
					LicenseManager.CurrentContext = oldContext;
					Monitor.Exit(typeof(LicenseManager));
				}
			}
			else {

				// Design-time and non-HTTP path. The returned license is kept in lob for
				// MyDispose. rtk_pass is not set here, so the first-use checks still run.
				lob = LicenseManager.Validate(typeof(Ptechdebit), this);
			}
		}

		/// <summary>
		/// Releases the license first and nulls lob so a repeated call does not dispose it twice.
		/// It then disposes the engine, though obj itself is not nulled.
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
		/// Runtime key from the constructor, the RuntimeLicense setter, or the getter's lazy
		/// lookup. The first-use checks in the public methods validate this value.
		/// </summary>
		private string rtk;
		/// <summary>
		/// Becomes true once a license check succeeds. Each public method tests it, so a successful
		/// runtime-key validation happens at most once per instance.
		/// </summary>
		private bool rtk_pass = false;
		[DefaultValue("")]
		[Category("PTechDebit")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			// When no key is held, asks LicenseHelper to derive one (ret_code is not examined) and
			// caches it in rtk. A failure is swallowed and shown as an empty string, so the next
			// read tries again.
			get {
				if ((rtk == null) || (rtk.Length <= 0)) {
					try {
						int ret_code = 0;
						rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(50, typeof(Ptechdebit), ref ret_code);
					}
					catch(Exception) {}
					return rtk == null ? "" : rtk;
				}
				else return rtk;
			}
			// Null or empty values are ignored and keep the current key. "-" passes the length
			// test and is then cleared to null, so the next read derives a key again.
			set {
				if ((value != null) && (value.Length > 0))
					rtk = value;
				if (value == "-")
					rtk = null;
			}
		}

		/// <summary>
		/// License returned by LicenseManager.Validate on the direct path. It is null on the other
		/// paths and after MyDispose.
		/// </summary>
		private System.ComponentModel.License lob;

		[ParenthesizePropertyName(true)]
		[Description("Information about the component. Click to visit the product web page.")]
		[Editor(typeof(AboutPtechdebitTypeEditor), typeof(UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		public string About {
			// The getter returns a fixed build string and the setter discards its value, so the
			// designer can display the property but it never changes.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set { }
		}

		#endregion

		#region OnDataPacketIn Event

		/// <summary>
		/// Handler signature for packets received from the server. The five events in this class
		/// share the same add/remove and Fire pattern.
		/// </summary>
		public delegate void OnDataPacketInHandler(object sender, PtechdebitDataPacketInEventArgs e);
		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn {
			// MethodImplOptions.Synchronized locks the component instance for each subscribe and
			// unsubscribe, so concurrent changes to the delegate field do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onDataPacketIn += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onDataPacketIn -= value; }
		}
		/// <summary>
		/// Does nothing when no handler is attached. Otherwise the raw bytes go into the args
		/// together with the engine's current charset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			// DataPacketIn event...
			if(onDataPacketIn != null) {
				PtechdebitDataPacketInEventArgs e = new PtechdebitDataPacketInEventArgs();

				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;				try {
				// When InvokeThrough is set and this thread is not the control's thread, the
				// handler is queued with BeginInvoke. This thread then waits while holding
				// syncObj, polling in 10 ms steps until completion. EndInvoke rethrows any handler
				// exception so the catch below receives it.
				if(invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar; 
					lock(syncObj) {
						ar = invoker.BeginInvoke(onDataPacketIn, new object[]{this, e});
						while(!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				} else
					onDataPacketIn(this, e);
				} catch(Exception ex) {
					// A handler exception becomes an EngineException with code -1 and its message
					// prefixed by "External application error: ". OnError is invoked directly on
					// this thread, not through FireError, and the engine is then told through
					// ReportError.
					PaymentGateway.EngineException wme = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if(onError != null) {
						PtechdebitErrorEventArgs ee = new PtechdebitErrorEventArgs();
						ee._ErrorCode = wme.GetCode();
						ee._Description = wme.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(wme);
				}
			}
		}

		#endregion

		#region OnDataPacketOut Event

		public delegate void OnDataPacketOutHandler(object sender, PtechdebitDataPacketOutEventArgs e);
		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onDataPacketOut += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onDataPacketOut -= value; }
		}
		/// <summary>
		/// Same flow as FireDataPacketIn, for bytes being sent to the server.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			// DataPacketOut event...
			if(onDataPacketOut != null) {
				PtechdebitDataPacketOutEventArgs e = new PtechdebitDataPacketOutEventArgs();

				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;				try {
				if(invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar; 
					lock(syncObj) {
						ar = invoker.BeginInvoke(onDataPacketOut, new object[]{this, e});
						while(!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				} else
					onDataPacketOut(this, e);
				} catch(Exception ex) {
					// Handler failures are reported exactly as in FireDataPacketIn: OnError
					// directly, then ReportError.
					PaymentGateway.EngineException wme = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if(onError != null) {
						PtechdebitErrorEventArgs ee = new PtechdebitErrorEventArgs();
						ee._ErrorCode = wme.GetCode();
						ee._Description = wme.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(wme);
				}
			}
		}

		#endregion

		#region OnError Event
	
		public delegate void OnErrorHandler(object sender, PtechdebitErrorEventArgs e);
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onError += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onError -= value; }
		}
		/// <summary>
		/// Same marshalling flow as the other Fire methods, carrying the error code and
		/// description.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			// Error event...
			if(onError != null) {
				PtechdebitErrorEventArgs e = new PtechdebitErrorEventArgs();

				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;				try {
				if(invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar; 
					lock(syncObj) {
						ar = invoker.BeginInvoke(onError, new object[]{this, e});
						while(!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				} else
					onError(this, e);
				} catch(Exception ex) {
					// A throwing error handler is only reported to the engine. OnError is not
					// raised again, which keeps a failing error handler from recursing into
					// itself.
					PaymentGateway.EngineException wme = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(wme);
				}
			}
		}

		#endregion

		#region OnSSLServerAuthentication Event
	
		public delegate void OnSSLServerAuthenticationHandler(object sender, PtechdebitSSLServerAuthenticationEventArgs e);
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onSSLServerAuthentication += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onSSLServerAuthentication -= value; }
		}
		/// <summary>
		/// accept is a one-element in/out array. accept[0] seeds e.Accept, and the handler's final
		/// choice is copied back so the caller can read the decision.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			// SSLServerAuthentication event...
			if(onSSLServerAuthentication != null) {
				PtechdebitSSLServerAuthenticationEventArgs e = new PtechdebitSSLServerAuthenticationEventArgs();

				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// For example, if accept[0] is false and the handler sets Accept to true,
				// accept[0] is true when this method returns.
				e._Accept = accept[0];				try {
				if((invoker != null) && (invoker.InvokeRequired)) {
					IAsyncResult ar; 
					lock(syncObj) {
						ar = invoker.BeginInvoke(onSSLServerAuthentication, new object[]{this, e});
						while(!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				} else
					onSSLServerAuthentication(this, e);
				} catch(Exception ex) {
					PaymentGateway.EngineException wme = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if(onError != null) {
						PtechdebitErrorEventArgs ee = new PtechdebitErrorEventArgs();
						ee._ErrorCode = wme.GetCode();
						ee._Description = wme.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(wme);
				}
			// The copy-back runs even after a handler exception, so an Accept value set before the
			// throw is still returned. With no handler attached, accept[0] is left untouched.
			accept[0] = e._Accept;
			}
		}

		#endregion

		#region OnSSLStatus Event
	
		public delegate void OnSSLStatusHandler(object sender, PtechdebitSSLStatusEventArgs e);
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onSSLStatus += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onSSLStatus -= value; }
		}
		/// <summary>
		/// Same flow as the other Fire methods, carrying a connection progress message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			// SSLStatus event...
			if(onSSLStatus != null) {
				PtechdebitSSLStatusEventArgs e = new PtechdebitSSLStatusEventArgs();

				e.Charset = obj.GetCharset();
				e._Message = message;				try {
				if(invoker != null && invoker.InvokeRequired) {
					IAsyncResult ar; 
					lock(syncObj) {
						ar = invoker.BeginInvoke(onSSLStatus, new object[]{this, e});
						while(!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				} else
					onSSLStatus(this, e);
				} catch(Exception ex) {
					PaymentGateway.EngineException wme = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if(onError != null) {
						PtechdebitErrorEventArgs ee = new PtechdebitErrorEventArgs();
						ee._ErrorCode = wme.GetCode();
						ee._Description = wme.GetDescription();
						onError(this, ee);
					}
					obj.ReportError(wme);
				}
			}
		}

		#endregion
		/// <summary>
		/// Backing delegates for the five events. Each Fire method checks its field for null before
		/// building args.
		/// </summary>
		private OnDataPacketInHandler onDataPacketIn;
		private OnDataPacketOutHandler onDataPacketOut;
		private OnErrorHandler onError;
		private OnSSLServerAuthenticationHandler onSSLServerAuthentication;
		private OnSSLStatusHandler onSSLStatus;

		/// <summary>
		/// Returns null.
		/// </summary>
		private static object GetHttpContextBase() {
			return null;
		}

		/// <summary>
		/// Returns httpCtx when set, otherwise the result of GetHttpContextBase. Any exception
		/// during the lookup yields null, which the constructor treats as having no HTTP context.
		/// </summary>
		private static object GetHttpContext() {
			try {
				return httpCtx != null ? httpCtx : GetHttpContextBase();
			}
			catch {
				return null;
			}
		}

		#region InvokeTarget

		/// <summary>
		/// Control that the Fire methods marshal handlers through. Null means handlers run on
		/// whichever thread fires the event.
		/// </summary>
		private System.Windows.Forms.Control invoker = null;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			// Both get and set delegate to the engine, so the lock object exposed here is whatever
			// the engine holds.
			get { return ((PaymentGateway.IEngineAccess) (obj)).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		[Browsable(true)]
		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public Control InvokeThrough {
			// Each Fire method reads this field when it fires, so a change applies from the next
			// event on.
			get { return invoker; }
			set { invoker = value; }
		}

		#endregion
		#region Members

		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		[Description("A set of properties related to proxy access.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Proxy Proxy {
			// Each read wraps the engine's ProxyData in a new Proxy, or returns null when the
			// engine has none. The setter hands the engine the unwrapped data, or null. The
			// certificate properties below follow the same wrap-and-rethrow shape.
			get {
				try {
				PaymentGateway.ProxyData ret = obj.GetProxy();
				return ret == null ? null : new Proxy(ret);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetProxy(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}
		/// <summary>
		/// Designer hook found by name: the proxy is written to designer code only when non-null.
		/// It calls the getter, so an engine error surfaces as InPayDirectPtechdebitException
		/// during serialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() { return this.Proxy != null; }

		/// <summary>
		/// Contains the response
		/// </summary>
		[Description("Contains the response to an authorization.")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Category("PTechDebit")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PTechChargeResponse Response {
			get {
				try {
				// Reads the engine's AvsFlag result and wraps it, or returns null when it is null.
				// There is no setter.
				PaymentGateway.ChargeResponseData ret = obj.AvsFlag();
				return ret == null ? null : new PTechChargeResponse(ret);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}
		/// <summary>
		/// Returns false, so the designer never writes this read-only result into generated code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() { return false; }

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSLAcceptServerCert {
			// Null from the engine maps to a null Certificate rather than an empty one.
			get {
				try {
				PaymentGateway.CertificateData ret = obj.GetSSLAcceptServerCert();
				return ret == null ? null : new Certificate(ret);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				// Assigning null passes null to the engine.
				obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}
		/// <summary>
		/// Serialized only when a certificate is set, which keeps designer code free of an empty
		/// certificate.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() { return this.SSLAcceptServerCert != null; }

		/// <summary>
		/// Certificate object to be sent to the peer (usually the server) during SSL/TLS negotiation.
		/// </summary>
		[Description("The certificate to be used during SSL negotiation.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSLCert {
			get {
				try {
				PaymentGateway.CertificateData ret = obj.GetSSLCert();
				return ret == null ? null : new Certificate(ret);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				// Assigning null passes null to the engine.
				obj.SetSSLCert(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() { return this.SSLCert != null; }

		/// <summary>
		/// Certificate object returned from the peer (usually the server) during SSL/TLS negotiation.
		/// </summary>
		[Description("The server certificate for the last established connection.")]
		[Browsable(true)]
		[ReadOnly(true)]
		[Category("PTechDebit")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLServerCert {
			// Read-only wrapper over the engine's GetSSLServerCert. ShouldSerializeSSLServerCert
			// returns false, so it is never written to designer code.
			get {
				try {
				PaymentGateway.CertificateData ret = obj.GetSSLServerCert();
				return ret == null ? null : new Certificate(ret);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() { return false; }

		/// <summary>
		/// Track 2 data read off of the card's magnetic stripe.
		/// </summary>
		[Description("Track 2 data read off of the card's magnetic stripe.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string CardMagneticStripe {
			get {
				try {
				// Reads through GetCardTrack, while the setter below writes through the
				// SetBillingPostalCode overload that the constructor also calls with an empty
				// string.
				return obj.GetCardTrack();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetBillingPostalCode(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Client Number is a merchant configuration property, assigned by Paymentech.
		/// </summary>
		[Description("Merchant configuration property, assigned by Paymentech.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string ClientNumber {
			get {
				try {
				// Stored in the engine as its ChainCode value.
				return obj.ChainCode();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetChainCode(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Optional cash back amount for debit transactions.
		/// </summary>
		[Description("Optional cash back amount for debit transactions.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string DebitCashBack {
			get {
				try {
				// Read via BillingPostalCode and written via the PaymentTransaction cast of
				// SetBillingPostalCode.
				return obj.BillingPostalCode();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				((PaymentGateway.PaymentTransaction) (obj)).SetBillingPostalCode(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Clear-text Key Sequence Number, used for Debit transactions.
		/// </summary>
		[Description("Clear-text Key Sequence Number, used for Debit transactions.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string DebitKSN {
			get {
				try {
				return obj.DebitKsn();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetDebitKsn(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// DUKPT DES encrypted PIN block, used for Debit transactions.
		/// </summary>
		[Description("DUKPT DES encrypted PIN block, used for Debit transactions.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string DebitPIN {
			get {
				try {
				return obj.DebitPin();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetDebitPin(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Duplicate Checking flag.
		/// </summary>
		[Description("Indicates whether duplicate checking is enabled.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue(PtechdebitDuplicateCheckings.duDoNotSendIndicator)]
		public PtechdebitDuplicateCheckings DuplicateChecking {
			get {
				try {
				// The enum and the engine's int convert by plain casts, which C# does not
				// range-check. An engine value outside the enum comes back as an unnamed enum
				// value, and any value set here is passed on as its int.
				return (PtechdebitDuplicateCheckings) (obj.DuplicateIndicator());
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetDuplicateIndicator((int) (value));
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Identifies the industry type.
		/// </summary>
		[Description("Determines the merchant's industry type.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue(PtechdebitIndustryTypes.pitRetail)]
		public PtechdebitIndustryTypes IndustryType {
			get {
				try {
				// Plain casts as in DuplicateChecking, so values outside PtechdebitIndustryTypes
				// pass through unchecked. The constructor seeds 0.
				return (PtechdebitIndustryTypes) (obj.IndustryType());
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetIndustryType((int) (value));
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Merchant-generated invoice number.
		/// </summary>
		[Description("Merchant-generated invoice number.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string InvoiceNumber {
			get {
				try {
				// Stored in the engine's CustomerName field.
				return obj.CustomerName();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetCustomerName(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// A unique number used to identify the merchant, assigned by Paymentech.
		/// </summary>
		[Description("A unique number used to identify the merchant, assigned by Paymentech.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string MerchantNumber {
			get {
				try {
				return obj.MerchantNumber();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetMerchantNumber(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Password for authentication with the NetConnect Server.
		/// </summary>
		[Description("Password for authentication with the NetConnect Server .")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string Password {
			get {
				try {
				return obj.Password();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetPassword(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// The sequence number of the transaction.
		/// </summary>
		[Description("Sequence number of the transaction.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue(0)]
		public int SequenceNumber {
			get {
				try {
				// Passed through unchanged. The constructor seeds 0.
				return obj.SequenceNumber();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetSequenceNumber(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// The destination URL to be used to send the data.
		/// </summary>
		[Description("The URL for the PaymenTech NetConnect server.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
		public string Server {
			get {
				try {
				// Maps to the engine's ServiceUrl. The constructor seeds the same URL as the
				// DefaultValue attribute, so the designer omits it until it is changed.
				return obj.ServiceUrl();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetServiceUrl(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Terminal number provided by Paymentech.
		/// </summary>
		[Description("Terminal number assigned by Paymentech.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string TerminalNumber {
			get {
				try {
				return obj.TerminalNumber();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetTerminalNumber(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// A timeout for the component.
		/// </summary>
		[Description("A timeout for the component.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue(60)]
		public int Timeout {
			get {
				try {
				// Read through the ITimeoutSettings interface and written through SetTimeout. The
				// constructor seeds 60, matching DefaultValue.
				return ((PaymentGateway.ITimeoutSettings) (obj)).D();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Purchase or credit amount for Sale or Refund (Credit) transactions.
		/// </summary>
		[Description("Purchase amount for an authorization.")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string TransactionAmount {
			get {
				try {
				// Kept as a string and passed to the engine unchanged, with no numeric parsing
				// here.
				return obj.TransactionAmount();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetTransactionAmount(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// UserId for authentication with the NetConnect Server.
		/// </summary>
		[Description("UserId for authentication with the NetConnect Server .")]
		[Browsable(true)]
		[Category("PTechDebit")]
		[DefaultValue("")]
		public string UserId {
			get {
				try {
				return obj.UserId();
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
			set {
				try {
				obj.SetUserId(value);
				}
				catch (PaymentGateway.EngineException wme) {
					throw new InPayDirectPtechdebitException(wme);
				}
			}
		}

		/// <summary>
		/// Sets or retrieves a configuration setting.
		/// </summary>
		public string Config(string configurationString) {
			// First-use license check, shared by every public method when the constructor left
			// rtk_pass false.
			if (rtk_pass == false) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			// The == comparison is ordinal and case-sensitive. Only exactly "NodeID" is answered
			// locally; any other string, such as "nodeid", goes to the engine.
			if (configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}

			try {
				return ((PaymentGateway.IEngineAccess) (obj)).Config(configurationString);
			}
			catch (PaymentGateway.EngineException wme) {
				throw new InPayDirectPtechdebitException(wme);
			}
		}

		/// <summary>
		/// Sends the Credit to the gateway based on the data supplied.
		/// </summary>
		/// <remarks>
		/// Calling this method sends the Refund (Credit) information to the Paymentech gateway.
		/// </remarks>
		public void Credit() {
			// After the license check, submits through the engine's SubmitPreAuth. Engine failures
			// are rethrown as InPayDirectPtechdebitException.
			if (rtk_pass == false) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitPreAuth();
			}
			catch (PaymentGateway.EngineException wme) {
				throw new InPayDirectPtechdebitException(wme);
			}
		}

		/// <summary>
		/// Interrupts the current action.
		/// </summary>
		public void Interrupt() {
			// Even interrupting requires the first-use license check.
			if (rtk_pass == false) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}
			catch (PaymentGateway.EngineException wme) {
				throw new InPayDirectPtechdebitException(wme);
			}
		}

		/// <summary>
		/// Resets the component to its initial state.
		/// </summary>
		/// <remarks>
		/// Resets the component properties to their default values.
		/// </remarks>
		public void Reset() {
			// Runs the license check, then clears state through the engine's ResetTransaction.
			if (rtk_pass == false) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			try {
				obj.ResetTransaction();
			}
			catch (PaymentGateway.EngineException wme) {
				throw new InPayDirectPtechdebitException(wme);
			}
		}

		/// <summary>
		/// Sends the Debit to the gateway based on the data supplied.
		/// </summary>
		/// <remarks>
		/// <p> Calling this method sends the Debit information to the Paymentech gateway.</p>
		/// </remarks>
		public void Sale() {
			// After the license check, submits through the engine's SubmitSale. Handlers for the
			// packet and SSL events can run during this call.
			if (rtk_pass == false) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(50, typeof(Ptechdebit), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitSale();
			}
			catch (PaymentGateway.EngineException wme) {
				throw new InPayDirectPtechdebitException(wme);
			}
		}
		#endregion

	}

}	
