using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	/// <summary>
	///   The Fdmsreversal component can be used to reverse transactions that were sent to the FDMS/Datawire system.
	/// </summary>
	/// <remarks>
	/// <para><b>Using the Fdmsreversal Component</b></para>
	/// <para>
	/// To perform the reversal, the component must be configured with the appropriate values (the transaction data, the values returned from the original transaction, and connection parameters). After the component has been configured, a call to the <see cref="Reverse"/> method will connect to the Datawire system and perform the reversal.
	/// </para>
	/// </remarks>
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(nsoftware.InPayDirect.FdmsreversalExtraValues))]
	public class Fdmsreversal : Component, IPaymentComponent8, IConfigurable {
		private CardTransaction2 obj;

		private object syncObj;

		private Control invoker;

		// Runtime license.
		private string rtk = null;
		private bool rtk_pass = false;

		// License var.
		private static readonly object licenseManagerLock = new object();
		private static object httpCtx = null;
		private System.ComponentModel.License lob;

		private static object GetHttpContextBase() {
			return null;
		}

		private static object GetHttpContext() {
			try {
				if (httpCtx != null) return httpCtx; else return GetHttpContextBase();
			} catch {}
			return null;
		}

		public Fdmsreversal() : this(null, null) {
		}
		
		public Fdmsreversal(string rtk) : this(null, rtk) {
		}

		public Fdmsreversal(IContainer container) : this(container, null) {
		}

		public Fdmsreversal(IContainer container, string rtk) {
			if (container != null) container.Add(this);

			try {
				syncObj = new Object();

				obj = new CardTransaction2(this, syncObj);
				obj.SetAppId(""); // ApplicationId
				obj.IsValidAccountNumber(""); // ApprovalCode
				obj.SetAuthorizedAmount(""); // AuthorizedAmount
				((IMerchantSettings)obj).SetDeviceId(""); // DatawireId
				obj.SetDirectMarketingType(0); // DirectMarketingType
				obj.SetPlatform(0); // FDMSPlatform
				obj.SetHealthCare(false); // HealthCare
				obj.SetIndustryType(1); // IndustryType
				obj.SetMerchantNumber(""); // MerchantNumber
				obj.SetTerminalId(""); // MerchantTerminalNumber
				obj.SetTransactionType(""); // ReturnedACI
				obj.SetSettlementAmount(""); // SettlementAmount
				obj.SetTimeout(30); // Timeout
				obj.SetCardNumber(""); // TransactionId
				obj.ReadTransactionField(""); // TransactionNumber
				obj.SetUrl("https://staging1.datawire.net/sd/"); // URL
				obj.SetExpirationDate(""); // ValidationCode
			} catch (EngineException) {}

			if (IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			} else {
				if (rtk != null)
				{
					this.rtk = rtk;
					LicenseHelper.ValidateRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), rtk);
					rtk_pass = true;
				}
				else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
					lock (typeof(LicenseManager)) {
						LicenseContext oldContext = LicenseManager.CurrentContext;
						try {
							LicenseManager.CurrentContext = new RuntimeLicenseContext();
							LicenseManager.LockContext(licenseManagerLock);

							// Force the LicenseProvider to check the license.
							LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmsreversal), this);
						}
						catch (System.Exception) {
						}
						finally {
							LicenseManager.UnlockContext(licenseManagerLock);
							LicenseManager.CurrentContext = oldContext;
						}
					}
				} else {
					lob = LicenseManager.Validate(typeof(nsoftware.InPayDirect.Fdmsreversal), this);
				}
			}

		}

		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
                lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		/// <summary>
		///   Runtime license key (derived automatically from the development license).
		/// </summary>
		[Browsable(false)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			get {
				if (rtk != null && rtk.Length > 0) return rtk;

				try {
					int tempInt_Fdmsreversal = 0;
					rtk = LicenseHelper.GetRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), ref tempInt_Fdmsreversal);
				} catch (System.Exception) {
				}
				if (rtk == null) return ""; else return rtk;
			}
			set {
                if (value != null && value.Length > 0) rtk = value;
				if (value == "-") rtk = null;
			}
		}

		// Port of the Dispose(bool) method from the .NET pattern for IDisposable.
		protected override void Dispose (Boolean disposing) {
			try {
				MyDispose();
			} finally {
				base.Dispose(disposing);
			}
		}

		/// <summary>
		///   Information about the component.  Click to visit the product web page.
		/// </summary>
		[ParenthesizePropertyName(true)]
		[Description("Information about the component. Click to visit the product web page.")]
		[DefaultValue("Direct Payment Integrator V6 - www.vendor.example")]
		[Editor(typeof(nsoftware.InPayDirect.AboutFdmsreversalTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About {
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {}
		}

		/// <summary>
		///   Fired immediately after a connection completes (or fails).
		/// </summary>
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;
		public delegate void OnConnectedHandler(object sender, FdmsreversalConnectedEventArgs e);

		/// <summary>
		///   Fired when a connection is closed.
		/// </summary>
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;
		public delegate void OnDisconnectedHandler(object sender, FdmsreversalDisconnectedEventArgs e);

		/// <summary>
		///   Information about errors during data delivery.
		/// </summary>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		public delegate void OnErrorHandler(object sender, FdmsreversalErrorEventArgs e);

		/// <summary>
		///   Fired after the server presents its certificate to the client.
		/// </summary>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsreversalSSLServerAuthenticationEventArgs e);

		/// <summary>
		///   Shows the progress of the secure connection.
		/// </summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		public delegate void OnSSLStatusHandler(object sender, FdmsreversalSSLStatusEventArgs e);

		/// <summary>
		///   Shows the progress of the FDMS/Datawire connection.
		/// </summary>
		/// <remarks>
		///   This event reports the status of the transaction as it takes place.
		/// </remarks>
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;
		public delegate void OnStatusHandler(object sender, FdmsreversalStatusEventArgs e);

		/// <summary>
		///   If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		/// <remarks>
		/// 	<para>
		/// 		If set to a valid Control (typically the form the component is sited on), all event calls will take place
		/// 		via that Control's Invoke method, which causes them to be executed on the same thread that created the
		/// 		Control.
		/// 	</para>
		/// 	<para>
		/// 		This property is particularly useful for environments where most or all application code is in an event handler
		/// 		or methods called from event handlers. This is because .NET UI controls are not thread safe. By setting
		/// 		InvokeThrough to a Control on the main form, you can ensure that your event handler code is synchronized properly
		/// 		with the form's UI-handling code to prevent hangs and lockups.
		/// 	</para>
		/// </remarks>
		[DefaultValue(null)]
		[Browsable(true)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}

		/// <summary>
		///   Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public Object SyncRoot {
			get { return (Object)(((PaymentGateway.IEngineAccess)obj).GetSyncRoot()); }
			set { obj.SetSyncRoot(value); }
		}

		///<summary>Fires the OnConnected event.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireConnected(int statusCode, string description) {
			if (OnConnected != null) {
				FdmsreversalConnectedEventArgs e = new FdmsreversalConnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnConnected, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnConnected(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						FdmsreversalErrorEventArgs ee = new FdmsreversalErrorEventArgs();
						ee._ErrorCode = engineError.GetCode();
						ee._Description = engineError.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(engineError);
				}
			}
		}

		///<summary>Fires the OnDisconnected event.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireDisconnected(int statusCode, string description) {
			if (OnDisconnected != null) {
				FdmsreversalDisconnectedEventArgs e = new FdmsreversalDisconnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnDisconnected, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnDisconnected(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						FdmsreversalErrorEventArgs ee = new FdmsreversalErrorEventArgs();
						ee._ErrorCode = engineError.GetCode();
						ee._Description = engineError.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(engineError);
				}
			}
		}

		///<summary>Fires the OnError event.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireError(int errorCode, string description) {
			if (OnError != null) {
				FdmsreversalErrorEventArgs e = new FdmsreversalErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnError, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnError(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					obj.ReportError(engineError);
				}
			}
		}

		///<summary>Fires the OnSSLServerAuthentication event; the handler's Accept value is written back to accept[0].</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication != null) {
				FdmsreversalSSLServerAuthenticationEventArgs e = new FdmsreversalSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				e._Accept = accept[0];

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnSSLServerAuthentication, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnSSLServerAuthentication(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						FdmsreversalErrorEventArgs ee = new FdmsreversalErrorEventArgs();
						ee._ErrorCode = engineError.GetCode();
						ee._Description = engineError.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(engineError);
				}
				accept[0] = e._Accept;

			}
		}

		///<summary>Fires the OnSSLStatus event.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireSSLStatus(string message) {
			if (OnSSLStatus != null) {
				FdmsreversalSSLStatusEventArgs e = new FdmsreversalSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnSSLStatus, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnSSLStatus(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						FdmsreversalErrorEventArgs ee = new FdmsreversalErrorEventArgs();
						ee._ErrorCode = engineError.GetCode();
						ee._Description = engineError.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(engineError);
				}
			}
		}

		///<summary>This event reports the status of the transaction as it takes place.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void FireStatus(string message) {
			if (OnStatus != null) {
				FdmsreversalStatusEventArgs e = new FdmsreversalStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;

				try {
					if (invoker != null && invoker.InvokeRequired) { lock(syncObj) { System.IAsyncResult akre = invoker.BeginInvoke(OnStatus, new Object[] {this, e}); while(!akre.IsCompleted) ThreadWaiter.Wait(syncObj, 10); invoker.EndInvoke(akre); } } else OnStatus(this, e);
				}
				catch (Exception ex) {
					PaymentGateway.EngineException engineError = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null) {
						FdmsreversalErrorEventArgs ee = new FdmsreversalErrorEventArgs();
						ee._ErrorCode = engineError.GetCode();
						ee._Description = engineError.GetDescription();
						OnError(this, ee);
					}
					obj.ReportError(engineError);
				}
			}
		}

		///<summary>Contains the customer's credit card information.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Contains the customer's credit card information.")]
		[Category("FDMSReversal")]
		public CCCard Card {
			get {
				try {
					PaymentGateway.CardData2 ret = (PaymentGateway.CardData2) obj.GetCard();
					return ret == null ? null : new CCCard(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
				}
			}
			set {
				try {
					obj.SetCard((PaymentGateway.CardData2) ((value == null) ? null : value.Unwrap())); 
				}
				catch (PaymentGateway.EngineException ex) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() {
			return ((Card != null));
		} 
		
		/// <summary>
		///   A set of properties related to proxy access.
		/// </summary>
		/// <remarks>
		/// <para>
		/// 	This property includes settings for connection to a firewall or proxy, with or without server authentication.
		/// </para>
		/// </remarks>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A set of properties related to proxy access.")]
		[Category("FDMSReversal")]
		public Proxy Proxy {
			get {
				try {
					PaymentGateway.ProxyData ret = (PaymentGateway.ProxyData) obj.GetProxy();
					return ret == null ? null : new Proxy(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
				}
			}
			set {
				try {
					obj.SetProxy((PaymentGateway.ProxyData) ((value == null) ? null : value.Unwrap())); 
				}
				catch (PaymentGateway.EngineException ex) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() {
			return (Proxy != null);
		} 
		
		/// <summary>
		///   Contains the response to an authorization request.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		[Category("FDMSReversal")]
		[Description("Contains the response to an authorization request.")]
		public FDMSResponse Response {
			get {
				try {
					PaymentGateway.ResponseData3 ret = (PaymentGateway.ResponseData3) obj.GetResponseFields();
					return ret == null ? null : new FDMSResponse(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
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
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Category("FDMSReversal")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					CertificateData ret = (CertificateData) obj.GetSSLAcceptServerCert();
					return ret == null ? null : new Certificate(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
				}
			}
			set {
				try {
					obj.SetSSLAcceptServerCert((CertificateData) ((value == null) ? null : value.Unwrap())); 
				}
				catch (PaymentGateway.EngineException ex) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			return (SSLAcceptServerCert != null);
		} 
		
		/// <summary>
		///   The certificate to be used during SSL negotiation.
		/// </summary>
		/// <remarks>
		///   The certificate to be used during SSL negotiation. It may be used to specify a client certificate to authenticate the client.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Description("The certificate to be used during SSL negotiation.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("FDMSReversal")]
		public Certificate SSLCert {
			get {
				try {
					CertificateData ret = (CertificateData) obj.GetSSLCert();
					return ret == null ? null : new Certificate(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
				}
			}
			set {
				try {
					obj.SetSSLCert((CertificateData) ((value == null) ? null : value.Unwrap())); 
				}
				catch (PaymentGateway.EngineException ex) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			return (SSLCert != null);
		} 
		
		/// <summary>
		///   The server certificate for the last established connection.
		/// </summary>
		/// <remarks>
		///   The server certificate for the last established SSL connection. May be examined by the client to verify whom it 
		///   is connected to.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[ReadOnly(true)]
		[Description("The server certificate for the last established connection.")]
		[Category("FDMSReversal")]
		public Certificate SSLServerCert {
			get {
				try {
					CertificateData ret = (CertificateData) obj.GetSSLServerCert();
					return ret == null ? null : new Certificate(ret); 
				}
				catch (PaymentGateway.EngineException e) {
					throw new nsoftware.InPayDirect.InPayDirectFdmsreversalException(e);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
			return false;
		} 
		
		/// <summary>
		///   Identifies the merchant application to the Datawire System.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("YOUR_APPLICATION_ID")]
		[Description("Identifies the merchant application to the Datawire System.")]
		public string ApplicationId {
			get {
				try { return ((IMerchantSettings)obj).GetAppId(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetAppId(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Approval code of the transaction to be reversed.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Approval code of the transaction to be reversed.")]
		public string ApprovalCode {
			get {
				try { return obj.GetApprovalCode(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.IsValidAccountNumber(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Authorized Amount from the original response.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Authorized Amount from the original response.")]
		public string AuthorizedAmount {
			get {
				try { return obj.GetAuthorizedAmount(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetAuthorizedAmount(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Identifies the merchant to the Datawire System.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Identifies the merchant to the Datawire System.")]
		public string DatawireId {
			get {
				try { return ((IMerchantSettings)obj).GetDeviceId(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { ((IMerchantSettings)obj).SetDeviceId(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Specifies the type of direct marketing transaction to reverse.
		/// </summary>
		[Category("FDMSReversal")]
		[Browsable(true)]
		[Description("Specifies the type of direct marketing transaction to reverse.")]
		[DefaultValue(FdmsreversalDirectMarketingTypes.fdmECommerce)]
		public FdmsreversalDirectMarketingTypes DirectMarketingType {
			get {
				try { return (FdmsreversalDirectMarketingTypes)(((CardTransaction2)obj).GetDirectMarketingType()); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetDirectMarketingType((int)value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Specifies the FDMS platform that the transactions will be processed on.
		/// </summary>
		/// <remarks>
		///   The FDMSPlatform property specifies the intended destination platform for the transactions.
		/// </remarks>
		[Category("FDMSReversal")]
		[DefaultValue(FdmsreversalFDMSPlatforms.fpNorth)]
		[Browsable(true)]
		[Description("Specifies the FDMS platform that the transactions will be processed on.")]
		public FdmsreversalFDMSPlatforms FDMSPlatform {
			get {
				try { return (FdmsreversalFDMSPlatforms)(((CardTransaction2)obj).GetPlatform()); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetPlatform((int)value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Indicates whether this is a healthcare auto-substantiation reversal.  False by default.
		/// </summary>
		[Category("FDMSReversal")]
		[Browsable(true)]
		[Description("Indicates whether this is a healthcare auto-substantiation reversal.")]
		[DefaultValue(false)]
		public bool HealthCare {
			get {
				try { return ((CardTransaction2)obj).SendRequest(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetHealthCare(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Code which indicates the industry the merchant is engaged in.  Default is fitRetail.
		/// </summary>
		[DefaultValue(FdmsreversalIndustryTypes.fitRetail)]
		[Browsable(true)]
		[Description("Code which indicates the industry the merchant is engaged in.")]
		[Category("FDMSReversal")]
		public FdmsreversalIndustryTypes IndustryType {
			get {
				try { return (FdmsreversalIndustryTypes)(((CardTransaction2)obj).GetIndustryType()); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetIndustryType((int)value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   A unique number used to identify the merchant within the FDMS and Datawire systems.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
		public string MerchantNumber {
			get {
				try { return ((IMerchantSettings)obj).GetMerchantNumber(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetMerchantNumber(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Used to identify a unique terminal within a merchant location.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Used to identify a unique terminal within a merchant location.")]
		public string MerchantTerminalNumber {
			get {
				try { return ((IMerchantSettings)obj).GetTerminalId(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetTerminalId(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Returned ACI from the original response.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Returned ACI from the original response.")]
		public string ReturnedACI {
			get {
				try { return obj.GetTransactionType(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetTransactionType(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   New settlement amount after the reversal.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("New settlement amount after the reversal.")]
		public string SettlementAmount {
			get {
				try { return ((CardTransaction2)obj).GetSettlementAmount(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetSettlementAmount(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   A timeout for the component.
		/// </summary>
		[Category("FDMSReversal")]
		[DefaultValue(30)]
		[Browsable(true)]
		[Description("A timeout for the component.")]
		public int Timeout {
			get {
				try { return ((ITimeoutSettings)obj).D(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetTimeout(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Transaction Id from the original response.
		/// </summary>
		/// <remarks>
		///   The FDMS assigned transaction identifier of the original transaction to be reversed. 
		/// </remarks>
		[Category("FDMSReversal")]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Transaction Id from the original response.")]
		public string TransactionId {
			get {
				try { return obj.GetCardNumber(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetCardNumber(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Uniquely identifies the transaction.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Uniquely identifies the transaction.")]
		public string TransactionNumber {
			get {
				try { return ((PaymentGateway.FdmsTransaction)obj).GetTransactionNumber(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.ReadTransactionField(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Location of the Datawire server to which transactions are sent.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("https://staging1.datawire.net/sd/")]
		[Description("Location of the Datawire server to which transactions are sent.")]
		public string URL {
			get {
				try { return obj.GetUrl(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetUrl(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Validation Code from the original response.
		/// </summary>
		[Browsable(true)]
		[Category("FDMSReversal")]
		[DefaultValue("")]
		[Description("Validation Code from the original response.")]
		public string ValidationCode {
			get {
				try { return obj.GetTransactionNumber(); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
			set {
				try { obj.SetExpirationDate(value); }
				catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
			}
		}

		/// <summary>
		///   Returns the value of a component-specific configuration setting.
		/// </summary>
		/// <param name="configurationString">The name of the configuration setting to set or retrieve.</param>
		/// <remarks>
		///   Config is a generic mechanism for providing, modifying, and querying component-specific configuration settings.
		/// </remarks>
		public string Config(string configurationString) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), rtk);
				rtk_pass = true;
			}
			if (configurationString == "NodeID") { return ConfigDefaults.GetNodeId(); }
			try		{ return ((PaymentGateway.IEngineAccess)obj).Config(configurationString); }
			catch (PaymentGateway.EngineException e) { throw new InPayDirectFdmsreversalException(e); }
		}

		/// <summary>
		///   Interrupts the currently-running method on the component.
		/// </summary>
		public void Interrupt() {
			if (! rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), rtk);
				rtk_pass = true;
			}
			try { obj.Interrupt(); }
			catch(EngineException e) { throw new InPayDirectFdmsreversalException(e); }
		}

		/// <summary>
		///   Resets the current configuration of the component.
		/// </summary>
		public void Reset() {
			if (! rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), rtk);
				rtk_pass = true;
			}
			try { obj.ResetState(); }
			catch(EngineException e) { throw new InPayDirectFdmsreversalException(e); }
		}

		/// <summary>
		///   Reverses a transaction sent to the FDMS/Datawire system.
		/// </summary>
		public void Reverse() {
			if (! rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(21, typeof(nsoftware.InPayDirect.Fdmsreversal), rtk);
				rtk_pass = true;
			}
			try { obj.Complete(); }
			catch(EngineException e) { throw new InPayDirectFdmsreversalException(e); }
		}

	}
}
