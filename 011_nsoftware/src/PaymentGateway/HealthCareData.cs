namespace PaymentGateway {
	internal class HealthCareData : ChargeResponseData {
		/// <summary>
		/// Both start empty, so the getters return null only if a setter was passed null.
		/// </summary>
		private string title = "";
		private string description = "";

		public HealthCareData(){
		}
		public override object Clone() {
		    return MemberwiseClone();
		}
		public string GetTitle(){
			return title;
		}
		public string GetDescription(){
			return description;
		}
		protected internal void SetTitle(string d){
			this.title = d;
		}
		protected internal void SetDescription(string d){
			this.description = d;
		}
	}
}
