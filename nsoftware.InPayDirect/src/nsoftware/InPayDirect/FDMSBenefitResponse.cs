using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect{
	///<summary>
	///<p> The FDMSBenefitResponse type contains information returned by the most recent transaction.</p>
	///</summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class FDMSBenefitResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Every property here is read-only and reads from this inner response object.
		/// </summary>
		private PaymentGateway.BalanceAmounts obj = null;

		public FDMSBenefitResponse() {
			obj = new PaymentGateway.BalanceAmounts();
		}


		/// <summary>
		/// Wraps an existing response object without copying it, so any later changes to it are
		/// seen through this wrapper.
		/// </summary>
		internal FDMSBenefitResponse(PaymentGateway.BalanceAmounts obj) {
			this.obj = obj;
		}

		internal PaymentGateway.BalanceAmounts Unwrap() {
			return obj;
		}

		///<summary>
		///<p> A response field that contains the approval code that was used for this transaction.</p>
		///</summary>
		[DefaultValue("")]
		public string ApprovalCode {
			get {
				try {
				return obj.GetApprovalCode();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the total available balance.</p>
		///</summary>
		[DefaultValue("")]
		public string AvailableBalance {
			get {
				try {
				// The balance properties each read a different numbered balance slot. The slot
				// used for each property is fixed by these calls, not by the property names.
				return obj.GetSecondaryBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the beginning balance on the card account.</p>
		///</summary>
		[DefaultValue("")]
		public string BeginningBalance {
			get {
				try {
				return obj.GetTertiaryBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the capture flag of the transaction.</p>
		///</summary>
		[DefaultValue(false)]
		public bool CaptureFlag {
			get {
				try {
				// The flag is returned as the engine gives it; there is no setter.
				return obj.GetCaptureFlag();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the amount of cash that is currently available on the card account.</p>
		///</summary>
		[DefaultValue("")]
		public string CashAvailableBalance {
			get {
				try {
				return obj.GetQuaternaryBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the beginning balance of cash for the card account.</p>
		///</summary>
		[DefaultValue("")]
		public string CashBeginningBalance {
			get {
				try {
				return obj.GetFifthBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the ending balance of cash for the card account.</p>
		///</summary>
		[DefaultValue("")]
		public string CashEndingBalance {
			get {
				try {
				return obj.GetSixthBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the return code from Datawire.</p>
		///</summary>
		[DefaultValue("")]
		public string DatawireReturnCode {
			get {
				try {
				return obj.GetDatawireReturnCode();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the transaction status.</p>
		///</summary>
		[DefaultValue("")]
		public string DatawireStatus {
			get {
				try {
				return obj.GetDatawireStatus();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the ending balance on the card account.</p>
		///</summary>
		[DefaultValue("")]
		public string EndingBalance {
			get {
				try {
				// EndingBalance reads the eighth slot; the seventh slot is not used by any
				// property here.
				return obj.GetEighthBalance();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///<p> A response field that contains the date and time of the completed transaction.</p>
		///</summary>
		[DefaultValue("")]
		public string TransactionDate {
			get {
				try {
				return obj.GetTransactionDate();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

        
		/// <summary>
		/// Calling Dispose more than once is harmless. After it, every property getter fails
		/// because obj is null.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		/// <summary>
		/// A deep copy of the inner response. This throws if called after Dispose.
		/// </summary>
		public object Clone() {
            return new FDMSBenefitResponse((PaymentGateway.BalanceAmounts)obj.Clone());
		}
		

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
	}

}
