using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The Global Payments transaction search component over its engine (ReportRequest): the
	/// licence check of the other components, the gateway login and server, the search criteria,
	/// and the detail search whose rows come back in Details.
	/// </summary>
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(SavedKeyLicenseProvider))]
	public class Globaltransactionsearch : Component, PaymentGateway.StatusListener, PaymentGateway.IConfigurable, ILicensedComponent {
		/// <summary>
		/// Product number in the licence calls. The components are numbered alphabetically
		/// (Globalcharge 43, Globaldebit 44, Ptechbenefit 47). 45 is taken to be a Global gift card
		/// component that this project does not hold, as each other family has one (Fdmsgiftcard,
		/// Tsysgiftcard, and the gap at 53 between Ptechecommerce and Ptechhealthcare), which puts
		/// this one at 46. No key exists, so every key is refused whatever the number.
		/// </summary>
		internal const int ProductId = 46;

		private PaymentGateway.ReportRequest obj;
		private object syncObj;
		private readonly ComponentLicence licence = new ComponentLicence(ProductId, typeof(Globaltransactionsearch));

		public Globaltransactionsearch() : this(null, null) {
		}

		public Globaltransactionsearch(string rtk) : this(null, rtk) {
		}

		public Globaltransactionsearch(System.ComponentModel.IContainer container) : this(container, null) {
		}

		/// <summary>
		/// The licence is checked in the order of the other components: an engine-wide licence, an
		/// explicit runtime key, then LicenseManager validation.
		/// </summary>
		public Globaltransactionsearch(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			try {
				syncObj = new object();
				obj = new PaymentGateway.ReportRequest(this, syncObj);
				obj.SetMessage("");
				obj.IndexOfResult("");
				obj.IndexOfServerUrl("https://api.globalpay.com");
				obj.SetTimeout(60);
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

		/// <summary>The rows of the last detail search.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GlobalSearchResultList Details {
			get {
				return new GlobalSearchResultList(obj.GetDetailRows(), true);
			}
		}

		/// <summary>The criteria of the search.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GlobalTransSearchCriteria SearchCriteria {
			get {
				PaymentGateway.NativeTransSearchCriteria ret = obj.GetCriteria();
				return ret == null ? null : new GlobalTransSearchCriteria(ret);
			}
			set {
				try {
					obj.SetCriteria(value == null ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectGlobaltransactionsearchException(e);
				}
			}
		}

		/// <summary>The gateway password.</summary>
		[DefaultValue("")]
		public string Password {
			get {
				return obj.GetMessageText();
			}
			set {
				try {
					obj.SetMessage(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectGlobaltransactionsearchException(e);
				}
			}
		}

		/// <summary>The gateway user name.</summary>
		[DefaultValue("")]
		public string UserId {
			get {
				return obj.GetResultBuffer();
			}
			set {
				try {
					obj.IndexOfResult(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectGlobaltransactionsearchException(e);
				}
			}
		}

		/// <summary>The gateway server; the reporting paths are appended to it.</summary>
		[DefaultValue("https://api.globalpay.com")]
		public string Server {
			get {
				return obj.GetServerUrl();
			}
			set {
				try {
					obj.IndexOfServerUrl(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectGlobaltransactionsearchException(e);
				}
			}
		}

		[DefaultValue(60)]
		public int Timeout {
			get {
				return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectGlobaltransactionsearchException(e);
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
				throw new InPayDirectGlobaltransactionsearchException(e);
			}
		}

		/// <summary>Runs the detail search with SearchCriteria; the rows come back in Details.</summary>
		public void Search() {
			CheckLicense();
			try {
				obj.RunTransactionQuery();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectGlobaltransactionsearchException(e);
			}
		}

		/// <summary>Puts the engine back to its default state.</summary>
		public void Reset() {
			CheckLicense();
			try {
				obj.Reset();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectGlobaltransactionsearchException(e);
			}
		}

		public delegate void OnErrorHandler(object sender, GlobaltransactionsearchErrorEventArgs e);
		public delegate void OnStatusHandler(object sender, GlobaltransactionsearchStatusEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, GlobaltransactionsearchSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, GlobaltransactionsearchSSLStatusEventArgs e);

		/// <summary>Information about errors during data delivery.</summary>
		public event OnErrorHandler OnError;
		/// <summary>Progress messages of the search.</summary>
		public event OnStatusHandler OnStatus;
		/// <summary>Fired after the server presents its certificate to the client.</summary>
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		/// <summary>Shows the progress of the secure connection.</summary>
		public event OnSSLStatusHandler OnSSLStatus;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError == null) return;
			GlobaltransactionsearchErrorEventArgs e = new GlobaltransactionsearchErrorEventArgs();
			e._ErrorCode = errorCode;
			e._Description = description;
			OnError(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (OnStatus == null) return;
			GlobaltransactionsearchStatusEventArgs e = new GlobaltransactionsearchStatusEventArgs();
			e._Message = message;
			OnStatus(this, e);
		}

		/// <summary>The handler's Accept goes back to the engine through the one-element array.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication == null) return;
			GlobaltransactionsearchSSLServerAuthenticationEventArgs e = new GlobaltransactionsearchSSLServerAuthenticationEventArgs();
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
			GlobaltransactionsearchSSLStatusEventArgs e = new GlobaltransactionsearchSSLStatusEventArgs();
			e._Message = message;
			OnSSLStatus(this, e);
		}
	}

	/// <summary>Information about errors during data delivery.</summary>
	public class GlobaltransactionsearchErrorEventArgs : EventArgs {
		internal int _ErrorCode;
		internal string _Description;
		/// <summary>The error code.</summary>
		public int ErrorCode { get { return _ErrorCode; } }
		/// <summary>The textual description of the error.</summary>
		public string Description { get { return _Description; } }
	}

	/// <summary>Progress messages of the search.</summary>
	public class GlobaltransactionsearchStatusEventArgs : EventArgs {
		internal string _Message;
		/// <summary>The status message.</summary>
		public string Message { get { return _Message; } }
	}

	/// <summary>The server certificate and whether to accept it.</summary>
	public class GlobaltransactionsearchSSLServerAuthenticationEventArgs : EventArgs {
		internal string Charset = "iso-8859-1";
		internal byte[] _CertEncodedB;
		internal string _CertSubject;
		internal string _CertIssuer;
		internal string _Status;
		internal bool _Accept;
		/// <summary>The server's certificate, Base64 encoded.</summary>
		public string CertEncoded { get { return PaymentGateway.ByteStringConverter.BytesToString(_CertEncodedB, Charset); } }
		/// <summary>The raw bytes of the server's certificate.</summary>
		public byte[] CertEncodedB { get { return _CertEncodedB; } }
		/// <summary>The subject of the certificate.</summary>
		public string CertSubject { get { return _CertSubject; } }
		/// <summary>The issuer of the certificate.</summary>
		public string CertIssuer { get { return _CertIssuer; } }
		/// <summary>The validation status of the certificate.</summary>
		public string Status { get { return _Status; } }
		/// <summary>Set to true to accept the certificate.</summary>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
	}

	/// <summary>Shows the progress of the secure connection.</summary>
	public class GlobaltransactionsearchSSLStatusEventArgs : EventArgs {
		internal string _Message;
		/// <summary>The status message.</summary>
		public string Message { get { return _Message; } }
	}
}
