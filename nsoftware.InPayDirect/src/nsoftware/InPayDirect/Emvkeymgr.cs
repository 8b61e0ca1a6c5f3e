/*
 * Wraps an engine object of type ComponentCore in a designer-friendly Component that downloads and
 * reports EMV public key information. Properties forward to engine getters and setters and turn
 * each EngineException into a wrapper exception. The constructor seeds engine defaults and then
 * runs a license check, and the public methods repeat that check lazily until it passes once. The
 * engine is created with this component and a shared sync object. The public but editor-hidden
 * Fire methods raise the events, optionally marshalled to the InvokeThrough control's thread.
 * Exceptions from handlers go to OnError and to the engine's ReportError.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PaymentGateway;
#endregion

namespace nsoftware.InPayDirect {
  [DefaultEvent("OnStatus")]
  [LicenseProvider(typeof(EmvkeymgrExtraValues))]
  public class Emvkeymgr : Component, IEmvKeyManager, IConfigurable
  {

    #region Helper classes

    /// <summary>
    /// Shared by every instance as the token for LicenseManager.LockContext and UnlockContext;
    /// UnlockContext must get the same object that locked the context, so the two calls always pass
    /// this one field.
    /// </summary>
    private static readonly object licenseManagerLock = new object();

    #endregion

    #region Events

    /// <summary>
    /// Every event uses its own delegate type taking the component as sender and a typed args
    /// object; handlers run on the thread that calls the matching Fire method unless InvokeThrough
    /// names a control that needs invoking.
    /// </summary>
    public delegate void OnConnectedHandler (object sender, EmvkeymgrConnectedEventArgs e);
    [Description("Fired immediately after a connection completes (or fails).")]
    public event OnConnectedHandler OnConnected;

    public delegate void OnDataPacketInHandler (object sender, EmvkeymgrDataPacketInEventArgs e);
    [Description("Fired when receiving a data packet from the transaction server.")]
    public event OnDataPacketInHandler OnDataPacketIn;

    public delegate void OnDataPacketOutHandler (object sender, EmvkeymgrDataPacketOutEventArgs e);
    [Description("Fired when sending a data packet to the transaction server.")]
    public event OnDataPacketOutHandler OnDataPacketOut;

    public delegate void OnDisconnectedHandler (object sender, EmvkeymgrDisconnectedEventArgs e);
    [Description("Fired when a connection is closed.")]
    public event OnDisconnectedHandler OnDisconnected;

    public delegate void OnErrorHandler (object sender, EmvkeymgrErrorEventArgs e);
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError;

    /// <summary>
    /// The only event whose args carry a value back: FireSSLServerAuthentication copies the
    /// handler's final Accept into the caller's one-element array.
    /// </summary>
    public delegate void OnSSLServerAuthenticationHandler (object sender, EmvkeymgrSSLServerAuthenticationEventArgs e);
    [Description("Fired after the server presents its certificate to the client.")]
    public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

    public delegate void OnSSLStatusHandler (object sender, EmvkeymgrSSLStatusEventArgs e);
    [Description("Shows the progress of the secure connection.")]
    public event OnSSLStatusHandler OnSSLStatus;

    public delegate void OnStatusHandler (object sender, EmvkeymgrStatusEventArgs e);
    [Description("Shows the progress of the FDMS/Datawire connection.")]
    public event OnStatusHandler OnStatus;

    #endregion

    #region Runtime License

    /// <summary>
    /// Runtime key as last set or derived; null or empty means the RuntimeLicense getter will try
    /// to derive it again on its next read.
    /// </summary>
    private string _rtk;
    /// <summary>
    /// Becomes true after the constructor or the first public method call gets through license
    /// validation; each public method checks it before touching the engine.
    /// </summary>
    private bool _rtk_pass;

    [Browsable(false)]
    [Category("EMVKeyMgr")]
    [DefaultValue("")]
    [Description("Runtime license key (derived automatically from the development license).")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public string RuntimeLicense {
      get {
        // Derivation runs only while the key is null or empty, and any exception is swallowed, so
        // the getter never throws and returns "" when derivation failed.
        if ((_rtk == null) || (_rtk.Length <= 0)) try {
          int _retVal = 0;
          // The ref result code is written by LicenseHelper but not read afterwards.
          _rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(35, typeof(Emvkeymgr), ref _retVal);
        }
        catch (Exception) { }
        return _rtk == null ? "" : _rtk;
      }
      set {
        // Null and empty values are ignored, so they cannot clear the key; "-" passes this test
        // (length 1), is stored, and is then reset to null below, so the next read re-derives the
        // key.
        if ((value != null) && (value.Length > 0)) _rtk = value;
        if (value == "-") _rtk = null;
      }
    }
    #endregion

    #region Dispose

    /// <summary>
    /// MyDispose runs inside try so that base.Dispose still runs, and the component still leaves
    /// its container, even when releasing the license or engine throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      }
      finally {
        base.Dispose(disposing);
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// All four constructors funnel into Construct; passing a key validates it at once instead of
    /// on the first method call.
    /// </summary>
    public Emvkeymgr() {
      this.Construct(null, null);
    }

    public Emvkeymgr(string rtk) {
      this.Construct(null, rtk);
    }

    public Emvkeymgr(System.ComponentModel.IContainer container) {
      this.Construct(container, null);
    }

    public Emvkeymgr(System.ComponentModel.IContainer container, string rtk) {
      this.Construct(container, rtk);
    }

    /// <summary>
    /// Adds the component to its container, creates the sync object and engine, seeds the engine's
    /// defaults, and only then checks the license, so the engine exists even when validation later
    /// throws.
    /// </summary>
    private void Construct(System.ComponentModel.IContainer container, string rtk) {
      _rtk_pass = false;
    
      // Container ownership means disposing the container disposes this component and, through
      // MyDispose, its engine.
      if (container != null) container.Add(this);
      try {
        // This object is given to the engine and is also the lock held by every Fire method while
        // it waits on a marshalled handler.
        syncObj = new object();
        obj = new ComponentCore(this, syncObj);
        ((IMerchantSettings)obj).SetAppId("");
        obj.SetUtcTransactionDate("");
        obj.SetDeviceId("");
        obj.SetGroupId("");
        obj.SetFileCrc("");
        obj.SetFileCreationDate("");
        obj.SetFileSize(0);
        obj.SetTerminalCardCapabilityText("");
        obj.SetTerminalId("");
        obj.SetEmvData("");
        obj.SetReversalReason(0);
        obj.SetSequenceNumber(0);
        obj.SetStan("");
        // The seeded Timeout of 30 and the seeded URL match the DefaultValue attributes on Timeout
        // and URL, which the designer compares against to decide what to serialize, so change both
        // together.
        obj.SetTimeout(30);
        obj.SetTppIdParts("");
        ((FdmsTransaction)obj).ReadTransactionField("");
        obj.SetUrl("https://staging1.datawire.net/sd/");
        obj.SetReferenceNumber("");
      }
      catch (EngineException) { }
           
      // Four ways through: an engine-wide verified license passes at once; an explicit key is
      // stored and validated, any exception leaving the constructor; with an HTTP context at
      // runtime, validation runs under a swapped license context with errors swallowed; otherwise
      // LicenseManager.Validate is kept in _lic and throws on failure.
      if (IEngineAccess.IsLicenseVerified()) {
        _rtk_pass = true;
      }
      else if (rtk != null) {
        this._rtk = rtk;
        // _rtk_pass is set only if this call returns normally.
        LicenseHelper.ValidateRuntimeKey(35, typeof(Emvkeymgr), rtk);
        _rtk_pass = true;
      }
      else  if ((GetHttpContext() != null) && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
        lock (typeof(LicenseManager)) {
          // Locking on typeof(LicenseManager) keeps two threads from swapping the process-wide
          // license context at once; the old context is saved so it can be restored.
          LicenseContext currentContext = LicenseManager.CurrentContext;
          try {
            LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            LicenseManager.LockContext(licenseManagerLock);
            LicenseManager.Validate(typeof(Emvkeymgr), this);
          }
          catch (Exception) {
          }
          finally {
            LicenseManager.UnlockContext(licenseManagerLock);
            // Unlock must come first because LicenseManager refuses to change CurrentContext while
            // the context is locked.
            LicenseManager.CurrentContext = currentContext;
          }
        }
      else
        _lic = LicenseManager.Validate(typeof(Emvkeymgr), this);
    }

    /// <summary>
    /// The license is disposed and nulled so a second disposal skips it; obj is kept, so a second
    /// Dispose calls obj.Dispose again.
    /// </summary>
    private void MyDispose() {
      if (_lic != null) {
        _lic.Dispose();
        _lic = null;
      }
      if (obj != null) obj.Dispose();
    }

    #endregion

    #region Public Properties

    [DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
    [Description("Information about the component. Click to visit the product web page.")]
    [Editor(typeof(AboutEmvkeymgrTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ParenthesizePropertyName(true)]
    public string About {
      // The setter discards any value, so About always reads this fixed build string.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }

    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    [Browsable(true)]
    [DefaultValue(null)]
    public Control InvokeThrough {
      // Stored only in the invoker field; the Fire methods read it on each event to choose between
      // a direct and a marshalled call.
      get { return invoker; }
      set { invoker = value; }
    }

    [Browsable(false)]
    [Description("A collection of public key details.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("EMVKeyMgr")]
    public KeyDetailsList KeyDetails {
      get {
        try {
          // Each read builds a new KeyDetailsList over the engine's CA keys; unlike the other
          // properties, engine errors here surface as InPayDirectException.
          return new KeyDetailsList(obj.GetCaKeys(), false);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SyncRoot {
      // Forwards to the engine; the Fire methods lock the syncObj field directly, so setting
      // SyncRoot does not change the object they lock.
      get { return ((IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }
      /// 
      /// <summary>
      /// Helper method to determine if Proxy property should be serialized by the
      /// Visual Studio designer.</summary>
      /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeProxy() {
      // Follows the designer's ShouldSerialize naming rule: Proxy is written to designer code only
      // when non-null; it calls the getter, so an engine error during design surfaces here as
      // InPayDirectEmvkeymgrException.
      return (this.Proxy == null) ? false : true;
    }

    [Description("A set of properties related to proxy access.")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("EMVKeyMgr")]
    public nsoftware.InPayDirect.Proxy Proxy {
      get {
        try {
          PaymentGateway.ProxyData retVal = obj.GetProxy();
          // A null engine value maps to null; otherwise each read wraps the engine data in a new
          // Proxy object.
          return retVal == null ? null : new Proxy(retVal);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          // Assigning null passes null to the engine; any other value is handed over through
          // Unwrap.
          obj.SetProxy(value == null ? null : value.Unwrap());
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

      /// 
      /// <summary>
      /// Helper method to determine if SSLAcceptServerCert property should be serialized by the
      /// Visual Studio designer.</summary>
      /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLAcceptServerCert() {
      // Serialized only when the engine currently holds a certificate to accept.
      return (this.SSLAcceptServerCert == null) ? false : true;
    }

    [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Category("EMVKeyMgr")]
    public Certificate SSLAcceptServerCert {
      get {
        try {
          CertificateData retVal = obj.GetSSLAcceptServerCert();
          // Each read wraps the engine's certificate data in a new Certificate, or returns null
          // when the engine has none.
          return retVal == null ? null : new Certificate(retVal);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

      /// 
      /// <summary>
      /// Helper method to determine if SSLCert property should be serialized by the
      /// Visual Studio designer.</summary>
      /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLCert() {
      // Same rule as for SSLAcceptServerCert: serialized only when a client certificate is set.
      return (this.SSLCert == null) ? false : true;
    }

    [Description("The certificate to be used during SSL negotiation.")]
    [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Category("EMVKeyMgr")]
    public Certificate SSLCert {
      get {
        try {
          CertificateData retVal = obj.GetSSLCert();
          return retVal == null ? null : new Certificate(retVal);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetSSLCert(value == null ? null : value.Unwrap());
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

      /// 
      /// <summary>
      /// Helper method to determine if SSLServerCert property should be serialized by the
      /// Visual Studio designer.</summary>
      /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSSLServerCert() {
      // Never serialized, because this certificate only describes a past connection and has no
      // setter.
      return false;
    }

    [Description("The server certificate for the last established connection.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    [Category("EMVKeyMgr")]
    [ReadOnly(true)]
    public Certificate SSLServerCert {
      get {
        try {
          CertificateData retVal = obj.GetSSLServerCert();
          // Read-only: the value comes from the engine and cannot be assigned through this
          // component.
          return retVal == null ? null : new Certificate(retVal);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Identifies the merchant application to the Datawire System.")]
    [DefaultValue("YOUR_APPLICATION_ID")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string ApplicationId {
      get {
        try {
          // Like every property below, only EngineException is converted; any other exception from
          // the engine passes through unchanged.
          return obj.GetAppId();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          ((IMerchantSettings)obj).SetAppId(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Merchant configuration property, assigned by Paymentech.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string ClientNumber {
      get {
        try {
          return obj.GetClientNumber();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetUtcTransactionDate(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Identifies the merchant to the Datawire System.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string DatawireId {
      get {
        try {
          return obj.GetDeviceId();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetDeviceId(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The Id assigned by FDMS to identify the merchant or group of merchants.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string GroupId {
      get {
        try {
          return ((IMerchantSettings)obj).GetGroupId();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetGroupId(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The CRC-16 checksum of the EMV public key.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string KeyFileCRC {
      get {
        try {
          return obj.GetStan();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetFileCrc(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The creation date of the EMV public key.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string KeyFileDate {
      get {
        try {
          return obj.GetBillingAddress();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetFileCreationDate(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The total size of the EMV public key file in bytes.")]
    [DefaultValue(0)]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public int KeyFileSize {
      get {
        try {
          // The size is an int, so the getter returns whatever the engine holds, with no
          // conversion.
          return obj.GetFileSize();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetFileSize(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("A unique Id used to identify the merchant.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string MerchantId {
      get {
        try {
          return obj.GetMerchantNumber();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetTerminalCardCapabilityText(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Used to identify a unique terminal within a merchant location.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string MerchantTerminalNumber {
      get {
        try {
          return ((IMerchantSettings)obj).GetTerminalId();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetTerminalId(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Password for authentication with the NetConnect Server .")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string Password {
      get {
        try {
          return obj.GetEmvData();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetEmvData(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The processing platform.")]
    [DefaultValue(nsoftware.InPayDirect.EmvkeymgrPlatforms.kpFDMSRapidConnect)]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public nsoftware.InPayDirect.EmvkeymgrPlatforms Platform {
      get {
        try {
          // The engine's integer is cast straight to EmvkeymgrPlatforms with no range check, so a
          // number with no matching member still comes back as that raw enum value.
          return (nsoftware.InPayDirect.EmvkeymgrPlatforms)obj.GetIndustryType();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          // The enum is sent to the engine as its underlying int value.
          obj.SetReversalReason((int)value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Sequence number of the transaction.")]
    [DefaultValue(0)]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public int SequenceNumber {
      get {
        try {
          // Stored and returned as given; no range checks are made here.
          return obj.GetSequenceNumber();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetSequenceNumber(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("The merchant assigned System Trace Audit Number(STAN).")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string STAN {
      get {
        try {
          return ((GatewayTransaction)obj).GetStan();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetStan(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("A timeout for the component.")]
    [DefaultValue(30)]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public int Timeout {
      get {
        try {
          // Reads the value back through the ITimeoutSettings interface of the engine; the setter
          // writes it with SetTimeout.
          return ((ITimeoutSettings)obj).D();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetTimeout(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Third Party Processor Identifier assigned by FDMS.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string TPPID {
      get {
        try {
          return obj.GetTppId();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetTppIdParts(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Uniquely identifies the transaction.")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string TransactionNumber {
      get {
        try {
          return ((FdmsTransaction)obj).GetTransactionNumber();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          ((FdmsTransaction)obj).ReadTransactionField(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Whether updated public key information is available.")]
    [DefaultValue(false)]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [ReadOnly(true)]
    public bool UpdateAvailable {
      get {
        try {
          // No backing field and no setter: each read asks the engine again, and the Hidden
          // attribute keeps it out of designer code.
          return obj.SubmitKeyUpdate();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("Location of the server to which requests are sent.")]
    [DefaultValue("https://staging1.datawire.net/sd/")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string URL {
      get {
        try {
          return obj.GetUrl();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          // The value is passed to the engine unchanged; no URL parsing or checks happen in this
          // component.
          obj.SetUrl(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    [Description("UserId for authentication with the NetConnect Server .")]
    [DefaultValue("")]
    [Category("EMVKeyMgr")]
    [Browsable(true)]
    public string UserId {
      get {
        try {
          return obj.GetReferenceNumber();
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      set {
        try {
          obj.SetReferenceNumber(value);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
    }

    #endregion

    #region Events

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireConnected(int statusCode, string description) {
      // Args are built only when a handler is attached; with no subscriber the call does nothing
      // and the engine gets no report.
      EmvkeymgrConnectedEventArgs e_ = null;
      if (OnConnected != null) {
      e_ = new EmvkeymgrConnectedEventArgs();
        // Charset is copied from the engine for every event so handlers can decode text fields
        // consistently.
        e_.Charset = obj.GetCharset();
        e_._StatusCode = statusCode;
        e_._Description = description;
        try {
          // When InvokeThrough is set and this thread is not its UI thread, BeginInvoke queues the
          // handler there and this thread polls IsCompleted, waiting on syncObj between checks,
          // all while holding syncObj.
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnConnected, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              // Control.EndInvoke rethrows any exception the handler threw on the UI thread, so it
              // reaches the catch below on this thread.
              invoker.EndInvoke(res__);
            }
          }
          else {
            // Direct call on the current thread; in a multicast delegate an exception from one
            // handler stops the remaining handlers.
            OnConnected(this, e_);
          }
        }
        catch (Exception ex__) {
          // A handler exception becomes an EngineException with code -1 and an "External
          // application error: " prefix; OnError is then raised directly on this thread, not
          // marshalled, before the engine is told through ReportError.
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            // An exception thrown by this OnError handler is not caught here, so it leaves
            // FireConnected and ReportError is skipped.
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketIn(byte[] dataPacket) {
      EmvkeymgrDataPacketInEventArgs e_ = null;
      if (OnDataPacketIn != null) {
      e_ = new EmvkeymgrDataPacketInEventArgs();
        e_.Charset = obj.GetCharset();
        // The args hold the same array the engine passed in, not a copy.
        e_._DataPacketB = dataPacket;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnDataPacketIn, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnDataPacketIn(this, e_);
          }
        }
        catch (Exception ex__) {
          // Same error path as FireConnected: code -1, a direct OnError call, then ReportError.
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDataPacketOut(byte[] dataPacket) {
      EmvkeymgrDataPacketOutEventArgs e_ = null;
      if (OnDataPacketOut != null) {
      e_ = new EmvkeymgrDataPacketOutEventArgs();
        e_.Charset = obj.GetCharset();
        // As with incoming packets, handlers receive the caller's array itself.
        e_._DataPacketB = dataPacket;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnDataPacketOut, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnDataPacketOut(this, e_);
          }
        }
        catch (Exception ex__) {
          // Handler failures follow the same code -1 path to OnError and ReportError.
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireDisconnected(int statusCode, string description) {
      EmvkeymgrDisconnectedEventArgs e_ = null;
      if (OnDisconnected != null) {
      e_ = new EmvkeymgrDisconnectedEventArgs();
        e_.Charset = obj.GetCharset();
        // Status code and description are passed through as given; the args default to 0 and ""
        // only when built without them.
        e_._StatusCode = statusCode;
        e_._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnDisconnected, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnDisconnected(this, e_);
          }
        }
        catch (Exception ex__) {
          // Same error handling as FireConnected.
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      EmvkeymgrErrorEventArgs e_ = null;
      if (OnError != null) {
      e_ = new EmvkeymgrErrorEventArgs();
        e_.Charset = obj.GetCharset();
        e_._ErrorCode = errorCode;
        e_._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnError, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnError(this, e_);
          }
        }
        catch (Exception ex__) {
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          // A failing OnError handler is only reported to the engine; raising OnError again here
          // would recurse.
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
      EmvkeymgrSSLServerAuthenticationEventArgs e_ = null;
      if (OnSSLServerAuthentication != null) {
      e_ = new EmvkeymgrSSLServerAuthenticationEventArgs();
        e_.Charset = obj.GetCharset();
        e_._CertEncodedB = certEncoded;
        e_._CertSubject = certSubject;
        e_._CertIssuer = certIssuer;
        e_._Status = status;
        // A null or empty accept array throws here, before any handler runs and outside the try
        // below.
        e_._Accept = accept[0];
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnSSLServerAuthentication(this, e_);
          }
        }
        catch (Exception ex__) {
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
        // Copied back even when the handler threw, so the last value a handler set before failing
        // is what the caller sees; with no handler attached accept[0] is left untouched.
        accept[0] = e_._Accept;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireSSLStatus(string message) {
      EmvkeymgrSSLStatusEventArgs e_ = null;
      if (OnSSLStatus != null) {
      e_ = new EmvkeymgrSSLStatusEventArgs();
        e_.Charset = obj.GetCharset();
        // Only the message and the engine charset are passed; the args have no other fields.
        e_._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnSSLStatus(this, e_);
          }
        }
        catch (Exception ex__) {
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          obj.ReportError(ex___);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireStatus(string message) {
      EmvkeymgrStatusEventArgs e_ = null;
      if (OnStatus != null) {
      e_ = new EmvkeymgrStatusEventArgs();
        e_.Charset = obj.GetCharset();
        // The message text is passed through unchanged.
        e_._Message = message;
        try {
          if (invoker != null && invoker.InvokeRequired) {
            lock (syncObj) {
              System.IAsyncResult res__;
              res__ = invoker.BeginInvoke(OnStatus, new object[] { this, e_ });
              while (!res__.IsCompleted) {
                ThreadWaiter.Wait(syncObj, 10);
              }
              invoker.EndInvoke(res__);
            }
          }
          else {
            OnStatus(this, e_);
          }
        }
        catch (Exception ex__) {
          EngineException ex___ = new EngineException(ex__, -1, "External application error: " + ex__.Message);
          if (OnError != null) {
            EmvkeymgrErrorEventArgs err_ = new EmvkeymgrErrorEventArgs();
            err_._ErrorCode = ex___.GetCode();
            err_._Description = ex___.GetDescription();
            OnError(this, err_);
          }
          // As in the other Fire methods, the engine learns of the handler failure after OnError
          // has run.
          obj.ReportError(ex___);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each public method first repeats license validation with the stored _rtk unless it already
    /// passed; the flag is set only on success, so a failing key is checked again on every call,
    /// and its exception is not wrapped.
    /// </summary>
    public void CheckForUpdate() {
      if (!_rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(35, typeof(Emvkeymgr), _rtk);
        _rtk_pass = true;
      }
      try {
        obj.CheckForUpdate();
      }
      catch (PaymentGateway.EngineException e) {
        throw new InPayDirectEmvkeymgrException(e);
      }
    }

    public string Config(string configurationString) {
      if (!_rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(35, typeof(Emvkeymgr), _rtk);
        _rtk_pass = true;
      }
      // Only the exact, case-sensitive string "NodeID" skips the engine; for example
      // Config("nodeid") is still sent to the engine's Config.
      if (configurationString != "NodeID") {
        try {
          return ((IEngineAccess)obj).Config(configurationString);
        }
        catch (PaymentGateway.EngineException e) {
          throw new InPayDirectEmvkeymgrException(e);
        }
      }
      // Answered locally by ConfigDefaults, so this path never throws
      // InPayDirectEmvkeymgrException.
      return PaymentGateway.ConfigDefaults.GetNodeId();
    }

    public void GetKeyInfo() {
      if (!_rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(35, typeof(Emvkeymgr), _rtk);
        _rtk_pass = true;
      }
      try {
        // Runs the engine's key download; engine failures come back as
        // InPayDirectEmvkeymgrException.
        obj.DownloadKeys();
      }
      catch (PaymentGateway.EngineException e) {
        throw new InPayDirectEmvkeymgrException(e);
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The engine behind every property and method; created once in Construct and disposed in
    /// MyDispose.
    /// </summary>
    private ComponentCore obj;
    private object syncObj;
    /// <summary>
    /// Set only by the last constructor branch; null after disposal or when another branch handled
    /// licensing.
    /// </summary>
    private System.ComponentModel.License _lic;
    /// <summary>
    /// Backing field for InvokeThrough; null means handlers are called on the raising thread.
    /// </summary>
    private Control invoker;

    private static object httpCtx = null;
    private static object GetHttpContextBase() { return null; }
    /// <summary>
    /// Returns httpCtx when set, otherwise the result of GetHttpContextBase, and null if either
    /// throws.
    /// </summary>
    private static object GetHttpContext() { try { return httpCtx ?? GetHttpContextBase(); } catch { return null; } }

    #endregion
  }
}
