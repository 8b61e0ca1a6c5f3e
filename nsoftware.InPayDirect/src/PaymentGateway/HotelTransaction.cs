/*
 * Extends the direct-marketing flow for lodging. ResetState switches the industry type to 5 and
 * the payment indicator to H. Each send method sets the mode and payment indicators from the card
 * entry mode, then hands off to the inherited Authorize. Hotel values such as arrival and
 * departure dates, room rate and stay duration are kept in inherited transaction fields with
 * unrelated names, through paired getters and setters. ToAggregateXml reads them back into one XML
 * element. IsIncremental is cleared on every send path except AuthorizeWithDetails, which sets it
 * for its own request only.
 */
namespace PaymentGateway {
	#region HotelTransaction
	using System;
	using System.Security.Cryptography;
	using System.Windows.Forms;

	sealed class HotelTransaction : DirectMarketingTransaction
	{
		/// <summary>
		/// Assigned in the constructor body, after the base constructor has already run this
		/// class's ResetState, so any event raised during base construction is dropped.
		/// </summary>
		private IComponentHost componentHost= null;
		/// <summary>
		/// One buffer shared by all ToAggregateXml calls on this instance.
		/// </summary>
		private TextBuffer aggregateBuffer = new TextBuffer();

		#region Constructor

		public HotelTransaction (object owner, object host) : base(owner, host)
		{
			if (owner is IComponentHost) componentHost = (IComponentHost)owner;
			try
			{
				// This is the second run of ResetState: the DirectMarketingTransaction constructor
				// already called this override. Both runs must leave the same state.
				ResetState();
			}
			catch (EngineException) {}
		}
		#endregion
	
		#region Overridden Events Management

		public override void LogMessage(string message)
		{
			if (componentHost!=null) componentHost.FireStatus(message);
		}

		public override void OnError(int code, string description)
		{
			if (componentHost!=null) componentHost.FireError(code, description);
		}

		public override void OnConnected(int code, string description)
		{
			if (componentHost!=null) componentHost.FireConnected(code, description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (componentHost!=null) componentHost.FireDisconnected(code, description);
		}

		#endregion
	
		#region Public Methods

		/// <summary>
		/// Each getter below reads a field whose name differs from the getter's name, and the
		/// matching setter further down writes that same field. For example, GetArrivalDate and
		/// SetArrivalDate both use AvsData.
		/// </summary>
		public string GetArrivalDate()
		{
			return AvsData.S();
		}

		public string GetCardholderName2()
		{
			return TrackData.S();
		}

		public string GetDepartureDate()
		{
			return CvvValue.S();
		}

		public string GetAllowPartialAuths()
		{
			return ReferenceNumber.S();
		}

		public string GetInvoiceNumber()
		{
			return TerminalId.S();
		}

		/// <summary>
		/// Returns PinVerified, the flag that SetNoShow writes and ToAggregateXml emits as NoShow.
		/// Inside the base classes, GetIndustryType() == 4 still binds to the inherited int method.
		/// </summary>
		public bool GetIndustryType()
		{
			return PinVerified;
		}

		/// <summary>
		/// Returns CardBrandCode as written by SetPrestigiousIndicator. The inherited send path
		/// reaches the request through a cast to FdmsTransaction, not through this member.
		/// </summary>
		public int SendRequest()
		{
			return CardBrandCode;
		}

		public int GetProgramIndicator()
		{
			return CustomerPresence;
		}

		public string GetTransactionType()
		{
			return BatchNumber.S();
		}

		public string GetRequestType()
		{
			return TraceNumber.S();
		}

		public string GetRoomRate()
		{
			return InvoiceSequence.S();
		}

		public string GetAlternateReference()
		{
			return ReservedField.S();
		}

		public int GetStayDuration()
		{
			return SequenceNumber;
		}

		public int SetArrivalDate(string value)
		{
			return FieldWriter.B(AvsData, value, 6, 2);
		}

		/// <summary>
		/// SkipTrack2 becomes true only when the write returns 0 and D of the value is above 0. A
		/// failed write, or a value with D of 0, clears it. The write's result is returned.
		/// </summary>
		public int SetCardholderName(string value)
		{
			int res = 0;
			res = FieldWriter.B(TrackData, value, 26, 1);
			if(res == 0 && ((IEngineAccess)this).D(value) > 0)
			{
				SkipTrack2 = true;
				return 0;
			}

			SkipTrack2 = false;
			return res;
		}

		public int SetDepartureDate(string value)
		{
			return FieldWriter.B(CvvValue, value, 6, 2);
		}

		public int IsValidAccountNumber(string value)
		{
			return FieldWriter.B(ReferenceNumber, value, 6, 2);
		}

		public int SetDccTimeZone(string value)
		{
			return FieldWriter.B(TerminalId, value, 12, 1);
		}

		public int SetNoShow(bool value)
		{
			PinVerified = value;
			return 0;
		}

		public int SetPrestigiousIndicator(int value)
		{
			// Accepts 0 to 3. A value of 0 is what ValidateRequiredFields rejects for an
			// authorization whose amount compares equal to 100.
			if(value < 0 || value >= 4)
			{
				throw new EngineException(593, "Invalid PrestigiousIndicator value specified.");
			}

			CardBrandCode = value;
			return 0;
		}

		public int SetProgramIndicator(int value)
		{
			if(value < 1 || value > 6)
			{
				throw new EngineException(593, "Invalid ProgramIndicator value specified.");
			}

			CustomerPresence = value;
			return 0;
		}

		public int SetCashOverAmount(string value)
		{
			return FieldWriter.B(BatchNumber, value, 9, 1);
		}

		public int SetDccConversionRate(string value)
		{
			return FieldWriter.B(TraceNumber, value, 6, 1);
		}

		public int SetTrack1Data(string value)
		{
			return FieldWriter.B(InvoiceSequence, value, 9, 2);
		}

		public int SetAlternateReference(string value)
		{
			return FieldWriter.B(ReservedField, value, 7, 2);
		}

		public int SetStayDuration(int value)
		{
			// Values 1 to 99 inclusive are kept in SequenceNumber. For example, 0 or 100 throws
			// EngineException 593 and leaves the stored value unchanged.
			if(value < 1 || value > 99)
			{
				throw new EngineException(593, "StayDuration must be a value 1-99.");
			}

			SequenceNumber = value;
			return 0;
		}

		public override int ResetState()
		{
			base.ResetState();
			// base.ResetState first sets industry type 1, which this call then replaces with 5.
			SetIndustryType(5);
			PaymentIndicator.g("H");
			return 0;
		}

		public override int Authorize()
		{
			IsIncremental = false;

			// Entry modes 1 and 7 set mode P when IsCardPresent is true and Y otherwise, with
			// payment indicator H. Mode 2 picks the mode the same way but empties the indicator.
			// Any other mode only empties the indicator and leaves the mode indicator as it was.
			// Example: mode 2 with IsCardPresent false gives Y and an empty indicator.
			if(GetCardEntryMode() == 1 || GetCardEntryMode() == 7)
			{
				if(Card.IsCardPresent())
				{
					SetModeIndicator("P");
				}
				else
				{
					SetModeIndicator("Y");
				}

				PaymentIndicator.g("H");
			}
			else if(GetCardEntryMode() == 2)
			{
				if(Card.IsCardPresent())
				{
					SetModeIndicator("P");
				}
				else
				{
					SetModeIndicator("Y");
				}

				PaymentIndicator.g("");
			}
			else
			{
				PaymentIndicator.g("");
			}

			return base.Authorize();
		}

		public override int Capture()
		{
			IsIncremental = false;
			AuthorizationType = 4;
			// Unlike Authorize, entry modes 1 and 7 get mode P here whatever IsCardPresent
			// returns. Other modes leave the mode indicator untouched.
			if(GetCardEntryMode() == 1 || GetCardEntryMode() == 7)
			{
				SetModeIndicator("P");
				PaymentIndicator.g("H");
			}
			else
			{
				PaymentIndicator.g("");
			}

			return base.Authorize();
		}

		public override int Void()
		{
			IsIncremental = false;
			AuthorizationType = 5;
			
			// Void sets neither indicator, so it sends whatever mode and payment indicators the
			// previous call left.
			return base.Authorize();
		}

		public int AuthorizeWithDetails(string itemIndicator, string itemCode)
		{
			int res = 0;
			// IsIncremental is meant to stay true for this one send only. If base.Authorize
			// throws, it stays set until the next Authorize, Capture or Void clears it.
			IsIncremental = true;
			ItemIndicator.g(itemIndicator);
			ItemCode.g(itemCode);

			SetModeIndicator("I");

			if(GetCardEntryMode() == 1 || GetCardEntryMode() == 7)
			{
				PaymentIndicator.g("H");
			}
			else
			{
				PaymentIndicator.g("");
			}
			
			base.Authorize();
			IsIncremental = false;

			return res;
		}

		public string ToAggregateXml()
		{
			FieldWriter.O(true);
			aggregateBuffer.q();
			aggregateBuffer.f("<FDMSHotelDataAggregate>");
			// Elements are written in a fixed order from this class's getters, so tag names follow
			// the field pairing, not the getter names. For example, ExtraCharges comes from
			// GetAllowPartialAuths and RoomNumber from GetRequestType.
			FieldWriter.p(aggregateBuffer, "ArrivalDate", this.GetArrivalDate());
			FieldWriter.p(aggregateBuffer, "CardholderName", this.GetCardholderName2());
			FieldWriter.p(aggregateBuffer, "DepartureDate", this.GetDepartureDate());
			FieldWriter.p(aggregateBuffer, "ExtraCharges", this.GetAllowPartialAuths());
			FieldWriter.p(aggregateBuffer, "InvoiceNumber", this.GetInvoiceNumber());
			FieldWriter.p(aggregateBuffer, "NoShow", this.GetIndustryType() ? "True" : "False");
			FieldWriter.h(aggregateBuffer, "PrestigiousIndicator", this.SendRequest());
			FieldWriter.h(aggregateBuffer, "ProgramIndicator", this.GetProgramIndicator());
			FieldWriter.p(aggregateBuffer, "ReferenceNumber", this.GetTransactionType());
			FieldWriter.p(aggregateBuffer, "RoomNumber", this.GetRequestType());
			FieldWriter.p(aggregateBuffer, "RoomRate", this.GetRoomRate());
			FieldWriter.h(aggregateBuffer, "StayDuration", this.GetStayDuration());
			FieldWriter.p(aggregateBuffer, "MSDI", CommercialCardType.S());
			aggregateBuffer.f("</FDMSHotelDataAggregate>");

			return aggregateBuffer.S();
		}

		public override int ValidateRequiredFields()
		{
			// Applies only to entry modes 1, 2, 3 and 7 and to AuthorizationType 1. If
			// TransactionAmount.h() returns 100 and CardBrandCode, read through SendRequest, is
			// still 0, the request is refused. Setting PrestigiousIndicator to 1, 2 or 3 lets it
			// through.
			if(GetCardEntryMode() == 1 || GetCardEntryMode() == 7 || GetCardEntryMode() == 2 || GetCardEntryMode() == 3)
			{
				if(AuthorizationType == 1 && TransactionAmount.h() == 100 && this.SendRequest() == 0)
				{
					throw new EngineException(593, "PrestigiousIndicator must be set to a limit for a TransactionAmount of 1.00");
				}
			}
			
			return base.ValidateRequiredFields();
		}

		protected internal override string ReadSetting(FieldReader reader)
		{
			// Adds no settings of its own, so GetTransArmorToken is still handled by
			// DirectMarketingTransaction.
			return base.ReadSetting(reader);
		}
	
		#endregion Public Methods
	}

	#endregion HotelTransaction
}
