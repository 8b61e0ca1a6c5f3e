using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	/// <summary>
	/// The GlobalCardValidator component is used to validate credit card numbers.
	/// </summary>
	/// <remarks>
	/// The GlobalCardValidator component is used to validate credit card numbers. This offline
	/// validation check checks whether or not a card number can possibly be a valid credit card
	/// number.
	/// 
	/// Besides checking the card number, additional information about the debit network the card
	/// belongs to can be retrieved from Global Payments by calling GetDebitNetworkInfo. In order to
	/// use this feature the Server property must be populated with valid Global Payments connection
	/// information.
	/// 
	/// Magnetic stripe data can be passed to the TrackData property, from which the component
	/// takes the card number and expiration date.
	/// 
	/// Caution: It is strongly recommended that your application not set, read, or store sensitive
	/// authentication data that is stored on the payment card's magnetic stripe after authorization.
	/// </remarks>
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(GlobalcardvalidatorExtraValues))]
	public class Globalcardvalidator : System.ComponentModel.Component, PaymentGateway.ICoreComponent, PaymentGateway.IConfigurable
	{
		#region Event Declarations

		public delegate void OnErrorHandler(object sender, GlobalcardvalidatorErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, GlobalcardvalidatorSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, GlobalcardvalidatorSSLStatusEventArgs e);
		public delegate void OnStatusHandler(object sender, GlobalcardvalidatorStatusEventArgs e);

		/// <summary>
		/// Information about errors during data delivery.
		/// </summary> 
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		/// <summary>
		/// Fired after the server presents its certificate to the client.
		/// </summary> 
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		/// <summary>
		/// Shows the progress of the secure connection.
		/// </summary> 
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		/// <summary>
		/// Shows the progress of the Global Payments connection.
		/// </summary> 
		[Description("Shows the progress of the Global Payments connection.")]
		public event OnStatusHandler OnStatus;

		#endregion 

		#region Internal Members

		private PaymentGateway.ValidatorEngine obj;
		private object syncObj; // This is used to synchronize access to this component when accessed across threads.

		private string rtk;
		private System.ComponentModel.License lic;

		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;

   	#endregion

		#region Constructors & Destructor

		private static object GetHttpContextBase()
		{
			return null;
		}

		private static object GetHttpContext()
		{
			try
			{
				return httpCtx ?? GetHttpContextBase();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Initializes a new instance of the GlobalCardValidator class.
		/// </summary>
		public Globalcardvalidator() : this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the GlobalCardValidator class.
		/// </summary>
		/// <param name="container">The container of the component.</param>
		public Globalcardvalidator(System.ComponentModel.IContainer container) : this(container, null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the GlobalCardValidator class.
		/// </summary>
		/// <param name="rtk">The runtime license key.</param>
		public Globalcardvalidator(string rtk) : this(null, rtk)
		{
		}

		private bool rtk_pass = false;
		
		/// <summary>
		/// Initializes a new instance of the GlobalCardValidator class.
		/// </summary>
		/// <param name="container">The container of the component.</param>
		/// <param name="rtk">The runtime license key.</param>
		public Globalcardvalidator(System.ComponentModel.IContainer container, string rtk)
		{
			if (container != null) 
				container.Add(this);
			// These defaults match the DefaultValue attributes on the properties (month 1, year 0,
			// empty strings, timeout 60, the default server), so designer serialization treats an
			// untouched component as default.
			try{
				syncObj = new object();
				obj = new PaymentGateway.ValidatorEngine(this, syncObj);
				obj.SetExpMonth(1);
				obj.SetExpYear(0);
				obj.SetMessage("");
				((PaymentGateway.GlobalPaymentsBase)obj).SetMessage("");
				obj.IndexOfServerUrl("https://api.globalpay.com");
				obj.SetTimeout(60);
				obj.FindTermType("");
				((PaymentGateway.GlobalPaymentsBase)obj).IndexOfResult("");
			}catch(PaymentGateway.EngineException){}
			// When the engine reports no license check is needed, every licensed call below runs
			// without checking; otherwise rtk_pass stays false until a check succeeds.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified())
			{
				rtk_pass = true;
			}
			else if (rtk != null) 
			{
				this.rtk = rtk;
				// A key given to the constructor is checked at once, so a bad key fails
				// construction rather than the first method call.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			else if (GetHttpContext() != null && (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime))
			{
				// Swapping LicenseManager.CurrentContext affects the whole process, so the lock
				// keeps two constructors from interleaving the swap and the restore.
				lock (typeof(System.ComponentModel.LicenseManager))
				{
					System.ComponentModel.LicenseContext oldContext = System.ComponentModel.LicenseManager.CurrentContext; 
					try 
					{
						// A failure here is swallowed, which leaves rtk_pass false; the first
						// licensed method then repeats the check and throws if it fails.
						System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext(); 
						System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.Validate(typeof(Globalcardvalidator), this);
					}
					catch (System.Exception) { }
					finally 
					{
						// Unlock must come before the old context is restored, because
						// LicenseManager rejects context changes while the context is locked.
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = oldContext;
					}
				}
			}
			else 
			{
				// Here a failed validation throws from the constructor, and the License returned
				// is kept so that MyDispose can release it.
				lic = System.ComponentModel.LicenseManager.Validate(typeof(Globalcardvalidator), this);
			}
		}

		/// <summary>
		/// Releases the license before the engine; each step is guarded by a null test.
		/// </summary>
		private void MyDispose()
		{
			if (lic != null) 
			{
				lic.Dispose();
				lic = null;
			}
			if (obj != null) obj.Dispose();
		}

		/// <summary>
		/// Frees resources before the component is destroyed.
		/// </summary> 
		protected override void Dispose(bool disposing)
		{
			// The finally makes sure base.Dispose runs even if releasing the license or the engine
			// throws.
			try
			{
				MyDispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion 

		#region Property Handling

		#region RuntimeLicense

		/// <summary>
		/// Runtime license key (derived automatically from the development license).
		/// </summary> 
		[Description("Runtime license key (derived automatically from the development license).")]
		[Category("GlobalCardValidator")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public string RuntimeLicense
		{
			// An empty or null key is treated as unset, so it is derived from the development
			// license; a derivation failure is swallowed and the getter returns an empty string
			// rather than null.
			get { if (!(rtk == null || rtk.Length <= 0)) return rtk; else
			{
				try {
			int rtn = 0;
			rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(42, typeof(Globalcardvalidator), ref rtn);
				}catch (Exception) {}
					if (rtk == null) return ""; else return rtk; } }
			// Null and empty strings leave the stored key as it is; only "-" clears it, so the
			// next read derives it again.
			set {
				if (!(value == null || value.Length <= 0)) rtk = value;
				if (value == "-") rtk = null; }
		}

		#endregion

		#region About

		/// <summary>
		/// Information about the component. Click to visit the product web page.
		/// </summary> 
		[Description("Information about the component. Click to visit the product web page.")]
		[Editor(typeof(AboutGlobalcardvalidatorTypeEditor), typeof(UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
		[ParenthesizePropertyName(true)]
		public string About
		{
			// The setter does nothing, so the value shown is fixed and assigning to it has no
			// effect.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set {}
		}

		#endregion

		#region CardExpMonth

		/// <summary>
		/// The CardExpMonth  property specifies the expiration month of the card specified in the
		///  CardNumber  property.
		/// </summary>
		/// <remarks>
		/// The CardExpMonth  property specifies the expiration month of the card specified in the
		///  CardNumber  property.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Expiration month of the card specified in CardNumber .")]
		[DefaultValue(1)]
		[Browsable(true)]
		public int CardExpMonth
		{
			get { 
				try { 
					// Each accessor wraps EngineException in
					// InPayDirectGlobalcardvalidatorException, so callers see one exception type;
					// any other exception passes through unchanged.
					return obj.GetExpMonth();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.SetExpMonth(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region CardExpYear

		/// <summary>
		/// The CardExpYear  property specifies the expiration year of the card specified in the
		///  CardNumber  property.
		/// </summary>
		/// <remarks>
		/// The CardExpYear  property specifies the expiration year of the card specified in the
		///  CardNumber  property.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Expiration month of the card specified in CardNumber .")]
		[DefaultValue(0)]
		[Browsable(true)]
		public int CardExpYear
		{
			get { 
				try { 
					return obj.GetExpYear();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.SetExpYear(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region CardNumber

		/// <summary>
		/// The CardNumber  property specifies the card number to be validated by the
		/// GlobalCardValidator  component.
		/// </summary>
		/// <remarks>
		/// The CardNumber  property specifies the card number to be validated by the
		/// GlobalCardValidator  component.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Card number to be validated.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string CardNumber
		{
			get { 
				try { 
					// The value is read back from the engine rather than stored here, so whatever
					// normalizing the engine applies to the number is what callers get back.
					return obj.GetRawResponse();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.SetMessage(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region CardType

		/// <summary>
		/// The CardType  property indicates the type of card number provided in the
		/// CardNumber  property.
		/// </summary>
		/// <remarks>
		/// The CardType  property indicates the type of card number provided in the
		/// CardNumber  property. The CardType  is determined when the ValidateCard
		///  method is called, and the value is dependent on the prefix of the number provided.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Indicates the results of the Luhn Digit Check algorithm.")]
		[DefaultValue(GlobalcardvalidatorCardTypes.vctUnknown)]
		[ReadOnly(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GlobalcardvalidatorCardTypes CardType
		{
			get { 
				try { 
					// The engine's value is cast straight to the enum, so it must keep the same
					// numbering as GlobalcardvalidatorCardTypes.
					return (GlobalcardvalidatorCardTypes) obj.GetCardTypeCode();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region CardTypeDescription

		/// <summary>
		/// The CardTypeDescription  property indicates the human-readable format of the
		/// card type.
		/// </summary>
		/// <remarks>
		/// The CardTypeDescription  property indicates the human-readable format of the
		/// card type. For the CardTypeDescription  property to contain a valid
		/// description, the ValidateCard  method must be called first.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Human-readable description of the CardType .")]
		[DefaultValue("")]
		[ReadOnly(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CardTypeDescription
		{
			get { 
				try { 
					return obj.GetResultBuffer();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region DateCheckPassed

		/// <summary>
		/// The DateCheckPassed  property indicates whether the card is expired or not.
		/// </summary>
		/// <remarks>
		/// The DateCheckPassed  property indicates whether the card is expired or not.
		/// Before this property will contain a valid result, the ValidateCard  method should
		/// first be called.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Indicates whether the card is expired or not.")]
		[DefaultValue(false)]
		[ReadOnly(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DateCheckPassed
		{
			get { 
				try { 
					// These result flags hold whatever the engine computed last, and the
					// documentation says they are meaningful only after ValidateCard.
					return obj.IsExpDateValid();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region DigitCheckPassed

		/// <summary>
		/// The DigitCheckPassed  property indicates whether or not.
		/// </summary>
		/// <remarks>
		/// The DigitCheckPassed  property indicates whether or not the number within the
		///  CardNumber  property has passed a valid Luhn Check, commonly referred to as the
		/// Luhn Check or Modulo-10 algorithm. Before this property will contain a valid result, the
		///  ValidateCard  method should first be called.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Indicates the results of the Luhn Digit Check algorithm.")]
		[DefaultValue(false)]
		[ReadOnly(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DigitCheckPassed
		{
			get { 
				try { 
					return obj.IsMod10Valid();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region LengthCheckPassed

		/// <summary>
		/// The LengthCheckPassed  property indicates whether or not the length of the number within the
		///  CardNumber  property has passed the card number length check.
		/// </summary>
		/// <remarks>
		/// The LengthCheckPassed  property indicates whether or not the length of the number within the
		///  CardNumber  property has passed the card number length check. Before this property will
		/// contain a valid result, the ValidateCard  method should first be called.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Indicates the results of the card number length check.")]
		[DefaultValue(false)]
		[ReadOnly(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool LengthCheckPassed
		{
			get { 
				try { 
					return obj.IsLengthValid();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region NetworkInfo

		/// <summary>
		/// Contains information about the debit network the card number belongs to.
		/// </summary>
		/// <remarks>
		/// Contains information about the debit network the card number belongs to.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Contains information about the debit network the card number belongs to.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		public GlobalNetworkResponse NetworkInfo
		{
			get { 
				try { 
					// A new wrapper is built on every read, so two reads give different objects;
					// null from the engine gives null.
					PaymentGateway.NetworkInfoData objNetworkInfo = obj.GetMessageText();
					return (objNetworkInfo != null) ? new GlobalNetworkResponse(objNetworkInfo) : (GlobalNetworkResponse) null;
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeNetworkInfo()
		{
			// Always false, so the designer never writes this read-only, server-filled value into
			// generated code.
			return false;
		}

		#endregion

		#region Password

		/// <summary>
		/// If authentication is required by the server, this field should contain the password  that
		/// corresponds with the UserId.
		/// </summary>
		/// <remarks>
		/// If authentication is required by the server, this field should contain the password  that
		/// corresponds with the UserId.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Password for authentication with the Global Payments Server .")]
		[DefaultValue("")]
		[Browsable(true)]
		public string Password
		{
			get { 
				try { 
					return ((PaymentGateway.GlobalPaymentsBase)obj).GetMessageText();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					((PaymentGateway.GlobalPaymentsBase)obj).SetMessage(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region Proxy

		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		/// <remarks>
		/// A set of properties related to proxy access.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("A set of properties related to proxy access.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		public Proxy Proxy
		{
			get { 
				try { 
					PaymentGateway.ProxyData objProxy = ((PaymentGateway.IProxyHost)obj).GetProxy();
					// A new Proxy wrapper is made on each read; changes to it reach the engine
					// only if the wrapper shares the engine's data object.
					return (objProxy != null) ? new Proxy(objProxy) : (Proxy) null;
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					// Null is passed through to the engine as a null ProxyData, clearing the
					// setting.
					obj.SetProxy((value != null) ? value.Unwrap() : (PaymentGateway.ProxyData) null);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy()
		{
			// Reading Proxy here makes the designer call into the engine, so an engine error would
			// show up at design-time serialization.
			return (this.Proxy != null) ? true : false;
		}

		#endregion

		#region Server

		/// <summary>
		/// Global Payments transaction server.
		/// </summary>
		/// <remarks>
		/// Global Payments transaction server.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Global Payments transaction server.")]
		[DefaultValue("https://api.globalpay.com")]
		[Browsable(true)]
		public string Server
		{
			get { 
				try { 
					return obj.GetServerUrl();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.IndexOfServerUrl(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region SSLAcceptServerCert

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the
		/// supplied certificate.
		/// </summary>
		/// <remarks>
		/// Instructs the component to unconditionally accept the server certificate that matches the
		/// supplied certificate.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[Browsable(true)]
		public Certificate SSLAcceptServerCert
		{
			get { 
				try { 
					PaymentGateway.CertificateData objSSLAcceptServerCert = obj.GetSSLAcceptServerCert();
					return (objSSLAcceptServerCert != null) ? new Certificate(objSSLAcceptServerCert) : (Certificate) null;
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					// Null clears the accepted certificate; a non-null value is unwrapped to the
					// engine's certificate data.
					obj.SetSSLAcceptServerCert((value != null) ? value.Unwrap() : (PaymentGateway.CertificateData) null);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert()
		{
			return (this.SSLAcceptServerCert != null) ? true : false;
		}

		#endregion

		#region SSLCert

		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		/// <remarks>
		/// If the server requires client authentication, this field may be assigned a valid Certificate
		/// object.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("The certificate to be used during SSL negotiation.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		[Browsable(true)]
		public Certificate SSLCert
		{
			get { 
				try { 
					PaymentGateway.CertificateData objSSLCert = obj.GetSSLCert();
					return (objSSLCert != null) ? new Certificate(objSSLCert) : (Certificate) null;
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.SetSSLCert((value != null) ? value.Unwrap() : (PaymentGateway.CertificateData) null);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert()
		{
			return (this.SSLCert != null) ? true : false;
		}

		#endregion

		#region SSLServerCert

		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		/// <remarks>
		/// This field will contain the server certificate for the last established connection.  Use this
		/// field for examining and validating the server certificate.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("The server certificate for the last established connection.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		public Certificate SSLServerCert
		{
			get { 
				try { 
					PaymentGateway.CertificateData objSSLServerCert = obj.GetSSLServerCert();
					return (objSSLServerCert != null) ? new Certificate(objSSLServerCert) : (Certificate) null;
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert()
		{
			// Always false: the server certificate is filled in by a connection and should not be
			// persisted.
			return false;
		}


		#endregion

		#region Timeout

		/// <summary>
		/// A timeout for the component.
		/// </summary>
		/// <remarks>
		/// The Timeout property sets a timeout for the component.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("A timeout for the component.")]
		[DefaultValue(60)]
		[Browsable(true)]
		public int Timeout
		{
			get { 
				try { 
					// The timeout is read back from the engine, so any limit the engine places on
					// it decides what is returned.
					return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					obj.SetTimeout(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region TrackData

		/// <summary>
		/// The TrackData  specified the magnetic stripe data read off the card.
		/// </summary>
		/// <remarks>
		/// The TrackData  specified the magnetic stripe data read off the card, captured during
		/// the card swipe using an magnetic stripe reader.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Magnetic stripe data read off the card.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string TrackData
		{
			get { 
				try { 
					return obj.GetTrackData();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					// Setting track data is where the engine takes the card number and expiration
					// date from the stripe, as the class remarks describe.
					obj.FindTermType(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region TrackType

		/// <summary>
		/// The TrackType  property report the type of track data presented in the
		/// TrackData  property.
		/// </summary>
		/// <remarks>
		/// The TrackType  property report the type of track data presented in the TrackData
		///  property.
		/// 
		/// Caution: It is strongly recommended that your application not set, read, or store sensitive
		/// authentication data that is stored on the payment card's magnetic stripe after authorization.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("Indicates the type of the specified TrackData .")]
		[DefaultValue(GlobalcardvalidatorTrackTypes.ttUnknown)]
		[ReadOnly(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GlobalcardvalidatorTrackTypes TrackType
		{
			get { 
				try { 
					// As with CardType, the cast relies on the engine using the same numbering as
					// GlobalcardvalidatorTrackTypes.
					return (GlobalcardvalidatorTrackTypes) obj.GetDataFormat();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}

		#endregion

		#region UserId

		/// <summary>
		/// The identifier to use if authentication is required by the server.
		/// </summary>
		/// <remarks>
		/// The identifier to use if authentication is required by the server.
		/// </remarks>
		[Category("GlobalCardValidator")]
		[Description("UserId for authentication with the Global Payments Server .")]
		[DefaultValue("")]
		[Browsable(true)]
		public string UserId
		{
			get { 
				try { 
					return ((PaymentGateway.GlobalPaymentsBase)obj).GetResultBuffer();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
			set { 
				try { 
					((PaymentGateway.GlobalPaymentsBase)obj).IndexOfResult(value);
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectGlobalcardvalidatorException(ex);
				} 
			}
		}
		#endregion

		#region InvokeThrough

		/// <summary>
		/// If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		/// <remarks>
		/// If set to a valid Control, the events are invoked through that Control, so that they
		/// are executed by the thread owning the Control.
		/// </remarks>
		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true)]
		public Control InvokeThrough {
			get { 
				// When null, events run on the thread that raises them; when set, the Fire methods
				// marshal them to this control's thread.
				return this.invoker;
			}
			set {
				this.invoker = value;
			}
		}
		private Control invoker = null;

		#endregion 

		#region SyncRoot

		/// <summary>
		/// Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			get {
				// This is the engine's sync root, which may differ from the private syncObj used
				// in the Fire methods after a set.
				return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot();
			}
			set {
				obj.SetSyncRoot(value);
			}
		}

		#endregion

		#endregion

		#region Methods

    public string Config(
				string configurationString)
		{
			// Every public method runs the same lazy license check; after one success later calls
			// skip it.
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			// "NodeID" is answered here without calling the engine.
			if (configurationString == "NodeID")
			{
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}
			try {
				// Any other configuration string goes to the engine; its errors come back as
				// InPayDirectGlobalcardvalidatorException.
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}

		public void GetDebitNetworkInfo(
			)
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			try {
				// This needs Server and the credentials set beforehand, as the class remarks say,
				// and status and SSL events may be raised while it runs.
				obj.GetNetworkId();
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}

		/// <summary>
		/// Stops an operation in progress, such as GetDebitNetworkInfo.
		/// </summary>
		public void Interrupt(
			)
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			try {
				((PaymentGateway.IInterruptible)obj).Interrupt();
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}

		public bool IsCommercialCard(
			)
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			try {
				return obj.IsCommercialCard();
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}

		public void Reset(
			)
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			try {
				obj.Reset();
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}

		/// <summary>
		/// Fills CardType, CardTypeDescription and the three check flags from the current card
		/// number, expiry and track data.
		/// </summary>
		public void ValidateCard(
			)
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(42, typeof(Globalcardvalidator), rtk);
				rtk_pass = true;
			}
			try {
				obj.ValidateCard();
			}catch(PaymentGateway.EngineException ex){
				throw new InPayDirectGlobalcardvalidatorException(ex);
			}
		}
		#endregion

		#region Events

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			// With no handler attached, nothing is built and nothing is raised.
			if (OnError != null) {
				GlobalcardvalidatorErrorEventArgs e = new GlobalcardvalidatorErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try {

						// When a call across threads is needed, BeginInvoke queues the handler on
						// the control's thread and this thread polls every 10 ms until it
						// finishes. EndInvoke then rethrows any handler exception here so that the
						// catch below can report it.
						if (this.invoker != null && this.invoker.InvokeRequired) {
							lock (this.syncObj) {
								IAsyncResult ar = this.invoker.BeginInvoke(OnError, new object[] {this, e});
								while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
								this.invoker.EndInvoke(ar);
							}
						}
						else OnError(this, e);
				} catch (Exception ex) {
					// An exception from the application's handler is turned into an
					// EngineException with code -1 and handed to the engine; OnError is not raised
					// again from here, so an OnError handler cannot raise itself.
					PaymentGateway.EngineException wmex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(wmex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication != null) {
				GlobalcardvalidatorSSLServerAuthenticationEventArgs e = new GlobalcardvalidatorSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// Only the first element of accept is used, as a single value passed in and out.
				e._Accept = accept[0];
				try {
					if (this.invoker != null && this.invoker.InvokeRequired) {
						lock (this.syncObj) {
							IAsyncResult ar = this.invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});
							while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							this.invoker.EndInvoke(ar);
						}
					}
					else OnSSLServerAuthentication(this, e);
				}
				catch (Exception ex) {
					// A handler failure is first passed to OnError on the calling thread, without
					// InvokeThrough, and then reported to the engine.
					PaymentGateway.EngineException wmex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (this.OnError != null) {
						GlobalcardvalidatorErrorEventArgs ee = new GlobalcardvalidatorErrorEventArgs();
						ee._ErrorCode = wmex.GetCode();
						ee._Description = wmex.GetDescription();
						this.OnError(this, ee);
					}
					obj.ReportError(wmex);
				}
				// The handler's decision is written back even if it threw, so the engine sees
				// whatever Accept held at that point.
				accept[0] = e._Accept;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus != null) {
				GlobalcardvalidatorSSLStatusEventArgs e = new GlobalcardvalidatorSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if (this.invoker != null && this.invoker.InvokeRequired) {
						lock (this.syncObj) {
							IAsyncResult ar = this.invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});
							while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							this.invoker.EndInvoke(ar);
						}
					}
					else OnSSLStatus(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException wmex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (this.OnError != null) {
						GlobalcardvalidatorErrorEventArgs ee = new GlobalcardvalidatorErrorEventArgs();
						ee._ErrorCode = wmex.GetCode();
						ee._Description = wmex.GetDescription();
						this.OnError(this, ee);
					}
					obj.ReportError(wmex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (OnStatus != null) {
				GlobalcardvalidatorStatusEventArgs e = new GlobalcardvalidatorStatusEventArgs();
				// Charset is copied from the engine so the event args can convert text in the
				// engine's encoding.
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if (this.invoker != null && this.invoker.InvokeRequired) {
						lock (this.syncObj) {
							IAsyncResult ar = this.invoker.BeginInvoke(OnStatus, new object[] {this, e});
							while (!ar.IsCompleted) PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							this.invoker.EndInvoke(ar);
						}
					}
					else OnStatus(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException wmex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (this.OnError != null) {
						GlobalcardvalidatorErrorEventArgs ee = new GlobalcardvalidatorErrorEventArgs();
						ee._ErrorCode = wmex.GetCode();
						ee._Description = wmex.GetDescription();
						this.OnError(this, ee);
					}
					obj.ReportError(wmex);
				}
			}
		}
		#endregion

	}
}
