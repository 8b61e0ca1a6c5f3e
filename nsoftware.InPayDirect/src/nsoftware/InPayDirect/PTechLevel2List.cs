/*
 * Presents a stored IList of Level2Data objects as a collection of PTechLevel2 wrappers,
 * converting items in both directions. Items going in are unwrapped to their Level2Data object,
 * and items coming out are wrapped anew, with null passed through unchanged. As a result, searches
 * compare data objects, and a wrapper taken from the list shares its data with the list. Mutating
 * members throw NotSupportedException when the list was created read-only, while reads, searches,
 * copies and enumeration still work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>
  ///   Strongly-typed collection of PTechLevel2 objects.
  /// </summary>
  public sealed class PTechLevel2List : ICloneable, IList<PTechLevel2>, IList {
    /// <summary>
    /// Stores the caller's IList as it is, without copying it.
    /// </summary>
    internal PTechLevel2List(IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(PTechLevel2 value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // The list holds the Level2Data behind the wrapper, not the wrapper itself.
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(PTechLevel2 value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(PTechLevel2 value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, PTechLevel2 value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Insert(index, UnwrapHelper(value));
    }

    public bool Remove(PTechLevel2 value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Membership is tested first so the method can report whether anything was removed.
      bool found = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return found;
    }

    public void CopyTo(PTechLevel2[] array, int index) {
      IEnumerator enumerator = GetEnumerator();
      // Copying ends when either the items or the array slots run out, with no exception for a
      // short array.
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<PTechLevel2> GetEnumerator() {
      return new PTechLevel2Enumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public int Add(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      return m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(object value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(object value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Insert(index, UnwrapHelper(value));
    }

    object IList.this[int index] {
      get {
        return WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Remove(UnwrapHelper(value));
    }

    public void CopyTo(Array array, int index) {
      IEnumerator enumerator = m_List.GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    static private object Wrap(object o) {
      // A wrapper is returned as it is. Otherwise the object must be a Level2Data, and a new
      // PTechLevel2 is built around it.
      if (o is PTechLevel2)
        return o;

      return new PTechLevel2((Level2Data)o);
    }

    static private object Unwrap(object o) {
      // Level2Data passes through; anything else is cast to PTechLevel2, which throws
      // InvalidCastException for unrelated types.
      if (o is Level2Data)
        return o;

      return ((PTechLevel2)o).Unwrap();
    }

    private object WrapHelper(object o) {
      return (o == null) ? null : PTechLevel2List.Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : PTechLevel2List.Unwrap(o);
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

    //Custom methods
    public void AddRange(PTechLevel2List coll) {
      IEnumerator<PTechLevel2> en = coll.GetEnumerator();
      while (en.MoveNext()) {
        PTechLevel2 item = (PTechLevel2)en.Current;
        // Each item is cloned before adding, so this list does not share Level2Data objects with
        // coll.
        Add((PTechLevel2)item.Clone());
      }
    }

    public void Clear() {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Clear();
    }

    public bool IsFixedSize {
      get {
        return m_List.IsFixedSize;
      }
    }

    public bool IsReadOnly {
      // The readOnly flag fixed at construction, independent of the underlying list.
      get {
        return readOnly;
      }
    }

    public void RemoveAt(int index) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.RemoveAt(index);
    }

    public PTechLevel2 this[int index] {
      get {
        return (PTechLevel2)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        m_List[index] = UnwrapHelper(value);
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public object Clone() {
      ObjectList coll = new ObjectList();
      for (int i = 0; i < this.Count; i++) {
        // The element's Clone result is cast back to PTechLevel2 before unwrapping, and the new
        // list copies the read-only flag.
        coll.Add(UnwrapHelper((PTechLevel2)this[i].Clone()));
      }
      return new PTechLevel2List(coll, readOnly);
    }

    private IList m_List = null;
    private bool readOnly = false;
  }

  /// <summary>
  ///   Supports simple iteration through a collection of PTechLevel2 objects.
  /// </summary>
  public class PTechLevel2Enumerator : IEnumerator<PTechLevel2>, IDisposable, IEnumerator {
    internal PTechLevel2Enumerator(IEnumerator enumerator, WrapDelegate wrap) {
      m_Enumerator = enumerator;
      this.Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      // Null items come out as null instead of being passed to the delegate.
      return (o == null) ? null : Wrap(o);
    }

    public PTechLevel2 Current {
      get {
        return (PTechLevel2)WrapHelper(m_Enumerator.Current);
      }
    }

    object IEnumerator.Current {
      get {
        return WrapHelper(m_Enumerator.Current);
      }
    }

    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose() {
      // Drops the reference without disposing the underlying enumerator.
      m_Enumerator = null;
    }

    private IEnumerator m_Enumerator = null;
    private WrapDelegate Wrap;
  }
}
