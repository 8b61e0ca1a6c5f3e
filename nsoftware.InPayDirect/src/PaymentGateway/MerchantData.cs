/*
 * Holds merchant settings as fifteen string fields, each read through a getter and written through
 * a setter that enforces a per-field maximum length. Every setter calls ValidateLength before
 * assigning, so a null or over-long value throws EngineException code 501 and the old value stays.
 * The constructor fills every field through those same setters, with four non-empty defaults and
 * empty strings elsewhere. As a result no getter ever returns null, and any Clone holds only
 * values that passed the checks.
 */
using System;
namespace PaymentGateway
{
	internal class MerchantData : System.ICloneable
	{
		/// <summary>
		/// A shallow copy is enough for an independent clone here, because every field is an
		/// immutable string and each setter replaces the reference instead of changing the string.
		/// </summary>
		public System.Object Clone()
		{
			return MemberwiseClone();
		}
		private System.String bankId;
		private System.String categoryCode;
		private System.String city;
		private System.String currencyCode;
		private System.String countryCode;
		private System.String language;
		private System.String servicePhone;
		private System.String name;
		private System.String number;
		private System.String originatorName;
		private System.String state;
		private System.String storeNumber;
		private System.String terminalNumber;
		private System.String timeZone;
		private System.String zip;
		public MerchantData()
		{
			// Defaults go through the setters rather than straight into the fields, so they meet
			// the same length limits; a default longer than its field's limit would make
			// construction throw. The order of these calls does not matter, since each setter
			// touches only its own field.
			SetCountryCode("840");
			this.SetCurrencyCode("840");
			SetLanguage("00");
			SetTimeZone("705");
			SetBankId("");
			this.SetCategoryCode("");
			SetCity("");
			SetServicePhone("");
			SetName("");
			SetNumber("");
			this.SetOriginatorName("");
			this.SetState("");
			this.SetStoreNumber("");
			SetTerminalNumber("");
			SetZip("");
		}
		public System.String GetBankId()
		{
			return bankId;
		}
		public System.String GetCategoryCode()
		{
			return categoryCode;
		}
		public System.String GetCity()
		{
			return city;
		}
		public System.String GetCurrencyCode()
		{
			return currencyCode;
		}
		public System.String GetCountryCode()
		{
			return countryCode;
		}
		public System.String GetLanguage()
		{
			return this.language;
		}
		public System.String GetServicePhone()
		{
			return servicePhone;
		}
		public System.String GetName()
		{
			return name;
		}
		public System.String GetNumber()
		{
			return number;
		}
		public System.String GetOriginatorName()
		{
			return originatorName;
		}
		public System.String GetState()
		{
			return state;
		}
		public System.String GetStoreNumber()
		{
			return storeNumber;
		}
		public System.String GetTerminalNumber()
		{
			return terminalNumber;
		}
		public System.String GetTimeZone()
		{
			return timeZone;
		}
		public System.String GetZip()
		{
			return zip;
		}
		/// <summary>
		/// Limits per field: bank id 6; category code, store and terminal numbers 4; city, service
		/// phone and originator name 13; currency code, country code and time zone 3; language and
		/// state 2; name 25; number 12; zip 9.
		/// </summary>
		public void SetBankId(System.String value)
		{
			// The check runs before the assignment, so a rejected value leaves bankId unchanged;
			// every setter below keeps this order.
			ValidateLength(value, 6);
			bankId = value;
		}
		public void SetCategoryCode(System.String value)
		{
			ValidateLength(value, 4);
			categoryCode = value;
		}
		public void SetCity(System.String value)
		{
			ValidateLength(value, 13);
			city = value;
		}
		public void SetCurrencyCode(System.String value)
		{
			ValidateLength(value, 3);
			currencyCode = value;
		}
		public void SetCountryCode(System.String value)
		{
			ValidateLength(value, 3);
			countryCode = value;
		}
		public void SetLanguage(System.String value)
		{
			ValidateLength(value, 2);
			this.language = value;
		}
		public void SetServicePhone(System.String value)
		{
			ValidateLength(value, 13);
			servicePhone = value;
		}
		public void SetName(System.String value)
		{
			ValidateLength(value, 25);
			name = value;
		}
		public void SetNumber(System.String value)
		{
			ValidateLength(value, 12);
			number = value;
		}
		public void SetOriginatorName(System.String value)
		{
			ValidateLength(value, 13);
			originatorName = value;
		}
		public void SetState(System.String value)
		{
			ValidateLength(value, 2);
			state = value;
		}
		public void SetStoreNumber(System.String value)
		{
			ValidateLength(value, 4);
			storeNumber = value;
		}
		public void SetTerminalNumber(System.String value)
		{
			ValidateLength(value, 4);
			terminalNumber = value;
		}
		public void SetTimeZone(System.String value)
		{
			ValidateLength(value, 3);
			timeZone = value;
		}
		public void SetZip(System.String value)
		{
			ValidateLength(value, 9);
			zip = value;
		}
		/// <summary>
		/// This is the shared check for every setter. Null is tested first, since reading Length on
		/// null would throw a NullReferenceException instead of the EngineException. A length equal
		/// to maxLength passes, and an empty string always passes. For example, "1234567" has 7
		/// chars and fails for a bank id, whose limit is 6. Both failures use code 501.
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
