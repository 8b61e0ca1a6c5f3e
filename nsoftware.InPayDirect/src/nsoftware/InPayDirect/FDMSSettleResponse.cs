using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class FDMSSettleResponse : System.ICloneable, System.IDisposable
#if !WINCE
	, PaymentGateway.IDescriptiveProps
#endif
 {

    private PaymentGateway.SettlementResponseData obj = null;
    public FDMSSettleResponse() {
      obj = new PaymentGateway.SettlementResponseData();
    }
    
    internal FDMSSettleResponse(PaymentGateway.SettlementResponseData obj) {
      this.obj = obj;
    }
    
    internal PaymentGateway.SettlementResponseData Unwrap() {
      return obj;
    }
    
    
    /// <summary> 
	/// The Merchant Batch number assigned by FDMS. Use this number for any reference to this batch.
	/// </summary>   
    [DefaultValue("0")]
    public string BatchNumber {
      get {
        try {
          return obj.GetBatchNumber();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
    }
    
    
    /// <summary> 
	/// Indicates the processing state of the batch at FDMS. Possible values are BatchProcessing, BatchAccepted, BatchClosed, and BatchErrored.
	/// </summary>   
    [DefaultValue("")]
    public string BatchStatus {
      get {
        try {
          return obj.GetBatchStatus();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
    }
    
    
    /// <summary> 
	/// Code indicating the FDMS status of the submitted batch.
	/// </summary>   
    [DefaultValue("")]
    public string DatawireReturnCode {
      get {
        try {
          return obj.GetDatawireReturnCode();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
    }
    
    
    /// <summary> 
	/// Specifies the return status of the submitted transaction. Possible values are SubmitSuccess and SubmitFailure.
	/// </summary>   
    [DefaultValue("")]
    public string DatawireStatus {
      get {
        try {
          return obj.GetDatawireStatus();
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
      return new FDMSSettleResponse((PaymentGateway.SettlementResponseData)obj.Clone());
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
