using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace nsoftware.InPayDirect {
	/// <summary>
	///   The Fdmsgiftcard component is designed for real-time closed loop gift card transactions with FDMS using the Datawire System.
	/// </summary>
	/// <remarks>
	///   <para>Fdmsgiftcard allows easy processing of closed loop gift card transactions with FDMS. Featuring FDMS GIFT XML support, this module allows activation, reloading, balance inquiry, redemption, loyalty, reversal, void and other transactions with minimum effort.
	/// </para>
	///    <para><b>Setting Up the Datawire Connection</b></para><para>In order to accomplish any processing, the Fdmsgiftcard component must be set up with its connection settings. Here is a list of the properties that must be set to the following values in order to make a connection to the server and process transactions:</para>
	///    <para><b>DatawireId:</b></para><para>This is your unique Datawire ID that you should have received in the welcome letter or email from Datawire.</para>
	///    <para><b>MerchantNumber:</b></para><para>This is your unique gift card merchant number that you should have received in the welcome letter or email from Datawire.</para>
	///    <para><b>MerchantTerminalNumber:</b></para><para>This is the merchant location number that you should have received in the welcome letter or email from Datawire.</para>
	///    <para><b>TransactionNumber:</b></para><para>This is the gift card transaction number that will be used for all transactions initiated. Similar to ReferenceNumber, this is a required property. Although FDMS no longer requires this to be unique per transaction, this component requires TransactionNumber to have a valid value.</para>
	///    <para><b>ReferenceNumber:</b></para><para>This is the reference number that will be used for all transactions initiated. While FDMS no longer requires this to be unique per transaction, this property is required and the component will fail if it does not have a valid value.</para>
	/// 
	///    <para><b>CONNECT Guide:</b></para>
	///    <para>The FDMS CONNECT Guide for this component can be found here: <a href="..\documents.htm">CONNECT Guide</a></para>
	/// 
	///    <para><b>  Reset Method   </b></para>
	///    <para>This method resets all fields within the component. Fields will then be set to the default values.</para>
	/// 
	/// </remarks>
	[System.ComponentModel.LicenseProvider(typeof(FdmsgiftcardExtraValues))]
	[System.ComponentModel.DefaultEvent("OnStatus")]
	public class Fdmsgiftcard : System.ComponentModel.Component, PaymentGateway.IComponentCore4, PaymentGateway.IConfigurable
	 {
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static readonly object licenseManagerLock = new object();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static object httpCtx = null;

		static object GetHttpContextBase()
		{
			// no HTTP support in this version
			return null;
		}

		static object GetHttpContext() {
			try {
				if (httpCtx != null)
					return httpCtx;
				return GetHttpContextBase();
			}
			catch (Exception)
			{
				return null;
			}
		}

		private PaymentGateway.FiservGatewayClient obj;
		object syncObj;
		private string rtk;

		// RuntimeLicense is usually the same for all instances of a components, it is tempting
		// to cache it. However, in some hosting scenarios (such as ASP.NET) where AppDomains
		// are reused across multiple hosts (and we cannot control any of the host's AppDomain
		// settings), this could lead to difficult to troubleshoot problems.
		// By passing RuntimeLicense directly to the license manager we ensure that no one
		// else gets the license string.
		bool rtk_pass;

		private System.ComponentModel.License lob;

		public Fdmsgiftcard() : this(null, null) {
			// default constructor
		}
		
		public Fdmsgiftcard(string rtk) : this(null, rtk) { 
			// constructor with explicit license key
		}

		public Fdmsgiftcard(System.ComponentModel.IContainer container) : this(container, null) {
			// publicly available constructor that most users will use
			// through the designer dlg
		}
		
		public Fdmsgiftcard(System.ComponentModel.IContainer container, string rtk) { 
			rtk_pass = false;
			// container provided constructor that most users will use
			// through designer dlg

			if (container != null) 
			{
				 container.Add(this);
			}
			
			try {
				this.syncObj = new object();
				obj = new PaymentGateway.FiservGatewayClient(this, syncObj);
	obj.SetAlternateMerchantId(""); //AlternateMerchantId 
	((PaymentGateway.IMerchantSettings)obj).SetAppId(""); //ApplicationId 
	obj.SetServiceReference(""); //ClerkId 
	obj.SetDeviceId(""); //DatawireId 
	obj.SetLockType(0); //LockType 
	obj.SetMerchantNumber(""); //MerchantNumber 
	obj.SetTerminalId(""); //MerchantTerminalNumber 
	obj.SetRedemptionType(0); //RedemptionType 
	obj.ReadTransactionField(""); //ReferenceNumber 
	obj.SetTerminalSequence(""); //TerminalId 
	obj.SetTimeout(30); //Timeout 
	obj.SetTransactionAmount(""); //TransactionAmount 
	obj.SetTransactionNumber(""); //TransactionNumber 
	obj.SetUrl("https://staging1.datawire.net/sd/"); //URL 
	obj.SetVoidType(0); //VoidType 
			} catch (PaymentGateway.EngineException) {
				// Suppress error reporting, proceed to determine RuntimeLicense below
			}

			if (PaymentGateway.IEngineAccess.IsLicenseVerified())
			{
				rtk_pass = true;
			}
			else if (rtk != null)
			{
				this.rtk = rtk;
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
			else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
			{
				lock (typeof(System.ComponentModel.LicenseManager))
				{
					System.ComponentModel.LicenseContext oldContext = System.ComponentModel.LicenseManager.CurrentContext;
					try
					{
						// set a custom context that does not use RuntimeLicense
						// directly as a key
						System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
						System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
						// this will not use RuntimeLicense as a key
						System.ComponentModel.LicenseManager.Validate(typeof(Fdmsgiftcard), this);

					}
					catch (Exception)
					{
						// ignore license validation errors at runtime on the server; server controls have no UI
					}
					finally
					{
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = oldContext;
					}
				}
			}
			else
			{
				// set the system context to our component (normal design time / WinForms usage)
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Fdmsgiftcard), this);
			}
		}
		
		private void MyDispose() 
		{
			if (lob != null) 
			{
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		[Browsable(false)]
		[Category("FDMSGiftCard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DefaultValue("")]
		public string RuntimeLicense {
			get {
				if (rtk != null && rtk.Length > 0) return rtk;
				try
				{
					int rtkattr = 0;
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(14, typeof(Fdmsgiftcard), ref rtkattr);
				}
				catch (Exception) {}
				return (rtk == null) ? "" : rtk;
			}
			set {
				if (value != null && value.Length > 0) rtk = value;
				if (value == "-") rtk = null;
			}
		}

		override protected void Dispose(bool disposing)
		{
			try
			{
				MyDispose();
			}
			finally
			{
 				base.Dispose(disposing);
			}
		}		
		#region About

		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutFdmsgiftcardTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Information about the component. Click to visit the product web page.")]
		[DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
		public string About { 
			get {return "Direct Payment Integrator V6 [Build 6160]";}
			set {}
		}
		#endregion 


		#region Events

		public delegate void OnConnectedHandler(object sender, FdmsgiftcardConnectedEventArgs e);
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;

		public delegate void OnDisconnectedHandler(object sender, FdmsgiftcardDisconnectedEventArgs e);
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;

		public delegate void OnErrorHandler(object sender, FdmsgiftcardErrorEventArgs e);
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsgiftcardSSLServerAuthenticationEventArgs e);
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		
		public delegate void OnSSLStatusHandler(object sender, FdmsgiftcardSSLStatusEventArgs e);
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		
		public delegate void OnStatusHandler(object sender, FdmsgiftcardStatusEventArgs e);
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;

		[Browsable(true)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[DefaultValue(null)]
		public Control InvokeThrough 
		{
			get {return invoker;}
			set {invoker = value;}
		}
		private Control invoker;

		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot
		{
			get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description)
		{
			if (OnConnected != null) {
				FdmsgiftcardConnectedEventArgs e = new FdmsgiftcardConnectedEventArgs();
				e.Charset = this.obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnConnected, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnConnected(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsgiftcardErrorEventArgs errorE = new FdmsgiftcardErrorEventArgs();
						errorE._ErrorCode = xx.GetCode();
						errorE._Description = xx.GetDescription();
						OnError(this, errorE);
			}
					this.obj.ReportError(xx);
		}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description)
		{
			if (OnDisconnected != null) {
				FdmsgiftcardDisconnectedEventArgs e = new FdmsgiftcardDisconnectedEventArgs();
				e.Charset = this.obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnDisconnected, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnDisconnected(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsgiftcardErrorEventArgs errorE = new FdmsgiftcardErrorEventArgs();
						errorE._ErrorCode = xx.GetCode();
						errorE._Description = xx.GetDescription();
						OnError(this, errorE);
			}
					this.obj.ReportError(xx);
		}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description)
		{
			if (OnError != null) {
				FdmsgiftcardErrorEventArgs e = new FdmsgiftcardErrorEventArgs();
				e.Charset = this.obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnError(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					this.obj.ReportError(xx);
		}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept)
		{
			if (OnSSLServerAuthentication != null) {
				FdmsgiftcardSSLServerAuthenticationEventArgs e = new FdmsgiftcardSSLServerAuthenticationEventArgs();
				e.Charset = this.obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				e._Accept = accept[0];

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnSSLServerAuthentication(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsgiftcardErrorEventArgs errorE = new FdmsgiftcardErrorEventArgs();
						errorE._ErrorCode = xx.GetCode();
						errorE._Description = xx.GetDescription();
						OnError(this, errorE);
			}
					this.obj.ReportError(xx);
		}

				accept[0] = e._Accept;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message)
		{
			if (OnSSLStatus != null) {
				FdmsgiftcardSSLStatusEventArgs e = new FdmsgiftcardSSLStatusEventArgs();
				e.Charset = this.obj.GetCharset();
				e._Message = message;

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnSSLStatus(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsgiftcardErrorEventArgs errorE = new FdmsgiftcardErrorEventArgs();
						errorE._ErrorCode = xx.GetCode();
						errorE._Description = xx.GetDescription();
						OnError(this, errorE);
			}
					this.obj.ReportError(xx);
		}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message)
		{
			if (OnStatus != null) {
				FdmsgiftcardStatusEventArgs e = new FdmsgiftcardStatusEventArgs();
				e.Charset = this.obj.GetCharset();
				e._Message = message;

				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar = invoker.BeginInvoke(OnStatus, new object[] { this, e });
							while (!ar.IsCompleted)
							{
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(ar);
						}
					} else {
						OnStatus(this, e);
					}
				}
				catch (Exception ex)
				{
					PaymentGateway.EngineException xx = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsgiftcardErrorEventArgs errorE = new FdmsgiftcardErrorEventArgs();
						errorE._ErrorCode = xx.GetCode();
						errorE._Description = xx.GetDescription();
						OnError(this, errorE);
			}
					this.obj.ReportError(xx);
		}
			}
		}
		#endregion



		#region Properties

		/// <summary>
		///   Contains the customer's credit card information.
		/// </summary>
		/// <remarks>
		///   Contains the customer's credit card information. When gift card activations or payments are processed, FDMS can provide a new card number to use instead of the original card number. When this new card number is provided, it can be accessed through this property.<br/><br/>
		///
		/// </remarks>
		[Browsable(false)]
		[Category("FDMSGiftCard")]
		[Description("Contains the customer's credit card information.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CCCard Card {
			get {
			    try
			    {
			    	PaymentGateway.CardData2 ret = obj.GetCard();
					return ret != null ? new CCCard( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
					obj.SetCard(value != null ? value.Unwrap() : null);
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeCard() {
            return this.Card != null;
        }

		/// <summary>
		///   A set of properties related to proxy access.
		/// </summary>
		/// <remarks>
		///   <para> The properties of Proxy represent proxying settings. Proxy can be used to specify a proxy <see cref='nsoftware.InPayDirect.Proxy.Server'/>, <see cref='nsoftware.InPayDirect.Proxy.Port'/>, and <see cref='nsoftware.InPayDirect.Proxy.AuthMechanism'/>. Set <see cref='nsoftware.InPayDirect.Proxy.User'/>, and <see cref='nsoftware.InPayDirect.Proxy.Password'/> to specify user credentials if the proxy requires authentication. <see cref='nsoftware.InPayDirect.Proxy.Port'/> is optional, defaults to 80, and can be set to any valid IP port address. </para> <para> <see cref='nsoftware.InPayDirect.Proxy.AddressFormat'/> determines which formats are valid for the server address. If Proxy is set to a proxy other than a <b>SocksGateway</b>, <see cref='nsoftware.InPayDirect.Proxy.AddressFormat'/> is set to <b>HOST</b>, meaning that the address must be of the format <i>Domain:Port</i>. If a SocksGateway is used, the address may be of the format <i>IPV4:Port</i> or <i>IPV6:Port</i>. </para> <para> <see cref='nsoftware.InPayDirect.Proxy.AuthMechanism'/> determines what types of authentication to perform. When Kerberos is recognized, the local Kerberos library may be used instead of <see cref='nsoftware.InPayDirect.Proxy.User'/>, and <see cref='nsoftware.InPayDirect.Proxy.Password'/>. Since they are different authentication mechanisms, it is possible to get authentication to some servers using the <see cref='nsoftware.InPayDirect.Proxy.User'/> and <see cref='nsoftware.InPayDirect.Proxy.Password'/> properties while not using <i>Kerberos</i>. Several other authentication schemes are also supported. NTLM and WindowsSSPI perform Windows-style authentication without having to pass in explicit username and password. Normal SSL authentication may also be performed using the ClientSSL scheme. Note that in this case, you will also need to set the <see cref='nsoftware.InPayDirect.Proxy.SSLCert'/> property with the client certificate whose private key you wish to use. </para>
		/// </remarks>
		[Browsable(true)]
		[Category("FDMSGiftCard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A set of properties related to proxy access.")]
		public Proxy Proxy {
			get {
			    try
			    {
					PaymentGateway.ProxyData ret = obj.GetProxy();
					return ret != null ? new Proxy( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			    	obj.SetProxy(value != null ? value.Unwrap() : null);
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeProxy() {
            return this.Proxy != null;
        }

		/// <summary>
		///   Contains the response returned from the FDMS Closed Loop Gift Card system.
		/// </summary>
		/// <remarks>
		///   Contains the response message returned from the FDMS Closed Loop Gift Card system. The response of each transaction request submitted is parsed into an XML string, and stored in this property. Each transaction type returns a proper XML string that has the appropriate fields that make sense for the transaction. It is recommended that you check the two FDMS response code fields in Response <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ActionCode'/> and <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ResponseCode'/> first to make sure that action was taken on the transaction and that it was approved. Please refer to the gift card data requirements provided in the CONNECT Guide (see URL property) for a list of supported transactions and all response fields that can be returned.<br/><br/>
		///
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Contains the response returned from the FDMS Closed Loop Gift Card system.")]
		[ReadOnly(true)]
		public FDMSGiftResponse Response {
			get {
			    try
			    {
			    	PaymentGateway.GiftResponseData ret = obj.GetSession();
					return ret != null ? new FDMSGiftResponse( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeResponse() {
            return false;
        }

		/// <summary>
		///   Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		/// <remarks>
		///   When handling the <i>OnSSLServerAuthentication</i> event in C#, the <i>e.Accept</i> parameter will indicate whether the server's certificate successfully passed validation. It is unsafe to assume a valid certificate if this parameter is <i>false</i>.
		/// 
		/// This value can be set to a Certificate instance containing the raw certificate binary. Typically, the certificate value is retrieved from a database, digital signature file, or some other storage medium.
		/// 
		/// Alternatively, this value can be read from a pre-loaded certificate store, such as the <c>SSLCert</c> property of another component.
		/// 
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		public Certificate SSLAcceptServerCert {
			get {
			    try
			    {
			    	PaymentGateway.CertificateData ret = obj.GetSSLAcceptServerCert();
					return ret != null ? new Certificate( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			    	obj.SetSSLAcceptServerCert(value != null ? value.Unwrap() : null);
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLAcceptServerCert() {
            return this.SSLAcceptServerCert != null;
        }

		/// <summary>
		///   The certificate to be used during SSL negotiation.
		/// </summary>
		/// <remarks>
		///   This property can be set to a <c>Certificate</c> instance containing the raw certificate binary. Typically, the certificate value is retrieved from a database, digital signature file, or some other storage medium.
		/// 
		/// Alternatively, this property can be read from a pre-loaded certificate store, such as the <c>SSLCert</c> property of another component.
		/// 
		/// </remarks>
		[Category("FDMSGiftCard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The certificate to be used during SSL negotiation.")]
		public Certificate SSLCert {
			get {
			    try
			    {
			    	PaymentGateway.CertificateData ret = obj.GetSSLCert();
					return ret != null ? new Certificate( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			    	obj.SetSSLCert(value != null ? value.Unwrap() : null);
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLCert() {
            return this.SSLCert != null;
        }

		/// <summary>
		///   The server certificate for the last established connection.
		/// </summary>
		/// <remarks>
		///   This property is read-only.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("The server certificate for the last established connection.")]
		public Certificate SSLServerCert {
			get {
			    try
			    {
			    	PaymentGateway.CertificateData ret = obj.GetSSLServerCert();
					return ret != null ? new Certificate( ret) : null;
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSLServerCert() {
            return false;
        }
		
		/// <summary>
		///   Merchant-designated store or location number.
		/// </summary>
		/// <remarks>
		///   Identifies the store or location at which the transaction is taking place. This is a free form field.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSGiftCard")]
		[Description("Merchant-designated store or location number.")]
		public string AlternateMerchantId {
			get {
			    try
			    {
			        return obj.GetAlternateMerchantId();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetAlternateMerchantId(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Identifies the merchant application to the Datawire System.
		/// </summary>
		/// <remarks>
		///   Every merchant application has its own unique identifier that it passes to the Datawire system. This property identifies the merchant application to the Datawire system.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DefaultValue("YOUR_APPLICATION_ID")]
		[Description("Identifies the merchant application to the Datawire System.")]
		public string ApplicationId {
			get {
			    try
			    {
			        return ((PaymentGateway.IMerchantSettings)obj).GetAppId();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        ((PaymentGateway.IMerchantSettings)obj).SetAppId(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Identifies the clerk executing this transaction.
		/// </summary>
		/// <remarks>
		///   Identifies the clerk executing this transaction.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSGiftCard")]
		[Description("Identifies the clerk executing this transaction.")]
		public string ClerkId {
			get {
			    try
			    {
			        return obj.GetServiceReference();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetServiceReference(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Identifies the merchant to the Datawire System.
		/// </summary>
		/// <remarks>
		///   <para>Identifies the merchant to the Datawire System. This is a 36-character hex string that will only be known to the merchant. Every merchant has multiple corresponding DatawireIds that they use to open a connection with the Datawire system. The Datawire system looks up this ID to find the <see cref='nsoftware.InPayDirect.Fdmsgiftcard.MerchantNumber'/>. It is recommended that you choose the DatawireId that is appropriate for the type of transaction that is going to be sent from the merchant application. </para>
		/// 
		/// <para>For example, if the merchant is only doing gift card transactions, then the <see cref='nsoftware.InPayDirect.Fdmsgiftcard.DatawireId'/> they send should be associated with gift card transactions only. Using a Datawire ID associated with gift card transactions instead of credit card transactions, is important because the requests for both gift card and credit card originals are different. </para>
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Identifies the merchant to the Datawire System.")]
		public string DatawireId {
			get {
			    try
			    {
			        return obj.GetDeviceId();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetDeviceId(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Indicates the type of lock requested by the LockCard method.
		/// </summary>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[Description("Indicates the type of lock requested by the LockCard method.")]
		[DefaultValue(FdmsgiftcardLockTypes.ltFullLock)]
		public FdmsgiftcardLockTypes LockType {
			get {
			    try
			    {
			        return (FdmsgiftcardLockTypes)obj.GetLockType();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetLockType((int) value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   A unique number used to identify the merchant within the FDMS and Datawire systems.
		/// </summary>
		/// <remarks>
		///   Each merchant is assigned one Merchant Number for all of their FDMS transactions.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSGiftCard")]
		[Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
		public string MerchantNumber {
			get {
			    try
			    {
			        return obj.GetMerchantNumber();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetMerchantNumber(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Used to identify a unique terminal within a merchant location.
		/// </summary>
		/// <remarks>
		///   Used to identify a unique terminal within a merchant location. FDMS uses this number to determine to which terminal to send a particular transaction along with the <see cref='nsoftware.InPayDirect.Fdmsgiftcard.TerminalId'/> and the <see cref='nsoftware.InPayDirect.Fdmsgiftcard.MerchantNumber'/>. Every merchant location can have multiple terminals.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSGiftCard")]
		[Description("Used to identify a unique terminal within a merchant location.")]
		public string MerchantTerminalNumber {
			get {
			    try
			    {
			        return obj.GetTerminalId();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetTerminalId(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Identifies the type of redemption to execute.
		/// </summary>
		/// <remarks>
		///   RedemptionType specifies the type of redemption to execute.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[Description("Identifies the type of redemption to execute.")]
		[DefaultValue(FdmsgiftcardRedemptionTypes.rtNormalRedemption)]
		public FdmsgiftcardRedemptionTypes RedemptionType {
			get {
			    try
			    {
			        return (FdmsgiftcardRedemptionTypes)obj.SendRequest();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetRedemptionType((int) value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Reference number used to identify the transaction.
		/// </summary>
		/// <remarks>
		///   <para>ReferenceNumber is a unique number set by the merchant application that is used to identify a void or a reversal. Although FDMS no longer requires this to be unique per transaction, this property is still required and the component will fail if it does not have a valid value. In the future, the fields reference number and transaction number will be mapped to one field, and will no longer be set separately or individually. </para>
		/// 
		/// <para>FDMS requires this field to be 20 characters in length, and the component pads on the right with spaces if the value is less than 20 characters. For this reason, no leading or trailing spaces are allowed in the value assigned to ReferenceNumber.</para>
		/// </remarks>
		[Browsable(true)]
		[Category("FDMSGiftCard")]
		[Description("Reference number used to identify the transaction.")]
		[DefaultValue("")]
		public string ReferenceNumber {
			get {
			    try
			    {
			        return obj.GetSubmissionId();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.ReadTransactionField(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Merchant-generated 4-digit terminal Id.
		/// </summary>
		/// <remarks>
		///   FDMS requires a merchant-generated 4-digit terminal Id.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSGiftCard")]
		[Description("Merchant-generated 4-digit terminal Id.")]
		public string TerminalId {
			get {
			    try
			    {
			        return obj.GetTerminalSequence();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetTerminalSequence(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   A timeout for the component.
		/// </summary>
		/// <remarks>
		///   A timeout for the component.
		/// 
		/// This property controls how long the component will wait for completion of an operation.
		/// 
		/// </remarks>
		[Browsable(true)]
		[DefaultValue(30)]
		[Category("FDMSGiftCard")]
		[Description("A timeout for the component.")]
		public int Timeout {
			get {
			    try
			    {
			        return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetTimeout(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Purchase amount to be authorized.
		/// </summary>
		/// <remarks>
		///   Amount to be authorized for a transaction. The value supplied here should be left and right justified without the currency symbol. The currency symbol will be supplied by the Card object depending on the type of card being used.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Purchase amount to be authorized.")]
		public string TransactionAmount {
			get {
			    try
			    {
			        return obj.GetTransactionNumber();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetTransactionAmount(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Uniquely identifies the transaction.
		/// </summary>
		/// <remarks>
		///   TransactionNumber is uniquely set by the merchant and is used to identify a void or an adjustment. Although FDMS no longer requires this to be unique per transaction, this property is still required and the component will fail if it does not have a valid value. In the future, the fields reference number and transaction number will be mapped to one field, and will no longer be set separately or individually. 
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Uniquely identifies the transaction.")]
		public string TransactionNumber {
			get {
			    try
			    {
			        return ((PaymentGateway.FdmsTransaction)obj).GetTransactionNumber();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetTransactionNumber(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Location of the Datawire server to which transactions are sent.
		/// </summary>
		/// <remarks>
		///   URL specifies the location where the component should send the request. For FDMS gift card transactions, this should be left at its default setting, https://staging1.datawire.net/sd/.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[DefaultValue("https://staging1.datawire.net/sd/")]
		[Description("Location of the Datawire server to which transactions are sent.")]
		public string URL {
			get {
			    try
			    {
			        return obj.GetUrl();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetUrl(value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		/// <summary>
		///   Identifies the type of void to execute.
		/// </summary>
		/// <remarks>
		///   VoidType specifies the type of void to execute.
		/// </remarks>
		[Category("FDMSGiftCard")]
		[Browsable(true)]
		[Description("Identifies the type of void to execute.")]
		[DefaultValue(FdmsgiftcardVoidTypes.vtRedemption)]
		public FdmsgiftcardVoidTypes VoidType {
			get {
			    try
			    {
			        return (FdmsgiftcardVoidTypes)obj.GetVoidType();
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
			set {
			    try
			    {
			        obj.SetVoidType((int) value);
					
			    }
			    catch (PaymentGateway.EngineException ex)
			    {
			   		throw new InPayDirectFdmsgiftcardException(ex);
			    }
			}
    	}
		#endregion

		#region Methods



		/// <summary>
		///   This method activates the gift card that is being processed at the POS.
		/// </summary>
		/// <remarks>
		///   <para> Before making a successful ActivateCard request, FDMS must have the card status in the Closed-Loop database. Please work with your FDMS Gift Card reseller to have the database updated before processing such requests.</para>
		///   <para>Upon successful processing the method returns the merchant's new balance in <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>, and for cash value cards also returns the new card number in  <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ReplacementCardNumber'/>. Please review the FDMS Gift Card BIN sheet to verify if your card type should receive a new card number on successful activations.</para>
		/// 
		/// <para>Changes made to the component's other property settings will also affect the outcome of this method. All ActivateCard requests should be submitted with the following settings:</para>
		///   <para>ActivateCard request:</para>
		///   <para><b>TransactionAmount:</b></para><para>Amount to activate the card for.</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>RedemptionType:</b></para><para>Normal Redemption.</para>
		///   <para><b>Card:</b></para><para>NewCard type. Include valid Track data, or account number and expiration.</para>
		/// 
		/// All other default component settings are applicable for the ActivateCard transaction. Setting the TransactionAmount field to that of the desired initial load amount will trigger the request to replicate a regular card activation at a POS. If the TransactionAmount field is $0.00, the component will attempt to process a validation instead. When successfully processing a validation the <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.PaymentAccountDataEncryption'/> will return the encrypted track-data for the gift card being processed. When validating a new card number is always returned.
		///
		/// </remarks>
		public void ActivateCard() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareBalanceRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method checks the remaining balance of the currently processed gift card at the POS.
		/// </summary>
		/// <remarks>
		///   <para>Balance inquiries are typically processed when a card is processed for value. The BalanceInquiry method processes balance inquiries as REDEMPTION transactions to ensure that funds can be captured against the gift card balance.</para>
		/// 
		/// <para> Upon successful processing the method returns the merchant's new balance in  <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>; all other nodes are left empty.</para>
		/// 
		/// <para>Changes made to the component's other property settings will also affect the outcome of this method. All BalanceInquiry requests should be submitted with the following settings:</para>
		///   <para>BalanceInquiry request:</para>
		///   <para><b>TransactionAmount:</b></para><para>Amount to redeem, this should always be $0.00. FDMS will return the actual account balance.</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>RedemptionType:</b></para><para>Partial Redemption.</para>
		///   <para><b>Card:</b></para><para>NewCard type. Include valid Track data, or account number and expiration.</para>
		/// 
		/// All other default component settings are applicable for the BalanceInquiry transaction. Setting the TransactionAmount field to $0 will always trigger the component to digest the received response and set the component's <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/> accordingly.
		///
		/// </remarks>
		public void BalanceInquiry() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareCancelRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   Calling the Config method with an appropriate configuration string will enable or disable the use of advanced or internal configuration keywords.
		/// </summary>
		/// <remarks>
		///   <para>Calling the Config method with an appropriate configuration string will enable or disable the use of advanced or internal configuration keywords.</para><para>See <a href="config.htm">Configuration Settings</a> for more information.</para>
		///
		/// </remarks>
		public string Config(string configurationString)
		{
		if (!rtk_pass)
		{
			PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
			rtk_pass = true;
		}
		if (configurationString == "NodeID")
		{
			return PaymentGateway.ConfigDefaults.GetNodeId();
		}
		    try
		    {
		        return ((PaymentGateway.IEngineAccess)this.obj).Config(configurationString);
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
		}

		/// <summary>
		///   Interrupt the current method.
		/// </summary>
		/// <remarks>
		///   This method will interrupt the current method, if one is in progress.  Otherwise, this method has no effect.
		///
		/// </remarks>
		public void Interrupt() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.Interrupt();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method loads value to the gift card that is being processed at the POS.
		/// </summary>
		/// <remarks>
		///   <para> Before making a successful LoadCard request, FDMS must have the card status in the Closed-Loop database. Please work with your FDMS Gift Card reseller to have the database updated before processing such requests.</para>
		/// 
		/// <para>Upon successful processing the method returns the merchant's new balance in <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>, and for cash value cards also returns the new card number in  <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ReplacementCardNumber'/>. Please review the FDMS Gift Card BIN sheet to verify if your card type should receive a new card number on successful loads.</para>
		/// 
		/// <para>Changes made to the component's other property settings will also affect the outcome of this method. All LoadCard requests should be submitted with the following settings:</para>
		///   <para>LoadCard request:</para>
		///   <para><b>TransactionAmount:</b></para><para>Amount to redeem.</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>RedemptionType:</b></para><para>Normal Redemption.</para>
		///   <para><b>Card:</b></para><para>Current Card type. Include valid Track data, or account number and expiration.</para>
		/// 
		/// All other default component settings are applicable for the LoadCard transaction.
		///
		/// </remarks>
		public void LoadCard() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareActivateRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method locks the gift card that is being processed at the POS.
		/// </summary>
		/// <remarks>
		///   <para> Locks are processed without performing PIN verification. The transaction is submitted as a NON-FINANCIAL transaction, but must include all mandatory fields.</para>
		/// 
		/// <para>Upon successful processing the method returns NO amount in <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>.</para>
		/// 
		/// <para>Changes made to the component's other property settings will also affect the outcome of this method. All LockCard requests should be submitted with the following settings:</para>
		///   <para>LockCard request:</para>
		///   <para><b>TransactionAmount:</b></para><para>Amount to redeem. ($0.00)</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>RedemptionType:</b></para><para>Partial Redemption.</para>
		///   <para><b>Card:</b></para><para>NewCard type. Include valid Track data, or account number and expiration.</para>
		///   <para><b>LockType:</b></para><para>ltFullLock or ltPartialLock.</para>
		/// 
		/// All other default component settings are applicable for the LockCard transaction. Setting <see cref='nsoftware.InPayDirect.Fdmsgiftcard.LockType'/> to ltFullLock or ltPartialLock will designate the type of lock to be placed on the card.
		///
		/// </remarks>
		public void LockCard() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareLockRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method redeems value from the gift card that is currently being processed at the POS.
		/// </summary>
		/// <remarks>
		///   <para> Before making a successful RedeemCard request, FDMS must have the card status in the Closed-Loop database. Please work with your FDMS Gift Card reseller to have the database updated before processing such requests.</para>
		/// 
		/// <para>Upon successful processing the method returns the merchant's new balance in <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>, and for cash value cards also returns the new card number in  <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ReplacementCardNumber'/>. Please review the FDMS Gift Card BIN sheet to verify if your card type should receive a new card number on successful redemptions.</para>
		/// 
		/// <para>Changes made to the <see cref='nsoftware.InPayDirect.Fdmsgiftcard'/> other property settings will also affect the outcome of this method. All RedeemCard requests should be submitted with the following settings:</para>
		///   <para>RedeemCard request:</para>
		///   <para><b>TransactionAmount:</b></para><para>Amount to redeem.</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>RedemptionType:</b></para><para>Normal Redemption.</para>
		///   <para><b>Card:</b></para><para>Current Card type. Include valid Track data, or account number and expiration.</para>
		/// 
		/// All other default component settings are applicable for the RedeemCard transaction.
		///
		/// </remarks>
		public void RedeemCard() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareRedemptionRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   Resets the settings to their default values.
		/// </summary>
		/// <remarks>
		///   Resets the settings to their default values.
		///
		/// </remarks>
		public void Reset() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.ResetState();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method reverses the most recently processed transaction made on the component.
		/// </summary>
		/// <remarks>
		///   <para> ReverseLastTransaction is called like any other transaction from your Fdmsgiftcard application. It takes no parameters and works completely independent of the other Datawire components. ReverseLastTransaction can be called any time after a successful (approved) transaction has taken place.</para>
		/// 
		/// <para>At attempt to reverse will occur regardless of whether or not the last transaction was approved, but Datawire will check the database and return an error if the transaction was not approved by FDMS. </para>
		/// 
		/// <para>  When a reversal is successful, the terminal displays, prints, or writes a message that the sale has been cancelled. The customer's account is not charged for the transaction. When a reversal is not successful, the terminal displays, prints, or writes a message that the reversal process has failed.</para>
		///   <para>ClerkId, TransactionAmount, TerminalId, TransactionNumber, ReferenceNumber, RedemptionType, VoidType, LockType, AlternateMerchantId and Card aren't populated.</para>
		/// 
		///   <para><b>URL: </b></para>
		///   <para>If the component did not send the transaction (i.e. a network error), the merchant is required to send two subsequent reversals until the amount is cleared off the customer's credit card bill (within 2 days). Reversals are initiated using a different URL than what is normally used for original transactions. To accommodate this behavior of FDMS, the Datawire gateway that normally processes the URL for original transactions will also process reversal transactions. In order to use this additional URL for reversals, the property URL should be set to the following value for reversals:</para>
		///   <para><b> https://staging3.datawire.net/sd/ or https://external.datawire.net/sd/</b></para>
		/// 
		/// <para>All other default component settings are applicable for ReverseLastTransaction transactions.</para>
		///
		/// </remarks>
		public void ReverseLastTransaction() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareReversalRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		/// <summary>
		///   This method voids the gift card transaction that is currently being processed at the POS.
		/// </summary>
		/// <remarks>
		///   <para> Before making a successful VoidTransaction request, FDMS must have the card status in the Closed-Loop database. Please work with your FDMS Gift Card reseller to have the database updated before processing such requests.</para>
		/// 
		/// <para>Upon successful processing the method returns the merchant's new balance in <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.AccountBalance'/>. For cash value cards, there may be a new card number in  <see cref='nsoftware.InPayDirect.Fdmsgiftcard.Response'/> node <see cref='nsoftware.InPayDirect.FDMSGiftResponse.ReplacementCardNumber'/>. Please review the FDMS Gift Card BIN sheet to verify if your card type should receive a new card number on successful void transactions.</para>
		/// 
		/// <para>Changes made to the component's other property settings will also affect the outcome of this method. All VoidTransaction requests should be submitted with the following settings:</para>
		///   <para>VoidTransaction request:</para>
		///   <para><b>TransactionNumber:</b></para><para>Unique transaction number.</para>
		///   <para><b>ReferenceNumber:</b></para><para>Unique reference number.</para>
		///   <para><b>ClerkID:</b></para><para>Cashier ID if available.</para>
		///   <para><b>TerminalID:</b></para><para>Terminal ID.</para>
		///   <para><b>VoidType:</b></para><para>Void Type; Redemption, Load, etc.</para>
		///   <para><b>RedemptionType:</b></para><para>Original transaction redemption type.</para>
		///   <para><b>Card:</b></para><para>Current Card type. Include valid track-data, or card info.</para>
		/// 
		/// All other default component settings are applicable for the VoidTransaction transaction. The type of void transaction to be processed is directed by setting the component's <see cref='nsoftware.InPayDirect.Fdmsgiftcard.VoidType'/> property to a properly listed void type.
		///
		/// </remarks>
		public void VoidTransaction() 
		{
			if (!rtk_pass)
			{
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(14, typeof(Fdmsgiftcard), rtk);
				rtk_pass = true;
			}
		    try
		    {
		        obj.PrepareVoidRequest();
				
		    }
		    catch (PaymentGateway.EngineException ex)
		    {
		   		throw new InPayDirectFdmsgiftcardException(ex);
		    }
	    }

		#endregion

	}
}
