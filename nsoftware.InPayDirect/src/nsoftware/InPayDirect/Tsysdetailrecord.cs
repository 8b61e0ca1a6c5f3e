/*
 * Holds one detail record as a designer-friendly component and forwards each record property's
 * reads and writes to a PaymentGateway.GatewayRequest engine object built in the constructor. The
 * constructor seeds that engine with a default for every property. It then resolves a licence and
 * records in rtk_pass whether Config, GetDetailAggregate, ParseAggregate and Reset must check the
 * runtime key again before they call into the engine. EngineException from the engine reaches
 * callers wrapped as InPayDirectTsysdetailrecordException. FireError passes errors to OnError
 * subscribers, optionally marshalled onto the InvokeThrough control's thread while syncObj is
 * held. GetDetailAggregate and ParseAggregate move the whole record as one string.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
namespace nsoftware.InPayDirect {
  /// <summary>
  /// OnError is the default event, so double-clicking the component in the designer wires up this
  /// event.
  /// </summary>
  [System.ComponentModel.DefaultEvent("OnError")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(TsysdetailrecordExtraValues))]
  public class Tsysdetailrecord : System.ComponentModel.Component, PaymentGateway.GatewayContext
  {
    /// <summary>
    /// Shared by every instance. It is passed to LicenseManager.LockContext and UnlockContext as
    /// the owner key, so both calls need this exact object.
    /// </summary>
    static private readonly object licenseManagerLock = new object();
    /// <summary>
    /// Engine request that stores every record field. The constructor creates it once and nothing
    /// reassigns it, and every accessor and method below dereferences it directly.
    /// </summary>
    private PaymentGateway.GatewayRequest obj;
    /// <summary>
    /// Lock object handed to obj at construction and locked by FireError while it marshals a raise.
    /// It is separate from whatever SyncRoot reports.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// Runtime key taken from the constructor, from the RuntimeLicense setter, or derived by the
    /// RuntimeLicense getter. The deferred ValidateRuntimeKey calls check whatever it holds at that
    /// moment.
    /// </summary>
    private string rtk;
    /// <summary>
    /// Licence returned only by the plain LicenseManager.Validate branch of the constructor. It
    /// stays null in every other branch.
    /// </summary>
    private System.ComponentModel.License lob;
    /// <summary>
    /// Nothing in this class assigns it, so GetHttpContext always falls through to
    /// GetHttpContextBase.
    /// </summary>
    static private object httpCtx = null;
		/// <summary>
		/// Always returns null in this build.
		/// </summary>
		private static object GetHttpContextBase() {
			return null;
		}
		/// <summary>
		/// Uses the cached httpCtx when set, otherwise the base lookup. Any exception from that
		/// lookup counts as "no context".
		/// </summary>
		private static object GetHttpContext() {
			try {
				// With httpCtx null and the base lookup returning null, this yields null. The
				// constructor therefore skips its runtime-context branch and, when there is no
				// engine licence or key, takes the final LicenseManager.Validate branch.
				return (httpCtx == null) ? GetHttpContextBase() : httpCtx;
			}
			catch(Exception) {
				return null;
			}
		}
    /// <summary>
    /// Handler signature for OnError. sender is this component, and e carries the error code, the
    /// description and the engine's charset.
    /// </summary>
    public delegate void OnErrorHandler(object sender, TsysdetailrecordErrorEventArgs e);
    /// <summary>
    /// Combined multicast delegate of all OnError subscribers. Null means nobody is subscribed, and
    /// FireError checks for that before building anything.
    /// </summary>
    private OnErrorHandler onErrorHandlers;
    /// <summary>
    /// Control used to marshal OnError handlers onto its thread. It is set only through
    /// InvokeThrough.
    /// </summary>
    private System.Windows.Forms.Control invoker;
    #region Constructors
    /// <summary>
    /// Used in code and by the designer. With no container and no key, licensing is left to the
    /// engine check or LicenseManager.
    /// </summary>
    public Tsysdetailrecord() : this(null, null) { }
    /// <summary>
    /// A non-null rtk sends licensing through ValidateRuntimeKey, unless the engine already reports
    /// a verified licence.
    /// </summary>
    public Tsysdetailrecord(string rtk) : this(null, rtk) { }

    /// <summary>
    /// Designer form: the component joins the container and is disposed along with it.
    /// </summary>
    public Tsysdetailrecord(System.ComponentModel.IContainer container) : this(container, null) { }

    /// <summary>
    /// Set once any runtime-key check has passed. After that the public methods skip the check.
    /// </summary>
    bool rtk_pass = false;
    /// <summary>
    /// Every other constructor chains here, passing null for the arguments it lacks. The steps run
    /// in this order: container registration, engine creation and seeding, then licence resolution.
    /// </summary>
    public Tsysdetailrecord(System.ComponentModel.IContainer container, string rtk)
    {
      // The component is added to the container before anything else. A licence exception thrown
      // further down therefore leaves it registered there.
      if(container != null)
        container.Add(this);
      // An EngineException while applying defaults is swallowed, so the component can be left with
      // only some defaults applied. The licence checks below still run.
      try { 
				syncObj = new object();
				// syncObj is shared with obj and also guards event marshalling in FireError. It
				// must exist before obj is built.
				obj = new PaymentGateway.GatewayRequest(this, syncObj);
        // setting default values for all fields
        obj.GetAccountType("000000000000");
        // Each call in this block seeds the field behind one public property, in the order the
        // properties are declared, using that property's DefaultValue. For example, GetState("N")
        // is the writer CardholderId uses, and its DefaultValue is "N". The designer compares what
        // a getter returns with that attribute when it decides whether to serialize the property,
        // so the two should change together. The seeding calls obj directly, so it skips the
        // property setters' wrapping.
        obj.GetState("N");
        obj.GetCardHolder("");
        obj.GetRoomNumber("");
        obj.GetClerkId("");
        obj.SetGuestCount(0);
        obj.GetStoreId("");
        obj.GetShiftId("");
        obj.GetTableNumber("");
        obj.GetCountry("");
        obj.SetSurcharge(0);
        obj.SetTerminal(0);
        obj.GetTrackData("");
        obj.SetCardPresent(false);
        obj.SetTip(0);
        obj.GetServiceCode("0");
        obj.SetTaxIndicator(1);
        obj.SetShipDays(0);
        obj.SetCashBack(0);
        obj.SetRecurring(false);
        obj.GetCvv("");
        obj.GetAuthCode("010101");
        obj.GetMemo("0");
        obj.GetReference("0");
        obj.GetNote("");
        obj.GetDeviceId("");
        obj.GetSerialNumber("");
        obj.GetLaneId("");
        obj.GetCity("");
        obj.GetCustomerCode("");
        obj.GetInvoice("");
        obj.GetPoNumber("");
        obj.GetCurrency("0");
        obj.GetFolioNumber("");
        obj.GetDescription("");
        obj.GetExpiry("0");
        obj.SetSignatureCaptured(true);
        obj.GetCheckNumber("");
        obj.GetEmail("010101");
        obj.GetPhone("000000000000000");
        obj.SetBatchNumber(0);
        obj.GetZip("000000");
        obj.SetTransactionType(0);
        obj.GetAddress("");
        obj.SetPartialApproval(false);
     } catch(PaymentGateway.EngineException) {
      }
      // Licence resolution order: the engine's own licence, then an explicit runtime key, then a
      // web-style context at runtime, and finally the standard LicenseManager check. Only the
      // first two branches set rtk_pass. The last two leave it false, so Config,
      // GetDetailAggregate, ParseAggregate and Reset repeat the key check on first use.
      if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
        // An engine-verified licence skips every later check, including the deferred
        // ValidateRuntimeKey calls in the public methods. lob stays null.
        this.rtk_pass = true;
      } else if (rtk != null) {
        // The key is stored before validation, so RuntimeLicense later returns the caller's key
        // instead of deriving one.
        this. rtk = rtk;
        // CheckRuntimeKey is expected to throw on a bad key. In that case rtk_pass stays false,
        // but rtk has already been stored on the line above.
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), rtk);
        // Reached only if validation returned without throwing.
        this.rtk_pass = true;
      } else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
        // Locking on the LicenseManager type serialises the swap of the process-wide
        // CurrentContext. Without it, two constructors running at once could restore each other's
        // context.
        lock(typeof(System.ComponentModel.LicenseManager)) {
          // Saved so the finally block can put back whichever context was active before.
          System.ComponentModel.LicenseContext licenseContext = System.ComponentModel.LicenseManager.CurrentContext;
          try { 
            // The runtime context is installed only for this Validate call. The finally block puts
            // the earlier context back even if validation throws.
            System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext(); // Not running in context of the designer
            // LockContext stops other code from replacing CurrentContext while Validate runs.
            // UnlockContext in the finally block must use the same licenseManagerLock object, or
            // it throws.
            System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
            // The licence returned here is discarded, so lob stays null. Because of the empty
            // catch, a failed validation still lets construction finish, with rtk_pass false.
            System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Tsysdetailrecord), this);
          }  catch(Exception) {
          }
          finally {
            // Unlocking comes before restoring, because LicenseManager refuses to change
            // CurrentContext while it is locked.
            System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
            // Restores the context saved before the swap, whether validation succeeded or threw.
            System.ComponentModel.LicenseManager.CurrentContext = licenseContext;
          }
        }
      } else {
        // In every other case LicenseManager.Validate runs directly and throws LicenseException if
        // no licence is valid. The returned licence is kept in lob and released in MyDispose.
        this.lob = System.ComponentModel.LicenseManager.Validate(typeof(nsoftware.InPayDirect.Tsysdetailrecord), this);
      }
    }
    #endregion Constructors
    #region Dispose
    /// <summary>
    /// Releases the licence first and then the engine request. The licence reference is cleared so
    /// a second call does nothing for it. obj is not cleared, so a repeated Dispose disposes obj
    /// again.
    /// </summary>
    private void MyDispose()
    {
      if(lob != null) {
        lob.Dispose();
        lob = null;
      }
      // If lob.Dispose throws, this line is not reached. The finally in Dispose still runs
      // base.Dispose.
      if(obj != null) obj.Dispose();
    }

		/// <summary>
		/// Browsable(false) keeps the key off the property grid. DefaultValue("") makes the
		/// designer treat an empty key as unchanged.
		/// </summary>
		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		[System.ComponentModel.DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [System.ComponentModel.Category("TSYSDetailRecord")]
    [Browsable(false)]
		public string RuntimeLicense
		{
      get {
        // A key that is set and non-empty is returned as is. Otherwise the getter tries to derive
        // one and caches it in rtk.
        if(rtk != null && rtk.Length > 0)
          return rtk;
        try {
          int errValue = 0;
          // Uses the same 63 and type as every ValidateRuntimeKey call in this class. On success
          // the derived key is cached for later reads.
          rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), ref errValue);
        }
        catch (Exception) {
        }
        // If derivation throws, rtk keeps its earlier null or empty value, so the getter returns
        // "" and never null. Setting "-" first stores "-" and then clears it to null, so the next
        // read here derives a key again.
        return rtk == null ? "" : rtk;
      }
      // Null and empty values are ignored and keep the current key. The single value "-" clears
      // the stored key, so the next get derives it again.
      set { if(value != null && value.Length > 0) rtk = value; if(value == "-") rtk = null;}
		}

    /// <summary>
    ///   Dispose will cleanup the instance.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // base.Dispose runs even if releasing the licence or the engine throws. The exception still
      // propagates afterwards.
      try {
        // MyDispose runs whatever the value of disposing, including a Dispose(false) call coming
        // from Component's finalizer.
        MyDispose();
      } finally {
        // When disposing is true, Component's base implementation removes the component from its
        // site's container and raises Disposed.
        base.Dispose(disposing);
      }
    }

    #endregion Dispose
    /// <summary>
    /// ParenthesizePropertyName places About at the top of the property grid, and the Editor
    /// attribute attaches AboutTsysdetailrecordTypeEditor for its edit button.
    /// </summary>
    [System.ComponentModel.ParenthesizePropertyName(true)]
    [System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
    [System.ComponentModel.DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
    [System.ComponentModel.Editor(typeof(AboutTsysdetailrecordTypeEditor), typeof(UITypeEditor))]
    public string About
    {
      // Fixed text. The setter ignores its value so the designer can show and "set" the property
      // without effect.
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      set { }
    }

    #region Events
    /// <summary>
    /// Information about errors during data delivery.
    /// </summary>
    [System.ComponentModel.Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError
    {
      // Synchronized accessors lock the instance, so adding and removing handlers from several
      // threads cannot lose a subscription.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add	{ onErrorHandlers += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { onErrorHandlers -= value; }
    }

    #endregion Events
    /// <summary>
    ///   If set to a valid Control, all event calls are synchronized
    ///   through it.
    /// </summary>
    [System.ComponentModel.Description("If set to a valid Control, all event calls are synchronized through it.")]
    [DefaultValue(null)]
    [Browsable(true)]
    public System.Windows.Forms.Control InvokeThrough {
      // No control is checked here. A disposed or handle-less control is only detected when
      // FireError uses it.
      get { return invoker; }
      set { invoker = value; }
    }

    #region Misc
    /// <summary>
    ///   Gets or sets an object that can be used to synchronize access to this component.
    /// </summary>
    [System.ComponentModel.Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SyncRoot
    {
      // The root comes from obj, not from the local syncObj. Setting it replaces what obj reports
      // and does not change the syncObj used in FireError.
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      // Only forwards the new value to obj. The getter reads it back through the IEngineAccess
      // cast.
      set { obj.SetSyncRoot(value); }
    }
    #endregion Misc
    #region Methods
    #endregion Methods
    #region Events firing

    /// <summary>
    /// Public but hidden from IntelliSense by EditorBrowsable(Never). No exception thrown by a
    /// handler reaches the caller of FireError.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      // With no subscribers nothing is built or raised. The error is then dropped silently.
      if(onErrorHandlers != null) {
        // One args object is shared by every handler in this raise, so a handler sees any changes
        // an earlier handler made to it.
        TsysdetailrecordErrorEventArgs errorCargs = new TsysdetailrecordErrorEventArgs();
        // The charset is copied from obj at the moment of the raise.
        errorCargs.Charset = obj.GetCharset();
        errorCargs._ErrorCode = errorCode;
        errorCargs._Description = description;
        try {
          // Handlers run on the control's thread only when InvokeRequired is true. Otherwise,
          // including when no control is set, they run on the calling thread.
          if(invoker != null && invoker.InvokeRequired) {
            System.IAsyncResult result;
							// The lock on syncObj is held while the handler runs on the control's
							// thread, and ThreadWaiter.Wait is given syncObj and a 10 ms interval
							// while the result is polled. Any code that takes syncObj must keep
							// this in mind, or a handler that needs that lock may wait on this
							// thread.
							lock(syncObj) {
							// The combined delegate is invoked as one unit, so all handlers run in
							// this single BeginInvoke call and the first handler to throw stops
							// the rest.
							result = invoker.BeginInvoke(onErrorHandlers, new object[2] { this, errorCargs });
							while (!result.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							// EndInvoke rethrows on this thread any exception a handler threw on
							// the control's thread, and the catch below wraps it.
							invoker.EndInvoke(result);
							}
          }
          else
            onErrorHandlers(this, errorCargs);
        }
        catch(Exception ex) {
          // Example: a handler that throws InvalidOperationException("boom") is reported as an
          // EngineException with code -1 and message "External application error: boom".
          PaymentGateway.EngineException engineEx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
          // The wrapped error goes to obj instead of being rethrown, so FireError returns normally
          // even when a handler fails.
          obj.ReportError(engineEx);
        }
      }
    }
    #endregion Events firing
    #region Public Properties
      /// <summary>
      /// The constructor's first seeding call writes "000000000000", matching DefaultValue. In this
      /// property and every one below, only EngineException is caught and rewrapped with the engine
      /// exception passed along. Other exception types propagate unchanged.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Original amount authorized before any reversals.")]
      [System.ComponentModel.DefaultValue("000000000000")]
      [System.ComponentModel.Browsable(true)]
      public string AuthorizedAmount {
        // Read through obj.GetTrackOne, while the value is written through obj.GetAccountType.
        get {
          try {
            return obj.GetTrackOne();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        // Accepts the string as given. Any format or length check is left to obj.
        set {
          try {
            obj.GetAccountType(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written through obj.GetState and read back through obj.GetShippingAddress. The constructor
      /// seeds "N", matching DefaultValue. Any string, null included, reaches obj without a check
      /// here.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Specifies the method used to verify the identity of the cardholder.")]
      [System.ComponentModel.DefaultValue("N")]
      [System.ComponentModel.Browsable(true)]
      public string CardholderId {
        get {
          try {
            return obj.GetShippingAddress();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetState(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCardHolder and read via obj.GetTrackTwo, seeded with "". The number
      /// passes through as a plain string, with no masking or length check in this class.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Customer's credit card number from the original authorization request.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string CardNumber {
        get {
          try {
            return obj.GetTrackTwo();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCardHolder(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetRoomNumber and read via obj.GetSessionId, seeded empty. The amount
      /// stays text, so its formatting is whatever the caller supplies.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Contains the ResponseCashBack amount from the original Debit or EBT transaction.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string DebitCashBack {
        get {
          try {
            return obj.GetSessionId();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetRoomNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetClerkId and read via obj.GetTerminalName, seeded with an empty string.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Contains the ResponseNetworkId returned in the original Debit or EBT response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string DebitNetworkId {
        get {
          try {
            return obj.GetTerminalName();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetClerkId(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The getter casts the int from obj.GetTerminalCount straight to the enum. An integer with
      /// no named member comes back as an unnamed enum value rather than an error. Seeded with 0
      /// through SetGuestCount.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordDebitReimbursementAttributes.raStandardRetail)]
      [System.ComponentModel.Description("Contains the ReimbursementAttribute from the original Debit or EBT request.")]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordDebitReimbursementAttributes DebitReimbursementAttribute {
        get {
          try {
            return (TsysdetailrecordDebitReimbursementAttributes) obj.GetTerminalCount();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            // The enum is cast to its underlying int with no range check, so an undefined value
            // such as (TsysdetailrecordDebitReimbursementAttributes)99 is passed to obj unchanged.
            obj.SetGuestCount((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetStoreId and read via obj.GetMerchantCategory, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Contains the ResponseRetrievalNumber returned in original Debit or EBT response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string DebitRetrievalNumber {
        get {
          try {
            return obj.GetMerchantCategory();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetStoreId(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetShiftId and read via obj.GetStoreName, seeded empty. No date parsing
      /// happens here, so the text is stored exactly as given.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Contains the ResponseSettleDate returned in the original Debit or EBT response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string DebitSettleDate {
        get {
          try {
            return obj.GetStoreName();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetShiftId(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetTableNumber and read via obj.GetRegion, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Contains the ResponseTrace returned from the original debit or EBT response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string DebitTrace {
        get {
          try {
            return obj.GetRegion();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetTableNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCountry and read via obj.GetShippingCity, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Electronic Commerce Indicator from the original authorization request.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ECI {
        get {
          try {
            return obj.GetShippingCity();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCountry(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The enum is written as its int through obj.SetSurcharge and read back by casting
      /// obj.GetLineCount, seeded with 0. Neither direction checks that the value is a defined
      /// member.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("This property contains a 1-character code identifying the source of the customer data.")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordEntryDataSources.edsTrack1)]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordEntryDataSources EntryDataSource {
        get {
          try {
            return (TsysdetailrecordEntryDataSources) obj.GetLineCount();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetSurcharge((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The enum is written as its int through obj.SetTerminal and read by casting obj.GetWeight,
      /// seeded with 0.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Used to identify the type of goods purchased over the Internet.")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordGoodsIndicators.tgiNotUsed)]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordGoodsIndicators GoodsIndicator {
        get {
          try {
            return (TsysdetailrecordGoodsIndicators) obj.GetWeight();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetTerminal((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetTrackData and read via obj.GetShippingState, seeded empty. The amount
      /// is text, so "5.00" and "500" reach obj exactly as typed.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Gratuity amount for settling restaurant industry transactions.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string Gratuity {
        get {
          try {
            return obj.GetShippingState();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetTrackData(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Bool written via obj.SetCardPresent and read via obj.IsMobileDevice, seeded false to match
      /// DefaultValue(false).
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Indicates whether this is a healthcare transaction.")]
      [System.ComponentModel.DefaultValue(false)]
      [System.ComponentModel.Browsable(true)]
      public bool Healthcare {
        get {
          try {
            return obj.IsMobileDevice();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetCardPresent(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The enum is written as its int via obj.SetTip and read by casting obj.GetTaxAmount, seeded
      /// with 0.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Type of charge made at a hotel (American Express cards only).")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordHotelChargeTypes.ctHotel)]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordHotelChargeTypes HotelChargeType {
        get {
          try {
            return (TsysdetailrecordHotelChargeTypes) obj.GetTaxAmount();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetTip((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetServiceCode and read via obj.GetTaxCode. It is seeded "0", matching
      /// DefaultValue("0"), rather than an empty string.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("The nightly rate for this hotel room (American Express cards only).")]
      [System.ComponentModel.DefaultValue("0")]
      [System.ComponentModel.Browsable(true)]
      public string HotelRateAmount {
        get {
          try {
            return obj.GetTaxCode();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetServiceCode(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The enum is written via obj.SetTaxIndicator and read by casting obj.GetUnitCount. Unlike
      /// the other enum properties, it is seeded with 1, not 0.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Code which indicates the industry the merchant is engaged in.")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordIndustryTypes.sitRetail)]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordIndustryTypes IndustryType {
        get {
          try {
            return (TsysdetailrecordIndustryTypes) obj.GetUnitCount();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetTaxIndicator((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Int written via obj.SetShipDays and read via obj.GetDiscount, seeded 0. Negative or very
      /// large counts are not rejected here.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Total number of installments (installment transactions only).")]
      [System.ComponentModel.DefaultValue(0)]
      [System.ComponentModel.Browsable(true)]
      public int InstallmentCount {
        get {
          try {
            return obj.GetDiscount();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetShipDays(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Int written via obj.SetCashBack and read via obj.GetFee, seeded 0. This class never
      /// compares it with InstallmentCount.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Current installment number (installment transactions only).")]
      [System.ComponentModel.DefaultValue(0)]
      [System.ComponentModel.Browsable(true)]
      public int InstallmentNumber {
        get {
          try {
            return obj.GetFee();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetCashBack(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Bool written via obj.SetRecurring and read via obj.IsVoided, seeded false.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Indicates whether this transaction has been partially reversed.")]
      [System.ComponentModel.DefaultValue(false)]
      [System.ComponentModel.Browsable(true)]
      public bool PartiallyReversed {
        get {
          try {
            return obj.IsVoided();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetRecurring(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCvv and read via obj.GetAccountNumber, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Optional purchase order number assigned by the merchant.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string PurchaseIdentifier {
        get {
          try {
            return obj.GetAccountNumber();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCvv(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetAuthCode and read via obj.GetCustomField. It is seeded "010101", the
      /// same text as DefaultValue, and the date text is stored without parsing.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Date the cardholder checked into the hotel or first drove away a rented vehicle.")]
      [System.ComponentModel.DefaultValue("010101")]
      [System.ComponentModel.Browsable(true)]
      public string RentalCheckIn {
        get {
          try {
            return obj.GetCustomField();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetAuthCode(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetMemo and read via obj.GetReference2, seeded "0". The whole list is one
      /// string, so any separators between charges are up to the caller.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("List of extra charges for Hotel/Auto transactions.")]
      [System.ComponentModel.DefaultValue("0")]
      [System.ComponentModel.Browsable(true)]
      public string RentalExtraCharges {
        get {
          try {
            return obj.GetReference2();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetMemo(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// A string, not a bool: written via obj.GetReference and read via obj.GetStatus, seeded "0".
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Indicates whether the cardholder is a no-show (auto rental and hotel industries only).")]
      [System.ComponentModel.DefaultValue("0")]
      [System.ComponentModel.Browsable(true)]
      public string RentalNoShow {
        get {
          try {
            return obj.GetStatus();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetReference(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetNote and read via obj.GetComment, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("City where the rental car was returned (MasterCard only).")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string RentalReturnCity {
        get {
          try {
            return obj.GetComment();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetNote(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetDeviceId and read via obj.GetCategory, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Id of the location where the rental vehicle was returned (MasterCard only).")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string RentalReturnLocation {
        get {
          try {
            return obj.GetCategory();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetDeviceId(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetSerialNumber and read via obj.GetSubCategory, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("State or country where the rental car was returned (MasterCard only).")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string RentalReturnState {
        get {
          try {
            return obj.GetSubCategory();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetSerialNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetLaneId and read via obj.GetSku, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Name of the person renting the vehicle (MasterCard only).")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string RenterName {
        get {
          try {
            return obj.GetSku();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetLaneId(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCity and read via obj.GetShippingName, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Authorization Characteristics Indicator from the original authorization request.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string RequestedACI {
        get {
          try {
            return obj.GetShippingName();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCity(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCustomerCode and read via obj.GetOrderNumber, seeded empty. It is a
      /// separate field from RequestedACI above.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Authorization Characteristics Indicator from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseACI {
        get {
          try {
            return obj.GetOrderNumber();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCustomerCode(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetInvoice and read via obj.GetMerchantName, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Response Approval Code from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseApprovalCode {
        get {
          try {
            return obj.GetMerchantName();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetInvoice(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetPoNumber and read via obj.GetMerchantPhone, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Auth Source Code from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseAuthSource {
        get {
          try {
            return obj.GetMerchantPhone();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetPoNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCurrency and read via obj.GetMerchantState, seeded "0" to match
      /// DefaultValue.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Address Verification Code from the original authorization response.")]
      [System.ComponentModel.DefaultValue("0")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseAVS {
        get {
          try {
            return obj.GetMerchantState();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCurrency(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetFolioNumber and read via obj.GetBarcode, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Card Level results returned from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseCardLevel {
        get {
          try {
            return obj.GetBarcode();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetFolioNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetDescription and read via obj.GetMerchantZip, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Response code from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ResponseCode {
        get {
          try {
            return obj.GetMerchantZip();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetDescription(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetExpiry and read via obj.GetBillingName, seeded "0". As with
      /// AuthorizedAmount, the amount stays text with no numeric check here.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("The amount that the customer will be charged.")]
      [System.ComponentModel.DefaultValue("0")]
      [System.ComponentModel.Browsable(true)]
      public string SettlementAmount {
        get {
          try {
            return obj.GetBillingName();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetExpiry(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Bool written via obj.SetSignatureCaptured and read via obj.IsEmvCapable. It is the only
      /// bool property seeded true, matching DefaultValue(true).
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Used for HealthCare transactions. Identifies if the merchant verified the purchased items against an Inventory Information Approval System (IIAS).")]
      [System.ComponentModel.DefaultValue(true)]
      [System.ComponentModel.Browsable(true)]
      public bool Substantiated {
        get {
          try {
            return obj.IsEmvCapable();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetSignatureCaptured(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetCheckNumber and read via obj.GetImageUrl, seeded empty. Nothing in this
      /// class adds authorizations together, so the total is whatever the caller sets.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Sum total of all the original authorization and all subsequent incremental authorizations.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string TotalAuthorizedAmount {
        get {
          try {
            return obj.GetImageUrl();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetCheckNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetEmail and read via obj.GetBillingAddress. It is seeded "010101", the
      /// same text RentalCheckIn gets.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Local Transaction Date from the original authorization response.")]
      [System.ComponentModel.DefaultValue("010101")]
      [System.ComponentModel.Browsable(true)]
      public string TransactionDate {
        get {
          try {
            return obj.GetBillingAddress();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetEmail(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetPhone and read via obj.GetBillingCity. It is seeded with the same
      /// string of zeros as its DefaultValue.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Transaction Identifier from the original authorization response.")]
      [System.ComponentModel.DefaultValue("000000000000000")]
      [System.ComponentModel.Browsable(true)]
      public string TransactionId {
        get {
          try {
            return obj.GetBillingCity();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetPhone(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Int written via obj.SetBatchNumber and read via obj.GetShippingCountryCode, seeded 0.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Transaction Number from the original authorization request.")]
      [System.ComponentModel.DefaultValue(0)]
      [System.ComponentModel.Browsable(true)]
      public int TransactionNumber {
        get {
          try {
            return obj.GetShippingCountryCode();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetBatchNumber(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetZip and read via obj.GetBillingState, seeded "000000" to match
      /// DefaultValue.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Local transaction time from the original authorization response.")]
      [System.ComponentModel.DefaultValue("000000")]
      [System.ComponentModel.Browsable(true)]
      public string TransactionTime {
        get {
          try {
            return obj.GetBillingState();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetZip(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// The enum is written as its int via obj.SetTransactionType and read by casting
      /// obj.GetQuantity, seeded with 0.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Indicates transaction type for this detail record.")]
      [System.ComponentModel.DefaultValue(TsysdetailrecordTransactionTypes.dttCardNotPresent)]
      [System.ComponentModel.Browsable(true)]
      public TsysdetailrecordTransactionTypes TransactionType {
        get {
          try {
            return (TsysdetailrecordTransactionTypes) obj.GetQuantity();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetTransactionType((int) value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Written via obj.GetAddress and read via obj.GetBillingCountry, seeded empty.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
      [System.ComponentModel.Description("Validation Code from the original authorization response.")]
      [System.ComponentModel.DefaultValue("")]
      [System.ComponentModel.Browsable(true)]
      public string ValidationCode {
        get {
          try {
            return obj.GetBillingCountry();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.GetAddress(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
      /// <summary>
      /// Bool written via obj.SetPartialApproval and read via obj.IsTrial, seeded false. Its
      /// seeding call is the last one in the constructor's default block.
      /// </summary>
      [System.ComponentModel.Category("TSYSDetailRecord")]
 
      [System.ComponentModel.Description("Indicates whether this transaction has been voided.")]
      [System.ComponentModel.DefaultValue(false)]
      [System.ComponentModel.Browsable(true)]
      public bool VoidTransaction {
        get {
          try {
            return obj.IsTrial();
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
        set {
          try {
            obj.SetPartialApproval(value);
          } catch(PaymentGateway.EngineException ex) {
            throw new InPayDirectTsysdetailrecordException(ex);
          }
        }
      }
    #endregion
    #region Config Settings (Design Time)
    /// <summary>
    /// Returns/sets the value of the specified configuration setting.
    /// </summary>
    /// <remarks>
    /// Configuration settings provide a means for accessing additional
    /// properties of a component.  If necessary, these additional properties
    /// may be manipulated using strings.
    /// </remarks>
    /// <param name="configurationString"> A string containing the configuration command in name=value pair.</param>
    public string Config(string configurationString)
    {
      // rtk_pass is false here in two cases: the constructor took the runtime-context or
      // LicenseManager branch, or ValidateRuntimeKey threw there. The key checked now is whatever
      // rtk holds, which may have been set later through RuntimeLicense. If this check throws, the
      // flag stays false and the next call checks again.
      if (!this.rtk_pass)
      {
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), rtk);
        // Set only after validation returns. The flag is shared, so passing the check in any of
        // the four public methods turns it off for all of them.
        this.rtk_pass = true;
      }
      // "NodeID" is matched exactly, including case, and answered from ConfigDefaults without
      // going through obj. Any other string, including one such as "NodeID=x", goes to obj.
      if (configurationString == "NodeID") 
	  {
		// Answered from ConfigDefaults without touching obj, so it does not depend on the engine's
		// state.
		return PaymentGateway.ConfigDefaults.GetNodeId();
      }
      // An EngineException from obj, for example an unknown setting name, reaches the caller as
      // InPayDirectTsysdetailrecordException.
      try {
        // Config is reached through the IEngineAccess cast, the same interface SyncRoot's getter
        // uses.
        return ((PaymentGateway.IEngineAccess)this.obj).Config(configurationString);
      } catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectTsysdetailrecordException(ex);
      }
    }
    #endregion Config Settings (Design Time)
      /// <summary>
      /// Returns a string aggregate of all the current property values.
      /// </summary>
      /// <remarks>
      /// Returns a string aggregate of all the current property values.
      ///
      /// The string aggregate is an encapsulated container of the current property values.  Use this method to capture all
      /// current property values, then call <code>ParseAggregate</code> to set all property values at one time later, if desired.
      /// </remarks>
      public string GetDetailAggregate() {

        // Same one-time key check as in Config.
        if (!this.rtk_pass)
        {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), rtk);
          this.rtk_pass = true;
        }

        try {
          // The aggregate is whatever obj.GetRequestXml returns. ParseAggregate hands such a
          // string to obj.GetTokenValue, so the round trip relies on those two engine members
          // matching.
          return this.obj.GetRequestXml();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectTsysdetailrecordException(ex);
        }
      
      }
      /// <summary>
      /// A method to restore all configuration settings from a string.
      /// </summary>
      /// <remarks>
      /// Call this function to restore all property values from an aggregate
      /// string, acquired earlier by calling <code>GetDetailAggregate</code>.
      /// </remarks>
      /// <param name = "aggregate"> The string containing the aggregated property values.</param>
      public void ParseAggregate(string aggregate) {

        if (!this.rtk_pass)
        {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), rtk);
          this.rtk_pass = true;
        }
          try {
            // The string goes to obj unchanged. obj decides what happens with null or malformed
            // input, and any EngineException it raises arrives as
            // InPayDirectTsysdetailrecordException.
            this.obj.GetTokenValue(aggregate);
          } catch (PaymentGateway.EngineException ex) {
             throw new InPayDirectTsysdetailrecordException(ex);
          }
      
      }
      /// <summary>
      /// This method is not currently used.
      /// </summary>
      public void Reset() {
        // Despite its summary, Reset still performs the key check and calls into obj.
        if (!this.rtk_pass)
        {
          PaymentGateway.LicenseHelper.ValidateRuntimeKey(63, typeof(nsoftware.InPayDirect.Tsysdetailrecord), rtk);
          this.rtk_pass = true;
        }

        try {
          // The value GetPageCount returns is discarded. Only an EngineException from it reaches
          // the caller, wrapped.
          this.obj.GetPageCount();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectTsysdetailrecordException(ex);
        }

      }

   }

}
