/*
 * Wraps the payment engine's e-commerce response object in a public, read-only view and exposes
 * typed lists of those views over an untyped engine list. PTechECommerceResponse holds one
 * ECommerceResponseBase and forwards every property read to it, turning EngineException into
 * InPayDirectException. PTechECommerceResponseList keeps engine objects in its backing list. It
 * wraps them into new PTechECommerceResponse instances on each read and unwraps on each write or
 * lookup, so the list and its wrappers share the same engine objects.
 * PTechECommerceResponseEnumerator wraps lazily during iteration, and a read-only flag fixed at
 * construction blocks every mutating list call.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// ExpandableObjectConverter lets a property grid show this response as an expandable node with
	/// its properties listed beneath it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PTechECommerceResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The engine object behind every property. It is shared, not copied, with whatever list or
		/// caller supplied it, and it is null once Dispose has run.
		/// </summary>
		private PaymentGateway.ECommerceResponseBase obj = null;

		/// <summary>
		/// Starts from a fresh engine object, so every property reports whatever the engine holds
		/// for a response that has not been filled in.
		/// </summary>
		public PTechECommerceResponse() {
			obj = new PaymentGateway.ECommerceResponseBase();
		}

		/// <summary>
		/// Adopts the given engine object as is; the list's Wrap builds wrappers this way, so a
		/// wrapper and its list entry point at the same object.
		/// </summary>
		internal PTechECommerceResponse(PaymentGateway.ECommerceResponseBase obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the same engine object, not a copy; the list's Unwrap relies on this to store
		/// and compare engine objects instead of wrappers.
		/// </summary>
		internal PaymentGateway.ECommerceResponseBase Unwrap() {
			return obj;
		}

		/// <summary>
		/// DefaultValue("") tells designers that an empty string counts as the default. Like every
		/// property below, the getter reads from obj on each call and rethrows only
		/// EngineException, as InPayDirectException; any other exception passes through unchanged.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string CAVVCode {
			get {
				try {
					return obj.GetCavvCode();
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
		public string AuthSource {
			get {
				try {
					return obj.AuthSource();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string AVSResult {
			get {
				try {
					return obj.AVSResult();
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
		public string CardLevel {
			get {
				try {
					return obj.CardLevel();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string CardType {
			get {
				try {
					return obj.CardType();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string Code {
			get {
				try {
					// Code is read through GetCode and CAVVCode through GetCavvCode; the other
					// getters call engine methods named after the property.
					return obj.GetCode();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string CVVResult {
			get {
				try {
					return obj.CVVResult();
				}catch(PaymentGateway.EngineException e){
					throw new InPayDirectException(e);
				}
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string NetworkId {
			get {
				try {
					return obj.NetworkId();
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

		/// <summary>
		/// If the engine object implements IDisposable it is disposed, and a list entry sharing
		/// that object is disposed with it; either way this wrapper then drops its reference.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Wraps whatever the engine's Clone returns in a new wrapper; the cast requires that
		/// result to be an ECommerceResponseBase.
		/// </summary>
		public object Clone() {
			return new PTechECommerceResponse((PaymentGateway.ECommerceResponseBase)obj.Clone());
		}

		/// <summary>
		/// Hidden from IntelliSense. Forwards to the engine object when it implements
		/// IDescriptiveProps and otherwise returns an empty array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}

		/// <summary>
		/// Returns false instead of throwing when the engine object does not implement
		/// IDescriptiveProps.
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
	/// A typed view over an untyped IList of engine objects. Every write through this class stores
	/// the unwrapped engine object, and every read builds a new wrapper. Reading list[0] twice
	/// therefore gives two distinct wrappers over one engine object; Contains and IndexOf still
	/// find either one because they compare the unwrapped objects.
	/// </summary>
	public sealed class PTechECommerceResponseList :
		System.Collections.Generic.IList<nsoftware.InPayDirect.PTechECommerceResponse>,
		System.Collections.IList,
		System.ICloneable {
		/// <summary>
		/// The backing list is adopted, not copied, so whoever built it sees every change made
		/// here, and changes they make show up here.
		/// </summary>
		private IList m_List = null;
		/// <summary>
		/// Set once at construction. When true, each mutating member throws NotSupportedException
		/// before touching m_List, while reads keep working.
		/// </summary>
		private bool readOnly = false;

		
		internal PTechECommerceResponseList(IList list, bool readOnly) {
			this.m_List = list;
			this.readOnly = readOnly;
		}
		
		/// <summary>
		/// The number of elements contained in the <see cref="PTechECommerceResponseList"/>.
		/// </summary>
		public int Count {
			get { return m_List.Count; }
		}
		
		/// <summary>
		/// IsSynchronized, SyncRoot and IsFixedSize report the backing list's own values; only
		/// IsReadOnly comes from this wrapper's flag.
		/// </summary>
		public bool IsSynchronized {
			get { return m_List.IsSynchronized; }
		}
		
		public object SyncRoot {
			get { return m_List.SyncRoot; }
		}
		
		
		/// <summary>
		/// Adds all values from the given <see cref="PTechECommerceResponseList"/> to this list.
		/// </summary>
		/// <param name="coll">The collection object whose values will be copied. It must not be null</param>
		public void AddRange(PTechECommerceResponseList coll) {
			// Each item is cloned before it is added, so the new entries are engine clones rather
			// than the source's own objects. Add checks the read-only flag per item: on a
			// read-only list this throws at the first item, and an empty coll returns without
			// error.
			foreach (PTechECommerceResponse val in coll) {
				Add((PTechECommerceResponse)val.Clone());
			}
		}
		
		/// <summary>
		/// Removes all objects from the <see cref="PTechECommerceResponseList"/>.
		/// </summary>
		public void Clear() {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Clear();
		}
		
		
		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}
		
		/// <summary>
		/// Reports the flag given at construction, which need not match the backing list's own
		/// IsReadOnly.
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
		public PTechECommerceResponse this[int index] {
			// Wraps afresh on every get, and a null entry reads back as null; set stores the
			// wrapper's engine object, not the wrapper.
			get { return (PTechECommerceResponse)WrapHelper(m_List[index]); }
			set {
				if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
				m_List[index] = UnwrapHelper(value);
			}
		}
		
		/// <summary>
		/// Removes the element at the specified index of the <see cref="PTechECommerceResponseList"/>.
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
		/// The untyped enumerator gets the same Wrap delegate, so iterating through IEnumerable
		/// also yields PTechECommerceResponse instances.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		
		#endregion
		
		/// <summary>
		/// Copies through the indexer. Each entry is wrapped, cloned, and unwrapped into a new
		/// ObjectList, and the copy keeps this list's read-only flag.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList coll = new PaymentGateway.ObjectList();
			for (int i = 0; i < this.Count; i++) {
				coll.Add(UnwrapHelper(this[i].Clone()));
			}
			return new PTechECommerceResponseList(coll, readOnly);
		}
		#region PropertyEnumerator
		/// <summary>
		/// Implements a type-safe enumerator for <see cref="PTechECommerceResponseList"/> object.
		/// </summary>
		
		public System.Collections.Generic.IEnumerator<PTechECommerceResponse> GetEnumerator() {
			// Wrapping is deferred to the enumerator's Current, so only items that are actually
			// read get wrappers.
			return new PTechECommerceResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		#endregion
		
		#region IList explicit imp
		
		/// <summary>
		/// Accepts either a wrapper or a bare engine object, since Unwrap passes engine objects
		/// through; any other non-null type throws InvalidCastException. The returned index is
		/// whatever the backing list's Add reports.
		/// </summary>
		public int Add(object value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			return m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Compares engine objects, so a wrapper made earlier from the same entry is found even
		/// though it is a different wrapper instance.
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
		/// Copies from index onward until either the source or the array runs out; items that do
		/// not fit are dropped without an error. Example: with 5 entries, an array of length 3 and
		/// index 1, entries 0 and 1 land in slots 1 and 2.
		/// </summary>
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
		
		#endregion
		
		#region Wrap functions
		
		/// <summary>
		/// Existing wrappers pass through, so a backing list that already holds wrappers still
		/// works; any other item must be an ECommerceResponseBase or the cast throws.
		/// </summary>
		private static object Wrap(object o) {
			if (o is PTechECommerceResponse) return o;
			return new PTechECommerceResponse((PaymentGateway.ECommerceResponseBase)o);
		}
		/// <summary>
		/// Mirror of Wrap: engine objects pass through, and anything else must be a
		/// PTechECommerceResponse.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is PaymentGateway.ECommerceResponseBase) return o;
			return ((PTechECommerceResponse)o).Unwrap();
		}
		/// <summary>
		/// Null maps to null in both directions, so null entries can be stored and read back
		/// without reaching Wrap or Unwrap.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		#endregion
		
		public bool Contains(nsoftware.InPayDirect.PTechECommerceResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(nsoftware.InPayDirect.PTechECommerceResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, nsoftware.InPayDirect.PTechECommerceResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Insert(index, UnwrapHelper(value));
		}
		/// <summary>
		/// found is taken before removal, so the result tells whether the engine object was
		/// present; nothing is read from the backing list's Remove itself.
		/// </summary>
		public bool Remove(nsoftware.InPayDirect.PTechECommerceResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}
		
		public void Add(nsoftware.InPayDirect.PTechECommerceResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			m_List.Add(UnwrapHelper(value));
		}
		/// <summary>
		/// Uses the typed enumerator, whose items are already wrappers; WrapHelper returns them
		/// unchanged because Wrap passes wrappers through. Like the untyped CopyTo, it stops
		/// silently once the array is full.
		/// </summary>
		public void CopyTo(nsoftware.InPayDirect.PTechECommerceResponse[] array, int index) {
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
	}

	
	/// <summary>
	/// Walks the backing list's enumerator and wraps the item on every Current read, so reading
	/// Current twice yields two wrappers over one engine object.
	/// </summary>
	public class PTechECommerceResponseEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechECommerceResponse> {
		private IEnumerator m_Enumerator = null;
		/// <summary>
		/// Supplied by the list, which passes its static Wrap.
		/// </summary>
		private PaymentGateway.WrapDelegate Wrap;

		internal PTechECommerceResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			this.m_Enumerator = enumerator;
			Wrap = wrap;
		}

		protected object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		

		public PTechECommerceResponse Current {
			get { return (PTechECommerceResponse)WrapHelper(m_Enumerator.Current); }
		}
		object IEnumerator.Current {
			get { return WrapHelper(m_Enumerator.Current); }
		}
		
		/// <summary>
		/// MoveNext and Reset only move the backing enumerator; no wrapping happens until Current
		/// is read.
		/// </summary>
		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}
		
		public void Reset() {
			m_Enumerator.Reset();
		}
		
		/// <summary>
		/// Only drops the reference to the backing enumerator; it does not dispose that enumerator.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}
	}
}
