/*
 * Gives the engine's gift-card response a public, read-only wrapper and typed list and enumerator
 * types over untyped lists of those engine objects. PTechGiftCardResponse forwards each property
 * read to one GiftCardResponseBase and converts EngineException into InPayDirectException. The
 * Code and CVVResult getters go through a ChargeResponseData cast instead of calling the object
 * directly. PTechGiftCardResponseList stores engine objects, wraps them freshly on each read and
 * unwraps on each write or comparison, so wrappers and list share state. A read-only flag fixed at
 * construction blocks every mutating list call.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this response into its individual
	/// properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PTechGiftCardResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The single piece of state every member reads. It is shared with the list or caller that
		/// supplied it and set to null by Dispose.
		/// </summary>
		private PaymentGateway.GiftCardResponseBase obj = null;

		/// <summary>
		/// Public construction creates its own empty engine object, so no list holds it until the
		/// wrapper is added to one.
		/// </summary>
		public PTechGiftCardResponse() {
			obj = new PaymentGateway.GiftCardResponseBase();
		}

		/// <summary>
		/// Keeps the caller's engine object without copying it; the list's Wrap uses this
		/// constructor for every item it returns.
		/// </summary>
		internal PTechGiftCardResponse(PaymentGateway.GiftCardResponseBase obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the very object the wrapper reads, which lets the list store and compare engine
		/// objects rather than wrappers.
		/// </summary>
		internal PaymentGateway.GiftCardResponseBase Unwrap() {
			return obj;
		}

		/// <summary>
		/// Each getter queries obj on every read, so values always reflect the current engine
		/// object. Only EngineException is caught and re-raised as InPayDirectException; the
		/// DefaultValue("") attribute marks an empty string as the designer default.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string Balance {
			get {
				try {
					return obj.GetBalance();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string CashOut {
			get {
				try {
					return obj.GetCashOut();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string PreviousBalance {
			get {
				try {
					return obj.GetPreviousBalance();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string ApprovalCode {
			get {
				try {
					return obj.ApprovalCode();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string AuthorizedAmount {
			get {
				try {
					return obj.AuthorizedAmount();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string BatchNumber {
			get {
				try {
					return obj.BatchNumber();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Code {
			get {
				try {
					// Code and CVVResult call through obj cast to
					// PaymentGateway.ChargeResponseData instead of through GiftCardResponseBase.
					// An InvalidCastException from that cast would not be caught by the
					// EngineException handler.
					return ((PaymentGateway.ChargeResponseData)obj).GetCode();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string CVVResult {
			get {
				try {
					return ((PaymentGateway.ChargeResponseData)obj).CVVResult();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string RetrievalNumber {
			get {
				try {
					return obj.RetrievalNumber();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string SequenceNumber {
			get {
				try {
					return obj.SequenceNumber();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Text {
			get {
				try {
					return obj.Text();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Trace {
			get {
				try {
					return obj.GetTrace();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		/// A disposable engine object is disposed and then the reference is cleared; because list
		/// entries share that object, disposing a wrapper taken from a list also reaches the entry.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// The new wrapper holds what the engine's Clone returns, which must be a
		/// GiftCardResponseBase for the cast to succeed.
		/// </summary>
		public object Clone() {
			return new PTechGiftCardResponse((PaymentGateway.GiftCardResponseBase)obj.Clone());
		}

		/// <summary>
		/// Hidden from IntelliSense; an engine object without IDescriptiveProps yields an empty
		/// array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}

		/// <summary>
		/// An engine object without IDescriptiveProps yields false rather than an exception.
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
	/// Typed list over an untyped IList. Every read creates a new wrapper and every write or lookup
	/// unwraps to the engine object. Identity checks on wrappers read from it therefore fail, while
	/// Contains and IndexOf match by engine object.
	/// </summary>
	public sealed class PTechGiftCardResponseList :
		System.Collections.Generic.IList<nsoftware.InPayDirect.PTechGiftCardResponse>,
		System.Collections.IList,
		System.ICloneable {
		/// <summary>
		/// Adopted from the caller without copying, so changes made here and through the original
		/// list are visible to both.
		/// </summary>
		private IList m_List = null;
		/// <summary>
		/// Fixed at construction; mutating members check it first and throw NotSupportedException,
		/// while reads and lookups ignore it.
		/// </summary>
		private bool readOnly = false;

		
		internal PTechGiftCardResponseList(IList list, bool readOnly) {
			this.m_List = list;
			this.readOnly = readOnly;
		}
		
		/// <summary>
		/// The number of elements contained in the <see cref="PTechGiftCardResponseList"/>.
		/// </summary>
		public int Count {
			get { return m_List.Count; }
		}
		
		/// <summary>
		/// IsSynchronized and SyncRoot come straight from the backing list, so locking SyncRoot
		/// locks whatever the backing list uses.
		/// </summary>
		public bool IsSynchronized {
			get { return m_List.IsSynchronized; }
		}
		
		public object SyncRoot {
			get { return m_List.SyncRoot; }
		}
		
		
		/// <summary>
		/// Adds all values from the given <see cref="PTechGiftCardResponseList"/> to this list.
		/// </summary>
		/// <param name="coll">The collection object whose values will be copied. It must not be null</param>
		public void AddRange(PTechGiftCardResponseList coll) {
			// Adds engine-level clones of coll's items, not coll's own objects. Read-only checking
			// happens inside Add, so a read-only target throws on the first item unless coll is
			// empty.
			foreach (PTechGiftCardResponse val in coll) {
				Add((PTechGiftCardResponse)val.Clone());
			}
		}
		
		/// <summary>
		/// Removes all objects from the <see cref="PTechGiftCardResponseList"/>.
		/// </summary>
		public void Clear() {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Clear();
		}
		
		
		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}
		
		/// <summary>
		/// Reflects only the constructor flag, not the backing list's own read-only state.
		/// </summary>
		public bool IsReadOnly {
			get { return readOnly; }
		}
		
		
		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <value>The element at the specified index.</value>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is equal to or greater than <see cref="Count"/>.</para>
		/// </exception>
		public PTechGiftCardResponse this[int index] {
			// Every get returns a brand-new wrapper over the stored engine object, and null stays
			// null; set unwraps its value before storing it.
			get { return (PTechGiftCardResponse)WrapHelper(m_List[index]); }
			set {
				if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
				m_List[index] = UnwrapHelper(value);
			}
		}
		
		/// <summary>
		/// Removes the element at the specified index of the <see cref="PTechGiftCardResponseList"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove</param>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is equal to or greater than <see cref="Count"/>.</para>
		/// </exception>
		public void RemoveAt(int index) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.RemoveAt(index);
		}
		
		#region IEnumerable Members
		
		/// <summary>
		/// Gives the non-generic enumerator the same static Wrap, so untyped iteration still yields
		/// PTechGiftCardResponse objects.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		
		#endregion
		
		/// <summary>
		/// Builds a new ObjectList by wrapping each entry, cloning it and unwrapping the clone; the
		/// copy inherits the read-only flag.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList coll = new PaymentGateway.ObjectList();
			for (int i = 0; i < this.Count; i++) {
				coll.Add(UnwrapHelper(this[i].Clone()));
			}
			return new PTechGiftCardResponseList(coll, readOnly);
		}
		#region PropertyEnumerator
		/// <summary>
		/// Implements a type-safe enumerator for <see cref="PTechGiftCardResponseList"/> object.
		/// </summary>
		
		public System.Collections.Generic.IEnumerator<PTechGiftCardResponse> GetEnumerator() {
			// The enumerator applies Wrap only when Current is read, so nothing is wrapped by
			// merely moving through the list.
			return new PTechGiftCardResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		#endregion
		
		#region IList explicit imp
		
		/// <summary>
		/// A value may be a wrapper or a raw GiftCardResponseBase; other non-null types fail in
		/// Unwrap's cast.
		/// </summary>
		public int Add(object value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			return m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Unwrapping before comparison lets wrappers created at different times over one engine
		/// object count as equal entries.
		/// </summary>
		public bool Contains(object value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		
		public int IndexOf(object value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		
		public void Insert(int index, object value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Insert(index, UnwrapHelper(value));
		}
		
		object System.Collections.IList.this[int index] {
			get { return WrapHelper(m_List[index]); }
			set {
				if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
				m_List[index] = UnwrapHelper(value);
			}
		}
		
		public void Remove(object value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Remove(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Stops when either the backing list or the array is exhausted, silently leaving out the
		/// rest. Example: with 4 entries, an array of length 2 and index 0, entries 0 and 1 are
		/// copied and 2 and 3 are skipped.
		/// </summary>
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
		
		#endregion
		
		#region Wrap functions
		
		/// <summary>
		/// Wrappers are returned as they are, and anything else is cast to GiftCardResponseBase, so
		/// an item of another type throws InvalidCastException.
		/// </summary>
		private static object Wrap(object o) {
			if (o is PTechGiftCardResponse) return o;
			return new PTechGiftCardResponse((PaymentGateway.GiftCardResponseBase)o);
		}
		/// <summary>
		/// Inverse of Wrap: GiftCardResponseBase passes through, and anything else is cast to the
		/// wrapper type.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is PaymentGateway.GiftCardResponseBase) return o;
			return ((PTechGiftCardResponse)o).Unwrap();
		}
		/// <summary>
		/// The null checks here keep null entries from reaching Wrap or Unwrap, so nulls survive a
		/// round trip.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		#endregion
		
		public bool Contains(nsoftware.InPayDirect.PTechGiftCardResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(nsoftware.InPayDirect.PTechGiftCardResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, nsoftware.InPayDirect.PTechGiftCardResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Insert(index, UnwrapHelper(value));
		}
		/// <summary>
		/// Presence is checked before removal so the bool reports whether the engine object was in
		/// the list.
		/// </summary>
		public bool Remove(nsoftware.InPayDirect.PTechGiftCardResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}
		
		public void Add(nsoftware.InPayDirect.PTechGiftCardResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			m_List.Add(UnwrapHelper(value));
		}
		/// <summary>
		/// Items from the typed enumerator are already wrappers, so WrapHelper passes them through
		/// unchanged; excess items are dropped once the array is full.
		/// </summary>
		public void CopyTo(nsoftware.InPayDirect.PTechGiftCardResponse[] array, int index) {
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
	}

	
	/// <summary>
	/// Adapts an untyped enumerator to PTechGiftCardResponse by applying the supplied Wrap each
	/// time Current is read; two reads give two wrappers.
	/// </summary>
	public class PTechGiftCardResponseEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechGiftCardResponse> {
		private IEnumerator m_Enumerator = null;
		private PaymentGateway.WrapDelegate Wrap;

		internal PTechGiftCardResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			this.m_Enumerator = enumerator;
			Wrap = wrap;
		}

		protected object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		

		public PTechGiftCardResponse Current {
			get { return (PTechGiftCardResponse)WrapHelper(m_Enumerator.Current); }
		}
		object IEnumerator.Current {
			get { return WrapHelper(m_Enumerator.Current); }
		}
		
		/// <summary>
		/// Movement is delegated directly; wrapping waits for Current.
		/// </summary>
		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}
		
		public void Reset() {
			m_Enumerator.Reset();
		}
		
		/// <summary>
		/// Clears the reference only, leaving the backing enumerator undisposed.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}
	}
}
