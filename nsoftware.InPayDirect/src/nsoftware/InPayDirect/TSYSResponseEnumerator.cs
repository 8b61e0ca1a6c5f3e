/*
 * Yields TSYSResponse wrappers while walking an underlying non-generic enumerator, converting each
 * raw element through the list's wrap delegate; MoveNext and Reset simply forward.
 */
namespace nsoftware.InPayDirect{
public class TSYSResponseEnumerator : System.Collections.Generic.IEnumerator<TSYSResponse>, System.IDisposable, System.Collections.IEnumerator{
private PaymentGateway.WrapDelegate Wrap;
 private System.Collections.IEnumerator m_Enumerator = null;
 internal TSYSResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap){
  m_Enumerator = enumerator;
  Wrap = wrap;
 }
 /// <summary>
 /// Null elements bypass the delegate and come out as null.
 /// </summary>
 protected object WrapHelper(object o) {
  return o == null ? null : Wrap.Invoke(o);
 }


 public TSYSResponse Current{ get{ return (TSYSResponse)WrapHelper(m_Enumerator.Current); } }
 object System.Collections.IEnumerator.Current{ get{ return WrapHelper(m_Enumerator.Current); } }
 public bool MoveNext(){ return m_Enumerator.MoveNext();}
 public void Reset(){ m_Enumerator.Reset();}
 /// <summary>
 /// Only clears the reference; any later use throws NullReferenceException.
 /// </summary>
 public void Dispose(){ m_Enumerator = null;}
}
}
