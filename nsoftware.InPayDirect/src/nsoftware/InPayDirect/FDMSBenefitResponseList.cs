/*
 * Presents an untyped IList of PaymentGateway.BalanceAmounts objects as a typed, optionally
 * read-only list of FDMSBenefitResponse. Reads pass through Wrap, which builds an
 * FDMSBenefitResponse around each stored element. Writes pass through Unwrap, which turns a
 * wrapper back into its inner object before it reaches the inner list. The inner list is held by
 * reference, so changes made here appear in the list given to the constructor, and changes made
 * there appear here. Enumeration goes through FDMSBenefitResponseEnumerator or
 * PaymentGateway.WrappingEnumerator, and both call the same static Wrap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace nsoftware.InPayDirect {
    public sealed class FDMSBenefitResponseList : ICloneable, IList<FDMSBenefitResponse>, IList {
        private IList m_List = null;
        private Boolean readOnly = false;

        /// <summary>
        /// The list is stored, not copied. readOnly is fixed for the life of the instance: every
        /// mutating member checks it and throws NotSupportedException, while searches, indexer
        /// reads, CopyTo and enumeration stay available.
        /// </summary>
        internal FDMSBenefitResponseList(IList list, Boolean readOnly) {
            m_List = list;
            this.readOnly = readOnly;
        }

        #region IList<FDMSBenefitResponse> Members

        public void Add(FDMSBenefitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Add(UnwrapHelper(value));
        }

        /// <summary>
        /// The search runs on the unwrapped inner object, so the result depends on how the inner
        /// list matches BalanceAmounts values, not on which wrapper instance is passed; a null
        /// argument searches for null.
        /// </summary>
        public bool Contains(FDMSBenefitResponse value) {
            return m_List.Contains(UnwrapHelper(value));
        }

        public int IndexOf(FDMSBenefitResponse value) {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSBenefitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Insert(index, UnwrapHelper(value));
        }

        /// <summary>
        /// Contains runs first because the inner IList.Remove returns nothing, and the flag tells
        /// whether the value was there before removal. For [a, b], removing c returns false and
        /// leaves the list unchanged.
        /// </summary>
        public bool Remove(FDMSBenefitResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            Boolean flag = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return flag;
        }

        /// <summary>
        /// Copying stops when either the list or the array runs out, without throwing. With 5
        /// items, an array of length 3 and index 1, items 0 and 1 land in slots 1 and 2. The typed
        /// enumerator already yields wrappers, which Wrap returns unchanged.
        /// </summary>
        public void CopyTo(FDMSBenefitResponse[] array, Int32 index) {
            IEnumerator enumerator = this.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        public IEnumerator<FDMSBenefitResponse> GetEnumerator() {
            return new FDMSBenefitResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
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

        public void CopyTo(Array array, Int32 index) {
            IEnumerator enumerator = m_List.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        /// <summary>
        /// An element that is already a wrapper is returned as is; any other element is cast to
        /// BalanceAmounts, and that cast throws InvalidCastException for other types. Each call
        /// builds a new wrapper, so two reads of one index give two distinct objects over the same
        /// inner element.
        /// </summary>
        private static Object Wrap(Object o) {
            if (o is FDMSBenefitResponse) return o;
            else return new FDMSBenefitResponse((PaymentGateway.BalanceAmounts)o);
        }

        private static Object Unwrap(Object o) {
            if (o is PaymentGateway.BalanceAmounts) return o;
            else return ((FDMSBenefitResponse)o).Unwrap();
        }

        /// <summary>
        /// Null slots read back as null instead of reaching Wrap.
        /// </summary>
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
        /// Each item is cloned before Add, so this list does not receive coll's inner objects. Add
        /// checks readOnly per item, so a read-only target throws on the first item, while an empty
        /// coll adds nothing and does not throw.
        /// </summary>
        public void AddRange(FDMSBenefitResponseList coll) {
            foreach (FDMSBenefitResponse inst in coll) {
                this.Add((FDMSBenefitResponse)inst.Clone());
            }
        }
        
        public void Clear() {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            this.m_List.Clear();
        }

        #region ICollection<FDMSBenefitResponse> Members


        public Boolean IsFixedSize {
            get { return m_List.IsFixedSize; }
        }

        public Boolean IsReadOnly {
            get { return readOnly; }
        }

        public void RemoveAt(Int32 index) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.RemoveAt(index);
        }
        
        public FDMSBenefitResponse this[Int32 index] {
            get { return (FDMSBenefitResponse)WrapHelper(m_List[index]); }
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
        /// Clones each element's wrapper and stores the unwrapped result in a new
        /// PaymentGateway.ObjectList, whatever type the original inner list was. The copy keeps the
        /// read-only flag.
        /// </summary>
        public Object Clone() {
            PaymentGateway.ObjectList nl = new PaymentGateway.ObjectList();
            for (Int32 i = 0; i < Count; i++) {
                nl.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSBenefitResponseList(nl, readOnly);
        }

        #endregion
    }


    public class FDMSBenefitResponseEnumerator : IEnumerator<FDMSBenefitResponse> {
        private PaymentGateway.WrapDelegate Wrap;

        private IEnumerator m_Enumerator = null;

        internal FDMSBenefitResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected Object WrapHelper(Object o) {
            return o == null ? null : Wrap(o);
        }

        public FDMSBenefitResponse Current {
            get { return (FDMSBenefitResponse)WrapHelper(m_Enumerator.Current); }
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
        /// Drops the reference to the inner enumerator without disposing it; any later MoveNext,
        /// Reset or Current dereferences null.
        /// </summary>
        public void Dispose() {
            m_Enumerator = null;
        }
    }

}
