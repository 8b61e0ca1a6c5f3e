/*
 * Exposes a payment engine's settlement records as .NET objects. Each item class holds one native
 * engine record and turns its getter calls into read-only properties, rethrowing engine errors as
 * InPayDirectException. Each list class keeps the native records in an inner IList and converts at
 * the boundary: it wraps on every read and unwraps on every write, so callers see only wrapper
 * types while storage holds only native ones. The enumerator classes apply the same wrap step
 * lazily, as each element is read. A read-only flag, fixed when a list is built, gates every
 * mutating list call.
 */
namespace nsoftware.InPayDirect {
/// <summary>
/// Walks an inner untyped enumerator and turns each element into a PTechHealthCareResponse through
/// the wrap delegate given at construction. Movement and reset go straight to the inner enumerator.
/// </summary>
public class PTechHealthCareResponseEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechHealthCareResponse>, System.IDisposable, System.Collections.IEnumerator {
	/// <summary>
	/// Supplied by the creator; converts a raw element into its wrapper. It runs on every read of
	/// Current, not once per element.
	/// </summary>
	private PaymentGateway.WrapDelegate Wrap;
	private System.Collections.IEnumerator m_Enumerator = null;
	
	/// <summary>
	/// Internal, so only code in this assembly can pair an inner enumerator with a wrap function.
	/// </summary>
	internal PTechHealthCareResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
		m_Enumerator = enumerator;
		Wrap = wrap;
	}
	
	/// <summary>
	/// Null elements skip the delegate and come back as null, so the delegate never receives null.
	/// </summary>
	protected object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	public nsoftware.InPayDirect.PTechHealthCareResponse Current {
		get {
			// The result is whatever the delegate returns for the current element. The cast throws
			// InvalidCastException if that is not a PTechHealthCareResponse.
			return (nsoftware.InPayDirect.PTechHealthCareResponse) WrapHelper(m_Enumerator.Current);
		}
	}
	
	/// <summary>
	/// Untyped view used by non-generic enumeration; it applies the same wrap step without the
	/// cast.
	/// </summary>
	object System.Collections.IEnumerator.Current {
		get {
			return WrapHelper(m_Enumerator.Current);
		}
	}
	
	/// <summary>
	/// Position lives only in the inner enumerator; this class keeps no index of its own.
	/// </summary>
	public bool MoveNext() {
		return m_Enumerator.MoveNext();
	}
	
	public void Reset() {
		m_Enumerator.Reset();
	}
	
	/// <summary>
	/// Only drops the reference; the inner enumerator is not disposed. Any later MoveNext, Reset or
	/// Current call finds the field null.
	/// </summary>
	public void Dispose() {
		m_Enumerator = null;
	}
	}
/// <summary>
/// ExpandableObjectConverter lets property grids show this object's read-only properties as an
/// expandable node. Each property reads one value from the wrapped native payment-type record.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class PTechPaymentType : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
	
	/// <summary>
	/// The native engine record that every property reads from; it is set by a constructor and
	/// cleared by Dispose.
	/// </summary>
	private PaymentGateway.NativePaymentType obj = null;
	
	/// <summary>
	/// Starts with a fresh native record, so the properties show whatever that new record holds.
	/// </summary>
	public PTechPaymentType() {
		obj = new PaymentGateway.NativePaymentType();
	}
	
	/// <summary>
	/// Adopts the caller's native object by reference without copying it, so this wrapper and any
	/// other holder see the same data. The list classes use this path to wrap stored elements.
	/// </summary>
	internal PTechPaymentType(PaymentGateway.NativePaymentType obj) {
		this.obj = (PaymentGateway.NativePaymentType) obj;
	}
	
	/// <summary>
	/// Returns the same native reference the wrapper holds. The lists call this to turn a wrapper
	/// back into the record they store and search for.
	/// </summary>
	internal PaymentGateway.NativePaymentType Unwrap() {
		return obj;
	}
	
	/// <summary>
	/// DefaultValue is designer metadata only; the value comes from the engine on every read, with
	/// no caching here.
	/// </summary>
	[System.ComponentModel.DefaultValue("")]
	public string Name {
		get {
			// Only EngineException is translated; any other exception type passes through
			// unchanged.
			try {
				return  (string) (obj.GetName());
			}
			catch(PaymentGateway.EngineException ex) {
				// Gives callers a single library exception type to catch; the engine exception is
				// handed to its constructor.
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string NetAmount {
		get {
			try {
				return  (string) (obj.GetNetAmount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Returned as text exactly as the engine supplies it; no numeric parsing happens here, unlike
	/// the int TransCount in PTechBatchTotals.
	/// </summary>
	[System.ComponentModel.DefaultValue("")]
	public string TransCount {
		get {
			try {
				return  (string) (obj.GetTransCount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Disposes the native record only when it implements IDisposable, then clears the field either
	/// way. A second call does nothing, because the null check skips the dispose.
	/// </summary>
	public void Dispose() {
		if (obj != null && ((object) obj is System.IDisposable))
			((System.IDisposable) (object) obj).Dispose();
		obj = null;
	}
	
	/// <summary>
	/// Deep copy: clones the native record and wraps the clone, so the copy and the original share
	/// no state.
	/// </summary>
	public object Clone() {
		return new PTechPaymentType((PaymentGateway.NativePaymentType) obj.Clone());
	}
	
	/// <summary>
	/// Hidden from IntelliSense. Returns the native record's descriptive property names when it
	/// implements IDescriptiveProps, and otherwise an empty array rather than null.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (string[]) ((PaymentGateway.IDescriptiveProps) (object) obj).GetDescriptiveProps();
		else
			return new string [] {};
	}
	
	/// <summary>
	/// Delegates the same way; returns false when the native record does not implement
	/// IDescriptiveProps.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool GetShouldSerialize() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (bool) ((PaymentGateway.IDescriptiveProps) (object) obj).GetShouldSerialize();
		else
			return false;
	}
	}
/// <summary>
/// Presents an inner untyped IList of native records as a list of PTechPaymentType. For example,
/// Add(p) stores p.Unwrap(); reading this[0] later returns a new PTechPaymentType around that
/// stored record, not p itself.
/// </summary>
public sealed class PTechPaymentTypeList : System.ICloneable, System.Collections.Generic.IList<nsoftware.InPayDirect.PTechPaymentType>, System.Collections.Generic.ICollection<nsoftware.InPayDirect.PTechPaymentType>, System.Collections.Generic.IEnumerable<nsoftware.InPayDirect.PTechPaymentType>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
	/// <summary>
	/// Holds native records, or null, only; every public member converts to or from the wrapper
	/// type at the boundary.
	/// </summary>
	private System.Collections.IList m_List = null;
	/// <summary>
	/// Fixed at construction and independent of m_List's own IsReadOnly; it blocks every add,
	/// insert, set, remove and clear.
	/// </summary>
	private bool readOnly = false;

	/// <summary>
	/// Takes the list by reference, so changes made through this wrapper appear in the caller's
	/// list and the reverse.
	/// </summary>
	internal PTechPaymentTypeList(System.Collections.IList list, bool readOnly) {
		m_List = list;
		this.readOnly = readOnly;
	}

	/// <summary>
	/// The read-only check runs before m_List is touched, so a blocked call leaves the list
	/// unchanged.
	/// </summary>
	public void Add(nsoftware.InPayDirect.PTechPaymentType value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}

	/// <summary>
	/// Compares the unwrapped native record, so a wrapper obtained from the indexer is found even
	/// though each read creates a fresh wrapper object.
	/// </summary>
	public bool Contains(nsoftware.InPayDirect.PTechPaymentType value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	/// <summary>
	/// The value is unwrapped before the search, so the position is that of the native record in
	/// m_List.
	/// </summary>
	public int IndexOf(nsoftware.InPayDirect.PTechPaymentType value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	/// <summary>
	/// A null value passes through UnwrapHelper unchanged and is stored as null.
	/// </summary>
	public void Insert(int index, nsoftware.InPayDirect.PTechPaymentType value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	/// <summary>
	/// Checks membership first because IList.Remove returns nothing; the result reports whether a
	/// match existed before removal. With duplicates, m_List.Remove decides which entry goes, and
	/// the result is still true.
	/// </summary>
	public bool Remove(nsoftware.InPayDirect.PTechPaymentType value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		bool contains = m_List.Contains( UnwrapHelper(value) );
		m_List.Remove( UnwrapHelper(value));
		return contains;
	}
	
	/// <summary>
	/// Fills from index onward and stops silently once the array is full. For example, five items
	/// copied into a length-3 array at index 1 fill slots 1 and 2 and drop the rest. Elements come
	/// through the typed enumerator, so they arrive wrapped.
	/// </summary>
	public void CopyTo(nsoftware.InPayDirect.PTechPaymentType[] array, int index) {
		System.Collections.IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(enumerator.Current, index++);
	}
	
	/// <summary>
	/// The enumerator reads m_List live and wraps each element only when its Current is read.
	/// </summary>
	public System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechPaymentType> GetEnumerator() {
		return new nsoftware.InPayDirect.PTechPaymentTypeEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}

	/// <summary>
	/// Returns the index that m_List assigns. A value that is neither a wrapper nor a native record
	/// makes the cast in Unwrap throw InvalidCastException.
	/// </summary>
	public int Add(object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		return m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(object value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	public int IndexOf(object value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	public void Insert(int index, object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	/// <summary>
	/// Explicit untyped indexer: reading wraps the element, and writing unwraps the value after the
	/// read-only check.
	/// </summary>
	object System.Collections.IList.this[int index] {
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
		m_List.Remove( UnwrapHelper(value));
	}
	
	/// <summary>
	/// Follows the same stop-when-full rule as the typed CopyTo, but walks m_List directly and
	/// wraps each element here.
	/// </summary>
	public void CopyTo(System.Array array, int index) {
		System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(WrapHelper(enumerator.Current), index++);
	}
	
	/// <summary>
	/// Passes existing wrappers through and wraps native records; any other type makes the cast
	/// throw. A new wrapper is created on every call for a native record.
	/// </summary>
	private static object Wrap(object o) {
		if (o is nsoftware.InPayDirect.PTechPaymentType)
			return o;
		return new nsoftware.InPayDirect.PTechPaymentType((PaymentGateway.NativePaymentType) o);
	}
	
	/// <summary>
	/// Mirror of Wrap: native records pass through, and wrappers give up their native record.
	/// </summary>
	private static object Unwrap(object o) {
		if (o is PaymentGateway.NativePaymentType)
			return o;
		return ((nsoftware.InPayDirect.PTechPaymentType) o).Unwrap();
	}
	
	/// <summary>
	/// Keeps null away from Wrap, so stored nulls read back as null.
	/// </summary>
	private object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	/// <summary>
	/// Keeps null away from Unwrap, so null can be added, inserted, searched for or removed.
	/// </summary>
	private object UnwrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Unwrap((object) o);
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
	/// Adds clones, so this list shares no native records with coll. Each item goes through Add, so
	/// a read-only list throws at the first item; an empty coll never throws.
	/// </summary>
	public void AddRange(nsoftware.InPayDirect.PTechPaymentTypeList coll) {
		foreach (nsoftware.InPayDirect.PTechPaymentType item in coll)
			Add((nsoftware.InPayDirect.PTechPaymentType) item.Clone());
	}
	
	/// <summary>
	/// Guarded like the other mutators. It then empties m_List, and any other holder of that list
	/// sees the change.
	/// </summary>
	public void Clear() {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Clear();
	}
	
	public bool IsFixedSize {
		get {
			return m_List.IsFixedSize;
		}
	}
	
	/// <summary>
	/// Reports the wrapper's own flag, not m_List.IsReadOnly.
	/// </summary>
	public bool IsReadOnly {
		get {
			return readOnly;
		}
	}
	
	/// <summary>
	/// Out-of-range indexes are handled by m_List, not checked here.
	/// </summary>
	public void RemoveAt(int index) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.RemoveAt(index);
	}
	
	/// <summary>
	/// Each get wraps the element afresh, so two reads of list[0] give two distinct wrapper objects
	/// around one native record.
	/// </summary>
	public nsoftware.InPayDirect.PTechPaymentType this[int index] {
		get {
			return (nsoftware.InPayDirect.PTechPaymentType) WrapHelper(m_List[index]);
		}
		set {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List[index] = UnwrapHelper(value);
		}
	}
	
	/// <summary>
	/// Untyped enumeration uses the engine's WrappingEnumerator with the same Wrap, so non-generic
	/// foreach also yields wrappers.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}
	/// <summary>
	/// Deep copy: each element is read wrapped, cloned (which copies its native record), and
	/// unwrapped into a new ObjectList. The copy keeps this list's readOnly setting and shares no
	/// records with it.
	/// </summary>
	public object Clone() {
		PaymentGateway.ObjectList list = new PaymentGateway.ObjectList();
		for (int i = 0; i < this.Count; i++) {
			list.Add(UnwrapHelper(this[i].Clone()));
		}
		return new PTechPaymentTypeList(list, readOnly);
	}
	}
	
/// <summary>
/// Typed enumerator handed out by PTechPaymentTypeList.GetEnumerator; it works the same way as the
/// health-care enumerator above.
/// </summary>
public class PTechPaymentTypeEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechPaymentType>, System.IDisposable, System.Collections.IEnumerator {
	private PaymentGateway.WrapDelegate Wrap;
	private System.Collections.IEnumerator m_Enumerator = null;
	
	internal PTechPaymentTypeEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
		m_Enumerator = enumerator;
		Wrap = wrap;
	}
	
	protected object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	public nsoftware.InPayDirect.PTechPaymentType Current {
		get {
			// With the list's Wrap, every read creates a new PTechPaymentType around the current
			// native record.
			return (nsoftware.InPayDirect.PTechPaymentType) WrapHelper(m_Enumerator.Current);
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
	/// Drops the inner enumerator reference without disposing it.
	/// </summary>
	public void Dispose() {
		m_Enumerator = null;
	}
	}
/// <summary>
/// Read-only view over one BatchData engine record. It follows the same scheme as PTechPaymentType:
/// engine getters per property, error translation, a deep Clone, and a Dispose that releases the
/// record.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class PTechSettleResponse : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
	
	/// <summary>
	/// The BatchData record behind every property; null after Dispose.
	/// </summary>
	private PaymentGateway.BatchData obj = null;
	
	public PTechSettleResponse() {
		obj = new PaymentGateway.BatchData();
	}
	
	/// <summary>
	/// Shares the given record by reference; nothing is copied.
	/// </summary>
	internal PTechSettleResponse(PaymentGateway.BatchData obj) {
		this.obj = (PaymentGateway.BatchData) obj;
	}
	
	internal PaymentGateway.BatchData Unwrap() {
		return obj;
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string BatchClose {
		get {
			try {
				return  (string) (obj.GetBatchClose());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string BatchNetAmount {
		get {
			try {
				return  (string) (obj.GetBatchNetAmount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string BatchNumber {
		get {
			try {
				// Calls an engine method without the Get prefix, as SequenceNumber and Text also
				// do; the error translation is the same.
				return  (string) (obj.BatchNumber());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string BatchOpen {
		get {
			try {
				return  (string) (obj.GetBatchOpen());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Exposed as int, while the batch amount, number and open and close values are strings.
	/// </summary>
	[System.ComponentModel.DefaultValue(0)]
	public int BatchTransCount {
		get {
			try {
				return  (int) (obj.GetBatchTransCount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string Code {
		get {
			try {
				return  (string) (obj.GetCode());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// A count exposed as int, read from the engine on every access.
	/// </summary>
	[System.ComponentModel.DefaultValue(0)]
	public int InquiryCount {
		get {
			try {
				return  (int) (obj.GetInquiryCount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string SequenceNumber {
		get {
			try {
				return  (string) (obj.SequenceNumber());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string Text {
		get {
			try {
				return  (string) (obj.Text());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Disposes the record only if it is disposable, then nulls the field; repeated calls are
	/// harmless.
	/// </summary>
	public void Dispose() {
		if (obj != null && ((object) obj is System.IDisposable))
			((System.IDisposable) (object) obj).Dispose();
		obj = null;
	}
	
	/// <summary>
	/// Clones the BatchData record, so the copy changes independently of this object.
	/// </summary>
	public object Clone() {
		return new PTechSettleResponse((PaymentGateway.BatchData) obj.Clone());
	}
	
	/// <summary>
	/// Hidden from IntelliSense; falls back to an empty array when the record does not describe its
	/// properties.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (string[]) ((PaymentGateway.IDescriptiveProps) (object) obj).GetDescriptiveProps();
		else
			return new string [] {};
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool GetShouldSerialize() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (bool) ((PaymentGateway.IDescriptiveProps) (object) obj).GetShouldSerialize();
		else
			return false;
	}
	}
/// <summary>
/// List of PTechSettleResponse over an inner IList of BatchData records; wrapping, unwrapping and
/// the read-only rules match PTechPaymentTypeList.
/// </summary>
public sealed class PTechSettleResponseList : System.ICloneable, System.Collections.Generic.IList<nsoftware.InPayDirect.PTechSettleResponse>, System.Collections.Generic.ICollection<nsoftware.InPayDirect.PTechSettleResponse>, System.Collections.Generic.IEnumerable<nsoftware.InPayDirect.PTechSettleResponse>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
	private System.Collections.IList m_List = null;
	/// <summary>
	/// Set once by the constructor; every mutator checks it first and throws NotSupportedException.
	/// </summary>
	private bool readOnly = false;

	internal PTechSettleResponseList(System.Collections.IList list, bool readOnly) {
		m_List = list;
		this.readOnly = readOnly;
	}

	public void Add(nsoftware.InPayDirect.PTechSettleResponse value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(nsoftware.InPayDirect.PTechSettleResponse value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	public int IndexOf(nsoftware.InPayDirect.PTechSettleResponse value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	public void Insert(int index, nsoftware.InPayDirect.PTechSettleResponse value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	/// <summary>
	/// The Contains call before Remove is what produces the bool result, since the untyped Remove
	/// reports nothing.
	/// </summary>
	public bool Remove(nsoftware.InPayDirect.PTechSettleResponse value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		bool contains = m_List.Contains( UnwrapHelper(value) );
		m_List.Remove( UnwrapHelper(value));
		return contains;
	}
	
	/// <summary>
	/// Stops when the array is full, so a short array silently receives only part of the list.
	/// </summary>
	public void CopyTo(nsoftware.InPayDirect.PTechSettleResponse[] array, int index) {
		System.Collections.IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(enumerator.Current, index++);
	}
	
	public System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechSettleResponse> GetEnumerator() {
		return new nsoftware.InPayDirect.PTechSettleResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}

	public int Add(object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		return m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(object value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	public int IndexOf(object value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	public void Insert(int index, object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	object System.Collections.IList.this[int index] {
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
		m_List.Remove( UnwrapHelper(value));
	}
	
	public void CopyTo(System.Array array, int index) {
		System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(WrapHelper(enumerator.Current), index++);
	}
	
	/// <summary>
	/// A BatchData record becomes a new wrapper each time; an existing PTechSettleResponse is
	/// returned as is.
	/// </summary>
	private static object Wrap(object o) {
		if (o is nsoftware.InPayDirect.PTechSettleResponse)
			return o;
		return new nsoftware.InPayDirect.PTechSettleResponse((PaymentGateway.BatchData) o);
	}
	
	/// <summary>
	/// The inverse step, used before every store or search so m_List only ever holds BatchData
	/// records or null.
	/// </summary>
	private static object Unwrap(object o) {
		if (o is PaymentGateway.BatchData)
			return o;
		return ((nsoftware.InPayDirect.PTechSettleResponse) o).Unwrap();
	}
	
	private object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	private object UnwrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Unwrap((object) o);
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
	/// Cloning each item keeps the two lists independent; the per-item Add enforces the read-only
	/// flag.
	/// </summary>
	public void AddRange(nsoftware.InPayDirect.PTechSettleResponseList coll) {
		foreach (nsoftware.InPayDirect.PTechSettleResponse item in coll)
			Add((nsoftware.InPayDirect.PTechSettleResponse) item.Clone());
	}
	
	public void Clear() {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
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
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.RemoveAt(index);
	}
	
	/// <summary>
	/// Returns a fresh wrapper per read; setting stores the unwrapped record after the read-only
	/// check.
	/// </summary>
	public nsoftware.InPayDirect.PTechSettleResponse this[int index] {
		get {
			return (nsoftware.InPayDirect.PTechSettleResponse) WrapHelper(m_List[index]);
		}
		set {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List[index] = UnwrapHelper(value);
		}
	}
	
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}
	/// <summary>
	/// The new list holds cloned records and the same readOnly value, so a read-only list clones to
	/// a read-only copy.
	/// </summary>
	public object Clone() {
		PaymentGateway.ObjectList list = new PaymentGateway.ObjectList();
		for (int i = 0; i < this.Count; i++) {
			list.Add(UnwrapHelper(this[i].Clone()));
		}
		return new PTechSettleResponseList(list, readOnly);
	}
	}
	
/// <summary>
/// Typed enumerator returned by PTechSettleResponseList.GetEnumerator; it wraps each BatchData
/// element on read.
/// </summary>
public class PTechSettleResponseEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechSettleResponse>, System.IDisposable, System.Collections.IEnumerator {
	private PaymentGateway.WrapDelegate Wrap;
	private System.Collections.IEnumerator m_Enumerator = null;
	
	internal PTechSettleResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
		m_Enumerator = enumerator;
		Wrap = wrap;
	}
	
	protected object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	public nsoftware.InPayDirect.PTechSettleResponse Current {
		get {
			return (nsoftware.InPayDirect.PTechSettleResponse) WrapHelper(m_Enumerator.Current);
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
	/// Only clears the reference; the inner enumerator itself is left undisposed.
	/// </summary>
	public void Dispose() {
		m_Enumerator = null;
	}
	}
/// <summary>
/// Read-only view over one NativeBatchDetails engine record, with per-property engine reads, error
/// translation, deep cloning and disposal as in the other item classes.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class PTechBatchDetails : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
	
	/// <summary>
	/// The NativeBatchDetails record behind the properties; cleared by Dispose.
	/// </summary>
	private PaymentGateway.NativeBatchDetails obj = null;
	
	public PTechBatchDetails() {
		obj = new PaymentGateway.NativeBatchDetails();
	}
	
	/// <summary>
	/// Adopts the record by reference, which is how the list's Wrap builds wrappers around stored
	/// elements.
	/// </summary>
	internal PTechBatchDetails(PaymentGateway.NativeBatchDetails obj) {
		this.obj = (PaymentGateway.NativeBatchDetails) obj;
	}
	
	internal PaymentGateway.NativeBatchDetails Unwrap() {
		return obj;
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string ApprovalCode {
		get {
			try {
				return  (string) (obj.GetApprovalCode());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string CardType {
		get {
			try {
				return  (string) (obj.GetCardType());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// An int here, while PTechSettleResponse exposes its SequenceNumber as a string.
	/// </summary>
	[System.ComponentModel.DefaultValue(0)]
	public int SequenceNumber {
		get {
			try {
				return  (int) (obj.GetSequenceNumber());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string TransAmount {
		get {
			try {
				return  (string) (obj.GetTransAmount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string TransType {
		get {
			try {
				return  (string) (obj.GetTransType());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Releases the record only when it implements IDisposable; the field is nulled regardless.
	/// </summary>
	public void Dispose() {
		if (obj != null && ((object) obj is System.IDisposable))
			((System.IDisposable) (object) obj).Dispose();
		obj = null;
	}
	
	/// <summary>
	/// A copy backed by a cloned NativeBatchDetails, independent of this instance.
	/// </summary>
	public object Clone() {
		return new PTechBatchDetails((PaymentGateway.NativeBatchDetails) obj.Clone());
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (string[]) ((PaymentGateway.IDescriptiveProps) (object) obj).GetDescriptiveProps();
		else
			return new string [] {};
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool GetShouldSerialize() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (bool) ((PaymentGateway.IDescriptiveProps) (object) obj).GetShouldSerialize();
		else
			return false;
	}
	}
/// <summary>
/// List of PTechBatchDetails over an inner IList of NativeBatchDetails records, with the same
/// boundary conversion and read-only gate as the other lists.
/// </summary>
public sealed class PTechBatchDetailsList : System.ICloneable, System.Collections.Generic.IList<nsoftware.InPayDirect.PTechBatchDetails>, System.Collections.Generic.ICollection<nsoftware.InPayDirect.PTechBatchDetails>, System.Collections.Generic.IEnumerable<nsoftware.InPayDirect.PTechBatchDetails>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
	private System.Collections.IList m_List = null;
	private bool readOnly = false;

	internal PTechBatchDetailsList(System.Collections.IList list, bool readOnly) {
		m_List = list;
		this.readOnly = readOnly;
	}

	public void Add(nsoftware.InPayDirect.PTechBatchDetails value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(nsoftware.InPayDirect.PTechBatchDetails value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	public int IndexOf(nsoftware.InPayDirect.PTechBatchDetails value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	public void Insert(int index, nsoftware.InPayDirect.PTechBatchDetails value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	/// <summary>
	/// Returns whether the unwrapped record was present before the removal call.
	/// </summary>
	public bool Remove(nsoftware.InPayDirect.PTechBatchDetails value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		bool contains = m_List.Contains( UnwrapHelper(value) );
		m_List.Remove( UnwrapHelper(value));
		return contains;
	}
	
	/// <summary>
	/// Copies wrapped elements starting at index until either the list or the array runs out.
	/// </summary>
	public void CopyTo(nsoftware.InPayDirect.PTechBatchDetails[] array, int index) {
		System.Collections.IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(enumerator.Current, index++);
	}
	
	public System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechBatchDetails> GetEnumerator() {
		return new nsoftware.InPayDirect.PTechBatchDetailsEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}

	public int Add(object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		return m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(object value) {
		return m_List.Contains( UnwrapHelper(value) );
	}
	
	public int IndexOf(object value) {
		return m_List.IndexOf( UnwrapHelper(value) );
	}
	
	public void Insert(int index, object value) {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}
	
	object System.Collections.IList.this[int index] {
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
		m_List.Remove( UnwrapHelper(value));
	}
	
	public void CopyTo(System.Array array, int index) {
		System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
		while (enumerator.MoveNext() && index < array.Length)
			array.SetValue(WrapHelper(enumerator.Current), index++);
	}
	
	/// <summary>
	/// Builds a new PTechBatchDetails per native record, so reference equality between two reads of
	/// one element does not hold.
	/// </summary>
	private static object Wrap(object o) {
		if (o is nsoftware.InPayDirect.PTechBatchDetails)
			return o;
		return new nsoftware.InPayDirect.PTechBatchDetails((PaymentGateway.NativeBatchDetails) o);
	}
	
	/// <summary>
	/// Lets Contains, IndexOf and Remove compare stored NativeBatchDetails records rather than
	/// wrapper objects.
	/// </summary>
	private static object Unwrap(object o) {
		if (o is PaymentGateway.NativeBatchDetails)
			return o;
		return ((nsoftware.InPayDirect.PTechBatchDetails) o).Unwrap();
	}
	
	private object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	private object UnwrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Unwrap((object) o);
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
	/// Each item is cloned before Add, so later changes to coll's records do not reach this list.
	/// </summary>
	public void AddRange(nsoftware.InPayDirect.PTechBatchDetailsList coll) {
		foreach (nsoftware.InPayDirect.PTechBatchDetails item in coll)
			Add((nsoftware.InPayDirect.PTechBatchDetails) item.Clone());
	}
	
	public void Clear() {
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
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
		if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.RemoveAt(index);
	}
	
	/// <summary>
	/// Typed indexer: get wraps, and set unwraps once the read-only check passes.
	/// </summary>
	public nsoftware.InPayDirect.PTechBatchDetails this[int index] {
		get {
			return (nsoftware.InPayDirect.PTechBatchDetails) WrapHelper(m_List[index]);
		}
		set {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List[index] = UnwrapHelper(value);
		}
	}
	
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
	}
	/// <summary>
	/// Builds an ObjectList of cloned records and carries over the readOnly flag.
	/// </summary>
	public object Clone() {
		PaymentGateway.ObjectList list = new PaymentGateway.ObjectList();
		for (int i = 0; i < this.Count; i++) {
			list.Add(UnwrapHelper(this[i].Clone()));
		}
		return new PTechBatchDetailsList(list, readOnly);
	}
	}
	
/// <summary>
/// Typed enumerator from PTechBatchDetailsList.GetEnumerator; it wraps NativeBatchDetails elements
/// on each read of Current.
/// </summary>
public class PTechBatchDetailsEnumerator : System.Collections.Generic.IEnumerator<nsoftware.InPayDirect.PTechBatchDetails>, System.IDisposable, System.Collections.IEnumerator {
	private PaymentGateway.WrapDelegate Wrap;
	private System.Collections.IEnumerator m_Enumerator = null;
	
	internal PTechBatchDetailsEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
		m_Enumerator = enumerator;
		Wrap = wrap;
	}
	
	protected object WrapHelper(object o) {
		if (o == null)
			return null;
		else
			return Wrap((object) o);
	}
	
	public nsoftware.InPayDirect.PTechBatchDetails Current {
		get {
			// The cast succeeds because the list's Wrap only ever returns PTechBatchDetails, or
			// null for null elements.
			return (nsoftware.InPayDirect.PTechBatchDetails) WrapHelper(m_Enumerator.Current);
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
	/// Drops the reference only; the inner enumerator is not disposed.
	/// </summary>
	public void Dispose() {
		m_Enumerator = null;
	}
	}
/// <summary>
/// Read-only view over one NativeBatchTotals engine record, built like the other item classes.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class PTechBatchTotals : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
	
	/// <summary>
	/// The NativeBatchTotals record read by each property and released by Dispose.
	/// </summary>
	private PaymentGateway.NativeBatchTotals obj = null;
	
	public PTechBatchTotals() {
		obj = new PaymentGateway.NativeBatchTotals();
	}
	
	internal PTechBatchTotals(PaymentGateway.NativeBatchTotals obj) {
		this.obj = (PaymentGateway.NativeBatchTotals) obj;
	}
	
	internal PaymentGateway.NativeBatchTotals Unwrap() {
		return obj;
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string CardType {
		get {
			try {
				return  (string) (obj.GetCardType());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	[System.ComponentModel.DefaultValue("")]
	public string NetAmount {
		get {
			try {
				return  (string) (obj.GetNetAmount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// An int here, while PTechPaymentType exposes its TransCount as a string.
	/// </summary>
	[System.ComponentModel.DefaultValue(0)]
	public int TransCount {
		get {
			try {
				return  (int) (obj.GetTransCount());
			}
			catch(PaymentGateway.EngineException ex) {
				throw new nsoftware.InPayDirect.InPayDirectException(ex);
			}
		}
	}
	
	/// <summary>
	/// Disposes the record when possible and clears the field, so repeated calls do nothing
	/// further.
	/// </summary>
	public void Dispose() {
		if (obj != null && ((object) obj is System.IDisposable))
			((System.IDisposable) (object) obj).Dispose();
		obj = null;
	}
	
	/// <summary>
	/// Wraps a clone of the NativeBatchTotals record, so the two objects no longer share data.
	/// </summary>
	public object Clone() {
		return new PTechBatchTotals((PaymentGateway.NativeBatchTotals) obj.Clone());
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (string[]) ((PaymentGateway.IDescriptiveProps) (object) obj).GetDescriptiveProps();
		else
			return new string [] {};
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public bool GetShouldSerialize() {
		if ((object) obj is PaymentGateway.IDescriptiveProps)
			return  (bool) ((PaymentGateway.IDescriptiveProps) (object) obj).GetShouldSerialize();
		else
			return false;
	}
	}
}
