/*
 * Holds level 2 purchase data for TSYS transactions: tax exemption, tax amount, purchase order
 * number and several Amex descriptor fields. Each property gets or sets one value on a wrapped
 * PaymentGateway.Level2Data2 and rethrows any PaymentGateway.EngineException as an
 * InPayDirectException. Dispose releases the backing object, Clone copies it into a fresh wrapper,
 * and the descriptive-props members forward to it when it supports that interface.
 */
namespace nsoftware.InPayDirect{
/// <summary>
/// Lets property grids expand this object so each level 2 field can be edited on its own.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class TSYSHCLevel2 : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps{
 /// <summary>
 /// Backing level 2 data; every getter and setter goes through it, and it is null after Dispose.
 /// </summary>
 private PaymentGateway.Level2Data2 obj = null;

public TSYSHCLevel2(){
 obj = new PaymentGateway.Level2Data2();
}
/// <summary>
/// Stores the given object by reference, so changes made through this wrapper reach the caller's
/// instance.
/// </summary>
internal TSYSHCLevel2(PaymentGateway.Level2Data2 obj){
 this.obj = obj;
}
 internal PaymentGateway.Level2Data2 Unwrap(){return obj;}

 [System.ComponentModel.DefaultValue("")]
 public string AmexChargeDescriptor{
 get{
 string retval;
try{

   retval = obj.GetAmexChargeDescriptor();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetAmexChargeDescriptor( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
 [System.ComponentModel.DefaultValue("")]
 public string AmexRequesterName{
 get{
 string retval;
try{

   retval = obj.GetAmexRequesterName();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetAmexRequesterName( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
 [System.ComponentModel.DefaultValue("")]
 public string AmexShippedToZip{
 get{
 string retval;
try{

   retval = obj.GetAmexShippedToZip();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetAmexShippedToZip( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
 /// <summary>
 /// False is the unset default for the tax-exempt flag, while the string fields use an empty
 /// string.
 /// </summary>
 [System.ComponentModel.DefaultValue(false)]
 public bool IsTaxExempt{
 get{
 bool retval;
try{

   // The backing API pairs IsTaxExempt for reading with SetTaxExempt for writing, not a Get/Set
   // pair.
   retval = obj.IsTaxExempt();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetTaxExempt( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
 [System.ComponentModel.DefaultValue("")]
 public string PurchaseOrderNumber{
 get{
 string retval;
try{

   retval = obj.GetPurchaseOrderNumber();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetPurchaseOrderNumber( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
 [System.ComponentModel.DefaultValue("")]
 public string TaxAmount{
 get{
 string retval;
try{

   retval = obj.GetTaxAmount();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
 set{
try{

   obj.SetTaxAmount( value);
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }
}
}
  /// <summary>
  /// Disposes the backing object only if it implements IDisposable, then nulls it, so repeated
  /// calls do nothing.
  /// </summary>
  public void Dispose(){
 if (obj != null && (object)obj is System.IDisposable){
 ((System.IDisposable)(object)obj).Dispose();
}
 obj = null;
}
 /// <summary>
 /// The copy gets its own cloned Level2Data2, so setting a field on one instance leaves the other
 /// unchanged.
 /// </summary>
 public object Clone() { return new TSYSHCLevel2((PaymentGateway.Level2Data2)obj.Clone()); }
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public string[] GetDescriptiveProps(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetDescriptiveProps(); } else return new string[0]; }
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public bool GetShouldSerialize(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetShouldSerialize(); } else return false; }
}
}
