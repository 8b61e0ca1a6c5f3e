namespace nsoftware.InPayDirect {
using System;
using System.ComponentModel;
using PaymentGateway;

/// <summary>
/// Wrapper over an engine LineItem. Every accessor turns EngineException into InPayDirectException,
/// so callers handle only the component's exception type.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class TSYSLineItem : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps 
{
  private LineItem obj = null;

  /// <summary>
  /// A new item owns a fresh engine record. The internal constructor instead shares the record it
  /// is given, as the list wrappers do.
  /// </summary>
  public TSYSLineItem()
  {
    obj = new LineItem();
  }

  internal TSYSLineItem(LineItem obj)
  {
    this.obj = obj;
  }

  /// <summary>
  /// Gives out the live record, not a copy, so the list can store it and changes made through
  /// either side are seen by both.
  /// </summary>
  internal LineItem Unwrap()
  {
    return obj;
  }

#region TSYSLineItem Properties

	[DefaultValue("")]
	public string CommodityCode {
		get {
			try {
				return obj.h();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.k((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string Description {
		get {
			try {
				return obj.S();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.E((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	/// <summary>
	/// Amounts and rates are kept as strings by the engine record, and this wrapper passes them
	/// through without parsing.
	/// </summary>
	[DefaultValue("")]
	public string DiscountAmount {
		get {
			try {
				return obj.E();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.y((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string DiscountRate {
		get {
			try {
				return obj.p();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.J((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string ProductCode {
		get {
			try {
				return obj.f();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.a((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue(0)]
	public int Quantity {
		get {
			try {
				return obj.Q();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.Q(value);
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string TaxAmount {
		get {
			try {
				return obj.u();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.g((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue(false)]
	public bool TaxIncluded {
		get {
			try {
				return obj.v();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.O(value);
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string TaxRate {
		get {
			try {
				return obj.M();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.f((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string TaxType {
		get {
			try {
				return obj.X();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.v((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string Total {
		get {
			try {
				return obj.c();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.Z((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string UnitCost {
		get {
			try {
				return obj.y();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.Us((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string Units {
		get {
			try {
				return obj.B();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.UU((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}


#endregion

#region IDisposable Members

  /// <summary>
  /// Disposes the record only if it is IDisposable, then drops it. After this every property and
  /// Clone throw NullReferenceException rather than InPayDirectException.
  /// </summary>
  public void Dispose()
  {
    if (!(obj == null) && (obj is System.IDisposable)) {
      ((System.IDisposable)obj).Dispose();
    }
    obj = null;
  }

  #endregion

  #region ICloneable Members

  /// <summary>
  /// The copy wraps a cloned record, so changes to it do not reach this item.
  /// </summary>
  public object Clone()
  {
    return new TSYSLineItem((LineItem)obj.Clone());
  }

  #endregion

#region IDescriptiveProps Members

  [EditorBrowsable(EditorBrowsableState.Never)]
  public string[] GetDescriptiveProps()
  {
    // When the record does not support the interface, this falls back to no descriptive properties
    // and no serialization.
    if (obj is PaymentGateway.IDescriptiveProps) return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
    else return new string[0];
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool GetShouldSerialize()
  {
    if (obj is PaymentGateway.IDescriptiveProps) return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
    else return false;
  }

  #endregion

}
}
