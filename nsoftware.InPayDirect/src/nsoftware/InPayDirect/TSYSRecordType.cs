/*
 * Wraps a detail record built from a detail aggregate string and an optional addendum aggregate
 * string, and provides a typed list and an enumerator over such records. TSYSRecordType keeps one
 * DetailRecord, and both of its properties read and write that object directly, turning a
 * PaymentGateway.EngineException into an InPayDirectException. TSYSRecordTypeList stores
 * DetailRecord objects in the list it is given and wraps them in a new TSYSRecordType on each
 * read. Because a wrapper and the list share one DetailRecord, setting a property on a wrapper
 * read from the list changes the stored record. A read-only flag fixed at construction blocks
 * every change made through the list.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using PaymentGateway;
	
	/// <summary>
	///   Holds a TSYS-format record type.
	/// </summary>
	/// <remarks>
	///   <para>The TSYSRecordType type holds a TSYS-format record type made of a detail aggregate and an optional addendum aggregate.</para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSRecordType : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Shared with any list that holds this record, so writes through either side are seen by
		/// both.
		/// </summary>
		private PaymentGateway.DetailRecord obj = null;

		#region Constructors
		/// <summary>
		/// Gives the wrapper a fresh record, so both properties can be read and written at once.
		/// </summary>
		public TSYSRecordType() {
			obj = new PaymentGateway.DetailRecord();
		}
		/// <summary>
		/// The detail string goes straight to the DetailRecord constructor, and any checking of it
		/// happens there.
		/// </summary>
		public TSYSRecordType(string detailAggregate) {
			obj = new PaymentGateway.DetailRecord(detailAggregate);
		}
		/// <summary>
		/// Supplies both aggregates at once instead of setting AddendumAggregate afterwards.
		/// </summary>
		public TSYSRecordType(string detailAggregate, string addendumAggregate) {
			obj = new PaymentGateway.DetailRecord(detailAggregate, addendumAggregate);
		}

		/// <summary>
		/// The list uses this to wrap a record it holds; the record is shared, not copied.
		/// </summary>
		internal TSYSRecordType(PaymentGateway.DetailRecord obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Lets the list store and compare the DetailRecord rather than the wrapper.
		/// </summary>
		internal PaymentGateway.DetailRecord Unwrap() {
			return this.obj;
		}
		#endregion
		#region Properties
		[DefaultValue("")]                
		public string AddendumAggregate {
			get {
				// Engine errors are rethrown as InPayDirectException; other exceptions pass
				// through as they are.
				try {
					return obj.GetAddendumAggregate();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					// Writes into the shared record at once, so a list holding it sees the new
					// value without any further call.
					obj.SetAddendumAggregate(value);
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		[DefaultValue("")]                
		public string DetailAggregate {
			get {
				try {
					return obj.GetDetailAggregate();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetDetailAggregate(value);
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
            // Disposes the inner record only when it implements IDisposable; a record also held by
            // a list is affected too.
            if (obj != null && obj as System.IDisposable != null) {
                (obj as IDisposable).Dispose();
            }
            // Clearing obj unconditionally makes a repeated Dispose call a no-op.
            obj = null;
        }

		public object Clone() {
			// The copy wraps the result of obj.Clone, so later property writes on the copy go to
			// that object instead of this one's.
			return new TSYSRecordType((PaymentGateway.DetailRecord)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Returns an empty array when the inner record does not implement IDescriptiveProps.
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			} else return new string[0];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Returns false in that same case.
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			} else return false;
		}
        #endregion

        
	}

	/// <summary>
	///  Simple generic List type object which allows access to the TSYSRecordType objects via a uniform interface.
	/// </summary>
	/// <exclude/>
	public sealed class TSYSRecordTypeList : ICloneable, IList<TSYSRecordType>, System.Collections.IList {
		private System.Collections.IList m_List = null;
		private bool readOnly = false;

		#region Constructors

		/// <summary>
		/// The given list is used as is, not copied.
		/// </summary>
		internal TSYSRecordTypeList(System.Collections.IList list, bool readOnly) { 
			m_List = list; 
			this.readOnly = readOnly; 
		}

		public void Add(TSYSRecordType value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// The record stored is the wrapper's own DetailRecord, so later writes through value
			// change the list's entry too.
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(TSYSRecordType value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(TSYSRecordType value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, TSYSRecordType value) { 
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		public bool Remove(TSYSRecordType value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// The existence check supplies the result that the void inner Remove cannot give.
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		public void CopyTo(TSYSRecordType[] array, int index) {
			System.Collections.IEnumerator obj = GetEnumerator();
			// Stops once the array is full; for example, four items copied into an array of length
			// 2 from index 0 copy the first two.
			while (obj.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(obj.Current), index++);
		}
		public IEnumerator<TSYSRecordType> GetEnumerator() {
			return new TSYSRecordTypeEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(TSYSRecordTypeList.Wrap));
		}

		// System.Collections.IList implementation
		public int Add(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// Any value other than a TSYSRecordType or a DetailRecord fails in Unwrap with an
			// InvalidCastException.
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
			// Returns wrappers unchanged; any other non-null item is cast to DetailRecord and
			// wrapped.
			if (o is TSYSRecordType)
				return o;
			else
				return new TSYSRecordType((PaymentGateway.DetailRecord)o);
		}
		private static object Unwrap(object o)	{
			if (o is PaymentGateway.DetailRecord)
				return o;
			else
				return ((TSYSRecordType) o).Unwrap();
		}
		private object WrapHelper(object o) {
			// Null goes in and comes out as null, with no wrapper made.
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


		public void AddRange(TSYSRecordTypeList coll) {
			TSYSRecordType tmp;
			// Each item is cloned first, so the added records are independent of coll; a read-only
			// target throws on the first item, but an empty coll does not throw.
			foreach (TSYSRecordType item in coll) {
				tmp = item;
				Add((TSYSRecordType) tmp.Clone());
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
		
		public TSYSRecordType this[int index] {
			get {
				// A new wrapper is built on every read, yet all of them share the stored record.
				return (TSYSRecordType) WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				// Stores the value's inner record, so the list and value share it from then on.
				m_List[index] = UnwrapHelper(value);
			}
		}
		#endregion

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		public object Clone() {
			ObjectList list = new PaymentGateway.ObjectList();
			for(int i = 0; i < Count; i++){
				// Clones each item through its wrapper and stores the clone's record, so the new
				// list and this one share no records; readOnly is passed on.
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new TSYSRecordTypeList(list, readOnly);
		}
	}

	/// <summary>
	///  Simple IEnumerator implementation for the TSYSRecordTypeList list.
	/// </summary>
	/// <exclude/>
	public class TSYSRecordTypeEnumerator : IEnumerator<TSYSRecordType>{
		private System.Collections.IEnumerator m_Enumerator = null;
		private PaymentGateway.WrapDelegate Wrap;
		/// <summary>
		/// The list's static Wrap is passed in and applied to each Current read.
		/// </summary>
		internal TSYSRecordTypeEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }
		protected object WrapHelper(object o) { return (o == null) ? null : Wrap(o); }
		public TSYSRecordType Current { get { return (TSYSRecordType)WrapHelper(m_Enumerator.Current); } }
		object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }
		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
        public void Dispose() {
            // The inner enumerator is dropped without being disposed.
            m_Enumerator = null;
        }
	}
}
