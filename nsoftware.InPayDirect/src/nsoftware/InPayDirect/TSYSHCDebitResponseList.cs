/*
 * Presents an inner list of PaymentGateway.BlockBase objects as a typed list of
 * TSYSHCDebitResponse wrappers, through generic and non-generic list interfaces. Writes pass
 * values through UnwrapHelper so the inner list receives BlockBase objects. Reads pass them
 * through WrapHelper, which creates a wrapper each time. A companion enumerator does the same
 * during iteration. A readOnly flag set at construction blocks every mutating member with
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace nsoftware.InPayDirect {
	public sealed class TSYSHCDebitResponseList: ICloneable, IList<TSYSHCDebitResponse>, IList {
		/// <summary>
		/// The exact list handed to the constructor, with no copy made, so the creator and this
		/// object share contents.
		/// </summary>
		private IList m_List = null;
		/// <summary>
		/// Fixed for the life of the object and reported by IsReadOnly.
		/// </summary>
		private bool readOnly = false;
    
		internal TSYSHCDebitResponseList(IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		#region IList<TSYSHCDebitResponse> Members
    
		public void Add(TSYSHCDebitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(TSYSHCDebitResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(TSYSHCDebitResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, TSYSHCDebitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		/// <summary>
		/// Because IList.Remove returns void, presence is tested with Contains first. Both compare
		/// the unwrapped BlockBase, so a different wrapper over the same object still matches.
		/// </summary>
		public bool Remove(TSYSHCDebitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}

		/// <summary>
		/// Copies until elements or array space run out, with no exception for a short array. For
		/// example, 4 elements into a length-3 array at index 0 fill slots 0 to 2, and the fourth
		/// is dropped.
		/// </summary>
		public void CopyTo(TSYSHCDebitResponse[] array, int index) {
			IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
    
		/// <summary>
		/// Wrapping is deferred to the enumerator's Current, using the static Wrap.
		/// </summary>
		public IEnumerator<TSYSHCDebitResponse> GetEnumerator() {
			return new TSYSHCDebitResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
    
		#endregion
    
		#region IList Member

		/// <summary>
		/// Returns the index the inner list assigns.
		/// </summary>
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

		/// <summary>
		/// Non-generic indexer, with the same wrapping as the typed one.
		/// </summary>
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
		/// Wraps raw inner elements here instead of going through the typed enumerator.
		/// </summary>
		public void CopyTo(Array array, int index) {
			IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		/// <summary>
		/// A wrapper passes through unchanged. Otherwise the element must be a BlockBase, and any
		/// other type throws InvalidCastException. Each call yields a new wrapper.
		/// </summary>
		private static object Wrap(object o) {
			if (o is TSYSHCDebitResponse) return o;
			return new TSYSHCDebitResponse((PaymentGateway.BlockBase)o);
		}
		/// <summary>
		/// A raw BlockBase is accepted as is, as is a wrapper. Anything else fails the cast.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is PaymentGateway.BlockBase) return o;
			return ((TSYSHCDebitResponse)o).Unwrap();
		}
		/// <summary>
		/// Null skips Wrap and Unwrap in both helpers and comes back as null.
		/// </summary>
		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		#endregion

		#region ICollection Members

		public int Count {
			get { return m_List.Count; }
		}

		public bool IsSynchronized {
			get { return m_List.IsSynchronized; }
		}

		public object SyncRoot {
			get { return m_List.SyncRoot; }
		}

		#endregion

		#region Helper Functions

		/// <summary>
		/// Adds each item's Clone rather than the item itself. Read-only is checked per Add, so an
		/// empty source does not throw.
		/// </summary>
		public void AddRange(TSYSHCDebitResponseList coll) {
			foreach (TSYSHCDebitResponse item in coll) {
				this.Add((TSYSHCDebitResponse)item.Clone());
			}
		}

		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}

		public bool IsReadOnly {
			get { return readOnly; }
		}

		public void RemoveAt(int index) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		/// <summary>
		/// The getter makes a new wrapper per call. The setter stores the BlockBase behind the
		/// given wrapper.
		/// </summary>
		public TSYSHCDebitResponse this[int index] {
			get { return (TSYSHCDebitResponse)WrapHelper(m_List[index]); }
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		/// <summary>
		/// WrappingEnumerator receives the same Wrap delegate, so non-generic enumeration also
		/// yields wrappers.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		/// <summary>
		/// Copies each element through its Clone into a new ObjectList, unwrapped again, and keeps
		/// readOnly. The result owns a separate inner list.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList temparray = new PaymentGateway.ObjectList();
			int pos = 0;
			while(pos < Count) {
				temparray.Add(UnwrapHelper(this[pos].Clone()));
				++pos;
			}
			return new TSYSHCDebitResponseList(temparray, readOnly);
		}

		#endregion
	}
	
	/// <summary>
	/// Wraps each Current of an inner non-generic enumerator with the supplied delegate. MoveNext
	/// and Reset pass straight through.
	/// </summary>
	public class TSYSHCDebitResponseEnumerator : IEnumerator<TSYSHCDebitResponse> {
		private PaymentGateway.WrapDelegate Wrap;
		private IEnumerator m_Enumerator = null;

		internal TSYSHCDebitResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }
		
		#region EnumeratorWrapper
    
		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }
    
		#endregion

		#region IEnumerator<TSYSHCDebitResponse> Members

		/// <summary>
		/// Produces a new wrapper on every read of Current.
		/// </summary>
		public TSYSHCDebitResponse Current {
			get { return (TSYSHCDebitResponse)WrapHelper(m_Enumerator.Current); }
		}

		#endregion

		#region IEnumerator Members

		object IEnumerator.Current {
			get { return WrapHelper(m_Enumerator.Current); }
		}

		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}

		public void Reset() {
			m_Enumerator.Reset();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only nulls the inner reference, so later use throws NullReferenceException.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}

		#endregion
	}
}
