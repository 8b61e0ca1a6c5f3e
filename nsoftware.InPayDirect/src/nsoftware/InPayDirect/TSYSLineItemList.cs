/*
 * Presents a list of engine PaymentGateway.LineItem objects as a typed IList of TSYSLineItem,
 * which may be read-only. Items are unwrapped to LineItem before they reach the backing list, and
 * wrapped in a new TSYSLineItem whenever a stored LineItem is read, so the backing list never
 * needs to hold the public type. Enumeration goes through TSYSLineItemEnumerator, or through
 * PaymentGateway.WrappingEnumerator for the non-generic interface, each given the static Wrap as a
 * delegate. Mutating members check readOnly first, and Clone copies every element into fresh
 * storage.
 */
namespace nsoftware.InPayDirect {
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class TSYSLineItemList : System.Collections.Generic.IList<TSYSLineItem>, System.Collections.IList, System.ICloneable
{
  /// <summary>
  /// The reference supplied by the constructor is kept rather than copied, so whoever created this
  /// list shares the same LineItem objects.
  /// </summary>
  private System.Collections.IList m_List = null;
  /// <summary>
  /// Decided at construction. When true, adding, inserting, removing, clearing and indexer writes
  /// throw NotSupportedException, while reads are unaffected.
  /// </summary>
  private bool readOnly = false;

  internal TSYSLineItemList(System.Collections.IList list, bool readOnly)
  {
    m_List = list;
    this.readOnly = readOnly;
  }

  #region IList<TSYSLineItem>

  public void Add(TSYSLineItem value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper((object)value));
  }

  public bool Contains(TSYSLineItem value)
  {
    // The search runs on the unwrapped LineItem, so a match depends on the backing list's
    // comparison of inner objects.
    return m_List.Contains(UnwrapHelper((object)value));
  }

  public int IndexOf(TSYSLineItem value)
  {
    return m_List.IndexOf(UnwrapHelper((object)value));
  }

  public void Insert(int index, TSYSLineItem value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper((object)value));
  }

  public bool Remove(TSYSLineItem value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // Tests presence first because IList.Remove is void. A value not in the list returns false and
    // causes no change.
    bool ret = m_List.Contains(UnwrapHelper((object)value));
    m_List.Remove(UnwrapHelper((object)value));
    return ret;
  }
  
  public void CopyTo(TSYSLineItem[] array, int index)
  {
    // Uses this list's typed enumerator, whose items are already TSYSLineItem; WrapHelper then
    // returns them unchanged.
    IEnumerator enumerator = this.GetEnumerator();
    // Copying ends as soon as index reaches array.Length. With a 3-slot array, index 1 and 5
    // items, two items are copied and the remaining three are skipped without an error.
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }
  
  public IEnumerator<TSYSLineItem> GetEnumerator()
  {
    return new TSYSLineItemEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSLineItemList.Wrap));
  }


  #endregion

  #region IList Members

  public int Add(object value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    return m_List.Add(UnwrapHelper(value));
  }

  public bool Contains(object value)
  {
    return m_List.Contains(UnwrapHelper(value));
  }

  public int IndexOf(object value)
  {
    return m_List.IndexOf(UnwrapHelper(value));
  }

  public void Insert(int index, object value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper(value));
  }

  object System.Collections.IList.this[int index]
  {
    get { return WrapHelper(m_List[index]); }
    set
    {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  public void Remove(object value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Remove(UnwrapHelper(value));
  }

  #endregion

  #region ICollection Members

  public void CopyTo(Array array, int index)
  {
    // Iterates the backing list directly and wraps each raw LineItem here, stopping at the end of
    // the array.
    IEnumerator enumerator = m_List.GetEnumerator();
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }

  #endregion

  /// <summary>
  /// A TSYSLineItem is returned as it is; any other non-null value is cast to LineItem, which
  /// throws InvalidCastException for anything else.
  /// </summary>
  private static object Wrap(object o)
  {
    if (o is TSYSLineItem) return o;
    else return new TSYSLineItem((PaymentGateway.LineItem)o);
  }


  /// <summary>
  /// Reverse of Wrap: a LineItem is returned directly, otherwise the value must be a TSYSLineItem
  /// and its inner LineItem is returned.
  /// </summary>
  private static object Unwrap(object o)
  {
    if (o is PaymentGateway.LineItem) return o;
    else return ((TSYSLineItem)o).Unwrap();
  }


  /// <summary>
  /// Both helpers return null for null, so a null entry never reaches the casts in Wrap and Unwrap.
  /// </summary>
  private object WrapHelper(object o)
  {
    return o == null ? null : TSYSLineItemList.Wrap(o);
  }


  private object UnwrapHelper(object o)
  {
    return o == null ? null : TSYSLineItemList.Unwrap(o);
  }


  #region ICollection<TSYSLineItem> Members

  public int Count
  {
    get{ return m_List.Count; }
  }

  public bool IsSynchronized
  {
    get { return m_List.IsSynchronized;}
  }

  public object SyncRoot
  {
    get{ return m_List.SyncRoot; }
  }

  /// <summary>
  /// Clones each element of coll before adding it, so the two lists do not share those TSYSLineItem
  /// objects. A read-only target throws at the first element, and an empty coll is a no-op.
  /// </summary>
  public void AddRange(TSYSLineItemList coll)
  {
    foreach(TSYSLineItem element in coll)
      Add((TSYSLineItem)element.Clone());
  }
  
  public void Clear()
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Clear();
  }

  public bool IsFixedSize
  {
    get { return m_List.IsFixedSize;}
  }

  public bool IsReadOnly
  {
    get { return readOnly;}
  }

  public void RemoveAt(int index)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.RemoveAt(index);
  }

  public TSYSLineItem this[int index]
  {
    // Builds a new TSYSLineItem for a stored LineItem on each read. Setting a property on the
    // result still changes the stored LineItem, because the wrapper holds the same object.
    get{ return (TSYSLineItem)WrapHelper(m_List[index]); }
    set
    {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSLineItemList.Wrap));
  }

  #endregion
  #region ICloneable Members

  public object Clone()
  {
    // Starts from a new PaymentGateway.ObjectList so the clone does not share storage with m_List.
    System.Collections.IList list = new PaymentGateway.ObjectList();
    for (int i = 0; i < this.Count; i++)
    {
      // Clones each element, then unwraps it, so the new backing list holds LineItem objects as
      // Add stores them; readOnly carries over to the copy.
      list.Add(UnwrapHelper(this[i].Clone()));
    }
    return new TSYSLineItemList(list, readOnly);
  }

  #endregion
}

public class TSYSLineItemEnumerator : IEnumerator<TSYSLineItem>
{
  private PaymentGateway.WrapDelegate Wrap;
  
  private System.Collections.IEnumerator m_Enumerator = null;

  internal TSYSLineItemEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
  {
    m_Enumerator = enumerator;
    this.Wrap = wrap;
  }

  protected object WrapHelper(object o)
  {
    return o == null ? null : Wrap(o);
  }

  #region IEnumerator<TSYSLineItem> Members

  public TSYSLineItem Current
  {
      // Converts only when Current is read, using the delegate passed in. A null item stays null.
      get { return (TSYSLineItem)WrapHelper(m_Enumerator.Current); }
  } 
    
  #endregion

  #region IEnumerator Members

  object IEnumerator.Current
  {
    get{ return WrapHelper(m_Enumerator.Current); }
  }

  public bool MoveNext()
  {
    return m_Enumerator.MoveNext();
  }

  public void Reset()
  {
    m_Enumerator.Reset();
  }

  #endregion
  #region IDisposable Members

  public void Dispose()
  {
    // Releases the reference without disposing the inner enumerator; any further MoveNext, Reset
    // or Current throws NullReferenceException.
    m_Enumerator = null;
  }

  #endregion
}
}
