/*
 * Exposes three kinds of engine records (batch responses, batch totals and name/value setup
 * fields) as public wrapper objects, each paired with a list type and an enumerator. Each wrapper
 * holds one core object, forwards every property read to a getter on that core and converts the
 * engine's EngineException into InPayDirectException. Each list keeps core objects in an IList it
 * is handed at construction. It unwraps wrappers on the way in and builds new wrappers around
 * cores on the way out, so the wrapper a caller reads is not the object stored. A read-only flag
 * fixed at construction makes every mutating list member throw NotSupportedException, while reads
 * stay allowed.
 */
namespace nsoftware.InPayDirect {
#region GlobalBatchResponse
	/// <summary>
	/// The ExpandableObjectConverter lets a property grid expand this object into its properties.
	/// Every public property is get-only and is read from the core on each access, so no value is
	/// cached in the wrapper.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GlobalBatchResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The public constructor makes a fresh core. The internal one below adopts a core it is
		/// given without copying it, which is how list reads share one core between the stored item
		/// and each wrapper handed out.
		/// </summary>
		public GlobalBatchResponse() {
			obj = new PaymentGateway.BatchResponseCore();
		}
		
		internal GlobalBatchResponse(PaymentGateway.BatchResponseCore obj) {
			this.obj = obj;
		}
		
		/// <summary>
		/// Hands back the same core instance, so a list can store the core itself rather than the
		/// wrapper.
		/// </summary>
		internal PaymentGateway.BatchResponseCore Unwrap() {
			return obj;
		}
		
		/// <summary>
		/// Set by a constructor and cleared only by Dispose. Each getter dereferences it, so the
		/// wrapper must not be read after Dispose.
		/// </summary>
		private PaymentGateway.BatchResponseCore obj = null;

		/// <summary>
		/// DefaultValue is designer and serialization metadata only and does not set anything. Each
		/// getter below calls the core on every read, rethrows an EngineException wrapped in
		/// InPayDirectException, and lets any other exception pass through unchanged.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try {
					return obj.GetApprovalCode();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string BatchNumber {
			get {
				try {
					return obj.GetBatchNumber();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Code {
			get {
				try {
					return obj.GetCode();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Message {
			get {
				try {
					return obj.GetMessage();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string MessageDetail {
			get {
				try {
					return obj.GetMessageDetail();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string NetTransAmount {
			get {
				try {
					return obj.GetNetTransAmount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		/// <summary>
		/// The int properties declare 0 as their default, matching the numeric type; the string
		/// ones declare "".
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int NetTransCount {
			get {
				try {
					return obj.GetNetTransCount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string SettleDate {
			get {
				try {
					return obj.GetSettleDate();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}



		/// <summary>
		/// Disposes the core only when it implements IDisposable, then clears the field in either
		/// case. A wrapper read from a list shares its core with the stored item, so disposing that
		/// wrapper also disposes the core the list still holds.
		/// </summary>
		public void Dispose()
		{
			if(obj != null && obj is System.IDisposable)
			{
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Builds a new wrapper around whatever the core's Clone returns, cast back to
		/// BatchResponseCore. The result does not share this wrapper's field, so disposing one
		/// wrapper does not clear the other's reference.
		/// </summary>
		public object Clone()
		{
			return new GlobalBatchResponse((PaymentGateway.BatchResponseCore)obj.Clone());
		}

		/// <summary>
		/// Hidden from IntelliSense. Forwards to the core when it implements IDescriptiveProps, and
		/// otherwise returns an empty array rather than null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[]{};
		}

		/// <summary>
		/// Same forwarding as GetDescriptiveProps; when the core lacks the interface the answer is
		/// false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}

	}
	/// <summary>
	/// Typed list view over an untyped IList of BatchResponseCore objects. Items go in unwrapped
	/// and come out freshly wrapped, and every mutator checks readOnly before touching m_List.
	/// </summary>
	public sealed class GlobalBatchResponseList : System.ICloneable, System.Collections.Generic.IList<GlobalBatchResponse>, System.Collections.IList  {

		/// <summary>
		/// Items added through this class are stored as cores, and a null value is stored as null.
		/// </summary>
		private System.Collections.IList m_List = null;
		private bool readOnly = false;
		
		/// <summary>
		/// Internal, so only this assembly creates lists. The IList is adopted, not copied, so
		/// changes made to it elsewhere show through this view.
		/// </summary>
		internal GlobalBatchResponseList(System.Collections.IList list, bool readOnly)
		{
			m_List = list;
			this.readOnly = readOnly;
		}

		/// <summary>
		/// The read-only check comes first, so a refused call leaves m_List untouched.
		/// </summary>
		public void Add(GlobalBatchResponse value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		/// <summary>
		/// Contains and IndexOf search for the unwrapped core, so a wrapper freshly produced by the
		/// indexer still finds its own item. Both work on read-only lists.
		/// </summary>
		public bool Contains(GlobalBatchResponse value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalBatchResponse value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalBatchResponse value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		/// <summary>
		/// Asks Contains before removing so it can report whether the item was present. For an
		/// absent item it returns false and m_List.Remove leaves the list unchanged.
		/// </summary>
		public bool Remove(GlobalBatchResponse value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			bool contained = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return contained;
		}

		/// <summary>
		/// The enumerator already yields wrappers, and Wrap passes an existing wrapper through, so
		/// wrapping again is harmless. Copying stops silently when the array is full. For example,
		/// 5 items copied into a length-4 array at index 2 fill slots 2 and 3 only.
		/// </summary>
		public void CopyTo(GlobalBatchResponse[] array, int index)
		{
			for (System.Collections.IEnumerator e = GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		/// <summary>
		/// Passes the static Wrap as the delegate, so each read of Current builds a new wrapper
		/// around the core at that position.
		/// </summary>
		public System.Collections.Generic.IEnumerator<GlobalBatchResponse> GetEnumerator()
		{
			return new GlobalBatchResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		/// <summary>
		/// Returns whatever position the underlying list reports. An argument that is neither a
		/// wrapper nor a core fails the cast in Unwrap with InvalidCastException.
		/// </summary>
		public int Add(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}


		public bool Contains(object value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(object value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		/// <summary>
		/// Explicit non-generic indexer. It follows the same rules as the typed one: it wraps on
		/// get and applies the read-only guard and unwrapping on set.
		/// </summary>
		object System.Collections.IList.this[int index] {
			get {
				return WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		/// <summary>
		/// Unlike the typed Remove, this overload does not report whether anything was removed.
		/// </summary>
		public void Remove(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		/// <summary>
		/// Enumerates m_List directly and wraps each raw item itself, with the same silent stop
		/// when index reaches array.Length.
		/// </summary>
		public void CopyTo(System.Array array, int index)
		{
			for (System.Collections.IEnumerator e = m_List.GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		/// <summary>
		/// An object that is already a wrapper is returned as is. Otherwise it must be a
		/// BatchResponseCore, and each call builds a new wrapper, so two reads of one index give
		/// two distinct wrappers sharing one core.
		/// </summary>
		private static object Wrap(object o)
		{
			if (o is GlobalBatchResponse) return o;
			return new GlobalBatchResponse((PaymentGateway.BatchResponseCore)o);
		}

		/// <summary>
		/// Mirror of Wrap: a core passes through, and a wrapper yields its core. Any other type
		/// throws InvalidCastException.
		/// </summary>
		private static object Unwrap(object o)
		{
			if (o is PaymentGateway.BatchResponseCore) return o;
			return ((GlobalBatchResponse)o).Unwrap();
		}

		/// <summary>
		/// These null guards let null items travel in and out without reaching the casts in Wrap
		/// and Unwrap.
		/// </summary>
		private object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap(o);
		}

		private object UnwrapHelper(object o)
		{
			return (o == null) ? null : Unwrap(o);
		}

		/// <summary>
		/// Count, IsSynchronized and SyncRoot come straight from the underlying list.
		/// </summary>
		public int Count
		{
			get {
				return m_List.Count;
			}
		}
		public bool IsSynchronized
		{
			get {
				return m_List.IsSynchronized;
			}
		}
		public object SyncRoot
		{
			get {
				return m_List.SyncRoot;
			}
		}

		/// <summary>
		/// Adds a clone of each item rather than the item itself, in enumeration order. Each one
		/// goes through Add, so on a read-only list the first item throws and nothing is added.
		/// </summary>
		public void AddRange(GlobalBatchResponseList coll)
		{
			foreach (GlobalBatchResponse item in coll) Add((GlobalBatchResponse)(((System.ICloneable)item).Clone()));
		}

		public void Clear()
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		/// <summary>
		/// IsFixedSize reflects the underlying list, while IsReadOnly reflects only this wrapper's
		/// flag, not whether m_List itself accepts changes.
		/// </summary>
		public bool IsFixedSize
		{
			get {
				return m_List.IsFixedSize;
			}
		}
		public bool IsReadOnly
		{
			get {
				return this.readOnly;
			}
		}

		/// <summary>
		/// RemoveAt is guarded like the other mutators; index checks are left to the underlying
		/// list.
		/// </summary>
		public void RemoveAt(int index)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}


		/// <summary>
		/// A null entry comes back as null, and any other entry comes back as a new wrapper over
		/// the stored core.
		/// </summary>
		public GlobalBatchResponse this[int index] {
			get {
				return (GlobalBatchResponse)WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		/// <summary>
		/// The non-generic path uses WrappingEnumerator with the same Wrap delegate instead of the
		/// typed enumerator.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		/// <summary>
		/// Fills a fresh ObjectList with each item's clone, unwrapped so that the copy holds cores
		/// like the original. It calls clonedList.Add directly, bypassing the read-only guard, so a
		/// read-only list still clones and the copy keeps its readOnly flag.
		/// </summary>
		public object Clone()
		{
			PaymentGateway.ObjectList clonedList = new PaymentGateway.ObjectList();
			for (int i = 0; i < Count; i++) 
				clonedList.Add(UnwrapHelper(this[i].Clone()));
			return new GlobalBatchResponseList(clonedList, readOnly);
		}

	}
	/// <summary>
	/// Adapts the list's untyped enumerator to the typed interface, wrapping each item through the
	/// delegate the list supplies.
	/// </summary>
	public class GlobalBatchResponseEnumerator : System.Collections.Generic.IEnumerator<GlobalBatchResponse>  {

		PaymentGateway.WrapDelegate Wrap;

		internal GlobalBatchResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			m_Enumerator = enumerator;
			Wrap = wrap;
		}

		/// <summary>
		/// A null item stays null and is never passed to the delegate.
		/// </summary>
		protected object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap.Invoke(o);
		}

		System.Collections.IEnumerator m_Enumerator = null;
		/// <summary>
		/// Wraps on every access, so reading Current twice returns two different wrappers over the
		/// same core.
		/// </summary>
		public GlobalBatchResponse Current {
			get {
				return (GlobalBatchResponse)WrapHelper(m_Enumerator.Current);
			}
		}
		object System.Collections.IEnumerator.Current {
			get {
				return WrapHelper(m_Enumerator.Current);
			}
		}

		/// <summary>
		/// MoveNext and Reset are forwarded as they are, so the underlying enumerator's own rules,
		/// such as its behaviour when the list changes, apply here.
		/// </summary>
		public bool MoveNext()
		{
			return m_Enumerator.MoveNext();
		}

		public void Reset()
		{
			m_Enumerator.Reset();
		}

		/// <summary>
		/// Dispose only clears the reference to the wrapped enumerator, after which this enumerator
		/// can no longer be used.
		/// </summary>
		public void Dispose()
		{
			m_Enumerator = null;
			
			
		}
	}
#endregion 

#region GlobalBatchTotals
	/// <summary>
	/// Wraps a BatchTotalsCore the same way GlobalBatchResponse wraps its core. It exposes net,
	/// refund and sale amounts as strings and their counts as ints, all read-only and read live
	/// from the core.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GlobalBatchTotals : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		public GlobalBatchTotals() {
			obj = new PaymentGateway.BatchTotalsCore();
		}
		
		/// <summary>
		/// The core is adopted without copying, so it is shared with the list item it came from.
		/// </summary>
		internal GlobalBatchTotals(PaymentGateway.BatchTotalsCore obj) {
			this.obj = obj;
		}
		
		internal PaymentGateway.BatchTotalsCore Unwrap() {
			return obj;
		}
		
		/// <summary>
		/// Cleared only by Dispose; the getters dereference it on every read.
		/// </summary>
		private PaymentGateway.BatchTotalsCore obj = null;

		/// <summary>
		/// Amounts are returned as the strings the core gives, and no numeric parsing happens here.
		/// Engine errors are rethrown as InPayDirectException.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string NetAmount {
			get {
				try {
					return obj.GetNetAmount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		public int NetCount {
			get {
				try {
					return obj.GetNetCount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string RefundAmount {
			get {
				try {
					return obj.GetRefundAmount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		public int RefundCount {
			get {
				try {
					return obj.GetRefundCount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string SaleAmount {
			get {
				try {
					return obj.GetSaleAmount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		public int SaleCount {
			get {
				try {
					return obj.GetSaleCount();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}



		/// <summary>
		/// Because list reads share cores, disposing a wrapper obtained from a
		/// GlobalBatchTotalsList disposes the core that list still holds.
		/// </summary>
		public void Dispose()
		{
			if(obj != null && obj is System.IDisposable)
			{
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// The new wrapper wraps the core's own Clone result, cast back to BatchTotalsCore.
		/// </summary>
		public object Clone()
		{
			return new GlobalBatchTotals((PaymentGateway.BatchTotalsCore)obj.Clone());
		}

		/// <summary>
		/// Without IDescriptiveProps on the core, this returns an empty array and
		/// GetShouldSerialize below returns false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[]{};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}

	}
	/// <summary>
	/// Same storage, wrapping and read-only rules as GlobalBatchResponseList, with BatchTotalsCore
	/// as the stored type.
	/// </summary>
	public sealed class GlobalBatchTotalsList : System.ICloneable, System.Collections.Generic.IList<GlobalBatchTotals>, System.Collections.IList  {

		private System.Collections.IList m_List = null;
		private bool readOnly = false;
		
		internal GlobalBatchTotalsList(System.Collections.IList list, bool readOnly)
		{
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(GlobalBatchTotals value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(GlobalBatchTotals value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalBatchTotals value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalBatchTotals value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(GlobalBatchTotals value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Checks before removing so the returned value reflects whether the core was present.
			bool contained = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return contained;
		}

		public void CopyTo(GlobalBatchTotals[] array, int index)
		{
			// Items already wrapped by the enumerator pass through Wrap unchanged. The loop ends
			// without error once index reaches array.Length.
			for (System.Collections.IEnumerator e = GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		public System.Collections.Generic.IEnumerator<GlobalBatchTotals> GetEnumerator()
		{
			return new GlobalBatchTotalsEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		public int Add(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}


		public bool Contains(object value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(object value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		object System.Collections.IList.this[int index] {
			get {
				return WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		public void Remove(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(System.Array array, int index)
		{
			for (System.Collections.IEnumerator e = m_List.GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		/// <summary>
		/// Builds a new wrapper per call unless the item is already a GlobalBatchTotals. Other
		/// types fail the cast.
		/// </summary>
		private static object Wrap(object o)
		{
			if (o is GlobalBatchTotals) return o;
			return new GlobalBatchTotals((PaymentGateway.BatchTotalsCore)o);
		}

		/// <summary>
		/// Stored items are always reduced to their BatchTotalsCore; nulls never reach this method.
		/// </summary>
		private static object Unwrap(object o)
		{
			if (o is PaymentGateway.BatchTotalsCore) return o;
			return ((GlobalBatchTotals)o).Unwrap();
		}

		private object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap(o);
		}

		private object UnwrapHelper(object o)
		{
			return (o == null) ? null : Unwrap(o);
		}

		public int Count
		{
			get {
				return m_List.Count;
			}
		}
		public bool IsSynchronized
		{
			get {
				return m_List.IsSynchronized;
			}
		}
		public object SyncRoot
		{
			get {
				return m_List.SyncRoot;
			}
		}

		public void AddRange(GlobalBatchTotalsList coll)
		{
			// Each source item is cloned before it is added, and the read-only guard in Add
			// applies to every one.
			foreach (GlobalBatchTotals item in coll) Add((GlobalBatchTotals)(((System.ICloneable)item).Clone()));
		}

		public void Clear()
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		public bool IsFixedSize
		{
			get {
				return m_List.IsFixedSize;
			}
		}
		public bool IsReadOnly
		{
			get {
				return this.readOnly;
			}
		}

		public void RemoveAt(int index)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}


		public GlobalBatchTotals this[int index] {
			get {
				return (GlobalBatchTotals)WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		/// <summary>
		/// The copy holds unwrapped clones and the same readOnly flag, and is filled without going
		/// through the guarded Add.
		/// </summary>
		public object Clone()
		{
			PaymentGateway.ObjectList clonedList = new PaymentGateway.ObjectList();
			for (int i = 0; i < Count; i++) 
				clonedList.Add(UnwrapHelper(this[i].Clone()));
			return new GlobalBatchTotalsList(clonedList, readOnly);
		}

	}
	/// <summary>
	/// Typed enumerator for batch totals, with the same wrapping-on-read behaviour as
	/// GlobalBatchResponseEnumerator.
	/// </summary>
	public class GlobalBatchTotalsEnumerator : System.Collections.Generic.IEnumerator<GlobalBatchTotals>  {

		PaymentGateway.WrapDelegate Wrap;

		internal GlobalBatchTotalsEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			m_Enumerator = enumerator;
			Wrap = wrap;
		}

		protected object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap.Invoke(o);
		}

		/// <summary>
		/// The untyped enumerator over stored cores; Dispose clears it.
		/// </summary>
		System.Collections.IEnumerator m_Enumerator = null;
		public GlobalBatchTotals Current {
			get {
				return (GlobalBatchTotals)WrapHelper(m_Enumerator.Current);
			}
		}
		object System.Collections.IEnumerator.Current {
			get {
				return WrapHelper(m_Enumerator.Current);
			}
		}

		public bool MoveNext()
		{
			return m_Enumerator.MoveNext();
		}

		public void Reset()
		{
			m_Enumerator.Reset();
		}

		/// <summary>
		/// Clears only the reference held here, so later calls on this enumerator have nothing to
		/// forward to.
		/// </summary>
		public void Dispose()
		{
			m_Enumerator = null;
			
			
		}
	}
#endregion 

#region GlobalSetupField
	/// <summary>
	/// Wraps a NameValuePair2 core holding one setup field name and its value. Both are get-only
	/// here, so changing a field means building a new one and storing it through the list.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GlobalSetupField : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		public GlobalSetupField() {
			obj = new PaymentGateway.NameValuePair2();
		}
		/// <summary>
		/// Passes the name and value straight to the core's constructor; any checking of them
		/// happens there.
		/// </summary>
		public GlobalSetupField(string fieldName, string value) {
			obj = new PaymentGateway.NameValuePair2(fieldName, value);
		}
		
		/// <summary>
		/// The core is adopted without copying, so it is shared with the list entry it came from.
		/// </summary>
		internal GlobalSetupField(PaymentGateway.NameValuePair2 obj) {
			this.obj = obj;
		}
		
		internal PaymentGateway.NameValuePair2 Unwrap() {
			return obj;
		}
		
		private PaymentGateway.NameValuePair2 obj = null;

		/// <summary>
		/// FieldName comes from the core's Name() and Value from its Value(). Engine errors are
		/// rethrown as InPayDirectException.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string FieldName {
			get {
				try {
					return obj.Name();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Value {
			get {
				try {
					return obj.Value();
				} catch (PaymentGateway.EngineException ex) {
					throw new InPayDirectException(ex);
				}
			}
		}



		/// <summary>
		/// Disposing a field read from a list disposes the shared core still stored in that list.
		/// </summary>
		public void Dispose()
		{
			if(obj != null && obj is System.IDisposable)
			{
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Wraps the core's Clone result, cast back to NameValuePair2.
		/// </summary>
		public object Clone()
		{
			return new GlobalSetupField((PaymentGateway.NameValuePair2)obj.Clone());
		}

		/// <summary>
		/// Falls back to an empty array, and GetShouldSerialize below falls back to false, when the
		/// core lacks IDescriptiveProps.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[]{};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize()
		{
			if(obj is PaymentGateway.IDescriptiveProps)
			{
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}

	}
	/// <summary>
	/// Same wrap, unwrap and read-only rules as the other lists, with NameValuePair2 as the core
	/// type.
	/// </summary>
	public sealed class GlobalSetupFieldList : System.ICloneable, System.Collections.Generic.IList<GlobalSetupField>, System.Collections.IList  {

		/// <summary>
		/// Holds NameValuePair2 cores (or nulls) for the setup fields added through this class.
		/// </summary>
		private System.Collections.IList m_List = null;
		private bool readOnly = false;
		
		internal GlobalSetupFieldList(System.Collections.IList list, bool readOnly)
		{
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(GlobalSetupField value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(GlobalSetupField value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(GlobalSetupField value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, GlobalSetupField value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(GlobalSetupField value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Returns whether the core was present before the removal.
			bool contained = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return contained;
		}

		public void CopyTo(GlobalSetupField[] array, int index)
		{
			// Silently stops copying at the end of the destination array. A negative index throws
			// from SetValue.
			for (System.Collections.IEnumerator e = GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		public System.Collections.Generic.IEnumerator<GlobalSetupField> GetEnumerator()
		{
			return new GlobalSetupFieldEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		public int Add(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}


		public bool Contains(object value)
		{
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(object value)
		{
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		object System.Collections.IList.this[int index] {
			get {
				return WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		public void Remove(object value)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(System.Array array, int index)
		{
			for (System.Collections.IEnumerator e = m_List.GetEnumerator(); e.MoveNext() && index < array.Length; array.SetValue(WrapHelper(e.Current), index++)) {}
		}

		/// <summary>
		/// Each call on a stored core returns a new GlobalSetupField, so reads do not give back the
		/// same wrapper instance twice.
		/// </summary>
		private static object Wrap(object o)
		{
			if (o is GlobalSetupField) return o;
			return new GlobalSetupField((PaymentGateway.NameValuePair2)o);
		}

		/// <summary>
		/// Anything other than a NameValuePair2 or a GlobalSetupField throws InvalidCastException
		/// here.
		/// </summary>
		private static object Unwrap(object o)
		{
			if (o is PaymentGateway.NameValuePair2) return o;
			return ((GlobalSetupField)o).Unwrap();
		}

		private object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap(o);
		}

		private object UnwrapHelper(object o)
		{
			return (o == null) ? null : Unwrap(o);
		}

		public int Count
		{
			get {
				return m_List.Count;
			}
		}
		public bool IsSynchronized
		{
			get {
				return m_List.IsSynchronized;
			}
		}
		public object SyncRoot
		{
			get {
				return m_List.SyncRoot;
			}
		}

		public void AddRange(GlobalSetupFieldList coll)
		{
			// Adds a clone of each field rather than the field itself, so the two lists do not
			// hold the same wrapper.
			foreach (GlobalSetupField item in coll) Add((GlobalSetupField)(((System.ICloneable)item).Clone()));
		}

		public void Clear()
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		
		public bool IsFixedSize
		{
			get {
				return m_List.IsFixedSize;
			}
		}
		public bool IsReadOnly
		{
			get {
				return this.readOnly;
			}
		}

		public void RemoveAt(int index)
		{
			if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}


		public GlobalSetupField this[int index] {
			get {
				return (GlobalSetupField)WrapHelper(m_List[index]);
			}
			set {
				if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		public object Clone()
		{
			// Clones each field, stores the unwrapped cores and keeps the readOnly flag. Filling
			// the copy goes around the guard in Add.
			PaymentGateway.ObjectList clonedList = new PaymentGateway.ObjectList();
			for (int i = 0; i < Count; i++) 
				clonedList.Add(UnwrapHelper(this[i].Clone()));
			return new GlobalSetupFieldList(clonedList, readOnly);
		}

	}
	/// <summary>
	/// Typed enumerator for setup fields; it wraps each stored core only when Current is read.
	/// </summary>
	public class GlobalSetupFieldEnumerator : System.Collections.Generic.IEnumerator<GlobalSetupField>  {

		PaymentGateway.WrapDelegate Wrap;

		internal GlobalSetupFieldEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			m_Enumerator = enumerator;
			Wrap = wrap;
		}

		protected object WrapHelper(object o)
		{
			return (o == null) ? null : Wrap.Invoke(o);
		}

		System.Collections.IEnumerator m_Enumerator = null;
		/// <summary>
		/// Each access wraps anew; a null stored item comes back as null.
		/// </summary>
		public GlobalSetupField Current {
			get {
				return (GlobalSetupField)WrapHelper(m_Enumerator.Current);
			}
		}
		object System.Collections.IEnumerator.Current {
			get {
				return WrapHelper(m_Enumerator.Current);
			}
		}

		public bool MoveNext()
		{
			return m_Enumerator.MoveNext();
		}

		public void Reset()
		{
			m_Enumerator.Reset();
		}

		/// <summary>
		/// After this the wrapped enumerator reference is gone, and the object must not be used
		/// again.
		/// </summary>
		public void Dispose()
		{
			m_Enumerator = null;
			
			
		}
	}
#endregion 

}
