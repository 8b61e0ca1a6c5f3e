/*
 * Wraps a HotelDataTransaction engine in a designer-ready component that exposes one detail
 * record's fields as properties. Each property getter reads through one engine accessor, its
 * setter writes through another, and both turn EngineException into
 * InPayDirectFdmsdetailrecordException. The constructor builds the engine with a shared lock
 * object, seeds the defaults that the DefaultValue attributes describe, and then settles
 * licensing. Every public method registers the runtime key lazily before it touches the engine.
 * GetDetailAggregate and ParseAggregate convert between the property values and one record text,
 * and FireError raises OnError, marshaling onto the InvokeThrough control's thread when needed.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  using PaymentGateway;

  /*
   * Fdmsdetailrecord Component
   */
  [DefaultEvent("OnError"), LicenseProvider(typeof(FdmsdetailrecordExtraValues))]
  public class Fdmsdetailrecord : System.ComponentModel.Component, ResponseEvents {

    /* package wrapper */
    private HotelDataTransaction obj;

    /*
     * Internal Use Only: used to co-ordinate event invocation
     */
    private object syncObj;

    /*
     * Startup/Runtime license key.
     */
    private string rtk;

    /* License */
    private System.ComponentModel.License lob;


    /*
     * Private named Delegates for Events
     */
    private OnErrorHandler brv = null;

    /*
     * Private Invoker
     */
    private Control invoker = null;
    /// <summary>
    /// Performs no lookup and returns null. GetHttpContext falls back to it only when the static
    /// httpCtx field is null.
    /// </summary>
    private static object GetHttpContextBase() {
      return null;
    }
    /// <summary>
    /// The context is always null here, so this returns null; the catch keeps a failing lookup from
    /// breaking the constructor.
    /// </summary>
    private static object GetHttpContext() {
      try {
        // The static field is tried first, and the base lookup runs only when it is null. A null
        // result here keeps the constructor out of the hosted licensing branch.
        return httpCtx ?? GetHttpContextBase();
      }
      catch {
        return null;
      }
    }
    /* Constructor */
    public Fdmsdetailrecord() : this((IContainer)null) { }
    /// <summary>
    /// Passing a non-null key routes construction to the explicit-key licensing branch, unless the
    /// engine already reports a verified license.
    /// </summary>
    public Fdmsdetailrecord(string rtk) : this((IContainer)null, rtk) { }
    /// <summary>
    /// Supplies a null key, so licensing falls through to the hosted or LicenseManager branch
    /// unless the engine is already verified.
    /// </summary>
    public Fdmsdetailrecord(IContainer container) : this(container, null) { }
    /// <summary>
    /// Set once a runtime key is registered; each public method checks it and registers the key
    /// before first use.
    /// </summary>
    private bool rtk_pass = false;
    /// <summary>
    /// Adding the component to a non-null container first lets that container dispose it later,
    /// which runs MyDispose through Dispose(bool).
    /// </summary>
    public Fdmsdetailrecord(IContainer container, string rtk) {
      if (container != null) {
        container.Add(this);
      }
      // Holds the global LicenseManager context only while the hosted branch temporarily swaps it
      // out.
      LicenseContext old;
      try
      {
        // The lock object is created before the engine and handed to it, so the engine and
        // FireError coordinate on the same instance. If any call in this block throws
        // EngineException, the remaining defaults are skipped and construction still goes on to
        // licensing.
        syncObj = new object();
        /* this causes us to create the parent object */
        obj = new HotelDataTransaction(this, syncObj);
        /* and now inialize the default values */
        obj.SetCardBrandField("0");
        // Each seed goes through the setter that the matching property uses, so it agrees with
        // that property's DefaultValue. Here CardEntryDataSource starts at integer 0, the
        // preceding SetCardBrandField("0") backs AuthorizedAmount's "0", and SetCounterC(1) backs
        // CardExpMonth's default of 1.
        obj.SetRecordIndex(0);
        obj.SetCounterC(1);
        // 2000 is the CardExpYear default, written through the same SetCounterD call as that
        // property's setter.
        obj.SetCounterD(2000);
        obj.SetDeviceField("");
        obj.SetTransactionCode("");
        obj.SetRegionField("");
        obj.SetTerminalField("");
        // DirectMarketingType starts at integer 0 and IndustryType, two lines down, at integer 1.
        // Both go through the same calls their setters use.
        obj.SetWindowSize(0);
        obj.SetGroupCode("");
        obj.SetPartialFlag("");
        obj.SetSequenceIndex(1);
        obj.SetCounterA(0);
        obj.SetCounterB(0);
        obj.SetOrderField("");
        obj.SetTicketNumber("");
        obj.SetVersion("0");
        obj.SetTerminalId("");
        obj.SetChannelField("");
        obj.SetLaneNumber("0");
        obj.SetStatusField("");
        // "010100" and "000000000000000" match the DefaultValue attributes of TransactionDate and
        // TransactionId, whose setters use these two calls.
        obj.SetReferenceKey("010100");
        obj.SetAccountData("000000000000000");
        obj.SetDescriptorField("000000");
        // TransactionType starts at integer 0, and the last seed leaves ValidationCode empty.
        obj.SetCounterE(0);
        obj.SetAvsData("");
      }
      catch (EngineException)
      {
        /* do nothing */
      }
      // Licensing paths, tried in order: prelicensed engine, explicit key, hosted runtime
      // validation, then standard LicenseManager validation.
      if(IEngineAccess.IsLicenseVerified()) {
        // No key is stored on this path, so rtk stays null and the RuntimeLicense getter derives
        // one on first read.
        rtk_pass = true;
      }
      else if(rtk != null) {
        // The key is stored before validation so that RuntimeLicense returns it unchanged. The
        // pass flag is set only after ValidateRuntimeKey returns without throwing.
        this.rtk = rtk;
        LicenseHelper.ValidateRuntimeKey(12, typeof(Fdmsdetailrecord), rtk);
        rtk_pass = true;
      }
      else if(GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
        // Locking on the LicenseManager type keeps other threads from swapping the global context
        // during the temporary switch.
        lock(typeof(System.ComponentModel.LicenseManager)) {
          // The current context is captured inside the lock so the finally block can put back
          // exactly what was there.
          old = System.ComponentModel.LicenseManager.CurrentContext;
          try {
            // The replacement context is installed before LockContext, so the lock applies to the
            // context that Validate will consult.
            System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
            // LockContext and UnlockContext must receive the same key object, which is why the
            // static licenseManagerLock is used in both places.
            System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
            // The returned license is discarded here, and the empty catch swallows any failure.
            // This branch therefore never stops construction and leaves lob null.
            System.ComponentModel.LicenseManager.Validate(typeof(Fdmsdetailrecord), this);
          }
          catch(Exception){ }
          finally {
            // Unlock and restore in finally so the global context never stays replaced.
            System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
            // Restoring the saved context after unlocking returns the process-wide setting to its
            // prior state for other components.
            System.ComponentModel.LicenseManager.CurrentContext = old;
          }
        }
      }
      else {
        // This path may throw LicenseException; the license kept here is released in MyDispose.
        lob = System.ComponentModel.LicenseManager.Validate(typeof(Fdmsdetailrecord), this);
      }
    }

    /*
     * Method to fire the Destructors
     */
    private void MyDispose() {
      // Release the license first, then the engine. Both are safe to call twice because lob is
      // nulled.
      if(lob != null) {
        // Disposing the license held from the LicenseManager branch releases it, and nulling the
        // field keeps a second MyDispose from disposing it again.
        lob.Dispose();
        lob = null;
      }
      // The engine is disposed after the license. The field keeps its reference afterwards.
      if (obj != null) obj.Dispose();
    }

    /*
     * RuntimeLicense property
     */
    [Category("FDMSDetailRecord"), Description("Runtime license key (derived automatically from the development license)."), DefaultValue(""), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public string RuntimeLicense {
      // Example: with rtk null, the first read calls GetRuntimeKey and caches its result, so later
      // reads return the cached key without another lookup.
      get {
        // A stored key wins; otherwise one is derived and cached. Failures give an empty string,
        // never null.
        if ((rtk != null) && (rtk.Length > 0))
          return rtk;
        // If GetRuntimeKey throws, rtk keeps its previous null or empty value, and the read
        // returns "".
        try {
          int iid = 0;
          // The id 12 matches the one used in every ValidateRuntimeKey call in this class. The iid
          // output is not used afterwards.
          rtk = LicenseHelper.GetRuntimeKey(12, typeof(Fdmsdetailrecord), ref iid);
        }
        catch (Exception) { }
        // Null is mapped to "" so callers and the designer never see a null key.
        return rtk == null ? "" : rtk;

      }
      // Example: assigning "-" first stores "-" because its length is 1, then the next check
      // clears it to null. The following get derives a key again.
      set {
        // Null or empty values are ignored; "-" clears the stored key.
        if ((value != null) && (value.Length > 0))
          rtk = value;
        if ("-".Equals(value))
          rtk = null;
      }
    }

    /* Destructors */
    protected override void Dispose(bool disposing) {
      // The try/finally makes base.Dispose run even when releasing the license or the engine
      // throws.
      try {
        MyDispose();
      }
      finally {
        // The base Component disposal, which includes removal from any container, still runs after
        // MyDispose.
        base.Dispose(disposing);
      }
    }

    /* About */
    [DefaultValue("Direct Payment Integrator V6 - www.vendor.example"), Editor(typeof(AboutFdmsdetailrecordTypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("Information about the component. Click to visit the product web page."), ParenthesizePropertyName(true)]
    public string About {
      get{
        // Read-only in practice; the empty setter exists only so the designer can show the
        // property.
        return "Direct Payment Integrator V6 [Build 6160]";
      }
      // Assigned values are discarded, so the getter's fixed text is unaffected.
      set{}
    }

 
    /*
     * Event members and delegate setup
     */
    [Description("Information about errors during data delivery.")] public event OnErrorHandler OnError {
       // Synchronized accessors serialize handler changes on this instance.
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
       add { brv += value; }
       // Removal uses the same instance-level synchronization as add, so concurrent add and remove
       // on one component cannot interleave.
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
       remove { brv -= value; }
    }

    /*
     * This member is used to marshal the events through a particular control.
     * If set and invocation is required, events are raised through the control;
     * otherwise they are raised directly.
     */
    [Description("If set to a valid Control, all event calls are synchronized through it."), DefaultValue(null), Browsable(true)]
    public Control InvokeThrough {
      // While this is null, or while InvokeRequired is false, FireError calls handlers directly on
      // whatever thread raised the error.
      set { invoker = value; }
      get { return invoker; }
    }

    [Description("Gets or sets an object that can be used to synchronize access to this component."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SyncRoot {
      // Both operations forward to the engine so callers lock the same object the engine uses.
      get { return ((IEngineAccess)obj).GetSyncRoot(); }
      // This replaces only the engine's sync root. FireError keeps locking its own syncObj field,
      // which this setter does not change.
      set { ((IEngineAccess)obj).SetSyncRoot(value); }
    }


    /*
     * Event firing methods and according helper method
     */
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      // Nothing is built or raised when no handler is attached.
      if (brv != null) {
        // Event arguments are built only after a handler is known to exist, and the charset is
        // read from the engine at the moment the error fires.
        FdmsdetailrecordErrorEventArgs e = new FdmsdetailrecordErrorEventArgs();
        e.Charset = obj.GetCharset();
        // Code and description are copied exactly as passed in, with no mapping.
        e._ErrorCode = errorCode;
        e._Description = description;

        try {
          // When a control needs marshaling, the call is posted to its UI thread. This thread
          // polls until the call completes, so the event stays synchronous for the engine.
          if((invoker != null) && (invoker.InvokeRequired)) {
            // Polling is used instead of Invoke so that completion is checked every few moments
            // while syncObj stays held by this call.
            IAsyncResult r;
            lock(syncObj) {
              r = invoker.BeginInvoke(brv, new object[] { this, e});
              while (!r.IsCompleted) {
                // The wait uses syncObj with a 10-unit timeout between checks of IsCompleted.
                ThreadWaiter.Wait(syncObj, 10);
              }
              // EndInvoke finishes the posted call. An exception that surfaces here goes to the
              // catch below like any other handler failure.
              invoker.EndInvoke(r);
            }
          }
          else {
            // The handler runs synchronously on the current thread, and its exceptions fall to the
            // catch below.
            brv(this, e);
          }
        }
        catch (Exception ex) {
          // Handler exceptions never propagate; they are reported to the engine with code -1.
          EngineException ez = new EngineException(ex, -1, "External application error: " + ex.Message);
          // The original exception is wrapped with its message prefixed, and ReportError passes it
          // to the engine instead of rethrowing it to the caller.
          obj.ReportError(ez);
        }			
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Original amount authorized before any reversals."), DefaultValue("0"), Browsable(true)]
    public string AuthorizedAmount {
      // The getter reads GetMessageText, while the setter writes through SetCardBrandField, which
      // is the call the constructor seeds with "0".
      get {
        try {
            return obj.GetMessageText();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCardBrandField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("This property identifies the source of the customer data."), DefaultValue(FdmsdetailrecordCardEntryDataSources.edsTrack1), Browsable(true)]
    public FdmsdetailrecordCardEntryDataSources CardEntryDataSource {
      // The setter stores (int)value through SetRecordIndex, and the getter reads back through
      // GetErrorCount.
      get {
        try {
            // The engine integer is cast to the enum without range checks, so unknown values pass
            // through.
            return (FdmsdetailrecordCardEntryDataSources)obj.GetErrorCount();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      // Any enum value, defined or not, is converted to its integer with no validation before it
      // reaches the engine.
      set {
        try {
          obj.SetRecordIndex( (int)value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Expiration month of the credit card specified in CardNumber ."), DefaultValue(1), Browsable(true)]
    public int CardExpMonth {
      // The month is an unchecked int. The setter writes through SetCounterC, and range rules, if
      // any, are enforced by the engine.
      get {
        try {
            return obj.GetStatusCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCounterC( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Expiration year of the credit card specified in CardNumber ."), DefaultValue(2000), Browsable(true)]
    public int CardExpYear {
      // The getter reads GetResponseCode, and the setter writes SetCounterD, the call seeded with
      // 2000.
      get {
        try {
            return obj.GetResponseCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCounterD( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Card Level result code returned only for Visa transactions."), DefaultValue(""), Browsable(true)]
    public string CardLevelResults {
      get {
        try {
            return obj.GetSessionKey();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetDeviceField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Customer's credit card number from the original authorization request."), DefaultValue(""), Browsable(true)]
    public string CardNumber {
      // The card number passes through as a string, with no formatting or masking at this layer.
      get {
        try {
            return obj.GetTransactionId();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetTransactionCode( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Amount of cash that was returned to the customer."), DefaultValue(""), Browsable(true)]
    public string CashBack {
      get {
        try {
            return obj.GetAccountType();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetRegionField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Merchant-generated number that identifies the debit or EBT transaction."), DefaultValue(""), Browsable(true)]
    public string DebitReceipt {
      get {
        try {
            return obj.GetCustomerCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetTerminalField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Specifies the type of transaction to process."), DefaultValue(FdmsdetailrecordDirectMarketingTypes.dmECommerce), Browsable(true)]
    public FdmsdetailrecordDirectMarketingTypes DirectMarketingType {
      // The setter converts the enum to int for SetWindowSize, and the getter casts
      // GetBatchNumber's integer back without checking it.
      get {
        try {
            return (FdmsdetailrecordDirectMarketingTypes)obj.GetBatchNumber();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetWindowSize( (int)value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Electronic Commerce Indicator from the original authorization request."), DefaultValue(""), Browsable(true)]
    public string ECI {
      get {
        try {
            return obj.GetReturnDate();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetGroupCode( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Gratuity amount for settling restaurant industry transactions."), DefaultValue(""), Browsable(true)]
    public string Gratuity {
      get {
        try {
            return obj.GetTimeStamp();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetPartialFlag( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Code which indicates the industry the merchant is engaged in."), DefaultValue(FdmsdetailrecordIndustryTypes.fitRetail), Browsable(true)]
    public FdmsdetailrecordIndustryTypes IndustryType {
      // Same unchecked enum cast as the other enum properties. The setter uses SetSequenceIndex,
      // seeded with 1 by the constructor.
      get {
        try {
            return (FdmsdetailrecordIndustryTypes)obj.GetRetryCount();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetSequenceIndex( (int)value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Total number of installments (installment transactions only)."), DefaultValue(0), Browsable(true)]
    public int InstallmentCount {
      // Installment count and number are independent ints here, and no rule linking the two is
      // enforced at this layer.
      get {
        try {
            return obj.GetSequenceNumber();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCounterA( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Current installment number (installment transactions only)."), DefaultValue(0), Browsable(true)]
    public int InstallmentNumber {
      get {
        try {
            return obj.GetTerminalCount();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCounterB( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Optional purchase order number assigned by the merchant."), DefaultValue(""), Browsable(true)]
    public string PurchaseIdentifier {
      get {
        try {
            return obj.GetCurrencyCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetOrderField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Response Approval Code from the original authorization response."), DefaultValue(""), Browsable(true)]
    public string ResponseApprovalCode {
      get {
        try {
            return obj.GetApprovalCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetTicketNumber( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Address Verification Code from the original authorization response."), DefaultValue("0"), Browsable(true)]
    public string ResponseAVSResult {
      // The setter writes through SetVersion, which the constructor seeds with "0" to match this
      // property's default.
      get {
        try {
            return obj.GetAvsResponse();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetVersion( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Authorization Characteristics Indicator from the original authorization response."), DefaultValue(""), Browsable(true)]
    public string ResponseReturnedACI {
      get {
        try {
            return obj.GetCardBrand();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetTerminalId( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Specifies the employee that served the customer. Used for restaurants only."), DefaultValue(""), Browsable(true)]
    public string ServerId {
      get {
        try {
            return obj.GetMerchantKey();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetChannelField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("The amount that the customer will be charged."), DefaultValue("0"), Browsable(true)]
    public string SettlementAmount {
      // The amount is a string. Its value is handed to SetLaneNumber unparsed, so any number
      // format checks happen in the engine.
      get {
        try {
            return obj.GetSecurityCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetLaneNumber( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Ticket (receipt) number for this transaction."), DefaultValue(""), Browsable(true)]
    public string TicketNumber {
      get {
        try {
            return obj.GetDescription();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetStatusField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Local Transaction Date (in MMDDYY format) from the original authorization response."), DefaultValue("010100"), Browsable(true)]
    public string TransactionDate {
      // The expected MMDDYY shape is not checked here. The setter forwards any string to
      // SetReferenceKey.
      get {
        try {
            return obj.GetAuthCode();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetReferenceKey( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Transaction Identifier from the original authorization response."), DefaultValue("000000000000000"), Browsable(true)]
    public string TransactionId {
      // The setter writes SetAccountData, seeded with the fifteen-zero default, and the getter
      // reads GetPaymentType.
      get {
        try {
            return obj.GetPaymentType();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetAccountData( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Local transaction time from the original authorization response."), DefaultValue("000000"), Browsable(true)]
    public string TransactionTime {
      // The setter writes SetDescriptorField, seeded with "000000", and the getter reads
      // GetRegion.
      get {
        try {
            return obj.GetRegion();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetDescriptorField( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Indicates transaction type for this detail record."), DefaultValue(FdmsdetailrecordTransactionTypes.fttSale), Browsable(true)]
    public FdmsdetailrecordTransactionTypes TransactionType {
      // The setter converts through SetCounterE, and the getter casts GetLineCount's integer
      // without a range check.
      get {
        try {
            return (FdmsdetailrecordTransactionTypes)obj.GetLineCount();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetCounterE( (int)value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }




    /*
     * Property access methods 
     */
    [Category("FDMSDetailRecord"), Description("Validation Code from the original authorization response."), DefaultValue(""), Browsable(true)]
    public string ValidationCode {
      // Final property. The setter uses SetAvsData, which the constructor leaves empty.
      get {
        try {
            return obj.GetOrderNumber();
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
      set {
        try {
          obj.SetAvsData( value);
        }
        catch (EngineException e) {
          throw new InPayDirectFdmsdetailrecordException(e);
        }
      }
    }



    /* Member access methods */
    public string Config(string configurationString) {
      // The same lazy key registration appears in every public method. Without it, calls made
      // after the explicit-key path is skipped would run unregistered.
      if(!rtk_pass) {
        // Reached only when the constructor took the hosted or LicenseManager branch, where rtk
        // may still be null. The key is passed as is, and a throw here leaves the flag false so
        // the next call retries.
        LicenseHelper.ValidateRuntimeKey(12, typeof(Fdmsdetailrecord), rtk);
        rtk_pass = true;
      }
      // NodeID is answered locally and never reaches the engine.
      if (configurationString == "NodeID")
        return ConfigDefaults.GetNodeId();
      try {
        // The "NodeID" comparison is exact and case-sensitive, so "nodeid" is not answered locally
        // and comes here to the engine.
        return ((IEngineAccess)obj).Config(configurationString);
      } catch (EngineException e) {
        throw new InPayDirectFdmsdetailrecordException(e);
      }
    }
    /* Method GetDetailAggregate */
    public string GetDetailAggregate() {
      if(!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(12, typeof(Fdmsdetailrecord), rtk);
        rtk_pass = true;
      }
      // The text reflects the properties at call time, so values set afterwards require another
      // call.
      try {
        // Builds the record text from the current property values.
        return obj.GetHotelDataXml();
      } catch (EngineException e) {
        throw new InPayDirectFdmsdetailrecordException(e);
      }
    }

    /* Method ParseAggregate */
    public void ParseAggregate(string aggregate) {
      if(!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(12, typeof(Fdmsdetailrecord), rtk);
        rtk_pass = true;
      }
      // Passing text produced by GetDetailAggregate reloads those values. Text the engine rejects
      // surfaces as the component exception, and the properties may be left partly updated.
      try {
        // Parses record text back into the properties; engine errors surface as the component
        // exception.
        obj.SetParseAggregate(aggregate);
      } catch (EngineException e) {
        throw new InPayDirectFdmsdetailrecordException(e);
      }
    }

    /* Method Reset */
    public void Reset() {
      if(!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(12, typeof(Fdmsdetailrecord), rtk);
        rtk_pass = true;
      }
      // Errors from this engine call are wrapped like every other engine failure in this class.
      try {
        // Reset is carried out by this engine call, even though its name suggests a read.
        obj.GetRecordCount();
      } catch (EngineException e) {
        throw new InPayDirectFdmsdetailrecordException(e);
      }
    }

    /// <summary>
    /// Shared by all instances so the LicenseManager lock and unlock calls pair up.
    /// </summary>
    private static readonly object licenseManagerLock = new object();
    /// <summary>
    /// Checked first by GetHttpContext. Nothing in this class assigns it, so it stays null and the
    /// hosted licensing branch is skipped.
    /// </summary>
    private static object httpCtx = null;

    /// <summary>On Error Event Handler</summary>
    public delegate void OnErrorHandler(object sender, FdmsdetailrecordErrorEventArgs e);
  }
}
