/*
 * Exposes a native benefit response record as read-only string properties, and provides a typed
 * list and an enumerator over collections of such records. Each getter calls the matching accessor
 * on the wrapped record, turns PaymentGateway.EngineException into InPayDirectException and lets
 * other exceptions pass. PTechBenefitResponseList stores raw records and converts only at its
 * edge: writes and lookups unwrap, reads create fresh wrappers, and a read-only flag set at
 * construction blocks every change. The enumerator applies the same wrapping to each element as
 * foreach advances.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// ExpandableObjectConverter lets a property grid show the response as a node whose properties
	/// can be expanded.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))] public class PTechBenefitResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// The wrapped record that every property reads from; Dispose sets it to null, so no
		/// property may be read after disposal.
		/// </summary>
		private PaymentGateway.BenefitResponseRecord obj = null;
		public PTechBenefitResponse() { obj = new PaymentGateway.BenefitResponseRecord(); }

		/// <summary>
		/// Lets the list wrap a record it already stores without copying it, so the wrapper and the
		/// list share one record.
		/// </summary>
		internal PTechBenefitResponse(PaymentGateway.BenefitResponseRecord obj) { this.obj = obj; }

		internal PaymentGateway.BenefitResponseRecord Unwrap() { return obj; }

		/// <summary>
		/// DefaultValue is designer metadata only; the getter always returns what the record
		/// reports.
		/// </summary>
		[DefaultValue("")]
		public string AvailableBalance {
			get { try { return obj.GetAvailableBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string BeginningBalance {
			get { try { return obj.GetBeginningBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string CashAvailableBalance {
			get { try { return obj.GetCashAvailableBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string CashBeginningBalance {
			get { try { return obj.GetCashBeginningBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string CashLedgerBalance {
			get { try { return obj.GetCashLedgerBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string LedgerBalance {
			get { try { return obj.GetLedgerBalance(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string ApprovalCode {
			get { try { return obj.ApprovalCode(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string BatchNumber {
			get { try { return obj.BatchNumber(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string Code {
			get { try { return obj.GetCode(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string RetrievalNumber {
			get { try { return obj.RetrievalNumber(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string SequenceNumber {
			get { try { return obj.SequenceNumber(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string Text {
			// Text is read through the ChargeResponseData type of the record, not through a method
			// on BenefitResponseRecord itself.
			get { try { return ((PaymentGateway.ChargeResponseData)obj).Text(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string Trace {
			// Trace is taken from the record's DebitTrace accessor.
			get { try { return obj.DebitTrace(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}
		/// <summary>
		/// Disposes the record only when it implements IDisposable, then drops it; a second call
		/// finds obj null and does nothing more.
		/// </summary>
		public void Dispose() {
			if(!(obj == null || !(obj is IDisposable))) { ((IDisposable)(object)obj).Dispose(); }
	 		obj = null;
		}

		/// <summary>
		/// The new wrapper holds only what BenefitResponseRecord.Clone returns, so the depth of the
		/// copy depends on that method.
		/// </summary>
		public object Clone() { return new PTechBenefitResponse((PaymentGateway.BenefitResponseRecord)obj.Clone()); }

		/// <summary>
		/// Forwarded to the record when it implements IDescriptiveProps, otherwise an empty array;
		/// GetShouldSerialize falls back to false the same way. EditorBrowsable Never hides both
		/// from IntelliSense.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
				if(obj is PaymentGateway.IDescriptiveProps) { return ((PaymentGateway.IDescriptiveProps)(object)obj).GetDescriptiveProps(); } else return new string[0];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
				if(obj is PaymentGateway.IDescriptiveProps) { return ((PaymentGateway.IDescriptiveProps)(object)obj).GetShouldSerialize(); } else return false;
		}
	}

	/// <summary>
	/// m_List holds BenefitResponseRecord objects, never PTechBenefitResponse wrappers; every
	/// member converts at this boundary.
	/// </summary>
	public sealed class PTechBenefitResponseList : ICloneable, IList<PTechBenefitResponse>, IList {
		private IList m_List = null;

		private bool readOnly = false;

		internal PTechBenefitResponseList(IList list, bool readOnly) { m_List = list; this.readOnly = readOnly; }

		public void Add(PTechBenefitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(PTechBenefitResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(PTechBenefitResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, PTechBenefitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		/// <summary>
		/// The earlier Contains supplies the return value, since IList.Remove reports nothing.
		/// </summary>
		public bool Remove(PTechBenefitResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");

			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}

		/// <summary>
		/// Stops at whichever ends first, the list or the array, dropping the rest silently;
		/// re-wrapping enumerator output leaves it unchanged because Wrap passes wrappers through.
		/// </summary>
		public void CopyTo(PTechBenefitResponse[] array, int index) {
			IEnumerator e = GetEnumerator();
			while (e.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(e.Current), index++);
		}

		public IEnumerator<PTechBenefitResponse> GetEnumerator() { return new PTechBenefitResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }
		public int Add(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(object value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(object value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		object IList.this[int index] {
			get { return WrapHelper(m_List[index]); }
			set { if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only."); m_List[index] = UnwrapHelper(value); }
		}
		public void Remove(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(Array array, int index) {
			IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(e.Current), index++);
		}

		/// <summary>
		/// Every read creates a new PTechBenefitResponse over the stored record, so wrapper
		/// identity is not stable between reads; Unwrap takes either a wrapper or a bare record.
		/// </summary>
		private static object Wrap(object o) { if (o is PTechBenefitResponse) return o; else return new PTechBenefitResponse((PaymentGateway.BenefitResponseRecord)o); }
		private static object Unwrap(object o) { if (o is PaymentGateway.BenefitResponseRecord) return o; else return((PTechBenefitResponse)o).Unwrap(); }

		/// <summary>
		/// Keeps null elements null instead of sending them into the casts above.
		/// </summary>
		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		public int Count { get { return m_List.Count; } }

		public bool IsSynchronized { get { return m_List.IsSynchronized; } }

		public object SyncRoot { get { return m_List.SyncRoot; } }
		/// <summary>
		/// Each source item is cloned before it is added, so the two lists don't share records; a
		/// read-only target throws on the first item.
		/// </summary>
		public void AddRange(PTechBenefitResponseList coll) {
			foreach(PTechBenefitResponse val in coll) Add((PTechBenefitResponse)val.Clone()); 
		}

		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize { get { return m_List.IsFixedSize; } }

		public bool IsReadOnly { get { return readOnly; } }

		public void RemoveAt(int index) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		public PTechBenefitResponse this[int index] {
			get { return (PTechBenefitResponse)WrapHelper(m_List[index]); }
			set { if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only."); m_List[index] = UnwrapHelper(value); }
		}
		IEnumerator IEnumerable.GetEnumerator() { return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }

		/// <summary>
		/// Copies element by element through each wrapper's Clone; a copy of a read-only list is
		/// read-only too.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList l = new PaymentGateway.ObjectList();
			for(int i=0;i<this.Count;i++) {
				l.Add(UnwrapHelper(((PTechBenefitResponse)this[i]).Clone ()));  
			}
			return new PTechBenefitResponseList(l, readOnly);
		}

	}

	/// <summary>
	/// Current wraps the raw element on each access and maps null to null; Dispose only drops the
	/// inner reference.
	/// </summary>
	public class PTechBenefitResponseEnumerator : IEnumerator<PTechBenefitResponse> {
		private PaymentGateway.WrapDelegate Wrap;

		private IEnumerator m_Enumerator = null;

		internal PTechBenefitResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }

		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		public PTechBenefitResponse Current { get { return (PTechBenefitResponse)WrapHelper(m_Enumerator.Current); } }

			object IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

		public bool MoveNext() { return m_Enumerator.MoveNext(); }

		public void Reset() { m_Enumerator.Reset(); }

		public void Dispose() { m_Enumerator = null; }
	}

}
