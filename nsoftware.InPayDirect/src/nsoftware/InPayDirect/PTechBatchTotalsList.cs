/*
 * Exposes a list of PTechBatchTotals wrappers over an inner IList that stores
 * PaymentGateway.NativeBatchTotals objects. Every value going in passes through UnwrapHelper, so
 * only native objects or null reach the inner list. Every value coming out passes through
 * WrapHelper, which builds a new PTechBatchTotals around the native object. The readOnly flag is
 * fixed at construction and makes each mutating member throw NotSupportedException, while reads
 * and searches still work. Enumeration hands the inner list's enumerator to
 * PTechBatchTotalsEnumerator together with the static Wrap method, so items are wrapped only as
 * they are read.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.Collections;
  using System.Collections.Generic;

  #pragma warning disable 1591
  public sealed class PTechBatchTotalsList : ICloneable, IList<PTechBatchTotals>, IList {
      /// <summary>
      /// Holds native objects, not wrappers; Count, IsSynchronized, SyncRoot and IsFixedSize are
      /// all answered by this list.
      /// </summary>
      IList m_List = null;
      /// <summary>
      /// Set once in the constructor; Clone passes it on, so a copy of a read-only list is
      /// read-only too.
      /// </summary>
      bool readOnly = false;
      /// <summary>
      /// The inner list is kept by reference, so changes made through this wrapper show up in the
      /// list the caller passed, and the reverse.
      /// </summary>
      internal PTechBatchTotalsList(IList list, bool readOnly) {
          m_List = list;
          this.readOnly = readOnly;
      }

      public void Add(PTechBatchTotals value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Add(UnwrapHelper(value));
      }

      public Boolean Contains(PTechBatchTotals value) {
        // The search runs on the unwrapped native object, so the result depends on how the inner
        // list compares native objects, not on which wrapper instance is passed.
        return m_List.Contains(UnwrapHelper(value));
      }

      public Int32 IndexOf(PTechBatchTotals value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(Int32 index, PTechBatchTotals value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      public Boolean Remove(PTechBatchTotals value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Contains is checked first because IList.Remove returns nothing; the result tells whether
        // the item was present before removal, for example false for an item never added.
        Boolean contained = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value));
        return contained;
      }

      public void CopyTo(PTechBatchTotals[] array, Int32 index) {
        // Copying stops silently once the array is full: with 5 items, a 4-slot array and index 2,
        // only the first two items land in slots 2 and 3 and no exception is raised.
        IEnumerator e = GetEnumerator();
        while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }


      public IEnumerator<PTechBatchTotals> GetEnumerator() {
        // Current wraps on every read, so reading the same position twice gives two distinct
        // wrapper objects around one native object.
        return new PTechBatchTotalsEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      public Int32 Add(Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Returns the inner list's index for the new item; a value that is neither a wrapper nor a
        // native object fails the cast in Unwrap with InvalidCastException.
        return m_List.Add(UnwrapHelper(value));
      }

      public Boolean Contains(Object value) {
        return m_List.Contains(UnwrapHelper(value));
      }

      public Int32 IndexOf(Object value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(Int32 index, Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      Object System.Collections.IList.this[Int32 index] {
        get {
          return WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }

      public void Remove(Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Remove(UnwrapHelper(value));
      }

      /// <summary>
      /// Reads the inner list directly and wraps each item; the same stop-when-full rule applies,
      /// and Array.SetValue throws if the array cannot hold PTechBatchTotals.
      /// </summary>
      public void CopyTo(Array array, int index) {
          IEnumerator e = m_List.GetEnumerator();
          while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }

      /// <summary>
      /// Values that are already wrappers pass through unchanged, so the typed CopyTo can run the
      /// enumerator's wrapped items through WrapHelper again without wrapping them twice.
      /// </summary>
      private static Object Wrap(Object o) {
        if (o is PTechBatchTotals) return o; else return new PTechBatchTotals((PaymentGateway.NativeBatchTotals)o);
      }

      /// <summary>
      /// Native objects pass through, and a wrapper gives up the native object it holds, so storing
      /// a wrapper stores its native object rather than the wrapper.
      /// </summary>
      private static Object Unwrap(Object o) {
        if (o is PaymentGateway.NativeBatchTotals) return o; else return ((PTechBatchTotals)o).Unwrap();
      }

      private Object WrapHelper(Object o) {
        return o == null ? null : Wrap(o);
      }

      private Object UnwrapHelper(Object o) {
        return o == null ? null : Unwrap(o);
      }

      public Int32 Count {
        get {
          return m_List.Count;
        }
      }

      public Boolean IsSynchronized {
        get {
          return m_List.IsSynchronized;
        }
      }

      public Object SyncRoot {
        get {
          return m_List.SyncRoot;
        }
      }

      /// <summary>
      /// Adds the result of Clone on each item, not the item itself; each Add applies the read-only
      /// check, so a read-only target throws on the first item of a non-empty source.
      /// </summary>
      public void AddRange(PTechBatchTotalsList coll) {
        var e = coll.GetEnumerator();
        while (e.MoveNext()) Add((PTechBatchTotals)e.Current.Clone());
      }

      public void Clear() {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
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

      /// <summary>
      /// Needs no unwrapping because only a position is passed on.
      /// </summary>
      public void RemoveAt(Int32 index) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.RemoveAt(index);
      }


      public PTechBatchTotals this[Int32 index] {
        get {
          return (PTechBatchTotals)WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      /// <summary>
      /// Builds a new PaymentGateway.ObjectList from a clone of every item, converted back to
      /// native form, so the copy does not share its inner list with this one.
      /// </summary>
      public object Clone() {
        PaymentGateway.ObjectList arr = new PaymentGateway.ObjectList();
        for (int i = 0; i < this.Count; i++) {
            arr.Add(UnwrapHelper(this[i].Clone()));
        }
        return new PTechBatchTotalsList(arr, this.readOnly);    
      }
  }
  #pragma warning restore 1591

  #pragma warning disable 1591
  /// <summary>
  /// Adapts an untyped enumerator over native objects into a typed one by applying the supplied
  /// wrap delegate to each item as it is read; null items stay null.
  /// </summary>
  public class PTechBatchTotalsEnumerator : IEnumerator<PTechBatchTotals> {
      IEnumerator m_Enumerator = null;
      PaymentGateway.WrapDelegate Wrap;
      internal PTechBatchTotalsEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
          m_Enumerator = enumerator;
          Wrap = wrap;
      }

      protected Object WrapHelper(Object o) {
        return o == null ? null : Wrap(o);
      }

      public PTechBatchTotals Current {
        get {
          return (PTechBatchTotals)WrapHelper(m_Enumerator.Current);
        }
      }
      Object System.Collections.IEnumerator.Current {
        get {
          return WrapHelper(m_Enumerator.Current);
        }
      }
      public Boolean MoveNext() {
        return m_Enumerator.MoveNext();
      }

      public void Reset() {
        m_Enumerator.Reset();
      }

      /// <summary>
      /// Only drops the reference to the inner enumerator and does not dispose it.
      /// </summary>
      public void Dispose() {
        m_Enumerator = null;
      }
  }
  #pragma warning restore 1591
}
