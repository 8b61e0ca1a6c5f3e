using PaymentGateway;


namespace nsoftware.InPayDirect {
	/**
	* The TSYSBatchInfo type.
	*/
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TSYSBatchInfo : System.ICloneable, System.IDisposable, IDescriptiveProps {
		/// <summary>
		/// Holds the batch totals; every property reads through it and fails once Dispose has
		/// cleared it.
		/// </summary>
		private BatchInfoData obj = null;
		public TSYSBatchInfo() {
			obj = new BatchInfoData(); 
		}
		internal TSYSBatchInfo(BatchInfoData obj) { 
			this.obj = obj; 
		}
		internal BatchInfoData Unwrap() {
			return obj; 
		}

		/**
		* Carries the sum of all cash back transactions in the batch net of voids.
		*/
		[System.ComponentModel.DefaultValue("0000000000000000")]
		public string CashBackTotal {
			get {
				try {
					return obj.GetCashBackTotal();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This field is formerly known as Debits_Credits_Hash_Total Carries the sum of all debits and credits in the batch. Currently unsupported.
		*/
		[System.ComponentModel.DefaultValue("0000000000000000")]
		public string HashingTotal {
			// The engine still returns a value here even though the field is marked unsupported.
			get {
				try {
					return obj.GetHashingTotal();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The sum of sales, gratuity, and cash-back amounts, minus voids, for the batch.
		*/
		[System.ComponentModel.DefaultValue("0000000000000000")]
		public string NetDeposit {
			get {
				try {
					return obj.GetNetDeposit();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This field must carry the actual number of sales, voids, mail/telephone orders, cash advances and/or checks in the batch.
		*/
		[System.ComponentModel.DefaultValue(0)]
		public int RecordCount {
			get {
				try {
					return obj.GetRecordCount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		/// <summary>
		/// Disposes the backing object only when disposable, then clears the reference.
		/// </summary>
		public void Dispose() {
			if (!(obj == null) && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose(); 
			}
			obj = null; 
		}
		/// <summary>
		/// Returns an independent copy with its own cloned backing object.
		/// </summary>
		public object Clone() {
			return new TSYSBatchInfo((BatchInfoData)obj.Clone()); 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetDescriptiveProps(); 
			} 
			else return new string[0]; 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetShouldSerialize(); 
			} 
			else return false; 
		}
	}
}
