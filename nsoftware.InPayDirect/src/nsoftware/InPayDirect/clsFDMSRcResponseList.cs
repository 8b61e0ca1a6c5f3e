/*
 * Wraps a plain System.Collections.IList of PaymentGateway.EmvTagSet objects as a typed list of
 * FDMSRcResponse. UnwrapHelper strips wrappers to their EmvTagSet before anything is stored.
 * WrapHelper puts a new FDMSRcResponse around a stored object each time one is read, and
 * FDMSRcResponseEnumerator does the same during enumeration. The backing list is held by reference
 * from construction on. A readOnly flag set then makes Add, Insert, Remove, Clear, RemoveAt and
 * the indexer setters throw NotSupportedException. Clone and AddRange add clones instead of the
 * original elements.
 */
using System;

namespace nsoftware.InPayDirect
{
    /// <summary>
    ///   The collection class for FDMSRcResponse.
    /// </summary>
    public sealed class FDMSRcResponseList : System.ICloneable, System.Collections.Generic.IList<FDMSRcResponse>, System.Collections.IList
    {
        /// <summary>
        /// Through this class, only raw EmvTagSet objects or nulls are written into this list.
        /// </summary>
        private System.Collections.IList m_List = null;
        /// <summary>
        /// Given once by the constructor and carried into clones; no member changes it afterwards.
        /// </summary>
        private bool readOnly = false;


        /// <summary>
        /// FDMSRcResponseCollection helpers.
        /// </summary>
        internal FDMSRcResponseList(System.Collections.IList list, bool readOnly)
        {
            // The list is shared with the caller, so direct changes through that reference appear
            // here and bypass readOnly.
            m_List = list;
            this.readOnly = readOnly;
        }

        public void Add(FDMSRcResponse value)
        {
            // The read-only test precedes unwrapping, so it wins over a bad value type.
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The stored element is the EmvTagSet. Reading it back produces a new FDMSRcResponse,
            // not the one added.
            m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(FDMSRcResponse value)
        {
            // Lookups compare the stored engine objects with m_List's equality, independent of
            // wrapper identity.
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(FDMSRcResponse value)
        {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSRcResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Insert(index, UnwrapHelper(value));
        }

        public bool Remove(FDMSRcResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The return value comes from Contains before removal, since m_List.Remove itself
            // reports nothing.
            bool ret = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return ret;
        }

        public void CopyTo(FDMSRcResponse[] array, int index)
        {
            System.Collections.IEnumerator en = GetEnumerator();
            // Copying ends quietly once the array is full. With 4 elements, array length 2 and
            // index 0, only elements 0 and 1 are copied.
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        public System.Collections.Generic.IEnumerator<FDMSRcResponse> GetEnumerator()
        {
            // The enumerator wraps each element through the static Wrap on every Current read.
            return new FDMSRcResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSRcResponseList.Wrap));
        }

        public int Add(object value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The index returned is the one m_List.Add gives back.
            return m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(object value)
        {
            // A non-null value that is neither an FDMSRcResponse nor an EmvTagSet throws
            // InvalidCastException from Unwrap.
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
                // Like the typed indexer, this returns a new wrapper on each read.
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

            // No result is returned, so callers cannot tell whether anything was removed.
            m_List.Remove(UnwrapHelper(value));
        }

        public void CopyTo(System.Array array, int index)
        {
            // Walks m_List directly and wraps each element, stopping when the array is full, as
            // the typed CopyTo does.
            System.Collections.IEnumerator en = m_List.GetEnumerator();
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        private static object Wrap(object o)
        {
            // Wrappers pass through unchanged. Any other non-null type must cast to EmvTagSet or
            // an InvalidCastException is thrown.
            if (o is FDMSRcResponse)
                return o;
            else
                return new FDMSRcResponse((PaymentGateway.EmvTagSet)o);
        }

        private static object Unwrap(object o)
        {
            // The reverse step: an EmvTagSet passes through, and anything else is cast to
            // FDMSRcResponse and unwrapped.
            if (o is PaymentGateway.EmvTagSet)
                return o;
            else
                return ((FDMSRcResponse)o).Unwrap();
        }

        private object WrapHelper(object o)
        {
            // Null bypasses Wrap and Unwrap, so null entries survive a round trip.
            return o == null ? null : Wrap(o);
        }

        private object UnwrapHelper(object o)
        {
            return o == null ? null : Unwrap(o);
        }

        /// <summary>
        ///   Gets the number of elements actually contained in the FDMSRcResponseCollection object.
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

        public void AddRange(FDMSRcResponseList coll)
        {
            // Each element of the source is cloned before it is added. On a read-only list the
            // first Add throws, and an empty source adds nothing without throwing.
            foreach (FDMSRcResponse val in coll)
                Add((FDMSRcResponse)val.Clone());
        }

        public void Clear()
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Clear();
        }

        public bool IsFixedSize { get { return m_List.IsFixedSize; } }

        /// <summary>
        /// Reflects the constructor's flag, not the read-only state of m_List.
        /// </summary>
        public bool IsReadOnly { get { return readOnly; } }

        public void RemoveAt(int index)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            m_List.RemoveAt(index);
        }

        public FDMSRcResponse this[int index]
        {
            get
            {
                // Two reads of one index give two distinct FDMSRcResponse instances over the same
                // EmvTagSet.
                return (FDMSRcResponse)WrapHelper(m_List[index]);
            }
            set
            {
                if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
                
                m_List[index] = UnwrapHelper(value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator is a PaymentGateway.WrappingEnumerator using the same
            // Wrap.
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSRcResponseList.Wrap));
        }

        /// <summary>
        /// Return a copy of the FDMSRcResponseList collection.
        /// </summary>
        public object Clone()
        {
            // The copy is backed by a new PaymentGateway.ObjectList and inherits readOnly.
            PaymentGateway.ObjectList nlist = new PaymentGateway.ObjectList();
            for (int i = 0; i < Count; i++)
            {
                // Each element is cloned via its wrapper, which uses Duplicate(), and stored
                // unwrapped. A null entry makes this[i].Clone() throw NullReferenceException.
                nlist.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSRcResponseList(nlist, readOnly);
        }
    } // FDMSRcResponseList


    /// <summary>
    ///   An enumerator for the FDMSRcResponseCollection class.
    /// </summary>
    public class FDMSRcResponseEnumerator : System.Collections.Generic.IEnumerator<FDMSRcResponse>, System.IDisposable, System.Collections.IEnumerator
    {
        /// <summary>
        /// Supplied by the list and applied to each raw element as it is read.
        /// </summary>
        private PaymentGateway.WrapDelegate Wrap;
        private System.Collections.IEnumerator m_Enumerator = null;

        internal FDMSRcResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
        {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected object WrapHelper(object o)
        {
            // Wrap runs on every Current read, so reading Current twice gives two wrappers over
            // one element.
            return o == null ? null : Wrap(o);
        }

        public FDMSRcResponse Current { get { return (FDMSRcResponse)WrapHelper(m_Enumerator.Current); } }

        object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

        public bool MoveNext()
        {
            return m_Enumerator.MoveNext();
        }

        public void Reset()
        {
            // The reset is passed straight to the list's own enumerator.
            m_Enumerator.Reset();
        }

        public void Dispose()
        {
           // With the inner enumerator gone, later MoveNext, Reset or Current calls throw
           // NullReferenceException. The list is unaffected.
           m_Enumerator = null;
        }
    } // FDMSRcResponseEnumerator
}
