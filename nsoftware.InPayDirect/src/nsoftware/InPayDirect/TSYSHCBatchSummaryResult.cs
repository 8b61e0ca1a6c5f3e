/*
 * Wraps one PaymentGateway.BatchSummaryData object as a read-only set of batch summary values.
 * Each getter reads straight from that object and turns a PaymentGateway.EngineException into an
 * InPayDirectException, while other exceptions pass through unchanged. Clone, Dispose and the
 * descriptive-property methods also delegate to the wrapped object.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSHCBatchSummaryResult : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Becomes null after Dispose. Getters then throw NullReferenceException, which their catch
		/// blocks do not convert.
		/// </summary>
		private PaymentGateway.BatchSummaryData obj = null;

		public TSYSHCBatchSummaryResult() {
			obj = new PaymentGateway.BatchSummaryData();
		}
		/// <summary>
		/// Stores the given object itself, so the caller and this wrapper refer to the same data.
		/// </summary>
		internal TSYSHCBatchSummaryResult(PaymentGateway.BatchSummaryData obj) {
			this.obj = obj;
		}
		internal PaymentGateway.BatchSummaryData Unwrap() { return obj; }
		
		/// <summary>
		/// DefaultValue only tells designers and serializers what counts as the default; the value
		/// still comes from obj.
		/// </summary>
		[DefaultValue("")]
		public System.String NetAmount {
			get {
				try {
					return obj.GetNetAmount();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue(0)]
		public System.Int32 PurchaseCount {
			get {
				try {
					return obj.GetPurchaseCount();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue(0)]
		public System.Int32 RefundCount {
			get {
				try {
					return obj.GetRefundCount();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String SummaryType {
			get {
				try {
					return obj.GetSummaryType();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		

		/// <summary>
		/// A second call finds obj null and does nothing more.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is IDisposable) {
				((IDisposable)obj).Dispose();
			}
			obj = null;
		}

		public object Clone() {
			return new TSYSHCBatchSummaryResult((PaymentGateway.BatchSummaryData)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() { 
			// After Dispose, obj is null and the type test fails, so an empty array is returned
			// instead of an exception.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[] {};
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() { 
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}
}
