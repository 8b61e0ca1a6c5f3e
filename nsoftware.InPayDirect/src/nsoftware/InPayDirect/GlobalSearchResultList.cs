/*
 * Presents an untyped list of native search-result records as a typed list of GlobalSearchResult
 * wrappers. Each write or lookup unwraps its argument to the stored record, and each read, whether
 * by indexer, CopyTo or enumerator, builds a new wrapper around the record it finds. The readOnly
 * flag is fixed at construction and checked by each mutating member, which throws
 * NotSupportedException when it is set. GlobalSearchResultEnumerator carries the same Wrap
 * delegate, so foreach yields wrappers rather than raw records.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	public sealed class GlobalSearchResultList : ICloneable, IList<GlobalSearchResult>, IList {
		/// <summary>
		/// Holds native records, never wrappers, and keeps the caller's list by reference rather
		/// than copying it.
		/// </summary>
		private IList m_List = null;

		private bool readOnly = false;

		internal GlobalSearchResultList(IList list, bool readOnly) { m_List = list; this.readOnly = readOnly; }

		public void Add(GlobalSearchResult value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(GlobalSearchResult value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalSearchResult value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalSearchResult value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		/// <summary>
		/// IList.Remove returns nothing, so Contains is checked first to learn whether the record
		/// was present; both calls unwrap to the same record.
		/// </summary>
		public bool Remove(GlobalSearchResult value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");

			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}

		/// <summary>
		/// Copies until either the list or the array runs out, so items that don't fit are dropped
		/// without error; with 5 items, an array of length 4 and index 2, only items 0 and 1 are
		/// copied. Current is already a wrapper here, and Wrap hands wrappers back unchanged, so
		/// nothing is wrapped twice.
		/// </summary>
		public void CopyTo(GlobalSearchResult[] array, int index) {
			IEnumerator e = GetEnumerator();
			while (e.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(e.Current), index++);
		}

		public IEnumerator<GlobalSearchResult> GetEnumerator() { return new GlobalSearchResultEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }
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
			set { if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only."); m_List[index] = UnwrapHelper(value); }
		}
		public void Remove(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(Array array, int index) {
			IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(e.Current), index++);
		}

		/// <summary>
		/// Wrap builds a new wrapper on every call, so reading one slot twice gives two distinct
		/// objects over the same record; both converters accept either form.
		/// </summary>
		private static object Wrap(object o) { if (o is GlobalSearchResult) return o; else return new GlobalSearchResult((PaymentGateway.NativeSearchResult)o); }
		private static object Unwrap(object o) { if (o is PaymentGateway.NativeSearchResult) return o; else return((GlobalSearchResult)o).Unwrap(); }

		/// <summary>
		/// Nulls map to null in both directions, so null entries never reach the casts in Wrap and
		/// Unwrap.
		/// </summary>
		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		public int Count { get { return m_List.Count; } }

		public bool IsSynchronized { get { return m_List.IsSynchronized; } }

		public object SyncRoot { get { return m_List.SyncRoot; } }
		/// <summary>
		/// Adds clones rather than the source wrappers; on a read-only target the first Add throws.
		/// </summary>
		public void AddRange(GlobalSearchResultList coll) {
			foreach(GlobalSearchResult val in coll) Add((GlobalSearchResult)val.Clone()); 
		}

		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize { get { return m_List.IsFixedSize; } }

		public bool IsReadOnly { get { return readOnly; } }

		public void RemoveAt(int index) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		public GlobalSearchResult this[int index] {
			get { return (GlobalSearchResult)WrapHelper(m_List[index]); }
			set { if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only."); m_List[index] = UnwrapHelper(value); }
		}
		IEnumerator IEnumerable.GetEnumerator() { return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }

		/// <summary>
		/// Clones each wrapper, unwraps the clone into a new ObjectList, and keeps this list's
		/// read-only flag on the copy.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList l = new PaymentGateway.ObjectList();
			for(int i=0;i<this.Count;i++) {
				l.Add(UnwrapHelper(((GlobalSearchResult)this[i]).Clone ()));  
			}
			return new GlobalSearchResultList(l, readOnly);
		}

	}

	/// <summary>
	/// Converts lazily: Current wraps on each read, while MoveNext and Reset pass straight through.
	/// </summary>
	public class GlobalSearchResultEnumerator : IEnumerator<GlobalSearchResult> {
		private PaymentGateway.WrapDelegate Wrap;

		private IEnumerator m_Enumerator = null;

		internal GlobalSearchResultEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }

		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		public GlobalSearchResult Current { get { return (GlobalSearchResult)WrapHelper(m_Enumerator.Current); } }

			object IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

		public bool MoveNext() { return m_Enumerator.MoveNext(); }

		public void Reset() { m_Enumerator.Reset(); }

		public void Dispose() { m_Enumerator = null; }
	}

}
