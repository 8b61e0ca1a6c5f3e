/*
 * Exposes an eCommerce card-payment engine as a Windows Forms-friendly .NET component. The engine
 * object held in obj does the real work. Property getters and setters forward to it and rethrow
 * its EngineException as InPayDirectTsysecommerceException. The engine reports progress by calling
 * the public Fire methods, which build an event-args object stamped with the engine's current
 * charset. Each Fire method runs the subscribed handler directly, or marshals it through the
 * InvokeThrough control, and turns a handler exception into an Error event plus an error reported
 * back to the engine. The constructor sets engine defaults and then settles the license state, and
 * each operation method checks that state before it calls the engine.
 */
namespace nsoftware.InPayDirect {
	using Gateway = PaymentGateway;
	using System;
	using System.Runtime.CompilerServices;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms;
	/// <summary>
	/// Event data for the connection-completed callback. StatusCode and Description are filled only
	/// through their internal fields by FireConnected, so subscribers see them as read-only.
	/// </summary>
	[Description("Fired immediately after a connection completes (or fails).")]
	public class TsysecommerceConnectedEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		/// <summary>
		/// This default lasts only until the Fire method overwrites Charset with the engine's
		/// charset at the moment the event is raised.
		/// </summary>
		private string _Charset = "iso-8859-1";
		
		internal int _StatusCode;
		[Description("The status code returned by the secure server.")]
		public int StatusCode {
			get {
				return _StatusCode;
			}
		}
		
		internal string _Description;
		[Description("The description returned by the server.")]
		public string Description {
			get {
				return _Description;
			}
		}
		
		public TsysecommerceConnectedEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for an incoming packet: the raw bytes are kept unchanged, and the text form is
	/// derived from them on demand.
	/// </summary>
	[Description("Fired when receiving a data packet from the transaction server.")]
	public class TsysecommerceDataPacketInEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal byte[] _DataPacketB;
		/// <summary>
		/// Decodes _DataPacketB with the current Charset on every read, so a handler that changes
		/// Charset before reading gets the bytes decoded differently.
		/// </summary>
		public string DataPacket {
			get {
				return PaymentGateway.ByteStringConverter.BytesToString(_DataPacketB, _Charset);
			}
		}
		[Description("The data packet received by the component.")]
		public byte[] DataPacketB {
			get {
				return _DataPacketB;
			}
		}
		
		public TsysecommerceDataPacketInEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for an outgoing packet; both the string and byte views read and write the same
	/// _DataPacketB field.
	/// </summary>
	[Description("Fired when sending a data packet to the transaction server.")]
	public class TsysecommerceDataPacketOutEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal byte[] _DataPacketB;
		[Description("The data packet to be sent by the component.")]
		public string DataPacket {
			get {
				return PaymentGateway.ByteStringConverter.BytesToString(_DataPacketB, _Charset);
			}
			// Encodes with whatever Charset holds at this moment, so a handler that wants another
			// encoding must set Charset before assigning DataPacket.
			set {
				_DataPacketB = PaymentGateway.ByteStringConverter.k(value, _Charset);
			}
		}
		public byte[] DataPacketB {
			get {
				return _DataPacketB;
			}
			set {
				_DataPacketB = value;
			}
		}
		
		public TsysecommerceDataPacketOutEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for a closed connection, with the same status code and description shape as the
	/// connected event.
	/// </summary>
	[Description("Fired when a connection is closed.")]
	public class TsysecommerceDisconnectedEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal int _StatusCode;
		[Description("The status code returned by the secure server.")]
		public int StatusCode {
			get {
				return _StatusCode;
			}
		}
		
		internal string _Description;
		[Description("The description returned by the server.")]
		public string Description {
			get {
				return _Description;
			}
		}
		
		public TsysecommerceDisconnectedEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for error reports, filled both by the engine through FireError and by the Fire
	/// methods when a subscriber's handler throws.
	/// </summary>
	[Description("Information about errors during data delivery.")]
	public class TsysecommerceErrorEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		/// <summary>
		/// Holds -1 when the error came from a throwing event handler, because the Fire methods
		/// build the wrapping EngineException with that code.
		/// </summary>
		internal int _ErrorCode;
		[Description("The code associated with the error.")]
		public int ErrorCode {
			get {
				return _ErrorCode;
			}
		}
		
		internal string _Description;
		[Description("A description of the error.")]
		public string Description {
			get {
				return _Description;
			}
		}
		
		public TsysecommerceErrorEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for an asynchronous transaction response: four strings passed straight through
	/// from the engine by FireResponse.
	/// </summary>
	[Description("Used with Interleaved Transaction Mode.")]
	public class TsysecommerceResponseEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal string _TransactionId;
		[Description("The transaction ID of the original transaction.")]
		public string TransactionId {
			get {
				return _TransactionId;
			}
		}
		
		internal string _ResponseCode;
		[Description("The response code.")]
		public string ResponseCode {
			get {
				return _ResponseCode;
			}
		}
		
		internal string _ResponseText;
		[Description("The description returned by the server.")]
		public string ResponseText {
			get {
				return _ResponseText;
			}
		}
		
		internal string _ResponseApprovalCode;
		[Description("The approval code from the processor.")]
		public string ResponseApprovalCode {
			get {
				return _ResponseApprovalCode;
			}
		}
		
		public TsysecommerceResponseEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for the server-certificate check; Accept is the one value a handler can change
	/// that flows back to the engine.
	/// </summary>
	[Description("Fired after the server presents its certificate to the client.")]
	public class TsysecommerceSSLServerAuthenticationEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal byte[] _CertEncodedB;
		/// <summary>
		/// Decodes the certificate bytes with Charset on each read, the same way DataPacket does;
		/// CertEncodedB gives the bytes untouched.
		/// </summary>
		public string CertEncoded {
			get {
				return PaymentGateway.ByteStringConverter.BytesToString(_CertEncodedB, _Charset);
			}
		}
		[Description("The server certificate, in DER-encoded binary form.")]
		public byte[] CertEncodedB {
			get {
				return _CertEncodedB;
			}
		}
		
		internal string _CertSubject;
		[Description("The subject of the certificate received from the server.")]
		public string CertSubject {
			get {
				return _CertSubject;
			}
		}
		
		internal string _CertIssuer;
		[Description("The issuer of the server certificate.")]
		public string CertIssuer {
			get {
				return _CertIssuer;
			}
		}
		
		internal string _Status;
		[Description("The status of the server certificate.")]
		public string Status {
			get {
				return _Status;
			}
		}
		
		/// <summary>
		/// Starts as the engine's own verdict, copied from accept[0], and is written back to that
		/// slot after the handlers return.
		/// </summary>
		internal bool _Accept;
		[Description("Dynamically specifies whether or not the component should accept the specified certificate.")]
		public bool Accept {
			get {
				return _Accept;
			}
			set {
				_Accept = value;
			}
		}
		
		public TsysecommerceSSLServerAuthenticationEventArgs() : base() {}
	}
	
	/// <summary>
	/// Event data for progress messages during the secure handshake.
	/// </summary>
	[Description("Shows the progress of the secure connection.")]
	public class TsysecommerceSSLStatusEventArgs : EventArgs {
		[Description("The charset used to interpret string values.")]
		public string Charset {
			get {
				return _Charset;
			}
			set {
				_Charset = value;
			}
		}
		
		private string _Charset = "iso-8859-1";
		
		internal string _Message;
		[Description("The message sent by the server.")]
		public string Message {
			get {
				return _Message;
			}
		}
		
		public TsysecommerceSSLStatusEventArgs() : base() {}
	}
	/// <summary>The TSYSECommerce component can be used to perform eCommerce payment transactions via the TSYS network using TSYS's eCommerce transaction platform.</summary>
	[DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(TsysecommerceExtraValues))]
	public class Tsysecommerce : Component, Gateway.IPaymentComponent2, Gateway.IConfigurable {
		/// <summary>
		/// Engine instance built in the constructor with this component and syncObj. It is the
		/// target of every property and operation, and it calls back into the Fire methods.
		/// </summary>
		private Gateway.EcommerceTransaction obj;
		/// <summary>
		/// Lock object shared with the engine; each Fire method holds it while polling for a
		/// marshalled handler to finish.
		/// </summary>
		private object syncObj;
		
		// Runtime licensing
		private string rtk;
		/// <summary>
		/// Static token passed to LockContext and UnlockContext so the process-wide LicenseManager
		/// context can be swapped and restored as a pair.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;
		private static object GetHttpContextBase()
		{
			return null;
		}
	
		/// <summary>
		/// Any failure while looking up the web context is treated as "no context" by returning
		/// null, so the constructor falls through to the standard license check.
		/// </summary>
		private static object GetHttpContext()
		{
			try { return httpCtx != null ? httpCtx : GetHttpContextBase(); } catch { return null; }
		}
	
		/// <summary>
		/// License object returned by LicenseManager.Validate in the constructor's last branch;
		/// MyDispose releases it.
		/// </summary>
		private System.ComponentModel.License lob = null;
		
		// Constructor
		public Tsysecommerce() : this(null, null) {
		}
	
		public Tsysecommerce(string rtk) : this(null, rtk) {
		}
	
		public Tsysecommerce(System.ComponentModel.IContainer container) : this(container, null) {
		}
		
		/// <summary>
		/// Becomes true once a license check has passed; while false, each operation method runs
		/// the runtime-key check before calling the engine.
		/// </summary>
		bool rtk_pass = false;
	
		/// <summary>
		/// Registers with the container first, so disposing the container also disposes this
		/// component. Then the engine is created and given defaults, and then the license state is
		/// resolved in a fixed order of branches.
		/// </summary>
		public Tsysecommerce(System.ComponentModel.IContainer container, string rtk) {
			//register component with container if available
			if (container != null) {
				container.Add(this);
			}
			
			try {
				// syncObj must exist before the engine is built, because the engine receives it in
				// its constructor.
				this.syncObj = new object();
				this.obj = new Gateway.EcommerceTransaction(this, syncObj);
				
				//initialize properties
				
				this.obj.SetCustomerAddress("");
				this.obj.SetCustomerZip("");
				this.obj.SetDetailGoodsIndicator(0);
				// The 30 here matches the DefaultValue(30) on Timeout, so the designer sees a
				// fresh component's timeout as unchanged.
				this.obj.SetTimeout(30);
				this.obj.SetGenKey("");
				this.obj.SetTransactionNumber(0);
				this.obj.SetTransactionType(0);
			} catch (Gateway.EngineException) {}
			// A license already verified for the process skips every other check.
			if (Gateway.IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			}
			else if (rtk != null) {
				this.rtk = rtk;
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			} else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
				lock (typeof(System.ComponentModel.LicenseManager)) {
					System.ComponentModel.LicenseContext prevCtx = System.ComponentModel.LicenseManager.CurrentContext;
					try {
						System.ComponentModel.LicenseManager.CurrentContext = new Gateway.RuntimeLicenseContext();
						System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.Validate(typeof(Tsysecommerce), this);
					} catch(Exception) {
					} finally {
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = prevCtx;
					}
				}
			} else {
				// Standard component licensing: LicenseManager.Validate throws LicenseException
				// when no valid license is found, which ends construction. rtk_pass is not set on
				// this path either.
				this.lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsysecommerce), this);
			}
		}
	
		/// <summary>
		/// Releases the license object before the engine; lob is cleared so a second Dispose does
		/// not dispose it again.
		/// </summary>
		private void MyDispose() {
			if (this.lob != null) {
				this.lob.Dispose();
				this.lob = null;
			}
			
			if (this.obj != null)
				this.obj.Dispose();
			
		}

		[Category("TSYSECommerce")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public string RuntimeLicense {
			// Returns a stored non-empty key as is. Otherwise it asks LicenseHelper to derive one
			// and caches the result, so the derivation runs only until a key is obtained; any
			// failure yields an empty string rather than null.
			get {
				if (!(this.rtk == null || this.rtk.Length <= 0)) return this.rtk; else {
					try {
						int rl = 0;
						this.rtk = Gateway.LicenseHelper.GetRuntimeKey(64, typeof(Tsysecommerce), ref rl);
					} catch(Exception) {}
					return this.rtk == null ? "" : this.rtk;
				}
			}
			set {
				if (value != null && value.Length > 0) this.rtk = value;
				if (value == "-") this.rtk = null;
			}
		}
		/// <summary>
		/// MyDispose runs inside try so base.Dispose still runs if releasing the license or engine
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {MyDispose();}
			finally {base.Dispose(disposing);}
		}

		[Editor(typeof(AboutTsysecommerceTypeEditor), typeof(UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
		[ParenthesizePropertyName(true)]
		[Description("Information about the component. Click to visit the product web page.")]
		public string About {
			// Returns a fixed build string; the empty setter exists only so the designer's About
			// editor can show the property.
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {
			}
		}
		
		//event handler declarations
		
		public delegate void OnConnectedHandler(object sender, nsoftware.InPayDirect.TsysecommerceConnectedEventArgs e);
		public delegate void OnDataPacketInHandler(object sender, nsoftware.InPayDirect.TsysecommerceDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, nsoftware.InPayDirect.TsysecommerceDataPacketOutEventArgs e);
		public delegate void OnDisconnectedHandler(object sender, nsoftware.InPayDirect.TsysecommerceDisconnectedEventArgs e);
		public delegate void OnErrorHandler(object sender, nsoftware.InPayDirect.TsysecommerceErrorEventArgs e);
		public delegate void OnResponseHandler(object sender, nsoftware.InPayDirect.TsysecommerceResponseEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, nsoftware.InPayDirect.TsysecommerceSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, nsoftware.InPayDirect.TsysecommerceSSLStatusEventArgs e);
		
		/// <summary>
		/// Backing delegate fields, one per public event. Each Fire method returns early when its
		/// field is null, and cab also receives errors raised by the other handlers.
		/// </summary>
		private OnConnectedHandler bzx;
		private OnDataPacketInHandler bzy;
		private OnDataPacketOutHandler bzz;
		private OnDisconnectedHandler caa;
		private OnErrorHandler cab;
		private OnResponseHandler cac;
		private OnSSLServerAuthenticationHandler cad;
		private OnSSLStatusHandler cae;
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected {
			// Synchronized on an instance accessor locks the component instance, so concurrent
			// subscribe and unsubscribe calls do not lose each other's handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bzx += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bzx -= value; }
		}
		
		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bzy += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bzy -= value; }
		}
		
		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bzz += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bzz -= value; }
		}
		
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { caa += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { caa -= value; }
		}
		
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { cab += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { cab -= value; }
		}
		
		[Description("Used with Interleaved Transaction Mode.")]
		public event OnResponseHandler OnResponse {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { cac += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { cac -= value; }
		}
		
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { cad += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { cad -= value; }
		}
		
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { cae += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { cae -= value; }
		}
	
		//Events
	
		Control invoker = null;

		[DefaultValue(null)]
		[Browsable(true)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}
			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			get { return ((Gateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		#pragma warning disable 1591
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			// With no subscriber, nothing is built or dispatched; the same early return opens
			// every Fire method.
			if (bzx  == null) return;
			TsysecommerceConnectedEventArgs e = new TsysecommerceConnectedEventArgs();
			// The charset is read from the engine at fire time, so string views in the args follow
			// the engine's current setting.
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				// Marshalled path: BeginInvoke queues the handler on the UI thread, the loop polls
				// on syncObj every 10 ms until it completes, and EndInvoke rethrows any handler
				// exception into the catch below.
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(bzx, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else bzx(this, e);
			} catch (Exception ex) {
				// Wraps the handler's failure with code -1. For example, a handler throwing "boom"
				// produces the description "External application error: boom".
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				// The Error event is invoked directly here, not through InvokeThrough, and its
				// args keep the default charset instead of the engine's.
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				// The failure is reported to the engine whether or not an Error handler exists.
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			// Same dispatch and error routing as FireConnected; the engine's byte array is handed
			// to the args as is, not copied.
			if (bzy  == null) return;
			TsysecommerceDataPacketInEventArgs e = new TsysecommerceDataPacketInEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(bzy, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else bzy(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			// Same dispatch and error routing as FireConnected, for outgoing packets.
			if (bzz  == null) return;
			TsysecommerceDataPacketOutEventArgs e = new TsysecommerceDataPacketOutEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(bzz, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else bzz(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			// Same dispatch and error routing as FireConnected, for the closed-connection
			// callback.
			if (caa  == null) return;
			TsysecommerceDisconnectedEventArgs e = new TsysecommerceDisconnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(caa, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else caa(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			// Dispatches exactly like the others, but a throwing Error handler is not routed back
			// into Error, which would recurse; it is only reported to the engine.
			if (cab  == null) return;
			TsysecommerceErrorEventArgs e = new TsysecommerceErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(cab, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else cab(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireResponse(string transactionId, string responseCode, string responseText, string responseApprovalCode) {
			// Same dispatch and error routing as FireConnected, carrying the four response
			// strings.
			if (cac  == null) return;
			TsysecommerceResponseEventArgs e = new TsysecommerceResponseEventArgs();
			e.Charset = obj.GetCharset();
			e._TransactionId = transactionId;
			e._ResponseCode = responseCode;
			e._ResponseText = responseText;
			e._ResponseApprovalCode = responseApprovalCode;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(cac, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else cac(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			// With no subscriber, this returns before touching accept, so the engine's own verdict
			// in accept[0] stands.
			if (cad  == null) return;
			TsysecommerceSSLServerAuthenticationEventArgs e = new TsysecommerceSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			// Pre-loads the engine's verdict so a handler that leaves Accept alone keeps it.
			e._Accept = accept[0];
			try {
				if ((invoker != null && invoker.InvokeRequired)) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(cad, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else cad(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
			// Runs after the try/catch, so an Accept value a handler set before throwing is still
			// returned. For example, the engine passes false, the handler sets Accept to true and
			// then throws, and accept[0] ends up true.
			accept[0] = e._Accept;
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			// Same dispatch and error routing as FireConnected, carrying a handshake progress
			// message.
			if (cae  == null) return;
			TsysecommerceSSLStatusEventArgs e = new TsysecommerceSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(cae, new object[] {this, e});
						while (!ar.IsCompleted) {Gateway.ThreadWaiter.Wait(syncObj, 10);}
						invoker.EndInvoke(ar);
					}
				} else cae(this, e);
			} catch (Exception ex) {
				Gateway.EngineException exception = new Gateway.EngineException(ex, -1, "External application error: " + ex.Message);
				if (cab != null) {
					TsysecommerceErrorEventArgs e2 = new TsysecommerceErrorEventArgs();
					e2._ErrorCode = exception.GetCode();
					e2._Description = exception.GetDescription();
					cab(this, e2);
				}
				obj.ReportError(exception);
			}
		}
		#pragma warning restore 1591
		
		[Category("TSYSECommerce")]
		[Description("Contains the customer's credit card information.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public CCCard Card {
			// Builds a new CCCard wrapper around the engine's card data on each read; a null from
			// the engine is returned as null.
			get {
				try {
					Gateway.CardData2 ret = obj.GetCardData();
					return ret == null ? (CCCard) null : new CCCard(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					// A null card is passed to the engine as null; otherwise the engine receives
					// the data unwrapped from the CCCard.
					obj.SetCardData(value == null ? (Gateway.CardData2) null : value.Unwrap());
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() {
			// Designer serialization hook found by its ShouldSerialize name pattern; it asks for
			// serialization only while the engine holds card data.
			return Card != null;
		}
		
		[Category("TSYSECommerce")]
		[Description("Contains the merchant's setup information.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public TSYSMerchant Merchant {
			// Wraps the engine's merchant data in a new TSYSMerchant on each read, with null
			// passed through.
			get {
				try {
					Gateway.MerchantData ret = obj.GetMerchantInfo();
					return ret == null ? (TSYSMerchant) null : new TSYSMerchant(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetMerchantInfo(value == null ? (Gateway.MerchantData) null : value.Unwrap());
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeMerchant() {
			// Merchant is persisted by the designer only while the engine returns merchant data.
			return Merchant != null;
		}
		
		[Category("TSYSECommerce")]
		[Description("Contains the response to an authorization request.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		[Browsable(true)]
		public TSYSResponse Response {
			// Read-only snapshot of the engine's last response, wrapped anew on each read.
			get {
				try {
					Gateway.ResponseData2 ret = obj.GetSnapshot();
					return ret == null ? (TSYSResponse) null : new TSYSResponse(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() {
			// The response is server output, so it is never written into designer code.
			return false;
		}
		
		[Category("TSYSECommerce")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLAcceptServerCert {
			// Certificate that the engine should accept without further checks; null passes
			// through in both directions.
			get {
				try {
					Gateway.CertificateData ret = obj.GetSSLAcceptServerCert();
					return ret == null ? (Certificate) null : new Certificate(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetSSLAcceptServerCert(value == null ? (Gateway.CertificateData) null : value.Unwrap());
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			return SSLAcceptServerCert != null;
		}
		
		[Category("TSYSECommerce")]
		[Description("The certificate to be used during SSL negotiation.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLCert {
			// Client certificate for the secure handshake, wrapped and unwrapped the same way.
			get {
				try {
					Gateway.CertificateData ret = obj.GetSSLCert();
					return ret == null ? (Certificate) null : new Certificate(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetSSLCert(value == null ? (Gateway.CertificateData) null : value.Unwrap());
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			return SSLCert != null;
		}
		
		[Category("TSYSECommerce")]
		[Description("The server certificate for the last established connection.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		[Browsable(true)]
		public Certificate SSLServerCert {
			// Certificate the server presented on the last connection, read from the engine on
			// each access.
			get {
				try {
					Gateway.CertificateData ret = obj.GetSSLServerCert();
					return ret == null ? (Certificate) null : new Certificate(ret);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
			// Connection output, never persisted by the designer.
			return false;
		}
		
		[Category("TSYSECommerce")]
		[Description("The customer's billing address.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string CustomerAddress {
			get {
				try {
					return obj.GetCashBackAmount();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					// Engine errors from the setter surface as InPayDirectTsysecommerceException,
					// like every property here.
					obj.SetCustomerAddress(value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("Customer's zip code (or postal code if outside of the USA).")]
		[DefaultValue("")]
		[Browsable(true)]
		public string CustomerZip {
			get {
				try {
					return ((Gateway.TransactionClient)obj).GetSnapshot();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetCustomerZip(value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("Used to identify the type of goods purchased over the Internet.")]
		[DefaultValue(TsysecommerceGoodsIndicators.tgiNotUsed)]
		[Browsable(true)]
		public TsysecommerceGoodsIndicators GoodsIndicator {
			get {
				try {
					// The cast from int does not check the range, so any integer the engine
					// returns becomes an enum value even if no named member matches it.
					return (TsysecommerceGoodsIndicators) obj.GetDetailGoodsIndicator();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetDetailGoodsIndicator((int) value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("A timeout for the component.")]
		[DefaultValue(30)]
		[Browsable(true)]
		public int Timeout {
			get {
				try {
					// Read through the ITimeoutSettings interface; the constructor's initial 30 is
					// what an untouched component reports.
					return ((Gateway.ITimeoutSettings)obj).GetTimeout();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("Purchase amount to be authorized.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string TransactionAmount {
			get {
				try {
					return obj.GetTransactionAmount();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetGenKey(value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("Sequence number of this transaction.")]
		[DefaultValue(0)]
		[Browsable(true)]
		public int TransactionNumber {
			get {
				try {
					// Sequence number held by the engine; the constructor starts it at 0, matching
					// DefaultValue(0).
					return obj.GetTransactionNumber();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetTransactionNumber(value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}
		
		[Category("TSYSECommerce")]
		[Description("Specifies the type of transaction to process.")]
		[DefaultValue(TsysecommerceTransactionTypes.dmtECommerce)]
		[Browsable(true)]
		public TsysecommerceTransactionTypes TransactionType {
			get {
				try {
					// Unchecked int-to-enum cast, as with GoodsIndicator.
					return (TsysecommerceTransactionTypes) obj.GetTransactionType();
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
			set {
				try {
					obj.SetTransactionType((int) value);
				} catch (Gateway.EngineException e) {
					throw new InPayDirectTsysecommerceException(e);
				}
			}
		}

		public void AuthenticateCard() {
			// Lazy license check used by each operation method: the stored rtk, possibly null, is
			// validated, and rtk_pass is set only after the call returns, so a failing check is
			// retried on the next call.
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			try {
				obj.Capture();
			}catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
		
		public void Authorize() {
			// Same license gate, then the engine runs the authorization; engine errors come back
			// as the component's exception type.
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			try {
				obj.Authorize();
			}catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
		
		/// <summary>Sets or retrieves a configuration setting.</summary>
		public string Config(string configurationString) {
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			
			// "NodeID" is answered locally before reaching the engine. The match is exact and
			// case-sensitive, so "nodeid" goes to the engine.
			if (configurationString == "NodeID") return Gateway.ConfigDefaults.GetNodeId();
			
			try {
				return obj.Config(configurationString);
			} catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
		
		/// <summary>Returns detail aggregate data (if any).</summary>
		public string GetDetailAggregate() {
			// Same license gate, then returns the aggregate text built by the engine.
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			try {
				return obj.BuildDetailAggregate();
			}catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
		
		/// <summary>Interrupts the current method.</summary>
		public void Interrupt() {
			// Same license gate, then asks the engine to stop the method in progress.
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
		
		/// <summary>Resets the component.</summary>
		public void Reset() {
			// Same license gate, then resets the engine's state; the component's own fields such
			// as rtk and the event handlers are left unchanged.
			if (!rtk_pass) {
				Gateway.LicenseHelper.ValidateRuntimeKey(64, typeof(Tsysecommerce), rtk);
				rtk_pass = true;
			}
			try {
				obj.Reset();
			}catch (Gateway.EngineException e) {
				throw new InPayDirectTsysecommerceException(e);
			}
		}
	}
}
