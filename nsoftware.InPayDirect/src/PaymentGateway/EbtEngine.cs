/*
 * Runs EBT card transactions against the gateway's ProcessEBTCard endpoint. Each public operation
 * first checks the benefit type (0 for cash benefit, 1 for food stamp) and the cash-back value. It
 * then goes through Transact or TransactWithPnRef into SendTransaction, which builds the request
 * from this engine's fields and the inherited register settings and posts it. ParseBalances then
 * fills the shared result object through the inherited ParseResponse and extracts the two balance
 * amounts from its message detail. The constructor calls Reset, and Reset clears the
 * per-transaction state between uses.
 */
using PaymentGateway;

namespace PaymentGateway {
	internal sealed class EbtEngine : IRegisterSettings {
		/// <summary>
		/// Errors and status reach the caller only when the owner passed as ae is a tU; otherwise
		/// they are dropped.
		/// </summary>
		public EbtEngine(object ae, object ag) : base(ae, ag) {
			if (ae is tU) {
				this.component = (tU)ae;
			}
			this.Reset();
		}
	
		public override void OnError(int ae, string ag) {
			if (this.component != null) {
				this.component.FireError(ae, ag);
			}
		}
	
		public void SendStatus(string ae) {
			if (this.component != null) {
				this.component.FireStatus(ae);
			}
		}
	
		public EbtResult GetResult() {
			return this.result;
		}
	
		public string GetKeySerialNumber() {
			return this.keySerialNumber.S();
		}
	
		public string GetMessageText() {
			return this.pin.S();
		}
	
		public string GetCashBack() {
			return this.cashBack.S();
		}
	
		public int ParseStringResponse() {
			return this.benefitType;
		}
	
		/// <summary>
		/// The value is stored first; when v() is 20 and e("FFFF") holds, tU(4) is applied.
		/// AppendServerId in IRegisterSettings uses the same rule. Always returns 0.
		/// </summary>
		public int SetKeySerialNumber(string ae) {
			int ag = 0;
			this.keySerialNumber.g(ae);
			if (this.keySerialNumber.v() == 20 && this.keySerialNumber.e("FFFF")) {
				this.keySerialNumber.tU(4);
			}
			return ag;
		}
	
		public int SetPin(string ae) {
			return this.pin.g(ae);
		}
	
		public int SetCashBack(string ae) {
			return this.cashBack.g(ae);
		}
	
		/// <summary>
		/// Only 0 and 1 are accepted, and anything else throws with the previous type kept. The
		/// operations below treat 0 as cash benefit and any other value as food stamp.
		/// </summary>
		public int SetBenefitType(int ae) {
			int ag = ae;
			switch (ag) {
			case 0:
			case 1:
				this.benefitType = ae;
				break;
			default:
				throw new EngineException(-1, "Invalid BenefitType.");
			}
			return 0;
		}
	
		/// <summary>
		/// Type 0 sends a cash benefit sale, with cash back allowed. Type 1 rejects any cash back
		/// before sending a food stamp sale.
		/// </summary>
		public int Sale() {
			if (!(this.ParseStringResponse() != 0)) {
				return this.Transact("CashBenefitSale");
			}
			else {
				if (this.cashBack.v() != 0) {
					throw new EngineException(-1, "CashBack is not allowed for food stamp transactions.");
				}
				return this.Transact("FoodStampSale");
			}
		}
	
		/// <summary>
		/// This is the food stamp return. It is rejected for the cash benefit type, when cash back
		/// is set, or when the PNRef is null or D returns 0 for it. The PNRef is sent in the
		/// request's PNRef field.
		/// </summary>
		public int IsTrueValue(string ae) {
			if (this.ParseStringResponse() == 0) {
				throw new EngineException(-1, "Return is not a valid transaction for Cash Benefit cards.");
			}
			if (this.cashBack.v() != 0) {
				throw new EngineException(-1, "CashBack is not allowed for food stamp transactions.");
			}
			if (ae == null || ((IEngineAccess)this).D(ae) == 0) {
				throw new EngineException(-1, "The PNRef parameter is required for food stamp returns.");
			}
			return this.TransactWithPnRef("FoodStampReturn", ae);
		}
	
		/// <summary>
		/// ae becomes the request's AuthCode and ag its VoucherNumber, sent as a Force transaction.
		/// Only the food stamp type without cash back gets this far.
		/// </summary>
		public int VoucherSale(string ae, string ag) {
			if (this.ParseStringResponse() == 0) {
				throw new EngineException(-1, "VoucherSale is only allowed for food stamps.");
			}
			if (this.cashBack.v() != 0) {
				throw new EngineException(-1, "CashBack is not allowed for food stamp transactions.");
			}
			return this.SendTransaction("Force", "", ae, ag);
		}
	
		public int BalanceInquiry() {
			// The cash-back value is emptied so an amount left over from an earlier sale is not
			// sent with the inquiry. It stays empty afterwards.
			this.SetCashBack("");
			return this.Transact("Inquire");
		}
	
		/// <summary>
		/// The key serial number is not cleared here and carries over between transactions.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.result.KL();
			this.pin.q();
			this.cashBack.q();
			this.benefitType = 0;
		}
	
		private int Transact(string ae) {
			return this.TransactWithPnRef(ae, "");
		}
	
		private int TransactWithPnRef(string ae, string ag) {
			return this.SendTransaction(ae, ag, "", "");
		}
	
		/// <summary>
		/// The four strings are the transaction type, PNRef, auth code and voucher number; the last
		/// two travel inside ExtData. Returns 0 in every path shown.
		/// </summary>
		private int SendTransaction(string ae, string ag, string ah, string an) {
			int ap = 0;
			// The response XML, the result and the reader are cleared first so nothing from the
			// previous transaction is parsed into this one.
			this.c(0);
			((GlobalPaymentsBase)this).ResponseXml.q();
			this.result.KL();
			this.XmlReader.g();
			TextBuffer au = new TextBuffer();
			// When the card is not marked present, its data is reloaded from track 1 before
			// AccountNumber, ExpiryMmYy and Track1 are read below.
			if (!this.CardData.IsCardPresent()) {
				this.CardData.ReloadFromTrack1();
			}
			this.SetSecureField(au, "TermType", this.GetTermType());
			// Force is "F" while duplicate checking is on (the Reset default) and "T" when it is
			// off. Like the other secure fields, it is collected in au and sent as ExtData.
			this.SetSecureField(au, "Force", this.DuplicateChecking ? "F" : "T");
			this.SetSecureField(au, "AuthCode", ah);
			this.SetSecureField(au, "VoucherNumber", an);
			this.SetSecureField(au, "KeySerialNumber", this.GetKeySerialNumber());
			this.SetField("GlobalUserName", this.GetResultBuffer());
			// base. reaches the inherited GetMessageText, not this class's getter; that getter
			// returns the pin, which the Pin field uses below.
			this.SetField("GlobalPassword", base.GetMessageText());
			this.SetField("TransType", ae);
			this.SetField("CardNum", this.CardData.AccountNumber());
			this.SetField("ExpDate", this.CardData.ExpiryMmYy());
			this.SetField("MagData", this.CardData.Track1());
			this.SetField("NameOnCard", this.GetNameOnCard());
			this.SetField("Amount", this.GetAmount());
			this.SetField("InvNum", this.GetInvoiceNumber());
			this.SetField("PNRef", ag);
			this.SetField("Pin", this.GetMessageText());
			this.SetField("RegisterNum", this.GetRegisterNumber());
			this.SetField("SureChargeAmt", "");
			this.SetField("CashBackAmt", this.GetCashBack());
			this.SetField("ExtData", au.S());
			this.PostRequest("GlobalPay/transact.asmx/ProcessEBTCard");
			// Parsing must follow PostRequest, because PostRequest supplies the ResponseXml that
			// ParseResponse reads.
			this.ParseBalances();
			return ap;
		}
	
		/// <summary>
		/// Both buffers start as the full message detail. 23 and 25 are the lengths of
		/// "FoodStampBalanceAmount:" and "CashBenefitBalanceAmount:", so the positions passed on
		/// skip each label, and the other label's position is passed as the end when it lies later.
		/// A missing cash label gives -1, which is never above a found food position, so the food
		/// value then takes the tU branch.
		/// </summary>
		private int ParseBalances() {
			int ae = 0;
			this.ParseResponse(this.result);
			TextBuffer ag = new TextBuffer();
			TextBuffer ah = new TextBuffer();
			ag.g(this.result.GetMessageDetail());
			ah.g(this.result.GetMessageDetail());
			int an = ag.b("FoodStampBalanceAmount:");
			int ap = ah.b("CashBenefitBalanceAmount:");
			if (an == -1) {
				ag.q();
			}
			else {
				if (an < ap) {
					ag.o(an + 23, ap);
				}
				else {
					ag.tU(an + 23);
				}
				ag.t();
			}
			if (ap == -1) {
				ah.q();
			}
			else {
				if (ap < an) {
					ah.o(ap + 25, an);
				}
				else {
					ah.tU(ap + 25);
				}
				ah.t();
			}
			this.result.SetFoodStampBalance(ag.S());
			this.result.SetCashBenefitBalance(ah.S());
			return ae;
		}
	
		internal tU component = null;
	
		private EbtResult result = new EbtResult();
	
		private TextBuffer keySerialNumber = new TextBuffer();
	
		private TextBuffer pin = new TextBuffer();
	
		private TextBuffer cashBack = new TextBuffer();
	
		private int benefitType;
	}
}
