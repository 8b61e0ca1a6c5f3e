namespace nsoftware.InPayDirect {
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing.Design;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using System.Security.Permissions;
	using System.Security.Principal;
	using System.Threading;
	using System.Web;
	using System.Windows.Forms;
	using PaymentGateway;

	/// <summary>
	///   The Fdmsregister component is used to register merchant information with the Datawire system.
	/// </summary>
	/// <remarks>
	///   The Fdmsregister component is an FDMS enabled registration tool.
	///   
	///   The main mechanism of operation is1.  Invoke the Fdmsregister component to register the merchant.
	///     This will send the Fdmsregister component a tWSDP listing available Message Servers and useful Discovery operations.  This
	///     information is stored within the Fdmsregister component's Service Providers property.
	///     
	///     It is possible to provide your own tWSDP in the Service Provider property.
	///     
	///   Once the registration is completed, the registering applications should store the ApplicationId,
	///   DatawireId, MerchantNumber, MerchantTerminalNumber, FDMSPlatform, and the Dynamic URL. These parameters will be need to enable future 
	///   FDMS Expresso transactions to the dynamic URL.
	/// </remarks>
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(FdmsregisterExtraValues))]
	public class Fdmsregister : System.ComponentModel.Component, IDirectComponent, IConfigurable {

		private MerchantClient obj;
		private object syncObj;
		private string rtk;
		private bool rtk_pass;
		private License lob;

		static readonly object licenseManagerLock = new object();
        static object GetHttpContextBase() {
                                    return null;
        }
        static object httpCtx = null;
        static object GetHttpContext() {
            try {
                return httpCtx ?? GetHttpContextBase();
            } catch {
                return null;
            }
        }
        ///   <summary>Creates a new instance of Fdmsregister.</summary>
		public Fdmsregister() : this((string)null) {}

		///   <summary>Creates a new instance of Fdmsregister.</summary>
		public Fdmsregister(string rtk) : this(null, rtk) { }

		///   <summary>Creates a new instance of Fdmsregister.</summary>
		public Fdmsregister(System.ComponentModel.IContainer container) : this(container, null) { }

		///   <summary>Creates a new instance of Fdmsregister.</summary>
		public Fdmsregister(System.ComponentModel.IContainer container, string rtk) {
			rtk_pass = false;

			if (container != null) {
				container.Add(this);
			}

			try {
				syncObj = new object();
				obj = new MerchantClient(this, syncObj);
				obj.SetAppId(""); //ApplicationId
				obj.SetDeviceId(""); //DatawireId
				obj.SetPlatform(0); //FDMSPlatform
				obj.SetMerchantNumber(""); //MerchantNumber
				obj.SetTerminalId(""); //MerchantTerminalNumber
				obj.SetTimeout(30); //Timeout
				obj.ValidateClientRef(""); //TransactionNumber
				obj.SetUrl("https://support.datawire.net/production_expresso/SRS.do"); //URL
			}
			catch (EngineException enar){
			}

			if (IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			}
			else if (rtk != null) {
				this.rtk = rtk;
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				lock (typeof(LicenseManager)) {
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try {
						try {
							LicenseManager.CurrentContext = new RuntimeLicenseContext();
							LicenseManager.LockContext(licenseManagerLock);
							LicenseManager.Validate(typeof(Fdmsregister), this);
						}
						catch (Exception) {
						}
					}
					finally {
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else {
				lob = LicenseManager.Validate(typeof(Fdmsregister), this);
			}
		}

		private void MyDispose() {

			if (lob != null) {
				lob.Dispose();
				lob = null;
			}

			if (obj != null)
				obj.Dispose();
		}

		///   <summary>Runtime license key (derived automatically from the development license).</summary>
		///   <remarks>
		///     Please read the section 'Deploying the Direct Payment Integrator' in the help file carefully before modifying this
		///     property!
		///   </remarks>
		[Description("Runtime license key (derived automatically from the development license).")]
		[Category("FDMSRegister")]
		[DefaultValue("")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			get {
				if (this.rtk != null && this.rtk.Length > 0) return this.rtk;
				try {
					int runtimeStatus = 0;
					this.rtk = LicenseHelper.GetRuntimeKey(19, typeof(Fdmsregister), ref runtimeStatus);
				} catch (Exception ex) {
				}
				return this.rtk == null ? "" : this.rtk;
			}
			set {
				if (value != null && value.Length > 0) this.rtk = value;
				if (value == "-") this.rtk = null;
			}
		}

		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}

		///   <summary>Information about the component. Click to visit the product web page.</summary>
		[Description("Information about the component. Click to visit the product web page.")]
		[ParenthesizePropertyName(true)]
		[DefaultValue("Direct Payment Integrator V6 - www.componentvendor.example")]
		[Editor(typeof(AboutFdmsregisterTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About {
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {
			}
		}






		public delegate void OnConnectedHandler(object sender, FdmsregisterConnectedEventArgs e);

		///   <summary>Fired immediately after a connection completes (or fails).</summary>
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;

		public delegate void OnDisconnectedHandler(object sender, FdmsregisterDisconnectedEventArgs e);

		///   <summary>Fired when a connection is closed.</summary>
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;

		public delegate void OnErrorHandler(object sender, FdmsregisterErrorEventArgs e);

		///   <summary>Information about errors during data delivery.</summary>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;

		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsregisterSSLServerAuthenticationEventArgs e);

		///   <summary>Fired after the server presents its certificate to the client.</summary>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;

		public delegate void OnSSLStatusHandler(object sender, FdmsregisterSSLStatusEventArgs e);

		///   <summary>Shows the progress of the secure connection.</summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;

		public delegate void OnStatusHandler(object sender, FdmsregisterStatusEventArgs e);

		///   <summary>Shows the progress of the FDMS/Datawire connection.</summary>
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;


		///   <summary>If set to a valid Control, all event calls are synchronized through it.</summary>
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[DefaultValue(null)]
		[Browsable(true)]
		public Control InvokeThrough { get { return invoker; } set { invoker = value; } }
		Control invoker;

		///   <summary>Gets or sets an object that can be used to synchronize access to this component.</summary>
		/// <remarks>You can use the value of this property to synchronize access to this component. This allows accessing the component in a completely thread-safe manner.
		/// 
		///Please note that you will need to disable valid checks, otherwise some properties and methods will fail if called from a secondary thread other than the one the component was created from.
		///To disable valid checks use the method component.CheckForIllegalCrossThreadCalls = false;</remarks>
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot {
			get { return ((IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			if (OnConnected != null) {
				FdmsregisterConnectedEventArgs e = new FdmsregisterConnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnConnected, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnConnected(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					if (OnError != null) {
					    FdmsregisterErrorEventArgs errorEventArgs = new FdmsregisterErrorEventArgs();
						errorEventArgs._ErrorCode = chq.GetCode();
						errorEventArgs._Description = chq.GetDescription();
						OnError(this, errorEventArgs);
					}
					obj.ReportError(chq);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			if (OnDisconnected != null) {
				FdmsregisterDisconnectedEventArgs e = new FdmsregisterDisconnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnDisconnected, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnDisconnected(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					if (OnError != null) {
					    FdmsregisterErrorEventArgs errorEventArgs = new FdmsregisterErrorEventArgs();
						errorEventArgs._ErrorCode = chq.GetCode();
						errorEventArgs._Description = chq.GetDescription();
						OnError(this, errorEventArgs);
					}
					obj.ReportError(chq);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError != null) {
				FdmsregisterErrorEventArgs e = new FdmsregisterErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnError, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnError(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					obj.ReportError(chq);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication != null) {
				FdmsregisterSSLServerAuthenticationEventArgs e = new FdmsregisterSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				e._Accept = accept[0];
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnSSLServerAuthentication(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					if (OnError != null) {
					    FdmsregisterErrorEventArgs errorEventArgs = new FdmsregisterErrorEventArgs();
						errorEventArgs._ErrorCode = chq.GetCode();
						errorEventArgs._Description = chq.GetDescription();
						OnError(this, errorEventArgs);
					}
					obj.ReportError(chq);
				}
				accept[0] = e._Accept;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus != null) {
				FdmsregisterSSLStatusEventArgs e = new FdmsregisterSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnSSLStatus(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					if (OnError != null) {
					    FdmsregisterErrorEventArgs errorEventArgs = new FdmsregisterErrorEventArgs();
						errorEventArgs._ErrorCode = chq.GetCode();
						errorEventArgs._Description = chq.GetDescription();
						OnError(this, errorEventArgs);
					}
					obj.ReportError(chq);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (OnStatus != null) {
				FdmsregisterStatusEventArgs e = new FdmsregisterStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
					lock (syncObj) {
					IAsyncResult ia = invoker.BeginInvoke(OnStatus, new object[] {this, e});
					while (!ia.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ia);
					 };
					}
					else
					{
					OnStatus(this, e);
					}
				}
				catch (Exception enar)
				{
					EngineException chq = new EngineException(enar, -1, "External application error: " + enar.Message);
					if (OnError != null) {
					    FdmsregisterErrorEventArgs errorEventArgs = new FdmsregisterErrorEventArgs();
						errorEventArgs._ErrorCode = chq.GetCode();
						errorEventArgs._Description = chq.GetDescription();
						OnError(this, errorEventArgs);
					}
					obj.ReportError(chq);
				}
			}
		}

		/// <summary>
		/// A set of properties related to proxy access.
		///
		/// </summary>
		/// <remarks>
		/// If the <b>AuthScheme</b> is set to <b>apBasic</b>, the <b>User</b> and <b>Password</b> fields of <b>Proxy</b> will be used to authenticate with the server.
		///
		/// If UseIPv6 is set to true the component will then also use IPv6 to connect to the proxy, if needed.
		///
		/// The <b>SSLServerCert</b> property may be inspected for further
		/// information (e.g. the server certificate) about the previous SSL connection.
		/// </remarks>
		[Description("A set of properties related to proxy access.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Proxy Proxy {
			get {
				try {
					ProxyData _ret = obj.GetProxy();
					return _ret==null ? null : new Proxy(_ret);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					if (value==null) {
						obj.SetProxy(null);
						return;
					}
					else {
						obj.SetProxy(value.Unwrap());
					}
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() { return Proxy == null ? false : true; }



		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		///
		/// </summary>
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					CertificateData _ret = obj.GetSSLAcceptServerCert();
					return _ret==null ? null : new Certificate(_ret);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					if (value==null) {
						obj.SetSSLAcceptServerCert(null);
						return;
					}
					else {
						obj.SetSSLAcceptServerCert(value.Unwrap());
					}
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() { return SSLAcceptServerCert == null ? false : true; }



		/// <summary>
		/// The certificate to be used during SSL negotiation.
		///
		/// </summary>
		/// <remarks>
		/// This property should be set to an instance of the <B>Certificate</B> class obtained by
		/// using one of its various static member functions.
		///
		/// For example:
		/// <code>
		/// Fdmsregister1.SSLCert = InPayDirect.Certificate.LoadFile("certs/mycert.pfx","mypassword");
		/// </code>
		///
		/// If the specified certificate (CertFile or CertStore) is not found or is invalid, <B>SSLCert</B> will be set to a Certificate object with no fields populated.
		/// </remarks>
		[Description("The certificate to be used during SSL negotiation.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLCert {
			get {
				try {
					CertificateData _ret = obj.GetSSLCert();
					return _ret==null ? null : new Certificate(_ret);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					if (value==null) {
						obj.SetSSLCert(null);
						return;
					}
					else {
						obj.SetSSLCert(value.Unwrap());
					}
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() { return SSLCert == null ? false : true; }



		/// <summary>
		/// The server certificate for the last established connection.
		///
		/// </summary>
		/// <remarks>
		/// This property contains the certificate presented by the server during the last
		/// secure connection.  For this property to be populated the component must have
		/// negotiated a secure connection prior to accessing the property.  Once populated,
		/// <b>SSLServerCert</b> may be examined to determine the certificate's properties.
		/// (More information regarding certificate properties is provided in the <b>Certificate</b>
		/// data type and <b>InPayDirectFdmsregister Certificate Type</b> notes.)
		/// </remarks>
		[Description("The server certificate for the last established connection.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		public Certificate SSLServerCert {
			get {
				try {
					CertificateData _ret = obj.GetSSLServerCert();
					return _ret==null ? null : new Certificate(_ret);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() { return false; }



		/// <summary>
		/// Identifies the merchant application to the Datawire System.
		///
		/// </summary>
		/// <remarks>
		/// Up to 16 Alphanumeric (A-Z, a-z, 0-9) characters. Used to identify the application to the Datawire System.
		/// </remarks>
		[Description("Identifies the merchant application to the Datawire System.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("YOURAPPLICATIONID")]
		public string ApplicationId {
			get {
				try {
					return ((IMerchantSettings)obj).GetAppId();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetAppId(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// Identifies the merchant to the Datawire System.
		///
		/// </summary>
		/// <remarks>
		/// After the first registration with Datawire, the merchant's component will
		/// be assigned a merchant ID. This ID is passed back to the test program after registration.
		/// The merchant should store this ID in the database for future transactions and registrations.
		///
		/// The server generates the DatawireID used to track merchants. The format of this field is:
		/// <b>(YY)(MM)(DD)-(D)(HHMM)NN(SSSSSSSS)</b>
		///
		/// <table>
		///
		/// <tr>
		/// <th>Character</th>
		/// <th>Description</th>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(YY)</b></td>
		/// <td>Current year (e.g. 2003)</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(MM)</b></td>
		/// <td>Current month</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(DD)</b></td>
		/// <td>Current day</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(D)</b></td>
		/// <td>Current day of week</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(HH)</b></td>
		/// <td>Current hour</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(MM)</b></td>
		/// <td>Current minute</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>NN</b></td>
		/// <td>Unique collision NN</td>
		/// </tr>
		///
		/// <tr>
		/// <td><b>(SSSSSSSS)</b></td>
		/// <td>Remaining server time in seconds</td>
		/// </tr>
		///
		/// </table>
		/// </remarks>
		[Description("Identifies the merchant to the Datawire System.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		public string DatawireId {
			get {
				try {
					return obj.GetDeviceId();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetDeviceId(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}

		/// <summary>Contains an error code providing more details about the DatawireStatus received.</summary>
		[Description("Contains an error code providing more details about the DatawireStatus received.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string DatawireReturnCode {
			get {
				try {
					return obj.GetReturnStatus();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// Status of the communication with Datawire.
		///
		/// </summary>
		/// <remarks>
		/// Contains a text value describing the status of the communication with Datawire. This
		/// is an alphanumeric (A-Z, a-z, 0-9) value that is 3-5 characters long.
		/// </remarks>
		[Description("Status of the communication with Datawire.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string DatawireStatus {
			get {
				try {
					return obj.GetReturnStatus();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}



		/// <summary>
		/// Specifies the FDMS platform that the transactions will be processed on.
		///
		/// </summary>
		/// <remarks>
		/// When set to <b>fpNorth</b>, the component will process transactions on both the North and South platforms.<br>
		/// When set to <b>fpSouth</b>, the component will process transactions on the South platform only.<br>
		/// </remarks>
		[Description("Specifies the FDMS platform that the transactions will be processed on.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue(FdmsregisterFDMSPlatforms.fpNorth)]
		public FdmsregisterFDMSPlatforms FDMSPlatform {
			get {
				try {
					return (FdmsregisterFDMSPlatforms) obj.GetPlatform();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetPlatform((int)value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// A unique number used to identify the merchant within the FDMS and Datawire systems.
		///
		/// </summary>
		/// <remarks>
		/// Used to identify a merchant to the Datawire System. Up to 20 characters uniquely identify the merchant
		/// to the FDMS and Datawire Systems.
		/// </remarks>
		[Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		public string MerchantNumber {
			get {
				try {
					return obj.GetMerchantNumber();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetMerchantNumber(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// Used to identify a unique terminal within a merchant location.
		///
		/// </summary>
		/// <remarks>
		/// Up to 8 Alphanumeric (A-Z, a-z, 0-9) characters used to identify a unique terminal at
		/// a merchant location.
		/// </remarks>
		[Description("Used to identify a unique terminal within a merchant location.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		public string MerchantTerminalNumber {
			get {
				try {
					return ((IMerchantSettings)obj).GetTerminalId();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetTerminalId(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}

		/// <summary>Returned after calling the Ping method.</summary>
		[Description("Returned after calling the Ping method.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public int PingResponseTime {
			get {
				try {
					return obj.GetTransactionTime();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// URL to use with the ServiceDiscovery method to retrieve a list of service provider URLs.
		///
		/// </summary>
		/// <remarks>
		/// This property may be set prior to sending in a network ServiceDiscovery call to specify the Datawire server from which to
		/// request a list of service provider URLs.  It is advised that this property NOT be set under normal circumstances.
		/// </remarks>
		[Description("URL to use with the ServiceDiscovery method to retrieve a list of service provider URLs.")]
		[Category("FDMSRegister")]
		[Browsable(false)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string PrimaryDiscoveryURL {
			get {
				try {
					return obj.GetPrimaryUrl();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// URL to use with the ServiceDiscovery method to retrieve a list of service provider URLs.
		///
		/// </summary>
		/// <remarks>
		/// This property may be set prior to sending in a network ServiceDiscovery call to specify the Datawire server from which to
		/// request a list of service provider URLs. It is advised that this property NOT be set under normal circumstances.
		/// </remarks>
		[Description("URL to use with the ServiceDiscovery method to retrieve a list of service provider URLs.")]
		[Category("FDMSRegister")]
		[Browsable(false)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string SecondaryDiscoveryURL {
			get {
				try {
					return obj.GetSecondaryUrl();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}


		/// <summary>
		/// Array containing a list of URLs which may be used to send credit card transactions to.
		///
		/// </summary>
		/// <remarks>
		/// This property contains a list of URLs which may be used to send credit card transactions to.
		/// </remarks>
		[Description("Array containing a list of URLs which may be used to send credit card transactions to.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string[] ServiceProviders {
			get {
				try {
					return obj.GetServiceUrls();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}



		/// <summary>
		/// A timeout for the component.
		///
		/// </summary>
		/// <remarks>
		/// If <b>Timeout</b> is set to a nonzero value, the component will wait for a maximum of <b>Timeout</b> seconds
		/// for the completion of an operation (such as <b>URL</b>), after which it will return control to the caller.
		/// Note that the operation will <i>not</i> be automatically canceled when this happens.
		///
		/// If <b>Timeout</b> is set to 0, any call will block until completion (no timeout).
		///
		/// <b>Timeout</b> is set to 30 seconds by default.
		/// </remarks>
		[Description("A timeout for the component.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue(30)]
		public int Timeout {
			get {
				try {
					return ((ITimeoutSettings)obj).D();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}

		/// <summary>
		/// Uniquely identifies the transaction.
		///
		/// </summary>
		/// <remarks>
		/// Up to 20 digits can uniquely identify the transaction.  This parameter is generally set to the merchant's order number.
		/// </remarks>
		[Description("Uniquely identifies the transaction.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("")]
		public string TransactionNumber {
			get {
				try {
					return obj.GetClientRef();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.ValidateClientRef(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}

		/// <summary>Location of the Datawire server to which transactions are sent.</summary>
		[Description("Location of the Datawire server to which transactions are sent.")]
		[Category("FDMSRegister")]
		[Browsable(true)]
		[DefaultValue("https://support.datawire.net/production_expresso/SRS.do")]
		public string URL {
			get {
				try {
					return obj.GetUrl();
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
			set {
				try {
					obj.SetUrl(value);
				}
				catch (EngineException exception) {
					throw new InPayDirectFdmsregisterException(exception);
				}
			}
		}

		/// <summary>
		/// Activates the registered merchant with the Datawire System.
		///
		/// </summary>
		/// <remarks>
		/// This method sends the activation request for the registered merchant.
		/// </remarks>
		public void Activate() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.ActivateMerchant();
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Sets or retrieves a configuration setting.
		///
		/// </summary>
		/// <remarks>
		/// Config is a generic method available in every component.  It is used to set and retrieve configuration settings for the component.
		/// </remarks>
		public string Config(string configurationString) {
			if (!rtk_pass)
			{
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			if (configurationString == "NodeID")
			{
				return ConfigDefaults.GetNodeId();
			}
			try {
				return ((IEngineAccess)obj).Config(configurationString);
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Interrupt the current method.
		///
		/// </summary>
		/// <remarks>
		/// This method interrupts the current action.  If there is no action in
		/// progress, the call is ignored and the component continues normally.
		/// </remarks>
		public void Interrupt() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Test network connectivity.
		///
		/// </summary>
		/// <remarks>
		/// The Ping method tests network connectivity to the URL specified. The response time is stored in the PingResponseTime property.
		///
		/// Note: Since ICMP datagrams are not available on every system/network, this method might not work everywhere.
		///
		/// </remarks>
		public void Ping(string url) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.PingService(url);
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Submits the registration request to the Datawire System.
		///
		/// </summary>
		/// <remarks>
		/// This method submits the registration request to the Datawire System.
		/// </remarks>
		public void Register() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.RegisterMerchant();
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Resets the state of the FDMSRegister.
		///
		/// </summary>
		/// <remarks>
		/// This will delete all computed fields and reset the component to an initial state.
		///
		/// Settable fields will remain but network connections will be closed and component will return to the same state as if a new instance were created.
		/// </remarks>
		public void Reset() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.ResetState();
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}

		/// <summary>
		/// Obtains service provider URLs from a discovery URL.
		///
		/// </summary>
		/// <remarks>
		/// This method requests a tWSDP from the discovery URL specified.  The component parses the document returned and sets the list of service
		/// provider URLs in the ServiceProviders property.  This process happens automatically when the Register method is called.
		/// </remarks>
		public void ServiceDiscovery(string url) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(19, typeof(Fdmsregister), rtk);
				rtk_pass = true;
			}
			try {
				obj.DiscoverServices(url);
			}
			catch (EngineException exception) {
				throw new InPayDirectFdmsregisterException(exception);
			}
		}
	} // class Fdmsregister

} // namespace nsoftware.InPayDirect
