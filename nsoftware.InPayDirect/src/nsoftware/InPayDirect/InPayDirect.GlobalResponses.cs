/*
 * Wraps three kinds of gateway data objects (summary totals, benefit results and network
 * information) in public read-only types, each with a matching list and enumerator. Each wrapper
 * holds one PaymentGateway data object, forwards every property read to it, and rethrows an
 * EngineException as an InPayDirectException. The list types keep the raw data objects in an inner
 * IList: values are unwrapped on the way in, and fresh wrappers are built on the way out. A
 * read-only flag blocks each mutating list call. Enumerators and list clones reuse the same Wrap
 * and Unwrap helpers, so wrappers and raw data objects are both accepted as input.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using PaymentGateway;
namespace nsoftware.InPayDirect{
	/// <summary>
	/// The ExpandableObjectConverter lets a property grid expand an instance into its individual
	/// properties. The DefaultValue attributes below tell designers which value counts as
	/// unchanged.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
		public class GlobalSummaryResult : System.ICloneable,IDisposable,IDescriptiveProps{
		/// <summary>
		/// Starts from a new, empty data object, so every property reads whatever that object
		/// reports before any response has filled it.
		/// </summary>
		public GlobalSummaryResult() {
			obj = new PaymentGateway.SummaryResultData();
		}
		/// <summary>
		/// Stores the given data object by reference rather than copying it. A list element wrapped
		/// here and the item in the list's inner storage are therefore the same data.
		/// </summary>
		internal GlobalSummaryResult(PaymentGateway.SummaryResultData obj) {
			this.obj = obj;
		}
		/// <summary>
		/// Returns the held reference itself. The list types rely on this to store and compare raw
		/// data objects instead of wrappers.
		/// </summary>
		internal PaymentGateway.SummaryResultData Unwrap() {
			return obj;
		}
		/// <summary>
		/// The single piece of state. Dispose sets it to null, after which no property, Clone or
		/// Unwrap can be used.
		/// </summary>
		PaymentGateway.SummaryResultData obj =  null;
		/// <summary>
		/// Every property in this class follows the same pattern: a read-only getter that forwards
		/// to the data object and converts an EngineException into an InPayDirectException. Callers
		/// therefore only ever see the library's own exception type.
		/// </summary>
		[DefaultValue("")]
		public string AuthorizationAmount{
			get {
				try {
					
					return obj.GetAuthorizationAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Counts are ints with a designer default of 0. Amounts, by contrast, are returned as
		/// strings exactly as the data object gives them, with no parsing or rounding here.
		/// </summary>
		[DefaultValue(0)]
		public int AuthorizationCount{
			get {
				try {
					
					return obj.GetAuthorizationCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string CaptureAmount{
			get {
				try {
					
					return obj.GetCaptureAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int CaptureCount{
			get {
				try {
					
					return obj.GetCaptureCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string ForceCaptureAmount{
			get {
				try {
					
					return obj.GetForceCaptureAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int ForceCaptureCount{
			get {
				try {
					
					return obj.GetForceCaptureCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string PaymentType{
			get {
				try {
					
					return obj.GetPaymentType();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string PostAuthAmount{
			get {
				try {
					
					return obj.GetPostAuthAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int PostAuthCount{
			get {
				try {
					
					return obj.GetPostAuthCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string RefundAmount{
			get {
				try {
					
					return obj.GetRefundAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int RefundCount{
			get {
				try {
					
					return obj.GetRefundCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string RepeatSaleAmount{
			get {
				try {
					
					return obj.GetRepeatSaleAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int RepeatSaleCount{
			get {
				try {
					
					return obj.GetRepeatSaleCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string SaleAmount{
			get {
				try {
					
					return obj.GetSaleAmount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue(0)]
		public int SaleCount{
			get {
				try {
					
					return obj.GetSaleCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Taken from the data object as is. Nothing in this getter adds up the separate counts
		/// above.
		/// </summary>
		[DefaultValue(0)]
		public int TotalCount{
			get {
				try {
					
					return obj.GetTotalCount();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Disposes the inner object only when it implements IDisposable, and drops the reference
		/// in either case. A second call is harmless because obj is then null.
		/// </summary>
		public void Dispose() {
			if (obj!=null && (obj is IDisposable)){
				((System.IDisposable)obj).Dispose();
			}
			obj =  null;
		}
		/// <summary>
		/// Clones the inner data object and wraps the copy, so the clone shares no data with this
		/// instance. This needs obj to be non-null, so it must not be called after Dispose.
		/// </summary>
		public object Clone() {
			return new GlobalSummaryResult((PaymentGateway.SummaryResultData)obj.Clone());
		}
		
		/// <summary>
		/// Hidden from IntelliSense. Returns the inner object's list when it implements the
		/// descriptive-props interface, and otherwise an empty array rather than null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}
		
		/// <summary>
		/// Falls back to false when the inner object does not implement the interface, so such an
		/// instance is reported as having nothing to serialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
		
	}
	/// <summary>
	/// A typed view over an inner IList of raw SummaryResultData objects. Elements are wrapped on
	/// every read, so reading the same index twice returns two different wrapper objects over one
	/// shared data object.
	/// </summary>
	public sealed class GlobalSummaryResultList : System.ICloneable,IList<GlobalSummaryResult>,IList{
		/// <summary>
		/// Takes ownership of the given list without copying it. Changes made through this view are
		/// visible to whoever else holds that list, and the other way round.
		/// </summary>
		internal GlobalSummaryResultList(System.Collections.IList list,bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}
		
		IList m_List = null;
		/// <summary>
		/// Each mutating member checks readOnly first and throws NotSupportedException before the
		/// inner list is touched. Reading members never check the flag.
		/// </summary>
		public void Add(GlobalSummaryResult value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Compares unwrapped data objects, so a wrapper built around an element's data object
		/// matches that element even though the wrapper itself is a different object.
		/// </summary>
		public bool Contains(GlobalSummaryResult value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		public int IndexOf(GlobalSummaryResult value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		public void Insert(int index, GlobalSummaryResult value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index,UnwrapHelper(value));
		}
		
		/// <summary>
		/// The membership test has to run before the removal, because afterwards the item is gone.
		/// For example, removing a value that is not present gives Contains false, a no-op Remove,
		/// and a return of false.
		/// </summary>
		public bool Remove(GlobalSummaryResult value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		
		/// <summary>
		/// Copies until the list runs out or the array is full, and never throws for lack of room.
		/// With 3 elements, an array of length 4 and index 2, the first two land at positions 2 and
		/// 3 and the third is silently dropped. The enumerator already yields wrappers, so
		/// WrapHelper passes them through unchanged.
		/// </summary>
		public void CopyTo(GlobalSummaryResult[] array,int index){
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		/// <summary>
		/// Hands the static Wrap method to the enumerator, which converts each raw element only
		/// when Current is read.
		/// </summary>
		public IEnumerator<GlobalSummaryResult> GetEnumerator() {
			return new GlobalSummaryResultEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		
		/// <summary>
		/// Returns the index reported by the inner list's Add, which is how IList callers learn
		/// where the item went.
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
			m_List.Insert(index,UnwrapHelper(value));
		}

		/// <summary>
		/// Explicit IList indexer. It follows the same wrap-on-read and unwrap-on-write path as the
		/// typed indexer, but returns object.
		/// </summary>
		object IList.this[int index] {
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
		/// Reads the inner list directly, so each raw element is wrapped here. The same
		/// stop-when-full rule as the typed CopyTo applies.
		/// </summary>
		public void CopyTo(System.Array array,int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		/// <summary>
		/// Accepts either a wrapper, returned unchanged, or a raw data object, which is wrapped
		/// anew. Any other type fails the cast with InvalidCastException.
		/// </summary>
		static object Wrap(object o) {
			if (o is GlobalSummaryResult) return o; else
				return new GlobalSummaryResult((PaymentGateway.SummaryResultData)o);
		}

		/// <summary>
		/// The mirror of Wrap. Raw data objects pass through, and wrappers give up their held
		/// reference.
		/// </summary>
		static object Unwrap(object o) {
			if (o is PaymentGateway.SummaryResultData) return o; else
				return ((GlobalSummaryResult)o).Unwrap();
		}

		/// <summary>
		/// Lets null elements flow through both directions as null instead of reaching the casts in
		/// Wrap and Unwrap.
		/// </summary>
		object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}

		object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		public int Count{
			get {
				return m_List.Count;
			}
		}
		
		public bool IsSynchronized{
			get {
				return m_List.IsSynchronized;
			}
		}
		
		public object SyncRoot{
			get {
				return m_List.SyncRoot;
			}
		}
		
		/// <summary>
		/// Adds a clone of each element, not the element itself, so the two lists never share data
		/// objects. This still throws when this list is read-only.
		/// </summary>
		public void AddRange(GlobalSummaryResultList coll){
			foreach(GlobalSummaryResult el in coll) Add((GlobalSummaryResult)el.Clone());
		}
		
		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		public bool IsFixedSize{
			get {
				return m_List.IsFixedSize;
			}
		}
		
		/// <summary>
		/// Reports this view's own flag, not the inner list's read-only state.
		/// </summary>
		public bool IsReadOnly{
			get {
				return readOnly;
			}
		}
		
		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		/// <summary>
		/// A set stores only the unwrapped data object, so later reads return a new wrapper over
		/// that object rather than the instance that was assigned.
		/// </summary>
		public GlobalSummaryResult this[int index] {
			get {
				return ((GlobalSummaryResult)WrapHelper(m_List[index]));
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		/// <summary>
		/// The non-generic path wraps elements through a WrappingEnumerator with the same Wrap
		/// delegate.
		/// </summary>
		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		
		/// <summary>
		/// Deep copy: each element is read as a wrapper, cloned, and unwrapped back to a raw data
		/// object in a new ObjectList. The new list keeps this list's read-only flag.
		/// </summary>
		public object Clone() {
			ObjectList newColl = new ObjectList();
			for (int i = 0; i < Count; i++){
				newColl.Add(UnwrapHelper(this[i].Clone()));
			}
			return new GlobalSummaryResultList(newColl,readOnly);
		}
		
		/// <summary>
		/// Fixed at construction. No member changes it afterwards.
		/// </summary>
		private bool readOnly = false;
	}
	/// <summary>
	/// Adapts a raw IEnumerator to typed iteration. Movement is delegated to the inner enumerator,
	/// and each element is wrapped lazily when Current is read.
	/// </summary>
	public class GlobalSummaryResultEnumerator : IEnumerator<GlobalSummaryResult>, System.IDisposable, IEnumerator{
		
		/// <summary>
		/// The conversion supplied by the list, normally its static Wrap, so wrappers pass through
		/// and raw data objects get a new wrapper.
		/// </summary>
		private WrapDelegate Wrap;
		IEnumerator m_Enumerator = null;
		internal GlobalSummaryResultEnumerator(IEnumerator enumerator, WrapDelegate wrap) {
			m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		
		/// <summary>
		/// Guards null elements before the delegate is invoked, so a null in the list is yielded as
		/// null.
		/// </summary>
		protected object WrapHelper(object o) {
			return o == null ? null : Wrap.Invoke(o);
		}
		
		/// <summary>
		/// Builds a new wrapper on every access. Reading Current twice at the same position gives
		/// two distinct objects over one data object.
		/// </summary>
		public GlobalSummaryResult Current{ 
			get {
				return (GlobalSummaryResult)WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		object IEnumerator.Current{
			get {
				return WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		/// <summary>
		/// Forwards directly. The position and end-of-list behaviour are entirely those of the
		/// inner enumerator.
		/// </summary>
		public bool MoveNext(){
			return m_Enumerator.MoveNext();
		}
		public void Reset(){
			m_Enumerator.Reset();
		}
		
		/// <summary>
		/// Only drops the reference and does not dispose the inner enumerator. After this call,
		/// MoveNext, Reset and Current can no longer be used.
		/// </summary>
		public void Dispose(){
			m_Enumerator = null;
		}
	}
	/// <summary>
	/// Same wrapper pattern as the summary type above, over an EbtResult holding one benefit
	/// transaction's fields.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
		public class GlobalBenefitResponse : System.ICloneable,IDisposable,IDescriptiveProps{
		/// <summary>
		/// Starts from a new, empty EbtResult. The internal constructor instead wraps an existing
		/// one by reference.
		/// </summary>
		public GlobalBenefitResponse() {
			obj = new PaymentGateway.EbtResult();
		}
		internal GlobalBenefitResponse(PaymentGateway.EbtResult obj) {
			this.obj = obj;
		}
		internal PaymentGateway.EbtResult Unwrap() {
			return obj;
		}
		/// <summary>
		/// Set to null by Dispose. Each getter below dereferences it directly.
		/// </summary>
		PaymentGateway.EbtResult obj =  null;
		/// <summary>
		/// Like every property here, a read-only string forwarded to the data object with
		/// EngineException converted. Note that this property's name differs from the getter it
		/// calls.
		/// </summary>
		[DefaultValue("")]
		public string CashBenefitsBalance{
			get {
				try {
					
					return obj.GetCashBenefitBalance();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string FoodStampBalance{
			get {
				try {
					
					return obj.GetFoodStampBalance();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string ApprovalCode{
			get {
				try {
					
					return obj.GetApprovalCode();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string BatchNumber{
			get {
				try {
					
					return obj.GetBatchNumber();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string CardType{
			get {
				try {
					
					return obj.GetCardType();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string Code{
			get {
				try {
					
					return obj.GetCode();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string HostCode{
			get {
				try {
					
					return obj.GetHostCode();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string Message{
			get {
				try {
					
					return obj.GetMessage();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string MessageDetail{
			get {
				try {
					
					return obj.GetMessageDetail();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string PNRef{
			get {
				try {
					
					return obj.GetPNRef();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Returned exactly as the data object holds it, with no decoding in this class.
		/// </summary>
		[DefaultValue("")]
		public string Data{
			get {
				try {
					
					return obj.GetData();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string MerchantCode{
			get {
				try {
					
					return obj.GetMerchantCode();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string InvoiceNumber{
			get {
				try {
					
					return obj.GetInvoiceNumber();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Disposes the inner EbtResult only when it implements IDisposable, and then nulls the
		/// reference in every case.
		/// </summary>
		public void Dispose() {
			if (obj!=null && (obj is IDisposable)){
				((System.IDisposable)obj).Dispose();
			}
			obj =  null;
		}
		/// <summary>
		/// Clones the EbtResult before wrapping it, so the returned response is independent of this
		/// one.
		/// </summary>
		public object Clone() {
			return new GlobalBenefitResponse((PaymentGateway.EbtResult)obj.Clone());
		}
		
		/// <summary>
		/// Falls back to an empty array, and GetShouldSerialize below falls back to false, when the
		/// inner object lacks the interface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
		
	}
	/// <summary>
	/// Typed, optionally read-only view over an inner IList of raw EbtResult objects, with the same
	/// wrap-on-read and unwrap-on-write rules as the summary list.
	/// </summary>
	public sealed class GlobalBenefitResponseList : System.ICloneable,IList<GlobalBenefitResponse>,IList{
		/// <summary>
		/// Uses the given list itself as storage, so it is shared with whoever created it.
		/// </summary>
		internal GlobalBenefitResponseList(System.Collections.IList list,bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}
		
		IList m_List = null;
		public void Add(GlobalBenefitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		public bool Contains(GlobalBenefitResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		public int IndexOf(GlobalBenefitResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		public void Insert(int index, GlobalBenefitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index,UnwrapHelper(value));
		}
		
		/// <summary>
		/// Tests membership before removing so that it can report whether anything was taken out. A
		/// missing value returns false without error.
		/// </summary>
		public bool Remove(GlobalBenefitResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		
		/// <summary>
		/// Stops at the end of the array instead of throwing. With 5 elements, an array of length 3
		/// and index 0, only the first three are copied.
		/// </summary>
		public void CopyTo(GlobalBenefitResponse[] array,int index){
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		public IEnumerator<GlobalBenefitResponse> GetEnumerator() {
			return new GlobalBenefitResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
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
			m_List.Insert(index,UnwrapHelper(value));
		}

		object IList.this[int index] {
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
		
		public void CopyTo(System.Array array,int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		/// <summary>
		/// Returns wrappers unchanged and wraps raw EbtResult objects. Any other object fails the
		/// cast.
		/// </summary>
		static object Wrap(object o) {
			if (o is GlobalBenefitResponse) return o; else
				return new GlobalBenefitResponse((PaymentGateway.EbtResult)o);
		}

		/// <summary>
		/// Lets callers pass either wrappers or raw EbtResult objects to Add, Contains, IndexOf and
		/// Remove.
		/// </summary>
		static object Unwrap(object o) {
			if (o is PaymentGateway.EbtResult) return o; else
				return ((GlobalBenefitResponse)o).Unwrap();
		}

		object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}

		/// <summary>
		/// Null bypasses Unwrap, so a null can be stored, searched for or removed like any other
		/// element.
		/// </summary>
		object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		public int Count{
			get {
				return m_List.Count;
			}
		}
		
		public bool IsSynchronized{
			get {
				return m_List.IsSynchronized;
			}
		}
		
		public object SyncRoot{
			get {
				return m_List.SyncRoot;
			}
		}
		
		/// <summary>
		/// Clones each incoming element, so changing the source list afterwards does not affect the
		/// added entries.
		/// </summary>
		public void AddRange(GlobalBenefitResponseList coll){
			foreach(GlobalBenefitResponse el in coll) Add((GlobalBenefitResponse)el.Clone());
		}
		
		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		public bool IsFixedSize{
			get {
				return m_List.IsFixedSize;
			}
		}
		
		public bool IsReadOnly{
			get {
				return readOnly;
			}
		}
		
		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		/// <summary>
		/// Reads return a new wrapper each time. Writes store the underlying EbtResult after the
		/// read-only check.
		/// </summary>
		public GlobalBenefitResponse this[int index] {
			get {
				return ((GlobalBenefitResponse)WrapHelper(m_List[index]));
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		
		/// <summary>
		/// Copies element by element into a new ObjectList of cloned raw results, and keeps the
		/// read-only flag.
		/// </summary>
		public object Clone() {
			ObjectList newColl = new ObjectList();
			for (int i = 0; i < Count; i++){
				newColl.Add(UnwrapHelper(this[i].Clone()));
			}
			return new GlobalBenefitResponseList(newColl,readOnly);
		}
		
		private bool readOnly = false;
	}
	/// <summary>
	/// Lazily wraps each raw element from the inner enumerator when Current is read. Moving and
	/// resetting go straight to that enumerator.
	/// </summary>
	public class GlobalBenefitResponseEnumerator : IEnumerator<GlobalBenefitResponse>, System.IDisposable, IEnumerator{
		
		private WrapDelegate Wrap;
		IEnumerator m_Enumerator = null;
		internal GlobalBenefitResponseEnumerator(IEnumerator enumerator, WrapDelegate wrap) {
			m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		
		protected object WrapHelper(object o) {
			// Invokes the delegate the list supplied, unless the element is null.
			return o == null ? null : Wrap.Invoke(o);
		}
		
		public GlobalBenefitResponse Current{ 
			get {
				return (GlobalBenefitResponse)WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		object IEnumerator.Current{
			get {
				return WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		public bool MoveNext(){
			return m_Enumerator.MoveNext();
		}
		public void Reset(){
			m_Enumerator.Reset();
		}
		
		/// <summary>
		/// Releases only the reference, so the enumerator is unusable afterwards, while the inner
		/// enumerator is left undisposed.
		/// </summary>
		public void Dispose(){
			m_Enumerator = null;
		}
	}
	/// <summary>
	/// Same wrapper pattern again, over a NetworkInfoData object describing one network entry.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
		public class GlobalNetworkResponse : System.ICloneable,IDisposable,IDescriptiveProps{
		/// <summary>
		/// A public instance starts with a new, empty NetworkInfoData. Instances coming from a list
		/// share the data object stored there.
		/// </summary>
		public GlobalNetworkResponse() {
			obj = new PaymentGateway.NetworkInfoData();
		}
		internal GlobalNetworkResponse(PaymentGateway.NetworkInfoData obj) {
			this.obj = obj;
		}
		internal PaymentGateway.NetworkInfoData Unwrap() {
			return obj;
		}
		/// <summary>
		/// Nulled by Dispose. Every getter dereferences it without a check.
		/// </summary>
		PaymentGateway.NetworkInfoData obj =  null;
		[DefaultValue("")]
		public string AuthorizerNumber{
			get {
				try {
					
					return obj.GetAuthorizerNumber();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string Code{
			get {
				try {
					
					return obj.GetCode();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string NetworkId{
			get {
				try {
					
					return obj.GetNetworkId();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		[DefaultValue("")]
		public string NetworkName{
			get {
				try {
					
					return obj.GetNetworkName();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// The only boolean property in this file. Its designer default is false, and it is
		/// forwarded with the same exception conversion.
		/// </summary>
		[DefaultValue(false)]
		public bool OfflineSupported{
			get {
				try {
					
					return obj.GetOfflineSupported();
				} catch(EngineException ex){
					throw new InPayDirectException(ex);
				}
			}
		}
		
		/// <summary>
		/// Conditional disposal of the inner object, followed by clearing the reference in either
		/// case.
		/// </summary>
		public void Dispose() {
			if (obj!=null && (obj is IDisposable)){
				((System.IDisposable)obj).Dispose();
			}
			obj =  null;
		}
		/// <summary>
		/// Produces an independent copy by cloning NetworkInfoData before wrapping it.
		/// </summary>
		public object Clone() {
			return new GlobalNetworkResponse((PaymentGateway.NetworkInfoData)obj.Clone());
		}
		
		/// <summary>
		/// Empty array, or false from GetShouldSerialize, when the data object does not implement
		/// the descriptive-props interface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
		
	}
	/// <summary>
	/// Typed view over an inner IList of raw NetworkInfoData objects. Mutation is blocked when the
	/// read-only flag is set, and each read yields a new wrapper.
	/// </summary>
	public sealed class GlobalNetworkResponseList : System.ICloneable,IList<GlobalNetworkResponse>,IList{
		/// <summary>
		/// Keeps a reference to the caller's list instead of copying it.
		/// </summary>
		internal GlobalNetworkResponseList(System.Collections.IList list,bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}
		
		IList m_List = null;
		public void Add(GlobalNetworkResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		
		public bool Contains(GlobalNetworkResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		public int IndexOf(GlobalNetworkResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		public void Insert(int index, GlobalNetworkResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index,UnwrapHelper(value));
		}
		
		/// <summary>
		/// Checks Contains first so that the result reflects whether the item was present before
		/// removal.
		/// </summary>
		public bool Remove(GlobalNetworkResponse value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool result = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return result;
		}
		
		/// <summary>
		/// Copies at most array.Length minus index elements. Anything beyond that is dropped
		/// without an exception.
		/// </summary>
		public void CopyTo(GlobalNetworkResponse[] array,int index){
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		public IEnumerator<GlobalNetworkResponse> GetEnumerator() {
			return new GlobalNetworkResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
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
			m_List.Insert(index,UnwrapHelper(value));
		}

		object IList.this[int index] {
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
		/// Walks the raw inner list and wraps each element, with the same stop-when-full rule as
		/// the typed overload.
		/// </summary>
		public void CopyTo(System.Array array,int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);

		}
		
		/// <summary>
		/// Passes wrappers through and wraps raw NetworkInfoData. Any other type raises
		/// InvalidCastException at the cast.
		/// </summary>
		static object Wrap(object o) {
			if (o is GlobalNetworkResponse) return o; else
				return new GlobalNetworkResponse((PaymentGateway.NetworkInfoData)o);
		}

		/// <summary>
		/// Extracts the stored data object from a wrapper, so comparisons in the inner list are
		/// made on data objects.
		/// </summary>
		static object Unwrap(object o) {
			if (o is PaymentGateway.NetworkInfoData) return o; else
				return ((GlobalNetworkResponse)o).Unwrap();
		}

		object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}

		object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		public int Count{
			get {
				return m_List.Count;
			}
		}
		
		public bool IsSynchronized{
			get {
				return m_List.IsSynchronized;
			}
		}
		
		public object SyncRoot{
			get {
				return m_List.SyncRoot;
			}
		}
		
		/// <summary>
		/// Appends clones of the source elements and fails with NotSupportedException when this
		/// list is read-only.
		/// </summary>
		public void AddRange(GlobalNetworkResponseList coll){
			foreach(GlobalNetworkResponse el in coll) Add((GlobalNetworkResponse)el.Clone());
		}
		
		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		public bool IsFixedSize{
			get {
				return m_List.IsFixedSize;
			}
		}
		
		public bool IsReadOnly{
			get {
				return readOnly;
			}
		}
		
		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		/// <summary>
		/// Each get creates a new wrapper, and each set stores only the unwrapped data object.
		/// </summary>
		public GlobalNetworkResponse this[int index] {
			get {
				return ((GlobalNetworkResponse)WrapHelper(m_List[index]));
			}
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
		}
		
		/// <summary>
		/// Builds an independent list of cloned raw elements in a new ObjectList with the same
		/// read-only setting.
		/// </summary>
		public object Clone() {
			ObjectList newColl = new ObjectList();
			for (int i = 0; i < Count; i++){
				newColl.Add(UnwrapHelper(this[i].Clone()));
			}
			return new GlobalNetworkResponseList(newColl,readOnly);
		}
		
		private bool readOnly = false;
	}
	/// <summary>
	/// Typed iterator that converts raw elements to wrappers on each read of Current and forwards
	/// movement to the inner enumerator.
	/// </summary>
	public class GlobalNetworkResponseEnumerator : IEnumerator<GlobalNetworkResponse>, System.IDisposable, IEnumerator{
		
		private WrapDelegate Wrap;
		IEnumerator m_Enumerator = null;
		internal GlobalNetworkResponseEnumerator(IEnumerator enumerator, WrapDelegate wrap) {
			m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		
		/// <summary>
		/// Null elements are returned as null without calling the delegate.
		/// </summary>
		protected object WrapHelper(object o) {
			return o == null ? null : Wrap.Invoke(o);
		}
		
		public GlobalNetworkResponse Current{ 
			get {
				return (GlobalNetworkResponse)WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		object IEnumerator.Current{
			get {
				return WrapHelper(m_Enumerator.Current) ;
			}
		}
		
		public bool MoveNext(){
			return m_Enumerator.MoveNext();
		}
		public void Reset(){
			m_Enumerator.Reset();
		}
		
		/// <summary>
		/// Clears the inner reference without disposing it. Any later call on this enumerator
		/// cannot reach the inner enumerator.
		/// </summary>
		public void Dispose(){
			m_Enumerator = null;
		}
	}
}
