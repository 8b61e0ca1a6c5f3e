using PaymentGateway;


namespace nsoftware.InPayDirect {
	/**
	* The TSYSHCTransactionResult type.
	*/
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TSYSHCTransactionResult : System.ICloneable, System.IDisposable, IDescriptiveProps {
		/// <summary>
		/// Every property reads through this wrapped instance, so after Dispose sets it to null any
		/// property access or Clone fails with a NullReferenceException rather than an
		/// InPayDirectException.
		/// </summary>
		private ExtendedResponseFields obj = null;
		/// <summary>
		/// A fresh instance owns its own empty backing object, so a new result reports the defaults
		/// named in the DefaultValue attributes.
		/// </summary>
		public TSYSHCTransactionResult() {
			obj = new ExtendedResponseFields(); 
		}
		/// <summary>
		/// Wraps an existing backing object without copying it; the list classes use this, so
		/// several wrappers can share and mutate the same underlying result.
		/// </summary>
		internal TSYSHCTransactionResult(ExtendedResponseFields obj) { 
			this.obj = obj; 
		}
		/// <summary>
		/// Hands out the live backing object, not a copy, so lists store and compare the inner
		/// objects rather than the wrappers.
		/// </summary>
		internal ExtendedResponseFields Unwrap() {
			return obj; 
		}

		/**
		* The batch-level response code of the last data sync. Contains either V000, a URL directive from TSYS, or an error code.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string BatchResponseCode {
			get {
				// Engine failures are rethrown as InPayDirectException so callers only need to
				// catch the library's public exception type; any other exception passes through
				// unchanged.
				try {
					return obj.CustomerCode();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The explanation of the last batch-level response code.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string BatchResponseText {
			get {
				try {
					return obj.DestinationZip();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The result of the last transaction batch-level authorization request. Either InBalance (good) or OutOfBalance (bad).
		*/
		[System.ComponentModel.DefaultValue("")]
		public string BatchStatus {
			get {
				try {
					return obj.DestinationCountry();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This field contains the last four digits of the Account Number (unmasked). This is an optional field included in the authorization response that is only populated when all of the following are true: Customer Code Validation in the Merchant Profile is turned off and/or Card Number Request flag in the Merchant Profile is turned on and the Issuer in the Account Number Range Configuration for the account has Account Validation turned on and the TSYS account confirm was successful. (Number only. Format: 4n)
		*/
		[System.ComponentModel.DefaultValue("")]
		public string CardLast4 {
			get {
				try {
					// Some fields are read through a cast to BatchDetailResultCore; this relies on
					// the backing object deriving from that type, and an InvalidCastException here
					// would not be converted by the catch below.
					return ((BatchDetailResultCore)obj).GetCardLast4();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the Card Level Result for Level III processing.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string CardLevelResult {
			get {
				try {
					return obj.ShipToName();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the card type.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string CardType {
			get {
				try {
					return obj.GetCardType();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the electronic commerce indicator for the transaction.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ECI {
			get {
				try {
					return obj.ShipToState();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Indicates whether the response should include physical, virtual, or both goods in the response.
		*/
		[System.ComponentModel.DefaultValue(ResultGoodsIndicators.rgiDoNotSend)]
		public ResultGoodsIndicators GoodsIndicator {
			get {
				try {
					// The raw value is cast straight to the enum without range checking, so an
					// unexpected code comes back as an unnamed enum value instead of an error.
					return (ResultGoodsIndicators)obj.DutyAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The amount of the gratuity added to the check or credit card charge. Type=Monetary. Format=12,2. No Default. Required (if available).
		*/
		[System.ComponentModel.DefaultValue("")]
		public string GratuityAmount {
			get {
				try {
					return obj.ShipToCountry();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* An unique alphanumeric value assigned to the transaction by you. Type=alphanumeric. Format=9n. No Default. Required if Level II, or Level III data is submitted.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string InvoiceNumber {
			get {
				try {
					return obj.OrderDate();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Contains the value of the PayPass network.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string NetworkId {
			get {
				try {
					return obj.CardholderName();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Indicator that shows whether the authorization request to be processed is for partial shipment of the order, that is, whether the amount of goods is to be shipped in more than one shipment.
		*/
		[System.ComponentModel.DefaultValue(false)]
		public bool PartialShipmentIndicator {
			get {
				try {
					return obj.IsDiscounted();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* An order identifier used by Card Issuers as a reference between an authorization and a reversal.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string PurchaseId {
			get {
				try {
					return obj.ProductCode();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Indicator of routing preference for this transaction.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string RequestedACI {
			get {
				try {
					return obj.UnitOfMeasure();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the value of the retrieval reference number.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string RetrievalNumber {
			get {
				try {
					// Same cast dependency on BatchDetailResultCore as CardLast4.
					return ((BatchDetailResultCore)obj).GetRetrievalNumber();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This field displays the amount and currency code for settlement to the merchant. The ISO Currency Code will reflect the settlement currency code in the merchant profile. Refer to Settlement Amount and Dynamic Currency Conversion in the Integration Guide for additional detail. If dynamic currency conversion (DCC) is applied to a transaction, this field is mandatory. Format=12n.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string SettlementAmount {
			get {
				try {
					return ((BatchDetailResultCore)obj).GetSettlementAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The status code according to norms set by ANSI Standard x9.23.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TrackStatusCode {
			get {
				try {
					return obj.TaxDescription();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This will carry the amount, in cents, of the item enumerated in the 3000 Record Transaction Amount, CashBackAmount, or GratuityAmount.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionAmount {
			get {
				try {
					return obj.GetTransactionAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Contains the value of the transaction fee.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TransactionFee {
			get {
				try {
					return obj.MerchantVat();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the transaction Number that can be used later for void, return, completion or inquiry transaction.
		*/
		[System.ComponentModel.DefaultValue(0)]
		public int TransactionNumber {
			get {
				try {
					// Returned as int while the health care response exposes its transaction
					// number as a string; keep the types distinct when mapping between the two.
					return ((BatchDetailResultCore)obj).GetTransactionNumber();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The type of the authorization transaction.
		*/
		[System.ComponentModel.DefaultValue(AuthTransactionTypes.atUnknown)]
		public AuthTransactionTypes TransactionType {
			get {
				try {
					// Unchecked enum cast, as with GoodsIndicator.
					return (AuthTransactionTypes)obj.GetTransactionType();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The batch number for the transaction.
		*/
		[System.ComponentModel.DefaultValue(0)]
		public int BatchNumber {
			get {
				try {
					return obj.FreightAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The tax amount that is to be applied to the transaction. Format 12n, two assumed decimals, no commas or decimal points.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string TaxAmount {
			get {
				try {
					return obj.DiscountAmount();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
			// One of only two writable fields on this type; the write goes straight into the
			// shared backing object, so it is visible through every wrapper or list holding that
			// object.
			set {
				try {
					obj.SetDiscountAmount(value);
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Indicates whether the transaction is to be considered (fully or partially) exempt from tax.
		*/
		[System.ComponentModel.DefaultValue(false)]
		public bool IsTaxExempt {
			get {
				try {
					return obj.IsTaxExempt();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
			// Writable like TaxAmount, with the same shared-object effect.
			set {
				try {
					obj.SetTaxExempt(value);
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Provides the outcome of the last installment authorization.
		*/
		[System.ComponentModel.DefaultValue(InstallmentAdvices.ivNoDataPresent)]
		public InstallmentAdvices InstallmentAdvice {
			get {
				try {
					// Unchecked enum cast, as with GoodsIndicator.
					return (InstallmentAdvices)obj.CommercialTaxAmount();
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
					return obj.ShipToAddress();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* The approval code for the transaction. The provider gives this to you when the transaction was approved.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try {
					return obj.InvoiceNumber();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* This field provides the reason code for your service provider to use the transaction in downgrading calculations.
		*/
		[System.ComponentModel.DefaultValue("")]
		public string AVSResult {
			get {
				try {
					return obj.PurchaseOrder();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* Contains the value returned by the card issuer for the Card Verification Value (CVV).
		*/
		[System.ComponentModel.DefaultValue("")]
		public string CVVResult {
			get {
				try {
					return obj.ShipToCity();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		
		/**
		* If ACI attached is blank and requested ACI is NOT blank, then this value is "A".
		*/
		[System.ComponentModel.DefaultValue("")]
		public string ReturnedACI {
			get {
				try {
					return obj.UnitPrice();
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
					return obj.TaxRate();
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
					return obj.MerchantRef();
				}
				catch (EngineException ex) {
					throw new InPayDirectException(ex);
				} 
			}
		}
		/// <summary>
		/// Disposes the backing object only when it implements IDisposable, then drops the
		/// reference; a second call is harmless because the null check skips the dispose.
		/// </summary>
		public void Dispose() {
			if (!(obj == null) && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose(); 
			}
			obj = null; 
		}
		/// <summary>
		/// Produces an independent wrapper around a cloned backing object, so edits to the copy do
		/// not reach the original; calling this after Dispose throws because obj is null.
		/// </summary>
		public object Clone() {
			return new TSYSHCTransactionResult((ExtendedResponseFields)obj.Clone()); 
		}
		/// <summary>
		/// Hidden from IntelliSense because these two members exist for designer and serialization
		/// support rather than for callers.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// A backing object that does not describe itself yields an empty list rather than
			// null.
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetDescriptiveProps(); 
			} 
			else return new string[0]; 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Without descriptive support the object is treated as having nothing to serialize.
			if (obj is IDescriptiveProps) { 
				return ((IDescriptiveProps)obj).GetShouldSerialize(); 
			} 
			else return false; 
		}
	}


	/**
	* Represents a list of TSYSHCTransactionResult instances.
	*/
	public sealed class TSYSHCTransactionResultList : System.ICloneable, System.Collections.Generic.IList<TSYSHCTransactionResult>, System.Collections.IList {
		
		/// <summary>
		/// Holds raw ExtendedResponseFields objects, not wrappers; every public member converts at
		/// the boundary, so a new instance is wrapped on each read.
		/// </summary>
		private System.Collections.IList m_List = null;
		/// <summary>
		/// Fixed at construction; every mutating member checks it, so a new mutator must do the
		/// same.
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// Takes the given list by reference, so a caller keeping that list can still change the
		/// contents even when readOnly is true.
		/// </summary>
		internal TSYSHCTransactionResultList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(TSYSHCTransactionResult value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		
		/// <summary>
		/// Containment and lookup compare the unwrapped backing objects, so two different wrappers
		/// around the same inner object count as equal.
		/// </summary>
		public bool Contains(TSYSHCTransactionResult value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		
		public int IndexOf(TSYSHCTransactionResult value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		
		public void Insert(int index, TSYSHCTransactionResult value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		
		
		/// <summary>
		/// Reports whether the item was present before removing, since the non-generic IList.Remove
		/// returns nothing.
		/// </summary>
		public bool Remove(TSYSHCTransactionResult value) {
			if (readOnly)
				throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool ret = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return ret;
		}
		
		
		/// <summary>
		/// Stops quietly once the array is full instead of throwing, so a short target array
		/// receives a truncated copy.
		/// </summary>
		public void CopyTo(TSYSHCTransactionResult[] array, int index) {
			System.Collections.IEnumerator e = GetEnumerator();
			// Current already yields a wrapper; WrapHelper passes existing wrappers through
			// unchanged.
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		
		
		public System.Collections.Generic.IEnumerator<TSYSHCTransactionResult> GetEnumerator() { 
			return new TSYSHCTransactionResultEnumerator(m_List.GetEnumerator(), Wrap); 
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
		/// Accepts either form so it can sit behind the enumerators no matter whether the inner
		/// list holds wrappers or raw objects; anything else fails the cast.
		/// </summary>
		private static object Wrap(object o) {
			if (o is TSYSHCTransactionResult)
				return o;
			else
				return new TSYSHCTransactionResult((ExtendedResponseFields)o);
		}
		
		
		/// <summary>
		/// Accepts either form for the same reason as Wrap; any other object type throws
		/// InvalidCastException.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is ExtendedResponseFields)
				return o;
			else
				return ((TSYSHCTransactionResult)o).Unwrap();
		}
		
		
		/// <summary>
		/// Null entries stay null instead of being wrapped, so a null in the inner list reads back
		/// as null.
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
		/// Adds clones rather than the caller's items, so the two lists never share backing
		/// objects; still throws on a read-only list.
		/// </summary>
		public void AddRange(TSYSHCTransactionResultList coll) {
			foreach (TSYSHCTransactionResult obj in coll) {
				Add((TSYSHCTransactionResult)obj.Clone());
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
		
		
		/// <summary>
		/// Each get returns a new wrapper, so reference equality between two reads of the same
		/// index is false even though the inner object is the same.
		/// </summary>
		public TSYSHCTransactionResult this[int index] {
			get {
				return (TSYSHCTransactionResult)WrapHelper(m_List[index]); 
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
		/// Deep copy: each element is cloned into a new ObjectList and the read-only flag is
		/// carried over.
		/// </summary>
		public object Clone() { 
			ObjectList list = new ObjectList();
			for (int i = 0; i < Count; i++) {
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new TSYSHCTransactionResultList(list, readOnly); 
		}
	}


	/**
	* Represents an enumerator for a collection of TSYSHCTransactionResult instances.
	*/
	public class TSYSHCTransactionResultEnumerator : System.Collections.Generic.IEnumerator<TSYSHCTransactionResult> {
		/// <summary>
		/// Supplied by the list so the enumerator converts raw inner items to public wrappers on
		/// each read of Current.
		/// </summary>
		private WrapDelegate Wrap;
		private System.Collections.IEnumerator m_Enumerator = null;
		internal TSYSHCTransactionResultEnumerator(System.Collections.IEnumerator enumerator, WrapDelegate w) {
			m_Enumerator = enumerator;
			Wrap = w;
		}
		protected object WrapHelper(object o) { 
			return o == null ? null : Wrap(o); 
		}
		
		public TSYSHCTransactionResult Current {
			get { 
				return (TSYSHCTransactionResult)WrapHelper(m_Enumerator.Current); 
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
		/// Only drops the inner enumerator; any call after this throws NullReferenceException.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null; 
		}
	}
}
