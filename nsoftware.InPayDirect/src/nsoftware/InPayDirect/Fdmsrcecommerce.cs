/*
 * Wraps a PaymentGateway.CreditTransaction3 engine object in a designer-ready Component so that
 * card transactions can be configured through properties and run through a few action methods.
 * Nearly every property and method forwards to obj and rethrows PaymentGateway.EngineException as
 * InPayDirectFdmsrcecommerceException, so callers only see that one exception type from engine
 * work. The constructor applies default field values to the engine and then settles licensing
 * through one of four branches, recording success in rtk_pass. The engine is given this component
 * as its CreditEvents target, and the public Fire methods raise the matching events, either
 * directly or marshaled through the InvokeThrough control. Each action method repeats the
 * runtime-key check until one validation succeeds and then runs its engine operation.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.Text.RegularExpressions;
  using System.Net.Sockets;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Diagnostics;
  using System.Security.Cryptography.X509Certificates;
  using PaymentGateway;

  /// <summary>
  /// Names the provider that System.ComponentModel.LicenseManager.Validate consults for this type
  /// in the last two license branches of the constructor.
  /// </summary>
  [System.ComponentModel.LicenseProviderAttribute(typeof(nsoftware.InPayDirect.FdmsrcecommerceExtraValues))]
  [DefaultEvent("OnStatus")]
  public class Fdmsrcecommerce : System.ComponentModel.Component, PaymentGateway.CreditEvents, PaymentGateway.IConfigurable {
    /// <summary>
    /// The engine that holds all transaction fields and does the network work. It is created in the
    /// constructor, shared by every member, and disposed in MyDispose.
    /// </summary>
    private PaymentGateway.CreditTransaction3 obj;
    /// <summary>
    /// A single lock object created per component. It is handed to the engine and also used by the
    /// Fire methods while they wait for a marshaled handler to finish, so both sides use one
    /// monitor.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// The runtime key. It comes from the constructor argument, from the RuntimeLicense setter, or
    /// from the lookup inside the RuntimeLicense getter, and it is passed to ValidateRuntimeKey by
    /// every action method.
    /// </summary>
    private string rtk;
    /// <summary>
    /// Set to true by the constructor's first two license branches or by the first action method
    /// whose validation returns. Nothing in this class sets it back to false, so after one success
    /// no later call validates again.
    /// </summary>
    private bool rtk_pass; // whether the rtk has been verified already
    /// <summary>
    /// Static key for LicenseManager.LockContext and UnlockContext; the same object must be used
    /// for both calls, so it is shared by every instance.
    /// </summary>
    private static readonly object licenseManagerLock = new object();
    private static object httpCtx = null;
    private static object GetHttpContextBase() {
      return null;
    }
    /// <summary>
    /// Returns httpCtx when it is set, otherwise the base lookup. Any exception becomes null, and a
    /// null result sends the constructor past the web-context license branch.
    /// </summary>
    private static object GetHttpContext() {
      try {
        return httpCtx ?? GetHttpContextBase();
      }
      catch {
        return null;
      }
    }
     /// <summary>
     /// License object returned by LicenseManager.Validate in the constructor's last branch. It is
     /// kept only so MyDispose can dispose it, and it stays null in the other branches.
     /// </summary>
     private System.ComponentModel.License lob;
    /// <summary>
    /// No container and no key, so licensing falls to the engine check or the LicenseManager
    /// branches.
    /// </summary>
    public Fdmsrcecommerce() : this(null, null) {}

    /// <summary>
    /// Supplies a key, so unless the engine already reports a verified license the constructor
    /// validates this key right away.
    /// </summary>
    public Fdmsrcecommerce(string rtk) : this(null, rtk) {}

    /// <summary>
    /// Registers with the container but passes no key.
    /// </summary>
    public Fdmsrcecommerce(System.ComponentModel.IContainer container) : this(container, null) { }

    /// <summary>
    /// All other constructors end here; steps run in a fixed order: container registration, engine
    /// creation and defaults, then license checks.
    /// </summary>
    public Fdmsrcecommerce(System.ComponentModel.IContainer container, string rtk) {
      rtk_pass = false;
      // Added before anything else, so the container will dispose this component through Dispose
      // even if later steps throw.
      if (container != null) container.Add(this);

	    // Holds the license context that is active before the web-context branch swaps in its own,
	    // so it can be put back in the finally block.
	    System.ComponentModel.LicenseContext savedCtx;
      // An EngineException raised while creating the engine or applying defaults is swallowed, so
      // construction goes on to the license checks even if only some defaults were applied.
      try {
        syncObj = new object();
        // The engine receives this component as its event target and the shared syncObj, so its
        // callbacks and the Fire methods lock the same object.
        obj = new PaymentGateway.CreditTransaction3(this, syncObj);

        ((PaymentGateway.IMerchantSettings)obj).SetAppId("");
        obj.SetBillingAddress("");
        obj.SetBillingPostalCode("");
        obj.SetDeviceId("");
        ((PaymentGateway.IMerchantSettings)obj).SetGroupId("");
        obj.SetIndustryType2(0);
        obj.SetTerminalCardCapabilityText("");
        obj.ReadTransactionField("");
        obj.SetTerminalId("");
        obj.SetMerchantUrl("");
        obj.SetOrderNumber("");
        obj.SetReferenceNumber("");
        obj.SetReversalKind(0);
        obj.SetReversalReason(0);
        obj.SetStan("");
        // 30 matches the DefaultValue(30) attribute on Timeout, so a designer treats a fresh
        // component as unchanged and does not serialize it.
        obj.SetTimeout(30);
        obj.SetTppIdParts("");
        obj.SetTransactionAmount("");
        ((PaymentGateway.FdmsTransaction)obj).ReadTransactionField("");
        // Same string as the DefaultValue attribute on URL, so the designer does not serialize the
        // default server address.
        obj.SetUrl("https://staging1.datawire.net/sd/");
        obj.SetVisaParts("");
      }
      catch (PaymentGateway.EngineException) {
      }


      // If the engine already reports a verified license, no key is needed and later calls skip
      // validation entirely.
      if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
        rtk_pass = true;
      }
      else if (rtk != null) {
        this.rtk = rtk;
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

        rtk_pass = true;
      }
      else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
        // Every exception from this validation is swallowed and rtk_pass stays false, so the key
        // check runs again on the first action method.
        lock (typeof(System.ComponentModel.LicenseManager)) {
          savedCtx = System.ComponentModel.LicenseManager.CurrentContext;
          try {
            System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            // Locking the context with licenseManagerLock stops other code from replacing
            // CurrentContext while Validate runs.
            System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
            System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmsrcecommerce), this);
          } catch (Exception) {
          } finally {
            // Unlocking must come before restoring CurrentContext, because LicenseManager rejects
            // setting the context while it is locked with a key.
            System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
            System.ComponentModel.LicenseManager.CurrentContext = savedCtx;
          }
        }
      }
      else {
        // Design time or no web context: LicenseManager.Validate throws a LicenseException when no
        // valid license is found. Even on success rtk_pass stays false, so action methods still
        // validate rtk once.
        lob = System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmsrcecommerce), this);

      }
    }

    /// <summary>
    /// Disposes the license object first and clears it, so a second call does not dispose it again,
    /// then disposes the engine.
    /// </summary>
    private void MyDispose() {
      if (lob != null) {
        lob.Dispose();
        lob = null;
      }
      if (obj != null) obj.Dispose();
    }

[Browsable(false)]
[Category("FDMSRcECommerce")]
[Description("Runtime license key (derived automatically from the development license).")]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [DefaultValue("")]
    public string RuntimeLicense {
      // Returns the stored key when it is non-empty; otherwise tries a lookup and stores its
      // result. A failed lookup is swallowed, and the getter returns "" instead of null.
      get { if (rtk != null && rtk.Length > 0) return rtk; try {int rvi = 0; rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(32, typeof(Fdmsrcecommerce), ref rvi); }catch(Exception){} return rtk == null? "" : rtk; }
      // Null or "" is ignored, so neither clears the key. "-" is non-empty, so the first statement
      // stores it and the second at once replaces it with null: setting "-" is the only way to
      // clear rtk.
      set { if (value != null && value.Length > 0) rtk = value; if (value == "-") rtk = null; }
    }

    /// <summary>
    /// MyDispose runs inside try so base.Dispose always runs, even when releasing the engine
    /// throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      }
      finally {
        base.Dispose(disposing);
      }
    }

[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
[Description("Information about the component. Click to visit the product web page.")]
[ParenthesizePropertyName(true)]
[Editor(typeof(nsoftware.InPayDirect.AboutFdmsrcecommerceTypeEditor), typeof(UITypeEditor))]
  public string About {
      // A fixed string; the setter does nothing, so the property can be shown and edited in a
      // designer with no effect.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }

  /// <summary>
  /// Hidden from the designer and from serialization. Each read wraps whatever the engine returns
  /// in a new CCCard, and a null engine value gives null.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  [Category("FDMSRcECommerce")]
  [Description("Contains the customer's credit card information.")]
  public CCCard Card {
    get {
      try {
        PaymentGateway.CardData2 data = obj.GetCardData();
        return data != null ? new CCCard(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
    // Passes the wrapped engine data through Unwrap; assigning null passes null to the engine.
    set {
      try {
        obj.SetCardData(value != null ? value.Unwrap() : null);
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Designer convention: the card is serialized only when the getter returns non-null. The check
  /// calls the getter, so an engine error here surfaces as InPayDirectFdmsrcecommerceException.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeCard() {
    return (Card != null);
  }

  [Description("Fired immediately after a connection completes (or fails).")]
  public event OnConnectedHandler OnConnected;
  public delegate void OnConnectedHandler(object sender, FdmsrcecommerceConnectedEventArgs e);

  [Description("Fired when receiving a data packet from the transaction server.")]
  public event OnDataPacketInHandler OnDataPacketIn;
  public delegate void OnDataPacketInHandler(object sender, FdmsrcecommerceDataPacketInEventArgs e);

  [Description("Fired when sending a data packet to the transaction server.")]
  public event OnDataPacketOutHandler OnDataPacketOut;
  public delegate void OnDataPacketOutHandler(object sender, FdmsrcecommerceDataPacketOutEventArgs e);

  [Description("Fired when a connection is closed.")]
  public event OnDisconnectedHandler OnDisconnected;
  public delegate void OnDisconnectedHandler(object sender, FdmsrcecommerceDisconnectedEventArgs e);

  [Description("Information about errors during data delivery.")]
  public event OnErrorHandler OnError;
  public delegate void OnErrorHandler(object sender, FdmsrcecommerceErrorEventArgs e);

  /// <summary>
  /// Same wrap and unwrap pattern as Card, but visible and serialized by content, so a designer
  /// writes its inner fields.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Category("FDMSRcECommerce")]
  [Browsable(true)]
  [Description("Specifies Level 2 (purchasing card information).")]
  public FDMSRcLevel2 Level2 {
    get {
      try {
        PaymentGateway.Level2Data4 data = obj.GetPurchaseCard();
        return data != null ? new FDMSRcLevel2(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
    set {
      try {
        obj.SetPurchaseCard(value != null ? value.Unwrap() : null);
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Serialized only while the engine holds purchase-card data.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeLevel2() {
    return (this.Level2 != null);
  }

  /// <summary>
  /// Same wrap and unwrap pattern; null on read means the engine holds no proxy data, null on write
  /// passes null to the engine.
  /// </summary>
  [Description("A set of properties related to proxy access.")]
  [Category("FDMSRcECommerce")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Proxy Proxy {
    get {
      try {
        PaymentGateway.ProxyData data = obj.GetProxy();
        return data != null ? new Proxy(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
    set {
      try {
        obj.SetProxy(value != null ? value.Unwrap() : null);
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Serialized only when the engine returns proxy data.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeProxy() {
    return (this.Proxy != null);
  }

  /// <summary>
  /// Read-only in the property grid and without a setter.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Browsable(true)]
  [Category("FDMSRcECommerce")]
  [Description("Contains the response to an authorization request.")]
  [ReadOnly(true)]
  public FDMSRcResponse Response {
    get {
      try {
        PaymentGateway.EmvTagSet data = obj.SubmitKeyUpdate();
        return data != null ? new FDMSRcResponse(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Never serialized, because the response is a result, not a setting.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeResponse() {
    return false;
  }

  /// <summary>
  /// Same wrap and unwrap pattern for a certificate the engine is told to accept as the server
  /// certificate.
  /// </summary>
  [Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
  [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
  [Browsable(true)]
  [Category("FDMSRcECommerce")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Certificate SSLAcceptServerCert {
    get {
      try {
        PaymentGateway.CertificateData data = obj.GetSSLAcceptServerCert();
        return data != null ? new Certificate(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
    set {
      try {
        obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Serialized only when a certificate is set.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLAcceptServerCert() {
    return (this.SSLAcceptServerCert != null);
  }

  /// <summary>
  /// Client certificate used during negotiation; same null-passing rule as the other certificate
  /// properties.
  /// </summary>
  [Browsable(true)]
  [Category("FDMSRcECommerce")]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
  [Description("The certificate to be used during SSL negotiation.")]
  public Certificate SSLCert {
    get {
      try {
        PaymentGateway.CertificateData data = obj.GetSSLCert();
        return data != null ? new Certificate(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
    set {
      try {
        obj.SetSSLCert(value != null ? value.Unwrap() : null);
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Serialized only when a client certificate is set.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLCert() {
    return (this.SSLCert != null);
  }

  /// <summary>
  /// Read-only: filled by the engine from the last connection, so it has no setter.
  /// </summary>
  [ReadOnly(true)]
  [Description("The server certificate for the last established connection.")]
  [Category("FDMSRcECommerce")]
  [Browsable(true)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public Certificate SSLServerCert {
    get {
      try {
        PaymentGateway.CertificateData data = obj.GetSSLServerCert();
        return data != null ? new Certificate(data) : null;
      }
      catch (PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }
  }

  /// <summary>
  /// Never serialized, since it is only known after a connection.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ShouldSerializeSSLServerCert() {
    return false;
  }

    /// <summary>
    /// Each simple property below follows one pattern: a getter and setter that forward to one
    /// engine call and turn EngineException into InPayDirectFdmsrcecommerceException. The
    /// constructor sets this field to "", not to the DefaultValue string shown here.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("YOUR_APPLICATION_ID")]
    [Description("Identifies the merchant application to the Datawire System.")]
    public string ApplicationId {
      get {
        try { return obj.GetAppId();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // The setter reaches the engine through its IMerchantSettings interface, as the constructor
      // does.
      set {
        try { ((PaymentGateway.IMerchantSettings)obj).SetAppId(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's billing address field; the constructor starts it as "".
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The customer's billing address.")]
    public string CustomerAddress {
      get {
        try { return obj.GetBillingAddress();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetBillingAddress(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's billing postal code field.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Customer's zip code (or postal code if outside of the USA).")]
    public string CustomerZip {
      get {
        try { return obj.GetBillingPostalCode();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetBillingPostalCode(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's device id field.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Identifies the merchant to the Datawire System.")]
    public string DatawireId {
      get {
        try { return obj.GetDeviceId();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetDeviceId(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Both directions go through the IMerchantSettings interface.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The Id assigned by FDMS to identify the merchant or group of merchants.")]
    public string GroupId {
      get {
        try { return ((PaymentGateway.IMerchantSettings)obj).GetGroupId();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { ((PaymentGateway.IMerchantSettings)obj).SetGroupId(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue(FdmsrcecommerceIndustryTypes.feitEcommerce)]
    [Description("The merchant's industry type.")]
    public FdmsrcecommerceIndustryTypes IndustryType {
      get {
        try { return (FdmsrcecommerceIndustryTypes) obj.SendRequest();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // The enum is cast to int for the engine; the constructor's 0 is the enum's starting value
      // in this component.
      set {
        try { obj.SetIndustryType2((int) value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("A unique Id used to identify the merchant within the FDMS and Datawire systems.")]
    public string MerchantId {
      get {
        try { return obj.GetMerchantNumber();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetTerminalCardCapabilityText(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The merchant's phone number, used to assist cardholders.")]
    public string MerchantServicePhone {
      get {
        try { return obj.GetCustomerServicePhone();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.ReadTransactionField(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// The getter reads through IMerchantSettings while the setter calls the engine directly.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Used to identify a unique terminal within a merchant location.")]
    public string MerchantTerminalNumber {
      get {
        try { return ((PaymentGateway.IMerchantSettings)obj).GetTerminalId();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetTerminalId(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The URL of the site performing the ECommerce transaction.")]
    public string MerchantURL {
      get {
        try { return obj.GetStan();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // Forwards the value to the engine's merchant URL field.
      set {
        try { obj.SetMerchantUrl(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's order number field.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("A merchant assigned order number to uniquely reference the transaction.")]
    public string OrderNumber {
      get {
        try { return obj.GetOrderNumber();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetOrderNumber(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's reference number field.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("A value assigned by the merchant to uniquely reference a transaction and any subsequent related transactions.")]
    public string ReferenceNumber {
      get {
        try { return obj.GetReferenceNumber();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetReferenceNumber(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Stored in the engine as an int: the setter casts the enum to int and the getter casts back.
    /// A C# enum cast accepts any int, so an undefined stored value comes back as an unnamed enum
    /// value rather than an error.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue(FdmsrcecommerceReversalTransactionTypes.frttAuthOnly)]
    [Description("The type of transaction to reverse.")]
    public FdmsrcecommerceReversalTransactionTypes ReversalTransactionType {
      get {
        try { return (FdmsrcecommerceReversalTransactionTypes) obj.GetReversalKind();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetReversalKind((int) value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue(FdmsrcecommerceReversalTypes.fertFullReversal)]
    [Description("The type of reversal.")]
    public FdmsrcecommerceReversalTypes ReversalType {
      get {
        try { return (FdmsrcecommerceReversalTypes) obj.GetIndustryType();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // The enum is cast to int and passed to SetReversalReason; the constructor starts it at 0.
      set {
        try { obj.SetReversalReason((int) value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// The getter reads through the GatewayTransaction view of the engine.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The merchant assigned System Trace Audit Number(STAN).")]
    public string STAN {
      get {
        try { return ((PaymentGateway.GatewayTransaction)obj).GetStan();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetStan(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue(30)]
    [Description("A timeout for the component.")]
    public int Timeout {
      get {
        try { return ((PaymentGateway.ITimeoutSettings)obj).D();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // The value goes to the engine unchanged; no range check is made here.
      set {
        try { obj.SetTimeout(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Third Party Processor Identifier assigned by FDMS.")]
    public string TPPID {
      get {
        try { return obj.GetTppId();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // Forwards the value to SetTppIdParts.
      set {
        try { obj.SetTppIdParts(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Kept as a string, so no numeric parsing or rounding happens in this class.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("The transaction amount to be authorized.")]
    public string TransactionAmount {
      get {
        try { return obj.GetTransactionAmount();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetTransactionAmount(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Uniquely identifies the transaction.")]
    public string TransactionNumber {
      get {
        try { return ((PaymentGateway.FdmsTransaction)obj).GetTransactionNumber();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // Both directions go through the FdmsTransaction view of the engine.
      set {
        try { ((PaymentGateway.FdmsTransaction)obj).ReadTransactionField(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("https://staging1.datawire.net/sd/")]
    [Description("Location of the Datawire server to which transactions are sent.")]
    public string URL {
      get {
        try { return obj.GetUrl();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      // No check on the address here; the engine receives the string as given.
      set {
        try { obj.SetUrl(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }

    /// <summary>
    /// Forwards to the engine's Visa fields.
    /// </summary>
    [Browsable(true)]
    [Category("FDMSRcECommerce")]
    [DefaultValue("")]
    [Description("Additional merchant identification field used when authorizing Visa transactions.")]
    public string VisaIdentifier {
      get {
        try { return obj.GetVisaParts();
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
      set {
        try { obj.SetVisaParts(value);
        } catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
      }
    }


  [Description("Fired after the server presents its certificate to the client.")]
  public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
  public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsrcecommerceSSLServerAuthenticationEventArgs e);

  [Description("Shows the progress of the secure connection.")]
  public event OnSSLStatusHandler OnSSLStatus;
  public delegate void OnSSLStatusHandler(object sender, FdmsrcecommerceSSLStatusEventArgs e);

  [Description("Shows the progress of the FDMS/Datawire connection.")]
  public event OnStatusHandler OnStatus;
  public delegate void OnStatusHandler(object sender, FdmsrcecommerceStatusEventArgs e);

    /// <summary>
    /// When set, and when a Fire method runs on a thread other than the control's, the handler is
    /// queued to that control's thread with BeginInvoke. When null, handlers run on the calling
    /// thread.
    /// </summary>
    [Browsable(true)]
    [DefaultValue(null)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    public Control InvokeThrough {
      get {
        return invoker;
      }
      set {
        invoker = value;
      }
    }

    /// <summary>
    /// Only read by the Fire methods; changing it between events changes where later handlers run.
    /// </summary>
    private System.Windows.Forms.Control invoker;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    public object SyncRoot {
      // Both directions go to the engine, so the object returned can differ from the private
      // syncObj after a set.
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }

  /// <summary>
  /// Does nothing when no handler is attached. The charset is copied from the engine before the
  /// handler runs. When marshaling is needed, it holds syncObj, queues the handler with
  /// BeginInvoke, calls ThreadWaiter.Wait(syncObj, 10) in a loop until r.IsCompleted, then calls
  /// EndInvoke.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireConnected(int statusCode, string description) {
    if (OnConnected != null) {
      FdmsrcecommerceConnectedEventArgs e = new FdmsrcecommerceConnectedEventArgs();
      e.Charset = obj.GetCharset();

      e._StatusCode = statusCode;
      e._Description = description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnConnected, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnConnected(this, e);
        }
      } catch(Exception ie) {
        // Any handler exception is wrapped with code -1. For example, a handler throwing with
        // message "x" gives the description "External application error: x", which goes to OnError
        // directly, not marshaled, and then to the engine through ReportError.
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// Same flow as FireConnected; the packet bytes are stored as given, and the DataPacket string is
  /// decoded later on each read with the charset copied here.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDataPacketIn(byte[] dataPacket) {
    if (OnDataPacketIn != null) {
      FdmsrcecommerceDataPacketInEventArgs e = new FdmsrcecommerceDataPacketInEventArgs();
      e.Charset = obj.GetCharset();

      e._DataPacketB = dataPacket;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnDataPacketIn, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnDataPacketIn(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// Same flow as FireDataPacketIn, for packets sent to the server.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDataPacketOut(byte[] dataPacket) {
    if (OnDataPacketOut != null) {
      FdmsrcecommerceDataPacketOutEventArgs e = new FdmsrcecommerceDataPacketOutEventArgs();
      e.Charset = obj.GetCharset();

      e._DataPacketB = dataPacket;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnDataPacketOut, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnDataPacketOut(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// Same flow as FireConnected, raised when the connection closes.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireDisconnected(int statusCode, string description) {
    if (OnDisconnected != null) {
      FdmsrcecommerceDisconnectedEventArgs e = new FdmsrcecommerceDisconnectedEventArgs();
      e.Charset = obj.GetCharset();

      e._StatusCode = statusCode;
      e._Description = description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnDisconnected, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnDisconnected(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// Same flow, except that a handler exception goes only to ReportError. It does not raise OnError
  /// again, so a failing error handler cannot call itself over and over.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireError(int errorCode, string description) {
    if (OnError != null) {
      FdmsrcecommerceErrorEventArgs e = new FdmsrcecommerceErrorEventArgs();
      e.Charset = obj.GetCharset();

      e._ErrorCode = errorCode;
      e._Description = description;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnError, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnError(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// accept is a one-element array used as an in and out value. Its first element seeds e.Accept,
  /// and after the handler finishes, or throws, the current e._Accept is written back.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
    if (OnSSLServerAuthentication != null) {
      FdmsrcecommerceSSLServerAuthenticationEventArgs e = new FdmsrcecommerceSSLServerAuthenticationEventArgs();
      e.Charset = obj.GetCharset();

      e._CertEncodedB = certEncoded;
      e._CertSubject = certSubject;
      e._CertIssuer = certIssuer;
      e._Status = status;
      e._Accept = accept[0];
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnSSLServerAuthentication, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnSSLServerAuthentication(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

      // Runs after the try and catch, so a handler that set Accept to true and then threw still
      // leaves true. For example, the engine passes {false}, the handler sets true, and accept[0]
      // becomes true.
      accept[0] = e._Accept;
    }
  }

  /// <summary>
  /// Same flow as FireConnected, carrying one message string about the secure connection.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireSSLStatus(string message) {
    if (OnSSLStatus != null) {
      FdmsrcecommerceSSLStatusEventArgs e = new FdmsrcecommerceSSLStatusEventArgs();
      e.Charset = obj.GetCharset();

      e._Message = message;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnSSLStatus, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnSSLStatus(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

  /// <summary>
  /// Same flow as FireSSLStatus, for general connection progress.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public void FireStatus(string message) {
    if (OnStatus != null) {
      FdmsrcecommerceStatusEventArgs e = new FdmsrcecommerceStatusEventArgs();
      e.Charset = obj.GetCharset();

      e._Message = message;
      try {
        if (invoker != null && invoker.InvokeRequired) {
          lock (syncObj) {
            IAsyncResult r = invoker.BeginInvoke(OnStatus, new object[]{this, e});
            while (!r.IsCompleted) {
              PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
            }
            invoker.EndInvoke(r);
          }
        } else {
          OnStatus(this, e);
        }
      } catch(Exception ie) {
        PaymentGateway.EngineException icee = new PaymentGateway.EngineException(ie, -1, "External application error: " + ie.Message);

        if (OnError != null) {
          FdmsrcecommerceErrorEventArgs ee = new FdmsrcecommerceErrorEventArgs();
          ee._ErrorCode = icee.GetCode();
          ee._Description = icee.GetDescription();
          OnError(this, ee);
        }
        obj.ReportError(icee);
      }

    }
  }

    /// <summary>
    /// Every action method starts with this check. While rtk_pass is false it validates rtk, which
    /// may be null; an exception from ValidateRuntimeKey is not wrapped and leaves the flag false,
    /// so the next call tries again.
    /// </summary>
    public void AuthOnly() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      // Only engine errors are wrapped; the license check above throws its own exceptions.
      try { obj.RunAuthorization(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Same license check, then the engine's completion run.
    /// </summary>
    public void Capture() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.RunCompletion(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// The license check runs even for the "NodeID" query.
    /// </summary>
    public string Config(string configurationString) {


        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      // An exact, case-sensitive match on "NodeID" is answered from ConfigDefaults without
      // reaching the engine; every other string, including "nodeid", goes to the engine's Config.
      if (configurationString == "NodeID")
        return PaymentGateway.ConfigDefaults.GetNodeId();
      try { return ((PaymentGateway.IEngineAccess)obj).Config(configurationString); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Same license check, then the engine's refund run.
    /// </summary>
    public void Credit() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.RunRefund(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Returns the engine's raw response string after the license check.
    /// </summary>
    public string GetDetailAggregate() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      // The string comes straight from the engine with no change.
      try { return obj.GetRawResponse(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Even Interrupt needs the license check to pass before it reaches the engine.
    /// </summary>
    public void Interrupt() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.Interrupt(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Resets only engine state; rtk, rtk_pass, the event handlers and InvokeThrough are left as
    /// they are.
    /// </summary>
    public void Reset() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.ResetState(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Same license check, then the engine's reversal run.
    /// </summary>
    public void Reverse() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.RunReversal(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Same license check, then the engine's sale run.
    /// </summary>
    public void Sale() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.RunSale(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Passes the caller's string to the engine's ParseResponse after the license check.
    /// </summary>
    public void SetDetailAggregate(string aggregate) {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.ParseResponse(aggregate); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

    /// <summary>
    /// Same license check, then the engine's verification run.
    /// </summary>
    public void VerifyCard() {

        if (!rtk_pass) {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(32, typeof(Fdmsrcecommerce), rtk);

          rtk_pass = true;
        }

      try { obj.RunVerification(); }
      catch(PaymentGateway.EngineException ex) { throw new InPayDirectFdmsrcecommerceException(ex); }
    }

  }
}
