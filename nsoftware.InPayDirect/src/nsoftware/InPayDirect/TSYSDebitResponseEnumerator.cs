/*
 * Walks an underlying non-generic enumerator and turns each raw element into a TSYSDebitResponse
 * through the wrap delegate the owning list supplies. MoveNext and Reset pass straight through to
 * the underlying enumerator.
 */
namespace nsoftware.InPayDirect{
public class TSYSDebitResponseEnumerator : System.Collections.Generic.IEnumerator<TSYSDebitResponse>, System.IDisposable, System.Collections.IEnumerator{
private PaymentGateway.WrapDelegate Wrap;
 private System.Collections.IEnumerator m_Enumerator = null;
 internal TSYSDebitResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap){
  m_Enumerator = enumerator;
  Wrap = wrap;
 }
 /// <summary>
 /// A null element stays null instead of reaching the delegate, so null slots in the list come out
 /// as null responses.
 /// </summary>
 protected object WrapHelper(object o) {
  return o == null ? null : Wrap.Invoke(o);
 }


 public TSYSDebitResponse Current{ get{ return (TSYSDebitResponse)WrapHelper(m_Enumerator.Current); } }
 object System.Collections.IEnumerator.Current{ get{ return WrapHelper(m_Enumerator.Current); } }
 public bool MoveNext(){ return m_Enumerator.MoveNext();}
 public void Reset(){ m_Enumerator.Reset();}
 /// <summary>
 /// Drops the underlying enumerator without disposing it; Current, MoveNext or Reset after this
 /// throw NullReferenceException.
 /// </summary>
 public void Dispose(){ m_Enumerator = null;}
}
}
