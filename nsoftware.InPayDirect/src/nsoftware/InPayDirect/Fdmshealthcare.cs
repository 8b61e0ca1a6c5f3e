/*
 * Exposes a healthcare card-payment engine (PurchaseTransaction) as a designer-friendly Component:
 * settings become properties, operations become methods, and engine callbacks become events. The
 * constructor creates the engine with a shared sync object, writes starting values into its
 * fields, then runs one of four license checks. Every property and method forwards to the engine
 * and rethrows EngineException as InPayDirectFdmshealthcareException, and each public method first
 * runs the runtime-key check if the constructor did not already pass one. The engine calls back
 * into the Fire methods, which build event args, marshal to the InvokeThrough control when needed
 * and report handler failures back to the engine. Dispose releases the held License and the
 * engine.
 */
using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect{
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(nsoftware.InPayDirect.FdmshealthcareExtraValues))]
	public class Fdmshealthcare : System.ComponentModel.Component, IPaymentService, IConfigurable{
		/// <summary>
		/// Static key handed to LicenseManager.LockContext and UnlockContext, so the temporary
		/// license context installed by the constructor can only be unlocked with this same object.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;
		private static object GetHttpContextBase()
		{
			return null;
		}

		/// <summary>
		/// Returns httpCtx when set, otherwise whatever GetHttpContextBase yields; any exception
		/// becomes null, so the constructor skips the web-context license branch instead of
		/// failing.
		/// </summary>
		private static object GetHttpContext()
		{
			try{
				return httpCtx ?? GetHttpContextBase();
			}catch(Exception){
				return null;
			}
		}

		/// <summary>
		/// The engine instance that all properties, methods and Fire methods delegate to; it is
		/// created once in the constructor and disposed in MyDispose.
		/// </summary>
		private PurchaseTransaction obj = null;
		/// <summary>
		/// Monitor shared with the engine at construction and locked by each Fire method while it
		/// waits for a handler marshalled to another thread.
		/// </summary>
		private object syncObj = null;
		/// <summary>
		/// Runtime key from the constructor, the RuntimeLicense setter or the RuntimeLicense
		/// getter's lookup; each public method passes it to ValidateRuntimeKey until a check has
		/// passed.
		/// </summary>
		private string rtk = null;
		/// <summary>
		/// Becomes true once a license check succeeds; while it is true, public methods skip
		/// ValidateRuntimeKey.
		/// </summary>
		private bool rtk_pass;



		// (Private member declarations)

		private System.ComponentModel.License lob = null;

		//Constructors

		public Fdmshealthcare() : this(null, null) {
		}
	
		/// <summary>
		/// The shorter constructors forward to the full one, passing null for whatever they lack; a
		/// null container means the component is added to no container.
		/// </summary>
		public Fdmshealthcare(string rtk) : this(null, rtk) {
		}
	
		public Fdmshealthcare(System.ComponentModel.IContainer container) : this(container, null) {
		}
	
		/// <summary>
		/// Builds the engine first, then licenses it. Field seeding happens before any license
		/// check, so the engine is fully initialised even though licensing may still throw out of
		/// the constructor.
		/// </summary>
		public Fdmshealthcare(System.ComponentModel.IContainer container, string rtk){
		  this.rtk_pass = false;
		  if(container != null) container.Add(this);
		  try{
		    syncObj = new Object();
		    // Passing this lets the engine raise events through the Fire methods, and passing
		    // syncObj makes the engine and those methods lock the same monitor.
		    obj = new PurchaseTransaction(this, syncObj);
    
			((IMerchantSettings)obj).SetAppId("");
			obj.SetInvoiceNumber("");
			obj.SetTrack1Data("");
			obj.SetTrack2Data("");
			((IMerchantSettings)obj).SetDeviceId("");
			obj.SetDccUsAmount("");
			obj.SetPlatform(0);
			obj.SetIndustryType(1);
			((IMerchantSettings)obj).SetMerchantNumber("");
			obj.SetTerminalId("");
			obj.SetOrderNumber("");
			// Timeout 30, the TPPID placeholder and the URL below match their DefaultValue
			// attributes, so the designer treats them as unchanged and does not serialize them.
			obj.SetTimeout(30);
			obj.SetDccIndicator("");
			obj.SetThirdPartyIds("YOUR_TPPID");
			obj.SetTransactionAmount("");
			obj.ReadTransactionField("");
			obj.SetUrl("https://staging1.datawire.net/sd/");
			obj.SetProcessingFlagIds("");
			obj.SetDccTimeZone("");

		  }catch(EngineException ex){
			
		  }
		  // Branches in priority order: an engine license that is already verified; an explicit
		  // runtime key; LicenseManager validation under a temporary RuntimeLicenseContext when a
		  // web context exists at runtime; otherwise plain LicenseManager validation whose License
		  // is kept in lob.
		  if(IEngineAccess.IsLicenseVerified())
		  {
			rtk_pass = true;
		  }
		  else if (rtk != null)
		  {
			this.rtk = rtk;
			// rtk_pass is only set when this call returns normally, so a rejected key leaves the
			// component unconstructed.
			LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), rtk);
			rtk_pass = true;
		  }
		  else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime){
			// CurrentContext is process-wide, so locking on the LicenseManager type keeps threads
			// from interleaving the save, swap and restore below; the saved context is put back in
			// finally.
			System.Threading.Monitor.Enter(typeof(System.ComponentModel.LicenseManager));
			System.ComponentModel.LicenseContext currentContext = System.ComponentModel.LicenseManager.CurrentContext;
			try{
			  System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
			  System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
			  // The result is neither stored nor marks rtk_pass, so the first public method call
			  // on this instance still runs ValidateRuntimeKey.
			  System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmshealthcare), this);
			}catch(System.Exception ex){
			}finally{
			  // Unlocking must come before restoring, because LicenseManager rejects changes to
			  // CurrentContext while the context is locked.
			  System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
			  System.ComponentModel.LicenseManager.CurrentContext = currentContext;
			  System.Threading.Monitor.Exit(typeof(System.ComponentModel.LicenseManager));
			}
		  }
		  else{
			// The returned License is kept so MyDispose can release it; rtk_pass stays false on
			// this path as well.
			lob = System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmshealthcare), this);  
		  }
		}

		[Browsable(false)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense
		{
			// Returns an explicit non-empty key as is. Otherwise it asks LicenseHelper to derive
			// one and caches the result in rtk; a failed lookup leaves rtk unchanged and yields ""
			// when it is still null.
			get
			{
				if(rtk != null && rtk.Length > 0) return rtk;
				try{
					int keyState = 0;
					rtk = LicenseHelper.GetRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), ref keyState);
				}catch(Exception ex){
				}
				return rtk == null ? "" : rtk;
			}
			// Null or empty values leave the stored key alone. The value "-" clears it: the first
			// line stores "-", the second replaces it with null, so the next get derives a fresh
			// key.
			set{
				if(value != null && value.Length > 0) rtk = value;
				if(value == "-") rtk = null;
			}
		}
		

		/// <summary>
		/// lob is set to null after disposal, so a second Dispose call does not dispose the License
		/// twice.
		/// </summary>
		private void MyDispose(){
			if(lob != null){
			  lob.Dispose();
			  lob = null;
			}
			if(obj != null) obj.Dispose();
		}

		/// <summary>
		/// finally guarantees that base.Dispose still runs, removing the component from its
		/// container, even when engine or license disposal throws.
		/// </summary>
		protected override void Dispose(bool disposing){
			try{
			  MyDispose();
			}finally{
			  base.Dispose(disposing);
			}
		}

		
		[ParenthesizePropertyName(true)]
		[DefaultValue("Direct Payment Integrator V6 - www.componentvendor.example")]
		[Description("Information about the component. Click to visit the product web page.")]
		[Editor(typeof(nsoftware.InPayDirect.AboutFdmshealthcareTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About
		{
			// Fixed build text; the empty setter lets the designer show the property as editable
			// while ignoring assigned values.
			get 
			{
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set{}
		}
	
		/// <summary>
		/// Each event below is raised only by its matching Fire method, which the engine calls
		/// while it runs.
		/// </summary>
		public delegate void OnConnectedHandler(object sender, FdmshealthcareConnectedEventArgs e);
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;

		public delegate void OnDisconnectedHandler(object sender, FdmshealthcareDisconnectedEventArgs e);
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;

		public delegate void OnErrorHandler(object sender, FdmshealthcareErrorEventArgs e);
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;

		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmshealthcareSSLServerAuthenticationEventArgs e);
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

		public delegate void OnSSLStatusHandler(object sender, FdmshealthcareSSLStatusEventArgs e);
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;

		public delegate void OnStatusHandler(object sender, FdmshealthcareStatusEventArgs e);
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;

		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true)]
		public System.Windows.Forms.Control InvokeThrough {
		  // When set, and the calling thread is not the control's thread, Fire methods marshal
		  // handler calls onto that control's thread through BeginInvoke.
		  get {
		    return invoker;
		  }

		  set {
		    invoker = value;
		  }
		}
    	private System.Windows.Forms.Control invoker = null;
    
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot{
			// Read and write both go to the engine, so callers lock the same object the engine
			// uses rather than a copy held here.
			get{ return ((IEngineAccess)obj).GetSyncRoot(); }
			set{ obj.SetSyncRoot(value); }
		}
    
		//FireEvent methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description){
		  // Args are built only when a handler is attached, so with no subscriber the call costs
		  // nothing. The charset is copied from the engine so the args can convert string data the
		  // same way the engine does.
		  if (OnConnected != null){
			FdmshealthcareConnectedEventArgs e = new FdmshealthcareConnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;e._Description = description;
			try{
				// On a foreign thread, BeginInvoke posts the handler to the control's thread, and
				// the loop checks for completion in 10 ms waits on syncObj. EndInvoke then
				// rethrows anything the handler threw, so that exception reaches the catch below
				// just as a direct call would.
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnConnected, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnConnected(this, e);
				}
			}catch (System.Exception ex){
				// A handler exception gets code -1 and an "External application error" prefix. It
				// is passed to OnError when a handler is attached and is then always reported to
				// the engine.
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null){
					FdmshealthcareErrorEventArgs errEvent = new FdmshealthcareErrorEventArgs();
					errEvent._ErrorCode = errdat.GetCode();
					errEvent._Description = errdat.GetDescription();
					OnError(this, errEvent);
				}
				obj.ReportError(errdat);
			}
		  }
		}
    
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description){
		  // Same flow as FireConnected: build args, marshal when needed, and turn handler
		  // exceptions into an OnError call plus an engine report.
		  if (OnDisconnected != null){
			FdmshealthcareDisconnectedEventArgs e = new FdmshealthcareDisconnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;e._Description = description;
			try{
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnDisconnected, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnDisconnected(this, e);
				}
			}catch (System.Exception ex){
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null){
					FdmshealthcareErrorEventArgs errEvent = new FdmshealthcareErrorEventArgs();
					errEvent._ErrorCode = errdat.GetCode();
					errEvent._Description = errdat.GetDescription();
					OnError(this, errEvent);
				}
				obj.ReportError(errdat);
			}
		  }
		}
    
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description){
		  // Unlike the other Fire methods, a failing OnError handler is only reported to the
		  // engine; raising OnError again from its own failure could repeat without end.
		  if (OnError != null){
			FdmshealthcareErrorEventArgs e = new FdmshealthcareErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;e._Description = description;
			try{
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnError(this, e);
				}
			}catch (System.Exception ex){
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(errdat);
			}
		  }
		}
    
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept){
		  if (OnSSLServerAuthentication != null){
			FdmshealthcareSSLServerAuthenticationEventArgs e = new FdmshealthcareSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;e._CertSubject = certSubject;e._CertIssuer = certIssuer;e._Status = status;e._Accept = accept[0];
			try{
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnSSLServerAuthentication(this, e);
				}
			}catch (System.Exception ex){
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null){
					FdmshealthcareErrorEventArgs errEvent = new FdmshealthcareErrorEventArgs();
					errEvent._ErrorCode = errdat.GetCode();
					errEvent._Description = errdat.GetDescription();
					OnError(this, errEvent);
				}
				obj.ReportError(errdat);
			}
			// This runs after the catch, so the flag is copied back even when the handler threw.
			// For example, if the engine passes false and the handler sets the flag to true before
			// throwing, accept[0] still ends up true.
			accept[0] = e._Accept;
		  }
		}
    
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message){
		  // Same build-marshal-report flow, carrying only a progress message.
		  if (OnSSLStatus != null){
			FdmshealthcareSSLStatusEventArgs e = new FdmshealthcareSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try{
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnSSLStatus(this, e);
				}
			}catch (System.Exception ex){
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null){
					FdmshealthcareErrorEventArgs errEvent = new FdmshealthcareErrorEventArgs();
					errEvent._ErrorCode = errdat.GetCode();
					errEvent._Description = errdat.GetDescription();
					OnError(this, errEvent);
				}
				obj.ReportError(errdat);
			}
		  }
		}
    
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message){
		  // Same flow as FireSSLStatus, for connection progress messages.
		  if (OnStatus != null){
			FdmshealthcareStatusEventArgs e = new FdmshealthcareStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try{
				if (invoker != null && invoker.InvokeRequired)
				{
					lock (syncObj)
					{
						System.IAsyncResult ar = invoker.BeginInvoke(OnStatus, new object[] { this, e });
						while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(ar);
					}
				}
				else
				{
					OnStatus(this, e);
				}
			}catch (System.Exception ex){
				EngineException errdat = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null){
					FdmshealthcareErrorEventArgs errEvent = new FdmshealthcareErrorEventArgs();
					errEvent._ErrorCode = errdat.GetCode();
					errEvent._Description = errdat.GetDescription();
					OnError(this, errEvent);
				}
				obj.ReportError(errdat);
			}
		  }
		}
    

		[Browsable(false)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Contains the customer's credit card information.")]
		public CCCard Card {
			// Object-valued properties wrap the engine's data object in a public type on read and
			// unwrap it on write. Null passes through in both directions, and engine failures are
			// rethrown as the component's exception type.
			get {
				try {
					CardData2 val = obj.GetCard();
					return val == null ? null : new CCCard(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set {
				try{
					obj.SetCard(value == null ? null : value.Unwrap());
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() {
			return ((Card == null) ? false : true); 
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A set of properties related to proxy access.")]
		public Proxy Proxy {
			get {
				try {
					ProxyData val = obj.GetProxy();
					return val == null ? null : new Proxy(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set {
				try{
					obj.SetProxy(value == null ? null : value.Unwrap());
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() {
			// A null proxy is skipped by the designer, while a non-null one has its content
			// written out, as set by DesignerSerializationVisibility.Content.
			return ((this.Proxy == null) ? false : true); 
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		[Description("Contains the response to an authorization request.")]
		public FDMSResponse Response {
			// Read-only: there is no setter, so a response can only come from the engine.
			get {
				try {
					ResponseData3 val = obj.BuildRequest();
					return val == null ? null : new FDMSResponse(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() {
			// Always false, so the designer never writes result data into generated code.
			return false;
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Editor(typeof(nsoftware.InPayDirect.CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					// Certificate properties follow the same wrap, unwrap and null pass-through
					// rule as Card and Proxy.
					CertificateData val = obj.GetSSLAcceptServerCert();
					return val == null ? null : new Certificate(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set {
				try{
					obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			return ((SSLAcceptServerCert == null) ? false : true); 
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The certificate to be used during SSL negotiation.")]
		[Editor(typeof(nsoftware.InPayDirect.CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLCert {
			get {
				try {
					CertificateData val = obj.GetSSLCert();
					return val == null ? null : new Certificate(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set {
				try{
					obj.SetSSLCert(value == null ? null : value.Unwrap());
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			return ((SSLCert == null) ? false : true); 
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		[Description("The server certificate for the last established connection.")]
		public Certificate SSLServerCert {
			get {
				try {
					CertificateData val = obj.GetSSLServerCert();
					return val == null ? null : new Certificate(val);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
			// Always false because the server certificate exists only after a connection and must
			// not be persisted at design time.
			return false;
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("YOUR_APPLICATION_ID")]
		[Description("Identifies the merchant application to the Datawire System.")]
		public string ApplicationId {
			// String properties pass values through unchanged. Any checking happens in the engine,
			// and its EngineException is rethrown as the component's exception.
			get {
				try {
					return ((IMerchantSettings)obj).GetAppId();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					((IMerchantSettings)obj).SetAppId(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Total amount of Clinic or Other qualified medical items for Healthcare auto-substantiation.")]
		public string ClinicAmount {
			// The getter and setter rethrow engine errors in the same way, so callers only ever
			// need to catch InPayDirectFdmshealthcareException here.
			get {
				try {
					return obj.GetInvoiceNumber();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetInvoiceNumber(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("The customer's billing address.")]
		public string CustomerAddress {
			get {
				try {
					return obj.GetTrack1Data();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetTrack1Data(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Customer's zip code (or postal code if outside of the USA).")]
		public string CustomerZip {
			get {
				try {
					return ((CardTransaction4)obj).GetTrack2Data();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetTrack2Data(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Identifies the merchant to the Datawire System.")]
		public string DatawireId {
			get {
				try {
					return obj.GetDeviceId();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					((IMerchantSettings)obj).SetDeviceId(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Total amount of Dental items for Healthcare auto-substantiation.")]
		public string DentalAmount {
			get {
				try {
					return obj.GetModeIndicator();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetDccUsAmount(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue(FdmshealthcareFDMSPlatforms.fpNorth)]
		[Description("Specifies the FDMS platform that the transactions will be processed on.")]
		public FdmshealthcareFDMSPlatforms FDMSPlatform {
			get {
				try {
					// The cast from the engine's int is unchecked: a number with no named member
					// comes back as an undefined enum value rather than throwing.
					return (FdmshealthcareFDMSPlatforms)((IMerchantSettings)obj).GetPlatform();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					// The enum's underlying integer is what the engine stores, so any value that
					// can be cast, named or not, is passed on.
					obj.SetPlatform((int)value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue(FdmshealthcareIndustryTypes.hitRetail)]
		[Description("Code which indicates the industry the merchant is engaged in.")]
		public FdmshealthcareIndustryTypes IndustryType {
			get {
				try {
					// Same unchecked cast as FDMSPlatform; the setter below likewise passes the
					// raw underlying integer.
					return (FdmshealthcareIndustryTypes)obj.GetIndustryType();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetIndustryType((int)value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}

		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
		public string MerchantNumber {
			get {
				try {
					return obj.GetMerchantNumber();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					((IMerchantSettings)obj).SetMerchantNumber(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Used to identify a unique terminal within a merchant location.")]
		public string MerchantTerminalNumber {
			get {
				try {
					return ((IMerchantSettings)obj).GetTerminalId();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetTerminalId(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Total amount of Prescription/Rx items for Healthcare auto-substantiation.")]
		public string PrescriptionAmount {
			get {
				try {
					return obj.GetOrderNumber();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetOrderNumber(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue(30)]
		[Description("A timeout for the component.")]
		public int Timeout {
			get {
				try {
					// The getter reads through the ITimeoutSettings interface, while the setter
					// writes on the engine directly; both go to the same engine instance.
					return ((ITimeoutSettings)obj).GetTimeout();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetTimeout(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Sum total of all medical item amounts.")]
		public string TotalMedicalAmount {
			get {
				try {
					return obj.GetServiceCode();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetDccIndicator(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("YOUR_TPPID")]
		[Description("Third Party Processor Identifier assigned by FDMS.")]
		public string TPPID {
			get {
				try {
					return obj.GetCommercialTags();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetThirdPartyIds(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Purchase amount to be authorized.")]
		public string TransactionAmount {
			get {
				try {
					return obj.SubmitKeyUpdate();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetTransactionAmount(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Uniquely identifies the transaction.")]
		public string TransactionNumber {
			get {
				try {
					return obj.GetTransactionNumber();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.ReadTransactionField(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("https://staging1.datawire.net/sd/")]
		[Description("Location of the Datawire server to which transactions are sent.")]
		public string URL {
			get {
				try {
					return obj.GetUrl();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetUrl(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Additional merchant identification field used when authorizing Visa transactions.")]
		public string VisaIdentifier {
			get {
				try {
					return obj.GetProcessingFlags();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetProcessingFlagIds(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
		[Browsable(true)]
		[Category("FDMSHealthCare")]
		[DefaultValue("")]
		[Description("Total amount of Vision or Optical items for Healthcare auto-substantiation.")]
		public string VisionAmount {
			get {
				try {
					return obj.GetDescription();
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
			set{
				try{
					obj.SetDccTimeZone(value);
				}catch(EngineException ex){
					throw new InPayDirectFdmshealthcareException(ex);
				}
			}
		}
	
	
	
	
	//Method Calling Functions

	
		public void Authorize() {
			// Lazy license check shared by every public method. rtk may still be null here when no
			// key was supplied, and rtk_pass flips only when ValidateRuntimeKey returns, so after
			// one success later calls skip it.
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.GetTransactionType();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		public void AVSAndCVVOnly() {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.GetTrack2Data();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		public void BalanceInquiry() {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.Void();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// Answers "NodeID" (exact, case-sensitive match) from ConfigDefaults without involving the
		/// engine; every other string, including ones that differ only in case, goes to the
		/// engine's Config.
		/// </summary>
		public string Config(string configurationString) {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			if (configurationString == "NodeID") return ConfigDefaults.GetNodeId();
			try {
				return ((IEngineAccess)obj).Config(configurationString);
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// Returns the engine's string as is, after the same lazy license check.
		/// </summary>
		public string GetDetailAggregate() {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				return obj.BuildDetailAggregate();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// Forwards to the engine's Interrupt; only EngineException is translated, and other
		/// exceptions pass through unchanged.
		/// </summary>
		public void Interrupt() {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// Forwards to the engine's ResetState after the license check.
		/// </summary>
		public void Reset() {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.ResetState();
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// The three identifiers are passed to the engine unchanged and in the same order; no
		/// checking happens here.
		/// </summary>
		public void ReverseFullAuth(string transactionId, string validationCode, string approvalCode) {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.SubmitSale(transactionId, validationCode, approvalCode);
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
		
		/// <summary>
		/// Same shape as ReverseFullAuth: license check, then a straight forward of all three
		/// arguments to the engine.
		/// </summary>
		public void ReversePartialAuth(string transactionId, string validationCode, string approvalCode) {
			if (this.rtk_pass == false) {
				LicenseHelper.ValidateRuntimeKey(15, typeof(nsoftware.InPayDirect.Fdmshealthcare), this.rtk);
				this.rtk_pass = true;
			}
			try {
				obj.SubmitPreAuthorization(transactionId, validationCode, approvalCode);
			}catch(EngineException ex){
				throw new InPayDirectFdmshealthcareException(ex);
			}
		}
	}
}
