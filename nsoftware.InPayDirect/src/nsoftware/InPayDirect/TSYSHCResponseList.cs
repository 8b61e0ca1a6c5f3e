/*
 * Presents a list of engine PaymentGateway.ResponseData objects as a typed IList of
 * TSYSHCResponse, which may be read-only. The backing list stores inner objects. Every write goes
 * through UnwrapHelper, and every read goes through WrapHelper, which builds a new TSYSHCResponse
 * around a stored ResponseData each time it is read. TSYSHCResponseEnumerator applies the same
 * static Wrap delegate only when Current is read. The readOnly flag is checked only by the
 * mutating members here, and Clone keeps it.
 */
namespace nsoftware.InPayDirect {
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class TSYSHCResponseList : System.Collections.Generic.IList<TSYSHCResponse>, System.Collections.IList, System.ICloneable
{
  /// <summary>
  /// The constructor keeps the caller's list reference rather than copying it, so changes made
  /// through either side appear in both.
  /// </summary>
  private System.Collections.IList m_List = null;
  /// <summary>
  /// Set once at construction. When true, Add, Insert, Remove, Clear, RemoveAt and both indexer
  /// setters throw NotSupportedException, while reads still work.
  /// </summary>
  private bool readOnly = false;

  internal TSYSHCResponseList(System.Collections.IList list, bool readOnly)
  {
    m_List = list;
    this.readOnly = readOnly;
  }

  #region IList<TSYSHCResponse>

  public void Add(TSYSHCResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper((object)value));
  }

  public bool Contains(TSYSHCResponse value)
  {
    // Searches for the unwrapped inner object, so a match depends on how the backing list compares
    // inner objects, not on the TSYSHCResponse instance passed in.
    return m_List.Contains(UnwrapHelper((object)value));
  }

  public int IndexOf(TSYSHCResponse value)
  {
    return m_List.IndexOf(UnwrapHelper((object)value));
  }

  public void Insert(int index, TSYSHCResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper((object)value));
  }

  public bool Remove(TSYSHCResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // IList.Remove returns nothing, so presence is tested first to produce the bool; an absent
    // value gives false and leaves the list unchanged.
    bool ret = m_List.Contains(UnwrapHelper((object)value));
    m_List.Remove(UnwrapHelper((object)value));
    return ret;
  }
  
  public void CopyTo(TSYSHCResponse[] array, int index)
  {
    // The typed enumerator already yields wrapped items, and Wrap returns a TSYSHCResponse
    // unchanged, so nothing is wrapped twice.
    IEnumerator enumerator = this.GetEnumerator();
    // Copying stops once index reaches array.Length. With a 5-slot array, index 3 and 4 items,
    // only two are copied and the other two are dropped without an error.
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }
  
  public IEnumerator<TSYSHCResponse> GetEnumerator()
  {
    return new TSYSHCResponseEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSHCResponseList.Wrap));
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
    // Reads the backing list directly and wraps each raw item itself, with the same stop rule as
    // the typed CopyTo.
    IEnumerator enumerator = m_List.GetEnumerator();
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }

  #endregion

  /// <summary>
  /// Both forms are accepted because the backing list may hold either. A TSYSHCResponse is returned
  /// as is; anything else must be a ResponseData or the cast throws InvalidCastException.
  /// </summary>
  private static object Wrap(object o)
  {
    if (o is TSYSHCResponse) return o;
    else return new TSYSHCResponse((PaymentGateway.ResponseData)o);
  }


  /// <summary>
  /// Mirror of Wrap: a ResponseData passes through, and any other value must be a TSYSHCResponse
  /// whose inner object is returned.
  /// </summary>
  private static object Unwrap(object o)
  {
    if (o is PaymentGateway.ResponseData) return o;
    else return ((TSYSHCResponse)o).Unwrap();
  }


  /// <summary>
  /// Null maps to null in both helpers, so null entries can be stored and read back without
  /// reaching the casts in Wrap and Unwrap.
  /// </summary>
  private object WrapHelper(object o)
  {
    return o == null ? null : TSYSHCResponseList.Wrap(o);
  }


  private object UnwrapHelper(object o)
  {
    return o == null ? null : TSYSHCResponseList.Unwrap(o);
  }


  #region ICollection<TSYSHCResponse> Members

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

  public void AddRange(TSYSHCResponseList coll)
  {
    // Adds a clone of each element rather than the element itself. Add's read-only check throws on
    // the first element, and an empty coll adds nothing and does not throw.
    foreach(TSYSHCResponse element in coll)
      Add((TSYSHCResponse)element.Clone());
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

  public TSYSHCResponse this[int index]
  {
    get{ return (TSYSHCResponse)WrapHelper(m_List[index]); }
    set
    {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSHCResponseList.Wrap));
  }

  #endregion
  #region ICloneable Members

  public object Clone()
  {
    // A new PaymentGateway.ObjectList is built instead of reusing m_List, so the copy does not
    // share storage with this list.
    System.Collections.IList list = new PaymentGateway.ObjectList();
    for (int i = 0; i < this.Count; i++)
    {
      // Clones through the typed indexer, then unwraps, so the new backing list holds inner
      // objects just as Add stores them.
      list.Add(UnwrapHelper(this[i].Clone()));
    }
    return new TSYSHCResponseList(list, readOnly);
  }

  #endregion
}

public class TSYSHCResponseEnumerator : IEnumerator<TSYSHCResponse>
{
  private PaymentGateway.WrapDelegate Wrap;
  
  private System.Collections.IEnumerator m_Enumerator = null;

  internal TSYSHCResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
  {
    m_Enumerator = enumerator;
    this.Wrap = wrap;
  }

  protected object WrapHelper(object o)
  {
    return o == null ? null : Wrap(o);
  }

  #region IEnumerator<TSYSHCResponse> Members

  public TSYSHCResponse Current
  {
      // Wraps on every access, so reading Current twice over a stored ResponseData gives two
      // distinct TSYSHCResponse objects around the same inner item.
      get { return (TSYSHCResponse)WrapHelper(m_Enumerator.Current); }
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
    // Only drops the reference without disposing the inner enumerator; MoveNext, Reset and Current
    // then throw NullReferenceException.
    m_Enumerator = null;
  }

  #endregion
}
}
