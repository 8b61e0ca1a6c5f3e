/*
 * Adapts a plain System.Collections.IList of PaymentGateway.TransactionData2 objects into a typed
 * list of FDMSOmahaResponse. Values written in are unwrapped to their TransactionData2 before
 * storage. Values read out are wrapped in a new FDMSOmahaResponse on each access, both in the
 * indexers and in FDMSOmahaResponseEnumerator. The backing list is shared, not copied, with the
 * code that constructs this class. A readOnly flag fixed at that point makes Add, Insert, Remove,
 * Clear, RemoveAt and the indexer setters throw NotSupportedException. Clone and AddRange work on
 * cloned elements.
 */
using System;

namespace nsoftware.InPayDirect
{
    /// <summary>
    ///   The collection class for FDMSOmahaResponse.
    /// </summary>
    public sealed class FDMSOmahaResponseList : System.ICloneable, System.Collections.Generic.IList<FDMSOmahaResponse>, System.Collections.IList
    {
        /// <summary>
        /// Elements stored through this class are raw TransactionData2 objects or null.
        /// </summary>
        private System.Collections.IList m_List = null;
        /// <summary>
        /// Fixed by the constructor and copied into clones; nothing here changes it later.
        /// </summary>
        private bool readOnly = false;


        /// <summary>
        /// FDMSOmahaResponseCollection helpers.
        /// </summary>
        internal FDMSOmahaResponseList(System.Collections.IList list, bool readOnly)
        {
            // Only the reference is kept. Whoever built this list can still change it directly,
            // whatever readOnly says.
            m_List = list;
            this.readOnly = readOnly;
        }

        public void Add(FDMSOmahaResponse value)
        {
            // The read-only check runs first, so a read-only list throws NotSupportedException
            // before looking at the value.
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // The wrapper's engine object is stored. A later read returns a new wrapper around it,
            // not the instance passed in.
            m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(FDMSOmahaResponse value)
        {
            // Lookup compares stored engine objects with m_List's equality, so it does not depend
            // on which wrapper instance is passed.
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(FDMSOmahaResponse value)
        {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSOmahaResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Insert(index, UnwrapHelper(value));
        }

        public bool Remove(FDMSOmahaResponse value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // Checking Contains first supplies the return value that m_List.Remove does not give.
            // The result is false when the value was absent.
            bool ret = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return ret;
        }

        public void CopyTo(FDMSOmahaResponse[] array, int index)
        {
            System.Collections.IEnumerator en = GetEnumerator();
            // The loop stops as soon as the array is full, with no error. For 5 elements, array
            // length 3 and index 1, elements 0 and 1 go to slots 1 and 2, and the other three are
            // skipped.
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        public System.Collections.Generic.IEnumerator<FDMSOmahaResponse> GetEnumerator()
        {
            // The static Wrap is handed to the enumerator, which wraps each element when Current
            // is read.
            return new FDMSOmahaResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSOmahaResponseList.Wrap));
        }

        public int Add(object value)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            // Passes back the index m_List.Add returns.
            return m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(object value)
        {
            // Any non-null value other than a wrapper or a TransactionData2 makes Unwrap throw
            // InvalidCastException instead of this returning false.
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
                // This returns a new wrapper, just as the typed indexer does.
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

            // This overload gives no indication of whether the value was found.
            m_List.Remove(UnwrapHelper(value));
        }

        public void CopyTo(System.Array array, int index)
        {
            // Uses m_List's enumerator and wraps here, following the same stop-when-full rule as
            // the typed CopyTo.
            System.Collections.IEnumerator en = m_List.GetEnumerator();
            while (en.MoveNext() && (index < array.Length))
                array.SetValue(WrapHelper(en.Current), index++);
        }

        private static object Wrap(object o)
        {
            // A stored wrapper is returned as is. Any other non-null type must cast to
            // TransactionData2 or an InvalidCastException follows.
            if (o is FDMSOmahaResponse)
                return o;
            else
                return new FDMSOmahaResponse((PaymentGateway.TransactionData2)o);
        }

        private static object Unwrap(object o)
        {
            // A raw TransactionData2 passes through, and anything else is cast to
            // FDMSOmahaResponse and reduced with Unwrap.
            if (o is PaymentGateway.TransactionData2)
                return o;
            else
                return ((FDMSOmahaResponse)o).Unwrap();
        }

        private object WrapHelper(object o)
        {
            // Nulls skip Wrap and Unwrap, so a null element reads back as null.
            return o == null ? null : Wrap(o);
        }

        private object UnwrapHelper(object o)
        {
            return o == null ? null : Unwrap(o);
        }

        /// <summary>
        ///   Gets the number of elements actually contained in the FDMSOmahaResponseCollection object.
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

        public void AddRange(FDMSOmahaResponseList coll)
        {
            // Adds a clone of each source element. A read-only target throws on the first Add,
            // while an empty source leaves the target unchanged without error.
            foreach (FDMSOmahaResponse val in coll)
                Add((FDMSOmahaResponse)val.Clone());
        }

        public void Clear()
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            
            m_List.Clear();
        }

        public bool IsFixedSize { get { return m_List.IsFixedSize; } }

        /// <summary>
        /// This is the flag passed to the constructor, not m_List's own read-only state.
        /// </summary>
        public bool IsReadOnly { get { return readOnly; } }

        public void RemoveAt(int index)
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");

            m_List.RemoveAt(index);
        }

        public FDMSOmahaResponse this[int index]
        {
            get
            {
                // Each read wraps the stored object anew, so repeated reads return distinct
                // FDMSOmahaResponse instances sharing one TransactionData2.
                return (FDMSOmahaResponse)WrapHelper(m_List[index]);
            }
            set
            {
                if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
                
                m_List[index] = UnwrapHelper(value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration goes through PaymentGateway.WrappingEnumerator with the same
            // Wrap.
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(FDMSOmahaResponseList.Wrap));
        }

        /// <summary>
        /// Return a copy of the FDMSOmahaResponseList collection.
        /// </summary>
        public object Clone()
        {
            // A new PaymentGateway.ObjectList backs the copy, and the readOnly flag is carried
            // over.
            PaymentGateway.ObjectList nlist = new PaymentGateway.ObjectList();
            for (int i = 0; i < Count; i++)
            {
                // Clones each element through its wrapper's Clone, which uses Copy(), then unwraps
                // it for storage. A null element throws NullReferenceException here.
                nlist.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSOmahaResponseList(nlist, readOnly);
        }
    } // FDMSOmahaResponseList


    /// <summary>
    ///   An enumerator for the FDMSOmahaResponseCollection class.
    /// </summary>
    public class FDMSOmahaResponseEnumerator : System.Collections.Generic.IEnumerator<FDMSOmahaResponse>, System.IDisposable, System.Collections.IEnumerator
    {
        /// <summary>
        /// The list's Wrap function, used to turn raw elements into wrappers as they are read.
        /// </summary>
        private PaymentGateway.WrapDelegate Wrap;
        private System.Collections.IEnumerator m_Enumerator = null;

        internal FDMSOmahaResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap)
        {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected object WrapHelper(object o)
        {
            // Every Current read calls Wrap, so one position read twice yields two different
            // wrappers.
            return o == null ? null : Wrap(o);
        }

        public FDMSOmahaResponse Current { get { return (FDMSOmahaResponse)WrapHelper(m_Enumerator.Current); } }

        object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

        public bool MoveNext()
        {
            return m_Enumerator.MoveNext();
        }

        public void Reset()
        {
            // Relies on the list's own enumerator to reset.
            m_Enumerator.Reset();
        }

        public void Dispose()
        {
           // After the inner enumerator is cleared, MoveNext, Reset and Current throw
           // NullReferenceException. The underlying list is left as it was.
           m_Enumerator = null;
        }
    } // FDMSOmahaResponseEnumerator
}
