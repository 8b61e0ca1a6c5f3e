/*
 * Provides a wrapper, list and enumerator over RequestFields records, following the same pattern
 * as the charge response. GlobalDebitResponse exposes a smaller set of getter-only fields.
 * GlobalDebitResponseList keeps RequestFields items in an inner IList and builds a new wrapper on
 * every read. GlobalDebitResponseEnumerator wraps items lazily through the list's static Wrap.
 * Writes to the list unwrap the caller's wrapper, so a wrapper taken from the list and the stored
 * item share one record. Engine errors raised by any getter reach callers as InPayDirectException.
 */
namespace nsoftware.InPayDirect {
using System;
using PaymentGateway;

	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GlobalDebitResponse : System.ICloneable, System.IDisposable, IDescriptiveProps {
		/// <summary>
		/// The backing record read by every getter, shared by reference with any list that holds
		/// it.
		/// </summary>
		private RequestFields obj = null;

		/// <summary>
		/// A stand-alone wrapper owns a newly created RequestFields.
		/// </summary>
		public GlobalDebitResponse() {
			obj = new RequestFields();
		}

		/// <summary>
		/// Takes the record without copying. GlobalDebitResponseList.Wrap calls this for every item
		/// it hands out.
		/// </summary>
		internal GlobalDebitResponse(RequestFields obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the live record, which is what the list stores in place of the wrapper.
		/// </summary>
		internal RequestFields Unwrap() {
			return obj;
		}

		
		/// <summary>
		/// Each getter delegates to the record and converts an EngineException into an
		/// InPayDirectException built from it. There are no setters, so values change only through
		/// the record.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try { return obj.GetApprovalCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string BatchNumber {
			get {
				try { return obj.GetBatchNumber(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string CardType {
			get {
				try { return obj.GetCardType(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string Code {
			get {
				try { return obj.GetCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string HostCode {
			get {
				try { return obj.GetHostCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string Message {
			get {
				try { return obj.GetMessage(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string MessageDetail {
			get {
				try { return obj.GetMessageDetail(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string PNRef {
			get {
				try { return obj.GetPNRef(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string Data {
			get {
				try { return obj.GetData(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string MerchantCode {
			get {
				try { return obj.GetMerchantCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string InvoiceNumber {
			get {
				try { return obj.GetInvoiceNumber(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}



		/// <summary>
		/// Safe to call on a null obj and safe to call again. List wrappers share their record, so
		/// disposing one also disposes the stored item.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable)
				((System.IDisposable)obj).Dispose();			
			obj = null;
		}

		/// <summary>
		/// Creates a new wrapper around obj.Clone(). That result must be a RequestFields, or the
		/// cast throws InvalidCastException.
		/// </summary>
		public object Clone() {
			return new GlobalDebitResponse((RequestFields)obj.Clone());
		}

		/// <summary>
		/// Delegates when the record supports IDescriptiveProps; otherwise it returns an empty
		/// array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is IDescriptiveProps) {
				return ((IDescriptiveProps)obj).GetDescriptiveProps();
			} else return new String[0];
		}

		/// <summary>
		/// Returns false when the record lacks IDescriptiveProps.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is IDescriptiveProps) {
				return ((IDescriptiveProps)obj).GetShouldSerialize();
			} else return false;
		}
	}
	
	/// <summary>
	///Represents a strongly typed list of GlobalDebitResponse objects.
	/// </summary>
	public sealed class GlobalDebitResponseList : System.ICloneable, System.Collections.Generic.IList<GlobalDebitResponse>, System.Collections.Generic.ICollection<GlobalDebitResponse>, System.Collections.Generic.IEnumerable<GlobalDebitResponse>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
		System.Collections.IList m_List = null;
		/// <summary>
		/// Fixed at construction. Guards Add, Insert, Remove, Clear, RemoveAt and both indexer
		/// setters.
		/// </summary>
		private bool readOnly = false;

		internal GlobalDebitResponseList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(GlobalDebitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Matches on the unwrapped record, not on wrapper identity.
		/// </summary>
		public bool Contains(GlobalDebitResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalDebitResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalDebitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));			
		}

		/// <summary>
		/// Returns whether the item was present before removal, because the inner Remove gives no
		/// result.
		/// </summary>
		public bool Remove(GlobalDebitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool contained = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return contained;
		}

		/// <summary>
		/// Stops without error at the end of the array. Example: two items copied into an array of
		/// length 2 at index 1 fill only slot 1 with the first item.
		/// </summary>
		public void CopyTo(GlobalDebitResponse[] array, int index) {			
			System.Collections.IEnumerator e = this.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		
		public System.Collections.Generic.IEnumerator<GlobalDebitResponse> GetEnumerator() {
			return new GlobalDebitResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(GlobalDebitResponseList.Wrap));
		}

		/// <summary>
		/// Returns the position reported by the inner list's Add.
		/// </summary>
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

		/// <summary>
		/// Untyped access goes through the same Unwrap cast, so storing an unrelated object throws
		/// InvalidCastException.
		/// </summary>
		object System.Collections.IList.this [int index] {
			get {
				return WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
		
		public void Remove(object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));			
		}

		/// <summary>
		/// Reads m_List directly and wraps each raw item, rather than going through the typed
		/// enumerator.
		/// </summary>
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}


		/// <summary>
		/// Items that are already wrappers are returned as they are; raw items become new
		/// GlobalDebitResponse views.
		/// </summary>
		static object Wrap(object o) {
			if (o is GlobalDebitResponse) return o;
			else return new GlobalDebitResponse((RequestFields)o);
		}

		/// <summary>
		/// Strips a wrapper to its RequestFields; raw records pass through unchanged.
		/// </summary>
		static object Unwrap(object o) {
			if (o is RequestFields) return o;
			else return ((GlobalDebitResponse)o).Unwrap();
		}

		/// <summary>
		/// Handles null first, so a null slot reads back as null rather than as a wrapper around a
		/// null record.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null? null: Wrap(o);
		}

		/// <summary>
		/// Null is stored as null instead of being passed to Unwrap, which would fail on it.
		/// </summary>
		private object UnwrapHelper(object o) {
			return o == null? null: Unwrap(o);			
		}		


		/// <summary>
		///Gets the number of items in the list.
		/// </summary>
		public int Count {
			get {
				return m_List.Count;
			}
		}

		/// <summary>
		///Gets a value indicating whether access to the list is synchronized.
		/// </summary>
		public bool IsSynchronized {
			get {
				return m_List.IsSynchronized;
			}
		}

		/// <summary>
		///Gets an object that can be used to synchronize access to the list.
		/// </summary>
		public object SyncRoot {
			get {
				return m_List.SyncRoot;
			}
		}

		/// <summary>
		///Appends all items from the given list to this list.
		/// </summary>
		/// <param name="coll">The input collection</param>
		public void AddRange(GlobalDebitResponseList coll) {
			// Adds clones, so this list stores the records produced by cloning rather than coll's
			// own. A read-only target throws on the first item.
			foreach (GlobalDebitResponse obj in coll)
				this.Add((GlobalDebitResponse)obj.Clone());
		}

		/// <summary>
		///Removes all items from this list.
		/// </summary>
		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();	
		}

		/// <summary>
		///Gets a value indicating whether the list is a fixed size.
		/// </summary>
		public bool IsFixedSize {
			get {
				return m_List.IsFixedSize;
			}
		}

		/// <summary>
		///Gets a value indicating whether the list is read-only.
		/// </summary>
		public bool IsReadOnly {
			get {
				return readOnly;
			}
		}

		/// <summary>
		///Removes at the current item index from the list.
		/// </summary>
		/// <param name="index">Index of item to remove</param>
		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}


		/// <summary>
		///Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">Index of the element to access (0 to Count-1)</param>
		public GlobalDebitResponse this[int index] {
			get {
				return (GlobalDebitResponse)WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(GlobalDebitResponseList.Wrap));
		}

		/// <summary>
		/// Each element is cloned through its wrapper and unwrapped into a new ObjectList. The
		/// result inherits the read-only flag, so a read-only list clones to a read-only one.
		/// </summary>
		public object Clone() {
			ObjectList ret = new ObjectList();
			for (int i=0; i<this.Count; i++) {
				ret.Add(UnwrapHelper(this[i].Clone()));
			}
			return new GlobalDebitResponseList(ret, this.readOnly);
		}
	}
	

	/// <summary>
	/// A typed view over an untyped enumerator of stored RequestFields items.
	/// </summary>
	public class GlobalDebitResponseEnumerator : System.Collections.Generic.IEnumerator<GlobalDebitResponse>, System.IDisposable, System.Collections.IEnumerator {
		WrapDelegate Wrap;		
		private System.Collections.IEnumerator m_Enumerator = null;
		internal GlobalDebitResponseEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap)
		{
			m_Enumerator = enumerator;
			Wrap = wrap;
		}
		
		protected object WrapHelper(object o) {
			return o == null? null: Wrap(o);
		}

		/// <summary>
		/// Builds a new wrapper on each read, using the delegate supplied by the list.
		/// </summary>
		public GlobalDebitResponse Current {
			get {
				return (GlobalDebitResponse)WrapHelper(m_Enumerator.Current);
			}
		}
		object System.Collections.IEnumerator.Current {
			get {
				return WrapHelper(m_Enumerator.Current);
			}
		}

		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}

		public void Reset() {
			m_Enumerator.Reset();
		}

		/// <summary>
		/// Releases the reference to the inner enumerator without disposing it.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}
	}
}
