/*
 * Wraps a payment engine object as a designer-aware .NET component for restaurant card
 * transactions: properties hold request and connection settings, methods start operations, and
 * engine callbacks surface as events. The constructor builds the engine with a shared lock object,
 * seeds its defaults, then settles licensing and records the outcome in rtk_pass. Each public
 * method repeats the license check lazily if that flag is still false, then delegates to the
 * engine. Every accessor forwards to the engine and rethrows engine failures as the component's
 * own exception type. The engine calls back into the Fire methods, which raise the events,
 * optionally marshalled onto the thread of the InvokeThrough control, and route handler failures
 * to OnError and back to the engine.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using PaymentGateway;

namespace nsoftware.InPayDirect{
	/// <summary>
	/// Because the class implements DebitEvents, the engine can call the Fire methods on it
	/// directly; DefaultEvent tells the designer which event to wire when the component is
	/// double-clicked.
	/// </summary>
	[DefaultEvent("OnStatus")]
	  [System.ComponentModel.LicenseProviderAttribute(typeof(FdmsomaharestaurantExtraValues))]
	public class Fdmsomaharestaurant : System.ComponentModel.Component, PaymentGateway.DebitEvents, PaymentGateway.IConfigurable {
		/// <summary>
		/// Engine instance that holds all request and response state. Every property and method
		/// delegates to it. It is reached through several casts, and each cast exposes a different
		/// set of members, so the cast used in an accessor matters. It is created in the
		/// constructor and disposed in MyDispose.
		/// </summary>
		private PaymentGateway.DebitTransaction2 obj;
		/// <summary>
		/// Lock object handed to the engine at construction and reused by every Fire method while
		/// it waits for a marshalled handler, so both sides serialize on the same monitor.
		/// </summary>
		private object syncObj;
		/// <summary>
		/// Static key given to LockContext and UnlockContext; only code holding this same object
		/// can release the context lock that the constructor takes.
		/// </summary>
		private static readonly object licenseManagerLock = new object();
		/// <summary>
		/// Runtime key supplied through the constructor or RuntimeLicense; null when none has been
		/// given or after it is cleared with "-".
		/// </summary>
		private String rtk;
		/// <summary>
		/// Becomes true once licensing has succeeded. While it is false, every public method
		/// validates rtk before doing its work.
		/// </summary>
		private bool rtk_pass;
		/// <summary>
		/// Static context object that GetHttpContext returns in preference to GetHttpContextBase
		/// whenever it is non-null.
		/// </summary>
		private static object httpCtx = null;
		/// <summary>
		/// Returns null unconditionally, so GetHttpContext falls back to null whenever httpCtx is
		/// unset.
		/// </summary>
		private static object GetHttpContextBase() {
			return null;
		}

		/// <summary>
		/// Any exception raised while resolving the context is swallowed and turned into null,
		/// which the constructor reads as "no context present".
		/// </summary>
		private static object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			} catch {
				return null;
			}
		}
		  /// <summary>
		  /// License object kept from LicenseManager.Validate in the constructor's last branch;
		  /// MyDispose disposes it and sets it to null.
		  /// </summary>
		  System.ComponentModel.License lob;
		/// <summary>
		/// Passes no container and no key, so unless the engine already reports a verified license,
		/// licensing falls to the context or LicenseManager branches.
		/// </summary>
		public Fdmsomaharestaurant() : this((System.ComponentModel.IContainer)null, (String)null) {
      }

		/// <summary>
		/// Supplying a key makes the constructor validate it at once through LicenseHelper instead
		/// of going through LicenseManager.
		/// </summary>
		public Fdmsomaharestaurant(String rtk) : this((System.ComponentModel.IContainer)null, rtk) {
      }

		/// <summary>
		/// Adds the component to the given container but leaves licensing to the key-less branches.
		/// </summary>
		public Fdmsomaharestaurant(System.ComponentModel.IContainer container) : this(container, (String)null) {
		}

		/// <summary>
		/// Work happens in a fixed order: register with the container, create and seed the engine,
		/// then resolve licensing. If a licensing exception escapes, the component has already been
		/// added to the container and the engine already exists.
		/// </summary>
		public Fdmsomaharestaurant(System.ComponentModel.IContainer container, String rtk) {
			// Starts false, so any licensing branch that fails to set it forces a check on the
			// first method call.
			rtk_pass = false;
		  System.ComponentModel.LicenseContext context;
			
			// A container that owns the component disposes it when the container itself is
			// disposed.
			if (container != null) {
				container.Add(this);
			}
			// An EngineException thrown by any seeding call is discarded, and the remaining
			// defaults are skipped; construction then carries on to the licensing step.
			try {
				syncObj = new object();
				// The engine receives this instance as its event sink and syncObj as its lock,
				// which is how the Fire methods get called later on.
				obj = new PaymentGateway.DebitTransaction2(this, syncObj);
					// Seeds the engine's fields with empty strings and zeros, so a fresh component
					// starts with blank request data.
					obj.SetAppId("");
					obj.SetCardPresence(0);
					obj.SetMerchantId("");
					obj.SetErrorMessage("");
					obj.SetDeviceId("");
					obj.SetConfirmationNumber("");
					obj.SetDebitKsn("");
					obj.SetDebitPin("");
					((PaymentGateway.GatewayConnection)obj).WriteMerchantNumber("");
					obj.SetPaymentType(0);
					obj.SetVoucherCode("");
					obj.SetVoucherNumber("");
					obj.SetCardNumber("");
					((PaymentGateway.EbtTransaction4)obj).SetMerchantId("");
					obj.SetLocalPort(0);
					obj.SetMerchantNumber("");
					((PaymentGateway.GatewayConnection)obj).WriteTerminalId("");
					obj.SetTrackData("");
					obj.SetRemoteHost("");
					obj.SetRemotePort(0);
					((PaymentGateway.EbtTransaction4)obj).SetDateCode("");
					// Timeout, TPPID and URL are seeded through the same setters their properties
					// use, with the values those properties declare as DefaultValue, so the
					// designer does not treat them as changed.
					obj.SetTimeout(30);
					obj.SetCustomerCode3("");
					obj.SetTrackData2("YOUR_TPPID");
					obj.SetCashierId("");
					obj.SetTransactionNumber(0);
					obj.SetUrl("https://staging1.datawire.net/sd/");
					((PaymentGateway.EbtTransaction4)obj).WriteMerchantNumber("");
			}
			catch (PaymentGateway.EngineException) { }
			
			// Licensing is tried in order: the engine already reports verification; a key was
			// passed in; a web context exists while running in runtime mode; otherwise the
			// standard LicenseManager check, which raises LicenseException when no valid license
			// is found.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
				this.rtk_pass = true;
			} else if (rtk != null) {
				this.rtk = rtk;
				// Exceptions from this call are not caught here and leave the constructor.
				// rtk_pass is set only when it returns normally.
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			} else if (GetHttpContext() != null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
				// License context is thread-static. Temporarily override the context to avoid
				// setting the badlicensecontext.
				lock (typeof(System.ComponentModel.LicenseManager))
				{
					// The current context is saved so the finally block can put it back, whatever
					// Validate does.
					context = System.ComponentModel.LicenseManager.CurrentContext;
					try
					{
						// A runtime context is installed for this one validation, and LockContext
						// then blocks any other code from replacing CurrentContext until
						// UnlockContext is called with the same key.
						System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
						System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
						// The returned license is thrown away and lob stays null. Any failure is
						// swallowed by the empty catch, and rtk_pass stays false, so the first
						// method call validates rtk, which is null on this path.
						System.ComponentModel.LicenseManager.Validate(typeof(Fdmsomaharestaurant), this);
                    }
					catch (System.Exception)
					{
                    }
					finally
					{
						// Unlock must come before the context is restored, because assigning
						// CurrentContext while it is locked raises InvalidOperationException.
						System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
						System.ComponentModel.LicenseManager.CurrentContext = context;
                    }
                 }
			} else {
				// The license is kept in lob so MyDispose can release it. A LicenseException here
				// leaves the constructor.
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Fdmsomaharestaurant), this);
			}
		}
		
		/// <summary>
		/// Releases the license first and then the engine. lob is cleared so a later call does not
		/// dispose it a second time.
		/// </summary>
		private void MyDispose(bool disposing) {
			  if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("FDMSOmahaRestaurant")]
		public string RuntimeLicense {
			// Returns the cached key when it is non-empty. Otherwise it asks LicenseHelper for one
			// and caches the answer. Any failure yields "" rather than an exception, and a null
			// key also reads as "".
			get {
				if (this.rtk != null && this.rtk.Length > 0)
					return this.rtk;
				try {
					// Passed by ref to GetRuntimeKey; the value it comes back with is never
					// inspected.
					int lic_result = 0;
					this.rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(27, typeof(Fdmsomaharestaurant), ref lic_result);
				} catch (System.Exception) {

				}
				return (rtk == null ? "" : rtk);
			}
			// A null or empty value leaves the current key alone. "-" first sets rtk to "-"
			// (length 1) and then clears it to null, so the next read fetches a new key. Setting a
			// key does not reset rtk_pass.
			set {
				if (value != null && value.Length > 0)
					this.rtk = value;
				if (value == "-")
					this.rtk = null;
			}
		}
		
		/// <summary>
		/// The finally block makes base.Dispose run even when MyDispose throws, so the component is
		/// still removed from its container.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose(disposing);
			}
			finally {
				base.Dispose(disposing);
			}
		}
		
		[System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
		[System.ComponentModel.DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		[System.ComponentModel.ParenthesizePropertyName(true)]
		[System.ComponentModel.Editor(typeof(AboutFdmsomaharestaurantTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string About {
			// Returns a fixed build string. The setter ignores its value, so the designer can show
			// the property without persisting a change.
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {}
		}

		#region OnConnected

		[System.ComponentModel.Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;
		/// <summary>
		/// Every event handler receives this component as sender and an args object filled in by
		/// the matching Fire method.
		/// </summary>
		public delegate void OnConnectedHandler(object sender, FdmsomaharestaurantConnectedEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireConnected(int statusCode, string description) {
			// Returning early skips both building the args and calling GetCharset when nobody is
			// listening.
			if (OnConnected == null) return;
			FdmsomaharestaurantConnectedEventArgs e = new FdmsomaharestaurantConnectedEventArgs();
			e.Charset = this.obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				// InvokeRequired is true only when the current thread is not the control's thread;
				// with no invoker set, handlers run on the engine's calling thread.
				if (invoker != null && invoker.InvokeRequired) {
					// The lock on syncObj is held for the whole marshalled call, and the loop
					// polls in 10 ms slices until the control's thread has run the handler.
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnConnected, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 // EndInvoke rethrows any exception the handler raised on the control's
						 // thread, so it reaches the catch below just like an inline failure.
						 invoker.EndInvoke(ar);
					}
				} else {
					OnConnected(this, e);
				}
			} catch (System.Exception ex) {
				// Code is always -1 and the handler's message is prefixed; a handler that throws
				// with message "x" produces description "External application error: x".
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					// OnError is raised directly on the current thread here, not through invoker.
					OnError(this, ee);
				}
				// Passes the wrapped failure back to the engine after listeners have been told.
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		#region OnDataPacketIn

		[System.ComponentModel.Description("Fired when receiving a data packet from the transaction server.")]
		public event OnDataPacketInHandler OnDataPacketIn;
		public delegate void OnDataPacketInHandler(object sender, FdmsomaharestaurantDataPacketInEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketIn(byte[] dataPacket) {
			if (OnDataPacketIn == null) return;
			FdmsomaharestaurantDataPacketInEventArgs e = new FdmsomaharestaurantDataPacketInEventArgs();
			e.Charset = this.obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnDataPacketIn, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnDataPacketIn(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		#region OnDataPacketOut

		[System.ComponentModel.Description("Fired when sending a data packet to the transaction server.")]
		public event OnDataPacketOutHandler OnDataPacketOut;
		public delegate void OnDataPacketOutHandler(object sender, FdmsomaharestaurantDataPacketOutEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDataPacketOut(byte[] dataPacket) {
			if (OnDataPacketOut == null) return;
			FdmsomaharestaurantDataPacketOutEventArgs e = new FdmsomaharestaurantDataPacketOutEventArgs();
			e.Charset = this.obj.GetCharset();
			e._DataPacketB = dataPacket;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnDataPacketOut, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnDataPacketOut(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion
		
		#region OnDisconnected

		[System.ComponentModel.Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;
		public delegate void OnDisconnectedHandler(object sender, FdmsomaharestaurantDisconnectedEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDisconnected(int statusCode, string description) {
			if (OnDisconnected == null) return;
			FdmsomaharestaurantDisconnectedEventArgs e = new FdmsomaharestaurantDisconnectedEventArgs();
			e.Charset = this.obj.GetCharset();
			e._StatusCode = statusCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnDisconnected, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnDisconnected(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		#region OnError

		[System.ComponentModel.Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;
		public delegate void OnErrorHandler(object sender, FdmsomaharestaurantErrorEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (OnError == null) return;
			FdmsomaharestaurantErrorEventArgs e = new FdmsomaharestaurantErrorEventArgs();
			e.Charset = this.obj.GetCharset();
			e._ErrorCode = errorCode;
			e._Description = description;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnError(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		#region OnSSLServerAuthentication

		[System.ComponentModel.Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;
		public delegate void OnSSLServerAuthenticationHandler(object sender, FdmsomaharestaurantSSLServerAuthenticationEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
			if (OnSSLServerAuthentication == null) return;
			FdmsomaharestaurantSSLServerAuthenticationEventArgs e = new FdmsomaharestaurantSSLServerAuthenticationEventArgs();
			e.Charset = this.obj.GetCharset();
			e._CertEncodedB = certEncoded;
			e._CertSubject = certSubject;
			e._CertIssuer = certIssuer;
			e._Status = status;
			// Example: the engine passes {false} and the handler sets Accept to true, so accept[0]
			// comes back true.
			e._Accept = accept[0];
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnSSLServerAuthentication, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnSSLServerAuthentication(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			// Sits after the catch, so the handler's choice is written back even if it threw after
			// changing Accept.
			accept[0] = e._Accept;
		}
		#endregion

		#region OnSSLStatus

		[System.ComponentModel.Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;
		public delegate void OnSSLStatusHandler(object sender, FdmsomaharestaurantSSLStatusEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
			if (OnSSLStatus == null) return;
			FdmsomaharestaurantSSLStatusEventArgs e = new FdmsomaharestaurantSSLStatusEventArgs();
			e.Charset = this.obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnSSLStatus, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnSSLStatus(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		#region OnStatus

		[System.ComponentModel.Description("Shows the progress of the FDMS/Datawire connection.")]
		public event OnStatusHandler OnStatus;
		public delegate void OnStatusHandler(object sender, FdmsomaharestaurantStatusEventArgs e);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
			if (OnStatus == null) return;
			FdmsomaharestaurantStatusEventArgs e = new FdmsomaharestaurantStatusEventArgs();
			e.Charset = this.obj.GetCharset();
			e._Message = message;
			try {
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
						IAsyncResult ar = invoker.BeginInvoke(OnStatus, new object[] { this, e });
						 while (!ar.IsCompleted) {
							PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
						 }
						 invoker.EndInvoke(ar);
					}
				} else {
					OnStatus(this, e);
				}
			} catch (System.Exception ex) {
				EngineException _ex = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					FdmsomaharestaurantErrorEventArgs ee = new FdmsomaharestaurantErrorEventArgs();
					ee._ErrorCode = _ex.GetCode();
					ee._Description = _ex.GetDescription();
					OnError(this, ee);
				}
				this.obj.ReportError(_ex);
			}
			
		}
		#endregion

		/// <summary>
		/// Control used to marshal events; null means handlers run on whatever thread the engine
		/// raises them from.
		/// </summary>
		private Control invoker;

		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true), DefaultValue(null)]
		public Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			get { return ((PaymentGateway.IEngineAccess)obj).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}



		#region Card Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Contains the customer's credit card information.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		
		[Description("Contains the customer's credit card information.")]
		
		[Category("FDMSOmahaRestaurant")]
		public CCCard Card {
			get {
				try {
					PaymentGateway.CardData2 ret = obj.GetCard();
					return ret == null ? null : new CCCard(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					// Keeps the engine exception as the inner cause, so callers catch a single
					// component-specific exception type. Every accessor and method below uses the
					// same conversion.
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetCard((value == null) ? null : value.Unwrap());
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		/// <summary>
		/// Designer serialization hook found by naming convention. It reads Card, so it calls into
		/// the engine and can throw the converted exception.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() {
			
			return !(Card == null);
		}
		
		#endregion
		#region Proxy Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// A set of properties related to proxy access.
		/// </summary>
		
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		
		[Description("A set of properties related to proxy access.")]
		[Category("FDMSOmahaRestaurant")]
		public Proxy Proxy {
			get {
				try {
					PaymentGateway.ProxyData ret = obj.GetProxy();
					return ret == null ? null : new Proxy(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetProxy((value == null) ? null : value.Unwrap());
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() {
			
			return !(Proxy == null);
		}
		
		#endregion
		#region Response Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Contains the response to an authorization request.
		/// </summary>
		
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		
		[Description("Contains the response to an authorization request.")]
		[ReadOnly(true)]
		[Category("FDMSOmahaRestaurant")]
		public FDMSOmahaResponse Response {
			get {
				try {
					PaymentGateway.TransactionData2 ret = ((PaymentGateway.PaymentTransaction2)obj).GetDateCode();
					return ret == null ? null : new FDMSOmahaResponse(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() {
			
            // Response is never persisted by the designer, because it is produced by a transaction
            // rather than configured.
            return false;
		}
		
		#endregion
		#region SSLAcceptServerCert Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.
		/// </summary>
		
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		
		[Category("FDMSOmahaRestaurant")]
		public Certificate SSLAcceptServerCert {
			get {
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLAcceptServerCert();
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetSSLAcceptServerCert((value == null) ? null : value.Unwrap());
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
			
			return !(SSLAcceptServerCert == null);
		}
		
		#endregion
		#region SSLCert Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The certificate to be used during SSL negotiation.
		/// </summary>
		
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The certificate to be used during SSL negotiation.")]
		
		[Category("FDMSOmahaRestaurant")]
		public Certificate SSLCert {
			get {
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLCert();
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetSSLCert((value == null) ? null : value.Unwrap());
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
			
			return !(SSLCert == null);
		}
		
		#endregion
		#region SSLServerCert Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The server certificate for the last established connection.
		/// </summary>
		
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		
		[Description("The server certificate for the last established connection.")]
		[ReadOnly(true)]
		[Category("FDMSOmahaRestaurant")]
		public Certificate SSLServerCert {
			get {
				try {
					PaymentGateway.CertificateData ret = obj.GetSSLServerCert();
					return ret == null ? null : new Certificate(ret);
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
			
            // Excluded from designer serialization because the value only exists after a
            // connection.
            return false;
		}
		
		#endregion
		#region ApplicationId Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Identifies the merchant application to the Datawire System.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("YOUR_APPLICATION_ID")]
		
		[Description("Identifies the merchant application to the Datawire System.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string ApplicationId {
			get {
				try {
					return ((PaymentGateway.IMerchantSettings)obj).GetAppId();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetAppId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region BatchNumber Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Number identifying the batch (assigned by the POS device).
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(0)]
		
		[Description("Number identifying the batch (assigned by the POS device).")]
		
		[Category("FDMSOmahaRestaurant")]
		public int BatchNumber {
			get {
				try {
					return ((PaymentGateway.EbtTransaction4)obj).ReadResponse();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetCardPresence(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region BeverageAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The amount of the restaurant beverage purchase.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("The amount of the restaurant beverage purchase.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string BeverageAmount {
			get {
				try {
					return obj.GetDateCode();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetMerchantId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region ClientRef Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Uniquely identifies the transaction within the Datawire system.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Uniquely identifies the transaction within the Datawire system.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string ClientRef {
			get {
				try {
					return obj.ClientReference();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetErrorMessage(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region DatawireId Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Identifies the merchant to the Datawire System.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Identifies the merchant to the Datawire System.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string DatawireId {
			get {
				try {
					return obj.GetDeviceId();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetDeviceId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region DebitCashBackAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Optional cash back amount to return to the customer.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Optional cash back amount to return to the customer.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string DebitCashBackAmount {
			get {
				try {
					return obj.GetConfirmationNumber();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetConfirmationNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region DebitKSN Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Clear-text Key Sequence Number, used for Debit and EBT transactions.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Clear-text Key Sequence Number, used for Debit and EBT transactions.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string DebitKSN {
			get {
				try {
					return obj.GetDebitKsn();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetDebitKsn(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region DebitPIN Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// DUKPT DES encrypted PIN block, used for Debit and EBT transactions.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("DUKPT DES encrypted PIN block, used for Debit and EBT transactions.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string DebitPIN {
			get {
				try {
					return obj.GetDebitPin();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetDebitPin(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region DeviceId Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// POS Device Identification.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("POS Device Identification.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string DeviceId {
			get {
				try {
					return obj.MerchantNumber();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					((PaymentGateway.GatewayConnection)obj).WriteMerchantNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region EBTPaymentType Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Indicates the type of EBT transaction to process.
		///
		/// This property takes a value from the FdmsomaharestaurantEBTPaymentTypes enum.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(FdmsomaharestaurantEBTPaymentTypes.etNotApplicable)]
		
		[Description("Indicates the type of EBT transaction to process.")]
		
		[Category("FDMSOmahaRestaurant")]
		public FdmsomaharestaurantEBTPaymentTypes EBTPaymentType {
			get {
				try {
					return (FdmsomaharestaurantEBTPaymentTypes)obj.GetPaymentType();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetPaymentType((int)value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region EBTVoucherCode Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string EBTVoucherCode {
			get {
				try {
					return obj.GetVoucherCode();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetVoucherCode(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region EBTVoucherNumber Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Used to clear (force) a Food Stamp Voucher that was previously voice-authorized.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string EBTVoucherNumber {
			get {
				try {
					return obj.GetVoucherNumber();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetVoucherNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region FoodAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The amount of the restaurant food purchase.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("The amount of the restaurant food purchase.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string FoodAmount {
			get {
				try {
					return obj.ReadResponse();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetCardNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region InvoiceNumber Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Merchant-defined invoice number.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Merchant-defined invoice number.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string InvoiceNumber {
			get {
				try {
					return obj.TerminalId();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					((PaymentGateway.EbtTransaction4)obj).SetMerchantId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region LocalHost Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The name of the local host or user-assigned IP interface through which connections are initiated or accepted.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		
		[Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string LocalHost {
			get {
				try {
					return obj.GetLocalHost();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetLocalHost(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region LocalPort Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The TCP port in the local host where IPPort binds.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(0)]
		
		[Description("The TCP port in the local host where IPPort binds.")]
		
		[Category("FDMSOmahaRestaurant")]
		public int LocalPort {
			get {
				try {
					return obj.GetLocalPort();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetLocalPort(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region MerchantNumber Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// A unique number used to identify the merchant within the FDMS systems.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("A unique number used to identify the merchant within the FDMS systems.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string MerchantNumber {
			get {
				try {
					return ((PaymentGateway.IMerchantSettings)obj).GetMerchantNumber();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetMerchantNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region MerchantTerminalID Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Used to identify a unique terminal within a merchant location.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Used to identify a unique terminal within a merchant location.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string MerchantTerminalID {
			get {
				try {
					return ((PaymentGateway.GatewayConnection)obj).TerminalId();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					((PaymentGateway.GatewayConnection)obj).WriteTerminalId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region OperatorID Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Merchant-assigned operator code identifying the operator who entered the transaction.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Merchant-assigned operator code identifying the operator who entered the transaction.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string OperatorID {
			get {
				try {
					return obj.GetAccountId();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetTrackData(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region RemoteHost Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The address of the remote host.  Domain names are resolved to IP addresses.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("The address of the remote host.  Domain names are resolved to IP addresses.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string RemoteHost {
			get {
				try {
					return obj.GetRemoteHost();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetRemoteHost(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region RemotePort Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The TCP port in the remote host.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(0)]
		
		[Description("The TCP port in the remote host.")]
		
		[Category("FDMSOmahaRestaurant")]
		public int RemotePort {
			get {
				try {
					return obj.GetRemotePort();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetRemotePort(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region TaxAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Dollar-and-cent amount of tax for the purchase.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Dollar-and-cent amount of tax for the purchase.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string TaxAmount {
			get {
				try {
					return obj.GetFundingSource();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					((PaymentGateway.EbtTransaction4)obj).SetDateCode(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region Timeout Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// A timeout for the component.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(30)]
		
		[Description("A timeout for the component.")]
		
		[Category("FDMSOmahaRestaurant")]
		public int Timeout {
			get {
				try {
					return ((PaymentGateway.ITimeoutSettings)obj).GetTimeout();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region TipAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The amount of the tip given at a restaurant for the purchase.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("The amount of the tip given at a restaurant for the purchase.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string TipAmount {
			get {
				try {
					return obj.GetTrackData();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetCustomerCode3(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region TPPID Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Third Party Processor Identifier assigned by FDMS.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("YOUR_TPPID")]
		
		[Description("Third Party Processor Identifier assigned by FDMS.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string TPPID {
			get {
				try {
					return ((PaymentGateway.EbtTransaction4)obj).GetTrackData();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetTrackData2(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region TransactionAmount Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Purchase amount to be charged to the cardholders account.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Purchase amount to be charged to the cardholders account.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string TransactionAmount {
			get {
				try {
					return ((PaymentGateway.EbtTransaction4)obj).GetDateCode();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetCashierId(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region TransactionNumber Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The transaction number for the current transaction.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue(0)]
		
		[Description("The transaction number for the current transaction.")]
		
		[Category("FDMSOmahaRestaurant")]
		public int TransactionNumber {
			get {
				try {
					return ((PaymentGateway.EbtTransaction4)obj).SendData();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetTransactionNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region URL Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Location of the Datawire server to which transactions are sent.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("https://staging1.datawire.net/sd/")]
		
		[Description("Location of the Datawire server to which transactions are sent.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string URL {
			get {
				try {
					return obj.GetUrl();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					obj.SetUrl(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region VisaIdentifier Property (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Additional merchant identification field used when authorizing Visa transactions.
		/// </summary>
		
		[Browsable(true)]
		[DefaultValue("")]
		
		[Description("Additional merchant identification field used when authorizing Visa transactions.")]
		
		[Category("FDMSOmahaRestaurant")]
		public string VisaIdentifier {
			get {
				try {
					return obj.GetAuthCode();
				}
				catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
			set {
				try {
					((PaymentGateway.EbtTransaction4)obj).WriteMerchantNumber(value);
				} catch(PaymentGateway.EngineException ex) {
					throw new InPayDirectFdmsomaharestaurantException(ex);
				}
			}
		}
		#endregion
		#region AuthOnly Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// The license check runs outside the try, so a licensing exception reaches the caller
		/// unconverted. Once it succeeds, rtk_pass stays true and later calls skip it. The work
		/// itself is a single call to SendData.
		/// </summary>
		public void AuthOnly() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.SendData();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		
		#region Config Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// "NodeID" is answered from ConfigDefaults without touching the engine, and only on an
		/// exact, case-sensitive match; any other string, including "nodeid", goes to the engine's
		/// Config through IEngineAccess.
		/// </summary>
		public string Config(string configurationString) {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			if (configurationString == "NodeID") return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		
		#region DebitRefund Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Starts the refund through GetCashierId and discards its return value; results are read
		/// afterwards from Response.
		/// </summary>
		public void DebitRefund() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.GetCashierId();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region EBTBalanceInquiry Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Same license-then-delegate shape. The inquiry is started by GetAddressValue, and its
		/// return value is discarded.
		/// </summary>
		public void EBTBalanceInquiry() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.GetAddressValue();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region EBTCashWithdrawal Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Delegates to Withdraw once licensing has been confirmed.
		/// </summary>
		public void EBTCashWithdrawal() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.Withdraw();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region GetDetailAggregate Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Unlike the other operations it returns the engine's string directly, read through
		/// GetTrackData on the PaymentTransaction2 view.
		/// </summary>
		public string GetDetailAggregate() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				return ((PaymentGateway.PaymentTransaction2)obj).GetTrackData();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region Interrupt Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Even this call goes through the license check first, and only then calls ClearInterrupt
		/// on the engine.
		/// </summary>
		public void Interrupt() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.ClearInterrupt();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region Reset Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Delegates to ResetState. It leaves InvokeThrough, the license fields and the event
		/// subscriptions alone, because those live in this component rather than in the engine.
		/// </summary>
		public void Reset() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.ResetState();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		#region Sale Method (FDMSOmahaRestaurant Class)
		/// <summary>
		/// Delegates to the engine's Sale once licensing has been confirmed; engine failures come
		/// back as the component exception.
		/// </summary>
		public void Sale() {
			if (!this.rtk_pass) {
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(27, typeof(Fdmsomaharestaurant), rtk);
				this.rtk_pass = true;
			}
			try {
				
				obj.Sale();
				
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectFdmsomaharestaurantException(ex);
			}
		}
		#endregion
		
	}
}
