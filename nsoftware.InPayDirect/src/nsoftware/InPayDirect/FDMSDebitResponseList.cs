/*
 * Adapts an untyped IList of PaymentGateway.TransactionBase3 objects into a typed, optionally
 * read-only list of FDMSDebitResponse. Values are converted on the way in by Unwrap and on the way
 * out by Wrap, so the inner list only ever receives inner objects, nulls, or whatever the caller
 * placed there directly. The inner list is shared by reference with the code that built this
 * wrapper. The typed and the non-generic enumerators both call the static Wrap for each element
 * they return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace nsoftware.InPayDirect {
    public sealed class FDMSDebitResponseList : ICloneable, IList<FDMSDebitResponse>, IList {
        private IList m_List = null;
        private Boolean readOnly = false;

        /// <summary>
        /// Stores the list reference as given. The readOnly flag never changes afterward; each
        /// mutating member tests it and throws NotSupportedException.
        /// </summary>
        internal FDMSDebitResponseList(IList list, Boolean readOnly) {
            m_List = list;
            this.readOnly = readOnly;
        }

        #region IList<FDMSDebitResponse> Members

        public void Add(FDMSDebitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Add(UnwrapHelper(value));
        }

        /// <summary>
        /// Compares the unwrapped TransactionBase3 against the inner list's contents, so a match
        /// depends on how those objects compare, not on the identity of the wrapper.
        /// </summary>
        public bool Contains(FDMSDebitResponse value) {
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(FDMSDebitResponse value) {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSDebitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Insert(index, UnwrapHelper(value));
        }

        /// <summary>
        /// The inner IList.Remove gives no result, so presence is tested first. For [x, y],
        /// removing y returns true and leaves [x]; removing z returns false and changes nothing.
        /// </summary>
        public bool Remove(FDMSDebitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            Boolean flag = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return flag;
        }

        /// <summary>
        /// The loop ends at whichever runs out first, the list or the array, and excess items are
        /// skipped without an exception. With 4 items, length 4 and index 2, items 0 and 1 go to
        /// slots 2 and 3.
        /// </summary>
        public void CopyTo(FDMSDebitResponse[] array, Int32 index) {
            IEnumerator enumerator = this.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        public IEnumerator<FDMSDebitResponse> GetEnumerator() {
            return new FDMSDebitResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
        }

        #endregion

        #region IList Members

        public int Add(object value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            return m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(object value) {
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(object value) {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, object value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Insert(index, UnwrapHelper(value));
        }

        object IList.this[int index] {
            get { return WrapHelper(m_List[index]); }
            set {
                if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
                m_List[index] = UnwrapHelper(value);
            }
        }

        public void Remove(object value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Remove(UnwrapHelper(value));
        }

        /// <summary>
        /// Walks the inner list directly and wraps each raw element, unlike the typed overload,
        /// which enumerates already-wrapped values.
        /// </summary>
        public void CopyTo(Array array, Int32 index) {
            IEnumerator enumerator = m_List.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        /// <summary>
        /// Wrappers pass through; any other non-null element is cast to TransactionBase3, and that
        /// cast throws InvalidCastException for other types. A new FDMSDebitResponse is made on
        /// every read, but it shares the inner object, so disposing it affects the list's element.
        /// </summary>
        private static Object Wrap(Object o) {
            if (o is FDMSDebitResponse) return o;
            else return new FDMSDebitResponse((PaymentGateway.TransactionBase3)o);
        }

        /// <summary>
        /// Inner objects pass through; any other value is cast to FDMSDebitResponse, and that cast
        /// throws InvalidCastException for other types.
        /// </summary>
        private static Object Unwrap(Object o) {
            if (o is PaymentGateway.TransactionBase3) return o;
            else return ((FDMSDebitResponse)o).Unwrap();
        }

        private Object WrapHelper(Object o) {
            return o == null ? null : Wrap(o);
        }

        private Object UnwrapHelper(Object o) {
            return o == null ? null : Unwrap(o);
        }

        public Int32 Count {
            get { return m_List.Count; }
        }

        public Boolean IsSynchronized {
            get { return m_List.IsSynchronized; }
        }

        public Object SyncRoot {
            get { return m_List.SyncRoot; }
        }
        
        /// <summary>
        /// Adds a clone of every item through Add, so the readOnly check applies and the two lists
        /// do not share inner objects.
        /// </summary>
        public void AddRange(FDMSDebitResponseList coll) {
            foreach (FDMSDebitResponse inst in coll) {
                this.Add((FDMSDebitResponse)inst.Clone());
            }
        }
        
        public void Clear() {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            this.m_List.Clear();
        }

        #region ICollection<FDMSDebitResponse> Members


        public Boolean IsFixedSize {
            get { return m_List.IsFixedSize; }
        }

        /// <summary>
        /// Reports this wrapper's flag, not the inner list's own IsReadOnly.
        /// </summary>
        public Boolean IsReadOnly {
            get { return readOnly; }
        }

        public void RemoveAt(Int32 index) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.RemoveAt(index);
        }
        
        public FDMSDebitResponse this[Int32 index] {
            get { return (FDMSDebitResponse)WrapHelper(m_List[index]); }
            set {
                if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
                m_List[index] = UnwrapHelper(value);
            }
        }

        #endregion

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Builds a new PaymentGateway.ObjectList from clones of each element, unwrapped back to
        /// TransactionBase3, and gives the copy the same readOnly setting.
        /// </summary>
        public Object Clone() {
            PaymentGateway.ObjectList nl = new PaymentGateway.ObjectList();
            for (Int32 i = 0; i < Count; i++) {
                nl.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSDebitResponseList(nl, readOnly);
        }

        #endregion
    }


    /// <summary>
    /// Turns an untyped enumerator into IEnumerator&lt;FDMSDebitResponse&gt; by passing each
    /// element through the Wrap delegate the list supplies.
    /// </summary>
    public class FDMSDebitResponseEnumerator : IEnumerator<FDMSDebitResponse> {
        private PaymentGateway.WrapDelegate Wrap;

        private IEnumerator m_Enumerator = null;

        internal FDMSDebitResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected Object WrapHelper(Object o) {
            return o == null ? null : Wrap(o);
        }

        /// <summary>
        /// Wrapping runs on every read of Current, so two reads at one position return two wrapper
        /// objects.
        /// </summary>
        public FDMSDebitResponse Current {
            get { return (FDMSDebitResponse)WrapHelper(m_Enumerator.Current); }
        }

        Object IEnumerator.Current {
            get { return WrapHelper(m_Enumerator.Current); }
        }

        public Boolean MoveNext() {
            return m_Enumerator.MoveNext();
        }

        public void Reset() {
            m_Enumerator.Reset();
        }

        /// <summary>
        /// Only clears the field; the inner enumerator is not disposed, and this object cannot be
        /// used afterward.
        /// </summary>
        public void Dispose() {
            m_Enumerator = null;
        }
    }

}
