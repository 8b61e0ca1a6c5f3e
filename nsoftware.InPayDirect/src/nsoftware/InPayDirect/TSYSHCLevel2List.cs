/*
 * Presents an IList of PaymentGateway.Level2Data2 cores as a typed list of TSYSHCLevel2. Stored
 * items are always cores: writes unwrap the value, and reads wrap the stored core in a new
 * TSYSHCLevel2 each time. Null is kept as null in both directions. The readOnly flag is checked at
 * the start of each mutating member, which throws NotSupportedException before the inner list is
 * touched. TSYSHCLevel2Enumerator carries the static Wrap method as a delegate so foreach yields
 * wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace nsoftware.InPayDirect {
public sealed class TSYSHCLevel2List : ICloneable, IList<TSYSHCLevel2>, IList
{
	 private IList m_List = null;

      /// <summary>
      /// Holds the given list by reference, so it stays shared with its creator.
      /// </summary>
      internal TSYSHCLevel2List(IList list, bool readOnly) 
      {
         m_List = list;
         this.readOnly = readOnly;
      }

      public void Add(TSYSHCLevel2 value)
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Add(UnwrapHelper(value));
      }

      /// <summary>
      /// Compares stored cores rather than wrapper objects, so a wrapper read from this list is
      /// found even though reads create new wrappers.
      /// </summary>
      public bool Contains(TSYSHCLevel2 value)
      {
         return m_List.Contains(UnwrapHelper(value));
      }

      public int IndexOf(TSYSHCLevel2 value) 
      {
         return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(int index, TSYSHCLevel2 value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Insert(index, UnwrapHelper(value));
      }

      /// <summary>
      /// Captures presence before removing, since IList.Remove returns void.
      /// </summary>
      public bool Remove(TSYSHCLevel2 value) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         bool res = m_List.Contains(UnwrapHelper(value));
         m_List.Remove(UnwrapHelper(value));
         return res;
      }

      /// <summary>
      /// Copies until the source ends or the array is full, without throwing. For example, four
      /// items at index 1 of a 3-slot array fill slots 1 and 2 only.
      /// </summary>
      public void CopyTo(TSYSHCLevel2[] array, int index)
      {
         IEnumerator enumerator = GetEnumerator();
         while (enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
      }

      public IEnumerator<TSYSHCLevel2> GetEnumerator()
      {
         return new TSYSHCLevel2Enumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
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
      /// The object-typed indexer applies the same wrap-on-read and unwrap-on-write as the typed
      /// one.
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
      /// Leaves a TSYSHCLevel2 unchanged; any other value is cast to Level2Data2 and fails with
      /// InvalidCastException if it is not one.
      /// </summary>
      private static object Wrap(object o) {
         if (o is TSYSHCLevel2) return o;
         return new TSYSHCLevel2((PaymentGateway.Level2Data2)o);
      }

      /// <summary>
      /// Takes a Level2Data2 as is or extracts it from a wrapper; other types fail the cast.
      /// </summary>
      private static object Unwrap(object o) {
         if (o is PaymentGateway.Level2Data2) return o;
         return ((TSYSHCLevel2)o).Unwrap();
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
      /// Adds a clone of each source item so the lists hold separate cores. A read-only target
      /// throws on the first item unless the source is empty.
      /// </summary>
      public void AddRange(TSYSHCLevel2List coll) 
      {
         foreach(TSYSHCLevel2 item in coll)
         {
            Add((TSYSHCLevel2)item.Clone());
         }
      }

      public void Clear()
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.Clear();
      }

      /// <summary>
      /// Forwarded from the inner list, while IsReadOnly comes from this wrapper's own flag.
      /// </summary>
      public bool IsFixedSize
      {
         get { return m_List.IsFixedSize; }
      }

      public bool IsReadOnly
      {
         get { return readOnly; }
      }

      public void RemoveAt(int index) 
      {
         if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
         m_List.RemoveAt(index);
      }

      public TSYSHCLevel2 this[int index] {
         get { return (TSYSHCLevel2)WrapHelper(m_List[index]); }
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
      /// Builds a new ObjectList of cloned cores and keeps the readOnly setting.
      /// </summary>
      public object Clone() 
      {
         PaymentGateway.ObjectList obj = new PaymentGateway.ObjectList();
         for (int i = 0; i < Count; i++) {
            obj.Add(UnwrapHelper(this[i].Clone()));
         }

         return new TSYSHCLevel2List(obj, readOnly);
      }
	  
	  /// <summary>
	  /// Set only by the constructor.
	  /// </summary>
	  private bool readOnly = false;
	}

/// <summary>
/// Adapts the inner enumerator by wrapping Current through the delegate each time it is read;
/// MoveNext and Reset are forwarded unchanged.
/// </summary>
public class TSYSHCLevel2Enumerator : System.Collections.Generic.IEnumerator<TSYSHCLevel2>
{
	private PaymentGateway.WrapDelegate Wrap;
	private IEnumerator m_Enumerator = null;
      internal TSYSHCLevel2Enumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
         m_Enumerator = enumerator;
         Wrap = wrap;
      }
      protected object WrapHelper(object o)
      {
         return o == null ? null : Wrap(o);
      }

      public TSYSHCLevel2 Current {
         get { return (TSYSHCLevel2)WrapHelper(m_Enumerator.Current); }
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
      /// Releases only the reference to the inner enumerator.
      /// </summary>
      public void Dispose()
      {
         this.m_Enumerator = null;
      }
   }
}
