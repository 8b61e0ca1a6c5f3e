/*
 * Builds fixed-layout authorization, capture, refund and balance-inquiry records for a card
 * gateway, sends them through the base client to ServiceUrl, and turns the reply back into
 * readable response fields. Callers set merchant, terminal, card, amount and industry values
 * through the Set methods, which return 0 or throw EngineException for rejected input, then call a
 * Submit method that sets TransactionTypeCode and hands off to SubmitTransaction.
 * SubmitTransaction writes the record one section at a time into a RecordWriter2 in a fixed order,
 * with byte 28 separating fields, and ExecuteRequest validates, adds authentication header lines,
 * sends, and then picks ParseResponseBody or ParseBatchResponse. ClearResponseFields runs before
 * every submission and inside ResetTransaction, so response values from an earlier call are not
 * carried forward. In settlement mode 1, BuildManualSettlementRecord reuses the stored response
 * values to assemble a separate settlement record.
 */
namespace PaymentGateway
{
	using System;

	class PaymentTransaction : ClientBase
	{
		/// <summary>
		/// Accepted range is 0 to 3; any nonzero value makes WriteTrailerFields emit a DU token
		/// carrying the value minus one.
		/// </summary>
		private int duplicateIndicator;
		/// <summary>
		/// 0 or 1; for industry type 2, 0 writes "P " and 1 writes "D " in the industry block.
		/// </summary>
		private int goodsIndicator;
		/// <summary>
		/// 0 to 4; selects the block WriteIndustryData writes and decides which submissions may use
		/// debit.
		/// </summary>
		private int industryType;
		/// <summary>
		/// Limited to 0, 1, 2, 8 or 9 and written as one ASCII digit (value plus 48) right after
		/// the transaction code in the header.
		/// </summary>
		private int pinCapability;
		/// <summary>
		/// 0 or 1; 1 starts the header with "K." instead of "L.", is the only mode
		/// BuildManualSettlementRecord allows, and makes an RN token also fill authorizedAmount.
		/// </summary>
		private int settlementMode;

		/// <summary>
		/// When set, SubmitTransaction forces entry data source 1 and PIN capability 2, several
		/// writers skip their sections or write only separators, and the trailer gains a DT
		/// timestamp.
		/// </summary>
		protected internal bool IsOffline;
		/// <summary>
		/// 0 to 9; chooses the record layout in SubmitTransaction and the two-character code in
		/// LookupTransactionCode.
		/// </summary>
		protected internal int TransactionTypeCode;

		/// <summary>
		/// Adds an 'M' marker to the terminal data and an HC token to the trailer;
		/// MedicalItemsTotal must then be set or the trailer throws 593.
		/// </summary>
		public bool HealthcareMode;
		/// <summary>
		/// Set only by a DL response token whose first value character reads as 5; cleared by
		/// ClearResponseFields.
		/// </summary>
		public bool EmvDownloadIndicator;

		/// <summary>
		/// When true, ExecuteRequest copies the built record into requestPayload and returns 0
		/// before anything is sent.
		/// </summary>
		protected internal bool DebugNoPost;

		/// <summary>
		/// Routes the outgoing bytes through EscapeRequestBytes, which shows control bytes as
		/// bracketed names, instead of passing the raw bytes on.
		/// </summary>
		protected internal bool FriendlyEvents;

		/// <summary>
		/// First flag of the P8 trailer token ('1' or '0'); ResetTransaction sets it back to true.
		/// </summary>
		protected internal bool AllowPartialAuths;

		/// <summary>
		/// Second flag of the P8 trailer token.
		/// </summary>
		protected internal bool RequestBalanceInfo;

		/// <summary>
		/// Filled from a Q8 response token when the character at index 4 is 'Y' or 'y'.
		/// </summary>
		protected internal bool ResponseIsCreditPrepaid;

		protected internal bool ResponseReady;

		/// <summary>
		/// These five values stay 0 unless set; only values above zero replace the fixed default
		/// codes written in the P2 trailer token.
		/// </summary>
		protected internal int HostProcessingTypeValue;
		protected internal int EmvSupportTypeValue;
		protected internal int PeripheralTypeValue;
		protected internal int IndustryTypeCodeValue;
		protected internal int ComplianceCertificationValue;
		protected internal bool pendingFlag;
		/// <summary>
		/// Holds the transaction type at send time for offline requests, so that a later type 4
		/// offline request can pick code "38" or "39"; reset stores -1.
		/// </summary>
		protected internal int originalTransactionType;

		/// <summary>
		/// Replaced wholesale by SetCard and ResetTransaction; RequireCard throws 511 when it is
		/// null.
		/// </summary>
		internal CardData2 Card = new CardData2();

		/// <summary>
		/// Written by WriteLevel2Data only when HasData() is true and the industry is not
		/// restaurant or hotel.
		/// </summary>
		internal Level2Data Level2Info = new Level2Data();

		private TextBuffer chainCode = new TextBuffer();
		private TextBuffer amountText = new TextBuffer();
		private TextBuffer postalCode = new TextBuffer();

		/// <summary>
		/// For debit requests it follows the KSN and PIN in the terminal data, and whether it is
		/// empty chooses sale code "21" or "22".
		/// </summary>
		protected internal TextBuffer BillingPostalCode2 = new TextBuffer();
		/// <summary>
		/// A non-empty KSN or PIN alone makes HasDebitCard true, which changes transaction codes
		/// and suppresses several sections.
		/// </summary>
		private TextBuffer debitKsn = new TextBuffer();
		private TextBuffer debitPin = new TextBuffer();
		private TextBuffer avsFlag = new TextBuffer();
		private TextBuffer gratuity = new TextBuffer();
		private TextBuffer customerName = new TextBuffer();
		private TextBuffer merchantNumber = new TextBuffer();
		private TextBuffer password = new TextBuffer();
		private TextBuffer recordNumber = new TextBuffer();
		/// <summary>
		/// Written zero-filled to six characters in the header record.
		/// </summary>
		public TextBuffer SequenceCounter = new TextBuffer();
		private TextBuffer serviceUrl = new TextBuffer();
		private TextBuffer settlementDate = new TextBuffer();
		private TextBuffer terminalNumber = new TextBuffer();
		private TextBuffer transactionAmount = new TextBuffer();
		private TextBuffer userId = new TextBuffer();
		private TextBuffer cavvValue = new TextBuffer();
		private TextBuffer xidValue = new TextBuffer();
		internal HotelInfo HotelProperty = new HotelInfo();
		public TextBuffer MedicalItemsTotal = new TextBuffer();
		public TextBuffer VisionAmount = new TextBuffer();
		public TextBuffer DentalAmount = new TextBuffer();
		public TextBuffer PrescriptionAmount = new TextBuffer();
		public TextBuffer ClinicalAmount = new TextBuffer();
		public TextBuffer responseDate = new TextBuffer();
		public TextBuffer batchTransactionCount = new TextBuffer();
		public TextBuffer responseType = new TextBuffer();
		public TextBuffer responseTime = new TextBuffer();
		public TextBuffer avsResponseCode = new TextBuffer();
		public TextBuffer responseVelocityCode = new TextBuffer();
		public TextBuffer responseStatus = new TextBuffer();
		public TextBuffer cvvResponseCode = new TextBuffer();
		public TextBuffer batchDetail = new TextBuffer();
		public TextBuffer batchHeader = new TextBuffer();
		public TextBuffer responseCardCode = new TextBuffer();
		public TextBuffer authorizedAmount = new TextBuffer();
		public TextBuffer responseAuthCode = new TextBuffer();
		public TextBuffer responseMessage = new TextBuffer();
		public TextBuffer retrievalNumber = new TextBuffer();
		public TextBuffer emvCardAuthCode = new TextBuffer();
		public TextBuffer emvResponseData = new TextBuffer();
		/// <summary>
		/// Holds the decoded reply text that both parsers read; the ParseResponse and
		/// ParseBatchResponse settings can load it directly without sending anything.
		/// </summary>
		public RecordWriter2 responsePayload = new RecordWriter2();

		private TextBuffer batchOpenDate = new TextBuffer();
		private TextBuffer batchCloseDate = new TextBuffer();
		public TextBuffer batchTransCount = new TextBuffer();
		private TextBuffer batchNetAmount = new TextBuffer();
		/// <summary>
		/// The three batch lists are filled together and cleared together, so an index that is
		/// valid for one is valid for all three.
		/// </summary>
		private FieldList batchSequenceNumbers = new FieldList();

		private FieldList batchDates = new FieldList();

		private FieldList batchTimes = new FieldList();
		/// <summary>
		/// Copy of the last built request record, kept even when DebugNoPost stops the send; the
		/// RequestPayload setting returns it.
		/// </summary>
		private RecordWriter2 requestPayload = new RecordWriter2();

		private TextBuffer systemInformation = new TextBuffer();
		public TextBuffer customerDefinedData = new TextBuffer();

		protected internal TextBuffer DeviceId = new TextBuffer();

		protected internal TextBuffer eCommerceIndicator = new TextBuffer();

		protected internal TextBuffer vendorId = new TextBuffer();

		protected internal TextBuffer softwareId = new TextBuffer();

		protected internal TextBuffer hardwareSerialNumber = new TextBuffer();

		protected internal TextBuffer surchargeAmount = new TextBuffer();

		protected internal TextBuffer recurringSubmissionType = new TextBuffer();

		protected internal TextBuffer emvData = new TextBuffer();

		protected internal TextBuffer emvOnlinePin = new TextBuffer();

		protected internal TextBuffer emvOnlineKsn = new TextBuffer();

		protected internal TextBuffer emvEntryDataSource = new TextBuffer();

		protected internal TextBuffer responseCavvCode = new TextBuffer();

		protected internal TextBuffer responseAvsData = new TextBuffer();

		protected internal TextBuffer responseBalanceAmount1 = new TextBuffer();

		protected internal TextBuffer responseBalanceCurrency1 = new TextBuffer();

		protected internal TextBuffer responseBalanceAmount2 = new TextBuffer();

		protected internal TextBuffer responseBalanceCurrency2 = new TextBuffer();

		protected internal TextBuffer responsePartialAuthCode = new TextBuffer();

		/// <summary>
		/// Reused to classify the card from Track1 data in WriteTerminalData and WriteTrailerFields
		/// when no keyed account number is present.
		/// </summary>
		protected internal CardBrand SettlementEngine = new CardBrand();

		public StringHelper Validator = new StringHelper();

		private TextBuffer approvalCode = new TextBuffer();

		public TextBuffer ReferenceNumber = new TextBuffer();

		private TextBuffer invoiceNumber = new TextBuffer();

		/// <summary>
		/// Rebuilt from scratch by every BuildManualSettlementRecord call, which returns its
		/// contents.
		/// </summary>
		internal TextBuffer SettlementBuffer = new TextBuffer();

		/// <summary>
		/// Version "1.0" set here is set again by ExecuteRequest before every send.
		/// </summary>
		public PaymentTransaction(object conn, object invoker) : base(conn, invoker)
		{
			DebugNoPost = false;
			settlementMode = 0;
			this.SetVersion("1.0");
		}

		/// <summary>
		/// Event hooks are left empty here, so ProcessRequest and ProcessResponse have no visible
		/// effect unless a subclass overrides them.
		/// </summary>
		public override void OnError(int statusCode, String description)
		{
		}

		public override void OnRequestBytes(byte[] request)
		{
		}

		public override void OnResponseBytes(byte[] payload)
		{
		}

		/// <summary>
		/// The size argument is not passed on; only the array reaches the hook.
		/// </summary>
		public virtual void ProcessRequest(byte[] request, int requestSize)
		{
			OnRequestBytes(request);
		}

		public virtual void ProcessResponse(byte[] payload, int payloadSize)
		{
			OnResponseBytes(payload);
		}

		public string ChainCode()
		{
			return chainCode.S();
		}

		public string Amount()
		{
			return amountText.S();
		}

		public string PostalCode()
		{
			return postalCode.S();
		}

		public string BillingPostalCode()
		{
			return this.BillingPostalCode2.S();
		}

		public string DebitKsn()
		{
			return debitKsn.S();
		}

		public string DebitPin()
		{
			return this.debitPin.S();
		}

		public int DuplicateIndicator()
		{
			return duplicateIndicator;
		}

		public string AvsFlag()
		{
			return avsFlag.S();
		}

		public int GoodsIndicator()
		{
			return goodsIndicator;
		}

		public string Gratuity()
		{
			return gratuity.S();
		}

		public int IndustryType()
		{
			return industryType;
		}

		public string CustomerName()
		{
			return customerName.S();
		}

		public string MerchantNumber()
		{
			return merchantNumber.S();
		}

		public string Password()
		{
			return password.S();
		}

		public int PinCapability()
		{
			return pinCapability;
		}

		public string RecordNumber()
		{
			return this.recordNumber.S();
		}

		/// <summary>
		/// Reads the counter back through the buffer rather than from a separate integer field.
		/// </summary>
		public int SequenceNumber()
		{
			return SequenceCounter.h();
		}

		public string ServiceUrl()
		{
			return serviceUrl.S();
		}

		public string SettlementDate()
		{
			return settlementDate.S();
		}

		public int SettlementMode()
		{
			return settlementMode;
		}

		public string TerminalNumber()
		{
			return terminalNumber.S();
		}

		public string TransactionAmount()
		{
			return transactionAmount.S();
		}

		public string UserId()
		{
			return userId.S();
		}

		public string CavvValue()
		{
			return cavvValue.S();
		}

		public string XidValue()
		{
			return xidValue.S();
		}

		public int TransactionType()
		{
			return TransactionTypeCode;
		}

		/// <summary>
		/// Hotel getters forward to HotelInfo members under different names; WriteTerminalData and
		/// WriteIndustryData rely on exactly this mapping.
		/// </summary>
		public string HotelCheckInDate()
		{
			return HotelProperty.ArrivalDate();
		}

		public int HotelNights()
		{
			return HotelProperty.ChargeDescriptor();
		}

		public string HotelCheckOutDate()
		{
			return HotelProperty.DepartureDate();
		}

		public int HotelRoomCount()
		{
			return HotelProperty.Duration();
		}

		public string HotelRoomRate()
		{
			return HotelProperty.ExtraChargeAmount();
		}

		public string HotelAdjustmentAmount()
		{
			return HotelProperty.ExtraChargesCode();
		}

		public bool HotelNoShowFlag()
		{
			return HotelProperty.IsPreferredCustomer();
		}

		public int HotelProgramCode()
		{
			return HotelProperty.SaleCode();
		}

		public string GetDeviceId()
		{
			return DeviceId.S();
		}

		public string ECommerceIndicator()
		{
			return eCommerceIndicator.S();
		}

		public string SystemInformation()
		{
			return systemInformation.S();
		}

		public string VendorId()
		{
			return vendorId.S();
		}

		public string SoftwareId()
		{
			return softwareId.S();
		}

		public string HardwareSerialNumber()
		{
			return this.hardwareSerialNumber.S();
		}

		public string SurchargeAmount()
		{
			return surchargeAmount.S();
		}

		public string RecurringSubmissionType()
		{
			return this.recurringSubmissionType.S();
		}

		public string EmvData()
		{
			return this.emvData.S();
		}

		public string EmvOnlinePin()
		{
			return emvOnlinePin.S();
		}

		public string EmvOnlineKsn()
		{
			return this.emvOnlineKsn.S();
		}

		public string EmvEntryDataSource()
		{
			return emvEntryDataSource.S();
		}

		public int HostProcessingType()
		{
			return HostProcessingTypeValue;
		}

		public int EmvSupportType()
		{
			return EmvSupportTypeValue;
		}

		public int IndustryTypeCode()
		{
			return IndustryTypeCodeValue;
		}

		public int PeripheralType()
		{
			return PeripheralTypeValue;
		}

		public int ComplianceCertificationType()
		{
			return ComplianceCertificationValue;
		}

		public string ApprovalCode()
		{
			return this.approvalCode.S();
		}

		public string InvoiceNumber()
		{
			return invoiceNumber.S();
		}

		public string ReferenceNumberText()
		{
			return ReferenceNumber.S();
		}

		public CardData2 CardData()
		{
			return Card;
		}

		public string ResponseDate()
		{
			return responseDate.S();
		}

		public string ResponseType()
		{
			return responseType.S();
		}

		public string ResponseStatus()
		{
			return responseStatus.S();
		}

		public string CvvResponseCode()
		{
			return cvvResponseCode.S();
		}

		public string AuthorizedAmount()
		{
			return authorizedAmount.S();
		}

		public string ResponseAuthCode()
		{
			return responseAuthCode.S();
		}

		public string ResponseMessage()
		{
			return responseMessage.S();
		}

		public string ResponseCardCode()
		{
			return responseCardCode.S();
		}

		public string BatchTransactionCount()
		{
			return batchTransactionCount.S();
		}

		public string BatchHeader()
		{
			return batchHeader.S();
		}

		public string BatchDetail()
		{
			return batchDetail.S();
		}

		public string ResponseCavvCode()
		{
			return responseCavvCode.S();
		}

		public string ResponseVelocityCode()
		{
			return responseVelocityCode.S();
		}

		public string AvsResponseCodeValue()
		{
			return avsResponseCode.S();
		}

		public string ResponseAvsData()
		{
			return this.responseAvsData.S();
		}

		public string EmvCardAuthCode()
		{
			return emvCardAuthCode.S();
		}

		public string EmvResponseData()
		{
			return emvResponseData.S();
		}

		public bool IsEmvDownloadIndicated()
		{
			return EmvDownloadIndicator;
		}

		public string BatchCloseDate()
		{
			return batchCloseDate.S();
		}

		public string BatchNetAmount()
		{
			return batchNetAmount.S();
		}

		public string ResponseTime()
		{
			return responseTime.S();
		}

		public string BatchOpenDate()
		{
			return batchOpenDate.S();
		}

		/// <summary>
		/// Count comes from the sequence-number list; the date and time lists share the same
		/// indexes.
		/// </summary>
		public int BatchCount()
		{
			return batchSequenceNumbers.r();
		}

		public string BatchSequenceNumberAt(int index)
		{
			return batchSequenceNumbers.k(index);
		}

		public string BatchDateAt(int index)
		{
			return batchDates.k(index);
		}

		public string BatchTimeAt(int index)
		{
			return batchTimes.k(index);
		}

		/// <summary>
		/// Passes 4 to Validator.W, matching the four-character chain code field in the header.
		/// </summary>
		public int SetChainCode(string estr)
		{
			return Validator.W(chainCode, estr, 4);
		}

		/// <summary>
		/// Input goes through FieldWriter.D with the character set " .,-#"; when the buffer's v()
		/// exceeds 20 the result of ta(20) is returned instead of 0.
		/// </summary>
		public int SetAmount(string value)
		{
			FieldWriter.D(amountText, value, " .,-#");
			if (amountText.v() > 20) return amountText.ta(20);
			return 0;
		}

		public int SetPostalCode(string estr)
		{
			return Validator.W(postalCode, estr, 9);
		}

		public int SetBillingPostalCode(string estr)
		{
			return Validator.W(this.BillingPostalCode2, estr, 9);
		}

		/// <summary>
		/// An empty input stores "", and any other input must pass the 16 check named in the error
		/// text, so a stored KSN is either empty or 16 characters; WriteTerminalData relies on
		/// this.
		/// </summary>
		public int SetDebitKsn(String ksn)
		{
			if (base.D(ksn) != 0)
			{
				if (base.D(ksn) != 16)
				{
					throw new EngineException(501, "KSN must be exactly 16 characters in length.");
				}
				return debitKsn.g(ksn);
			}
			return debitKsn.g("");
		}

		/// <summary>
		/// Same rule as the KSN: empty clears, otherwise exactly 16 characters or error 501.
		/// </summary>
		public int SetDebitPin(String pin)
		{
			if (base.D(pin) != 0)
			{
				if (base.D(pin) != 16)
				{
					throw new EngineException(501, "PIN must be exactly 16 characters in length.");
				}
				return this.debitPin.g(pin);
			}
			return this.debitPin.g("");
		}

		/// <summary>
		/// Values 0 to 3 pass; for example 3 later writes "DU", '0' and then 2 in the trailer.
		/// </summary>
		public int SetDuplicateIndicator(int duplicateIndicator)
		{
			if (duplicateIndicator < 0 || duplicateIndicator >= 4)
			{
				throw new EngineException(511, "Invalid Duplicate Indicator value.");
			}
			this.duplicateIndicator = duplicateIndicator;
			return 0;
		}

		public int SetAvsFlag(string estr)
		{
			return Validator.W(avsFlag, estr, 1);
		}

		public int SetGoodsIndicator(int goodsIndicator)
		{
			if (goodsIndicator >= 0 && goodsIndicator < 2)
			{
				this.goodsIndicator = goodsIndicator;
				return 0;
			}
			throw new EngineException(511, "Invalid Goods Indicator.");
		}

		/// <summary>
		/// Restaurant requests later require this value to contain a '.', and WriteIndustryData
		/// writes it zero-filled to eight characters.
		/// </summary>
		public int SetGratuity(string estr)
		{
			return Validator.B(gratuity, estr, 8, 4);
		}

		/// <summary>
		/// AvsFlag is set to "7" before the range check, so it changes even when the value is
		/// rejected. Types 1 and 2 also force PIN capability 2, and type 1 replaces the flag with
		/// "1"; types 0, 3 and 4 keep "7".
		/// </summary>
		public virtual int SetIndustryType(int industryType)
		{
			SetAvsFlag("7");
			if (industryType >= 0 && industryType < 5)
			{
				this.industryType = industryType;
				switch (this.industryType)
				{
				case 2:
					SetPinCapability(2);
					break;
				case 1:
					SetPinCapability(2);
					SetAvsFlag("1");
					break;
				case 0:
					break;
				}
				return 0;
			}
			throw new EngineException(511, "Invalid Industry Type.");
		}

		public int SetCustomerName(string estr)
		{
			return Validator.W(customerName, estr, 16);
		}

		public int SetMerchantNumber(string estr)
		{
			return Validator.W(merchantNumber, estr, 12);
		}

		public void SetPassword(String tid)
		{
			password.g(tid);
		}

		/// <summary>
		/// Any other code throws 511; for example 8 is later written as byte 56, the digit '8'.
		/// </summary>
		public int SetPinCapability(int pinCapabilityCode)
		{
			if (pinCapabilityCode == 0 || pinCapabilityCode == 1 || pinCapabilityCode == 2 || pinCapabilityCode == 8 || pinCapabilityCode == 9)
			{
				pinCapability = pinCapabilityCode;
				return 0;
			}
			throw new EngineException(511, "Invalid PIN Capability Code. Please see documentation for a list of valid values.");
		}

		public int SetRecordNumber(string estr)
		{
			return Validator.W(this.recordNumber, estr, 12);
		}

		public int SetSequenceNumber(int orderID)
		{
			return Validator.g(SequenceCounter, orderID, 2400);
		}

		public int SetServiceUrl(String endPointURL)
		{
			return serviceUrl.g(endPointURL);
		}

		public int SetSettlementDate(string estr)
		{
			return Validator.W(settlementDate, estr, 8);
		}

		/// <summary>
		/// Only 0 and 1 are stored; other values throw 511 after the extra step below.
		/// </summary>
		public int SetSettlementMode(int settlementMode)
		{
			if (settlementMode == 0 || settlementMode == 1)
			{
				this.settlementMode = settlementMode;
				return 0;
			}
			if (this.settlementMode == 1) SetDuplicateIndicator(0);
			throw new EngineException(511, "Invalid SettlementMode.");
		}

		public int SetTerminalNumber(string estr)
		{
			return Validator.W(terminalNumber, estr, 3);
		}

		public int SetTransactionAmount(string estr)
		{
			return Validator.B(transactionAmount, estr, 9, 4);
		}

		public int SetUserId(String mid)
		{
			return userId.g(mid);
		}

		/// <summary>
		/// Only an empty value or one of exactly 28 characters is accepted, matching the Base64
		/// form named in the message.
		/// </summary>
		public int SetCavvValue(String cavv)
		{
			if (base.D(cavv) == 0 || base.D(cavv) == 28) return cavvValue.g(cavv);
			throw new EngineException(511, "CAVV must be a 28 character Base 64 encoded value.");
		}

		/// <summary>
		/// Empty and 28-character values are stored as given, a 20-character value is stored
		/// through v(xid, 20), and anything else throws 511.
		/// </summary>
		public int SetXidValue(String xid)
		{
			xidValue.q();
			if (base.D(xid) == 0 || base.D(xid) == 28) return xidValue.g(xid);
			if (base.D(xid) == 20) return xidValue.v(xid, base.D(xid));
			throw new EngineException(511, "XID must be a 20 character plaintext or 28 character Base 64 encoded value.");
		}

		/// <summary>
		/// Submit methods use 0 sale, 1 refund, 2 force capture, 3 pre-auth, 4 manual card and 9
		/// balance inquiry; 5 to 8 skip the card check and the trailing header fields.
		/// </summary>
		public int SetTransactionType(int transactionType)
		{
			if (transactionType >= 0 && transactionType < 10)
			{
				TransactionTypeCode = transactionType;
				return 0;
			}
			throw new EngineException(511, "Invalid transaction type.");
		}

		/// <summary>
		/// Empty or exactly four characters; shorter values must be zero-filled by the caller, as
		/// the message says.
		/// </summary>
		public int SetDeviceId(string estr)
		{
			if (base.D(estr) != 0 && base.D(estr) != 4) throw new EngineException(593, "DeviceID must be 4 characters long (zero-fill if specified value is less than 4 characters)");
			return DeviceId.g(estr);
		}

		/// <summary>
		/// Non-empty values must read as 5 to 8 through h(); a one-character value gets "0" written
		/// ahead of it, so "7" is stored in its two-character form.
		/// </summary>
		public int SetECommerceIndicator(String estr)
		{
			TextBuffer tempStr = new TextBuffer();
			tempStr.g(estr);
			if (tempStr.v() > 0 && ((tempStr.h() < 5) || (tempStr.h() > 8))) throw new EngineException(593, "ECommerceIndicator must be a value from 5 to 8.");
			eCommerceIndicator.q();
			if (tempStr.v() == 1) eCommerceIndicator.g("0");
			return eCommerceIndicator.f(tempStr.S());
		}

		public int SetSystemInformation(string estr)
		{
			return Validator.W(systemInformation, estr, 23);
		}

		public int SetVendorId(string estr)
		{
			return Validator.W(vendorId, estr, 4);
		}

		public int SetSoftwareId(string estr)
		{
			return Validator.W(softwareId, estr, 4);
		}

		public int SetHardwareSerialNumber(string estr)
		{
			return Validator.W(this.hardwareSerialNumber, estr, 20);
		}

		public int SetSurchargeAmount(string surcharge)
		{
			return Validator.B(surchargeAmount, surcharge, 8, 4);
		}

		/// <summary>
		/// Empty input clears the value; otherwise only "F" or "S" pass, and the trailer writes it
		/// after "RE" and "R".
		/// </summary>
		public int SetRecurringSubmissionType(string rst)
		{
			if (base.D(rst) == 0) return this.recurringSubmissionType.q();
			if (CompareText(rst, "F") != 0 && CompareText(rst, "S") != 0) throw new EngineException(593, "RecurringSubmissionType must be set to either 'F' or 'S'");
			return this.recurringSubmissionType.g(rst);
		}

		public int SetEmvData(string estr)
		{
			return Validator.W(this.emvData, estr, 510);
		}

		public int SetEmvOnlinePin(string estr)
		{
			return Validator.W(emvOnlinePin, estr, 16);
		}

		public int SetEmvOnlineKsn(string estr)
		{
			return Validator.W(this.emvOnlineKsn, estr, 16);
		}

		public int SetEmvEntryDataSource(string value)
		{
			return Validator.W(emvEntryDataSource, value, 2);
		}

		/// <summary>
		/// These five setters store any integer without a range check; the trailer writes them only
		/// when they are above zero.
		/// </summary>
		public int SetHostProcessingType(int hostProcessingType)
		{
			HostProcessingTypeValue = hostProcessingType;
			return 0;
		}

		public int SetEmvSupportType(int emvSupportType)
		{
			EmvSupportTypeValue = emvSupportType;
			return 0;
		}

		public int SetPeripheralType(int peripheralType)
		{
			PeripheralTypeValue = peripheralType;
			return 0;
		}

		public int SetIndustryTypeCode(int industryType)
		{
			IndustryTypeCodeValue = industryType;
			return 0;
		}

		public int SetComplianceCertificationType(int certificationType)
		{
			ComplianceCertificationValue = certificationType;
			return 0;
		}

		public int SetApprovalCode(String invoice)
		{
			return Validator.W(this.approvalCode, invoice, 6);
		}

		public int SetInvoiceNumber(string estr)
		{
			return Validator.W(invoiceNumber, estr, 8);
		}

		public int SetReferenceNumber(String estr)
		{
			return Validator.W(ReferenceNumber, estr, 8);
		}

		/// <summary>
		/// A null card is accepted here but makes RequireCard throw on the next submission.
		/// </summary>
		public virtual void SetCard(CardData2 card)
		{
			Card = card;
		}

		/// <summary>
		/// Restores every request field to its default through the setters. An EngineException from
		/// any step is swallowed and skips the steps after it, but ClearResponseFields still runs
		/// and its result is returned.
		/// </summary>
		public virtual int ResetTransaction()
		{
			try
			{
				this.rs(4);
				SetChainCode("");
				SetAmount("");
				SetPostalCode("");
				this.SetBillingPostalCode("");
				SetDebitKsn("");
				SetDebitPin("");
				SetDuplicateIndicator(0);
				SetAvsFlag("");
				this.SetGoodsIndicator(0);
				gratuity.q();
				SetCustomerName("");
				SetMerchantNumber("");
				SetPassword("");
				SetPinCapability(0);
				SetRecordNumber("");
				SetSequenceNumber(0);
				// Default service address used by ExecuteRequest unless SetServiceUrl replaces it.
				SetServiceUrl("https://netconnect.paymentech.net/NetConnect/controller");
				SetSettlementDate("");
				SetTerminalNumber("");
				SetTransactionAmount("");
				SetUserId("");
				SetCavvValue("");
				SetXidValue("");
				IsOffline = false;
				SetTransactionType(0);
				SetApprovalCode("");
				SetInvoiceNumber("");
				SetReferenceNumber("");
				HotelProperty.Reset();
				HealthcareMode = false;
				MedicalItemsTotal.q();
				VisionAmount.q();
				DentalAmount.q();
				PrescriptionAmount.q();
				ClinicalAmount.q();
				customerDefinedData.q();
				DeviceId.q();
				eCommerceIndicator.q();
				// Fixed system, vendor and software identifiers are restored here; the vendor and
				// software values start the P1 trailer token.
				SetSystemInformation("DIRPAYI110613VERSION6.0");
				vendorId.g("0076");
				softwareId.g("010C");
				this.hardwareSerialNumber.q();
				surchargeAmount.q();
				this.recurringSubmissionType.g("");
				this.emvData.q();
				this.emvOnlineKsn.q();
				emvOnlinePin.q();
				emvEntryDataSource.q();
				HostProcessingTypeValue = 0;
				EmvSupportTypeValue = 0;
				PeripheralTypeValue = 0;
				IndustryTypeCodeValue = 0;
				ComplianceCertificationValue = 0;
				Card = new CardData2();
				Level2Info = new Level2Data();
				AllowPartialAuths = true;
				ResponseReady = false;
				RequestBalanceInfo = false;
				DebugNoPost = false;
				FriendlyEvents = false;
				SettlementEngine.nO();
				// -1 matches neither 0 nor 3, so a type 4 offline request with no earlier offline
				// send gets code "41".
				originalTransactionType = -1;
			}
			catch (EngineException)
			{
			}
			return ClearResponseFields();
		}

		/// <summary>
		/// Each branch matches a setting name with name.c(...), returns the current value when
		/// name.y() is true, and otherwise applies name.c() and returns "". Branches for read-only
		/// settings have no setter, so a set request falls through the later checks to
		/// base.ReadSetting, as do unknown names.
		/// </summary>
		protected internal override String ReadSetting(FieldReader name)
		{
			TextBuffer tempStr;
			if (name.c("AllowPartialAuths"))
			{
				if (name.y()) return AllowPartialAuths ? "True" : "False";
				AllowPartialAuths = name.I();
				return "";
			}
			// Any access to this name, read or write, submits a balance inquiry immediately and
			// returns "".
			if (name.c("BalanceInquiry"))
			{
				this.SubmitBalanceInquiry();
				return "";
			}
			if (name.c("CAVV"))
			{
				if (name.y())
				{
					return CavvValue();
				}
				SetCavvValue(name.c());
				return "";
			}
			if (name.c("CustomerDefinedData"))
			{
				if (name.y())
				{
					return (customerDefinedData.S());
				}
				customerDefinedData.g(name.c());
				// Values with v() above 30 are cut back through ta(30), the same cap the CD token
				// is written with.
				if (customerDefinedData.v() > 30) customerDefinedData.ta(30);
				return "";
			}
			if (name.c("DebugNoPost"))
			{
				if (name.y())
				{
					return DebugNoPost ? "True" : "False";
				}
				DebugNoPost = name.I();
				return "";
			}
			if (name.c("DeviceID"))
			{
				if (name.y())
				{
					return GetDeviceId();
				}
				SetDeviceId(name.c());
				return "";
			}
			if (name.c("ECommerceIndicator"))
			{
				if (name.y())
				{
					return (ECommerceIndicator());
				}
				SetECommerceIndicator(name.c());
				return "";
			}
			if (name.c("FirewallAutoDetect"))
			{
				if (name.y())
				{
					return FirewallSettings.I() ? "True" : "False";
				}
				FirewallSettings.y(name.I());
				return "";
			}
			if (name.c("FirewallHost"))
			{
				if (name.y())
				{
					return FirewallSettings.B();
				}
				FirewallSettings.O(name.c());
				return "";
			}
			if (name.c("FirewallPort"))
			{
				if (name.y())
				{
					return "" + FirewallSettings.t();
				}
				FirewallSettings.p(name.Q());
				return "";
			}
			if (name.c("FirewallType"))
			{
				if (name.y())
				{
					return "" + FirewallSettings.S();
				}
				FirewallSettings.M(name.Q());
				return "";
			}
			if (name.c("FirewallUser"))
			{
				if (name.y())
				{
					return FirewallSettings.l();
				}
				FirewallSettings.Q(name.c());
				return "";
			}
			if (name.c("FirewallPassword"))
			{
				if (name.y())
				{
					return FirewallSettings.r();
				}
				FirewallSettings.D(name.c());
				return "";
			}
			if (name.c("FriendlyEvents"))
			{
				if (name.y())
				{
					return FriendlyEvents ? "True" : "False";
				}
				FriendlyEvents = name.I();
				return "";
			}
			if (name.c("HardwareSerialNum"))
			{
				if (name.y())
				{
					return (HardwareSerialNumber());
				}
				SetHardwareSerialNumber(name.c());
				return "";
			}
			// Loads the supplied text as the response and parses it as batch data without sending;
			// execution then continues through the following name checks.
			if (name.c("ParseBatchResponse"))
			{
				if (!name.y())
				{
					responsePayload.h(name.c());
					this.ParseBatchResponse();
				}
			}
			if (name.c("ParseResponse"))
			{
				if (!name.y())
				{
					responsePayload.h(name.c());
					ParseResponseBody();
				}
			}
			// Joins ago and LE() into a single string.
			if (name.c("RawRequest"))
			{
				if (name.y())
				{
					tempStr = new TextBuffer();
					tempStr.a(ago);
					tempStr.f(LE());
					return tempStr.S();
				}
			}
			// Joins LC(), the response headers and Lt(), each part separated by IEngineAccess.C.
			if (name.c("RawResponse"))
			{
				if (name.y())
				{
					tempStr = new TextBuffer();
					tempStr.g(LC());
					tempStr.t(IEngineAccess.C);
					tempStr.f(GetResponseHeaders());
					tempStr.t(IEngineAccess.C);
					tempStr.t(Lt());
					return tempStr.S();
				}
			}
			if (name.c("RecurringSubmissionType"))
			{
				if (name.y()) return (this.RecurringSubmissionType());
				SetRecurringSubmissionType(name.c());
				return "";
			}
			if (name.c("RequestBalanceInfo"))
			{
				if (name.y())
				{
					return (RequestBalanceInfo ? "True" : "False");
				}
				RequestBalanceInfo = name.I();
				return "";
			}
			if (name.c("RequestPayload"))
			{
				if (name.y())
				{
					return (requestPayload.c());
				}
			}
			if (name.c("ResponsePayload"))
			{
				if (name.y())
				{
					return (responsePayload.c());
				}
			}
			if (name.c("ResponseBalanceAmount1"))
			{
				if (name.y()) return (this.responseBalanceAmount1.S());
			}
			if (name.c("ResponseBalanceAmount2"))
			{
				if (name.y()) return (this.responseBalanceAmount2.S());
			}
			if (name.c("ResponseCAVVCode"))
			{
				if (name.y())
				{
					return (this.ResponseCavvCode());
				}
			}
			if (name.c("ResponseBalanceCurrency1"))
			{
				if (name.y())
				{
					return (responseBalanceCurrency1.S());
				}
			}
			if (name.c("ResponseBalanceCurrency2"))
			{
				if (name.y())
				{
					return (this.responseBalanceCurrency2.S());
				}
			}
			if (name.c("ResponseIsCreditPrepaid"))
			{
				if (name.y())
				{
					return (this.ResponseIsCreditPrepaid ? "True" : "False");
				}
			}
			if (name.c("ResponsePartialAuthCode"))
			{
				if (name.y())
				{
					return (this.responsePartialAuthCode.S());
				}
			}
			// Unlike the other response values, this one can also be written.
			if (name.c("ResponsePOSRetrievalNumber"))
			{
				if (name.y())
				{
					return (retrievalNumber.S());
				}
				retrievalNumber.g(name.c());
				return "";
			}
			if (name.c("SettlementMode"))
			{
				if (name.y())
				{
					return "" + SettlementMode();
				}
				SetSettlementMode(name.Q());
				return "";
			}
			if (name.c("SoftwareID"))
			{
				if (name.y())
				{
					return (SoftwareId());
				}
				SetSoftwareId(name.c());
				return "";
			}
			if (name.c("SurchargeAmount"))
			{
				if (name.y())
				{
					return (SurchargeAmount());
				}
				SetSurchargeAmount(name.c());
				return "";
			}
			if (name.c("SystemInformation"))
			{
				if (name.y())
				{
					return (SystemInformation());
				}
				SetSystemInformation(name.c());
				return "";
			}
			if (name.c("VendorID"))
			{
				if (name.y())
				{
					return (VendorId());
				}
				SetVendorId(name.c());
				return "";
			}
			if (name.c("XID"))
			{
				if (name.y())
				{
					return (XidValue());
				}
				SetXidValue(name.c());
				return "";
			}
			if (name.c("EMVData"))
			{
				if (name.y())
				{
					return (this.EmvData());
				}
				SetEmvData(name.c());
				return "";
			}
			if (name.c("ResponseEMVCardAuthCode"))
			{
				if (name.y())
				{
					return (this.EmvCardAuthCode());
				}
				return "";
			}
			if (name.c("ResponseEMVDownloadIndicator"))
			{
				if (name.y())
				{
					return (this.IsEmvDownloadIndicated() ? "True" : "False");
				}
				return "";
			}
			if (name.c("ResponseEMVData"))
			{
				if (name.y())
				{
					return (this.EmvResponseData());
				}
				return "";
			}
			if (name.c("EMVOnlinePIN"))
			{
				if (name.y())
				{
					return (this.EmvOnlinePin());
				}
				SetEmvOnlinePin(name.c());
				return "";
			}
			if (name.c("EMVOnlineKSN"))
			{
				if (name.y())
				{
					return (this.EmvOnlineKsn());
				}
				SetEmvOnlineKsn(name.c());
				return "";
			}
			if (name.c("EMVEntryDataSource"))
			{
				if (name.y())
				{
					return (this.EmvEntryDataSource());
				}
				SetEmvEntryDataSource(name.c());
				return "";
			}
			if (name.c("EMVSupportTypes"))
			{
				if (name.y())
				{
					return "" + EmvSupportType();
				}
				this.SetEmvSupportType(name.Q());
				return "";
			}
			if (name.c("IndustryTypes"))
			{
				if (name.y())
				{
					return "" + this.IndustryTypeCode();
				}
				this.SetIndustryTypeCode(name.Q());
				return "";
			}
			if (name.c("PeripheralTypes"))
			{
				if (name.y())
				{
					return "" + this.PeripheralType();
				}
				this.SetPeripheralType(name.Q());
				return "";
			}
			if (name.c("HostProcessingTypes"))
			{
				if (name.y())
				{
					return "" + HostProcessingType();
				}
				this.SetHostProcessingType(name.Q());
				return "";
			}
			if (name.c("ComplianceCertificationTypes"))
			{
				if (name.y())
				{
					return "" + ComplianceCertificationType();
				}
				this.SetComplianceCertificationType(name.Q());
				return "";
			}
			return base.ReadSetting(name);
		}

		/// <summary>
		/// Response fields are cleared first so a failed send does not leave old results. Type 4
		/// and type 9 use short layouts and return early; type 2 requires an approval code; every
		/// other type gets the full section sequence, with WritePinData skipped only for type 2.
		/// Each path ends with byte 3 and SendRequest.
		/// </summary>
		public virtual int SubmitTransaction()
		{
			RecordWriter2 er = new RecordWriter2();
			ClearResponseFields();
			// Offline requests are always sent as entry source 1 with PIN capability 2, whatever
			// the card says.
			if (IsOffline)
			{
				Card.SetEntryDataSource(1);
				SetPinCapability(2);
			}
			switch (TransactionType())
			{
			case 4:
				if (ReferenceNumber.v() == 0) throw new EngineException(546, "You must set the ReferenceNumber before attempting this transaction.");
				WriteHeaderRecord(er);
				WriteEmvData(er);
				WriteTrailerFields(er);
				WriteRecordEnd(er);
				return SendRequest(er);
			case 9:
				WriteHeaderRecord(er);
				WriteCardData(er);
				WriteReferenceData(er);
				// Eight empty fields stand in for the terminal, industry and related sections that
				// balance inquiries do not carry.
				for (int ctr = 0; ctr < 8; ctr++)
				{
					er.Z(28);
				}
				WriteTrailerFields(er);
				WriteRecordEnd(er);
				return SendRequest(er);
			case 2:
				if (this.approvalCode.v() == 0) throw new EngineException(546, "You must set the ApprovalCode before attempting this transaction.");
				break;
			case 3:
				break;
			}
			WriteHeaderRecord(er);
			WriteCardData(er);
			WriteReferenceData(er);
			WriteTerminalData(er);
			WriteIndustryData(er);
			WriteEmvData(er);
			if (TransactionType() != 2)
			{
				this.WritePinData(er);
			}
			this.WriteLevel2Data(er);
			WriteTrailerFields(er);
			WriteRecordEnd(er);
			return SendRequest(er);
		}

		/// <summary>
		/// Refunds cannot use a debit card, so a set KSN or PIN aborts with 593 before the type
		/// changes.
		/// </summary>
		public int SubmitRefund()
		{
			if (HasDebitCard()) throw new EngineException(593, "This TransactionType does not support debit card transactions.");
			SetTransactionType(1);
			return SubmitTransaction();
		}

		/// <summary>
		/// Sets the type before the debit check, so SubmitDebit sees type 0 and its code becomes
		/// "21" or "22".
		/// </summary>
		public int SubmitSale()
		{
			SetTransactionType(0);
			if (HasDebitCard()) return SubmitDebit();
			return SubmitTransaction();
		}

		public int SubmitPreAuth()
		{
			SetTransactionType(3);
			if (HasDebitCard()) return SubmitDebit();
			return SubmitTransaction();
		}

		/// <summary>
		/// The argument is stored as the approval code, which the type 2 layout writes in a
		/// six-character field.
		/// </summary>
		public int SubmitForceCapture(String amount)
		{
			if (HasDebitCard()) throw new EngineException(593, "This TransactionType does not support debit card transactions.");
			SetApprovalCode(amount);
			SetTransactionType(2);
			return SubmitTransaction();
		}

		/// <summary>
		/// The first argument is stored as ReferenceNumber and the second as InvoiceNumber; an
		/// empty second argument falls back to AuthorizedAmount from the previous response. Online
		/// requests need a card number.
		/// </summary>
		public int SubmitManualCard(string approvalCode, string amount)
		{
			if (HasDebitCard()) throw new EngineException(593, "This TransactionType does not support debit card transactions.");
			if (!IsOffline && base.D(Card.AccountNumber()) == 0) throw new EngineException(593, "You must set the CardNumber before attempting this transaction.");
			SetReferenceNumber(approvalCode);
			SetInvoiceNumber(base.D(amount) > 0 ? amount : AuthorizedAmount());
			SetTransactionType(4);
			return SubmitTransaction();
		}

		/// <summary>
		/// Forces the amount to "0.00" and uses the short type 9 layout.
		/// </summary>
		public int SubmitBalanceInquiry()
		{
			SetTransactionType(9);
			SetTransactionAmount("0.00");
			return SubmitTransaction();
		}

		/// <summary>
		/// Debit is allowed only for industry types 0, 3 and 4, needs both KSN and PIN, and needs
		/// entry data source 1. PIN capability 0, 2 or 8 becomes 1; 1 and 9 are left as they are.
		/// </summary>
		public int SubmitDebit()
		{
			RequireCard();
			switch (IndustryType())
			{
			case 0:
			case 3:
			case 4:
				break;
			case 1:
			case 2:
			default:
				throw new EngineException(593, "Debit transactions are only valid for the Retail, Restaurant, and Hotel Industry Types.");
			}
			if (debitKsn.v() == 0) throw new EngineException(546, "You must specify a DebitKSN for this transaction.");
			if (this.debitPin.v() == 0) throw new EngineException(546, "You must specify a DebitPIN for this transaction.");
			if (Card.EntryDataSource() != 1) throw new EngineException(593, "Debit cards must be sent with Track2 data.");
			switch (PinCapability())
			{
			case 0:
			case 2:
			case 8:
				SetPinCapability(1);
				break;
			case 1:
				break;
			}
			return SubmitTransaction();
		}

		/// <summary>
		/// Only for settlement mode 1 and transaction types 0 or 1. Assembles an AggregateData from
		/// the current clock and the stored request and response values, passing each getter's
		/// value to the setter named beside it, and writes it into SettlementBuffer.
		/// </summary>
		public virtual String BuildManualSettlementRecord()
		{
			if (SettlementMode() != 1) throw new EngineException(594, "SettlementMode is set to Host Capture. You may not manually-settle host-captured transactions.");
			switch (TransactionType())
			{
			case 0:
			case 1:
				break;
			default:
				throw new EngineException(594, "You can only manually settle Auth-Only or Sale transactions.");
			}
			byte[] date = new byte[6];
			byte[] time = new byte[6];
			System.DateTime dateTime = System.DateTime.Now;
			int iMonth = dateTime.Month;
			int iDay = dateTime.Day;
			int iYear = dateTime.Year;
			int iHour = dateTime.Hour;
			int iMinute = dateTime.Minute;
			int iSecond = dateTime.Second;
			SettlementBuffer.q();
			// Each field is two ASCII digits (48 plus the digit), giving month, day and two-digit
			// year, then hour, minute and second; for example 9:05:30 becomes "090530".
			date[0] = (byte)(48 + iMonth / 10);
			date[1] = (byte)(48 + iMonth % 10);
			date[2] = (byte)(48 + iDay / 10);
			date[3] = (byte)(48 + iDay % 10);
			date[4] = (byte)(48 + (iYear % 100) / 10);
			date[5] = (byte)(48 + iYear % 10);
			time[0] = (byte)(48 + iHour / 10);
			time[1] = (byte)(48 + iHour % 10);
			time[2] = (byte)(48 + iMinute / 10);
			time[3] = (byte)(48 + iMinute % 10);
			time[4] = (byte)(48 + iSecond / 10);
			time[5] = (byte)(48 + iSecond % 10);

			AggregateData osRequest = new AggregateData();
			osRequest.SetApprovalCode(ResponseDate());
			osRequest.SetAuthSource(BatchTransactionCount());
			osRequest.SetEci(AvsFlag());
			osRequest.SetHealthCareIndicator(HealthcareMode);
			osRequest.SetInvoiceNumber(CustomerName());
			osRequest.SetNetworkId(ResponseCardCode());
			TextBuffer amount = new TextBuffer();
			amount.g(ResponseAvsData());
			amount.t();
			// When the Q8 AVS data is present, its integer from W() is turned into a decimal
			// amount: 1234 gives 12 and 34, so "12.34"; 1205 gives "12.05" thanks to the extra
			// '0'. A negative cents part is made positive, so -1234 becomes "-12.34".
			if (amount.v() > 0)
			{
				int d = W(ResponseAvsData()) / 100;
				int c = W(ResponseAvsData()) % 100;
				amount.q();
				amount.y(d);
				amount.D('.');
				if (c < 0) c *= -1;
				if (c < 10) amount.D('0');
				amount.y(c);
				osRequest.SetSettlementAmount(amount.S());
			}
			else osRequest.SetSettlementAmount(TransactionAmount());
			osRequest.SetTransactionDate(KeyEncoding.kH(date));
			osRequest.SetTransactionTime(KeyEncoding.kH(time));
			osRequest.SetGratuityAmount(Gratuity());
			osRequest.SetServerNumber(SettlementDate());
			osRequest.SetIndustryType(IndustryType());
			// Type 0 is written to the aggregate as 1 and type 1 as 3.
			if (TransactionType() == 0)
			{
				osRequest.SetTransactionType(1);
			}
			else if (TransactionType() == 1)
			{
				osRequest.SetTransactionType(3);
			}
			osRequest.SetAmountStatus(0);
			osRequest.SetGoodsIndicator(GoodsIndicator());
			osRequest.SetSequenceNumber(SequenceNumber());
			osRequest.SetCardType(AvsResponseCodeValue());
			osRequest.SetMedicalItemsTotal(MedicalItemsTotal.S());
			osRequest.SetPrescriptionItems(VisionAmount.S());
			osRequest.SetClinicItems(PrescriptionAmount.S());
			osRequest.SetVisionItems(DentalAmount.S());
			osRequest.SetDentalItems(ClinicalAmount.S());
			osRequest.SafeLength(customerDefinedData.S());
			osRequest.SetCvvResult(CvvResponseCode());
			osRequest.SetCavvCode(ResponseCavvCode());
			osRequest.SetCardLevelResult(ResponseVelocityCode());
			osRequest.SetCreditPrepaid(ResponseIsCreditPrepaid);

			// Entry sources 0, 1, 5 and 6 take number and expiry from Track1 through a new
			// CardBrand; 2, 3, 4 and 7 use the keyed fields; any other source leaves them unset.
			switch (Card.EntryDataSource())
			{
			case 0:
			case 1:
			case 5:
			case 6:
				CardBrand brand = new CardBrand();
				brand.W(Card.Track1());
				brand.nF();
				osRequest.SetCardNumber(brand.O());
				osRequest.SetCardExpMonth(brand.J());
				osRequest.SetCardExpYear(brand.u());
				break;
			case 2:
			case 3:
			case 4:
			case 7:
				osRequest.SetCardExpMonth(Card.ExpirationMonth());
				osRequest.SetCardExpYear(Card.ExpirationYear());
				osRequest.SetCardNumber(Card.AccountNumber());
				break;
			}
			osRequest.SetEntryDataSource(Card.EntryDataSource());
			osRequest.SetLevel2Data(Level2Info);
			osRequest.SetHotelInfo(HotelProperty);
			osRequest.SetDeviceId(GetDeviceId());
			osRequest.SetHardwareSerialNum(HardwareSerialNumber());
			osRequest.SetSoftwareId(SoftwareId());
			osRequest.SetVendorId(VendorId());

			// EMV tag 9F06 (application identifier) and 5F34 (PAN sequence number) are copied
			// across, and 9F41 (transaction sequence counter) is cut to its last six characters;
			// the amount buffer is reused to hold it.
			if (this.emvData.v() > 0)
			{
				EmvParser tlv = new EmvParser();
				tlv.a(this.emvData.S());
				osRequest.SetEmvData(this.emvData.S());
				osRequest.SetAid(tlv.u("9F06"));
				TakeLastSix(tlv.u("9F41"), amount);
				osRequest.SetTransCount(amount.S());
				osRequest.SetPsn(tlv.u("5F34"));
				osRequest.SetCardAuthCode(this.EmvCardAuthCode());
			}

			osRequest.WriteAggregate(SettlementBuffer);

			return SettlementBuffer.S();
		}

		/// <summary>
		/// Runs inside ExecuteRequest before anything is written to the connection. Types 5 to 8
		/// skip the card check; merchant, terminal, user and password are always required; industry
		/// types 1 and 2 also need offline mode or IsCardPresent().
		/// </summary>
		public virtual int ValidateRequiredFields()
		{
			switch (TransactionType())
			{
			case 5:
			case 6:
			case 7:
			case 8:
				break;
			default:
				RequireCard();
				break;
			}
			if (merchantNumber.v() == 0) throw new EngineException(593, "You must set a MerchantNumber.");
			if (terminalNumber.v() == 0) throw new EngineException(593, "You must set a TerminalNumber.");
			if (userId.v() == 0) throw new EngineException(593, "You must set a UserId.");
			if (password.v() == 0) throw new EngineException(593, "You must set a Password.");
			if (IndustryType() == 2 || IndustryType() == 1)
			{
				if (!(IsOffline || Card.IsCardPresent())) throw new EngineException(593, "Invalid EntryDataSource for this IndustryType.");
			}
			return 0;
		}

		public virtual int SendRequest(RecordWriter2 er)
		{
			return ExecuteRequest(er, false);
		}

		/// <summary>
		/// Steps run in a fixed order: validate, build the auth header, set the version, store the
		/// offline type, copy the record into requestPayload, and stop there when DebugNoPost is
		/// set. The send runs while holding pk; the response is always stored and reported in
		/// finally, even on failure, and ez picks the batch parser over the normal one.
		/// </summary>
		public int ExecuteRequest(RecordWriter2 er, bool ez)
		{
			ValidateRequiredFields();
			BuildAuthHeader(true, false);
			this.SetVersion("1.0");
			if (IsOffline) originalTransactionType = TransactionType();
			requestPayload.KZ(er);
			if (DebugNoPost) return 0;
			SetHeaderFlag(false);
			SetPayloadBytes(er);
			if (FriendlyEvents) this.EscapeRequestBytes(er);
			else ProcessResponse(er.h(), er.J());
			System.Threading.Monitor.Enter(pk);
			try
			{
				try
				{
					try
					{
						((IProxyHost)this).a(ServiceUrl());
					}
					catch (EngineException e)
					{
						// A failure that still produced a response body is rethrown with that body
						// and the response headers added to the description; otherwise the
						// original exception is wrapped unchanged.
						if (DecodedResponse().Length > 0)
						{
							throw new EngineException(e.GetCode(), e.GetDescription() + " - " + DecodedResponse() + "\n\nResponse Headers:\n" + GetResponseHeaders());
						}
						else
						{
							throw new EngineException(e);
						}
					}
				}
				finally
				{
					this.y(false, false);
					responsePayload.h(DecodedResponse());
					if (FriendlyEvents) this.EscapeResponseBytes(responsePayload.h(), responsePayload.J());
					else this.EscapeResponseBytes(responsePayload.h(), responsePayload.J());
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(pk);
			}
			if (ez) return ParseBatchResponse();
			else return ParseResponseBody();
		}

		/// <summary>
		/// Writes the header lines with "\r\n" endings; ir true forces ixr false, so the call from
		/// ExecuteRequest yields "Stateless-Transaction: true" and "Header-Record: false". Always
		/// returns 0.
		/// </summary>
		protected internal int BuildAuthHeader(bool ir, bool ixr)
		{
			int it = 0;
			N();

			RecordWriter2 ih = new RecordWriter2();
			if (ir) ixr = false;
			string il = ir ? "true\r\n" : "false\r\n";
			string im = ixr ? "true\r\n" : "false\r\n";
			ih.r("Auth-MID: ");
			ih.r(MerchantNumber());
			ih.r("\r\n");
			ih.r("Auth-TID: ");
			ih.l(TerminalNumber(), 3);
			ih.r("\r\n");
			ih.r("Auth-User: ");
			ih.r(UserId());
			ih.r("\r\n");
			ih.r("Auth-Password: ");
			ih.r(Password());
			ih.r("\r\n");
			ih.r("Stateless-Transaction: ");
			ih.r(il);
			ih.r("Header-Record: ");
			ih.r(im);

			ry(ih.c());
			rN("UTF197/TCS");

			return it;
		}

		/// <summary>
		/// Starts the record with byte 2, then the settlement prefix, a fixed literal, chain code
		/// (4), merchant (12), terminal (3), '1', sequence number zero-filled to 6, 'F' and the
		/// two-character transaction code. What follows depends on the type.
		/// </summary>
		public int WriteHeaderRecord(RecordWriter2 er)
		{
			er.Z(2);
			er.r(settlementMode == 1 ? "K." : "L.");
			er.r("A02000");
			er.l(ChainCode(), 4);
			er.l(MerchantNumber(), 12);
			er.l(TerminalNumber(), 3);
			er.f('1');
			er.N(SequenceCounter.S(), 6, '0');
			er.f('F');
			er.k(TransactionCode(), 2);
			switch (TransactionType())
			{
			case 4:
				er.k(InvoiceNumber(), 8);
				er.Z(28);
				break;
			case 5:
			case 6:
			case 7:
			case 8:
				break;
			default:
				er.Z((byte)(PinCapability() + 48));
				// An EMV entry source overrides the card's only when online; offline requests
				// always write source 4.
				er.k(emvEntryDataSource.v() > 0 && !IsOffline ? emvEntryDataSource.S() : FieldWriter.nu(IsOffline ? 4 : Card.EntryDataSource()), 2);
				break;
			}
			return 0;
		}

		/// <summary>
		/// Keyed cards send account number and expiry month and year, each zero-filled to two;
		/// otherwise the Track1 data is sent as one field.
		/// </summary>
		public virtual int WriteCardData(RecordWriter2 er)
		{
			if (Card.IsCardPresent())
			{
				er.r(Card.AccountNumber());
				er.Z(28);
				er.b(Card.ExpirationMonth(), 2, '0');
				er.b(Card.ExpirationYear(), 2, '0');
				er.Z(28);
			}
			else
			{
				er.r(Card.Track1());
				er.Z(28);
			}
			return 0;
		}

		/// <summary>
		/// Amount followed by a fixed field of eight zeros.
		/// </summary>
		public virtual int WriteReferenceData(RecordWriter2 er)
		{
			er.r(TransactionAmount());
			er.Z(28);
			er.r("00000000");
			er.Z(28);
			return 0;
		}

		/// <summary>
		/// Offline requests write nothing here. Debit writes KSN then PIN back to back, a separator
		/// and the billing postal code. Other cards get optional hotel or healthcare markers and
		/// then two separators.
		/// </summary>
		public int WriteTerminalData(RecordWriter2 er)
		{
			int bcount;
			if (IsOffline) return 0;
			if (HasDebitCard())
			{
				// Both setters only keep empty or 16-character values, so this check fails when
				// just one of the two was set.
				if (this.debitPin.v() == debitKsn.v())
				{
					er.r(this.DebitKsn());
					er.r(DebitPin());
				}
				else
				{
					throw new EngineException(593, "PIN and KSN must both be 16 characters in length.");
				}
				er.Z(28);
				er.r(BillingPostalCode());
			}
			else
			{
				if (IndustryType() == 4)
				{
					if (HealthcareMode) throw new EngineException(593, "Healthcare is not supported for the Hotel/Lodging IndustryType.");
					bcount = 0;
					// Card classification comes from the keyed number or, failing that, from
					// parsing Track1; a parse failure leaves 0, which skips the hotel marker.
					if (Card.IsCardPresent())
					{
						bcount = CardBrand.O(Card.AccountNumber());
					}
					else
					{
						try
						{
							SettlementEngine.W(Card.Track1());
							SettlementEngine.nF();
							bcount = SettlementEngine.c();
						}
						catch (EngineException)
						{
						}
					}
					// Classifications 1, 2, 3, 4 and 6 get 'H', the no-show flag as 'Y' or 'N',
					// and the room count zero-filled to two digits.
					if (bcount == 1 || bcount == 2 || bcount == 3 || bcount == 4 || bcount == 6)
					{
						if (HotelProperty == null) throw new EngineException(593, "The Hotel property cannot be null when the IndustryType is set to Hotel/Lodging.");
						er.f('H');
						er.f(HotelNoShowFlag() ? 'Y' : 'N');
						er.b(HotelRoomCount(), 2, '0');
					}
				}
				else if (HealthcareMode)
				{
					if (IndustryType() == 3) throw new EngineException(593, "Healthcare is not supported for the Restaurant IndustryType.");
					er.f('M');
				}
				er.Z(28);
				er.Z(28);
			}

			return 0;
		}

		/// <summary>
		/// Debit and offline requests write nothing. Each industry type writes a three-character
		/// block code followed by fixed-width fields; the 508 return only covers types outside 0 to
		/// 4, which SetIndustryType rejects.
		/// </summary>
		public virtual int WriteIndustryData(RecordWriter2 er)
		{
			string temp;
			if (HasDebitCard()) return 0;
			if (IsOffline) return 0;
			switch (IndustryType())
			{
			case 0:
				er.r("004");
				er.N(CustomerName(), 6, '0');
				er.r("00000000000000000000");
				break;
			case 1:
				er.r("007");
				er.I(CustomerName(), 9, ' ');
				er.I(AvsFlag(), 1, ' ');
				break;
			case 2:
				er.r("013");
				er.I(CustomerName(), 16, ' ');
				temp = "";
				// A missing or space-led AVS flag is written as two spaces.
				if (avsFlag.v() == 0 || avsFlag.tm(0) == ' ') temp = "  ";
				else temp = avsFlag.S();
				er.N(temp, 2, '0');
				er.r(GoodsIndicator() == 0 ? "P " : "D ");
				break;
			case 4:
				if (HotelProperty == null) throw new EngineException(593, "The Hotel property cannot be null when the IndustryType is set to Hotel/Lodging.");
				er.r("003");
				er.N(CustomerName(), 6, '0');
				er.b(HotelNights(), 2, '0');
				er.k(HotelCheckInDate(), 6);
				er.k(HotelCheckOutDate(), 6);
				er.b(HotelProgramCode(), 1, '0');
				er.I(HotelAdjustmentAmount(), 6, '0');
				// HotelRoomRate reads ExtraChargeAmount, so this default must be set before the
				// next line writes the rate.
				if (base.D(HotelProperty.ExtraChargeAmount()) == 0) HotelProperty.SetExtraChargeAmount("0.00");
				er.N(HotelRoomRate(), 8, '0');
				break;
			case 3:
				// Empty or "0" gratuity becomes "0.00", which then passes the decimal-point check.
				if (gratuity.v() == 0 || gratuity.c("0")) SetGratuity("0.00");
				if (gratuity.Z('.') == -1) throw new EngineException(593, "Gratuity must be formatted as a dollar amount with an explicit decimal point for Restaurant transactions. Use \"0.00\" if you do not wish to add a tip.");
				er.r("002");
				er.I(CustomerName(), 6, ' ');
				er.r("02");
				er.N(Gratuity(), 8, '0');
				er.N(SettlementDate(), 8, '0');
				break;
			default:
				return 508;
			}
			return 0;
		}

		/// <summary>
		/// Despite its name, writes the reference or approval fields for each type. Types 0, 1 and
		/// 3 write three separators online or eight offline; type 4 writes the reference and card
		/// data; type 2 writes the approval code between separators. Types 5 to 9 return 508
		/// without writing.
		/// </summary>
		public virtual int WriteEmvData(RecordWriter2 er)
		{
			int ctr;
			if (HasDebitCard()) return 0;
			switch (TransactionType())
			{
			case 0:
			case 1:
			case 3:
				if (IsOffline)
				{
					for (ctr = 0; ctr < 8; ctr++)
					{
						er.Z(28);
					}
					return 0;
				}
				er.Z(28);
				er.Z(28);
				er.Z(28);
				break;
			case 4:
				RequireCard();
				if (IsOffline)
				{
					er.k(ReferenceNumberText(), 8);
					er.Z(28);
					er.r(Card.Track1());
					er.Z(28);
					er.r(TransactionAmount());
					for (ctr = 0; ctr < 8; ctr++)
					{
						er.Z(28);
					}
					return 0;
				}
				er.k(ReferenceNumberText(), 8);
				er.Z(28);
				er.r(Card.AccountNumber());
				er.Z(28);
				break;
			case 2:
				er.Z(28);
				er.k(this.ApprovalCode(), 6);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				break;
			default:
				return 508;
			}

			return 0;
		}

		/// <summary>
		/// Writes Amount and PostalCode; debit and offline requests write nothing.
		/// </summary>
		public int WritePinData(RecordWriter2 er)
		{
			if (HasDebitCard()) return 0;
			if (IsOffline) return 0;
			er.r(this.Amount());
			er.Z(28);
			er.r(PostalCode());
			er.Z(28);
			return 0;
		}

		/// <summary>
		/// Offline requests write nothing, not even a separator. With no Level 2 data, one empty
		/// field is written; restaurant and hotel requests get warning 599 and an empty field
		/// instead of the data.
		/// </summary>
		public int WriteLevel2Data(RecordWriter2 er)
		{
			if (IsOffline) return 0;
			if ((Level2Info != null) && (Level2Info.HasData()))
			{
				if (HasDebitCard()) throw new EngineException(593, "You cannot send Level2 Data with Debit Card transactions.");
				if (IndustryType() == 3 || IndustryType() == 4)
				{
					ReportError(599, "Warning: There is no interchange benefit to sending Level2 data for Hotel or Restaurant transactions. Level2 data ignored.");
					er.Z(28);
					return 0;
				}
				Level2Info.WriteFixedWidthRecord(er);
			}
			er.Z(28);
			return 0;
		}

		/// <summary>
		/// Type 4 writes nine empty fields in place of the card-dependent tokens. Other types, with
		/// a keyed card, may add CV, EI and CAVV tokens; non-keyed cards add one separator. After
		/// that come the P1 and P2 identity tokens, then optional tokens in a fixed order, ending
		/// with EMV tag data.
		/// </summary>
		public virtual int WriteTrailerFields(RecordWriter2 er)
		{
			int amexSplitPay;
			TextBuffer estr1;
			bool secOverride;
			String dtStr;
			RequireCard();
			if (TransactionType() != 4)
			{
				if (Card.IsCardPresent())
				{
					int length = base.D(Card.CardholderName());
					// The CV token appears when a cardholder name is set or CVV presence is 9 or
					// 2; VF with the name is added only when the name is set and presence is 1.
					if (length > 0 || Card.CvvPresence() == 9 || Card.CvvPresence() == 2)
					{
						er.r("CV");
						er.r("PI");
						er.Z((byte)(Card.CvvPresence() + 48));
						if (length > 0 && Card.CvvPresence() == 1)
						{
							er.r("VF");
							er.a(length);
							er.r(Card.CardholderName());
						}
						er.Z(28);
					}
					if ((IndustryType() == 3 || IndustryType() == 4) && eCommerceIndicator.v() > 0)
					{
						er.r("EI");
						er.r(ECommerceIndicator());
						er.Z(28);
					}
					if ((TransactionType() == 0 || TransactionType() == 1) && cavvValue.v() > 0)
					{
						amexSplitPay = 0;
						if (Card.IsCardPresent())
						{
							amexSplitPay = CardBrand.O(Card.AccountNumber());
						}
						else
						{
							try
							{
								SettlementEngine.W(Card.Track1());
								SettlementEngine.nF();
								amexSplitPay = SettlementEngine.c();
							}
							catch (EngineException)
							{
							}
						}
						// Classification 2 sends the CAVV as is after "SC2"; every other card
						// sends it under "VA" after passing it through tH, f and j.
						if (amexSplitPay == 2)
						{
							er.r("SC");
							er.r("2");
							er.r(cavvValue.S());
							er.Z(28);
						}
						else
						{
							estr1 = new TextBuffer();
							estr1.tH(cavvValue);
							estr1.f();
							estr1.j();
							er.r("VA");
							er.r(estr1.S());
							er.Z(28);
						}
					}
				}
				else
				{
					er.Z(28);
				}
			}
			else
			{
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
			}
			// Debit requests get six extra empty fields.
			if (HasDebitCard())
			{
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
				er.Z(28);
			}
			// EMV data alone turns on the EMV capability bit and the "FF" support code when no
			// explicit support type is set.
			secOverride = this.emvData.v() > 0;
			er.r("P1");
			er.r(vendorId.S());
			er.r(softwareId.S());
			er.I(this.hardwareSerialNumber.S(), 20, ' ');
			er.Z(28);
			er.r("P2");
			WriteCapabilityFlags(secOverride, er);
			// Each of these codes uses the explicit value when above zero and a fixed default
			// otherwise; the peripheral code is left out when not set.
			er.N(HostProcessingTypeValue > 0 ? KeyEncoding.kj(HostProcessingTypeValue) : "4C", 2, '0');
			er.r("40");
			if (EmvSupportTypeValue > 0)
			{
				er.N(KeyEncoding.kj(EmvSupportTypeValue), 2, '0');
			}
			else if (secOverride)
			{
				er.r("FF");
			}
			if (PeripheralTypeValue > 0)
			{
				er.N(KeyEncoding.kj(PeripheralTypeValue), 2, '0');
			}
			er.r("10");
			if (IndustryTypeCodeValue > 0)
			{
				er.N(KeyEncoding.kj(IndustryTypeCodeValue), 2, '0');
			}
			else
			{
				er.r("76");
			}
			er.N(ComplianceCertificationValue > 0 ? KeyEncoding.kj(ComplianceCertificationValue) : "08", 2, '0');
			er.Z(28);
			if (TransactionType() != 4)
			{
				er.r("P8");
				er.f(AllowPartialAuths ? '1' : '0');
				er.f(RequestBalanceInfo ? '1' : '0');
				er.Z(28);
			}
			if (DeviceId.v() > 0)
			{
				er.r("DP");
				er.r(DeviceId.S());
				er.Z(28);
			}
			if (TransactionType() != 4)
			{
				// Indicator values 1 to 3 are written as 0 to 2 after a '0'.
				if (DuplicateIndicator() != 0)
				{
					er.r("DU");
					er.f('0');
					er.a(DuplicateIndicator() - 1);
					er.Z(28);
				}
				if (customerDefinedData.v() > 0)
				{
					er.r("CD");
					er.r(customerDefinedData.S());
					er.Z(28);
				}
				// Each optional healthcare amount is written only when set, zero-filled to nine
				// characters, after its own two-character code.
				if (HealthcareMode)
				{
					if (MedicalItemsTotal.v() == 0) throw new EngineException(593, "You must set the MedicalItemsTotal configuration setting for Healthcare transactions. (Use 0.00 for an empty amount).");
					er.r("HC");
					er.r("4S");
					er.N(MedicalItemsTotal.S(), 9, '0');
					if (VisionAmount.v() > 0)
					{
						er.r("4U");
						er.N(VisionAmount.S(), 9, '0');
					}
					if (DentalAmount.v() > 0)
					{
						er.r("4V");
						er.N(DentalAmount.S(), 9, '0');
					}
					if (PrescriptionAmount.v() > 0)
					{
						er.r("4W");
						er.N(PrescriptionAmount.S(), 9, '0');
					}
					if (ClinicalAmount.v() > 0)
					{
						er.r("4X");
						er.N(ClinicalAmount.S(), 9, '0');
					}
					er.Z(28);
				}
			}
			if (this.recordNumber.v() > 0)
			{
				er.r("RN");
				er.I(this.recordNumber.S(), 12, ' ');
				er.Z(28);
			}
			if (surchargeAmount.v() > 0)
			{
				er.r("IS");
				er.N(surchargeAmount.S(), 8, '0');
				er.Z(28);
			}
			if (base.D(this.RecurringSubmissionType()) > 0)
			{
				er.r("RE");
				er.r("R");
				er.r(this.RecurringSubmissionType());
				er.Z(28);
			}
			// Offline requests carry the local send time in month, day, four-digit year, hour,
			// minute and second order.
			if (IsOffline)
			{
				dtStr = System.DateTime.Now.ToString("MMddyyyyHHmmss");
				er.r("DT");
				er.r(dtStr);
				er.Z(28);
			}
			WriteEmvTagData(er);
			return 0;
		}

		/// <summary>
		/// Byte 3 closes the record; the response parsers stop on a token starting with
		/// EtxCharacter, which has the same value.
		/// </summary>
		public int WriteRecordEnd(RecordWriter2 er)
		{
			er.Z(3);
			return 0;
		}

		/// <summary>
		/// Resets every response and batch value but not requestPayload, so RequestPayload still
		/// shows the last request. Always returns 0.
		/// </summary>
		public virtual int ClearResponseFields()
		{
			responsePayload.y();
			responseStatus.q();
			responseType.q();
			responseDate.q();
			responseTime.q();
			authorizedAmount.q();
			responseAuthCode.q();
			responseMessage.q();
			cvvResponseCode.q();
			batchTransactionCount.q();
			responseCardCode.q();
			responseVelocityCode.q();
			avsResponseCode.q();
			responseDate.q();
			emvResponseData.q();
			batchOpenDate.q();
			batchCloseDate.q();
			batchTransCount.q();
			batchNetAmount.q();
			batchSequenceNumbers.c();
			batchDates.c();
			batchTimes.c();
			batchHeader.q();
			batchDetail.q();
			this.responseAvsData.q();
			this.responseBalanceAmount1.q();
			responseBalanceCurrency1.q();
			this.responseBalanceAmount2.q();
			this.responseBalanceCurrency2.q();
			this.ResponseIsCreditPrepaid = false;
			EmvDownloadIndicator = false;
			emvCardAuthCode.q();
			responseCavvCode.q();
			this.responsePartialAuthCode.q();
			retrievalNumber.q();
			return 0;
		}

		/// <summary>
		/// Reads the fixed-position fields first, then splits the text on bytes 28 and 29. The
		/// first token becomes batchHeader and the second supplies the card code and count fields;
		/// any token starting with byte 3 ends parsing early. Remaining tokens go to
		/// ParseTokenData.
		/// </summary>
		protected internal virtual int ParseResponseBody()
		{
			RecordWriter2 retval = new RecordWriter2();
			retval.h(responsePayload.c());
			this.ReadResponseFields(retval);
			int count = retval.Kf(28);
			retval.or(count + 1);
			CsvSplitter tz = new CsvSplitter();

			byte[] u = new byte[] { 28, 29 };
			tz.i(retval.c(), retval.J(), u);
			tz.J(false);
			string @out = tz.O();
			if (@out.Length > 0 && @out[0] == EtxCharacter) return 0;
			batchHeader.g(@out);
			@out = tz.O();
			if (@out.Length > 0 && @out[0] == EtxCharacter) return 0;
			if (base.D(@out) >= 3)
			{
				responseCardCode.v(@out, 2);
				batchTransactionCount.v(@out, 3);
				batchTransactionCount.tU(2);
				if (base.D(@out) >= 4)
				{
					batchDetail.g(@out);
					batchDetail.tU(3);
					if (batchDetail.v() > 9) batchDetail.ta(9);
				}
			}
			tz.J(true);
			byte[] outString = new byte[] { 28, 29, 3 };
			while (tz.u())
			{
				this.ParseTokenData(tz.E(outString));
			}
			return 0;
		}

		/// <summary>
		/// Offsets follow from the widths before them: 3 + 6 = 9, 9 + 6 = 15, 15 + 8 = 23, 23 + 6 =
		/// 29 and 29 + 32 = 61; offset 0 is not read.
		/// </summary>
		public int ReadResponseFields(RecordWriter2 retval)
		{
			responseStatus.v(retval.Vh(1), 1);
			responseType.v(retval.Vh(2), 1);
			responseDate.v(retval.Vh(3), 6);
			responseTime.v(retval.Vh(9), 6);
			authorizedAmount.v(retval.Vh(15), 8);
			responseAuthCode.v(retval.Vh(23), 6);
			responseMessage.v(retval.Vh(29), 32);
			avsResponseCode.v(retval.Vh(61), 2);
			return 0;
		}

		/// <summary>
		/// Dispatches on the leading tag; most branches store a fixed number of characters taken
		/// after the tag. ER reports error 545 but parsing continues, and unknown tags are ignored
		/// with 0.
		/// </summary>
		public virtual int ParseTokenData(string lineItem)
		{
			if (lineItem == null || lineItem.Length == 0) return 0;
			TextBuffer j;
			TextBuffer estr;
			TextBuffer m43ms;
			j = new TextBuffer();
			j.g(lineItem);
			if (j.e("CVVR")) return cvvResponseCode.v(j.tV(4), 1);
			if (j.e("AC")) return cvvResponseCode.v(j.tV(2), 1);
			if (j.e("VB")) return responseCavvCode.g(j.tV(2));
			if (j.e("ER"))
			{
				estr = new TextBuffer();
				estr.g("Error in token data: ");
				estr.f(j.tV(2));
				ReportError(545, estr.S());
				return 0;
			}
			// Q8 carries the partial-auth code, the credit-prepaid flag at index 4, and from index
			// 5 the AVS data that BuildManualSettlementRecord later reads as an amount.
			if (j.e("Q8"))
			{
				if (j.v() > 2) this.responsePartialAuthCode.v(j.tV(2), 2);
				if (j.v() > 3) ResponseIsCreditPrepaid = ((j.tm(4) == 'Y' || j.tm(4) == 'y') ? true : false);
				if (j.v() > 4) this.responseAvsData.g(j.tV(5));
			}
			else if (j.e("B6"))
			{
				responseBalanceCurrency1.v(j.tV(2), 3);
				this.responseBalanceAmount1.g(j.tV(5));
			}
			else if (j.e("B7"))
			{
				this.responseBalanceCurrency2.v(j.tV(2), 3);
				this.responseBalanceAmount2.g(j.tV(5));
			}
			else if (j.e("VC"))
			{
				return responseVelocityCode.v(j.tV(2), 2);
			}
			else if (j.e("RN"))
			{
				// In settlement mode 1 the retrieval value is also stored as the authorized
				// amount.
				if (settlementMode == 1) authorizedAmount.g(j.tV(2));
				return retrievalNumber.g(j.tV(2));
			}
			else if (j.e("CR"))
			{
				return emvCardAuthCode.v(j.tV(2), 1);
			}
			else if (j.e("EM"))
			{
				return emvResponseData.g(j.tV(5));
			}
			else if (j.e("DL"))
			{
				m43ms = new TextBuffer();
				m43ms.v(j.tV(2), 1);
				if (m43ms.h() == 5)
				{
					EmvDownloadIndicator = true;
				}
				else
				{
					EmvDownloadIndicator = false;
				}
				return 0;
			}
			return 0;
		}

		/// <summary>
		/// Reads the fixed-position fields straight from responsePayload, then the first token: if
		/// longer than 28 it yields open date (10 at 2), close date (10 at 12), count (6 at 22) and
		/// net amount from 28. The second token is skipped, up to four further tokens fill the
		/// batch lists, and the rest are parsed as tokens.
		/// </summary>
		protected internal int ParseBatchResponse()
		{
			int count;
			RecordWriter2 retval = new RecordWriter2();
			CsvSplitter tz = new CsvSplitter();
			string @out = "";
			byte[] u = new byte[] { 28, 29, 3 };

			this.ReadResponseFields(responsePayload);
			retval.KZ(responsePayload);
			count = retval.Kf(28);
			retval.or(count + 1);
			tz.i(retval.c(), retval.J(), u);
			tz.J(false);
			@out = tz.O();
			retval.h(@out);
			if (retval.Vf(0) == EtxCharacter) return 0;
			if (retval.J() > 28)
			{
				batchOpenDate.v(retval.Vh(2), 10);
				batchCloseDate.v(retval.Vh(12), 10);
				batchTransCount.v(retval.Vh(22), 6);
				batchNetAmount.g(retval.Vh(28));
			}
			else
			{
				ReportError(519, "Unable to parse Batch Open, Close, TransCount, and NetAmount in response.");
			}
			@out = tz.O();
			if (base.D(@out) > 0 && @out[0] == EtxCharacter) return 0;
			batchSequenceNumbers.c();
			batchDates.c();
			batchTimes.c();
			int i = 0;
			// Empty tokens still use up one of the four slots; only tokens longer than 9 add a
			// sequence number (3), date (6 at 3) and time (11 at 9).
			while (tz.u() && i < 4)
			{
				retval.h(tz.O());
				i++;
				if (retval.J() == 0) continue;
				if (retval.J() > 9)
				{
					batchSequenceNumbers.h(retval.c(), 3);
					batchDates.h(retval.Vh(3), 6);
					batchTimes.h(retval.Vh(9), 11);
				}
			}
			tz.J(true);
			while (tz.u())
			{
				this.ParseTokenData(tz.E(u));
			}
			return 0;
		}

		protected internal void SetHeaderFlag(bool ez)
		{
			r(ez);
		}

		protected internal void SetPayloadBytes(RecordWriter2 er)
		{
			rf(er.h());
		}

		protected internal void SetRawField(String bRaw, int bLen)
		{
			rf(KeyEncoding.kt(bRaw));
		}

		protected internal String DecodedResponse()
		{
			return KeyEncoding.kH(Lt());
		}

		public virtual string TransactionCode()
		{
			return LookupTransactionCode(TransactionType());
		}

		/// <summary>
		/// For example an online non-debit sale gives "01", a debit sale with no billing postal
		/// code "21", an offline pre-auth "33", and a type 4 request after an offline pre-auth
		/// "39". Unknown types give two spaces, keeping the two-character header field filled.
		/// </summary>
		protected internal string LookupTransactionCode(int attempt)
		{
			switch (attempt)
			{
			case 0:
				if (IsOffline) return "32";
				if (HasDebitCard())
				{
					if (base.D(BillingPostalCode()) == 0) return "21";
					return "22";
				}
				return "01";
			case 1:
				return "02";
			case 2:
				return "03";
			case 3:
				if (IsOffline) return "33";
				if (HasDebitCard()) return "24";
				return "06";
			case 9:
				return "16";
			case 4:
				if (IsOffline && originalTransactionType == 0) return "38";
				if (IsOffline && originalTransactionType == 3) return "39";
				return "41";
			case 5:
				return "50";
			case 6:
				return "51";
			case 7:
				return "54";
			case 8:
				return "53";
			default:
				return "  ";
			}
		}

		/// <summary>
		/// Either a PIN or a KSN on its own counts as debit.
		/// </summary>
		public virtual bool HasDebitCard()
		{
			return this.debitPin.v() > 0 || debitKsn.v() > 0;
		}

		protected internal int RequireCard()
		{
			if (Card == null) throw new EngineException(511, "You must set the Card property before attempting this transaction.");
			return 0;
		}

		/// <summary>
		/// Writes nothing without EMV data. The online PIN and KSN are sent only for non-debit,
		/// non-type-4 requests with both set, and each must be exactly 16 characters. The data
		/// follows "EM" and a three-digit zero-filled count, which fits the 510 passed in
		/// SetEmvData.
		/// </summary>
		protected internal void WriteEmvTagData(RecordWriter2 er)
		{
			EmvParser tlv;
			String tag9F06;
			String tag9F41;
			String tag5F34;

			if (this.emvData.v() <= 0) return;
			if ((!HasDebitCard() && TransactionType() != 4 && emvOnlinePin.v() > 0) && this.emvOnlineKsn.v() > 0)
			{
				if (emvOnlinePin.v() != 16)
				{
					throw new EngineException(501, "PIN must be exactly 16 characters in length.");
				}
				if (this.emvOnlineKsn.v() != 16)
				{
					throw new EngineException(501, "KSN must be exactly 16 characters in length.");
				}

				er.r("TP");
				er.h(emvOnlinePin.S(), 16);
				er.Z(28);

				er.r("TQ");
				er.h(this.emvOnlineKsn.S(), 16);
				er.Z(28);
			}

			tlv = new EmvParser();
			tlv.a(this.emvData.S());
			tag9F06 = tlv.u("9F06");
			tag9F41 = tlv.u("9F41");
			tag5F34 = tlv.u("5F34");

			if (base.D(tag9F06) > 0)
			{
				er.r("AI");
				er.r(tag9F06);
				er.Z(28);
			}

			er.r("EM");
			er.b(this.emvData.v(), 3, '0');
			er.r(this.emvData.S());
			er.Z(28);

			if (base.D(tag5F34) > 0)
			{
				er.r("PS");
				er.h(tag5F34, 2);
				er.Z(28);
			}

			if (base.D(tag9F41) > 0)
			{
				er.r("TS");
				er.N(tag9F41, 6, '0');
				er.Z(28);
			}
		}

		/// <summary>
		/// Anything outside 32 to 126 counts, so 28 and 127 are escaped while 'A' (65) is not.
		/// </summary>
		public bool IsNonPrintable(byte rb)
		{
			if (rb >= 32 && rb <= 126) return false;
			return true;
		}

		protected internal static void WriteFlagField(int value, RecordWriter2 buf)
		{
			buf.r(KeyEncoding.kj(value));
		}

		/// <summary>
		/// Writes three flag values: 4|2 = 6, raised to 7 when EMV support or EMV data is present;
		/// 2, or 10 when a peripheral type is set; and a constant 8|2 = 10. Then a 0 and twelve
		/// zeros.
		/// </summary>
		private void WriteCapabilityFlags(bool secOverride, RecordWriter2 buf)
		{

			int value = 0;
			value |= 4;
			value |= 2;
			if (EmvSupportTypeValue > 0 || secOverride)
			{
				value |= 1;
			}
			WriteFlagField(value, buf);

			value = 0;
			if (PeripheralTypeValue > 0)
			{
				value |= 8;
			}
			value |= 2;
			WriteFlagField(value, buf);

			value = 0;
			value |= 8;
			value |= 2;
			WriteFlagField(value, buf);

			buf.a(0);
			buf.r("000000000000");
		}

		/// <summary>
		/// Values of six or fewer characters are copied whole; longer ones pass l - 6 to
		/// KeyEncoding.m and keep six, so an eight-character counter passes 2.
		/// </summary>
		private void TakeLastSix(string estr, TextBuffer target)
		{
			int l = base.D(estr);
			if (l <= 6) target.g(estr);
			else target.v(KeyEncoding.m(estr, l - 6), 6);
		}

		/// <summary>
		/// Rewrites control bytes as bracketed names, such as bytes 2, 'A', 28 becoming
		/// "[STX]A[FS]"; unnamed control bytes go in the brackets through a(b). The result is
		/// passed to ProcessRequest.
		/// </summary>
		public int EscapeResponseBytes(byte[] payloadbytes, int payloadlen)
		{
			RecordWriter2 payloadhex = new RecordWriter2();
			payloadhex.p(payloadbytes, payloadlen);
			RecordWriter2 payloadstr = new RecordWriter2();
			int i;
			byte b;
			int c;
			for (i = 0; i < payloadhex.J(); i++)
			{
				b = (byte)payloadhex.Vf(i);
				if (IsNonPrintable(b))
				{
					payloadstr.f('[');
					c = b;
					switch (c)
					{
					case 2:
						payloadstr.r("STX");
						break;
					case 3:
						payloadstr.r("ETX");
						break;
					case 5:
						payloadstr.r("ENQ");
						break;
					case 28:
						payloadstr.r("FS");
						break;
					case 29:
						payloadstr.r("GS");
						break;
					case 6:
						payloadstr.r("ACK");
						break;
					case 21:
						payloadstr.r("NAK");
						break;
					default:
						payloadstr.a(b);
						break;
					}
					payloadstr.f(']');
				}
				else payloadstr.Z(b);
			}
			ProcessRequest(payloadstr.h(), payloadstr.J());
			return 0;
		}

		/// <summary>
		/// Uses a smaller name set than the response version: ENQ and NAK fall to the default
		/// branch. The result is passed to ProcessResponse.
		/// </summary>
		public int EscapeRequestBytes(RecordWriter2 payload)
		{
			RecordWriter2 payloadstr = new RecordWriter2();
			int i;
			byte b;
			int c;
			for (i = 0; i < payload.J(); i++)
			{
				b = (byte)payload.Vf(i);
				if (IsNonPrintable(b))
				{
					payloadstr.f('[');
					c = b;
					switch (c)
					{
					case 2:
						payloadstr.r("STX");
						break;
					case 3:
						payloadstr.r("ETX");
						break;
					case 28:
						payloadstr.r("FS");
						break;
					case 29:
						payloadstr.r("GS");
						break;
					case 6:
						payloadstr.r("ACK");
						break;
					default:
						payloadstr.a(b);
						break;
					}
					payloadstr.f(']');
				}
				else payloadstr.Z(b);
			}
			ProcessResponse(payloadstr.h(), payloadstr.J());
			return 0;
		}

		/// <summary>
		/// Same value as the byte WriteRecordEnd appends; both parsers compare the first character
		/// of a token against it.
		/// </summary>
		public static char EtxCharacter = '\u0003';
	}
}
