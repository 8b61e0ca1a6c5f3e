using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace nsoftware.InPayDirect{
	///<summary>
	///	The Tsyslevel3 component is used to create Level II and Level III addendum data
	///	for TSYS payment processors.
	///	<para /> To retrieve the detailed information to be transmitted, use the GetAddendum method after
	///	setting the required properties.
	///	This method returns a string containing the set data, 
	///	which is applied to the transaction when making a request.  
	/// </summary>
	///
	[DefaultEvent("OnError")]
	[LicenseProviderAttribute(typeof(Tsyslevel3ExtraValues))]
	public class Tsyslevel3 : Component, PaymentGateway.IPaymentComponent12
	{
		#region Shared
		/// <summary>
		/// Every constructor funnels into the two-argument form, so engine setup and the license
		/// check run the same way whatever overload is used.
		/// </summary>
		public Tsyslevel3() : this((IContainer)null, (string) null) { }
		public Tsyslevel3(string rtk) : this((IContainer)null, rtk) { }
		public Tsyslevel3(IContainer container) : this(container, (string) null) { }
		
		/// <summary>
		/// Shared by all instances; it is the key passed to LicenseManager.LockContext and
		/// UnlockContext, so both calls must use this same object.
		/// </summary>
		private static readonly Object licenseManagerLock = new Object();
		/// <summary>
		/// Once true, Config, GetAddendum and Reset skip the runtime key check. It is set only
		/// after a check has passed or the engine reports it is pre-licensed.
		/// </summary>
		private bool rtk_pass = false;

		#region Helper Methods

		#region HttpContext

		/// <summary>
		/// Never assigned in the shown code, so GetHttpContext falls through to GetHttpContextBase,
		/// which returns null.
		/// </summary>
		private static Object httpCtx = null;

		private static Object GetHttpContextBase() {
			return null;
		}

		/// <summary>
		/// Any failure while probing for a web context counts as "no context", so the constructor
		/// picks the LicenseManager.Validate branch instead of throwing.
		/// </summary>
		private static Object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			}
			catch {
				return null;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// The engine is created before the license check, so a license failure that throws still
		/// leaves obj set for MyDispose. The container gets the component first, which is why
		/// Dispose must cope with a half-built instance.
		/// </summary>
		public Tsyslevel3(IContainer container, string rtk) {
			if (container != null) container.Add(this);
			try {
				syncObj = new object();
				obj = new PaymentGateway.Level3Request(this, syncObj);
				// Each field starts as an empty string and the card type as 0. This matches the
				// DefaultValue attributes, so the designer treats a fresh component as unchanged.
				obj.SetAlternateTaxAmount("");
				obj.SetCardType(0);
				obj.SetCommodityCode("");
				obj.SetCustomerTaxId("");
				obj.SetDestinationCountry("");
				obj.SetDestinationZip("");
				obj.SetDiscountAmount("");
				obj.SetDutyAmount("");
				obj.SetFreightAmount("");
				obj.SetFreightTaxAmount("");
				obj.SetFreightTaxRate("");
				obj.SetLocalTax("");
				obj.SetMerchantTaxId("");
				obj.SetNationalTax("");
				obj.SetOrderDate("");
				obj.SetPurchaseIdentifier("");
				obj.SetPurchaseOrder("");
				obj.SetShipFromZip("");
				obj.SetTaxInvoiceNumber("");
				
			} catch (PaymentGateway.EngineException) {
			}

			// License paths are tried in a fixed order: engine pre-licensed, then an explicit key,
			// then a web request at runtime, then the normal designer or runtime validation.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) { // vcl
				rtk_pass = true;
			} else if (rtk != null) { // explicit rtk
				this.rtk = rtk;
				// A bad key throws out of the constructor here, so rtk_pass only becomes true
				// after the check succeeds.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(68, typeof(Tsyslevel3), rtk);
				rtk_pass = true;
			} else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) { // dynamically created at runtime through asp.net
				// The LicenseManager context is process-wide, so the swap is serialized on its
				// type and the saved context is put back in finally, even when Validate throws.
				lock (typeof(LicenseManager)) {
					LicenseContext currentContext = LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext(); // use our own license context
						LicenseManager.LockContext(licenseManagerLock);
						// Failures are swallowed on this path, so licObj stays null and rtk_pass
						// stays false. The key is then checked again on the first Config,
						// GetAddendum or Reset.
						LicenseManager.Validate(typeof(Tsyslevel3), this); // this.Site may throw a NotSupportedException
					} catch (Exception) {
					} finally {
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = currentContext;
					}
				}
			} else {
				// Unlike the web path, a failure here propagates out of the constructor.
				licObj = LicenseManager.Validate(typeof(Tsyslevel3), this);
			}
		}

		/// <summary>
		/// licObj is set to null after disposal so a second call does not dispose it twice.
		/// </summary>
		private void MyDispose() {
			if (licObj != null) {
				licObj.Dispose();
				licObj = null;
			}
			if (obj != null) obj.Dispose();
		}

		#endregion

		#region Accessible properties

		///<summary>
		///Runtime license key (derived automatically from the development license).
		///</summary> 
		[Category("TSYSLevel3")]
		[DefaultValue("")]
		[Browsable(false)]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense  {
			get {
				// A non-empty cached key is returned as is. Otherwise the getter tries to derive
				// one from the installed license and caches it in rtk.
				if (rtk != null && rtk.Length > 0) return rtk;
				try {
					int dummy = 0;
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(68, typeof(Tsyslevel3), ref dummy);
				} catch (Exception) {
					// eat the exception; the run-time license may be invalid and therefore can't be read.
				}
				// The getter never returns null. An unreadable license gives an empty string.
				return (rtk == null ? "" : rtk);
			}
			set {
				// Null or empty values are ignored, so an existing key cannot be cleared that way.
				// Only "-" clears the cached key.
				if(value != null && value.Length > 0) rtk = value;
				if(value == "-") rtk = null;
			}
		}
		
		#endregion
		
		#region Method Implementations

		/// <summary>
		/// MyDispose runs first, and base.Dispose runs in finally, so the container still removes
		/// the component if releasing the engine or license throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			} finally { 
				base.Dispose(disposing);
			}
		}

		#region PropertyOverrides
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutTsyslevel3TypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Information about the component. Click to visit the product web page.")]
		public string About {
			get {
				// The setter is a no-op, so this value is fixed. It exists only to show the About
				// editor in the designer.
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {}
		}

		#endregion
		#region Events
		public delegate void OnErrorHandler(object sender,Tsyslevel3ErrorEventArgs e);
	  [Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError
		{
			// Synchronized add and remove keep concurrent subscriptions from losing handlers in
			// cby.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { cby += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { cby -= value; }
		}

		#endregion
		#region Revo Feature Implementations


		/// <summary>
		/// If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public System.Windows.Forms.Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}

		#endregion
		#region Internal implementation variables
		private PaymentGateway.Level3Request obj;
		private object syncObj;
		private string rtk;
		private System.ComponentModel.License licObj;
		
		#endregion
		
		#endregion

		#region Event-handler arrays and calling functions
		private OnErrorHandler cby = null;
		private System.Windows.Forms.Control invoker = null;

		#region Event-calling functions

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="description"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description)
		{
			// With no subscribers, nothing is built and the error is not reported anywhere.
			if(cby != null) {
				Tsyslevel3ErrorEventArgs e = new Tsyslevel3ErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;

				try
				{
					// When a control is set and the call is off its thread, the handler is
					// marshalled to the UI thread. Otherwise it runs on the calling thread.
					if (invoker != null && invoker.InvokeRequired) {
						// synchronize through invoker
						lock (syncObj) {
							IAsyncResult ar = invoker.BeginInvoke(cby, new object[2] {this, e});
							// Waits in 10 ms slices on syncObj instead of blocking on the async
							// result, so the UI thread can run the handler without deadlocking
							// against this thread.
							while (!ar.IsCompleted) { // avoid a deadlock and wait until processing is finished
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					}
					else{ cby(this,e); }
				}
				catch (Exception ex) {
					// A handler exception never reaches the caller. It is wrapped with code -1 and
					// passed to the engine's error reporting.
					PaymentGateway.EngineException ibcException = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(ibcException); // log application exception
				}
			}
		}

		#endregion // event-calling functions

		#endregion // event handlers

		#region Revo Feature Implementations


		/// <summary>
		/// Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot
		{
			// The getter and setter both defer to the engine, so the lock object is whatever the
			// engine holds, not a field of this class.
			get { return ((PaymentGateway.IEngineAccess)(this.obj)).GetSyncRoot(); }
			set { this.obj.SetSyncRoot(value); }
		}

		#endregion

		#region Configuration Control

		/// <summary>
		///	Sets or retrieves a configuration setting.
		/// </summary>
		/// <remarks>
		///	Config is a generic method available in every InPayDirect control. It is used to set and retrieve
		///	configuration settings for the component. The string passed in to configurationString will be parsed
		///	by the control and the appropriate internal setting will be modified.
		///
		/// Syntax: <i>Config("<b>settingname[=<b>value]</b>")</b></i>
		/// </remarks>
		public string Config(string configurationString) 
		{
			// The first call re-checks the runtime key when construction did not license the
			// component. A null rtk here lets the helper decide the outcome.
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(68, typeof(Tsyslevel3), rtk); rtk_pass = true; }
			// "NodeID" is answered locally and never reaches the engine's Config.
			if (configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}
			try {
			return ((PaymentGateway.IEngineAccess)(this.obj)).Config(configurationString);
			} catch (PaymentGateway.EngineException e) { 
				throw new InPayDirectTsyslevel3Exception(e); 
			}
		}

		#endregion
		
		#region Public Type-Safe Indexers

		/// <summary>
		/// Returns the addendum text built from the properties set so far. Engine errors are
		/// rethrown as the component's own exception type.
		/// </summary>
		public string GetAddendum() {
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(68, typeof(Tsyslevel3), rtk); rtk_pass = true; }
			try { return obj.ToXml(); } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyslevel3Exception(e); }
		}
		/// <summary>
		/// Resets the engine state. It takes the same license gate as Config and GetAddendum.
		/// </summary>
		public void Reset() { 
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(68, typeof(Tsyslevel3), rtk); rtk_pass = true; }
			try { obj.Reset(); } catch (PaymentGateway.EngineException e) { throw new InPayDirectTsyslevel3Exception(e); }
		}

		#endregion

		#region Public Properties and collections
		/// <summary>
		/// A collection of line items to be included in the Level III addendum.
		/// </summary>
		[Browsable(true)]
		[Description("A collection of line items to be included in the Level III addendum.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("TSYSLevel3")]
		public TSYSLineItemList LineItems {
			get {
				try {	
					// Each call builds a new wrapper over the engine's list, so edits made through
					// it act on the engine data.
					return new TSYSLineItemList(this.obj.GetLineItems(), false);
				}catch(PaymentGateway.EngineException e) {
					// This throws the base InPayDirectException, unlike the other properties,
					// which throw the Tsyslevel3 type.
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		/// Secondary tax amount (only applicable in some countries).
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Secondary tax amount (only applicable in some countries).")]
		[Category("TSYSLevel3")]
		public string AlternateTaxAmount{
			get {
				try {	
					return obj.GetAlternateTaxAmount();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetAlternateTaxAmount(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Tax Id number of the merchant that reported the AlternateTaxAmount .
		/// </summary>
		[Browsable(false)]
		[DefaultValue("")]
		[Description("Tax Id number of the merchant that reported the AlternateTaxAmount .")]
		[Category("TSYSLevel3")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string AlternateTaxId{
			get {
				try {	
					return obj.GetAlternateTaxId();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetAlternateTaxId(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// The card type for which a Level2 or Level3 addendum will be created.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(Tsyslevel3CardTypes.tctVisa)]
		[Description("The card type for which a Level2 or Level3 addendum will be created.")]
		[Category("TSYSLevel3")]
		public Tsyslevel3CardTypes CardType{
			get {
				try {	
					// The engine stores the card type as an int, and the enum value is cast
					// straight across. Engine value 0 must therefore map to tctVisa, the
					// DefaultValue.
					return (Tsyslevel3CardTypes)obj.GetCardType();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCardType((int)value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Code indicating the type of goods or services sold.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Code indicating the type of goods or services sold.")]
		[Category("TSYSLevel3")]
		public string CommodityCode{
			get {
				try {	
					return obj.GetCommodityCode();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCommodityCode(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Customer's Value Added Tax registration number.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Customer's Value Added Tax registration number.")]
		[Category("TSYSLevel3")]
		public string CustomerTaxId{
			get {
				try {	
					return obj.GetCustomerTaxId();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCustomerTaxId(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Country the goods are to be shipped to.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Country the goods are to be shipped to.")]
		[Category("TSYSLevel3")]
		public string DestinationCountry{
			get {
				try {	
					return obj.GetDestinationCountry();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetDestinationCountry(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Zip code the goods are to be shipped to.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Zip code the goods are to be shipped to.")]
		[Category("TSYSLevel3")]
		public string DestinationZip{
			get {
				try {	
					return obj.GetDestinationZip();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetDestinationZip(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Amount of any discount subtracted from the line item totals.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Amount of any discount subtracted from the line item totals.")]
		[Category("TSYSLevel3")]
		public string DiscountAmount{
			get {
				try {	
					return obj.GetDiscountAmount();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetDiscountAmount(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Duty fees (if any) for imported goods.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Duty fees (if any) for imported goods.")]
		[Category("TSYSLevel3")]
		public string DutyAmount{
			get {
				try {	
					return obj.GetDutyAmount();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetDutyAmount(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Shipping charges associated with this transaction.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Shipping charges associated with this transaction.")]
		[Category("TSYSLevel3")]
		public string FreightAmount{
			get {
				try {	
					return obj.GetFreightAmount();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetFreightAmount(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Portion of the FreightAmount that is tax.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Portion of the FreightAmount that is tax.")]
		[Category("TSYSLevel3")]
		public string FreightTaxAmount{
			get {
				try {	
					return obj.GetFreightTaxAmount();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetFreightTaxAmount(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Rate used to calculate the FreightTaxAmount .
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Rate used to calculate the FreightTaxAmount .")]
		[Category("TSYSLevel3")]
		public string FreightTaxRate{
			get {
				try {	
					return obj.GetFreightTaxRate();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetFreightTaxRate(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Amount of local or state taxes that are a part of this transaction.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Amount of local or state taxes that are a part of this transaction.")]
		[Category("TSYSLevel3")]
		public string LocalTax{
			get {
				try {	
					return obj.GetLocalTax();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetLocalTax(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Merchant's government tax Id number.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Merchant's government tax Id number.")]
		[Category("TSYSLevel3")]
		public string MerchantTaxId{
			get {
				try {	
					return obj.GetMerchantTaxId();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetMerchantTaxId(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Amount of federal or national taxes that are a part of this transaction.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Amount of federal or national taxes that are a part of this transaction.")]
		[Category("TSYSLevel3")]
		public string NationalTax{
			get {
				try {	
					return obj.GetNationalTax();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetNationalTax(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Date of the order in YYMMDD format.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Date of the order in YYMMDD format.")]
		[Category("TSYSLevel3")]
		public string OrderDate{
			get {
				try {	
					return obj.GetOrderDate();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetOrderDate(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Optional purchase order number assigned by the merchant.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Optional purchase order number assigned by the merchant.")]
		[Category("TSYSLevel3")]
		public string PurchaseIdentifier{
			get {
				try {	
					return obj.GetPurchaseIdentifier();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetPurchaseIdentifier(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Purchase Order Number supplied by the cardholder.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Purchase Order Number supplied by the cardholder.")]
		[Category("TSYSLevel3")]
		public string PurchaseOrder{
			get {
				try {	
					return obj.GetPurchaseOrder();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetPurchaseOrder(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Zip code the goods are being shipped from.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Zip code the goods are being shipped from.")]
		[Category("TSYSLevel3")]
		public string ShipFromZip{
			get {
				try {	
					return obj.GetShipFromZip();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetShipFromZip(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		/// <summary>
		/// Unique Value Added Tax Invoice Reference Number.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Unique Value Added Tax Invoice Reference Number.")]
		[Category("TSYSLevel3")]
		public string TaxInvoiceNumber{
			get {
				try {	
					return obj.GetTaxInvoiceNumber();
				}catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetTaxInvoiceNumber(value);
				} catch(PaymentGateway.EngineException e) {
					throw new InPayDirectTsyslevel3Exception(e);
				}
			}
		}
        
		#endregion

	}
}
