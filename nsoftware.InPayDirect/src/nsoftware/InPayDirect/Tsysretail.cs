using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The TSYS retail (card-present) component over its engine (AuthorizationMessage): the
	/// licence check of the other components, card, merchant and amount properties, the
	/// authorization and card authentication requests, and the engine's settings through Config.
	/// </summary>
	[DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(SavedKeyLicenseProvider))]
	public class Tsysretail : Component, PaymentGateway.ClientEventSink2, PaymentGateway.IConfigurable, ILicensedComponent {
		/// <summary>
		/// Product number in the licence calls. The components are numbered alphabetically
		/// (Tsysgiftcard 65, Tsyshealthcare 66, Tsyslevel2 67, Tsyslevel3 68, Tsyssettle 72), which
		/// puts Tsysretail first after Tsyslevel3, at 69. No key exists, so every key is refused
		/// whatever the number.
		/// </summary>
		internal const int ProductId = 69;

		private PaymentGateway.AuthorizationMessage obj;
		private object syncObj;
		private readonly ComponentLicence licence = new ComponentLicence(ProductId, typeof(Tsysretail));

		public Tsysretail() : this(null, null) {
		}

		public Tsysretail(string rtk) : this(null, rtk) {
		}

		public Tsysretail(System.ComponentModel.IContainer container) : this(container, null) {
		}

		/// <summary>
		/// The licence is checked in the order of the other components: an engine-wide licence, an
		/// explicit runtime key, then LicenseManager validation.
		/// </summary>
		public Tsysretail(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			try {
				syncObj = new object();
				obj = new PaymentGateway.AuthorizationMessage(this, syncObj);
				obj.SetCustomerAddress("");
				obj.SetCustomerZip("");
				obj.SetTimeout(30);
				obj.SetGenKey("");
				obj.SetTransactionNumber(0);
			}
			catch (PaymentGateway.EngineException) {
			}
			licence.Validate(this, rtk);
		}

		ComponentLicence ILicensedComponent.Licence {
			get { return licence; }
		}

		private void CheckLicense() {
			licence.Check();
		}

		protected override void Dispose(bool disposing) {
			try {
				licence.Dispose();
				if (obj != null) obj.Dispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}

		[DefaultValue("")]
		[Browsable(false)]
		[Description("Runtime license key (derived automatically from the development license).")]
		public string RuntimeLicense {
			get { return licence.RuntimeLicense; }
			set { licence.RuntimeLicense = value; }
		}

		[Description("Information about the component.")]
		[ParenthesizePropertyName(true)]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		public string About {
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {
			}
		}

		/// <summary>The card of the transaction (track data or keyed number).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CCCard Card {
			get {
				try {
					PaymentGateway.CardData2 ret = ((PaymentGateway.TransactionClient)obj).GetCardData();
					return ret == null ? null : new CCCard(ret);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
			set {
				try {
					obj.SetCardData(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>Whether the card is present at the point of sale (the engine's default is true).</summary>
		[DefaultValue(true)]
		public bool CardPresent {
			get {
				return obj.GetCardData();
			}
			set {
				try {
					obj.CardPresent(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The merchant's setup information.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TSYSMerchant Merchant {
			get {
				try {
					PaymentGateway.MerchantData ret = obj.GetMerchantInfo();
					return ret == null ? null : new TSYSMerchant(ret);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
			set {
				try {
					obj.SetMerchantInfo(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The response to the last authorization.</summary>
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TSYSResponse Response {
			get {
				try {
					PaymentGateway.ResponseData2 ret = obj.BuildMessage();
					return ret == null ? null : new TSYSResponse(ret);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The merchant's industry; the engine refuses direct marketing (4).</summary>
		public TsysretailIndustryTypes IndustryType {
			get {
				return (TsysretailIndustryTypes)obj.GetIndustryType();
			}
			set {
				try {
					obj.SetPort((int)value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The customer's street address, sent for AVS on keyed transactions.</summary>
		[DefaultValue("")]
		public string CustomerAddress {
			get {
				try {
					return obj.GetCashBackAmount();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
			set {
				try {
					obj.SetCustomerAddress(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The customer's zip code, sent for AVS on keyed transactions.</summary>
		[DefaultValue("")]
		public string CustomerZip {
			get {
				try {
					return ((PaymentGateway.TransactionClient)obj).GetSnapshot();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
			set {
				try {
					obj.SetCustomerZip(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		[DefaultValue(30)]
		public int Timeout {
			get {
				return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The amount of the transaction, in cents without a decimal point.</summary>
		[DefaultValue("")]
		public string TransactionAmount {
			get {
				return obj.GetTransactionAmount();
			}
			set {
				try {
					obj.SetGenKey(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>The sequence number of the transaction (1 to 9999); 0 is refused when sending.</summary>
		[DefaultValue(0)]
		public int TransactionNumber {
			get {
				return obj.GetTransactionNumber();
			}
			set {
				try {
					obj.SetTransactionNumber(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectTsysretailException(e);
				}
			}
		}

		/// <summary>Sends a card authentication request (no amount is authorized).</summary>
		public void AuthenticateCard() {
			CheckLicense();
			try {
				obj.GetPrestigiousIndicator();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		/// <summary>Sends the authorization (sale) request and parses the reply into Response.</summary>
		public void Authorize() {
			CheckLicense();
			try {
				obj.SubmitTransaction();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		/// <summary>Sets or reads an engine setting: "Name=value" sets, "Name" reads.</summary>
		public string Config(string configurationString) {
			CheckLicense();
			if (configurationString == "NodeID")
				return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				return obj.Config(configurationString);
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		/// <summary>Returns the detail aggregate of the last authorization, for settlement.</summary>
		public string GetDetailAggregate() {
			CheckLicense();
			try {
				return obj.BuildDetailAggregate();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		/// <summary>Interrupts the current method.</summary>
		public void Interrupt() {
			CheckLicense();
			try {
				obj.Interrupt();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		/// <summary>Puts the engine back to its default state.</summary>
		public void Reset() {
			CheckLicense();
			try {
				obj.Reset();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectTsysretailException(e);
			}
		}

		public delegate void OnConnectedHandler(object sender, TsysretailConnectedEventArgs e);
		public delegate void OnDataPacketInHandler(object sender, TsysretailDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, TsysretailDataPacketOutEventArgs e);
		public delegate void OnDisconnectedHandler(object sender, TsysretailDisconnectedEventArgs e);
		public delegate void OnErrorHandler(object sender, TsysretailErrorEventArgs e);
		public delegate void OnResponseHandler(object sender, TsysretailResponseEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, TsysretailSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, TsysretailSSLStatusEventArgs e);

		/// <summary>Fired immediately after a connection completes (or fails).</summary>
		public event OnConnectedHandler OnConnected;
		/// <summary>Fired when data is received from the server.</summary>
		public event OnDataPacketInHandler OnDataPacketIn;
		/// <summary>Fired when data is sent to the server.</summary>
		public event OnDataPacketOutHandler OnDataPacketOut;
		/// <summary>Fired when a connection is closed.</summary>
		public event OnDisconnectedHandler OnDisconnected;
		/// <summary>Information about errors during data delivery.</summary>
		public event OnErrorHandler OnError;
		/// <summary>Fired for each reply in interleaved transaction mode.</summary>
		public event OnResponseHandler OnResponse;
		/// <summary>Fired after the server presents its certificate to the client.</summary>
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		/// <summary>Shows the progress of the secure connection.</summary>
		public event OnSSLStatusHandler OnSSLStatus;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			if (OnConnected == null) return;
			TsysretailConnectedEventArgs e = new TsysretailConnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			OnConnected(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			if (OnDisconnected == null) return;
			TsysretailDisconnectedEventArgs e = new TsysretailDisconnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			OnDisconnected(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			if (OnDataPacketIn == null) return;
			TsysretailDataPacketInEventArgs e = new TsysretailDataPacketInEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			OnDataPacketIn(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			if (OnDataPacketOut == null) return;
			TsysretailDataPacketOutEventArgs e = new TsysretailDataPacketOutEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			OnDataPacketOut(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError == null) return;
			TsysretailErrorEventArgs e = new TsysretailErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			OnError(this, e);
		}

		/// <summary>The engine's fourth value is the approval code of the reply.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireResponse(string transactionId, string responseCode, string responseText, string responseApprovalCode) {
			if (OnResponse == null) return;
			TsysretailResponseEventArgs e = new TsysretailResponseEventArgs();
			e.Charset = obj.GetCharset();
			e._TransactionId = transactionId;
			e._ResponseCode = responseCode;
			e._ResponseText = responseText;
			e._ResponseApprovalCode = responseApprovalCode;
			OnResponse(this, e);
		}

		/// <summary>The handler's Accept goes back to the engine through the one-element array.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication == null) return;
			TsysretailSSLServerAuthenticationEventArgs e = new TsysretailSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			e._Accept = accept[0];
			OnSSLServerAuthentication(this, e);
			accept[0] = e._Accept;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus == null) return;
			TsysretailSSLStatusEventArgs e = new TsysretailSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			OnSSLStatus(this, e);
		}
	}
}
