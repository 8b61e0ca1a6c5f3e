/*
 * Wraps one PaymentGateway.ResponseData object and exposes its response values as get-only
 * properties. These are amounts, codes, AVS and CVV results, the returned ACI, transaction
 * details, and two enum-typed values. Each getter reads straight from the wrapped object and
 * rethrows a PaymentGateway.EngineException as an InPayDirectException. Other exceptions pass
 * through unchanged. Dispose releases the wrapped object, Clone wraps a clone of it, and the
 * descriptive-property members delegate to it when it supports them.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSHCResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Null after Dispose. Getters then throw NullReferenceException, which their catch blocks
		/// do not convert.
		/// </summary>
		private PaymentGateway.ResponseData obj = null;

		/// <summary>
		/// The public constructor starts from a new, empty ResponseData.
		/// </summary>
		public TSYSHCResponse() {
			obj = new PaymentGateway.ResponseData();
		}
		/// <summary>
		/// Shares the given ResponseData rather than copying it.
		/// </summary>
		internal TSYSHCResponse(PaymentGateway.ResponseData obj) {
			this.obj = obj;
		}
		/// <summary>
		/// Returns the wrapped object itself, for code in this assembly that needs the underlying
		/// data.
		/// </summary>
		internal PaymentGateway.ResponseData Unwrap() { return obj; }
		
		/// <summary>
		/// DefaultValue only marks the designer and serializer default; it does not supply the
		/// value.
		/// </summary>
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
		public System.String AVSResult {
			get {
				try {
					return obj.GetAvsResult();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		
		[DefaultValue("")]
		public System.String CVVResult {
			get {
				try {
					return obj.GetCvvResult();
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
		public System.String ReturnedACI {
			get {
				try {
					return obj.GetReturnedAci();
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
		
		/// <summary>
		/// The default shown to designers is tccNotCommercial, not zero.
		/// </summary>
		[DefaultValue(TSYSCommercialCardTypes.tccNotCommercial)]
		public TSYSCommercialCardTypes CommercialCardType {
			get {
				try {
					// The cast to TSYSCommercialCardTypes does not check that the value is a named
					// member, so an unlisted number comes back as that numeric enum value.
					return (TSYSCommercialCardTypes) obj.GetCommercialCardType();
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
		
		[DefaultValue(InstallmentAdvices.ivNoDataPresent)]
		public InstallmentAdvices InstallmentAdvice {
			get {
				try {
					// Same unchecked enum cast as CommercialCardType, here to InstallmentAdvices.
					return (InstallmentAdvices) obj.GetInstallmentAdvice();
				}
				catch (PaymentGateway.EngineException E) {
					throw new InPayDirectException(E);
				}
			}
			
		}
		

		/// <summary>
		/// Disposes obj only when it implements IDisposable, then nulls it, so calling again has no
		/// further effect.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is IDisposable) {
				((IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Wraps the result of obj.Clone cast to ResponseData. After Dispose this throws
		/// NullReferenceException.
		/// </summary>
		public object Clone() {
			return new TSYSHCResponse((PaymentGateway.ResponseData)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() { 
			// A disposed or non-supporting obj yields an empty array instead of an exception.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[] {};
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() { 
			// Falls back to false when obj lacks the interface or is null.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}
}
