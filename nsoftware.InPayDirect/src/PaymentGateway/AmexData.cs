/*
 * Holds the level-2 addendum fields of a card transaction and outputs them either as XML under
 * VitalModuleAggregate/Level2Addendum or as fixed-width fields on a record writer. Level2Request
 * wraps a Level2Data3 and forwards every getter and setter to it, adding ToXml and a Processor
 * setting. Card type (0–2) and processor (0–1) together choose which group of fields is emitted.
 * The Amex group is written only for card type 2 with a processor other than 1; the tax-exempt,
 * local sales tax and purchase order group is written otherwise. ReadLevel2Xml reverses
 * WriteLevel2Xml and keeps the processor across its reset.
 */
using System;

namespace PaymentGateway
{
	/// <summary>
	/// Each request owns its own Level2Data3, so requests never share field values; only the
	/// settings argument is passed to the base class, and owner is not used.
	/// </summary>
	internal sealed class Level2Request:ITimeoutSettings
	{
		private Level2Data3 data=new Level2Data3();
		public Level2Request(object owner,object settings):base(settings){
		}
		public string GetChargeDescriptor()
		{
			return data.GetChargeDescriptor();
		}
		public string GetCardholderReference()
		{
			return data.GetCardholderReference();
		}
		public string GetSalesTax()
		{
			return data.GetSalesTax();
		}
		public string GetShippedToZip()
		{
			return data.GetShippedToZip();
		}
		public string GetSupplierNumber()
		{
			return data.GetSupplierNumber();
		}
		public int GetCardType()
		{
			return data.GetCardType();
		}
		public bool GetIsTaxExempt()
		{
			return data.GetIsTaxExempt();
		}
		public string GetLocalSalesTax()
		{
			return data.GetLocalSalesTax();
		}
		public string GetPurchaseOrderNumber()
		{
			return data.GetPurchaseOrderNumber();
		}
		public int SetChargeDescriptor(string value)
		{
			return data.SetChargeDescriptor(value);
		}
		public int SetCardholderReference(string value)
		{
			return data.SetCardholderReference(value);
		}
		public int SetSalesTax(string value)
		{
			return data.SetSalesTax(value);
		}
		public int SetShippedToZip(string value)
		{
			return data.SetShippedToZip(value);
		}
		public int SetSupplierNumber(string value)
		{
			return data.SetSupplierNumber(value);
		}
		public int SetCardType(int value)
		{
			return data.SetCardType(value);
		}
		public int SetIsTaxExempt(bool value)
		{
			return data.SetIsTaxExempt(value);
		}
		public int SetLocalSalesTax(string value)
		{
			return data.SetLocalSalesTax(value);
		}
		public int SetPurchaseOrderNumber(string value)
		{
			return data.SetPurchaseOrderNumber(value);
		}
		public void Reset()
		{
			data.Reset();
		}
		/// <summary>
		/// A new TextBuffer is made on every call, so repeated calls don't share output.
		/// </summary>
		public string ToXml()
		{
			TextBuffer buffer=new TextBuffer();
			data.WriteLevel2Xml(buffer);
			return buffer.S();
		}
		/// <summary>
		/// If field.c("Processor") holds, one branch returns the processor as text and the other
		/// stores field.Q() through SetProcessor, which throws 502 for values outside 0–1; any
		/// other field goes to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader field)
		{
			bool flag=!field.c("Processor");
			if(!flag)
			{
				flag=!field.y();
			    if(!flag)return string.Concat("",data.GetProcessor());else {
				data.SetProcessor(field.Q());
				return "";
				}
			}
			else return base.ReadSetting(field);
		}
	}
	/// <summary>
	/// Text fields each live in their own TextBuffer, while card type, tax exemption and processor
	/// are plain values whose ranges the setters enforce.
	/// </summary>
	internal sealed class Level2Data3:DataRecordBase
	{
		private TextBuffer chargeDescriptor=new TextBuffer();

		private TextBuffer cardholderReference=new TextBuffer();

		private TextBuffer salesTax=new TextBuffer();

		private TextBuffer shippedToZip=new TextBuffer();

		private TextBuffer supplierNumber=new TextBuffer();

		private TextBuffer localSalesTax=new TextBuffer();

		private TextBuffer purchaseOrderNumber=new TextBuffer();

		private int cardType;

		private bool isTaxExempt;

		private int processor;

		internal static char[] separators;

		/// <summary>
		/// Calling Reset here makes a new record match the state Reset leaves: empty text, card
		/// type 0, not exempt, processor 0.
		/// </summary>
		public Level2Data3()
		{
			this.Reset();
		}
		public string GetChargeDescriptor()
		{
			return chargeDescriptor.S();
		}
		public string GetCardholderReference()
		{
			return cardholderReference.S();
		}
		public string GetSalesTax()
		{
			return salesTax.S();
		}
		public string GetShippedToZip()
		{
			return this.shippedToZip.S();
		}
		public string GetSupplierNumber()
		{
			return supplierNumber.S();
		}
		public int GetCardType()
		{
			return this.cardType;
		}
		public bool GetIsTaxExempt()
		{
			return isTaxExempt;
		}
		public string GetLocalSalesTax()
		{
			return localSalesTax.S();
		}
		public string GetPurchaseOrderNumber()
		{
			return this.purchaseOrderNumber.S();
		}
		public int GetProcessor()
		{
			return processor;
		}
		/// <summary>
		/// The width passed here (40) is the same width WriteLevel2Record gives this field, so
		/// change both together; the same pairing holds for 17, 6 and 9 below.
		/// </summary>
		public int SetChargeDescriptor(string value)
		{
			return base.Formatter.B(chargeDescriptor,value,40,0);
		}
		public int SetCardholderReference(string value)
		{
			return base.Formatter.B(cardholderReference,value,17,0);
		}
		public int SetSalesTax(string value)
		{
			return base.Formatter.B(salesTax,value,6,2);
		}
		public int SetShippedToZip(string value)
		{
			return base.Formatter.B(this.shippedToZip,value,6,1);
		}
		public int SetSupplierNumber(string value)
		{
			return base.Formatter.B(supplierNumber,value,9,0);
		}
		/// <summary>
		/// Only 0, 1 or 2 pass; for example 3 or -1 throws EngineException 605 and the old card
		/// type stays.
		/// </summary>
		public int SetCardType(int value)
		{
			if(!(value<0?false:value<3))throw new EngineException(605,"Invalid Card Type.");
			this.cardType=value;
			return 0;
		}
		public int SetIsTaxExempt(bool value)
		{
			isTaxExempt=value;
			return 0;
		}
		public int SetLocalSalesTax(string value)
		{
			return base.Formatter.B(localSalesTax,value,12,2);
		}
		public int SetPurchaseOrderNumber(string value)
		{
			return base.Formatter.B(this.purchaseOrderNumber,value,17,0);
		}
		/// <summary>
		/// Only 0 or 1 pass, otherwise 502 is thrown; processor 1 makes card type 2 use the
		/// non-Amex field group in both the XML and the record.
		/// </summary>
		public int SetProcessor(int value)
		{
			if(!(value<0?false:value<2))throw new EngineException(502,"Invalid Processor.");
			processor=value;
			return 0;
		}
		public int Reset()
		{
			chargeDescriptor.q();
			cardholderReference.q();
			salesTax.q();
			this.shippedToZip.q();
			supplierNumber.q();
			this.cardType=0;
			isTaxExempt=false;
			localSalesTax.q();
			this.purchaseOrderNumber.q();
			processor=0;
			return 0;
		}
		/// <summary>
		/// Card type is always written first; card type 0 or 1, or 2 with processor 1, adds the
		/// exempt flag as "1"/"0", local sales tax and purchase order; card type 2 with any other
		/// processor adds the five Amex fields instead.
		/// </summary>
		public int WriteLevel2Xml(TextBuffer buffer)
		{
			buffer.q();
			buffer.f("<VitalModuleAggregate>\n<Level2Addendum>\n");
			base.Formatter.h(buffer,"CardType",GetCardType());
			switch(GetCardType())
			{
			case 0:
			case 1:
			base.Formatter.p(buffer,"IsTaxExempt",GetIsTaxExempt()?"1":"0");
			base.Formatter.p(buffer,"LocalSalesTax",this.GetLocalSalesTax());
			base.Formatter.p(buffer,"PurchaseOrderNumber",GetPurchaseOrderNumber());
			break;
			case 2:
			if(this.GetProcessor()==1)
			{
			base.Formatter.p(buffer,"IsTaxExempt",GetIsTaxExempt()?"1":"0");
			base.Formatter.p(buffer,"LocalSalesTax",this.GetLocalSalesTax());
			base.Formatter.p(buffer,"PurchaseOrderNumber",GetPurchaseOrderNumber());
			}
			else
			{
			base.Formatter.p(buffer,"AmexSupplierNumber",GetSupplierNumber());
			base.Formatter.p(buffer,"AmexCardholderReference",GetCardholderReference());
			base.Formatter.p(buffer,"AmexShippedToZip",this.GetShippedToZip());
			base.Formatter.p(buffer,"AmexSalesTax",GetSalesTax());
			base.Formatter.p(buffer,"AmexChargeDescriptor",GetChargeDescriptor());
			}
			break;
			}
			buffer.f("</Level2Addendum>\n</VitalModuleAggregate>\n");
			return 0;
		}
		/// <summary>
		/// The XML carries no processor and Reset zeroes it, so it is saved and restored here;
		/// without that, reading XML into a processor-1 record would switch card type 2 back to the
		/// Amex fields.
		/// </summary>
		public int ReadLevel2Xml(string xml)
		{
			int savedProcessor=this.GetProcessor();
			this.Reset();
			SetProcessor(savedProcessor);
			XmlDocumentReader reader=new XmlDocumentReader(this,new object());
			reader.p(true);
			reader.g(xml);
			try
			{
				// A missing root or addendum element becomes EngineException 592, each with its
				// own message.
				reader.bN("/VitalModuleAggregate");
			}
		catch(EngineException)
		{
			throw new EngineException(592,"This is not a Vital Module Aggregate.");
		}
		try
			{
				reader.bN("/VitalModuleAggregate/Level2Addendum");
			}
		catch(EngineException)
		{
			throw new EngineException(592,"Aggregate does not contain Level 2 data.");
		}
		XmlFieldReader fields=new XmlFieldReader();
		SetChargeDescriptor(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/AmexChargeDescriptor"));
		SetCardholderReference(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/AmexCardholderReference"));
		this.SetSalesTax(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/AmexSalesTax"));
		SetShippedToZip(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/AmexShippedToZip"));
		this.SetSupplierNumber(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/AmexSupplierNumber"));
		// Values pass through the setters, so a card type outside 0–2 throws 605 after the fields
		// above are already stored.
		SetCardType(W(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/CardType")));
		// Exemption is true only when the W result equals 1, which matches the "1" that
		// WriteLevel2Xml writes.
		this.SetIsTaxExempt(W(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/IsTaxExempt"))==1);
		this.SetLocalSalesTax(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/LocalSalesTax"));
		SetPurchaseOrderNumber(fields.B(reader,"/VitalModuleAggregate/Level2Addendum/PurchaseOrderNumber"));
		return 0;
		}
		/// <summary>
		/// amexFormat is true only for card type 2 with processor not 1; for example card 2 with
		/// processor 0 writes supplier number (9), cardholder reference (17), shipped-to zip (6),
		/// sales tax (6) and charge descriptor (40).
		/// </summary>
		public int WriteLevel2Record(RecordWriter2 writer)
		{
			bool amexFormat=false;
			bool flag;
			switch(GetCardType())
			{
			case 2:
			flag=!(this.GetProcessor()==1);
			if(!flag)amexFormat=false;
			else amexFormat=true;
			break;
			case 0:
			case 1:
			amexFormat=false;
			break;
			}
			flag=!amexFormat;
			if(!flag)
			{
			base.Formatter.Y(writer,GetSupplierNumber(),9);
			base.Formatter.Y(writer,GetCardholderReference(),17);
			base.Formatter.Y(writer,this.GetShippedToZip(),6);
			base.Formatter.a(writer,GetSalesTax(),6);
			base.Formatter.Y(writer,GetChargeDescriptor(),40);
			}
			else
			{
			// The non-Amex form starts with one indicator character: '2' when tax exempt, else '0'
			// when localSalesTax.v() is 0 and '1' otherwise, followed by local sales tax (12) and
			// purchase order (17).
			flag=!GetIsTaxExempt();
			if(!flag)
			{
			base.Formatter.v(writer,'2');
			}
			else
			{
			flag=!(localSalesTax.v()==0);
			if(!flag)
			{
			base.Formatter.v(writer,'0');
			}
			else
			{
			base.Formatter.v(writer,'1');
			}
			}
			base.Formatter.a(writer,this.GetLocalSalesTax(),12);
			base.Formatter.Y(writer,GetPurchaseOrderNumber(),17);
			}
			return 0;
		}
	}
}
