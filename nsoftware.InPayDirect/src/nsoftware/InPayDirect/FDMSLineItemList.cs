/*
 * Presents a list of native NativeLineItem objects as FDMSLineItem wrappers, through both the
 * generic and non-generic list interfaces. Writes pass through Unwrap, so the underlying IList
 * keeps native items. Reads pass through Wrap, which builds a wrapper around the stored item
 * itself, so property changes made on a wrapper obtained from this list change the stored item.
 * The underlying list is the caller's, held by reference. A read-only flag set at construction
 * makes every mutating member throw NotSupportedException. FDMSLineItemEnumerator supplies typed
 * enumeration, wrapping items one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Collection wrapper for FDMSLineItemList.
    public sealed class FDMSLineItemList : System.ICloneable, IList<FDMSLineItem>, ICollection<FDMSLineItem>, IEnumerable<FDMSLineItem>, IList, ICollection, IEnumerable {
      /// <summary>
      /// Not copied from the caller, so outside changes to that list are visible here. Through this
      /// class it only ever receives native items or null.
      /// </summary>
      private IList m_List = null;
	  /// <summary>
	  /// Fixed at construction. It blocks writes through this wrapper only.
	  /// </summary>
	  private bool readOnly = false;
    
      internal FDMSLineItemList(IList list, bool readOnly) {
        m_List = list;
		this.readOnly = readOnly;
      }
      
      public void Add(FDMSLineItem value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // Null is stored as null. Any other object must be an FDMSLineItem, or the cast in Unwrap
        // throws.
        m_List.Add(UnwrapHelper(value));
      }

      public bool Contains(FDMSLineItem value) {
        // Because both sides are unwrapped, a wrapper taken from this[i] wraps the stored item and
        // is found, even though it is a different wrapper instance.
        return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(FDMSLineItem value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, FDMSLineItem value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      public bool Remove(FDMSLineItem value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // The check runs first because the non-generic Remove gives no result. Its answer becomes
        // the return value.
        bool found = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value)); return found;
      }

      public void CopyTo(FDMSLineItem[] array, int index) {
        // Stops at whichever comes first, the end of the list or the end of the array. Three items
        // into a length-2 array from index 0 copy only the first two, with no exception.
        System.Collections.IEnumerator enumerator = GetEnumerator();
        while (enumerator.MoveNext() && index < array.Length)
          array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<FDMSLineItem> GetEnumerator() {
        // Items are wrapped only as Current is read, not up front.
        return new FDMSLineItemEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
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
      /// Each native item gets a fresh FDMSLineItem on every call. All those wrappers point at the
      /// same native object, so edits through any of them land in the list.
      /// </summary>
      private static object Wrap(object o) { if (o is FDMSLineItem) return (FDMSLineItem)o; else return new FDMSLineItem((NativeLineItem)o); }
      /// <summary>
      /// Native items are accepted as they are, so the object overloads work with either form.
      /// Anything else throws InvalidCastException.
      /// </summary>
      private static object Unwrap(object o) { if (o is NativeLineItem) return o; else return ((FDMSLineItem)o).Unwrap(); }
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
      
      public void AddRange(FDMSLineItemList coll) {
        // Clones every incoming item, so this list and the source do not share native items
        // afterwards. A read-only target throws on the first item.
        foreach (FDMSLineItem item in (IEnumerable<FDMSLineItem>)coll) Add((FDMSLineItem)item.Clone());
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
        // Reflects the construction flag alone, not the wrapped list's state.
        get { return readOnly; } 
      }
      
      public void RemoveAt(int index) {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.RemoveAt(index);
      }

      public FDMSLineItem this[int index] {
        get {
          return (FDMSLineItem)WrapHelper(m_List[index]);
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
        // The copy is deep: each item is cloned, unwrapped into a new ObjectList, and the result
        // inherits the read-only flag.
        ObjectList newList = new ObjectList();
        for (int i = 0; i < this.Count; ++i) { newList.Add(UnwrapHelper(this[i].Clone())); } 
        return new FDMSLineItemList(newList, readOnly);
      }
    } // class FDMSLineItemList
    
    /// <summary>
    /// Turns a non-generic enumerator into IEnumerator&lt;FDMSLineItem&gt; by running the supplied
    /// delegate on each item it reads.
    /// </summary>
    public class FDMSLineItemEnumerator : IEnumerator<FDMSLineItem> {
      private System.Collections.IEnumerator m_Enumerator = null;
	  private WrapDelegate Wrap;
      
      internal FDMSLineItemEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap) {
        m_Enumerator = enumerator;
		this.Wrap = wrap;
      }
      
      // WrapperEnumerator implementation
      protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }

      public FDMSLineItem Current {
        get {
          // A new wrapper is built on each read, but it wraps the same native item that the list
          // holds.
          return (FDMSLineItem)WrapHelper(m_Enumerator.Current);
        }
      }
    
      object System.Collections.IEnumerator.Current {
        get {
          return (FDMSLineItem)WrapHelper(m_Enumerator.Current);
        }
      }
      
      public bool MoveNext() {
        return m_Enumerator.MoveNext();
      }

      public void Reset() {
        m_Enumerator.Reset();
      }
      
      public void Dispose() {
        // Only clears the reference. Later calls to MoveNext, Reset or Current throw
        // NullReferenceException.
        m_Enumerator = null;
      }
    }

	#pragma warning restore 1591
} // namespace
