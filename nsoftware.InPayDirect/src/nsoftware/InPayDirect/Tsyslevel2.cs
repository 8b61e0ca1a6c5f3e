/*
 * Tsyslevel2 is a component that holds the fields of a Level2Request engine object and exposes
 * them as properties. Each property and method forwards to that object and rethrows any
 * EngineException as InPayDirectTsyslevel2Exception. The constructor sets the defaults, then
 * checks the license along one of four paths. If a path leaves rtk_pass false, Config, GetAddendum
 * and Reset validate rtk on their first call. FireError raises OnError either directly or
 * marshalled through the InvokeThrough control.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <include file='TSYSLevel2.xml' path='doc/type[@name="Tsyslevel2ExtraValues"]/*' />
  [LicenseProvider(typeof(Tsyslevel2ExtraValues))]
  [DefaultEvent("OnError")]
  public class Tsyslevel2: Component, IPaymentComponent12 {

    /// <summary>
    /// Private token passed to LicenseManager.LockContext and UnlockContext, so only this class can
    /// unlock the context it swapped in.
    /// </summary>
    private static readonly object licenseManagerLock = new object();
    private static object httpCtx = null;
    /// <summary>
    /// Engine object holding all property state; it is created in the constructor with syncObj and
    /// disposed in MyDispose.
    /// </summary>
    private Level2Request obj = null;
    /// <summary>
    /// Shared with the engine and also used by FireError as the lock and wait object during
    /// marshalled event calls.
    /// </summary>
    private object syncObj = null;
    /// <summary>
    /// Runtime key, set by the constructor or the RuntimeLicense setter, or derived and cached by
    /// the RuntimeLicense getter.
    /// </summary>
    private string rtk = null;
    /// <summary>
    /// License returned by the plain LicenseManager.Validate path; MyDispose releases it.
    /// </summary>
    private System.ComponentModel.License lob = null;


    public Tsyslevel2(): this(null,null) { }
    public Tsyslevel2(string rtk): this(null,rtk) { }
    public Tsyslevel2(IContainer container): this(container,null) { }
    /// <summary>
    /// Becomes true once a license check has passed; while it is false, each public method
    /// validates rtk before doing any work.
    /// </summary>
    private bool rtk_pass = false;
    public Tsyslevel2(IContainer container, string rtk) {
      if (container != null) { container.Add(this); }
      // These defaults match the DefaultValue attributes on the properties; an engine failure here
      // is swallowed so that construction still finishes.
      try {
        syncObj = new object();
        obj = new Level2Request(this, syncObj);
        obj.SetCardholderReference("");
        obj.SetChargeDescriptor("");
        obj.SetSalesTax("");
        obj.SetShippedToZip("");
        obj.SetSupplierNumber("");
        obj.SetCardType(0);
        obj.SetIsTaxExempt(false);
        obj.SetLocalSalesTax("");
        obj.SetPurchaseOrderNumber("");
      }
      catch (EngineException) {
      }
      // Checks run in order: an already verified engine, then an explicit key, then a web context
      // at runtime, then the standard LicenseManager check. Only the first two set rtk_pass.
      if (IEngineAccess.IsLicenseVerified()) {
        rtk_pass = true;
      } else if (rtk != null) {
        this.rtk = rtk;
        LicenseHelper.ValidateRuntimeKey(67, typeof(Tsyslevel2), rtk);
        rtk_pass = true;
      } else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
      
        LicenseContext oldContext;

        // CurrentContext is process-wide, so swapping it happens under a lock on the
        // LicenseManager type. The finally block restores the old context even if Validate throws;
        // any failure is swallowed and left to the lazy check in the public methods.
        lock(typeof(LicenseManager)) {
          oldContext = LicenseManager.CurrentContext;
          try {
            LicenseManager.CurrentContext = new RuntimeLicenseContext();
            LicenseManager.LockContext(licenseManagerLock);
            LicenseManager.Validate(typeof(Tsyslevel2), this);
          }
          catch (Exception) {
          }
          finally {
            LicenseManager.UnlockContext(licenseManagerLock);
            LicenseManager.CurrentContext = oldContext;
          }
        }

      } else {
        // During this call the provider's GetLicense may copy a saved key into RuntimeLicense,
        // which fills rtk for the later ValidateRuntimeKey call.
        lob = LicenseManager.Validate(typeof(Tsyslevel2), this);
      }
    }

    /// <summary>
    /// Releases the license first, then the engine; lob is nulled so that a second call skips the
    /// license.
    /// </summary>
    private void MyDispose() {
      if (lob != null) {
        lob.Dispose();
        lob = null;
      }
      if (null != obj)
        obj.Dispose();
    }

    private static object GetHttpContextBase() {
      return null;
    }

    /// <summary>
    /// Returns the cached httpCtx when it is set; otherwise it falls back to GetHttpContextBase,
    /// and any exception gives null.
    /// </summary>
    private static object GetHttpContext() {
      try {
        return httpCtx != null ? httpCtx : GetHttpContextBase();
      } catch {
        return null;
      }
    }

    /// <summary>
    /// Gets or sets the run-time license key.
    /// </summary>
    [DefaultValue("")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("TSYSLevel2")]
    [Description("Runtime license key (derived automatically from the development license).")]
    public string RuntimeLicense {
      get {
        // A non-empty key is returned as is; otherwise a key is derived with LicenseHelper, cached
        // in rtk, and an empty string is returned if none could be derived.
        if (rtk != null && rtk.Length > 0) return rtk;
        try {
  int pa = 0;
        rtk = LicenseHelper.GetRuntimeKey(67, typeof(Tsyslevel2), ref pa);
        } catch (Exception) {}
        return (rtk != null) ? rtk : "";
      }
      set {
        // Null or empty values are ignored and keep the current key; "-" first sets rtk and then
        // the next line clears it, so the next get derives the key again.
        if (value != null && value.Length > 0) this.rtk = value;
    if (value == "-") this.rtk = null;
      }
    }

    /// <summary>
    /// Component cleanup
    /// </summary>
    protected override void Dispose(bool disposing) {
      // The finally block ensures base.Dispose runs even if releasing the license or engine
      // throws.
      try {
        MyDispose();
      }
      finally {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Version information about the component.
    /// </summary>
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
    [Editor(typeof(AboutTsyslevel2TypeEditor), typeof(UITypeEditor))]
    [Description("Information about the component. Click to visit the product web page.")]
    [ParenthesizePropertyName(true)]
    public string About {
      get { return "Direct Payment Integrator V6 [Build 6160]"; }
      // The setter discards the value, so designer serialization can assign it without effect.
      set { }
    }

    public delegate void OnErrorHandler(object sender, Tsyslevel2ErrorEventArgs e);
    /// <summary>
    /// Handler list for OnError; add and remove are synchronized on the instance.
    /// </summary>
    private OnErrorHandler cbx = null;
    /// <summary>
    ///   Fired when the component reports an error.
    /// </summary>
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { cbx += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { cbx -= value; }
    }

    /// <summary>
    /// When set and InvokeRequired is true, FireError runs handlers through this control instead of
    /// calling them directly.
    /// </summary>
    Control invoker = null;
    /// <summary>
    ///   If set to a valid Control, all event calls are synchronized through it.
    /// </summary>
    /// <remarks>
    ///   When set, whenever an event would be fired, the component's event calling code will use the
    ///   control's BeginInvoke method, rather than calling the event directly.
    ///   This is used primarily for synchronizing the events to the thread that created the Control,
    ///   however any desired threading behavior can be achieved by deriving a custom controls that performs an alternate
    ///   action in its BeginInvoke method.
    /// </remarks>
    [DefaultValue(null)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    [Browsable(true)]
    public Control InvokeThrough {
      get { return invoker; }
      set { invoker = value; }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="SyncRoot"]/*' />
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    public object SyncRoot { get { return ((IEngineAccess)obj).GetSyncRoot(); } set { ((IEngineAccess)obj).SetSyncRoot(value); } }


    /// <summary>
    /// Signals an error during the data delivery.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, string description) {
      // The event arguments are built only when there is at least one subscriber; Charset is taken
      // from the engine.
      if (cbx != null) {
        Tsyslevel2ErrorEventArgs e = new Tsyslevel2ErrorEventArgs();
        e.Charset = obj.GetCharset();
        e._ErrorCode = errorCode;
        e._Description = description;
        try {
          if (invoker != null && invoker.InvokeRequired) {
    // The call is started with BeginInvoke and ThreadWaiter.Wait(syncObj, 10) is repeated until
    // IsCompleted; EndInvoke then finishes the call, all while syncObj is held.
    lock(syncObj) {
          IAsyncResult ar = invoker.BeginInvoke(cbx, new object[] { this, e });
            while (!ar.IsCompleted)
              ThreadWaiter.Wait(syncObj, 10);
              invoker.EndInvoke(ar);
            }
          } else {
            cbx(this, e);
          }
        } catch (Exception ex) {
          // A handler exception is not rethrown; it is wrapped with code -1 and an "External
          // application error: " prefix and passed to the engine's ReportError.
          EngineException wme = new EngineException(ex, -1, "External application error: " + ex.Message);
          obj.ReportError(wme);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="AmexCardholderReference"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Reference number supplied by the card holder.")]
    public string AmexCardholderReference {
      // Like every property below, this getter and setter pass straight through to the engine, and
      // an EngineException surfaces as InPayDirectTsyslevel2Exception.
      get {
        try {
          return obj.GetCardholderReference();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetCardholderReference(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="AmexChargeDescriptor"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Description of this transaction.")]
    public string AmexChargeDescriptor {
      get {
        try {
          return obj.GetChargeDescriptor();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetChargeDescriptor(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="AmexSalesTax"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Portion of the transaction amount which is sales tax.")]
    public string AmexSalesTax {
      get {
        try {
          return obj.GetSalesTax();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetSalesTax(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="AmexShippedToZip"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("The zip code to which the commodity was shipped.")]
    public string AmexShippedToZip {
      get {
        try {
          return obj.GetShippedToZip();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetShippedToZip(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="AmexSupplierNumber"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Supplier Reference Number contained in the American Express Level 2 addendum.")]
    public string AmexSupplierNumber {
      get {
        try {
          return obj.GetSupplierNumber();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetSupplierNumber(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="CardType"]/*' />
    [DefaultValue(Tsyslevel2CardTypes.tctVisa)]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("The card type for which a Level2 or Level3 addendum will be created.")]
    public Tsyslevel2CardTypes CardType {
      get {
        try {
          // The engine's integer is cast to the enum without a range check, and the setter passes
          // the underlying integer of the enum value.
          return (Tsyslevel2CardTypes)obj.GetCardType();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetCardType((int)value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="IsTaxExempt"]/*' />
    [DefaultValue(false)]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Indicates whether this purchasing card qualifies for tax-exempt status.")]
    public bool IsTaxExempt {
      get {
        try {
          return obj.GetIsTaxExempt();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetIsTaxExempt(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="LocalSalesTax"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Sales tax charged in addition to the original TransactionAmount .")]
    public string LocalSalesTax {
      get {
        try {
          return obj.GetLocalSalesTax();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetLocalSalesTax(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/prop[@name="PurchaseOrderNumber"]/*' />
    [DefaultValue("")]
    [Browsable(true)]
    [Category("TSYSLevel2")]
    [Description("Optional customer-specified purchase order number.")]
    public string PurchaseOrderNumber {
      get {
        try {
          return obj.GetPurchaseOrderNumber();
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
      set {
        try {
          obj.SetPurchaseOrderNumber(value);
        } catch(EngineException ex) {
          throw new InPayDirectTsyslevel2Exception(ex);
        }
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/method[@name="Config#System.String"]/*' />
    public string Config(string configurationString) {
      // The first call validates rtk if no license check has passed yet; later calls skip this.
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(67, typeof(Tsyslevel2), rtk);
        rtk_pass = true;
      }
      // The exact, case-sensitive key "NodeID" is answered by ConfigDefaults without asking the
      // engine; every other string goes to obj.Config.
      if (configurationString == "NodeID") {
        return ConfigDefaults.GetNodeId();
      }
      try {
        return obj.Config(configurationString);
      } catch(EngineException ex) {
        throw new InPayDirectTsyslevel2Exception(ex);
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/method[@name="GetAddendum"]/*' />
    public string GetAddendum() {
      // The addendum is whatever text the engine's ToXml produces from the current property
      // values.
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(67, typeof(Tsyslevel2), rtk);
        rtk_pass = true;
      }
      try {
        return obj.ToXml();
      } catch(EngineException ex) {
        throw new InPayDirectTsyslevel2Exception(ex);
      }
    }

    /// <include file='TSYSLevel2.xml' path='doc/method[@name="Reset"]/*' />
    public void Reset() {
      // Clearing the fields is left entirely to the engine; the constructor's defaults are not
      // reapplied here.
      if (!rtk_pass) {
        LicenseHelper.ValidateRuntimeKey(67, typeof(Tsyslevel2), rtk);
        rtk_pass = true;
      }
      try {
        obj.Reset();
      } catch(EngineException ex) {
        throw new InPayDirectTsyslevel2Exception(ex);
      }
    }

  }
}
