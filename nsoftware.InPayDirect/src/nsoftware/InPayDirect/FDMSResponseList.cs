/*
 * Gives a typed, optionally read-only FDMSResponse view over an untyped IList whose elements are
 * PaymentGateway.ResponseData3 objects. Each element leaving the list is passed through Wrap into
 * a new FDMSResponse. Each value entering it is passed through Unwrap back to its ResponseData3.
 * Since the inner list is held by reference, this view and its creator see the same contents. Both
 * enumerators use the static Wrap, so foreach over either interface yields FDMSResponse values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace nsoftware.InPayDirect {
    public sealed class FDMSResponseList : ICloneable, IList<FDMSResponse>, IList {
        private IList m_List = null;
        private Boolean readOnly = false;

        /// <summary>
        /// Keeps the caller's list rather than a copy. readOnly is set once here and guards every
        /// mutating member, which throws NotSupportedException, while lookups and reads still work.
        /// </summary>
        internal FDMSResponseList(IList list, Boolean readOnly) {
            m_List = list;
            this.readOnly = readOnly;
        }

        #region IList<FDMSResponse> Members

        public void Add(FDMSResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Add(UnwrapHelper(value));
        }

        public bool Contains(FDMSResponse value) {
            return m_List.Contains(UnwrapHelper(value));
        }

        /// <summary>
        /// Searches for the unwrapped ResponseData3, so the index reflects how the inner list
        /// compares those objects; a null argument looks for a null slot.
        /// </summary>
        public int IndexOf(FDMSResponse value) {
            return m_List.IndexOf(UnwrapHelper(value));
        }

        public void Insert(int index, FDMSResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Insert(index, UnwrapHelper(value));
        }

        /// <summary>
        /// The presence check comes first because the inner IList.Remove returns no result; the
        /// returned flag reports whether the value was present before removal.
        /// </summary>
        public bool Remove(FDMSResponse value) {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            Boolean flag = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return flag;
        }

        /// <summary>
        /// Copying halts at the end of the list or of the array, whichever comes first, without an
        /// exception: 3 items into a length-2 array at index 0 fill slots 0 and 1 and skip the
        /// third.
        /// </summary>
        public void CopyTo(FDMSResponse[] array, Int32 index) {
            IEnumerator enumerator = this.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        public IEnumerator<FDMSResponse> GetEnumerator() {
            return new FDMSResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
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
        /// Reads the raw inner elements and wraps each one, whereas the typed overload receives
        /// values that are already wrapped.
        /// </summary>
        public void CopyTo(Array array, Int32 index) {
            IEnumerator enumerator = m_List.GetEnumerator();
            while (enumerator.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(enumerator.Current), index++);
        }

        /// <summary>
        /// A value that is already an FDMSResponse is returned unchanged; anything else is cast to
        /// ResponseData3, and that cast throws InvalidCastException for other types. A fresh
        /// wrapper is built on every read.
        /// </summary>
        private static Object Wrap(Object o) {
            if (o is FDMSResponse) return o;
            else return new FDMSResponse((PaymentGateway.ResponseData3)o);
        }

        private static Object Unwrap(Object o) {
            if (o is PaymentGateway.ResponseData3) return o;
            else return ((FDMSResponse)o).Unwrap();
        }

        /// <summary>
        /// Keeps null elements as null on the way out, so Wrap never sees them.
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
        /// Clones each item before adding it, and Add enforces readOnly per item, so a read-only
        /// target throws at the first item, while an empty source adds nothing and does not throw.
        /// </summary>
        public void AddRange(FDMSResponseList coll) {
            foreach (FDMSResponse inst in coll) {
                this.Add((FDMSResponse)inst.Clone());
            }
        }
        
        public void Clear() {
            if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
            this.m_List.Clear();
        }

        #region ICollection<FDMSResponse> Members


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
        
        /// <summary>
        /// Every get builds a new FDMSResponse over the stored ResponseData3; a set stores the
        /// unwrapped value, or null.
        /// </summary>
        public FDMSResponse this[Int32 index] {
            get { return (FDMSResponse)WrapHelper(m_List[index]); }
            set {
                if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
                m_List[index] = UnwrapHelper(value);
            }
        }

        #endregion

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Non-generic enumeration wraps through PaymentGateway.WrappingEnumerator, so it yields
        /// the same wrappers as the typed enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies element by element into a new PaymentGateway.ObjectList, cloning each wrapper and
        /// unwrapping it back to ResponseData3, and carries over the read-only setting.
        /// </summary>
        public Object Clone() {
            PaymentGateway.ObjectList nl = new PaymentGateway.ObjectList();
            for (Int32 i = 0; i < Count; i++) {
                nl.Add(UnwrapHelper(this[i].Clone()));
            }
            return new FDMSResponseList(nl, readOnly);
        }

        #endregion
    }


    /// <summary>
    /// Wraps each element of an untyped enumerator through the list's Wrap delegate at the moment
    /// Current is read.
    /// </summary>
    public class FDMSResponseEnumerator : IEnumerator<FDMSResponse> {
        private PaymentGateway.WrapDelegate Wrap;

        private IEnumerator m_Enumerator = null;

        internal FDMSResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
            m_Enumerator = enumerator;
            Wrap = wrap;
        }

        protected Object WrapHelper(Object o) {
            return o == null ? null : Wrap(o);
        }

        public FDMSResponse Current {
            get { return (FDMSResponse)WrapHelper(m_Enumerator.Current); }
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
        /// Releases only the reference; the inner enumerator is not disposed, and later MoveNext,
        /// Reset or Current would dereference null.
        /// </summary>
        public void Dispose() {
            m_Enumerator = null;
        }
    }

}
