using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class FDMSRecordType : System.ICloneable, System.IDisposable
#if !WINCE
	, PaymentGateway.IDescriptiveProps
#endif
 {

    private PaymentGateway.DetailRecord obj = null;
    public FDMSRecordType() {
      obj = new PaymentGateway.DetailRecord();
    }
    public FDMSRecordType(string detailAggregate) {
      obj = new PaymentGateway.DetailRecord(detailAggregate);
    }
    
    public FDMSRecordType(string detailAggregate, string addendumAggregate) {
      obj = new PaymentGateway.DetailRecord(detailAggregate, addendumAggregate);
    }
    
    internal FDMSRecordType(PaymentGateway.DetailRecord obj) {
      this.obj = obj;
    }
    
    internal PaymentGateway.DetailRecord Unwrap() {
      return obj;
    }
    
    
    [DefaultValue("")]
    public string AddendumAggregate {
      get {
        try {
          return obj.GetAddendumAggregate();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetAddendumAggregate(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    [DefaultValue("")]
    public string DetailAggregate {
      get {
        try {
          return obj.GetDetailAggregate();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetDetailAggregate(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    


    #region IDisposable Members
    
    public void Dispose() {
      if (obj != null && obj is System.IDisposable) {
        ((System.IDisposable)obj).Dispose();
      }
      obj = null;
    }
    #endregion

    #region ICloneable Members
    
    public object Clone() {
      return new FDMSRecordType((PaymentGateway.DetailRecord)obj.Clone());
    }
    #endregion

#if !WINCE
    #region IPropertyDescriptors Members

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      if (obj is PaymentGateway.IDescriptiveProps) {
        return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
      } else return new string[0];
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is PaymentGateway.IDescriptiveProps) {
        return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
      } else return false;
    }
    #endregion
#endif

  }
  
  
}
