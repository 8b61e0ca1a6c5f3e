/*
 * Wraps one PaymentGateway.BlockBase object and exposes the values of a debit response read from
 * it: codes, amounts, batch number, card and network details, balance, and transaction date, time
 * and number. Every property is get-only and reads straight from the wrapped object. Engine
 * failures surface as InPayDirectException, because each getter catches
 * PaymentGateway.EngineException and rethrows it wrapped. Clone, Dispose and the
 * descriptive-property members also go to the wrapped object.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this object to show its properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSHCDebitResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Becomes null after Dispose, after which getters and Clone throw NullReferenceException.
		/// </summary>
		private PaymentGateway.BlockBase obj = null;

		/// <summary>
		/// Starts from a new, empty BlockBase.
		/// </summary>
		public TSYSHCDebitResponse() {
			obj = new PaymentGateway.BlockBase();
		}
		/// <summary>
		/// Keeps the passed object itself rather than a copy.
		/// </summary>
		internal TSYSHCDebitResponse(PaymentGateway.BlockBase obj) {
			this.obj = obj;
		}
		/// <summary>
		/// Returns the same BlockBase this wrapper reads from, which the list class stores in its
		/// inner list.
		/// </summary>
		internal PaymentGateway.BlockBase Unwrap() { return obj; }
		
		/// <summary>
		/// DefaultValue is metadata for designers and serialization only; the returned value still
		/// comes from obj.
		/// </summary>
		[DefaultValue("")]
		public System.String Code {
			get {
				try {
					return obj.GetCode();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String AuthorizedAmount {
			get {
				try {
					return obj.GetAuthorizedAmount();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		/// <summary>
		/// BatchNumber is the one integer value here; the other properties are strings.
		/// </summary>
		[DefaultValue(0)]
		public System.Int32 BatchNumber {
			get {
				try {
					return obj.GetBatchNumber();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String CardType {
			get {
				try {
					return obj.GetCardType();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String NetworkId {
			get {
				try {
					return obj.GetNetworkId();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String ApprovalCode {
			get {
				try {
					return obj.GetApprovalCode();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String Balance {
			get {
				try {
					return obj.GetBalance();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String RetrievalNumber {
			get {
				try {
					return obj.GetRetrievalNumber();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String TransactionDate {
			get {
				try {
					return obj.GetTransactionDate();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String TransactionTime {
			get {
				try {
					return obj.GetTransactionTime();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String TransactionNumber {
			get {
				try {
					return obj.GetTransactionNumber();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String Text {
			get {
				try {
					return obj.GetText();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		

		/// <summary>
		/// Disposes obj only if it implements IDisposable, then drops it. A repeat call does
		/// nothing.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is IDisposable) {
				((IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Wraps whatever obj.Clone returns, cast back to BlockBase.
		/// </summary>
		public object Clone() {
			return new TSYSHCDebitResponse((PaymentGateway.BlockBase)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() { 
			// Delegates only when obj implements the interface, and otherwise returns an empty
			// array. A null obj after Dispose also takes the empty path.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[] {};
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() { 
			// Returns false when obj does not implement the interface or has been disposed.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}
}
