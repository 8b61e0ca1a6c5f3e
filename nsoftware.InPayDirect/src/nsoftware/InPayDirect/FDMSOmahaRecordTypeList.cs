/*
 * Presents a list of native DetailRecord2 objects as FDMSOmahaRecordType wrappers, implementing
 * both the generic and non-generic list interfaces. Additions, inserts and index sets unwrap each
 * value, so the underlying IList holds native records. Reads wrap each stored record on demand,
 * building a wrapper around the same native object rather than a copy. The underlying list is the
 * caller's, kept by reference. A read-only flag chosen at construction makes every mutating member
 * throw NotSupportedException. FDMSOmahaRecordTypeEnumerator provides typed enumeration over the
 * same stored records.
 */
using System.Collections;
using System.Collections.Generic;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#pragma warning disable 1591

	  // Collection wrapper for FDMSOmahaRecordTypeList.
    public sealed class FDMSOmahaRecordTypeList : System.ICloneable, IList<FDMSOmahaRecordType>, ICollection<FDMSOmahaRecordType>, IEnumerable<FDMSOmahaRecordType>, IList, ICollection, IEnumerable {
      /// <summary>
      /// Shared with whoever created this list, so their changes appear here. Through this class it
      /// receives only DetailRecord2 objects or null.
      /// </summary>
      private IList m_List = null;
	  /// <summary>
	  /// Guards writes through this wrapper only. It cannot be changed after construction.
	  /// </summary>
	  private bool readOnly = false;
    
      internal FDMSOmahaRecordTypeList(IList list, bool readOnly) {
        m_List = list;
		this.readOnly = readOnly;
      }
      
      public void Add(FDMSOmahaRecordType value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // A null value is stored as null. Any other argument must be an FDMSOmahaRecordType, or
        // Unwrap's cast throws.
        m_List.Add(UnwrapHelper(value));
      }

      public bool Contains(FDMSOmahaRecordType value) {
        // Comparison is between native records, so a wrapper obtained from this list matches its
        // stored record even though the wrapper itself is new.
        return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(FDMSOmahaRecordType value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, FDMSOmahaRecordType value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      public bool Remove(FDMSOmahaRecordType value) {
	    if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // The bool result comes from this check, because the non-generic Remove returns nothing.
        // Absent values give false.
        bool found = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value)); return found;
      }

      public void CopyTo(FDMSOmahaRecordType[] array, int index) {
        // Copying stops at the end of the list or the end of the array, whichever is reached
        // first. Four records into a length-3 array from index 1 fill slots 1 and 2 with the first
        // two records.
        System.Collections.IEnumerator enumerator = GetEnumerator();
        while (enumerator.MoveNext() && index < array.Length)
          array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<FDMSOmahaRecordType> GetEnumerator() {
        // The enumerator wraps each record only when it is read.
        return new FDMSOmahaRecordTypeEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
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
        // Enumerates the raw native records and wraps each one just before storing it in the
        // array.
        System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
        while (enumerator.MoveNext() && index < array.Length)
          array.SetValue(WrapHelper(enumerator.Current), index++);
      }
      
      /// <summary>
      /// A native record yields a new wrapper on every call. Because that wrapper holds the record
      /// by reference, changes made through it affect the stored record.
      /// </summary>
      private static object Wrap(object o) { if (o is FDMSOmahaRecordType) return (FDMSOmahaRecordType)o; else return new FDMSOmahaRecordType((DetailRecord2)o); }
      /// <summary>
      /// Native records pass through untouched, so the object overloads accept either form. Any
      /// other type throws InvalidCastException.
      /// </summary>
      private static object Unwrap(object o) { if (o is DetailRecord2) return o; else return ((FDMSOmahaRecordType)o).Unwrap(); }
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
      
      public void AddRange(FDMSOmahaRecordTypeList coll) {
        // Cloning each item keeps this list and the source from sharing records. On a read-only
        // list the first Add throws before anything is added.
        foreach (FDMSOmahaRecordType item in (IEnumerable<FDMSOmahaRecordType>)coll) Add((FDMSOmahaRecordType)item.Clone());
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
        // Only the construction flag is reported, not the underlying list's own state.
        get { return readOnly; } 
      }
      
      public void RemoveAt(int index) {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List.RemoveAt(index);
      }

      public FDMSOmahaRecordType this[int index] {
        get {
          return (FDMSOmahaRecordType)WrapHelper(m_List[index]);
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
        ObjectList newList = new ObjectList();
        // Clones each record through its wrapper and stores the unwrapped clone in a new
        // ObjectList, so the copy shares no records. The read-only flag carries over.
        for (int i = 0; i < this.Count; ++i) { newList.Add(UnwrapHelper(this[i].Clone())); } 
        return new FDMSOmahaRecordTypeList(newList, readOnly);
      }
    } // class FDMSOmahaRecordTypeList
    
    /// <summary>
    /// Exposes a non-generic enumerator as IEnumerator&lt;FDMSOmahaRecordType&gt;, applying the
    /// supplied delegate to each record as it is read.
    /// </summary>
    public class FDMSOmahaRecordTypeEnumerator : IEnumerator<FDMSOmahaRecordType> {
      private System.Collections.IEnumerator m_Enumerator = null;
	  private WrapDelegate Wrap;
      
      internal FDMSOmahaRecordTypeEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap) {
        m_Enumerator = enumerator;
		this.Wrap = wrap;
      }
      
      // WrapperEnumerator implementation
      protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }

      public FDMSOmahaRecordType Current {
        get {
          // A fresh wrapper is built per read, but with the list's Wrap it always wraps the stored
          // native record.
          return (FDMSOmahaRecordType)WrapHelper(m_Enumerator.Current);
        }
      }
    
      object System.Collections.IEnumerator.Current {
        get {
          return (FDMSOmahaRecordType)WrapHelper(m_Enumerator.Current);
        }
      }
      
      public bool MoveNext() {
        return m_Enumerator.MoveNext();
      }

      public void Reset() {
        m_Enumerator.Reset();
      }
      
      public void Dispose() {
        // Clears the reference and nothing more. MoveNext, Reset and Current throw
        // NullReferenceException afterwards.
        m_Enumerator = null;
      }
    }

	#pragma warning restore 1591
} // namespace
