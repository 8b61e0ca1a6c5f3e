/*
 * Holds the detail fields of one card transaction and turns them into three outputs: an XML
 * aggregate (WriteDetailAggregate, read back by ParseDetailAggregate), a "B.95" authorization
 * record (WriteAuthorizationRecord, which hands transaction types 5–11 to WriteB95Record) and a
 * set of "G.96" settlement records from WriteAllRecords. Most setters reject out-of-range values
 * with EngineException 593, and every writer reads state back through the getters. The writers
 * branch on the same few codes: transaction type, industry type, the card brand from GetCardBrand,
 * the TransArmor mode and the DCC indicator. WriteAllRecords counts the extra records its writers
 * will add before calling them, so the counting tests and each writer's guard must change
 * together.
 */
using System;
namespace PaymentGateway
{
	/// <summary>
	/// Derives from BaseRequest, whose Formatter and D and W helpers are used by the setters and
	/// writers below.
	/// </summary>
	internal sealed class FdmsDetailRequest : BaseRequest
	{
		/// <summary>
		/// String fields are TextBuffer instances. The constructor creates every one of them and no
		/// code here replaces them, so the getters always have a buffer to read.
		/// </summary>
		private TextBuffer additionalData;
		private TextBuffer cardNumber;
		private TextBuffer currencyCode;
		private TextBuffer authorizedAmount;
		private TextBuffer purchaseIdentifier;
		private TextBuffer responseAci;
		private TextBuffer responseApprovalCode;
		private TextBuffer responseAvs;
		private TextBuffer settlementAmount;
		private TextBuffer transactionDate;
		private TextBuffer transactionId;
		private TextBuffer validationCode;
		private TextBuffer eci;
		private TextBuffer gratuity;
		private TextBuffer totalAuthorizedAmount;
		private TextBuffer transactionTime;
		private TextBuffer productCode;
		private TextBuffer ticketNumber;
		private TextBuffer serviceIndicator;
		private TextBuffer cardLevelResults;
		private TextBuffer posData;
		private TextBuffer msdi;
		private TextBuffer dccIndicator;
		private TextBuffer dccConversionRate;
		private TextBuffer dccTimeZone;
		private TextBuffer dccUsAmount;
		/// <summary>
		/// These lodging fields and the three lodging ints further down are internal rather than
		/// private. Other code in the assembly can therefore assign them directly and bypass the
		/// range checks in their setters. RoomTax is written in this class only by
		/// InitializeDefaults and ParseDetailAggregate.
		/// </summary>
		internal TextBuffer ArrivalDate;
		internal TextBuffer CardholderName;
		internal TextBuffer DepartureDate;
		internal TextBuffer ExtraCharges;
		internal TextBuffer InvoiceNumber;
		internal TextBuffer ReferenceNumber;
		internal TextBuffer RoomNumber;
		internal TextBuffer RoomRate;
		internal TextBuffer RoomTax;
		internal TextBuffer ReservedField;
		/// <summary>
		/// Created at declaration rather than in the constructor. InitializeDefaults and the
		/// TransArmor getters and setters all work on this one instance.
		/// </summary>
		internal TransArmorData TransArmor = new TransArmorData();
		private TextBuffer cashBack;
		private TextBuffer debitReceipt;
		private TextBuffer debitKsn;
		/// <summary>
		/// Numeric fields hold only values their setters accept, such as a month of 1–12 and a year
		/// of 0–99. The exception is the internal ints above, which can be assigned directly.
		/// </summary>
		private int cardEntryDataSource;
		private int cardExpMonth;
		private int cardExpYear;
		private int industryType;
		private int installmentCount;
		private int installmentNumber;
		private int transactionType;
		private int directMarketingType;
		internal bool NoShow;
		internal int PrestigiousIndicator;
		internal int ProgramIndicator;
		internal int StayDuration;
		public FdmsDetailRequest()
		{
			additionalData = new TextBuffer();
			cardNumber = new TextBuffer();
			currencyCode = new TextBuffer();
			authorizedAmount = new TextBuffer();
			purchaseIdentifier = new TextBuffer();
			responseAci = new TextBuffer();
			responseApprovalCode = new TextBuffer();
			responseAvs = new TextBuffer();
			settlementAmount = new TextBuffer();
			transactionDate = new TextBuffer();
			transactionId = new TextBuffer();
			validationCode = new TextBuffer();
			eci = new TextBuffer();
			gratuity = new TextBuffer();
			totalAuthorizedAmount = new TextBuffer();
			transactionTime = new TextBuffer();
			productCode = new TextBuffer();
			ticketNumber = new TextBuffer();
			serviceIndicator = new TextBuffer();
			cardLevelResults = new TextBuffer();
			posData = new TextBuffer();
			msdi = new TextBuffer();
			dccIndicator = new TextBuffer();
			dccConversionRate = new TextBuffer();
			dccTimeZone = new TextBuffer();
			dccUsAmount = new TextBuffer();
			ArrivalDate = new TextBuffer();
			CardholderName = new TextBuffer();
			DepartureDate = new TextBuffer();
			ExtraCharges = new TextBuffer();
			InvoiceNumber = new TextBuffer();
			ReferenceNumber = new TextBuffer();
			RoomNumber = new TextBuffer();
			RoomRate = new TextBuffer();
			RoomTax = new TextBuffer();
			ReservedField = new TextBuffer();
			cashBack = new TextBuffer();
			debitReceipt = new TextBuffer();
			debitKsn = new TextBuffer();
			// An EngineException thrown by a default setter is swallowed here. Every default after
			// the throwing call is then skipped, leaving those fields as the constructor made them
			// or at their C# defaults (0 or false).
			try
			{
				InitializeDefaults();
			}
			catch (EngineException)
			{
			}
		}
		/// <summary>
		/// Getters return a buffer through S() or the stored int as they are. The record writers
		/// call these rather than the fields, except for a few direct buffer tests such as
		/// dccIndicator.c and responseApprovalCode.e.
		/// </summary>
		public string GetCardNumber()
		{
			return cardNumber.S();
		}
		public int GetCardEntryDataSource()
		{
			return cardEntryDataSource;
		}
		public int GetCardExpMonth()
		{
			return cardExpMonth;
		}
		public int GetCardExpYear()
		{
			return cardExpYear;
		}
		public string GetCurrencyCode()
		{
			return currencyCode.S();
		}
		public string GetAuthorizedAmount()
		{
			return authorizedAmount.S();
		}
		public string GetPurchaseIdentifier()
		{
			return purchaseIdentifier.S();
		}
		public string GetResponseAci()
		{
			return responseAci.S();
		}
		public string GetResponseApprovalCode()
		{
			return responseApprovalCode.S();
		}
		public string GetResponseAvs()
		{
			return responseAvs.S();
		}
		public string GetSettlementAmount()
		{
			return settlementAmount.S();
		}
		public string GetTransactionDate()
		{
			return transactionDate.S();
		}
		public string GetTransactionId()
		{
			return transactionId.S();
		}
		public string GetValidationCode()
		{
			return validationCode.S();
		}
		public string GetEci()
		{
			return eci.S();
		}
		public string GetGratuity()
		{
			return gratuity.S();
		}
		public string GetTotalAuthorizedAmount()
		{
			return totalAuthorizedAmount.S();
		}
		public int GetIndustryType()
		{
			return industryType;
		}
		public int GetDirectMarketingType()
		{
			return directMarketingType;
		}
		public string GetAdditionalData()
		{
			return additionalData.S();
		}
		public int GetInstallmentCount()
		{
			return installmentCount;
		}
		public int GetInstallmentNumber()
		{
			return installmentNumber;
		}
		public int GetTransactionType()
		{
			return transactionType;
		}
		public string GetTransactionTime()
		{
			return transactionTime.S();
		}
		public string GetProductCode()
		{
			return productCode.S();
		}
		public string GetTicketNumber()
		{
			return ticketNumber.S();
		}
		public string GetServiceIndicator()
		{
			return serviceIndicator.S();
		}
		public string GetCardLevelResults()
		{
			return cardLevelResults.S();
		}
		public string GetPosData()
		{
			return posData.S();
		}
		public string GetMsdi()
		{
			return msdi.S();
		}
		public string GetDccIndicator()
		{
			return dccIndicator.S();
		}
		public string GetDccConversionRate()
		{
			return dccConversionRate.S();
		}
		public string GetDccTimeZone()
		{
			return dccTimeZone.S();
		}
		public string GetDccUsAmount()
		{
			return dccUsAmount.S();
		}
		public string GetArrivalDate()
		{
			return ArrivalDate.S();
		}
		public string GetCardholderName()
		{
			return CardholderName.S();
		}
		public string GetDepartureDate()
		{
			return DepartureDate.S();
		}
		public string GetExtraCharges()
		{
			return ExtraCharges.S();
		}
		public string GetInvoiceNumber()
		{
			return InvoiceNumber.S();
		}
		public bool GetNoShow()
		{
			return NoShow;
		}
		public int GetPrestigiousIndicator()
		{
			return PrestigiousIndicator;
		}
		public int GetProgramIndicator()
		{
			return ProgramIndicator;
		}
		public string GetReferenceNumber()
		{
			return ReferenceNumber.S();
		}
		public string GetRoomNumber()
		{
			return RoomNumber.S();
		}
		public string GetRoomRate()
		{
			return RoomRate.S();
		}
		public string GetRoomTax()
		{
			return RoomTax.S();
		}
		public int GetStayDuration()
		{
			return StayDuration;
		}
		/// <summary>
		/// The three TransArmor accessors only forward to the TransArmorData instance: W, a and M
		/// for reading, and O, r and t in the setters further down.
		/// </summary>
		public int GetTransArmorMode()
		{
			return TransArmor.W();
		}
		public string GetTransArmorToken()
		{
			return TransArmor.a();
		}
		public string GetTransArmorProviderId()
		{
			return TransArmor.M();
		}
		/// <summary>
		/// Each string setter passes its buffer, the value, a number and a 0, 1 or 2 to Formatter.B
		/// and returns its result. The number matches the one given for the same field in the
		/// record writers, for example 19 for the card number, 25 for the product code and 15 for
		/// the transaction id.
		/// </summary>
		public int SetServiceIndicator(string value)
		{
			return base.Formatter.B(serviceIndicator, value, 3, 0);
		}
		public int SetTicketNumber(string value)
		{
			return base.Formatter.B(ticketNumber, value, 10, 2);
		}
		public int SetProductCode(string value)
		{
			return base.Formatter.B(productCode, value, 25, 1);
		}
		public int SetCardNumber(string value)
		{
			return base.Formatter.B(cardNumber, value, 19, 1);
		}
		public int SetCurrencyCode(string value)
		{
			return base.Formatter.B(currencyCode, value, 3, 2);
		}
		public int SetAuthorizedAmount(string value)
		{
			return base.Formatter.B(authorizedAmount, value, 12, 2);
		}
		public int SetPurchaseIdentifier(string value)
		{
			return base.Formatter.B(purchaseIdentifier, value, 15, 0);
		}
		public int SetResponseAci(string value)
		{
			return base.Formatter.B(responseAci, value, 1, 0);
		}
		public int SetResponseApprovalCode(string value)
		{
			// Unlike the neighbouring setters, this one stores through g directly without
			// Formatter.B. The writers' "AP"/"AL" handling therefore sees the value exactly as
			// supplied.
			return responseApprovalCode.g(value);
		}
		public int SetResponseAvs(string value)
		{
			return base.Formatter.B(responseAvs, value, 1, 0);
		}
		public int SetSettlementAmount(string value)
		{
			return base.Formatter.B(settlementAmount, value, 12, 2);
		}
		public int SetTransactionId(string value)
		{
			return base.Formatter.B(transactionId, value, 15, 0);
		}
		public int SetValidationCode(string value)
		{
			return base.Formatter.B(validationCode, value, 4, 0);
		}
		public int SetEci(string value)
		{
			return base.Formatter.B(eci, value, 1, 0);
		}
		public int SetGratuity(string value)
		{
			return base.Formatter.B(gratuity, value, 5, 2);
		}
		public int SetTotalAuthorizedAmount(string value)
		{
			return base.Formatter.B(totalAuthorizedAmount, value, 12, 2);
		}
		public int SetAdditionalData(string value)
		{
			return base.Formatter.B(additionalData, value, 10, 0);
		}
		public int SetInstallmentCount(int value)
		{
			// Only negative values are rejected. There is no upper bound here, although the
			// writers emit this count with the argument 2.
			if (value < 0)
			{
				throw new EngineException(593, "InstallmentCount cannot be negative.");
			}
			installmentCount = value;
			return 0;
		}
		public int SetInstallmentNumber(int value)
		{
			if (value < 0)
			{
				throw new EngineException(593, "InstallmentNumber cannot be negative.");
			}
			installmentNumber = value;
			return 0;
		}
		public int SetCardLevelResults(string value)
		{
			return base.Formatter.B(cardLevelResults, value, 2, 0);
		}
		public int SetPosData(string value)
		{
			return base.Formatter.B(posData, value, 12, 0);
		}
		protected internal int SetMsdi(string value)
		{
			// An empty value (D of 0) is stored as a single space, not as empty. After
			// ParseDetailAggregate, msdi is therefore never left at D of 0 by a missing MSDI
			// element.
			if (base.D(value) == 0)
			{
				return msdi.g(" ");
			}
			return base.Formatter.B(msdi, value, 1, 0);
		}
		public int SetIndustryType(int value)
		{
			// Industry type must be 0–6. The writers single out 2 (gratuity and service
			// indicator), 4 (the D01, AT1 and S036 data) and 5 (lodging).
			if (value < 0 || value >= 7)
			{
				throw new EngineException(593, "Invalid Industry Type.");
			}
			industryType = value;
			return 0;
		}
		public int SetDirectMarketingType(int value)
		{
			if (value < 0 || value >= 4)
			{
				throw new EngineException(593, "Invalid Direct Marketing Type.");
			}
			directMarketingType = value;
			return 0;
		}
		public int SetCardEntryDataSource(int value)
		{
			// Entry source must be 0–9. CardData2.IsCardPresentSource decides from this value
			// which expiry order and markers the writers use.
			if (value < 0 || value >= 10)
			{
				throw new EngineException(593, "Invalid value for CardEntryDataSource.");
			}
			cardEntryDataSource = value;
			return 0;
		}
		public int SetCardExpMonth(int value)
		{
			if (value < 1 || value > 12)
			{
				throw new EngineException(593, "Invalid value for CardExpMonth.");
			}
			cardExpMonth = value;
			return 0;
		}
		public int SetCardExpYear(int value)
		{
			// The year is reduced modulo 2000 before the check. For example, 2025 and 4025 both
			// store 25, 25 stays 25, 1999 stays 1999 and fails, 2100 becomes 100 and fails, and a
			// negative year fails.
			value %= 2000;
			if (value < 0 || value > 99)
			{
				throw new EngineException(593, "Invalid value for CardExpYear.");
			}
			cardExpYear = value;
			return 0;
		}
		public int SetTransactionType(int value)
		{
			// Transaction type must be 0–13. Types 5–11 are the ones IsEnhancedIndustry reports,
			// and 12 and 13 fall to the default branches of GetTransactionCode and
			// GetTransactionQualifier.
			if (value < 0 || value >= 14)
			{
				throw new EngineException(593, "Invalid TransactionType.");
			}
			transactionType = value;
			return 0;
		}
		public int SetTransactionTime(string value)
		{
			// An empty value is accepted and stored as empty. Otherwise the value must pass the D
			// length test of 6 and Formatter.Z before each two-character part is range-checked.
			if (base.D(value) == 0)
			{
				return transactionTime.g("");
			}
			if (base.D(value) != 6)
			{
				throw new EngineException(593, "TransactionTime must be formatted HHMMSS.");
			}
			if (!base.Formatter.Z(value))
			{
				throw new EngineException(593, "Invalid TransactionTime.");
			}
			// The hour part may be 0–24, so "240000" is accepted while "250000" is rejected.
			// Minutes and seconds must each be 0–59.
			int num = W(KeyEncoding.q(value, 0, 2));
			if (num < 0 || num > 24)
			{
				throw new EngineException(593, "Invalid TransactionTime.");
			}
			num = W(KeyEncoding.q(value, 2, 4));
			if (num < 0 || num > 59)
			{
				throw new EngineException(593, "Invalid TransactionTime.");
			}
			num = W(KeyEncoding.q(value, 4, 6));
			if (num < 0 || num > 59)
			{
				throw new EngineException(593, "Invalid TransactionTime.");
			}
			return transactionTime.g(value);
		}
		public int SetTransactionDate(string value)
		{
			if (base.D(value) == 0)
			{
				return transactionDate.g("");
			}
			if (base.D(value) != 6)
			{
				throw new EngineException(593, "TransactionDate must be formatted MMDDYY.");
			}
			if (!base.Formatter.Z(value))
			{
				throw new EngineException(593, "Invalid TransactionDate.");
			}
			// The month must be 1–12 and the day 1–31, with no check of the day against the month.
			// "023199" is therefore accepted, while "130199" and "010099" are rejected.
			int num = W(KeyEncoding.q(value, 0, 2));
			if (num < 1 || num > 12)
			{
				throw new EngineException(593, "Invalid TransactionDate.");
			}
			num = W(KeyEncoding.q(value, 2, 4));
			if (num < 1 || num > 31)
			{
				throw new EngineException(593, "Invalid TransactionDate.");
			}
			num = W(KeyEncoding.q(value, 4, 6));
			if (num < 0 || num > 99)
			{
				throw new EngineException(593, "Invalid TransactionDate.");
			}
			return transactionDate.g(value);
		}
		public int SetDccIndicator(string value)
		{
			// An empty value goes through q() instead of Formatter.B. A non-empty value must have
			// W of 1 to 4 or EngineException 593 is thrown. For example, "0" and "5" fail, while
			// "1" passes.
			if (base.D(value) == 0)
			{
				return dccIndicator.q();
			}
			if (W(value) <= 0 || W(value) > 4)
			{
				throw new EngineException(593, "Invalid DCCIndicator value specified.");
			}
			return base.Formatter.B(dccIndicator, value, 1, 2);
		}
		public int SetDccConversionRate(string value)
		{
			return base.Formatter.B(dccConversionRate, value, 13, 2);
		}
		public int SetDccTimeZone(string value)
		{
			// A scratch buffer is used only for the sign test. A non-empty value that fails both
			// the e("-") and the e("+") tests throws 593, and empty values pass straight to
			// Formatter.B.
			TextBuffer buffer = new TextBuffer();
			buffer.g(value);
			if (buffer.v() > 0 && !buffer.e("-") && !buffer.e("+"))
			{
				throw new EngineException(593, "Invalid DCCTimeZone value specified.  Value must start with '-' or '+'.");
			}
			return base.Formatter.B(dccTimeZone, value, 3, 0);
		}
		public int SetDccUsAmount(string value)
		{
			return base.Formatter.B(dccUsAmount, value, 12, 2);
		}
		public int SetArrivalDate(string value)
		{
			return base.Formatter.B(ArrivalDate, value, 6, 2);
		}
		public int SetCardholderName(string value)
		{
			return base.Formatter.B(CardholderName, value, 26, 0);
		}
		public int SetDepartureDate(string value)
		{
			return base.Formatter.B(DepartureDate, value, 6, 2);
		}
		public int SetExtraCharges(string value)
		{
			return base.Formatter.B(ExtraCharges, value, 6, 2);
		}
		public int SetInvoiceNumber(string value)
		{
			return base.Formatter.B(InvoiceNumber, value, 12, 1);
		}
		public int SetNoShow(bool value)
		{
			NoShow = value;
			return 0;
		}
		public int SetPrestigiousIndicator(int value)
		{
			if (value < 0 || value >= 4)
			{
				throw new EngineException(593, "Invalid PrestigiousIndicator value specified.");
			}
			PrestigiousIndicator = value;
			return 0;
		}
		public int SetProgramIndicator(int value)
		{
			// Program indicator must be 1–6, so 0 is rejected. InitializeDefaults uses 1 for that
			// reason.
			if (value < 1 || value > 6)
			{
				throw new EngineException(593, "Invalid ProgramIndicator value specified.");
			}
			ProgramIndicator = value;
			return 0;
		}
		public int SetReferenceNumber(string value)
		{
			return base.Formatter.B(ReferenceNumber, value, 9, 1);
		}
		public int SetRoomNumber(string value)
		{
			return base.Formatter.B(RoomNumber, value, 6, 1);
		}
		public int SetRoomRate(string value)
		{
			return base.Formatter.B(RoomRate, value, 9, 2);
		}
		public int SetStayDuration(int value)
		{
			// Stay duration must be 1–99. A parsed lodging aggregate with StayDuration 0 therefore
			// fails inside ParseDetailAggregate and surfaces as error 592.
			if (value < 1 || value > 99)
			{
				throw new EngineException(593, "StayDuration must be a value 1-99.");
			}
			StayDuration = value;
			return 0;
		}
		public int SetTransArmorMode(int value)
		{
			return TransArmor.O(value);
		}
		public int SetTransArmorToken(string value)
		{
			return TransArmor.r(value);
		}
		public int SetTransArmorProviderId(string value)
		{
			return TransArmor.t(value);
		}
		/// <summary>
		/// Sets every field to its starting value and always returns 0. Numeric defaults are the
		/// lowest values their setters accept: month 1, year 2000 (stored as 0), program indicator
		/// 1 and stay duration 1. ServiceIndicator starts as "001" rather than empty.
		/// </summary>
		public int InitializeDefaults()
		{
			SetServiceIndicator("001");
			SetCardNumber("");
			SetCurrencyCode("");
			SetAuthorizedAmount("");
			SetPurchaseIdentifier("");
			SetResponseAci("");
			SetResponseApprovalCode("");
			SetResponseAvs("");
			SetSettlementAmount("");
			SetTransactionDate("");
			SetTransactionId("");
			SetValidationCode("");
			SetEci("");
			SetGratuity("");
			SetTotalAuthorizedAmount("");
			SetAdditionalData("");
			SetIndustryType(0);
			SetDirectMarketingType(0);
			SetInstallmentCount(0);
			SetInstallmentNumber(0);
			SetCardExpMonth(1);
			SetCardExpYear(2000);
			SetTicketNumber("");
			SetProductCode("");
			SetTransactionTime("");
			SetTransactionType(0);
			SetCardLevelResults("");
			SetPosData("");
			// Debit KSN is reset here even though ParseDetailAggregate never reads it. CashBack
			// and DebitReceipt get no reset in this method.
			SetDebitKsn("");
			// The DCC and lodging buffers are handled with q() directly, so SetDccIndicator and
			// SetDccTimeZone validation is not run. ExtraCharges is the only one given a value,
			// "0", through g.
			dccIndicator.q();
			dccConversionRate.q();
			dccTimeZone.q();
			dccUsAmount.q();
			ArrivalDate.q();
			CardholderName.q();
			DepartureDate.q();
			ExtraCharges.g("0");
			InvoiceNumber.q();
			NoShow = false;
			PrestigiousIndicator = 0;
			ProgramIndicator = 1;
			ReferenceNumber.q();
			RoomNumber.q();
			RoomRate.q();
			RoomTax.q();
			StayDuration = 1;
			TransArmor.c();
			return 0;
		}
		/// <summary>
		/// Loads this object from an FDMSDetailAggregate XML string and returns 0. Fields are
		/// filled in place, and a field whose element is not read keeps its previous value. Any
		/// EngineException thrown in between, including a range error from a setter, is replaced by
		/// error 592.
		/// </summary>
		public int ParseDetailAggregate(string aggregate)
		{
			XmlDocumentReader reader = new XmlDocumentReader(this, new object());
			TextBuffer value = new TextBuffer();
			XmlFieldReader fields = new XmlFieldReader();
			try
			{
				reader.p(true);
				reader.g(aggregate);
				// These elements go straight into their buffers through fields.l, so none of the
				// setter checks apply. A TransactionTime of "999999" is stored unvalidated, for
				// example.
				fields.l(reader, "/FDMSDetailAggregate/CardNumber", cardNumber);
				fields.l(reader, "/FDMSDetailAggregate/AuthorizedAmount", authorizedAmount);
				fields.l(reader, "/FDMSDetailAggregate/ProductCode", productCode);
				fields.l(reader, "/FDMSDetailAggregate/PurchaseIdentifier", purchaseIdentifier);
				fields.l(reader, "/FDMSDetailAggregate/ResponseACI", responseAci);
				fields.l(reader, "/FDMSDetailAggregate/ResponseApprovalCode", responseApprovalCode);
				fields.l(reader, "/FDMSDetailAggregate/ResponseAVS", responseAvs);
				fields.l(reader, "/FDMSDetailAggregate/SettlementAmount", settlementAmount);
				fields.l(reader, "/FDMSDetailAggregate/TicketNumber", ticketNumber);
				fields.l(reader, "/FDMSDetailAggregate/TransactionDate", transactionDate);
				fields.l(reader, "/FDMSDetailAggregate/TransactionId", transactionId);
				fields.l(reader, "/FDMSDetailAggregate/TransactionTime", transactionTime);
				fields.l(reader, "/FDMSDetailAggregate/ValidationCode", validationCode);
				fields.l(reader, "/FDMSDetailAggregate/ECI", eci);
				fields.l(reader, "/FDMSDetailAggregate/Gratuity", gratuity);
				fields.l(reader, "/FDMSDetailAggregate/TotalAuthorizedAmount", totalAuthorizedAmount);
				// CardLevelResults and POSData are assigned with g from fields.B, while MSDI goes
				// through SetMsdi so that an empty element becomes a single space.
				cardLevelResults.g(fields.B(reader, "/FDMSDetailAggregate/CardLevelResults"));
				posData.g(fields.B(reader, "/FDMSDetailAggregate/POSData"));
				SetMsdi(fields.B(reader, "/FDMSDetailAggregate/MSDI"));
				// A CardLevelResults element that is present but has v() of 0 is stored as two
				// spaces. WriteDetailAggregate, WriteVisaRecord and WriteAllRecords all test v() >
				// 0 on this buffer.
				if (reader.bI("/FDMSDetailAggregate/CardLevelResults") && cardLevelResults.v() == 0)
				{
					cardLevelResults.g("  ");
				}
				// CurrencyCode is read only when the element exists. Otherwise q() is applied, and
				// WriteAuthorizationRecord decides its extended bitmap and trailing currency field
				// from currencyCode.v().
				if (reader.bI("/FDMSDetailAggregate/CurrencyCode"))
				{
					fields.l(reader, "/FDMSDetailAggregate/CurrencyCode", currencyCode);
				}
				else
				{
					currencyCode.q();
				}
				// Numeric elements share the scratch buffer value and pass through the setters.
				// Out-of-range input, such as a TransactionType of 14, a CardExpMonth of 13 or an
				// IndustryType of 7, throws 593, which the catch below turns into 592.
				fields.l(reader, "/FDMSDetailAggregate/TransactionType", value);
				SetTransactionType(value.h());
				fields.l(reader, "/FDMSDetailAggregate/InstallmentCount", value);
				SetInstallmentCount(value.h());
				fields.l(reader, "/FDMSDetailAggregate/InstallmentNumber", value);
				SetInstallmentNumber(value.h());
				fields.l(reader, "/FDMSDetailAggregate/IndustryType", value);
				SetIndustryType(value.h());
				fields.l(reader, "/FDMSDetailAggregate/DirectMarketingType", value);
				SetDirectMarketingType(value.h());
				fields.l(reader, "/FDMSDetailAggregate/CardExpMonth", value);
				SetCardExpMonth(value.h());
				fields.l(reader, "/FDMSDetailAggregate/CardExpYear", value);
				SetCardExpYear(value.h());
				fields.l(reader, "/FDMSDetailAggregate/CardEntryDataSource", value);
				SetCardEntryDataSource(value.h());
				// The TransArmor fields are read only when TransArmorMode is present. Otherwise
				// mode 0 and empty token and provider id are set, so UsesTransArmor returns false
				// afterwards.
				if (reader.bI("/FDMSDetailAggregate/TransArmorMode"))
				{
					fields.l(reader, "/FDMSDetailAggregate/TransArmorMode", value);
					SetTransArmorMode(value.h());
					fields.l(reader, "/FDMSDetailAggregate/TransArmorToken", value);
					SetTransArmorToken(value.S());
					fields.l(reader, "/FDMSDetailAggregate/TransArmorProviderId", value);
					SetTransArmorProviderId(value.S());
				}
				else
				{
					SetTransArmorMode(0);
					SetTransArmorToken("");
					SetTransArmorProviderId("");
				}
				cashBack.g(fields.B(reader, "/FDMSDetailAggregate/CashBack"));
				debitReceipt.g(fields.B(reader, "/FDMSDetailAggregate/DebitReceipt"));
				// The presence of DCCIndicator gates all four DCC elements. None of them pass
				// through SetDccIndicator or SetDccTimeZone, so their value checks are skipped
				// here.
				if (reader.bI("/FDMSDetailAggregate/DCCIndicator"))
				{
					fields.l(reader, "/FDMSDetailAggregate/DCCIndicator", dccIndicator);
					fields.l(reader, "/FDMSDetailAggregate/DCCConversionRate", dccConversionRate);
					fields.l(reader, "/FDMSDetailAggregate/DCCTimeZone", dccTimeZone);
					fields.l(reader, "/FDMSDetailAggregate/DCCUSAmount", dccUsAmount);
				}
				else
				{
					dccIndicator.q();
					dccConversionRate.q();
					dccTimeZone.q();
					dccUsAmount.q();
				}
				// Lodging elements are read only for industry type 5, matching the test in
				// WriteDetailAggregate. The type must already be set by SetIndustryType above,
				// which is why this block comes after it.
				if (GetIndustryType() == 5)
				{
					fields.l(reader, "/FDMSDetailAggregate/ArrivalDate", ArrivalDate);
					fields.l(reader, "/FDMSDetailAggregate/CardholderName", CardholderName);
					fields.l(reader, "/FDMSDetailAggregate/DepartureDate", DepartureDate);
					fields.l(reader, "/FDMSDetailAggregate/ExtraCharges", ExtraCharges);
					fields.l(reader, "/FDMSDetailAggregate/InvoiceNumber", InvoiceNumber);
					fields.l(reader, "/FDMSDetailAggregate/ReferenceNumber", ReferenceNumber);
					fields.l(reader, "/FDMSDetailAggregate/RoomNumber", RoomNumber);
					fields.l(reader, "/FDMSDetailAggregate/RoomRate", RoomRate);
					fields.l(reader, "/FDMSDetailAggregate/RoomTax", RoomTax);
					fields.l(reader, "/FDMSDetailAggregate/PrestigiousIndicator", value);
					SetPrestigiousIndicator(value.h());
					fields.l(reader, "/FDMSDetailAggregate/ProgramIndicator", value);
					SetProgramIndicator(value.h());
					fields.l(reader, "/FDMSDetailAggregate/StayDuration", value);
					SetStayDuration(value.h());
					fields.l(reader, "/FDMSDetailAggregate/NoShow", value);
					SetNoShow(value.l("True"));
				}
			}
			catch (EngineException)
			{
				// The original error number and message are not carried into the new exception.
				// Any 593 from a setter therefore reaches the caller as 592.
				throw new EngineException(592, "Error parsing detail aggregate. Aggregate is empty or missing elements.");
			}
			return 0;
		}
		/// <summary>
		/// Appends the FDMSDetailAggregate XML for this object to output and returns 0. Most
		/// elements are written every time. CardLevelResults, POSData, the DCC group and the
		/// lodging group are written only under the same kinds of conditions that
		/// ParseDetailAggregate uses to read them back.
		/// </summary>
		public int WriteDetailAggregate(TextBuffer output)
		{
			base.Formatter.O(true);
			output.g("<FDMSDetailAggregate>");
			base.Formatter.h(output, "CardEntryDataSource", GetCardEntryDataSource());
			base.Formatter.p(output, "AuthorizedAmount", GetAuthorizedAmount());
			base.Formatter.h(output, "CardExpMonth", GetCardExpMonth());
			base.Formatter.h(output, "CardExpYear", GetCardExpYear());
			base.Formatter.p(output, "CardNumber", GetCardNumber());
			base.Formatter.h(output, "DirectMarketingType", GetDirectMarketingType());
			base.Formatter.p(output, "ECI", GetEci());
			base.Formatter.p(output, "Gratuity", GetGratuity());
			base.Formatter.h(output, "IndustryType", GetIndustryType());
			base.Formatter.h(output, "InstallmentCount", GetInstallmentCount());
			base.Formatter.h(output, "InstallmentNumber", GetInstallmentNumber());
			base.Formatter.p(output, "ProductCode", GetProductCode());
			base.Formatter.p(output, "PurchaseIdentifier", GetPurchaseIdentifier());
			base.Formatter.p(output, "ResponseACI", GetResponseAci());
			base.Formatter.p(output, "ResponseApprovalCode", GetResponseApprovalCode());
			base.Formatter.p(output, "ResponseAVS", GetResponseAvs());
			base.Formatter.p(output, "SettlementAmount", GetSettlementAmount());
			base.Formatter.p(output, "TicketNumber", GetTicketNumber());
			base.Formatter.p(output, "TotalAuthorizedAmount", GetTotalAuthorizedAmount());
			base.Formatter.p(output, "TransactionDate", GetTransactionDate());
			base.Formatter.p(output, "TransactionId", GetTransactionId());
			base.Formatter.p(output, "TransactionTime", GetTransactionTime());
			base.Formatter.h(output, "TransactionType", GetTransactionType());
			base.Formatter.h(output, "TransArmorMode", GetTransArmorMode());
			base.Formatter.p(output, "TransArmorToken", GetTransArmorToken());
			base.Formatter.p(output, "TransArmorProviderId", GetTransArmorProviderId());
			base.Formatter.p(output, "ValidationCode", GetValidationCode());
			base.Formatter.p(output, "MSDI", GetMsdi());
			base.Formatter.p(output, "CashBack", GetCashBack());
			base.Formatter.p(output, "DebitReceipt", GetDebitReceipt());
			base.Formatter.p(output, "DebitKSN", GetDebitKsn());
			// The two-space value that ParseDetailAggregate stores for an empty element passes
			// this v() > 0 test, so the element is written again on output.
			if (cardLevelResults.v() > 0)
			{
				base.Formatter.p(output, "CardLevelResults", GetCardLevelResults());
			}
			if (posData.v() > 0)
			{
				base.Formatter.p(output, "POSData", GetPosData());
			}
			base.Formatter.p(output, "CurrencyCode", GetCurrencyCode());
			// The DCC elements are written when D(GetDccIndicator()) is above zero, whereas
			// parsing checks only whether the DCCIndicator element is present.
			if (base.D(GetDccIndicator()) > 0)
			{
				base.Formatter.p(output, "DCCIndicator", GetDccIndicator());
				base.Formatter.p(output, "DCCConversionRate", GetDccConversionRate());
				base.Formatter.p(output, "DCCTimeZone", GetDccTimeZone());
				base.Formatter.p(output, "DCCUSAmount", GetDccUsAmount());
			}
			if (GetIndustryType() == 5)
			{
				base.Formatter.p(output, "ArrivalDate", GetArrivalDate());
				base.Formatter.p(output, "CardholderName", GetCardholderName());
				base.Formatter.p(output, "DepartureDate", GetDepartureDate());
				base.Formatter.p(output, "ExtraCharges", GetExtraCharges());
				base.Formatter.p(output, "InvoiceNumber", GetInvoiceNumber());
				// NoShow is written as "True" or "False", and parsing tests it with l("True").
				base.Formatter.p(output, "NoShow", GetNoShow() ? "True" : "False");
				base.Formatter.h(output, "PrestigiousIndicator", GetPrestigiousIndicator());
				base.Formatter.h(output, "ProgramIndicator", GetProgramIndicator());
				base.Formatter.p(output, "ReferenceNumber", GetReferenceNumber());
				base.Formatter.p(output, "RoomNumber", GetRoomNumber());
				base.Formatter.p(output, "RoomRate", GetRoomRate());
				base.Formatter.p(output, "RoomTax", GetRoomTax());
				base.Formatter.h(output, "StayDuration", GetStayDuration());
			}
			output.f("</FDMSDetailAggregate>");
			return 0;
		}
		/// <summary>
		/// Appends the non-DCC "G.96" settlement record tagged "001" and always returns 0. The
		/// return value of records.h is not checked. additionalRecords is the count prepared by
		/// WriteAllRecords.
		/// </summary>
		private int WriteSettlementRecord(FieldList records, int sequence, int additionalRecords)
		{
			int num = 0;
			// This test and the one in WriteDccSettlementRecord are the same dccIndicator.c("1")
			// check in opposite directions, so each call of WriteAllRecords appends exactly one of
			// the two settlement records.
			if (dccIndicator.c("1"))
			{
				return 0;
			}
			char cashBackIndicator = '0';
			string cashBackAmount = "00000";
			RecordWriter2 debitData = new RecordWriter2();
			debitData.h("      ");
			// Enhanced types (5–11) replace the cash back indicator '0' and the amount "00000"
			// with '9' and the cashBack buffer. debitData, which otherwise stays the six-space
			// string, gets y() and the debit receipt passed with 6.
			if (IsEnhancedIndustry())
			{
				cashBackIndicator = '9';
				cashBackAmount = cashBack.S();
				debitData.y();
				base.Formatter.a(debitData, debitReceipt.S(), 6);
			}
			TextBuffer amount = new TextBuffer();
			amount.g(GetSettlementAmount());
			// The settlement amount is copied into a scratch buffer before the tm/tU loop, so the
			// stored settlementAmount itself is not altered.
			while (amount.tm(0) == '0')
			{
				amount.tU(1);
			}
			// After the loop, an amount with v() above 8 throws 593, which fits the 99999999 limit
			// in the message, although SetSettlementAmount passes 12.
			if (amount.v() > 8)
			{
				throw new EngineException(593, "Settlement amount cannot be more than 99999999 when settling in enhanced mode.");
			}
			RecordWriter2 record = new RecordWriter2();
			record.r("G.96");
			record.r("001");
			record.f(GetTransactionCode());
			record.f(GetTransactionQualifier());
			base.Formatter.L(record, amount, 8);
			// When UsesTransArmor is true, a single space goes in the card number position instead
			// of the card number.
			base.Formatter.Y(record, UsesTransArmor() ? " " : GetCardNumber(), 19);
			// A card-present entry source writes the month and then the year. Any other source
			// writes the year and then the month.
			if (CardData2.IsCardPresentSource(GetCardEntryDataSource()))
			{
				base.Formatter.O(record, GetCardExpMonth(), 2);
				base.Formatter.O(record, GetCardExpYear(), 2);
			}
			else
			{
				base.Formatter.O(record, GetCardExpYear(), 2);
				base.Formatter.O(record, GetCardExpMonth(), 2);
			}
			base.Formatter.Y(record, GetTransactionDate(), 6);
			base.Formatter.Y(record, GetTransactionTime(), 6);
			base.Formatter.Y(record, GetProductCode(), 25);
			// When responseApprovalCode matches the e("AP") or e("AL") test, tV(2) is written in
			// place of the whole code, using the same argument 8.
			if (responseApprovalCode.e("AP") || responseApprovalCode.e("AL"))
			{
				base.Formatter.Y(record, responseApprovalCode.tV(2), 8);
			}
			else
			{
				base.Formatter.Y(record, GetResponseApprovalCode(), 8);
			}
			base.Formatter.O(record, sequence, 4);
			base.Formatter.Y(record, GetTicketNumber(), 10);
			// "91" marks industry type 5 and "00" marks all others.
			record.r((GetIndustryType() == 5) ? "91" : "00");
			record.f(cashBackIndicator);
			base.Formatter.a(record, cashBackAmount, 5);
			record.r(debitData.c());
			// With TransArmor mode 0, a non-empty DCC indicator and a transaction type other than
			// 0 or 3, the count is forced to 0. This matches WriteDccRecord, which skips those
			// types, although the count from WriteAllRecords may still include other records.
			if (GetTransArmorMode() == 0 && GetTransactionType() != 0 && GetTransactionType() != 3 && base.D(GetDccIndicator()) > 0)
			{
				additionalRecords = 0;
			}
			base.Formatter.O(record, additionalRecords, 2);
			// The record ends with 'Y' for a card-present entry source and 'N' otherwise. In
			// WriteDccSettlementRecord, the same flag comes straight after the expiry instead.
			record.f(CardData2.IsCardPresentSource(GetCardEntryDataSource()) ? 'Y' : 'N');
			records.h(record.c(), record.J());
			return num;
		}
		/// <summary>
		/// Builds the "DR1" settlement record, which is used only when the DCC indicator passes the
		/// c("1") test. It has the same layout as WriteSettlementRecord apart from a 12 amount
		/// argument, a currency code after the card number and the Y/N flag moved after the expiry.
		/// </summary>
		private int WriteDccSettlementRecord(FieldList records, int sequence, int additionalRecords)
		{
			int num = 0;
			if (!dccIndicator.c("1"))
			{
				return 0;
			}
			char cashBackIndicator = '0';
			string cashBackAmount = "00000";
			RecordWriter2 debitData = new RecordWriter2();
			debitData.h("      ");
			if (IsEnhancedIndustry())
			{
				cashBackIndicator = '9';
				cashBackAmount = cashBack.S();
				debitData.y();
				base.Formatter.a(debitData, debitReceipt.S(), 6);
			}
			TextBuffer amount = new TextBuffer();
			amount.g(GetSettlementAmount());
			while (amount.tm(0) == '0')
			{
				amount.tU(1);
			}
			// The limit here is 12, matching the 999999999999 in the message, instead of the 8
			// used in WriteSettlementRecord.
			if (amount.v() > 12)
			{
				throw new EngineException(593, "Settlement amount cannot be more than 999999999999 when settling in enhanced mode.");
			}
			RecordWriter2 record = new RecordWriter2();
			record.r("G.96");
			record.r("DR1");
			record.f(GetTransactionCode());
			record.f(GetTransactionQualifier());
			base.Formatter.L(record, amount, 12);
			base.Formatter.Y(record, UsesTransArmor() ? " " : GetCardNumber(), 19);
			base.Formatter.a(record, GetCurrencyCode(), 3);
			if (CardData2.IsCardPresentSource(GetCardEntryDataSource()))
			{
				base.Formatter.O(record, GetCardExpMonth(), 2);
				base.Formatter.O(record, GetCardExpYear(), 2);
				record.r("Y");
			}
			else
			{
				base.Formatter.O(record, GetCardExpYear(), 2);
				base.Formatter.O(record, GetCardExpMonth(), 2);
				record.r("N");
			}
			base.Formatter.Y(record, GetTransactionDate(), 6);
			base.Formatter.Y(record, GetTransactionTime(), 6);
			base.Formatter.Y(record, GetProductCode(), 25);
			if (responseApprovalCode.e("AP") || responseApprovalCode.e("AL"))
			{
				base.Formatter.Y(record, responseApprovalCode.tV(2), 8);
			}
			else
			{
				base.Formatter.Y(record, GetResponseApprovalCode(), 8);
			}
			base.Formatter.O(record, sequence, 4);
			base.Formatter.Y(record, GetTicketNumber(), 10);
			record.r((GetIndustryType() == 5) ? "91" : "00");
			record.f(cashBackIndicator);
			base.Formatter.a(record, cashBackAmount, 5);
			record.r(debitData.c());
			if (GetTransArmorMode() == 0 && GetTransactionType() != 0 && GetTransactionType() != 3 && base.D(GetDccIndicator()) > 0)
			{
				additionalRecords = 0;
			}
			base.Formatter.O(record, additionalRecords, 2);
			records.h(record.c(), record.J());
			return num;
		}
		/// <summary>
		/// C01 is written only for transaction type 0 and card brands 1, 7 or 2. The
		/// IsEnhancedIndustry test can never be true once the type is 0, because only types 5–11
		/// are enhanced.
		/// </summary>
		private int WriteC01Record(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (GetCardBrand() != 1 && GetCardBrand() != 7 && GetCardBrand() != 2)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("C01");
			base.Formatter.O(record, sequence, 4);
			base.Formatter.Y(record, GetResponseAci(), 1);
			base.Formatter.Y(record, GetTransactionId(), 15);
			base.Formatter.Y(record, GetValidationCode(), 4);
			base.Formatter.Y(record, GetMsdi(), 1);
			byte indicator;
			// The indicator byte depends first on the industry type and then on a second field.
			// Industry 4 uses 71 for direct marketing type 0 and 55 otherwise. Industry 5 uses 51
			// when responseAci matches c("P") or c("p") and 52 otherwise. Every other industry
			// uses 65.
			if (GetIndustryType() == 4)
			{
				if (GetDirectMarketingType() == 0)
				{
					indicator = 71;
				}
				else
				{
					indicator = 55;
				}
			}
			else if (GetIndustryType() == 5)
			{
				if (responseAci.c("P") || responseAci.c("p"))
				{
					indicator = 51;
				}
				else
				{
					indicator = 52;
				}
			}
			else
			{
				indicator = 65;
			}
			record.Z(indicator);
			base.Formatter.a(record, GetAuthorizedAmount(), 12);
			base.Formatter.a(record, GetTotalAuthorizedAmount(), 12);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// D01 requires industry type 4 and transaction type 0. It carries the same field sequence
		/// as the S036 block in WriteAuthorizationRecord, including the fixed '1' and 'Y'.
		/// </summary>
		private int WriteD01Record(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetIndustryType() != 4)
			{
				return 0;
			}
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("D01");
			base.Formatter.O(record, sequence, 4);
			base.Formatter.Y(record, GetEci(), 1);
			base.Formatter.a(record, GetAdditionalData(), 10);
			base.Formatter.Y(record, GetPurchaseIdentifier(), 15);
			base.Formatter.Y(record, GetResponseAvs(), 1);
			record.f('1');
			base.Formatter.O(record, GetInstallmentCount(), 2);
			base.Formatter.O(record, GetInstallmentNumber(), 2);
			record.f('Y');
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// AT1 adds one more condition to those of D01: direct marketing type 0. WriteAllRecords
		/// counts it only under that nested test.
		/// </summary>
		private int WriteAt1Record(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetIndustryType() != 4)
			{
				return 0;
			}
			if (GetDirectMarketingType() != 0)
			{
				return 0;
			}
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("AT1");
			base.Formatter.O(record, sequence, 4);
			record.f('0');
			base.Formatter.Y(record, GetEci(), 1);
			record.f('0');
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// LOD requires industry 5 and transaction type 0 or 1, and it is skipped for brands 4, 6
		/// and 5. These are the same tests WriteAllRecords uses to count it, in both of its
		/// branches.
		/// </summary>
		private int WriteLodgingRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetIndustryType() != 5)
			{
				return 0;
			}
			if (GetCardBrand() == 4 || GetCardBrand() == 6 || GetCardBrand() == 5)
			{
				return 0;
			}
			if (GetTransactionType() != 0 && GetTransactionType() != 1)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("LOD");
			base.Formatter.O(record, sequence, 4);
			// Each sub-field is a two-digit tag from "01" to "11" followed by its value. A Z(27)
			// byte comes between sub-fields, but not after "11".
			record.r("01");
			base.Formatter.L(record, InvoiceNumber.S(), 12, ' ', 1);
			record.Z(27);
			record.r("02");
			base.Formatter.L(record, ReferenceNumber.S(), 9, ' ', 1);
			record.Z(27);
			record.r("03");
			base.Formatter.L(record, RoomNumber.S(), 6, ' ', 1);
			record.Z(27);
			record.r("04");
			base.Formatter.L(record, RoomRate.S(), 4, '0', 2);
			record.Z(27);
			record.r("05");
			base.Formatter.L(record, ArrivalDate.S(), 4, '0', 2);
			record.Z(27);
			record.r("06");
			base.Formatter.L(record, DepartureDate.S(), 4, '0', 2);
			record.Z(27);
			record.r("07");
			base.Formatter.O(record, StayDuration, 2);
			record.Z(27);
			record.r("08");
			base.Formatter.L(record, GetCardholderName(), 26, ' ', 1);
			record.Z(27);
			record.r("09");
			// Only brand 3 carries the program indicator in sub-field "09". Other brands get
			// v(record, ' ').
			if (GetCardBrand() == 3)
			{
				base.Formatter.O(record, ProgramIndicator, 1);
			}
			else
			{
				base.Formatter.v(record, ' ');
			}
			record.Z(27);
			// Brands 1 and 7 send the real extra charges and the NoShow flag (1 or 0). All other
			// brands send an empty charge passed with '0' and a flag of 0.
			if (GetCardBrand() == 1 || GetCardBrand() == 7)
			{
				record.r("10");
				base.Formatter.L(record, ExtraCharges, 6, ' ', 1);
				record.Z(27);
				record.r("11");
				base.Formatter.O(record, NoShow ? 1 : 0, 1);
			}
			else
			{
				record.r("10");
				base.Formatter.L(record, "", 6, '0', 1);
				record.Z(27);
				record.r("11");
				base.Formatter.O(record, 0, 1);
			}
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// ML1 follows the same industry and type rules as LOD but only for brand 2, so a brand 2
		/// lodging transaction produces both records. WriteAllRecords counts two in that case.
		/// </summary>
		private int WriteMl1Record(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetIndustryType() != 5)
			{
				return 0;
			}
			if (GetCardBrand() != 2)
			{
				return 0;
			}
			if (GetTransactionType() != 0 && GetTransactionType() != 1)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("ML1");
			base.Formatter.O(record, sequence, 4);
			record.r("1");
			base.Formatter.L(record, ArrivalDate.S(), 6, '0', 2);
			base.Formatter.L(record, DepartureDate.S(), 6, '0', 2);
			base.Formatter.L(record, InvoiceNumber.S(), 10, ' ', 1);
			base.Formatter.L(record, RoomRate.S(), 9, '0', 2);
			base.Formatter.L(record, RoomTax.S(), 7, '0', 2);
			base.Formatter.O(record, StayDuration, 4);
			base.Formatter.L(record, GetAdditionalData(), 10, ' ', 1);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// The Visa-tagged "0VI" record requires brand 1, transaction type 0 and cardLevelResults
		/// with v() above 0. A parsed present-but-empty element, stored as two spaces, satisfies
		/// the last test.
		/// </summary>
		private int WriteVisaRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetCardBrand() != 1)
			{
				return 0;
			}
			if (cardLevelResults.v() == 0)
			{
				return 0;
			}
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("0VI");
			base.Formatter.O(record, sequence, 4);
			record.r("CR");
			base.Formatter.Y(record, GetCardLevelResults(), 2);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// AMX requires brand 3 and transaction type 0. It writes the transaction id under tag "01"
		/// and the POS data under tag "02", with a Z(27) byte between them.
		/// </summary>
		private int WriteAmexRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetCardBrand() != 3)
			{
				return 0;
			}
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("AMX");
			base.Formatter.O(record, sequence, 4);
			record.r("01");
			base.Formatter.Y(record, GetTransactionId(), 15);
			record.Z(27);
			record.r("02");
			base.Formatter.Y(record, GetPosData(), 12);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// "0DS" covers brands 4, 6, 5 and 9. Brand 9 appears here but is not among the brands that
		/// LOD and ML1 exclude.
		/// </summary>
		private int WriteDiscoverRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (GetCardBrand() != 4 && GetCardBrand() != 6 && GetCardBrand() != 5 && GetCardBrand() != 9)
			{
				return 0;
			}
			if (GetTransactionType() != 0)
			{
				return 0;
			}
			if (IsEnhancedIndustry())
			{
				return 0;
			}
			record.r("G.96");
			record.r("0DS");
			base.Formatter.O(record, sequence, 4);
			record.r("10");
			base.Formatter.Y(record, GetTransactionId(), 15);
			return records.h(record.c(), record.J());
		}
		private int WriteDccRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			// The DCC record needs a non-empty indicator, TransArmor in use or brand 1 or 2, and
			// transaction type 0 or 3. In WriteAuthorizationRecord, includeDcc instead requires a
			// brand other than 1 and 2.
			if (base.D(GetDccIndicator()) == 0)
			{
				return 0;
			}
			if (!UsesTransArmor() && GetCardBrand() != 1 && GetCardBrand() != 2)
			{
				return 0;
			}
			if (GetTransactionType() != 0 && GetTransactionType() != 3)
			{
				return 0;
			}
			record.r("G.96");
			record.r("DCC");
			base.Formatter.O(record, sequence, 4);
			base.Formatter.Y(record, GetDccIndicator(), 1);
			// Only an indicator that matches c("1") sends the time zone, rate and US amount. Other
			// indicators send empty values with the same arguments 3, 13 and 12.
			base.Formatter.Y(record, dccIndicator.c("1") ? GetDccTimeZone() : "", 3);
			base.Formatter.a(record, dccIndicator.c("1") ? GetDccConversionRate() : "", 13);
			base.Formatter.a(record, dccIndicator.c("1") ? GetDccUsAmount() : "", 12);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// Appends a "G.96" record whose body comes from TransArmor.y with true.
		/// WriteAuthorizationRecord and WriteB95Record pass false instead.
		/// </summary>
		private int WriteTransArmorRecord(FieldList records, int sequence)
		{
			RecordWriter2 record = new RecordWriter2();
			if (!UsesTransArmor())
			{
				return 0;
			}
			record.r("G.96");
			TransArmor.y(record, true, sequence);
			return records.h(record.c(), record.J());
		}
		/// <summary>
		/// Appends this transaction's settlement records in a fixed order and returns 0, ignoring
		/// each writer's result. num first counts the optional records the later writers will add,
		/// then adds the caller's additionalRecords, and that total is written into the settlement
		/// record.
		/// </summary>
		public int WriteAllRecords(FieldList records, int sequence, int additionalRecords)
		{
			int num = 0;
			// For transaction type 0, the count adds one each for C01, D01, AT1, LOD, ML1 and one
			// of the brand records "0VI", AMX or "0DS". Example: brand 1, industry 4, direct
			// marketing 0, card level results set and additionalRecords 2 gives C01, D01, AT1 and
			// "0VI", so 4 + 2 = 6.
			if (GetTransactionType() == 0)
			{
				if (GetCardBrand() == 1 || GetCardBrand() == 7 || GetCardBrand() == 2)
				{
					num++;
				}
				if (GetIndustryType() == 4)
				{
					num++;
					if (GetDirectMarketingType() == 0)
					{
						num++;
					}
				}
				if (GetIndustryType() == 5 && GetCardBrand() != 4 && GetCardBrand() != 6 && GetCardBrand() != 5)
				{
					num++;
					if (GetCardBrand() == 2)
					{
						num++;
					}
				}
				if (GetCardBrand() == 1 && cardLevelResults.v() > 0)
				{
					num++;
				}
				else if (GetCardBrand() == 3)
				{
					num++;
				}
				else if (GetCardBrand() == 4 || GetCardBrand() == 6 || GetCardBrand() == 5 || GetCardBrand() == 9)
				{
					num++;
				}
			}
			else if (GetTransactionType() == 1 && GetIndustryType() == 5 && GetCardBrand() != 4 && GetCardBrand() != 6 && GetCardBrand() != 5)
			{
				num++;
				if (GetCardBrand() == 2)
				{
					num++;
				}
			}
			// These two counts mirror the guards of WriteDccRecord and WriteTransArmorRecord
			// exactly.
			if (base.D(GetDccIndicator()) > 0 && (UsesTransArmor() || GetCardBrand() == 1 || GetCardBrand() == 2) && (GetTransactionType() == 0 || GetTransactionType() == 3))
			{
				num++;
			}
			if (UsesTransArmor())
			{
				num++;
			}
			num += additionalRecords;
			// Only one of the two settlement writers adds a record, and both receive the same
			// total. The optional records follow in the order that matches the count above.
			WriteSettlementRecord(records, sequence, num);
			WriteDccSettlementRecord(records, sequence, num);
			WriteC01Record(records, sequence);
			WriteD01Record(records, sequence);
			WriteAt1Record(records, sequence);
			WriteLodgingRecord(records, sequence);
			WriteMl1Record(records, sequence);
			WriteVisaRecord(records, sequence);
			WriteAmexRecord(records, sequence);
			WriteDiscoverRecord(records, sequence);
			WriteDccRecord(records, sequence);
			WriteTransArmorRecord(records, sequence);
			return 0;
		}
		/// <summary>
		/// Maps the transaction type to the code character. Types 0, 3, 5, 6, 8, 9, 10 and 11 give
		/// '1', types 1 and 7 give '2', and types 2 and 4 give '3'. Types 12 and 13, which
		/// SetTransactionType allows, fall to the default and give a space.
		/// </summary>
		private char GetTransactionCode()
		{
			switch (GetTransactionType())
			{
			case 0:
				return '1';
			case 1:
				return '2';
			case 2:
				return '3';
			case 3:
				return '1';
			case 4:
				return '3';
			case 5:
				return '1';
			case 6:
				return '1';
			case 7:
				return '2';
			case 8:
				return '1';
			case 9:
				return '1';
			case 10:
				return '1';
			case 11:
				return '1';
			default:
				return ' ';
			}
		}
		/// <summary>
		/// Types 3, 4 and 6 give '6'. Types 5 and 7 give '3' when cash back is present with h()
		/// above 0, and '1' otherwise. Type 10 gives 'M' or 'B' by the same cash back test. Types
		/// 8, 9 and 11 give 'F', 'D' and 'C'. Every other type gives '2' for industry 4 and '1'
		/// otherwise.
		/// </summary>
		private char GetTransactionQualifier()
		{
			switch (GetTransactionType())
			{
			case 3:
			case 4:
			case 6:
				return '6';
			case 5:
			case 7:
				if (cashBack.v() > 0 && cashBack.h() > 0)
				{
					return '3';
				}
				return '1';
			case 8:
				return 'F';
			case 9:
				return 'D';
			case 10:
				if (cashBack.v() > 0 && cashBack.h() > 0)
				{
					return 'M';
				}
				return 'B';
			case 11:
				return 'C';
			default:
				if (GetIndustryType() == 4)
				{
					return '2';
				}
				return '1';
			}
		}
		public string GetCashBack()
		{
			return cashBack.S();
		}
		public string GetDebitReceipt()
		{
			return debitReceipt.S();
		}
		public string GetDebitKsn()
		{
			return debitKsn.S();
		}
		/// <summary>
		/// Cash back and debit receipt are only ever set through these setters or by
		/// ParseDetailAggregate. The cash back test used in the qualifier and bitmaps is v() &gt; 0
		/// together with h() &gt; 0.
		/// </summary>
		public int SetCashBack(string value)
		{
			return base.Formatter.B(cashBack, value, 5, 2);
		}
		public int SetDebitReceipt(string value)
		{
			return base.Formatter.B(debitReceipt, value, 6, 2);
		}
		public int SetDebitKsn(string value)
		{
			return base.Formatter.B(debitKsn, value, 20, 0);
		}
		/// <summary>
		/// Writes the "B.95" authorization record for the enhanced types 5–11 that
		/// WriteAuthorizationRecord passes here. All eight bitmap bytes are always written, each
		/// starting at 64 before bits are ORed in, and the method always returns 0.
		/// </summary>
		public int WriteB95Record(RecordWriter2 writer, int sequence)
		{
			byte bitmap1 = 64;
			byte bitmap2 = 64;
			byte bitmap3 = 64;
			byte bitmap4 = 64;
			byte bitmap5 = 64;
			byte bitmap6 = 64;
			byte bitmap7 = 64;
			byte bitmap8 = 64;
			int num = 0;
			// Bitmap1 worked through: card-present with mode 0 and type 5 gives 64|8|4|32|2 = 110.
			// Type 8 leaves out the 4 and gives 106. Not card-present with mode 0 gives 64|16|32|2
			// = 114. Any non-zero TransArmor mode gives 64|32|2 = 98.
			if (CardData2.IsCardPresentSource(GetCardEntryDataSource()) && GetTransArmorMode() == 0)
			{
				bitmap1 |= 8;
				if (GetTransactionType() != 8)
				{
					bitmap1 |= 4;
				}
			}
			else if (GetTransArmorMode() == 0)
			{
				bitmap1 |= 16;
			}
			if (cashBack.v() > 0 && cashBack.h() > 0)
			{
				bitmap5 |= 2;
			}
			if (GetTransArmorMode() != 0)
			{
				bitmap3 |= 8;
			}
			// These bits are set on every call regardless of the fields. Only the card, cash back
			// and TransArmor bits above vary.
			bitmap1 |= 32;
			bitmap1 |= 2;
			bitmap3 |= 4;
			bitmap3 |= 2;
			bitmap4 |= 1;
			bitmap5 |= 16;
			bitmap5 |= 8;
			bitmap5 |= 4;
			num = 0;
			writer.h("B.95");
			writer.Z(28);
			writer.Z(bitmap1);
			writer.Z(bitmap2);
			writer.Z(bitmap3);
			writer.Z(bitmap4);
			writer.Z(bitmap5);
			writer.Z(bitmap6);
			writer.Z(bitmap7);
			writer.Z(bitmap8);
			writer.Z(28);
			writer.f(GetTransactionCode());
			writer.f(GetTransactionQualifier());
			writer.Z(28);
			writer.r(GetSettlementAmount());
			writer.Z(28);
			// With mode 0, the card number is followed by the expiry. A card-present source writes
			// month then year after a separator, except for type 8, which writes no expiry. Any
			// other source writes '=' and then year and month. Any non-zero mode writes none of
			// this and uses the TransArmor block below instead.
			if (GetTransArmorMode() == 0)
			{
				writer.r(GetCardNumber());
				if (CardData2.IsCardPresentSource(GetCardEntryDataSource()))
				{
					if (GetTransactionType() != 8)
					{
						writer.Z(28);
						base.Formatter.O(writer, GetCardExpMonth(), 2);
						base.Formatter.O(writer, GetCardExpYear(), 2);
					}
				}
				else
				{
					writer.f('=');
					base.Formatter.O(writer, GetCardExpYear(), 2);
					base.Formatter.O(writer, GetCardExpMonth(), 2);
				}
				writer.Z(28);
			}
			base.Formatter.a(writer, GetTransactionDate(), 4);
			writer.Z(28);
			if (GetTransArmorMode() != 0)
			{
				TransArmor.y(writer, false, sequence);
				writer.Z(28);
			}
			// The same "AP"/"AL" rule as the settlement records is used, but expressed as tV(2) or
			// tV(0).
			writer.r(responseApprovalCode.tV((responseApprovalCode.e("AP") || responseApprovalCode.e("AL")) ? 2 : 0));
			writer.Z(28);
			// The sequence is passed with 3 here, whereas the settlement records pass it with 4.
			base.Formatter.O(writer, sequence, 3);
			writer.Z(28);
			writer.f('9');
			writer.Z(28);
			// This builds the same date stamp from TransactionDate as the DCC branch of
			// WriteAuthorizationRecord, and TransactionTime follows it.
			TextBuffer yearPart = new TextBuffer();
			TextBuffer dateStamp = new TextBuffer();
			dateStamp.g(GetTransactionDate());
			yearPart.g(GetTransactionDate());
			yearPart.o(0, 4);
			dateStamp.tU(4);
			dateStamp.f(yearPart.S());
			writer.r(dateStamp.S());
			writer.r(GetTransactionTime());
			writer.Z(28);
			base.Formatter.a(writer, GetDebitReceipt(), 6);
			// The cash back field and its leading separator are added only under the same test
			// that set bit 2 in bitmap5, so the bit and the field stay paired.
			if (cashBack.v() > 0 && cashBack.h() > 0)
			{
				writer.Z(28);
				base.Formatter.L(writer, GetCashBack(), 5, ' ', 0);
			}
			return num;
		}
		/// <summary>
		/// Despite its name, this tests only the transaction type, returning true for types 5
		/// through 11 and false for 0–4, 12 and 13.
		/// </summary>
		public bool IsEnhancedIndustry()
		{
			switch (GetTransactionType())
			{
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				return true;
			default:
				return false;
			}
		}
		/// <summary>
		/// Writes the "B.95" authorization record and returns 0, or returns WriteB95Record's result
		/// for types 5–11. Bits set in the bitmaps below are paired with fields written later under
		/// the same tests. Changing a condition on one side without the other would put the bitmap
		/// and the fields out of step.
		/// </summary>
		public int WriteAuthorizationRecord(RecordWriter2 writer, int sequence)
		{
			byte bitmap1 = 98;
			byte bitmap2 = 64;
			byte bitmap3 = 66;
			byte bitmap4 = 64;
			byte bitmap5 = 64;
			byte bitmap6 = 64;
			byte bitmap7 = 64;
			byte bitmap8 = 64;
			bool hasExtendedBitmap = false;
			if (IsEnhancedIndustry())
			{
				return WriteB95Record(writer, sequence);
			}
			writer.h("B.95");
			writer.Z(28);
			// Bitmap3 starts at 66. Type 0 sets it to 78, or to 70 for brands 6, 4 and 5 when the
			// industry is not 4 and the TransArmor mode is 0. Types 1, 2, 12 and 13 OR in 4,
			// giving 70. A later |= 8 for TransArmor or DCC turns 70 into 78 and leaves 78
			// unchanged.
			if (GetTransactionType() == 0)
			{
				bitmap3 = 78;
				if (GetCardBrand() == 6 || GetCardBrand() == 4 || GetCardBrand() == 5)
				{
					if (GetIndustryType() != 4 && GetTransArmorMode() == 0)
					{
						bitmap3 = 70;
					}
				}
			}
			else if (GetTransactionType() == 3 || GetTransactionType() == 4)
			{
				// Types 3 and 4 call SetProductCode(""), which changes the stored product code on
				// this object and not only in this record. The product code bit and field below
				// then follow D(GetProductCode()).
				SetProductCode("");
			}
			else
			{
				bitmap3 |= 4;
				// These remaining types require an approval code, so D of 0 throws 593 before any
				// bitmap is written. The "B.95" prefix and a separator have already been appended
				// to writer by this point.
				if (base.D(GetResponseApprovalCode()) == 0)
				{
					throw new EngineException(593, "An approval code is required for Forced transactions.");
				}
			}
			// Bitmap1 starts at 98. Without TransArmor, a card-present source gives 98|12 = 110
			// and any other source gives 98|16 = 114. The product code adds 1 below.
			if (!UsesTransArmor())
			{
				if (CardData2.IsCardPresentSource(GetCardEntryDataSource()))
				{
					bitmap1 |= 12;
				}
				else
				{
					bitmap1 |= 16;
				}
			}
			else
			{
				bitmap3 |= 8;
			}
			// For industry type 2, bit 16 of bitmap2 and the service indicator are always sent.
			// Bit 32 and the gratuity are added only when gratuity has v() above 0.
			if (GetIndustryType() == 2)
			{
				if (gratuity.v() > 0)
				{
					bitmap2 |= 32;
				}
				bitmap2 |= 16;
			}
			if (base.D(GetProductCode()) > 0)
			{
				bitmap1 |= 1;
			}
			if (base.D(GetTicketNumber()) > 0)
			{
				bitmap2 |= 8;
			}
			// A currency code, or the DCC case below, sets hasExtendedBitmap. Bitmaps 5–8 are
			// written only then, so without it the record carries four bitmap bytes.
			if (currencyCode.v() > 0)
			{
				hasExtendedBitmap = true;
				bitmap4 |= 1;
				bitmap7 |= 32;
			}
			bool includeDcc = false;
			// includeDcc needs a non-empty indicator, transaction type 0 or 3, and a brand other
			// than 1 and 2. It sets the TransArmor-shared bit 8 in bitmap3 along with the extended
			// bitmap bits, and causes the "S070" block and the date stamp to be written later.
			if (base.D(GetDccIndicator()) > 0 && (GetTransactionType() == 0 || GetTransactionType() == 3) && GetCardBrand() != 1 && GetCardBrand() != 2)
			{
				bitmap3 |= 8;
				hasExtendedBitmap = true;
				bitmap4 |= 1;
				bitmap5 |= 8;
				includeDcc = true;
			}
			writer.Z(bitmap1);
			writer.Z(bitmap2);
			writer.Z(bitmap3);
			writer.Z(bitmap4);
			if (hasExtendedBitmap)
			{
				writer.Z(bitmap5);
				writer.Z(bitmap6);
				writer.Z(bitmap7);
				writer.Z(bitmap8);
			}
			writer.Z(28);
			writer.f(GetTransactionCode());
			writer.f(GetTransactionQualifier());
			writer.Z(28);
			writer.r(GetSettlementAmount());
			writer.Z(28);
			if (!UsesTransArmor())
			{
				writer.r(GetCardNumber());
				if (CardData2.IsCardPresentSource(GetCardEntryDataSource()))
				{
					writer.Z(28);
					base.Formatter.O(writer, GetCardExpMonth(), 2);
					base.Formatter.O(writer, GetCardExpYear(), 2);
				}
				else
				{
					writer.f('=');
					base.Formatter.O(writer, GetCardExpYear(), 2);
					base.Formatter.O(writer, GetCardExpMonth(), 2);
				}
				writer.Z(28);
			}
			base.Formatter.a(writer, GetTransactionDate(), 4);
			writer.Z(28);
			// Optional fields follow the bitmap order in which their bits were set: product code
			// (bitmap1 bit 1), gratuity and service indicator (bitmap2 bits 32 and 16), then
			// ticket number (bitmap2 bit 8). Each field is followed by a separator.
			if (base.D(GetProductCode()) > 0)
			{
				writer.r(GetProductCode());
				writer.Z(28);
			}
			if (GetIndustryType() == 2)
			{
				if (gratuity.v() > 0)
				{
					writer.r(gratuity.S());
					writer.Z(28);
				}
				writer.r(GetServiceIndicator());
				writer.Z(28);
			}
			if (base.D(GetTicketNumber()) > 0)
			{
				writer.r(GetTicketNumber());
				writer.Z(28);
			}
			bool hasAdditionalData = false;
			if (GetTransactionType() == 0)
			{
				// For transaction type 0, every brand other than 3, 4, 5 and 6 writes the "S014"
				// block. Brand 3 gets its own "S0AX" block below, and brands 4–6 get neither.
				switch (GetCardBrand())
				{
				default:
					hasAdditionalData = true;
					base.Formatter.B(writer, "S014");
					base.Formatter.Y(writer, GetResponseAci(), 1);
					base.Formatter.Y(writer, GetTransactionId(), 15);
					base.Formatter.Y(writer, GetValidationCode(), 4);
					base.Formatter.Y(writer, GetMsdi(), 1);
					// Brand 2 writes a space and a blank passed with 12 in place of the indicator
					// byte and authorized amount. Other brands use the indicator rule from
					// WriteC01Record without its industry 5 case.
					if (GetCardBrand() == 2)
					{
						writer.f(' ');
						base.Formatter.Y(writer, "", 12);
					}
					else
					{
						byte indicator;
						if (GetIndustryType() == 4)
						{
							if (GetDirectMarketingType() == 0)
							{
								indicator = 71;
							}
							else
							{
								indicator = 55;
							}
						}
						else
						{
							indicator = 65;
						}
						writer.Z(indicator);
						base.Formatter.a(writer, GetAuthorizedAmount(), 12);
					}
					base.Formatter.a(writer, GetTotalAuthorizedAmount(), 12);
					break;
				case 3:
				case 4:
				case 5:
				case 6:
					break;
				}
				// The "S020" lodging block depends on msdi matching c("H") and a brand other than
				// 4, 5 and 6, not on the industry type. Its cardholder name position is filled
				// from a fresh, unset TextBuffer rather than CardholderName.
				if (msdi.c("H") && GetCardBrand() != 4 && GetCardBrand() != 5 && GetCardBrand() != 6)
				{
					base.Formatter.B(writer, "S020");
					base.Formatter.L(writer, InvoiceNumber.S(), 12, ' ', 1);
					base.Formatter.L(writer, RoomNumber.S(), 6, ' ', 1);
					base.Formatter.L(writer, ReferenceNumber.S(), 9, ' ', 1);
					if (GetCardBrand() == 3)
					{
						base.Formatter.O(writer, ProgramIndicator, 1);
					}
					else
					{
						base.Formatter.v(writer, ' ');
					}
					base.Formatter.L(writer, ArrivalDate.S(), 6, '0', 2);
					base.Formatter.L(writer, DepartureDate.S(), 6, '0', 2);
					base.Formatter.L(writer, RoomRate.S(), 9, '0', 2);
					TextBuffer emptyName = new TextBuffer();
					base.Formatter.L(writer, emptyName.S(), 26, ' ', 1);
					base.Formatter.O(writer, StayDuration, 2);
					// Prestigious indicator 1, 2 and 3 write "D", "B" and "S". Zero, or any value
					// assigned directly to the internal field outside 1–3, writes a space.
					switch (PrestigiousIndicator)
					{
					case 1:
						base.Formatter.B(writer, "D");
						break;
					case 2:
						base.Formatter.B(writer, "B");
						break;
					case 3:
						base.Formatter.B(writer, "S");
						break;
					default:
						base.Formatter.B(writer, " ");
						break;
					}
					if (GetCardBrand() == 1 || GetCardBrand() == 7)
					{
						base.Formatter.L(writer, ExtraCharges, 6, ' ', 1);
						base.Formatter.O(writer, NoShow ? 1 : 0, 1);
					}
					else
					{
						base.Formatter.L(writer, 32, 6, ' ', 1);
						base.Formatter.O(writer, 0, 1);
					}
				}
				// Industry 4 adds "S036", with the same layout as the D01 settlement record,
				// followed by "S050", with the same layout as AT1. Unlike AT1, "S050" is written
				// whatever the direct marketing type.
				if (GetIndustryType() == 4)
				{
					hasAdditionalData = true;
					writer.r("S036");
					base.Formatter.Y(writer, GetEci(), 1);
					base.Formatter.a(writer, GetAdditionalData(), 10);
					base.Formatter.Y(writer, GetPurchaseIdentifier(), 15);
					base.Formatter.Y(writer, GetResponseAvs(), 1);
					writer.f('1');
					base.Formatter.O(writer, GetInstallmentCount(), 2);
					base.Formatter.O(writer, GetInstallmentNumber(), 2);
					writer.f('Y');
					writer.r("S050");
					writer.f('0');
					base.Formatter.Y(writer, GetEci(), 1);
					writer.f('0');
				}
				// Brands 1 and 7 always get "S0VI" here, even when cardLevelResults is empty.
				// WriteVisaRecord instead requires a non-empty buffer and brand 1.
				if (GetCardBrand() == 1 || GetCardBrand() == 7)
				{
					hasAdditionalData = true;
					writer.r("S0VI");
					writer.r("004");
					writer.r("CR");
					base.Formatter.u(writer, cardLevelResults, 2);
				}
				// The transaction id and POS data are separated by Z(29) here, whereas
				// WriteAmexRecord separates the same pair with Z(27).
				if (GetCardBrand() == 3)
				{
					hasAdditionalData = true;
					writer.r("S0AX");
					writer.r("032");
					writer.r("01");
					base.Formatter.Y(writer, GetTransactionId(), 15);
					writer.Z(29);
					writer.r("02");
					base.Formatter.Y(writer, GetPosData(), 12);
				}
			}
			if (includeDcc)
			{
				hasAdditionalData = true;
				writer.r("S070");
				base.Formatter.Y(writer, GetDccIndicator(), 1);
				base.Formatter.Y(writer, dccIndicator.c("1") ? GetDccTimeZone() : "", 3);
				base.Formatter.a(writer, dccIndicator.c("1") ? GetDccConversionRate() : "", 13);
				base.Formatter.a(writer, dccIndicator.c("1") ? GetDccUsAmount() : "", 12);
			}
			// The TransArmor block is written for any transaction type whenever UsesTransArmor is
			// true, after any DCC block.
			if (UsesTransArmor())
			{
				hasAdditionalData = true;
				TransArmor.y(writer, false, sequence);
				hasAdditionalData = true;
			}
			// One closing separator follows all the additional data blocks, and only when at least
			// one block was written.
			if (hasAdditionalData)
			{
				writer.Z(28);
			}
			// The approval code field and its separator appear only for types 0, 1 and 2. For
			// types 3, 4, 12 and 13 the sequence number follows the additional data directly.
			if (GetTransactionType() == 0 || GetTransactionType() == 1 || GetTransactionType() == 2)
			{
				if (responseApprovalCode.e("AP") || responseApprovalCode.e("AL"))
				{
					writer.r(responseApprovalCode.tV(2));
				}
				else
				{
					writer.r(GetResponseApprovalCode());
				}
				writer.Z(28);
			}
			base.Formatter.O(writer, sequence, 3);
			// When DCC applies, the year-first date stamp and time follow the sequence number;
			// the currency code, announced in the bitmap whenever one is set, comes last.
			if (includeDcc)
			{
				TextBuffer yearPart = new TextBuffer();
				TextBuffer dateStamp = new TextBuffer();
				dateStamp.g(GetTransactionDate());
				yearPart.g(GetTransactionDate());
				yearPart.o(0, 4);
				dateStamp.tU(4);
				dateStamp.f(yearPart.S());
				writer.Z(28);
				writer.r(dateStamp.S());
				writer.r(GetTransactionTime());
			}
			if (currencyCode.v() > 0)
			{
				writer.Z(28);
				base.Formatter.Y(writer, GetCurrencyCode(), 3);
			}
			return 0;
		}
		/// <summary>
		/// The brand is recomputed from the stored card number on every call, with no caching.
		/// Changing the card number, including through LoadFromInput, changes every brand-based
		/// decision in the writers.
		/// </summary>
		private int GetCardBrand()
		{
			return CardBrand.O(GetCardNumber());
		}
		/// <summary>
		/// Mode 0 never uses TransArmor. Mode 2 also skips it for transaction types 1 and 3, so
		/// mode 2 with type 1 sends the card number, while mode 2 with type 0 does not.
		/// </summary>
		private bool UsesTransArmor()
		{
			if (GetTransArmorMode() == 0 || (GetTransArmorMode() == 2 && (GetTransactionType() == 3 || GetTransactionType() == 1)))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Fills the entry source, card number and expiry from a CardData2 and always returns 0.
		/// Track 1 data is used first, then track 2, and otherwise the plain account fields. When
		/// the track data is empty or lacks its separator, the method returns early, after the
		/// entry source has been set but before the card fields are changed.
		/// </summary>
		public int LoadFromInput(CardData2 input)
		{
			int num = 0;
			TextBuffer data = new TextBuffer();
			SetCardEntryDataSource(input.EntryDataSource());
			if (input.HasTrack1Data())
			{
				data.g(input.Track1());
				if (data.v() == 0)
				{
					return 0;
				}
				// Track 1 needs two '^' separators. An index of -1 from either search ends the
				// method with the card number and expiry left unchanged.
				int firstSeparator = data.Z('^');
				int secondSeparator = data.s('^', firstSeparator + 1);
				if (firstSeparator == -1 || secondSeparator == -1)
				{
					return 0;
				}
				// The card number is taken from the data after its first character, up to the
				// first separator. It is then passed through brand.S and brand.D and replaced with
				// brand.O().
				cardNumber.v(data.tV(1), firstSeparator - 1);
				CardBrand brand = new CardBrand();
				brand.S(cardNumber.S());
				brand.D();
				cardNumber.g(brand.O());
				TextBuffer expiration = new TextBuffer();
				expiration.v(data.tV(secondSeparator + 1), 2);
				// Expiry is read from the data as two characters of year and then two of month,
				// both through the setters. A month outside 1–12 in the data throws 593 from here.
				SetCardExpYear(expiration.h());
				expiration.v(data.tV(secondSeparator + 3), 2);
				SetCardExpMonth(expiration.h());
			}
			else if (input.HasTrack2Data())
			{
				data.g(input.Track1());
				if (data.v() == 0)
				{
					return 0;
				}
				// Track 2 uses a single '=' separator and takes the card number from the start of
				// the data. The expiry, year then month, is read right after the separator.
				int separator = data.Z('=');
				if (separator == -1)
				{
					return 0;
				}
				cardNumber.v(data.S(), separator);
				CardBrand brand = new CardBrand();
				brand.S(cardNumber.S());
				brand.D();
				cardNumber.g(brand.O());
				TextBuffer expiration = new TextBuffer();
				expiration.v(data.tV(separator + 1), 2);
				SetCardExpYear(expiration.h());
				expiration.v(data.tV(separator + 3), 2);
				SetCardExpMonth(expiration.h());
			}
			else
			{
				// Without track data, the account number and expiry pass through their setters.
				// SetCardExpYear accepts both a four-digit year such as 2027 and a two-digit one
				// such as 27.
				SetCardEntryDataSource(input.EntryDataSource());
				SetCardNumber(input.AccountNumber());
				SetCardExpMonth(input.ExpirationMonth());
				SetCardExpYear(input.ExpirationYear());
			}
			return num;
		}
	}
}
