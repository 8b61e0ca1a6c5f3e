namespace PaymentGateway {
	internal class GiftCardResponseBase : ChargeResponseData {
		private string primary;
		private string secondary;
		private string tertiary;
		private string quaternary;

		public GiftCardResponseBase(){
		}
		public override object Clone() {
		    // A shallow copy is enough here because the fields are immutable strings.
		    return MemberwiseClone();
		}
		/// <summary>
		/// Fields start null, so each getter returns null until its setter runs.
		/// </summary>
		public string GetPrimary(){
			return primary;
		}
		public string GetSecondary(){
			return secondary;
		}
		public string GetTertiary(){
			return tertiary;
		}
		public string GetQuaternary(){
			return quaternary;
		}
		public string Summarize(){
			return Q();
		}
		protected internal void SetPrimary(string d){
			this.primary = d;
		}
		protected internal void SetSecondary(string d){
			this.secondary = d;
		}
		protected internal void SetTertiary(string d){
			this.tertiary = d;
		}
		protected internal void SetQuaternary(string d){
			this.quaternary = d;
		}
	}
}
