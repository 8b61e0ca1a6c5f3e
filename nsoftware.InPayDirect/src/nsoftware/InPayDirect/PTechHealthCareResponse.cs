/*
 * Wraps the engine's health-care response data in a public, read-only object and offers a typed
 * list over an untyped list of those engine objects. PTechHealthCareResponse forwards each
 * property read to one HealthCareData and re-raises EngineException as InPayDirectException.
 * CVVResult is read through a ChargeResponseData cast. PTechHealthCareResponseList stores engine
 * objects, creates new wrappers on reads and unwraps on writes and lookups, so wrappers and list
 * entries share state. Its read-only flag, fixed at construction, blocks every mutating call.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this response into its properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PTechHealthCareResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The engine data every member reads; it is shared with whichever list or caller supplied
		/// it and is cleared by Dispose.
		/// </summary>
		private PaymentGateway.HealthCareData obj = null;

		/// <summary>
		/// Creates its own empty HealthCareData, not yet held by any list.
		/// </summary>
		public PTechHealthCareResponse() {
			obj = new PaymentGateway.HealthCareData();
		}

		/// <summary>
		/// Takes the given HealthCareData without copying; the list wraps its entries through this
		/// constructor.
		/// </summary>
		internal PTechHealthCareResponse(PaymentGateway.HealthCareData obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the same HealthCareData the wrapper reads, so the list can store and compare
		/// engine objects directly.
		/// </summary>
		internal PaymentGateway.HealthCareData Unwrap() {
			return obj;
		}

		/// <summary>
		/// The getter runs the engine call on every read and converts only EngineException into
		/// InPayDirectException; DefaultValue("") marks an empty string as the designer default.
		/// The other getters follow the same pattern.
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
					// CVVResult alone calls through obj cast to PaymentGateway.ChargeResponseData;
					// an InvalidCastException there is outside the EngineException handler.
					return ((PaymentGateway.ChargeResponseData)obj).CVVResult();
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
		/// A disposable HealthCareData is disposed before the reference is dropped, which also
		/// affects any list entry sharing it.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}

		/// <summary>
		/// Wraps the engine's clone, which the cast requires to be a HealthCareData.
		/// </summary>
		public object Clone() {
			return new PTechHealthCareResponse((PaymentGateway.HealthCareData)obj.Clone());
		}

		/// <summary>
		/// Hidden from IntelliSense; without IDescriptiveProps on obj the result is an empty array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}

		/// <summary>
		/// Without IDescriptiveProps on obj this reports false instead of throwing.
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
	/// Typed list over an untyped IList of HealthCareData. Reads return new wrappers each time, and
	/// writes and lookups unwrap, so list entries should be compared with Contains or IndexOf
	/// rather than by wrapper reference.
	/// </summary>
	public sealed class PTechHealthCareResponseList :
		System.Collections.Generic.IList<nsoftware.InPayDirect.PTechHealthCareResponse>,
		System.Collections.IList,
		System.ICloneable {
		/// <summary>
		/// Adopted without copying, so the creator of the list and this wrapper see each other's
		/// changes.
		/// </summary>
		private IList m_List = null;
		/// <summary>
		/// Checked first by every mutating member, which throws NotSupportedException when it is
		/// set; reads ignore it.
		/// </summary>
		private bool readOnly = false;

		
		internal PTechHealthCareResponseList(IList list, bool readOnly) {
			this.m_List = list;
			this.readOnly = readOnly;
		}
		
		/// <summary>
		/// The number of elements contained in the <see cref="PTechHealthCareResponseList"/>.
		/// </summary>
		public int Count {
			get { return m_List.Count; }
		}
		
		/// <summary>
		/// IsSynchronized, SyncRoot and IsFixedSize are answered by the backing list; IsReadOnly is
		/// answered by the flag.
		/// </summary>
		public bool IsSynchronized {
			get { return m_List.IsSynchronized; }
		}
		
		public object SyncRoot {
			get { return m_List.SyncRoot; }
		}
		
		
		/// <summary>
		/// Adds all values from the given <see cref="PTechHealthCareResponseList"/> to this list.
		/// </summary>
		/// <param name="coll">The collection object whose values will be copied. It must not be null</param>
		public void AddRange(PTechHealthCareResponseList coll) {
			// Adds clones so this list does not receive coll's own engine objects; on a read-only
			// target the first Add throws, and an empty coll changes nothing.
			foreach (PTechHealthCareResponse val in coll) {
				Add((PTechHealthCareResponse)val.Clone());
			}
		}
		
		/// <summary>
		/// Removes all objects from the <see cref="PTechHealthCareResponseList"/>.
		/// </summary>
		public void Clear() {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Clear();
		}
		
		
		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}
		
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
		public PTechHealthCareResponse this[int index] {
			// Each get wraps the stored HealthCareData in a new object, and null entries return
			// null; set unwraps before storing.
			get { return (PTechHealthCareResponse)WrapHelper(m_List[index]); }
			set {
				if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
				m_List[index] = UnwrapHelper(value);
			}
		}
		
		/// <summary>
		/// Removes the element at the specified index of the <see cref="PTechHealthCareResponseList"/>.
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
		/// Untyped iteration uses the same Wrap, so it still yields PTechHealthCareResponse
		/// objects.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		
		#endregion
		
		/// <summary>
		/// Clones entry by entry through the indexer into a new ObjectList, keeping the read-only
		/// flag.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList coll = new PaymentGateway.ObjectList();
			for (int i = 0; i < this.Count; i++) {
				coll.Add(UnwrapHelper(this[i].Clone()));
			}
			return new PTechHealthCareResponseList(coll, readOnly);
		}
		#region PropertyEnumerator
		/// <summary>
		/// Implements a type-safe enumerator for <see cref="PTechHealthCareResponseList"/> object.
		/// </summary>
		
		public System.Collections.Generic.IEnumerator<PTechHealthCareResponse> GetEnumerator() {
			// Wrapping is left to the enumerator's Current, so items are wrapped only when they
			// are read.
			return new PTechHealthCareResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}
		#endregion
		
		#region IList explicit imp
		
		/// <summary>
		/// Takes a wrapper or a raw HealthCareData; any other non-null type throws in Unwrap's
		/// cast.
		/// </summary>
		public int Add(object value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			return m_List.Add(UnwrapHelper(value));
		}
		
		/// <summary>
		/// Matches by engine object, so any wrapper over the same HealthCareData is found.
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
		/// Copies until the list or the array runs out, with no error for items that do not fit.
		/// Example: with 3 entries, an array of length 3 and index 2, only entry 0 is copied, into
		/// slot 2.
		/// </summary>
		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
		
		#endregion
		
		#region Wrap functions
		
		/// <summary>
		/// Existing wrappers pass through; otherwise the item is cast to HealthCareData, and a
		/// wrong type throws InvalidCastException.
		/// </summary>
		private static object Wrap(object o) {
			if (o is PTechHealthCareResponse) return o;
			return new PTechHealthCareResponse((PaymentGateway.HealthCareData)o);
		}
		/// <summary>
		/// Inverse of Wrap: HealthCareData passes through, and anything else is cast to the wrapper
		/// type.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is PaymentGateway.HealthCareData) return o;
			return ((PTechHealthCareResponse)o).Unwrap();
		}
		/// <summary>
		/// Null short-circuits both helpers, so null entries are stored and returned as null.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}
		
		#endregion
		
		public bool Contains(nsoftware.InPayDirect.PTechHealthCareResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(nsoftware.InPayDirect.PTechHealthCareResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, nsoftware.InPayDirect.PTechHealthCareResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			m_List.Insert(index, UnwrapHelper(value));
		}
		/// <summary>
		/// found is computed before removal, so the result reports whether the engine object was
		/// present.
		/// </summary>
		public bool Remove(nsoftware.InPayDirect.PTechHealthCareResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			
			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}
		
		public void Add(nsoftware.InPayDirect.PTechHealthCareResponse value) {
			if (readOnly) { throw new System.NotSupportedException("Operation prohibited: list is read-only."); }
			m_List.Add(UnwrapHelper(value));
		}
		/// <summary>
		/// The typed enumerator already yields wrappers, which WrapHelper returns unchanged;
		/// copying stops once the array is full.
		/// </summary>
		public void CopyTo(nsoftware.InPayDirect.PTechHealthCareResponse[] array, int index) {
			System.Collections.IEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}
	}

	
}
