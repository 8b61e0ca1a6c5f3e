using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The Paymentech health care (FSA/HSA) component over its engine (HealthCareRequest): the licence check of the other
	/// components, the engine's settings through Config, and its transactions.
	/// </summary>
	[LicenseProvider(typeof(PtechhealthcareExtraValues))]
	public class Ptechhealthcare : System.ComponentModel.Component, PaymentGateway.IPaymentComponent4, ILicensedComponent {
		private PaymentGateway.HealthCareRequest obj;
		private object syncObj;
		private readonly ComponentLicence licence = new ComponentLicence(54, typeof(Ptechhealthcare));

		public Ptechhealthcare() : this(null, null) {
		}

		public Ptechhealthcare(string rtk) : this(null, rtk) {
		}

		public Ptechhealthcare(System.ComponentModel.IContainer container) : this(container, null) {
		}

		/// <summary>
		/// The licence is checked in the order of the other components: an engine-wide licence, an
		/// explicit runtime key, then LicenseManager validation.
		/// </summary>
		public Ptechhealthcare(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			try {
				syncObj = new object();
				obj = new PaymentGateway.HealthCareRequest(this, syncObj);
				obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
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
		[Editor(typeof(AboutPtechhealthcareTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		public string About {
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {
			}
		}

		/// <summary>The card of the transaction.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CCCard Card {
			get {
				try {
					return (obj.CardData() == null) ? null : new CCCard(obj.CardData());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetCard((value == null) ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The response to the last transaction.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PTechHealthCareResponse Response {
			get {
				try {
					return new PTechHealthCareResponse(obj.BuildRecord());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>Sets or reads an engine setting: "Name=value" sets, "Name" reads.</summary>
		public string Config(string configurationString) {
			CheckLicense();
			if (configurationString == "NodeID")
				return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		/// <summary>Puts the engine back to its default state.</summary>
		public void Reset() {
			CheckLicense();
			try {
				obj.ResetTransaction();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		/// <summary>Sends a health care sale.</summary>
		public void Sale() {
			CheckLicense();
			try {
				obj.SubmitSale();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		/// <summary>Sends an authorization only.</summary>
		public void AuthOnly() {
			CheckLicense();
			try {
				obj.SubmitPreAuth();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		/// <summary>Sends a refund.</summary>
		public void Refund() {
			CheckLicense();
			try {
				obj.SubmitRefund();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		public delegate void OnErrorHandler(object sender, PtechhealthcareErrorEventArgs e);
		public delegate void OnDataPacketInHandler(object sender, PtechhealthcareDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, PtechhealthcareDataPacketOutEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, PtechhealthcareSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, PtechhealthcareSSLStatusEventArgs e);

		/// <summary>Information about errors during data delivery.</summary>
		public event OnErrorHandler OnError;
		/// <summary>Fired when data is received from the server.</summary>
		public event OnDataPacketInHandler OnDataPacketIn;
		/// <summary>Fired when data is sent to the server.</summary>
		public event OnDataPacketOutHandler OnDataPacketOut;
		/// <summary>Fired after the server presents its certificate to the client.</summary>
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		/// <summary>Shows the progress of the secure connection.</summary>
		public event OnSSLStatusHandler OnSSLStatus;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError == null) return;
			PtechhealthcareErrorEventArgs e = new PtechhealthcareErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			OnError(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			if (OnDataPacketIn == null) return;
			PtechhealthcareDataPacketInEventArgs e = new PtechhealthcareDataPacketInEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			OnDataPacketIn(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			if (OnDataPacketOut == null) return;
			PtechhealthcareDataPacketOutEventArgs e = new PtechhealthcareDataPacketOutEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			OnDataPacketOut(this, e);
		}

		/// <summary>The handler's Accept goes back to the engine through the one-element array.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication == null) return;
			PtechhealthcareSSLServerAuthenticationEventArgs e = new PtechhealthcareSSLServerAuthenticationEventArgs();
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
			PtechhealthcareSSLStatusEventArgs e = new PtechhealthcareSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			OnSSLStatus(this, e);
		}
	}
}
