/*
 * Exposes a TSYS healthcare transaction result as read-only properties, plus a list and enumerator
 * for holding many such results. TSYSHealthCareResponse wraps one TransactionResult engine object;
 * each getter forwards to it and turns an EngineException into an InPayDirectException.
 * TSYSHealthCareResponseList keeps raw TransactionResult objects in its inner list. It unwraps
 * wrappers on the way in and builds new wrappers on the way out, so callers only ever see
 * TSYSHealthCareResponse values. The enumerator does the same wrapping for each element as
 * iteration reaches it.
 */
using PaymentGateway;


namespace nsoftware.InPayDirect {
	/**
	* The TSYSHealthCareResponse type.
	*/
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TSYSHealthCareResponse : System.ICloneable, System.IDisposable, IDescriptiveProps {
		/// <summary>
		/// The engine object every property reads from; it is null only after Dispose.
		/// </summary>
		private TransactionResult obj = null;
		public TSYSHealthCareResponse() {
			obj = new TransactionResult(); 
		}
		/// <summary>
		/// Shares the given engine object rather than copying it, so a wrapper built by the list
		/// reads the same instance the list stores.
		/// </summary>
		internal TSYSHealthCareResponse(TransactionResult obj) { 
			this.obj = obj; 
		}
		internal TransactionResult Unwrap() {
			return obj; 
		}

		/**
		* The pharmacy or healthcare balance remaining on the card.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string Balance {
			get {
				// Every getter follows this pattern: only EngineException is translated, and any
				// other exception passes through unchanged.
				try {
					return obj.GetBalance();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The 6 digit approval code returned for approved transactions.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try {
					// The getter needs the wrapped object to also be a ResponseData2; if it is
					// not, the cast throws InvalidCastException, which this catch does not
					// translate.
					return ((ResponseData2)obj).GetApprovalCode();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The amount that you sent as a request for the authorization.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string AuthorizedAmount {
			get {
				try {
					return obj.GetAuthorizedAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Denotes what system ran the authorization, Primary or Backup. If returned as Backup, the Primary system has failed. If using the integrated application, you must log in again to have the Primary processor.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string AuthSource {
			get {
				try {
					return obj.GetAuthSource();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The result of the Address Verification System processing. Only applicable for keyed transactions if prompted by the POS vendor and allowed for AMEX and Discover cards.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string AVSResult {
			get {
				try {
					return obj.GetAvsResult();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Represents a unique outcome of a failed operation.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string Code {
			get {
				try {
					return obj.GetCode();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The Card Verification Value result code.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string CVVResult {
			get {
				try {
					return ((ResponseData2)obj).GetCvvResult();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The retrieval number that you use for future retrieval or return inquiries.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string RetrievalNumber {
			get {
				try {
					return obj.GetRetrievalNumber();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Returned ACI value. If Authorized Amount field is blank then this field is ‘6’.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ReturnedACI {
			get {
				try {
					return obj.GetReturnedAci();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The response message and associated with the response code.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string Text {
			get {
				try {
					return obj.GetText();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The date on which the transaction was received at TSYS (the date at TSYS when the transaction was processed).
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionDate {
			get {
				try {
					return obj.GetTransactionDate();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The transaction ID assigned to the transaction.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionId {
			get {
				try {
					return obj.GetTransactionId();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The transaction number that you can use as the transaction number when completing or voiding the transaction.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionNumber {
			get {
				try {
					return obj.GetTransactionNumber();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The time the transaction completed processing within TSYS.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionTime {
			get {
				try {
					return obj.GetTransactionTime();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Used for level III or fleet processing where a field of the request data is entered incorrectly.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ValidationCode {
			get {
				try {
					return obj.GetValidationCode();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		/// <summary>
		/// After this the wrapper holds no engine object, so it must not be read again.
		/// </summary>
		public void Dispose() {
			if (!(obj == null) && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose(); 
			}
			obj = null; 
		}
		public object Clone() {
			// The copy wraps whatever the engine object's Clone returns; the cast requires that
			// result to be a TransactionResult.
			return new TSYSHealthCareResponse((TransactionResult)obj.Clone()); 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// When obj is null or lacks IDescriptiveProps, the result is an empty array rather
			// than null.
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetDescriptiveProps(); 
			} 
			else return new string[0]; 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Falls back to false under the same conditions that make GetDescriptiveProps return
			// an empty array.
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetShouldSerialize(); 
			} 
			else return false; 
		}
	}


	/**
	* Represents a list of TSYSHealthCareResponse instances.
	*/
	public sealed class TSYSHealthCareResponseList : System.ICloneable, System.Collections.Generic.IList<TSYSHealthCareResponse>, System.Collections.IList {
		
		/// <summary>
		/// Holds engine TransactionResult objects, or possibly wrappers, since Wrap and Unwrap
		/// accept both; every public member converts at this boundary.
		/// </summary>
		private System.Collections.IList m_List = null;
		private bool readOnly = false;
		/// <summary>
		/// The list is used as given, not copied, and the readOnly flag is fixed for this
		/// instance's lifetime.
		/// </summary>
		internal TSYSHealthCareResponseList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(TSYSHealthCareResponse value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Stores the wrapper's engine object, so later edits through that wrapper are visible
			// when the element is read back.
			m_List.Add(UnwrapHelper(value));
		}
		
		
		/// <summary>
		/// Membership is decided on the underlying engine objects, so two distinct wrappers around
		/// one TransactionResult count as the same element.
		/// </summary>
		public bool Contains(TSYSHealthCareResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		
		public int IndexOf(TSYSHealthCareResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		
		public void Insert(int index, TSYSHealthCareResponse value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		
		
		public bool Remove(TSYSHealthCareResponse value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// The result is taken from Contains before removal because the inner non-generic
			// Remove returns nothing.
			bool ret = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return ret;
		}
		
		
		public void CopyTo(TSYSHealthCareResponse[] array, int index) {
			System.Collections.IEnumerator e = GetEnumerator();
			// Copying stops silently once the array is full; for example, 5 elements into an array
			// of length 4 starting at index 2 copies only the first 2.
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		
		
		public System.Collections.Generic.IEnumerator<TSYSHealthCareResponse> GetEnumerator() { 
			// Wrapping happens element by element as the enumerator advances, not up front.
			return new TSYSHealthCareResponseEnumerator(m_List.GetEnumerator(), Wrap); 
		}
		

		public int Add(object value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}
		
		
		public bool Contains(object value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		
		public int IndexOf(object value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		
		public void Insert(int index, object value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		
		
		object System.Collections.IList.this[int index] {
			get {
				return WrapHelper(m_List[index]); 
			}
			set {
				if (readOnly)
					throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value); 
			}
		}
		
		
		public void Remove(object value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value)); 
		}
		
		
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		
		
		/// <summary>
		/// An object that is already a wrapper is returned as is; anything else must be a
		/// TransactionResult or the cast throws.
		/// </summary>
		private static object Wrap(object o) {
			if (o is TSYSHealthCareResponse)
				return o;
			else
				return new TSYSHealthCareResponse((TransactionResult)o);
		}
		
		
		/// <summary>
		/// Engine objects pass through unchanged; any value that is neither a TransactionResult nor
		/// a TSYSHealthCareResponse makes the cast throw InvalidCastException.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is TransactionResult)
				return o;
			else
				return ((TSYSHealthCareResponse)o).Unwrap();
		}
		
		
		/// <summary>
		/// Null elements stay null instead of being wrapped.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		
		
		private object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		

		public int Count { 
			get { 
				return m_List.Count; 
			} 
		}
		
		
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
		
		
		/// <summary>
		/// Each incoming element is cloned first, so this list never shares engine objects with
		/// coll; Add still throws if this list is read-only.
		/// </summary>
		public void AddRange(TSYSHealthCareResponseList coll) {
			foreach (TSYSHealthCareResponse obj in coll) {
				Add((TSYSHealthCareResponse)obj.Clone());
			}
		}
		
		
		public void Clear() {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear(); 
		}
		
		
		public bool IsFixedSize {
			get { 
				return m_List.IsFixedSize; 
			} 
		}
		
		
		/// <summary>
		/// Reports this wrapper's flag, which can differ from the inner list's own setting.
		/// </summary>
		public bool IsReadOnly {
			get { 
				return readOnly; 
			} 
		}
		
		
		public void RemoveAt(int index) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index); 
		}
		
		
		public TSYSHealthCareResponse this[int index] {
			get {
				// Each read builds a new wrapper, so list[0] and a second list[0] are different
				// objects over the same engine data.
				return (TSYSHealthCareResponse)WrapHelper(m_List[index]); 
			}
			set {
				if (readOnly)
					throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value); 
			}
		}
		
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new WrappingEnumerator(m_List.GetEnumerator(), Wrap); 
		}
		
		
		/// <summary>
		/// Produces a deep copy by cloning each element into a fresh ObjectList, and the copy keeps
		/// this list's read-only setting.
		/// </summary>
		public object Clone() { 
			ObjectList list = new ObjectList();
			for (int i = 0; i < Count; i++) {
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new TSYSHealthCareResponseList(list, readOnly); 
		}
	}


	/**
	* Represents an enumerator for a collection of TSYSHealthCareResponse instances.
	*/
	public class TSYSHealthCareResponseEnumerator : System.Collections.Generic.IEnumerator<TSYSHealthCareResponse> {
		private WrapDelegate Wrap;
		private System.Collections.IEnumerator m_Enumerator = null;
		/// <summary>
		/// The delegate is the list's Wrap, which turns each raw element into a
		/// TSYSHealthCareResponse.
		/// </summary>
		internal TSYSHealthCareResponseEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate w) {
			m_Enumerator = enumerator;
			Wrap = w;
		}
		protected object WrapHelper(object o) { 
			return o == null ? null : Wrap(o); 
		}
		
		public TSYSHealthCareResponse Current {
			get { 
				return (TSYSHealthCareResponse)WrapHelper(m_Enumerator.Current); 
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
		
		
		public void Reset()    { 
			m_Enumerator.Reset(); 
		}
		
		
		/// <summary>
		/// Only drops the reference; the inner enumerator is not disposed, and using this one
		/// afterwards has no enumerator to read.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null; 
		}
	}
}
