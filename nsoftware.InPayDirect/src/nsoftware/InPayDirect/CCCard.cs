/*
 * Wraps a gateway card record (CardData2) in a public card type whose properties forward each get
 * and set to that record and rethrow any EngineException as an InPayDirectException. CCCardList
 * shows an untyped IList of card records as a typed list of CCCard. It unwraps each card on the
 * way in and wraps each stored record in a new CCCard on the way out, so items added through it
 * are stored as CardData2 records or nulls. CCCardEnumerator applies the same wrapping while
 * walking the stored list. A list built read-only rejects every mutating call with
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect{
	///<summary>
	///The credit card entry structure.
	///</summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class CCCard : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The wrapped gateway record; every property reads and writes it directly, so CCCard keeps
		/// no card state of its own. After Dispose sets it to null, any property access throws
		/// NullReferenceException.
		/// </summary>
		private PaymentGateway.CardData2 obj = null;

		public CCCard() {
			obj = new PaymentGateway.CardData2();
		}

		public CCCard(string number, int expMonth, int expYear) {
			obj = new PaymentGateway.CardData2(number, expMonth, expYear);
		}

		public CCCard(string magneticStripe, EntryDataSources entryDataSource) {
			// The enum is passed to the gateway as its underlying int.
			obj = new PaymentGateway.CardData2(magneticStripe, (int)entryDataSource);
		}
		

		/// <summary>
		/// Shares the given record rather than copying it, so changes made through this card show
		/// up in anything else holding the record, such as a CCCardList's backing list.
		/// </summary>
		internal CCCard(PaymentGateway.CardData2 obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the same record instance, not a copy; CCCardList stores this instance when a
		/// card is added.
		/// </summary>
		internal PaymentGateway.CardData2 Unwrap() {
			return obj;
		}

		///<summary>
		///Sets CVV data for validation.
		///</summary>
		[DefaultValue("")]
		public string CVVData {
			get {
				// Each accessor turns the gateway's EngineException into InPayDirectException so
				// callers see only the public exception type; other exception types pass through
				// unchanged.
				try {
				return obj.CardholderName();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetCardholderName(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the presence of a CVV code for validation. 
		///</summary>
		[DefaultValue(CCCVVPresences.cvpNotProvided)]
		public CCCVVPresences CVVPresence {
			get {
				try {
				// The int from the record is cast without a range check, so a value outside the
				// defined CCCVVPresences members still comes back as an enum value.
				return (CCCVVPresences) obj.CvvPresence();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetCvvPresence((int) value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the credit card number entry source.
		///</summary>
		[DefaultValue(EntryDataSources.edsTrack1)]
		public EntryDataSources EntryDataSource {
			get {
				try {
				return (EntryDataSources) obj.EntryDataSource();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetEntryDataSource((int) value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the credit card expiry month.
		///</summary>
		[DefaultValue(1)]
		public int ExpMonth {
			get {
				try {
				return obj.ExpirationMonth();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetExpirationMonth(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the credit card expiry year.
		///</summary>
		[DefaultValue(2000)]
		public int ExpYear {
			get {
				try {
				return obj.ExpirationYear();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetExpirationYear(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the credit card magnetic stripe.
		///</summary>
		[DefaultValue("")]
		public string MagneticStripe {
			get {
				try {
				return obj.Track1();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				// The setter hands the string to ParseTrack while the getter returns Track1, so
				// setting and reading go through different calls on the record.
				obj.ParseTrack(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Sets the credit card number.
		///</summary>
		[DefaultValue("")]
		public string Number {
			get {
				try {
				return obj.AccountNumber();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.SetAccountNumber(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

        
		public void Dispose() {
			// Disposes the record only when it implements IDisposable. The field is nulled either
			// way, so a second Dispose call does nothing.
			if (obj != null && obj is System.IDisposable) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		public object Clone() {
            // Clones the underlying record, so the new card owns an independent copy and edits to
            // it do not reach this card.
            return new CCCard((PaymentGateway.CardData2)obj.Clone());
		}
		

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Returns an empty array when the record does not expose descriptive properties.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new string[0];
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
	}


	/// <summary>
	/// Typed list view over a gateway-owned list of CardData2 records; it converts between CCCard
	/// and the stored record on every call.
	/// </summary>
	public sealed class CCCardList : System.ICloneable, System.Collections.Generic.IList<CCCard>, System.Collections.IList {
		/// <summary>
		/// The backing list is shared with whoever built this view, not copied, so changes here are
		/// visible to that owner.
		/// </summary>
		private System.Collections.IList m_List = null;
		/// <summary>
		/// Fixed at construction; every mutating member checks it before touching the backing list.
		/// </summary>
		private bool readOnly = false;

		internal CCCardList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(CCCard value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(CCCard value) {
			// Matching is done on the underlying record, so two different CCCard wrappers over the
			// same record both count as contained.
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(CCCard value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, CCCard value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(CCCard value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// IList.Remove returns nothing, so Contains runs first to report whether anything will
			// be removed; this scans the list twice.
			bool removed = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return removed;
		}

		public void CopyTo(CCCard[] array, int index) {
			System.Collections.IEnumerator enumerator = GetEnumerator();
			// Stops silently at the end of the array instead of throwing. For example, with 5
			// items, an array of length 4 and index 2, only the first 2 items are copied, into
			// slots 2 and 3.
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		public System.Collections.Generic.IEnumerator<CCCard> GetEnumerator() {
			return new CCCardEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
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

		object System.Collections.IList.this[int index] {
			// Each read builds a new CCCard over the stored record, so two reads return distinct
			// wrappers that share the same state.
			get { return WrapHelper(m_List[index]); }
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		public void Remove(object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		private static object Wrap(object o) {
			// Already-wrapped values pass through, so wrapping twice is harmless.
			if (o is CCCard) return o;
			return new CCCard((PaymentGateway.CardData2)o);
		}

		private static object Unwrap(object o) {
			if (o is PaymentGateway.CardData2) return o;
			// Any value that is neither CardData2 nor CCCard throws InvalidCastException here.
			return ((CCCard)o).Unwrap();
		}

		/// <summary>
		/// Null passes through in both directions, so nulls can be stored and read back.
		/// </summary>
		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		public int Count { get { return m_List.Count; } }
		public bool IsSynchronized { get { return m_List.IsSynchronized; } }
		public object SyncRoot { get { return m_List.SyncRoot; } }

		public void AddRange(CCCardList coll) {
			System.Collections.Generic.IEnumerator<CCCard> enumerator = coll.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					Object obj = enumerator.Current;
					// Each card is cloned so this list gets independent records. On a read-only
					// list the first Add throws before anything is added.
					Add((CCCard)((CCCard)obj).Clone());
				}
			}
			finally {
				if (enumerator != null)
					enumerator.Dispose();
			}
		}

		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize { get { return m_List.IsFixedSize; } }
		public bool IsReadOnly { get { return readOnly; } }

		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		public CCCard this[int index] {
			get { return (CCCard)WrapHelper(m_List[index]); }
			set {
				if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			// Non-generic enumeration uses the gateway's WrappingEnumerator with the same Wrap
			// delegate, so both enumeration paths produce CCCard values.
			return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
		}

		public object Clone() {
			// Deep copy: each entry is wrapped, cloned, then unwrapped, so the new list holds
			// copied records. The read-only flag carries over.
			PaymentGateway.ObjectList newlist = new PaymentGateway.ObjectList();
			for (int i = 0; i < Count; i++)
				newlist.Add(UnwrapHelper(this[i].Clone()));

			return new CCCardList(newlist, this.readOnly);
		}
	}

	public class CCCardEnumerator : System.Collections.Generic.IEnumerator<CCCard> {
	    private System.Collections.IEnumerator m_Enumerator = null;
	    private PaymentGateway.WrapDelegate Wrap;

		internal CCCardEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
			m_Enumerator = enumerator;
			Wrap = wrap;
		}

		/// <summary>
		/// Null entries stay null instead of being passed to the wrap delegate.
		/// </summary>
		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }

		/// <summary>
		/// Wraps on every access, so repeated reads of Current give different wrapper objects over
		/// the same record.
		/// </summary>
		public CCCard Current { get { return (CCCard)WrapHelper(m_Enumerator.Current); } }
		object System.Collections.IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
		/// <summary>
		/// Only drops the reference and does not dispose the inner enumerator. After this, MoveNext
		/// or Current throws NullReferenceException.
		/// </summary>
		public void Dispose() { m_Enumerator = null; }
	}

}
