/*
 * Adapts an IList of PaymentGateway.BatchDetailResultCore objects into a typed list of
 * TSYSHCBatchDetailResult. Only cores are stored: incoming wrappers are unwrapped, and every read
 * wraps the stored core in a new TSYSHCBatchDetailResult. Nulls are passed through in both
 * directions. Each mutating member checks the readOnly flag and throws NotSupportedException
 * before changing the inner list. Both enumerators wrap items lazily through the static Wrap
 * method.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace nsoftware.InPayDirect {
public sealed class TSYSHCBatchDetailResultList : ICloneable, IList<TSYSHCBatchDetailResult>, IList
{
	 private IList m_List = null;

      /// <summary>
      /// The inner list is stored by reference, not copied, so edits through either side are seen
      /// by the other.
      /// </summary>
      internal TSYSHCBatchDetailResultList(IList list, bool readOnly) 
      {
         m_List = list;
         this.readOnly = readOnly;
      }

      public void Add(TSYSHCBatchDetailResult value)
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Add(UnwrapHelper(value));
      }

      /// <summary>
      /// Matching runs on the unwrapped cores, so a lookup succeeds for any wrapper that holds a
      /// stored core, whichever read produced it.
      /// </summary>
      public bool Contains(TSYSHCBatchDetailResult value)
      {
         return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(TSYSHCBatchDetailResult value) 
      {
         return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, TSYSHCBatchDetailResult value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Insert(index, UnwrapHelper(value));
      }

      /// <summary>
      /// The presence check runs before Remove, because the non-generic Remove gives no result of
      /// its own.
      /// </summary>
      public bool Remove(TSYSHCBatchDetailResult value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         bool res = m_List.Contains(UnwrapHelper(value));
         m_List.Remove(UnwrapHelper(value));
         return res;
      }

      /// <summary>
      /// Writes from index until the items run out or the array ends, whichever comes first,
      /// without throwing. For example, starting at index 4 of a 5-slot array, only the first item
      /// is copied.
      /// </summary>
      public void CopyTo(TSYSHCBatchDetailResult[] array, int index)
      {
         IEnumerator enumerator = GetEnumerator();
         while (enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<TSYSHCBatchDetailResult> GetEnumerator()
      {
         return new TSYSHCBatchDetailResultEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      public int Add(object value)
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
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
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Insert(index, UnwrapHelper(value));
      }

      /// <summary>
      /// The non-generic indexer also wraps on read and unwraps on write, so object-typed callers
      /// see the same wrapper type.
      /// </summary>
      object IList.this[int index]
      {
         get { return WrapHelper(m_List[index]); }
         set 
         {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List[index] = UnwrapHelper(value);
         }
      }

      public void Remove(object value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Remove(UnwrapHelper(value));
      }

      public void CopyTo(Array array, int index)
      {
         IEnumerator enumerator = m_List.GetEnumerator();
         while (enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      /// <summary>
      /// A value that is already a wrapper is returned unchanged. Otherwise it must be a core, or
      /// the cast throws InvalidCastException.
      /// </summary>
      private static object Wrap(object o) {
         if (o is TSYSHCBatchDetailResult) return o;
         return new TSYSHCBatchDetailResult((PaymentGateway.BatchDetailResultCore)o);
      }

      /// <summary>
      /// Takes a core unchanged or pulls the core out of a wrapper; other types fail the cast.
      /// </summary>
      private static object Unwrap(object o) {
         if (o is PaymentGateway.BatchDetailResultCore) return o;
         return ((TSYSHCBatchDetailResult)o).Unwrap();
      }

      private object WrapHelper(object o)
      {
         return o == null ? null : Wrap(o);
      }

      private object UnwrapHelper(object o)
      {
         return o == null ? null : Unwrap(o);
      }


      public int Count
      {
         get { return m_List.Count; }
      }

      public bool IsSynchronized
      {
         get { return m_List.IsSynchronized; }
      }

      public object SyncRoot
      {
         get { return m_List.SyncRoot; }
      }


      /// <summary>
      /// Each source item is cloned before it is added, so the lists end up with separate cores. If
      /// this list is read-only and the source is not empty, the first Add throws.
      /// </summary>
      public void AddRange(TSYSHCBatchDetailResultList coll) 
      {
         foreach(TSYSHCBatchDetailResult item in coll)
         {
            Add((TSYSHCBatchDetailResult)item.Clone());
         }
      }

      public void Clear()
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Clear();
      }

      public bool IsFixedSize
      {
         get { return m_List.IsFixedSize; }
      }

      /// <summary>
      /// Reflects the constructor flag only; the inner list's IsReadOnly is not consulted.
      /// </summary>
      public bool IsReadOnly
      {
         get { return readOnly; }
      }

      public void RemoveAt(int index) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.RemoveAt(index);
      }

      public TSYSHCBatchDetailResult this[int index] {
         get { return (TSYSHCBatchDetailResult)WrapHelper(m_List[index]); }
         set 
         {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List[index] = UnwrapHelper(value);
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      /// <summary>
      /// Builds a fresh ObjectList from cloned cores and keeps the same readOnly flag.
      /// </summary>
      public object Clone() 
      {
         PaymentGateway.ObjectList obj = new PaymentGateway.ObjectList();
         for (int i = 0; i < Count; i++) {
            obj.Add(UnwrapHelper(this[i].Clone()));
         }

         return new TSYSHCBatchDetailResultList(obj, readOnly);
      }
	  
	  /// <summary>
	  /// Set only by the constructor.
	  /// </summary>
	  private bool readOnly = false;
	}

/// <summary>
/// Wraps the inner enumerator's items on demand through the supplied delegate, creating a new
/// wrapper on each read of Current.
/// </summary>
public class TSYSHCBatchDetailResultEnumerator : System.Collections.Generic.IEnumerator<TSYSHCBatchDetailResult>
{
	private PaymentGateway.WrapDelegate Wrap;
	private IEnumerator m_Enumerator = null;
      internal TSYSHCBatchDetailResultEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
         m_Enumerator = enumerator;
         Wrap = wrap;
      }
      protected object WrapHelper(object o)
      {
         return o == null ? null : Wrap(o);
      }

      public TSYSHCBatchDetailResult Current {
         get { return (TSYSHCBatchDetailResult)WrapHelper(m_Enumerator.Current); }
      }

      object IEnumerator.Current {
         get { return WrapHelper(m_Enumerator.Current); }
      }

      public bool MoveNext() {
         return m_Enumerator.MoveNext();
      }
      public void Reset() {
         m_Enumerator.Reset();
      }
      /// <summary>
      /// Clears only the inner enumerator reference.
      /// </summary>
      public void Dispose()
      {
         this.m_Enumerator = null;
      }
   }
}
