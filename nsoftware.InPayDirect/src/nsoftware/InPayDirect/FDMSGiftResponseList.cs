/*
 * Presents a list of native GiftResponseData records as FDMSGiftResponse wrappers, through both
 * the generic and non-generic list interfaces. Every write sends the wrapper through Unwrap, so
 * the underlying IList holds native objects. Every read sends the stored object through Wrap to
 * produce a wrapper. The underlying list is kept by reference, not copied. A read-only flag fixed
 * at construction makes every mutating member throw. FDMSGiftResponseEnumerator walks the
 * underlying list and wraps each item only when Current is read.
 */
using System.Collections;
using System.Collections.Generic;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Collection wrapper for FDMSGiftResponseList.
    public sealed class FDMSGiftResponseList : System.ICloneable, IList<FDMSGiftResponse>, ICollection<FDMSGiftResponse>, IEnumerable<FDMSGiftResponse>, IList, ICollection, IEnumerable {
      /// <summary>
      /// This is the caller's own list, kept by reference, so changes the caller makes to it show
      /// up here. When filled only through this class, it holds native objects or null, never
      /// wrappers.
      /// </summary>
      private IList m_List = null;
	  /// <summary>
	  /// Checked at the top of each mutating member. It guards only this wrapper, not the
	  /// underlying list.
	  /// </summary>
	  private bool readOnly = false;
    
      internal FDMSGiftResponseList(IList list, bool readOnly) {
        m_List = list;
		this.readOnly = readOnly;
      }
      
      public void Add(FDMSGiftResponse value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // Stores the native object. A null value is stored as null, because UnwrapHelper passes
        // null through.
        m_List.Add(UnwrapHelper(value));
      }

      public bool Contains(FDMSGiftResponse value) {
        // The argument is unwrapped first, so matching uses the native object's equality, not the
        // wrapper's.
        return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(FDMSGiftResponse value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, FDMSGiftResponse value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      public bool Remove(FDMSGiftResponse value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // The non-generic IList.Remove returns nothing, so presence is checked beforehand to
        // produce the bool result. An absent value yields false.
        bool found = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value)); return found;
      }

      public void CopyTo(FDMSGiftResponse[] array, int index) {
        // Copies from the given index until the list ends or the array is full, so a short array
        // gets a partial copy with no exception. For example, five items copied into a four-slot
        // array from index 2 fill slots 2 and 3 with items 0 and 1. The typed enumerator already
        // yields wrappers, which Wrap hands back unchanged.
        System.Collections.IEnumerator enumerator = GetEnumerator();
        while (enumerator.MoveNext() && index < array.Length)
          array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<FDMSGiftResponse> GetEnumerator() {
        // The list's static Wrap is passed as the delegate, so wrapping happens lazily, on each
        // read of Current.
        return new FDMSGiftResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
      }
    
      // EnumeratorList implementation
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
    
      object IList.this[int index] {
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
        System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
        while (enumerator.MoveNext() && index < array.Length)
          array.SetValue(WrapHelper(enumerator.Current), index++);
      }
      
      /// <summary>
      /// An element that is neither a wrapper nor a GiftResponseData fails the cast with
      /// InvalidCastException. A native element gets a new wrapper on every call, so two reads of
      /// the same index return two distinct wrapper instances.
      /// </summary>
      private static object Wrap(object o) { if (o is FDMSGiftResponse) return (FDMSGiftResponse)o; else return new FDMSGiftResponse((GiftResponseData)o); }
      /// <summary>
      /// Native objects pass through as they are, so the object overloads accept either form. Any
      /// other type fails the cast.
      /// </summary>
      private static object Unwrap(object o) { if (o is GiftResponseData) return o; else return ((FDMSGiftResponse)o).Unwrap(); }
      private object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }
      private object UnwrapHelper(object o) { return (o == null) ? null : Unwrap(o); }
    
      // CollectionList implementation
      public int Count { 
        get { return m_List.Count; } 
      }

      public bool IsSynchronized { 
        get { return m_List.IsSynchronized; } 
      }

      public object SyncRoot { 
        get { return m_List.SyncRoot; } 
      }
      
      public void AddRange(FDMSGiftResponseList coll) {
        // Each item is cloned before it is added, so the two lists share no elements. On a
        // read-only list the first Add throws and nothing is added.
        foreach (FDMSGiftResponse item in (IEnumerable<FDMSGiftResponse>)coll) Add((FDMSGiftResponse)item.Clone());
      }

      public void Clear() {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Clear();
      }
      
      // IList implementation
      public bool IsFixedSize { 
        get { return m_List.IsFixedSize; } 
      }

      public bool IsReadOnly { 
        // Reports only the flag given at construction, not the underlying list's own read-only
        // state.
        get { return readOnly; } 
      }
      
      public void RemoveAt(int index) {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.RemoveAt(index);
      }

      public FDMSGiftResponse this[int index] {
        get {
          return (FDMSGiftResponse)WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }
    
      System.Collections.IEnumerator IEnumerable.GetEnumerator() {
        return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
      }
      
	  // Cloneable implementation.
      public object Clone() {
        // Builds a deep copy: each element is cloned through its wrapper, then stored unwrapped in
        // a fresh ObjectList. The copy keeps this list's read-only flag.
        ObjectList newList = new ObjectList();
        for (int i = 0; i < this.Count; ++i) { newList.Add(UnwrapHelper(this[i].Clone())); } 
        return new FDMSGiftResponseList(newList, readOnly);
      }
    } // class FDMSGiftResponseList
    
    /// <summary>
    /// Adapts a non-generic enumerator to IEnumerator&lt;FDMSGiftResponse&gt; by applying the
    /// supplied wrap delegate to each item it yields.
    /// </summary>
    public class FDMSGiftResponseEnumerator : IEnumerator<FDMSGiftResponse> {
      private System.Collections.IEnumerator m_Enumerator = null;
	  private WrapDelegate Wrap;
      
      internal FDMSGiftResponseEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap) {
        m_Enumerator = enumerator;
		this.Wrap = wrap;
      }
      
      // WrapperEnumerator implementation
      protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }

      public FDMSGiftResponse Current {
        get {
          // Wrapping runs on every read. With the list's Wrap as the delegate, reading Current
          // twice gives two wrappers for one native item.
          return (FDMSGiftResponse)WrapHelper(m_Enumerator.Current);
        }
      }
    
      object System.Collections.IEnumerator.Current {
        get {
          return (FDMSGiftResponse)WrapHelper(m_Enumerator.Current);
        }
      }
      
      public bool MoveNext() {
        return m_Enumerator.MoveNext();
      }

      public void Reset() {
        m_Enumerator.Reset();
      }
      
      public void Dispose() {
        // Drops the inner enumerator reference and does nothing else. After this, MoveNext, Reset
        // and Current throw NullReferenceException.
        m_Enumerator = null;
      }
    }

	#pragma warning restore 1591
} // namespace
