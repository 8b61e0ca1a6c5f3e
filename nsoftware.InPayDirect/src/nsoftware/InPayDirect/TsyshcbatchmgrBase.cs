/*
 * Wraps a BatchReportRequest engine in a Windows Forms component that exposes batch settings,
 * certificates and results as designer properties, and exposes CloseBatch, GetDetails and
 * GetSummary as methods. Each property and method forwards to the single engine field obj, which
 * the constructor creates, and rethrows any EngineException as an InPayDirect exception. The
 * public Fire methods raise the three events, running handlers either directly or through the
 * InvokeThrough control, and they hand handler exceptions to obj.ReportError. Licensing is settled
 * in the constructor through the nested LicenseProvider, and each public method checks the runtime
 * key once before its first engine call.
 */
using System;
using System.Data;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	/// <summary>
    ///   The event args class for the SSLServerAuthentication event of Tsyshcbatchmgr.
	/// </summary>
	public class TsyshcbatchmgrSSLServerAuthenticationEventArgs : EventArgs {

		/// <summary>
		/// Set by FireSSLServerAuthentication from obj.GetCharset(); CertEncoded uses it to turn
		/// the raw certificate bytes into text.
		/// </summary>
		internal string Charset = null;
		public byte[] CertEncodedB { get { return _CertEncodedB; } }
		internal byte[] _CertEncodedB = null;

		/// <summary>
		/// Decodes CertEncodedB again on every read, so changing Charset changes the result; there
		/// is no cached string.
		/// </summary>
		public string CertEncoded { get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
		public string CertSubject { get { return _CertSubject; } }
		internal string _CertSubject = null;

		public string CertIssuer { get { return _CertIssuer; } }
		internal string _CertIssuer = null;

		public string Status { get { return _Status; } }
		internal string _Status = null;

		/// <summary>
		/// This is the only member a handler can write. FireSSLServerAuthentication seeds it from
		/// the caller's flag and copies it back afterwards, so setting it to true reports
		/// acceptance of the server certificate.
		/// </summary>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		internal bool _Accept = false;


		public TsyshcbatchmgrSSLServerAuthenticationEventArgs() {}
	}

	/// <summary>
    ///   The event args class for the SSLStatus event of Tsyshcbatchmgr.
	/// </summary>
	public class TsyshcbatchmgrSSLStatusEventArgs : EventArgs {

		internal static int[] statusCodes;

		internal string Charset = null;
		public string Message { get { return _Message; } }
		internal string _Message = null;


		public TsyshcbatchmgrSSLStatusEventArgs() {}
	}

	// --- licensing related code START ---
	#region LicenseProvider
	internal sealed class TsyshcbatchmgrExtraValues : LicenseProvider {
		/// <summary>
		/// Returns null when there is no context. At runtime it uses a saved key if one exists.
		/// Otherwise, at runtime and at design time alike, it derives a key with LicenseHelper and
		/// saves it into the context, then returns an empty LicenseData.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			int outcome = 0;
			License licenseToReturn = null;
			String runtimeLicense = null;

			if (null == context)
				return null;

			// Only runtime usage consults the saved key; design-time usage always goes on to
			// derive a fresh key.
			if (context.UsageMode == LicenseUsageMode.Runtime) {
				try {
					// Security and URI format errors from the license context are ignored, which
					// leaves runtimeLicense null so the derivation path below runs.
					runtimeLicense = context.GetSavedLicenseKey(type, null);
				} catch (System.Security.SecurityException) {
				} catch (System.UriFormatException) {
				}
				if (null != runtimeLicense) {
					// The key is stored as bytes in the system default encoding with a trailing
					// NUL appended, so a key "K" becomes the bytes of "K" followed by 0.
					licenseToReturn = new LicenseData(System.Text.Encoding.Default.GetBytes(runtimeLicense + "\0"));
          // Assumes instance is a non-null Tsyshcbatchmgr; any other instance makes the cast or
          // the assignment throw. The saved key becomes the component's RuntimeLicense, which its
          // methods validate later.
          Tsyshcbatchmgr component = (Tsyshcbatchmgr)instance;
					component.RuntimeLicense = runtimeLicense;
				}

				if (null != licenseToReturn) {
					return licenseToReturn;
				}
			}

			if (null == licenseToReturn) {
				try {
          // Any failure while deriving the key is swallowed. In that case nothing is saved and the
          // method still returns an empty LicenseData.
          runtimeLicense = LicenseHelper.GetRuntimeKey(76, type, ref outcome);
        } catch (Exception) {
        }
				if (null != runtimeLicense) {
					context.SetSavedLicenseKey(type, runtimeLicense);
				}
			}

      return new LicenseData(null);
		}
	}
	#endregion
	// --- licensing related code END ---

	/// <summary>
    ///   The Tsyshcbatchmgr component.
	/// </summary>
	[LicenseProvider(typeof(TsyshcbatchmgrExtraValues))]
	[DefaultEvent("OnSSLStatus")]
	public class Tsyshcbatchmgr : Component, ErrorNotifier2, IConfigurable {

    #region Event Handler Delegates

    public delegate void OnErrorHandler(object sender, TsyshcbatchmgrErrorEventArgs e);
    public delegate void OnSSLServerAuthenticationHandler(object sender, TsyshcbatchmgrSSLServerAuthenticationEventArgs e);
    public delegate void OnSSLStatusHandler(object sender, TsyshcbatchmgrSSLStatusEventArgs e);

    #endregion

    #region Properties

    #region RuntimeLicense

    #region RuntimeLicense implementation

    /// <summary>
    /// Shared by all instances as the key passed to LicenseManager.LockContext and UnlockContext
    /// during the web-context validation in the constructor.
    /// </summary>
    static private readonly object licenseManagerLock = new object();

    #endregion

    /// <summary>
    ///   Runtime license key (derived automatically from the development license).
    /// </summary>
    [Description("Runtime license key (derived automatically from the development license).")]
    [Browsable(false)]
    [DefaultValue("")]
    [Category("TSYSHCBatchMgr")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public string RuntimeLicense {
      // Derives the key lazily on the first read while rtk is empty and caches the result in rtk.
      // If derivation throws or yields null, the getter returns "" and tries again on the next
      // read.
      get {
        if (null == rtk || rtk.Length <= 0) {
          try {
            int outcome = 0;
            rtk = LicenseHelper.GetRuntimeKey(76, typeof(Tsyshcbatchmgr), ref outcome);
          }
          catch (Exception) {
          }
          return (null == rtk) ? "" : rtk;
        }
        return rtk;
      }
      set {
        // Null and empty values are ignored, so assigning "" keeps the current key. The value "-"
        // clears the key, and the next read derives it again.
        if (null != value && value.Length > 0) rtk = value;
        if (value == "-") rtk = null;
      }
    }
    #endregion

    #region About
    /// <summary>
    ///   Information about the component. Click to visit the product web page.
    /// </summary>
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
    [ParenthesizePropertyName(true)]
    [Editor(typeof(AboutTsyshcbatchmgrTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Description("Information about the component. Click to visit the product web page.")]
    public string About {
      // Returns a fixed text, and the empty setter discards assignments so the designer can still
      // show the property as editable.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }
    #endregion

    #region TsyshcbenefitEvents

    /// <summary>
    ///   Information about errors during data delivery.
    /// </summary>
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError;

    /// <summary>
    ///   Fired after the server presents its certificate to the client.
    /// </summary>
    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

    /// <summary>
    ///   Shows the progress of the secure connection.
    /// </summary>
    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus;

    #endregion

    #region Event Invocation Methods

    /// <summary>
    ///   If set to a valid Control, all event calls are synchronized through it.
    /// </summary>
    [DefaultValue(null)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    [Browsable(true)]
    public Control InvokeThrough {
      // When this is null, or when its InvokeRequired is false, handlers run on the thread that
      // called the Fire method.
      get { return invoker; }
      set { invoker = value; }
    }
    private Control invoker;

    /// <summary>
    /// Builds the args with the engine's charset and runs OnError. If InvokeThrough needs
    /// marshalling, it holds syncObj while it polls the BeginInvoke result, calling
    /// ThreadWaiter.Wait between checks. A handler exception is wrapped with code -1 and passed
    /// only to obj.ReportError, so a throwing error handler does not raise OnError again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <summary>This method raises the <see cref='OnError'/> event.</summary>
    public void FireError(int errorCode, string description) {
      if (OnError != null) {
        TsyshcbatchmgrErrorEventArgs e = new TsyshcbatchmgrErrorEventArgs();
        e.Charset = obj.GetCharset();
        e._ErrorCode = errorCode;
        e._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            IAsyncResult ar;
            lock(syncObj) {
              ar = invoker.BeginInvoke(OnError, new object[]{this, e});
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          }
          else
            OnError(this, e);
        }
        catch (Exception ex) {
          // Prefixes the handler's message, so a handler that throws "boom" is reported as
          // "External application error: boom" with code -1.
          EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
          obj.ReportError(_ex);
        }
      }
    }

    /// <summary>
    /// accept acts as a one-element in/out flag: element 0 seeds e.Accept and receives its final
    /// value. A null or empty array throws before the handler is called, because the read happens
    /// outside the try.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <summary>This method raises the <see cref='OnSSLServerAuthentication'/> event.</summary>
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
      if (OnSSLServerAuthentication != null) {
        TsyshcbatchmgrSSLServerAuthenticationEventArgs e = new TsyshcbatchmgrSSLServerAuthenticationEventArgs();
        e.Charset = obj.GetCharset();
        e._CertEncodedB = certEncoded;
        e._CertSubject = certSubject;
        e._CertIssuer = certIssuer;
        e._Status = status;
        e._Accept = accept[0];
        try {
          if (invoker != null && invoker.InvokeRequired) {
            IAsyncResult ar;
            lock(syncObj) {
              ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[]{this, e});
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSLServerAuthentication(this, e);
        }
        catch (Exception ex) {
          // If the handler throws, OnError is invoked directly on the current thread, bypassing
          // InvokeThrough, and then the error is reported to the engine.
          EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
          if (OnError != null) {
            TsyshcbatchmgrErrorEventArgs _e = new TsyshcbatchmgrErrorEventArgs();
            _e._ErrorCode = _ex.GetCode();
            _e._Description = _ex.GetDescription();
            OnError(this, _e);
          }
          obj.ReportError(_ex);
        }
        // This runs even after a handler exception, so any change to Accept made before the throw
        // still reaches the caller.
        accept[0] = e._Accept;
      }
    }

    /// <summary>
    /// Same dispatch and error handling as FireSSLServerAuthentication, with only the message
    /// passed to the handler.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <summary>This method raises the <see cref='OnSSLStatus'/> event.</summary>
    public void FireSSLStatus(string message) {
      if (OnSSLStatus != null) {
        TsyshcbatchmgrSSLStatusEventArgs e = new TsyshcbatchmgrSSLStatusEventArgs();
        e.Charset = obj.GetCharset();
        e._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            IAsyncResult ar;
            lock(syncObj) {
              ar = invoker.BeginInvoke(OnSSLStatus, new object[]{this, e});
              while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSLStatus(this, e);
        }
        catch (Exception ex) {
          EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
          if (OnError != null) {
            TsyshcbatchmgrErrorEventArgs _e = new TsyshcbatchmgrErrorEventArgs();
            _e._ErrorCode = _ex.GetCode();
            _e._Description = _ex.GetDescription();
            OnError(this, _e);
          }
          obj.ReportError(_ex);
        }
      }
    }

    #endregion

    /// <summary>
    ///   Synchronizes access to this component.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [Browsable(false)]
    public object SyncRoot { get { return ((IEngineAccess)obj).GetSyncRoot(); } set { obj.SetSyncRoot(value); } }

    /// <summary>
    ///   A collection of basic transaction details within a batch.
    /// </summary>
    [Browsable(true)]
    [Description("A collection of basic transaction details within a batch.")]
    [Category("TSYSHCBatchMgr")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public TSYSHCBatchDetailResultList DetailResults {
      // Each read builds a new list over obj.Entries(), so no list object is kept between reads.
      get {
        try { return new TSYSHCBatchDetailResultList(obj.Entries(), true); }
        catch(EngineException _ex) {
          throw new InPayDirectException(_ex);
        }
      }
    }

    /// <summary>
    ///   Contains the response to a batch request.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Category("TSYSHCBatchMgr")]
    [ReadOnly(true)]
    [Description("Contains the response to a batch request.")]
    public TSYSHCBatchMgrResponse Response {
      // Returns null when the engine has no summary; otherwise it wraps the summary in a new
      // TSYSHCBatchMgrResponse on every read.
      get {
        try {
          AccountSummary ret = obj.Summary();
          return (ret != null) ? new TSYSHCBatchMgrResponse(ret) : null;
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    /// Returning false keeps the read-only response out of designer-generated code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    #pragma warning disable 1591
    private bool ShouldSerializeResponse() { return false; }
    #pragma warning restore 1591

    /// <summary>
    ///   Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
    /// </summary>
    [Category("TSYSHCBatchMgr")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    public Certificate SSLAcceptServerCert {
      // Each read wraps the engine's certificate data in a new Certificate, or returns null when
      // none is set.
      get {
        try {
          CertificateData ret = obj.GetSSLAcceptServerCert();
          return (ret != null) ? new Certificate(ret) : null;
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      // Assigning null passes null to the engine; otherwise the underlying CertificateData is
      // unwrapped and stored there.
      set {
        try {
          obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : null);
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    /// Writes the property into designer code only when a certificate is set; this calls the
    /// getter, so it can throw like the getter does.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    #pragma warning disable 1591
    private bool ShouldSerializeSSLAcceptServerCert() { return !(SSLAcceptServerCert == null); }
    #pragma warning restore 1591

    /// <summary>
    ///   The certificate to be used during SSL negotiation.
    /// </summary>
    [Description("The certificate to be used during SSL negotiation.")]
    [Browsable(true)]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("TSYSHCBatchMgr")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Certificate SSLCert {
      get {
        try {
          CertificateData ret = obj.GetSSLCert();
          return (ret != null) ? new Certificate(ret) : null;
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try {
          obj.SetSSLCert((value != null) ? value.Unwrap() : null);
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    #pragma warning disable 1591
    private bool ShouldSerializeSSLCert() { return !(SSLCert == null); }
    #pragma warning restore 1591

    /// <summary>
    ///   The server certificate for the last established connection.
    /// </summary>
    [Category("TSYSHCBatchMgr")]
    [Description("The server certificate for the last established connection.")]
    [ReadOnly(true)]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Certificate SSLServerCert {
      get {
        try {
          CertificateData ret = obj.GetSSLServerCert();
          return (ret != null) ? new Certificate(ret) : null;
        }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    /// The server certificate comes from the last connection, so it is never written into designer
    /// code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    #pragma warning disable 1591
    private bool ShouldSerializeSSLServerCert() { return false; }
    #pragma warning restore 1591

    /// <summary>
    ///   A collection of summary details about a batch.
    /// </summary>
    [Description("A collection of summary details about a batch.")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("TSYSHCBatchMgr")]
    public TSYSHCBatchSummaryResultList SummaryResults {
      // Built from obj.EncodeTimestamp() on every read.
      get {
        try { return new TSYSHCBatchSummaryResultList(obj.EncodeTimestamp(), true); }
        catch(EngineException _ex) {
          throw new InPayDirectException(_ex);
        }
      }
    }
    /// <summary>
    ///   The batch number to close or retrieve details about.
    /// </summary>
    [Description("The batch number to close or retrieve details about.")]
    [Category("TSYSHCBatchMgr")]
    [Browsable(true)]
    [DefaultValue(0)]
    public int BatchNumber {
      // Backed by obj.RequestedCount() and obj.SetRequestedCount(). The DefaultValue of 0 matches
      // the value the constructor stores, so an unchanged value is left out of designer code.
      get {
        try { return obj.RequestedCount(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try { obj.SetRequestedCount(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   The unique GenKey value used to identify a POS device.
    /// </summary>
    [Category("TSYSHCBatchMgr")]
    [Description("The unique GenKey value used to identify a POS device.")]
    [DefaultValue("")]
    [Browsable(true)]
    public string GenKey {
      // Reads come from obj.GetMerchantId() and writes go through obj.SetMerchantId().
      get {
        try { return obj.GetMerchantId(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try { obj.SetMerchantId(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   The unique ID that associates the POS device with the merchant account.
    /// </summary>
    [Description("The unique ID that associates the POS device with the merchant account.")]
    [Browsable(true)]
    [DefaultValue("")]
    [Category("TSYSHCBatchMgr")]
    public string MerchantId {
      // Reads come from obj.GetUserName() and writes go through obj.SetUserName().
      get {
        try { return obj.GetUserName(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try { obj.SetUserName(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   The number of transactions that will not be captured in the current batch.
    /// </summary>
    [Browsable(true)]
    [Category("TSYSHCBatchMgr")]
    [Description("The number of transactions that will not be captured in the current batch.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(0)]
    [ReadOnly(true)]
    public int PendingTransactionCount {
      get {
        // A read-only value taken from obj.TotalPages().
        try { return obj.TotalPages(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   The retrieval reference number (RRN) used to identify a transaction.
    /// </summary>
    [Browsable(true)]
    [Description("The retrieval reference number (RRN) used to identify a transaction.")]
    [DefaultValue("")]
    [Category("TSYSHCBatchMgr")]
    public string RetrievalNumber {
      // Reads come from obj.HeaderData() while writes go through obj.SetRawResponse(), so the
      // getter and setter use different engine members.
      get {
        try { return obj.HeaderData(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try { obj.SetRawResponse(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   The Routing ID assigned to the merchant by TSYS.
    /// </summary>
    [Browsable(true)]
    [DefaultValue("")]
    [Category("TSYSHCBatchMgr")]
    [Description("The Routing ID assigned to the merchant by TSYS.")]
    public string RoutingId {
      get {
        try { return obj.GetRoutingId(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        // Writes go through obj.a and reads through obj.GetRoutingId().
        try { obj.a(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    /// <summary>
    ///   A timeout for the component.
    /// </summary>
    [Browsable(true)]
    [DefaultValue(30)]
    [Category("TSYSHCBatchMgr")]
    [Description("A timeout for the component.")]
    public int Timeout {
      get {
        // Reads go through the ITimeoutSettings view of obj. The DefaultValue of 30 matches the
        // constructor's obj.SetTimeout(30).
        try { return ((ITimeoutSettings)obj).D(); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
      set {
        try { obj.SetTimeout(value); }
        catch(EngineException _ex) {
          throw new InPayDirectTsyshcbatchmgrException(_ex);
        }
      }
    }
    #endregion
    #region Methods

    /// <summary>
    ///   Closes a batch.
    /// </summary>
    public void CloseBatch() {
      // rtk_pass is set only after ValidateRuntimeKey returns without throwing, so a failed check
      // repeats on the next call. The same guard opens every method in this region.
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
        rtk_pass = true;
      }
      try { obj.SendReportOpen(); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    /// <summary>
    ///   Set or retrieve a configuration setting (Advanced Use Only).
    /// </summary>
    public string Config(string configurationString) {
    if (!rtk_pass) {
      LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
      rtk_pass = true;
    }
    // An exact, case-sensitive match on "NodeID" is answered from ConfigDefaults without
    // consulting the engine; "nodeid" goes to the engine instead.
    if (configurationString == "NodeID") {
      return ConfigDefaults.GetNodeId();
    }
      try { return ((IEngineAccess)obj).Config(configurationString); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    /// <summary>
    ///   Retrieves detailed information about a batch.
    /// </summary>
    public void GetDetails() {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
        rtk_pass = true;
      }
      // GetDetails sends obj.SendReportCommit() and GetSummary sends obj.SendReportQuery();
      // results are read afterwards through DetailResults, SummaryResults and Response.
      try { obj.SendReportCommit(); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    /// <summary>
    ///   Retrieves summary information about a batch.
    /// </summary>
    public void GetSummary() {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
        rtk_pass = true;
      }
      try { obj.SendReportQuery(); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    /// <summary>
    ///   Interrupts the current method.
    /// </summary>
    public void Interrupt() {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
        rtk_pass = true;
      }
      try { obj.Interrupt(); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    /// <summary>
    ///   Reset the component.
    /// </summary>
    public void Reset() {
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
        rtk_pass = true;
      }
      try { obj.Reset(); }
      catch(EngineException _ex) {
        throw new InPayDirectTsyshcbatchmgrException(_ex);
      }
    }

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// All constructors funnel into the two-argument one; a null container means the component is
    /// not added to any container, and a null key means the LicenseManager paths are used.
    /// </summary>
    public Tsyshcbatchmgr() : this(null, null){}
    public Tsyshcbatchmgr(string rtk) : this(null, rtk){}
    public Tsyshcbatchmgr(IContainer container) : this(container, null){}

    private bool rtk_pass = false;
    /// <summary>
    /// obj must exist before any property, method or Fire method is used, since they all
    /// dereference it. The defaults written here match the properties' DefaultValue attributes. An
    /// EngineException during this setup is swallowed, and license checks still follow.
    /// </summary>
    public Tsyshcbatchmgr(IContainer container, string rtk) {
      if (container != null) {
        container.Add(this);
      }
      try {
        this.syncObj = new Object();

        obj = new BatchReportRequest(this, syncObj);

        obj.SetRequestedCount(0);
        obj.SetMerchantId("");
        obj.SetUserName("");
        obj.SetRawResponse("");
        obj.a("");
        obj.SetTimeout(30);
      }
      catch(EngineException) {}
      // A key passed in explicitly is validated at once and throws on failure. The web-context
      // path swallows validation errors, leaving rtk_pass false so the first method call validates
      // instead.
      if (IEngineAccess.IsLicenseVerified()) {
          rtk_pass = true;
      } else {
          if (rtk != null) {
            this.rtk = rtk;
            LicenseHelper.ValidateRuntimeKey(76, typeof(Tsyshcbatchmgr), rtk);
            rtk_pass = true;
          } else if ((GetHttpContext() != null) && (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
            // Temporarily swaps in a RuntimeLicenseContext and locks it, then restores the
            // previous context in finally so other components see the original context even if
            // validation throws.
            lock(typeof(LicenseManager)) {
              LicenseContext licenseContext = LicenseManager.CurrentContext;
              try {
                LicenseManager.CurrentContext = new RuntimeLicenseContext();
                LicenseManager.LockContext(licenseManagerLock);
                LicenseManager.Validate(typeof(Tsyshcbatchmgr), (object)this);
              } catch (Exception) {
              } finally {
                LicenseManager.UnlockContext(licenseManagerLock);
                LicenseManager.CurrentContext = licenseContext;
              }
            }
          } else {
            // The License returned here is kept in lob so that MyDispose can release it.
            lob = LicenseManager.Validate(typeof(Tsyshcbatchmgr), (object)this);
          }
      }
    }
    static object httpCtx = null;

    /// <summary>
    /// Disposes and clears lob so a second call skips it, and then disposes the engine.
    /// </summary>
    private void MyDispose() {
       if(lob !=null) {
         lob.Dispose();
         lob=null;
       }
      if (obj != null)
        obj.Dispose();
    }

    /// <summary>
    /// Prefers the static httpCtx and falls back to GetHttpContextBase; any exception yields null,
    /// which routes the constructor to plain LicenseManager validation.
    /// </summary>
    static private object GetHttpContext() {
      try {
        return httpCtx ?? GetHttpContextBase();
      } catch {
        return null;
      }
    }

    static private object GetHttpContextBase() {
      return null;
    }

    /// <summary>
    /// MyDispose runs inside try so that base.Dispose runs even if releasing the license or the
    /// engine throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      } finally {
        base.Dispose(disposing);
      }
    }
    #endregion

    #region Internal Implementation
    /// <summary>
    /// The single engine instance. It is created in the constructor with this component and
    /// syncObj, and every property, method and Fire call goes through it.
    /// </summary>
    private BatchReportRequest obj;
    /// <summary>
    /// The same object is handed to the engine and locked by the Fire methods while they wait for
    /// InvokeThrough dispatch.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// The runtime key, set by the constructor argument or by RuntimeLicense; it is passed to each
    /// lazy ValidateRuntimeKey call.
    /// </summary>
    private String rtk;
    private License lob = null; // license object for the developer runtime license

    #endregion

  }

}
