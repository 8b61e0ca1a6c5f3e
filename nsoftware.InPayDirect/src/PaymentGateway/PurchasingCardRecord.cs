/*
 * Holds the Level 2 purchasing-card fields for one transaction: sixteen length-limited text
 * buffers, plus a card type, a commercial card type and a line-item count. The constructor and
 * ResetFields put every field at its default, and card type 0 is a default that BuildRecord
 * rejects, so a caller must set the card type before building. BuildRecord checks the fields that
 * the card type requires, writes a PC2 record with tagged fields that depend on the card type, and
 * adds that record to the caller's FieldList. WriteAggregate and ParseAggregate carry the same
 * fields as FDMSModuleAggregate/Level2Addendum XML, and PurchasingCardData uses them for its
 * aggregate and ParseAggregate setting.
 */
namespace PaymentGateway {
	#region PurchasingCardRecord
	using System;
	using System.Security.Cryptography;
	using System.Windows.Forms;

	/// <summary>
	/// Level 2 purchasing-card data. It checks the fields required by the card brand and writes the
	/// PC2 request record.
	/// </summary>
	sealed class PurchasingCardRecord : BaseRequest
	{
		/// <summary>
		/// Takes values 0–3 through SetCardType; BuildRecord writes a record only for 1, 2 and 3.
		/// </summary>
		private int cardType = 0;
		/// <summary>
		/// Takes values 0–4 through SetCommercialCardType; BuildRecord writes it as field "19" only
		/// when it is above zero.
		/// </summary>
		private int commercialCardType = 0;
		/// <summary>
		/// The line-item count is used only by the MasterCard record, as a two-digit count that
		/// includes this record.
		/// </summary>
		private int lineItemCount = 0;

		/// <summary>
		/// BuildRecord reads this buffer directly as well as through GetTaxAmount: it matches the
		/// literal "EXEMPT" with c() and takes a numeric value with h() to choose the tax
		/// indicator.
		/// </summary>
		private TextBuffer taxAmount = new TextBuffer();
		private TextBuffer purchaseIdentifier = new TextBuffer();
		private TextBuffer destinationZip = new TextBuffer();
		private TextBuffer freightAmount = new TextBuffer();
		private TextBuffer dutyAmount = new TextBuffer();
		private TextBuffer shipFromZip = new TextBuffer();
		private TextBuffer shipToCountry = new TextBuffer();
		private TextBuffer merchantType = new TextBuffer();
		private TextBuffer merchantTaxId = new TextBuffer();
		private TextBuffer destinationState = new TextBuffer();
		private TextBuffer merchantReference = new TextBuffer();
		private TextBuffer orderDate = new TextBuffer();
		private TextBuffer freightTaxAmount = new TextBuffer();
		private TextBuffer freightTaxRate = new TextBuffer();
		private TextBuffer customerCode = new TextBuffer();
		private TextBuffer discountAmount = new TextBuffer();

		#region Constructor

		/// <summary>
		/// Calls ResetFields so that a new record starts with the same defaults as a reset one,
		/// including MerchantType "0000" and card type 0.
		/// </summary>
		internal PurchasingCardRecord()
		{
			ResetFields();
		}

		#endregion Constructor

		#region Public Properties

		public int GetLineItemCount()
		{
			return lineItemCount;
		}

		/// <summary>
		/// The value is stored without a range check; PurchasingCardData does not call this method,
		/// so the count stays 0 unless another caller sets it.
		/// </summary>
		public int SetLineItemCount(int value)
		{
			lineItemCount = value;
			return 0;
		}

		/// <summary>
		/// Each string getter returns the current text of its buffer, which is empty after a reset
		/// unless the reset sets a default.
		/// </summary>
		public string GetOrderDate()
		{
			return orderDate.S();
		}

		public string GetFreightTaxAmount()
		{
			return freightTaxAmount.S();
		}

		public string GetFreightTaxRate()
		{
			return freightTaxRate.S();
		}

		public string GetCustomerCode()
		{
			return customerCode.S();
		}

		public string GetDiscountAmount()
		{
			return discountAmount.S();
		}

		public int GetCardType()
		{
			return this.cardType;
		}

		public string GetMerchantReference()
		{
			return merchantReference.S();
		}

		public string GetTaxAmount()
		{
			return taxAmount.S();
		}

		public string GetPurchaseIdentifier()
		{
			return this.purchaseIdentifier.S();
		}

		public string GetDestinationZip()
		{
			return destinationZip.S();
		}


		public string GetFreightAmount()
		{
			return freightAmount.S();
		}

		public string GetDutyAmount()
		{
			return dutyAmount.S();
		}

		public string GetShipFromZip()
		{
			return shipFromZip.S();
		}

		public string GetShipToCountry()
		{
			return this.shipToCountry.S();
		}


		public string GetMerchantType()
		{
			return merchantType.S();
		}

		public string GetMerchantTaxId()
		{
			return merchantTaxId.S();
		}


		public string GetDestinationState()
		{
			return destinationState.S();
		}

		public int GetCommercialCardType()
		{
			return commercialCardType;
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Each string setter stores its value through FieldWriter.W, with that field's limit as
		/// the third argument, and returns FieldWriter.W's result.
		/// </summary>
		public int SetTaxAmount(string value)
		{
			return FieldWriter.W(taxAmount, value, 9);
		}

		public int SetPurchaseIdentifier(string value)
		{
			return FieldWriter.W(this.purchaseIdentifier, value, 25);
		}

		public int SetDestinationZip(string value)
		{
			return FieldWriter.W(destinationZip, value, 10);
		}

		public int SetFreightAmount(string value)
		{
			return FieldWriter.W(freightAmount, value, 12);
		}

		public int SetDutyAmount(string value)
		{
			return FieldWriter.W(dutyAmount, value, 12);
		}

		public int SetShipFromZip(string value)
		{
			return FieldWriter.W(shipFromZip, value, 10);
		}

		public int SetShipToCountry(string value)
		{
			return FieldWriter.W(this.shipToCountry, value, 3);
		}

		public int SetMerchantType(string value)
		{
			return FieldWriter.W(merchantType, value, 4);
		}

		public int SetMerchantTaxId(string value)
		{
			return FieldWriter.W(merchantTaxId, value, 15);
		}

		public int SetDestinationState(string value)
		{
			return FieldWriter.W(destinationState, value, 3);
		}

		public int SetMerchantReference(string value)
		{
			return FieldWriter.W(merchantReference, value, 17);
		}

		public int SetOrderDate(string value)
		{
			return FieldWriter.W(orderDate, value, 6);
		}

		public int SetFreightTaxAmount(string value)
		{
			return FieldWriter.W(freightTaxAmount, value, 12);
		}

		public int SetFreightTaxRate(string value)
		{
			return FieldWriter.W(freightTaxRate, value, 4);
		}

		public int SetCustomerCode(string value)
		{
			return FieldWriter.W(customerCode, value, 17);
		}

		public int SetDiscountAmount(string value)
		{
			return FieldWriter.W(discountAmount, value, 12);
		}

		/// <summary>
		/// Value 0 is accepted so that ResetFields can use it, even though no record can be built
		/// with it. For example, 4 or -1 throws error 593.
		/// </summary>
		public int SetCardType(int value)
		{
			if(value < 0 || value > 3)
			{
				throw new EngineException(593, "Invalid CardType.");
			}

			this.cardType = value;

			return 0;
		}

		/// <summary>
		/// The accepted range is 0–4, and 0 means that BuildRecord leaves out field "19". For
		/// example, 5 throws error 593.
		/// </summary>
		public int SetCommercialCardType(int value)
		{
			if(value < 0 || value >= 5)
			{
				throw new EngineException(593, "Invalid Commercial Card Type.");
			}

			commercialCardType = value;
			return 0;
		}

		/// <summary>
		/// This method is private and only BuildRecord calls it. A buffer whose v() is 0 counts as
		/// unset.
		/// </summary>
		private int ValidateRequiredFields()
		{
			// PurchaseIdentifier is required for every card type; card types 3 and 2 add their own
			// required fields.
			if(this.purchaseIdentifier.v() == 0)
			{
				throw new EngineException(593, "PurchaseIdentifier is a required property for all Purchasing card transactions.");
			}

			// Card types 0 and 1 need nothing beyond PurchaseIdentifier here, but BuildRecord
			// later rejects type 0.
			switch(GetCardType())
			{
				// American Express records write exactly TaxAmount, PurchaseIdentifier and
				// DestinationZip, and all three are checked here.
				case 3:
					if(taxAmount.v() == 0)
					{
						throw new EngineException(593, "TaxAmount is a required property for American Express Purchasing card transactions.");
					}
					if(destinationZip.v() == 0)
					{
						throw new EngineException(593, "DestinationZip is a required property for American Express Purchasing card transactions.");
					}
					break;

				// MasterCard records write several fields with the required flag set; this case
				// checks TaxAmount, MerchantType and MerchantTaxId, and PurchaseIdentifier was
				// checked above.
				case 2:
					if(taxAmount.v() == 0)
					{
						throw new EngineException(593, "TaxAmount is a required property for MasterCard Purchasing card transactions.");
					}
					if(merchantType.v() == 0)
					{
						throw new EngineException(593, "MerchantType is a required property for MasterCard Purchasing card transactions.");
					}
					if(merchantTaxId.v() == 0)
					{
						throw new EngineException(593, "MerchantTaxId is a required property for MasterCard Purchasing card transactions.");
					}
					break;
			}

			return 0;
		}

		/// <summary>
		/// Returns the result of records.h for the finished record; recordNumber is written into
		/// the header with 4 passed as the writer's size argument.
		/// </summary>
		public int BuildRecord(FieldList records, int recordNumber)
		{
			RecordWriter2 writer = new RecordWriter2();
			// Only the card type 1 case fills this value, and it is written as field "06".
			string taxIndicator = "";

			// Validation runs before anything is written, so a missing field throws without a
			// partial record.
			ValidateRequiredFields();

			// append level2 data
			writer.r("G.96");
			// The header order is fixed: "G.96", "PC2", the record number, and then the
			// two-character count or "00".
			writer.r("PC2");
			FieldWriter.O(writer, recordNumber, 4);

			// The MasterCard count is padded to two digits. For example, 4 items are written as
			// "05", while 12 items are written as "13".
			if(GetCardType() == 2) // MasterCard
			{
				if(this.GetLineItemCount() < 9)
				{
					writer.f('0');
				}

				writer.a(this.GetLineItemCount() + 1);
			}
			else
			{
				// American Express and card type 1 records always carry "00" in place of a
				// line-item count.
				writer.r("00");
			}

			switch(GetCardType())
			{
				// Each of the three fields passes true as the last argument of b, the same flag
				// used for the fields that ValidateRequiredFields demands.
				case 3:
					b(writer, "05", GetTaxAmount(), 12, true);
					b(writer, "08", GetPurchaseIdentifier(), 25, true);
					b(writer, "13", this.GetDestinationZip(), 10, true);
					break;
				
				// This case writes text fields with b and amount or rate fields with Q; field "07"
				// is always the literal "1".
				case 1:
					b(writer, "01", this.GetMerchantReference(), 15, false);
					b(writer, "02", GetOrderDate(), 6, false);
					Q(writer, "03", GetFreightTaxAmount(), 12, false);
					Q(writer, "04", GetFreightTaxRate(), 4, false);

					// The literal "EXEMPT" in TaxAmount sends a zero tax amount with indicator 2;
					// otherwise the indicator is 0 for a zero tax amount and 1 for a nonzero one.
					if(taxAmount.c("EXEMPT"))
					{
						Q(writer, "05", "0", 12, false);
						taxIndicator = "2";
					}
					else
					{
						Q(writer, "05", GetTaxAmount(), 12, false);
						taxIndicator = taxAmount.h() == 0 ? "0" : "1";
					}

					b(writer, "06", taxIndicator, 1, true);

					b(writer, "07", "1", 1, true);
					b(writer, "08", GetPurchaseIdentifier(), 25, true);
					b(writer, "09", GetCustomerCode(), 17, false);
					Q(writer, "10", GetDiscountAmount(), 12, false);
					Q(writer, "11", GetFreightAmount(), 12, false);
					Q(writer, "12", GetDutyAmount(), 12, false);
					b(writer, "13", this.GetDestinationZip(), 10, false);
					b(writer, "14", GetShipFromZip(), 10, false);
					b(writer, "15", GetShipToCountry(), 3, false);

					if(GetCommercialCardType() > 0)
					{
						// CommercialCardType is written only when it is nonzero.
						this.k(writer, "19", GetCommercialCardType(), 2, false);
					}

					break;

				// MasterCard writes its single-character tax indicator with f in place of b, so
				// "06" holds 'N' or 'Y' and not a digit.
				case 2:
					b(writer, "01", this.GetMerchantReference(), 17, false);
					// MasterCard tax amounts are limited to 9 characters, and the tax indicator is
					// 'N' for zero and 'Y' for nonzero.
					Q(writer, "05", GetTaxAmount(), 9, true);
					this.f(writer, "06", taxAmount.h() == 0 ? 'N' : 'Y');
					b(writer, "08", GetPurchaseIdentifier(), 25, true);
					Q(writer, "11", GetFreightAmount(), 12, false);
					Q(writer, "12", GetDutyAmount(), 12, false);
					b(writer, "13", this.GetDestinationZip(), 10, false);
					b(writer, "14", GetShipFromZip(), 10, false);
					b(writer, "15", GetShipToCountry(), 3, false);
					b(writer, "16", GetMerchantType(), 4, true);
					b(writer, "17", GetMerchantTaxId(), 15, true);
					b(writer, "18", GetDestinationState(), 3, false);

					if(GetCommercialCardType() > 0)
					{
						this.k(writer, "19", GetCommercialCardType(), 2, false);
					}

					break;

				default:
					// Card type 0, the reset default, cannot build a record.
					throw new EngineException(593, "Invalid CardType.");
			}

			// E closes the record after every field has been written. Only after that are the
			// writer's c() and J() values handed to records.
			this.E(writer);

			return records.h(writer.c(), writer.J());
		}

		public int ResetFields() 
		{
			// Errors are swallowed so that a reset never throws; every value set here passes its
			// own setter anyway.
			try
			{
				SetOrderDate("");
				SetFreightTaxAmount("");
				SetFreightTaxRate("");
				SetCustomerCode("");
				this.SetDiscountAmount("");
				
				// Because the reset card type is 0, BuildRecord on a freshly reset record throws
				// "Invalid CardType." until a type from 1 to 3 is set.
				SetCardType(0);
				SetMerchantReference("");
				
				SetTaxAmount("");
				SetPurchaseIdentifier("");
				SetDestinationZip("");
				SetFreightAmount("");
				SetDutyAmount("");
				SetShipFromZip("");
				SetShipToCountry("");
				
				// MerchantType defaults to "0000" rather than an empty string.
				this.SetMerchantType("0000");
				SetMerchantTaxId("");
				SetDestinationState("");

				SetCommercialCardType(0);
				// With the count at 0, a MasterCard record writes "0" followed by 0 + 1, so the
				// header carries "01".
				SetLineItemCount(0);
			}
			catch (EngineException)
			{
			}

			return 0;
		}

		/// <summary>
		/// The reset happens before the root check, so an aggregate rejected with error 592 still
		/// leaves the record cleared.
		/// </summary>
		public int ParseAggregate(string aggregate)
		{
			// Fields are cleared first, so any element missing from the aggregate leaves the
			// default rather than an old value.
			ResetFields();

			// The reader is set up with p(true) before g loads the aggregate text, and bN then
			// checks each path.
			XmlDocumentReader ffps_l2 = new XmlDocumentReader(this, new object());
			ffps_l2.p(true);
			ffps_l2.g(aggregate);

			// Any EngineException from bN on the root path is replaced with a 592 error that
			// carries a clearer message.
			try
			{
				// A root element other than FDMSModuleAggregate, or a missing Level2Addendum,
				// becomes error 592.
				ffps_l2.bN("/FDMSModuleAggregate");
			}
			catch (EngineException)
			{
				throw new EngineException(592, "This is not an FDMS Module Aggregate.");
			}

			try
			{
				ffps_l2.bN("/FDMSModuleAggregate/Level2Addendum");
			}
			catch (EngineException)
			{
				throw new EngineException(592, "Aggregate does not contain Level 2 data.");
			}

			XmlFieldReader l2_ElementReader = new XmlFieldReader();

			// CardType and CommercialCardType pass through their range-checked setters, so
			// out-of-range values throw 593 partway through the parse.
			SetCardType(base.W(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/CardType")));
			// The base class's W converts the element text to an integer before the range check.
			// If CardType throws here, every later field keeps its reset default.
			SetCommercialCardType(base.W(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/CommercialCardType")));
			SetOrderDate(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/OrderDate"));
			SetFreightTaxAmount(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/FreightTaxAmount"));
			SetFreightTaxRate(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/FreightTaxRate"));
			SetCustomerCode(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/CustomerCode"));
			SetDiscountAmount(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/DiscountAmount"));
			SetMerchantReference(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/MerchantReference"));
			SetTaxAmount(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/TaxAmount"));
			SetPurchaseIdentifier(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/PurchaseIdentifier"));
			// The XML element is ShipToZip but the field is DestinationZip, the same mapping that
			// WriteAggregate uses.
			SetDestinationZip(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/ShipToZip"));
			SetFreightAmount(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/FreightAmount"));
			SetDutyAmount(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/DutyAmount"));
			SetShipFromZip(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/ShipFromZip"));
			// ShipToCountry is read as WriteAggregate writes it; DestinationCountry is still
			// accepted when ShipToCountry is empty.
			string shipToCountryValue = l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/ShipToCountry");
			if(string.IsNullOrEmpty(shipToCountryValue))
			{
				shipToCountryValue = l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/DestinationCountry");
			}
			SetShipToCountry(shipToCountryValue);
			SetMerchantType(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/MerchantType"));
			SetMerchantTaxId(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/MerchantTaxId"));
			SetDestinationState(l2_ElementReader.B(ffps_l2, "/FDMSModuleAggregate/Level2Addendum/DestinationState"));

			return 0;
		}

		/// <summary>
		/// Appends to the caller's buffer without clearing it; PurchasingCardData passes a new
		/// buffer on each call. FieldWriter.O(false) sets the writer mode first, while
		/// HotelTransaction.ToAggregateXml passes true, so each aggregate sets the mode it needs.
		/// </summary>
		public int WriteAggregate(TextBuffer buffer)
		{
			FieldWriter.O(false);
			buffer.f("<FDMSModuleAggregate><Level2Addendum>");
			FieldWriter.p(buffer, "OrderDate", GetOrderDate());
			FieldWriter.p(buffer, "FreightTaxAmount", GetFreightTaxAmount());
			FieldWriter.p(buffer, "FreightTaxRate", GetFreightTaxRate());
			FieldWriter.p(buffer, "CustomerCode", GetCustomerCode());
			FieldWriter.p(buffer, "DiscountAmount", GetDiscountAmount());
			FieldWriter.h(buffer, "CardType", GetCardType());
			FieldWriter.p(buffer, "MerchantReference", GetMerchantReference());
			FieldWriter.p(buffer, "TaxAmount", GetTaxAmount());
			FieldWriter.p(buffer, "PurchaseIdentifier", GetPurchaseIdentifier());
			FieldWriter.p(buffer, "ShipToZip", GetDestinationZip());
			FieldWriter.p(buffer, "FreightAmount", GetFreightAmount());
			FieldWriter.p(buffer, "DutyAmount", GetDutyAmount());
			FieldWriter.p(buffer, "ShipFromZip", GetShipFromZip());
			FieldWriter.p(buffer, "ShipToCountry", GetShipToCountry());
			FieldWriter.p(buffer, "MerchantType", GetMerchantType());
			FieldWriter.p(buffer, "MerchantTaxId", GetMerchantTaxId());
			FieldWriter.p(buffer, "DestinationState", GetDestinationState());
			// Unlike BuildRecord, the aggregate always includes CommercialCardType, even when it
			// is 0, so ParseAggregate finds the value it expects.
			FieldWriter.h(buffer, "CommercialCardType", GetCommercialCardType());
			buffer.f("</Level2Addendum></FDMSModuleAggregate>");

			return 0;
		}

		#endregion Public Methods
	}

	#endregion PurchasingCardRecord
}
