using System;
namespace PaymentGateway
{
	internal class NativeLineItem : System.ICloneable
	{
		/// <total>
		/// A shallow copy is enough here. Every field is a value type or an immutable string, so
		/// changing the copy through its setters never alters the original.
		/// </total>
		public Object Clone()
		{
			return MemberwiseClone();
		}
		private int taxType;
		private int quantity;
		private bool taxIncluded;
		/// <total>
		/// All strings start empty rather than null. The setters accept null without a check, so a
		/// getter returns null only after a setter was given null.
		/// </total>
		public NativeLineItem()
		{
			otherTax = "";
			nationalTax = "";
			units = "";
			unitCost = "";
			total = "";
			taxRate = "";
			taxAmount = "";
			productCode = "";
			discountAmount = "";
			description = "";
			commodityCode = "";
			taxType = 0;
			quantity = 0;
			taxIncluded = false;
		}
		public string GetCommodityCode()
		{
			return commodityCode;
		}
		public string GetDescription()
		{
			return description;
		}
		public string GetDiscountAmount()
		{
			return discountAmount;
		}
		public string GetProductCode()
		{
			return productCode;
		}
		public int GetQuantity()
		{
			return quantity;
		}
		public string GetTaxAmount()
		{
			return taxAmount;
		}
		public bool IsTaxIncluded()
		{
			return taxIncluded;
		}
		public string GetTaxRate()
		{
			return taxRate;
		}
		public int GetTaxType()
		{
			return taxType;
		}
		public string GetTotal()
		{
			return total;
		}
		public string GetUnitCost()
		{
			return unitCost;
		}
		public string GetUnits()
		{
			return units;
		}
		/// <total>
		/// Because the class is sealed, protected internal grants no more access than internal.
		/// </total>
		public string GetNationalTax()
		{
			return nationalTax;
		}
		public string GetOtherTax()
		{
			return otherTax;
		}
		public void SetCommodityCode(string d)
		{
			commodityCode = d;
		}
		public void SetDescription(string d)
		{
			description = d;
		}
		public void SetDiscountAmount(string d)
		{
			discountAmount = d;
		}
		public void SetProductCode(string d)
		{
			productCode = d;
		}
		public void SetQuantity(int d)
		{
			quantity = d;
		}
		public void SetTaxAmount(string d)
		{
			taxAmount = d;
		}
		public void SetTaxIncluded(bool d)
		{
			taxIncluded = d;
		}
		public void SetTaxRate(string d)
		{
			taxRate = d;
		}
		public void SetTaxType(int d)
		{
			taxType = d;
		}
		public void SetTotal(string d)
		{
			total = d;
		}
		public void SetUnitCost(string d)
		{
			unitCost = d;
		}
		public void SetUnits(string d)
		{
			units = d;
		}
		private string commodityCode;
		private string description;
		private string discountAmount;
		private string productCode;
		private string taxAmount;
		private string taxRate;
		private string total;
		private string unitCost;
		private string units;
		private string nationalTax;
		private string otherTax;
	}
}
