/*
 * Exposes one adjustment reply held in a PaymentGateway.ExtendedDataBlock core as read-only
 * properties. Each getter calls the matching core getter and rethrows
 * PaymentGateway.EngineException as InPayDirectException. Other exceptions pass through unchanged.
 * The list classes create instances through the internal constructor, and Unwrap hands the same
 * core back. Clone builds a new wrapper around a clone of the core.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
[TypeConverter(typeof(ExpandableObjectConverter))] public class TSYSHCAdjustmentResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps
{
	private PaymentGateway.ExtendedDataBlock obj = null;

	public TSYSHCAdjustmentResponse() {
		 obj = new PaymentGateway.ExtendedDataBlock();
	}

	/// <summary>
	/// Stores the given core by reference, so a wrapper built by a list shares its core with the
	/// list entry.
	/// </summary>
	internal TSYSHCAdjustmentResponse(PaymentGateway.ExtendedDataBlock obj) {
		this.obj = obj;
	}

	internal PaymentGateway.ExtendedDataBlock Unwrap() {
		return obj;
	}

	[DefaultValue(0)] public int BatchNumber {
		get {
			try {
         return obj.GetBatchNumber();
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

	[DefaultValue("")] public string TransactionDate {
		get {
			try {
         return obj.GetTransactionDate();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string TransactionTime {
		get {
			try {
         return obj.GetTransactionTime();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string TransactionNumber {
		get {
			try {
         return obj.GetTransactionNumber();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string Text {
		get {
			try {
         return obj.GetText();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string Code {
		get {
			try {
         return obj.GetCode();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	/// <summary>
	/// Disposes the core only if it implements IDisposable, then drops the reference. Wrappers from
	/// a list share their core, so disposing one also reaches the stored object.
	/// </summary>
	public void Dispose() {
		if (obj != null && obj is IDisposable) {
		   ((IDisposable)obj).Dispose();
		}
		obj = null;
	}

	 public object Clone() {
	   return new TSYSHCAdjustmentResponse((PaymentGateway.ExtendedDataBlock)obj.Clone());
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   public string[] GetDescriptiveProps()
   {
      // When the core does not implement IDescriptiveProps, this returns an empty array and
      // GetShouldSerialize returns false.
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
