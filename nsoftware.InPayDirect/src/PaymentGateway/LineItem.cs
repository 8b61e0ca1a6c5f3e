/*
 * Holds one line item's text fields in separate TextBuffer objects, plus an integer quantity and a
 * tax-included flag, each reached through a paired get and set method. The constructor calls
 * Reset, so a new item starts with every text field set from an empty string, quantity 0 and tax
 * not included. Text setters hand their argument to the field's buffer and return that buffer's
 * int result.
 */
namespace PaymentGateway
{
	using System;

	internal class LineItem : System.ICloneable
	{
		/// <summary>
		/// Shallow copy: quantity and taxIncluded are copied by value, but each buffer field in the
		/// copy refers to the same object as in the source.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		/// <summary>
		/// Each text field gets its own buffer here; Clone copies these references rather than the
		/// buffers.
		/// </summary>
		private TextBuffer commodityCode = new TextBuffer();
		private TextBuffer description = new TextBuffer();
		private TextBuffer discountAmount = new TextBuffer();
		private TextBuffer discountRate = new TextBuffer();
		private TextBuffer productCode = new TextBuffer();
		private TextBuffer taxAmount = new TextBuffer();
		private TextBuffer taxRate = new TextBuffer();
		private TextBuffer taxType = new TextBuffer();
		private TextBuffer total = new TextBuffer();
		private TextBuffer unitCost = new TextBuffer();
		private TextBuffer units = new TextBuffer();
		/// <summary>
		/// Held directly as values, so a clone gets independent copies of these two fields.
		/// </summary>
		private int quantity;
		private bool taxIncluded;

		public LineItem()
		{
			// Field initializers run before this body, so every buffer exists when Reset's setters
			// reach it.
			Reset();
		}

		public string GetCommodityCode()
		{
			return commodityCode.S();
		}

		public string GetDescription()
		{
			return description.S();
		}

		public string GetDiscountAmount()
		{
			return discountAmount.S();
		}

		public string GetDiscountRate()
		{
			return discountRate.S();
		}

		public string GetProductCode()
		{
			return productCode.S();
		}

		public int GetQuantity()
		{
			return quantity;
		}

		public string GetTaxAmount()
		{
			return taxAmount.S();
		}

		public bool IsTaxIncluded()
		{
			return taxIncluded;
		}

		public string GetTaxRate()
		{
			return taxRate.S();
		}

		public string GetTaxType()
		{
			return taxType.S();
		}

		public string GetTotal()
		{
			return total.S();
		}

		public string GetUnitCost()
		{
			return unitCost.S();
		}

		public string GetUnits()
		{
			return units.S();
		}

		/// <summary>
		/// The buffer's int result is passed back unchanged; Reset discards it.
		/// </summary>
		public int SetCommodityCode(string b)
		{
			return commodityCode.g(b);
		}

		public int SetDescription(string b)
		{
			return description.g(b);
		}

		public int SetDiscountAmount(string b)
		{
			return discountAmount.g(b);
		}

		public int SetDiscountRate(string b)
		{
			return discountRate.g(b);
		}

		public int SetProductCode(string b)
		{
			return productCode.g(b);
		}

		/// <summary>
		/// Any int is stored, including zero and negatives, and 0 is always returned, unlike the
		/// text setters.
		/// </summary>
		public int SetQuantity(int b)
		{
			quantity = b;
			return 0;
		}

		public int SetTaxAmount(string b)
		{
			return taxAmount.g(b);
		}

		public int SetTaxIncluded(bool b)
		{
			taxIncluded = b;
			return 0;
		}

		public int SetTaxRate(string b)
		{
			return taxRate.g(b);
		}

		public int SetTaxType(string b)
		{
			return taxType.g(b);
		}

		public int SetTotal(string b)
		{
			return total.g(b);
		}

		public int SetUnitCost(string b)
		{
			return unitCost.g(b);
		}

		public int SetUnits(string b)
		{
			return units.g(b);
		}

		/// <summary>
		/// Clears every field to empty text, quantity 0 and tax not included; the setters' results are
		/// ignored, so this always returns 0.
		/// </summary>
		public int Reset()
		{
			SetCommodityCode("");
			SetDescription("");
			SetDiscountAmount("");
			SetDiscountRate("");
			SetProductCode("");
			SetQuantity(0);
			SetTaxAmount("");
			SetTaxIncluded(false);
			SetTaxRate("");
			SetTaxType("");
			SetTotal("");
			SetUnitCost("");
			SetUnits("");
			return 0;
		}
	}
}
