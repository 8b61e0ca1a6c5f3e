/*
 * Holds Level 3 line-item data for a card request and a connection class that carries requests to
 * a host and checks the replies. Level3Request2 keeps one value per line item in parallel field
 * lists and arrays. It loads and saves that data as an XML module aggregate and turns each item
 * into fixed-format PCD records, plus PCT records where they apply. GatewayConnection sends a
 * request either through session transactions or directly over a locked socket. It waits for the
 * control bytes it expects, reports traffic through byte events, and checks the framed reply with
 * an LRC before the result is raised.
 */
using System;

namespace PaymentGateway
{
	/// <summary>
	/// Line-item store whose getters and setters all index the same positions: slot i in every
	/// FieldList and array belongs to line item i.
	/// </summary>
	internal sealed class Level3Request2 : BaseRequest
	{
		private int cardType;
		private bool includeTaxDetails;
		/// <summary>
		/// Sets the length of taxIncluded, taxTypes and quantities and is the upper bound that
		/// SetLineItemCount enforces; Allocate is the only place in this class that changes it.
		/// </summary>
		protected internal int Capacity;
		private TextBuffer merchantTaxId = new TextBuffer();
		private FieldList commodityCodes = new FieldList();
		private FieldList descriptions = new FieldList();
		private FieldList productCodes = new FieldList();
		private FieldList units = new FieldList();
		private FieldList unitCosts = new FieldList();
		private FieldList totals = new FieldList();
		private FieldList discountAmounts = new FieldList();
		private FieldList taxAmounts = new FieldList();
		private FieldList taxRates = new FieldList();
		private FieldList nationalTaxes = new FieldList();
		private FieldList otherTaxes = new FieldList();
		/// <summary>
		/// These initial 85-slot arrays are replaced by Allocate(85) when the constructor calls
		/// Reset, so their real size always follows Capacity.
		/// </summary>
		private bool[] taxIncluded = new bool[85];
		private int[] taxTypes = new int[85];
		private int[] quantities = new int[85];

		internal Level3Request2()
		{
			this.Reset();
		}
		/// <summary>
		/// Maps the index accepted by SetTaxType (0 to 23) to the two-character code sent in PCT
		/// field 11: 0 to 6 give "00" to "06", 7 to 9 give "10" to "12", 20 to 22 give themselves,
		/// and every other value gives two spaces. For example 8 gives "11" and 15 gives "  ".
		/// </summary>
		private String TaxTypeCode(int taxType)
		{
			switch (taxType)
			{
				case 0: 
					return "00";
				
				case 1: 
					return "01";
				
				case 2: 
					return "02";
				
				case 3: 
					return "03";
				
				case 4: 
					return "04";
				
				case 5: 
					return "05";
				
				case 6: 
					return "06";
				
				case 7: 
					return "10";
				
				case 8: 
					return "11";
				
				case 9: 
					return "12";
				
				case 20: 
					return "20";
				
				case 21: 
					return "21";
				
				case 22: 
					return "22";
				
				case 23: 
					return "  ";
				
				default:  
					return "  ";
				
			}
		}
		/// <summary>
		/// The setters are called before Allocate, so on the first run from the constructor
		/// Capacity is still 0, and SetLineItemCount(0) passes only because 0 &lt;= 0. Any
		/// EngineException from these defaults is ignored so that Reset always completes.
		/// </summary>
		public int Reset()
		{
			try
			{
				this.SetCardType(0);
				this.SetLineItemCount(0);
				this.SetMerchantTaxId("");
			}
			catch(EngineException)
			{
			}
			this.includeTaxDetails = false;
			// Replaces the three arrays with fresh zeroed ones, which also clears every tax type,
			// quantity and tax-included flag.
			this.Allocate(85);
			return 0;
		}
		public int CardType()
		{
			return this.cardType;
		}
		/// <summary>
		/// The item count is read from the totals list; every list is resized together, so any of
		/// them would give the same number.
		/// </summary>
		public int LineItemCount()
		{
			return this.totals.r();
		}
		public string MerchantTaxId()
		{
			return this.merchantTaxId.S();
		}
		public int GetCapacity()
		{
			return this.Capacity;
		}
		public bool IsTaxIncluded(int index)
		{
			bool included = this.taxIncluded[index];
			return included;
		}
		public string GetOtherTax(int index)
		{
			return this.otherTaxes.k(index);
		}
		public string GetNationalTax(int index)
		{
			return this.nationalTaxes.k(index);
		}
		public string GetCommodityCode(int index)
		{
			return this.commodityCodes.k(index);
		}
		public string GetDescription(int index)
		{
			return this.descriptions.k(index);
		}
		public string GetProductCode(int index)
		{
			return this.productCodes.k(index);
		}
		public int GetQuantity(int index)
		{
			return this.quantities[index];
		}
		public string GetUnits(int index)
		{
			return this.units.k(index);
		}
		public string GetUnitCost(int index)
		{
			return this.unitCosts.k(index);
		}
		public string GetTotal(int index)
		{
			return this.totals.k(index);
		}
		public string GetDiscountAmount(int index)
		{
			return this.discountAmounts.k(index);
		}
		public string GetTaxAmount(int index)
		{
			return this.taxAmounts.k(index);
		}
		public string GetTaxRate(int index)
		{
			return this.taxRates.k(index);
		}
		public int GetTaxType(int index)
		{
			return this.taxTypes[index];
		}
		/// <summary>
		/// Only 0, 1 and 2 are stored. Type 3 is rejected first with its own message, and any other
		/// value is rejected as invalid, leaving cardType unchanged.
		/// </summary>
		public int SetCardType(int type)
		{
			bool notAmex = !(type == 3);
			if (!notAmex)
				throw new EngineException(593, "Level 3 data is unsupported for American Express.");
			bool valid = type == 0 || type == 1 || type == 2;
			if (!valid)
				throw new EngineException(593, "Invalid CardType.");
			this.cardType = type;
			return 0;
		}
		public int SetMerchantTaxId(string value)
		{
			// Delegates the 20-character limit and its error code to FieldWriter.W.
			int result = FieldWriter.W(this.merchantTaxId, value, 20);
			return result;
		}
		/// <summary>
		/// Throws if count is above Capacity. When the list grows, the new array slots are cleared
		/// so values left there by an earlier, larger item count do not reappear. For example,
		/// going from 2 to 5 items resets indices 2, 3 and 4.
		/// </summary>
		public int SetLineItemCount(int count)
		{
			bool valid = count <= this.Capacity;
			if (!valid)
				throw new EngineException(593, "Value exceeds maximum number of allowed line items.");
			valid = count <= this.LineItemCount();
			if (!valid)
			{
				for (int index = this.LineItemCount(); index < count; index++)
				{
					this.taxIncluded[index] = false;
					this.taxTypes[index] = 0;
					this.quantities[index] = 0;
				}
			}
			// Every field list is resized to the same count, which keeps the parallel storage
			// aligned.
			this.commodityCodes.D(count);
			this.descriptions.D(count);
			this.productCodes.D(count);
			this.units.D(count);
			this.unitCosts.D(count);
			this.totals.D(count);
			this.discountAmounts.D(count);
			this.taxAmounts.D(count);
			this.taxRates.D(count);
			this.nationalTaxes.D(count);
			this.otherTaxes.D(count);
			return 0;
		}
		/// <summary>
		/// Array-backed setters such as this one write straight to the slot with no range check
		/// beyond the array's own bounds, so an index at or beyond Capacity throws
		/// IndexOutOfRangeException.
		/// </summary>
		public int SetTaxIncluded(int index, bool included)
		{
			this.taxIncluded[index] = included;
			return 0;
		}
		public int SetOtherTax(int index, String value)
		{
			// The numeric arguments passed to FieldWriter.h differ per field: the first is the
			// field's length limit and the second is 2 for amount and rate fields and 0 for text
			// fields.
			int result = FieldWriter.h(this.otherTaxes, index, value, 12, 2);
			return result;
		}
		public int SetNationalTax(int index, String value)
		{
			int result = FieldWriter.h(this.nationalTaxes, index, value, 12, 2);
			return result;
		}
		public int SetCommodityCode(int index, String value)
		{
			int result = FieldWriter.h(this.commodityCodes, index, value, 12, 0);
			return result;
		}
		public int SetDescription(int index, String value)
		{
			int result = FieldWriter.h(this.descriptions, index, value, 26, 0);
			return result;
		}
		public int SetProductCode(int index, String value)
		{
			int result = FieldWriter.h(this.productCodes, index, value, 12, 0);
			return result;
		}
		public int SetUnits(int index, String value)
		{
			int result = FieldWriter.h(this.units, index, value, 12, 0);
			return result;
		}
		public int SetUnitCost(int index, String value)
		{
			int result = FieldWriter.h(this.unitCosts, index, value, 10, 2);
			return result;
		}
		public int SetTotal(int index, String value)
		{
			int result = FieldWriter.h(this.totals, index, value, 12, 2);
			return result;
		}
		public int SetDiscountAmount(int index, String value)
		{
			int result = FieldWriter.h(this.discountAmounts, index, value, 12, 2);
			return result;
		}
		public int SetTaxAmount(int index, String value)
		{
			int result = FieldWriter.h(this.taxAmounts, index, value, 12, 2);
			return result;
		}
		public int SetTaxRate(int index, String value)
		{
			int result = FieldWriter.h(this.taxRates, index, value, 4, 2);
			return result;
		}
		public int SetQuantity(int index, int quantity)
		{
			// The range 0 to 99,999 matches the 5-digit quantity field written by the non-type-1
			// branch of BuildRecords.
			bool valid = quantity >= 0 && quantity <= 99999;
			if (!valid)
				throw new EngineException(593, "Invalid ItemQuantity. Must be between 0 and 99,999.");
			this.quantities[index] = quantity;
			return 0;
		}
		public int SetTaxType(int index, int taxType)
		{
			// Accepts any value from 0 to 23, including those that TaxTypeCode turns into blanks.
			bool valid = taxType >= 0 && taxType < 24;
			if (!valid)
				throw new EngineException(593, "Invalid ItemTaxType.");
			this.taxTypes[index] = taxType;
			return 0;
		}
		/// <summary>
		/// Allocates new arrays without copying, so every existing quantity, tax type and
		/// tax-included value is lost. The FieldLists are left alone.
		/// </summary>
		public int Allocate(int capacity)
		{
			this.Capacity = capacity;
			this.taxIncluded = new bool[capacity];
			this.taxTypes = new int[capacity];
			this.quantities = new int[capacity];
			return 0;
		}
		/// <summary>
		/// Reset runs first so that the lists are empty and the appends below start at index 0. The
		/// two bN lookups throw when a node is missing, and each is rethrown as code 592 with a
		/// message telling whether the root or the Level 3 node was absent.
		/// </summary>
		public int LoadAggregate(String aggregate)
		{
			this.Reset();
			XmlDocumentReader reader = new XmlDocumentReader(this, new Object());
			reader.p(true);
			reader.g(aggregate);
			try
			{
				reader.bN("/FDMSModuleAggregate");
			}
			catch(EngineException)
			{
				throw new EngineException(592, "This is not an FDMS Module Aggregate.");
			}
			try
			{
				reader.bN("/FDMSModuleAggregate/Level3Addendum");
			}
			catch(EngineException)
			{
				throw new EngineException(592, "Aggregate does not contain Level 3 data.");
			}
			XmlFieldReader fields = new XmlFieldReader();
			// The card type goes through SetCardType, so an aggregate that carries type 3 or an
			// unknown value fails here with 593.
			this.SetCardType(this.W(fields.B(reader, "/FDMSModuleAggregate/Level3Addendum/CardType")));
			this.SetMerchantTaxId(fields.B(reader, "/FDMSModuleAggregate/Level3Addendum/MerchantTaxId"));
			reader.bN("/FDMSModuleAggregate/Level3Addendum/LineItems");
			// kk gives the number of line items under LineItems. Reset has already allocated 85
			// slots, so the arrays are replaced only when more items are present.
			int count = reader.kk();
			bool fits = count <= 85;
			if (!fits)
				this.Allocate(count);
			for (int index = 0; index < count; index++)
			{
				// Items are read by position through the "[%i]" path placeholder. Tax types are
				// not part of the aggregate, so after a load they stay 0.
				this.quantities[index] = this.W(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemQuantity", index));
				// Only the exact text "True" sets the flag; "true" or any other value reads as
				// false. This matches what WriteAggregate writes.
				this.taxIncluded[index] = fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemTaxIncluded", index).Equals("True");
				// Appending with l, rather than calling SetLineItemCount and the indexed setters,
				// skips the length checks that the setters apply.
				this.otherTaxes.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemOtherTax", index));
				this.nationalTaxes.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemNationalTax", index));
				this.commodityCodes.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemCommodityCode", index));
				this.descriptions.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemDescription", index));
				this.productCodes.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemProductCode", index));
				this.units.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemUnits", index));
				this.unitCosts.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemUnitCost", index));
				this.totals.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemTotal", index));
				this.discountAmounts.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemDiscountAmount", index));
				this.taxAmounts.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemTaxAmount", index));
				this.taxRates.l(fields.v(reader, "/FDMSModuleAggregate/Level3Addendum/LineItems/[%i]/ItemTaxRate", index));
			}
			return 0;
		}
		/// <summary>
		/// Writes the same element names that LoadAggregate reads, in a fixed order, so the output
		/// can be read back. ItemTaxType is not written. CardType and ItemQuantity go through the
		/// numeric overload of FieldWriter.h, and the other fields go through the string overload
		/// p.
		/// </summary>
		public int WriteAggregate(TextBuffer output)
		{
			FieldWriter.O(false);
			output.f("<FDMSModuleAggregate><Level3Addendum>");
			FieldWriter.h(output, "CardType", this.CardType());
			FieldWriter.p(output, "MerchantTaxId", this.MerchantTaxId());
			output.f("<LineItems>");
			for (int index = 0; index < this.LineItemCount(); index++)
			{
				output.f("<LineItem>");
				FieldWriter.p(output, "ItemTaxIncluded", this.IsTaxIncluded(index) ? "True" : "False");
				FieldWriter.p(output, "ItemOtherTax", this.GetOtherTax(index));
				FieldWriter.p(output, "ItemNationalTax", this.GetNationalTax(index));
				FieldWriter.p(output, "ItemCommodityCode", this.GetCommodityCode(index));
				FieldWriter.p(output, "ItemDescription", this.GetDescription(index));
				FieldWriter.p(output, "ItemProductCode", this.GetProductCode(index));
				FieldWriter.h(output, "ItemQuantity", this.GetQuantity(index));
				FieldWriter.p(output, "ItemUnits", this.GetUnits(index));
				FieldWriter.p(output, "ItemUnitCost", this.GetUnitCost(index));
				FieldWriter.p(output, "ItemTotal", this.GetTotal(index));
				FieldWriter.p(output, "ItemDiscountAmount", this.GetDiscountAmount(index));
				FieldWriter.p(output, "ItemTaxAmount", this.GetTaxAmount(index));
				FieldWriter.p(output, "ItemTaxRate", this.GetTaxRate(index));
				output.f("</LineItem>");
			}
			output.f("</LineItems></Level3Addendum></FDMSModuleAggregate>");
			return 0;
		}
		/// <summary>
		/// Appends the records for each line item to records in item order. Each item gets one PCD
		/// record, followed by a PCT record when the card type is 2 or when includeTaxDetails is
		/// set. Each record is cleared with y before it is built and is passed through E before its
		/// text and length are appended.
		/// </summary>
		public int BuildRecords(FieldList records, int sequence)
		{
			RecordWriter2 record, amount;
			int index;
			bool isCredit;
			bool condition = !(this.CardType() == 3);
			if (!condition)
				throw new EngineException(593, "American Express cards are unsupported.");
			record = new RecordWriter2();
			amount = new RecordWriter2();
			for (index = 0; index < this.LineItemCount(); index++)
			{
				record.y();
				record.r("G.96");
				record.r("PCD");
				// The sequence number supplied by the caller is written as a 4-digit field into
				// every record built here.
				FieldWriter.O(record, sequence, 4);
				condition = !(this.CardType() == 1);
				if (!condition)
				{
					// For card type 1 the 3-digit field holds the item count plus 2 on every
					// record. In the other branch it holds the item's own index plus 2.
					FieldWriter.O(record, this.LineItemCount() + 2, 3);
					this.Q(record, "01", this.GetCommodityCode(index), 12, false);
					this.b(record, "02", this.GetDescription(index), 26, false);
					this.b(record, "03", this.GetProductCode(index), 12, false);
					// Quantity is scaled by 10000 into a 12-digit field, so a quantity of 3 is
					// written as 30000.
					this.k(record, "04", this.GetQuantity(index) * 10000, 12, true);
					this.b(record, "07", this.GetUnits(index), 12, false);
					// The unit cost is copied into the scratch buffer and two '0' characters are
					// appended before it is written as field 09.
					amount.h(this.GetUnitCost(index));
					amount.r("00");
					this.Q(record, "09", amount.c(), 12, true);
					this.Q(record, "11", this.GetTotal(index), 12, false);
					this.Q(record, "13", this.GetDiscountAmount(index), 12, false);
					this.Q(record, "15", this.GetTaxAmount(index), 12, false);
					this.Q(record, "16", this.GetTaxRate(index), 4, false);
					// Field 17 is '1' only on the last line item and '0' on every earlier one.
					this.f(record, "17", index == this.LineItemCount() - 1 ? '1' : '0');
				}
				else
				{
					// This branch handles card types 0 and 2. SetCardType and LoadAggregate both
					// reject type 3.
					FieldWriter.O(record, index + 2, 3);
					this.b(record, "02", this.GetDescription(index), 26, true);
					this.b(record, "03", this.GetProductCode(index), 12, true);
					this.k(record, "05", this.GetQuantity(index), 5, true);
					this.b(record, "06", "0", 1, true);
					this.b(record, "08", this.GetUnits(index), 3, true);
					this.Q(record, "09", this.GetUnitCost(index), 12, false);
					this.b(record, "10", this.W(this.GetUnitCost(0)) == 0 ? "" : "2", 1, false);
					isCredit = false;
					// A total with a leading '-' is written without its sign in field 11 and
					// marked 'C' in field 14; any other total is marked 'D'. For example, "-5.00"
					// yields 'C' with the sign removed by or(1).
					amount.h(this.GetTotal(index));
					amount.r();
					condition = !(amount.Vf(0) == '-');
					if (!condition)
					{
						isCredit = true;
						amount.or(1);
					}
					this.Q(record, "11", amount.c(), 12, true);
					// The discount flag and amount (fields 12 and 13) are written only when the
					// discount's numeric value is above zero, so zero or negative discounts leave
					// both out.
					condition = this.W(this.GetDiscountAmount(index)) <= 0;
					if (!condition)
					{
						this.Q(record, "12", "Y", 1, false);
						this.Q(record, "13", this.GetDiscountAmount(index), 12, false);
					}
					this.f(record, "14", isCredit ? 'C' : 'D');
					this.b(record, "18", "1", 1, true);
				}
				this.E(record);
				records.h(record.c(), record.J());
				// The PCD record is cleared here so the same writer can be reused for the PCT
				// record.
				record.y();
				condition = !(this.CardType() == 2);
				if (!condition)
				{
					record.r("G.96");
					record.r("PCT");
					FieldWriter.O(record, sequence, 4);
					this.f(record, "01", this.IsTaxIncluded(index) ? 'Y' : 'N');
					this.Q(record, "02", this.GetTaxRate(index), 5, true);
					this.Q(record, "09", this.GetTaxAmount(index), 9, true);
					this.b(record, "10", "2", 1, true);
					// The stored tax-type index is mapped through TaxTypeCode, so index 7 is sent
					// as "10".
					this.Q(record, "11", this.TaxTypeCode(this.GetTaxType(index)), 2, true);
					this.E(record);
					records.h(record.c(), record.J());
				}
				else
				{
					condition = !this.includeTaxDetails;
					if (!condition)
					{
						record.r("G.96");
						record.r("PCT");
						FieldWriter.O(record, sequence, 4);
						this.Q(record, "03", this.GetNationalTax(index), 12, false);
						// Field 04 is '1' when the national tax parses above zero and '0'
						// otherwise.
						this.f(record, "04", this.W(this.GetNationalTax(index)) > 0 ? '1' : '0');
						this.b(record, "05", this.MerchantTaxId(), 20, false);
						this.Q(record, "07", this.GetOtherTax(index), 12, false);
						this.E(record);
						records.h(record.c(), record.J());
					}
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Wraps the base connection and adds terminal and merchant identifiers, the encryption-key
	/// data object, two transport paths and byte-level traffic reporting.
	/// </summary>
	internal class GatewayConnection : IMerchantSettings
	{
		/// <summary>
		/// When true, traffic is reported with control bytes shown as bracketed names, through
		/// SendBuffer and ReceiveData. When false, the raw bytes go straight to ReceiveBytes and
		/// SendBytes.
		/// </summary>
		protected internal bool FriendlyEvents;
		/// <summary>
		/// 1 selects the socket path (SendRequest, with incoming bytes collected in ReceiveBuffer);
		/// any other value selects the session path through BuildRequest. ResetState sets 0.
		/// </summary>
		protected internal int TransportMode;
		public bool Interrupted;
		private TextBuffer terminalId = new TextBuffer();
		private TextBuffer merchantNumber = new TextBuffer();
		/// <summary>
		/// Collects bytes that arrive on the socket path. WaitForResponse scans it for the control
		/// byte it is waiting for, and SendPayload clears it before each send.
		/// </summary>
		public RecordWriter2 ReceiveBuffer = new RecordWriter2();
		public TransArmorData TransArmor = new TransArmorData();
		/// <summary>
		/// A shared scratch buffer that ReadFieldText clears and refills on every call.
		/// </summary>
		internal RecordWriter2 TextBuffer = new RecordWriter2();

		public GatewayConnection(object owner, object context) : base(owner, context)
		{
		}

		public virtual void OnSendBytes(byte[] data)
		{
		}
		public virtual void OnReceiveBytes(byte[] data)
		{
		}
		/// <summary>
		/// SendBytes and ReceiveBytes only forward to their event hooks; the length argument is not
		/// passed on.
		/// </summary>
		public virtual void SendBytes(byte[] data, int length)
		{
			this.OnSendBytes(data);
		}
		public virtual void ReceiveBytes(byte[] data, int length)
		{
			this.OnReceiveBytes(data);
		}
		public virtual void OnStatusText(String text)
		{
		}
		public override void OnError(int code, String description)
		{
		}
		/// <summary>
		/// On the socket transport each chunk is reported, escaped or raw depending on
		/// FriendlyEvents, and then appended to ReceiveBuffer, where WaitForResponse looks for
		/// control bytes. Other transports fall through to the base class.
		/// </summary>
		public override void HandleIncoming(byte[] data, bool flag)
		{
			bool condition = !(this.TransportMode == 1);
			if (!condition)
			{
				condition = !this.FriendlyEvents;
				if (!condition)
					this.ReceiveData(data, data.Length);
				else
					this.SendBytes(data, data.Length);
				this.ReceiveBuffer.N(data);
			}
			else
				base.HandleIncoming(data, flag);
		}
		public String TerminalId()
		{
			return this.terminalId.S();
		}
		public String MerchantNumber()
		{
			return this.merchantNumber.S();
		}
		public virtual String ClientReference()
		{
			return "";
		}
		public int WriteTerminalId(string value)
		{
			// The terminal id is limited to 9 characters and the merchant number to 4, both with
			// padding argument 0.
			int result = this.WriteField(this.terminalId, value, 9);
			return result;
		}
		public int WriteMerchantNumber(string value)
		{
			int result = this.WriteField(this.merchantNumber, value, 4);
			return result;
		}
		/// <summary>
		/// Restores the connection defaults: no remote host or port, SSL start mode 3, platform 2,
		/// cleared identifiers, TransArmor data reset and set to mode 2, escaped event reporting,
		/// and the session transport.
		/// </summary>
		public override int ResetState()
		{
			int result = 0;
			base.KG();
			this.SetRemoteHost("");
			this.SetRemotePort(0);
			this.Vq(3);
			this.ReceiveBuffer.y();
			this.Interrupted = false;
			this.SetPlatform(2);
			base.MerchantNumber.q();
			this.terminalId.q();
			this.merchantNumber.q();
			this.TransArmor.c();
			this.TransArmor.h(2);
			this.FriendlyEvents = true;
			this.TransportMode = 0;
			return result;
		}
		public override void ClearInterrupt()
		{
			this.Interrupted = false;
		}
		/// <summary>
		/// Resolves configuration settings by name. For each matched name, y() true is a read that
		/// returns the current value as text; otherwise the value is applied and an empty string is
		/// returned. RequestPayload and ResponsePayload handle only reads, so writes to them fall
		/// through to the base class, as does any unmatched name.
		/// </summary>
		protected internal override String ReadSetting(FieldReader setting)
		{
			bool condition = !setting.c("FriendlyEvents");
			if (!condition)
			{
				condition = !setting.y();
				if (!condition)
					return this.FriendlyEvents ? "True" : "False";
				else
				{
					this.FriendlyEvents = setting.I();
					return "";
				}
			}
			else
			{
				condition = !setting.c("RequestPayload");
				if (!condition)
				{
					condition = !setting.y();
					if (!condition)
						return this.Request.c();
				}
				else
				{
					condition = !setting.c("ResponsePayload");
					if (!condition)
					{
						condition = !setting.y();
						if (!condition)
							return base.Response.c();
					}
					else
					{
						condition = !setting.c("TransArmorMode");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return "" + this.TransArmor.W();
							this.TransArmor.O(setting.Q());
							return "";
						}
						condition = !setting.c("UpdateTransArmorKey");
						if (!condition)
						{
							// Reading or writing UpdateTransArmorKey runs the key-update path and
							// returns its result code as text.
							return "" + this.SendData();
						}
						condition = !setting.c("TransArmorKey");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return this.TransArmor.g();
							this.TransArmor.E(setting.c());
							return "";
						}
						condition = !setting.c("TransArmorKeyId");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return this.TransArmor.f();
							this.TransArmor.B(setting.c());
							return "";
						}
						condition = !setting.c("TransArmorUpdateIndicator");
						if (!condition)
						{
							// The update indicator is read-only here; any access returns its
							// current state.
							return this.TransArmor.X() ? "True" : "False";
						}
						condition = !setting.c("TransArmorToken");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return this.TransArmor.a();
							this.TransArmor.r(setting.c());
							return "";
						}
						condition = !setting.c("TransArmorProviderId");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return this.TransArmor.M();
							this.TransArmor.t(setting.c());
							return "";
						}
						condition = !setting.c("TransportProtocol");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return "" + this.TransportMode;
							this.TransportMode = setting.Q();
							return "";
						}
						condition = !setting.c("SSLStartMode");
						if (!condition)
						{
							condition = !setting.y();
							if (!condition)
								return "" + this.UL();
							this.Vq(setting.Q());
							return "";
						}
					}
				}
				return base.ReadSetting(setting);
			}
		}
		/// <summary>
		/// Chooses the transport from TransportMode: 1 uses the direct locked socket exchange, and
		/// anything else uses the session-based exchange.
		/// </summary>
		public virtual int Transmit(RecordWriter2 request)
		{
			if (this.TransportMode == 1)
				return this.SendRequest(request);
			else
				return this.BuildRequest(request);
		}
		/// <summary>
		/// Writes the XML prolog, the DOCTYPE ending with the caller's doctype text, the opening
		/// Request element with the client timeout, and a closed ReqClientID block. The Request
		/// element is left open for the caller to fill and close. Auth is the base merchant number,
		/// a '|', then this class's merchant number, so "123" and "45" give "123|45".
		/// </summary>
		public override int BuildXmlHeader(TextBuffer request, String doctype)
		{
			this.rv("");
			this.rN("text/xml");
			request.g("<?xml version='1.0' encoding='UTF-8'?>\n");
			request.f("<!DOCTYPE Request PUBLIC '-//Datawire Communication Networks/NC//TDT VXN XML Version 3.0//EN' ");
			request.f(doctype);
			request.f(">\n");
			request.f("<Request Version='3' ClientTimeout='");
			request.y(this.GetClientTimeout());
			request.f("'>\n");
			request.f("<ReqClientID>\n");
			TextBuffer auth = new TextBuffer();
			auth.g(base.GetMerchantNumber());
			auth.D('|');
			auth.f(this.MerchantNumber());
			FieldWriter.p(request, "DID", this.GetDeviceId());
			FieldWriter.p(request, "App", this.GetAppId());
			FieldWriter.p(request, "Auth", auth.S());
			FieldWriter.p(request, "ClientRef", this.ClientReference());
			request.f("</ReqClientID>\n");
			return 0;
		}
		/// <summary>
		/// Runs the session exchange through SendSessionTransaction with phase 0 to open, phase 1
		/// for each payload and phase 2 to close. The order is: send the request and expect ACK
		/// (6); send EOT (4) and parse the reply with FinishReceive; send ACK and expect EOT. Each
		/// payload and response is reported on the way. Response is cleared first so that
		/// ExpectControl only sees this exchange's reply.
		/// </summary>
		public int BuildRequest(RecordWriter2 request)
		{
			int result = 0;
			RecordWriter2 control = new RecordWriter2();
			base.Response.y();
			this.SendSessionTransaction("", 0, 0);
			bool condition = !this.FriendlyEvents;
			if (!condition)
				this.SendBuffer(request);
			else
				this.ReceiveBytes(request.h(), request.J());
			this.SendSessionTransaction(request.c(), request.J(), 1);
			this.ExpectControl(base.Response.c(), 6);
			condition = !this.FriendlyEvents;
			if (!condition)
				this.ReceiveData(base.Response.h(), base.Response.J());
			else
				this.SendBytes(base.Response.h(), base.Response.J());
			control.y();
			control.Z(4);
			condition = !this.FriendlyEvents;
			if (!condition)
				this.SendBuffer(control);
			else
				this.ReceiveBytes(control.h(), control.J());
			this.SendSessionTransaction(control.c(), control.J(), 1);
			this.FinishReceive();
			condition = !this.FriendlyEvents;
			if (!condition)
				this.ReceiveData(base.Response.h(), base.Response.J());
			else
				this.SendBytes(base.Response.h(), base.Response.J());
			control.y();
			control.Z(6);
			condition = !this.FriendlyEvents;
			if (!condition)
				this.SendBuffer(control);
			else
				this.ReceiveBytes(control.h(), control.J());
			this.SendSessionTransaction(control.c(), control.J(), 1);
			this.ExpectControl(base.Response.c(), 4);
			condition = !this.FriendlyEvents;
			if (!condition)
				this.ReceiveData(base.Response.h(), base.Response.J());
			else
				this.SendBytes(base.Response.h(), base.Response.J());
			this.SendSessionTransaction("", 0, 2);
			return result;
		}
		/// <summary>
		/// Holds the monitor on pk for the whole socket exchange so only one thread uses the
		/// connection at a time, and releases it in the finally block even when a step throws.
		/// After connecting it waits for ENQ (5), sends the request and waits for ACK (6), sends
		/// EOT (4) and waits for ETX (3), then acknowledges and parses the reply.
		/// </summary>
		public int SendRequest(RecordWriter2 request)
		{
			base.Response.y();
			this.Fi(1000);
			RecordWriter2 control;
			Object lockObject;
			System.Threading.Monitor.Enter(lockObject = this.pk);
			try
			{
				this.f(this.GetRemoteHost(), this.GetRemotePort());
				this.FU(true);
				this.WaitForResponse(5);
				this.SendAndWait(request, (byte)6);
				control = new RecordWriter2();
				control.Z(4);
				this.SendAndWait(control, (byte)3);
				this.SendAck();
				this.FinishReceive();
			}
			finally
			{
				System.Threading.Monitor.Exit(lockObject);
			}
			return 0;
		}
		/// <summary>
		/// Loops until the expected byte appears in ReceiveBuffer. With expected set to 0 it
		/// instead loops until the buffer is empty. On each pass it throws 595 when Ur reports
		/// false or when the buffer holds exactly one NAK (21) byte. When the timeout check throws,
		/// it calls the y, r and Fs cleanup and throws 301. The Interrupted flag is also tested on
		/// each pass.
		/// </summary>
		public int WaitForResponse(byte expected)
		{
			while (expected == 0 ? this.ReceiveBuffer.J() > 0 : this.ReceiveBuffer.Kf(expected) == -1)
			{
				bool condition = this.Ur();
				if (!condition)
					throw new EngineException(595, "Bad MerchantBankId (BIN) or Host Disconnect.");
				condition = this.ReceiveBuffer.J() != 1 || !(this.ReceiveBuffer.Vf(0) == 21);
				if (!condition)
					throw new EngineException(595, "Negative Acknowledge received from host.");
				try
				{
					((ITimeoutSettings)this).Ua();
				}
				catch(EngineException)
				{
					this.y(false, false);
					this.r(false);
					this.Fs(false);
					throw new EngineException(301, "Timeout.");
				}
				condition = this.Interrupted;
				if (!condition)
					throw new EngineException(301, "Interrupted.");
			}
			return 0;
		}
		public int SendAndWait(RecordWriter2 request, byte expected)
		{
			// Sending clears ReceiveBuffer first, so the wait that follows only matches bytes that
			// arrive after this payload.
			this.SendPayload(request);
			this.WaitForResponse(expected);
			return 0;
		}
		public int SendPayload(RecordWriter2 payload)
		{
			bool condition = !this.FriendlyEvents;
			// Exactly one of the two reporting paths runs, chosen by FriendlyEvents, before the
			// bytes are written with FR.
			if (!condition)
				this.SendBuffer(payload);
			condition = this.FriendlyEvents;
			if (!condition)
				this.ReceiveBytes(payload.h(), payload.J());
			this.ReceiveBuffer.y();
			this.FR(payload.h());
			return 0;
		}
		/// <summary>
		/// Copies the received reply into Response before sending ACK, then waits for EOT. A
		/// failure while waiting is passed to OnError instead of being thrown, so the y, r and Fs
		/// cleanup after it always runs.
		/// </summary>
		public virtual int SendAck()
		{
			int result = 0;
			RecordWriter2 ack = new RecordWriter2();
			base.Response.KZ(this.ReceiveBuffer);
			ack.Z(6);
			try
			{
				this.SendAndWait(ack, (byte)4);
			}
			catch(EngineException ex)
			{
				this.OnError(ex.GetCode(), "Timeout: EOT not received after transmitting ACK.");
			}
			this.y(false, false);
			this.r(false);
			this.Fs(false);
			return result;
		}
		public int FinishReceive()
		{
			int result = 0;
			// Looks for the STX (2) byte in the response and uses position 0 when none is found,
			// then passes that position to or before the LRC check and the result event.
			int start = base.Response.Kf(2);
			if (start == -1)
				start = 0;
			base.Response.or(start);
			this.ReadResponse();
			this.OnTransactionResult(base.Response.c());
			return result;
		}
		/// <summary>
		/// Returns 0 when the first byte of the response equals the expected control byte. A
		/// leading NAK (21) throws 595. Any other reply throws 531, with the received content shown
		/// with its control bytes escaped.
		/// </summary>
		public int ExpectControl(String response, byte expected)
		{
			RecordWriter2 received = new RecordWriter2();
			received.h(response);
			RecordWriter2 escaped;
			bool condition = !(received.Vf(0) == expected);
			if (!condition)
				return 0;
			else
			{
				condition = !(received.Vf(0) == 21);
				if (!condition)
					throw new EngineException(595, "Negative Acknowledge received from host.");
				escaped = new RecordWriter2();
				received.f(0, 1);
				this.EscapeControlChars(escaped, received);
				received.y();
				received.h("Invalid response received from host.  Return Code: ");
				received.r(escaped.c());
				throw new EngineException(531, received.c());
			}
		}
		public virtual int ReadResponse()
		{
			int result = 0;
			int length = base.Response.J();
			this.CheckLrc(base.Response.h(), length);
			return result;
		}
		public virtual int ValidateRequired()
		{
			bool condition = !(base.MerchantNumber.v() == 0);
			if (!condition)
				throw new EngineException(593, "You must specify a MerchantNumber (MID).");
			condition = !(this.terminalId.v() == 0);
			if (!condition)
				throw new EngineException(593, "You must specify a MerchantTerminalId (TID).");
			return 0;
		}
		/// <summary>
		/// Checks a reply framed as STX, data, ETX, then an LRC byte. When the final counted byte
		/// is an ETX not preceded by another ETX, length is increased by one so the LRC byte after
		/// it is included. A missing leading STX returns 519 without throwing. The LRC is the XOR
		/// of every byte after STX up to and including ETX: for STX 'A' 'B' ETX, 0x41^0x42^0x03 =
		/// 0x00, so the last byte must be 0.
		/// </summary>
		public int CheckLrc(byte[] data, int length)
		{
			byte lrc = (byte)(0);
			int position;
			bool condition = data[length - 1] != 3 || data[length - 2] == 3;
			if (!condition)
				length++;
			condition = data[0] == 2;
			if (!condition)
				return 519;
			else
			{
				position = 0;
				do
				{
					position++;
					condition = position <= length;
					if (!condition)
						throw new EngineException(519, "No ETX found before end of response data.");
					lrc = (byte)((int)lrc ^ (int)data[position]);
					condition = !(data[position] == 3);
				}
				while (condition);
				condition = (int)lrc == (int)data[length - 1];
				if (!condition)
					throw new EngineException(519, "LRC Check failed");
				return 0;
			}
		}
		/// <summary>
		/// Escapes control bytes in the incoming data and reports the readable text through
		/// SendBytes.
		/// </summary>
		public int ReceiveData(byte[] data, int length)
		{
			RecordWriter2 escaped = new RecordWriter2();
			RecordWriter2 raw = new RecordWriter2();
			raw.p(data, length);
			this.EscapeControlChars(escaped, raw);
			this.SendBytes(escaped.h(), escaped.J());
			return 0;
		}
		/// <summary>
		/// Escapes control bytes in the outgoing buffer and reports the readable text through
		/// ReceiveBytes.
		/// </summary>
		public int SendBuffer(RecordWriter2 data)
		{
			RecordWriter2 escaped = new RecordWriter2();
			this.EscapeControlChars(escaped, data);
			this.ReceiveBytes(escaped.h(), escaped.J());
			return 0;
		}
		/// <summary>
		/// Builds the key-update message and passes it to SubmitKeyUpdate, which checks that both
		/// the merchant number and the terminal id are set.
		/// </summary>
		public int SendData()
		{
			int result = 0;
			RecordWriter2 request = new RecordWriter2();
			this.BuildKeyUpdate(request);
			this.SubmitKeyUpdate(request.c(), request.J());
			return result;
		}
		/// <summary>
		/// Lays out a framed message: STX, a marker and a one-digit field, the TransArmor data,
		/// terminal id, merchant number, an FS (28) separated group of three single characters, a
		/// closing FS, then ETX.
		/// </summary>
		private int BuildKeyUpdate(RecordWriter2 request)
		{
			int result = 0;
			FieldWriter.E(request, 2);
			FieldWriter.B(request, "*");
			FieldWriter.O(request, 4, 1);
			this.TransArmor.Z(request);
			FieldWriter.B(request, this.TerminalId());
			FieldWriter.B(request, base.GetMerchantNumber());
			FieldWriter.E(request, 28);
			FieldWriter.B(request, "@");
			FieldWriter.B(request, "0");
			FieldWriter.B(request, "K");
			FieldWriter.E(request, 28);
			FieldWriter.E(request, 3);
			return result;
		}
		private int SubmitKeyUpdate(String data, int length)
		{
			int result = 0;
			bool condition = !base.MerchantNumber.c("");
			if (!condition)
				throw new EngineException(593, "You must specify a MerchantNumber (MID).");
			condition = !this.terminalId.c("");
			if (!condition)
				throw new EngineException(593, "You must specify a MerchantTerminalId (TID).");
			this.OnBeforeSend();
			return result;
		}
		protected internal override int OnBeforeSend()
		{
			return 0;
		}
		/// <summary>
		/// Copies printable bytes as they are and writes every byte outside 32 to 126 in brackets,
		/// using its name when it has one and otherwise writing it through a; for example, byte 2
		/// becomes "[STX]".
		/// </summary>
		public int EscapeControlChars(RecordWriter2 output, RecordWriter2 input)
		{
			for (int index = 0; index < input.J(); index++)
			{
				byte value = (byte)input.Vf(index);
				bool printable = !this.IsControlChar(value);
				if (!printable)
				{
					output.f('[');
					int code = value;
					switch (code)
					{
						case 2: 
							output.r("STX");
							break;
						
						case 3: 
							output.r("ETX");
							break;
						
						case 5: 
							output.r("ENQ");
							break;
						
						case 28: 
							output.r("FS");
							break;
						
						case 31: 
							output.r("US");
							break;
						
						case 35: 
							output.r("SEP");
							break;
						
						case 6: 
							output.r("ACK");
							break;
						
						case 21: 
							output.r("NAK");
							break;
						
						case 4: 
							output.r("EOT");
							break;
						
						default: 
							output.a((int)value);
							break;
						
					}
					output.f(']');
				}
				else
					output.Z(value);
			}
			return 0;
		}
		public String ReadField(String text, int length)
		{
			String field;
			field = this.ReadFieldText(text, length, false);
			return field;
		}
		/// <summary>
		/// Copies at most length characters of text, clamped to the count D reports, into the
		/// shared TextBuffer, and trims it when asked. The next call clears the buffer again.
		/// </summary>
		public String ReadFieldText(String text, int length, bool trim)
		{
			this.TextBuffer.y();
			int available = ((IEngineAccess)this).D(text);
			bool condition = length <= available;
			if (!condition)
				length = available;
			for (int index = 0; index < length; index++)
			{
				this.TextBuffer.f(text[index]);
			}
			if (trim)
				this.TextBuffer.r();
			return this.TextBuffer.c();
		}
		/// <summary>
		/// Rebuilds the target by appending, for each match of search, the text before the match
		/// followed by the replacement, then resuming the search just past the match. The text
		/// after the last match is appended at the end, so "a-b" with "-" replaced by "+" becomes
		/// "a+b". When nothing matches, the target's text is left as it was.
		/// </summary>
		public int ReplaceAll(TextBuffer target, String search, String replacement)
		{
			int result = 0;
			TextBuffer work = new TextBuffer();
			work.g(target.S());
			TextBuffer output = new TextBuffer();
			int found;
			int start = 0;
			found = work.b(search);
			while (found >= 0)
			{
				work.o(start, found);
				output.f(work.S());
				output.f(replacement);
				start = found + search.Length;
				work.g(target.S());
				found = work.w(search, start);
			}
			work.tU(start);
			output.f(work.S());
			target.g(output.S());
			return result;
		}
		public int WriteField(TextBuffer field, String value, int maxLength)
		{
			int result;
			result = this.WriteFieldPadded(field, value, maxLength, 0);
			return result;
		}
		public int WriteFieldPadded(TextBuffer field, String value, int maxLength, int padding)
		{
			int result;
			result = FieldWriter.B(field, value, maxLength, padding);
			return result;
		}
		/// <summary>
		/// Treats every byte outside the printable ASCII range 32 to 126 as a control byte;
		/// EscapeControlChars relies on this to decide what to bracket.
		/// </summary>
		public bool IsControlChar(byte value)
		{
			return !(32 <= value && value <= 126);
		}
	}
}
