/*
 * Fdmslevel3 is a designer-friendly component that exposes card type and line items for a Level 3
 * addendum and returns the generated addendum text. All state lives in one
 * PaymentGateway.LineItemData engine object built in the constructor; properties and methods
 * forward to it and rewrap its EngineException as public exception types. Licensing runs first in
 * the constructor, and if it did not mark the instance as passed, Config, GetAddendum and Reset
 * validate the stored runtime key before doing any work. Errors raised by the engine reach callers
 * through OnError, which can be marshalled onto a UI control's thread.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using nsoftware.InPayDirect;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// LicenseManager.Validate calls on this type are served by Fdmslevel3ExtraValues.GetLicense, so
  /// that provider decides which license object the constructor receives.
  /// </summary>
  [LicenseProvider(typeof(Fdmslevel3ExtraValues))]
  [DefaultEvent("OnError")]
  public class Fdmslevel3 : System.ComponentModel.Component, PaymentGateway.ILineItemHost {
    private static readonly object licenseManagerLock = new object();
    private static object httpCtx = null;

    private static object GetHttpContextBase() {
      return null;
    }

    /// <summary>
    /// Returns httpCtx when it is set and otherwise asks GetHttpContextBase; any exception from
    /// either yields null, which routes the constructor to its last licensing branch instead of the
    /// HTTP one.
    /// </summary>
    private static object GetHttpContext() {
      try {
        return httpCtx ?? Fdmslevel3.GetHttpContextBase();
      } catch {
        return null;
      }
    }

    /// <summary>
    /// Engine object that holds the line items, card type, configuration and charset; every public
    /// member below delegates to it.
    /// </summary>
    private PaymentGateway.LineItemData obj;
    
    /// <summary>
    /// Lock shared with the engine object and used by FireError while waiting on a marshalled event
    /// call.
    /// </summary>
    private Object syncObj;

    // the runtime license
    private String rtk; 
    /// <summary>
    /// License returned by LicenseManager.Validate in the plain branch of the constructor;
    /// MyDispose disposes it.
    /// </summary>
    private System.ComponentModel.License lob;

    /// constructors ///
    public Fdmslevel3() : this((IContainer)null, (String)null) {}
    public Fdmslevel3(String rtk) : this((IContainer)null, rtk) {}
    public Fdmslevel3(IContainer container) : this(container, (String)null) {}

    // this is the actual constructor that is called
    // it adds itself to the received IContainer if it is not null
    // Then, it tries to validate the runtime license, if it is not null.
    private bool rtk_pass = false;
    /// <summary>
    /// The engine object is created before any license check, so obj is set even when license
    /// validation later throws out of this constructor.
    /// </summary>
    public Fdmslevel3(IContainer container, string rtk) {
      if (container != null) {
        container.Add(this);
      }
  
      try{
        this.syncObj = new object();
        this.obj = new PaymentGateway.LineItemData(this, this.syncObj);
        // The EngineException is ignored so an engine failure on this initial call does not stop
        // construction.
        obj.GetLineItemValue(0);
      }
      catch(PaymentGateway.EngineException) {
      }

      // A license already verified by the engine skips every other check and leaves rtk unused.
      if (PaymentGateway.IEngineAccess.IsLicenseVerified())
      {
        rtk_pass = true;
        return;
      }
      
      if ((Object)rtk != null) {
        this.rtk = rtk;
        // An invalid key makes this call throw out of the constructor, so rtk_pass is only set
        // after it returns.
        PaymentGateway.LicenseHelper.ValidateRuntimeKey(18, typeof(Fdmslevel3), rtk);
        rtk_pass = true;
      } else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
        // Holding the LicenseManager type lock for the whole swap keeps other threads from seeing
        // the temporary RuntimeLicenseContext; the inner finally restores the previous context and
        // unlocks it even when Validate fails, and that failure is swallowed, leaving rtk_pass
        // false.
        Monitor.Enter(typeof(LicenseManager));
        try {
          LicenseContext prevLicCtx = LicenseManager.CurrentContext;
          try {
            LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
            LicenseManager.LockContext(licenseManagerLock);
            LicenseManager.Validate(typeof(Fdmslevel3), this);
          } catch (Exception) {
          } finally {
            LicenseManager.UnlockContext(licenseManagerLock);
            LicenseManager.CurrentContext = prevLicCtx;
          }
        }  finally { Monitor.Exit(typeof(LicenseManager)); }
      } else {
        // Runs when no key was passed and the HTTP branch does not apply; here a failed validation
        // propagates as an exception from the constructor.
        this.lob = LicenseManager.Validate(typeof(Fdmslevel3), this);
      }

    }

    /// <summary>
    /// Nulling lob guards against disposing the license twice; obj is disposed but kept referenced.
    /// </summary>
    private void MyDispose() {
      if (this.lob != null) { this.lob.Dispose(); this.lob = null; }
      if (this.obj != null) this.obj.Dispose(); 
    }
    
    [DefaultValue("")]
    [Browsable(false)]
    [Category("FDMSLevel3")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Description("Runtime license key (derived automatically from the development license).")]
    public string /* HIDDEN */ RuntimeLicense {
      get {
        // A non-empty stored key wins; otherwise the key is looked up and cached in rtk, and
        // lookup failures give an empty string rather than an exception.
        if ((Object)this.rtk != null && this.rtk.Length > 0) return this.rtk;

        try {
          int fileIndex = 0;
          this.rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(18, typeof(Fdmslevel3), ref fileIndex);
        } catch (Exception) { }
        return (Object)this.rtk == null ? "" : this.rtk;
      }
      // Because "-" is itself non-empty, the first check stores it and the second immediately
      // replaces it with null; null or empty values leave the stored key unchanged.
      set {
        // store value only if it's non-null and not empty
        if ((Object)value != null && value.Length > 0) this.rtk = value;
        // "-" clears the stored key
        if (value == "-") this.rtk = null;
      }
    }


    /// <summary>
    /// MyDispose runs inside try so base.Dispose still executes if releasing the license or engine
    /// throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        MyDispose();
      } finally {
        base.Dispose(disposing);
      }
    }

    
    [DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
    [ParenthesizePropertyName(true)]
    [Description("Information about the component. Click to visit the product web page.")]
    [Editor(typeof(AboutFdmslevel3TypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string About {
      get {
        return "Direct Payment Integrator V6 [Build 6160]";
      }
      // Assignments are discarded so the getter always returns the fixed build string.
      set {}
    }


    /// <summary>
    /// Information about errors during data delivery.
    /// </summary>
    [Description("Information about errors during data delivery.")]
    public event OnErrorHandler OnError {
      // Synchronized on an instance accessor locks the component itself, so concurrent subscribe
      // and unsubscribe calls cannot lose a handler in bsv.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { bsv += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { bsv -= value; }
    }


    public delegate void OnErrorHandler(object sender, Fdmslevel3ErrorEventArgs e);

    /// <summary>
    /// If set to a valid Control, all event calls are synchronized through it.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Description("If set to a valid Control, all event calls are synchronized through it.")]
    public Control InvokeThrough {
      get {
        return this.invoker;
      }
      set {
        this.invoker = value;
      }
    }
    /// <summary>
    /// Gets or sets an object that can be used to synchronize access to this component.
    /// </summary>
    [Browsable(false)]
    [Description("Gets or sets an object that can be used to synchronize access to this component.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]    
    public Object SyncRoot {
      // Reads go through the IEngineAccess interface while writes go to the engine directly; the
      // value lives in the engine, not in syncObj.
      get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
      set { obj.SetSyncRoot(value); }
    }



    private Control invoker;
    private OnErrorHandler bsv; /* buffered server event */
    /* Invokes the OnError event. */
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FireError(int errorCode, String description) {
      if (this.bsv != null) {
        Fdmslevel3ErrorEventArgs args = new Fdmslevel3ErrorEventArgs();
        // The charset is copied so the event args decode text the same way the engine does.
        args.Charset = obj.GetCharset();
        args._ErrorCode = errorCode;
        args._Description = description;
        try {
          if ((this.invoker != null) && this.invoker.InvokeRequired) {
            IAsyncResult res;

            lock (syncObj) {
              res = this.invoker.BeginInvoke(this.bsv, new object[] {this, args});
              while (!res.IsCompleted) {
                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
              }

              this.invoker.EndInvoke(res);
            }
          }
          else {
            this.bsv(this, args);
          }
        }
        catch (Exception ex) {
          PaymentGateway.EngineException ex0 = new PaymentGateway.EngineException(ex, -1, ((("External application error: " + ex.Message))));
          obj.ReportError(ex0);
        }
      }
    }


    [System.ComponentModel.Category("FDMSLevel3")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Description("A collection of line items to be included in the Level 3 addendum.")]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public FDMSLineItemList LineItems {
      get {

        try {
          // Each read wraps the engine's current items in a new list object, and failures surface
          // as the base InPayDirectException rather than the component-specific type.
          return new FDMSLineItemList(this.obj.GetItems(), false);;
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      
      }
    }

    [System.ComponentModel.DefaultValue(Fdmslevel3CardTypes.fctUnknown)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Description("The card type for which a Level 2 or Level 3 addendum will be created.")]
    [System.ComponentModel.Category("FDMSLevel3")]
    public Fdmslevel3CardTypes CardType {
      get {

        try {
          // The card type is the engine's integer value cast to Fdmslevel3CardTypes, so an integer
          // outside the enum still comes back as an unnamed enum value.
          return (Fdmslevel3CardTypes) obj.GetLineItemCount();
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectFdmslevel3Exception(ex);
        }
      }
      set {

        try {
          // The enum is handed to the engine as its integer value; the constructor makes the same
          // call with 0.
          obj.GetLineItemValue((int)value);
        }
        catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectFdmslevel3Exception(ex);
        }
      }
    }





    /// <summary>
    /// Sets or retrieves a configuration setting.
    /// </summary>
    public String Config(String configurationString) {
      // Covers instances whose constructor did not mark the license as passed; if rtk is null or
      // invalid the validation call throws before the setting is read.
      if (!rtk_pass) {
         PaymentGateway.LicenseHelper.ValidateRuntimeKey(18, typeof(Fdmslevel3), rtk);
         rtk_pass = true;
      }
      // "NodeID" is answered from ConfigDefaults without consulting the engine, and only an exact,
      // case-sensitive match takes this path.
      if (configurationString=="NodeID") return PaymentGateway.ConfigDefaults.GetNodeId();
      try {
        return this.obj.Config(configurationString);
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectFdmslevel3Exception(ex);
      }
    }
    /// <summary>
    /// Returns the generated addendum data.
    /// </summary>
    public String GetAddendum() {
      if (!rtk_pass) {
         PaymentGateway.LicenseHelper.ValidateRuntimeKey(18, typeof(Fdmslevel3), rtk);
         rtk_pass = true;
      }
      try {
        // The addendum is built from the engine's current card type and line items each time this
        // is called.
        return this.obj.ToAggregateXml();
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectFdmslevel3Exception(ex);
      }
    }

    /// <summary>
    /// Resets the component back to a clean state.
    /// </summary>
    public void Reset() {
      if (!rtk_pass) {
         PaymentGateway.LicenseHelper.ValidateRuntimeKey(18, typeof(Fdmslevel3), rtk);
         rtk_pass = true;
      }
      try {
        // Clears the engine's items; the license check above still runs first, so Reset fails on
        // an unlicensed instance.
        this.obj.ClearItems();
      }
      catch (PaymentGateway.EngineException ex) {
        throw new InPayDirectFdmslevel3Exception(ex);
      }
    }



 }

}
