/*
 * Builds the request messages for card and benefit transactions: a shared header from
 * WriteCommonHeader, followed by either an authorization body (WriteAuthorizationMessage) or a
 * capture body (WriteCaptureMessage). Settings live in TextBuffer fields and in the Transaction
 * aggregate, which most getters and setters forward to. ResetState restores the defaults, and
 * ReadSetting exposes a few of them by name. WriteCommonHeader runs ValidateRequired before it
 * touches the writer, so a bad combination throws EngineException 593 before anything is written.
 * paymentType, together with whether PIN/KSN or voucher values are set, picks the PIN,
 * pinless-debit and voucher branches in both message bodies.
 */
namespace PaymentGateway
{
	using System;

	/// <summary>
	/// Overrides ClientReference, ResetState, ReadSetting and ValidateRequired. The last three also
	/// run the base GatewayConnection logic: ResetState first, ReadSetting as the fallback,
	/// ValidateRequired last.
	/// </summary>
	internal class EbtTransaction4 : GatewayConnection
	{
		/// <summary>
		/// Only 0, 1 or 2 get past SetPaymentType. ValidateRequired uses the Food Stamp messages
		/// for 1 and the Cash Benefit message for 2. Only 0 can make IsPinlessDebit true.
		/// </summary>
		private int paymentType;

		/// <summary>
		/// ResetState sets this to true. It is written to a message only when the narrow receipt
		/// condition in the two Write*Message methods holds.
		/// </summary>
		private bool receiptRequested;

		/// <summary>
		/// Set through the "IsPrepaidCard" setting. GetTransactionTypeCode returns "P" for it only
		/// when neither PIN check applies.
		/// </summary>
		protected internal bool PrepaidCard;

		/// <summary>
		/// Most accessors below forward to this aggregate under different member names, so each
		/// getter must stay paired with the setter that writes the same aggregate member.
		/// </summary>
		protected internal DetailAggregate2 Transaction = new DetailAggregate2();

		/// <summary>
		/// Written by SetErrorMessage (padded call with width 14). When v() on it is positive,
		/// ClientReference returns it instead of generating a value.
		/// </summary>
		private TextBuffer clientReference = new TextBuffer();

		private TextBuffer voucherCode = new TextBuffer();

		private TextBuffer voucherNumber = new TextBuffer();

		private TextBuffer customerCode = new TextBuffer();

		private TextBuffer customerZipCode = new TextBuffer();

		private TextBuffer customerAddressCode = new TextBuffer();

		/// <summary>
		/// Holds four semicolon-separated values, each 0 to 15, which FillTerminalCapabilities
		/// parses. ResetState sets it to "0;0;0;0".
		/// </summary>
		protected internal TextBuffer TerminalCapabilities = new TextBuffer();

		protected internal TextBuffer AuthCharacteristicsIndicator = new TextBuffer();

		protected internal TextBuffer EcommerceIndicator = new TextBuffer();

		/// <summary>
		/// When v() is positive on both this and PriorResponseCode, ResolveProcessingCode sets ECI
		/// "5" unless an explicit EcommerceIndicator is set. Both values are written near the end
		/// of the authorization message.
		/// </summary>
		protected internal TextBuffer PriorApprovalCode = new TextBuffer();

		protected internal TextBuffer PriorResponseCode = new TextBuffer();

		/// <summary>
		/// ResetState resets this with y(). It is not otherwise used in this class.
		/// </summary>
		public RecordWriter2 Message = new RecordWriter2();

		/// <summary>
		/// ResetState sets this to "0". In WriteCommonHeader, "2" or "4" selects format code 3, "5"
		/// or "6" selects 2, and any other value selects 1. The receipt flag is only written when
		/// this is "0".
		/// </summary>
		public TextBuffer ServiceCode = new TextBuffer();

		protected internal TextBuffer ConfirmationNumber = new TextBuffer();

		/// <summary>
		/// Stored by SetDebitPin with a limit of 16; DebitKsn uses 20. Whether both are set,
		/// together with paymentType, decides IsPinlessDebit and RequiresDebitPin.
		/// </summary>
		protected internal TextBuffer DebitPin = new TextBuffer();

		protected internal TextBuffer DebitKsn = new TextBuffer();

		public EbtTransaction4(object owner, object context) : base(owner, context)
		{
		}

		/// <summary>
		/// Returns the batch number, which is stored through SetCardPresence. For entry modes "4"
		/// and "8" it must be 0 (ValidateRequired), and the header writes 0 in its place.
		/// </summary>
		public new int ReadResponse()
		{
			return this.Transaction.GetBatchNumber();
		}

		/// <summary>
		/// Returns the stored clientReference when it is set. Otherwise it builds a value in the
		/// shared base TextBuffer: the tens and units of two ValueGenerator values, then the
		/// hundreds, tens and units of the transaction number, then "V006000". Example: transaction
		/// number 45 passes 0, 4 and 5. Only numbers below 1000 split into three single digits;
		/// 1234 passes 12, 3 and 4. Likewise, a generator value of 123 passes 12 and 3.
		/// </summary>
		public override string ClientReference()
		{
			string text;
			if (this.clientReference.v() > 0)
			{
				text = this.clientReference.S();
			}
			else
			{
				base.TextBuffer.y();
				ValueGenerator generator = ValueGenerator.B();
				int firstValue = generator.a();
				int secondValue = generator.W();
				base.TextBuffer.a(firstValue / 10);
				base.TextBuffer.a(firstValue % 10);
				base.TextBuffer.a(secondValue / 10);
				base.TextBuffer.a(secondValue % 10);
				// SendData is read again for each of the three parts. All three come from the same
				// Transaction value unless it changes in between.
				base.TextBuffer.a(this.SendData() / 100);
				base.TextBuffer.a(this.SendData() / 10 % 10);
				base.TextBuffer.a(this.SendData() % 10);
				base.TextBuffer.r("V006000");
				text = base.TextBuffer.c();
			}
			return text;
		}

		/// <summary>
		/// Returns the transaction number. ValidateRequired requires it to be 0 for entry modes "4"
		/// and "8" and greater than 0 for every other mode.
		/// </summary>
		public int SendData()
		{
			return this.Transaction.GetTransactionNumber();
		}

		/// <summary>
		/// Reads the aggregate's customer code, which SetTerminalId writes. The getters down to
		/// GetAuthCode pair with setters in the same crossed way: TerminalId/SetMerchantId,
		/// GetAccountId/SetTrackData, GetCustomerName/SetFundingSource, GetCashierId/SetAccountId,
		/// GetFundingSource/SetDateCode, GetDateCode/SetCashierId, GetTrackData/SetTrackData2 and
		/// GetAuthCode/WriteMerchantNumber.
		/// </summary>
		public string GetAccountNumber()
		{
			return this.Transaction.GetCustomerCode();
		}

		public string TerminalId()
		{
			return this.Transaction.GetInvoiceNumber();
		}

		public string GetAccountId()
		{
			return this.Transaction.GetOperatorId();
		}

		public string GetCustomerName()
		{
			return this.Transaction.GetOrderNumber();
		}

		public string GetCashierId()
		{
			return this.Transaction.GetShipToZip();
		}

		public string GetFundingSource()
		{
			return this.Transaction.GetTaxAmount();
		}

		public string GetDateCode()
		{
			return this.Transaction.GetSettlementAmount();
		}

		/// <summary>
		/// Reads TppId. ResetState sets it to "VNB005" through SetTrackData2. Both message bodies
		/// write it directly before GetAuthCode.
		/// </summary>
		public string GetTrackData()
		{
			return this.Transaction.GetTppId();
		}

		public string GetAuthCode()
		{
			return this.Transaction.GetVisaIdentifier();
		}

		public string GetConfirmationNumber()
		{
			return this.ConfirmationNumber.S();
		}

		public string GetDebitPin()
		{
			return this.DebitPin.S();
		}

		public string GetDebitKsn()
		{
			return this.DebitKsn.S();
		}

		public int GetPaymentType()
		{
			return this.paymentType;
		}

		public string GetVoucherCode()
		{
			return this.voucherCode.S();
		}

		public string GetVoucherNumber()
		{
			return this.voucherNumber.S();
		}

		public string GetAuthCharacteristicsIndicator()
		{
			return this.AuthCharacteristicsIndicator.S();
		}

		public string GetEcommerceIndicator()
		{
			return this.EcommerceIndicator.S();
		}

		public bool IsEncryptionEnabled()
		{
			return this.Transaction.UsesEncryptionChannel();
		}

		public bool IsReceiptRequested()
		{
			return this.receiptRequested;
		}

		public string GetCustomerCode()
		{
			return this.customerCode.S();
		}

		public string GetCustomerZipCode()
		{
			return this.customerZipCode.S();
		}

		public string GetCustomerAddressCode()
		{
			return this.customerAddressCode.S();
		}

		public string GetTerminalCapabilities()
		{
			return this.TerminalCapabilities.S();
		}

		/// <summary>
		/// The entry mode is the aggregate's TransactionCode buffer. Its values drive many
		/// branches: "4"/"8" zero the header's trailing numbers, "5" to "8" count as offline, "3"
		/// needs an auth code, and "1" allows the receipt flag.
		/// </summary>
		public string GetEntryMode()
		{
			return this.Transaction.TransactionCode.S();
		}

		public int GetRevisionNumber()
		{
			return this.Transaction.GetRevisionNumber();
		}

		public CardData2 GetCard()
		{
			return this.Transaction.GetCardData();
		}

		/// <summary>
		/// Writes the batch number that ReadResponse returns.
		/// </summary>
		public int SetCardPresence(int value)
		{
			return this.Transaction.SetBatchNumber(value);
		}

		/// <summary>
		/// Fills clientReference (width 14, mode 1). ClientReference returns this value when it is
		/// set.
		/// </summary>
		public int SetErrorMessage(string value)
		{
			return base.WriteFieldPadded(this.clientReference, value, 14, 1);
		}

		public int SetTransactionNumber(int value)
		{
			return this.Transaction.SetTransactionNumber(value);
		}

		public int SetTerminalId(string value)
		{
			return this.Transaction.SetCustomerCode(value);
		}

		public int SetMerchantId(string value)
		{
			return this.Transaction.SetInvoiceNumber(value);
		}

		public int SetTrackData(string value)
		{
			return this.Transaction.SetOperatorId(value);
		}

		public int SetFundingSource(string value)
		{
			return this.Transaction.SetOrderNumber(value);
		}

		public int SetAccountId(string value)
		{
			return this.Transaction.SetShipToZip(value);
		}

		public int SetDateCode(string value)
		{
			return this.Transaction.SetTaxAmount(value);
		}

		public int SetTrackData2(string value)
		{
			return this.Transaction.SetTppId(value);
		}

		public int SetCashierId(string value)
		{
			return this.Transaction.SetSettlementAmount(value);
		}

		public int WriteMerchantNumber(string value)
		{
			return this.Transaction.SetVisaIdentifier(value);
		}

		public int SetConfirmationNumber(string value)
		{
			// Width 6 with pad mode 4, the same call shape SetCustomerAddressCode uses.
			return base.WriteFieldPadded(this.ConfirmationNumber, value, 6, 4);
		}

		public int SetDebitPin(string value)
		{
			return base.WriteField(this.DebitPin, value, 16);
		}

		public int SetDebitKsn(string value)
		{
			return base.WriteField(this.DebitKsn, value, 20);
		}

		/// <summary>
		/// Example: 3 or -1 throws EngineException 593 and leaves the stored type unchanged. Values
		/// 0 to 2 are stored and the method returns 0.
		/// </summary>
		public int SetPaymentType(int value)
		{
			if (value < 0 || value > 2)
			{
				throw new EngineException(593, "Invalid EBTPaymentType specified.");
			}
			this.paymentType = value;
			return 0;
		}

		public int SetVoucherCode(string value)
		{
			return this.voucherCode.g(value);
		}

		public int SetVoucherNumber(string value)
		{
			return base.WriteField(this.voucherNumber, value, 15);
		}

		public int SetAuthCharacteristicsIndicator(string value)
		{
			return this.AuthCharacteristicsIndicator.g(value);
		}

		public int SetEcommerceIndicator(string value)
		{
			return this.EcommerceIndicator.g(value);
		}

		public int SetEncryptionEnabled(bool value)
		{
			return this.Transaction.SetUseEncryptionChannel(value);
		}

		public int SetReceiptRequested(bool value)
		{
			this.receiptRequested = value;
			return 0;
		}

		public int SetCustomerCode(string value)
		{
			return base.WriteFieldPadded(this.customerCode, value, 5, 2);
		}

		/// <summary>
		/// The D check runs before padding, so a value over 9 throws instead of reaching
		/// WriteFieldPadded.
		/// </summary>
		public int SetCustomerZipCode(string value)
		{
			if (((IEngineAccess)this).D(value) > 9)
			{
				throw new EngineException(593, "CustomerZipCode has a maximum length of 9 digits.");
			}
			return base.WriteFieldPadded(this.customerZipCode, value, 9, 0);
		}

		public int SetCustomerAddressCode(string value)
		{
			return base.WriteFieldPadded(this.customerAddressCode, value, 6, 4);
		}

		public int SetTerminalCapabilities(string value)
		{
			return this.TerminalCapabilities.g(value);
		}

		/// <summary>
		/// Writes the revision number. The header writes it as the last numeric field, and
		/// ValidateRequired requires 0 for entry modes "4"/"8".
		/// </summary>
		public int SetCardType(int value)
		{
			return this.Transaction.SetRevisionNumber(value);
		}

		public int SetEntryMode(string value)
		{
			return this.Transaction.TransactionCode.g(value);
		}

		public void SetCard(CardData2 card)
		{
			this.Transaction.SetCardData(card);
		}

		/// <summary>
		/// Calls base first, then clears Transaction before SetTrackData2. The "VNB005" default has
		/// to come after Clear or Clear would wipe it. Other defaults: paymentType 0, receipt
		/// requested, no prepaid, capabilities "0;0;0;0", ServiceCode "0". The PIN, KSN, voucher
		/// and customer buffers are reset with q().
		/// </summary>
		public override int ResetState()
		{
			int result = 0;
			base.ResetState();
			this.Transaction.Clear();
			this.SetTrackData2("VNB005");
			this.voucherCode.q();
			this.voucherNumber.q();
			this.paymentType = 0;
			this.receiptRequested = true;
			this.customerCode.q();
			this.customerZipCode.q();
			this.customerAddressCode.q();
			this.PrepaidCard = false;
			this.TerminalCapabilities.g("0;0;0;0");
			this.AuthCharacteristicsIndicator.q();
			this.EcommerceIndicator.q();
			this.PriorApprovalCode.q();
			this.PriorResponseCode.q();
			this.Message.y();
			this.ServiceCode.g("0");
			this.ConfirmationNumber.q();
			this.DebitPin.q();
			this.DebitKsn.q();
			return result;
		}

		/// <summary>
		/// Handles the names ACI, ECI, IsPrepaidCard, TerminalCapabilities and
		/// UseEncryptionChannel. For each name, one branch returns the current value (booleans as
		/// "True"/"False") and the other stores the request value and returns an empty string. Any
		/// other name goes to base.ReadSetting.
		/// </summary>
		protected internal override string ReadSetting(FieldReader request)
		{
			string result;
			if (request.c("ACI"))
			{
				if (request.y())
				{
					result = this.GetAuthCharacteristicsIndicator();
				}
				else
				{
					this.SetAuthCharacteristicsIndicator(request.c());
					result = "";
				}
			}
			else if (request.c("ECI"))
			{
				if (request.y())
				{
					result = this.GetEcommerceIndicator();
				}
				else
				{
					this.SetEcommerceIndicator(request.c());
					result = "";
				}
			}
			else if (request.c("IsPrepaidCard"))
			{
				if (request.y())
				{
					result = (this.PrepaidCard ? "True" : "False");
				}
				else
				{
					this.PrepaidCard = request.I();
					result = "";
				}
			}
			else if (request.c("TerminalCapabilities"))
			{
				if (request.y())
				{
					result = this.GetTerminalCapabilities();
				}
				else
				{
					this.SetTerminalCapabilities(request.c());
					result = "";
				}
			}
			else if (request.c("UseEncryptionChannel"))
			{
				if (request.y())
				{
					result = (this.IsEncryptionEnabled() ? "True" : "False");
				}
				else
				{
					this.SetEncryptionEnabled(request.I());
					result = "";
				}
			}
			else
			{
				result = base.ReadSetting(request);
			}
			return result;
		}

		/// <summary>
		/// Writes the header shared by both message bodies: format code, terminal and merchant
		/// identifiers, read indicator, service code, entry mode, terminal capabilities, card data,
		/// date code, terminal id and three trailing numbers. Example: ServiceCode "5" gives format
		/// code 2, and ServiceCode "0" gives 1.
		/// </summary>
		public virtual int WriteCommonHeader(RecordWriter2 writer)
		{
			int result = 0;
			TextBuffer buffer = new TextBuffer();
			int formatCode = 1;
			if (this.CompareText(this.ServiceCode.S(), "2") == 0 || this.CompareText(this.ServiceCode.S(), "4") == 0)
			{
				formatCode = 3;
			}
			else if (this.CompareText(this.ServiceCode.S(), "5") == 0 || this.CompareText(this.ServiceCode.S(), "6") == 0)
			{
				formatCode = 2;
			}
			// Validation comes before writer.y(), so an invalid setup throws before the writer is
			// touched. The return value is not checked; errors arrive only as exceptions.
			this.ValidateRequired();
			writer.y();
			FieldWriter.E(writer, 2);
			FieldWriter.B(writer, "*");
			FieldWriter.O(writer, formatCode, 1);
			FieldWriter.B(writer, base.TerminalId());
			FieldWriter.B(writer, ".");
			FieldWriter.B(writer, ((IMerchantSettings)this).GetMerchantNumber());
			// MerchantNumber(), with the 35 marker before it, is written only when D on it is
			// positive.
			if (((IEngineAccess)this).D(this.MerchantNumber()) > 0)
			{
				FieldWriter.E(writer, 35);
				FieldWriter.B(writer, this.MerchantNumber());
			}
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetCardReadIndicator());
			FieldWriter.B(writer, this.ServiceCode.S());
			FieldWriter.B(writer, this.GetEntryMode());
			FieldWriter.E(writer, 31);
			// May throw 593 on a malformed TerminalCapabilities setting. By that point the writer
			// already holds the start of the header.
			this.FillTerminalCapabilities(buffer);
			FieldWriter.B(writer, buffer.S());
			FieldWriter.E(writer, 28);
			// When IsCardPresent is true, the account number is followed by: for RequiresDebitPin,
			// the month-first expiry only if the year is above 0; for format codes 2 and 3, the
			// expiry; otherwise the CVV presence code, the CardholderName value (width 4 only when
			// CvvPresence is 1 and the name passes the D check) and the expiry.
			if (this.Transaction.CardData.IsCardPresent())
			{
				FieldWriter.B(writer, this.Transaction.CardData.AccountNumber());
				if (this.RequiresDebitPin())
				{
					FieldWriter.E(writer, 28);
					if (this.Transaction.CardData.ExpirationYear() > 0)
					{
						this.FillDateParts(buffer, false);
						FieldWriter.B(writer, buffer.S());
					}
				}
				else if (formatCode == 3 || formatCode == 2)
				{
					FieldWriter.E(writer, 28);
					this.FillDateParts(buffer, false);
					FieldWriter.B(writer, buffer.S());
				}
				else
				{
					FieldWriter.E(writer, 31);
					FieldWriter.B(writer, this.GetCvvPresenceCode());
					FieldWriter.E(writer, 31);
					FieldWriter.L(writer, this.Transaction.CardData.CardholderName(), (this.Transaction.CardData.CvvPresence() == 1 && ((IEngineAccess)this).D(this.Transaction.CardData.CardholderName()) > 0) ? 4 : 0, ' ', 1);
					FieldWriter.E(writer, 28);
					this.FillDateParts(buffer, false);
					FieldWriter.B(writer, buffer.S());
				}
			}
			else if (formatCode == 3 || formatCode == 2 || (this.CompareText(this.Transaction.GetCardType(), "D") == 0 && this.CompareText(this.GetEntryMode(), "5") == 0))
			{
				FieldWriter.B(writer, this.Transaction.CardData.AccountNumber());
				FieldWriter.B(writer, "=");
				// Reversed order puts the year first. Example: month 3, year 27 gives "2703" here
				// and "0327" in the month-first calls.
				this.FillDateParts(buffer, true);
				FieldWriter.B(writer, buffer.S());
			}
			else
			{
				FieldWriter.B(writer, this.Transaction.CardData.Track1());
			}
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetDateCode());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.TerminalId());
			FieldWriter.E(writer, 28);
			// The three checks share one condition. For entry modes "4" and "8", zeros replace the
			// batch number, transaction number and revision number, written with the arguments 1,
			// 3 and 1.
			if (this.CompareText(this.GetEntryMode(), "4") != 0 && this.CompareText(this.GetEntryMode(), "8") != 0)
			{
				FieldWriter.O(writer, this.ReadResponse(), 1);
			}
			else
			{
				FieldWriter.O(writer, 0, 1);
			}
			if (this.CompareText(this.GetEntryMode(), "4") != 0 && this.CompareText(this.GetEntryMode(), "8") != 0)
			{
				FieldWriter.O(writer, this.SendData(), 3);
			}
			else
			{
				FieldWriter.O(writer, 0, 3);
			}
			if (this.CompareText(this.GetEntryMode(), "4") != 0 && this.CompareText(this.GetEntryMode(), "8") != 0)
			{
				FieldWriter.O(writer, this.GetRevisionNumber(), 1);
			}
			else
			{
				FieldWriter.O(writer, 0, 1);
			}
			FieldWriter.E(writer, 28);
			return result;
		}

		/// <summary>
		/// For industry type 2, ResolveAciCode and ResolveProcessingCode run before the header,
		/// because this body writes the ECI and ACI codes the aggregate holds. For other industry
		/// types, whatever codes are already stored are written unchanged.
		/// </summary>
		public int WriteAuthorizationMessage(RecordWriter2 writer)
		{
			int result = 0;
			if (this.Transaction.GetIndustryType() == 2)
			{
				this.ResolveAciCode();
				this.ResolveProcessingCode();
			}
			this.WriteCommonHeader(writer);
			FieldWriter.B(writer, "6");
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetAccountId());
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.Transaction.GetEciCode());
			FieldWriter.E(writer, 28);
			// The zip and customer code are written only when the entry mode is not "2" or "3",
			// not offline, and IsCardPresent is true. The else branch writes a single 28 marker so
			// both paths emit the same number of fields.
			if (this.CompareText(this.GetEntryMode(), "2") != 0 && this.CompareText(this.GetEntryMode(), "3") != 0 && !this.IsOfflineEntry() && this.Transaction.CardData.IsCardPresent())
			{
				FieldWriter.B(writer, this.GetCustomerZipCode());
				FieldWriter.E(writer, 28);
				FieldWriter.B(writer, this.GetCustomerCode());
			}
			else
			{
				FieldWriter.E(writer, 28);
			}
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetFundingSource());
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetCustomerName());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.Transaction.GetAciCode());
			FieldWriter.E(writer, 28);
			// Offline entry modes ("5" to "8") send an empty transaction id.
			FieldWriter.B(writer, this.IsOfflineEntry() ? "" : this.Transaction.GetTransactionId());
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			// The PIN slot is filled only on a PIN or pinless path. Card type "D" with entry mode
			// "5" writes a 16-wide '0' fill. Card type "F" with both voucher code and voucher
			// number writes nothing. Every other case writes DebitPin.
			if (this.IsPinlessDebit() || this.RequiresDebitPin())
			{
				if (this.CompareText(this.Transaction.GetCardType(), "D") == 0 && this.CompareText(this.GetEntryMode(), "5") == 0)
				{
					FieldWriter.L(writer, "", 16, '0', 2);
				}
				else if (this.CompareText(this.Transaction.GetCardType(), "F") != 0 || this.voucherCode.v() <= 0 || this.voucherNumber.v() <= 0)
				{
					FieldWriter.B(writer, this.DebitPin.S());
				}
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.Transaction.GetCardType());
			FieldWriter.E(writer, 31);
			// Entry mode "M" leaves the confirmation number out. The capture message has no such
			// exception.
			FieldWriter.B(writer, (this.CompareText(this.GetEntryMode(), "M") == 0) ? "" : this.ConfirmationNumber.S());
			FieldWriter.E(writer, 31);
			if (this.IsPinlessDebit())
			{
				FieldWriter.B(writer, this.GetCustomerAddressCode());
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.voucherNumber.S());
			FieldWriter.E(writer, 31);
			// Card type "F" sends the voucher code in this slot; every other card type sends the
			// aggregate's auth code.
			FieldWriter.B(writer, (this.CompareText(this.Transaction.GetCardType(), "F") != 0) ? this.Transaction.GetAuthCode() : this.GetVoucherCode());
			FieldWriter.E(writer, 31);
			if (this.IsPinlessDebit() || this.RequiresDebitPin())
			{
				if (this.CompareText(this.Transaction.GetCardType(), "D") == 0 && this.CompareText(this.GetEntryMode(), "5") == 0)
				{
					FieldWriter.L(writer, "", 20, 'F', 2);
				}
				else if (this.CompareText(this.Transaction.GetCardType(), "F") != 0 || this.voucherCode.v() <= 0 || this.voucherNumber.v() <= 0)
				{
					// The KSN slot follows the same card-type rules as the PIN slot. Its width is
					// 20 when DebitKsn.v() exceeds 12 and 12 otherwise. Example: v() of 10 uses
					// 12, and 16 uses 20.
					FieldWriter.L(writer, this.DebitKsn.S(), (this.DebitKsn.v() > 12) ? 20 : 12, 'F', 2);
				}
			}
			FieldWriter.E(writer, 31);
			// The receipt flag is written only for ServiceCode "0", entry mode "1", no
			// RequiresDebitPin, and a confirmation number, funding source and tip amount that all
			// fail the D check. Even then it is "1" only when a receipt is requested, and
			// otherwise empty.
			if (this.CompareText(this.ServiceCode.S(), "0") == 0 && this.CompareText(this.GetEntryMode(), "1") == 0 && !this.RequiresDebitPin() && ((IEngineAccess)this).D(this.GetConfirmationNumber()) == 0 && ((IEngineAccess)this).D(this.GetFundingSource()) == 0 && ((IEngineAccess)this).D(this.Transaction.GetTipAmount()) == 0)
			{
				FieldWriter.B(writer, this.IsReceiptRequested() ? "1" : "");
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.GetTrackData());
			FieldWriter.B(writer, this.GetAuthCode());
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetAccountNumber());
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.PriorResponseCode.S());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.PriorApprovalCode.S());
			FieldWriter.B(writer, this.GetCashierId());
			FieldWriter.E(writer, 3);
			FieldWriter.g(writer);
			return result;
		}

		/// <summary>
		/// Uses the same header as authorization, then "2", food and beverage amounts, funding
		/// source, tip, transaction id and account id. It shares the PIN, voucher, KSN and receipt
		/// slots with the authorization message. It does not resolve ACI/ECI, always sends the
		/// confirmation number, and writes the zip only at the end.
		/// </summary>
		public int WriteCaptureMessage(RecordWriter2 writer)
		{
			int result = 0;
			this.WriteCommonHeader(writer);
			FieldWriter.B(writer, "2");
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.Transaction.GetFoodAmount());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.Transaction.GetBeverageAmount());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetFundingSource());
			FieldWriter.E(writer, 28);
			// The tip is left out for entry modes "2", "B" and "V", but its 28 marker is still
			// written.
			if (this.CompareText(this.GetEntryMode(), "2") != 0 && this.CompareText(this.GetEntryMode(), "B") != 0 && this.CompareText(this.GetEntryMode(), "V") != 0)
			{
				FieldWriter.B(writer, this.Transaction.GetTipAmount());
			}
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.IsOfflineEntry() ? "" : this.Transaction.GetTransactionId());
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, this.GetAccountId());
			FieldWriter.E(writer, 28);
			if (this.IsPinlessDebit() || this.RequiresDebitPin())
			{
				if (this.CompareText(this.Transaction.GetCardType(), "D") == 0 && this.CompareText(this.GetEntryMode(), "5") == 0)
				{
					FieldWriter.L(writer, "", 16, '0', 2);
				}
				else if (this.CompareText(this.Transaction.GetCardType(), "F") != 0 || this.voucherCode.v() <= 0 || this.voucherNumber.v() <= 0)
				{
					FieldWriter.B(writer, this.DebitPin.S());
				}
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.Transaction.GetCardType());
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.ConfirmationNumber.S());
			FieldWriter.E(writer, 31);
			if (this.IsPinlessDebit())
			{
				FieldWriter.B(writer, this.GetCustomerAddressCode());
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.voucherNumber.S());
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, (this.CompareText(this.Transaction.GetCardType(), "F") != 0) ? this.Transaction.GetAuthCode() : this.GetVoucherCode());
			FieldWriter.E(writer, 31);
			if (this.IsPinlessDebit() || this.RequiresDebitPin())
			{
				if (this.CompareText(this.Transaction.GetCardType(), "D") == 0 && this.CompareText(this.GetEntryMode(), "5") == 0)
				{
					FieldWriter.L(writer, "", 20, 'F', 2);
				}
				else if (this.CompareText(this.Transaction.GetCardType(), "F") != 0 || this.voucherCode.v() <= 0 || this.voucherNumber.v() <= 0)
				{
					FieldWriter.L(writer, this.DebitKsn.S(), (this.DebitKsn.v() > 12) ? 20 : 12, 'F', 2);
				}
			}
			FieldWriter.E(writer, 31);
			if (this.CompareText(this.ServiceCode.S(), "0") == 0 && this.CompareText(this.GetEntryMode(), "1") == 0 && !this.RequiresDebitPin() && ((IEngineAccess)this).D(this.GetConfirmationNumber()) == 0 && ((IEngineAccess)this).D(this.GetFundingSource()) == 0 && ((IEngineAccess)this).D(this.Transaction.GetTipAmount()) == 0)
			{
				FieldWriter.B(writer, this.IsReceiptRequested() ? "1" : "");
			}
			FieldWriter.E(writer, 31);
			FieldWriter.B(writer, this.GetTrackData());
			FieldWriter.B(writer, this.GetAuthCode());
			FieldWriter.E(writer, 28);
			// The trailing zip needs the entry mode not "2"/"3" and not offline, and is empty when
			// IsCardPresent is false.
			if (this.CompareText(this.GetEntryMode(), "2") != 0 && this.CompareText(this.GetEntryMode(), "3") != 0 && !this.IsOfflineEntry())
			{
				FieldWriter.B(writer, this.Transaction.CardData.IsCardPresent() ? this.GetCustomerZipCode() : "");
			}
			FieldWriter.E(writer, 3);
			FieldWriter.g(writer);
			return result;
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure throws EngineException 593;
		/// base.ValidateRequired runs only when all of them pass. Example: paymentType 1 with
		/// voucher code and number but IsCardPresent false passes the PIN-or-voucher check, then
		/// throws the keyed-card-data message.
		/// </summary>
		public override int ValidateRequired()
		{
			if ((this.CompareText(this.GetEntryMode(), "4") == 0 || this.CompareText(this.GetEntryMode(), "8") == 0) && this.ReadResponse() != 0)
			{
				throw new EngineException(593, "AuthOnly and AuthOnly Void transactions must specify a BatchNumber of 0.");
			}
			if ((this.CompareText(this.GetEntryMode(), "4") == 0 || this.CompareText(this.GetEntryMode(), "8") == 0) && this.SendData() != 0)
			{
				throw new EngineException(593, "AuthOnly and AuthOnly Void transactions must specify an TransactionNumber of 0.");
			}
			if ((this.CompareText(this.GetEntryMode(), "4") == 0 || this.CompareText(this.GetEntryMode(), "8") == 0) && this.GetRevisionNumber() != 0)
			{
				throw new EngineException(593, "AuthOnly and AuthOnly Void transactions must specify a RevisionNumber of 0.");
			}
			if ((this.CompareText(this.GetEntryMode(), "4") != 0 && this.CompareText(this.GetEntryMode(), "8") != 0) && this.SendData() == 0)
			{
				throw new EngineException(593, "TransactionNumber must be greater than 0.");
			}
			// Cash benefit (type 2) needs both PIN and KSN. Type 1 accepts either the PIN/KSN pair
			// or the voucher pair.
			if (this.GetPaymentType() == 2 && (this.DebitPin.v() == 0 || this.DebitKsn.v() == 0))
			{
				throw new EngineException(593, "Cash Benefit transactions require that both DebitPIN and DebitKSN be specified.");
			}
			if (this.GetPaymentType() == 1)
			{
				if ((this.DebitPin.v() == 0 || this.DebitKsn.v() == 0) && (this.voucherCode.v() == 0 || this.voucherNumber.v() == 0))
				{
					throw new EngineException(593, "Food Stamp transaction require that either a DebitPIN and DebitKSN or EBTVoucherCode and EBTVoucherNumber be specified.");
				}
				// Balance inquiry (entry "B") under type 1 throws only when both PIN and KSN are
				// empty.
				if (this.CompareText(this.GetEntryMode(), "B") == 0 && this.DebitPin.v() == 0 && this.DebitKsn.v() == 0)
				{
					throw new EngineException(593, "Food Stamp BalanceInquiry transactions require a DebitPIN and DebitKSN be specified.");
				}
				if ((this.voucherCode.v() > 0 && this.voucherNumber.v() > 0) && !this.Transaction.CardData.IsCardPresent())
				{
					throw new EngineException(593, "Food Stamp Voucher transactions require manually entered (keyed) card data.");
				}
			}
			if (this.Transaction.GetIndustryType() == 2 && !this.Transaction.CardData.IsCardPresent())
			{
				throw new EngineException(593, "Direct Marketing transactions must specify manually entered card data.");
			}
			// The message names CVVData, but the value checked is the card's CardholderName().
			if ((this.Transaction.CardData.IsCardPresent() && this.Transaction.CardData.CvvPresence() == 1) && ((IEngineAccess)this).D(this.Transaction.CardData.CardholderName()) == 0)
			{
				throw new EngineException(593, "You must specify a value for CVVData when CVVPresence is cvpProvided (1).");
			}
			if (this.CompareText(this.GetEntryMode(), "3") == 0 && ((IEngineAccess)this).D(this.Transaction.GetAuthCode()) == 0)
			{
				throw new EngineException(593, "You must specify an AuthCode when performing a TicketOnly (Capture/Force) Transaction.");
			}
			return base.ValidateRequired();
		}

		/// <summary>
		/// Precedence: an explicit AuthCharacteristicsIndicator wins. Otherwise transaction type 2
		/// gives "R", a customer code or zip gives "Y", and anything else stores an empty code.
		/// </summary>
		private int ResolveAciCode()
		{
			int result;
			if (((IEngineAccess)this).D(this.GetAuthCharacteristicsIndicator()) > 0)
			{
				result = this.Transaction.SetAciCode(this.GetAuthCharacteristicsIndicator());
			}
			else if (this.Transaction.GetTransactionType() == 2)
			{
				result = this.Transaction.SetAciCode("R");
			}
			else
			{
				if (((IEngineAccess)this).D(this.GetCustomerCode()) > 0 || ((IEngineAccess)this).D(this.GetCustomerZipCode()) > 0)
				{
					result = this.Transaction.SetAciCode("Y");
				}
				else
				{
					result = this.Transaction.SetAciCode("");
				}
			}
			return result;
		}

		/// <summary>
		/// An explicit EcommerceIndicator wins. Otherwise transaction types 1 to 3 map to the same
		/// digit, and a prior approval with a prior response gives "5". Failing both, the card type
		/// decides: 1, 3 or 4 give "7" with encryption on and "8" with it off; 2, 5 or 6 give "6";
		/// any other value, including the 0 from a failed lookup, gives "7".
		/// </summary>
		protected internal int ResolveProcessingCode()
		{
			int cardType;
			int result;
			if (((IEngineAccess)this).D(this.GetEcommerceIndicator()) > 0)
			{
				result = this.Transaction.SetEciCode(this.GetEcommerceIndicator());
			}
			else
			{
				switch (this.Transaction.GetTransactionType())
				{
				case 1:
					result = this.Transaction.SetEciCode("1");
					return result;
				case 2:
					result = this.Transaction.SetEciCode("2");
					return result;
				case 3:
					result = this.Transaction.SetEciCode("3");
					return result;
				}
				if (this.PriorApprovalCode.v() > 0 && this.PriorResponseCode.v() > 0)
				{
					result = this.Transaction.SetEciCode("5");
				}
				else
				{
					cardType = this.ResolveCardType(this.Transaction.CardData);
					if (cardType != 1 && cardType != 4 && cardType != 3)
					{
						if (cardType != 5 && cardType != 6 && cardType != 2)
						{
							result = this.Transaction.SetEciCode("7");
							return result;
						}
						result = this.Transaction.SetEciCode("6");
					}
					else if (this.IsEncryptionEnabled())
					{
						result = this.Transaction.SetEciCode("7");
					}
					else
					{
						result = this.Transaction.SetEciCode("8");
					}
				}
			}
			return result;
		}

		/// <summary>
		/// IsCardPresent gives "@", anything else gives "A". The header writes this right after a
		/// 28 marker.
		/// </summary>
		protected internal string GetCardReadIndicator()
		{
			string result;
			if (this.Transaction.CardData.IsCardPresent())
			{
				result = "@";
			}
			else
			{
				result = "A";
			}
			return result;
		}

		/// <summary>
		/// RequiresDebitPin yields "F" for paymentType 1 and "B" for 2. Otherwise pinless debit
		/// yields "D", a prepaid card "P", and anything else "C".
		/// </summary>
		protected internal string GetTransactionTypeCode()
		{
			string result;
			if (this.RequiresDebitPin())
			{
				if (this.paymentType == 1)
				{
					result = "F";
				}
				else
				{
					result = "B";
				}
			}
			else if (this.IsPinlessDebit())
			{
				result = "D";
			}
			else if (this.PrepaidCard)
			{
				result = "P";
			}
			else
			{
				result = "C";
			}
			return result;
		}

		/// <summary>
		/// CvvPresence 1 and 2 map to themselves, 3 maps to "9", and every other value, including
		/// 0, maps to "0".
		/// </summary>
		protected internal string GetCvvPresenceCode()
		{
			string result;
			switch (this.Transaction.CardData.CvvPresence())
			{
			case 1:
				result = "1";
				break;
			case 2:
				result = "2";
				break;
			case 3:
				result = "9";
				break;
			default:
				result = "0";
				break;
			}
			return result;
		}

		/// <summary>
		/// An empty setting gives the header "6000" for industry type 2 and "3000" otherwise. A set
		/// value must split into four ';' parts, each an integer from 0 to 15, and each is written
		/// as one hex character. Example: "0;10;2;15" gives "0A2F". The four-values error is thrown
		/// before any part is read if the splitter check fails.
		/// </summary>
		protected internal int FillTerminalCapabilities(TextBuffer target)
		{
			int result = 0;
			int position1 = 0;
			int position2 = 0;
			int position3 = 0;
			int position4 = 0;
			if (((IEngineAccess)this).D(this.GetTerminalCapabilities()) == 0)
			{
				if (this.Transaction.GetIndustryType() == 2)
				{
					position1 = 6;
				}
				else
				{
					position1 = 3;
				}
			}
			else
			{
				CsvSplitter splitter = new CsvSplitter();
				splitter.J(false);
				splitter.D(this.GetTerminalCapabilities(), ";");
				TextBuffer buffer = new TextBuffer();
				if (!splitter.u())
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value.  Four values must be specified, separated by semi-colons.");
				}
				buffer.g(splitter.O());
				position1 = buffer.h();
				if (position1 < 0 || position1 > 15)
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value for Position 1.");
				}
				if (!splitter.u())
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value.  Four values must be specified, separated by semi-colons.");
				}
				buffer.g(splitter.O());
				position2 = buffer.h();
				if (position2 < 0 || position2 > 15)
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value for Position 2.");
				}
				if (!splitter.u())
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value.  Four values must be specified, separated by semi-colons.");
				}
				buffer.g(splitter.O());
				position3 = buffer.h();
				if (position3 < 0 || position3 > 15)
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value for Position 3.");
				}
				if (!splitter.u())
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value.  Four values must be specified, separated by semi-colons.");
				}
				buffer.g(splitter.O());
				position4 = buffer.h();
				if (position4 < 0 || position4 > 15)
				{
					throw new EngineException(593, "Invalid TerminalCapabilities value for Position 4.");
				}
			}
			target.q();
			this.AppendHexDigit(target, position1);
			this.AppendHexDigit(target, position2);
			this.AppendHexDigit(target, position3);
			this.AppendHexDigit(target, position4);
			return result;
		}

		/// <summary>
		/// Month and year each get a leading "0" when below 10, and values of 10 or more get no
		/// prefix. Example: month 4, year 9 gives "0409", or "0904" when reversed.
		/// </summary>
		protected internal int FillDateParts(TextBuffer target, bool reversed)
		{
			int result = 0;
			target.q();
			TextBuffer first = new TextBuffer();
			if (this.Transaction.CardData.ExpirationMonth() < 10)
			{
				first.f("0");
			}
			first.y(this.Transaction.CardData.ExpirationMonth());
			TextBuffer second = new TextBuffer();
			if (this.Transaction.CardData.ExpirationYear() < 10)
			{
				second.f("0");
			}
			second.y(this.Transaction.CardData.ExpirationYear());
			if (reversed)
			{
				target.f(second.S());
				target.f(first.S());
			}
			else
			{
				target.f(first.S());
				target.f(second.S());
			}
			return result;
		}

		/// <summary>
		/// When IsCardPresent is false, the brand comes from Track1 through a CardBrand instance;
		/// otherwise it comes from the account number. An EngineException from either path returns
		/// 0 instead of propagating.
		/// </summary>
		protected internal int ResolveCardType(CardData2 card)
		{
			int result = 0;
			int result2;
			try
			{
				if (!card.IsCardPresent())
				{
					CardBrand brand = new CardBrand();
					brand.W(card.Track1());
					brand.nF();
					result = brand.c();
				}
				else
				{
					result = CardBrand.O(card.AccountNumber());
				}
			}
			catch (EngineException)
			{
				result = 0;
			}
			result2 = result;
			return result2;
		}

		/// <summary>
		/// Only paymentType 0 with both KSN and PIN set. This cannot overlap with RequiresDebitPin,
		/// which is false for type 0.
		/// </summary>
		protected internal bool IsPinlessDebit()
		{
			return this.paymentType == 0 && this.DebitKsn.v() > 0 && this.DebitPin.v() > 0;
		}

		/// <summary>
		/// Type 1 qualifies with a PIN/KSN pair or a voucher code/number pair. Type 2 qualifies
		/// only with PIN and KSN.
		/// </summary>
		protected internal bool RequiresDebitPin()
		{
			if (this.paymentType == 1 && ((this.DebitKsn.v() > 0 && this.DebitPin.v() > 0) || (this.voucherNumber.v() > 0 && this.voucherCode.v() > 0)))
			{
				return true;
			}
			return this.paymentType == 2 && this.DebitKsn.v() > 0 && this.DebitPin.v() > 0;
		}

		/// <summary>
		/// True only when the revision number is above 0 and the aggregate's transaction code is
		/// "1", "2" or "3".
		/// </summary>
		protected internal bool IsCardholderVerified()
		{
			bool result;
			if (this.Transaction.GetRevisionNumber() > 0 && (this.CompareText(this.Transaction.GetTransactionCode(), "1") == 0 || this.CompareText(this.Transaction.GetTransactionCode(), "2") == 0 || this.CompareText(this.Transaction.GetTransactionCode(), "3") == 0))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Entry modes "5", "6", "7" and "8" count as offline. Mode "8" also triggers the zeroed
		/// trailing fields in the header.
		/// </summary>
		protected internal bool IsOfflineEntry()
		{
			return this.CompareText(this.GetEntryMode(), "8") == 0 || this.CompareText(this.GetEntryMode(), "7") == 0 || this.CompareText(this.GetEntryMode(), "6") == 0 || this.CompareText(this.GetEntryMode(), "5") == 0;
		}

		/// <summary>
		/// Values 10 to 15 append "A" to "F", and 0 to 9 go through y(). Any other value appends
		/// nothing and returns 593 without throwing, so callers must range-check first, as
		/// FillTerminalCapabilities does.
		/// </summary>
		private int AppendHexDigit(TextBuffer target, int digit)
		{
			int result;
			if (digit == 10)
			{
				result = target.f("A");
			}
			else if (digit == 11)
			{
				result = target.f("B");
			}
			else if (digit == 12)
			{
				result = target.f("C");
			}
			else if (digit == 13)
			{
				result = target.f("D");
			}
			else if (digit == 14)
			{
				result = target.f("E");
			}
			else if (digit == 15)
			{
				result = target.f("F");
			}
			else if (digit >= 0 && digit < 10)
			{
				result = target.y(digit);
			}
			else
			{
				result = 593;
			}
			return result;
		}
	}
}
