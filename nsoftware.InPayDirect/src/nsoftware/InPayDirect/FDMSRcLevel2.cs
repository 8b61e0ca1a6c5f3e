using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class FDMSRcLevel2 : System.ICloneable, System.IDisposable
#if !WINCE
	, PaymentGateway.IDescriptiveProps
#endif
 {

    private PaymentGateway.Level2Data4 obj = null;
    public FDMSRcLevel2() {
      obj = new PaymentGateway.Level2Data4();
    }
    
    internal FDMSRcLevel2(PaymentGateway.Level2Data4 obj) {
      this.obj = obj;
    }
    
    internal PaymentGateway.Level2Data4 Unwrap() {
      return obj;
    }
    
    
    /// <summary> 
	/// The merchant's tracking reference number for the transaction
	/// </summary>   
    [DefaultValue("")]
    public string CustomerReferenceNumber {
      get {
        try {
          return obj.GetCustomerReferenceNumber();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetCustomerReferenceNumber(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Destination country code for ISO standard.  Alpha 3.
	/// </summary>   
    [DefaultValue("")]
    public string DestinationCountryCode {
      get {
        try {
          return obj.GetDestinationCountryCode();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetDestinationCountryCode(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Block of zip code field value
	/// </summary>   
    [DefaultValue("")]
    public string DestinationPostalCode {
      get {
        try {
          return obj.GetDestinationPostalCode();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetDestinationPostalCode(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Discount amount value that was discounted
	/// </summary>   
    [DefaultValue("")]
    public string DiscountAmount {
      get {
        try {
          return obj.GetDiscountAmount();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetDiscountAmount(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Duty amount value indicates goods/shipped
	/// </summary>   
    [DefaultValue("")]
    public string DutyAmount {
      get {
        try {
          return obj.GetDutyAmount();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetDutyAmount(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Freight amount goods/shipped
	/// </summary>   
    [DefaultValue("")]
    public string FreightAmount {
      get {
        try {
          return obj.GetFreightAmount();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetFreightAmount(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    [DefaultValue("")]
    public string MerchantTaxId {
      get {
        try {
          return obj.GetMerchantTaxId();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetMerchantTaxId(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Description for goods/shipped; for EG; “lemons from Mexico”
	/// </summary>   
    [DefaultValue("")]
    public string ProductDescription {
      get {
        try {
          return obj.GetProductDescription();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetProductDescription(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Cardholder reference number for accounting or inventory purposes-a sku or order no
	/// </summary>   
    [DefaultValue("")]
    public string PurchaseIdentifier {
      get {
        try {
          return obj.GetPurchaseIdentifier();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetPurchaseIdentifier(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// Block of the zip code
	/// </summary>   
    [DefaultValue("")]
    public string ShipFromPostalCode {
      get {
        try {
          return obj.GetShipFromPostalCode();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetShipFromPostalCode(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    /// <summary> 
	/// VAT/Tax amount purchased value
	/// </summary>   
    [DefaultValue("")]
    public string TaxAmount {
      get {
        try {
          return obj.GetTaxAmount();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetTaxAmount(value);
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }
    
    
    [DefaultValue(TTaxIndicators.tiUnspecified)]
    public TTaxIndicators TaxIndicator {
      get {
        try {
          return (TTaxIndicators)obj.GetTaxIndicator();
        } catch(PaymentGateway.EngineException e) {
          throw new InPayDirectException(e);
        }
	  }
      set {
        try {
          obj.SetTaxIndicator((int)value);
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
      return new FDMSRcLevel2((PaymentGateway.Level2Data4)obj.Clone());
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
