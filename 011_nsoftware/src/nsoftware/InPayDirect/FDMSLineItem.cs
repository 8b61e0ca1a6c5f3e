using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Wrapper class for FDMSLineItem.
  	  [TypeConverter(typeof(ExpandableObjectConverter))] public class FDMSLineItem : System.ICloneable, System.IDisposable, IDescriptiveProps {
      /// <summary>
      /// All properties delegate to this engine item; collection wrappers may share it, so edits
      /// through any wrapper are visible in every other.
      /// </summary>
      private NativeLineItem obj = null;
      
      /// <summary>
      /// The public constructor creates a new empty engine item; the internal one wraps an existing
      /// item without copying it.
      /// </summary>
      public FDMSLineItem() {
        obj = new NativeLineItem();
      }
      
      internal FDMSLineItem(NativeLineItem obj) {
        this.obj = obj;
      }
      
      internal NativeLineItem Unwrap() {
        return obj;
      }
      
      
      /// <summary>
      /// Every accessor sends EngineException on as InPayDirectException, so callers only need to
      /// handle the component's own exception type.
      /// </summary>
      [DefaultValue("")] public string CommodityCode
      {
        get {
          try { return obj.u(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.J(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Description
      {
        get {
          try { return obj.N(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.E(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      /// <summary>
      /// Amounts and rates are plain strings passed to the engine unchanged; any validation happens
      /// there and surfaces as InPayDirectException.
      /// </summary>
      [DefaultValue("")] public string DiscountAmount
      {
        get {
          try { return obj.g(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.a(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string ProductCode
      {
        get {
          try { return obj.W(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.f(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(0)] public int Quantity
      {
        get {
          try { return obj.t(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.X(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string TaxAmount
      {
        get {
          try { return obj.J(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.W(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(false)] public bool TaxIncluded
      {
        get {
          try { return obj.D(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.Q(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string TaxRate
      {
        get {
          try { return obj.E(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.r(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(FDMSTaxTypes.ittUnknown)] public FDMSTaxTypes TaxType
      {
        get {
          // A plain cast: an engine value with no matching FDMSTaxTypes member is returned as an
          // unnamed enum value and does not throw.
          try { return (FDMSTaxTypes)obj.p(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          // The enum goes to the engine as its underlying integer, so the numeric values of
          // FDMSTaxTypes must stay in line with the engine.
          try { obj.D((int)value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Total
      {
        get {
          try { return obj.O(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.N(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string UnitCost
      {
        get {
          try { return obj.f(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.Ub(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Units
      {
        get {
          try { return obj.h(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.UU(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
    
      /// <summary>
      /// Disposes the engine item if it is disposable and then clears it, so Dispose can be called
      /// twice; other members fail afterwards.
      /// </summary>
      public void Dispose() {
        if (obj != null && obj is System.IDisposable) {
	      ((System.IDisposable)obj).Dispose();
	    }
        obj = null;
      }
      
      public object Clone() {
        // Produces a copy with its own engine item, which is what the lists' AddRange and Clone
        // depend on to stay independent.
        return new FDMSLineItem((NativeLineItem)obj.Clone());
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string[] GetDescriptiveProps() {
        if (obj is IDescriptiveProps) {
          return ((IDescriptiveProps)obj).GetDescriptiveProps();
        } else return new string[0];
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool GetShouldSerialize() {
        if (obj is IDescriptiveProps) {
          return ((IDescriptiveProps)obj).GetShouldSerialize();
        } else return false;
      }
      
    }
    
	#pragma warning restore 1591
}
