/*
 * Exposes a native Canadian response record through read-only properties, and provides a typed
 * list and an enumerator over collections of such records. Every getter forwards to one accessor
 * on the record and rewraps PaymentGateway.EngineException as InPayDirectException. The list keeps
 * raw CanadianResponseRecord objects: its members unwrap on writes and lookups, build new wrappers
 * on reads, and refuse every change once the read-only flag given to the constructor is set. The
 * enumerator shares the list's Wrap delegate, so iteration returns wrappers.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// The type converter lets designers expand the response in a property grid.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))] public class PTechCanadianResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Backing record for every property; it becomes null after Dispose, after which the
		/// getters can't be used.
		/// </summary>
		private PaymentGateway.CanadianResponseRecord obj = null;
		public PTechCanadianResponse() { obj = new PaymentGateway.CanadianResponseRecord(); }

		/// <summary>
		/// Used when the list wraps a stored record; the record is shared, not copied.
		/// </summary>
		internal PTechCanadianResponse(PaymentGateway.CanadianResponseRecord obj) { this.obj = obj; }

		internal PaymentGateway.CanadianResponseRecord Unwrap() { return obj; }

		/// <summary>
		/// ForceKeyRequest is the one bool property here, so its designer default is false rather
		/// than an empty string.
		/// </summary>
		[DefaultValue(false)]
		public bool ForceKeyRequest {
			get { try { return obj.GetForceKeyRequest(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string MACKey {
			get { try { return obj.GetMacKey(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string MACValue {
			get { try { return obj.GetMacValue(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string PINKey {
			get { try { return obj.GetPinKey(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string ApprovalCode {
			get { try { return obj.ApprovalCode(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string AuthSource {
			// AuthSource and Text are read through the ChargeResponseData type of the record
			// rather than through methods of CanadianResponseRecord.
			get { try { return ((PaymentGateway.ChargeResponseData)obj).AuthSource(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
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
			get { try { return ((PaymentGateway.ChargeResponseData)obj).Text(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string Time {
			get { try { return obj.GetTime(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string Trace {
			// Unlike the benefit response, Trace here comes from GetTrace.
			get { try { return obj.GetTrace(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}
		/// <summary>
		/// Disposes the record only when it is IDisposable, then clears the field, so repeated
		/// calls do no further work.
		/// </summary>
		public void Dispose() {
			if(!(obj == null || !(obj is IDisposable))) { ((IDisposable)(object)obj).Dispose(); }
	 		obj = null;
		}

		/// <summary>
		/// Wraps whatever CanadianResponseRecord.Clone returns; how deep that copy goes is set by
		/// that method.
		/// </summary>
		public object Clone() { return new PTechCanadianResponse((PaymentGateway.CanadianResponseRecord)obj.Clone()); }

		/// <summary>
		/// Falls back to an empty array, and GetShouldSerialize to false, when the record does not
		/// implement IDescriptiveProps; both are hidden from IntelliSense.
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
	/// Holds CanadianResponseRecord objects in m_List; wrappers exist only on the way in and out.
	/// </summary>
	public sealed class PTechCanadianResponseList : ICloneable, IList<PTechCanadianResponse>, IList {
		private IList m_List = null;

		private bool readOnly = false;

		internal PTechCanadianResponseList(IList list, bool readOnly) { m_List = list; this.readOnly = readOnly; }

		public void Add(PTechCanadianResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(PTechCanadianResponse value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(PTechCanadianResponse value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, PTechCanadianResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		/// <summary>
		/// Presence is checked before removing because IList.Remove returns no result.
		/// </summary>
		public bool Remove(PTechCanadianResponse value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");

			bool found = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return found;
		}

		/// <summary>
		/// Copies until the list or the array is exhausted, so a short array drops trailing items
		/// without an error; the second WrapHelper is harmless because Wrap returns wrappers as
		/// they are.
		/// </summary>
		public void CopyTo(PTechCanadianResponse[] array, int index) {
			IEnumerator e = GetEnumerator();
			while (e.MoveNext() && (index < array.Length)) array.SetValue(WrapHelper(e.Current), index++);
		}

		public IEnumerator<PTechCanadianResponse> GetEnumerator() { return new PTechCanadianResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }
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
		/// Wrap creates a new PTechCanadianResponse for each read, so two reads of one index give
		/// different objects over the same record.
		/// </summary>
		private static object Wrap(object o) { if (o is PTechCanadianResponse) return o; else return new PTechCanadianResponse((PaymentGateway.CanadianResponseRecord)o); }
		private static object Unwrap(object o) { if (o is PaymentGateway.CanadianResponseRecord) return o; else return((PTechCanadianResponse)o).Unwrap(); }

		/// <summary>
		/// Null passes through both conversions unchanged.
		/// </summary>
		private object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		private object UnwrapHelper(object o) { return o == null ? null : Unwrap(o); }

		public int Count { get { return m_List.Count; } }

		public bool IsSynchronized { get { return m_List.IsSynchronized; } }

		public object SyncRoot { get { return m_List.SyncRoot; } }
		/// <summary>
		/// Clones each source item before adding, which keeps the lists' records separate; a
		/// read-only target throws on the first item.
		/// </summary>
		public void AddRange(PTechCanadianResponseList coll) {
			foreach(PTechCanadianResponse val in coll) Add((PTechCanadianResponse)val.Clone()); 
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

		public PTechCanadianResponse this[int index] {
			get { return (PTechCanadianResponse)WrapHelper(m_List[index]); }
			set { if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only."); m_List[index] = UnwrapHelper(value); }
		}
		IEnumerator IEnumerable.GetEnumerator() { return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap)); }

		/// <summary>
		/// Produces a list of cloned records behind a new ObjectList, keeping this list's read-only
		/// flag.
		/// </summary>
		public object Clone() {
			PaymentGateway.ObjectList l = new PaymentGateway.ObjectList();
			for(int i=0;i<this.Count;i++) {
				l.Add(UnwrapHelper(((PTechCanadianResponse)this[i]).Clone ()));  
			}
			return new PTechCanadianResponseList(l, readOnly);
		}

	}

	/// <summary>
	/// Current wraps on every access, MoveNext and Reset forward to the raw enumerator, and Dispose
	/// only drops the reference.
	/// </summary>
	public class PTechCanadianResponseEnumerator : IEnumerator<PTechCanadianResponse> {
		private PaymentGateway.WrapDelegate Wrap;

		private IEnumerator m_Enumerator = null;

		internal PTechCanadianResponseEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) { m_Enumerator = enumerator; Wrap = wrap; }

		protected object WrapHelper(object o) { return o == null ? null : Wrap(o); }
		public PTechCanadianResponse Current { get { return (PTechCanadianResponse)WrapHelper(m_Enumerator.Current); } }

			object IEnumerator.Current { get { return WrapHelper(m_Enumerator.Current); } }

		public bool MoveNext() { return m_Enumerator.MoveNext(); }

		public void Reset() { m_Enumerator.Reset(); }

		public void Dispose() { m_Enumerator = null; }
	}

}
