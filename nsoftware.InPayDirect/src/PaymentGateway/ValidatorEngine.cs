/*
 * Validates a payment card either locally or through the gateway's validate.asmx service, chosen
 * by the ValidationMode setting (1 for LOCAL, 0 for GLOBAL, the default). ValidateCard clears the
 * previous results first. In local mode it reads type, mod 10, expiry, length and data format from
 * the CardBrand object; in global mode it sends one request per check through PostAndLoad and
 * reads each answer with ReadResponseValue. GetNetworkId sends the credentials and card number and
 * copies the reply into a NetworkInfoData object. The setters write straight into the CardBrand
 * object that both modes read.
 */
using System;

using PaymentGateway;

namespace PaymentGateway {
	internal sealed class ValidatorEngine : GlobalPaymentsBase {
		/// <summary>
		/// Errors and status reach the caller only when the owner passed as ae is an
		/// ICoreComponent.
		/// </summary>
		public ValidatorEngine(object ae, object ag) : base(ae, ag) {
			if (ae is ICoreComponent) {
				this.component = (ICoreComponent)ae;
			}
			this.Reset();
		}
	
		public override void OnError(int ae, string ag) {
			if (this.component != null) {
				this.component.FireError(ae, ag);
			}
		}
	
		public void IndexOfResult(string ae) {
			if (this.component != null) {
				this.component.FireStatus(ae);
			}
		}
	
		public NetworkInfoData GetMessageText() {
			return this.networkInfo;
		}
	
		protected internal override string ReadSetting(FieldReader ae) {
			// A read returns "LOCAL" only for mode 1 and "GLOBAL" otherwise. A write must match
			// LOCAL or GLOBAL through KeyEncoding.E; anything else throws and leaves the mode
			// unchanged.
			if (ae.c("ValidationMode")) {
				if (ae.y()) {
					if (this.validationMode == 1) {
						return "LOCAL";
					}
					return "GLOBAL";
				}
				else {
					if (KeyEncoding.E(ae.c(), "LOCAL")) {
						this.validationMode = 1;
					}
					else {
						if (KeyEncoding.E(ae.c(), "GLOBAL")) {
							this.validationMode = 0;
						}
						else {
							throw new EngineException(-1, "Invalid ValidationMode config.");
						}
					}
					return "";
				}
			}
			else {
				return base.ReadSetting(ae);
			}
		}
	
		public int GetCardTypeCode() {
			return this.cardTypeCode;
		}
	
		public string GetResultBuffer() {
			return this.cardType.S();
		}
	
		public bool IsMod10Valid() {
			return this.mod10Valid;
		}
	
		public bool IsExpDateValid() {
			return this.expDateValid;
		}
	
		public int GetDataFormat() {
			return this.dataFormat;
		}
	
		public bool IsLengthValid() {
			return this.lengthValid;
		}
	
		public string GetRawResponse() {
			return this.card.O();
		}
	
		public int GetExpMonth() {
			return this.card.J();
		}
	
		public int GetExpYear() {
			return this.card.u();
		}
	
		public string GetTrackData() {
			return this.card.X();
		}
	
		public void SetMessage(string ae) {
			this.card.S(ae);
		}
	
		public void SetExpMonth(int ae) {
			this.card.v(ae);
		}
	
		public void SetExpYear(int ae) {
			this.card.E(ae);
		}
	
		public void FindTermType(string ae) {
			this.card.W(ae);
		}
	
		/// <summary>
		/// User id and password are checked before any request is made, and the method throws when
		/// v() is 0 for either. Returns 0.
		/// </summary>
		public int GetNetworkId() {
			int ae = 0;
			this.c(0);
			this.XmlReader.g();
			NameValueList ag = new NameValueList();
			if (this.ResultBuffer.v() == 0) {
				throw new EngineException(-1, "UserId is required for this transaction.");
			}
			if (this.messageBuffer.v() == 0) {
				throw new EngineException(-1, "Password is required for this transaction.");
			}
			this.SetField("GlobalUserName", this.ResultBuffer.S());
			this.SetField("GlobalPassword", this.messageBuffer.S());
			this.SetField("CardNumber", this.GetRawResponse());
			this.PostAndLoad("GlobalPay/validate.asmx/GetNetworkID");
			this.networkInfo.X(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/Result"));
			this.networkInfo.O(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/RespMSG"));
			this.networkInfo.k(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/AuthCode"));
			this.networkInfo.y(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/HostCode"));
			this.networkInfo.a(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/Message"));
			// Message2 holds name/value pairs; only OfflineSupported is copied from it.
			ag.ParseNameValues(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/Message2"));
			this.networkInfo.c(ag.FindValue("OfflineSupported"));
			return ae;
		}
	
		/// <summary>
		/// Every result field is cleared first so values from the previous card are not left
		/// behind. The commercial-card flag is filled only in global mode.
		/// </summary>
		public int ValidateCard() {
			int ae = 0;
			this.cardTypeCode = 0;
			this.cardType.q();
			this.mod10Valid = false;
			this.expDateValid = false;
			this.lengthValid = false;
			this.commercialCard = false;
			this.dataFormat = 0;
			if (this.validationMode == 1) {
				this.card.nL();
				this.cardTypeCode = this.card.c();
				this.cardType.g(this.card.g());
				this.mod10Valid = this.card.Z();
				this.expDateValid = this.card.nb();
				// A local check tests the number's length against its card type (American Express 15,
				// MasterCard 16, Visa 13, 16 or 19, any other 12 to 19); the commercial card flag stays false.
				int ag = this.card.O().Length;
				this.lengthValid = this.cardTypeCode == 3 ? ag == 15 : this.cardTypeCode == 2 ? ag == 16 : this.cardTypeCode == 1 ? (ag == 13 || ag == 16 || ag == 19) : (ag >= 12 && ag <= 19);
				this.dataFormat = this.card.nn();
				return ae;
			}
			else {
				// Track data is processed only when D returns a nonzero value for it. The data
				// format is then taken from the card; otherwise it stays 0.
				if (((IEngineAccess)this).D(this.card.X()) > 0) {
					this.card.nF();
					this.dataFormat = this.card.nn();
				}
				// The type code comes from CardBrand.O on the card number, while the type name
				// comes from the gateway. Each Request call below is a separate post that
				// overwrites one result field.
				this.cardTypeCode = CardBrand.O(this.GetRawResponse());
				this.RequestCardType();
				this.RequestValidMod10();
				this.RequestValidExpDate();
				this.RequestValidCardLength();
				this.RequestCommercialCard();
				return ae;
			}
		}
	
		/// <summary>
		/// The validation mode goes back to GLOBAL. The commercial-card flag is not cleared here,
		/// though ValidateCard clears it. base.Reset runs last.
		/// </summary>
		public override void Reset() {
			this.networkInfo = new NetworkInfoData();
			this.validationMode = 0;
			this.networkInfo.g();
			this.cardTypeCode = 0;
			this.cardType.q();
			this.mod10Valid = false;
			this.expDateValid = false;
			this.dataFormat = 0;
			this.lengthValid = false;
			base.Reset();
		}
	
		/// <summary>
		/// Each call sends a new IsCommercialCard request before returning the flag.
		/// </summary>
		public bool IsCommercialCard() {
			this.RequestCommercialCard();
			return this.commercialCard;
		}
	
		public int RequestCardType() {
			int ae = 0;
			this.c(0);
			this.SetField("CardNumber", this.GetRawResponse());
			this.PostAndLoad("GlobalPay/validate.asmx/GetCardType");
			this.cardType.g(this.ReadResponseValue());
			return ae;
		}
	
		public int RequestCommercialCard() {
			int ae = 0;
			this.c(0);
			this.SetField("CardNumber", this.GetRawResponse());
			this.PostAndLoad("GlobalPay/validate.asmx/IsCommercialCard");
			this.commercialCard = GlobalPaymentsBase.IsTrueValue(this.ReadResponseValue());
			return ae;
		}
	
		public int RequestValidCardLength() {
			int ae = 0;
			this.c(0);
			this.SetField("CardNumber", this.GetRawResponse());
			this.PostAndLoad("GlobalPay/validate.asmx/ValidCardLength");
			this.lengthValid = GlobalPaymentsBase.IsTrueValue(this.ReadResponseValue());
			return ae;
		}
	
		/// <summary>
		/// The expiry is formatted as month then year, with each part padded as described below,
		/// before it is posted. An out-of-range month or year throws before any request is made.
		/// </summary>
		public int RequestValidExpDate() {
			TextBuffer ae = new TextBuffer();
			int ag = 0;
			this.c(0);
			this.FormatExpDate(this.GetExpMonth(), this.GetExpYear(), ae);
			this.SetField("ExpDate", ae.S());
			this.PostAndLoad("/GlobalPay/validate.asmx/ValidExpDate");
			this.expDateValid = GlobalPaymentsBase.IsTrueValue(this.ReadResponseValue());
			return ag;
		}
	
		public int RequestValidMod10() {
			int ae = 0;
			this.c(0);
			this.SetField("CardNumber", this.GetRawResponse());
			this.PostAndLoad("GlobalPay/validate.asmx/ValidMod10");
			this.mod10Valid = GlobalPaymentsBase.IsTrueValue(this.ReadResponseValue());
			return ae;
		}
	
		/// <summary>
		/// The month must be 1 to 12. Years 2000 to 2099 are cut to their last two digits, so 2027
		/// becomes 27; 2105 is left as is and fails the 0 to 99 check. Values below 10 first get
		/// '0' passed to D, so month 3 or year 5 is preceded by one.
		/// </summary>
		private int FormatExpDate(int ae, int ag, TextBuffer ah) {
			if (ae < 1 || ae > 12) {
				throw new EngineException(-1, "Invalid expiration month. Must be between 1 and 12.");
			}
			if (ag >= 2000 && ag <= 2099) {
				ag %= 100;
			}
			if (ag < 0 || ag > 99) {
				throw new EngineException(-1, "Invalid expiration year. Must be between 00 and 99.");
			}
			if (ae < 10) {
				ah.D('0');
			}
			ah.y(ae);
			if (ag < 10) {
				ah.D('0');
			}
			ah.y(ag);
			return 0;
		}
	
		/// <summary>
		/// Reads the text at the response's root. Any exception while loading or reading yields "",
		/// which the callers pass to IsTrueValue or store as the card type.
		/// </summary>
		private string ReadResponseValue() {
			try {
				this.XmlReader.g();
				this.XmlReader.p(true);
				this.XmlReader.g(((GlobalPaymentsBase)this).ResponseXml.S());
				this.XmlReader.bN("/");
				return this.XmlReader.kw();
			}
			catch (System.Exception ) {
				return "";
			}
		}
	
		/// <summary>
		/// The reader is emptied before posting and reloaded from ResponseXml afterwards, so
		/// GetNetworkId's paths read this response. Returns 0.
		/// </summary>
		private int PostAndLoad(string ae) {
			int ag = 0;
			this.XmlReader.g();
			this.PostRequest(ae);
			this.XmlReader.p(true);
			this.XmlReader.g(((GlobalPaymentsBase)this).ResponseXml.S());
			return ag;
		}
	
		internal ICoreComponent component = null;
	
		/// <summary>
		/// Holds the card number, expiry and track data that both validation modes read.
		/// </summary>
		private CardBrand card = new CardBrand();
	
		private TextBuffer cardType = new TextBuffer();
	
		private NetworkInfoData networkInfo = new NetworkInfoData();
	
		private int cardTypeCode;
	
		private bool mod10Valid;
	
		private bool expDateValid;
	
		private int dataFormat;
	
		private bool lengthValid;
	
		private bool commercialCard;
	
		/// <summary>
		/// 1 selects local checks; 0, the Reset value, selects gateway checks.
		/// </summary>
		private int validationMode;
	}
}
