/*
 * Provides a typed, optionally read-only list over an inner IList of BatchInfoData objects,
 * together with an enumerator for it. Items going in are reduced to their data object through
 * TSYSBatchInfo.Unwrap. Items coming out are wrapped in a new TSYSBatchInfo on each read, so the
 * inner list never holds wrappers. Every change first checks the read-only flag fixed at
 * construction and throws NotSupportedException when it is set.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections.Generic;

	using PaymentGateway;

	/// <summary>
	///   Holds a collection of TSYSBatchInfo items.
	/// </summary>
	public sealed class TSYSBatchInfoList : ICloneable, IList<TSYSBatchInfo>, System.Collections.IList {
		private System.Collections.IList m_List = null;
		private bool readOnly = false;

		#region Constructors

		/// <summary>
		/// Keeps the given list itself, so this object and its creator see the same items.
		/// </summary>
		internal TSYSBatchInfoList(System.Collections.IList list, bool readOnly) { 
			m_List = list; 
			this.readOnly = readOnly; 
		}

		public void Add(TSYSBatchInfo value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(TSYSBatchInfo value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(TSYSBatchInfo value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, TSYSBatchInfo value) { 
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		public bool Remove(TSYSBatchInfo value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// Presence is tested before removing because the inner Remove reports nothing.
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		public void CopyTo(TSYSBatchInfo[] array, int index) {
			System.Collections.IEnumerator obj = GetEnumerator();
			// Stops once the array is full without throwing. For example, three items copied into
			// an array of length 3 from index 2 copy only the first item.
			while (obj.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(obj.Current), index++);
		}
		public IEnumerator<TSYSBatchInfo> GetEnumerator() {
			return new TSYSBatchInfoEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(TSYSBatchInfoList.Wrap));
		}

		// System.Collections.IList implementation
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
		object System.Collections.IList.this[int index] {
			get {
				return WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
		public void Remove(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value)); 
		} 
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator obj = m_List.GetEnumerator();
			while (obj.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(obj.Current), index++);
		}

		private static object Wrap(object o)	{
			// Passes wrappers through unchanged, so CopyTo can wrap items the typed enumerator has
			// already wrapped; any other item must be a BatchInfoData, or the cast throws.
			if (o is TSYSBatchInfo)
				return o;
			else
				return new TSYSBatchInfo((PaymentGateway.BatchInfoData)o);
		}
		/// <summary>
		/// A value of any other type fails the cast to TSYSBatchInfo with an InvalidCastException.
		/// </summary>
		private static object Unwrap(object o)	{
			if (o is PaymentGateway.BatchInfoData)
				return o;
			else
				return ((TSYSBatchInfo) o).Unwrap();
		}
		private object WrapHelper(object o) {
			// Null is neither wrapped nor unwrapped, so null entries survive in both directions.
			return (o == null) ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
			return (o == null) ? null : Unwrap(o);
		}

		#endregion

		#region Properties
		public int Count {
			get {
				return m_List.Count;
			}
		}
		#endregion

		#region Methods

		public bool IsSynchronized {
			get {
				return m_List.IsSynchronized;
			}
		}


		public object SyncRoot {
			get {
				return m_List.SyncRoot;
			}
		}


		public void AddRange(TSYSBatchInfoList coll) {
			TSYSBatchInfo tmp;
			// Items are cloned before they are added, so the two lists share no data; Add still
			// enforces the read-only flag on each item.
			foreach (TSYSBatchInfo item in coll) {
				tmp = item;
				Add((TSYSBatchInfo) tmp.Clone());
			}
		}

		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}


		// System.Collections.IList implementation
		public bool IsFixedSize {
			get {
				return m_List.IsFixedSize;
			}
		}

		public bool IsReadOnly {
			get {
				return readOnly;
			}
		}
		
		public void RemoveAt(int index) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}
		
		public TSYSBatchInfo this[int index] {
			get {
				// A new TSYSBatchInfo is built on each read around the stored data object.
				return (TSYSBatchInfo) WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
		#endregion

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		public object Clone() {
			ObjectList list = new PaymentGateway.ObjectList();
			// Builds an independent ObjectList from clones of each item and copies the read-only
			// flag to the new list.
			for(int i = 0; i < Count; i++){
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new TSYSBatchInfoList(list, readOnly);
		}
	}

	/// <summary>
	///  Simple IEnumerator implementation for the TSYSBatchInfoList list.
	/// </summary>
	/// <exclude/>
	public class TSYSBatchInfoEnumerator : IEnumerator<TSYSBatchInfo>{
		private System.Collections.IEnumerator m_Enumerator = null;
		private PaymentGateway.WrapDelegate Wrap;
		/// <summary>
		/// Wrap is the list's static Wrap and is applied on every Current read.
		/// </summary>
		internal TSYSBatchInfoEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }
		protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }
		public TSYSBatchInfo Current { get { return (TSYSBatchInfo)WrapHelper(m_Enumerator.Current); } }
		object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }
		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
        public void Dispose() {
            // The inner enumerator is only released, not disposed.
            m_Enumerator = null;
        }
	}
}
