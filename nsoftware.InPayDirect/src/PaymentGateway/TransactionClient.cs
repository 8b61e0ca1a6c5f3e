/*
 * Holds one payment client's request settings, card data and reply fields. It turns them into a
 * delimited request message and reads the host's fixed-layout reply back into separate fields. A
 * direct request runs SubmitTransaction, then BuildTransactionType, then BuildRequestMessage
 * (which begins with BuildRequestHeader) into requestBuffer, and then ExecuteTransaction and
 * ParseHostResponse over OutBuffer. In interleaved mode, QueueTransaction sends without waiting
 * and records a PendingResponse; DoEvents later matches replies through ProcessHostMessages and
 * expires stale entries, and both share pendingResponses under the pk lock. Reset has to run
 * before any request is built, because it sets the header defaults and sizes the POS and Amex
 * value lists that the Build methods require.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace PaymentGateway
{
	/// <summary>
	/// Request fields are written by the setters and read while a message is built. Reply fields
	/// are filled only by ParseHostResponse and emptied by ClearTransactionState, so they always
	/// describe the latest reply. Accessor names pair with the buffers their bodies show: for
	/// example, SetApprovalCode writes eciCode and GetCashBackAmount reads customerAddress, and
	/// that buffer is the one that reaches the message.
	/// </summary>
	internal class TransactionClient : GatewayClient
	{
		/// <summary>
		/// Kept in 0-3 by SetPrestigiousIndicator. For industry type 5, BuildRequestMessage writes
		/// 1, 2 and 3 as 'D', 'B' and 'S', and any other value as a space.
		/// </summary>
		private int prestigiousIndicator;
		/// <summary>
		/// Kept in 1-99 by SetRentalDuration and written after the industry letters for industry
		/// types 5 and 6. Reset sets it to 1.
		/// </summary>
		private int rentalDuration;

		/// <summary>
		/// Picks the transaction code in BuildTransactionType, which accepts 0-5, and the record
		/// type in BuildDetailAggregate, which accepts only 0-3. It is written by SetBatchNumber
		/// and read back by IsAttended. Because it is public, a direct assignment skips the
		/// IsInRange check that SetBatchNumber applies.
		/// </summary>
		public int transactionType;

		/// <summary>
		/// Held in 0-2 by SetDetailGoodsIndicator and copied into the detail record as its goods
		/// indicator.
		/// </summary>
		public int detailGoodsIndicator;

		/// <summary>
		/// True after Reset. When set, group 001 with "!010" is the first group of every message
		/// BuildRequestMessage builds, so each group after it is written with a 0x1D in front.
		/// </summary>
		private bool sendCommCardInd;

		/// <summary>
		/// Holds 0-4, decoded from reply group 001 by ParseHostResponse. ClearTransactionState sets
		/// it to 0, so 0 also stands for a reply with no group 001.
		/// </summary>
		private int commercialCardResponse;

		/// <summary>
		/// When true, BuildRequestMessage adds group 022, with an optional cash-over subgroup,
		/// followed by group 026.
		/// </summary>
		private bool allowPartialAuths;
		/// <summary>
		/// Read by BuildRequestHeader: for a confirmation header outside interleaved mode, false
		/// gives the digit '4' and true gives '0'.
		/// </summary>
		private bool useConfirmationRequest;
		/// <summary>
		/// When true, BuildTransactionType sends "5B" unless overrideTransactionCode replaces it.
		/// Industry types other than 5 and 6 also get " B00" in the industry slot.
		/// </summary>
		private bool isBillPayment;
		/// <summary>
		/// When true, BuildTransactionType sends "57" whatever the transaction type or bill-payment
		/// flag is.
		/// </summary>
		private bool overrideTransactionCode;
		/// <summary>
		/// When true and the card brand is 3 or 4, group 029 carries the ZIP and address. When
		/// IsCardPresent() is false, it also leaves the normal address slot empty.
		/// </summary>
		private bool sendExtendedAvs;

		/// <summary>
		/// On processor 0, this adds a bare group 053 only while no token is set, so storing a
		/// token stops further token requests.
		/// </summary>
		protected internal bool requestToken;
		/// <summary>
		/// Switches SubmitTransaction to QueueTransaction, forces the header digit '4', and makes
		/// DoEvents read and expire queued replies. It changes only through the InterleavedMode
		/// setting and Reset.
		/// </summary>
		protected internal bool interleavedMode;
		/// <summary>
		/// True only while QueueTransaction opens the connection under pk. DoEvents skips
		/// ProcessHostMessages during that time, and QueueTransaction's finally block clears the
		/// flag even when the connect throws.
		/// </summary>
		protected internal bool awaitingHostReply;

		/// <summary>
		/// Given in seconds. QueueTransaction multiplies it by 1000 to set each entry's deadline.
		/// Reset sets 60.
		/// </summary>
		protected internal int interleavedTimeout;
		/// <summary>
		/// Queue cap checked at the start of each QueueTransaction. With the Reset value of 10, the
		/// eleventh outstanding request throws 596.
		/// </summary>
		protected internal int maxPendingResponses;

		/// <summary>
		/// Card source for headers, detail records and brand lookup. SetCardData swaps the object,
		/// and Reset calls ResetCard on whichever object is current at that moment.
		/// </summary>
		protected internal CardData2 cardData = new CardData2();

		/// <summary>
		/// Outgoing message. BuildRequestHeader calls y() on it before writing, so every build
		/// starts over. ExecuteTransaction, Transmit and the terminal activation methods all send
		/// this same buffer.
		/// </summary>
		public RecordWriter2 requestBuffer = new RecordWriter2();

		/// <summary>
		/// Set through SetIncrementalTransId with a limit of 15. BuildRequestMessage writes it only
		/// when aciCode passes the "I" check and the ID is not empty.
		/// </summary>
		protected internal TextBuffer incrementalTransId = new TextBuffer();

		/// <summary>
		/// AVS address used by the address slot and by group 029. GetCashBackAmount reads it, and
		/// SetCustomerAddress writes it with a 19-character limit.
		/// </summary>
		public TextBuffer customerAddress = new TextBuffer();

		/// <summary>
		/// ZIP with spaces and hyphens already removed, limited to 9 characters and read through
		/// GetSnapshot.
		/// </summary>
		public TextBuffer customerZip = new TextBuffer();

		/// <summary>
		/// Written by SetGenKey and read by GetTransactionAmount. BuildRequestMessage sends it in
		/// the amount slot, and BuildDetailAggregate falls back to it when the reply has no amount.
		/// Reset sets it to "0".
		/// </summary>
		public TextBuffer cardNumber = new TextBuffer();

		/// <summary>
		/// One character, set by SetSharingGroup or the ACI setting and read by TerminalId. It
		/// fills the header slot after the merchant category code and the detail record's requested
		/// ACI. Reset sets "Y".
		/// </summary>
		public TextBuffer aciCode = new TextBuffer();

		/// <summary>
		/// One character, set by MerchantCity and read by ProcessSale. It is used in the header, in
		/// the industry-4 CVV skip rule and in the detail record. Reset and ActivateTerminal both
		/// set "N".
		/// </summary>
		public TextBuffer cardholderId = new TextBuffer();

		/// <summary>
		/// Either empty or a value SetCavv accepts at length 28. Together with xid, a non-empty
		/// value triggers group 017.
		/// </summary>
		public TextBuffer cavv = new TextBuffer();

		/// <summary>
		/// One character, written by SetApprovalCode or the ECI setting and read by GetEciCode;
		/// Reset sets "7". Group 014 carries it, except for transaction types 4 and 5 on processor
		/// 0.
		/// </summary>
		public TextBuffer eciCode = new TextBuffer();

		/// <summary>
		/// Empty, a 28-length value stored whole, or a value limited to 20. It fills the first
		/// 40-character field of group 017.
		/// </summary>
		public TextBuffer xid = new TextBuffer();

		public TextBuffer billingDetail = new TextBuffer();

		/// <summary>
		/// Optional account data source character. BuildRequestHeader writes back the source it
		/// computed, so after a build this field holds the source that was sent.
		/// </summary>
		private TextBuffer accountDataSource = new TextBuffer();
		private TextBuffer cashOverAmount = new TextBuffer();
		private TextBuffer chipConditionCode = new TextBuffer();
		/// <summary>
		/// Filtered EMV text from SetEmvData. When it is present, the header's device code becomes
		/// "X", groups 027 and 055 are sent, and on processor 0 the account source falls back to
		/// "G".
		/// </summary>
		private TextBuffer emvData = new TextBuffer();
		private TextBuffer additionalData1 = new TextBuffer();
		private TextBuffer additionalData2 = new TextBuffer();
		/// <summary>
		/// Raw "Name=Value;" text. ValidatePosDataCodes applies it to posDataCodeValues only when a
		/// request that sends group 027 is built.
		/// </summary>
		private TextBuffer posDataCode = new TextBuffer();
		/// <summary>
		/// Raw "Name=Value|" text, parsed into amexCnpValues by ValidateAmexCnpData. It is used
		/// only when the card brand is 3.
		/// </summary>
		private TextBuffer amexCnpInternetPhoneData = new TextBuffer();
		private TextBuffer amexCpGoodsSoldData = new TextBuffer();
		private TextBuffer heartlandDeviceId = new TextBuffer();
		private TextBuffer authenticationCode = new TextBuffer();
		/// <summary>
		/// On processor 0, a non-empty ETB changes the header letter to 'W' or 'X', blanks the CVV
		/// value in group 007 and adds group 052.
		/// </summary>
		private TextBuffer tsysEtb = new TextBuffer();
		private TextBuffer cvv2Option = new TextBuffer();

		/// <summary>
		/// Request token on processor 0, which reply group 053 also overwrites. When set, the
		/// header letter is 'Y', the account source is '@', and the token replaces the card number.
		/// </summary>
		protected internal TextBuffer token = new TextBuffer();
		/// <summary>
		/// Normalized by FormatSurchargeAmount to 9 characters starting with D or C, or left empty.
		/// It is sent as is in group 025.
		/// </summary>
		protected internal TextBuffer surchargeAmount = new TextBuffer();
		protected internal TextBuffer mobileDeviceType = new TextBuffer();
		protected internal TextBuffer domainServer = new TextBuffer();
		protected internal TextBuffer pfIdentifier = new TextBuffer();
		protected internal TextBuffer pfSubMerchantName = new TextBuffer();
		protected internal TextBuffer pfSubMerchantIdentifier = new TextBuffer();
		protected internal TextBuffer pfSubMerchantCity = new TextBuffer();
		protected internal TextBuffer pfSubMerchantState = new TextBuffer();
		protected internal TextBuffer pfSubMerchantCountry = new TextBuffer();
		protected internal TextBuffer pfSubMerchantPostalCode = new TextBuffer();
		protected internal TextBuffer authorizationIndicator = new TextBuffer();
		protected internal TextBuffer retailDepartmentName = new TextBuffer();
		protected internal TextBuffer locationDetailName = new TextBuffer();
		protected internal TextBuffer locationDetailAddress = new TextBuffer();
		protected internal TextBuffer locationDetailCity = new TextBuffer();
		protected internal TextBuffer locationDetailRegion = new TextBuffer();
		protected internal TextBuffer locationDetailCountry = new TextBuffer();
		protected internal TextBuffer locationDetailPostal = new TextBuffer();

		/// <summary>
		/// PendingResponse entries in send order, each holding a transaction number, a deadline and
		/// a stored detail record. ExpirePendingResponses relies on this order, because it stops at
		/// the first entry whose deadline is still ahead.
		/// </summary>
		protected internal ObjectList pendingResponses = new ObjectList();

		/// <summary>
		/// Twelve POS data code positions, sized by Reset and filled by ValidatePosDataCodes.
		/// BuildPosDataCode throws unless r() gives 12.
		/// </summary>
		private FieldList posDataCodeValues = new FieldList();
		/// <summary>
		/// Nine Amex card-not-present slots, sized by Reset. BuildAmexCnpData needs exactly nine.
		/// </summary>
		private FieldList amexCnpValues = new FieldList();
		/// <summary>
		/// One Amex goods-sold slot, sized by Reset. BuildAmexCpData needs exactly one.
		/// </summary>
		private FieldList amexCpValues = new FieldList();
		/// <summary>
		/// Scratch space shared by the three Build methods. Each one starts with y() on it, so its
		/// result has to be taken with c() before the next build runs.
		/// </summary>
		private RecordWriter2 scratchBuffer = new RecordWriter2();
		private TextBuffer purchaseIdentifier = new TextBuffer();

		/// <summary>
		/// XML output of the non-interleaved detail build. BuildDetailAggregate clears it at the
		/// start.
		/// </summary>
		protected internal TextBuffer detailAggregate = new TextBuffer();
		/// <summary>
		/// Working buffer for the interleaved path of BuildDetailAggregate, which loads a stored
		/// record into it and writes the updated record back.
		/// </summary>
		protected internal TextBuffer aggregateBuffer = new TextBuffer();

		/// <summary>
		/// The reply fields from here on are filled by ParseHostResponse, from fixed offsets or
		/// from optional groups, and emptied by ClearTransactionState.
		/// </summary>
		private TextBuffer responseCvvResult = new TextBuffer();
		private TextBuffer responseAvs = new TextBuffer();
		private TextBuffer responseAci = new TextBuffer();
		private TextBuffer responseCode = new TextBuffer();
		private TextBuffer responseDate = new TextBuffer();
		private TextBuffer responseTime = new TextBuffer();
		private TextBuffer responseTransactionNumber = new TextBuffer();
		private TextBuffer responseStoreNumber = new TextBuffer();
		private TextBuffer responseTerminalNumber = new TextBuffer();
		private TextBuffer responseRetrievalNumber = new TextBuffer();
		private TextBuffer responseApprovalCode = new TextBuffer();
		private TextBuffer responseText = new TextBuffer();
		private TextBuffer responseTransactionId = new TextBuffer();
		private TextBuffer responseValidationCode = new TextBuffer();
		private TextBuffer responseAuthSource = new TextBuffer();
		private TextBuffer responseCavv = new TextBuffer();
		private TextBuffer responseCardLevelResults = new TextBuffer();

		/// <summary>
		/// Amount from reply group 022 entry type "10". BuildAggregate and BuildDetailAggregate use
		/// it as the authorized amount. It is a reply field and is cleared with the others.
		/// </summary>
		protected internal TextBuffer primaryAccountData = new TextBuffer();
		private TextBuffer responseCashOverAmount = new TextBuffer();
		private TextBuffer responseEmvData = new TextBuffer();

		/// <summary>
		/// Token status text from reply group 053, up to its first 0x1C.
		/// </summary>
		protected internal TextBuffer responseTokenStatus = new TextBuffer();
		/// <summary>
		/// Five characters from reply group 048, read through the ResponseCardholderVerification
		/// setting.
		/// </summary>
		protected internal TextBuffer transactionLevelData = new TextBuffer();
		/// <summary>
		/// One character from reply group 061. BuildDetailAggregate also adds it to the record's
		/// extension as "SQI=".
		/// </summary>
		protected internal TextBuffer cvv2ResponseCode = new TextBuffer();

		/// <summary>
		/// Starts with the busy flag clear, so the first SubmitTransaction, ActivateTerminal,
		/// DeactivateTerminal or RetrieveToken call is accepted.
		/// </summary>
		public TransactionClient(object owner, object state) : base(owner, state)
		{
			this.Interrupted = false;
		}

		public CardData2 GetCardData()
		{
			return this.cardData;
		}

		public void SetCardData(CardData2 value)
		{
			this.cardData = value;
		}

		/// <summary>
		/// Copies the current reply fields into a new DebitResponseData. It reads reply state only,
		/// so calling it before a reply has been parsed yields empty values and commercial card
		/// type 0.
		/// </summary>
		protected internal DebitResponseData BuildAggregate()
		{
			DebitResponseData data = new DebitResponseData();
			data.SetApprovalCode(this.GetResponseApprovalCode());
			data.SetAuthorizedAmount(this.GetPrimaryAccountData());
			data.SetAuthSource(this.GetResponseAuthSource());
			data.SetAvsResult(this.GetResponseAvs());
			data.SetCode(this.GetResponseCode());
			data.SetCommercialCardType(this.GetCommercialCardResponse());
			data.SetCvvResult(this.GetResponseCvvResult());
			data.SetRetrievalNumber(this.GetResponseRetrievalNumber());
			data.SetReturnedAci(this.GetResponseAci());
			data.SetText(this.GetResponseText());
			data.SetTransactionDate(this.GetResponseDate());
			data.SetTransactionId(this.GetResponseTransactionId());
			data.SetTransactionNumber(this.GetResponseTransactionNumber());
			data.SetTransactionTime(this.GetResponseTime());
			data.SetValidationCode(this.GetResponseValidationCode());
			data.SetCardLevel(this.GetResponseCardLevelResults());
			data.SetCvv2ResponseCode(this.GetCvv2ResponseCode());
			return data;
		}

		public int GetPrestigiousIndicator()
		{
			return this.prestigiousIndicator;
		}

		public int GetRentalDuration()
		{
			return this.rentalDuration;
		}

		public string GetIncrementalTransId()
		{
			return this.incrementalTransId.S();
		}

		/// <summary>
		/// Processor 1 turns sentinel inclusion off on the current card object. Other values leave
		/// that flag as it is. The method returns 0 in every case.
		/// </summary>
		protected internal override int SetProcessor(int value)
		{
			base.SetProcessor(value);
			if (value == 1)
			{
				this.cardData.IncludeSentinels = false;
			}
			return 0;
		}

		/// <summary>
		/// Both bounds are allowed: 1 and 99 pass, while 0 and 100 throw 502 and leave the old
		/// value.
		/// </summary>
		public int SetRentalDuration(int value)
		{
			if (value < 1 || value > 99)
			{
				throw new EngineException(502, "RentalDuration must be between 1 and 99 days.");
			}
			this.rentalDuration = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 through 3. A value of 4 or a negative value throws 502.
		/// </summary>
		public int SetPrestigiousIndicator(int value)
		{
			if (value < 0 || value >= 4)
			{
				throw new EngineException(502, "Invalid Prestigious Property Indicator.");
			}
			this.prestigiousIndicator = value;
			return 0;
		}

		/// <summary>
		/// The limit of 15 matches the width that BuildRequestMessage fills with spaces when it
		/// writes the ID.
		/// </summary>
		public int SetIncrementalTransId(string value)
		{
			return base.SetField(this.incrementalTransId, value, 15);
		}

		public int SetCustomerAddress(string value)
		{
			return base.SetField(this.customerAddress, value, 19);
		}

		public int SetCustomerZip(string value)
		{
			TextBuffer stripped = new TextBuffer();
			// Spaces and hyphens are removed before the 9-character limit applies, so "12345-6789"
			// fits.
			FieldWriter.D(stripped, value, " -");
			return base.SetFieldValue(this.customerZip, stripped.S(), 9, 1);
		}

		/// <summary>
		/// Writes only cardNumber, which GetTransactionAmount returns and BuildRequestMessage sends
		/// as the amount. The GetGenKey that RetrieveToken and group 049 use comes from the base
		/// class.
		/// </summary>
		public int SetGenKey(string value)
		{
			return base.SetFieldValue(this.cardNumber, value, 12, 2);
		}

		public int SetCavv(string value)
		{
			// CAVV must be empty or exactly 28 characters.
			if (base.D(value) != 0 && base.D(value) != 28)
			{
				throw new EngineException(501, "CAVV must be a 28-byte Base-64 encoded value.");
			}
			// The value is stored as given. No check beyond the length test is made here.
			return this.cavv.g(value);
		}

		public int SetXid(string value)
		{
			// An empty value clears xid and returns before either length rule applies.
			if (base.D(value) == 0)
			{
				this.xid.q();
				return 0;
			}
			// A 28-character XID is stored whole; any other length is limited to 20.
			if (base.D(value) == 28)
			{
				this.xid.g(value);
				this.xid.f();
				return 0;
			}
			return base.SetField(this.xid, value, 20);
		}

		public int SetSharingGroup(string value)
		{
			return base.SetField(this.aciCode, value, 1);
		}

		public int MerchantCity(string value)
		{
			return base.SetField(this.cardholderId, value, 1);
		}

		public int SetApprovalCode(string value)
		{
			return base.SetField(this.eciCode, value, 1);
		}

		/// <summary>
		/// Stores into transactionType. IsInRange(value, 6) is the only gate, and a rejected value
		/// throws 503 and keeps the old type.
		/// </summary>
		public int SetBatchNumber(int value)
		{
			if (!base.IsInRange(value, 6))
			{
				throw new EngineException(503, "Invalid value for this property.");
			}
			this.transactionType = value;
			return 0;
		}

		/// <summary>
		/// 0, 1 and 2 are accepted; 3 throws 503.
		/// </summary>
		public int SetDetailGoodsIndicator(int value)
		{
			if (value < 0 || value >= 3)
			{
				throw new EngineException(503, "Invalid value for DetailGoodsIndicator.");
			}
			this.detailGoodsIndicator = value;
			return 0;
		}

		public int SetPurchaseIdentifier(string value)
		{
			return base.SetFieldValue(this.purchaseIdentifier, value, 25, 1);
		}

		public int SetAllowPartialAuths(bool value)
		{
			this.allowPartialAuths = value;
			return 0;
		}

		/// <summary>
		/// Limit 1 with mode 0. BuildRequestHeader may replace this value with the source it
		/// actually sends.
		/// </summary>
		public int SetAccountDataSource(string value)
		{
			return base.SetFieldValue(this.accountDataSource, value, 1, 0);
		}

		/// <summary>
		/// Cash-over amount with a limit of 12. Group 022 accepts it only for brand 4 on industries
		/// 1 or 3, or on industry 2 when the processor is 1.
		/// </summary>
		public int SetCashOverAmount(string value)
		{
			return base.SetFieldValue(this.cashOverAmount, value, 12, 2);
		}

		/// <summary>
		/// Group 011 sends this value on processor 0 only; other processors ignore it.
		/// </summary>
		public int SetChipConditionCode(string value)
		{
			return base.SetFieldValue(this.chipConditionCode, value, 1, 2);
		}

		/// <summary>
		/// When set, group 007 writes this 2-character option instead of the prefix derived from
		/// CVV presence.
		/// </summary>
		public int SetCvv2Option(string value)
		{
			return base.SetFieldValue(this.cvv2Option, value, 2, 2);
		}

		/// <summary>
		/// The parser is loaded with value through a, and t receives the 36 tag names listed here
		/// with true. The resulting text, limited to 510 by SetFieldValue, becomes emvData. A
		/// non-empty result makes the header device code "X" and adds groups 027 and 055.
		/// </summary>
		public int SetEmvData(string value)
		{
			EmvParser parser = new EmvParser();
			FieldList tags = new FieldList();
			tags.l("DF79");
			tags.l("DF78");
			tags.l("9F40");
			tags.l("9F02");
			tags.l("9F03");
			tags.l("9F26");
			tags.l("4F");
			tags.l("9F06");
			tags.l("82");
			tags.l("9F36");
			tags.l("9F34");
			tags.l("9F27");
			tags.l("9F39");
			tags.l("9F33");
			tags.l("9F1A");
			tags.l("9F35");
			tags.l("95");
			tags.l("5F2A");
			tags.l("9A");
			tags.l("9B");
			tags.l("9F21");
			tags.l("9C");
			tags.l("9F37");
			tags.l("5F2D");
			tags.l("91");
			tags.l("5F34");
			tags.l("84");
			tags.l("9F10");
			tags.l("9F5B");
			tags.l("9F0D");
			tags.l("9F0E");
			tags.l("9F0F");
			tags.l("9F4C");
			tags.l("9F6B");
			tags.l("9F6E");
			tags.l("9F7C");
			parser.a(value);
			return base.SetFieldValue(this.emvData, parser.t(tags, true), 510, 0);
		}

		public int SetAdditionalData1(string value)
		{
			return base.SetField(this.additionalData1, value, 16);
		}

		public int SetAdditionalData2(string value)
		{
			return base.SetField(this.additionalData2, value, 16);
		}

		/// <summary>
		/// The 0-11 bound matches the twelve positions Reset creates; index 12 throws 508.
		/// </summary>
		public int SetPosDataCodeValue(int index, string value)
		{
			if (index < 0 || index > 11)
			{
				throw new EngineException(508, "Invalid POSDataCode index specified.");
			}
			return this.posDataCodeValues.L(index, value);
		}

		/// <summary>
		/// Stored unparsed. Name and value errors surface only when ValidatePosDataCodes runs
		/// during a build.
		/// </summary>
		public int SetPosDataCode(string value)
		{
			return this.posDataCode.g(value);
		}

		/// <summary>
		/// The 0-8 bound matches the nine slots that BuildAmexCnpData requires.
		/// </summary>
		public int SetAmexCnpValue(int index, string value)
		{
			if (index < 0 || index > 8)
			{
				throw new EngineException(508, "Invalid AmexCNPInternetPhoneData index specified.");
			}
			return this.amexCnpValues.L(index, value);
		}

		public int SetAmexCnpInternetPhoneData(string value)
		{
			return this.amexCnpInternetPhoneData.g(value);
		}

		/// <summary>
		/// Only index 0 is valid; every other index throws 508.
		/// </summary>
		public int SetAmexCpValue(int index, string value)
		{
			if (index < 0 || index > 0)
			{
				throw new EngineException(508, "Invalid AmexCPGoodsSoldData index specified.");
			}
			return this.amexCpValues.L(index, value);
		}

		public int SetAmexCpGoodsSoldData(string value)
		{
			return this.amexCpGoodsSoldData.g(value);
		}

		public int SetHeartlandDeviceId(string value)
		{
			return this.heartlandDeviceId.g(value);
		}

		public int SetUseConfirmationRequest(bool value)
		{
			this.useConfirmationRequest = value;
			return 0;
		}

		public int SetIsBillPayment(bool value)
		{
			this.isBillPayment = value;
			return 0;
		}

		public int SetOverrideTransactionCode(bool value)
		{
			this.overrideTransactionCode = value;
			return 0;
		}

		public int SetSendExtendedAvs(bool value)
		{
			this.sendExtendedAvs = value;
			return 0;
		}

		/// <summary>
		/// Values whose D is above 10 throw 593. Other values are stored and sent as the first
		/// field of ActivateTerminal's message.
		/// </summary>
		public int SetAuthenticationCode(string value)
		{
			if (base.D(value) > 10)
			{
				throw new EngineException(593, "AuthenticationCode must be less than 10 characters long.");
			}
			return this.authenticationCode.g(value);
		}

		public int SetTsysEtb(string value)
		{
			return this.tsysEtb.g(value);
		}

		public int SetRequestToken(bool value)
		{
			this.requestToken = value;
			return 0;
		}

		public int SetToken(string value)
		{
			return this.token.g(value);
		}

		/// <summary>
		/// Routed through FormatSurchargeAmount, so the stored form can differ from value, and an
		/// empty value leaves the buffer empty.
		/// </summary>
		public int SetSurchargeAmount(string value)
		{
			return this.FormatSurchargeAmount(this.surchargeAmount, value);
		}

		public int SetPfIdentifier(string value)
		{
			return this.pfIdentifier.g(value);
		}

		public int SetDomainServer(string value)
		{
			return this.domainServer.g(value);
		}

		public int SetMobileDeviceType(string value)
		{
			return this.mobileDeviceType.g(value);
		}

		public int SetPfSubMerchantName(string value)
		{
			return this.pfSubMerchantName.g(value);
		}

		public int SetPfSubMerchantIdentifier(string value)
		{
			return this.pfSubMerchantIdentifier.g(value);
		}

		public int SetPfSubMerchantCity(string value)
		{
			return this.pfSubMerchantCity.g(value);
		}

		public int SetPfSubMerchantState(string value)
		{
			return this.pfSubMerchantState.g(value);
		}

		public int SetPfSubMerchantCountry(string value)
		{
			return this.pfSubMerchantCountry.g(value);
		}

		public int SetPfSubMerchantPostalCode(string value)
		{
			return this.pfSubMerchantPostalCode.g(value);
		}

		public int SetAuthorizationIndicator(string value)
		{
			return this.authorizationIndicator.g(value);
		}

		public int SetRetailDepartmentName(string value)
		{
			return this.retailDepartmentName.g(value);
		}

		public int SetLocationDetailName(string value)
		{
			return this.locationDetailName.g(value);
		}

		public int SetLocationDetailAddress(string value)
		{
			return this.locationDetailAddress.g(value);
		}

		public int SetLocationDetailCity(string value)
		{
			return this.locationDetailCity.g(value);
		}

		public int SetLocationDetailRegion(string value)
		{
			return this.locationDetailRegion.g(value);
		}

		public int SetLocationDetailCountry(string value)
		{
			return this.locationDetailCountry.g(value);
		}

		public int SetLocationDetailPostal(string value)
		{
			return this.locationDetailPostal.g(value);
		}

		/// <summary>
		/// Any positive mode marks the card as swiped, and zero or a negative mode clears that
		/// mark. On processor 1, a positive mode also changes the header and leaves card data out
		/// of the detail record.
		/// </summary>
		protected internal override int SetEncryptionMode(int value)
		{
			base.SetEncryptionMode(value);
			if (value > 0)
			{
				this.cardData.SetSwiped(true);
			}
			else
			{
				this.cardData.SetSwiped(false);
			}
			return 0;
		}

		/// <summary>
		/// Read by BuildRequestMessage as the address in the AVS slot and in group 029.
		/// </summary>
		public string GetCashBackAmount()
		{
			return this.customerAddress.S();
		}

		/// <summary>
		/// Read by BuildRequestMessage as the ZIP in the AVS slot and in group 029.
		/// </summary>
		public string GetSnapshot()
		{
			return this.customerZip.S();
		}

		/// <summary>
		/// Feeds the one-character header slot and the detail record's requested ACI.
		/// </summary>
		public string TerminalId()
		{
			return this.aciCode.S();
		}

		/// <summary>
		/// Feeds the header, the industry-4 CVV rule and the detail record's cardholder ID.
		/// </summary>
		public string ProcessSale()
		{
			return this.cardholderId.S();
		}

		/// <summary>
		/// Gives back transactionType, the value SetBatchNumber stores.
		/// </summary>
		public int IsAttended()
		{
			return this.transactionType;
		}

		/// <summary>
		/// Gives back the cardNumber buffer that SetGenKey fills. It is the amount sent in the
		/// message and the fallback amount in the detail record.
		/// </summary>
		public string GetTransactionAmount()
		{
			return this.cardNumber.S();
		}

		public string GetCavv()
		{
			return this.cavv.S();
		}

		public string GetEciCode()
		{
			return this.eciCode.S();
		}

		public string GetXid()
		{
			return this.xid.S();
		}

		public int GetDetailGoodsIndicator()
		{
			return this.detailGoodsIndicator;
		}

		public string GetPurchaseIdentifier()
		{
			return this.purchaseIdentifier.S();
		}

		public bool GetAllowPartialAuths()
		{
			return this.allowPartialAuths;
		}

		public string GetAccountDataSource()
		{
			return this.accountDataSource.S();
		}

		public string GetCashOverAmount()
		{
			return this.cashOverAmount.S();
		}

		public string GetChipConditionCode()
		{
			return this.chipConditionCode.S();
		}

		public string GetCvv2Option()
		{
			return this.cvv2Option.S();
		}

		public string GetEmvData()
		{
			return this.emvData.S();
		}

		public string GetAdditionalData1()
		{
			return this.additionalData1.S();
		}

		public string GetAdditionalData2()
		{
			return this.additionalData2.S();
		}

		/// <summary>
		/// Same 0-11 bound as the setter. ValidatePosDataCodes reads each position through this
		/// method to decide whether to fill in a default.
		/// </summary>
		public string GetPosDataCodeValue(int index)
		{
			if (index < 0 || index > 11)
			{
				throw new EngineException(508, "Invalid POSDataCode index specified.");
			}
			return this.posDataCodeValues.k(index);
		}

		/// <summary>
		/// Positions are joined in index order with nothing between them. After
		/// ValidatePosDataCodes has run with no overrides, the result is "099999099001", which
		/// group 027 writes with width 12.
		/// </summary>
		public string BuildPosDataCode()
		{
			this.scratchBuffer.y();
			if (this.posDataCodeValues.r() != 12)
			{
				throw new EngineException(508, "Invalid POSDataCode length.");
			}
			for (int i = 0; i < this.posDataCodeValues.r(); i++)
			{
				this.scratchBuffer.r(this.posDataCodeValues.k(i));
			}
			return this.scratchBuffer.c();
		}

		public string GetPosDataCode()
		{
			return this.posDataCode.S();
		}

		/// <summary>
		/// The output starts with "AX" and "ITD" and then walks all nine slots in order. It throws
		/// 508 unless exactly nine slots exist, which Reset arranges.
		/// </summary>
		public string BuildAmexCnpData()
		{
			this.scratchBuffer.y();
			if (this.amexCnpValues.r() != 9)
			{
				throw new EngineException(508, "Invalid AmexCNPITD length.");
			}
			this.scratchBuffer.r("AX");
			this.scratchBuffer.r("ITD");
			for (int i = 0; i < this.amexCnpValues.r(); i++)
			{
				// Slots 6, 7 and 8, which ValidateAmexCnpData fills from CustomerIP, CustomerANI
				// and CustomerIIDigits, are written with FieldWriter.L at widths 15, 10 and 2 with
				// '0' fill and no label.
				if (i == 6)
				{
					FieldWriter.L(this.scratchBuffer, this.amexCnpValues.k(i), 15, '0', 2);
				}
				else if (i == 7)
				{
					FieldWriter.L(this.scratchBuffer, this.amexCnpValues.k(i), 10, '0', 2);
				}
				else if (i == 8)
				{
					FieldWriter.L(this.scratchBuffer, this.amexCnpValues.k(i), 2, '0', 2);
				}
				else
				{
					// Slots 0-5 each get a 3-character label: CE, CH, HBT, STC, SM and MPS, for
					// CustomerEmail through ProductSKU. The label is followed by FieldWriter.O of
					// D(value) with width 2 and then the value itself.
					switch (i)
					{
					case 0:
						this.scratchBuffer.r("CE ");
						break;
					case 1:
						this.scratchBuffer.r("CH ");
						break;
					case 2:
						this.scratchBuffer.r("HBT");
						break;
					case 3:
						this.scratchBuffer.r("STC");
						break;
					case 4:
						this.scratchBuffer.r("SM ");
						break;
					case 5:
						this.scratchBuffer.r("MPS");
						break;
					}
					FieldWriter.O(this.scratchBuffer, base.D(this.amexCnpValues.k(i)), 2);
					this.scratchBuffer.r(this.amexCnpValues.k(i));
				}
			}
			return this.scratchBuffer.c();
		}

		public string GetAmexCnpInternetPhoneData()
		{
			return this.amexCnpInternetPhoneData.S();
		}

		/// <summary>
		/// The output starts "AXCPD01" and then adds "GS ", FieldWriter.O of D(ProductCode) with
		/// width 2, and the ProductCode. The loop body runs only for i = 0, because r() must be 1.
		/// </summary>
		public string BuildAmexCpData()
		{
			this.scratchBuffer.y();
			if (this.amexCpValues.r() != 1)
			{
				throw new EngineException(508, "Invalid AmexCPGoodsSoldData length.");
			}
			this.scratchBuffer.r("AX");
			this.scratchBuffer.r("CPD");
			this.scratchBuffer.r("01");
			for (int i = 0; i < this.amexCpValues.r(); i++)
			{
				if (i == 0)
				{
					this.scratchBuffer.r("GS ");
					FieldWriter.O(this.scratchBuffer, base.D(this.amexCpValues.k(i)), 2);
					this.scratchBuffer.r(this.amexCpValues.k(i));
				}
			}
			return this.scratchBuffer.c();
		}

		public string GetAmexCpGoodsSoldData()
		{
			return this.amexCpGoodsSoldData.S();
		}

		public string GetHeartlandDeviceId()
		{
			return this.heartlandDeviceId.S();
		}

		public bool GetUseConfirmationRequest()
		{
			return this.useConfirmationRequest;
		}

		public bool GetIsBillPayment()
		{
			return this.isBillPayment;
		}

		public bool GetOverrideTransactionCode()
		{
			return this.overrideTransactionCode;
		}

		public bool GetSendExtendedAvs()
		{
			return this.sendExtendedAvs;
		}

		public string GetAuthenticationCode()
		{
			return this.authenticationCode.S();
		}

		public string GetTsysEtb()
		{
			return this.tsysEtb.S();
		}

		public bool GetRequestToken()
		{
			return this.requestToken;
		}

		public string GetToken()
		{
			return this.token.S();
		}

		public string GetSurchargeAmount()
		{
			return this.surchargeAmount.S();
		}

		public string GetPfIdentifier()
		{
			return this.pfIdentifier.S();
		}

		public string GetMobileDeviceType()
		{
			return this.mobileDeviceType.S();
		}

		public string GetDomainServer()
		{
			return this.domainServer.S();
		}

		public string GetPfSubMerchantName()
		{
			return this.pfSubMerchantName.S();
		}

		public string GetPfSubMerchantIdentifier()
		{
			return this.pfSubMerchantIdentifier.S();
		}

		public string GetPfSubMerchantCity()
		{
			return this.pfSubMerchantCity.S();
		}

		public string GetPfSubMerchantState()
		{
			return this.pfSubMerchantState.S();
		}

		public string GetPfSubMerchantCountry()
		{
			return this.pfSubMerchantCountry.S();
		}

		public string GetPfSubMerchantPostalCode()
		{
			return this.pfSubMerchantPostalCode.S();
		}

		public string GetAuthorizationIndicator()
		{
			return this.authorizationIndicator.S();
		}

		public string GetRetailDepartmentName()
		{
			return this.retailDepartmentName.S();
		}

		public string GetLocationDetailName()
		{
			return this.locationDetailName.S();
		}

		public string GetLocationDetailAddress()
		{
			return this.locationDetailAddress.S();
		}

		public string GetLocationDetailCity()
		{
			return this.locationDetailCity.S();
		}

		public string GetLocationDetailRegion()
		{
			return this.locationDetailRegion.S();
		}

		public string GetLocationDetailCountry()
		{
			return this.locationDetailCountry.S();
		}

		public string GetLocationDetailPostal()
		{
			return this.locationDetailPostal.S();
		}

		/// <summary>
		/// Builds the XML detail record. In interleaved mode it updates the stored record of the
		/// matching pending transaction with the reply fields. Otherwise it builds a record from
		/// request and reply state; transaction types 0-3 only.
		/// </summary>
		public virtual string BuildDetailAggregate()
		{
			this.detailAggregate.q();
			this.aggregateBuffer.q();
			DetailAggregate record = new DetailAggregate();
			TextBuffer extension = new TextBuffer();
			// Extension entries are appended in the order MDE, MDO, SQI, each as "Name=value;".
			// With mobile type "3" and an empty domain server and CVV2 code, the result is
			// "MDE=3;".
			if (base.D(this.GetMobileDeviceType()) > 0)
			{
				extension.f("MDE=");
				extension.f(this.GetMobileDeviceType());
				extension.f(";");
			}
			if (base.D(this.GetDomainServer()) > 0)
			{
				extension.f("MDO=");
				extension.f(this.GetDomainServer());
				extension.f(";");
			}
			if (base.D(this.GetCvv2ResponseCode()) > 0)
			{
				extension.f("SQI=");
				extension.f(this.GetCvv2ResponseCode());
				extension.f(";");
			}
			// This path runs only after a reply has filled responseTransactionNumber. When
			// QueueTransaction calls this method right after sending, reply state has already been
			// cleared by SubmitTransaction, so the normal path below builds the record that gets
			// stored.
			if (this.interleavedMode && base.D(this.responseTransactionNumber.S()) > 0)
			{
				int index = 0;
				// Finds the first pending entry whose number equals the reply's number taken with
				// h(). With no match, aggregateBuffer stays as it was cleared at the top, and
				// ParseXml receives that.
				while (index < this.pendingResponses.l())
				{
					PendingResponse pending = (PendingResponse)this.pendingResponses.Get(index);
					if (this.responseTransactionNumber.h() == pending.GetTransactionNumber())
					{
						this.aggregateBuffer.g(pending.GetAggregate());
						break;
					}
					index++;
				}
				record.ParseXml(this.aggregateBuffer.S());
				// A reply amount replaces all three amount fields. Without one, the stored amounts
				// are kept.
				if (base.D(this.GetPrimaryAccountData()) > 0)
				{
					record.SetAuthorizedAmount(this.GetPrimaryAccountData());
					record.SetSettlementAmount(this.GetPrimaryAccountData());
					record.SetTotalAuthorizedAmount(this.GetPrimaryAccountData());
				}
				record.SetCashOverAmount(this.GetResponseCashOverAmount());
				record.SetResponseAci(this.GetResponseAci());
				record.SetResponseApprovalCode(this.GetResponseApprovalCode());
				record.SetResponseAuthSource(this.GetResponseAuthSource());
				record.SetResponseAvs(this.GetResponseAvs());
				record.SetResponseCode(this.GetResponseCode());
				record.SetTransactionDate(this.GetResponseDate());
				record.SetTransactionTime(this.GetResponseTime());
				record.SetTransactionId(this.GetResponseTransactionId());
				record.SetValidationCode(this.GetResponseValidationCode());
				record.SetCardLevelResults(this.GetResponseCardLevelResults());
				record.SetRetrievalNumber(this.GetResponseRetrievalNumber());
				record.SetToken(this.GetToken());
				record.ParseEmvTags(this.GetEmvData());
				record.SetDetailExtension(extension.S());
				record.WriteXml(this.aggregateBuffer);
				return this.aggregateBuffer.S();
			}
			// Types 0 and 2 become record type 0, and types 1 and 3 become record type 1. Any
			// other type, including 4 and 5, throws 604.
			switch (this.transactionType)
			{
			case 0:
			case 2:
				record.SetTransactionType(0);
				break;
			case 1:
			case 3:
				record.SetTransactionType(1);
				break;
			default:
				throw new EngineException(604, "Cannot generate a detail aggregate for this transaction type.");
			}
			TextBuffer amount = new TextBuffer();
			amount.g(this.GetPrimaryAccountData());
			// Falls back to the value of GetCardNumber when the host returned no amount.
			if (amount.v() == 0)
			{
				amount.g(this.GetTransactionAmount());
			}
			record.SetProcessor(this.GetProcessor());
			record.SetEntryDataSource(this.cardData.EntryDataSource());
			record.SetAccountDataSource(this.GetAccountDataSource());
			record.SetAuthorizedAmount(amount.S());
			record.SetCardholderId(this.ProcessSale());
			record.SetCashOverAmount(this.GetResponseCashOverAmount());
			record.SetEci(this.GetEciCode());
			record.SetGoodsIndicator(this.GetDetailGoodsIndicator());
			// On this path, gratuity, installment count, installment number and void indicator are
			// always written as empty, zero or false.
			record.SetGratuity("");
			record.SetIndustryType(this.GetIndustryType());
			record.SetInstallmentCount(0);
			record.SetInstallmentNumber(0);
			record.SetRequestedAci(this.TerminalId());
			record.SetResponseAci(this.GetResponseAci());
			record.SetResponseApprovalCode(this.GetResponseApprovalCode());
			record.SetResponseAuthSource(this.GetResponseAuthSource());
			record.SetResponseAvs(this.GetResponseAvs());
			record.SetResponseCode(this.GetResponseCode());
			record.SetSettlementAmount(amount.S());
			record.SetTotalAuthorizedAmount(amount.S());
			record.SetTransactionDate(this.GetResponseDate());
			record.SetTransactionTime(this.GetResponseTime());
			record.SetTransactionId(this.GetResponseTransactionId());
			record.SetTransactionNumber(this.GetTransactionNumber());
			record.SetTransactionTime(this.GetResponseTime());
			record.SetValidationCode(this.GetResponseValidationCode());
			record.SetVoidIndicator(false);
			record.SetPurchaseIdentifier(this.GetPurchaseIdentifier());
			record.SetCardLevelResults(this.GetResponseCardLevelResults());
			record.SetRetrievalNumber(this.GetResponseRetrievalNumber());
			record.SetHeartlandEncryptionMode(this.GetEncryptionMode());
			record.SetPrestigiousIndicator(this.GetPrestigiousIndicator());
			record.SetRentalDuration(this.GetRentalDuration());
			record.SetIsBillPayment(this.GetIsBillPayment());
			// BuildPosDataCode throws 508 unless posDataCodeValues holds 12 entries, so Reset must
			// have run first.
			record.SetPosDataCode(this.BuildPosDataCode());
			record.ParseEmvTags(this.GetEmvData());
			record.SetTsysEtb(this.GetTsysEtb());
			record.SetToken(this.GetToken());
			record.SetSurchargeAmount(this.GetSurchargeAmount());
			record.SetRetailDepartmentName(this.GetRetailDepartmentName());
			record.SetLocationDetailName(this.GetLocationDetailName());
			record.SetLocationDetailAddress(this.GetLocationDetailAddress());
			record.SetLocationDetailCity(this.GetLocationDetailCity());
			record.SetLocationDetailRegion(this.GetLocationDetailRegion());
			record.SetLocationDetailCountry(this.GetLocationDetailCountry());
			record.SetLocationDetailPostal(this.GetLocationDetailPostal());
			record.SetDetailExtension(extension.S());
			// Card number and expiry are left out for encrypted processor-1 data.
			if (this.GetProcessor() != 1 || this.GetEncryptionMode() <= 0)
			{
				TextBuffer maskedNumber = new TextBuffer();
				TextBuffer trackData = new TextBuffer();
				TextBuffer expYear = new TextBuffer();
				TextBuffer expMonth = new TextBuffer();
				trackData.g(this.cardData.Track1());
				// entrySource is a local copy, so the keyed fallback below does not change the
				// card's own entry source.
				int entrySource = this.cardData.EntryDataSource();
				// Track sources with empty track data are treated as keyed entry.
				if ((entrySource == 0 || entrySource == 1 || entrySource == 6) && base.D(trackData.S()) == 0)
				{
					entrySource = 2;
				}
				// Source 0 reads the number with FieldWriter.a and the expiry after '^'. Sources 1
				// and 6 use FieldWriter.W and the expiry after '='. Sources 2, 3, 4 and 7 copy the
				// keyed fields, and any other source leaves all three buffers empty.
				switch (entrySource)
				{
				case 0:
				{
					FieldWriter.a(maskedNumber, this.cardData.Track1());
					int position = trackData.Z('^');
					if (position != -1)
					{
						// Track 1 expiry is the YYMM right after the second '^'. Track 2 expiry is
						// the YYMM right after '='.
						position = trackData.s('^', position + 1);
						if (position != -1 && trackData.v() >= position + 4)
						{
							expYear.v(trackData.tV(position + 1), 2);
							expMonth.v(trackData.tV(position + 3), 2);
						}
					}
					break;
				}
				case 1:
				case 6:
				{
					FieldWriter.W(maskedNumber, this.cardData.Track1());
					int position = trackData.Z('=');
					if (position != -1 && trackData.v() >= position + 4)
					{
						expYear.v(trackData.tV(position + 1), 2);
						expMonth.v(trackData.tV(position + 3), 2);
					}
					break;
				}
				case 2:
				case 3:
				case 4:
				case 7:
					maskedNumber.g(this.cardData.AccountNumber());
					expMonth.y(this.cardData.ExpirationMonth());
					expYear.y(this.cardData.ExpirationYear());
					break;
				}
				record.SetCardNumber(maskedNumber.S());
				record.SetCardExpMonth(expMonth.h());
				record.SetCardExpYear(expYear.h());
			}
			// Only this path writes detailAggregate; the interleaved path returns aggregateBuffer
			// instead.
			record.WriteXml(this.detailAggregate);
			return this.detailAggregate.S();
		}

		public string GetResponseAci()
		{
			return this.responseAci.S();
		}

		public string GetResponseApprovalCode()
		{
			return this.responseApprovalCode.S();
		}

		public string GetResponseAuthSource()
		{
			return this.responseAuthSource.S();
		}

		public string GetResponseAvs()
		{
			return this.responseAvs.S();
		}

		public string GetResponseCode()
		{
			return this.responseCode.S();
		}

		public string GetResponseCvvResult()
		{
			return this.responseCvvResult.S();
		}

		public string GetResponseRetrievalNumber()
		{
			return this.responseRetrievalNumber.S();
		}

		public string GetResponseStoreNumber()
		{
			return this.responseStoreNumber.S();
		}

		public string GetResponseTerminalNumber()
		{
			return this.responseTerminalNumber.S();
		}

		public string GetResponseText()
		{
			return this.responseText.S();
		}

		public string GetResponseDate()
		{
			return this.responseDate.S();
		}

		public string GetResponseTransactionId()
		{
			return this.responseTransactionId.S();
		}

		public string GetResponseTransactionNumber()
		{
			return this.responseTransactionNumber.S();
		}

		public string GetResponseTime()
		{
			return this.responseTime.S();
		}

		public string GetResponseValidationCode()
		{
			return this.responseValidationCode.S();
		}

		public string GetResponseCardLevelResults()
		{
			return this.responseCardLevelResults.S();
		}

		public int GetCommercialCardResponse()
		{
			return this.commercialCardResponse;
		}

		public string GetPrimaryAccountData()
		{
			return this.primaryAccountData.S();
		}

		public string GetResponseCashOverAmount()
		{
			return this.responseCashOverAmount.S();
		}

		public string GetResponseEmvData()
		{
			return this.responseEmvData.S();
		}

		public string GetResponseTokenStatus()
		{
			return this.responseTokenStatus.S();
		}

		public string GetTransactionLevelData()
		{
			return this.transactionLevelData.S();
		}

		public string GetCvv2ResponseCode()
		{
			return this.cvv2ResponseCode.S();
		}

		/// <summary>
		/// Restores defaults and resizes the POS, CNP and CP value lists to 12, 9 and 1 entries,
		/// the counts their Build methods require.
		/// </summary>
		public override void Reset()
		{
			// base.Reset runs first so the defaults below land on top of the base values.
			base.Reset();
			// Defaults are timeout 30, device code "Q", industry fields "D", cardNumber "0", ECI
			// "7", ACI "Y" and cardholder ID "N". Most go through the setters, so they pass the
			// same limits a caller's values would.
			this.SetTimeout(30);
			this.SetDeviceCode("Q");
			this.IndustryFields.g("D");
			this.SetGenKey("0");
			this.SetCavv("");
			this.SetApprovalCode("7");
			this.SetXid("");
			this.cardData.ResetCard();
			this.SetSharingGroup("Y");
			this.MerchantCity("N");
			this.transactionType = 0;
			this.Interrupted = false;
			this.cardData.ResetCard();
			this.SetCustomerAddress("");
			this.SetCustomerZip("");
			this.requestBuffer.y();
			// Reply fields and OutBuffer are emptied as well, so nothing from a previous reply
			// survives Reset.
			this.ClearTransactionState();
			this.SetDetailGoodsIndicator(0);
			// Group 001 is on by default, so it leads every message until the SendCommCardInd
			// setting turns it off.
			this.sendCommCardInd = true;
			this.SetPrestigiousIndicator(0);
			this.SetRentalDuration(1);
			this.allowPartialAuths = false;
			this.accountDataSource.q();
			this.cashOverAmount.q();
			this.chipConditionCode.q();
			this.emvData.q();
			this.additionalData1.q();
			this.additionalData2.q();
			this.SetUseConfirmationRequest(false);
			this.isBillPayment = false;
			this.overrideTransactionCode = false;
			this.tsysEtb.q();
			this.surchargeAmount.q();
			this.mobileDeviceType.q();
			this.domainServer.q();
			this.pfIdentifier.q();
			this.pfSubMerchantName.q();
			this.pfSubMerchantIdentifier.q();
			this.pfSubMerchantCity.q();
			this.pfSubMerchantState.q();
			this.pfSubMerchantCountry.q();
			this.pfSubMerchantPostalCode.q();
			this.authorizationIndicator.q();
			this.retailDepartmentName.q();
			this.locationDetailName.q();
			this.locationDetailAddress.q();
			this.locationDetailCity.q();
			this.locationDetailRegion.q();
			this.locationDetailCountry.q();
			this.locationDetailPostal.q();
			this.posDataCodeValues.c();
			this.posDataCodeValues.D(12);
			this.amexCnpInternetPhoneData.q();
			this.amexCnpValues.c();
			this.amexCnpValues.D(9);
			this.amexCpGoodsSoldData.q();
			this.amexCpValues.c();
			this.amexCpValues.D(1);
			// Interleaved settings return to off, 60 seconds and 10 entries. Any pending entries
			// are dropped without an OnError call or a TIMEOUT status for them.
			this.interleavedMode = false;
			this.awaitingHostReply = false;
			this.interleavedTimeout = 60;
			this.maxPendingResponses = 10;
			this.pendingResponses.Clear();
		}

		/// <summary>
		/// In interleaved mode, new replies are read unless a connect is in progress, timeouts are
		/// expired, and the next wait is scheduled. Otherwise it falls through to the base event
		/// pump.
		/// </summary>
		public void DoEvents()
		{
			if (!this.interleavedMode)
			{
				((ITimeoutSettings)this).UE();
				return;
			}
			if (!this.awaitingHostReply)
			{
				this.ProcessHostMessages();
			}
			// A positive wait is the number of milliseconds until the oldest live deadline, and it
			// goes to VR. A result of -1 (nothing pending) or a deadline that has already passed
			// falls through to UE. ExpirePendingResponses throws 595 when entries are pending and
			// Ur() is false.
			int wait = this.ExpirePendingResponses();
			if (wait > 0)
			{
				this.VR(wait);
				return;
			}
			((ITimeoutSettings)this).UE();
		}

		public virtual int SubmitTransaction()
		{
			// result never changes, so success always returns 0 and failure shows only as an
			// exception.
			int result = 0;
			// Interrupted acts as a busy flag so a second call throws instead of overlapping. It
			// is cleared in finally even on failure.
			if (this.Interrupted)
			{
				throw new EngineException(143, "Busy performing current action.");
			}
			this.Interrupted = true;
			// Reply fields are emptied before the build, so reply-dependent logic such as the
			// interleaved branch of BuildDetailAggregate never sees a stale sequence number.
			this.ClearTransactionState();
			try
			{
				if (this.interleavedMode)
				{
					// A queued request returns as soon as it is sent. Its reply arrives later
					// through DoEvents and is reported with OnStatusUpdate.
					this.QueueTransaction();
				}
				else
				{
					// On the direct path, the type code picks the message, ExecuteTransaction
					// sends requestBuffer, and the reply in OutBuffer is copied into the reply
					// fields.
					this.BuildTransactionType();
					this.ExecuteTransaction(this.requestBuffer);
					this.ParseHostResponse(this.OutBuffer);
				}
			}
			finally
			{
				this.Interrupted = false;
			}
			return result;
		}

		public int ActivateTerminal()
		{
			int result = 0;
			if (this.Interrupted)
			{
				throw new EngineException(143, "Busy performing current action.");
			}
			this.Interrupted = true;
			this.ClearTransactionState();
			// The base GenKey is emptied and the cardholder ID is set to "N" before the header is
			// written. Group 049 therefore goes out with no value, and a 049 group in the reply is
			// stored in GenKeyFields by ParseHostResponse.
			base.SetGenKey("");
			this.MerchantCity("N");
			try
			{
				// Code "TA" makes BuildRequestHeader write "X" as the account source and skip card
				// data. The card's entry source must still be one the header accepts, or 593 is
				// thrown.
				this.BuildEntryDataSource("TA");
				FieldWriter.B(this.requestBuffer, this.GetAuthenticationCode());
				FieldWriter.E(this.requestBuffer, 28);
				// Authentication code, merchant tag and merchant region follow, each closed with
				// FieldWriter.E(…, 28). BuildGroup020 then throws 544 unless both a developer ID
				// and a version are set.
				FieldWriter.B(this.requestBuffer, this.GetMerchantTag());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetMerchantRegion());
				FieldWriter.E(this.requestBuffer, 28);
				this.BuildGroup020(this.requestBuffer);
				FieldWriter.E(this.requestBuffer, 29);
				this.requestBuffer.r("049");
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 3);
				FieldWriter.g(this.requestBuffer);
				this.ExecuteTransaction(this.requestBuffer);
				this.ParseHostResponse(this.OutBuffer);
			}
			finally
			{
				this.Interrupted = false;
			}
			return result;
		}

		public int DeactivateTerminal()
		{
			int result = 0;
			if (this.Interrupted)
			{
				throw new EngineException(143, "Busy performing current action.");
			}
			this.Interrupted = true;
			this.ClearTransactionState();
			try
			{
				// Code "TD" also skips card data. Three empty slots follow, then group 049 with
				// the current GenKey.
				this.BuildEntryDataSource("TD");
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				this.requestBuffer.r("049");
				this.requestBuffer.r(this.GetGenKey());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 3);
				FieldWriter.g(this.requestBuffer);
				this.ExecuteTransaction(this.requestBuffer);
				this.ParseHostResponse(this.OutBuffer);
			}
			finally
			{
				this.Interrupted = false;
			}
			return result;
		}

		public int RetrieveToken()
		{
			int result = 0;
			if (this.Interrupted)
			{
				throw new EngineException(143, "Busy performing current action.");
			}
			// These checks throw before Interrupted is set, so a refused request leaves the client free.
			if (base.D(this.GetGenKey()) == 0)
			{
				throw new EngineException(593, "A GenKey value must be set to retrieve a token.");
			}
			// IsCardPresent() must be true here, which is the same case in which
			// ComputeDetailLength takes the brand from AccountNumber.
			if (!this.cardData.IsCardPresent())
			{
				throw new EngineException(593, "The specified card must be manually entered to perform a RetrieveToken request.");
			}
			this.Interrupted = true;
			this.ClearTransactionState();
			try
			{
				// The "5T" code plus a NUL goes straight to BuildRequestMessage and bypasses
				// BuildTransactionType, so the bill-payment and override flags do not change it.
				// Group 049 in this message carries the GenKey checked above.
				this.BuildRequestMessage("5T" + Conversions.ToString('\0'));
				this.ExecuteTransaction(this.requestBuffer);
				this.ParseHostResponse(this.OutBuffer);
			}
			finally
			{
				this.Interrupted = false;
			}
			return result;
		}

		public virtual int ClearTransactionState()
		{
			// Empties OutBuffer, every reply field and commercialCardResponse. The request token
			// and GenKeyFields are not touched here, so values that groups 053 and 049 stored stay
			// for later requests.
			this.OutBuffer.y();
			this.responseCvvResult.q();
			this.responseAvs.q();
			this.responseAci.q();
			this.responseAvs.q();
			this.responseDate.q();
			this.responseTime.q();
			this.responseTransactionNumber.q();
			this.responseStoreNumber.q();
			this.responseTerminalNumber.q();
			this.responseRetrievalNumber.q();
			this.responseApprovalCode.q();
			this.responseText.q();
			this.responseTransactionId.q();
			this.responseValidationCode.q();
			this.responseAuthSource.q();
			this.responseCode.q();
			this.responseCavv.q();
			this.commercialCardResponse = 0;
			this.responseCardLevelResults.q();
			this.primaryAccountData.q();
			this.responseCashOverAmount.q();
			this.responseEmvData.q();
			this.responseTokenStatus.q();
			this.transactionLevelData.q();
			this.cvv2ResponseCode.q();
			return 0;
		}

		/// <summary>
		/// Validates the fixed-layout reply frame before it is parsed. The frame must be at least
		/// 72 characters. Position 3 must be the '.' delimiter, and 4 is the returned ACI. Position
		/// 13 is the auth source, 14-17 the sequence number, 18-19 the response code, 20-25 the
		/// approval code, 26-37 a 12-digit timestamp, 38-53 the response text, 54 AVS and 55-66 the
		/// retrieval number. Variable fields start at 68, each closed by 0x1C.
		/// </summary>
		public override int OnTransactionComplete()
		{
			RecordWriter2 groupId = new RecordWriter2();
			int length = this.OutBuffer.J();
			// ValidateFrame runs on the whole buffer before any offset is read.
			base.ValidateFrame(this.OutBuffer.h(), length);
			// The fixed positions checked below run up to 67, so a frame shorter than 72 would be
			// read past its end.
			if (length < 72)
			{
				throw new EngineException(512, "Response truncated.");
			}
			RecordWriter2 header = new RecordWriter2();
			// Only the first 15 characters are inspected for the error banners; these replies do
			// not follow the normal layout.
			header.E(this.OutBuffer.c(), 15);
			header.or(1);
			if (header.Ka("FORMAT ERROR") || header.Ka("SYSTEM ERROR"))
			{
				// Code 96 is stored so callers can see a failed reply. The sequence, store and
				// terminal numbers are copied from error-frame offsets 78, 43 and 47, not from the
				// normal offsets.
				this.responseCode.g("96");
				this.responseTransactionNumber.v(this.OutBuffer.Vh(78), 4);
				this.responseStoreNumber.v(this.OutBuffer.Vh(43), 4);
				this.responseTerminalNumber.v(this.OutBuffer.Vh(47), 4);
				throw new EngineException(527, "Server returned a Format or System Error.");
			}
			if (this.OutBuffer.Vf(3) != '.')
			{
				throw new EngineException(519, "Response contains an invalid Message Delimiter.");
			}
			switch (this.OutBuffer.Vf(4))
			{
			case 'A':
			case 'E':
			case 'F':
			case 'I':
			case 'C':
			case 'K':
			case 'M':
			case 'N':
			case 'P':
			case 'R':
			case 'S':
			case 'T':
			case 'U':
			case 'V':
			case 'W':
			case 'X':
			case ' ':
				break;
			default:
				// An unknown ACI is reported through OnError and parsing continues; malformed
				// structural fields throw instead.
				this.OnError(519, "Response contains an undocumented Returned ACI.");
				break;
			}
			switch (this.OutBuffer.Vf(13))
			{
			case ' ':
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
			case 'D':
			case 'E':
			case 'F':
			case 'G':
				break;
			default:
				this.OnError(519, "Response contains an undocumented Authorization Source Code.");
				break;
			}
			// From here on, the structural fields throw 519 at the first bad character. Only the
			// ACI, auth source, AVS and CVV2 letters are reported through OnError instead.
			for (int i = 14; i < 18; i++)
			{
				if (!this.IsDigitCharacter(this.OutBuffer.Vf(i)) && this.OutBuffer.Vf(i) != ' ')
				{
					throw new EngineException(519, "Response contains an invalid Transaction Sequence Number.");
				}
			}
			// Both response code characters must pass IsValidCharacter. Unlike the approval code,
			// a space is not accepted here.
			if (!this.IsValidCharacter(this.OutBuffer.Vf(18)))
			{
				throw new EngineException(519, "Response contains an invalid Response Code.");
			}
			if (!this.IsValidCharacter(this.OutBuffer.Vf(19)))
			{
				throw new EngineException(519, "Response contains an invalid Response Code.");
			}
			for (int i = 20; i < 26; i++)
			{
				if (!this.IsValidCharacter(this.OutBuffer.Vf(i)) && this.OutBuffer.Vf(i) != ' ')
				{
					throw new EngineException(519, "Response contains an invalid Approval Code.");
				}
			}
			// All twelve timestamp characters must be digits. ParseHostResponse later splits them
			// into six for the date and six for the time.
			for (int i = 26; i < 38; i++)
			{
				if (!this.IsDigitCharacter(this.OutBuffer.Vf(i)))
				{
					throw new EngineException(519, "Response contains an invalid timestamp.");
				}
			}
			// Response text accepts IsValidCharacter plus space, '-', '.' and '^'.
			for (int i = 38; i < 54; i++)
			{
				if (!this.IsValidCharacter(this.OutBuffer.Vf(i)) && this.OutBuffer.Vf(i) != ' ' && this.OutBuffer.Vf(i) != '-' && this.OutBuffer.Vf(i) != '.' && this.OutBuffer.Vf(i) != '^')
				{
					throw new EngineException(519, "Response contains an invalid Response Text.");
				}
			}
			if (!this.IsValidCharacter(this.OutBuffer.Vf(54)) && this.OutBuffer.Vf(54) != ' ')
			{
				this.OnError(519, "Response contains an undocumented AVS Result Code.");
			}
			for (int i = 55; i < 67; i++)
			{
				if (!this.IsValidCharacter(this.OutBuffer.Vf(i)) && this.OutBuffer.Vf(i) != ' ')
				{
					throw new EngineException(519, "Response contains an invalid Retrieval Reference Number.");
				}
			}
			// Variable parsing starts at 68, so the character at 67 is not checked.
			int position = 68;
			int offset = 0;
			// The transaction ID is variable length and ends at 0x1C. More than 15 characters
			// before the separator is rejected. For example, "123456789012345" followed by 0x1C
			// passes, and a sixteenth character fails.
			while (this.OutBuffer.Vf(position + offset) != '\u001c')
			{
				if (offset >= 15)
				{
					throw new EngineException(519, "Response contains an invalid Transaction Id (too long).");
				}
				if (!this.IsValidCharacter(this.OutBuffer.Vf(position + offset)) && this.OutBuffer.Vf(position + offset) != ' ')
				{
					throw new EngineException(519, "Response contains an invalid Transaction Id.");
				}
				offset++;
			}
			// Steps over the separator. For example, a 3-character ID starting at 68 puts its 0x1C
			// at 71 and the validation code at 72; "ABCD" followed by 0x1C passes the next loop,
			// while "ABCDE" fails at offset 4.
			position += offset + 1;
			offset = 0;
			// The validation code is limited to 4 characters before its 0x1C.
			while (this.OutBuffer.Vf(position + offset) != '\u001c')
			{
				if (offset >= 4)
				{
					throw new EngineException(519, "Response contains an invalid Validation code (too long).");
				}
				if (!this.IsValidCharacter(this.OutBuffer.Vf(position + offset)) && this.OutBuffer.Vf(position + offset) != ' ')
				{
					throw new EngineException(519, "Response contains an invalid Validation code.");
				}
				offset++;
			}
			position += offset + 1;
			// 0x03 right after the second separator means there are no optional groups, so the
			// frame is complete.
			if (this.OutBuffer.Vf(position) == '\u0003')
			{
				return 0;
			}
			// Only the first group ID is read. An ID other than "007" returns 0 without its
			// content being checked; ParseHostResponse handles the rest.
			groupId.E(this.OutBuffer.Vh(position), 3);
			position += 3;
			if (groupId.KN("007"))
			{
				switch (this.OutBuffer.Vf(position++))
				{
				case 'M':
				case 'N':
				case 'P':
				case 'S':
				case 'U':
				case '\u0003':
					break;
				// 0x1D means group 007 was sent empty. The position is stepped back so the
				// separator is not consumed as a CVV2 code.
				case '\u001d':
					position--;
					break;
				default:
					this.OnError(519, "Response contains an undocumented CVV2 Response Code.");
					break;
				}
				if (this.OutBuffer.Vf(position) == '\u0003')
				{
					return 0;
				}
			}
			return 0;
		}

		/// <summary>
		/// Copies fields out of an already validated reply. Fixed fields come from the same offsets
		/// that OnTransactionComplete checks. After the transaction ID and validation code, the
		/// optional groups are scanned. Each group begins after a 0x1C or 0x1D separator with a
		/// 3-character ID. The scan stops at NUL or at 0x03.
		/// </summary>
		public virtual int ParseHostResponse(RecordWriter2 response)
		{
			// Fixed fields are copied from these offsets: ACI 4, store 5-8, terminal 9-12, auth
			// source 13, sequence 14-17, code 18-19, approval 20-25, date 26-31, time 32-37, text
			// 38-53, AVS 54 and retrieval 55-66. Store and terminal come from 5 and 9 here, not
			// from the error-frame offsets.
			this.CopyField(this.responseAci, response.Vh(4), 1);
			this.CopyField(this.responseStoreNumber, response.Vh(5), 4);
			this.CopyField(this.responseTerminalNumber, response.Vh(9), 4);
			this.CopyField(this.responseAuthSource, response.Vh(13), 1);
			this.CopyField(this.responseTransactionNumber, response.Vh(14), 4);
			this.CopyField(this.responseCode, response.Vh(18), 2);
			this.CopyField(this.responseApprovalCode, response.Vh(20), 6);
			this.CopyField(this.responseDate, response.Vh(26), 6);
			this.CopyField(this.responseTime, response.Vh(32), 6);
			this.CopyField(this.responseText, response.Vh(38), 16);
			this.CopyField(this.responseAvs, response.Vh(54), 1);
			this.CopyField(this.responseRetrievalNumber, response.Vh(55), 12);
			int i = 68;
			// Characters up to the first 0x1C become the transaction ID. The 15-character limit is
			// enforced by OnTransactionComplete, not by this loop.
			while (response.Vf(i) != '\u001c')
			{
				// NUL before a separator means the buffer ended inside the field. The loop would
				// otherwise run off the data.
				if (response.Vf(i) == '\0')
				{
					throw new EngineException(519, "Missing field separator.");
				}
				this.responseTransactionId.D(response.Vf(i++));
			}
			// i steps over the separator. After the validation-code loop, i sits on that field's
			// closing 0x1C, so the group loop below starts on a separator.
			i++;
			while (response.Vf(i) != '\u001c')
			{
				if (response.Vf(i) == '\0')
				{
					throw new EngineException(519, "Missing field separator.");
				}
				this.responseValidationCode.D(response.Vf(i++));
			}
			while (response.Vf(i) != '\0' && response.Vf(i) != '\u0003')
			{
				if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d')
				{
					i++;
					if (response.Vf(i) == '\u0003')
					{
						return 0;
					}
					if (response.Vf(i) == '\u001d')
					{
						// Two separators in a row mean an empty group. Continuing lets the next
						// pass test the new separator again.
						continue;
					}
					// For group 007, the one character after the ID is the CVV result.
					if (base.ComparePrefix(response.Vh(i), "007", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) != '\u001d' && response.Vf(i) != '\u0003')
						{
							this.responseCvvResult.D(response.Vf(i));
						}
						else
						{
							// Steps back so the closing 0x1D or 0x03 is still seen by the outer
							// loop after the i++ at the bottom.
							i--;
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "017", 3) == 0)
					{
						// For group 017, one character after the ID is kept in responseCavv, and a
						// 0x1C in that position clears it.
						i += 3;
						if (response.Vf(i) == '\u001c')
						{
							this.responseCavv.q();
						}
						else
						{
							this.responseCavv.D(response.Vf(i));
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "022", 3) == 0)
					{
						// Group 022 holds repeated amount entries. The offsets skip fixed-width
						// subfields. Type "10" is the approved amount and type "80" is the
						// cash-over amount, each 12 characters wide. Other types are skipped 22
						// characters at a time.
						i += 3;
						bool more = true;
						do
						{
							// A separator ends the group, but the current entry is still processed
							// once before the loop exits.
							if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d')
							{
								more = false;
							}
							// Trace for an entry laid out as "00", 0x1C, "10", 0x1C, a 3-character
							// currency, 0x1C, "C", 0x1C, twelve digits, 0x1C (the layout
							// BuildGroup00 writes): i moves 3 to the type, 7 plus 2 to the amount
							// and 13 past it, 25 in all. Other types also move 3 + 22 = 25.
							i += 3;
							TextBuffer amountType = new TextBuffer();
							amountType.g(response.Vh(i));
							amountType.o(0, 2);
							if (base.CompareText(amountType.S(), "10") == 0 || base.CompareText(amountType.S(), "80") == 0)
							{
								i += 7;
								TextBuffer amount = new TextBuffer();
								amount.g("");
								int amountLength = 12;
								i += 2;
								amount.f(response.Vh(i));
								amount.o(0, amountLength);
								if (base.CompareText(amountType.S(), "10") == 0)
								{
									this.primaryAccountData.g(amount.S());
								}
								else if (base.CompareText(amountType.S(), "80") == 0)
								{
									this.responseCashOverAmount.g(amount.S());
									// For industry type 2, a zero cash-over amount is cleared
									// rather than kept as "000000000000".
									if (this.GetIndustryType() == 2 && this.responseCashOverAmount.h() == 0)
									{
										this.responseCashOverAmount.q();
									}
								}
								i += 13;
							}
							else if (more)
							{
								i += 22;
							}
						}
						while (more);
					}
					else if (base.ComparePrefix(response.Vh(i), "001", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d')
						{
							this.commercialCardResponse = 0;
						}
						else
						{
							// Maps the commercial-card indicator to 0-4. Unknown letters fall back
							// to 0, the same as an empty group.
							switch (response.Vf(i))
							{
							case '0':
								this.commercialCardResponse = 0;
								break;
							case 'B':
								this.commercialCardResponse = 1;
								break;
							case 'D':
								this.commercialCardResponse = 2;
								break;
							case 'R':
								this.commercialCardResponse = 3;
								break;
							case 'S':
								this.commercialCardResponse = 4;
								break;
							default:
								this.commercialCardResponse = 0;
								break;
							}
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "034", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d' || response.Vf(i) == '\u0003')
						{
							this.responseCardLevelResults.q();
						}
						else
						{
							this.responseCardLevelResults.v(response.Vh(i), 2);
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "048", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d' || response.Vf(i) == '\u0003')
						{
							this.transactionLevelData.q();
						}
						else
						{
							this.transactionLevelData.v(response.Vh(i), 5);
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "049", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d' || response.Vf(i) == '\u0003')
						{
							// An empty group 049 clears GenKeyFields, so a reply can remove a
							// stored key.
							base.GenKeyFields.q();
						}
						else
						{
							// A GenKey value runs up to the next 0x1C. It stops earlier at 0x1D if
							// that comes first, or at 0x03 if that comes before the 0x1C. With no
							// 0x1C, it runs to the end of the buffer.
							int end = response.Q(28, i);
							if (end >= 0 && (response.Q(29, i) <= 0 || response.Q(29, i) >= end))
							{
								if (response.Q(3, i) > 0 && response.Q(3, i) < end)
								{
									end = response.Q(3, i);
								}
							}
							else
							{
								end = response.Q(29, i);
							}
							// Example: with "K1" at i, a 0x1C at i+2 and no earlier 0x1D or 0x03,
							// end is i+2 and count is 2. With no 0x1C at all, count runs to J().
							int count = 0;
							if (end < 0)
							{
								count = response.J() - i;
							}
							else
							{
								count = end - i;
							}
							base.GenKeyFields.v(response.Vh(i), count);
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "053", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d' || response.Vf(i) == '\u0003')
						{
							this.responseTokenStatus.q();
							this.token.q();
						}
						else
						{
							// Group 053 carries a token status up to the first 0x1C, then the
							// token itself, bounded by the same rules as group 049.
							int end = response.Q(28, i);
							int count = 0;
							if (end < 0)
							{
								count = response.J() - i;
							}
							else
							{
								count = end - i;
							}
							this.responseTokenStatus.v(response.Vh(i), count);
							i += count;
							end = response.Q(28, i);
							// Skips the separator between the status and the token so the token
							// does not start with 0x1C.
							if (end == i)
							{
								i++;
								end = response.Q(28, i);
							}
							if (end >= 0 && (response.Q(29, i) <= 0 || response.Q(29, i) >= end))
							{
								if (response.Q(3, i) > 0 && response.Q(3, i) < end)
								{
									end = response.Q(3, i);
								}
							}
							else
							{
								end = response.Q(29, i);
							}
							count = 0;
							if (end < 0)
							{
								count = response.J() - i;
							}
							else
							{
								count = end - i;
							}
							this.token.v(response.Vh(i), count);
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "055", 3) == 0)
					{
						i += 3;
						if (response.Vf(i) == '\u001c' || response.Vf(i) == '\u001d' || response.Vf(i) == '\u0003')
						{
							this.responseEmvData.q();
						}
						else
						{
							int end = response.Q(28, i);
							if (end >= 0 && (response.Q(29, i) <= 0 || response.Q(29, i) >= end))
							{
								if (response.Q(3, i) > 0 && response.Q(3, i) < end)
								{
									end = response.Q(3, i);
								}
							}
							else
							{
								end = response.Q(29, i);
							}
							int count = 0;
							if (end < 0)
							{
								count = response.J() - i;
							}
							else
							{
								count = end - i;
							}
							this.responseEmvData.v(response.Vh(i), count);
						}
					}
					else if (base.ComparePrefix(response.Vh(i), "061", 3) == 0)
					{
						// cvv2ResponseCode is cleared first, so an empty group 061 leaves it empty
						// rather than holding the previous value.
						i += 3;
						char c = response.Vf(i);
						this.cvv2ResponseCode.q();
						if (c != '\u001c' && c != '\u001d' && c != '\u0003')
						{
							this.cvv2ResponseCode.D(c);
						}
					}
				}
				// IDs that match no branch fall through to this step, so the scan walks forward
				// one character at a time until the next separator, NUL or 0x03.
				i++;
			}
			return 0;
		}

		/// <summary>
		/// Copies at most length characters and never more than the source holds. The target is
		/// always cleared first, so a short source leaves a short value, not stale data.
		/// </summary>
		public int CopyField(TextBuffer target, string source, int length)
		{
			int result = 0;
			target.q();
			int available = base.D(source);
			if (length > available)
			{
				length = available;
			}
			for (int i = 0; i < length; i++)
			{
				target.D(source[i]);
			}
			return result;
		}

		/// <summary>
		/// Always passes false for confirmation. Headers built through this method therefore use
		/// 'Y', 'W' or 'D', and the digit is '4' only in interleaved mode.
		/// </summary>
		public int BuildEntryDataSource(string transactionCode)
		{
			return this.BuildRequestHeader(transactionCode, false);
		}

		/// <summary>
		/// Writes the request header: STX, a record-format letter, an interleaved/confirmation
		/// digit, '.', then fixed-width merchant, terminal and setting fields. Account data follows
		/// for every code except terminal activation and deactivation. Entry source 5 and unlisted
		/// values are rejected.
		/// </summary>
		public int BuildRequestHeader(string transactionCode, bool confirmation)
		{
			int result2;
			switch (this.cardData.EntryDataSource())
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 6:
			case 7:
				// Entry sources 0-4, 6 and 7 share this path. requestBuffer is reset here, so
				// earlier content is discarded.
				this.requestBuffer.y();
				FieldWriter.E(this.requestBuffer, 2);
				// Precedence on processor 0 is token ('Y'), then confirmation with ETB ('X'), then
				// ETB ('W'). Otherwise it is 'T' for a confirmation and 'D' for a normal request.
				if (this.GetProcessor() == 0 && base.D(this.GetToken()) > 0)
				{
					FieldWriter.v(this.requestBuffer, 'Y');
				}
				else if (this.GetProcessor() == 0 && confirmation && base.D(this.GetTsysEtb()) > 0)
				{
					FieldWriter.v(this.requestBuffer, 'X');
				}
				else if (this.GetProcessor() == 0 && base.D(this.GetTsysEtb()) > 0)
				{
					FieldWriter.v(this.requestBuffer, 'W');
				}
				else if (confirmation)
				{
					FieldWriter.v(this.requestBuffer, 'T');
				}
				else
				{
					FieldWriter.v(this.requestBuffer, 'D');
				}
				// Interleaved requests always send '4'. Confirmations send '4' only when
				// UseConfirmationRequest is off.
				if (this.interleavedMode)
				{
					this.requestBuffer.f('4');
				}
				else if (confirmation && !this.GetUseConfirmationRequest())
				{
					this.requestBuffer.f('4');
				}
				else
				{
					this.requestBuffer.f('0');
				}
				FieldWriter.v(this.requestBuffer, '.');
				// Fixed widths in order: bank ID 6, merchant number 12, store 4, terminal 4,
				// device code 1, industry fields 1, currency 3, country 3, merchant tag 9,
				// language 2, group 3, category code 4, ACI 1, transaction number 4, code 2 and
				// cardholder ID 1.
				FieldWriter.a(this.requestBuffer, this.GetMerchantBankId(), 6);
				FieldWriter.a(this.requestBuffer, this.GetMerchantNumber(), 12);
				FieldWriter.a(this.requestBuffer, this.GetStoreNumber(), 4);
				FieldWriter.a(this.requestBuffer, this.GetTerminalNumber(), 4);
				// EMV data forces device code "X", overriding the configured code.
				if (base.D(this.GetEmvData()) > 0)
				{
					FieldWriter.Y(this.requestBuffer, "X", 1);
				}
				else
				{
					FieldWriter.Y(this.requestBuffer, this.GetDeviceCode(), 1);
				}
				FieldWriter.Y(this.requestBuffer, this.GetIndustryFields(), 1);
				FieldWriter.a(this.requestBuffer, this.GetCurrencyCode(), 3);
				FieldWriter.a(this.requestBuffer, this.GetCountryCode(), 3);
				FieldWriter.Y(this.requestBuffer, this.GetMerchantTag(), 9);
				FieldWriter.a(this.requestBuffer, this.GetMerchantLanguage(), 2);
				FieldWriter.a(this.requestBuffer, this.GetMerchantGroup(), 3);
				FieldWriter.a(this.requestBuffer, this.GetMerchantCategoryCode(), 4);
				FieldWriter.Y(this.requestBuffer, this.TerminalId(), 1);
				FieldWriter.O(this.requestBuffer, this.GetTransactionNumber(), 4);
				FieldWriter.Y(this.requestBuffer, transactionCode, 2);
				FieldWriter.Y(this.requestBuffer, this.ProcessSale(), 1);
				// Activation and deactivation carry no card data, so the account source is a fixed
				// "X".
				if (base.CompareText(transactionCode, "TA") == 0 || base.CompareText(transactionCode, "TD") == 0)
				{
					FieldWriter.Y(this.requestBuffer, "X", 1);
				}
				else
				{
					TextBuffer source = new TextBuffer();
					// FieldWriter.ne gives the source text for the card's entry source, and the
					// branches below may replace it.
					source.g(FieldWriter.ne(this.cardData.EntryDataSource()));
					// Encrypted processor-1 requests map source "@" to "+". Any other source is
					// replaced with the result of source.g().
					if (this.GetProcessor() == 1 && this.GetEncryptionMode() > 0)
					{
						if (source.c("@"))
						{
							source.g("+");
						}
						else
						{
							source.g();
						}
					}
					else if (base.D(this.GetAccountDataSource()) > 0)
					{
						source.g(this.GetAccountDataSource());
					}
					// The computed source is written back to accountDataSource, so later reads see
					// the value that was sent.
					this.accountDataSource.tH(source);
					// Precedence for the character sent: '@' for a processor-0 token, then, on
					// processor 0 with EMV data, the stored account data source or "G", and
					// otherwise the computed source.
					if (this.GetProcessor() == 0 && base.D(this.GetToken()) > 0)
					{
						FieldWriter.Y(this.requestBuffer, "@", 1);
					}
					else if (this.GetProcessor() == 0 && this.emvData.v() > 0)
					{
						FieldWriter.Y(this.requestBuffer, (base.D(this.GetAccountDataSource()) > 0) ? this.GetAccountDataSource() : "G", 1);
					}
					else
					{
						FieldWriter.Y(this.requestBuffer, source.S(), 1);
					}
					// Encrypted processor-1 requests add "v", the mode at width 2 with '0' fill,
					// the key block and a 0x1C.
					if (this.GetProcessor() == 1 && this.GetEncryptionMode() > 0)
					{
						FieldWriter.Y(this.requestBuffer, "v", 1);
						FieldWriter.L(this.requestBuffer, this.GetEncryptionMode(), 2, '0', 2);
						FieldWriter.B(this.requestBuffer, this.GetKeyBlock());
						FieldWriter.E(this.requestBuffer, 28);
					}
					// A token without manual entry switches the entry source to 4. The card switch
					// below then takes the keyed path and sends the token.
					if (this.GetProcessor() == 0 && base.D(this.GetToken()) > 0 && !this.cardData.IsCardPresent())
					{
						this.cardData.SetEntryDataSource(4);
					}
					// Sources 0, 1 and 6 send Track1. Every other source sends the token or the
					// keyed number, followed by the expiry.
					switch (this.cardData.EntryDataSource())
					{
					case 0:
					case 1:
					case 6:
						// Track data is accepted only for transaction types 1, 4 and 5; other
						// types throw here.
						if (this.transactionType != 1 && this.transactionType != 4 && this.transactionType != 5)
						{
							throw new EngineException(544, "Track1 or Track2 MagneticStripe data can only be sent for card present (retail) transactions.");
						}
						if (base.D(this.cardData.Track1()) == 0)
						{
							throw new EngineException(544, "EntryDataSource indicates track data present, but MagneticStripe is empty.");
						}
						FieldWriter.B(this.requestBuffer, this.cardData.Track1());
						break;
					default:
						// Either an account number or a token satisfies this check, so a token
						// alone is enough.
						if (base.D(this.cardData.AccountNumber()) == 0 && base.D(this.GetToken()) == 0)
						{
							throw new EngineException(544, "EntryDataSource indicates a manually entry, but the card Number is empty.");
						}
						if (this.GetProcessor() == 0 && base.D(this.GetToken()) > 0)
						{
							FieldWriter.B(this.requestBuffer, this.GetToken());
						}
						else
						{
							// The keyed card number is padded to 22 characters with NUL fill.
							FieldWriter.L(this.requestBuffer, this.cardData.AccountNumber(), 22, '\0', 0);
						}
						FieldWriter.E(this.requestBuffer, 28);
						FieldWriter.O(this.requestBuffer, this.cardData.ExpirationMonth(), 2);
						FieldWriter.O(this.requestBuffer, this.cardData.ExpirationYear(), 2);
						FieldWriter.E(this.requestBuffer, 28);
						// CardholderName supplies the value written here. BuildRequestMessage
						// places the same value as the CVV in group 007 when no ETB is set.
						if (this.GetProcessor() == 0 && base.D(this.GetTsysEtb()) > 0 && base.D(this.GetToken()) == 0)
						{
							FieldWriter.B(this.requestBuffer, this.cardData.CardholderName());
						}
						break;
					}
				}
				result2 = 0;
				break;
			// Source 5 and any value outside 0-7 throw 593 before requestBuffer is touched.
			case 5:
			default:
				throw new EngineException(593, "Invalid EntryDataSource value specified.  Please see help file for valid values for TSYS.");
			}
			return result2;
		}

		/// <summary>
		/// Maps transaction types 0-5 to two-character codes with a trailing NUL. Bill payment
		/// replaces the code, and override replaces both; override is checked last, so it wins.
		/// </summary>
		public virtual int BuildTransactionType()
		{
			string value = "";
			// Mapping: 0 to "56", 1 to "54", 2 to "66", 3 to "64", 4 to "58" and 5 to "68". Any
			// other type throws 508, even when bill payment or override would replace the code.
			if (this.transactionType != 1)
			{
				if (this.transactionType != 0)
				{
					if (this.transactionType != 3)
					{
						if (this.transactionType != 2)
						{
							if (this.transactionType != 4)
							{
								if (this.transactionType != 5)
								{
									throw new EngineException(508, "Invalid transaction type.");
								}
								value = "68\0";
							}
							else
							{
								value = "58\0";
							}
						}
						else
						{
							value = "66\0";
						}
					}
					else
					{
						value = "64\0";
					}
				}
				else
				{
					value = "56\0";
				}
			}
			else
			{
				value = "54\0";
			}
			if (this.isBillPayment)
			{
				value = "5B\0";
			}
			// Converting the 1 or 0 to Boolean is the same test as the flag itself.
			if (Conversions.ToBoolean(this.overrideTransactionCode ? 1 : 0))
			{
				value = "57\0";
			}
			return this.BuildRequestMessage(value);
		}

		/// <summary>
		/// Builds the full request. It writes the header, AVS or additional data, fixed slots, and
		/// industry fields, then optional groups in a fixed order, ending with ETX. firstGroup
		/// tracks whether a 0x1D separator is needed before the next group, so every group except
		/// the first is preceded by one. The card brand is computed before the header because the
		/// header may change the entry source.
		/// </summary>
		protected internal int BuildRequestMessage(string transactionCode)
		{
			// Brand values used below: 1 and 7 add group 034; 1 on processor 0 adds 061; 2 enables
			// 066 and 067; 3 enables Amex group 028; 3 and 4 enable extended AVS; and 4 allows
			// cash-over. A failed lookup gives 0, which enables none of them.
			int cardBrand = this.ComputeDetailLength(this.cardData);
			this.BuildEntryDataSource(transactionCode);
			// Additional data replaces the address/ZIP slot. With neither set, AVS is sent unless
			// the card is not manually entered and extended AVS is on; in that case the slot stays
			// empty because group 029 carries it.
			if (base.D(this.GetAdditionalData1()) <= 0 && base.D(this.GetAdditionalData2()) <= 0)
			{
				if (!this.cardData.IsCardPresent() && this.GetSendExtendedAvs())
				{
					FieldWriter.E(this.requestBuffer, 28);
				}
				else
				{
					FieldWriter.E(this.requestBuffer, 28);
					// The address is filled to 19 with NUL and the ZIP to 9. With address "1 Main
					// St" and ZIP "12345", a space sits between the two.
					FieldWriter.L(this.requestBuffer, this.GetCashBackAmount(), 19, '\0', 0);
					// A space separates address and ZIP only when both are present.
					if (base.D(this.GetCashBackAmount()) != 0 && base.D(this.GetSnapshot()) != 0)
					{
						FieldWriter.v(this.requestBuffer, ' ');
					}
					FieldWriter.L(this.requestBuffer, this.GetSnapshot(), 9, '\0', 0);
				}
			}
			else
			{
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.Y(this.requestBuffer, this.GetAdditionalData1(), 16);
				FieldWriter.Y(this.requestBuffer, this.GetAdditionalData2(), 16);
			}
			// Two empty slots, the amount from GetTransactionAmount (the cardNumber buffer) and
			// two more empty slots come before the industry field.
			FieldWriter.E(this.requestBuffer, 28);
			FieldWriter.E(this.requestBuffer, 28);
			FieldWriter.B(this.requestBuffer, this.GetTransactionAmount());
			FieldWriter.E(this.requestBuffer, 28);
			FieldWriter.E(this.requestBuffer, 28);
			if (this.GetIndustryType() == 6)
			{
				// Industry 6 sends " A" plus a 2-digit rental duration, for example " A07".
				// Industry 5 sends the prestigious letter, 'H', and the duration, for example
				// "DH03".
				this.requestBuffer.r(" A");
				FieldWriter.O(this.requestBuffer, this.GetRentalDuration(), 2);
			}
			else if (this.GetIndustryType() == 5)
			{
				switch (this.GetPrestigiousIndicator())
				{
				case 1:
					this.requestBuffer.f('D');
					break;
				case 2:
					this.requestBuffer.f('B');
					break;
				case 3:
					this.requestBuffer.f('S');
					break;
				default:
					this.requestBuffer.f(' ');
					break;
				}
				this.requestBuffer.f('H');
				FieldWriter.O(this.requestBuffer, this.GetRentalDuration(), 2);
			}
			else if (this.GetIsBillPayment())
			{
				// Bill payment adds " B00" only when the industry is neither 6 nor 5.
				this.requestBuffer.r(" B00");
			}
			FieldWriter.E(this.requestBuffer, 28);
			// Industry 4 uses site ID 25, region 13 and channel 2, while other industries put the
			// merchant name in the 13-character slot. The block is skipped when all three values
			// are empty.
			if (this.GetIndustryType() == 4)
			{
				if (base.D(this.GetMerchantSiteId()) > 0 || base.D(this.GetMerchantRegion()) > 0 || base.D(this.GetMerchantChannel()) > 0)
				{
					FieldWriter.Y(this.requestBuffer, this.GetMerchantSiteId(), 25);
					FieldWriter.Y(this.requestBuffer, this.GetMerchantRegion(), 13);
					FieldWriter.Y(this.requestBuffer, this.GetMerchantChannel(), 2);
				}
			}
			else if (base.D(this.GetMerchantSiteId()) > 0 || base.D(this.GetMerchantName()) > 0 || base.D(this.GetMerchantChannel()) > 0)
			{
				FieldWriter.Y(this.requestBuffer, this.GetMerchantSiteId(), 25);
				FieldWriter.Y(this.requestBuffer, this.GetMerchantName(), 13);
				FieldWriter.Y(this.requestBuffer, this.GetMerchantChannel(), 2);
			}
			FieldWriter.E(this.requestBuffer, 28);
			// Sent space-filled to width 15, and only under the aciCode "I" check with a non-empty
			// ID.
			if (this.aciCode.c("I") && this.incrementalTransId.v() > 0)
			{
				FieldWriter.L(this.requestBuffer, this.incrementalTransId, 15, ' ', 1);
			}
			FieldWriter.E(this.requestBuffer, 28);
			FieldWriter.E(this.requestBuffer, 28);
			// firstGroup starts true. Each group that sets it to false makes the next group write
			// a 0x1D first.
			bool firstGroup = true;
			if (this.sendCommCardInd)
			{
				FieldWriter.B(this.requestBuffer, "001");
				FieldWriter.B(this.requestBuffer, "!010");
				firstGroup = false;
			}
			if (this.cardData.IsCardPresent())
			{
				// CVV is left out for industry 4 with cardholder ID "N" and ECI 2 or 3.
				bool skipCvv = (this.GetIndustryType() == 4 && base.CompareText(this.ProcessSale(), "N") == 0 && (base.CompareText(this.GetEciCode(), "2") == 0 || base.CompareText(this.GetEciCode(), "3") == 0));
				if (!skipCvv)
				{
					// With no option and the 3-character value "123", the output is "007", the
					// presence text, "1 ", then "123"; a 4-character value gets "1" instead of "1
					// ". With option "11" and "123", it is "007", "11", a space, then "123".
					TextBuffer cvv = new TextBuffer();
					if (this.GetProcessor() == 0 && base.D(this.GetTsysEtb()) > 0)
					{
						// With an ETB on processor 0, the CVV slot is blank; the value travels in
						// group 052 instead.
						cvv.g("   ");
					}
					else
					{
						cvv.g(this.cardData.CardholderName());
					}
					if (cvv.v() == 0)
					{
						cvv.f("   ");
					}
					// The CVV value is cut to 4 characters and filled out to at least 3. For
					// example, "12" becomes 3 characters long.
					if (cvv.v() > 4)
					{
						cvv.ta(4);
					}
					if (cvv.v() < 3)
					{
						cvv.ta(3);
					}
					if (!firstGroup)
					{
						FieldWriter.E(this.requestBuffer, 29);
					}
					FieldWriter.B(this.requestBuffer, "007");
					if (base.D(this.GetCvv2Option()) > 0)
					{
						FieldWriter.Y(this.requestBuffer, this.GetCvv2Option(), 2);
						// A 3-digit CVV after a 2-character option gets a trailing space so the
						// field width matches a 4-digit value.
						if (cvv.v() == 3)
						{
							this.requestBuffer.f(' ');
						}
					}
					else
					{
						FieldWriter.B(this.requestBuffer, FieldWriter.nJ(this.cardData.CvvPresence()));
						if (cvv.v() == 4)
						{
							FieldWriter.v(this.requestBuffer, '1');
						}
						else
						{
							FieldWriter.B(this.requestBuffer, "1 ");
						}
					}
					FieldWriter.g(this.requestBuffer, cvv);
					firstGroup = false;
				}
			}
			// Group 011 is written on processor 0 only.
			if (base.D(this.GetChipConditionCode()) > 0 && this.GetProcessor() == 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				FieldWriter.B(this.requestBuffer, "011");
				FieldWriter.Y(this.requestBuffer, this.GetChipConditionCode(), 1);
				firstGroup = false;
			}
			// ECI group 014 is left out on processor 0 for transaction types 4 and 5.
			if (this.eciCode.v() > 0 && !((this.transactionType == 4 || this.transactionType == 5) && this.GetProcessor() == 0))
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				FieldWriter.B(this.requestBuffer, "014");
				FieldWriter.Y(this.requestBuffer, this.GetEciCode(), 1);
				firstGroup = false;
			}
			// Group 017 is sent when either value is set. The XID fills the first 40-character
			// field and the CAVV the second.
			if (this.cavv.v() > 0 || this.xid.v() > 0)
			{
				RecordWriter2 cavvData = new RecordWriter2();
				RecordWriter2 xidData = new RecordWriter2();
				cavvData.h(this.cavv);
				// The CAVV and XID each go through the same buffer transforms before being written
				// into 40-character fields.
				cavvData.M();
				cavvData.g();
				xidData.h(this.xid);
				xidData.g();
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				FieldWriter.B(this.requestBuffer, "017");
				FieldWriter.Y(this.requestBuffer, xidData.c(), 40);
				FieldWriter.Y(this.requestBuffer, cavvData.c(), 40);
				firstGroup = false;
			}
			// Either developer value starts group 020, but BuildGroup020 throws 544 unless both
			// are set.
			if (this.DeveloperIdField.v() > 0 || this.DeveloperVersionField.v() > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.BuildGroup020(this.requestBuffer);
				firstGroup = false;
			}
			// Partial auths always write group 022 and then group 026, which holds 'C' when a
			// cash-over amount is set on processor 1 and 'A' otherwise.
			if (this.allowPartialAuths)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				FieldWriter.B(this.requestBuffer, "022");
				// Cash-over inside group 022 is allowed only for card brand 4 and certain
				// industries. Any other brand with cash-over throws.
				if (cardBrand == 4 && base.D(this.GetCashOverAmount()) > 0)
				{
					if (this.GetIndustryType() == 1 || this.GetIndustryType() == 3 || (this.GetProcessor() == 1 && this.GetIndustryType() == 2))
					{
						this.BuildGroup00(this.requestBuffer, "80", this.GetCashOverAmount());
						// Sets position 15 to 0x1C after the amount subgroup is written.
						this.requestBuffer.v(15, 28);
					}
					else
					{
						if (this.GetProcessor() == 1)
						{
							throw new EngineException(544, "CashOverAmount is only available for the Retail, Grocery Store, and Restaurant industry types.");
						}
						throw new EngineException(544, "CashOverAmount is only available for the Retail and Grocery Store industry types.");
					}
				}
				else if (cardBrand != 4 && base.D(this.GetCashOverAmount()) > 0)
				{
					// For any brand other than 4, a cash-over amount throws 544, including on the
					// industries allowed above.
					throw new EngineException(544, "CashOverAmount is only valid for Discover cards.");
				}
				FieldWriter.E(this.requestBuffer, 29);
				FieldWriter.B(this.requestBuffer, "026");
				if (base.D(this.GetCashOverAmount()) > 0 && this.GetProcessor() == 1)
				{
					FieldWriter.B(this.requestBuffer, "C");
				}
				else
				{
					FieldWriter.B(this.requestBuffer, "A");
				}
				FieldWriter.E(this.requestBuffer, 28);
				firstGroup = false;
			}
			// The surcharge goes into group 025 exactly as FormatSurchargeAmount stored it, for
			// example "D00000150".
			if (base.D(this.GetSurchargeAmount()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("025");
				this.requestBuffer.r(this.GetSurchargeAmount());
				FieldWriter.E(this.requestBuffer, 28);
				firstGroup = false;
			}
			// The POS data code is also sent whenever EMV data is present. Missing positions are
			// defaulted by ValidatePosDataCodes.
			if (base.D(this.GetPosDataCode()) > 0 || base.D(this.GetEmvData()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				// ValidatePosDataCodes writes defaults and overrides into posDataCodeValues, and
				// they stay there. A later request without an override keeps the earlier value
				// until Reset runs.
				this.ValidatePosDataCodes();
				this.requestBuffer.r("027");
				FieldWriter.Y(this.requestBuffer, this.BuildPosDataCode(), 12);
			}
			// Amex CNP data takes precedence over CP goods-sold data; both apply only to brand 3.
			if (base.D(this.GetAmexCnpInternetPhoneData()) > 0 && cardBrand == 3)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.ValidateAmexCnpData();
				this.requestBuffer.r("028");
				this.requestBuffer.r(this.BuildAmexCnpData());
				FieldWriter.E(this.requestBuffer, 28);
			}
			else if (base.D(this.GetAmexCpGoodsSoldData()) > 0 && cardBrand == 3)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.ValidateAmexCpData();
				this.requestBuffer.r("028");
				this.requestBuffer.r(this.BuildAmexCpData());
				FieldWriter.E(this.requestBuffer, 28);
			}
			// Extended AVS (group 029) goes out only for brands 3 and 4: the ZIP at width 9, the
			// address at width 19, fifteen empty slots, then "048" after a 0x1D.
			if (this.GetSendExtendedAvs() && (cardBrand == 3 || cardBrand == 4))
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("029");
				FieldWriter.Y(this.requestBuffer, this.GetSnapshot(), 9);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.Y(this.requestBuffer, this.GetCashBackAmount(), 19);
				FieldWriter.E(this.requestBuffer, 28);
				// Fifteen empty 0x1C slots fill the unused extended-AVS fields before group 048
				// starts.
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.E(this.requestBuffer, 29);
				this.requestBuffer.r("048");
			}
			// Processor 1 only. An ID longer than 4 characters throws 593 during the build.
			if (this.GetProcessor() == 1 && base.D(this.GetHeartlandDeviceId()) > 0)
			{
				if (base.D(this.GetHeartlandDeviceId()) > 4)
				{
					throw new EngineException(593, "HeartlandDeviceId must be 4 characters or less.");
				}
				// Heartland device ID group 062 is written with no leading 0x1D.
				this.requestBuffer.r("062");
				this.requestBuffer.r("002");
				FieldWriter.Y(this.requestBuffer, this.GetHeartlandDeviceId(), 4);
			}
			// Group 049 carries the base GenKey and is closed with a 0x1C.
			if (base.D(this.GetGenKey()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("049");
				FieldWriter.B(this.requestBuffer, this.GetGenKey());
				FieldWriter.E(this.requestBuffer, 28);
			}
			// Group 052 is "V" followed by the ETB, on processor 0 only.
			if (this.GetProcessor() == 0 && base.D(this.GetTsysEtb()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("052");
				FieldWriter.B(this.requestBuffer, "V");
				FieldWriter.B(this.requestBuffer, this.GetTsysEtb());
				FieldWriter.E(this.requestBuffer, 28);
			}
			if (this.GetProcessor() == 0 && this.GetRequestToken() && base.D(this.GetToken()) == 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				// A token is requested only when none is already set.
				this.requestBuffer.r("053");
			}
			if (base.D(this.GetEmvData()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("055");
				FieldWriter.B(this.requestBuffer, this.GetEmvData());
				FieldWriter.E(this.requestBuffer, 28);
			}
			// Brands 1 and 7 get a bare "034" ID. ParseHostResponse reads reply group 034 into
			// responseCardLevelResults.
			if (cardBrand == 1 || cardBrand == 7)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("034");
			}
			// Group 060 writes the domain server at width 1 and then the mobile device type, each
			// followed by a 0x1C. An empty value leaves just its separator.
			if (base.D(this.GetMobileDeviceType()) > 0 || base.D(this.GetDomainServer()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("060");
				if (base.D(this.GetDomainServer()) > 0)
				{
					FieldWriter.a(this.requestBuffer, this.GetDomainServer(), 1);
				}
				FieldWriter.E(this.requestBuffer, 28);
				if (base.D(this.GetMobileDeviceType()) > 0)
				{
					FieldWriter.B(this.requestBuffer, this.GetMobileDeviceType());
				}
				FieldWriter.E(this.requestBuffer, 28);
			}
			// Processor 0 with brand 1 gets a bare "061". ParseHostResponse reads reply group 061
			// into cvv2ResponseCode.
			if (this.GetProcessor() == 0 && cardBrand == 1)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("061");
			}
			// Group 066 needs brand 2 and a sub-merchant name. The PF identifier has width 11 with
			// '0' fill and the sub-merchant ID width 15 with spaces; the other fields are written
			// as given, each closed by a 0x1C.
			if (cardBrand == 2 && base.D(this.GetPfSubMerchantName()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("066");
				FieldWriter.L(this.requestBuffer, this.GetPfIdentifier(), 11, '0', 2);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetPfSubMerchantName());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.L(this.requestBuffer, this.GetPfSubMerchantIdentifier(), 15, ' ', 1);
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetPfSubMerchantCity());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetPfSubMerchantState());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetPfSubMerchantCountry());
				FieldWriter.E(this.requestBuffer, 28);
				FieldWriter.B(this.requestBuffer, this.GetPfSubMerchantPostalCode());
				FieldWriter.E(this.requestBuffer, 28);
			}
			// Group 067 is written on processor 0 for brand 2 when an authorization indicator is
			// set.
			if (this.GetProcessor() == 0 && cardBrand == 2 && base.D(this.GetAuthorizationIndicator()) > 0)
			{
				if (!firstGroup)
				{
					FieldWriter.E(this.requestBuffer, 29);
				}
				this.requestBuffer.r("067");
				FieldWriter.B(this.requestBuffer, this.GetAuthorizationIndicator());
			}
			// ETX closes the message after the last group.
			FieldWriter.E(this.requestBuffer, 3);
			// The return value is the result of finishing the buffer, not the card brand.
			cardBrand = FieldWriter.g(this.requestBuffer);
			return cardBrand;
		}

		/// <summary>
		/// Group 020 needs both developer ID and version. The ID is fixed at 6 characters and the
		/// version at 4, followed by two 0x1C.
		/// </summary>
		protected internal int BuildGroup020(RecordWriter2 buffer)
		{
			if (this.DeveloperIdField.v() <= 0 || this.DeveloperVersionField.v() <= 0)
			{
				throw new EngineException(544, "Both a DeveloperId and a VersionId must be specified to build Group 020.");
			}
			FieldWriter.B(buffer, "020");
			FieldWriter.Y(buffer, this.GetDeveloperId(), 6);
			FieldWriter.Y(buffer, this.GetDeveloperVersion(), 4);
			FieldWriter.E(buffer, 28);
			FieldWriter.E(buffer, 28);
			return 0;
		}

		/// <summary>
		/// Writes an amount subgroup: "00", type, currency, "C" and a 12-character amount, each
		/// followed by 0x1C. An empty amount writes nothing.
		/// </summary>
		protected internal int BuildGroup00(RecordWriter2 buffer, string amountType, string amount)
		{
			int result = 0;
			if (base.D(amount) == 0)
			{
				return 0;
			}
			// For amount type "80", the subgroup reads "00", 0x1C, "80", 0x1C, the currency code,
			// 0x1C, "C", 0x1C, the amount at width 12, 0x1C. This is the layout ParseHostResponse
			// steps through in group 022.
			buffer.r("00");
			buffer.Z(28);
			buffer.r(amountType);
			buffer.Z(28);
			buffer.r(this.GetCurrencyCode());
			buffer.Z(28);
			buffer.r("C");
			buffer.Z(28);
			FieldWriter.a(buffer, amount, 12);
			buffer.Z(28);
			return result;
		}

		/// <summary>
		/// Card brand comes from track data or, for manual entry, from the number. A parse failure
		/// yields 0, so brand-specific groups are skipped instead of throwing.
		/// </summary>
		protected internal int ComputeDetailLength(CardData2 card)
		{
			int result = 0;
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
			return result;
		}

		/// <summary>
		/// Fills missing POS code positions with defaults, then applies "Name=Value;" overrides.
		/// Each value must be exactly one character. Unknown names and extra "=" parts throw.
		/// </summary>
		protected internal int ValidatePosDataCodes()
		{
			int result = 0;
			TextBuffer message = new TextBuffer();
			// Defaults for empty positions are 0, 9, 9, 9, 9, 9, 0, 9, 9, 0, 0, 1, which gives
			// "099999099001". Positions that already hold a value keep it.
			if (base.D(this.GetPosDataCodeValue(0)) == 0)
			{
				this.SetPosDataCodeValue(0, "0");
			}
			if (base.D(this.GetPosDataCodeValue(1)) == 0)
			{
				this.SetPosDataCodeValue(1, "9");
			}
			if (base.D(this.GetPosDataCodeValue(2)) == 0)
			{
				this.SetPosDataCodeValue(2, "9");
			}
			if (base.D(this.GetPosDataCodeValue(3)) == 0)
			{
				this.SetPosDataCodeValue(3, "9");
			}
			if (base.D(this.GetPosDataCodeValue(4)) == 0)
			{
				this.SetPosDataCodeValue(4, "9");
			}
			if (base.D(this.GetPosDataCodeValue(5)) == 0)
			{
				this.SetPosDataCodeValue(5, "9");
			}
			if (base.D(this.GetPosDataCodeValue(6)) == 0)
			{
				this.SetPosDataCodeValue(6, "0");
			}
			if (base.D(this.GetPosDataCodeValue(7)) == 0)
			{
				this.SetPosDataCodeValue(7, "9");
			}
			if (base.D(this.GetPosDataCodeValue(8)) == 0)
			{
				this.SetPosDataCodeValue(8, "9");
			}
			if (base.D(this.GetPosDataCodeValue(9)) == 0)
			{
				this.SetPosDataCodeValue(9, "0");
			}
			if (base.D(this.GetPosDataCodeValue(10)) == 0)
			{
				this.SetPosDataCodeValue(10, "0");
			}
			if (base.D(this.GetPosDataCodeValue(11)) == 0)
			{
				this.SetPosDataCodeValue(11, "1");
			}
			// Pairs are split on ';' and then on '='. For example, "CardInputMode=5" sets position
			// 6 to "5", and the default code becomes "099999599001".
			CsvSplitter pairs = new CsvSplitter();
			pairs.D(this.posDataCode.S(), ";");
			pairs.J(true);
			while (pairs.u())
			{
				CsvSplitter pair = new CsvSplitter();
				pair.D(pairs.O(), "=");
				TextBuffer name = new TextBuffer();
				TextBuffer value = new TextBuffer();
				name.g(pair.O());
				name.t();
				value.g(pair.O());
				value.t();
				if (value.v() != 1)
				{
					message.q();
					message.g("An invalid value was specified for the '");
					message.f(name.S());
					message.f("' POSDataCode.  Please see the help file.");
					throw new EngineException(511, message.S());
				}
				// A third part, as in "CardPresent=1=2", throws 502 after the value check has
				// already passed.
				if (pair.u())
				{
					throw new EngineException(502, "Invalid POSDataCode name-value pair format specified.");
				}
				// Names map to positions 0-11 in this order: CardInputCap, CardholderAuthCap,
				// CardCaptureCap, TerminalOpEnv, CardholderPresent, CardPresent, CardInputMode,
				// CardholderAuthMethod, CardholderAuthEntity, CardOutputCap, TerminalOutputCap,
				// PINCaptureCap.
				if (name.l("CardInputCap"))
				{
					this.SetPosDataCodeValue(0, value.S());
				}
				else if (name.l("CardholderAuthCap"))
				{
					this.SetPosDataCodeValue(1, value.S());
				}
				else if (name.l("CardCaptureCap"))
				{
					this.SetPosDataCodeValue(2, value.S());
				}
				else if (name.l("TerminalOpEnv"))
				{
					this.SetPosDataCodeValue(3, value.S());
				}
				else if (name.l("CardholderPresent"))
				{
					this.SetPosDataCodeValue(4, value.S());
				}
				else if (name.l("CardPresent"))
				{
					this.SetPosDataCodeValue(5, value.S());
				}
				else if (name.l("CardInputMode"))
				{
					this.SetPosDataCodeValue(6, value.S());
				}
				else if (name.l("CardholderAuthMethod"))
				{
					this.SetPosDataCodeValue(7, value.S());
				}
				else if (name.l("CardholderAuthEntity"))
				{
					this.SetPosDataCodeValue(8, value.S());
				}
				else if (name.l("CardOutputCap"))
				{
					this.SetPosDataCodeValue(9, value.S());
				}
				else if (name.l("TerminalOutputCap"))
				{
					this.SetPosDataCodeValue(10, value.S());
				}
				else
				{
					if (!name.l("PINCaptureCap"))
					{
						message.q();
						message.g("Invalid POSDataCode name specified: '");
						message.f(name.S());
						message.f("'");
						throw new EngineException(511, message.S());
					}
					this.SetPosDataCodeValue(11, value.S());
				}
			}
			return result;
		}

		/// <summary>
		/// Parses "Name=Value|" pairs into the 9 Amex CNP slots; unknown names throw.
		/// </summary>
		protected internal int ValidateAmexCnpData()
		{
			int result = 0;
			TextBuffer message = new TextBuffer();
			CsvSplitter pairs = new CsvSplitter();
			pairs.D(this.amexCnpInternetPhoneData.S(), "|");
			pairs.J(true);
			while (pairs.u())
			{
				CsvSplitter pair = new CsvSplitter();
				pair.D(pairs.O(), "=");
				TextBuffer name = new TextBuffer();
				TextBuffer value = new TextBuffer();
				name.g(pair.O());
				name.t();
				value.g(pair.O());
				value.t();
				// No length check happens here. BuildAmexCnpData applies widths 15, 10 and 2 to
				// CustomerIP, CustomerANI and CustomerIIDigits and a 2-digit length to the others.
				// A slot keeps its earlier value when a later string leaves its name out.
				if (name.l("CustomerEmail"))
				{
					this.SetAmexCnpValue(0, value.S());
				}
				else if (name.l("CustomerHostName"))
				{
					this.SetAmexCnpValue(1, value.S());
				}
				else if (name.l("BrowserType"))
				{
					this.SetAmexCnpValue(2, value.S());
				}
				else if (name.l("ShipToCountry"))
				{
					this.SetAmexCnpValue(3, value.S());
				}
				else if (name.l("ShippingMethod"))
				{
					this.SetAmexCnpValue(4, value.S());
				}
				else if (name.l("ProductSKU"))
				{
					this.SetAmexCnpValue(5, value.S());
				}
				else if (name.l("CustomerIP"))
				{
					this.SetAmexCnpValue(6, value.S());
				}
				else if (name.l("CustomerANI"))
				{
					this.SetAmexCnpValue(7, value.S());
				}
				else
				{
					if (!name.l("CustomerIIDigits"))
					{
						message.q();
						message.g("Invalid AmexCNPInternetPhoneData name specified: '");
						message.f(name.S());
						message.f("'");
						throw new EngineException(511, message.S());
					}
					this.SetAmexCnpValue(8, value.S());
				}
			}
			return result;
		}

		protected internal int ValidateAmexCpData()
		{
			int result = 0;
			TextBuffer message = new TextBuffer();
			CsvSplitter pairs = new CsvSplitter();
			pairs.D(this.amexCpGoodsSoldData.S(), "|");
			pairs.J(true);
			while (pairs.u())
			{
				CsvSplitter pair = new CsvSplitter();
				pair.D(pairs.O(), "=");
				TextBuffer name = new TextBuffer();
				TextBuffer value = new TextBuffer();
				name.g(pair.O());
				name.t();
				value.g(pair.O());
				value.t();
				// ProductCode is the only name accepted. It fills slot 0, which BuildAmexCpData
				// writes after "GS ".
				if (name.l("ProductCode"))
				{
					this.SetAmexCpValue(0, value.S());
				}
				else
				{
					message.q();
					message.g("Invalid AmexCPGoodsSoldData name specified: '");
					message.f(name.S());
					message.f("'");
					throw new EngineException(511, message.S());
				}
			}
			return result;
		}

		/// <summary>
		/// A 9-character value starting with D or C is stored as-is. Other 9-character values are
		/// silently dropped. Shorter values get a "D" prefix and are zero-padded to 8 digits, so
		/// "150" becomes "D00000150". Longer values and non-numeric values throw.
		/// </summary>
		protected internal int FormatSurchargeAmount(TextBuffer target, string value)
		{
			int result = 0;
			// target is cleared first, so an empty value, or a 9-character value that starts with
			// neither D nor C, leaves it empty.
			target.q();
			if (base.D(value) > 0)
			{
				if (base.D(value) == 9)
				{
					if (base.ComparePrefix(value, "D", 1) == 0 || base.ComparePrefix(value, "C", 1) == 0)
					{
						target.g(value);
					}
				}
				else
				{
					// Only lengths 1-8 reach the padding, since length 9 took the branch above.
					if (base.D(value) >= 9)
					{
						throw new EngineException(502, "Invalid SurchargeAmount format. See help for format information.");
					}
					target.f("D");
					int padding = 0;
					// The zero count is 8 minus the length. "12345678" gets no zeros and becomes
					// "D12345678", while "5" gets seven zeros.
					while (padding < 8 - base.D(value))
					{
						target.f("0");
						padding++;
					}
					// The numeric check comes after "D" and the zeros have been written, so when
					// 502 is thrown, target already holds them.
					if (!FieldWriter.Z(value))
					{
						throw new EngineException(502, "Invalid SurchargeAmount format. See help for format information.");
					}
					target.f(value);
				}
			}
			return result;
		}

		private long GetUnixTimeMilliseconds()
		{
			// Milliseconds since the Unix epoch in UTC, with any fraction dropped by the cast.
			// Deadlines and waits in the interleaved queue all use this clock.
			return (long)unchecked(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}

		/// <summary>
		/// Sends a request without waiting and records its number, deadline and detail aggregate.
		/// The count is capped at maxPendingResponses. The connection is opened under the lock so
		/// ProcessHostMessages does not read the handshake.
		/// </summary>
		public int QueueTransaction()
		{
			// The cap is checked before anything else, so a full queue throws 596 without sending
			// a request or attempting a connection.
			if (this.pendingResponses.l() >= this.maxPendingResponses)
			{
				throw new EngineException(596, "The maximum number of pending responses has been exceeded. Retry after one or more response has been received.");
			}
			if (!this.Ur())
			{
				// The connection is opened under pk with awaitingHostReply set. WaitForResponse(5)
				// and y() on InBuffer run before the request is built.
				lock (this.pk)
				{
					this.awaitingHostReply = true;
					try
					{
						((ClientBase)this).f(this.GetHostName(), this.GetPort());
						this.FU(true);
						this.WaitForResponse(5);
						this.InBuffer.y();
					}
					finally
					{
						this.awaitingHostReply = false;
					}
				}
			}
			// The message is built the same way as a direct request and sent with Transmit,
			// without waiting for a reply.
			this.BuildTransactionType();
			this.Transmit(this.requestBuffer, false);
			PendingResponse pending = new PendingResponse();
			long now = this.GetUnixTimeMilliseconds();
			// The stored number is the one written into the header, so ProcessHostMessages can
			// match the reply's sequence number to it.
			pending.SetTransactionNumber(this.GetTransactionNumber());
			// Example: with a timeout of 60 and now = 1000, the deadline is 61000 ms.
			pending.SetDeadline(now + (long)(this.interleavedTimeout * 1000));
			// Reply state is empty here, so BuildDetailAggregate takes its normal path and stores
			// a record built from the request. When the reply arrives, the interleaved path
			// updates that record.
			pending.SetAggregate(this.BuildDetailAggregate());
			this.pendingResponses.Add(pending);
			return 0;
		}

		/// <summary>
		/// Entries are removed oldest first while their deadline has passed, each reported as
		/// TIMEOUT. Returns ms until the next deadline, or -1 when none are pending. Scanning stops
		/// at the first live entry, so the queue is assumed to be in deadline order.
		/// </summary>
		protected internal int ExpirePendingResponses()
		{
			if (this.pendingResponses.l() > 0)
			{
				// With entries pending and Ur() false, 595 is thrown before any timeout handling.
				if (!this.Ur())
				{
					throw new EngineException(595, "Host Disconnect.");
				}
				long now = this.GetUnixTimeMilliseconds();
				lock (this.pk)
				{
					while (this.pendingResponses.l() > 0)
					{
						PendingResponse pending = (PendingResponse)this.pendingResponses.Get(0);
						// Entry 0 is the oldest. Once its deadline is still ahead, later entries
						// are not checked.
						if (pending.GetDeadline() > now)
						{
							break;
						}
						this.OnError(597, "Pending response timed out.  Transaction number: " + Conversions.ToString(pending.GetTransactionNumber()));
						// TIMEOUT is passed as both the response code and the approval code, with
						// empty text.
						this.OnStatusUpdate("" + Conversions.ToString(pending.GetTransactionNumber()), "TIMEOUT", "", "TIMEOUT");
						// RemovePendingResponse searches from index 0, so it removes this same
						// entry, the first one with that number.
						this.RemovePendingResponse(pending.GetTransactionNumber());
					}
				}
				if (this.pendingResponses.l() == 0)
				{
					return -1;
				}
				PendingResponse next = (PendingResponse)this.pendingResponses.Get(0);
				// Example: a next deadline of 61000 and a clock of 60500 give 500 ms. A clock that
				// has already passed the deadline gives 0 or less, which DoEvents treats as no
				// wait.
				return (int)(next.GetDeadline() - this.GetUnixTimeMilliseconds());
			}
			return -1;
		}

		protected internal int RemovePendingResponse(int transactionNumber)
		{
			// Takes pk even when called from inside ExpirePendingResponses or ProcessHostMessages,
			// which already hold it. A C# lock is reentrant for the same thread, so the nested
			// lock does not block.
			lock (this.pk)
			{
				int found = -1;
				for (int i = 0; i < this.pendingResponses.l(); i++)
				{
					PendingResponse pending = (PendingResponse)this.pendingResponses.Get(i);
					if (transactionNumber == pending.GetTransactionNumber())
					{
						found = i;
						break;
					}
				}
				// Only the first match is removed. A number with no match leaves the list
				// unchanged, and 0 is returned either way.
				if (found >= 0)
				{
					this.pendingResponses.c(found);
				}
			}
			return 0;
		}

		/// <summary>
		/// Pulls each framed reply out of InBuffer, bounded by 0x82 and 0x03 plus one trailing
		/// byte, and matches it to a pending entry by transaction number. A lone 0x95 is a NAK and
		/// throws. A lone 0x05 is discarded. An incomplete frame is left in place for the next
		/// call.
		/// </summary>
		protected internal void ProcessHostMessages()
		{
			// The outer loop repeats while InBuffer holds data, so several queued replies can be
			// handled in one call.
			while (this.InBuffer.J() > 0)
			{
				// 149 is 0x95 and 5 is 0x05. Both checks apply only when the buffer holds exactly
				// one byte.
				if (this.InBuffer.J() == 1 && this.InBuffer.Vf(0) == 149)
				{
					throw new EngineException(595, "Negative Acknowledge received from host.");
				}
				if (this.InBuffer.J() == 1 && this.InBuffer.Vf(0) == 5)
				{
					this.InBuffer.y();
				}
				lock (this.pk)
				{
					// 130 is 0x82. Without a start byte the method returns and leaves InBuffer for
					// a later call.
					int start = this.InBuffer.Kf(130);
					int next = -1;
					if (start < 0)
					{
						return;
					}
					next = this.InBuffer.Q(130, start + 1);
					int end = this.InBuffer.Q(3, start + 1);
					// If the next 0x82 sits right after this frame's ETX, the search moves on to
					// the one after it.
					if (next >= 0 && next == end + 1)
					{
						next = this.InBuffer.Q(130, next + 1);
					}
					// end is -1, or at or before start, when the ETX has not arrived yet, so the
					// partial frame waits in InBuffer.
					if (end <= start)
					{
						return;
					}
					// Reply fields are cleared for each frame so that values from the previous
					// reply do not leak into this one.
					this.ClearTransactionState();
					this.OutBuffer.KZ(this.InBuffer);
					// When another frame follows, the copy ends where the next 0x82 starts and
					// InBuffer keeps the rest. Otherwise the frame ends one byte past its ETX.
					if (next > 0)
					{
						this.OutBuffer.f(start, next);
						this.InBuffer.or(next);
					}
					else
					{
						// The byte after ETX has not arrived yet, so the frame is left for later.
						if (end + 2 > this.InBuffer.J())
						{
							this.OutBuffer.y();
							return;
						}
						this.OutBuffer.f(start, end + 2);
						this.InBuffer.or(end + 2);
					}
					// After parsing, the reply's number, code, text and approval code go to
					// OnStatusUpdate, and then the matching pending entry is removed. A reply with
					// no matching entry still produces the status update.
					this.FinishExchange();
					this.ParseHostResponse(this.OutBuffer);
					this.OnStatusUpdate(this.responseTransactionNumber.S(), this.responseCode.S(), this.responseText.S(), this.responseApprovalCode.S());
					this.RemovePendingResponse(this.responseTransactionNumber.h());
				}
			}
		}

		public void DisconnectInterleaved()
		{
			// Nothing is sent when Ur() is false. Otherwise the two bytes of DleEotSequence are
			// sent and FC(false) is called, and pendingResponses is left as it is.
			if (!this.Ur())
			{
				return;
			}
			RecordWriter2 message = new RecordWriter2();
			message.p(GatewayClient.DleEotSequence, 2);
			this.SendBuffer(message);
			this.FC(false);
		}

		protected internal override string ReadSetting(FieldReader setting)
		{
			// Each branch returns the current value when setting.y() holds. Otherwise it passes
			// setting.c() to the matching setter and returns "".
			if (setting.c("AccountDataSource"))
			{
				if (setting.y())
				{
					return this.GetAccountDataSource();
				}
				this.SetAccountDataSource(setting.c());
				return "";
			}
			else if (setting.c("DeviceCode"))
			{
				if (setting.y())
				{
					return this.GetDeviceCode();
				}
				this.SetDeviceCode(setting.c());
				return "";
			}
			else if (setting.c("ACI"))
			{
				if (setting.y())
				{
					return this.TerminalId();
				}
				this.SetSharingGroup(setting.c());
				return "";
			}
			else if (setting.c("ECI"))
			{
				if (setting.y())
				{
					return this.GetEciCode();
				}
				this.SetApprovalCode(setting.c());
				return "";
			}
			else if (setting.c("XID"))
			{
				if (setting.y())
				{
					return this.GetXid();
				}
				this.SetXid(setting.c());
				return "";
			}
			else if (setting.c("CAVV"))
			{
				if (setting.y())
				{
					return this.GetCavv();
				}
				this.SetCavv(setting.c());
				return "";
			}
			else if (setting.c("IndustryCode"))
			{
				if (setting.y())
				{
					return this.IndustryFields.S();
				}
				// IndustryCode writes IndustryFields directly with no limit check; Reset sets it
				// to "D".
				this.IndustryFields.g(setting.c());
				return "";
			}
			else if (setting.c("CustomerZip"))
			{
				if (setting.y())
				{
					return this.GetSnapshot();
				}
				this.SetCustomerZip(setting.c());
				return "";
			}
			else if (setting.c("CardholderId"))
			{
				if (setting.y())
				{
					return this.ProcessSale();
				}
				this.MerchantCity(setting.c());
				return "";
			}
			else if (setting.c("CustomerAddress"))
			{
				if (setting.y())
				{
					return this.GetCashBackAmount();
				}
				this.SetCustomerAddress(setting.c());
				return "";
			}
			else if (setting.c("ResponseCAVV"))
			{
				// ResponseCAVV, ResponseStoreNumber, ResponseTerminalNumber,
				// ResponseCashOverAmount and ResponseCardholderVerification have no write branch,
				// so a write to any of them falls out of the chain to base.ReadSetting at the end.
				if (setting.y())
				{
					return this.responseCavv.S();
				}
			}
			else if (setting.c("PurchaseIdentifier"))
			{
				if (setting.y())
				{
					return this.GetPurchaseIdentifier();
				}
				this.SetPurchaseIdentifier(setting.c());
				return "";
			}
			else if (setting.c("SendCommCardInd"))
			{
				if (setting.y())
				{
					return this.sendCommCardInd ? "True" : "False";
				}
				// SendCommCardInd and the other Boolean settings take their value from
				// setting.I(), and their reads return "True" or "False".
				this.sendCommCardInd = setting.I();
				return "";
			}
			else if (setting.c("IncrementalTransId"))
			{
				if (setting.y())
				{
					return this.GetIncrementalTransId();
				}
				this.SetIncrementalTransId(setting.c());
				return "";
			}
			else if (setting.c("ResponseStoreNumber"))
			{
				if (setting.y())
				{
					return this.GetResponseStoreNumber();
				}
			}
			else if (setting.c("ResponseTerminalNumber"))
			{
				if (setting.y())
				{
					return this.GetResponseTerminalNumber();
				}
			}
			else if (setting.c("AllowPartialAuths"))
			{
				if (setting.y())
				{
					return this.allowPartialAuths ? "True" : "False";
				}
				this.SetAllowPartialAuths(setting.I());
				return "";
			}
			else if (setting.c("CashOverAmount"))
			{
				if (setting.y())
				{
					return this.GetCashOverAmount();
				}
				this.SetCashOverAmount(setting.c());
				return "";
			}
			else if (setting.c("ResponseCashOverAmount"))
			{
				if (setting.y())
				{
					return this.GetResponseCashOverAmount();
				}
			}
			else if (setting.c("UseConfirmationRequest"))
			{
				if (setting.y())
				{
					return this.GetUseConfirmationRequest() ? "True" : "False";
				}
				this.SetUseConfirmationRequest(setting.I());
				return "";
			}
			else if (setting.c("POSDataCode"))
			{
				if (setting.y())
				{
					return this.GetPosDataCode();
				}
				this.SetPosDataCode(setting.c());
				return "";
			}
			else if (setting.c("AmexCNPInternetPhoneData"))
			{
				if (setting.y())
				{
					return this.GetAmexCnpInternetPhoneData();
				}
				this.SetAmexCnpInternetPhoneData(setting.c());
				return "";
			}
			else if (setting.c("AmexCPGoodsSoldData"))
			{
				if (setting.y())
				{
					return this.GetAmexCpGoodsSoldData();
				}
				this.SetAmexCpGoodsSoldData(setting.c());
				return "";
			}
			else if (setting.c("SendExtendedAVS"))
			{
				if (setting.y())
				{
					return this.GetSendExtendedAvs() ? "True" : "False";
				}
				this.SetSendExtendedAvs(setting.I());
				return "";
			}
			else if (setting.c("ResponseCardholderVerification"))
			{
				if (setting.y())
				{
					return this.GetTransactionLevelData();
				}
			}
			else if (setting.c("HeartlandDeviceId"))
			{
				if (setting.y())
				{
					return this.GetHeartlandDeviceId();
				}
				this.SetHeartlandDeviceId(setting.c());
				return "";
			}
			else if (setting.c("ActivateTerminal"))
			{
				// Activation runs only on the read form. ActivateTerminal always returns 0 on
				// success, so the setting then reads "0".
				if (setting.y())
				{
					return "" + Conversions.ToString(this.ActivateTerminal());
				}
			}
			else if (setting.c("DeactivateTerminal"))
			{
				if (setting.y())
				{
					return "" + Conversions.ToString(this.DeactivateTerminal());
				}
			}
			else if (setting.c("AuthenticationCode"))
			{
				if (setting.y())
				{
					return this.GetAuthenticationCode();
				}
				this.SetAuthenticationCode(setting.c());
				return "";
			}
			else if (setting.c("ChipConditionCode"))
			{
				if (setting.y())
				{
					return this.GetChipConditionCode();
				}
				this.SetChipConditionCode(setting.c());
				return "";
			}
			else if (setting.c("ParseEMVData"))
			{
				// ParseEMVData loads the value into a local parser and returns "". Nothing from
				// the parser is kept on this client.
				EmvParser parser = new EmvParser();
				parser.a(setting.c());
				return "";
			}
			else if (setting.c("TsysETB"))
			{
				if (setting.y())
				{
					return "" + this.GetTsysEtb();
				}
				this.SetTsysEtb(setting.c());
				return "";
			}
			else if (setting.c("RequestToken"))
			{
				if (setting.y())
				{
					return this.GetRequestToken() ? "True" : "False";
				}
				this.SetRequestToken(setting.I());
				return "";
			}
			else if (setting.c("ResponseTokenStatus"))
			{
				if (setting.y())
				{
					return this.GetResponseTokenStatus();
				}
				return "";
			}
			else if (setting.c("Token"))
			{
				if (setting.y())
				{
					return this.GetToken();
				}
				this.SetToken(setting.c());
				return "";
			}
			else if (setting.c("RetrieveToken"))
			{
				// RetrieveToken runs for both the read and the write form, and the setting returns
				// "".
				this.RetrieveToken();
				return "";
			}
			else if (setting.c("SurchargeAmount"))
			{
				if (setting.y())
				{
					return this.GetSurchargeAmount();
				}
				this.SetSurchargeAmount(setting.c());
				return "";
			}
			else if (setting.c("PFIdentifier"))
			{
				if (setting.y())
				{
					return this.GetPfIdentifier();
				}
				this.SetPfIdentifier(setting.c());
				return "";
			}
			else if (setting.c("PFNameSubMerchantName"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantName();
				}
				this.SetPfSubMerchantName(setting.c());
				return "";
			}
			else if (setting.c("PFSubMerchantIdentifier"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantIdentifier();
				}
				this.SetPfSubMerchantIdentifier(setting.c());
				return "";
			}
			else if (setting.c("PFSubMerchantCity"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantCity();
				}
				this.SetPfSubMerchantCity(setting.c());
				return "";
			}
			else if (setting.c("PFSubMerchantState"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantState();
				}
				this.SetPfSubMerchantState(setting.c());
				return "";
			}
			else if (setting.c("PFSubMerchantCountry"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantCountry();
				}
				this.SetPfSubMerchantCountry(setting.c());
				return "";
			}
			else if (setting.c("PFSubMerchantPostalCode"))
			{
				if (setting.y())
				{
					return this.GetPfSubMerchantPostalCode();
				}
				this.SetPfSubMerchantPostalCode(setting.c());
				return "";
			}
			else if (setting.c("AuthorizationIndicator"))
			{
				if (setting.y())
				{
					return this.GetAuthorizationIndicator();
				}
				this.SetAuthorizationIndicator(setting.c());
				return "";
			}
			else if (setting.c("DomainServer"))
			{
				if (setting.y())
				{
					return this.GetDomainServer();
				}
				this.SetDomainServer(setting.c());
				return "";
			}
			else if (setting.c("MobileDeviceType"))
			{
				if (setting.y())
				{
					return this.GetMobileDeviceType();
				}
				this.SetMobileDeviceType(setting.c());
				return "";
			}
			else if (setting.c("CVV2Option"))
			{
				if (setting.y())
				{
					return this.GetCvv2Option();
				}
				this.SetCvv2Option(setting.c());
				return "";
			}
			else if (setting.c("InterleavedMode"))
			{
				if (setting.y())
				{
					return this.interleavedMode ? "True" : "False";
				}
				// Assigned directly, so switching modes leaves pendingResponses as they are.
				this.interleavedMode = setting.I();
				return "";
			}
			else if (setting.c("InterleavedTimeout"))
			{
				if (setting.y())
				{
					return "" + Conversions.ToString(this.interleavedTimeout);
				}
				// Timeout is in seconds and is multiplied by 1000 when a request is queued.
				this.interleavedTimeout = setting.Q();
				return "";
			}
			else if (setting.c("PendingResponseCount") || setting.c("MaxPendingResponseCount"))
			{
				if (setting.y())
				{
					return "" + Conversions.ToString(this.maxPendingResponses);
				}
				// PendingResponseCount and MaxPendingResponseCount both set maxPendingResponses,
				// which is stored from setting.Q() without a range check.
				this.maxPendingResponses = setting.Q();
				return "";
			}
			else if (setting.c("DisconnectInterleaved"))
			{
				if (setting.y())
				{
					this.DisconnectInterleaved();
					return "";
				}
			}
			else if (setting.c("RetailDepartmentName"))
			{
				if (setting.y())
				{
					return this.GetRetailDepartmentName();
				}
				this.SetRetailDepartmentName(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailName"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailName();
				}
				this.SetLocationDetailName(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailAddress"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailAddress();
				}
				this.SetLocationDetailAddress(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailCity"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailCity();
				}
				this.SetLocationDetailCity(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailRegion"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailRegion();
				}
				this.SetLocationDetailRegion(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailCountry"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailCountry();
				}
				this.SetLocationDetailCountry(setting.c());
				return "";
			}
			else if (setting.c("LocationDetailPostal"))
			{
				if (setting.y())
				{
					return this.GetLocationDetailPostal();
				}
				this.SetLocationDetailPostal(setting.c());
				return "";
			}
			else if (setting.c("DoEvents") && setting.y())
			{
				this.DoEvents();
				return "";
			}
			// Names not handled above, and writes to the read-only names, go to the base class.
			return base.ReadSetting(setting);
		}
	}
}
