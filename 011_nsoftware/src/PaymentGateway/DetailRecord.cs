using System;
namespace PaymentGateway
{
	/// <summary>
	/// Unlike MerchantData, nothing here checks for null or length, so a key or value may be null.
	/// </summary>
	internal class DetailRecord : System.ICloneable
	{
		/// <summary>
		/// Shallow copy of the two string references.
		/// </summary>
		public System.Object Clone()
		{
			return MemberwiseClone();
		}
		private System.String key = "";
		private System.String value = "";
		public DetailRecord()
		{
		}
		public DetailRecord(System.String key)
		{
			this.key = key;
			value = "";
		}
		public DetailRecord(System.String key, System.String value)
		{
			this.key = key;
			this.value = value;
		}
		public System.String GetKey()
		{
			return key;
		}
		public System.String GetValue()
		{
			return value;
		}
		public void SetKey(System.String key)
		{
			this.key = key;
		}
		public void SetValue(System.String value)
		{
			this.value = value;
		}
    } // class DetailRecord
} // namespace PaymentGateway
