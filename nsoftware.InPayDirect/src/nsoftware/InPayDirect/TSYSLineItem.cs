/*
 * Exposes a PaymentGateway.LineItem as the readable and writable properties of TSYSLineItem, the
 * element type stored by TSYSLineItemList. Each getter and setter forwards to the matching method
 * on the inner object and rethrows EngineException as InPayDirectException, so the engine's
 * exception type does not reach callers. Amounts, rates and codes travel as strings, Quantity as
 * an int and TaxIncluded as a bool. Dispose releases the inner object, and Clone wraps a clone of
 * it.
 */
namespace nsoftware.InPayDirect {
using System;
using System.ComponentModel;
using PaymentGateway;

/// <summary>
/// ExpandableObjectConverter lets a property grid show these properties as an expandable nested
/// object.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class TSYSLineItem : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps 
{
  /// <summary>
  /// Either created empty by the public constructor or supplied through the internal one. Dispose
  /// sets it to null, after which the property accessors and Clone throw NullReferenceException.
  /// </summary>
  private LineItem obj = null;

  public TSYSLineItem()
  {
    obj = new LineItem();
  }

  internal TSYSLineItem(LineItem obj)
  {
    // Stores the given object as is, so values set here are visible to the list that holds the
    // same LineItem.
    this.obj = obj;
  }

  internal LineItem Unwrap()
  {
    return obj;
  }

#region TSYSLineItem Properties

	/// <summary>
	/// DefaultValue only tells designers and serializers which value counts as the default; the
	/// actual starting value comes from the inner LineItem.
	/// </summary>
	[DefaultValue("")]
	public string CommodityCode {
		get {
			try {
				return obj.GetCommodityCode();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        // The string is handed over as given. Any validation is done by
			        // SetCommodityCode, and an EngineException it raises comes back as
			        // InPayDirectException.
			        obj.SetCommodityCode((value as String));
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
				return obj.GetDescription();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetDescription((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string DiscountAmount {
		get {
			try {
				return obj.GetDiscountAmount();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetDiscountAmount((value as String));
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
				return obj.GetDiscountRate();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetDiscountRate((value as String));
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
				return obj.GetProductCode();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetProductCode((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	/// <summary>
	/// Unlike the string amounts, the count is an int passed straight to SetQuantity.
	/// </summary>
	[DefaultValue(0)]
	public int Quantity {
		get {
			try {
				return obj.GetQuantity();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetQuantity(value);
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
				return obj.GetTaxAmount();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetTaxAmount((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	/// <summary>
	/// Read through IsTaxIncluded and written through SetTaxIncluded on the inner object.
	/// </summary>
	[DefaultValue(false)]
	public bool TaxIncluded {
		get {
			try {
				return obj.IsTaxIncluded();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetTaxIncluded(value);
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
				return obj.GetTaxRate();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetTaxRate((value as String));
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
				return obj.GetTaxType();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetTaxType((value as String));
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
				return obj.GetTotal();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetTotal((value as String));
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
				return obj.GetUnitCost();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetUnitCost((value as String));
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
				return obj.GetUnits();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
		set {
			try {
			        obj.SetUnits((value as String));
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}


#endregion

#region IDisposable Members

  public void Dispose()
  {
    // Disposes the inner object only when it implements IDisposable, and clears the field in every
    // case.
    if (!(obj == null) && (obj is System.IDisposable)) {
      ((System.IDisposable)obj).Dispose();
    }
    obj = null;
  }

  #endregion

  #region ICloneable Members

  public object Clone()
  {
    // Wraps the clone returned by the inner LineItem, so setting properties on the copy does not
    // write to the original's inner object.
    return new TSYSLineItem((LineItem)obj.Clone());
  }

  #endregion

#region IDescriptiveProps Members

  [EditorBrowsable(EditorBrowsableState.Never)]
  public string[] GetDescriptiveProps()
  {
    // Falls back to an empty array, and GetShouldSerialize to false, when the inner object does
    // not implement IDescriptiveProps. EditorBrowsable Never keeps both methods out of
    // IntelliSense.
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
