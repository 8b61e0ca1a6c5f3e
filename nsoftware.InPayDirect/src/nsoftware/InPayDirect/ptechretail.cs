using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	/// <summary>
	///    The <c> Ptechretail</c> component is a Direct Payment Integrator interface to PaymenTech's payment processing system NetConnect.
	/// </summary>
	/// <remarks>
	///    The <c>Ptechretail</c> component is a Direct Payment Integrator (DPI) component designed for retail point-of-sale interaction. It can
	///    be used to send any supported credit, debit (in the USA only), gift card, retail credit card (in the USA only) or EBT transaction to
	///    PaymenTech via an SSL connection to NetConnect.  PaymenTech returns an authorization code which can then be used to further
	///    interact with PaymenTech NetConnect.
	///    
  ///  You can perform the following types of transactions:
  /// <list type="number">
	/// <item>   <c>Sale</c>  -- Authorize and in turn capture an approved authorization.
	/// </item>
	/// <item>   <c>AuthOnly</c>  -- Authorizes only.
	/// </item>
	/// <item>   <c>Capture</c>  -- After an authorization, this transaction captures the funds on the account.
	/// </item>
	/// <item>   <c>Credit</c>  -- Most often used for return of goods, this transaction deposits funds on the account.
	/// </item>
	/// <item>   <c>VoidTransaction</c>  -- Void an existing authorization.
	/// </item>
	/// <item>   <c>GetDetailAggregate</c> -- Produces a report on transactions. Can be useful to request batch summary.
  /// </item>
  /// </list>
   /// </remarks>
	[DefaultEvent("OnSSLStatus")]
	[LicenseProvider(typeof(PtechretailExtraValues))]
	public class Ptechretail : Component, IEngineHost, IConfigurable {
		/// <summary>
		/// Engine that holds every setting and performs each request; every property and method
		/// below delegates to it.
		/// </summary>
		private PtRetailSettlement obj;
		/// <summary>
		/// Shared lock handed to the engine and held while an event is marshalled through
		/// InvokeThrough.
		/// </summary>
		private object syncObj;
		private OnDataPacketInHandler onDataPacketIn;
		private OnDataPacketOutHandler onDataPacketOut;
		private OnErrorHandler onError;
		private OnSSLServerAuthenticationHandler onSSLServerAuthentication;
		private OnSSLStatusHandler onSSLStatus;
		/// <summary>
		/// When set, events are raised on this control's thread instead of the calling thread.
		/// </summary>
		private Control invoker;

		#region Runtime Key
		/// <summary>
		/// Private token passed to LicenseManager.LockContext so only this class can unlock the
		/// context it swapped in.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		/// <summary>
		/// Stays null here, so GetHttpContext falls back to GetHttpContextBase, which also returns
		/// null.
		/// </summary>
		private static object httpCtx = null;
		/// <summary>
		/// Runtime key given to the constructor or RuntimeLicense; null means none has been
		/// supplied yet.
		/// </summary>
		private string rtk;
		/// <summary>
		/// Licence from LicenseManager.Validate, held so MyDispose can release it.
		/// </summary>
		private License lob = null;

		private static object GetHttpContextBase() {
return null;
		}

		/// <summary>
		/// Any exception while looking up the context is treated as "no context", so licensing
		/// takes the LicenseManager path.
		/// </summary>
		private static object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			} catch { 
				return null;
			}
		}
		#endregion

		#region Constructor / Destructor
		public Ptechretail() : this((IContainer)null, null) {}
		public Ptechretail(String rtk) : this((IContainer)null, rtk) {}
		public Ptechretail(IContainer container) : this(container, null) {}
		/// <summary>
		/// Set once licensing has passed; every public method checks it and validates the key
		/// lazily if it is still false.
		/// </summary>
		private bool rtk_pass = false;
		/// <summary>
		/// Attaches to the container first so the container disposes the component even if a later
		/// step throws.
		/// </summary>
		public Ptechretail(IContainer container, String rtk) {
			if (container != null) container.Add(this);
			// Puts the engine into a known default state. An EngineException from any setter is
			// swallowed, so construction still completes with the defaults applied up to that
			// point.
			try {
				syncObj = new object();
				obj = new PtRetailSettlement(this, syncObj);
				obj.SetChainCode("");
				obj.SetAmount("");
				obj.SetPostalCode("");
				obj.SetDuplicateIndicator(0);
				obj.SetGratuity("");
				obj.SetIndustryType(0);
				obj.SetCustomerName("");
				obj.SetMerchantNumber("");
				obj.SetPassword("");
				obj.SetPinCapability(0);
				obj.SetRecordNumber("");
				obj.SetSequenceNumber(0);
				// Must match the DefaultValue on Server so the designer does not serialize an
				// unchanged URL.
				obj.SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
				obj.SetSettlementDate("");
				obj.SetTerminalNumber("");
				// Seconds; must match the DefaultValue(60) on Timeout for the same reason.
				obj.SetTimeout(60);
				obj.SetTransactionAmount("");
				obj.SetUserId("");
			} catch (EngineException) {
			}
			// Design mode skips all licence checks so the component can be placed on a form
			// without a key.
			if (IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			} else if (rtk != null) {
				this.rtk = rtk;
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			} else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				// Locks on the LicenseManager type because CurrentContext is process-wide; two
				// threads swapping it at once would restore the wrong context.
				lock (typeof(LicenseManager)) {
					// Saved so the finally block can put the caller's context back.
					LicenseContext licenseContext = LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new RuntimeLicenseContext();
						// LockContext stops other code from replacing the context while Validate
						// runs.
						LicenseManager.LockContext(licenseManagerLock);
						// Any failure here is swallowed, so this path never sets rtk_pass; the
						// methods then validate the key lazily.
						LicenseManager.Validate(typeof(Ptechretail), this);
					} catch (Exception) {
					} finally {
						// Unlock before restoring, because a locked context cannot be replaced
						// except by the lock owner.
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = licenseContext;
					}
				}
			} else lob = LicenseManager.Validate(typeof(Ptechretail), this);
		}

		/// <summary>
		/// Releases the licence first, then the engine. Nulling lob makes a second Dispose call
		/// skip the licence.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null)
				((IDisposable)obj).Dispose();
		}
		/// 
		/// Runtime key given to this component when purchased.
		/// 
		///  The run-time key is a string value that you receive when you purchase the component.
		[Browsable(false)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("PTechRetail")]
		[Description("Runtime license key (derived automatically from the development license).")]
		public String RuntimeLicense {
			get {
				// A non-empty cached key is returned without asking LicenseHelper again.
				if (rtk != null && rtk.Length > 0) 
					return rtk;

				// Derives the key from the development licence and caches it in rtk. Failures are
				// ignored and the getter returns "".
				try {
					int nump = 0;
					// nump is required by the call's signature; its output is not used.
					rtk = LicenseHelper.GetRuntimeKey(58, typeof(Ptechretail), ref nump);
				} catch (Exception) {}
				return rtk == null ? "" : rtk;
			}
			// Null or empty values are ignored and leave the current key in place.
			set {
				if (value != null && value.Length > 0) 
					rtk = value;
				// "-" is the one value that clears the key: the first check stores it, then this
				// one resets rtk to null.
				if (value == "-") 
					rtk = null;
			}
		}
	
		/// <summary>
		/// The finally block runs base.Dispose even when releasing the licence or the engine
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			} finally {
				base.Dispose(disposing);
			}
		}
		#endregion

		#region About
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutPtechretailTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example")]
		[Description("Information about the component. Click to visit the product web page.")]
		public String About {
			// The setter is empty on purpose, so the designer can assign the property without
			// error; the value shown never changes.
			get { return "Direct Payment Integrator V6 [Build 6160]"; }
			set { }
		}
		#endregion

		#region Events
		#region DataPacketIn
		/// 
		/// Fired when receiving a data packet from the transaction server.
		/// 
  ///      The actual transaction response returned through NetConnect from the chosen provider / processor(s).  
		[Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn { 
			// Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
			// calls cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)] add { onDataPacketIn += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { onDataPacketIn -= value; } 
		}
		#endregion

		#region DataPacketOut
		/// 
		/// Fired when sending a data packet to the transaction server.
		/// 
  ///      The sent transaction request to PaymenTech NetConnect.  
		[Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut { 
			[MethodImpl(MethodImplOptions.Synchronized)] add { onDataPacketOut += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { onDataPacketOut -= value; } 
		}
		#endregion

		#region Error
		/// 
		/// Information about errors during data delivery.
		/// 
  ///   The <c>OnError</c> event is fired in case of exceptional conditions on the socket.  If the component raises this event,
  ///   the Reason argument will contain a value indicating the type of error which occurred.
  /// <para>
  ///   The <c>ErrorCode</c> argument will contain an \e errorcode that is specific to the type of error.  The following is a list of
  ///   valid error codes and their descriptions for this event.
  ///  
  /// </para><para>
  /// <list type="table">
  /// <listheader><term>Code</term><description>Description</description></listheader>
  /// <item><term>7</term><description>An unsupported SOCKS version was encountered.
  /// 			</description></item>
  /// <item><term>8</term><description>A SOCKS authentication method is required.
  /// 			</description></item>
  /// <item><term>9</term><description>The requested authentication method is not supported.
  /// 			</description></item>
  /// <item><term>10</term><description>An SSL error has occurred.
  /// 			</description></item>
  /// </list>
  /// 
  /// </para><?xml version="1.0" encoding="utf-8"?>
  /// <para><list type="table">
  /// <listheader><term>Code </term><description>Description </description></listheader>
  /// <item><term>201</term><description><para>No Order</para> </description></item>
  /// <item><term>202</term><description><para>Fail To Connect</para> </description></item>
  /// <item><term>203</term><description><para>Fail To Send Request Info</para> </description></item>
  /// <item><term>204</term><description><para>Fail To Receive Response</para> </description></item>
  /// <item><term>205</term><description><para>No Response on Response Object</para> </description></item>
  /// <item><term>206</term><description><para>Error Found on Request Info</para> </description></item>
  /// <item><term>207</term><description><para>Server Not Available</para> </description></item>
  /// <item><term>208</term><description><para>Connection Broken</para> </description></item>
  /// <item><term>209</term><description><para>Sending Timeout</para> </description></item>
  /// <item><term>210</term><description><para>Receiving Timeout</para> </description></item>
  /// <item><term>211</term><description><para>Integer Overflow</para> </description></item>
  /// <item><term>212</term><description><para>Device Error</para> </description></item>
  /// <item><term>213</term><description><para>EndOfReceipt But No Receipt</para> </description></item>
  /// <item><term>214</term><description><para>Conversion Error</para> </description></item>
  /// <item><term>215</term><description><para>Find Device Error</para> </description></item>
  /// </list></para>
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError { 
			[MethodImpl(MethodImplOptions.Synchronized)] add { onError += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { onError -= value; } 
		}
		#endregion

		#region SSLServerAuthentication
		/// 
		/// Fired after the server presents its certificate to the client.
		[Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication { 
			[MethodImpl(MethodImplOptions.Synchronized)] add { onSSLServerAuthentication += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { onSSLServerAuthentication -= value; } 
		}
		#endregion

		#region SSLStatus
		/// 
		/// Shows the progress of the secure connection.
		/// 
  ///      Shows the progress of the secure connection.  
		[Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus { 
			[MethodImpl(MethodImplOptions.Synchronized)] add { onSSLStatus += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { onSSLStatus -= value; } 
		}
		#endregion
		#endregion
	
		#region Properties


		#region InvokeThrough
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		public Control InvokeThrough {
			// No check that the control is valid; a control without a handle makes InvokeRequired
			// false, and events then run on the calling thread.
			get { return invoker; } 
			set { invoker = value; } 
		}
		#endregion

		#region SyncRoot
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public Object SyncRoot {
			// Read through the engine, so a value assigned through the setter replaces the lock
			// the engine uses.
			get { return ((IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}
		#endregion
		#endregion

		#region Methods

		#region Fire Events
		/// <summary>
		/// Called by the engine; hidden from IntelliSense because applications are not meant to
		/// call it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			// With no subscriber no event args are built and nothing is marshalled.
			if (onDataPacketIn == null) return;
			PtechretailDataPacketInEventArgs e = new PtechretailDataPacketInEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				// Marshals to the InvokeThrough control only when the caller is on another thread;
				// on the control's own thread the handler runs directly.
				if (invoker != null && invoker.InvokeRequired) {
				// Holds syncObj for the whole call so no other engine work under that lock runs
				// while the handler executes on the UI thread.
				lock (syncObj) {
					// BeginInvoke plus a polling wait is used instead of Invoke, so this thread
					// waits on syncObj in 10 ms steps instead of blocking outright.
					System.IAsyncResult ar = invoker.BeginInvoke(onDataPacketIn, new object[] {this,e});
					while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					// EndInvoke rethrows any exception the handler raised on the UI thread, so it
					// reaches the catch below like a direct call would.
					invoker.EndInvoke(ar);
				}
				} else onDataPacketIn(this,e);
			} catch(Exception ex) {
				EngineException icbe = new EngineException(ex, -1, "External application error: " + ex.Message);
				// OnError is called directly here, not through InvokeThrough, so it may run on the
				// worker thread.
				if (onError != null) {
					PtechretailErrorEventArgs oe = new PtechretailErrorEventArgs();
					oe._ErrorCode = icbe.GetCode();
					oe._Description = icbe.GetDescription();
					onError(this, oe);
				}
				// Reported to the engine after OnError, so the error is recorded even when no
				// OnError handler exists.
				obj.ReportError(icbe);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			// Same pattern as FireDataPacketIn: skip without subscribers, marshal when needed,
			// convert handler exceptions to code -1.
			if (onDataPacketOut == null) return;
			PtechretailDataPacketOutEventArgs e = new PtechretailDataPacketOutEventArgs();
			e.Charset = obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
				lock (syncObj) {
					System.IAsyncResult ar = invoker.BeginInvoke(onDataPacketOut, new object[] {this,e});
					while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ar);
				}
				} else onDataPacketOut(this,e);
			} catch(Exception ex) {
				EngineException icbe = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (onError != null) {
					PtechretailErrorEventArgs oe = new PtechretailErrorEventArgs();
					oe._ErrorCode = icbe.GetCode();
					oe._Description = icbe.GetDescription();
					onError(this, oe);
				}
				obj.ReportError(icbe);
			}
		}
		/// <summary>
		/// Raises OnError for engine errors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, String description) {
			// Returns early so no event args are built when nothing listens.
			if (onError == null) return;
			PtechretailErrorEventArgs e = new PtechretailErrorEventArgs();
			e.Charset = obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
				lock (syncObj) {
					System.IAsyncResult ar = invoker.BeginInvoke(onError, new object[] {this,e});
					while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ar);
				}
				} else onError(this,e);
			} catch(Exception ex) {
				EngineException icbe = new EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(icbe);
			}
		}
		/// <summary>
		/// accept is a one-element array so the handler's decision can be passed back to the engine
		/// by reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, String certSubject, String certIssuer, String status, bool[] accept) {
			if (onSSLServerAuthentication == null) return;
			PtechretailSSLServerAuthenticationEventArgs e = new PtechretailSSLServerAuthenticationEventArgs();
			e.Charset = obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			// Starts from the engine's own verdict; the handler may flip it.
			e._Accept = accept[0];
			try {
				if (invoker != null && invoker.InvokeRequired) {
				lock (syncObj) {
					System.IAsyncResult ar = invoker.BeginInvoke(onSSLServerAuthentication, new object[] {this,e});
					while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ar);
				}
				} else onSSLServerAuthentication(this,e);
			} catch(Exception ex) {
				EngineException icbe = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (onError != null) {
					PtechretailErrorEventArgs oe = new PtechretailErrorEventArgs();
					oe._ErrorCode = icbe.GetCode();
					oe._Description = icbe.GetDescription();
					onError(this, oe);
				}
				obj.ReportError(icbe);
			}
			// Copied back even when the handler threw, so any change it made to Accept before
			// throwing still applies.
			accept[0] = e._Accept;
		}
		/// <summary>
		/// Same marshalling and error handling as FireDataPacketIn, carrying one status message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(String message) {
			if (onSSLStatus == null) return;
			PtechretailSSLStatusEventArgs e = new PtechretailSSLStatusEventArgs();
			e.Charset = obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
				lock (syncObj) {
					System.IAsyncResult ar = invoker.BeginInvoke(onSSLStatus, new object[] {this,e});
					while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ar);
				}
				} else onSSLStatus(this,e);
			} catch(Exception ex) {
				EngineException icbe = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (onError != null) {
					PtechretailErrorEventArgs oe = new PtechretailErrorEventArgs();
					oe._ErrorCode = icbe.GetCode();
					oe._Description = icbe.GetDescription();
					onError(this, oe);
				}
				obj.ReportError(icbe);
			}
		}
		#endregion

		/// 
		/// Contains the customer's credit card information.
		/// 
  ///   Contains the customer's credit card information.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("PTechRetail")]
		[Description("Contains the customer's credit card information.")]
	    public CCCard Card {
	      // Returns a new wrapper on each read, so changing a returned CCCard does nothing until
	      // it is assigned back to Card.
	      get {
	        try {
	          CardData2 retval = obj.CardData();
	          return (retval == null ? null : new CCCard(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          // Null is passed through to clear the card; otherwise the wrapped engine data is
	          // set.
	          obj.SetCard((value == null ? null : value.Unwrap()));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    /// <summary>
	    /// Designer hook: the value is written to designer code only when it is non-null. Reading
	    /// Card here can throw the wrapped exception.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeCard()
	    {
	      return (Card == null ? false : true);
	    }
		/// 
		/// Supplies extra information for Commercial or Purchasing cards.
		/// 
  ///   Supplies extra information for Commercial or Purchasing cards.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("PTechRetail")]
		[Description("Supplies extra information for Commercial or Purchasing cards.")]
		[Browsable(true)]
	    public PTechLevel2 Level2Data {
	      // Like Card, each read builds a new PTechLevel2 wrapper; assign it back for changes to
	      // take effect.
	      get {
	        try {
	          PaymentGateway.Level2Data retval = obj.GetSettlementMode();
	          return (retval == null ? null : new PTechLevel2(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetSettlementMode((value == null ? null : value.Unwrap()));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeLevel2Data()
	    {
	      return (Level2Data == null ? false : true);
	    }
		/// 
		/// A set of properties related to proxy access.
		[Category("PTechRetail")]
		[Description("A set of properties related to proxy access.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
	    public Proxy Proxy {
	      // Each read builds a new Proxy wrapper; changes must be assigned back to Proxy.
	      get {
	        try {
	          ProxyData retval = obj.GetProxy();
	          return (retval == null ? null : new Proxy(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetProxy((value == null ? null : value.Unwrap()));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeProxy()
	    {
	      return (this.Proxy == null ? false : true);
	    }
		/// 
		/// Contains the response to an authorization.
		/// 
  ///   Contains the set of values received by NetConnect in response to a Paymentech Purchase or Authorization request.
		[Browsable(true)]
		[Description("Contains the response to an authorization.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ReadOnly(true)]
		[Category("PTechRetail")]
	    public PTechChargeResponse Response {
	      // Read-only: filled by the engine after a request and never set by the caller.
	      get {
	        try {
	          ChargeResponseData retval = obj.DuplicateIndicator();
	          return (retval == null ? null : new PTechChargeResponse(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    /// <summary>
	    /// Always false, because a response comes from the server and must never be saved into
	    /// designer code.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeResponse()
	    {
	      return false;
	    }
		/// 
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// 
  ///   Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
  ///   
  ///   Assign a Certificate object (created from a .cer file).  This must be the same certificate that is chosen by
  ///   setting InPayDirect.Ptech.SSLCert.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("PTechRetail")]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[Browsable(true)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	    public Certificate SSLAcceptServerCert {
	      // Null clears the pinned certificate; otherwise the engine accepts a server presenting
	      // this certificate.
	      get {
	        try {
	          CertificateData retval = obj.GetSSLAcceptServerCert();
	          return (retval == null ? null : new Certificate(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetSSLAcceptServerCert((value == null ? null : value.Unwrap()));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeSSLAcceptServerCert()
	    {
	      return (SSLAcceptServerCert == null ? false : true);
	    }
		/// 
		/// The certificate to be used during SSL negotiation.
		/// 
  ///   The certificate to be used during SSL negotiation.
		[Description("The certificate to be used during SSL negotiation.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("PTechRetail")]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
	    public Certificate SSLCert {
	      get {
	        try {
	          CertificateData retval = obj.GetSSLCert();
	          return (retval == null ? null : new Certificate(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetSSLCert((value == null ? null : value.Unwrap()));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeSSLCert()
	    {
	      return (SSLCert == null ? false : true);
	    }
		/// 
		/// The server certificate for the last established connection.
		/// 
  ///   The server certificate for the last established connection.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("PTechRetail")]
		[Description("The server certificate for the last established connection.")]
		[ReadOnly(true)]
		[Browsable(true)]
	    public Certificate SSLServerCert {
	      get {
	        try {
	          CertificateData retval = obj.GetSSLServerCert();
	          return (retval == null ? null : new Certificate(retval));
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
	    /// <summary>
	    /// Always false: the server certificate is known only after a connection and must not be
	    /// serialized.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private bool ShouldSerializeSSLServerCert()
	    {
	      return false;
	    }
		/// 
		/// Merchant configuration property, assigned by Paymentech.
		/// 
  ///      The Client Number is the access identifier when connecting to NetConnect.
  ///      Please enter the value that was provided to you by PaymenTech in order for us to properly set the NetConnect configuration node id.
		[Browsable(true)]
		[DefaultValue("")]
		[Category("PTechRetail")]
		[Description("Merchant configuration property, assigned by Paymentech.")]
	    public String ClientNumber {
	      // Empty by default, set in the constructor; an empty value is passed on to the engine
	      // unchecked.
	      get {
	        try {
	          return obj.ChainCode();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetChainCode(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// The customer's billing address.
		/// 
  ///   Includes street number, street name, apt number, PO Box, and is used for address verification.
  /// <para>
  ///   If number in the street address equals (non PO Box), also pass the zip code.  Required if address verification is set to on (request is actually sent to bank for verification) or off
  ///   (you are indicating that the request has addr verification set to off, though bank still verifies the info).
  /// </para>
		[Browsable(true)]
		[DefaultValue("")]
		[Category("PTechRetail")]
		[Description("The customer's billing address.")]
	    public String CustomerAddress {
	      get {
	        try {
	          return obj.Amount();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetAmount(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Customer's zip code (or postal code if outside of the USA).
		/// 
  ///   Required if address verification is set to on or off.
		[Category("PTechRetail")]
		[Browsable(true)]
		[Description("Customer's zip code (or postal code if outside of the USA).")]
		[DefaultValue("")]
	    public String CustomerZip {
	      get {
	        try {
	          return obj.PostalCode();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetPostalCode(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Indicates whether duplicate checking is enabled.
		[Browsable(true)]
		[Description("Indicates whether duplicate checking is enabled.")]
		[DefaultValue(PtechretailDuplicateCheckings.duDoNotSendIndicator)]
		[Category("PTechRetail")]
	    public PtechretailDuplicateCheckings DuplicateChecking {
	      // Cast is needed to pick the interface's integer overload; the integer maps straight
	      // onto PtechretailDuplicateCheckings.
	      get {
	        try {
	          return (PtechretailDuplicateCheckings) ((PaymentTransaction) obj).DuplicateIndicator();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          // The enum is stored as its integer value; the getter casts it back the same way.
	          obj.SetDuplicateIndicator((int) value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Gratuity amount for restaurant industry transactions.
		/// 
  ///   Gratuity amount for restaurant industry transactions.
		[Description("Gratuity amount for restaurant industry transactions.")]
		[Browsable(true)]
		[DefaultValue("")]
		[Category("PTechRetail")]
	    public String GratuityAmount {
	      get {
	        try {
	          return obj.Gratuity();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetGratuity(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Determines the merchant's industry type.
		/// 
  ///   Values are specified by Paymentech.  
		[Category("PTechRetail")]
		[Browsable(true)]
		[DefaultValue(PtechretailIndustryTypes.pitRetail)]
		[Description("Determines the merchant's industry type.")]
	    public PtechretailIndustryTypes IndustryType {
	      get {
	        try {
	          // The stored integer is cast to the enum without a range check, so an unknown value
	          // comes back as an undefined enum member.
	          return (PtechretailIndustryTypes) obj.IndustryType();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetIndustryType((int) value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Merchant-generated invoice number.
		/// 
  ///   Merchant-generated invoice number.
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Merchant-generated invoice number.")]
		[Category("PTechRetail")]
	    public String InvoiceNumber {
	      get {
	        try {
	          return obj.CustomerName();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetCustomerName(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// A unique number used to identify the merchant, assigned by Paymentech.
		/// 
  ///   A unique number used to identify the merchant, assigned by Paymentech
		[Category("PTechRetail")]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("A unique number used to identify the merchant, assigned by Paymentech.")]
	    public String MerchantNumber {
	      get {
	        try {
	          return obj.MerchantNumber();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetMerchantNumber(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Password for authentication with the NetConnect Server.
		/// 
  ///    Password for authentication with the NetConnect Server.
		[Browsable(true)]
		[Category("PTechRetail")]
		[Description("Password for authentication with the NetConnect Server .")]
		[DefaultValue("")]
	    public String Password {
	      get {
	        try {
	          return obj.Password();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetPassword(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Indicates if the terminal device supports a PIN pad.
		/// 
  ///   Indicates if the terminal device supports a PIN pad.  Generally for PINless transactions, it is not necessary to set this property.
		[Description("Indicates if the terminal device supports a PIN pad.")]
		[Category("PTechRetail")]
		[DefaultValue(PtechretailPINCapabilities.ppUnknown)]
		[Browsable(true)]
	    public PtechretailPINCapabilities PINCapability {
	      get {
	        try {
	          // Like IndustryType, an integer outside the enum's members is returned as an
	          // undefined member.
	          return (PtechretailPINCapabilities) obj.PinCapability();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetPinCapability((int) value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Merchant-generated reference number, used for reversals.
		/// 
  ///   Merchant-generated reference number, used for reversals.
		[Description("Merchant-generated reference number, used for reversals.")]
		[Browsable(true)]
		[Category("PTechRetail")]
		[DefaultValue("")]
	    public String POSRetrievalNumber {
	      get {
	        try {
	          return obj.RecordNumber();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetRecordNumber(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Sequence number of the transaction.
		/// 
  ///   Sequence number of the transaction.
		[Category("PTechRetail")]
		[Browsable(true)]
		[Description("Sequence number of the transaction.")]
		[DefaultValue(0)]
	    public int SequenceNumber {
	      get {
	        try {
	          // Defaults to 0, set in the constructor to match DefaultValue(0).
	          return obj.SequenceNumber();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetSequenceNumber(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// The URL for the PaymenTech NetConnect server.
		/// 
  ///   When set, the component will open a secure attachment to this URL when PaymenTech method calls are fired.
  ///   The default value is https://netconnect.paymentech.net/NetConnect/controller.
  ///   Do not change this value unless instructed otherwise by PaymenTech.
		[Category("PTechRetail")]
		[Browsable(true)]
		[DefaultValue("https://netconnect.paymentech.net/NetConnect/controller")]
		[Description("The URL for the PaymenTech NetConnect server.")]
	    public String Server {
	      get {
	        try {
	          // Connections go to this URL; the default is set in the constructor.
	          return obj.ServiceUrl();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetServiceUrl(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Used for restaurant transactions: Id number of the server making the transaction.
		/// 
  ///   Used for restaurant transactions: Id number of the server making the transaction.
		[Category("PTechRetail")]
		[Description("Used for restaurant transactions: Id number of the server making the transaction.")]
		[Browsable(true)]
		[DefaultValue("")]
	    public String ServerNumber {
	      get {
	        try {
	          return obj.SettlementDate();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetSettlementDate(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Terminal number assigned by Paymentech.
		/// 
  ///   Terminal number assigned by Paymentech.
		[Category("PTechRetail")]
		[DefaultValue("")]
		[Description("Terminal number assigned by Paymentech.")]
		[Browsable(true)]
	    public String TerminalNumber {
	      get {
	        try {
	          return obj.TerminalNumber();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetTerminalNumber(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// A timeout for the component.
		/// 
  ///    The Timeout property sets a timeout for the component. If Timeout is set to 0, the component will not time out.
  /// <para>
  ///Otherwise the component will wait up to Timeout seconds while attempting to establish a connection.  In order to connect, the component first checks Config("ConnectTimeout"). If Config("ConnectTimeout") is set to 0, the socket will block until Timeout has expired.  
  /// </para>
  /// <para>
  ///If Config("ConnectTimeout") is not 0, the component will wait up to Timeout seconds while attempting to establish a connection before timing out and checking Config("ConnectTimeout") again. For example, if you set Config("ConnectTimeout") to 2 and Timeout to 3, the component will try to connect to the remote host every 2 seconds until 3 seconds have passed. After that, the component will fire the ConnectionStatus event.  
  /// </para>
  /// <para>
  ///If Timeout is set to 0 and Config("ConnectTimeout") is set to 0 the component will not time out while establishing a connection. In this case control may not return recover until the OS timeout has expired and the ConnectionStatus event has fired.
		[DefaultValue(60)]
		[Browsable(true)]
		[Description("A timeout for the component.")]
		[Category("PTechRetail")]
	    public int Timeout {
	      // 0 means the component never times out; see the remarks above.
	      get {
	        try {
	          // Read through ITimeoutSettings, while the setter goes to the engine directly.
	          return ((ITimeoutSettings) obj).GetTimeout();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetTimeout(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// Purchase amount for an authorization.
		/// 
  ///    Numeric amount of the transaction, in cents.
		[Category("PTechRetail")]
		[Description("Purchase amount for an authorization.")]
		[Browsable(true)]
		[DefaultValue("")]
	    public String TransactionAmount {
	      // Passed to the engine as text, in cents: "1050" means 10.50.
	      get {
	        try {
	          return obj.TransactionAmount();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetTransactionAmount(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		/// 
		/// UserId for authentication with the NetConnect Server.
		/// 
  ///    UserId for authentication with the NetConnect Server.
		[Browsable(true)]
		[DefaultValue("")]
		[Description("UserId for authentication with the NetConnect Server .")]
		[Category("PTechRetail")]
	    public String UserId {
	      get {
	        try {
	          return obj.UserId();
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	      set {
	        try {
	          obj.SetUserId(value);
	        }
	        catch (EngineException e) {
	          InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
	          throw icbe;
	        }
	      }
	    }
		#endregion
		#region Methods
		/// 
		/// Performs an Auth only transaction.
		public void AuthOnly() {
			// Lazy licence check: throws if the key is missing or invalid, otherwise sets rtk_pass
			// so later calls skip it. Every method below starts the same way.
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitRefund();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Issues a Capture request for the last transaction.
		public void Capture(String approvalCode) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitForceCapture(approvalCode);
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Method used to manipulate the PTech configuration data.
		/// 
  ///  <c>Config</c> can be used to send any valid key=value pair to NetConnect's configuration.
  ///  GnDpiXml is the root node.  Direct root children, the paymentech node (settings, card, environment, consumer) and
  ///   Addendum node (many), all cause the same manipulation which involves the assignment of, or access to, the chosen node, based
  ///   on the mode sent.  Currently all AddendumArgs are added to the AddendumData node, but more complicated configurations are also
  ///   allowed.
  /// <para>
  ///  Configuration structure (xml representation):
  /// </para>
  /// <para> &lt;GnDpiXml xmlns="http://www.paymentech.com/Payments_Xml_Schema"&gt;
  /// </para>
  /// <para> &lt;Paymentech Version="027" IsTestRequest="true"&gt;
  /// </para>
  /// <para> &lt;Settings UserId="123" Password="321" ClientNumber="1" MerchantNumber="8" TerminalNumber="555" POSEntry="C"/&gt;
  /// </para>
  /// <para> &lt;Card Type="visa" Number="4111111111111111" Expiration="0201"/&gt;
  /// </para>
  /// <para> &lt;Environment Retail="Yes" PINCapability="Yes"/&gt;
  /// </para>
  /// <para> &lt;Consumer CustomerReference="123" CustomerAddress="100 Main Street" CustomerZip="33333"/&gt;
  /// </para>
  /// <para> &lt;Addendum AddendumType="Level2"&gt;
  /// </para>
  /// <para> &lt;AddendumData TaxAmount="" TaxExempt="1" SupplementalPurchaseInformation="" CustomerTaxId="" CustomerInformation="" OrderDate="2004-07-02 13:52:26 -0400" DutyAmount="" ShippingAmount="" DestinationZip="" DestinationCountry="" DestinationState="" PurchaseOrderNumber="" FreightAmount="" OriginZip="" AddendumCount="3" NationalTax1="" NationalTax1Indicator="" NationalTax2="" VatInvoice="" AQVField="" Deferment="" VatRate="" Description="" Amount="" NationalTax2Indicator=""/&gt;
  /// </para>
  /// <para> &lt;Addendum AddendumType="Correction"&gt;
  /// </para>
  /// <para> &lt;AddendumData OriginalSequenceNumber="" CorrectionAction="" SequenceNumber="" RetrievalRefNumber=""/&gt;
  /// </para>
  /// <para> &lt;/Addendum&gt;
  /// </para>
  /// <para> &lt;Addendum AddendumType="Secondary"&gt;
  /// </para>
  /// <para> &lt;AddendumData OriginalSequenceNumber="" Enchanced="No" RetrievalRefNumber=""/&gt;
  /// </para>
  /// <para> &lt;/Addendum&gt;
  /// </para>
  /// <para> &lt;Addendum AddendumType="Secondary"&gt;
  /// </para>
  /// <para> &lt;AddendumData OriginalSequenceNumber="" Enchanced="No" RetrievalRefNumber=""/&gt;
  /// </para>
  /// <para> &lt;/Addendum&gt;
  /// </para>
  /// <para> &lt;Addendum AddendumType="Secondary"&gt;
  /// </para>
  /// <para> &lt;AddendumData OriginalSequenceNumber="" Enchanced="No" RetrievalRefNumber=""/&gt;
  /// </para>
  /// <para> &lt;/Addendum&gt;
  /// </para>
  /// <para> &lt;/Paymentech&gt;
  /// </para>
  /// <para> &lt;/GnDpiXml&gt;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string Config (string configurationString) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			// "NodeID" is answered locally and never reaches the engine; any other key goes to the
			// engine's Config.
			if (configurationString == "NodeID") return ConfigDefaults.GetNodeId();

			try {
				return ((IEngineAccess)obj).Config(configurationString);
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Performs a Credit transaction.
		public void Credit() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitPreAuth();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Gets a detail aggregate report.
		public String GetDetailAggregate() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				return obj.BuildManualSettlementRecord();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Interrupt the current method.
		public void Interrupt() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Resets the transaction data.
		public void Reset() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.ResetTransaction();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Performs a Card Sale transaction.
		public void Sale() {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitSale();
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		/// 
		/// Performs a Void transaction.
		public void VoidTransaction(String retrievalNumberToVoid, String lastRetrievalNumber) {
			if (!rtk_pass) {
				LicenseHelper.ValidateRuntimeKey(58, typeof(Ptechretail), rtk);
				rtk_pass = true;
			}
			try {
				obj.SubmitManualCard(retrievalNumberToVoid, lastRetrievalNumber);
			}
			catch (EngineException e) {
				InPayDirectPtechretailException icbe = new InPayDirectPtechretailException(e);
				throw icbe;
			}
		}

		#endregion

		public delegate void OnDataPacketInHandler(object sender, PtechretailDataPacketInEventArgs e);
		public delegate void OnDataPacketOutHandler(object sender, PtechretailDataPacketOutEventArgs e);
		public delegate void OnErrorHandler(object sender, PtechretailErrorEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, PtechretailSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, PtechretailSSLStatusEventArgs e);
	}

}
