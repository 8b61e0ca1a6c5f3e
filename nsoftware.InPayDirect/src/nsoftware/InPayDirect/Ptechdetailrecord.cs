using System;
using System.ComponentModel;
using System.Threading;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Contains fields of information common to all processing.</para>
	/// </summary>
	/// <remarks>
	/// <para>This class stores business-level information relevant to all transaction requests</para>
	/// </remarks>
	[
	DefaultEvent("OnError"),
	LicenseProviderAttribute(typeof(PtechdetailrecordExtraValues)),
	]
	public class Ptechdetailrecord : System.ComponentModel.Component, PaymentGateway.ErrorEventSink
    {
		/// <summary>
		/// The About text shows only the part after the last dot, so "6.0.6160" is shown as "Build
		/// 6160".
		/// </summary>
		private const string _rtVersion = "6.0.6160";
		static readonly object	licenseManagerLock = new object();
		private static object httpCtx = null;
		/// <summary>
		/// Always null, so GetHttpContext returns null unless httpCtx is set, and the Monitor
		/// branch in the constructor is then skipped.
		/// </summary>
		private static object GetHttpContextBase() {
			return null;
		}

		private static object GetHttpContext() {
			try {
				return httpCtx ?? GetHttpContextBase();
			} catch {
				return null;
			}
		}
		private PaymentGateway.AggregateXmlWrapper obj;
		private object syncObj;
		private String rtk;
		private System.ComponentModel.License lob;

		public delegate void OnErrorHandler(object sender, PtechdetailrecordErrorEventArgs e);

		/// <summary>
		/// Handler list behind OnError; add and remove are synchronized on the instance.
		/// </summary>
		private OnErrorHandler bxt;
		private System.Windows.Forms.Control invoker;

		public Ptechdetailrecord() : this((System.ComponentModel.IContainer)null) {
		}

		public Ptechdetailrecord(String rtk) : this((System.ComponentModel.IContainer)null, rtk) {
		}

		public Ptechdetailrecord(System.ComponentModel.IContainer container) : this(container, null) {
		}

		bool rtk_pass = false;
		/// <summary>
		/// Fields are seeded with the values named in the DefaultValue attributes, for example
		/// "0.00", "010101" and "000000", so designer serialization and Reset agree. Engine errors
		/// during seeding are ignored so that construction always reaches the licence check.
		/// </summary>
		public Ptechdetailrecord(System.ComponentModel.IContainer container, String rtk) : base() {
			if (container != null) container.Add(this);
			try {
				syncObj = new object();
				obj = new PaymentGateway.AggregateXmlWrapper(this, syncObj);
				obj.SetAmountStatus(0);
				obj.SetApprovalCode("");
				obj.SetAuthSource("");
				obj.SetCardExpMonth(1);
				obj.SetCardExpYear(1);
				obj.SetCardNumber("");
				obj.SetCardType("");
				obj.SetCvvResult("");
				obj.SetEci("");
				obj.SetEntryDataSource(0);
				obj.SetGratuityAmount("");
				obj.SetGoodsIndicator(0);
				obj.SetInvoiceNumber("");
				obj.SetNetworkId("");
				obj.SetSequenceNumber(1);
				obj.SetServerNumber("");
				obj.SetSettlementAmount("0.00");
				obj.SetTransactionDate("010101");
				obj.SetTransactionTime("000000");
				obj.SetTransactionType(1);
			   }
			catch (PaymentGateway.EngineException) {}
			// The licence is checked in this order: engine-level pass, then an explicit key, then
			// a locked runtime context, then normal validation, whose licence is kept in lob and
			// released in MyDispose.
			if (PaymentGateway.IEngineAccess.IsLicenseVerified()) {
				rtk_pass = true;
			} else if (rtk != null) {
				this.rtk = rtk;
				PaymentGateway.LicenseHelper.ValidateRuntimeKey(51, typeof(Ptechdetailrecord), rtk);
				rtk_pass = true;
			} else if (GetHttpContext() != null && (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)) {
				// Keep usage of LicenseManager in Monitor to prevent
				// cross-thread license context from being permanently altered.
				System.Threading.Monitor.Enter(typeof(LicenseManager));
				try {
					LicenseContext context = LicenseManager.CurrentContext;
					try {
						// The global context is swapped and locked only for this validation and is
						// restored in finally, even when validation throws.
						LicenseManager.CurrentContext = new PaymentGateway.RuntimeLicenseContext();
						LicenseManager.LockContext(licenseManagerLock);
						LicenseManager.Validate(typeof(Ptechdetailrecord), this);
					}
					catch( System.Exception) {
					} finally {
						LicenseManager.UnlockContext(licenseManagerLock);
						LicenseManager.CurrentContext = context;
					}
				} finally {
					System.Threading.Monitor.Exit(typeof(LicenseManager));
				}
			}
			else {
				lob = LicenseManager.Validate(typeof(Ptechdetailrecord), this);
			}
			}
		/// <summary>
		/// The licence is disposed once and cleared, so a second Dispose does not dispose it again.
		/// </summary>
		void MyDispose() {
			if (lob != null) {
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		/// <summary>
		/// Runtime license key (derived automatically from the development license).
		/// <para>This property can be set to <c>-</c> to clear the license key in memory.</para>
		/// </summary>
		[
		DefaultValue(""),
		Category("PTechDetailRecord"),
		Description("Runtime license key (derived automatically from the development license)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false)
		]
		public String RuntimeLicense {
			get {
				// Any non-empty cached key wins; the helper is asked only when no key is cached,
				// and its failure yields "".
				if (!(rtk==null || rtk.Length <= 0)) return rtk;
				try {
					int validationtype = 0;
					rtk = PaymentGateway.LicenseHelper.GetRuntimeKey(51, typeof(Ptechdetailrecord), ref validationtype);
				}
				catch (Exception) {
				}
				return (rtk==null)? "":rtk;
			}
			set {
				// A null or empty value leaves the key unchanged; only "-" clears it.
				if (value != null && value.Length > 0) rtk = value;
				if (value=="-") rtk = null;
			}
		}
		/// <summary>
		/// MyDispose runs before base disposal, and base disposal still runs if it throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}

    /// <summary>
      /// Information about the component. Click to visit the product web page.
    /// </summary>
    [
		DefaultValue("Direct Payment Integrator V6 - www.nsoftware.example"),
		ParenthesizePropertyName(true),
		Editor(typeof(AboutPtechdetailrecordTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
      Description("Information about the component. Click to visit the product web page.")
    ]
    public string About { get { return "Direct Payment Integrator V6 [Build "+_rtVersion.Substring(_rtVersion.LastIndexOf(".")+1)+"]"; } set { } }


		///<summary>Information about errors during data delivery.</summary>
		[
		Description("Information about errors during data delivery.")
		]
		public event OnErrorHandler OnError {
			[MethodImpl(MethodImplOptions.Synchronized)] add { bxt += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] remove { bxt -= value; }
		}

		/// <summary>
		///      If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(null),
		Description("If set to a valid Control, all event calls are synchronized through it.")
		]
		
		public System.Windows.Forms.Control InvokeThrough {
			get { return invoker; }
			set { invoker = value; }
		}

		
		#region Object Layer
		/// <summary>
		/// Gets or sets an object that can be used to synchronize access to this component.
		/// </summary>
		[
		Browsable(false),
		Description("Gets or sets an object that can be used to synchronize access to this component."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object SyncRoot {
			// The getter reads the sync object from the engine and the setter sends it back to the
			// engine.
			get { return ((PaymentGateway.IEngineAccess)(obj)).GetSyncRoot(); }
			set { obj.SetSyncRoot(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, String description) {
			PtechdetailrecordErrorEventArgs args = null;
			// Without subscribers no event args are built and nothing is raised.
			if (bxt == null) return;

			args = new PtechdetailrecordErrorEventArgs();
			args.Charset = obj.GetCharset();

			args._ErrorCode = errorCode;
			args._Description = description;
			try {
				// When the control needs marshalling, the handler runs on its thread while this
				// thread waits, in steps of 10, on syncObj until it has finished. The call
				// therefore stays synchronous.
				if (invoker != null && invoker.InvokeRequired) {
					lock(syncObj) {
					IAsyncResult ar = invoker.BeginInvoke(bxt, new object[] {this, args});
					while (!(ar.IsCompleted))
						PaymentGateway.ThreadWaiter.Wait(syncObj, 10);
					invoker.EndInvoke(ar);
					}
				}
				else
					bxt(this, args);
			}
			catch (Exception ex) {
				PaymentGateway.EngineException _ex = new PaymentGateway.EngineException(ex, -1, "External application error: " + ex.Message);
				obj.ReportError(_ex);
			}
		}


		/// <summary>
		///     Contains additional information required for the Hotel/Lodging industry.
		/// </summary>
		[
		Category("PTechDetailRecord"),
		Description("Contains additional information required for the Hotel/Lodging industry."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public PTechHotelInfo Hotel {
			get {
				try {
					PaymentGateway.HotelInfo retVal = obj.GetHotelInfo();
					// A null engine value gives a null property, and ShouldSerializeHotel then
					// skips it in the designer.
					return (retVal!=null) ? new PTechHotelInfo(retVal) : null;
				}
				catch (PaymentGateway.EngineException _ex) {
					throw new InPayDirectPtechdetailrecordException(_ex);
				}
			}
			set {
				try {
					obj.SetHotelInfo(value!=null? value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException _ex) {
					throw new InPayDirectPtechdetailrecordException(_ex);
				}
			}
		}
		/// <summary>
		/// Designer hook: the property is written only when hotel data is present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]private bool ShouldSerializeHotel() {
    return Hotel != null;
  }
		/// <summary>
		///     Supplies extra information for Commercial or Purchasing cards.
		/// </summary>
		[
		Category("PTechDetailRecord"),
		Description("Supplies extra information for Commercial or Purchasing cards."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public PTechLevel2 Level2Data {
			get {
				try {
					PaymentGateway.Level2Data retVal = obj.GetLevel2Data();
					return (retVal!=null) ? new PTechLevel2(retVal) : null;
				}
				catch (PaymentGateway.EngineException _ex) {
					throw new InPayDirectPtechdetailrecordException(_ex);
				}
			}
			set {
				try {
					obj.SetLevel2Data(value!=null? value.Unwrap() : null);
				}
				catch (PaymentGateway.EngineException _ex) {
					throw new InPayDirectPtechdetailrecordException(_ex);
				}
			}
		}
		/// <summary>
		/// Designer hook: the property is written only when Level 2 data is present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]private bool ShouldSerializeLevel2Data() {
    return Level2Data != null;
  }

    /// <summary>
    ///    Indicates whether SettlementAmount has been modified from the original authorization.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(PtechdetailrecordAmountStatus.asActualAmount),
    Description("Indicates whether SettlementAmount has been modified from the original authorization."),
    Browsable(true)
    ]
public PtechdetailrecordAmountStatus AmountStatus {
    get {
        // The value is cast from the engine's int without a range check, so an out-of-range int
        // gives an unnamed enum value.
        try { return (PtechdetailrecordAmountStatus)obj.GetAmountStatus();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetAmountStatus((int)value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    The Approval code returned in the response to the authorization linked to this transaction.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("The Approval code returned in the response to the authorization linked to this transaction."),
    Browsable(true)
    ]
public string ApprovalCode {
    get {
        try { return obj.GetApprovalCode();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetApprovalCode(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Indicates the source of the authorization code stored in ApprovalCode .
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Indicates the source of the authorization code stored in ApprovalCode ."),
    Browsable(true)
    ]
public string AuthSource {
    get {
        try { return obj.GetAuthSource();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetAuthSource(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Expiration month of the credit card specified by CardNumber .
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(1),
    Description("Expiration month of the credit card specified by CardNumber ."),
    Browsable(true)
    ]
public int CardExpMonth {
    get {
        try { return obj.GetCardExpMonth();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetCardExpMonth(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }
    /// <summary>
    ///    Expiration year of the credit card specified by CardNumber .
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(1),
    Description("Expiration year of the credit card specified by CardNumber ."),
    Browsable(true)
    ]
public int CardExpYear {
    get {
        try { return obj.GetCardExpYear();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetCardExpYear(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Customer's credit card number from the original authorization request.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Customer's credit card number from the original authorization request."),
    Browsable(true)
    ]
public string CardNumber {
    get {
        try { return obj.GetCardNumber();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetCardNumber(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Type of the credit card.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Type of the credit card."),
    Browsable(true)
    ]
public string CardType {
    get {
        try { return obj.GetCardType();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetCardType(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Contains the returned CVV result code if it was requested.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Contains the returned CVV result code if it was requested."),
    Browsable(true)
    ]
public string CVVResult {
    get {
        try { return obj.GetCvvResult();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetCvvResult(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Electronic Commerce Indicator from the original authorization request.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Electronic Commerce Indicator from the original authorization request."),
    Browsable(true)
    ]
public string ECI {
    get {
        try { return obj.GetEci();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetEci(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }
    /// <summary>
    ///    Should reflect the Entry Data Source sent in the original authorization request.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(PtechdetailrecordEntryDataSources.edsTrack1),
    Description("Should reflect the Entry Data Source sent in the original authorization request."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)
    ]
public PtechdetailrecordEntryDataSources EntryDataSource {
    get {
        try { return (PtechdetailrecordEntryDataSources)obj.GetEntryDataSource();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetEntryDataSource((int)value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Gratuity amount for settling restaurant industry transactions.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Gratuity amount for settling restaurant industry transactions."),
    Browsable(true)
    ]
public string GratuityAmount {
    get {
        try { return obj.GetGratuityAmount();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetGratuityAmount(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Indicates the type of goods being sold by an e-Commerce merchant.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(PtechdetailrecordGoodsIndicators.giPhysicalGoods),
    Description("Indicates the type of goods being sold by an e-Commerce merchant."),
    Browsable(true)
    ]
public PtechdetailrecordGoodsIndicators GoodsIndicator {
    get {
        try { return (PtechdetailrecordGoodsIndicators)obj.GetGoodsIndicator();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetGoodsIndicator((int)value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Determines the merchant's industry type.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(PtechdetailrecordIndustryTypes.pitRetail),
    Description("Determines the merchant's industry type."),
    Browsable(true)
    ]
public PtechdetailrecordIndustryTypes IndustryType {
    get {
        try { return (PtechdetailrecordIndustryTypes)obj.GetIndustryType();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetIndustryType((int)value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Invoice Number from the original authorization request.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Invoice Number from the original authorization request."),
    Browsable(true)
    ]
public string InvoiceNumber {
    get {
        try { return obj.GetInvoiceNumber();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetInvoiceNumber(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    The Authorizing network Id from the original authorization response.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("The Authorizing network Id from the original authorization response."),
    Browsable(true)
    ]
public string NetworkId {
    get {
        try { return obj.GetNetworkId();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetNetworkId(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Sequence number of the transaction.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(1),
    Description("Sequence number of the transaction."),
    Browsable(true)
    ]
public int SequenceNumber {
    get {
        try { return obj.GetSequenceNumber();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetSequenceNumber(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Used for restaurant transactions: Id number of the server making the transaction.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(""),
    Description("Used for restaurant transactions: Id number of the server making the transaction."),
    Browsable(true)
    ]
public string ServerNumber {
    get {
        try { return obj.GetServerNumber();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetServerNumber(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    The amount that the customer will be charged.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue("0.00"),
    Description("The amount that the customer will be charged."),
    Browsable(true)
    ]
public string SettlementAmount {
    // The amount is kept as text, so formatting is up to the caller; the default is "0.00".
    get {
        try { return obj.GetSettlementAmount();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetSettlementAmount(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Local Transaction Date from the original authorization response.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue("010101"),
    Description("Local Transaction Date from the original authorization response."),
    Browsable(true)
    ]
public string TransactionDate {
    // Kept as a six-character string; the default is "010101".
    get {
        try { return obj.GetTransactionDate();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetTransactionDate(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Local transaction time from the original authorization response.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue("000000"),
    Description("Local transaction time from the original authorization response."),
    Browsable(true)
    ]
public string TransactionTime {
    get {
        try { return obj.GetTransactionTime();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetTransactionTime(value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

    /// <summary>
    ///    Indicates transaction type for this detail record.
    /// </summary>
    [
    Category("PTechDetailRecord"),
    DefaultValue(PtechdetailrecordTransactionTypes.dttSale),
    Description("Indicates transaction type for this detail record."),
    Browsable(true)
    ]
public PtechdetailrecordTransactionTypes TransactionType {
    get {
        try { return (PtechdetailrecordTransactionTypes)obj.GetTransactionType();}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
    set {
        try { obj.SetTransactionType((int)value);}
        catch(PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
    }
  }

		/// <remarks>
		/// This method may be called at any time to set or query configuration settings for the component.
		/// </remarks>
		public String Config(String configurationString)
		{ 
		// The licence is checked once per instance on the first call to Config,
		// GetDetailAggregate, ParseAggregate or Reset unless the constructor already passed it.
		if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(51, typeof(Ptechdetailrecord), rtk); rtk_pass = true; }
			// "NodeID" is answered from the shared defaults and never reaches the engine.
			if (configurationString == "NodeID") return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				return ((PaymentGateway.IEngineAccess)(this.obj)).Config(configurationString);
			} catch (PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
			}
		

		/// <summary>
		///    Creates a structured string containing all of the selected business level information.
		///</summary>
		/// <remarks>
		///Using this method the developer can invoke the structuring of the aggregate string. The return value can then be used as part of the "LocalTransactionData" field when delivering the <code>Request</code> object.
		///This method returns a structured block of name value pairs containing all of the attributes that have been set on the <code>PTechDetailRecord</code> object.
		///Once the block has been retrieved and stored locally in the application it can be included in the message as the LocalTransactionData field.
		///</remarks>
		public String GetDetailAggregate() {
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(51, typeof(Ptechdetailrecord), rtk); rtk_pass = true; }
			try {
				// The aggregate is built from the current field values; call it after all fields
				// are set.
				return obj.GetXml();
			} catch (PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
		}
		

		/// <summary>
		///     Accepts a detail aggregate string and loads the corresponding values into the component.
		///</summary>
		/// <remarks>
		///This function allows for the use of a previously formatted detail record string such as one retrieved from the GetDetailAggregate method.
		///Once the contents of the request or response message have been placed into the component, this method can be invoked specifying the local transaction data string to be placed into the appropriate component attributes.
		/// </remarks>
		public void ParseAggregate(String aggregate) {
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(51, typeof(Ptechdetailrecord), rtk); rtk_pass = true; }
			try {
				// Values from the aggregate replace the current field values.
				obj.ParseXml(aggregate);
			} catch (PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
		}
		

		/// <summary>
		///     Resets all settings, including field values, to their default.
		///</summary>
		/// <remarks>
		/// Resets all settings, including all field values, to their default. Miscellaneous configuration settings are not affected by this method.To clear settings from the component, the Reset method must be called.Once called, the settings will no longer be in force.
		/// </remarks>
		public void Reset() {
			if (!rtk_pass) { PaymentGateway.LicenseHelper.ValidateRuntimeKey(51, typeof(Ptechdetailrecord), rtk); rtk_pass = true; }
			try {
				// Field values return to their defaults; miscellaneous configuration settings are
				// left as they are.
				obj.Reset();
			} catch (PaymentGateway.EngineException _ex) { throw new InPayDirectPtechdetailrecordException(_ex); }
		}
		#endregion
	}

}
