/*
 * Shows an untyped IList of gateway CertificateData records as a typed, optionally read-only list
 * of Certificate objects. Values coming in are unwrapped to their record, and values going out are
 * wrapped in a new Certificate that shares that record, so edits through a returned Certificate
 * change the stored entry. CertificateEnumerator applies the same wrapping while walking the
 * stored list. Clone and AddRange copy records rather than sharing them.
 */
using System;
using System.Collections;

namespace nsoftware.InPayDirect {
	public sealed class CertificateList : System.ICloneable, System.Collections.Generic.IList<Certificate>, System.Collections.IList {
		/// <summary>
		/// Shared with the creator, not copied; every mutation here also changes that list.
		/// </summary>
		private System.Collections.IList m_List = null;
		private bool readOnly = false;

		internal CertificateList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(Certificate value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(Certificate value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(Certificate value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, Certificate value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(Certificate value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Whether a matching record exists is checked first, because IList.Remove does not
			// report success.
			bool removed = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return removed;
		}

		public void CopyTo(Certificate[] array, int index) {
			System.Collections.IEnumerator enumerator = GetEnumerator();
			// Copying ends quietly once the array is full; for example, 3 items, an array of
			// length 2 and index 1 copy only the first item.
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		public System.Collections.Generic.IEnumerator<Certificate> GetEnumerator() {
			return new CertificateEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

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

		object System.Collections.IList.this[int index] {
			get { return WrapHelper(m_List[index]); }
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
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		private static object Wrap(object o) {
			if (o is Certificate) return o;
			// The new wrapper shares the stored record, so edits through it change the list entry.
			return new Certificate((PaymentGateway.CertificateData)o);
		}

		private static object Unwrap(object o) {
			if (o is PaymentGateway.CertificateData) return o;
			// Any value that is neither CertificateData nor Certificate throws
			// InvalidCastException.
			return ((Certificate)o).Unwrap();
		}

		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		/// <summary>
		/// Nulls are stored and returned unchanged.
		/// </summary>
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		public int Count { get { return m_List.Count; } }
		public bool IsSynchronized { get { return m_List.IsSynchronized; } }
		public object SyncRoot { get { return m_List.SyncRoot; } }

		public void AddRange(CertificateList coll) {
			System.Collections.Generic.IEnumerator<Certificate> enumerator = coll.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					Object obj = enumerator.Current;
					// Clones each certificate so the two lists never share records. A read-only
					// target throws on the first Add.
					Add((Certificate)((Certificate)obj).Clone());
				}
			}
			finally {
				if (enumerator != null)
					enumerator.Dispose();
			}
		}

		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize { get { return m_List.IsFixedSize; } }
		public bool IsReadOnly { get { return readOnly; } }

		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		public Certificate this[int index] {
			// Each read wraps the stored record afresh, so repeated reads return distinct
			// Certificate objects with shared state.
			get { return (Certificate)WrapHelper(m_List[index]); }
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		public object Clone() {
			PaymentGateway.ObjectList newlist = new PaymentGateway.ObjectList();
			for (int i = 0; i < Count; i++)
				newlist.Add(UnwrapHelper(this[i].Clone()));

			return new CertificateList(newlist, this.readOnly);
		}
	}

	public class CertificateEnumerator : System.Collections.Generic.IEnumerator<Certificate> {
	    private System.Collections.IEnumerator m_Enumerator = null;
	    private PaymentGateway.WrapDelegate Wrap;

		internal CertificateEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			m_Enumerator = enumerator;
			Wrap = wrap;
		}

		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }

		public Certificate Current { get { return (Certificate)WrapHelper(m_Enumerator.Current); } }
		object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
		/// <summary>
		/// Clears the reference only; later calls on this enumerator throw NullReferenceException.
		/// </summary>
		public void Dispose() { m_Enumerator = null; }
	}

}
