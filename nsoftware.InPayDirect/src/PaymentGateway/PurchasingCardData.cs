/*
 * Wraps one PurchasingCardRecord so purchasing-card fields can be read and written, written out as
 * aggregate text, or loaded from it. The fields include tax, freight, duty, shipping zips, order
 * date and customer code. Every getter and setter passes straight through to the record and
 * returns its result unchanged, so any range or length rule lives in PurchasingCardRecord.
 * ResetData clears the record, ToAggregateXml writes it out and the ParseAggregate setting fills
 * it. Errors reach the owner only when it implements IPurchasingCardHost.
 */
namespace PaymentGateway {
	#region PurchasingCardData

	using System.Security.Cryptography;
	using System.Windows.Forms;

    sealed class PurchasingCardData : ITimeoutSettings
    {
		private IPurchasingCardHost host;
		/// <summary>
		/// Apart from the host, the only state this class keeps. It is never replaced, only reset
		/// through ResetData.
		/// </summary>
		private PurchasingCardRecord cardRecord = new PurchasingCardRecord();

		#region Constructor
		
		public PurchasingCardData (object owner, object settings) : base(settings)
		{
			if (owner is IPurchasingCardHost) 
			{
				// With any other owner, host stays null and OnError discards errors.
				host = (IPurchasingCardHost)owner;
			}
		}

		#endregion Constructor
	
		#region Overridden Event Management
		
		public override void OnError(int code, string description)
		{
			if(host != null)
			{
				host.FireError(code, description);
			}
		}
		#endregion Overridden Event Management

		#region Public Methods
		
		public int ResetData()
		{
			// Returns the record's own status from ResetFields.
			return cardRecord.ResetFields();
		}

		public string ToAggregateXml()
		{
			// A new buffer on each call, so each result holds only this one aggregate.
			TextBuffer buffer = new TextBuffer();
			cardRecord.WriteAggregate(buffer);
			return buffer.S();
		}

		public string GetOrderDate()
		{
			return cardRecord.GetOrderDate();
		}

		public string GetFreightTaxAmount()
		{
			return cardRecord.GetFreightTaxAmount();
		}

		public string GetFreightTaxRate()
		{
			return cardRecord.GetFreightTaxRate();
		}

		public string GetCustomerCode()
		{
			return cardRecord.GetCustomerCode();
		}

		public string GetDiscountAmount()
		{
			return cardRecord.GetDiscountAmount();
		}

		/// <summary>
		/// GetCardType and GetCommercialCardType are the two integer-valued fields; all the others
		/// are strings.
		/// </summary>
		public int GetCardType()
		{
			return cardRecord.GetCardType();
		}

		public string GetMerchantReference()
		{
			return cardRecord.GetMerchantReference();
		}

		public string GetTaxAmount()
		{
			return cardRecord.GetTaxAmount();
		}

		public string GetPurchaseIdentifier()
		{
			return cardRecord.GetPurchaseIdentifier();
		}

		public string GetDestinationZip()
		{
			return cardRecord.GetDestinationZip();
		}

		public string GetFreightAmount()
		{
			return cardRecord.GetFreightAmount();
		}

		public string GetDutyAmount()
		{
			return cardRecord.GetDutyAmount();
		}

		public string GetShipFromZip()
		{
			return cardRecord.GetShipFromZip();
		}

		public string GetShipToCountry()
		{
			return cardRecord.GetShipToCountry();
		}

		public string GetMerchantType()
		{
			return cardRecord.GetMerchantType();
		}

		public string GetMerchantTaxId()
		{
			return cardRecord.GetMerchantTaxId();
		}

		public string GetDestinationState()
		{
			return cardRecord.GetDestinationState();
		}

		public int GetCommercialCardType()
		{
			return cardRecord.GetCommercialCardType();
		}

		/// <summary>
		/// Setter return codes come from the record; this class adds no checks of its own.
		/// </summary>
		public int SetTaxAmount(string value)
		{
			return cardRecord.SetTaxAmount(value);
		}

		public int SetPurchaseIdentifier(string value)
		{
			return cardRecord.SetPurchaseIdentifier(value);
		}

		public int SetDestinationZip(string value)
		{
			return cardRecord.SetDestinationZip(value);
		}

		public int SetFreightAmount(string value)
		{
			return cardRecord.SetFreightAmount(value);
		}

		public int SetDutyAmount(string value)
		{
			return cardRecord.SetDutyAmount(value);
		}

		public int SetShipFromZip(string value)
		{
			return cardRecord.SetShipFromZip(value);
		}

		public int SetShipToCountry(string value)
		{
			return cardRecord.SetShipToCountry(value);
		}

		public int SetMerchantType(string value)
		{
			return cardRecord.SetMerchantType(value);
		}

		public int SetMerchantTaxId(string value)
		{
			return cardRecord.SetMerchantTaxId(value);
		}

		public int SetDestinationState(string value)
		{
			return cardRecord.SetDestinationState(value);
		}

		public int SetMerchantReference(string value)
		{
			return cardRecord.SetMerchantReference(value);
		}

		public int SetOrderDate(string value)
		{
			return cardRecord.SetOrderDate(value);
		}

		public int SetFreightTaxAmount(string value)
		{
			return cardRecord.SetFreightTaxAmount(value);
		}

		public int SetFreightTaxRate(string value)
		{
			return cardRecord.SetFreightTaxRate(value);
		}

		public int SetCustomerCode(string value)
		{
			return cardRecord.SetCustomerCode(value);
		}

		public int SetDiscountAmount(string value)
		{
			return cardRecord.SetDiscountAmount(value);
		}

		public int SetCardType(int value)
		{
			return cardRecord.SetCardType(value);
		}

		public int SetCommercialCardType(int value)
		{
			return cardRecord.SetCommercialCardType(value);
		}
		

		protected internal override string ReadSetting(FieldReader reader)
		{
			// Only ParseAggregate is handled here; any other setting name goes to the base class.
			if(reader.c("ParseAggregate"))
			{
				// When reader.y() is true nothing is parsed, and an empty string is returned, just
				// as after a parse.
				if(!reader.y())
				{
					cardRecord.ParseAggregate(reader.c());
				}
			}
			else
			{
				return base.ReadSetting(reader);
			}
			
			return "";
		}

		#endregion Public Methods
    }

    #endregion PurchasingCardData
}
