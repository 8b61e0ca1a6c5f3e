/*
 * Holds the request settings shared by register-style gateway engines such as EbtEngine. These
 * cover card data, name on card, invoice and register numbers, amount, PNRef, EMV fields, and the
 * duplicate-checking, EMV-capable and card-verify flags. Subclasses read these while building
 * requests and, after a post, pass a result object to ParseResponse. ParseResponse copies the
 * response XML and its embedded ExtData into that object. ReadSetting exposes part of this state
 * as named configuration values, and ValidateSettings checks that credentials and a server are
 * set.
 */
using PaymentGateway;

namespace PaymentGateway {
	internal class IRegisterSettings : GlobalPaymentsBase {
		public IRegisterSettings(object ae, object ag) : base(ae, ag) {
			return;
		}
	
		public CardData2 GetCard() {
			return this.CardData;
		}
	
		public void SetCard(CardData2 ae) {
			this.CardData = ae;
		}
	
		public string GetNameOnCard() {
			return this.nameOnCard.S();
		}
	
		public string GetInvoiceNumber() {
			return this.InvoiceNumber.S();
		}
	
		public string GetRegisterNumber() {
			return this.RegisterNumber.S();
		}
	
		public string GetAmount() {
			return this.TransactionAmount.S();
		}
	
		public string GetPnRef() {
			return this.PnRefBuffer.S();
		}
	
		public string GetEmvData() {
			return this.EmvData.S();
		}
	
		public string GetEmvOnlinePin() {
			return this.EmvOnlinePin.S();
		}
	
		public string GetEmvOnlineKsn() {
			return this.EmvOnlineKsn.S();
		}
	
		public int GetEmvEntryDataSource() {
			return this.EmvEntryDataSource;
		}
	
		public string GetResponseEmvData() {
			return this.ResponseEmvData.S();
		}
	
		public int SetNameOnCard(string ae) {
			return this.nameOnCard.g(ae);
		}
	
		public int SetInvoiceNumber(string ae) {
			return this.InvoiceNumber.g(ae);
		}
	
		/// <summary>
		/// Stores the register number that GetRegisterNumber returns and EbtEngine sends as
		/// RegisterNum.
		/// </summary>
		public int SendStatus(string ae) {
			return this.RegisterNumber.g(ae);
		}
	
		public int SetAmount(string ae) {
			return this.TransactionAmount.g(ae);
		}
	
		/// <summary>
		/// Stores the PNRef that GetPnRef and the PNRef setting read back.
		/// </summary>
		public int AppendTax(string ae) {
			return this.PnRefBuffer.g(ae);
		}
	
		/// <summary>
		/// Stores EmvData through Formatter.W with 999 as the last argument; the EMV online PIN
		/// below goes through the same call with 16.
		/// </summary>
		public int AppendZip(string ae) {
			return this.Formatter.W(this.EmvData, ae, 999);
		}
	
		public int IndexOfServerUrl(string ae) {
			return this.Formatter.W(this.EmvOnlinePin, ae, 16);
		}
	
		/// <summary>
		/// After storing, a value for which v() is 20 and e("FFFF") holds gets tU(4), as in
		/// EbtEngine.SetKeySerialNumber. Always returns 0.
		/// </summary>
		public int AppendServerId(string ae) {
			int ag = 0;
			this.EmvOnlineKsn.g(ae);
			if (this.EmvOnlineKsn.v() == 20 && this.EmvOnlineKsn.e("FFFF")) {
				this.EmvOnlineKsn.tU(4);
			}
			return ag;
		}
	
		/// <summary>
		/// Only 0 to 3 are accepted; anything else throws and keeps the previous value.
		/// </summary>
		public int SetEmvEntryDataSource(int ae) {
			int ag = 0;
			int ah = ae;
			switch (ah) {
			case 0:
			case 1:
			case 2:
			case 3:
				this.EmvEntryDataSource = ae;
				break;
			default:
				throw new EngineException(-1, "Invalid value for EMVEntryDataSource.");
			}
			return ag;
		}
	
		/// <summary>
		/// A fresh CardData2 replaces the old one before ResetCard runs on it. Duplicate checking
		/// goes back on and the EMV-capable and card-verify flags go off. EmvEntryDataSource is
		/// left unchanged.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.CardData = new CardData2();
			this.DuplicateChecking = true;
			this.EmvData.q();
			this.EmvOnlineKsn.q();
			this.EmvOnlinePin.q();
			this.EmvCapable = false;
			this.CardVerify = false;
			this.PnRefBuffer.q();
			this.ResponseEmvData.q();
			this.CardData.ResetCard();
			this.nameOnCard.q();
			this.InvoiceNumber.q();
			this.RegisterNumber.q();
			this.TransactionAmount.q();
		}
	
		/// <summary>
		/// Checks user id, then password, then server, each by testing its buffer's v() against 0,
		/// and throws on the first that fails. Returns 0 when all pass.
		/// </summary>
		protected internal virtual int ValidateSettings() {
			if (!(this.ResultBuffer.v() != 0)) {
				throw new EngineException(-1, "UserId is required for this transaction.");
			}
			if (!(this.messageBuffer.v() != 0)) {
				throw new EngineException(-1, "Password is required for this transaction.");
			}
			if (!(this.ServerUrl.v() != 0)) {
				throw new EngineException(-1, "Server is required for this transaction.");
			}
			return 0;
		}
	
		protected internal int ParseResponse(RequestData ae) {
			int ah = 0;
			// The shared reader is emptied and loaded with the current ResponseXml. The raw XML is
			// also stored in ae through Lp. The method always returns 0.
			this.XmlReader.g();
			TextBuffer ap = new TextBuffer();
			XmlDocumentReader aq = new XmlDocumentReader(null,new object());
			aq.p(true);
			NameValueList au = new NameValueList();
			this.XmlReader.p(true);
			this.XmlReader.g(((GlobalPaymentsBase)this).ResponseXml.S());
			ae.Lp(((GlobalPaymentsBase)this).ResponseXml.S());
			ae.M(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/Result"));
			ae.B(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/RespMSG"));
			ae.g(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/Message"));
			ae.S(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/AuthCode"));
			ae.Lh(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/PNRef"));
			ae.y(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/HostCode"));
			ae.X(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/GetCVResult"));
			ae.c(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/GetCVResultTXT"));
			ae.Lf(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/GetCommercialCard"));
			ae.p(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/GetAVSResult"));
			ae.f(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/GetAVSResultTXT"));
			// EMVResponse goes to this engine's ResponseEmvData, not to ae, and is read back
			// through the ResponseEMVData setting.
			this.ResponseEmvData.g(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/EMVResponse"));
			// The ExtData content is wrapped in its own ExtData element and loaded into a second
			// reader, aq. The paths below then resolve under /ExtData without disturbing the main
			// reader.
			ap.g("<ExtData>");
			ap.f(((GlobalPaymentsBase)this).FieldExtractor.B(this.XmlReader, "/Response/ExtData"));
			ap.f("</ExtData>");
			aq.g(ap.S());
			aq.bN("/");
			// CardType and InvNum are looked up as name/value pairs in the text aq.kw() returns at
			// the root; the remaining values come from XML paths.
			au.ParseNameValues(aq.kw());
			ae.v(au.FindValue("CardType"));
			ae.h(au.FindValue("InvNum"));
			ae.u(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/BatchNum"));
			ae.E(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/ApprovedAmount"));
			ae.Q(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/BalanceDue"));
			ae.LA(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/BalanceAmount"));
			ae.LE(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/ReceiptData/MID"));
			ae.LS(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/ReceiptData/Trans_Id"));
			ae.Lj(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/ReceiptData/Val_Code"));
			ae.LL(((GlobalPaymentsBase)this).FieldExtractor.B(aq, "/ExtData/ExtReceiptData/TicketNumber"));
			return ah;
		}
	
		/// <summary>
		/// Each branch matches a setting name through c(name). When y() holds, the current value is
		/// returned as text; otherwise the value from c() is stored and "" is returned.
		/// </summary>
		protected internal override string ReadSetting(FieldReader ae) {
			if (ae.c("DuplicateChecking")) {
				if (ae.y()) {
					if (this.DuplicateChecking) {
						return "On";
					}
					return "Off";
				}
				else {
					// Duplicate checking turns on only when KeyEncoding.E matches the value
					// against "on"; any other value turns it off.
					this.DuplicateChecking = KeyEncoding.E(ae.c(), "on");
					return "";
				}
			}
			else {
				if (ae.c("CardVerify")) {
					if (ae.y()) {
						if (this.CardVerify) {
							return "True";
						}
						return "False";
					}
					else {
						this.CardVerify = ae.I();
						return "";
					}
				}
				else {
					if (ae.c("PNRef")) {
						if (ae.y()) {
							return this.GetPnRef();
						}
						this.AppendTax(ae.c());
						return "";
					}
					else {
						if (ae.c("EMVCapable")) {
							if (ae.y()) {
								if (this.EmvCapable) {
									return "True";
								}
								return "False";
							}
							else {
								this.EmvCapable = ae.I();
								return "";
							}
						}
						else {
							if (ae.c("EMVData")) {
								if (ae.y()) {
									return this.GetEmvData();
								}
								this.AppendZip(ae.c());
								return "";
							}
							else {
								if (ae.c("EMVOnlinePIN")) {
									if (ae.y()) {
										return this.GetEmvOnlinePin();
									}
									this.IndexOfServerUrl(ae.c());
									return "";
								}
								else {
									if (ae.c("EMVOnlineKSN")) {
										if (ae.y()) {
											return this.GetEmvOnlineKsn();
										}
										this.AppendServerId(ae.c());
										return "";
									}
									else {
										if (ae.c("EMVEntryDataSource")) {
											if (ae.y()) {
												return "" + this.GetEmvEntryDataSource();
											}
											this.SetEmvEntryDataSource(ae.Q());
											return "";
										}
										else {
											// ResponseEMVData can only be read; a write is
											// accepted and ignored.
											if (ae.c("ResponseEMVData")) {
												if (ae.y()) {
													return this.GetResponseEmvData();
												}
												return "";
											}
											else {
												// Names not matched above go to the base class.
												return base.ReadSetting(ae);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// EbtEngine sends this as Force: "F" when true, "T" when false. Reset sets it to true.
		/// </summary>
		protected internal bool DuplicateChecking;
	
		protected internal bool EmvCapable;
	
		/// <summary>
		/// Stays within 0 to 3, as enforced by SetEmvEntryDataSource.
		/// </summary>
		protected internal int EmvEntryDataSource;
	
		protected internal bool CardVerify;
	
		protected internal StringHelper Formatter = new StringHelper();
	
		protected internal TextBuffer EmvData = new TextBuffer();
	
		protected internal TextBuffer EmvOnlinePin = new TextBuffer();
	
		protected internal TextBuffer EmvOnlineKsn = new TextBuffer();
	
		protected internal TextBuffer PnRefBuffer = new TextBuffer();
	
		protected internal TextBuffer ResponseEmvData = new TextBuffer();
	
		/// <summary>
		/// Replaced by Reset. EbtEngine reads account number, expiry and track 1 from it.
		/// </summary>
		protected internal CardData2 CardData = new CardData2();
	
		private TextBuffer nameOnCard = new TextBuffer();
	
		protected internal TextBuffer InvoiceNumber = new TextBuffer();
	
		protected internal TextBuffer RegisterNumber = new TextBuffer();
	
		protected internal TextBuffer TransactionAmount = new TextBuffer();
	}
}
