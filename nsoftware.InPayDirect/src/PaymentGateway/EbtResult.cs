/*
 * Holds the result of an EBT transaction: the fields inherited from RequestData plus a food stamp
 * balance and a cash benefit balance, which EbtEngine sets after each response. KL empties both
 * balances and then the inherited fields; the constructor runs it.
 */
using PaymentGateway;

namespace PaymentGateway {
	internal class EbtResult : RequestData {
		public EbtResult() {
			this.KL();
		}
	
		public string GetCashBenefitBalance() {
			return this.cashBenefitBalance.S();
		}
	
		private TextBuffer cashBenefitBalance = new TextBuffer();
	
		public string GetFoodStampBalance() {
			return this.foodStampBalance.S();
		}
	
		private TextBuffer foodStampBalance = new TextBuffer();
	
		public int SetCashBenefitBalance(string b) {
			return this.cashBenefitBalance.g(b);
		}
	
		public int SetFoodStampBalance(string b) {
			return this.foodStampBalance.g(b);
		}
	
		public override int KL() {
			if (this.cashBenefitBalance == null) {
				this.cashBenefitBalance = new TextBuffer();
			}
			if (this.foodStampBalance == null) {
				this.foodStampBalance = new TextBuffer();
			}
			this.cashBenefitBalance.q();
			this.foodStampBalance.q();
			return 0+base.KL();
		}
	}
}
