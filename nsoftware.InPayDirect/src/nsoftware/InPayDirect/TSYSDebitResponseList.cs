/*
 * Presents a non-generic IList of DebitResponseData backing objects as a typed list of
 * TSYSDebitResponse. Writes unwrap each wrapper to its backing object before storing it. Reads
 * wrap each stored object in a new TSYSDebitResponse, or pass through an element that is already a
 * wrapper. Generic enumeration uses TSYSDebitResponseEnumerator and non-generic enumeration uses
 * PaymentGateway.WrappingEnumerator, both with Wrap as the delegate. Every mutating member checks
 * the read-only flag first and throws NotSupportedException when it is set.
 */
namespace nsoftware.InPayDirect{
public sealed class TSYSDebitResponseList : System.ICloneable, System.Collections.Generic.IList<TSYSDebitResponse>, System.Collections.Generic.ICollection<TSYSDebitResponse>, System.Collections.Generic.IEnumerable<TSYSDebitResponse>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
{
  internal static char[] CharBuffer;
  private System.Collections.IList m_List = null;
  /// <summary>
  /// Fixed at construction; it controls all writes here, while IsFixedSize is reported separately
  /// from the inner list.
  /// </summary>
  private bool readOnly = false;

  /// <summary>
  /// Keeps the caller's list by reference, so changes made through this wrapper show up in that
  /// list and the other way round.
  /// </summary>
  internal TSYSDebitResponseList(System.Collections.IList list, bool readOnly) {
    m_List = list;
    this.readOnly = readOnly;
  }

  public void Add(TSYSDebitResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper(value));
  }

  /// <summary>
  /// Lookup compares backing objects, not wrappers, so two separate wrappers over the same
  /// DebitResponseData both count as found.
  /// </summary>
  public bool Contains(TSYSDebitResponse value) {
    return m_List.Contains(UnwrapHelper(value));
  }

  public int IndexOf(TSYSDebitResponse value) {
    return m_List.IndexOf(UnwrapHelper(value));
  }

  public void Insert(int index, TSYSDebitResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value));
  }

  /// <summary>
  /// Contains runs before Remove so the method can report whether anything was there to remove,
  /// because IList.Remove returns no result.
  /// </summary>
  public bool Remove(TSYSDebitResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    bool retval = m_List.Contains(UnwrapHelper(value));
    m_List.Remove(UnwrapHelper(value));
    return retval;
  }

  /// <summary>
  /// The generic enumerator already yields wrappers, and Wrap returns those unchanged. Copying
  /// stops once the array is full, so the remaining items are not copied and no exception is
  /// raised.
  /// </summary>
  public void CopyTo(TSYSDebitResponse[] array, int index) {
    System.Collections.IEnumerator iterator = GetEnumerator();
    while (iterator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(iterator.Current), index++);
  }

  public System.Collections.Generic.IEnumerator<TSYSDebitResponse> GetEnumerator() {
    return new TSYSDebitResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
  }

  /// <summary>
  /// An argument that is neither a TSYSDebitResponse nor a DebitResponseData fails the cast inside
  /// Unwrap with InvalidCastException.
  /// </summary>
  public int Add(object value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    return m_List.Add(UnwrapHelper(value));
  }

  public bool Contains(object value) {
    return m_List.Contains(UnwrapHelper(value));
  }

  public int IndexOf(object value) {
    return m_List.IndexOf(UnwrapHelper(value));
  }

  public void Insert(int index, object value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value));
  }

  object System.Collections.IList.this[int index] {
    get {
      return WrapHelper(m_List[index]);
    }
    set {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  public void Remove(object value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Remove(UnwrapHelper(value));
  }

  public void CopyTo(System.Array array, int index) {
    System.Collections.IEnumerator iterator = m_List.GetEnumerator();
    while (iterator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(iterator.Current), index++);
  }

  /// <summary>
  /// A stored DebitResponseData gets a new wrapper on every read. Reading index 0 twice gives two
  /// different TSYSDebitResponse objects that share one backing response.
  /// </summary>
  private static object Wrap(object o) { if (o is TSYSDebitResponse) return o; else return new TSYSDebitResponse((PaymentGateway.DebitResponseData)o); }
  /// <summary>
  /// Raw backing objects pass through unchanged, so both wrapper and engine forms can be added;
  /// anything else must be a TSYSDebitResponse.
  /// </summary>
  private static object Unwrap(object o) { if (o is PaymentGateway.DebitResponseData) return o; else return ((TSYSDebitResponse)o).Unwrap(); }
  private object WrapHelper(object o) {
    return o == null ? null : Wrap(o);
  }
  private object UnwrapHelper(object o) {
    return o == null ? null : Unwrap(o);
  }

  public int Count {
    get {
      return m_List.Count;
    }
  }

  public bool IsSynchronized {
    get {
      return m_List.IsSynchronized;
    }
  }

  public object SyncRoot {
    get {
      return m_List.SyncRoot;
    }
  }

  /// <summary>
  /// Each entry is cloned before it is added, so the two lists end up with independent backing
  /// objects. A read-only target throws on the first Add.
  /// </summary>
  public void AddRange(TSYSDebitResponseList coll) {
	foreach (TSYSDebitResponse entry in coll) {
    	Add((TSYSDebitResponse)entry.Clone());
	}
  }

  public void Clear() {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Clear();
  }

  public bool IsFixedSize {
    get {
      return m_List.IsFixedSize;
    }
  }

  public bool IsReadOnly {
    get {
      return readOnly;
    }
  }

  public void RemoveAt(int index) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.RemoveAt(index);
  }

  public TSYSDebitResponse this[int index] {
    get {
      return (TSYSDebitResponse)WrapHelper(m_List[index]);
    }
    set {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
  }

  /// <summary>
  /// Makes a deep copy: every element is cloned, unwrapped and stored in a new ObjectList, and the
  /// copy keeps the original's read-only flag.
  /// </summary>
  public object Clone() {
    PaymentGateway.ObjectList coll = new PaymentGateway.ObjectList();
    for(int i=0; i<Count; i++) { coll.Add(UnwrapHelper(this[i].Clone())); }
    return new TSYSDebitResponseList(coll, readOnly);
  }
}
}
