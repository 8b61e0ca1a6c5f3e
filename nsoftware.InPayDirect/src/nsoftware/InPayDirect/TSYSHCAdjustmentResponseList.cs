/*
 * Presents an IList of PaymentGateway.ExtendedDataBlock cores as a list of
 * TSYSHCAdjustmentResponse objects. Values going in pass through UnwrapHelper, so only cores are
 * stored. Values coming out pass through WrapHelper, which builds a new wrapper around the stored
 * core on every read; null passes through both unchanged. The enumerator class below applies the
 * same Wrap delegate while stepping through the inner enumerator. Each mutating member checks
 * readOnly first and throws NotSupportedException before touching the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace nsoftware.InPayDirect {
public sealed class TSYSHCAdjustmentResponseList : ICloneable, IList<TSYSHCAdjustmentResponse>, IList
{
	 private IList m_List = null;

      /// <summary>
      /// The list is kept by reference, so changes made here appear to every other holder of it,
      /// and the reverse.
      /// </summary>
      internal TSYSHCAdjustmentResponseList(IList list, bool readOnly) 
      {
         m_List = list;
         this.readOnly = readOnly;
      }

      public void Add(TSYSHCAdjustmentResponse value)
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Add(UnwrapHelper(value));
      }

      /// <summary>
      /// Lookups compare against the stored cores, not wrapper instances. A wrapper read earlier is
      /// therefore still found, even though each read creates a new wrapper.
      /// </summary>
      public bool Contains(TSYSHCAdjustmentResponse value)
      {
         return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(TSYSHCAdjustmentResponse value) 
      {
         return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, TSYSHCAdjustmentResponse value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Insert(index, UnwrapHelper(value));
      }

      /// <summary>
      /// Returns whether the core was present before removal, because IList.Remove itself returns
      /// nothing.
      /// </summary>
      public bool Remove(TSYSHCAdjustmentResponse value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         bool res = m_List.Contains(UnwrapHelper(value));
         m_List.Remove(UnwrapHelper(value));
         return res;
      }

      /// <summary>
      /// Copies from index onward and stops quietly once the array is full. For example, three
      /// items copied into a two-slot array at index 0 fill both slots and skip the third. The
      /// items come already wrapped, and Wrap returns an existing wrapper as is.
      /// </summary>
      public void CopyTo(TSYSHCAdjustmentResponse[] array, int index)
      {
         IEnumerator enumerator = GetEnumerator();
         while (enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<TSYSHCAdjustmentResponse> GetEnumerator()
      {
         return new TSYSHCAdjustmentResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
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
      /// Returns an existing wrapper untouched; anything else is cast to the core type, and a wrong
      /// type raises InvalidCastException.
      /// </summary>
      private static object Wrap(object o) {
         if (o is TSYSHCAdjustmentResponse) return o;
         return new TSYSHCAdjustmentResponse((PaymentGateway.ExtendedDataBlock)o);
      }

      /// <summary>
      /// Accepts either a bare core or a wrapper; any other type fails the cast.
      /// </summary>
      private static object Unwrap(object o) {
         if (o is PaymentGateway.ExtendedDataBlock) return o;
         return ((TSYSHCAdjustmentResponse)o).Unwrap();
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
      /// Adds clones so the two lists do not share cores. On a read-only list the first Add throws,
      /// while an empty source adds nothing and does not throw.
      /// </summary>
      public void AddRange(TSYSHCAdjustmentResponseList coll) 
      {
         foreach(TSYSHCAdjustmentResponse item in coll)
         {
            Add((TSYSHCAdjustmentResponse)item.Clone());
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
      /// Reports the flag given at construction, not the inner list's own read-only state.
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

      public TSYSHCAdjustmentResponse this[int index] {
         get { return (TSYSHCAdjustmentResponse)WrapHelper(m_List[index]); }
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
      /// Fills a new ObjectList with cloned cores and carries readOnly over, so a clone of a
      /// read-only list is read-only too.
      /// </summary>
      public object Clone() 
      {
         PaymentGateway.ObjectList obj = new PaymentGateway.ObjectList();
         for (int i = 0; i < Count; i++) {
            obj.Add(UnwrapHelper(this[i].Clone()));
         }

         return new TSYSHCAdjustmentResponseList(obj, readOnly);
      }
	  
	  /// <summary>
	  /// Set only by the constructor.
	  /// </summary>
	  private bool readOnly = false;
	}

/// <summary>
/// Each read of Current creates a new wrapper through the delegate. MoveNext and Reset are
/// forwarded straight to the inner enumerator.
/// </summary>
public class TSYSHCAdjustmentResponseEnumerator : System.Collections.Generic.IEnumerator<TSYSHCAdjustmentResponse>
{
	private PaymentGateway.WrapDelegate Wrap;
	private IEnumerator m_Enumerator = null;
      internal TSYSHCAdjustmentResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
         m_Enumerator = enumerator;
         Wrap = wrap;
      }
      protected object WrapHelper(object o)
      {
         return o == null ? null : Wrap(o);
      }

      public TSYSHCAdjustmentResponse Current {
         get { return (TSYSHCAdjustmentResponse)WrapHelper(m_Enumerator.Current); }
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
      /// Only drops the reference to the inner enumerator.
      /// </summary>
      public void Dispose()
      {
         this.m_Enumerator = null;
      }
   }
}
