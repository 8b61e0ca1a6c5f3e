/*
 * Wraps an engine-side RequestData record as a read-only GlobalChargeResponse and exposes
 * collections of such records as GlobalChargeResponseList. The list keeps unwrapped RequestData
 * objects in an inner IList. Each write unwraps the caller's wrapper to its record, and each read
 * through the indexers, enumerators or CopyTo builds a new wrapper around the stored object, so
 * wrappers are throwaway views and the state lives in RequestData. GlobalChargeResponseEnumerator
 * applies the list's static Wrap delegate to each item as it is read. An EngineException raised in
 * any property getter reaches callers as an InPayDirectException.
 */
namespace nsoftware.InPayDirect {
using System;
using PaymentGateway;

	
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this object into its individual
	/// response fields.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GlobalChargeResponse : System.ICloneable, System.IDisposable, IDescriptiveProps {
		/// <summary>
		/// The single backing record that every property reads from. The list stores this same
		/// instance, so it is shared by reference between the wrapper and the list, not copied.
		/// </summary>
		private RequestData obj = null;

		/// <summary>
		/// A stand-alone wrapper owns a newly constructed RequestData.
		/// </summary>
		public GlobalChargeResponse() {
			obj = new RequestData();
		}

		/// <summary>
		/// Called by the list's Wrap: takes the given record without copying, so the wrapper is a
		/// live view of list content.
		/// </summary>
		internal GlobalChargeResponse(RequestData obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the same backing instance, and the list stores that reference, so changes made
		/// through either side affect both.
		/// </summary>
		internal RequestData Unwrap() {
			return obj;
		}

		
		/// <summary>
		/// A DefaultValue of an empty string lets designers and serializers treat an empty result
		/// as unset. Each getter below follows the same pattern: it delegates to obj and rethrows
		/// any EngineException as an InPayDirectException built from the original.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try { return obj.GetApprovalCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string AuthorizedAmount {
			get {
				try { return obj.GetAuthorizedAmount(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string AVSResultCode {
			get {
				try { return obj.GetAVSResultCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string AVSResultMessage {
			get {
				try { return obj.GetAVSResultMessage(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string Balance {
			get {
				try { return obj.GetBalance(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string BalanceDue {
			get {
				try { return obj.GetBalanceDue(); }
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


		
		/// <summary>
		/// This is the only Boolean field, so its designer default is false rather than an empty
		/// string.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool CommercialCard {
			get {
				try { return obj.GetCommercialCard(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string CVVResultCode {
			get {
				try { return obj.GetCVVResultCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string CVVResultMessage {
			get {
				try { return obj.GetCVVResultMessage(); }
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
		public string HostCode {
			get {
				try { return obj.GetHostCode(); }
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


		
		[System.ComponentModel.DefaultValue("")]
		public string MerchantCode {
			get {
				try { return obj.GetMerchantCode(); }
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
		public string TransactionId {
			get {
				try { return obj.GetTransactionId(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}


		
		[System.ComponentModel.DefaultValue("")]
		public string ValidationCode {
			get {
				try { return obj.GetValidationCode(); }
				catch (EngineException e) { throw new InPayDirectException(e); }
			}
		}



		/// <summary>
		/// Disposes the record only if it implements IDisposable, then drops it, so the wrapper
		/// must not be used afterwards. A second call does nothing because obj is already null.
		/// List wrappers share their record, so disposing one also disposes the stored item.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable)
				((System.IDisposable)obj).Dispose();			
			obj = null;
		}

		/// <summary>
		/// Wraps the result of obj.Clone() in a new wrapper instead of sharing obj. The cast
		/// requires that Clone return a RequestData.
		/// </summary>
		public object Clone() {
			return new GlobalChargeResponse((RequestData)obj.Clone());
		}

		/// <summary>
		/// Hidden from IntelliSense. Forwards to the record when it implements IDescriptiveProps;
		/// otherwise it reports no properties as an empty array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is IDescriptiveProps) {
				return ((IDescriptiveProps)obj).GetDescriptiveProps();
			} else return new String[0];
		}

		/// <summary>
		/// Uses the same forwarding rule. A record without IDescriptiveProps is reported as not
		/// needing serialization.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is IDescriptiveProps) {
				return ((IDescriptiveProps)obj).GetShouldSerialize();
			} else return false;
		}
	}
	
	/// <summary>
	///Represents a strongly typed list of GlobalChargeResponse objects.
	/// </summary>
	public sealed class GlobalChargeResponseList : System.ICloneable, System.Collections.Generic.IList<GlobalChargeResponse>, System.Collections.Generic.ICollection<GlobalChargeResponse>, System.Collections.Generic.IEnumerable<GlobalChargeResponse>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
		/// <summary>
		/// Items added through this class are stored as RequestData or null. Wrappers are built on
		/// read and never stored.
		/// </summary>
		System.Collections.IList m_List = null;
		/// <summary>
		/// Set once at construction. When true, every mutator throws NotSupportedException, while
		/// reads, Contains and IndexOf still work.
		/// </summary>
		private bool readOnly = false;

		internal GlobalChargeResponseList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(GlobalChargeResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Compares by the underlying RequestData, so two distinct wrappers around the same record
		/// both match.
		/// </summary>
		public bool Contains(GlobalChargeResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalChargeResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalChargeResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));			
		}

		/// <summary>
		/// The inner IList.Remove returns nothing, so Contains is checked first to produce the
		/// result. A missing item returns false and leaves the list unchanged.
		/// </summary>
		public bool Remove(GlobalChargeResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool contained = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return contained;
		}

		/// <summary>
		/// Copies from position index until either the list or the array runs out, and never throws
		/// when the array is too short. Example: with three items, an array of length 4 and index
		/// 2, the first two items go into slots 2 and 3. Items from this enumerator are already
		/// wrappers, and Wrap returns them unchanged.
		/// </summary>
		public void CopyTo(GlobalChargeResponse[] array, int index) {			
			System.Collections.IEnumerator e = this.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		
		/// <summary>
		/// Each read of Current on the returned enumerator creates a new wrapper around the stored
		/// record.
		/// </summary>
		public System.Collections.Generic.IEnumerator<GlobalChargeResponse> GetEnumerator() {
			return new GlobalChargeResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(GlobalChargeResponseList.Wrap));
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

		/// <summary>
		/// The non-generic indexer follows the same wrap-on-read and unwrap-on-write rules but
		/// accepts any object. A value that is neither a wrapper nor a RequestData fails in the
		/// Unwrap cast.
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
		/// Unlike the typed overload, this enumerates m_List directly and wraps each raw item. It
		/// uses the same stop-at-array-end rule.
		/// </summary>
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}


		/// <summary>
		/// Passes wrappers through and treats anything else as a RequestData to wrap, so a stored
		/// item of another type throws InvalidCastException.
		/// </summary>
		static object Wrap(object o) {
			if (o is GlobalChargeResponse) return o;
			else return new GlobalChargeResponse((RequestData)o);
		}

		/// <summary>
		/// The inverse of Wrap: records pass through unchanged, and wrappers yield their backing
		/// record.
		/// </summary>
		static object Unwrap(object o) {
			if (o is RequestData) return o;
			else return ((GlobalChargeResponse)o).Unwrap();
		}

		/// <summary>
		/// Keeps null as null. Without this check, Wrap would build a wrapper around a null record,
		/// and Unwrap would throw NullReferenceException.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null? null: Wrap(o);
		}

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
		public void AddRange(GlobalChargeResponseList coll) {
			// Appends a clone of each item, so the appended items are the ones produced by cloning
			// rather than coll's own records. If this list is read-only, the first Add throws; an
			// empty coll returns without any check.
			foreach (GlobalChargeResponse obj in coll)
				this.Add((GlobalChargeResponse)obj.Clone());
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
			// Reports this list's own flag, not m_List's, so a writable inner list can still
			// appear read-only here.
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
		public GlobalChargeResponse this[int index] {
			get {
				return (GlobalChargeResponse)WrapHelper(m_List[index]);
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		/// <summary>
		/// The non-generic enumerator uses the same Wrap delegate, so both enumeration paths yield
		/// GlobalChargeResponse items.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(GlobalChargeResponseList.Wrap));
		}

		/// <summary>
		/// Each item is cloned through its wrapper, unwrapped back to a RequestData and added to a
		/// new ObjectList. The copy keeps the same read-only flag.
		/// </summary>
		public object Clone() {
			ObjectList ret = new ObjectList();
			for (int i=0; i<this.Count; i++) {
				ret.Add(UnwrapHelper(this[i].Clone()));
			}
			return new GlobalChargeResponseList(ret, this.readOnly);
		}
	}
	

	/// <summary>
	/// Adapts an untyped enumerator over stored records into a typed one. It only forwards MoveNext
	/// and Reset, so the usual rule applies: call MoveNext before reading Current.
	/// </summary>
	public class GlobalChargeResponseEnumerator : System.Collections.Generic.IEnumerator<GlobalChargeResponse>, System.IDisposable, System.Collections.IEnumerator {
		WrapDelegate Wrap;		
		private System.Collections.IEnumerator m_Enumerator = null;
		internal GlobalChargeResponseEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate wrap)
		{
			m_Enumerator = enumerator;
			Wrap = wrap;
		}
		
		/// <summary>
		/// Wrapping happens on each read of Current, so two reads at the same position return
		/// different wrapper objects over one record.
		/// </summary>
		protected object WrapHelper(object o) {
			return o == null? null: Wrap(o);
		}

		public GlobalChargeResponse Current {
			get {
				return (GlobalChargeResponse)WrapHelper(m_Enumerator.Current);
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
		/// Only drops the reference to the inner enumerator and does not dispose it, so this
		/// enumerator cannot be used after Dispose.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}
	}
}
