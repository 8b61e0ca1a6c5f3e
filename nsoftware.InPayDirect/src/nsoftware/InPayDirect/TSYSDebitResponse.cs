/*
 * Exposes a TSYS debit transaction response as read-only string properties. Each property reads
 * one value from a wrapped PaymentGateway.DebitResponseData and rethrows any
 * PaymentGateway.EngineException as an InPayDirectException, so callers only see the library's own
 * exception type. The wrapper holds a single backing object for its whole life. Dispose releases
 * that object and clears the reference, Clone copies it into a fresh wrapper, and the
 * descriptive-props members forward to it when it supports that interface.
 */
namespace nsoftware.InPayDirect{
/// <summary>
/// ExpandableObjectConverter lets design-time property grids expand an instance into its individual
/// response fields instead of showing it as one opaque value.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class TSYSDebitResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps{
 /// <summary>
 /// Backing response object that every property reads from. It is non-null from construction until
 /// Dispose sets it to null, and any property access after that fails with a
 /// NullReferenceException.
 /// </summary>
 private PaymentGateway.DebitResponseData obj = null;

/// <summary>
/// Public construction starts from an empty backing response, so every field reads whatever
/// DebitResponseData reports before any data has been loaded into it.
/// </summary>
public TSYSDebitResponse(){
 obj = new PaymentGateway.DebitResponseData();
}
/// <summary>
/// The given object is stored by reference, not copied, so this wrapper and whoever built it see
/// the same response state; list classes use this to wrap stored items.
/// </summary>
internal TSYSDebitResponse(PaymentGateway.DebitResponseData obj){
 this.obj = obj;
}
 /// <summary>
 /// Hands back the same backing instance (not a copy); list classes call this when they store a
 /// wrapper, so they keep only the engine object.
 /// </summary>
 internal PaymentGateway.DebitResponseData Unwrap(){return obj;}

 /// <summary>
 /// The empty-string default tells designers and serializers that an empty value is the unset state
 /// for these response fields.
 /// </summary>
 [System.ComponentModel.DefaultValue("")]
 public string Balance{
 get{
 string retval;
try{

   retval = obj.GetBalance();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string ApprovalCode{
 get{
 string retval;
try{

   // Approval code is read through the ResponseData2 view of the backing object, not directly from
   // DebitResponseData; CVVResult below does the same.
   retval = ((PaymentGateway.ResponseData2)obj).GetApprovalCode();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string AuthorizedAmount{
 get{
 string retval;
try{

   retval = obj.GetAuthorizedAmount();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string AuthSource{
 get{
 string retval;
try{

   retval = obj.GetAuthSource();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string AVSResult{
 get{
 string retval;
try{

   retval = obj.GetAvsResult();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string Code{
 get{
 string retval;
try{

   retval = obj.GetCode();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string CVVResult{
 get{
 string retval;
try{

   retval = ((PaymentGateway.ResponseData2)obj).GetCvvResult();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string RetrievalNumber{
 get{
 string retval;
try{

   retval = obj.GetRetrievalNumber();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string ReturnedACI{
 get{
 string retval;
try{

   retval = obj.GetReturnedAci();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string Text{
 get{
 string retval;
try{

   retval = obj.GetText();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string TransactionDate{
 get{
 string retval;
try{

   retval = obj.GetTransactionDate();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string TransactionId{
 get{
 string retval;
try{

   retval = obj.GetTransactionId();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string TransactionNumber{
 get{
 string retval;
try{

   retval = obj.GetTransactionNumber();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string TransactionTime{
 get{
 string retval;
try{

   retval = obj.GetTransactionTime();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string ValidationCode{
 get{
 string retval;
try{

   retval = obj.GetValidationCode();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string HostMessageId{
 get{
 string retval;
try{

   retval = obj.GetHostMessageId();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string NetworkId{
 get{
 string retval;
try{

   retval = obj.GetNetworkId();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string SettleDate{
 get{
 string retval;
try{

   retval = obj.GetSettleDate();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string Trace{
 get{
 string retval;
try{

   retval = obj.GetTrace();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
  /// <summary>
  /// Disposes the backing object only if it implements IDisposable, then clears the reference
  /// whether or not it did. A second call does nothing because obj is already null.
  /// </summary>
  public void Dispose(){
 if (obj != null && (object)obj is System.IDisposable){
 ((System.IDisposable)(object)obj).Dispose();
}
 obj = null;
}
 /// <summary>
 /// The backing object is cloned, so the copy and the original no longer share state; calling this
 /// after Dispose throws because obj is null.
 /// </summary>
 public object Clone() { return new TSYSDebitResponse((PaymentGateway.DebitResponseData)obj.Clone()); }
 /// <summary>
 /// Forwards to the backing object when it implements IDescriptiveProps; otherwise it returns an
 /// empty array rather than null.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public string[] GetDescriptiveProps(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetDescriptiveProps(); } else return new string[0]; }
 /// <summary>
 /// Same forwarding as above, with false as the answer when the backing object lacks the interface.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public bool GetShouldSerialize(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetShouldSerialize(); } else return false; }
}
}
