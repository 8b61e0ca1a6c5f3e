/*
 * Exposes a batch-manager reply held in a PaymentGateway.AccountSummary core as read-only
 * properties. Each getter forwards to the core and turns PaymentGateway.EngineException into
 * InPayDirectException. CloseDate, CloseTime and Status read the core's ReferenceField,
 * SecondaryField and TotalField. Code and Text use its own getters. Clone wraps a clone of the
 * core, and Dispose releases it.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
[TypeConverter(typeof(ExpandableObjectConverter))] public class TSYSHCBatchMgrResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps
{
	private PaymentGateway.AccountSummary obj = null;

	public TSYSHCBatchMgrResponse() {
		 obj = new PaymentGateway.AccountSummary();
	}

	/// <summary>
	/// Keeps the given core by reference rather than copying it.
	/// </summary>
	internal TSYSHCBatchMgrResponse(PaymentGateway.AccountSummary obj) {
		this.obj = obj;
	}

	internal PaymentGateway.AccountSummary Unwrap() {
		return obj;
	}

	[DefaultValue(0)] public int BatchNumber {
		get {
			try {
         // Reads through the core cast to PaymentGateway.ResponseData. Only EngineException is
         // caught, so a failed cast surfaces as InvalidCastException.
         return ((PaymentGateway.ResponseData)obj).GetBatchNumber();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string CloseDate {
		get {
			try {
         return obj.ReferenceField();
			} catch (PaymentGateway.EngineException e) { throw new InPayDirectException(e); }
		}
	}

	[DefaultValue("")] public string CloseTime {
		get {
			try {
         return obj.SecondaryField();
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

	[DefaultValue("")] public string Status {
		get {
			try {
         return obj.TotalField();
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

	/// <summary>
	/// Disposes the core only if it implements IDisposable, then clears the field.
	/// </summary>
	public void Dispose() {
		if (obj != null && obj is IDisposable) {
		   ((IDisposable)obj).Dispose();
		}
		obj = null;
	}

	 public object Clone() {
	   return new TSYSHCBatchMgrResponse((PaymentGateway.AccountSummary)obj.Clone());
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   public string[] GetDescriptiveProps()
   {
      // Falls back to an empty array, and GetShouldSerialize to false, when the core lacks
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
