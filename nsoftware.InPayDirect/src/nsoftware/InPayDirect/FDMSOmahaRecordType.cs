/*
 * Wraps one native DetailRecord2 and exposes its content through the single DetailAggregate
 * property, converting EngineException into InPayDirectException. Reads call the native GetText,
 * while assignments call the native Append. The string constructor hands its argument to the
 * native constructor. The internal constructor adopts an existing native record by reference, as
 * the record list does when it wraps stored items.
 */
using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Wrapper class for FDMSOmahaRecordType.
  	  [TypeConverter(typeof(ExpandableObjectConverter))] public class FDMSOmahaRecordType : System.ICloneable, System.IDisposable, IDescriptiveProps {
      private DetailRecord2 obj = null;
      
      public FDMSOmahaRecordType() {
        obj = new DetailRecord2();
      }
      public FDMSOmahaRecordType(String detailAggregate) {
        obj = new DetailRecord2(detailAggregate);
      }
      
      /// <summary>
      /// Stores the record without copying, so changes through this wrapper reach the same native
      /// record a list holds.
      /// </summary>
      internal FDMSOmahaRecordType(DetailRecord2 obj) {
        this.obj = obj;
      }
      
      internal DetailRecord2 Unwrap() {
        return obj;
      }
      
      [DefaultValue("")] public string DetailAggregate
      {
        get {
          try { return obj.GetText(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
        set {
          try { obj.Append(value); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
    
      public void Dispose() {
        if (obj != null && obj is System.IDisposable) {
	      ((System.IDisposable)obj).Dispose();
	    }
        // Nulling the field makes a repeated Dispose harmless. After it, DetailAggregate throws
        // NullReferenceException.
        obj = null;
      }
      
      public object Clone() {
        return new FDMSOmahaRecordType((DetailRecord2)obj.Clone());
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
