/*
 * Holds a balance and an order reference as strings on ChargeResponseData; Clone copies them field
 * by field.
 */
namespace PaymentGateway {
	internal class HealthCareData : ChargeResponseData {
		/// <summary>
		/// Both fields start as empty strings, so a getter returns "" rather than null before its
		/// setter runs.
		/// </summary>
		private string balance = "";
		private string orderReference = "";

		public HealthCareData(){
		}
		public override object Clone() {
		    return MemberwiseClone();
		}
		public string GetBalance(){
			return balance;
		}
		public string GetOrderReference(){
			return orderReference;
		}
		protected internal void SetBalance(string d){
			this.balance = d;
		}
		protected internal void SetOrderReference(string d){
			this.orderReference = d;
		}
	}
}
