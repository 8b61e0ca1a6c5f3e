/*
 * Exposes an engine-owned list of native merchant objects as a typed collection of TSYSMerchant
 * wrappers. Values coming in are unwrapped to their native object before they reach the backing
 * list, and items going out are wrapped in a new TSYSMerchant each time they are read. The list
 * and its enumerator share the static Wrap method as a delegate, so the generic and non-generic
 * paths produce the same wrappers. Clone and AddRange copy items through each item's Clone, while
 * every other member works directly on the shared backing list.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.Collections;
  using System.Collections.Generic;

  #pragma warning disable 1591
  /// <summary>
  /// Typed list of merchant wrappers over an engine list that stores native merchant objects.
  /// Mutators throw NotSupportedException while readOnly is set.
  /// </summary>
  public sealed class TSYSMerchantList : ICloneable, IList<TSYSMerchant>, IList {
      /// <summary>
      /// The backing list is shared with whoever built this wrapper. It holds native MerchantData
      /// objects or null, never wrappers.
      /// </summary>
      IList m_List = null;
      /// <summary>
      /// Set once in the constructor and never changed afterwards. IsReadOnly reports this flag.
      /// </summary>
      bool readOnly = false;
      internal TSYSMerchantList(IList list, bool readOnly) {
          m_List = list;
          this.readOnly = readOnly;
      }

      public void Add(TSYSMerchant value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // UnwrapHelper stores the native object the wrapper holds, and a null value is stored as
        // null.
        m_List.Add(UnwrapHelper(value));
      }

      public Boolean Contains(TSYSMerchant value) {
        // The lookup is given the native object rather than the wrapper, so a different wrapper
        // instance around the same native object is searched for by that object.
        return m_List.Contains(UnwrapHelper(value));
      }

      public Int32 IndexOf(TSYSMerchant value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(Int32 index, TSYSMerchant value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      /// <summary>
      /// The result reports whether the item was present, as checked before removal.
      /// </summary>
      public Boolean Remove(TSYSMerchant value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Contains and Remove each unwrap the same value. If the value is absent, the method
        // returns false and the list is left as it was.
        Boolean contained = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value));
        return contained;
      }

      /// <summary>
      /// Bounded by the array's length, so the copy truncates instead of throwing.
      /// </summary>
      public void CopyTo(TSYSMerchant[] array, Int32 index) {
        // GetEnumerator already wraps each item, and WrapHelper passes a TSYSMerchant through
        // unchanged, so no item is wrapped twice. For 3 items copied into a length-2 array from
        // index 1, only the first item lands, in slot 1.
        IEnumerator e = GetEnumerator();
        while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }


      public IEnumerator<TSYSMerchant> GetEnumerator() {
        // The Wrap delegate lets the enumerator build each wrapper only when Current is read.
        return new TSYSMerchantEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      public Int32 Add(Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Returns the position the backing list reports for the new item.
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

      /// <summary>
      /// Wraps on every read, so the returned instances differ from one read to the next.
      /// </summary>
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

      public void CopyTo(Array array, int index) {
          // Reads the raw native items and wraps each one. The array's element type must accept
          // TSYSMerchant, or Array.SetValue throws InvalidCastException.
          IEnumerator e = m_List.GetEnumerator();
          while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }

      /// <summary>
      /// Already-wrapped values pass through. Any other type throws InvalidCastException.
      /// </summary>
      private static Object Wrap(Object o) {
        if (o is TSYSMerchant) return o; else return new TSYSMerchant((PaymentGateway.MerchantData)o);
      }

      private static Object Unwrap(Object o) {
        // A native object passes through unchanged, and any other non-null type must cast to
        // TSYSMerchant or this throws InvalidCastException.
        if (o is PaymentGateway.MerchantData) return o; else return ((TSYSMerchant)o).Unwrap();
      }

      private Object WrapHelper(Object o) {
        // The null check keeps null entries null, so Wrap never has to handle them.
        return o == null ? null : Wrap(o);
      }

      private Object UnwrapHelper(Object o) {
        return o == null ? null : Unwrap(o);
      }

      public Int32 Count {
        get {
          // Null entries in the backing list are included in this count.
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
          // Locking on this object coordinates with any other code that locks the same backing
          // list.
          return m_List.SyncRoot;
        }
      }

      /// <summary>
      /// Clones each merchant, so the target never aliases the source's native objects.
      /// </summary>
      public void AddRange(TSYSMerchantList coll) {
        var e = coll.GetEnumerator();
        while (e.MoveNext()) Add((TSYSMerchant)e.Current.Clone());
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

      public void RemoveAt(Int32 index) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Needs no unwrapping because it works by position only.
        m_List.RemoveAt(index);
      }


      public TSYSMerchant this[Int32 index] {
        get {
          // The cast holds because Wrap returns a TSYSMerchant for every non-null item.
          return (TSYSMerchant)WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        // The non-generic path uses the shared WrappingEnumerator with the same Wrap delegate, so
        // it yields the same item type.
        return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      /// <summary>
      /// A detached deep copy with the same read-only flag.
      /// </summary>
      public object Clone() {
        PaymentGateway.ObjectList arr = new PaymentGateway.ObjectList();
        for (int i = 0; i < this.Count; i++) {
            // Each pass builds a new wrapper through the indexer, clones it, and stores only the
            // clone's native object in the new list.
            arr.Add(UnwrapHelper(this[i].Clone()));
        }
        return new TSYSMerchantList(arr, this.readOnly);    
      }
  }
  #pragma warning restore 1591

  #pragma warning disable 1591
  /// <summary>
  /// Wraps items lazily. After Dispose, Current and MoveNext throw NullReferenceException.
  /// </summary>
  public class TSYSMerchantEnumerator : IEnumerator<TSYSMerchant> {
      IEnumerator m_Enumerator = null;
      PaymentGateway.WrapDelegate Wrap;
      internal TSYSMerchantEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
          m_Enumerator = enumerator;
          Wrap = wrap;
      }

      protected Object WrapHelper(Object o) {
        return o == null ? null : Wrap(o);
      }

      public TSYSMerchant Current {
        get {
          // Each read wraps the current item again, so two reads of Current give two distinct
          // wrapper instances.
          return (TSYSMerchant)WrapHelper(m_Enumerator.Current);
        }
      }
      Object System.Collections.IEnumerator.Current {
        get {
          return WrapHelper(m_Enumerator.Current);
        }
      }
      public Boolean MoveNext() {
        // Movement and Reset are passed straight to the backing list's enumerator.
        return m_Enumerator.MoveNext();
      }

      public void Reset() {
        m_Enumerator.Reset();
      }

      public void Dispose() {
        m_Enumerator = null;
      }
  }
  #pragma warning restore 1591
}
