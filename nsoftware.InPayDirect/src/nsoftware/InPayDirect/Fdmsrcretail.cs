using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Design;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	/// <summary>
	///   The Fdmsrcretail component is used for encrypting and sending credit card transactions to FDMS using
	///   the XML Interface that resides at the Datawire server.
	/// </summary>
	///
	[DefaultEvent("OnStatus")]
	[LicenseProvider(typeof(FdmsrcretailExtraValues))]
	public class Fdmsrcretail : Component, IComponentHost3, IConfigurable {

		#region Constructors and Destructor

		/// <summary>
		///   Creates a new class instance.
		/// </summary>
		public Fdmsrcretail() : this(null, null) {
		}

		/// <summary>
		///   Creates a new class instance.
		/// </summary>
		public Fdmsrcretail(String rtk) : this(null, rtk) {
		}

		/// <summary>
		///   Creates a new class instance.
		/// </summary>
		public Fdmsrcretail(IContainer container) : this(container, null) {
		}

		/// <summary>
		///   Creates a new class instance.
		/// </summary>
		public Fdmsrcretail(IContainer container, String rtk) {
			rtk_pass = false;
			LicenseContext ctx;
			try {
				if (container != null)
					container.Add(this);
				syncObj = new object();
				obj = new PinpadTransaction(this, syncObj);
				((IMerchantSettings)obj).SetAppId("");
				obj.SetCashBack("");
				obj.SetBillingAddress("");
				obj.SetBillingPostalCode("");
				obj.SetDeviceId("");
				obj.SetEmvData("");
				obj.SetGroupId("");
				obj.SetIndustryType3(0);
				obj.SetTerminalCardCapabilityText("");
				obj.SetTerminalId("");
				obj.SetOrderNumber("");
				obj.SetReferenceNumber("");
				obj.SetReversalKind(0);
				obj.SetReversalReason(0);
				obj.SetStan("");
				obj.SetTimeout(30);
				obj.SetTppIdParts("");
				obj.SetTransactionAmount("");
				((FdmsTransaction)obj).ReadTransactionField("");
				obj.SetUrl("https://staging1.datawire.net/sd/");
				obj.SetVisaParts("");
			}
			catch (EngineException) {
			}

			if (IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
				return;
			}

			// RTK not detected by .NET
			if (rtk != null) {
				// RTK explicitly passed to the constructor
				this.rtk = rtk;
				LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk);
				rtk_pass = true;
			}
			else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				// Using the RTK on an ASP+ page that does not have a specified license.  Bypass the licensing system and accept the RTK.
				lock (typeof(LicenseManager)) {
					ctx = LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new RuntimeLicenseContext();
						LicenseManager.LockContext(licenseManagerLock);
						LicenseManager.Validate(typeof(Fdmsrcretail), this);
					} catch (Exception) {
						// Not license restricted, so ignore the exception.
					} finally {
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = ctx;
					}
				}
			}
			else {
				// No .NET RTK and no RTK passed to constructor, so check for a design-time license -- by calling .Validate() with a non-runtime LicenseContext and the Fdmsrcretail class type
				lob = LicenseManager.Validate(typeof(Fdmsrcretail), this);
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

		#endregion

		#region RuntimeLicense

		[Description("Runtime license key (derived automatically from the development license).")]
		[Category("FDMSRcRetail")]
		[Browsable(false)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			get {
				if (rtk != null && rtk.Length > 0) return rtk;
				// if we don't yet have one, check the AttributesProvider to see if that has it
				try {
					Int32 unused = 0;
					rtk = LicenseHelper.GetRuntimeKey(33, typeof(Fdmsrcretail), ref unused);
				}
				catch (Exception) {
					// unable to get attributes, or other security exception
				}

				if (rtk == null) return "";
				return rtk;
			}
			set { if (value != null && value.Length > 0) rtk = value; if (value == "-") rtk = null; }
		}

		#endregion

		#region Destructor

		/// <summary>
		///   Dispose method for the component.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try { MyDispose(); }
			finally { base.Dispose(disposing); }
		}

		#endregion

		#region Accessors

		/// <summary>
		///   Information about the component. Click to visit the product web page.
		/// </summary>
		[Description("Information about the component. Click to visit the product web page.")]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutFdmsrcretailTypeEditor), typeof(UITypeEditor))]
		public string About {
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set {}
		}

		#endregion

		#region Events

		/// <summary>
		///   Fired immediately after a connection completes (or fails).
		/// </summary>
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;
		/// <summary>
		///   Fired when receiving a data packet from the transaction server.
		/// </summary>
		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn;
		/// <summary>
		///   Fired when sending a data packet to the transaction server.
		/// </summary>
		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut;
		/// <summary>
		///   Fired when a connection is closed.
		/// </summary>
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;
		/// <summary>
		///   Information about errors during data delivery.
		/// </summary>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		/// <summary>
		///   Fired after the server presents its certificate to the client.
		/// </summary>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		/// <summary>
		///   Shows the progress of the secure connection.
		/// </summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		/// <summary>
		///   Shows the progress of the FDMS/Datawire connection.
		/// </summary>
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;

		private Control invoker = null;
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[DefaultValue(null)]
		[Browsable(true)]
		public Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}
		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		Description("Gets or sets an object that can be used to synchronize access to this component.")
		]
		public object SyncRoot {
			get { return ((IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		/// <summary>
		///   Fires the OnConnected event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireConnected
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description)
		{
			if (OnConnected == null) return;	// no event consumers
			FdmsrcretailConnectedEventArgs e = new FdmsrcretailConnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnConnected, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnConnected(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnDataPacketIn event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireDataPacketIn
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket)
		{
			if (OnDataPacketIn == null) return;	// no event consumers
			FdmsrcretailDataPacketInEventArgs e = new FdmsrcretailDataPacketInEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnDataPacketIn, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnDataPacketIn(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnDataPacketOut event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireDataPacketOut
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket)
		{
			if (OnDataPacketOut == null) return;	// no event consumers
			FdmsrcretailDataPacketOutEventArgs e = new FdmsrcretailDataPacketOutEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnDataPacketOut, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnDataPacketOut(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnDisconnected event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireDisconnected
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description)
		{
			if (OnDisconnected == null) return;	// no event consumers
			FdmsrcretailDisconnectedEventArgs e = new FdmsrcretailDisconnectedEventArgs();
			e.Charset = obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnDisconnected, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnDisconnected(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnError event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireError
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description)
		{
			if (OnError == null) return;	// no event consumers
			FdmsrcretailErrorEventArgs e = new FdmsrcretailErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnError, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnError(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnSSLServerAuthentication event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireSSLServerAuthentication
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept)
		{
			if (OnSSLServerAuthentication == null) return;	// no event consumers
			FdmsrcretailSSLServerAuthenticationEventArgs e = new FdmsrcretailSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			e._Accept = accept[0];
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnSSLServerAuthentication(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
			accept[0] = e._Accept;
		}
		#endregion

		/// <summary>
		///   Fires the OnSSLStatus event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireSSLStatus
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message)
		{
			if (OnSSLStatus == null) return;	// no event consumers
			FdmsrcretailSSLStatusEventArgs e = new FdmsrcretailSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnSSLStatus(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		/// <summary>
		///   Fires the OnStatus event (.NET-style). Called by the internal component.
		/// </summary>
		#region FireStatus
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message)
		{
			if (OnStatus == null) return;	// no event consumers
			FdmsrcretailStatusEventArgs e = new FdmsrcretailStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock (syncObj) {
						IAsyncResult a = invoker.BeginInvoke(OnStatus, new object[] {this, e});
						while (!a.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
						invoker.EndInvoke(a);
					}
				}
				else OnStatus(this, e);
			}
			catch (Exception ex) {
				EngineException ibc = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsrcretailErrorEventArgs ee = new FdmsrcretailErrorEventArgs();
					ee._ErrorCode = ibc.GetCode();
					ee._Description = ibc.GetDescription();
					OnError(this, ee);
				}
				obj.ReportError(ibc);
			}
		}
		#endregion

		#endregion // Events

		#region Properties

        #region Card

        /// <summary>
		///   Contains the customer's credit card information.
		/// </summary>
		///
		#region CCCard
		[
		Description("Contains the customer's credit card information."),
		Browsable(false),
		Category("FDMSRcRetail"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public CCCard Card
		{
			get
			{
				try {
					CardData2 retobj = obj.GetCardData();
					return retobj == null ? null : new CCCard(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set
			{
				try {
					obj.SetCardData(value == null ? null : value.Unwrap());
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard()
		{
			return Card != null;
		}

		#endregion

        #endregion

        #region Level2

        /// <summary>
		///   Specifies Level 2 (purchasing card information).
		/// </summary>
		///
		#region FDMSRcLevel2
		[
		Description("Specifies Level 2 (purchasing card information)."),
		Browsable(true),
		Category("FDMSRcRetail"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public FDMSRcLevel2 Level2
		{
			get
			{
				try {
					Level2Data4 retobj = obj.GetPurchaseCard();
					return retobj == null ? null : new FDMSRcLevel2(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set
			{
				try {
					obj.SetPurchaseCard(value == null ? null : value.Unwrap());
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeLevel2()
		{
			return Level2 != null;
		}
		
		#endregion

        #endregion

        #region Proxy

        /// <summary>
		///   A set of properties related to proxy access.
		/// </summary>
		///
		#region Proxy
		[
		Description("A set of properties related to proxy access."),
		Browsable(true),
		Category("FDMSRcRetail"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Proxy Proxy
		{
			get
			{
				try {
					ProxyData retobj = obj.GetProxy();
					return retobj == null ? null : new Proxy(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set
			{
				try {
					obj.SetProxy(value == null ? null : value.Unwrap());
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy()
		{
			return Proxy != null;
		}
		#endregion

        #endregion

        #endregion // Properties

		#region Properties (Response)

		#region Response
		/// <summary>
		///   Contains the response to an authorization request.
		/// </summary>
		///
		[
		Description("Contains the response to an authorization request."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		ReadOnly(true),
		Category("FDMSRcRetail")
		]
		public FDMSRcResponse Response
		{
			get
			{
				try {
					EmvTagSet retobj = obj.SubmitKeyUpdate();
					return retobj == null ? null : new FDMSRcResponse(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse()
		{
			return false;
		}
		#endregion // Response

		#endregion // Properties (Response)

		#region Properties (Misc)

		#region SSLAcceptServerCert
		/// <summary>
		///   Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		///
		[
		Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate."),
		Browsable(true),
		Category("FDMSRcRetail"),
		Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Certificate SSLAcceptServerCert
		{
			get
			{
				try {
					CertificateData retobj = obj.GetSSLAcceptServerCert();
					return retobj == null ? null : new Certificate(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set
			{
				try {
					obj.SetSSLAcceptServerCert(value == null ? null : value.Unwrap());
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert()
		{
			return SSLAcceptServerCert != null;
		}
		#endregion

		#region SSLCert
		/// <summary>
		///   The certificate to be used during SSL negotiation.
		/// </summary>
		///
		[
		Description("The certificate to be used during SSL negotiation."),
		Browsable(true),
		Category("FDMSRcRetail"),
		Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Certificate SSLCert
		{
			get
			{
				try {
					CertificateData retobj = obj.GetSSLCert();
					return retobj == null ? null : new Certificate(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set
			{
				try {
					obj.SetSSLCert(value == null ? null : value.Unwrap());
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert()
		{
			return SSLCert != null;
		}
		#endregion

		#region SSLServerCert
		/// <summary>
		///   The server certificate for the last established connection.
		/// </summary>
		///
		[
		Description("The server certificate for the last established connection."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		ReadOnly(true),
		Category("FDMSRcRetail")
		]
		public Certificate SSLServerCert
		{
			get
			{
				try {
					CertificateData retobj = obj.GetSSLServerCert();
					return retobj == null ? null : new Certificate(retobj);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert()
		{
			return false;
		}
		#endregion


		#region ApplicationId
		/// <summary>
		///   Identifies the merchant application to the Datawire System.
		/// </summary>
		///
		[
		Description("Identifies the merchant application to the Datawire System."),
		Browsable(true),
		DefaultValue("YOUR_APPLICATION_ID"),
		Category("FDMSRcRetail")
		]
		public string ApplicationId {
			get {
				try {
					return obj.GetAppId();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { ((IMerchantSettings)obj).SetAppId(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region CashBack
		/// <summary>
		///   Optional cash back amount to return to the customer.
		/// </summary>
		///
		[
		Description("Optional cash back amount to return to the customer."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string CashBack {
			get {
				try {
					return obj.GetCashBack();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetCashBack(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region CustomerAddress
		/// <summary>
		///   The customer's billing address.
		/// </summary>
		///
		[
		Description("The customer's billing address."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string CustomerAddress {
			get {
				try {
					return obj.GetBillingAddress();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetBillingAddress(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region CustomerZip
		/// <summary>
		///   Customer's zip code (or postal code if outside of the USA).
		/// </summary>
		///
		[
		Description("Customer's zip code (or postal code if outside of the USA)."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string CustomerZip {
			get {
				try {
					return obj.GetBillingPostalCode();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetBillingPostalCode(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region DatawireId
		/// <summary>
		///   Identifies the merchant to the Datawire System.
		/// </summary>
		///
		[
		Description("Identifies the merchant to the Datawire System."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string DatawireId {
			get {
				try {
					return obj.GetDeviceId();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetDeviceId(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region EMVData
		/// <summary>
		///   The EMV Data returned from a Pin Pad after reading an EMV card.
		/// </summary>
		///
		[
		Description("The EMV Data returned from a Pin Pad after reading an EMV card."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string EMVData {
			get {
				try {
					return obj.GetEmvData();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetEmvData(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region GroupId
		/// <summary>
		///   The Id assigned by FDMS to identify the merchant or group of merchants.
		/// </summary>
		///
		[
		Description("The Id assigned by FDMS to identify the merchant or group of merchants."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string GroupId {
			get {
				try {
					return ((IMerchantSettings)obj).GetGroupId();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetGroupId(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region IndustryType
		/// <summary>
		///   The merchant's industry type.
		/// </summary>
		///
		[
		Description("The merchant's industry type."),
		Browsable(true),
		DefaultValue(FdmsrcretailIndustryTypes.fritRetail),
		Category("FDMSRcRetail")
		]
		public FdmsrcretailIndustryTypes IndustryType {
			get {
				try {
					return (FdmsrcretailIndustryTypes) obj.GetIndustryType3();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetIndustryType3((int)value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region MerchantId
		/// <summary>
		///   A unique Id used to identify the merchant within the FDMS and Datawire systems.
		/// </summary>
		///
		[
		Description("A unique Id used to identify the merchant within the FDMS and Datawire systems."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string MerchantId {
			get {
				try {
					return obj.GetMerchantNumber();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetTerminalCardCapabilityText(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region MerchantTerminalNumber
		/// <summary>
		///   Used to identify a unique terminal within a merchant location.
		/// </summary>
		///
		[
		Description("Used to identify a unique terminal within a merchant location."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string MerchantTerminalNumber {
			get {
				try {
					return ((IMerchantSettings)obj).GetTerminalId();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetTerminalId(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region OrderNumber
		/// <summary>
		///   A merchant assigned order number to uniquely reference the transaction.
		/// </summary>
		///
		[
		Description("A merchant assigned order number to uniquely reference the transaction."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string OrderNumber {
			get {
				try {
					return obj.GetOrderNumber();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetOrderNumber(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region ReferenceNumber
		/// <summary>
		///   A value assigned by the merchant to uniquely reference a transaction and any subsequent related transactions.
		/// </summary>
		///
		[
		Description("A value assigned by the merchant to uniquely reference a transaction and any subsequent related transactions."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string ReferenceNumber {
			get {
				try {
					return obj.GetReferenceNumber();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetReferenceNumber(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region ReversalTransactionType
		/// <summary>
		///   The type of transaction to reverse.
		/// </summary>
		///
		[
		Description("The type of transaction to reverse."),
		Browsable(true),
		DefaultValue(FdmsrcretailReversalTransactionTypes.frttAuthOnly),
		Category("FDMSRcRetail")
		]
		public FdmsrcretailReversalTransactionTypes ReversalTransactionType {
			get {
				try {
					return (FdmsrcretailReversalTransactionTypes) obj.GetReversalKind();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetReversalKind((int)value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region ReversalType
		/// <summary>
		///   The type of reversal.
		/// </summary>
		///
		[
		Description("The type of reversal."),
		Browsable(true),
		DefaultValue(FdmsrcretailReversalTypes.frtFullReversal),
		Category("FDMSRcRetail")
		]
		public FdmsrcretailReversalTypes ReversalType {
			get {
				try {
					return (FdmsrcretailReversalTypes) obj.GetIndustryType();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetReversalReason((int)value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region STAN
		/// <summary>
		///   The merchant assigned System Trace Audit Number(STAN).
		/// </summary>
		///
		[
		Description("The merchant assigned System Trace Audit Number(STAN)."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string STAN {
			get {
				try {
					return obj.GetStan();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetStan(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region Timeout
		/// <summary>
		///   A timeout for the component.
		/// </summary>
		///
		[
		Description("A timeout for the component."),
		Browsable(true),
		DefaultValue(30),
		Category("FDMSRcRetail")
		]
		public int Timeout {
			get {
				try {
					return ((ITimeoutSettings)obj).GetTimeout();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetTimeout(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region TPPID
		/// <summary>
		///   Third Party Processor Identifier assigned by FDMS.
		/// </summary>
		///
		[
		Description("Third Party Processor Identifier assigned by FDMS."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string TPPID {
			get {
				try {
					return obj.GetTppId();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetTppIdParts(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region TransactionAmount
		/// <summary>
		///   The transaction amount to be authorized.
		/// </summary>
		///
		[
		Description("The transaction amount to be authorized."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string TransactionAmount {
			get {
				try {
					return obj.GetTransactionAmount();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetTransactionAmount(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region TransactionNumber
		/// <summary>
		///   Uniquely identifies the transaction.
		/// </summary>
		///
		[
		Description("Uniquely identifies the transaction."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string TransactionNumber {
			get {
				try {
					return ((FdmsTransaction)obj).GetTransactionNumber();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { ((FdmsTransaction)obj).ReadTransactionField(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region URL
		/// <summary>
		///   Location of the Datawire server to which transactions are sent.
		/// </summary>
		///
		[
		Description("Location of the Datawire server to which transactions are sent."),
		Browsable(true),
		DefaultValue("https://staging1.datawire.net/sd/"),
		Category("FDMSRcRetail")
		]
		public string URL {
			get {
				try {
					return obj.GetUrl();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetUrl(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion

		#region VisaIdentifier
		/// <summary>
		///   Additional merchant identification field used when authorizing Visa transactions.
		/// </summary>
		///
		[
		Description("Additional merchant identification field used when authorizing Visa transactions."),
		Browsable(true),
		DefaultValue(""),
		Category("FDMSRcRetail")
		]
		public string VisaIdentifier {
			get {
				try {
					return obj.GetVisaParts();
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
			set {
				try { obj.SetVisaParts(value); }
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
			}
		}
		#endregion
		
		#endregion // Properties (Misc)

		#region Methods

		#region AuthOnly
		/// <summary>
		///   Initiates the AuthOnly transaction.
		/// </summary>
		///
		public void AuthOnly()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunAuthorization();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region BalanceInquiry
		/// <summary>
		///   Initiates the BalanceInquiry transaction.
		/// </summary>
		///
		public void BalanceInquiry()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunBalanceInquiry();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Capture
		/// <summary>
		///   Initiates the Capture transaction.
		/// </summary>
		///
		public void Capture()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunCompletion();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Config
		/// <summary>
		///   Sets or retrieves a configuration setting.
		/// </summary>
		///
		public string Config(string configurationString)
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			if (configurationString == "NodeID")
				return ConfigDefaults.GetNodeId();
			else
				try {
					return ((IEngineAccess)obj).Config(configurationString);
				}
				catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Credit
		/// <summary>
		///   Initiates the Credit transaction.
		/// </summary>
		///
		public void Credit()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunRefund();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region GetDetailAggregate
		/// <summary>
		///   Returns the DetailAggregate for the current component instance.
		/// </summary>
		///
		public string GetDetailAggregate()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				return obj.GetRawResponse();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Interrupt
		/// <summary>
		///   Interrupt an in-process transaction.
		/// </summary>
		///
		public void Interrupt()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.Interrupt();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Reset
		/// <summary>
		///   Resets the component to its initial state.
		/// </summary>
		///
		public void Reset()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.ResetState();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Reverse
		/// <summary>
		///   Initiates the reversal of a transaction.
		/// </summary>
		///
		public void Reverse()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunReversal();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region Sale
		/// <summary>
		///   Initiates the Sale transaction.
		/// </summary>
		///
		public void Sale()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunSale();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region SetDetailAggregate
		/// <summary>
		///   Resets the DetailAggregate for the current component instance to a new value.
		/// </summary>
		///
		public void SetDetailAggregate(String aggregate)
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.ParseResponse(aggregate);
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion

		#region VerifyCard
		/// <summary>
		///   Initiates the VerifyCard transaction.
		/// </summary>
		///
		public void VerifyCard()
		{
			if (!rtk_pass) { LicenseHelper.ValidateRuntimeKey(33, typeof(Fdmsrcretail), rtk); rtk_pass = true; }
			try {
				obj.RunVerification();
			}
			catch (EngineException ex) { throw new InPayDirectFdmsrcretailException(ex); }
		}
		#endregion


		#endregion // Methods

		#region Helpers

		private static readonly object licenseManagerLock = new object(); // lock object to prevent LicenseManager deadlocks

		private PinpadTransaction obj;

		// synchronizing object
		private object syncObj;

		private static Object httpCtx = null;

		private static Object GetHttpContextBase()
		{
			return null;
		}

		private static Object GetHttpContext()
		{
			try
			{
				return httpCtx != null ? httpCtx : GetHttpContextBase();
			}
			catch
			{
				return null;
			}
		}

		// license
		private String rtk;
		private bool rtk_pass;
		private System.ComponentModel.License lob;

		#endregion // Helpers

		#region Event Handler Types

		/// <summary>
		///   Fired immediately after a connection completes (or fails).
		/// </summary>
		public delegate void OnConnectedHandler(object sender, FdmsrcretailConnectedEventArgs e);
		/// <summary>
		///   Fired when receiving a data packet from the transaction server.
		/// </summary>
		public delegate void OnDataPacketInHandler(object sender, FdmsrcretailDataPacketInEventArgs e);
		/// <summary>
		///   Fired when sending a data packet to the transaction server.
		/// </summary>
		public delegate void OnDataPacketOutHandler(object sender, FdmsrcretailDataPacketOutEventArgs e);
		/// <summary>
		///   Fired when a connection is closed.
		/// </summary>
		public delegate void OnDisconnectedHandler(object sender, FdmsrcretailDisconnectedEventArgs e);
		/// <summary>
		///   Information about errors during data delivery.
		/// </summary>
		public delegate void OnErrorHandler(object sender, FdmsrcretailErrorEventArgs e);
		/// <summary>
		///   Fired after the server presents its certificate to the client.
		/// </summary>
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsrcretailSSLServerAuthenticationEventArgs e);
		/// <summary>
		///   Shows the progress of the secure connection.
		/// </summary>
		public delegate void OnSSLStatusHandler(object sender, FdmsrcretailSSLStatusEventArgs e);
		/// <summary>
		///   Shows the progress of the FDMS/Datawire connection.
		/// </summary>
		public delegate void OnStatusHandler(object sender, FdmsrcretailStatusEventArgs e);

		#endregion
	}
}
