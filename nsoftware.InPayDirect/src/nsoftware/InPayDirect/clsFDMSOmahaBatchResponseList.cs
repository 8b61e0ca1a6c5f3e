/*
 * Lets callers use a plain System.Collections.IList of PaymentGateway.BatchTotals objects as a
 * typed list of FDMSOmahaBatchResponse. Writes pass through UnwrapHelper, so the raw BatchTotals
 * is stored. Reads pass through WrapHelper, so each access builds a new wrapper around the stored
 * object. FDMSOmahaBatchResponseEnumerator applies the same static Wrap during enumeration. The
 * backing list is shared with whoever passed it in. The readOnly flag given at construction makes
 * Add, Insert, Remove, Clear, RemoveAt and both indexer setters throw NotSupportedException. Clone
 * and AddRange clone elements rather than adding the originals.
 */
using System;

namespace nsoftware.InPayDirect
{
    /// <summary>
    ///   The collection class for FDMSOmahaBatchResponse.
    /// </summary>
    public sealed class FDMSOmahaBatchResponseList : System.ICloneable, System.Collections.Generic.IList<FDMSOmahaBatchResponse>, System.Collections.IList
    {
        /// <summary>
        /// Elements written through this class are stored as raw BatchTotals objects or null, never
        /// as wrappers.
        /// </summary>
        private System.Collections.IList m_List = null;
        /// <summary>
        /// Set only by the constructor, with no setter. Clone passes it on, so a copy of a
        /// read-only list is read-only too.
        /// </summary>
        private bool readOnly = false;


        /// <summary>
        /// FDMSOmahaBatchResponseCollection helpers.
        /// </summary>
        internal FDMSOmahaBatchResponseList(System.Collections.IList list, bool readOnly)
        {
            // The list is held by reference, not copied. Changes made through the caller's own
            // reference appear here, and readOnly does not block them.
            m_List = list;
            this.readOnly = readOnly;
        }

        public void Add(FDMSOmahaBatchResponse value)
        {
            // The flag is checked before unwrapping, so a read-only list answers
            // NotSupportedException even for a value of the wrong type.
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The wrapper is reduced to its BatchTotals. Reading the element back later yields a
            // new wrapper, not this instance.
            m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(FDMSOmahaBatchResponse value)
        {
            // The match runs on the stored engine objects with m_List's own equality, not on
            // wrapper identity.
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(FDMSOmahaBatchResponse value)
        {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSOmahaBatchResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Insert(index, UnwrapHelper(value));
        }

        public bool Remove(FDMSOmahaBatchResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // Presence is tested before removing because m_List.Remove returns nothing. The method
            // returns true only if the value was there.
            bool ret = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return ret;
        }

        public void CopyTo(FDMSOmahaBatchResponse[] array, int index)
        {
            System.Collections.IEnumerator en = GetEnumerator();
            // Copying stops silently when the array is full. With 3 elements, an array of length 4
            // and index 2, elements 0 and 1 land in slots 2 and 3, and element 2 is dropped
            // without error.
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        public System.Collections.Generic.IEnumerator<FDMSOmahaBatchResponse> GetEnumerator()
        {
            // The enumerator receives the static Wrap, so each element is wrapped only when
            // Current is read.
            return new FDMSOmahaBatchResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSOmahaBatchResponseList.Wrap));
        }

        public int Add(object value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The returned position is whatever m_List.Add reports.
            return m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(object value)
        {
            // A non-null value that is neither a wrapper nor a BatchTotals makes Unwrap throw
            // InvalidCastException. The object overloads of Contains and IndexOf therefore throw
            // rather than return false or -1.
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
            get
            {
                // This gives the same kind of new wrapper the typed indexer returns.
                return WrapHelper(m_List[index]);
            }
            set
            {
                if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

                m_List[index] = UnwrapHelper(value);
            }
        }

        public void Remove(object value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // Unlike the typed Remove, this overload does not report whether anything was removed.
            m_List.Remove(UnwrapHelper(value));
        }

        public void CopyTo(System.Array array, int index)
        {
            // Enumerates m_List directly and wraps each element here, with the same stop-when-full
            // rule as the typed CopyTo.
            System.Collections.IEnumerator en = m_List.GetEnumerator();
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        private static object Wrap(object o)
        {
            // An element that is already a wrapper passes through. For any other non-null type,
            // the cast to BatchTotals throws InvalidCastException.
            if (o is FDMSOmahaBatchResponse)
                return o;
            else
                return new FDMSOmahaBatchResponse((PaymentGateway.BatchTotals)o);
        }

        private static object Unwrap(object o)
        {
            // The reverse of Wrap: a BatchTotals passes through, and anything else must be an
            // FDMSOmahaBatchResponse or the cast throws.
            if (o is PaymentGateway.BatchTotals)
                return o;
            else
                return ((FDMSOmahaBatchResponse)o).Unwrap();
        }

        private object WrapHelper(object o)
        {
            // Null maps to null in both directions, so null elements can be stored and read back.
            return o == null ? null : Wrap(o);
        }

        private object UnwrapHelper(object o)
        {
            return o == null ? null : Unwrap(o);
        }

        /// <summary>
        ///   Gets the number of elements actually contained in the FDMSOmahaBatchResponseCollection object.
        /// </summary>
        public int Count { get { return m_List.Count; } }

        /// <summary>
        ///   Gets whether access to the collection is synchronized (threas-safe).
        /// </summary>
        public bool IsSynchronized { get { return m_List.IsSynchronized; } }

        /// <summary>
        ///   Gets an object that can used to synchronized access to the collection.
        /// </summary>
        public object SyncRoot { get { return m_List.SyncRoot; } }

        public void AddRange(FDMSOmahaBatchResponseList coll)
        {
            // Each source element is cloned and the clone is added. On a read-only list the first
            // Add throws, and an empty source adds nothing and raises nothing.
            foreach (FDMSOmahaBatchResponse val in coll)
                Add((FDMSOmahaBatchResponse)val.Clone());
        }

        public void Clear()
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Clear();
        }

        public bool IsFixedSize { get { return m_List.IsFixedSize; } }

        /// <summary>
        /// Reports this wrapper's flag, not m_List's own read-only state.
        /// </summary>
        public bool IsReadOnly { get { return readOnly; } }

        public void RemoveAt(int index)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            m_List.RemoveAt(index);
        }

        public FDMSOmahaBatchResponse this[int index]
        {
            get
            {
                // Every read builds a new wrapper, so two reads of one index give different
                // FDMSOmahaBatchResponse instances over the same stored object.
                return (FDMSOmahaBatchResponse)WrapHelper(m_List[index]);
            }
            set
            {
                if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
                
                m_List[index] = UnwrapHelper(value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic path uses PaymentGateway.WrappingEnumerator with the same Wrap
            // function.
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSOmahaBatchResponseList.Wrap));
        }

        /// <summary>
        /// Return a copy of the FDMSOmahaBatchResponseList collection.
        /// </summary>
        public object Clone()
        {
            // The copy is built in a new PaymentGateway.ObjectList and keeps this list's readOnly
            // flag.
            PaymentGateway.ObjectList nlist = new PaymentGateway.ObjectList();
            for (int i = 0; i < Count; i++)
            {
                // Each element is cloned through its wrapper and unwrapped again for storage. A
                // null element makes this[i].Clone() throw NullReferenceException.
                nlist.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSOmahaBatchResponseList(nlist, readOnly);
        }
    } // FDMSOmahaBatchResponseList


    /// <summary>
    ///   An enumerator for the FDMSOmahaBatchResponseCollection class.
    /// </summary>
    public class FDMSOmahaBatchResponseEnumerator : System.Collections.Generic.IEnumerator<FDMSOmahaBatchResponse>, System.IDisposable, System.Collections.IEnumerator
    {
        /// <summary>
        /// The wrapping function supplied by the list, applied to each raw element as it is read.
        /// </summary>
        private PaymentGateway.WrapDelegate Wrap;
        private System.Collections.IEnumerator m_Enumerator = null;

        internal FDMSOmahaBatchResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
        {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected object WrapHelper(object o)
        {
            // Current calls Wrap again on every read, so repeated reads at one position return
            // distinct wrappers around the same element.
            return o == null ? null : Wrap(o);
        }

        public FDMSOmahaBatchResponse Current { get { return (FDMSOmahaBatchResponse)WrapHelper(m_Enumerator.Current); } }

        object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

        public bool MoveNext()
        {
            return m_Enumerator.MoveNext();
        }

        public void Reset()
        {
            // Resetting is delegated entirely to the list's own enumerator.
            m_Enumerator.Reset();
        }

        public void Dispose()
        {
           // Dropping the inner enumerator makes any later MoveNext, Reset or Current throw
           // NullReferenceException. The list itself is not affected.
           m_Enumerator = null;
        }
    } // FDMSOmahaBatchResponseEnumerator
}
