using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	///	<summary>The Tsyshclevel3 class allows for the creation of a Level 3 Addendum to a credit card purchase.</summary>
	///	<remarks>
	///	<para>Use Tsyshclevel3 to report detailed line item information to help reduce interchange fees.  Under most options, Level 3 purchases with LineItems can earn lower interchange rates.  In some cases, you may also now be assessed a non-qualified interchange rate when Tax is included in the transaction data but Tsyshclevel3 is not utilized.</para>
	///	<para>To accomplish this, first create an instance of the TSYSLineItem, and add it to the LineItems collection.  These objects represent the properties of each line-item being reported.</para></remarks>
	[LicenseProviderAttribute(typeof(Tsyshclevel3ExtraValues))]
	[DefaultEvent("OnSSLStatus")]
	public class Tsyshclevel3 : System.ComponentModel.Component, PaymentGateway.IPaymentClient, PaymentGateway.IConfigurable {
		
		private PaymentGateway.AdjustTransaction obj;
		public delegate void OnErrorHandler(object sender, Tsyshclevel3ErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, Tsyshclevel3SSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, Tsyshclevel3SSLStatusEventArgs e);
		
		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;
		private static object GetHttpContextBase() {
			return null;
		}
		private static object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			}
			catch {
				return null;
			}
		}
		

		///	<summary>Creates a new instance of the component.</summary>
		public Tsyshclevel3() : this((System.ComponentModel.IContainer)null, (string)null) {}

		///	<summary>Creates a new instance of the class with the specified runtime license key.</summary>
		public Tsyshclevel3(string rtk) : this((System.ComponentModel.IContainer)null, rtk) {}

		///	<summary>Creates a new instance of the class with the specified container.</summary>
		public Tsyshclevel3(System.ComponentModel.IContainer container) : this(container, (string)null) {}

		private string rtk;
		private bool rtk_pass = false;
	
		///	<summary>Creates a new instance of the class with the specified container and runtime license key.</summary>
		public Tsyshclevel3(System.ComponentModel.IContainer container, string rtk) {
			// Adding to the container ties disposal to the form's designer container.
			if (container != null)
				container.Add(this);

			// An EngineException while setting defaults is swallowed, so the component can still
			// be created in the designer. Later property access reports engine errors.
			try {
				// syncObj must exist before the engine is created, because the engine receives it
				// and shares it with the event marshalling below.
				syncObj = new object();
				obj = new PaymentGateway.AdjustTransaction(this, syncObj);
				// Every engine field starts as an empty string, so the getters return "" and not
				// null, matching the DefaultValue("") on the properties.
				obj.SetMerchantId("");
				obj.SetCardType(0);
				obj.SetAuthCode("");
				obj.SetBillingName("");
				obj.SetZipCode("");
				obj.SetCity("");
				obj.SetState("");
				obj.SetCustomerId("");
				obj.SetPhone("");
				obj.SetEmail("");
				obj.SetComment("");
				((PaymentGateway.GatewayClient2)obj).SetMerchantId("");
				obj.SetUserName("");
				obj.SetDescription("");
				obj.SetReferenceNumber("");
				obj.SetSignature("");
				obj.SetSubtype("");
				obj.SetExtraField("");
				obj.SetRoutingId("");
				obj.SetCurrency("");
				obj.SetTokenValue("");
				// 30 matches [DefaultValue(30)] on Timeout. The designer treats that value as
				// unchanged only while the two agree.
				obj.SetTimeout(30);
			} catch (PaymentGateway.EngineException e) { }

			// Licensing is checked in a fixed order: engine-level access first, then an explicit
			// runtime key, then a hosted runtime context, and finally the standard LicenseManager
			// check. Only the last branch keeps a License object in lob.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			}
			else if (rtk != null) {
				this.rtk = rtk;
				// An explicit key is registered at once, so later calls skip the lazy check
				// guarded by rtk_pass.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(81, typeof(Tsyshclevel3), rtk);
				rtk_pass = true;
			}
			else if ((GetHttpContext() != null) && (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)) {
				// LicenseManager.CurrentContext is process-wide. It is swapped only under this
				// lock and put back in finally, so other components validating at the same time
				// never see the temporary context.
				lock (typeof(System.ComponentModel.LicenseManager)) {
					System.ComponentModel.LicenseContext oldContext = System.ComponentModel.LicenseManager.CurrentContext;
					try {
							System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
							// LockContext stops other code from replacing the context while
							// Validate runs. UnlockContext must use the same key object, which is
							// why licenseManagerLock is static.
							System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
							// Failures in this branch are swallowed, and rtk_pass stays false. The
							// first public method call then runs the key check again.
							System.ComponentModel.LicenseManager.Validate(typeof(Tsyshclevel3), this);
					}
					catch (Exception) {}
					finally {
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = oldContext;
					}
				}
			}
			else
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Tsyshclevel3), this);
		}

		private System.ComponentModel.License lob;
		
		/// <summary>
		/// lob is nulled after disposal so a second Dispose does not release it twice. obj is not
		/// nulled, so it can be disposed again.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null)
				obj.Dispose();
		}
		
		[Category("TSYSHCLevel3")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		[DefaultValue("")]
		public string RuntimeLicense {
			// A key set earlier is returned as is. Otherwise one is derived once and cached in
			// rtk, so later reads skip the LicenseHelper call.
			get {
				if (!((rtk == null) || (rtk.Length <= 0)))
					return rtk;
				try {
int res = 0;
rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(81, typeof(Tsyshclevel3),  ref res);
				}
				catch (Exception) {}
				// Never returns null; a failed derivation yields "".
				return (rtk == null) ? "" : rtk;
			}
			// Null or empty values are ignored so designer serialization cannot wipe a key. The
			// single value "-" is the only way to clear it.
			set {
				if ((value != null) && (value.Length > 0))
					rtk = value;
				if (value == "-")
					rtk = null;
			}
		}
		
		/// <summary>
		/// finally ensures base.Dispose runs and the component leaves its container even if
		/// releasing the license or engine throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}
		
		[Description("Information about the component. Click to visit the product web page.")]
		[Editor(typeof(AboutTsyshclevel3TypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ParenthesizePropertyName(true)]
		[DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
		public string About {
			// The value is fixed. The setter does nothing so the designer can write the property
			// back without error.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set {  }
		}
				
		///	<summary>Information about errors during data delivery.</summary>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		
		///	<summary>Fired after the server presents its certificate to the client.</summary>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		
		///	<summary>Shows the progress of the secure connection.</summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		
		///	<summary>If set to a valid Control, all event calls are synchronized through it.</summary>
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true)]
		[DefaultValue(null)]
		public System.Windows.Forms.Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}
		private System.Windows.Forms.Control invoker;
		
		private object syncObj;
		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot {
			// SyncRoot reads and replaces the engine's sync object. Event marshalling keeps
			// locking the syncObj field, which this setter does not change.
			get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}	
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError != null) {
				Tsyshclevel3ErrorEventArgs e = new Tsyshclevel3ErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try {
					if (invoker != null && invoker.InvokeRequired) {
						// syncObj stays locked for the whole marshalled call. A handler on the UI
						// thread that needs the same lock would wait on this thread, which is
						// itself waiting for the handler.
						lock (syncObj) {
							// BeginInvoke moves the handler onto the control's UI thread. This
							// thread then polls every 10 ms until it finishes, so the event stays
							// synchronous for the engine.
							IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e } );
							while (!ar.IsCompleted)
                                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            // EndInvoke rethrows any exception the handler raised on the UI
                            // thread, so the catch below sees it just as it would for a direct
                            // call.
                            invoker.EndInvoke(ar);
						}
					} else {
						OnError(this, e);
					}
				}
				catch (Exception ex) {
					// A handler exception does not escape to the caller. It is wrapped with code
					// -1 and given to the engine through J, which decides how the running
					// operation fails.
					PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(exc);
				}

			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication != null) {
				Tsyshclevel3SSLServerAuthenticationEventArgs e = new Tsyshclevel3SSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// accept must hold at least one element. Only index 0 is read here and written
				// back after the handler runs.
				e._Accept = accept[0];
				try {
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							
							IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e } );
							while (!ar.IsCompleted)
                                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
						}
					} else {
						OnSSLServerAuthentication(this, e);
					}
				}
				catch (Exception ex) {
					PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					// For SSL events the failure is also reported through OnError first. That call
					// goes straight to the handler, not through InvokeThrough, so it runs on the
					// engine's thread.
					if (OnError != null)
						{
							Tsyshclevel3ErrorEventArgs ee = new Tsyshclevel3ErrorEventArgs();
						ee._ErrorCode = exc.GetCode();
						ee._Description = exc.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(exc);
				}
				// The handler's choice is copied back into the caller's one-element array, the
				// only way the decision leaves this method. This copy also runs after a handler
				// exception, so whatever the handler set before throwing is kept.
				accept[0] = e._Accept;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus != null) {
				Tsyshclevel3SSLStatusEventArgs e = new Tsyshclevel3SSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							
							IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e } );
							while (!ar.IsCompleted)
                                PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
						}
					} else {
						OnSSLStatus(this, e);
					}
				}
				catch (Exception ex) {
					PaymentGateway.EngineException exc = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					// As with the certificate event, OnError is raised directly here, without
					// marshalling, before the engine is told through J.
					if (OnError != null)
						{
							Tsyshclevel3ErrorEventArgs ee = new Tsyshclevel3ErrorEventArgs();
						ee._ErrorCode = exc.GetCode();
						ee._Description = exc.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(exc);
				}

			}
		}
		
			///<summary>A collection of line items to be included in the Level III addendum.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("A collection of line items to be included in the Level III addendum.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public TSYSLineItemList LineItems {
			get {
				try {
					// Each read builds a new wrapper over the engine's addenda, so keeping the
					// returned list is no snapshot.
					return new TSYSLineItemList(obj.GetAddenda(), false);
				}
				catch (PaymentGateway.EngineException e) {
					// This getter wraps failures in InPayDirectException, unlike the other
					// members, which use InPayDirectTsyshclevel3Exception.
					throw new InPayDirectException(e);
				}
			}
		}
	
			///<summary>Contains the response to an adjustment request.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Contains the response to an adjustment request.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		public TSYSHCAdjustmentResponse Response {
			get {
				try {
					PaymentGateway.ExtendedDataBlock retval = obj.GetLineItems();
					// Null until the engine holds a response, for example before the first
					// AdjustTransaction.
					return retval != null ? new TSYSHCAdjustmentResponse(retval) : null;
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
		
		/// <summary>
		/// Returning false keeps the designer from writing this read-only response into form code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse()
		{
			return false;
		}
		
			///<summary>Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
	///</summary>
	///<remarks>
	///When this property is set, and if the server certificate requested by the Tsyshclevel3 matches the supplied certificate, Tsyshclevel3 will automatically accept the server certificate without attempting to validate it. This property is intended to be used when the application already recognizes the server certificate throught some other means other than certificate validation. For example, when the application has already accepted a certificate in a previous connection, and simply wishes to accept it again.
	///</remarks>
		[Category("TSYSHCLevel3")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					PaymentGateway.CertificateData retval = obj.GetSSLAcceptServerCert();
					return retval != null ? new Certificate(retval) : null;
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					// Null clears the accepted certificate; otherwise the wrapped engine data is
					// passed on.
					obj.SetSSLAcceptServerCert((value == null) ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			// The certificate is persisted only when one is set, so an unset value adds no
			// designer code.
			return SSLAcceptServerCert != null;
		}
	
			///<summary>The certificate to be used during SSL negotiation.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("The certificate to be used during SSL negotiation.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Certificate SSLCert {
			get {
				try {
					PaymentGateway.CertificateData retval = obj.GetSSLCert();
					return retval != null ? new Certificate(retval) : null;
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetSSLCert((value == null) ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			// As with SSLAcceptServerCert, only a non-null certificate is serialized.
			return SSLCert != null;
		}
	
			///<summary>The server certificate for the last established connection.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("The server certificate for the last established connection.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		public Certificate SSLServerCert {
			get {
				try {
					PaymentGateway.CertificateData retval = obj.GetSSLServerCert();
					return retval != null ? new Certificate(retval) : null;
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert()
		{
			// The server certificate exists only after a connection, so it is never persisted.
			return false;
		}
		
			///<summary>Secondary tax amount (only applicable in some countries).
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Secondary tax amount (only applicable in some countries).")]
		[DefaultValue("")]
		public string AlternateTaxAmount {
			get {
				try {
					return this.obj.GetRoutingId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetMerchantId(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Tax Id number of the merchant that reported the AlternateTaxAmount .
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Tax Id number of the merchant that reported the AlternateTaxAmount .")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue("")]
		[Browsable(false)]
		public string AlternateTaxId {
			get {
				try {
					return this.obj.AuthorizationCode();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCustomerCode(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>The card type for which a Level 3 addendum will be created.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("The card type for which a Level 3 addendum will be created.")]
		[DefaultValue(Tsyshclevel3CardTypes.hctVisa)]
		[Browsable(true)]
		public Tsyshclevel3CardTypes CardType {
			get {
				try {
					return (Tsyshclevel3CardTypes) this.obj.GetRawRequest();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCardType((int) value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Code indicating the type of goods or services sold.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Code indicating the type of goods or services sold.")]
		[DefaultValue("")]
		public string CommodityCode {
			get {
				try {
					return this.obj.CustomerName();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetAuthCode(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Customer's Value Added Tax registration number.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Customer's Value Added Tax registration number.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string CustomerTaxId {
			get {
				try {
					return this.obj.GetTerminalId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetBillingName(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Country the goods are to be shipped to.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Country the goods are to be shipped to.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string DestinationCountry {
			get {
				try {
					return this.obj.MerchantCity();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetZipCode(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Zip code the goods are to be shipped to.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Zip code the goods are to be shipped to.")]
		[DefaultValue("")]
		public string DestinationZip {
			get {
				try {
					return this.obj.MerchantName();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCity(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Amount of any discount subtracted from the line item totals.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Amount of any discount subtracted from the line item totals.")]
		[DefaultValue("")]
		public string DiscountAmount {
			get {
				try {
					return this.obj.MerchantState();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetState(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Duty fees (if any) for imported goods.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Duty fees (if any) for imported goods.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string DutyAmount {
			get {
				try {
					return this.obj.Currency();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCustomerId(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Shipping charges associated with this transaction.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Shipping charges associated with this transaction.")]
		[DefaultValue("")]
		public string FreightAmount {
			get {
				try {
					return this.obj.MerchantZip();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetPhone(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Portion of the FreightAmount that is tax.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Portion of the FreightAmount that is tax.")]
		[DefaultValue("")]
		public string FreightTaxAmount {
			get {
				try {
					return this.obj.EncodeTimestamp();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetEmail(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Rate used to calculate the FreightTaxAmount .
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Rate used to calculate the FreightTaxAmount .")]
		[DefaultValue("")]
		[Browsable(true)]
		public string FreightTaxRate {
			get {
				try {
					return this.obj.GetOrderId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetComment(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>The unique GenKey value used to identify a POS device.
	///</summary>
	///<remarks>
	///This property holds the unique GenKey assigned by TSYS to identify the POS device.
	///</remarks>
		[Category("TSYSHCLevel3")]
		[Description("The unique GenKey value used to identify a POS device.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string GenKey {
			get {
				try {
					return ((PaymentGateway.GatewayClient2) this.obj).GetMerchantId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					((PaymentGateway.GatewayClient2) obj).SetMerchantId(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>The unique ID that associates the POS device with the merchant account.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("The unique ID that associates the POS device with the merchant account.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string MerchantId {
			get {
				try {
					return this.obj.GetUserName();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetUserName(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Merchant's government tax Id number.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Merchant's government tax Id number.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string MerchantTaxId {
			get {
				try {
					return this.obj.GetRawResponse();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetDescription(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Amount of federal or national taxes that are a part of this transaction.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Amount of federal or national taxes that are a part of this transaction.")]
		[DefaultValue("")]
		public string NationalTax {
			get {
				try {
					return this.obj.Signature();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetReferenceNumber(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Date of the order in YYMMDD format.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Date of the order in YYMMDD format.")]
		[DefaultValue("")]
		public string OrderDate {
			get {
				try {
					return this.obj.GetMerchantId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetSignature(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>The original authorized amount for the transaction to be adjusted.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("The original authorized amount for the transaction to be adjusted.")]
		[DefaultValue("")]
		public string OriginalAmount {
			get {
				try {
					return this.obj.OriginalAmount();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetSubtype(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
	///<summary>The retrieval reference number (RRN) used to identify a transaction.
	///</summary>
	///<remarks>
	///This is a 12-digit number used to identify the actual transaction to be adjusted.  This information is always available in the response to a previous transaction.  This method of adjustment is preferred to avoid unintentional data entry issues.  
	///</remarks>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("The retrieval reference number (RRN) used to identify a transaction.")]
		[DefaultValue("")]
		public string RetrievalNumber {
			get {
				try {
					return this.obj.RetrievalNumber();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetExtraField(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>The Routing ID assigned to the merchant by TSYS.
	///</summary>
	///<remarks>
	///This property contains the RoutingID information for the identity of the Merchant POS device.
	///</remarks>
		[Category("TSYSHCLevel3")]
		[Description("The Routing ID assigned to the merchant by TSYS.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string RoutingId {
			get {
				try {
					return ((PaymentGateway.GatewayClient2) this.obj).GetRoutingId();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetRoutingId(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Zip code the goods are being shipped from.
	///</summary>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("Zip code the goods are being shipped from.")]
		[DefaultValue("")]
		public string ShipFromZip {
			get {
				try {
					return this.obj.Email();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetCurrency(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>Optional VAT Invoice Number assigned by the merchant.
	///</summary>
		[Category("TSYSHCLevel3")]
		[Description("Optional VAT Invoice Number assigned by the merchant.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string TaxInvoiceNumber {
			get {
				try {
					return this.obj.Entitlement();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetTokenValue(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
	
			///<summary>A timeout for the component.
	///</summary>
	///<remarks>
	///A timeout for the component. If Tsyshclevel3 has not received a response from the server after the given number of seconds, the component throws an exception.
	///</remarks>
		[Browsable(true)]
		[Category("TSYSHCLevel3")]
		[Description("A timeout for the component.")]
		[DefaultValue(30)]
		public int Timeout {
			get {
				try {
					// The value is in seconds; the remarks describe an exception once it runs out.
					return ((PaymentGateway.ITimeoutSettings) this.obj).D();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}
        	

		///	<summary> Call this method to adjust an authorized transaction.
		///	</summary>
		///	<remarks>
		///	<para>Adjustments need to happen on the same day and before a transaction is deposited. You are required to specify the amount and include a RetrievalNumber and OriginalAmount property. The RetrievalNumber is contained within the response to the original transaction.</para> </remarks>
	
		public void AdjustTransaction() {
			// When the constructor did not settle licensing, the key is checked on the first
			// public call. rtk may be null here. After one success the flag skips later checks.
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(81, typeof(Tsyshclevel3), rtk);
				rtk_pass = true;
			}
			try {
				// Engine failures come back as InPayDirectTsyshclevel3Exception, so callers handle
				// one exception type for this component.
				obj.ApplyAdjustment();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsyshclevel3Exception(e);
			}
		}
		///	<summary>This method is intended for advanced users only.
		///	</summary>
		///	<remarks>This method is intended for internal use and debugging only. In general it is unnecessary to change these configuration settings.</remarks>

		public string Config(string configurationString) {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(81, typeof(Tsyshclevel3), rtk);
				rtk_pass = true;
			}
			// "NodeID" is answered from ConfigDefaults without touching the engine, so it works
			// even if the engine would reject the key. Every other string goes to the engine, and
			// engine failures come back as InPayDirectTsyshclevel3Exception.
			if (configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			} else {
				try {
					return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsyshclevel3Exception(e);
				}
			}
		}

		///	<summary> Interrupts the current action.
		///	</summary>
		///	<remarks>This method interrupts a method that is currently running, or has no effect if there is no operation currently running.</remarks>

		public void Interrupt() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(81, typeof(Tsyshclevel3), rtk);
				rtk_pass = true;
			}
			try {
				// Same lazy license check as the other public methods, then the engine stops any
				// running operation.
				obj.Interrupt();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsyshclevel3Exception(e);
			}
		}
		
		///	<summary> Resets the class to its initial state.
		///	</summary>

		public void Reset() {
			if (!rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(81, typeof(Tsyshclevel3), rtk);
				rtk_pass = true;
			}
			try {
				// Resets engine state. Licensing state in rtk and rtk_pass is kept.
				obj.Reset();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsyshclevel3Exception(e);
			}
		}
		
    }
}
