using System;
namespace PaymentGateway
{
	/// <summary>
	/// A settlement detail record: the detail aggregate of a transaction and its addendum aggregate. Unlike MerchantData, nothing here checks for null or length, so either may be null.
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
		private System.String detailAggregate = "";
		private System.String addendumAggregate = "";
		public DetailRecord()
		{
		}
		public DetailRecord(System.String detailAggregate)
		{
			this.detailAggregate = detailAggregate;
			addendumAggregate = "";
		}
		public DetailRecord(System.String detailAggregate, System.String addendumAggregate)
		{
			this.detailAggregate = detailAggregate;
			this.addendumAggregate = addendumAggregate;
		}
		public System.String GetDetailAggregate()
		{
			return detailAggregate;
		}
		public System.String GetAddendumAggregate()
		{
			return addendumAggregate;
		}
		public void SetDetailAggregate(System.String detailAggregate)
		{
			this.detailAggregate = detailAggregate;
		}
		public void SetAddendumAggregate(System.String addendumAggregate)
		{
			this.addendumAggregate = addendumAggregate;
		}
    } // class DetailRecord
} // namespace PaymentGateway
