/*
 * Wraps one FdmsDetailRequest for hotel transactions and exposes its fields two ways: one-line
 * getter and setter pass-throughs, and named settings handled in ReadSetting. The wrapper keeps no
 * field values of its own, so every read and write lands on the single detail instance.
 * ReadSetting compares the setting name against a fixed list; on a match it either returns the
 * current value or stores a new one, and unmatched names fall through to the base class.
 * BuildAggregateXml serialises the hotel fields into an FDMSHotelDataAggregate element, and errors
 * are forwarded to the owning ResponseEvents when one was supplied.
 */
namespace PaymentGateway
{
	internal sealed class HotelDataTransaction : ITimeoutSettings
	{ 
		/// <summary>
		/// Set only when the constructor's source is a ResponseEvents; otherwise it stays null and
		/// OnError drops errors.
		/// </summary>
		private ResponseEvents owner;

		/// <summary>
		/// Single store for every field this class reads or writes; all accessors below work on
		/// this one instance.
		/// </summary>
		private FdmsDetailRequest detail = new FdmsDetailRequest();
		public StringHelper Writer = new StringHelper();
		/// <summary>
		/// Buffer that BuildAggregateXml writes into and returns the contents of; GetHotelDataXml
		/// does not use it and builds a new buffer instead.
		/// </summary>
		internal TextBuffer Markup = new TextBuffer();

		/// <summary>
		/// Any other source type leaves owner null; settings goes to the base constructor.
		/// </summary>
		public HotelDataTransaction(object source, object settings) : base(settings)
		{ 
			if (source is ResponseEvents)
			{ 
				this.owner = (ResponseEvents)source;
			} 
		}

		/// <summary>
		/// Passes the error code and message on to the owner; with no owner the error is discarded.
		/// </summary>
		public override void OnError(int i, string j)
		{ 
			if (this.owner != null)
			{ 
				this.owner.FireError(i, j);
			} 
		}

		/// <summary>
		/// Returns whatever InitializeDefaults on the detail request returns, so each call also
		/// runs that initialisation.
		/// </summary>
		public int GetRecordCount()
		{ 
			return this.detail.InitializeDefaults();
		}

		/// <summary>
		/// Same parse path as the ParseAggregate setting in ReadSetting, but this one passes back
		/// the parser's int result.
		/// </summary>
		public int SetParseAggregate(string str)
		{ 
			return this.detail.ParseDetailAggregate(str);
		}

		/// <summary>
		/// Uses the detail request's own serializer into a fresh buffer on every call, so it shares
		/// no state with Markup or BuildAggregateXml.
		/// </summary>
		public string GetHotelDataXml()
		{ 
			TextBuffer buffer = new TextBuffer();
			this.detail.WriteDetailAggregate(buffer);
			return buffer.S();
		}

		/// <summary>
		/// The element order is fixed: opening tag, thirteen child fields, closing tag. NoShow is
		/// turned into the literal strings True or False before writing, while
		/// PrestigiousIndicator, ProgramIndicator and StayDuration go through Writer.h instead of
		/// Writer.p; these are the same three fields that ReadSetting sets from str.Q() and reads
		/// back by string concatenation.
		/// </summary>
		public string BuildAggregateXml()
		{ 
			this.Writer.O(true);
			this.Markup.q();
			this.Markup.f("<FDMSHotelDataAggregate>");
			this.Writer.p(this.Markup, "ArrivalDate", this.detail.GetArrivalDate());
			this.Writer.p(this.Markup, "CardholderName", this.detail.GetCardholderName());
			this.Writer.p(this.Markup, "DepartureDate", this.detail.GetDepartureDate());
			this.Writer.p(this.Markup, "ExtraCharges", this.detail.GetExtraCharges());
			this.Writer.p(this.Markup, "InvoiceNumber", this.detail.GetInvoiceNumber());
			this.Writer.p(this.Markup, "NoShow", this.detail.GetNoShow() ? "True" : "False");
			this.Writer.h(this.Markup, "PrestigiousIndicator", this.detail.GetPrestigiousIndicator());
			this.Writer.h(this.Markup, "ProgramIndicator", this.detail.GetProgramIndicator());
			this.Writer.p(this.Markup, "ReferenceNumber", this.detail.GetReferenceNumber());
			this.Writer.p(this.Markup, "RoomNumber", this.detail.GetRoomNumber());
			this.Writer.p(this.Markup, "RoomRate", this.detail.GetRoomRate());
			this.Writer.h(this.Markup, "StayDuration", this.detail.GetStayDuration());
			// MSDI comes last, after the hotel fields, and can also be read or set through the
			// MSDI setting.
			this.Writer.p(this.Markup, "MSDI", this.detail.GetMsdi());
			this.Markup.f("</FDMSHotelDataAggregate>");
			// The result is the content of the shared Markup buffer, which the next call to this
			// method writes into again.
			return this.Markup.S();
		}

		/// <summary>
		/// The getters and setters from here on are one-line pass-throughs that return exactly what
		/// the detail accessor they call returns; this one, for example, returns the card number.
		/// </summary>
		public string GetTransactionId()
		{ 
			return this.detail.GetCardNumber();
		}

		public int GetStatusCode()
		{ 
			return this.detail.GetCardExpMonth();
		}

		public int GetResponseCode()
		{ 
			return this.detail.GetCardExpYear();
		}

		public int GetErrorCount()
		{ 
			return this.detail.GetCardEntryDataSource();
		}

		public string GetMessageText()
		{ 
			return this.detail.GetAuthorizedAmount();
		}

		public string GetCurrencyCode()
		{ 
			return this.detail.GetPurchaseIdentifier();
		}

		public string GetCardBrand()
		{ 
			return this.detail.GetResponseAci();
		}

		public string GetApprovalCode()
		{ 
			return this.detail.GetResponseApprovalCode();
		}

		public string GetAvsResponse()
		{ 
			return this.detail.GetResponseAvs();
		}

		public string GetSecurityCode()
		{ 
			return this.detail.GetSettlementAmount();
		}

		public string GetAuthCode()
		{ 
			return this.detail.GetTransactionDate();
		}

		public string GetPaymentType()
		{ 
			return this.detail.GetTransactionId();
		}

		public string GetOrderNumber()
		{ 
			return this.detail.GetValidationCode();
		}

		public string GetReturnDate()
		{ 
			return this.detail.GetEci();
		}

		public string GetTimeStamp()
		{ 
			return this.detail.GetGratuity();
		}

		public int GetRetryCount()
		{ 
			return this.detail.GetIndustryType();
		}

		public int GetBatchNumber()
		{ 
			return this.detail.GetDirectMarketingType();
		}

		public int GetSequenceNumber()
		{ 
			return this.detail.GetInstallmentCount();
		}

		public int GetTerminalCount()
		{ 
			return this.detail.GetInstallmentNumber();
		}

		public int GetLineCount()
		{ 
			return this.detail.GetTransactionType();
		}

		public string GetDescription()
		{ 
			return this.detail.GetTicketNumber();
		}

		public string GetRegion()
		{ 
			return this.detail.GetTransactionTime();
		}

		public string GetSessionKey()
		{ 
			return this.detail.GetCardLevelResults();
		}

		public string GetMerchantKey()
		{ 
			return this.detail.GetServiceIndicator();
		}

		public string GetAccountType()
		{ 
			return this.detail.GetCashBack();
		}

		public string GetCustomerCode()
		{ 
			return this.detail.GetDebitReceipt();
		}

		/// <summary>
		/// Setters hand back the detail setter's int result unchanged and do no checks themselves,
		/// so any validation happens inside the detail request.
		/// </summary>
		public int SetTransactionCode(string str)
		{ 
			return this.detail.SetCardNumber(str);
		}

		public int SetRecordIndex(int value)
		{ 
			return this.detail.SetCardEntryDataSource(value);
		}

		public int SetCardBrandField(string str)
		{ 
			return this.detail.SetAuthorizedAmount(str);
		}

		public int SetOrderField(string str)
		{ 
			return this.detail.SetPurchaseIdentifier(str);
		}

		public int SetTerminalId(string str)
		{ 
			return this.detail.SetResponseAci(str);
		}

		public int SetTicketNumber(string str)
		{ 
			return this.detail.SetResponseApprovalCode(str);
		}

		public int SetVersion(string str)
		{ 
			return this.detail.SetResponseAvs(str);
		}

		public int SetLaneNumber(string str)
		{ 
			return this.detail.SetSettlementAmount(str);
		}

		public int SetReferenceKey(string str)
		{ 
			return this.detail.SetTransactionDate(str);
		}

		public int SetAccountData(string str)
		{ 
			return this.detail.SetTransactionId(str);
		}

		public int SetAvsData(string str)
		{ 
			return this.detail.SetValidationCode(str);
		}

		public int SetGroupCode(string str)
		{ 
			return this.detail.SetEci(str);
		}

		public int SetPartialFlag(string str)
		{ 
			return this.detail.SetGratuity(str);
		}

		public int SetSequenceIndex(int value)
		{ 
			return this.detail.SetIndustryType(value);
		}

		public int SetWindowSize(int value)
		{ 
			return this.detail.SetDirectMarketingType(value);
		}

		public int SetCounterA(int value)
		{ 
			return this.detail.SetInstallmentCount(value);
		}

		public int SetCounterB(int value)
		{ 
			return this.detail.SetInstallmentNumber(value);
		}

		public int SetCounterC(int value)
		{ 
			return this.detail.SetCardExpMonth(value);
		}

		public int SetCounterD(int value)
		{ 
			return this.detail.SetCardExpYear(value);
		}

		public int SetCounterE(int value)
		{ 
			return this.detail.SetTransactionType(value);
		}

		public int SetStatusField(string str)
		{ 
			return this.detail.SetTicketNumber(str);
		}

		public int SetDescriptorField(string str)
		{ 
			return this.detail.SetTransactionTime(str);
		}

		public int SetDeviceField(string str)
		{ 
			return this.detail.SetCardLevelResults(str);
		}

		public int SetChannelField(string str)
		{ 
			return this.detail.SetServiceIndicator(str);
		}

		public int SetRegionField(string str)
		{ 
			return this.detail.SetCashBack(str);
		}

		public int SetTerminalField(string str)
		{ 
			return this.detail.SetDebitReceipt(str);
		}

		/// <summary>
		/// Handles one named setting per call, testing names in order, and the first match wins.
		/// For a matched name, str.y() picks the direction: when true the current value is
		/// returned, otherwise the value from str.c() (or str.Q() or str.I() for a few fields) is
		/// stored and an empty string returned.
		/// </summary>
		protected internal override string ReadSetting(FieldReader str)
		{ 
			if (str.c("CurrencyCode"))
			{ 
				if (str.y())
				{
					return this.detail.GetCurrencyCode();
				} 
				this.detail.SetCurrencyCode(str.c());
				return "";
			}  

			if (str.c("DCCIndicator"))
			{ 
				if (str.y())
				{
					return this.detail.GetDccIndicator();
				} 
				this.detail.SetDccIndicator(str.c());
				return "";
			}  

			if (str.c("DCCConversionRate"))
			{ 
				if (str.y())
				{
					return this.detail.GetDccConversionRate();
				} 
				this.detail.SetDccConversionRate(str.c());
				return "";
			}  

			if (str.c("DCCTimeZone"))
			{ 
				if (str.y())
				{
					return this.detail.GetDccTimeZone();
				} 
				this.detail.SetDccTimeZone(str.c());
				return "";
			}  

			if (str.c("DCCUSAmount"))
			{ 
				if (str.y())
				{
					return this.detail.GetDccUsAmount();
				} 
				this.detail.SetDccUsAmount(str.c());
				return "";
			}  

			// Write-only: when str.y() is true nothing happens, and both branches return an empty
			// string, so unlike SetParseAggregate the parser's result is not reported.
			if (str.c("ParseAggregate"))
			{ 
				if (!str.y())
				{
					this.detail.ParseDetailAggregate(str.c());
				} 
				return "";
			}  

			if (str.c("ProductCode"))
			{ 
				if (str.y())
				{
					return this.detail.GetProductCode();
				} 
				this.detail.SetProductCode(str.c());
				return "";
			}  

			if (str.c("TotalAuthorizedAmount"))
			{ 
				if (str.y())
				{
					return this.detail.GetTotalAuthorizedAmount();
				} 
				this.detail.SetTotalAuthorizedAmount(str.c());
				return "";
			}  

			if (str.c("POSData"))
			{ 
				if (str.y())
				{
					return this.detail.GetPosData();
				} 
				this.detail.SetPosData(str.c());
				return "";
			}  

			if (str.c("MSDI"))
			{ 
				if (str.y())
				{
					return this.detail.GetMsdi();
				} 
				this.detail.SetMsdi(str.c());
				return "";
			}  

			// Stored from str.Q() and returned by concatenating onto an empty string, the same
			// pattern the indicator and StayDuration settings below follow.
			if (str.c("TransArmorMode"))
			{ 
				if (str.y())
				{
					return "" + this.detail.GetTransArmorMode();
				} 
				this.detail.SetTransArmorMode(str.Q());
				return "";
			}  

			if (str.c("TransArmorToken"))
			{ 
				if (str.y())
				{
					return this.detail.GetTransArmorToken();
				} 
				this.detail.SetTransArmorToken(str.c());
				return "";
			}  

			if (str.c("TransArmorProviderId"))
			{ 
				if (str.y())
				{
					return this.detail.GetTransArmorProviderId();
				} 
				this.detail.SetTransArmorProviderId(str.c());
				return "";
			}  

			if (str.c("ArrivalDate"))
			{ 
				if (str.y())
				{
					return this.detail.GetArrivalDate();
				} 
				this.detail.SetArrivalDate(str.c());
				return "";
			}  

			if (str.c("CardholderName"))
			{ 
				if (str.y())
				{
					return this.detail.GetCardholderName();
				} 
				this.detail.SetCardholderName(str.c());
				return "";
			}  

			if (str.c("DepartureDate"))
			{ 
				if (str.y())
				{
					return this.detail.GetDepartureDate();
				} 
				this.detail.SetDepartureDate(str.c());
				return "";
			}  

			if (str.c("ExtraCharges"))
			{ 
				if (str.y())
				{
					return this.detail.GetExtraCharges();
				} 
				this.detail.SetExtraCharges(str.c());
				return "";
			}  

			if (str.c("InvoiceNumber"))
			{ 
				if (str.y())
				{
					return this.detail.GetInvoiceNumber();
				} 
				this.detail.SetInvoiceNumber(str.c());
				return "";
			}  

			// NoShow takes its new value from str.I() and reads back as the literal strings True
			// or False, matching how BuildAggregateXml writes it.
			if (str.c("NoShow"))
			{ 
				if (str.y())
				{
					return this.detail.GetNoShow() ? "True" : "False";
				} 
				this.detail.SetNoShow(str.I());
				return "";
			}  

			if (str.c("PrestigiousIndicator"))
			{ 
				if (str.y())
				{
					return "" + this.detail.GetPrestigiousIndicator();
				} 
				this.detail.SetPrestigiousIndicator(str.Q());
				return "";
			}  

			if (str.c("ProgramIndicator"))
			{ 
				if (str.y())
				{
					return "" + this.detail.GetProgramIndicator();
				} 
				this.detail.SetProgramIndicator(str.Q());
				return "";
			}  

			if (str.c("ReferenceNumber"))
			{ 
				if (str.y())
				{
					return this.detail.GetReferenceNumber();
				} 
				this.detail.SetReferenceNumber(str.c());
				return "";
			}  

			if (str.c("RoomNumber"))
			{ 
				if (str.y())
				{
					return this.detail.GetRoomNumber();
				} 
				this.detail.SetRoomNumber(str.c());
				return "";
			}  

			if (str.c("RoomRate"))
			{ 
				if (str.y())
				{
					return this.detail.GetRoomRate();
				} 
				this.detail.SetRoomRate(str.c());
				return "";
			}  

			if (str.c("StayDuration"))
			{ 
				if (str.y())
				{
					return "" + this.detail.GetStayDuration();
				} 
				this.detail.SetStayDuration(str.Q());
				return "";
			}  

			// Read-only: when str.y() is true the full aggregate XML from BuildAggregateXml is
			// returned, which also writes into Markup; otherwise nothing changes and an empty
			// string is returned.
			if (str.c("GetHotelDataAggregate"))
			{ 
				if (str.y())
				{
					return "" + this.BuildAggregateXml();
				} 
				return "";
			}  

			// Every name not matched above, including unknown ones, is left to the base class.
			return base.ReadSetting(str);
		}
	}
}
