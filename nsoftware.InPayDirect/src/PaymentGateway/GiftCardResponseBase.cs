/*
 * Stores gift-card result strings (balance, cash-out, previous balance, trace) on top of
 * ChargeResponseData; anyone can read them through the getters, but only the setters, which are
 * protected internal, can write them.
 */
namespace PaymentGateway {
	internal class GiftCardResponseBase : ChargeResponseData {
		/// <summary>
		/// These fields start as null, so each getter returns null until its setter has been
		/// called.
		/// </summary>
		private string balance;
		private string cashOut;
		private string previousBalance;
		private string trace;

		public GiftCardResponseBase(){
		}
		public override object Clone() {
		    return MemberwiseClone();
		}
		public string GetBalance(){
			return balance;
		}
		public string GetCashOut(){
			return cashOut;
		}
		public string GetPreviousBalance(){
			return previousBalance;
		}
		public string GetTrace(){
			return trace;
		}
		public string Summarize(){
			// Returns the inherited display name and does not include any of the gift-card fields.
			return GetDisplayName();
		}
		protected internal void SetBalance(string d){
			this.balance = d;
		}
		protected internal void SetCashOut(string d){
			this.cashOut = d;
		}
		protected internal void SetPreviousBalance(string d){
			this.previousBalance = d;
		}
		protected internal void SetTrace(string d){
			this.trace = d;
		}
	}
}
