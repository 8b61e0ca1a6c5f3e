/*
 * Wraps the error entries of a settled batch as read-only values, and provides a typed list and an
 * enumerator over collections of those entries. TSYSBatchErrorInfo holds one inner BatchErrorData
 * object, and every property getter reads from it, turning a PaymentGateway.EngineException into
 * an InPayDirectException. TSYSBatchErrorInfoList stores only inner objects in the list it is
 * given. Values going in are unwrapped, and values coming out are wrapped in a new
 * TSYSBatchErrorInfo on each read. A read-only flag set at construction blocks every change made
 * through the list.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using PaymentGateway;
	
	/// <summary>
	///   Holds an error reported for a record of a settled batch.
	/// </summary>
	/// <remarks>
	///   <para>These entries describe errors found on a per-record basis for a batch in the settled response file.</para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSBatchErrorInfo : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Every property reads this object, and a list holding this entry stores this same object
		/// rather than a copy.
		/// </summary>
		private PaymentGateway.BatchErrorData obj = null;

		#region Constructors
		public TSYSBatchErrorInfo() {
			// The parameterless constructor creates its own data object, so a wrapper built this
			// way never starts with a null obj.
			obj = new PaymentGateway.BatchErrorData();
		}
		
		/// <summary>
		/// The list's Wrap uses this to put a wrapper around an object it already holds; the object
		/// is kept, not copied, so the wrapper and the list share the same data.
		/// </summary>
		internal TSYSBatchErrorInfo(PaymentGateway.BatchErrorData obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Hands back the inner object so the list can store and compare raw data rather than
		/// wrappers.
		/// </summary>
		internal PaymentGateway.BatchErrorData Unwrap() {
			return this.obj;
		}
		#endregion
		#region Properties
		/// <summary>
		///   Raw, unparsed data associated with the error.
		/// </summary>
		[DefaultValue("")]                
		public string Data {
			get {
				// An engine error becomes an InPayDirectException built from it; any other
				// exception passes through unchanged.
				try {
					return obj.GetData();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Field number within the record which has the error.
		/// </summary>
		[DefaultValue(0)]                
		public int DataFieldNumber {
			get {
				try {
					return obj.GetDataFieldNumber();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   0-based Index of the associated Detail Record in the settlement file.
		/// </summary>
		[DefaultValue(-1)]                
		public int DetailRecordIndex {
			// The value is fetched from the inner object on every read; the wrapper caches
			// nothing.
			get {
				try {
					return obj.GetDetailRecordIndex();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Code representing the type of error which occurred.
		/// </summary>
		[DefaultValue("")]                
		public string ErrorType {
			get {
				try {
					return obj.GetErrorType();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Code representing the type of record which has the error.
		/// </summary>
		[DefaultValue("")]                
		public string RecordType {
			get {
				try {
					return obj.GetRecordType();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Sequence number of record in settlement file.
		/// </summary>
		[DefaultValue(0)]                
		public int SequenceNumber {
			get {
				try {
					return obj.GetSequenceNumber();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		

		#endregion


        #region Methods

        /// <summary>
        /// dispose method
        /// </summary>
        public void Dispose() {
            // The inner object is disposed only when it implements IDisposable; because a list
            // stores that same object, disposing a wrapper read from a list also disposes the
            // list's entry.
            if (obj != null && obj as System.IDisposable != null) {
                (obj as IDisposable).Dispose();
            }
            // obj is cleared even when it was not disposable, so a second Dispose call does
            // nothing more.
            obj = null;
        }

		public object Clone() {
			// The copy gets a new wrapper around whatever obj.Clone returns, so it never shares
			// this wrapper's reference.
			return new TSYSBatchErrorInfo((PaymentGateway.BatchErrorData)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Falls back to an empty array when the inner object does not implement
			// IDescriptiveProps.
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			} else return new string[0];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Falls back to false in the same case.
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			} else return false;
		}    

        #endregion

        
	}

	/// <summary>
	///  Simple generic List type object which allows access to the TSYSBatchErrorInfo objects via a uniform interface.
	/// </summary>
	/// <exclude/>
	public sealed class TSYSBatchErrorInfoList : ICloneable, IList<TSYSBatchErrorInfo>, System.Collections.IList {
		/// <summary>
		/// Holds BatchErrorData objects or nulls; it is the caller's list, kept by reference.
		/// </summary>
		private System.Collections.IList m_List = null;
		private bool readOnly = false;

		#region Constructors

		/// <summary>
		/// The list is not copied, so changes made here appear in the caller's list, and changes
		/// made there appear here.
		/// </summary>
		internal TSYSBatchErrorInfoList(System.Collections.IList list, bool readOnly) { 
			m_List = list; 
			this.readOnly = readOnly; 
		}

		public void Add(TSYSBatchErrorInfo value) {
			// Every mutating member checks the flag first and throws NotSupportedException before
			// it touches the inner list.
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(TSYSBatchErrorInfo value) {
			// Compares inner objects, not wrappers, so wrappers made by separate reads of one item
			// refer to the same stored object.
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(TSYSBatchErrorInfo value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, TSYSBatchErrorInfo value) { 
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		public bool Remove(TSYSBatchErrorInfo value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// IList.Remove returns nothing, so presence is checked first to produce the bool
			// result.
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		public void CopyTo(TSYSBatchErrorInfo[] array, int index) {
			// The typed enumerator already wraps each item, and WrapHelper then returns those
			// wrappers unchanged because Wrap passes a TSYSBatchErrorInfo through.
			System.Collections.IEnumerator obj = GetEnumerator();
			// Copying stops without an exception once the array is full. For example, five items
			// copied into an array of length 4 from index 1 fill slots 1 to 3 only.
			while (obj.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(obj.Current), index++);
		}
		public IEnumerator<TSYSBatchErrorInfo> GetEnumerator() {
			return new TSYSBatchErrorInfoEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(TSYSBatchErrorInfoList.Wrap));
		}

		// System.Collections.IList implementation
		public int Add(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// A value that is neither a TSYSBatchErrorInfo nor a BatchErrorData fails the cast in
			// Unwrap with an InvalidCastException.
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
			// Reads the raw items and wraps each one itself, stopping when the array is full just
			// as the typed CopyTo does.
			System.Collections.IEnumerator obj = m_List.GetEnumerator();
			while (obj.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(obj.Current), index++);
		}

		private static object Wrap(object o)	{
			// Items that are already wrappers come back as they are; any other non-null item must
			// be a BatchErrorData, or the cast throws.
			if (o is TSYSBatchErrorInfo)
				return o;
			else
				return new TSYSBatchErrorInfo((PaymentGateway.BatchErrorData)o);
		}
		private static object Unwrap(object o)	{
			if (o is PaymentGateway.BatchErrorData)
				return o;
			else
				return ((TSYSBatchErrorInfo) o).Unwrap();
		}
		private object WrapHelper(object o) {
			// Null passes through both helpers, so null entries are handed to the inner list and
			// returned as null rather than wrapped.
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


		public void AddRange(TSYSBatchErrorInfoList coll) {
			TSYSBatchErrorInfo tmp;
			// Each source item is cloned before it is added, so this list shares no data objects
			// with coll. On a read-only list Add throws at the first item, while an empty coll
			// adds nothing and throws nothing.
			foreach (TSYSBatchErrorInfo item in coll) {
				tmp = item;
				Add((TSYSBatchErrorInfo) tmp.Clone());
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
		
		public TSYSBatchErrorInfo this[int index] {
			get {
				// Every read builds a new wrapper, so two reads of the same index give two
				// different TSYSBatchErrorInfo objects over the same data.
				return (TSYSBatchErrorInfo) WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
		#endregion

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			// The non-generic enumerator receives the same Wrap, so items come out wrapped here
			// too.
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		public object Clone() {
			ObjectList list = new PaymentGateway.ObjectList();
			// Each item is cloned through its wrapper and the clone's inner object is stored, so
			// the new ObjectList shares no data with this one; the read-only flag is carried over.
			for(int i = 0; i < Count; i++){
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new TSYSBatchErrorInfoList(list, readOnly);
		}
	}

	/// <summary>
	///  Simple IEnumerator implementation for the TSYSBatchErrorInfoList list.
	/// </summary>
	/// <exclude/>
	public class TSYSBatchErrorInfoEnumerator : IEnumerator<TSYSBatchErrorInfo>{
		private System.Collections.IEnumerator m_Enumerator = null;
		private PaymentGateway.WrapDelegate Wrap;
		/// <summary>
		/// The list passes its static Wrap here, and it is applied to the raw item on every Current
		/// read.
		/// </summary>
		internal TSYSBatchErrorInfoEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }
		protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }
		public TSYSBatchErrorInfo Current { get { return (TSYSBatchErrorInfo)WrapHelper(m_Enumerator.Current); } }
		object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }
		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
        public void Dispose() {
            // Only drops the reference; the inner enumerator is not disposed.
            m_Enumerator = null;
        }
	}
}
