using System;
namespace PaymentGateway
{
	internal sealed class MerchantData : System.ICloneable
	{
		/// <summary>
		/// Shallow copy. Every field is an immutable string, so calling a setter on the clone
		/// leaves the original unchanged.
		/// </summary>
		public System.Object Clone()
		{
			return MemberwiseClone();
		}
		private System.String batchNumber;
		private System.String bankCode;
		private System.String accountNumber;
		private System.String currency;
		private System.String countryCode;
		private System.String checkDigits;
		private System.String payee;
		private System.String description;
		private System.String remarks;
		private System.String originatorName;
		private System.String priority;
		private System.String region;
		private System.String branch;
		private System.String channel;
		private System.String taxId;
		/// <summary>
		/// Every field goes through its setter, so the defaults meet the same limits and no field
		/// starts null. Because the setters refuse null, the getters never return null.
		/// </summary>
		public MerchantData()
		{
			SetCountryCode("840");
			this.SetCurrency("840");
			SetCheckDigits("00");
			SetChannel("705");
			SetBatchNumber("");
			this.SetBankCode("");
			SetAccountNumber("");
			SetPayee("");
			SetDescription("");
			SetRemarks("");
			this.SetOriginatorName("");
			this.SetPriority("");
			this.SetRegion("");
			SetBranch("");
			SetTaxId("");
		}
		public System.String GetBatchNumber()
		{
			return batchNumber;
		}
		public System.String GetBankCode()
		{
			return bankCode;
		}
		public System.String GetAccountNumber()
		{
			return accountNumber;
		}
		public System.String GetCurrency()
		{
			return currency;
		}
		public System.String GetCountryCode()
		{
			return countryCode;
		}
		public System.String GetCheckDigits()
		{
			return this.checkDigits;
		}
		public System.String GetDescription()
		{
			return description;
		}
		public System.String GetRemarks()
		{
			return remarks;
		}
		public System.String GetOriginatorName()
		{
			return originatorName;
		}
		public System.String GetPriority()
		{
			return priority;
		}
		public System.String GetRegion()
		{
			return region;
		}
		public System.String GetBranch()
		{
			return branch;
		}
		public System.String GetChannel()
		{
			return channel;
		}
		public System.String GetTaxId()
		{
			return taxId;
		}
		public void SetBatchNumber(System.String value)
		{
			// The check runs before the assignment, so a rejected value leaves the previous one in
			// place.
			ValidateLength(value, 6);
			batchNumber = value;
		}
		public void SetBankCode(System.String value)
		{
			ValidateLength(value, 4);
			bankCode = value;
		}
		public void SetAccountNumber(System.String value)
		{
			ValidateLength(value, 13);
			accountNumber = value;
		}
		public void SetCurrency(System.String value)
		{
			ValidateLength(value, 3);
			currency = value;
		}
		public void SetCountryCode(System.String value)
		{
			ValidateLength(value, 3);
			countryCode = value;
		}
		public void SetCheckDigits(System.String value)
		{
			ValidateLength(value, 2);
			this.checkDigits = value;
		}
		public void SetPayee(System.String value)
		{
			ValidateLength(value, 13);
			payee = value;
		}
		public void SetDescription(System.String value)
		{
			ValidateLength(value, 25);
			description = value;
		}
		public void SetRemarks(System.String value)
		{
			ValidateLength(value, 12);
			remarks = value;
		}
		public void SetOriginatorName(System.String value)
		{
			ValidateLength(value, 13);
			originatorName = value;
		}
		public void SetPriority(System.String value)
		{
			ValidateLength(value, 2);
			priority = value;
		}
		public void SetRegion(System.String value)
		{
			ValidateLength(value, 4);
			region = value;
		}
		public void SetBranch(System.String value)
		{
			ValidateLength(value, 4);
			branch = value;
		}
		public void SetChannel(System.String value)
		{
			ValidateLength(value, 3);
			channel = value;
		}
		public void SetTaxId(System.String value)
		{
			ValidateLength(value, 9);
			taxId = value;
		}
		/// <summary>
		/// This is the shared check for every setter. Null is tested first, since reading Length on
		/// null would throw a NullReferenceException instead of the EngineException. A length equal
		/// to maxLength passes, and an empty string always passes. For example, "1234567" has 7
		/// chars and fails for a batch number, whose limit is 6. Both failures use code 501.
		/// </summary>
		private void ValidateLength(System.String value, int maxLength)
		{
			if (value == null)
				throw new EngineException(501, "Field cannot be set to null. Set to empty string instead.");
			if (value.Length > maxLength)
				throw new EngineException(501, "Maximum length for this field is " + maxLength);
		}
    } // class MerchantData
} // namespace PaymentGateway
