/*
 * Wraps one engine response record and exposes its fields as read-only properties. Each getter
 * calls the matching engine accessor and rethrows an engine failure as InPayDirectException. The
 * record is either created by the wrapper or shared by internal code that passes one in, and
 * Unwrap hands that same record back. Clone builds a new wrapper around the record's own Clone
 * result. After Dispose, the property getters and Clone fail, while GetDescriptiveProps and
 * GetShouldSerialize fall back to an empty array and false.
 */
namespace nsoftware.InPayDirect{
/// <summary>
/// Public view of one card authorization result. All properties are read-only and forward to the
/// wrapped ResponseData2.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class TSYSResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps{
 /// <summary>
 /// Set to null by Dispose. After that, getters throw NullReferenceException rather than
 /// InPayDirectException.
 /// </summary>
 private PaymentGateway.ResponseData2 obj = null;

/// <summary>
/// Creates a fresh engine record for this wrapper; every property reads from it until Dispose.
/// </summary>
public TSYSResponse(){
 obj = new PaymentGateway.ResponseData2();
}
/// <summary>
/// Shares the caller's record instead of copying it.
/// </summary>
internal TSYSResponse(PaymentGateway.ResponseData2 obj){
 // No null check is made here, so a null record makes every getter throw. Because the record is
 // shared, Dispose on this wrapper also disposes the caller's record when it is disposable.
 this.obj = obj;
}
 /// <summary>
 /// Returns the same record the properties read, not a copy; after Dispose it returns null.
 /// </summary>
 internal PaymentGateway.ResponseData2 Unwrap(){return obj;}

 /// <summary>
 /// DefaultValue is only designer and serialization metadata; the getter returns whatever the
 /// engine accessor gives. Only EngineException is translated, and the new InPayDirectException is
 /// built from it; any other exception passes out of the getter unchanged.
 /// </summary>
 [System.ComponentModel.DefaultValue("")]
 public string ApprovalCode{
 get{
 string retval;
try{

   // Engine errors are turned into InPayDirectException.
   retval = obj.GetApprovalCode();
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
 public string CardLevel{
 get{
 string retval;
try{

   retval = obj.GetCardLevel();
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
 /// <summary>
 /// Unlike the string properties, this default is an enum member, but the getter still returns
 /// whatever number the engine reports, cast as below.
 /// </summary>
 [System.ComponentModel.DefaultValue(TSYSCommercialCardTypes.tccNotCommercial)]
 public TSYSCommercialCardTypes CommercialCardType{
 get{
 TSYSCommercialCardTypes retval;
try{

   // The engine's value is cast directly to the enum. A value with no named member still passes
   // through as a number.
   retval = (TSYSCommercialCardTypes)obj.GetCommercialCardType();
}catch (PaymentGateway.EngineException err1){ throw new InPayDirectException(err1); }

 return retval;
}
}
 [System.ComponentModel.DefaultValue("")]
 public string CVVResult{
 get{
 string retval;
try{

   retval = obj.GetCvvResult();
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
  /// <summary>
  /// Clears the record even when the record is not disposable.
  /// </summary>
  public void Dispose(){
 // A second call finds obj null and skips the disposal, so calling Dispose more than once does not
 // throw.
 if (obj != null && (object)obj is System.IDisposable){
 ((System.IDisposable)(object)obj).Dispose();
}
 obj = null;
}
 /// <summary>
 /// Deep copy that holds a cloned record.
 /// </summary>
 public object Clone() { return new TSYSResponse((PaymentGateway.ResponseData2)obj.Clone()); }
 /// <summary>
 /// Forwards to the record's own list when the record implements the interface. An is test on null
 /// is false, so after Dispose this returns an empty array instead of throwing. The member is
 /// hidden from code completion.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public string[] GetDescriptiveProps(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetDescriptiveProps(); } else return new string[0]; }
 /// <summary>
 /// Uses the same fallback as GetDescriptiveProps: false when the record lacks the interface or has
 /// been disposed.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public bool GetShouldSerialize(){ if((object)obj is PaymentGateway.IDescriptiveProps){ return ((PaymentGateway.IDescriptiveProps)(object)obj).GetShouldSerialize(); } else return false; }
}
}
