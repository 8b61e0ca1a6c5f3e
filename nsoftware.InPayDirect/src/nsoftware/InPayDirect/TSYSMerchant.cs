/*
 * Exposes a PaymentGateway.MerchantData object as the public TSYSMerchant, with one string
 * property per merchant field. Each getter and setter forwards straight to the matching Get or Set
 * method on the native object and converts PaymentGateway.EngineException into
 * InPayDirectException; no value is checked or changed on this side. An instance either creates a
 * fresh native object or, internally, wraps an existing one, and Unwrap hands that same object
 * back to library code. Clone goes through the native object's own Clone, and Dispose releases the
 * native object.
 */
namespace nsoftware.InPayDirect {
  using System;

  /// <summary>
  /// ExpandableObjectConverter lets a property grid show the merchant fields as an expandable node.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public class TSYSMerchant : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
    #pragma warning disable 1591

    /// <summary>
    /// The native object holding every merchant field; all properties read and write it, and
    /// Dispose sets it to null.
    /// </summary>
    private PaymentGateway.MerchantData obj = null;
    public  TSYSMerchant() {
      obj = new PaymentGateway.MerchantData();
    }

    /// <summary>
    /// Keeps the given native object by reference, so changes through this wrapper reach it
    /// directly.
    /// </summary>
    internal TSYSMerchant(PaymentGateway.MerchantData obj){
      this.obj = obj;
    }

    #pragma warning restore 1591

    /// <summary>
    /// Returns the same native object, not a copy, for use by other library code.
    /// </summary>
    internal PaymentGateway.MerchantData Unwrap() {
      return obj;
    }


    #pragma warning disable 1591
    /// <summary>
    /// DefaultValue only tells designers and serializers which value counts as the default; it
    /// assigns nothing, and the getter returns whatever the native object holds.
    /// </summary>
    [System.ComponentModel.DefaultValue("")]
    public String BankId {
      get {
        try {
          // A failure in the engine surfaces as InPayDirectException wrapping the original, in the
          // getter and setter alike.
          return obj.GetBankId();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetBankId(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String CategoryCode {
      get {
        try {
          return obj.GetCategoryCode();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetCategoryCode(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String City {
      get {
        try {
          return obj.GetCity();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetCity(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    /// <summary>
    /// The 840 here is only the value designers treat as the reset value; the starting value of a
    /// new object comes from MerchantData.
    /// </summary>
    [System.ComponentModel.DefaultValue("840")]
    public String CountryCode {
      get {
        try {
          return obj.GetCountryCode();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetCountryCode(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    /// <summary>
    /// Same rule as CountryCode: the attribute value is metadata and does not set the field.
    /// </summary>
    [System.ComponentModel.DefaultValue("840")]
    public String CurrencyCode {
      get {
        try {
          return obj.GetCurrencyCode();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetCurrencyCode(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    /// <summary>
    /// The attribute default here is the two-character string 00, which designers compare against
    /// the value the native object reports.
    /// </summary>
    [System.ComponentModel.DefaultValue("00")]
    public String Language {
      get {
        try {
          return obj.GetLanguage();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetLanguage(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String Name {
      get {
        try {
          return obj.GetName();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetName(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String Number {
      get {
        try {
          return obj.GetNumber();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetNumber(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String ServicePhone {
      get {
        try {
          return obj.GetServicePhone();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetServicePhone(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String State {
      get {
        try {
          return obj.GetState();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetState(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String StoreNumber {
      get {
        try {
          return obj.GetStoreNumber();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetStoreNumber(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    [System.ComponentModel.DefaultValue("")]
    public String TerminalNumber {
      get {
        try {
          return obj.GetTerminalNumber();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetTerminalNumber(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    /// <summary>
    /// The 705 is again only the designer default; the actual value is read from and written to the
    /// native object.
    /// </summary>
    [System.ComponentModel.DefaultValue("705")]
    public String TimeZone {
      get {
        try {
          return obj.GetTimeZone();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetTimeZone(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }
    /// <summary>
    /// Like every property here, Zip passes the string through unchanged to SetZip.
    /// </summary>
    [System.ComponentModel.DefaultValue("")]
    public String Zip {
      get {
        try {
          return obj.GetZip();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetZip(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>
    /// Disposes the native object only if it implements IDisposable, then drops it; properties read
    /// afterwards have no native object to forward to.
    /// </summary>
    public void Dispose() {
        if (obj != null && obj is IDisposable) {
            ((IDisposable)obj).Dispose();
        }
        obj = null;
    }
    public object Clone() {
        // Wraps a clone of the native merchant data, not the instance this wrapper holds.
        return new TSYSMerchant((PaymentGateway.MerchantData)obj.Clone());    
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public String[] GetDescriptiveProps () {
        // Forwards to the native object when it supports IDescriptiveProps; otherwise returns an
        // empty array.
        if (obj is PaymentGateway.IDescriptiveProps) {
            return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
        }
        return new String[0];
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Boolean GetShouldSerialize () {
        // Without the interface on the native object this reports false.
        if (obj is PaymentGateway.IDescriptiveProps) {
            return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
        }
        return false;
    }

    #pragma warning restore 1591
  }
}
