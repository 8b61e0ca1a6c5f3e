/*
 * Wraps a batch-management engine object (GlobalBatchComponent) as a designer-friendly component.
 * Almost every property and method forwards to that engine and turns its EngineException into the
 * component's own exception type. The constructor builds the engine with a shared lock object,
 * seeds its defaults and runs a license check. Public methods repeat a runtime-key check until one
 * succeeds. The engine calls back into the public Fire methods, which build event arguments,
 * optionally marshal the handler onto a UI control's thread, and report handler exceptions back to
 * the engine.
 */
using PaymentGateway;
using System;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.ComponentModel;
using System.Windows.Forms;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// The GlobalBatchMgr component is used to manage an open batch.
    /// </summary>
    [DefaultEvent("OnStatus")]
    [LicenseProvider(typeof(GlobalbatchmgrExtraValues))]
    public class Globalbatchmgr : Component, PaymentGateway.IBatchComponent, PaymentGateway.IConfigurable {
        /// <summary>
        /// The engine that every property and method below delegates to; the constructor creates it
        /// and MyDispose disposes it, so members reached before construction completes or after
        /// disposal have no usable engine.
        /// </summary>
        GlobalBatchComponent obj;
        /// <summary>
        /// Passed to LockContext and UnlockContext so that only this code can change
        /// LicenseManager.CurrentContext while the temporary runtime context is installed; both
        /// calls must use this same object or the unlock fails.
        /// </summary>
        static readonly object licenseManagerLock = new object();
        private static object GetHttpContextBase() {
          return null;
        }
        /// <summary>
        /// Returns the cached httpCtx when set, otherwise whatever GetHttpContextBase gives; any
        /// exception during the lookup yields null, so the constructor branch that tests it simply
        /// falls through to the next check.
        /// </summary>
        private static object GetHttpContext() { try { return httpCtx ?? GetHttpContextBase(); } catch { return null; } }
        static object httpCtx = null;
        /// <summary>
        /// rtk caches the runtime license key, whether passed to the constructor, assigned through
        /// RuntimeLicense or derived on first read; lob keeps the license returned by
        /// LicenseManager.Validate so MyDispose can release it.
        /// </summary>
        string rtk; private System.ComponentModel.License lob;
        /// <summary>
        /// The shorter constructors all funnel into the two-argument one, passing null for whatever
        /// they omit, so engine setup and license handling are identical across them.
        /// </summary>
        public Globalbatchmgr() : this(null, null) {}
        public Globalbatchmgr(string rtk) : this(null, rtk) {}
        public Globalbatchmgr(System.ComponentModel.IContainer container) : this(container, null) {}
        /// <summary>
        /// Set true once a license or runtime key check has passed; while false, each public method
        /// validates rtk before delegating and then sets it, so later calls on the same instance
        /// skip the check.
        /// </summary>
        bool rtk_pass = false;
        public Globalbatchmgr(System.ComponentModel.IContainer container, string rtk) {
          // Registering with the container lets the container dispose this component together with
          // its other members.
          if (container != null)
            container.Add(this);
          // Engine setup runs before any license path so obj and syncObj exist even if licensing
          // later throws; an EngineException while applying defaults is swallowed, leaving
          // whatever values the engine already held.
          try {
            syncObj = new object();
            // The same lock object is handed to the engine and kept in syncObj, which the Fire
            // methods lock while they wait on a marshalled handler.
            obj = new GlobalBatchComponent(this, syncObj);
            // These values match the DefaultValue attributes on ForceClose, Password, Server,
            // SummaryBeginDate, SummaryEndDate, Timeout, UserId and VendorNumber, so the designer
            // treats a fresh instance as unchanged and writes none of them out.
            obj.SetForceCapture(false);
            obj.SetInquiryType(0);
            obj.SetMessage("");
            obj.IndexOfServerUrl("https://api.globalpay.com");
            obj.SetExtDataText("");
            obj.SetSummaryText("");
            obj.SetTimeout(60);
            obj.IndexOfResult("");
            obj.SetBatchNumber("");
          } catch (EngineException) {}
          // The checks are tried in order and the first that applies wins: an already verified
          // license, then an explicit runtime key, then the HTTP-context path, and otherwise the
          // standard LicenseManager validation, whose license is kept in lob.
          if (IEngineAccess.IsLicenseVerified()) rtk_pass = true;
          else if (rtk != null) 
          { 
            // The key is stored before validation so RuntimeLicense reports the caller's key
            // instead of deriving a new one.
            this.rtk = rtk;
            LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk);
            // Reached only if ValidateRuntimeKey returns without throwing.
            rtk_pass = true;
          }
          else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) 
          {
              // LicenseManager.CurrentContext is process-wide, so locking on the LicenseManager
              // type serializes the swap between threads that run this block.
              lock (typeof(System.ComponentModel.LicenseManager))
              {
                // The previous context is saved so the finally block can restore it whether
                // validation passes or throws.
                System.ComponentModel.LicenseContext prev = System.ComponentModel.LicenseManager.CurrentContext;
                try
                {
                  // A RuntimeLicenseContext is installed for this one Validate call; any exception
                  // it raises is discarded, so this branch never fails construction and leaves
                  // rtk_pass false, deferring the check to the first method call.
                  System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
                  System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
                  System.ComponentModel.LicenseManager.Validate(typeof(Globalbatchmgr), this);
                }
                catch (System.Exception) {}
                finally
                {
                  // Unlocking must come before restoring the context, because LicenseManager
                  // refuses to set CurrentContext while it is locked.
                  System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
                  System.ComponentModel.LicenseManager.CurrentContext = prev;
                }
              }
          }
          else lob = System.ComponentModel.LicenseManager.Validate(typeof (Globalbatchmgr), this);
      }
        /// <summary>
        /// Releases the held license and disposes the engine; lob is nulled so a second call does
        /// not dispose it twice, while obj stays referenced.
        /// </summary>
        void MyDispose() {
            if (lob != null) { lob.Dispose(); lob = null; }
            if (obj != null) obj.Dispose();
        }
        /// <summary>
        /// Runtime license key (derived automatically from the development license).
        /// </summary>
        [Browsable(false)]
        [Category("GlobalBatchMgr")]
        [Description("Runtime license key (derived automatically from the development license).")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string RuntimeLicense {
            // The cached key wins; only a null or empty rtk triggers derivation from the installed
            // license.
            get { 
                if (!string.IsNullOrEmpty(rtk)) return rtk; 
                try {
                    int ctrlCode = 0;
                    // ctrlCode is required as a ref argument by GetRuntimeKey; the value it comes
                    // back with is not used here.
                    rtk = LicenseHelper.GetRuntimeKey(40, typeof(Globalbatchmgr), ref ctrlCode);
                } catch (Exception) {}
                // Because derivation failures are swallowed, this getter returns an empty string
                // instead of throwing when no key is available.
                return rtk == null ? "" : rtk; 
            }
            // Null and empty values are ignored and cannot clear the key; the literal "-" does
            // clear it: it is first stored by the first check, then the second check resets rtk to
            // null, and the next read derives a key again.
            set { if (!string.IsNullOrEmpty(value)) rtk = value; if (value == "-") rtk = null; }
        }
        protected override void Dispose(bool disposing) {
            // The finally ensures the base Component disposal runs even if releasing the license
            // or the engine throws.
            try { MyDispose(); } finally { base.Dispose(disposing); };
        }
        /// <summary>
        /// The setter is empty, so assignments from the designer are ignored and the getter always
        /// returns the fixed build string.
        /// </summary>
        [ParenthesizePropertyName(true)]
        [Description("Information about the component. Click to visit the product web page.")]
        [DefaultValue("Direct Payment Integrator V6 - www.componentvendor.example")]
        [Editor(typeof(AboutGlobalbatchmgrTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string About { get { return "Direct Payment Integrator V6 [Build 6160]"; } set{} }

/***********************************
Globalbatchmgr events.
***********************************/
        /// <summary>
        /// Information about errors during data delivery.
        /// </summary>
        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError;
        /// <summary>
        /// Handlers receive an error code and description; FireError raises this event, and the
        /// other Fire methods also raise it directly when their own handler throws.
        /// </summary>
        public delegate void OnErrorHandler(object sender, GlobalbatchmgrErrorEventArgs e);
        /// <summary>
        /// Fired after the server presents its certificate to the client.
        /// </summary>
        [Description("Fired after the server presents its certificate to the client.")]
        public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
        /// <summary>
        /// Handlers may change Accept on the event arguments; FireSSLServerAuthentication copies
        /// that final choice back to the engine.
        /// </summary>
        public delegate void OnSSLServerAuthenticationHandler(object sender, GlobalbatchmgrSSLServerAuthenticationEventArgs e);
        /// <summary>
        /// Shows the progress of the secure connection.
        /// </summary>
        [Description("Shows the progress of the secure connection.")]
        public event OnSSLStatusHandler OnSSLStatus;
        /// <summary>
        /// Raised by FireSSLStatus with a single progress message.
        /// </summary>
        public delegate void OnSSLStatusHandler(object sender, GlobalbatchmgrSSLStatusEventArgs e);
        /// <summary>
        /// Shows the progress of the Global Payments connection.
        /// </summary>
        [Description("Shows the progress of the Global Payments connection.")]
        public event OnStatusHandler OnStatus;
        /// <summary>
        /// Raised by FireStatus with a single progress message; this is the component's default
        /// event in the designer.
        /// </summary>
        public delegate void OnStatusHandler(object sender, GlobalbatchmgrStatusEventArgs e);

        /// <summary>
        /// When null, or when a handler is fired on the control's own thread, handlers run directly
        /// on the engine's calling thread.
        /// </summary>
        private Control invoker = null;

        /// <summary>If set to a valid Control, all event calls are synchronized through it.</summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        public Control InvokeThrough {
            get { return invoker; }
            set { invoker = value; }
        }

        /// <summary>
        /// Assigned only in the constructor and shared with the engine; the Fire methods lock this
        /// field, so an object set later through SyncRoot does not change what they lock.
        /// </summary>
        object syncObj;

        /// <summary>Gets or sets an object that can be used to synchronize access to this component.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        public object SyncRoot {
            // Both accessors go to the engine rather than to syncObj, so the getter reports
            // whatever the engine currently holds.
            get { return ((IEngineAccess)obj).GetSyncRoot(); }
            set { obj.SetSyncRoot(value); }
        }

        /// <summary>Fires the OnError event.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireError(Int32 errorCode, string description) {
            // With no subscribers no arguments are built and nothing is reported to the engine.
            if (OnError == null) return;
            nsoftware.InPayDirect.GlobalbatchmgrErrorEventArgs e = new nsoftware.InPayDirect.GlobalbatchmgrErrorEventArgs();
	        // Charset is read from the engine at the moment the event fires.
	        e.Charset = obj.GetCharset();
	        e._ErrorCode = errorCode;
	        e._Description = description;
	        try
	        {
            // When the control needs marshalling, the handler is queued with BeginInvoke and this
            // thread waits in 10-millisecond steps through ThreadWaiter.Wait on syncObj until it
            // completes, so the engine still sees a synchronous call; EndInvoke then finishes it.
            if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e}); while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); } }
            else OnError(this, e);
	        }
	        catch (Exception ex_)
	        {
		        // A handler exception becomes an EngineException with code -1 whose message
		        // carries the original text; FireError only reports it to the engine and does not
		        // raise OnError again, which would re-enter the handler that just failed.
		        EngineException ex__ = new EngineException(ex_, -1, "External application error: " + ex_.Message);
		        obj.ReportError(ex__);
	        }
        }

        /// <summary>Fires the OnSSLServerAuthentication event.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
            // With no subscribers accept is left untouched, so the engine keeps the value it
            // passed in.
            if (OnSSLServerAuthentication == null) return;
            nsoftware.InPayDirect.GlobalbatchmgrSSLServerAuthenticationEventArgs e = new nsoftware.InPayDirect.GlobalbatchmgrSSLServerAuthenticationEventArgs();
	        e.Charset = obj.GetCharset();
	        e._CertEncodedB = certEncoded;
	        e._CertSubject = certSubject;
	        e._CertIssuer = certIssuer;
	        e._Status = status;
	        // accept is a one-element array used as an in/out flag: its first element seeds Accept
	        // and is later overwritten with the handler's choice. Example: the engine passes
	        // {false}, a handler sets Accept to true, and on return accept[0] is true.
	        e._Accept = accept[0];
	        try
	        {
                    // Same marshalling as FireError: queued on the control's thread and waited for
                    // under syncObj.
                    if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e}); while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); } }
                else OnSSLServerAuthentication(this, e);
	        }
	        catch (Exception ex_)
	        {
		        EngineException ex__ = new EngineException(ex_, -1, "External application error: " + ex_.Message);
		        // Unlike FireError, this path raises OnError directly on the current thread,
		        // without InvokeThrough marshalling, before reporting to the engine; these error
		        // arguments carry no Charset.
		        if (OnError != null) {
			        GlobalbatchmgrErrorEventArgs errArgs = new GlobalbatchmgrErrorEventArgs();
			        errArgs._ErrorCode = ex__.GetCode();
			        errArgs._Description = ex__.GetDescription();
			        OnError(this, errArgs);
		        }
		        obj.ReportError(ex__);
	        }
	        // Runs after the try block even when the handler threw, so an Accept value set before
	        // the exception still reaches the engine.
	        accept[0] = e._Accept;
        }

        /// <summary>Fires the OnSSLStatus event.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireSSLStatus(string message) {
            // With no subscribers the message is dropped and nothing is built.
            if (OnSSLStatus == null) return;
            nsoftware.InPayDirect.GlobalbatchmgrSSLStatusEventArgs e = new nsoftware.InPayDirect.GlobalbatchmgrSSLStatusEventArgs();
	        e.Charset = obj.GetCharset();
	        e._Message = message;
	        try
	        {
                    // Same marshalling as FireError.
                    if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e}); while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); } }
                else OnSSLStatus(this, e);
	        }
	        catch (Exception ex_)
	        {
		        EngineException ex__ = new EngineException(ex_, -1, "External application error: " + ex_.Message);
		        // A failing SSLStatus handler is surfaced through OnError first, then reported to
		        // the engine with code -1.
		        if (OnError != null) {
			        GlobalbatchmgrErrorEventArgs errArgs = new GlobalbatchmgrErrorEventArgs();
			        errArgs._ErrorCode = ex__.GetCode();
			        errArgs._Description = ex__.GetDescription();
			        OnError(this, errArgs);
		        }
		        obj.ReportError(ex__);
	        }
        }

        /// <summary>Fires the OnStatus event.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireStatus(string message) {
            // With no subscribers the message is dropped and nothing is built.
            if (OnStatus == null) return;
            nsoftware.InPayDirect.GlobalbatchmgrStatusEventArgs e = new nsoftware.InPayDirect.GlobalbatchmgrStatusEventArgs();
	        e.Charset = obj.GetCharset();
	        e._Message = message;
	        try
	        {
                    // Same marshalling as FireError.
                    if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { IAsyncResult ar = invoker.BeginInvoke(OnStatus, new object[] { this, e}); while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(ar); } }
                else OnStatus(this, e);
	        }
	        catch (Exception ex_)
	        {
		        EngineException ex__ = new EngineException(ex_, -1, "External application error: " + ex_.Message);
		        // A failing Status handler is surfaced through OnError first, then reported to the
		        // engine with code -1.
		        if (OnError != null) {
			        GlobalbatchmgrErrorEventArgs errArgs = new GlobalbatchmgrErrorEventArgs();
			        errArgs._ErrorCode = ex__.GetCode();
			        errArgs._Description = ex__.GetDescription();
			        OnError(this, errArgs);
		        }
		        obj.ReportError(ex__);
	        }
        }
/***********************************
Globalbatchmgr properties.
***********************************/
        /// <summary>
        /// Contains information about the current batch.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains information about the current batch.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public GlobalBatchResponse BatchResponse {
            get {
              try {
                // Each read asks the engine for its batch summary and wraps it in a new
                // GlobalBatchResponse; a null from the engine yields null, and engine errors
                // surface as the component exception.
                BatchResponseCore field = obj.GetBatchSummary();
                return field != null ? new nsoftware.InPayDirect.GlobalBatchResponse(field) : null;
              } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); }
            }
        }
        /// <summary>
        /// Returning false keeps the designer from writing this read-only, engine-filled value into
        /// generated code; the same holds for the other totals and for SSLServerCert.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeBatchResponse() { return false; }

        /// <summary>
        /// Contains the transaction totals for Electronic Benefit (EBT) Cards.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains the transaction totals for Electronic Benefit (EBT) Cards.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public GlobalBatchTotals BenefitTransactions {
            get {
              try {
                // Same pattern as BatchResponse, reading the engine's EBT totals; each read builds
                // a new GlobalBatchTotals, so two reads never return the same object.
                BatchTotalsCore field = obj.GetEbtTotals();
                return field != null ? new nsoftware.InPayDirect.GlobalBatchTotals(field) : null;
              } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeBenefitTransactions() { return false; }

        /// <summary>
        /// Contains the transaction totals for electronic checks.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains the transaction totals for electronic checks.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public GlobalBatchTotals CheckTransactions {
            get {
              try {
                // Same pattern, reading the engine's check totals.
                BatchTotalsCore field = obj.GetCheckTotals();
                return field != null ? new nsoftware.InPayDirect.GlobalBatchTotals(field) : null;
              } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeCheckTransactions() { return false; }

        /// <summary>
        /// Contains the transaction totals for Credit Cards.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains the transaction totals for Credit Cards.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public GlobalBatchTotals CreditTransactions {
            get {
              try {
                // Same pattern, reading the engine's credit totals.
                BatchTotalsCore field = obj.GetCreditTotals();
                return field != null ? new nsoftware.InPayDirect.GlobalBatchTotals(field) : null;
              } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeCreditTransactions() { return false; }

        /// <summary>
        /// Contains the transaction totals for Debit Cards.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains the transaction totals for Debit Cards.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public GlobalBatchTotals DebitTransactions {
            get {
              try {
                // Same pattern, reading the engine's debit totals.
                BatchTotalsCore field = obj.GetDebitTotals();
                return field != null ? new nsoftware.InPayDirect.GlobalBatchTotals(field) : null;
              } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeDebitTransactions() { return false; }

        /// <summary>
        /// A set of properties related to proxy access.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("A set of properties related to proxy access.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public nsoftware.InPayDirect.Proxy Proxy {
            // Each read builds a new Proxy around the engine's ProxyData; setting null passes null
            // to the engine, otherwise the wrapper's unwrapped data is passed.
            get { try { ProxyData field = obj.GetProxy(); return field != null ? new nsoftware.InPayDirect.Proxy(field) : null; } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetProxy(value != null ? value.Unwrap() : null); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Serialized whenever the getter returns non-null; because the getter can throw the
        /// component exception, this check can throw too.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeProxy() { return !((this.Proxy == null)); }

        /// <summary>
        /// Contains list of fields returned by Global Payments, which reflect the current state of the merchant setup.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains list of fields returned by Global Payments, which reflect the current state of the merchant setup.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public nsoftware.InPayDirect.GlobalSetupFieldList SetupFields {
            // Each read constructs a new list from obj.GetTermType() with the true flag; unlike
            // most members, engine errors here become InPayDirectException rather than the
            // component-specific type.
            get { try { return new nsoftware.InPayDirect.GlobalSetupFieldList(obj.GetTermType(), true); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectException(e); } }
        }
        /// <summary>
        /// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public nsoftware.InPayDirect.Certificate SSLAcceptServerCert {
            // Each read wraps the engine's certificate data in a new Certificate, or returns null
            // when the engine has none.
            get { try { CertificateData field = obj.GetSSLAcceptServerCert(); return field != null ? new nsoftware.InPayDirect.Certificate(field) : null; } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            // Setting null passes null to the engine; otherwise the certificate's unwrapped data
            // is passed.
            set { try { obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Calls the getter, so a certificate is persisted only while the engine reports one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert != null; }

        /// <summary>
        /// The certificate to be used during SSL negotiation.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("The certificate to be used during SSL negotiation.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public nsoftware.InPayDirect.Certificate SSLCert {
            // Same wrapping and null handling as SSLAcceptServerCert, using the engine's SSLCert
            // value.
            get { try { CertificateData field = obj.GetSSLCert(); return field != null ? new nsoftware.InPayDirect.Certificate(field) : null; } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetSSLCert(value != null ? value.Unwrap() : null); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeSSLCert() { return SSLCert != null; }

        /// <summary>
        /// The server certificate for the last established connection.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("The server certificate for the last established connection.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [ReadOnly(true)]
        public nsoftware.InPayDirect.Certificate SSLServerCert {
            // Read-only; each read wraps the engine's current server certificate data, or yields
            // null when there is none.
            get { try { CertificateData field = obj.GetSSLServerCert(); return field != null ? new nsoftware.InPayDirect.Certificate(field) : null; } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializeSSLServerCert() { return false; }

        /// <summary>
        /// Contains summary results for all payment types in the current batch.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Contains summary results for all payment types in the current batch.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public nsoftware.InPayDirect.GlobalSummaryResultList SummaryResults {
            // Each read constructs a new list from obj.GetMessageText() with the true flag, and
            // engine errors become InPayDirectException.
            get { try { return new nsoftware.InPayDirect.GlobalSummaryResultList(obj.GetMessageText(), true); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectException(e); } }
        }
        /// <summary>
        /// Forces a batch Capture even if there are mismatched transaction totals.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Forces a batch Capture even if there are mismatched transaction totals.")]
        [DefaultValue(false)]
        public bool ForceClose {
            // Forwards to the engine's force-capture flag, which the constructor sets to false.
            get { try { return obj.IsForceCapture(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetForceCapture(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Indicates whether to perform an inquiry on the current batch or on the previous batch.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Indicates whether to perform an inquiry on the current batch or on the previous batch.")]
        [DefaultValue(GlobalbatchmgrInquiryTypes.itCurrentBatch)]
        public GlobalbatchmgrInquiryTypes InquiryType {
            // Stored in the engine as an int; the getter casts back without a range check, so an
            // int outside the enum's named members comes back as an unnamed enum value.
            get { try { return (GlobalbatchmgrInquiryTypes)obj.GetInquiryType(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetInquiryType((int)value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Password for authentication with the Global Payments Server .
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Password for authentication with the Global Payments Server .")]
        [DefaultValue("")]
        public string Password {
            // Written through SetMessage and read back through the GlobalPaymentsBase view of the
            // engine's GetMessageText.
            get { try { return ((GlobalPaymentsBase)obj).GetMessageText(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetMessage(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Global Payments transaction server.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Global Payments transaction server.")]
        [DefaultValue("https://api.globalpay.com")]
        public string Server {
            get { try { return obj.GetServerUrl(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            // Written through the engine's IndexOfServerUrl and read through GetServerUrl; no
            // validation of the URL happens here.
            set { try { obj.IndexOfServerUrl(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Optional filter for use when retrieving a batch summary.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Optional filter for use when retrieving a batch summary.")]
        [DefaultValue("")]
        public string SummaryBeginDate {
            // Kept in the engine's ExtDataText and passed through unchanged, with no date parsing
            // here.
            get { try { return obj.GetExtDataText(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetExtDataText(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// Optional filter for use when retrieving a batch summary.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("Optional filter for use when retrieving a batch summary.")]
        [DefaultValue("")]
        public string SummaryEndDate {
            // Kept in the engine's SummaryText and passed through unchanged, with no date parsing
            // here.
            get { try { return obj.GetSummaryText(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetSummaryText(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// A timeout for the component.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("A timeout for the component.")]
        [DefaultValue(60)]
        public int Timeout {
            // Read through the ITimeoutSettings view of the engine and written through SetTimeout;
            // the value is passed on with no range check in this wrapper.
            get { try { return ((ITimeoutSettings)obj).GetTimeout(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetTimeout(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// UserId for authentication with the Global Payments Server .
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("UserId for authentication with the Global Payments Server .")]
        [DefaultValue("")]
        public string UserId {
            // Read from the engine's GetResultBuffer and written with IndexOfResult.
            get { try { return obj.GetResultBuffer(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.IndexOfResult(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
        /// <summary>
        /// The merchant's RP/Vendor number.
        /// </summary>
        [Browsable(true)]
        [Category("GlobalBatchMgr")]
        [Description("The merchant's RP/Vendor number.")]
        [DefaultValue("")]
        public string VendorNumber {
            // Kept in the engine's BatchNumber value and passed through unchanged.
            get { try { return obj.GetBatchNumber(); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
            set { try { obj.SetBatchNumber(value); } catch (EngineException e) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(e); } }
        }
/***********************************
Globalbatchmgr methods.
***********************************/
        /// <summary>
        /// Gets information about the current batch.
        /// </summary>
        
        public void BatchInquiry() {
            // The runtime key check runs before any engine call; once it returns normally rtk_pass
            // is set, so later calls on this instance skip it.
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Engine failures surface as the component exception wrapping the original
            // EngineException.
            try { obj.InquireBatch(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// This method forces the Capture of transactions in the current batch. 
        /// </summary>
        
        public void CaptureAll() {
            // Same license check and error wrapping as BatchInquiry, delegating to the engine's
            // CaptureAllTransactions.
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            try { obj.CaptureAllTransactions(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// Tests connectivity to the Global Payments server.
        /// </summary>
        
        public void CheckConnection() {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Delegates to the engine's CheckStatus after the license check.
            try { obj.CheckStatus(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// Verifies that the credentials for the merchant are set up correctly.
        /// </summary>
        
        public void CheckSetup() {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Delegates to the engine's StartBatch after the license check.
            try { obj.StartBatch(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }

        /// <summary>
        /// Sets or retrieves a configuration setting.
        /// </summary>
        
        public string Config(string configurationString) {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Only an exact, case-sensitive "NodeID" is answered from ConfigDefaults without
            // reaching the engine; every other string goes to the engine's Config, and the license
            // check still runs first in both cases.
            if (configurationString == "NodeID") return ConfigDefaults.GetNodeId();
            try { return ((IEngineAccess)obj).Config(configurationString); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// Gets the summary for a batch.
        /// </summary>
        
        public void GetBatchSummary() {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            try { obj.UnsupportedBatchSummary(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// Closes the connection to the Global Payments Server .
        /// </summary>
        /// <remarks>
        /// <para>This method interrupts the current action.</para>
        /// </remarks>
        
        public void Interrupt() {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Reached through the engine's IInterruptible interface; the license check still runs
            // first, so an unlicensed instance cannot be interrupted without passing it.
            try { ((IInterruptible)obj).Interrupt(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }


        /// <summary>
        /// Resets the component to its initial values.
        /// </summary>
        
        public void Reset() {
            if (!rtk_pass){ LicenseHelper.ValidateRuntimeKey(40, typeof(Globalbatchmgr), rtk); rtk_pass = true; }
            // Reset happens entirely in the engine; nothing this wrapper holds itself, such as
            // rtk, InvokeThrough or event subscriptions, is cleared.
            try { obj.Reset(); }
            catch (EngineException ex) { throw new nsoftware.InPayDirect.InPayDirectGlobalbatchmgrException(ex); }
        }
    } // end Globalbatchmgr class
} // end namespace
