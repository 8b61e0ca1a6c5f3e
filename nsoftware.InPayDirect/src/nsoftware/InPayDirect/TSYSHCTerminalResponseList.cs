/*
 * Presents a list of engine PaymentGateway.DeviceFields objects as a typed IList of
 * TSYSHCTerminalResponse, which may be read-only. The backing list always holds inner objects as
 * they are written: UnwrapHelper strips the TSYSHCTerminalResponse on the way in, and WrapHelper
 * creates a new one around a stored DeviceFields on the way out. TSYSHCTerminalResponseEnumerator
 * receives the static Wrap as a delegate and converts each item when Current is read. Mutating
 * members check readOnly first, and Clone copies both the elements and the flag.
 */
namespace nsoftware.InPayDirect {
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class TSYSHCTerminalResponseList : System.Collections.Generic.IList<TSYSHCTerminalResponse>, System.Collections.IList, System.ICloneable
{
  /// <summary>
  /// Holds the list passed to the constructor by reference, so another holder of that list sees
  /// every change made here, and the reverse.
  /// </summary>
  private System.Collections.IList m_List = null;
  /// <summary>
  /// Fixed at construction. When true, each member that changes the list throws
  /// NotSupportedException before touching m_List, while lookups and reads stay allowed.
  /// </summary>
  private bool readOnly = false;

  internal TSYSHCTerminalResponseList(System.Collections.IList list, bool readOnly)
  {
    m_List = list;
    this.readOnly = readOnly;
  }

  #region IList<TSYSHCTerminalResponse>

  public void Add(TSYSHCTerminalResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Add(UnwrapHelper((object)value));
  }

  public bool Contains(TSYSHCTerminalResponse value)
  {
    // Compares inner DeviceFields objects, because the value is unwrapped before the backing list
    // is searched.
    return m_List.Contains(UnwrapHelper((object)value));
  }

  public int IndexOf(TSYSHCTerminalResponse value)
  {
    return m_List.IndexOf(UnwrapHelper((object)value));
  }

  public void Insert(int index, TSYSHCTerminalResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    m_List.Insert(index, UnwrapHelper((object)value));
  }

  public bool Remove(TSYSHCTerminalResponse value)
  {
    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
    // The presence check supplies the bool that IList.Remove does not return; a missing value
    // yields false and nothing is removed.
    bool ret = m_List.Contains(UnwrapHelper((object)value));
    m_List.Remove(UnwrapHelper((object)value));
    return ret;
  }
  
  public void CopyTo(TSYSHCTerminalResponse[] array, int index)
  {
    // Items arrive already wrapped from the typed enumerator, and Wrap passes a
    // TSYSHCTerminalResponse through unchanged.
    IEnumerator enumerator = this.GetEnumerator();
    // Stops at the end of the array rather than throwing. With array length 4, index 2 and 3
    // items, the third item is not copied.
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }
  
  public IEnumerator<TSYSHCTerminalResponse> GetEnumerator()
  {
    return new TSYSHCTerminalResponseEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSHCTerminalResponseList.Wrap));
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

  /// <summary>
  /// Takes raw items from the backing list and wraps each one here, stopping at the array's end
  /// like the typed CopyTo.
  /// </summary>
  public void CopyTo(Array array, int index)
  {
    IEnumerator enumerator = m_List.GetEnumerator();
    while (enumerator.MoveNext() && index < array.Length)
      array.SetValue(WrapHelper(enumerator.Current), index++);
  }

  #endregion

  /// <summary>
  /// Returns a TSYSHCTerminalResponse unchanged; any other non-null value is cast to DeviceFields,
  /// which throws InvalidCastException for other types.
  /// </summary>
  private static object Wrap(object o)
  {
    if (o is TSYSHCTerminalResponse) return o;
    else return new TSYSHCTerminalResponse((PaymentGateway.DeviceFields)o);
  }


  /// <summary>
  /// Inverse of Wrap: a DeviceFields is kept, and any other value is cast to TSYSHCTerminalResponse
  /// so its inner object can be returned.
  /// </summary>
  private static object Unwrap(object o)
  {
    if (o is PaymentGateway.DeviceFields) return o;
    else return ((TSYSHCTerminalResponse)o).Unwrap();
  }


  /// <summary>
  /// Null skips Wrap and Unwrap entirely, so a null entry round-trips as null instead of failing a
  /// cast.
  /// </summary>
  private object WrapHelper(object o)
  {
    return o == null ? null : TSYSHCTerminalResponseList.Wrap(o);
  }


  private object UnwrapHelper(object o)
  {
    return o == null ? null : TSYSHCTerminalResponseList.Unwrap(o);
  }


  #region ICollection<TSYSHCTerminalResponse> Members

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
  /// Each element of coll is cloned before Add stores it, so the element itself is not added. A
  /// read-only target throws on the first element, and an empty coll does nothing.
  /// </summary>
  public void AddRange(TSYSHCTerminalResponseList coll)
  {
    foreach(TSYSHCTerminalResponse element in coll)
      Add((TSYSHCTerminalResponse)element.Clone());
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

  public TSYSHCTerminalResponse this[int index]
  {
    // Wraps on every read, so a stored DeviceFields yields a fresh TSYSHCTerminalResponse each
    // time, while a stored null yields null.
    get{ return (TSYSHCTerminalResponse)WrapHelper(m_List[index]); }
    set
    {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List[index] = UnwrapHelper(value);
    }
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(),
      new PaymentGateway.WrapDelegate(TSYSHCTerminalResponseList.Wrap));
  }

  #endregion
  #region ICloneable Members

  public object Clone()
  {
    // The copy gets its own PaymentGateway.ObjectList rather than the reference held in m_List.
    System.Collections.IList list = new PaymentGateway.ObjectList();
    for (int i = 0; i < this.Count; i++)
    {
      // Each element is cloned as a TSYSHCTerminalResponse and then unwrapped, so the new list
      // stores inner objects just as Add does.
      list.Add(UnwrapHelper(this[i].Clone()));
    }
    return new TSYSHCTerminalResponseList(list, readOnly);
  }

  #endregion
}

public class TSYSHCTerminalResponseEnumerator : IEnumerator<TSYSHCTerminalResponse>
{
  private PaymentGateway.WrapDelegate Wrap;
  
  private System.Collections.IEnumerator m_Enumerator = null;

  internal TSYSHCTerminalResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
  {
    m_Enumerator = enumerator;
    this.Wrap = wrap;
  }

  protected object WrapHelper(object o)
  {
    return o == null ? null : Wrap(o);
  }

  #region IEnumerator<TSYSHCTerminalResponse> Members

  public TSYSHCTerminalResponse Current
  {
      // The delegate given at construction does the conversion; a null item comes back as null
      // without calling it.
      get { return (TSYSHCTerminalResponse)WrapHelper(m_Enumerator.Current); }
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
    // Clears the reference without disposing the inner enumerator, so any later MoveNext, Reset or
    // Current throws NullReferenceException.
    m_Enumerator = null;
  }

  #endregion
}
}
