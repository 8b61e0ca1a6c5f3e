/*
 * Exposes one batch-detail record held in a PaymentGateway.BatchDetailResultCore as read-only
 * properties. Each getter forwards to the core and turns PaymentGateway.EngineException into
 * InPayDirectException. The internal constructor and Unwrap let the list class move between this
 * wrapper and its core without copying. Clone wraps a clone of the core.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
[TypeConverter(typeof(ExpandableObjectConverter))] public class TSYSHCBatchDetailResult : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps
{
	private PaymentGateway.BatchDetailResultCore obj = null;

	public TSYSHCBatchDetailResult() {
		 obj = new PaymentGateway.BatchDetailResultCore();
	}

	/// <summary>
	/// Keeps the caller's core by reference, so a wrapper built by a list reads and disposes the
	/// very object stored in that list.
	/// </summary>
	internal TSYSHCBatchDetailResult(PaymentGateway.BatchDetailResultCore obj) {
		this.obj = obj;
	}

	internal PaymentGateway.BatchDetailResultCore Unwrap() {
		return obj;
	}

	[DefaultValue("")] public string CardLast4 {
		get {
			try {
         return obj.GetCardLast4();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string CardType {
		get {
			try {
         return obj.GetCardType();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string RetrievalNumber {
		get {
			try {
         return obj.GetRetrievalNumber();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string SettlementAmount {
		get {
			try {
         return obj.GetSettlementAmount();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string TransactionAmount {
		get {
			try {
         return obj.GetTransactionAmount();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	/// <summary>
	/// The core's numeric type is cast straight to AuthTransactionTypes. C# does not check enum
	/// casts, so a value with no named member comes through as an unnamed enum value.
	/// </summary>
	[DefaultValue(AuthTransactionTypes.atUnknown)] public AuthTransactionTypes TransactionType {
		get {
			try {
    return (AuthTransactionTypes) obj.GetTransactionType();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue(0)] public int TransactionNumber {
		get {
			try {
         return obj.GetTransactionNumber();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	/// <summary>
	/// Calls Dispose on the core only when it is IDisposable, then clears the field. Because
	/// wrappers share cores with their list, this also affects the list entry.
	/// </summary>
	public void Dispose() {
		if (obj != null && obj is IDisposable) {
		   ((IDisposable)obj).Dispose();
		}
		obj = null;
	}

	 public object Clone() {
	   return new TSYSHCBatchDetailResult((PaymentGateway.BatchDetailResultCore)obj.Clone());
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   public string[] GetDescriptiveProps()
   {
      // Returns an empty array, and GetShouldSerialize returns false, when the core lacks
      // IDescriptiveProps.
      if (obj is PaymentGateway.IDescriptiveProps)
         return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
      return new string[0];
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   public bool GetShouldSerialize()
   {
      if (obj is PaymentGateway.IDescriptiveProps)
         return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
      return false;
   }

}}
