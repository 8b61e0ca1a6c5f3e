using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace nsoftware.InPayDirect{
	// An integrator for Global Payments.
	//  The Globalbenefit component (exposed by the Globalbenefit class) is used to
	//  process electronic benefit transfer (EBT) transactions.
	[System.ComponentModel.DefaultEvent("OnStatus")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(GlobalbenefitExtraValues))]
	public class Globalbenefit :  System.ComponentModel.Component , PaymentGateway.tU, PaymentGateway.IConfigurable {
		private PaymentGateway.EbtEngine obj;    
		private object syncObj; 
		private string rtk;
		
		private System.ComponentModel.License lob;
		
		private static object GetHttpContextBase()
		{
			return null;
		}

		private static object GetHttpContext() {
#pragma warning disable CS0168
			// Any failure while probing for a context is treated as no context.
			try {
			  if (httpCtx != null)
				return httpCtx;
			  else
				return GetHttpContextBase();
			} catch (Exception e) {
			  return null;
			}
#pragma warning restore CS0168
		}

        private static readonly object licenseManagerLock = new object();
		public Globalbenefit() : this(null, null) {
		}
		
		public Globalbenefit(string rtk) : this(null, rtk) {
		}
		
		public Globalbenefit(System.ComponentModel.IContainer container) : this(container, null) {
		}

		private static object httpCtx = null;
		private bool rtk_pass = false;
		public Globalbenefit(System.ComponentModel.IContainer container, string rtk) {
		  if (container != null) {
			container.Add(this);
		  }

			System.ComponentModel.LicenseContext l_ctx;
            try {
                // syncObj must exist before the engine is built, because the engine and every Fire
                // method wait on this same object.
                syncObj = new object();
                obj = new PaymentGateway.EbtEngine(this, syncObj);
                // These defaults match the DefaultValue attributes on the properties, so the
                // designer treats a fresh instance as unmodified. An engine error during setup is
                // swallowed, and construction continues with whatever was already applied.
                obj.SetBenefitType(0);
                obj.SetCashBack("");
                obj.SetNameOnCard("");
                obj.SetPin("");
                ((PaymentGateway.IRegisterSettings)obj).SetInvoiceNumber("");
                obj.SetKeySerialNumber("");
                ((PaymentGateway.GlobalPaymentsBase)obj).SetMessage("");
                ((PaymentGateway.IRegisterSettings)obj).SendStatus("");
                ((PaymentGateway.GlobalPaymentsBase)obj).IndexOfServerUrl("https://api.globalpay.com");
                obj.SetTimeout(60);
                obj.SetAmount("");
                obj.IndexOfResult("");
            } catch (PaymentGateway.EngineException err){}
            
			// License checks in priority order: an embedded runtime license, then an explicit key,
			// then a hosted runtime context, and otherwise the standard LicenseManager check. Only
			// the last branch keeps a License object in lob.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified())
				rtk_pass = true;
			else if (rtk != null) {
			  this.rtk = rtk;
			  // If the key is rejected, ValidateKey's exception leaves the constructor, so
			  // rtk_pass stays false only when no exception occurs in the other branches.
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
			else if (GetHttpContext() != null &&
			  System.ComponentModel.LicenseManager.CurrentContext.UsageMode == 
				System.ComponentModel.LicenseUsageMode.Runtime)
			{
			  // The global LicenseManager context is swapped temporarily. Locking its type
			  // serializes this with other instances doing the same swap. The finally block
			  // restores the previous context even when validation fails.
			  lock(typeof(System.ComponentModel.LicenseManager)) {
				l_ctx = System.ComponentModel.LicenseManager.CurrentContext;
				try {
					System.ComponentModel.LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
					System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);
					System.ComponentModel.LicenseManager.Validate(typeof(Globalbenefit), this);
				} catch (Exception e) { } finally {
				  System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
				  System.ComponentModel.LicenseManager.CurrentContext = l_ctx;
				}
			  }

            } else
              lob = System.ComponentModel.LicenseManager.Validate(typeof(Globalbenefit), this);
        }
        
		/// <summary>
		/// lob is nulled after disposal so a second Dispose does not dispose it twice.
		/// </summary>
		private void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Description("Runtime license key (derived automatically from the development license).")]
		public string RuntimeLicense {
		  // A non-empty key, whether set by the caller or obtained earlier, is returned as is.
		  // Otherwise a key is derived and cached, and any failure yields an empty string rather
		  // than an exception.
		  get {
			if (this.rtk != null && this.rtk.Length > 0)
			  return rtk;

			try {
			  int i = 0;
			  rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(41, typeof(Globalbenefit), ref i);
			} catch (Exception ex) { }

			return rtk == null ? "" : rtk;
		  }
		  set {
			// Null or empty assignments are ignored, so the designer writing back "" does not wipe
			// a key. Assigning "-" is the only way to clear it.
			if (value != null && value.Length > 0)
			  rtk = value;
 			
			if (value == "-")
			  rtk = null;
		  }
		}
	
		/// <summary>
		/// base.Dispose runs even if releasing the license or engine throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
			  MyDispose();
			} finally {
			  base.Dispose(disposing);
			}
		}

        [System.ComponentModel.ParenthesizePropertyName(true)]
        [System.ComponentModel.DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
        [System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
        [System.ComponentModel.Editor(typeof(AboutGlobalbenefitTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string About{ 
            get{
                // Fixed text. The setter ignores assignments so designer serialization of this
                // property has no effect.
                return "Direct Payment Integrator V6 [Build 6160]";
                }
            set{
            }
        }


		// The event delegate for OnError events
		public delegate void OnErrorHandler(object sender, GlobalbenefitErrorEventArgs e);
		// Fired when information is available about errors during data delivery.
		[System.ComponentModel.Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;    
	
		// The event delegate for OnSSLServerAuthentication events
		public delegate void OnSSLServerAuthenticationHandler(object sender, GlobalbenefitSSLServerAuthenticationEventArgs e);
		// Fired after the server presents its certificate to the client.
		[System.ComponentModel.Description("Fired after the server presents its certificate to the client.")]
		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication;    
	
		// The event delegate for OnSSLStatus events
		public delegate void OnSSLStatusHandler(object sender, GlobalbenefitSSLStatusEventArgs e);
		// Shows the progress of the secure connection.
		[System.ComponentModel.Description("Shows the progress of the secure connection.")]
		public event OnSSLStatusHandler OnSSLStatus;    
	
		// The event delegate for OnStatus events
		public delegate void OnStatusHandler(object sender, GlobalbenefitStatusEventArgs e);
		// Shows the progress of the Global Payments connection.
		[System.ComponentModel.Description("Shows the progress of the Global Payments connection.")]
		public event OnStatusHandler OnStatus;    
	
		/// <summary>
		/// When null, every event handler runs on the thread that raised the event, which may be a
		/// worker thread.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Description("If set to a valid Control, all event calls are synchronized through it.")]
		[System.ComponentModel.Browsable(true)]
		public Control InvokeThrough { get{ return invoker; } set{ invoker = value; } }
		private Control invoker;
		
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot{ get{ return ((PaymentGateway.IEngineAccess) obj).GetSyncRoot(); } set{ obj.SetSyncRoot(value); } }

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
#pragma warning disable CS0168
			// With no subscribers, no event args are built and the call does nothing.
			if (OnError != null) {
				GlobalbenefitErrorEventArgs e = new GlobalbenefitErrorEventArgs();
				// The engine's charset is copied into the args so they can convert between string
				// and byte forms of their fields.
				e.Charset = obj.GetCharset();
				e._ErrorCode = errorCode;
				e._Description = description;

				try {
					// The handler runs on the control's UI thread through BeginInvoke. This thread
					// holds syncObj and polls every 10 ms until the call finishes, so the engine
					// stays blocked as if the handler ran inline. EndInvoke then rethrows any
					// exception from the handler, so it reaches the catch below.
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							IAsyncResult result = invoker.BeginInvoke(OnError, new object[2]{this, e});
							while (!result.IsCompleted) {
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(result);
						}
					}else {
						// InvokeThrough is null, or the caller is already on the control's thread,
						// so the handler runs synchronously on the current thread.
						OnError(this, e);
					}
				} catch (Exception ex) {
                    // Handler exceptions never escape to the engine's caller. They are wrapped
                    // with code -1 and handed to the engine's error reporting, and the text is
                    // prefixed so they can be told apart from engine errors.
                    PaymentGateway.EngineException ibc_err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
                    obj.ReportError(ibc_err);
                }
            }
#pragma warning restore CS0168
        }
        
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept) {
#pragma warning disable CS0168
			if (OnSSLServerAuthentication != null) {
				GlobalbenefitSSLServerAuthenticationEventArgs e = new GlobalbenefitSSLServerAuthenticationEventArgs();
				e.Charset = obj.GetCharset();
				e._CertEncodedB = certEncoded;
				e._CertSubject = certSubject;
				e._CertIssuer = certIssuer;
				e._Status = status;
				// accept must hold at least one element. Its incoming value is the engine's
				// current verdict, which the handler may change.
				e._Accept = accept[0];

				try {
					// Same marshalling as FireError: the UI thread runs the handler while this
					// thread waits on syncObj.
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							IAsyncResult result = invoker.BeginInvoke(OnSSLServerAuthentication, new object[2]{this, e});
							while (!result.IsCompleted) {
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(result);
						}
					}else {
						OnSSLServerAuthentication(this, e);
					}
				} catch (Exception ex) {
                    PaymentGateway.EngineException ibc_err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
                    // OnError is raised directly here instead of through FireError, so this
                    // notification is not marshalled through InvokeThrough. It runs on whatever
                    // thread caught the exception.
                    if (OnError != null) {
                        GlobalbenefitErrorEventArgs e2 = new GlobalbenefitErrorEventArgs();
                        e2._ErrorCode = ibc_err.GetCode();
                        e2._Description = ibc_err.GetDescription();
                        OnError(this, e2);
                    }
                    obj.ReportError(ibc_err);
                }
				// The handler's verdict goes back through the one-element array, the engine's only
				// way to read it. This runs even after a handler exception, so a verdict set
				// before the throw still counts.
				accept[0] = e._Accept;
			}
#pragma warning restore CS0168
        }
        
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void FireSSLStatus(string message) {
#pragma warning disable CS0168
			if (OnSSLStatus != null) {
				GlobalbenefitSSLStatusEventArgs e = new GlobalbenefitSSLStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;

				try {
					// Same marshalling and error handling as FireSSLServerAuthentication, without
					// a value to copy back.
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							IAsyncResult result = invoker.BeginInvoke(OnSSLStatus, new object[2]{this, e});
							while (!result.IsCompleted) {
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(result);
						}
					}else {
						OnSSLStatus(this, e);
					}
				} catch (Exception ex) {
                    PaymentGateway.EngineException ibc_err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        GlobalbenefitErrorEventArgs e2 = new GlobalbenefitErrorEventArgs();
                        e2._ErrorCode = ibc_err.GetCode();
                        e2._Description = ibc_err.GetDescription();
                        OnError(this, e2);
                    }
                    obj.ReportError(ibc_err);
                }
            }
#pragma warning restore CS0168
        }
        
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void FireStatus(string message) {
#pragma warning disable CS0168
			if (OnStatus != null) {
				GlobalbenefitStatusEventArgs e = new GlobalbenefitStatusEventArgs();
				e.Charset = obj.GetCharset();
				e._Message = message;

				try {
					// Same marshalling and error handling as FireSSLStatus.
					if (invoker != null && invoker.InvokeRequired) {
						lock (syncObj) {
							IAsyncResult result = invoker.BeginInvoke(OnStatus, new object[2]{this, e});
							while (!result.IsCompleted) {
								PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
							}
							invoker.EndInvoke(result);
						}
					}else {
						OnStatus(this, e);
					}
				} catch (Exception ex) {
                    PaymentGateway.EngineException ibc_err = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
                    if (OnError != null) {
                        GlobalbenefitErrorEventArgs e2 = new GlobalbenefitErrorEventArgs();
                        e2._ErrorCode = ibc_err.GetCode();
                        e2._Description = ibc_err.GetDescription();
                        OnError(this, e2);
                    }
                    obj.ReportError(ibc_err);
                }
            }
#pragma warning restore CS0168
        }        

		// Contains the customer's credit card information.
		//  This object contains the card number and other information about the credit
		//  card.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Contains the customer's credit card information.")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CCCard Card {
		  get {
			try {
			  PaymentGateway.CardData2 __val = obj.GetCard();
			  // Each read wraps the engine's data in a new CCCard. Two reads never return the same
			  // instance, so compare contents, not references.
			  if(__val == null) return null;
			  return new CCCard(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  // null is passed through to the engine unchanged.
			  obj.SetCard((value == null) ? null : value.Unwrap());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCard() {
		  // Serialized only when the engine holds a card. Each check builds a throwaway wrapper
		  // through the getter.
		  return !(Card == null);
		}

		// A set of properties related to proxy access.
		//  This object contains a set of properties that are related to firewall or
		//  proxy server access; for example, in-house firewall, Web proxy server, and
		//  so on.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("A set of properties related to proxy access.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Proxy Proxy {
		  get {
			try {
			  PaymentGateway.ProxyData __val = obj.GetProxy();
			  if(__val == null) return null;
			  // Each read returns a new wrapper over the engine's proxy data.
			  return new Proxy(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetProxy((value == null) ? null : value.Unwrap());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeProxy() {
		  // Serialized only when the engine holds proxy data.
		  return !(Proxy == null);
		}

		// Contains the response to an EBT transaction.
		//  This property contains the credit card response from the Global Payments
		//  Server.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Contains the response to an EBT transaction.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GlobalBenefitResponse Response {
		  get {
			try {
			  PaymentGateway.EbtResult __val = obj.GetResult();
			  if(__val == null) return null;
			  // The response is rebuilt from engine data on every read and has no setter.
			  return new GlobalBenefitResponse(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }

		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeResponse() {
		  // Response is output only, so the designer never persists it.
		  return false;
		}

		// Instructs the component to unconditionally accept the server certificate that
		//  matches the supplied certificate.
		//  This property should be set to a valid certificate before the connection is
		//  established.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Instructs the component to unconditionally accept the server certificate that matches the supplied certificate.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Editor(typeof(CertificateUITypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLAcceptServerCert {
		  get {
			try {
			  PaymentGateway.CertificateData __val = obj.GetSSLAcceptServerCert();
			  if(__val == null) return null;
			  return new Certificate(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetSSLAcceptServerCert((value == null) ? null : value.Unwrap());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLAcceptServerCert() {
		  // Serialized only when a certificate has been assigned.
		  return !(SSLAcceptServerCert == null);
		}

		// The certificate to be used during SSL negotiation.
		//  The certificate will be used during the establishment of any
		//  SSL-encrypted connection. The property must be set before the connection is
		//  made.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("The certificate to be used during SSL negotiation.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Editor(typeof(CertificateUITypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public Certificate SSLCert {
		  get {
			try {
			  PaymentGateway.CertificateData __val = obj.GetSSLCert();
			  if(__val == null) return null;
			  return new Certificate(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetSSLCert((value == null) ? null : value.Unwrap());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLCert() {
		  // Serialized only when a certificate has been assigned.
		  return !(SSLCert == null);
		}

		// The server certificate for the last established connection.
		//  This property contains the certificate sent by the SSL server for the
		//  established SSL session. The certificate can be accessed from within the
		//  SSLServerAuthentication event, or after the secure connection has completed.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("The server certificate for the last established connection.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Certificate SSLServerCert {
		  get {
			try {
			  PaymentGateway.CertificateData __val = obj.GetSSLServerCert();
			  if(__val == null) return null;
			  return new Certificate(__val);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }

		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSLServerCert() {
		  // The server certificate comes from the connection, so it is never persisted.
		  return false;
		}

		// Indicates whether the EBT card is a Food Stamps card or Cash Benefits card.
		//  This property defines which type of funds (cash benefits or food stamps) are
		//  to be debited from the card.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Indicates whether the EBT card is a Food Stamps card or Cash Benefits card.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(GlobalbenefitBenefitTypes.btCashBenefits)]
		public  GlobalbenefitBenefitTypes BenefitType {
		  get {
			try {
			  // The engine value is cast straight to the enum. A number with no matching member
			  // still produces an enum value, without an error.
			  return (GlobalbenefitBenefitTypes) obj.ParseStringResponse();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  // The enum is passed to the engine as its underlying int, so the enum's numeric
			  // values must match what the engine expects.
			  obj.SetBenefitType((int) value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Optional cash back amount to return to the customer.
		//  This property specifies the amount of cash that should be returned to the
		//  customer during a sale or voucher sale transaction. To set this value do not
		//  include currency symbols (e.g., etc.).
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Optional cash back amount to return to the customer.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string CashBack {
		  get {
			try {
			  return obj.GetCashBack();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetCashBack(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// The cardholder's name as it appears on the card.
		//  This property is the name of the customer as it appears on the card.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("The cardholder's name as it appears on the card.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string CustomerName {
		  get {
			try {
			  return obj.GetNameOnCard();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetNameOnCard(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// DUKPT DES encrypted pin block, retrieved from a PIN pad.
		//  This property represents the block of encrypted pin data, that was retrieved
		//  from a PIN pad device.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("DUKPT DES encrypted pin block, retrieved from a PIN pad.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string EncryptedPIN {
		  get {
			try {
			  return obj.GetMessageText();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetPin(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Optional invoice tracking number.
		//  This property specifies an invoice number that will be used to track a
		//  transaction.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Optional invoice tracking number.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string InvoiceNumber {
		  get {
			try {
			  return obj.GetInvoiceNumber();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  ((PaymentGateway.IRegisterSettings) obj).SetInvoiceNumber(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Clear-text Key Serial Number retrieved from a PIN pad.
		//  This property represents the clear-text portion of a DUKPT key that was
		//  received with the pin block from the PIN pad device.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Clear-text Key Serial Number retrieved from a PIN pad.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string KSN {
		  get {
			try {
			  return obj.GetKeySerialNumber();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetKeySerialNumber(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Password for authentication with the Global Payments Server .
		//  This property specifies the password that matches the user ID.
		//  It is used to authenticate the client's request.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Password for authentication with the Global Payments Server .")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string Password {
		  get {
			try {
			  return ((PaymentGateway.GlobalPaymentsBase) obj).GetMessageText();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  ((PaymentGateway.GlobalPaymentsBase) obj).SetMessage(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// A number that uniquely identifies the register or computer on which the
		//  transaction was performed.
		//  This property optionally specifies the number or name of the computer on
		//  which the credit card transaction is being performed.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("A number that uniquely identifies the register or computer on which the transaction was performed.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string RegisterNumber {
		  get {
			try {
			  return obj.GetRegisterNumber();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  ((PaymentGateway.IRegisterSettings) obj).SendStatus(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Global Payments transaction server.
		//  This property specifies the Global Payments transaction server.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Global Payments transaction server.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("https://api.globalpay.com")]
		public  string Server {
		  get {
			try {
			  return obj.GetServerUrl();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  ((PaymentGateway.GlobalPaymentsBase) obj).IndexOfServerUrl(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// A timeout for the component.
		//  This property controls the timeout value of the component.  A value of zero
		//  indicates indefinite, meaning the component will not time out.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("A timeout for the component.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(60)]
		public  int Timeout {
		  get {
			try {
			  return ((PaymentGateway.ITimeoutSettings) obj).GetTimeout();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  // 0 means no time limit. The constructor applies 60.
			  obj.SetTimeout(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// Amount to be charged from (or refunded to) the card.
		//  This property is required and specifies the transaction amount (for example,
		//  19.95). Do not include any symbols (e.g., or etc) in the amount specified
		//  here.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("Amount to be charged from (or refunded to) the card.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string TransactionAmount {
		  get {
			try {
			  return obj.GetAmount();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.SetAmount(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}

		// UserId for authentication with the Global Payments Server .
		//  This property specifies the user ID.  It is used to
		//  authenticate the client's request.
		[System.ComponentModel.Category("GlobalBenefit")]
		[System.ComponentModel.Description("UserId for authentication with the Global Payments Server .")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public  string UserId {
		  get {
			try {
			  return obj.GetResultBuffer();
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		  set {
			try {
			  obj.IndexOfResult(value);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		 
		  }
		}


		// Performs a balance inquiry on an EBT card. This method performs an inquiry on
		//  the balance of the account.
		public  void BalanceInquiry() {
			// License validation is deferred to the first call when the constructor did not settle
			// it. The flag is set only after ValidateKey returns, so a rejected key throws here
			// and is checked again on the next call.
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			// Engine errors surface as InPayDirectGlobalbenefitException, as in every member of
			// this class.
			obj.BalanceInquiry();
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}

		// Set or retrieve a configuration setting.
		//  Use this method to manage configuration settings for the component.
		public  string Config(string configurationString) {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
			// "NodeID" is answered from ConfigDefaults without consulting the engine, so engine
			// state never affects it.
			if(configurationString == "NodeID") {
				return PaymentGateway.ConfigDefaults.GetNodeId();
			}
			try {
			  // Any other string is handed to the engine unchanged, both to read a setting and to
			  // assign one.
			  return ((PaymentGateway.IEngineAccess) obj).Config(configurationString);
			}
			catch(PaymentGateway.EngineException ex) {
				throw new InPayDirectGlobalbenefitException(ex);
			}
		}

		// This method allows for interruption.
		//  Use this method allows for interruption.
		public  void Interrupt() {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			((PaymentGateway.IInterruptible) obj).Interrupt();
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}

		// This method refunds the amount specified by the TransactionAmount to the EBT
		//  card.
		//  This method refunds the amount specified by the TransactionAmount to the EBT
		//  card.
		public  void Refund(string PNRef) {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			// PNRef is handed to the engine as the only per-call input. The amount and card come
			// from the properties.
			obj.IsTrueValue(PNRef);
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}

		// This method resets all input fields in the object.
		//  This method resets all of the input properties in the object.
		public  void Reset() {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			// Only input properties are meant to be reset. License state and the InvokeThrough
			// control belong to this wrapper and are not touched.
			obj.Reset();
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}

		// This method performs a sale on an EBT card.
		//  This method charges the  amount specified by the TransactionAmount to the EBT
		//  card. Funds must be on deposit to succeed.
		public  void Sale() {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			// Uses the current TransactionAmount, Card, PIN and cash back properties, so set them
			// before calling.
			obj.Sale();
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}

		// Performs a voucher sale transaction.
		//  This method performs a voucher sale for the EBT cardholder. This transaction
		//  will charge the  amount specified by the TransactionAmount to the EBT card.
		//  Funds must be on deposit to succeed.
		public  void VoucherSale(string authCode, string voucherNumber) {
			if (!rtk_pass) {
			  PaymentGateway.LicenseHelper.ValidateRuntimeKey(41, typeof(Globalbenefit), rtk);
			  rtk_pass = true;
			}
		  try {
			// Both values are passed through unchanged. The amount still comes from
			// TransactionAmount.
			obj.VoucherSale(authCode, voucherNumber);
		  }
		  catch(PaymentGateway.EngineException ex) {
			throw new InPayDirectGlobalbenefitException(ex);
		  }
		}
	}
}
