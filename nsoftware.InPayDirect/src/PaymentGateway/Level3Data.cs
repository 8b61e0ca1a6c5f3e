/*
 * Holds level-3 addendum data for card type 0 (Visa layout) and card type 1 (Mastercard layout),
 * including a list of LineItem objects. The data is output either as XML or as fixed-width records
 * appended to a FieldList. Level3Request wraps its own Level3Data, forwards the accessors and
 * exposes UseFractionalQuantities and Processor as settings. WriteRecord picks a layout; both
 * layouts start with WriteHeader and include WriteShippingFields, then add a main record, an
 * optional seller-zip entry and one record per line item. ReadLevel3Xml resets everything and then
 * refills it from the XML through the same setters user input goes through.
 */
using System;
using System.Text;

namespace PaymentGateway
{
	/// <summary>
	/// Every accessor forwards to the one Level3Data this request owns; only settings reach the
	/// base class.
	/// </summary>
	internal sealed class Level3Request:ITimeoutSettings
	{
		private Level3Data data=new Level3Data();

		public Level3Request(object owner,object settings):base(settings){
		}
		public ObjectList GetLineItems()
		{
			return data.GetLineItemList();
		}
		public string GetPurchaseIdentifier()
		{
			return data.GetPurchaseIdentifier();
		}
		public string GetLocalTax()
		{
			return data.GetLocalTax();
		}
		public string GetNationalTax()
		{
			return data.GetNationalTax();
		}
		public string GetPurchaseOrder()
		{
			return data.GetPurchaseOrder();
		}
		public string GetFreightAmount()
		{
			return data.GetFreightAmount();
		}
		public string GetDutyAmount()
		{
			return data.GetDutyAmount();
		}
		public string GetDestinationZip()
		{
			return data.GetDestinationZip();
		}
		public string GetShipFromZip()
		{
			return data.GetShipFromZip();
		}
		public string GetDestinationCountry()
		{
			return data.GetDestinationCountry();
		}
		public int GetCardType()
		{
			return data.GetCardType();
		}
		public int SetPurchaseIdentifier(string value)
		{
			return data.SetPurchaseIdentifier(value);
		}
		public int SetLocalTax(string value)
		{
			return data.SetLocalTax(value);
		}
		public int SetNationalTax(string value)
		{
			return data.SetNationalTax(value);
		}
		public int SetPurchaseOrder(string value)
		{
			return data.SetPurchaseOrder(value);
		}
		public int SetFreightAmount(string value)
		{
			return data.SetFreightAmount(value);
		}
		public int SetDutyAmount(string value)
		{
			return data.SetDutyAmount(value);
		}
		public int SetDestinationZip(string value)
		{
			return data.SetDestinationZip(value);
		}
		public int SetShipFromZip(string value)
		{
			return data.SetShipFromZip(value);
		}
		public int SetDestinationCountry(string value)
		{
			return data.SetDestinationCountry(value);
		}
		public int SetCardType(int value)
		{
			return data.SetCardType(value);
		}
		public string GetMerchantTaxId()
		{
			return data.GetMerchantTaxId();
		}
		public string GetCustomerTaxId()
		{
			return data.GetCustomerTaxId();
		}
		public string GetCommodityCode()
		{
			return data.GetCommodityCode();
		}
		public string GetDiscountAmount()
		{
			return data.GetDiscountAmount();
		}
		public string GetTaxInvoiceNumber()
		{
			return data.GetTaxInvoiceNumber();
		}
		public string GetOrderDate()
		{
			return data.GetOrderDate();
		}
		public string GetFreightTaxAmount()
		{
			return data.GetFreightTaxAmount();
		}
		public string GetFreightTaxRate()
		{
			return data.GetFreightTaxRate();
		}
		public int SetMerchantTaxId(string value)
		{
			return data.SetMerchantTaxId(value);
		}
		public int SetCustomerTaxId(string value)
		{
			return data.SetCustomerTaxId(value);
		}
		public int SetCommodityCode(string value)
		{
			return data.SetCommodityCode(value);
		}
		public int SetDiscountAmount(string value)
		{
			return data.SetDiscountAmount(value);
		}
		public int SetTaxInvoiceNumber(string value)
		{
			return data.SetTaxInvoiceNumber(value);
		}
		public int SetOrderDate(string value)
		{
			return data.SetOrderDate(value);
		}
		public int SetFreightTaxAmount(string value)
		{
			return data.SetFreightTaxAmount(value);
		}
		public int SetFreightTaxRate(string value)
		{
			return data.SetFreightTaxRate(value);
		}
		public string GetAlternateTaxAmount()
		{
			return data.GetAlternateTaxAmount();
		}
		public string GetAlternateTaxId()
		{
			return data.GetAlternateTaxId();
		}
		public int SetAlternateTaxAmount(string value)
		{
			return data.SetAlternateTaxAmount(value);
		}
		public int SetAlternateTaxId(string value)
		{
			return data.SetAlternateTaxId(value);
		}
		/// <summary>
		/// A new buffer is made on every call, so ToXml output is never shared between calls.
		/// </summary>
		public string ToXml()
		{
			TextBuffer buffer=new TextBuffer();
			data.WriteXml(buffer);
			return buffer.S();
		}
		public int Reset()
		{
			return data.Reset();
		}
		/// <summary>
		/// Two setting names are checked here before falling back to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader field)
		{
			bool flag=!field.c("UseFractionalQuantities");
			if(!flag)
			{
				flag=!field.y();
			    // The flag is reported as "True" or "False"; storing takes field.I() directly with
			    // no range check.
			    if(!flag)return data.useFractionalQuantities?"True":"False";else {
				data.useFractionalQuantities=field.I();
				return "";
				}
			}
			else 			{
				flag=!field.c("Processor");
				if(!flag)
				{
					flag=!field.y();
				    if(!flag)return string.Concat("",data.GetProcessor());else {
					// SetProcessor throws 503 for any value outside 0–1.
					data.SetProcessor(field.Q());
					return "";
					}
				}
				else return base.ReadSetting(field);
			}
		}
	}
	/// <summary>
	/// Text fields are kept in separate TextBuffers; cardType and processor are ints limited by
	/// their setters to 0–1.
	/// </summary>
	internal sealed class Level3Data:DataRecordBase
	{
		/// <summary>
		/// Public and read directly by both record layouts and by WriteXml, where it changes the
		/// quantity fields or the indicator written.
		/// </summary>
		public bool useFractionalQuantities;

		private TextBuffer totalAuthorizedAmount=new TextBuffer();

		private TextBuffer purchaseIdentifier=new TextBuffer();

		private TextBuffer localTax=new TextBuffer();

		private TextBuffer nationalTax=new TextBuffer();

		private TextBuffer purchaseOrder=new TextBuffer();

		private TextBuffer freightAmount=new TextBuffer();

		private TextBuffer dutyAmount=new TextBuffer();

		private TextBuffer destinationZip=new TextBuffer();

		private TextBuffer shipFromZip=new TextBuffer();

		private TextBuffer destinationCountry=new TextBuffer();

		private TextBuffer sellerReference=new TextBuffer();

		private TextBuffer sellerTaxId=new TextBuffer();

		private TextBuffer sellerZip=new TextBuffer();

		private TextBuffer merchantTaxId=new TextBuffer();

		private TextBuffer customerTaxId=new TextBuffer();

		private TextBuffer commodityCode=new TextBuffer();

		private TextBuffer discountAmount=new TextBuffer();

		private TextBuffer taxInvoiceNumber=new TextBuffer();

		private TextBuffer orderDate=new TextBuffer();

		private TextBuffer freightTaxAmount=new TextBuffer();

		private TextBuffer freightTaxRate=new TextBuffer();

		/// <summary>
		/// The per-index getters cast entries to LineItem, so this list, which GetLineItemList
		/// hands out, must hold only LineItem objects or the casts throw InvalidCastException.
		/// </summary>
		private ObjectList lineItems=new ObjectList();

		private TextBuffer alternateTaxAmount=new TextBuffer();

		private TextBuffer alternateTaxId=new TextBuffer();

		private int processor;

		private int cardType;

		/// <summary>
		/// Any exception from Reset is discarded, so construction always succeeds even if a setter
		/// throws.
		/// </summary>
		public Level3Data()
		{
		try
			{
				Reset();
			}
		catch(System.Exception)
			{
			}
		}
		public string GetTotalAuthorizedAmount()
		{
			return this.totalAuthorizedAmount.S();
		}
		public string GetPurchaseIdentifier()
		{
			return this.purchaseIdentifier.S();
		}
		public string GetLocalTax()
		{
			return localTax.S();
		}
		public string GetNationalTax()
		{
			return this.nationalTax.S();
		}
		public string GetPurchaseOrder()
		{
			return purchaseOrder.S();
		}
		public string GetFreightAmount()
		{
			return freightAmount.S();
		}
		public string GetDutyAmount()
		{
			return dutyAmount.S();
		}
		public string GetDestinationZip()
		{
			return destinationZip.S();
		}
		public string GetShipFromZip()
		{
			return shipFromZip.S();
		}
		public string GetDestinationCountry()
		{
			return this.destinationCountry.S();
		}
		public int GetCardType()
		{
			return cardType;
		}
		public string GetSellerReference()
		{
			return sellerReference.S();
		}
		public string GetSellerTaxId()
		{
			return this.sellerTaxId.S();
		}
		public string GetSellerZip()
		{
			return sellerZip.S();
		}
		public int GetProcessor()
		{
			return this.processor;
		}
		public int SetTotalAuthorizedAmount(string value)
		{
			// The 12 here is also the width WriteHeader gives this amount; the other setters
			// likewise pass the width their field gets when written.
			return base.Formatter.B(this.totalAuthorizedAmount,value,12,2);
		}
		public int SetPurchaseIdentifier(string value)
		{
			return base.Formatter.B(this.purchaseIdentifier,value,25,0);
		}
		public int SetLocalTax(string value)
		{
			// Unlike the other amounts, this passes 0 as the last argument; WriteHeader also
			// checks the stored text against "EXEMPT".
			return base.Formatter.B(localTax,value,12,0);
		}
		public int SetNationalTax(string value)
		{
			return base.Formatter.B(this.nationalTax,value,12,2);
		}
		public int SetPurchaseOrder(string value)
		{
			return base.Formatter.B(purchaseOrder,value,17,0);
		}
		public int SetFreightAmount(string value)
		{
			return base.Formatter.B(freightAmount,value,12,2);
		}
		public int SetDutyAmount(string value)
		{
			return base.Formatter.B(dutyAmount,value,12,2);
		}
		public int SetDestinationZip(string value)
		{
			return base.Formatter.B(destinationZip,value,10,1);
		}
		public int SetShipFromZip(string value)
		{
			return base.Formatter.B(shipFromZip,value,10,1);
		}
		public int SetDestinationCountry(string value)
		{
			return base.Formatter.B(this.destinationCountry,value,3,1);
		}
		public int SetCardType(int value)
		{
			// Only 0 or 1 pass; for example 2 throws 503, although the level-2 card type accepts
			// 2.
			if(!(value<0?false:value<2))throw new EngineException(503,"Invalid Card Type.");
			cardType=value;
			return 0;
		}
		public int SetSellerReference(string value)
		{
			// The seller fields go straight to TextBuffer.g without a width; the seller reference
			// is later given 2 positions, and the seller tax id is written with no width at all.
			return sellerReference.g(value);
		}
		public int SetSellerTaxId(string value)
		{
			return this.sellerTaxId.g(value);
		}
		public int SetSellerZip(string value)
		{
			return sellerZip.g(value);
		}
		public int SetProcessor(int value)
		{
			if(!(value<0?false:value<2))throw new EngineException(503,"Invalid Processor.");
			this.processor=value;
			return 0;
		}
		public string GetMerchantTaxId()
		{
			return this.merchantTaxId.S();
		}
		public string GetCustomerTaxId()
		{
			return customerTaxId.S();
		}
		public string GetCommodityCode()
		{
			return commodityCode.S();
		}
		public string GetDiscountAmount()
		{
			return discountAmount.S();
		}
		public string GetTaxInvoiceNumber()
		{
			return taxInvoiceNumber.S();
		}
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
		public int SetMerchantTaxId(string value)
		{
			return base.Formatter.B(this.merchantTaxId,value,20,1);
		}
		public int SetCustomerTaxId(string value)
		{
			return base.Formatter.B(customerTaxId,value,13,1);
		}
		public int SetCommodityCode(string value)
		{
			return base.Formatter.B(commodityCode,value,4,1);
		}
		public int SetDiscountAmount(string value)
		{
			return base.Formatter.B(discountAmount,value,12,2);
		}
		public int SetTaxInvoiceNumber(string value)
		{
			return base.Formatter.B(taxInvoiceNumber,value,15,1);
		}
		public int SetOrderDate(string value)
		{
			return base.Formatter.B(orderDate,value,6,2);
		}
		public int SetFreightTaxAmount(string value)
		{
			return base.Formatter.B(freightTaxAmount,value,12,2);
		}
		public int SetFreightTaxRate(string value)
		{
			return base.Formatter.B(freightTaxRate,value,4,2);
		}
		public string GetLineItemCommodityCode(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetCommodityCode();
		}
		public string GetLineItemDescription(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetDescription();
		}
		public string GetLineItemProductCode(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetProductCode();
		}
		public int GetLineItemQuantity(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetQuantity();
		}
		public string GetLineItemUnits(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetUnits();
		}
		public string GetLineItemUnitCost(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetUnitCost();
		}
		public string GetLineItemTaxAmount(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetTaxAmount();
		}
		public string GetLineItemTaxRate(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetTaxRate();
		}
		public string GetLineItemDiscountAmount(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetDiscountAmount();
		}
		public string GetLineItemTotal(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetTotal();
		}
		protected internal int TruncateLineItems(int count)
		{
			// A count of 0 clears the list; any other count goes to SetCount.
			if(count==0)lineItems.Clear();
			else lineItems.SetCount(count);
			return 0;
		}
		protected internal int GetLineItemCount()
		{
			return lineItems.l();
		}
		public ObjectList GetLineItemList()
		{
			return lineItems;
		}
		public string GetAlternateTaxAmount()
		{
			return alternateTaxAmount.S();
		}
		public string GetAlternateTaxId()
		{
			return alternateTaxId.S();
		}
		public int SetAlternateTaxAmount(string value)
		{
			return base.Formatter.B(alternateTaxAmount,value,9,2);
		}
		public int SetAlternateTaxId(string value)
		{
			return base.Formatter.B(alternateTaxId,value,15,1);
		}
		public string GetLineItemTaxType(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetTaxType();
		}
		public bool IsLineItemTaxIncluded(int index)
		{
			return ((LineItem)lineItems.Get(index)).IsTaxIncluded();
		}
		public string GetLineItemDiscountRate(int index)
		{
			return ((LineItem)lineItems.Get(index)).GetDiscountRate();
		}
		public int WriteRecord(RecordWriter2 writer,FieldList records)
		{
			// 0 selects the Visa layout and 1 the Mastercard layout; any other value throws 605.
			switch(GetCardType())
			{
			case 0:
			return WriteVisaRecord(writer,records);
			case 1:
			return WriteMastercardRecord(writer,records);
			default:
			throw new EngineException(605,"Invalid CardType.");
			}
		}
		/// <summary>
		/// Writes the header and Visa fields into writer and adds that record to records, then adds
		/// the seller zip if present, then adds one item record per line item in list order.
		/// </summary>
		public int WriteVisaRecord(RecordWriter2 writer,FieldList records)
		{
			RecordWriter2 itemWriter;
			// The same D test on the seller tax id picks the header record type here and later
			// decides whether the tax id itself is written.
			bool flag=base.D(GetSellerTaxId())<=0;
			if(!flag)
			{
			this.WriteHeader(writer,"@BBC");
			}
			else
			{
			this.WriteHeader(writer,"@B@C");
			}
			base.Formatter.Y(writer,GetMerchantTaxId(),20);
			base.Formatter.Y(writer,GetCustomerTaxId(),13);
			base.Formatter.Y(writer,GetCommodityCode(),4);
			base.Formatter.a(writer,GetDiscountAmount(),12);
			WriteShippingFields(writer);
			base.Formatter.Y(writer,GetTaxInvoiceNumber(),15);
			base.Formatter.a(writer,GetOrderDate(),6);
			base.Formatter.a(writer,GetFreightTaxAmount(),12);
			base.Formatter.a(writer,GetFreightTaxRate(),4);
			// The line item count gets 3 positions.
			base.Formatter.O(writer,GetLineItemCount(),3);
			flag=base.D(GetSellerTaxId())<=0;
			if(!flag)
			{
			writer.r(GetSellerTaxId());
			}
			// After the optional seller tax id come the fixed text "001" and the seller reference
			// in 2 positions.
			writer.r("001");
			base.Formatter.Y(writer,GetSellerReference(),2);
			base.Formatter.E(writer,23);
			base.Formatter.g(writer);
			records.Add(writer.h(),writer.J());
			// The seller zip, when D of it is positive, becomes its own entry after the main
			// record and before any line item.
			flag=base.D(GetSellerZip())<=0;
			if(!flag)
			{
			records.Add(sellerZip.S(),sellerZip.v());
			}
			// One itemWriter is reused for every item; y() is called at the start of each pass,
			// before its fields are written.
			itemWriter=new RecordWriter2();
			for(int index=0;index<GetLineItemCount();index++)
			{
			itemWriter.y();
			base.Formatter.E(itemWriter,2);
			base.Formatter.v(itemWriter,'K');
			base.Formatter.v(itemWriter,'5');
			base.Formatter.v(itemWriter,'.');
			base.Formatter.v(itemWriter,'Z');
			base.Formatter.B(itemWriter,"L@@@@");
			base.Formatter.B(itemWriter,"VISA");
			// Item fields: commodity code (12), description (35), product code (12), quantity,
			// units (12), unit cost (10) plus a fixed "00", tax amount (12), tax rate (4),
			// discount (12), total (12).
			base.Formatter.Y(itemWriter,GetLineItemCommodityCode(index),12);
			base.Formatter.Y(itemWriter,GetLineItemDescription(index),35);
			base.Formatter.Y(itemWriter,GetLineItemProductCode(index),12);
			// Both branches fill 12 positions: the quantity in 12, or the quantity in 8 followed
			// by 0 in 4, so the item layout stays the same length either way.
			flag=!useFractionalQuantities;
			if(!flag)
			{
			base.Formatter.O(itemWriter,GetLineItemQuantity(index),12);
			}
			else
			{
			base.Formatter.O(itemWriter,GetLineItemQuantity(index),8);
			base.Formatter.O(itemWriter,0,4);
			}
			base.Formatter.Y(itemWriter,GetLineItemUnits(index),12);
			base.Formatter.a(itemWriter,GetLineItemUnitCost(index),10);
			base.Formatter.B(itemWriter,"00");
			base.Formatter.a(itemWriter,GetLineItemTaxAmount(index),12);
			base.Formatter.a(itemWriter,GetLineItemTaxRate(index),4);
			base.Formatter.a(itemWriter,GetLineItemDiscountAmount(index),12);
			base.Formatter.a(itemWriter,GetLineItemTotal(index),12);
			base.Formatter.E(itemWriter,23);
			base.Formatter.g(itemWriter);
			records.Add(itemWriter.h(),itemWriter.J());
			}
			return 0;
		}
		/// <summary>
		/// Same record order as the Visa layout, but the header has no tax IDs, commodity code or
		/// discount, and every item carries Mastercard-specific flags.
		/// </summary>
		public int WriteMastercardRecord(RecordWriter2 writer,FieldList records)
		{
			// 'N' when the alternate tax amount passes c("") or c("0"), otherwise 'Y'.
			char alternateTaxFlag=!(!alternateTaxAmount.c("")&&!alternateTaxAmount.c("0"))?'N':'Y';
			RecordWriter2 itemWriter;
			char discountFlag;
			bool flag=base.D(GetSellerTaxId())<=0;
			if(!flag)
			{
			this.WriteHeader(writer,"@BBE");
			}
			else
			{
			this.WriteHeader(writer,"@@@E");
			}
			WriteShippingFields(writer);
			base.Formatter.v(writer,alternateTaxFlag);
			base.Formatter.a(writer,GetAlternateTaxAmount(),9);
			base.Formatter.O(writer,GetLineItemCount(),3);
			flag=base.D(GetSellerTaxId())<=0;
			if(!flag)
			{
			writer.r(GetSellerTaxId());
			}
			base.Formatter.E(writer,23);
			base.Formatter.g(writer);
			records.Add(writer.h(),writer.J());
			flag=base.D(GetSellerZip())<=0;
			if(!flag)
			{
			records.Add(sellerZip.S(),sellerZip.v());
			}
			itemWriter=new RecordWriter2();
			for(int index=0;index<GetLineItemCount();index++)
			{
			// Per item, 'N' when D of the discount is 0 or its text compares equal to "0",
			// otherwise 'Y'; for example "0" gives 'N' and "1.25" gives 'Y'.
			discountFlag=!(base.D(GetLineItemDiscountAmount(index))!=0&&CompareText(GetLineItemDiscountAmount(index),"0")!=0)?'N':'Y';
			itemWriter.y();
			base.Formatter.E(itemWriter,2);
			base.Formatter.v(itemWriter,'K');
			base.Formatter.v(itemWriter,'5');
			base.Formatter.v(itemWriter,'.');
			base.Formatter.v(itemWriter,'Z');
			base.Formatter.B(itemWriter,"L@@@@");
			base.Formatter.B(itemWriter,"MCRD");
			base.Formatter.Y(itemWriter,GetLineItemDescription(index),35);
			base.Formatter.Y(itemWriter,GetLineItemProductCode(index),12);
			base.Formatter.O(itemWriter,GetLineItemQuantity(index),12);
			base.Formatter.Y(itemWriter,GetLineItemUnits(index),12);
			// The document-level alternate tax id is repeated on every item record.
			base.Formatter.Y(itemWriter,GetAlternateTaxId(),15);
			base.Formatter.a(itemWriter,GetLineItemTaxRate(index),4);
			base.Formatter.Y(itemWriter,GetLineItemTaxType(index),4);
			base.Formatter.a(itemWriter,GetLineItemTaxAmount(index),12);
			base.Formatter.v(itemWriter,discountFlag);
			base.Formatter.v(itemWriter,IsLineItemTaxIncluded(index)?'Y':'N');
			// The total gets 9 positions here, against 12 in the Visa layout.
			base.Formatter.a(itemWriter,GetLineItemTotal(index),9);
			base.Formatter.v(itemWriter,'D');
			base.Formatter.a(itemWriter,GetLineItemDiscountAmount(index),12);
			base.Formatter.a(itemWriter,GetLineItemDiscountRate(index),5);
			// Quantity is always 12 wide in this layout; the setting changes only this indicator,
			// '4' when fractional quantities are on and a space when they are off.
			flag=!useFractionalQuantities;
			if(!flag)
			{
			base.Formatter.v(itemWriter,'4');
			}
			else
			{
			base.Formatter.v(itemWriter,' ');
			}
			base.Formatter.v(itemWriter,' ');
			base.Formatter.E(itemWriter,23);
			base.Formatter.g(itemWriter);
			records.Add(itemWriter.h(),itemWriter.J());
			}
			return 0;
		}
		/// <summary>
		/// Shared by both layouts: record type (4), total authorized amount (12), a fixed '1',
		/// purchase identifier (25), local tax flag and amount (12), national tax flag and amount
		/// (12), purchase order (17).
		/// </summary>
		private int WriteHeader(RecordWriter2 writer,string recordType)
		{
			// '0' when D of the national tax is 0 or its text is "0", otherwise '1'.
			char nationalTaxFlag=!(base.D(this.GetNationalTax())!=0&&CompareText(this.GetNationalTax(),"0")!=0)?'0':'1';
			char localTaxFlag='0';
			// Text "EXEMPT" gives '2' and writes "0" as the amount instead of the text; otherwise
			// h() of 0 gives '0' and anything else '1'.
			if(localTax.c("EXEMPT"))localTaxFlag='2';
			else localTaxFlag=localTax.h()==0?'0':'1';
			base.Formatter.Y(writer,recordType,4);
			base.Formatter.a(writer,GetTotalAuthorizedAmount(),12);
			base.Formatter.v(writer,'1');
			base.Formatter.Y(writer,GetPurchaseIdentifier(),25);
			base.Formatter.v(writer,localTaxFlag);
			base.Formatter.a(writer,localTaxFlag=='2'?"0":GetLocalTax(),12);
			base.Formatter.v(writer,nationalTaxFlag);
			base.Formatter.a(writer,this.GetNationalTax(),12);
			base.Formatter.Y(writer,GetPurchaseOrder(),17);
			return 0;
		}
		/// <summary>
		/// Freight (12), duty (12), destination zip (10), ship-from zip (10) and destination
		/// country (3), written in the same order in both layouts.
		/// </summary>
		private int WriteShippingFields(RecordWriter2 writer)
		{
			base.Formatter.a(writer,GetFreightAmount(),12);
			base.Formatter.a(writer,GetDutyAmount(),12);
			base.Formatter.Y(writer,GetDestinationZip(),10);
			base.Formatter.Y(writer,this.GetShipFromZip(),10);
			base.Formatter.Y(writer,GetDestinationCountry(),3);
			return 0;
		}
		public int WriteXml(TextBuffer buffer)
		{
			buffer.q();
			buffer.f("<VitalModuleAggregate>\n<Level3Addendum>\n");
			base.Formatter.p(buffer,"TotalAuthorizedAmount",GetTotalAuthorizedAmount());
			base.Formatter.p(buffer,"PurchaseIdentifier",GetPurchaseIdentifier());
			base.Formatter.p(buffer,"LocalTax",GetLocalTax());
			base.Formatter.p(buffer,"NationalTax",this.GetNationalTax());
			base.Formatter.p(buffer,"PurchaseOrder",GetPurchaseOrder());
			base.Formatter.p(buffer,"FreightAmount",GetFreightAmount());
			base.Formatter.p(buffer,"DutyAmount",GetDutyAmount());
			base.Formatter.p(buffer,"DestinationZip",GetDestinationZip());
			base.Formatter.p(buffer,"ShipFromZip",this.GetShipFromZip());
			base.Formatter.p(buffer,"DestinationCountry",GetDestinationCountry());
			// Written as "VISA" for 0 and "MCRD" otherwise; ReadLevel3Reader maps these back to 0
			// and 1.
			base.Formatter.p(buffer,"CardType",GetCardType()==0?"VISA":"MCRD");
			base.Formatter.p(buffer,"MerchantTaxId",GetMerchantTaxId());
			base.Formatter.p(buffer,"CustomerTaxId",GetCustomerTaxId());
			base.Formatter.p(buffer,"CommodityCode",GetCommodityCode());
			base.Formatter.p(buffer,"DiscountAmount",GetDiscountAmount());
			base.Formatter.p(buffer,"TaxInvoiceNumber",GetTaxInvoiceNumber());
			base.Formatter.p(buffer,"OrderDate",GetOrderDate());
			base.Formatter.p(buffer,"FreightTaxAmount",GetFreightTaxAmount());
			base.Formatter.p(buffer,"FreightTaxRate",GetFreightTaxRate());
			base.Formatter.p(buffer,"AlternateTaxAmount",GetAlternateTaxAmount());
			base.Formatter.p(buffer,"AlternateTaxId",GetAlternateTaxId());
			// Written only when true, and then as "1"; the reader treats anything other than
			// exactly "1" as false.
			bool flag=!useFractionalQuantities;
			if(!flag)
			{
			base.Formatter.p(buffer,"UseFractionalQuantities","1");
			}
			// The LineItems element is always written, even with no items, so reading back finds
			// it.
			buffer.f("<LineItems>\n");
			for(int index=0;index<GetLineItemCount();index++)
			{
			buffer.f("<LineItem>\n");
			base.Formatter.p(buffer,"CommodityCode",GetLineItemCommodityCode(index));
			base.Formatter.p(buffer,"Description",GetLineItemDescription(index));
			base.Formatter.p(buffer,"ProductCode",GetLineItemProductCode(index));
			base.Formatter.h(buffer,"Quantity",GetLineItemQuantity(index));
			base.Formatter.p(buffer,"Units",GetLineItemUnits(index));
			base.Formatter.p(buffer,"UnitCost",GetLineItemUnitCost(index));
			base.Formatter.p(buffer,"TaxAmount",GetLineItemTaxAmount(index));
			base.Formatter.p(buffer,"TaxRate",GetLineItemTaxRate(index));
			base.Formatter.p(buffer,"DiscountAmount",GetLineItemDiscountAmount(index));
			base.Formatter.p(buffer,"Total",GetLineItemTotal(index));
			base.Formatter.p(buffer,"TaxType",GetLineItemTaxType(index));
			// Written as "True"/"False"; the reader compares the value with "true" through
			// CompareText.
			base.Formatter.p(buffer,"TaxIncluded",IsLineItemTaxIncluded(index)?"True":"False");
			base.Formatter.p(buffer,"DiscountRate",GetLineItemDiscountRate(index));
			buffer.f("</LineItem>\n");
			}
			buffer.f("</LineItems>\n</Level3Addendum>\n</VitalModuleAggregate>");
			return 0;
		}
		/// <summary>
		/// Reset clears all fields, line items and the processor first; the XML holds no processor,
		/// so after reading it is always 0.
		/// </summary>
		public int ReadLevel3Xml(string xml)
		{
			Reset();
			XmlDocumentReader reader=new XmlDocumentReader(this,new object());
			reader.p(true);
			reader.g(xml);
			try
			{
				// A missing root or addendum element becomes EngineException 592 with its own
				// message.
				reader.bN("/VitalModuleAggregate");
			}
		catch(EngineException)
		{
			throw new EngineException(592,"This is not a Vital Module Aggregate.");
		}
		try
			{
				reader.bN("/VitalModuleAggregate/Level3Addendum");
			}
		catch(EngineException)
		{
			throw new EngineException(592,"Aggregate does not contain Level 3 data.");
		}
		return ReadLevel3Reader(reader);
		}
		/// <summary>
		/// Doesn't reset on its own; called directly, it overwrites every field it reads, but the
		/// seller fields and processor keep their values.
		/// </summary>
		public int ReadLevel3Reader(XmlDocumentReader reader)
		{
		XmlFieldReader fields=new	XmlFieldReader();
		SetTotalAuthorizedAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/TotalAuthorizedAmount"));
		SetPurchaseIdentifier(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/PurchaseIdentifier"));
		SetLocalTax(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/LocalTax"));
		this.SetNationalTax(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/NationalTax"));
		SetPurchaseOrder(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/PurchaseOrder"));
		SetFreightAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/FreightAmount"));
		this.SetDutyAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/DutyAmount"));
		SetDestinationZip(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/DestinationZip"));
		SetShipFromZip(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/ShipFromZip"));
		SetDestinationCountry(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/DestinationCountry"));
		SetMerchantTaxId(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/MerchantTaxId"));
		SetCustomerTaxId(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/CustomerTaxId"));
		SetCommodityCode(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/CommodityCode"));
		SetDiscountAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/DiscountAmount"));
		SetTaxInvoiceNumber(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/TaxInvoiceNumber"));
		SetOrderDate(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/OrderDate"));
		SetFreightTaxAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/FreightTaxAmount"));
		SetFreightTaxRate(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/FreightTaxRate"));
		SetAlternateTaxAmount(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/AlternateTaxAmount"));
		SetAlternateTaxId(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/AlternateTaxId"));
		// Only a value equal to "VISA" by CompareText gives 0; any other text, including an empty
		// one, gives 1.
		SetCardType(CompareText(fields.B(reader,"/VitalModuleAggregate/Level3Addendum/CardType"),"VISA")==0?0:1);
		useFractionalQuantities=fields.B(reader,"/VitalModuleAggregate/Level3Addendum/UseFractionalQuantities").Equals("1");
		try
			{
				// Without a LineItems element this returns 0 before the list is touched, so the
				// header fields stay set and the list keeps what it held, which is empty after
				// ReadLevel3Xml's Reset.
				reader.bN("/VitalModuleAggregate/Level3Addendum/LineItems");
			}
		catch(EngineException)
			{
				return 0;
			}
		// Each item is read with its index put into the [%i] part of the path, from 0 up to the
		// count given by kk().
		int count=reader.kk();
		LineItem item;
		bool flag=!(lineItems==null);
		// The null check rebuilds the list if needed, and Clear drops old items, so afterwards the
		// list holds exactly the items read, in document order.
		if(!flag)lineItems=new ObjectList();
		lineItems.Clear();
		for(int index=0;index<count;index++)
		{
		item=new LineItem();
		item.SetCommodityCode(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/CommodityCode",index));
		item.SetDescription(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/Description",index));
		item.SetProductCode(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/ProductCode",index));
		// Quantity passes through W into the int the item stores.
		item.SetQuantity(W(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/Quantity",index)));
		item.SetUnits(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/Units",index));
		item.SetUnitCost(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/UnitCost",index));
		item.SetTaxAmount(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/TaxAmount",index));
		item.SetTaxRate(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/TaxRate",index));
		item.SetDiscountAmount(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/DiscountAmount",index));
		item.SetTotal(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/Total",index));
		item.SetTaxType(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/TaxType",index));
		item.SetTaxIncluded(CompareText(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/TaxIncluded",index),"true")==0);
		item.SetDiscountRate(fields.v(reader,"/VitalModuleAggregate/Level3Addendum/LineItems/[%i]/DiscountRate",index));
		lineItems.Add(item);
		}
		return 0;
		}
		/// <summary>
		/// Empty strings go through the same setters as user input; SetCardType(0) makes the Visa
		/// layout the default, line items are cleared, fractional quantities are turned off and the
		/// processor is set to 0.
		/// </summary>
		public int Reset()
		{
			SetSellerReference("");
			SetTotalAuthorizedAmount("");
			SetPurchaseIdentifier("");
			SetLocalTax("");
			this.SetNationalTax("");
			SetPurchaseOrder("");
			SetFreightAmount("");
			this.SetDutyAmount("");
			SetDestinationZip("");
			SetShipFromZip("");
			SetDestinationCountry("");
			SetCardType(0);
			SetMerchantTaxId("");
			SetCustomerTaxId("");
			SetCommodityCode("");
			SetDiscountAmount("");
			SetTaxInvoiceNumber("");
			SetOrderDate("");
			SetFreightTaxAmount("");
			SetFreightTaxRate("");
			SetAlternateTaxAmount("");
			SetAlternateTaxId("");
			TruncateLineItems(0);
			useFractionalQuantities=false;
			this.processor=0;
			return 0;
		}
	}
}
