/*
 * Adapts a non-generic IList holding PaymentGateway.ResponseData2 objects into a typed list of
 * TSYSResponse. Items are stored in unwrapped form and get wrapped again on each read or
 * enumeration step. Elements already stored as wrappers come back as they are. Every mutating
 * member checks the read-only flag first and throws NotSupportedException when it is set.
 */
namespace nsoftware.InPayDirect{
public sealed class TSYSResponseList : System.ICloneable, System.Collections.Generic.IList<TSYSResponse>, System.Collections.Generic.ICollection<TSYSResponse>, System.Collections.Generic.IEnumerable<TSYSResponse>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
{
  private System.Collections.IList m_List = null;
  /// <summary>
  /// Set once by the constructor; all writes check it, including AddRange through Add.
  /// </summary>
  private bool readOnly = false;

  /// <summary>
  /// The inner list is shared, not copied, so both sides see the same contents.
  /// </summary>
  internal TSYSResponseList(System.Collections.IList list, bool readOnly) {
    m_List = list;
    this.readOnly = readOnly;
  }

  public void Add(TSYSResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper(value));
  }

  /// <summary>
  /// Matching is done on ResponseData2 instances, so separate wrappers over the same backing object
  /// compare as present.
  /// </summary>
  public bool Contains(TSYSResponse value) {
    return m_List.Contains(UnwrapHelper(value));
  }

  public int IndexOf(TSYSResponse value) {
    return m_List.IndexOf(UnwrapHelper(value));
  }

  public void Insert(int index, TSYSResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value));
  }

  /// <summary>
  /// IList.Remove reports nothing, so Contains is checked first to produce the boolean result.
  /// </summary>
  public bool Remove(TSYSResponse value) {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    bool retval = m_List.Contains(UnwrapHelper(value));
    m_List.Remove(UnwrapHelper(value));
    return retval;
  }

  /// <summary>
  /// Copying starts at index and ends at whichever runs out first, the list or the array; elements
  /// that do not fit are not copied and nothing is thrown.
  /// </summary>
  public void CopyTo(TSYSResponse[] array, int index) {
    System.Collections.IEnumerator iterator = GetEnumerator();
    while (iterator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(iterator.Current), index++);
  }

  public System.Collections.Generic.IEnumerator<TSYSResponse> GetEnumerator() {
    return new TSYSResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
  }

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
  /// Each read builds a fresh TSYSResponse over the stored ResponseData2, so reading the same index
  /// twice gives distinct wrappers sharing one backing object.
  /// </summary>
  private static object Wrap(object o) { if (o is TSYSResponse) return o; else return new TSYSResponse((PaymentGateway.ResponseData2)o); }
  /// <summary>
  /// Passing any object other than a ResponseData2 or TSYSResponse ends in InvalidCastException.
  /// </summary>
  private static object Unwrap(object o) { if (o is PaymentGateway.ResponseData2) return o; else return ((TSYSResponse)o).Unwrap(); }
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
  /// Entries are cloned, so the lists do not share backing responses afterwards.
  /// </summary>
  public void AddRange(TSYSResponseList coll) {
	foreach (TSYSResponse entry in coll) {
    	Add((TSYSResponse)entry.Clone());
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

  public TSYSResponse this[int index] {
    get {
      return (TSYSResponse)WrapHelper(m_List[index]);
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
  /// Deep copy: each element is cloned and unwrapped into a new ObjectList, and the copy keeps the
  /// read-only flag.
  /// </summary>
  public object Clone() {
    PaymentGateway.ObjectList coll = new PaymentGateway.ObjectList();
    for(int i=0; i<Count; i++) { coll.Add(UnwrapHelper(this[i].Clone())); }
    return new TSYSResponseList(coll, readOnly);
  }
}
}
