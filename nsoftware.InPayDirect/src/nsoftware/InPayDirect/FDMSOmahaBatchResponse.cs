/*
 * Presents a batch result as read-only properties, each reading one value from a wrapped
 * BatchTotals object and turning an EngineException into an InPayDirectException. No property has
 * a setter, so values come only from the native object. That object is either a fresh BatchTotals
 * from the public constructor or an existing one adopted by reference through the internal
 * constructor. Dispose releases the native object, and Clone wraps the result of its CloneTotals.
 */
using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Wrapper class for FDMSOmahaBatchResponse.
	  // Represents a batch response from InPayDirect.	
  	  [TypeConverter(typeof(ExpandableObjectConverter))] public class FDMSOmahaBatchResponse : System.ICloneable, System.IDisposable, IDescriptiveProps {
      /// <summary>
      /// Null after Dispose. Every property then throws NullReferenceException, which the
      /// EngineException handlers do not catch.
      /// </summary>
      private BatchTotals obj = null;
      
      public FDMSOmahaBatchResponse() {
        obj = new BatchTotals();
      }
      
      internal FDMSOmahaBatchResponse(BatchTotals obj) {
        this.obj = obj;
      }
      
      internal BatchTotals Unwrap() {
        return obj;
      }
      
      
      /// <summary>
      /// DefaultValue only describes the expected default to designers. The actual value is
      /// whatever the native object returns.
      /// </summary>
      [DefaultValue("")] public string BatchAmount
      {
        get {
          try { return obj.GetCloseDetails(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string BatchID
      {
        get {
          try { return obj.GetDepositDetails(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string DebitBatchAmount
      {
        get {
          try { return obj.GetDebitDetails(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string DebitText
      {
        get {
          try { return obj.GetDebitText(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(0)] public int BatchNumber
      {
        get {
          try { return obj.GetRecordCount(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(false)] public bool Success
      {
        get {
          try { return obj.IsClosed(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue("")] public string Text
      {
        get {
          try { return obj.GetCloseText(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
      [DefaultValue(0)] public int TransactionNumber
      {
        get {
          try { return obj.GetResponseCode(); }
          catch (EngineException e) { throw new InPayDirectException(e); }
        }
      }
      
    
      public void Dispose() {
        if (obj != null && obj is System.IDisposable) {
	      ((System.IDisposable)obj).Dispose();
	    }
        // Clearing the field makes a repeated Dispose do nothing.
        obj = null;
      }
      
      public object Clone() {
        // The cast throws InvalidCastException if CloneTotals returns something other than a
        // BatchTotals.
        return new FDMSOmahaBatchResponse((BatchTotals)obj.CloneTotals());
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string[] GetDescriptiveProps() {
        // A disposed object fails this type test, so an empty array comes back instead of an
        // exception.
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
