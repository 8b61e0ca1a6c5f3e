/*
 * Wraps a payment engine object (obj, a SecureCodeProcessor) in a .NET component that a designer
 * can host. Most properties forward their getter and setter to engine members, and property and
 * method calls rethrow any EngineException as InPayDirectFdmsomahaecommerceException. The engine
 * is given this component and a shared lock object at construction. The public Fire methods,
 * hidden from the editor, are the entry points that build event args, stamp them with the engine's
 * charset and raise the matching event, marshalling onto the InvokeThrough control's thread when
 * needed. The constructor seeds the engine's defaults and runs license validation, each public
 * method repeats a runtime-key check once if that did not pass, and Dispose releases the license
 * object and the engine.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using PaymentGateway;
namespace nsoftware.InPayDirect
{
	/// <summary>
	/// This component authorizes e-commerce card transactions through the FDMS Datawire interface.
	/// </summary>
	[DefaultEvent("OnStatus")]
    [LicenseProvider(typeof(FdmsomahaecommerceExtraValues))]
    public class Fdmsomahaecommerce : System.ComponentModel.Component, PaymentGateway.SecureEvents, PaymentGateway.IConfigurable
    {
        /// <summary>
        /// Raises OnConnected for the status code and description given by the caller. The other
        /// _fire methods here follow the same shape, so a change to the marshalling or error
        /// handling in this one usually has to be repeated in each of them.
        /// </summary>
        internal virtual void _fireConnected(int statusCode, string description) 
        { 
			// Checked once up front: with no OnConnected handler, no args are built and nothing is
			// reported, not even to OnError.
			if (OnConnected != null) 
			{
				FdmsomahaecommerceConnectedEventArgs e = new FdmsomahaecommerceConnectedEventArgs();
				// The charset is read from the engine each time an event fires, so a charset
				// change affects only events raised after it.
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try
				{
					// Marshal only when a control is set and the current thread is not its UI
					// thread. With InvokeThrough null, or when already on that thread, the handler
					// runs synchronously on the firing thread.
					if (invoker != null && invoker.InvokeRequired)
					{
						// syncObj is the object handed to the engine in the constructor, so the
						// lock is held on that shared object for the whole time the UI thread runs
						// the handler.
						lock (syncObj)
						{
							IAsyncResult ar;
							// BeginInvoke queues the handler on the control's thread and returns
							// at once. The loop below turns this back into a blocking call, so the
							// firing code does not continue until the handler has finished.
							ar = invoker.BeginInvoke(OnConnected, new object[] {this, e});	
							// Polls for completion, calling ThreadWaiter.Wait on syncObj with 10
							// on each round instead of blocking on the async handle.
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							// EndInvoke rethrows any exception the handler raised on the UI
							// thread, which is how handler failures on the marshalled path reach
							// the catch block below.
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						// Same-thread path: an exception from the handler propagates straight into
						// the catch below.
						OnConnected(this, e); 
					}
				}
				catch (Exception ex)
				{
					// Any handler exception, from either path, becomes an EngineException with
					// code -1 and the handler's message prefixed with "External application error:
					// ".
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					// OnError is raised directly on the current thread here, not through the
					// InvokeThrough control. An exception thrown by that OnError handler leaves
					// this method uncaught and skips ReportError.
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					// The wrapped error goes to the engine after OnError, whether or not an
					// OnError handler exists. This method does not rethrow the exception itself;
					// what happens next is decided by the engine's ReportError.
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Fires immediately after a connection completes (or fails).
		/// </summary>
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;
		
		/// <summary>
		/// Handler signature for OnConnected; in every call made by this class the sender is this
		/// component.
		/// </summary>
		public delegate void OnConnectedHandler (object sender, FdmsomahaecommerceConnectedEventArgs e);
        /// <summary>
        /// Public entry point that forwards straight to the virtual _fireConnected, so an override
        /// of that internal method within the assembly also changes what this raises.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) { _fireConnected(statusCode, description); }
		
		/// <summary>
		/// Raises OnDataPacketIn with the received bytes placed in the args' _DataPacketB. It uses
		/// the same marshalling and error path as _fireConnected.
		/// </summary>
		internal virtual void _fireDataPacketIn(byte[] dataPacket) 
        { 
			if (OnDataPacketIn != null) 
			{
				FdmsomahaecommerceDataPacketInEventArgs e = new FdmsomahaecommerceDataPacketInEventArgs();
				e.Charset = obj.GetCharset();
				// The byte array is handed to the args as given; no length or null check is made
				// here.
				e._DataPacketB = dataPacket;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnDataPacketIn, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnDataPacketIn(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Fires when receiving a data packet from the transaction server.
		/// </summary>
		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn;
		
		/// <summary>
		/// Handler signature for OnDataPacketIn; handlers read the packet from the args.
		/// </summary>
		public delegate void OnDataPacketInHandler (object sender, FdmsomahaecommerceDataPacketInEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) { _fireDataPacketIn(dataPacket); }
		
		/// <summary>
		/// Raises OnDataPacketOut with the outgoing bytes, using the same marshalling and error
		/// path as _fireConnected.
		/// </summary>
		internal virtual void _fireDataPacketOut(byte[] dataPacket) 
        { 
			if (OnDataPacketOut != null) 
			{
				FdmsomahaecommerceDataPacketOutEventArgs e = new FdmsomahaecommerceDataPacketOutEventArgs();
				e.Charset = obj.GetCharset();
				e._DataPacketB = dataPacket;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnDataPacketOut, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnDataPacketOut(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Fires when sending a data packet to the transaction server.
		/// </summary>
		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut;
		
		public delegate void OnDataPacketOutHandler (object sender, FdmsomahaecommerceDataPacketOutEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) { _fireDataPacketOut(dataPacket); }
		
		/// <summary>
		/// Raises OnDisconnected with the status code and description, using the same marshalling
		/// and error path as _fireConnected.
		/// </summary>
		internal virtual void _fireDisconnected(int statusCode, string description) 
        { 
			if (OnDisconnected != null) 
			{
				FdmsomahaecommerceDisconnectedEventArgs e = new FdmsomahaecommerceDisconnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnDisconnected, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnDisconnected(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Fires when a connection is closed.
		/// </summary>
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;
		
		public delegate void OnDisconnectedHandler (object sender, FdmsomahaecommerceDisconnectedEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) { _fireDisconnected(statusCode, description); }
		
		/// <summary>
		/// Raises OnError with the code and description supplied by the caller, using the same
		/// marshalling as the other events.
		/// </summary>
		internal virtual void _fireError(int errorCode, string description) 
        { 
			if (OnError != null) 
			{
				FdmsomahaecommerceErrorEventArgs e = new FdmsomahaecommerceErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnError, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnError(this, e); 
					}
				}
				catch (Exception ex)
				{
					// Unlike the other _fire methods, a failure inside the OnError handler is not
					// sent back through OnError, which would call the same failing handler again.
					// It goes only to the engine's ReportError.
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
 					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Information about errors during data delivery.
		/// </summary>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		
		public delegate void OnErrorHandler (object sender, FdmsomahaecommerceErrorEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) { _fireError(errorCode, description); }
		
		/// <summary>
		/// Raises OnSSLServerAuthentication so a handler can decide whether to accept the server
		/// certificate. The decision travels in and out through the ref accept parameter.
		/// </summary>
		internal virtual void _fireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, ref bool accept) 
        { 
			if (OnSSLServerAuthentication != null) 
			{
				FdmsomahaecommerceSSLServerAuthenticationEventArgs e = new FdmsomahaecommerceSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// The handler starts from the caller's current accept value and may change it on
				// the args.
				e._Accept = accept;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnSSLServerAuthentication(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
				// Copied back after the try/catch, so the args' value is returned even when the
				// handler threw. With no handler attached, the whole block is skipped and accept
				// keeps its incoming value.
				accept = e._Accept;			
			}
        } 

		/// <summary>
		/// Fired after the server presents its certificate to the client.
		/// </summary>
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		
		public delegate void OnSSLServerAuthenticationHandler (object sender, FdmsomahaecommerceSSLServerAuthenticationEventArgs e);
        /// <summary>
        /// Array form of the ref parameter for callers that cannot pass by reference: the decision
        /// is read from and written back to accept[0]. A null or empty array throws while the
        /// argument is evaluated, before any event is raised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) { _fireSSLServerAuthentication(certEncoded, certSubject, certIssuer, status, ref accept[0]); }
		
		/// <summary>
		/// Raises OnSSLStatus with a progress message, using the same marshalling and error path as
		/// _fireConnected.
		/// </summary>
		internal virtual void _fireSSLStatus(string message) 
        { 
			if (OnSSLStatus != null) 
			{
				FdmsomahaecommerceSSLStatusEventArgs e = new FdmsomahaecommerceSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnSSLStatus, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnSSLStatus(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Shows the progress of the secure connection.
		/// </summary>
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		
		public delegate void OnSSLStatusHandler (object sender, FdmsomahaecommerceSSLStatusEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) { _fireSSLStatus(message); }
		
		/// <summary>
		/// Raises OnStatus with a progress message, using the same marshalling and error path as
		/// _fireConnected.
		/// </summary>
		internal virtual void _fireStatus(string message) 
        { 
			if (OnStatus != null) 
			{
				FdmsomahaecommerceStatusEventArgs e = new FdmsomahaecommerceStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try
				{
					if (invoker != null && invoker.InvokeRequired)
					{
						lock (syncObj)
						{
							IAsyncResult ar;
							ar = invoker.BeginInvoke(OnStatus, new object[] {this, e});	
							while (!ar.IsCompleted)
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(ar);
						}
					}
					else
					{
						OnStatus(this, e); 
					}
				}
				catch (Exception ex)
				{
					EngineException __wex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
					if (OnError != null)
					{
						FdmsomahaecommerceErrorEventArgs e2 = new FdmsomahaecommerceErrorEventArgs();
						e2._ErrorCode = __wex.GetCode();
						e2._Description = __wex.GetDescription();
						OnError(this, e2);
					}
					obj.ReportError(__wex);				
				}
			
			}
        } 

		/// <summary>
		/// Shows the progress of the FDMS/Datawire connection.
		/// </summary>
		[Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;
		
		public delegate void OnStatusHandler (object sender, FdmsomahaecommerceStatusEventArgs e);
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) { _fireStatus(message); }
		
		
        // Runtime license.
		[NonSerialized]
		private License lob = null;
		/// <summary>
		/// Static key shared by all instances, passed to LicenseManager.LockContext and
		/// UnlockContext while the constructor installs a temporary runtime license context.
		/// </summary>
		private static readonly object licenseManagerLock = new object(); 
		/// <summary>
		/// Static and null at start; GetHttpContext prefers it over GetHttpContextBase when it is
		/// set.
		/// </summary>
		private static System.Object httpCtx = null;

		/// <summary>
		/// The engine that holds all transaction state. Every property and method of this component
		/// reads or writes through it, so it must exist before any of them is used.
		/// </summary>
		private PaymentGateway.SecureCodeProcessor obj;
		/// <summary>
		/// Lock object created once for each instance and shared with the engine. The event
		/// marshalling code locks on it while waiting for a UI-thread handler.
		/// </summary>
		private object syncObj;

		/// <summary>
		/// Always returns null, so GetHttpContext yields null unless httpCtx is set.
		/// </summary>
		private static System.Object GetHttpContextBase() 
		{ return null; }

		/// <summary>
		/// Any exception during the lookup is swallowed and treated as no context, which sends the
		/// constructor to the plain LicenseManager.Validate branch.
		/// </summary>
		private static System.Object GetHttpContext() 
		{
            try {
                return httpCtx ?? GetHttpContextBase();
            } catch { return null; }
		}

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("FDMSOmahaECommerce"),
        DefaultValue(""),
        Description("Runtime license key (derived automatically from the development license).")
        ]
        public string RuntimeLicense {
            // Returns the cached key when it is non-empty. Otherwise it asks LicenseHelper for a
            // key, passing the fixed value 26 and this type, and caches the result. A failure
            // there is swallowed and a null result is reported as "", so the getter never returns
            // null.
            get { if ((rtk != null) && (rtk.Length > 0)) return rtk;
                try { int len = 0; rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(26, typeof(Fdmsomahaecommerce), ref len); } catch (Exception) { }
                return (rtk == null) ? "" : rtk; }
            // A null or empty value is ignored and keeps the current key. The single string "-" is
            // first stored and then cleared, so setting "-" makes the next get derive the key
            // again from LicenseHelper.
            set { if ((value != null) && (value.Length > 0)) rtk = value; if (value == "-") rtk = null; }
        }
        /// <summary>
        /// Cached runtime key, set by the constructor's rtk argument, by the RuntimeLicense setter
        /// or by the getter's lookup.
        /// </summary>
        private string rtk;
        /// <summary>
        /// True once a license check has passed for this instance. Each public method checks it
        /// and, while it is still false, validates rtk on first use.
        /// </summary>
        private bool rtk_pass = false;
        

        /// <summary>
        /// Creates a new instance of FDMSOmahaECommerce
        /// </summary>
        public Fdmsomahaecommerce() : this(null, null) {}
		/// <summary>
		/// Creates a new instance of FDMSOmahaECommerce.
		/// </summary>
		public Fdmsomahaecommerce(string rtk) : this(null, rtk) {}
		/// <summary>
		/// Creates a new instance of FDMSOmahaECommerce.
		/// </summary>
		/// <param name="container">An IContainer object to attach the control.</param>
		public Fdmsomahaecommerce(System.ComponentModel.IContainer container) : this(container, null) {}
		/// <summary>
		/// Creates a new instance of FDMSOmahaECommerce.
		/// </summary>
		/// <param name="container">An IContainer object to attach the control.</param>
		/// <param name="rtk">A runtime license key, formatted as a string.</param>
		public Fdmsomahaecommerce(System.ComponentModel.IContainer container, string rtk)
		{
			// Adds the component to the designer container before the engine is created.
			if (container != null) container.Add(this);
			try 
			{
                // Created before the engine so that the same lock object can be shared with it and
                // used by the event marshalling code.
                syncObj = new object();
				obj = new PaymentGateway.SecureCodeProcessor(this, syncObj);
				
				// Seeds the engine's defaults. Several properties reach the engine through casts
				// to GatewayConnection, EbtTransaction4 or ITimeoutSettings, so each cast below
				// belongs to a specific property's setter. For example, the two SetTimeout calls
				// are the setters used by DirectMarketingType and Timeout respectively.
				obj.SetAppId("");
				obj.SetCardPresence(0);
				obj.SetErrorMessage("");
				obj.SetCustomerCode("");
				obj.SetTerminalId("");
				obj.SetCustomerZipCode("");
				obj.SetDeviceId("");
				((PaymentGateway.GatewayConnection) obj).WriteMerchantNumber("");
				// This is the call DirectMarketingType's setter makes.
				obj.SetTimeout(0);
				((PaymentGateway.EbtTransaction4) obj).SetMerchantId("");
				obj.SetLocalPort(0);
				obj.SetMerchantNumber("");
				((PaymentGateway.GatewayConnection) obj).WriteTerminalId("");
				obj.SetTrackData("");
				obj.SetFundingSource("");
				obj.SetRemoteHost("");
				obj.SetRemotePort(0);
				obj.SetAccountId("");
				((PaymentGateway.EbtTransaction4) obj).SetDateCode("");
				((PaymentGateway.ITimeoutSettings) obj).SetTimeout(30);
				// Seeds the value TPPID's setter writes, matching that property's DefaultValue.
				obj.SetTrackData2("YOUR_TPPID");
				obj.SetCashierId("");
				obj.SetTransactionNumber(0);
				// Seeds the value the URL property's setter writes, matching that property's
				// DefaultValue.
				obj.SetUrl("https://staging1.datawire.net/sd/");
				((PaymentGateway.EbtTransaction4) obj).WriteMerchantNumber("");

			}
			catch (PaymentGateway.EngineException)
			{
			
			} 
			
			// An EngineException from any seeding call above is swallowed, which leaves the
			// remaining defaults unset, and licensing still runs. If the engine reports the
			// license as already verified, the instance is marked as passed and no key is checked.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) 
			{
				rtk_pass = true;

			} 
			else {
				// Here rtk is the constructor parameter, not the field. A supplied key is stored
				// and validated at once; if ValidateRuntimeKey throws, the constructor throws and
				// rtk_pass stays false.
				if (rtk != null) {
					this.rtk = rtk;
                    PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
					rtk_pass = true;
				} else if ((GetHttpContext() != null) && (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
					lock (typeof(LicenseManager)) {
						LicenseContext licenseContext = LicenseManager.CurrentContext;
						try {
							// LockContext keeps other code from changing CurrentContext until
							// UnlockContext is called with the same static key.
							LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
							LicenseManager.LockContext(licenseManagerLock);
							LicenseManager.Validate(typeof(Fdmsomahaecommerce), this);
						} catch (Exception) {
						} finally {
							// The finally restores the original context even when validation
							// fails. The validation exception is swallowed and rtk_pass stays
							// false, so the check is left to the first method call.
							LicenseManager.UnlockContext(licenseManagerLock);
							LicenseManager.CurrentContext = licenseContext;
						}
					}
				} else {
					// LicenseManager.Validate throws LicenseException on failure, which aborts
					// construction. The License it returns is kept in lob for disposal, and
					// rtk_pass stays false, so methods still run the runtime-key check once.
					lob = LicenseManager.Validate(typeof(Fdmsomahaecommerce), this);
				}
			}


        }

		/// <summary>
		/// Runs MyDispose first and puts base.Dispose in a finally, so the base cleanup still
		/// happens if releasing the license or the engine throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try { MyDispose();	} finally { base.Dispose( disposing ); }
		}

		/// <summary>
		/// Runs whatever the disposing flag is. The license is disposed only once because lob is
		/// set to null afterwards.
		/// </summary>
		private void MyDispose()
		{
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}


		/// <summary>
		/// Fixed informational string. The setter discards any value so the designer can show the
		/// property without it changing.
		/// </summary>
		[Description("Information about the component. Click to visit the product web page.")]
        [ParenthesizePropertyName(true)]
		[DefaultValue("Direct Payment Integrator V6 - www.paymentcomponents.example")]
        [Editor(typeof(AboutFdmsomahaecommerceTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About { get { return "Direct Payment Integrator V6 [Build 6160]"; } set {} }

		/// <summary>
		/// Control used to marshal events onto its thread; null means handlers run on whatever
		/// thread fires them.
		/// </summary>
		private Control invoker;
        /// <summary>
        /// The Control through which all events are synchronized.
        /// </summary>
        /// <remarks>If set to a valid Control, this property instructs the component to synchronize all events
        /// through the supplied control.</remarks>
		[Browsable(true)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
		[DefaultValue(null)]
        public Control InvokeThrough 
		{
			// Stored without any checks. The fire methods read this field each time they raise an
			// event.
			set
			{
				invoker = value;
				
			}
			get
			{
				return invoker;
			}
		}
		/// <summary>
		/// Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[Browsable(false)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot
		{
			// Forwards only to the engine. The syncObj field, which the event marshalling code
			// locks on, keeps the object created in the constructor.
			set
			{
				obj.SetSyncRoot(value);
			}
			get
			{
				// Read back through the IEngineAccess cast, so it reports the engine's current
				// sync root.
				return ((PaymentGateway.IEngineAccess) obj).GetSyncRoot();
			}
		}

		/// <summary>
		/// Contains the customer's credit card information.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("FDMSOmahaECommerce"),
		Description("Contains the customer's credit card information.")
		]
		public CCCard Card
		{
			// Each get wraps the engine's CardData2 in a new CCCard, so two reads return different
			// wrapper objects; a null from the engine stays null.
			get 
			{ 
				try
				{
					PaymentGateway.CardData2 ret = obj.GetCard();
					return ret != null ? new CCCard(ret) : null;
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set 
			{ 
				try
				{
					// Passes the unwrapped engine object, or null to clear the card.
					obj.SetCard(value != null ? (PaymentGateway.CardData2)value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}

		/// <summary>
		/// Designer serialization hook, found by its name: Card is written out only while a card is
		/// set, and the check calls the getter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeCard()             
        {                                               
            return (this.Card != null);     
        }  


		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("FDMSOmahaECommerce"),
		Description("A set of properties related to proxy access.")
		]
		public Proxy Proxy
		{
			get 
			{ 
				try
				{
					// As with Card, each read builds a new Proxy wrapper around the engine's
					// ProxyData.
					PaymentGateway.ProxyData ret = obj.GetProxy();
					return ret != null ? new Proxy(ret) : null;
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set 
			{ 
				try
				{
					// Null clears the proxy settings in the engine; otherwise the wrapped
					// ProxyData is passed through.
					obj.SetProxy(value != null ? (PaymentGateway.ProxyData)value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}

		/// <summary>
		/// Proxy is serialized only while the engine returns a non-null ProxyData.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeProxy()             
        {                                               
            return (this.Proxy != null);     
        }  


		/// <summary>
		/// Contains the response to an authorization request.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("FDMSOmahaECommerce"),
		ReadOnly(true),
		Description("Contains the response to an authorization request.")
		]
		public FDMSOmahaResponse Response
		{
			get 
			{ 
				try
				{
					// Each read builds a new FDMSOmahaResponse from the TransactionData2 returned
					// by obj.GetDateCode. There is no setter, so only the engine changes it.
					PaymentGateway.TransactionData2 ret = obj.GetDateCode();
					return ret != null ? new FDMSOmahaResponse(ret) : null;
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}

		/// <summary>
		/// Always false, because Response is read-only output and is never written out by the
		/// designer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeResponse()             
        {                                               
            return false;     
        }  


		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("FDMSOmahaECommerce"),
		Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate."),
		Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Certificate SSLAcceptServerCert
		{
			// Each read builds a new Certificate around the engine's CertificateData, or returns
			// null when none is set.
			get { 
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLAcceptServerCert();
					return ret != null ? new Certificate(ret) : null;
				}
				catch (PaymentGateway.EngineException wex) {
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set { 
				try {
					// Null removes the certificate to accept; otherwise the unwrapped
					// CertificateData is handed to the engine.
					obj.SetSSLAcceptServerCert(value != null ? (PaymentGateway.CertificateData)value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException wex) {
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}

		}

		/// <summary>
		/// Serialized only while an accepted certificate is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeSSLAcceptServerCert()             
        {                                               
            return (this.SSLAcceptServerCert != null);     
        }  


		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("FDMSOmahaECommerce"),
		Description("The certificate to be used during SSL negotiation."),
		Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Certificate SSLCert
		{
			// Each read builds a new Certificate around the engine's client certificate data.
			get
			{ 
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLCert();
					return ret != null ? new Certificate(ret) : null;
				}
				catch (PaymentGateway.EngineException wex) {
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{ 
				try {
					// Null clears the client certificate; otherwise the unwrapped CertificateData
					// is stored in the engine.
					obj.SetSSLCert(value != null ? (PaymentGateway.CertificateData)value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException wex) {
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}

		}

		/// <summary>
		/// Serialized only while a client certificate is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeSSLCert()             
        {                                               
            return (this.SSLCert != null);     
        }  


		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("FDMSOmahaECommerce"),
		ReadOnly(true),
		Description("The server certificate for the last established connection.")
		]
		public Certificate SSLServerCert
		{
			// Read-only view of the engine's server certificate; null until the engine has one.
			get
			{ 
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLServerCert();
					return ret != null ? new Certificate(ret) : null;
				}
				catch (PaymentGateway.EngineException wex) {
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}

		/// <summary>
		/// Always false, because this value comes from the server and must not be written into
		/// designer code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
   		private bool ShouldSerializeSSLServerCert()             
        {                                               
            return false;     
        }  

		/// <summary>
		/// Identifies the merchant application to the Datawire System.
		/// </summary>
		[
		Browsable(true),
		DefaultValue("YOUR_APPLICATION_ID"),
		Category("FDMSOmahaECommerce"),
		Description("Identifies the merchant application to the Datawire System.")
		]
		public string ApplicationId
		{
			// Reads through obj.GetAppId and writes through obj.SetAppId, which the constructor
			// seeds with an empty string. As in every property below, an EngineException is
			// rethrown wrapped.
			get
			{
				try
				{
					return obj.GetAppId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetAppId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Number identifying the batch (assigned by the POS device).
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Category("FDMSOmahaECommerce"),
		Description("Number identifying the batch (assigned by the POS device).")
		]
		public int BatchNumber
		{
			// Reads come from obj.ReadResponse and writes go to obj.SetCardPresence, which the
			// constructor seeds with 0 to match DefaultValue(0).
			get
			{
				try
				{
					return obj.ReadResponse();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetCardPresence(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Uniquely identifies the transaction within the Datawire system.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Uniquely identifies the transaction within the Datawire system.")
		]
		public string ClientRef
		{
			// Reads come from obj.ClientReference and writes go to obj.SetErrorMessage, which the
			// constructor seeds with an empty string.
			get
			{
				try
				{
					return obj.ClientReference();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetErrorMessage(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The customer's street number of the billing address.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("The customer's street number of the billing address.")
		]
		public string CustomerAddress
		{
			// Reads through obj.GetCustomerCode and writes through obj.SetCustomerCode.
			get
			{
				try
				{
					return obj.GetCustomerCode();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetCustomerCode(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Merchant-assigned customer code.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Merchant-assigned customer code.")
		]
		public string CustomerCode
		{
			// Reads come from obj.GetAccountNumber and writes go to obj.SetTerminalId.
			get
			{
				try
				{
					return obj.GetAccountNumber();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetTerminalId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Customer's zip code (or postal code if outside of the USA).
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Customer's zip code (or postal code if outside of the USA).")
		]
		public string CustomerZipCode
		{
			// Reads through obj.GetCustomerZipCode and writes through obj.SetCustomerZipCode, with
			// no format check here.
			get
			{
				try
				{
					return obj.GetCustomerZipCode();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetCustomerZipCode(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Identifies the merchant to the Datawire System.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Identifies the merchant to the Datawire System.")
		]
		public string DatawireId
		{
			// Reads through obj.GetDeviceId and writes through obj.SetDeviceId.
			get
			{
				try
				{
					return obj.GetDeviceId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetDeviceId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// POS Device Identification.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("POS Device Identification.")
		]
		public string DeviceId
		{
			// Reads come from obj.MerchantNumber and writes go through the GatewayConnection
			// cast's WriteMerchantNumber. It does not use obj.SetDeviceId, which DatawireId
			// writes.
			get
			{
				try
				{
					return obj.MerchantNumber();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.GatewayConnection) obj).WriteMerchantNumber(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Specifies the type of transaction to process.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(FdmsomahaecommerceDirectMarketingTypes.dmECommerce),
		Category("FDMSOmahaECommerce"),
		Description("Specifies the type of transaction to process.")
		]
		public FdmsomahaecommerceDirectMarketingTypes DirectMarketingType
		{
			// Held by the engine as an int: reads cast obj.FinishReceive's result to the enum, and
			// writes pass (int)value to obj.SetTimeout. An int with no matching member comes back
			// as is, because an enum cast does not check the range.
			get
			{
				try
				{
					return (FdmsomahaecommerceDirectMarketingTypes) obj.FinishReceive();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetTimeout((int) value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Merchant-defined invoice number.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Merchant-defined invoice number.")
		]
		public string InvoiceNumber
		{
			// Reads and writes both go through the EbtTransaction4 cast, using TerminalId for
			// reads and SetMerchantId for writes.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).TerminalId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.EbtTransaction4) obj).SetMerchantId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The name of the local host or user-assigned IP interface through which connections are initiated or accepted.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")
		]
		public string LocalHost
		{
			// Hidden from designer serialization, so a value set in the designer is not written
			// into generated code.
			get
			{
				try
				{
					return obj.GetLocalHost();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetLocalHost(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The TCP port in the local host where IPPort binds.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Category("FDMSOmahaECommerce"),
		Description("The TCP port in the local host where IPPort binds.")
		]
		public int LocalPort
		{
			// Reads through obj.GetLocalPort and writes through obj.SetLocalPort; the constructor
			// seeds 0.
			get
			{
				try
				{
					return obj.GetLocalPort();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetLocalPort(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// A unique number used to identify the merchant within the FDMS systems.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("A unique number used to identify the merchant within the FDMS systems.")
		]
		public string MerchantNumber
		{
			// Reads through the IMerchantSettings cast and writes through obj.SetMerchantNumber.
			get
			{
				try
				{
					return ((PaymentGateway.IMerchantSettings) obj).GetMerchantNumber();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetMerchantNumber(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Used to identify a unique terminal within a merchant location.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Used to identify a unique terminal within a merchant location.")
		]
		public string MerchantTerminalID
		{
			// Reads and writes both go through the GatewayConnection cast, using TerminalId for
			// reads and WriteTerminalId for writes.
			get
			{
				try
				{
					return ((PaymentGateway.GatewayConnection) obj).TerminalId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.GatewayConnection) obj).WriteTerminalId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Merchant-assigned operator code identifying the operator who entered the transaction.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Merchant-assigned operator code identifying the operator who entered the transaction.")
		]
		public string OperatorID
		{
			// Reads come from the EbtTransaction4 cast's GetAccountId and writes go to
			// obj.SetTrackData.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).GetAccountId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetTrackData(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Merchant-defined number identifying the purchase or service.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Merchant-defined number identifying the purchase or service.")
		]
		public string OrderNumber
		{
			// Reads come from the EbtTransaction4 cast's GetCustomerName and writes go to
			// obj.SetFundingSource.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).GetCustomerName();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetFundingSource(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The address of the remote host.  Domain names are resolved to IP addresses.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("The address of the remote host.  Domain names are resolved to IP addresses.")
		]
		public string RemoteHost
		{
			// Reads through obj.GetRemoteHost and writes through obj.SetRemoteHost; no name
			// resolution is done in this class.
			get
			{
				try
				{
					return obj.GetRemoteHost();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetRemoteHost(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The TCP port in the remote host.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Category("FDMSOmahaECommerce"),
		Description("The TCP port in the remote host.")
		]
		public int RemotePort
		{
			// Reads through obj.GetRemotePort and writes through obj.SetRemotePort; the
			// constructor seeds 0.
			get
			{
				try
				{
					return obj.GetRemotePort();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetRemotePort(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The zip code where the purchased items will be shipped to.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("The zip code where the purchased items will be shipped to.")
		]
		public string ShipToZipCode
		{
			// Reads come from the EbtTransaction4 cast's GetCashierId and writes go to
			// obj.SetAccountId.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).GetCashierId();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetAccountId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Dollar-and-cent amount of tax for the purchase.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Dollar-and-cent amount of tax for the purchase.")
		]
		public string TaxAmount
		{
			// Kept as a string and not parsed or formatted here. Reads come from
			// obj.GetFundingSource and writes go to the EbtTransaction4 cast's SetDateCode.
			get
			{
				try
				{
					return obj.GetFundingSource();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.EbtTransaction4) obj).SetDateCode(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// A timeout for the component.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(30),
		Category("FDMSOmahaECommerce"),
		Description("A timeout for the component.")
		]
		public int Timeout
		{
			// Reads and writes both use the ITimeoutSettings cast, which the constructor seeds
			// with 30.
			get
			{
				try
				{
					return ((PaymentGateway.ITimeoutSettings) obj).GetTimeout();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.ITimeoutSettings) obj).SetTimeout(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Third Party Processor Identifier assigned by FDMS.
		/// </summary>
		[
		Browsable(true),
		DefaultValue("YOUR_TPPID"),
		Category("FDMSOmahaECommerce"),
		Description("Third Party Processor Identifier assigned by FDMS.")
		]
		public string TPPID
		{
			// Reads come from the EbtTransaction4 cast's GetTrackData and writes go to
			// obj.SetTrackData2.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).GetTrackData();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetTrackData2(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Purchase amount to be charged to the cardholders account.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Purchase amount to be charged to the cardholders account.")
		]
		public string TransactionAmount
		{
			// Kept as a string. Reads come from the EbtTransaction4 cast's GetDateCode and writes
			// go to obj.SetCashierId.
			get
			{
				try
				{
					return ((PaymentGateway.EbtTransaction4) obj).GetDateCode();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetCashierId(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// The transaction number for the current transaction.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(0),
		Category("FDMSOmahaECommerce"),
		Description("The transaction number for the current transaction.")
		]
		public int TransactionNumber
		{
			// Reads come from obj.SendData and writes go to obj.SetTransactionNumber, which the
			// constructor seeds with 0.
			get
			{
				try
				{
					return obj.SendData();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetTransactionNumber(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Location of the Datawire server to which transactions are sent.
		/// </summary>
		[
		Browsable(true),
		DefaultValue("https://staging1.datawire.net/sd/"),
		Category("FDMSOmahaECommerce"),
		Description("Location of the Datawire server to which transactions are sent.")
		]
		public string URL
		{
			// Reads through obj.GetUrl and writes through obj.SetUrl, with no check of the value
			// here.
			get
			{
				try
				{
					return obj.GetUrl();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					obj.SetUrl(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Additional merchant identification field used when authorizing Visa transactions.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(""),
		Category("FDMSOmahaECommerce"),
		Description("Additional merchant identification field used when authorizing Visa transactions.")
		]
		public string VisaIdentifier
		{
			// Reads come from obj.GetAuthCode and writes go to the EbtTransaction4 cast's
			// WriteMerchantNumber.
			get
			{
				try
				{
					return obj.GetAuthCode();
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
			set
			{
				try
				{
					((PaymentGateway.EbtTransaction4) obj).WriteMerchantNumber(value);
				}
				catch (PaymentGateway.EngineException wex)
				{
					throw new InPayDirectFdmsomahaecommerceException(wex);
				}
			}
		}
		
		/// <summary>
		/// Sends an authorization-only request.
		/// </summary>
		public void AuthOnly()
		{
			// Runtime-key check repeated in every public method. If construction did not pass a
			// check, the current rtk is validated once and rtk_pass is set. If validation throws,
			// the flag stays false and the next call tries again.
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			try
			{
				// Delegates to obj.TerminalId with the same exception wrapping as the properties.
				obj.TerminalId();
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		
		/// <summary>
		/// Sets or retrieves a configuration setting.
		/// </summary>
		public string Config(string configurationString)
		{
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			// Matches only the exact, case-sensitive string: "NodeID" is answered from
			// ConfigDefaults without the engine, while "nodeid" or "NodeID=x" is passed on to the
			// engine.
			if (configurationString == "NodeID")
			{
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}

			try
			{
				// Every other setting string, whether a query or an assignment, is interpreted by
				// the engine through the IEngineAccess cast.
				return ((PaymentGateway.IEngineAccess) obj).Config(configurationString);
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		
		/// <summary>
		/// Returns the detailed aggregate information.
		/// </summary>
		public string GetDetailAggregate()
		{
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			try
			{
				// Returns the string from obj.GetTrackData as it stands.
				return obj.GetTrackData();
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		
		/// <summary>
		/// Cancels the outstanding request.
		/// </summary>
		public void Interrupt()
		{
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			try
			{
				// Like the other methods, this passes the license check first, so Interrupt can
				// throw a license exception before it reaches the engine.
				obj.ClearInterrupt();
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		
		/// <summary>
		/// Resets the component.
		/// </summary>
		public void Reset()
		{
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			try
			{
				// Resets engine state only; rtk and rtk_pass are left alone, so licensing is not
				// checked again after a reset.
				obj.ResetState();
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		
		/// <summary>
		/// Sends a sale request.
		/// </summary>
		public void Sale()
		{
			if (!rtk_pass) {
                PaymentGateway.LicenseHelper.ValidateRuntimeKey(26, typeof(Fdmsomahaecommerce), rtk);
				rtk_pass = true;
			}
			try
			{
				// Delegates to obj.GetCashierId with the same wrapping; any value it returns is
				// discarded.
				obj.GetCashierId();
			}
			catch (PaymentGateway.EngineException wex)
			{
				throw new InPayDirectFdmsomahaecommerceException(wex);
			}
		}					
		

	}

}
