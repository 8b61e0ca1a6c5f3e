/*
 * Wraps a PaymentGateway.FdmsSettlement engine in a designer-friendly component for sending a
 * settlement of detail records to the Datawire/FDMS service. The constructor creates the engine,
 * loads its starting settings and then runs one of several license checks. Config, Interrupt,
 * Reset and SendSettlement each repeat a runtime-key check until one passes, then forward to the
 * engine. Properties are thin get/set pairs over the engine that turn its EngineException into
 * InPayDirect exceptions. The public Fire methods raise the six events: they build event
 * arguments, optionally marshal the handler onto the InvokeThrough control's thread and wait for
 * it, and route handler failures to OnError and to the engine.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Windows.Forms;
	using System.Threading;
	using PaymentGateway;
	using System.ComponentModel;
	using Microsoft.Win32;

	[LicenseProvider(typeof(nsoftware.InPayDirect.FdmssettleExtraValues))]
	[System.ComponentModel.DefaultEvent("OnStatus")]
	public class Fdmssettle : System.ComponentModel.Component, PaymentGateway.ISettlementComponent, PaymentGateway.IConfigurable {
		/// <summary>
		/// Engine behind the settlement properties and methods; built in the constructor with this
		/// component and syncObj, and disposed by MyDispose.
		/// </summary>
		private PaymentGateway.FdmsSettlement obj = null;
		/// <summary>
		/// Lock object handed to the engine at construction; the Fire methods hold it while waiting
		/// for a marshalled handler to finish.
		/// </summary>
		private Object syncObj = null;
		/// <summary>
		/// Runtime key checked by ValidateRuntimeKey; it starts empty, is replaced only by a
		/// non-null constructor argument or a non-empty RuntimeLicense value, and becomes null when
		/// RuntimeLicense is set to "-".
		/// </summary>
		private string rtk = "";
		/// <summary>
		/// True once a license check has passed; while false, Config, Interrupt, Reset and
		/// SendSettlement each validate rtk before doing work. Only the first two constructor
		/// branches set it, so the HTTP-context and LicenseManager branches leave the key check to
		/// the first method call.
		/// </summary>
		private bool rtk_pass = false;

		// License handling
		private System.ComponentModel.License lob = null;		private static object httpCtx = null;		private static object GetHttpContextBase()
		{
      // Always null here, so GetHttpContext yields null unless httpCtx is non-null.
      return null;
		}

    private static object GetHttpContext()
		{
			try {
        // Prefers the cached httpCtx; any exception while fetching is swallowed and treated as no
        // context, which sends the constructor to the plain LicenseManager.Validate branch.
        return httpCtx != null ? httpCtx : GetHttpContextBase();
      } catch {
        return null;
      }
		}
		/// <summary>
		/// Key passed to LicenseManager.LockContext and UnlockContext; the same object must be used
		/// for both calls, and because it is static it is shared by every instance.
		/// </summary>
		private static readonly object licenseManagerLock = new object();

		/// <summary>
		/// No container and no runtime key, so licensing falls to the verified-license check, the
		/// HTTP-context branch or LicenseManager.
		/// </summary>
		public Fdmssettle() : this(null, null)
    {
    }

    /// <summary>
    /// A non-null key, even an empty one, makes the constructor validate it as a runtime key.
    /// </summary>
    public Fdmssettle(string rtk) : this(null, rtk)
    {
    }

    public Fdmssettle(System.ComponentModel.IContainer container) : this(container, null)
    {
    }

    /// <summary>
    /// Every other constructor chains here with null for the missing arguments; a null rtk means no
    /// runtime key was supplied, while an empty string still counts as supplied and is validated.
    /// </summary>
    public Fdmssettle(System.ComponentModel.IContainer container, string rtk)
    {
			// Registering with the container makes the container's Dispose also dispose this
			// component.
			if (container != null) {
				container.Add(this);
			}
try {
				syncObj = new Object();
				// The engine receives this component and the same syncObj the Fire methods lock
				// on.
				obj = new PaymentGateway.FdmsSettlement(this, syncObj);

				// Starting engine settings, applied in order; if any setter throws EngineException
				// the rest are skipped and the exception is swallowed, so construction goes on
				// with only part of them applied.
				obj.SetAppId("");
				obj.IndexOfRequestToken("");
				((PaymentGateway.IMerchantSettings)obj).SetDeviceId("");
				obj.SetPlatform((int) 0);
				((PaymentGateway.FdmsTransaction)obj).SetIndustryType((int) 1);
				((PaymentGateway.IMerchantSettings)obj).SetMerchantNumber("");
				obj.FormatMerchantField("");
				obj.SetTerminalId("");
				// 30 and the URL set next equal the DefaultValue attributes of Timeout and URL, so
				// a designer treats them as unchanged and does not serialize them.
				obj.SetTimeout((int) 30);
				obj.SetUrl("https://staging1.datawire.net/sd/");
			} catch (PaymentGateway.EngineException) {
			}

			// Four license paths, tried in order: an engine-wide verified license; an explicit
			// runtime key; a runtime-mode HTTP context validated under a temporary
			// RuntimeLicenseContext; otherwise LicenseManager.Validate, which throws
			// LicenseException when no valid license is found.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			} else
			if (rtk != null) {
				this.rtk = rtk;
				// If this throws, rtk_pass stays false and the exception leaves the constructor;
				// the same code 22 is passed in every ValidateRuntimeKey and GetRuntimeKey call in
				// this class.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(22, typeof(Fdmssettle), rtk);
				rtk_pass = true;
			} else if (GetHttpContext() != null &&
        (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
        // LicenseManager.CurrentContext is process-wide, so locking on the LicenseManager type
        // keeps two threads from interleaving their swaps and restoring each other's context.
        lock (typeof(LicenseManager)) {
          LicenseContext oldCtx = LicenseManager.CurrentContext;
          try {
            try {
              // Validation runs against the engine's RuntimeLicenseContext; LockContext then stops
              // other code from replacing CurrentContext until UnlockContext is called with the
              // same key.
              LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
              LicenseManager.LockContext(licenseManagerLock);
              // The result is discarded and any failure swallowed, so this path stores no lob and
              // leaves rtk_pass false; the runtime key is checked later on the first method call.
              LicenseManager.Validate(typeof(Fdmssettle), this);
            }
            catch (Exception) {
            }
					} finally {
            // Unlocking has to come before restoring, because assigning CurrentContext while it is
            // locked throws InvalidOperationException.
            LicenseManager.UnlockContext(licenseManagerLock);
            LicenseManager.CurrentContext = oldCtx;
          }
        }
			} else {
				// The returned license is kept so MyDispose can dispose it with the component.
				lob = LicenseManager.Validate(typeof(Fdmssettle), this);
			}
		}

		/// <summary>
		/// Frees the stored license and the engine; Dispose(bool) calls it whatever the disposing
		/// flag is, so both the explicit and the finalizer path reach it.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				((IDisposable) lob).Dispose();
				// Clearing lob stops a repeated Dispose from disposing the license twice.
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		#region Runtime License
		[Browsable(false)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string RuntimeLicense {
			// Returns the cached key when it is non-empty; otherwise asks LicenseHelper for one
			// and caches it, returning "" if that throws or yields null.
			get {
				if (rtk != null && rtk.Length > 0) return rtk;
				try {
					int rtkSize = 0;
					rtk = LicenseHelper.GetRuntimeKey(22, typeof(Fdmssettle), ref rtkSize);
				} catch (Exception) {}
				return rtk != null ? rtk : "";
			}
			set {
				// Null and empty values are ignored, so they never clear the key. "-" is
				// non-empty, so this line stores it and the next replaces it with null; the getter
				// then asks GetRuntimeKey again.
				if (value != null && value.Length > 0) rtk = value;
				if (value == "-") rtk = null;
			}
		}
		#endregion
		/// <summary>
		///  Dispose the component.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The finally block makes sure base.Dispose runs, which removes the component from its
			// container, even when disposing the license or the engine throws.
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}

		[DefaultValue("Direct Payment Integrator V6 - www.paymentcomponents.example")]
		[System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutFdmssettleTypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string About {
			// Constant text; the empty setter lets the property grid and designer assign it with
			// no effect.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set { }
		}

		// Connected Event.
		public delegate void OnConnectedHandler(object sender, FdmssettleConnectedEventArgs e);
		#region OnConnected

		/// <summary>
		/// Fired immediately after a connection completes (or fails).
		/// </summary>
		[System.ComponentModel.Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected
	 {
		 // Synchronized accessors lock the component instance, so concurrent subscribe and
		 // unsubscribe calls cannot lose a delegate; every event below uses the same pattern, and
		 // the Fire methods read the backing fields without that lock.
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onConnectedHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onConnectedHandler -= value;}
	 }
/// <summary>
/// Backing delegate read by FireConnected; null while no handler is attached.
/// </summary>
Fdmssettle.OnConnectedHandler onConnectedHandler;

		#endregion

		// Disconnected Event.
		public delegate void OnDisconnectedHandler(object sender, FdmssettleDisconnectedEventArgs e);
		#region OnDisconnected

		/// <summary>
		/// Fired when a connection is closed.
		/// </summary>
		[System.ComponentModel.Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected
	 {
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onDisconnectedHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onDisconnectedHandler -= value;}
	 }
Fdmssettle.OnDisconnectedHandler onDisconnectedHandler;

		#endregion

		// Error Event.
		public delegate void OnErrorHandler(object sender, FdmssettleErrorEventArgs e);
		#region OnError

		/// <summary>
		/// Information about errors during data delivery.
		/// </summary>
		[System.ComponentModel.Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError
	 {
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onErrorHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onErrorHandler -= value;}
	 }
Fdmssettle.OnErrorHandler onErrorHandler;

		#endregion

		// SSLServerAuthentication Event.
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmssettleSSLServerAuthenticationEventArgs e);
		#region OnSSLServerAuthentication

		/// <summary>
		/// Fired after the server presents its certificate to the client.
		/// </summary>
		[System.ComponentModel.Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication
	 {
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onSSLServerAuthenticationHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onSSLServerAuthenticationHandler -= value;}
	 }
Fdmssettle.OnSSLServerAuthenticationHandler onSSLServerAuthenticationHandler;

		#endregion

		// SSLStatus Event.
		public delegate void OnSSLStatusHandler(object sender, FdmssettleSSLStatusEventArgs e);
		#region OnSSLStatus

		/// <summary>
		/// Shows the progress of the secure connection.
		/// </summary>
		[System.ComponentModel.Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus
	 {
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onSSLStatusHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onSSLStatusHandler -= value;}
	 }
Fdmssettle.OnSSLStatusHandler onSSLStatusHandler;

		#endregion

		// Status Event.
		public delegate void OnStatusHandler(object sender, FdmssettleStatusEventArgs e);
		#region OnStatus

		/// <summary>
		/// Shows the progress of the FDMS/Datawire connection.
		/// </summary>
		[System.ComponentModel.Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus
	 {
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 add {onStatusHandler += value;}
		 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		 remove {onStatusHandler -= value;}
	 }
Fdmssettle.OnStatusHandler onStatusHandler;

		#endregion
		
		/// <summary>
		/// Control used to marshal handlers; when it is null, or the raising thread already owns
		/// its handle, handlers run directly on the raising thread.
		/// </summary>
		private System.Windows.Forms.Control invoker = null;
		/// <summary>
		///  If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		#region InvokeThrough
		[Browsable(true)]
		[DefaultValue(null)]
		[System.ComponentModel.Description("If set to a valid Control, all event calls are synchronized through it.")]
		public System.Windows.Forms.Control InvokeThrough {
			get {
				return invoker;
			}
			set {
				invoker = value;
			}
		}

		#endregion


		[System.ComponentModel.Description("Gets or sets an object that can be used to synchronize access to this component.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Object SyncRoot {
			get {
				// Reads and writes go straight to the engine, so this component keeps no copy of
				// the sync root.
				return ((PaymentGateway.IEngineAccess) obj).GetSyncRoot();
			}
			set {
				obj.SetSyncRoot(value);
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, String description) {
			// With no handler, no event arguments are built and the engine is not asked for its
			// charset.
			if(onConnectedHandler != null) {
				FdmssettleConnectedEventArgs e = new FdmssettleConnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try {
					// InvokeRequired is true only when the caller is not on the control's thread;
					// the handler is then posted with BeginInvoke and this thread waits for it, so
					// the event stays synchronous for its caller.
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onConnectedHandler, new object[]{this,e});
							// Polls in 10 ms steps through ThreadWaiter.Wait on syncObj until the
							// control's thread has run the handler.
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							// EndInvoke rethrows an exception the handler threw on the control's
							// thread, so it reaches the catch below just as a direct call would.
							invoker.EndInvoke(iar);
						}
					}
					else
						onConnectedHandler(this, e);
				}
				catch (Exception err)
				{
					// A failing handler becomes an EngineException with code -1 and a prefixed
					// message; a handler throwing "boom" gives "External application error: boom".
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					// OnError is raised directly on the current thread, not through InvokeThrough,
					// before the engine is told through ReportError.
					if(onErrorHandler!=null){
						FdmssettleErrorEventArgs err_args = new FdmssettleErrorEventArgs();
						err_args._ErrorCode =_ge.GetCode();
						err_args._Description = _ge.GetDescription();
						onErrorHandler(this, err_args);
					}
					obj.ReportError(_ge);
				}
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, String description) {
			// Same flow as FireConnected, carrying the disconnect status code and description.
			if(onDisconnectedHandler != null) {
				FdmssettleDisconnectedEventArgs e = new FdmssettleDisconnectedEventArgs();
				e.Charset = obj.GetCharset();
				e._StatusCode = statusCode;
				e._Description = description;
				try {
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onDisconnectedHandler, new object[]{this,e});
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(iar);
						}
					}
					else
						onDisconnectedHandler(this, e);
				}
				catch (Exception err)
				{
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					if(onErrorHandler!=null){
						FdmssettleErrorEventArgs err_args = new FdmssettleErrorEventArgs();
						err_args._ErrorCode =_ge.GetCode();
						err_args._Description = _ge.GetDescription();
						onErrorHandler(this, err_args);
					}
					obj.ReportError(_ge);
				}
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, String description) {
			if(onErrorHandler != null) {
				FdmssettleErrorEventArgs e = new FdmssettleErrorEventArgs();
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;
				try {
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onErrorHandler, new object[]{this,e});
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(iar);
						}
					}
					else
						onErrorHandler(this, e);
				}
				catch (Exception err)
				{
					// A failing OnError handler is only reported to the engine and never fed back
					// into OnError, so it cannot re-enter itself.
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					obj.ReportError(_ge);
				}
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, String certSubject, String certIssuer, String status, bool[] accept) {
			if(onSSLServerAuthenticationHandler != null) {
				FdmssettleSSLServerAuthenticationEventArgs e = new FdmssettleSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// accept is a one-element in/out array: its incoming value seeds e.Accept, and a
				// handler may change it.
				e._Accept = accept[0];
				try {
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onSSLServerAuthenticationHandler, new object[]{this,e});
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(iar);
						}
					}
					else
						onSSLServerAuthenticationHandler(this, e);
				}
				catch (Exception err)
				{
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					if(onErrorHandler!=null){
						FdmssettleErrorEventArgs err_args = new FdmssettleErrorEventArgs();
						err_args._ErrorCode =_ge.GetCode();
						err_args._Description = _ge.GetDescription();
						onErrorHandler(this, err_args);
					}
					obj.ReportError(_ge);
				}
				// Copied back after the try, so the caller sees the handler's choice even when the
				// handler threw; with accept = {false} and a handler that sets Accept to true,
				// accept[0] ends up true.
				accept[0] = e._Accept;
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(String message) {
			// Handlers get only the message text; marshalling and error routing match
			// FireConnected.
			if(onSSLStatusHandler != null) {
				FdmssettleSSLStatusEventArgs e = new FdmssettleSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onSSLStatusHandler, new object[]{this,e});
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(iar);
						}
					}
					else
						onSSLStatusHandler(this, e);
				}
				catch (Exception err)
				{
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					if(onErrorHandler!=null){
						FdmssettleErrorEventArgs err_args = new FdmssettleErrorEventArgs();
						err_args._ErrorCode =_ge.GetCode();
						err_args._Description = _ge.GetDescription();
						onErrorHandler(this, err_args);
					}
					obj.ReportError(_ge);
				}
			}
		}

		/// <summary>
		/// This method is required for the component to call events synchronously through the specified
		/// control (set using InvokeThrough).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(String message) {
			// OnStatus is the component's DefaultEvent, so a designer attaches to it on
			// double-click; the flow matches FireConnected.
			if(onStatusHandler != null) {
				FdmssettleStatusEventArgs e = new FdmssettleStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;
				try {
					if(invoker!=null && invoker.InvokeRequired) {
						lock(syncObj) {
							IAsyncResult iar = invoker.BeginInvoke(onStatusHandler, new object[]{this,e});
							while(!(iar.IsCompleted))
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							invoker.EndInvoke(iar);
						}
					}
					else
						onStatusHandler(this, e);
				}
				catch (Exception err)
				{
					PaymentGateway.EngineException _ge = new PaymentGateway.EngineException(err, -1, "External application error: " + err.Message);
					if(onErrorHandler!=null){
						FdmssettleErrorEventArgs err_args = new FdmssettleErrorEventArgs();
						err_args._ErrorCode =_ge.GetCode();
						err_args._Description = _ge.GetDescription();
						onErrorHandler(this, err_args);
					}
					obj.ReportError(_ge);
				}
			}
		}


		
		#region DetailRecords Property (Fdmssettle Component)

		/// <summary>
		/// Collection of detail records to send in the settlement.
		/// </summary>
	  [Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("FDMSSettle")]
		[Description("Collection of detail records to send in the settlement.")]
    public FDMSRecordTypeList DetailRecords {
			get {
				try {
					// Builds a new wrapper over the engine's records on every read, so two reads
					// return distinct list objects; there is no setter. Engine failures surface
					// here as InPayDirectException.
					return new FDMSRecordTypeList(this.obj.GetDetailRecords(), false);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectException(ibe);
				}
			}
		}
		#endregion

		
		#region Proxy Property (Fdmssettle Component)

		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
	  [Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("FDMSSettle")]
		[Description("A set of properties related to proxy access.")]
    public Proxy Proxy {
			get {
				try {
					PaymentGateway.ProxyData ret = this.obj.GetProxy();
					// A null engine proxy reads as null; otherwise each read wraps it in a new
					// Proxy.
					return ret == null ? null : new Proxy(ret);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					// Null clears the engine proxy; a non-null Proxy reaches the engine as its
					// unwrapped data.
					this.obj.SetProxy((value == null) ? null : value.Unwrap());
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		
		#region ShouldSerialize/Reset Proxy Property (Fdmssettle Component)

    [EditorBrowsable(EditorBrowsableState.Never)] 
		private bool ShouldSerializeProxy() {
      // Designers persist Proxy only when it is non-null; this reads the getter, so an engine
      // failure raises InPayDirectFdmssettleException during serialization.
      return this.Proxy != null;
    }
    #endregion


		#endregion
		
		#region Response Property (Fdmssettle Component)

		/// <summary>
		/// Contains the response to the settlement.
		/// </summary>
	  [Browsable(true)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("FDMSSettle")]
		[Description("Contains the response to the settlement.")]
    public FDMSSettleResponse Response {
			get {
				try {
					PaymentGateway.SettlementResponseData ret = this.obj.BuildRequest();
					return ret == null ? null : new FDMSSettleResponse(ret);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		
		#region ShouldSerialize/Reset Response Property (Fdmssettle Component)

    [EditorBrowsable(EditorBrowsableState.Never)] 
		private bool ShouldSerializeResponse() {
      // Response is read-only output, so designers never persist it.
      return false;
    }
    #endregion


		#endregion
		
		#region SSLAcceptServerCert Property (Fdmssettle Component)

		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
	  [Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("FDMSSettle")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
    public Certificate SSLAcceptServerCert {
			get {
				try {
					PaymentGateway.CertificateData ret = this.obj.GetSSLAcceptServerCert();
					// Null engine data reads as null; each non-null read gets a new Certificate
					// wrapper.
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					// Assigning null passes null to the engine, removing any certificate set
					// before.
					this.obj.SetSSLAcceptServerCert((value == null) ? null : value.Unwrap());
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		
		#region ShouldSerialize/Reset SSLAcceptServerCert Property (Fdmssettle Component)

    [EditorBrowsable(EditorBrowsableState.Never)] 
		private bool ShouldSerializeSSLAcceptServerCert() {
      // Persisted only while a certificate is set; it goes through the getter, so engine errors
      // propagate here.
      return SSLAcceptServerCert != null;
    }
    #endregion


		#endregion
		
		#region SSLCert Property (Fdmssettle Component)

		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
	  [Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("FDMSSettle")]
		[Description("The certificate to be used during SSL negotiation.")]
    public Certificate SSLCert {
			get {
				try {
					PaymentGateway.CertificateData ret = this.obj.GetSSLCert();
					// Same wrapping as SSLAcceptServerCert: null stays null, otherwise a new
					// Certificate per read.
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.SetSSLCert((value == null) ? null : value.Unwrap());
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		
		#region ShouldSerialize/Reset SSLCert Property (Fdmssettle Component)

    [EditorBrowsable(EditorBrowsableState.Never)] 
		private bool ShouldSerializeSSLCert() {
      return SSLCert != null;
    }
    #endregion


		#endregion
		
		#region SSLServerCert Property (Fdmssettle Component)

		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
	  [Browsable(true)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("FDMSSettle")]
		[Description("The server certificate for the last established connection.")]
    public Certificate SSLServerCert {
			get {
				try {
					PaymentGateway.CertificateData ret = this.obj.GetSSLServerCert();
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		
		#region ShouldSerialize/Reset SSLServerCert Property (Fdmssettle Component)

    [EditorBrowsable(EditorBrowsableState.Never)] 
		private bool ShouldSerializeSSLServerCert() {
      // Only reports the last connection's certificate, so designers never persist it.
      return false;
    }
    #endregion


		#endregion
		
		#region ApplicationId Property (Fdmssettle Component)

		/// <summary>
		/// Identifies the merchant application to the Datawire System.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("YOUR_APPLICATION_ID")]
		[Category("FDMSSettle")]
		[Description("Identifies the merchant application to the Datawire System.")]
    public string ApplicationId {
			get {
				try {
					// Read through the IMerchantSettings view of the engine and written through
					// the engine directly.
					return ((PaymentGateway.IMerchantSettings)this.obj).GetAppId();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.SetAppId(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region BatchSequenceNumber Property (Fdmssettle Component)

		/// <summary>
		/// Starting sequence number for the transactions in this batch.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[Description("Starting sequence number for the transactions in this batch.")]
    public string BatchSequenceNumber {
			get {
				try {
					return this.obj.GetRequestBuffer();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.IndexOfRequestToken(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region DatawireId Property (Fdmssettle Component)

		/// <summary>
		/// Identifies the merchant to the Datawire System.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[Description("Identifies the merchant to the Datawire System.")]
    public string DatawireId {
			get {
				try {
					return this.obj.GetDeviceId();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					((PaymentGateway.IMerchantSettings)this.obj).SetDeviceId(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region FDMSPlatform Property (Fdmssettle Component)

		/// <summary>
		/// Specifies the FDMS platform that the transactions will be processed on.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue(FdmssettleFDMSPlatforms.fpNorth)]
		[Category("FDMSSettle")]
		[Description("Specifies the FDMS platform that the transactions will be processed on.")]
		#region FDMSPlatformOptions
		public FdmssettleFDMSPlatforms FDMSPlatform {
			get {
				try {
					// The cast does not check the range, so an engine value with no matching
					// FdmssettleFDMSPlatforms member comes back as an undefined enum value.
					return (FdmssettleFDMSPlatforms) this.obj.GetPlatform();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					// The enum goes to the engine as its int value; no range check happens here.
					this.obj.SetPlatform((int)value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}

		#endregion
		#endregion
		
		#region IndustryType Property (Fdmssettle Component)

		/// <summary>
		/// Code which indicates the industry the merchant is engaged in.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue(FdmssettleIndustryTypes.fitRetail)]
		[Category("FDMSSettle")]
		[Description("Code which indicates the industry the merchant is engaged in.")]
		#region IndustryTypeOptions
		public FdmssettleIndustryTypes IndustryType {
			get {
				try {
					// As with FDMSPlatform, the int is cast without a range check.
					return (FdmssettleIndustryTypes) this.obj.GetIndustryType();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					((PaymentGateway.FdmsTransaction)this.obj).SetIndustryType((int)value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}

		#endregion
		#endregion
		
		#region MerchantNumber Property (Fdmssettle Component)

		/// <summary>
		/// A unique number used to identify the merchant within the FDMS and Datawire systems.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[Description("A unique number used to identify the merchant within the FDMS and Datawire systems.")]
    public string MerchantNumber {
			get {
				try {
					return ((PaymentGateway.IMerchantSettings)this.obj).GetMerchantNumber();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					((PaymentGateway.IMerchantSettings)this.obj).SetMerchantNumber(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region MerchantServiceNumber Property (Fdmssettle Component)

		/// <summary>
		/// Merchant's customer service phone number.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[Description("Merchant's customer service phone number.")]
    public string MerchantServiceNumber {
			get {
				try {
					return this.obj.GetTerminalId();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.FormatMerchantField(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region MerchantTerminalNumber Property (Fdmssettle Component)

		/// <summary>
		/// Used to identify a unique terminal within a merchant location.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("")]
		[Category("FDMSSettle")]
		[Description("Used to identify a unique terminal within a merchant location.")]
    public string MerchantTerminalNumber {
			get {
				try {
					return this.obj.GetTerminalId();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.SetTerminalId(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region Timeout Property (Fdmssettle Component)

		/// <summary>
		/// A timeout for the component. The default value is 30.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue(30)]
		[Category("FDMSSettle")]
		[Description("A timeout for the component.")]
    public int Timeout {
			get {
				try {
					return ((PaymentGateway.ITimeoutSettings)this.obj).D();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.SetTimeout(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		
		#region URL Property (Fdmssettle Component)

		/// <summary>
		/// Location of the Datawire server to which transactions are sent.
		/// </summary>
	  [Browsable(true)]
		[DefaultValue("https://staging1.datawire.net/sd/")]
		[Category("FDMSSettle")]
		[Description("Location of the Datawire server to which transactions are sent.")]
    public string URL {
			get {
				try {
					return this.obj.GetUrl();
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
			set {
				try {
					this.obj.SetUrl(value);
				}
				catch(PaymentGateway.EngineException  ibe) {
					throw new InPayDirectFdmssettleException(ibe);
				}
			}
		}
		#endregion
		

		#region Config Method (Fdmssettle Component)

		/// <summary>
		/// Sets or retrieves a configuration setting.
		/// </summary>
		public String Config(String configurationString) {
			// After a construction path that did not set rtk_pass, the first call validates rtk
			// here; if that throws, rtk_pass stays false and the next call tries again. Once it is
			// true, this instance never checks again.
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(22, typeof(Fdmssettle), rtk);
				rtk_pass = true;
			}
			// "NodeID" is answered locally without the engine; string == is an exact,
			// case-sensitive comparison, so "nodeid" goes to the engine.
			if (configurationString == "NodeID") {
				return ConfigDefaults.GetNodeId();
			}
			try {
				// The engine handles every other configuration string and returns its result.
				return ((PaymentGateway.IEngineAccess)this.obj).Config(configurationString);
			}
			catch(PaymentGateway.EngineException  ibe) {
				throw new InPayDirectFdmssettleException(ibe);
			}
		}
		#endregion

		#region Interrupt Method (Fdmssettle Component)

		/// <summary>
		/// Interrupt the current method.
		/// </summary>
		public void Interrupt() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(22, typeof(Fdmssettle), rtk);
				rtk_pass = true;
			}
			try {
				// Same license gate as Config, then the engine's own Interrupt.
				this.obj.Interrupt();
			}
			catch(PaymentGateway.EngineException  ibe) {
				throw new InPayDirectFdmssettleException(ibe);
			}
		}
		#endregion

		#region Reset Method (Fdmssettle Component)

		/// <summary>
		/// Reset the component to its initial state.
		/// </summary>
		public void Reset() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(22, typeof(Fdmssettle), rtk);
				rtk_pass = true;
			}
			try {
				// Only the engine state is reset; InvokeThrough, event handlers and rtk are held
				// by this component and stay as they are.
				this.obj.ResetState();
			}
			catch(PaymentGateway.EngineException  ibe) {
				throw new InPayDirectFdmssettleException(ibe);
			}
		}
		#endregion

		#region SendSettlement Method (Fdmssettle Component)

		/// <summary>
		/// Performs the settlement with The Datawire System or FDMS.
		/// </summary>
		public void SendSettlement() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(22, typeof(Fdmssettle), rtk);
				rtk_pass = true;
			}
			try {
				// Runs the engine's SettleDetails; any event raised meanwhile reaches handlers
				// only through the Fire methods above, marshalled when InvokeThrough is set.
				this.obj.SettleDetails();
			}
			catch(PaymentGateway.EngineException  ibe) {
				throw new InPayDirectFdmssettleException(ibe);
			}
		}
		#endregion


  }
}
