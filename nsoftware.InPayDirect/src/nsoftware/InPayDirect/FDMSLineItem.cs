/*
 * Exposes one order line item as properties that forward straight to a NativeLineItem held inside.
 * Each getter and setter calls the matching native method and turns an EngineException into an
 * InPayDirectException, letting other exceptions through unchanged. The public constructor creates
 * a fresh native item. The internal one adopts an existing native object by reference; the line
 * item list reaches it through its Wrap and reads the object back through Unwrap, so a wrapper and
 * the list share one native item. Dispose releases the native item, and Clone wraps a clone of it.
 */
using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Wrapper class for FDMSLineItem.
  	  [TypeConverter(typeof(ExpandableObjectConverter))] public class FDMSLineItem : System.ICloneable, System.IDisposable, IDescriptiveProps {
      /// <summary>
      /// Null only after Dispose. From then on every property throws NullReferenceException, which
      /// the EngineException handlers do not catch.
      /// </summary>
      private NativeLineItem obj = null;
      
      public FDMSLineItem() {
        obj = new NativeLineItem();
      }
      
      /// <summary>
      /// Keeps the given object without copying, so property sets made through this wrapper change
      /// that same native item.
      /// </summary>
      internal FDMSLineItem(NativeLineItem obj) {
        this.obj = obj;
      }
      
      /// <summary>
      /// Returns the inner object itself, which the list stores in place of the wrapper.
      /// </summary>
      internal NativeLineItem Unwrap() {
        return obj;
      }
      
      
      /// <summary>
      /// DefaultValue only tells designers and serializers what the default is. It does not set the
      /// starting value, which comes from the native item.
      /// </summary>
      [DefaultValue("")] public string CommodityCode
      {
        get {
          try { return obj.GetCommodityCode(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetCommodityCode(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Description
      {
        get {
          try { return obj.GetDescription(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetDescription(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      /// <summary>
      /// Money and rate values are strings here, passed to the native item without any parsing or
      /// checking in this class.
      /// </summary>
      [DefaultValue("")] public string DiscountAmount
      {
        get {
          try { return obj.GetDiscountAmount(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetDiscountAmount(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string ProductCode
      {
        get {
          try { return obj.GetProductCode(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetProductCode(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(0)] public int Quantity
      {
        get {
          try { return obj.GetQuantity(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetQuantity(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string TaxAmount
      {
        get {
          try { return obj.GetTaxAmount(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetTaxAmount(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(false)] public bool TaxIncluded
      {
        get {
          try { return obj.IsTaxIncluded(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetTaxIncluded(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string TaxRate
      {
        get {
          try { return obj.GetTaxRate(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetTaxRate(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(FDMSTaxTypes.ittUnknown)] public FDMSTaxTypes TaxType
      {
        get {
          // The enum and the native integer are cast back and forth directly. An integer with no
          // named FDMSTaxTypes member therefore comes back as an unnamed enum value rather than
          // failing.
          try { return (FDMSTaxTypes)obj.GetTaxType(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetTaxType((int)value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Total
      {
        get {
          try { return obj.GetTotal(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetTotal(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string UnitCost
      {
        get {
          try { return obj.GetUnitCost(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetUnitCost(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Units
      {
        get {
          try { return obj.GetUnits(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.SetUnits(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
    
      public void Dispose() {
        // The IDisposable test lets native items that need no cleanup through. Nulling the field
        // afterwards makes a second Dispose call do nothing.
        if (obj != null && obj is System.IDisposable) {
	      ((System.IDisposable)obj).Dispose();
	    }
        obj = null;
      }
      
      public object Clone() {
        // How independent the copy is depends on NativeLineItem.Clone. This method only wraps its
        // result in a new FDMSLineItem.
        return new FDMSLineItem((NativeLineItem)obj.Clone());
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string[] GetDescriptiveProps() {
        // After Dispose the field is null and fails the type test, so an empty array is returned
        // instead of an exception.
        if (obj is IDescriptiveProps) {
          return ((IDescriptiveProps)obj).GetDescriptiveProps();
        } else return new string[0];
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool GetShouldSerialize() {
        // Falls back to false when the native item lacks the interface or has been disposed.
        if (obj is IDescriptiveProps) {
          return ((IDescriptiveProps)obj).GetShouldSerialize();
        } else return false;
      }
      
    }
    
	#pragma warning restore 1591
}
