/*
 * Exposes the result of a charge as read-only string properties over an internal
 * ChargeResponseData object. It also provides a list and an enumerator that present stored
 * ChargeResponseData items as PTechChargeResponse wrappers. Each getter reads straight from the
 * data object on every call and rethrows any EngineException as InPayDirectException. The list
 * stores only unwrapped data objects: values coming in are unwrapped, and values going out are
 * wrapped anew, so a wrapper obtained from the list shares its data object with the list. When the
 * list was built read-only, its mutating members throw NotSupportedException, while reads,
 * searches and copies still work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// The expandable converter lets a property grid show this object's properties as a nested node
  /// that can be opened.
  /// </summary>
  [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
  public class PTechChargeResponse : ICloneable, IDisposable, IDescriptiveProps {
    public PTechChargeResponse() {
      // Creates a fresh data object of its own, whereas the internal constructor adopts a caller's
      // object without copying it.
      obj = new ChargeResponseData();
    }

    /// <summary>
    /// Used by the list's Wrap, so the new wrapper and the list hold the same obj and see each
    /// other's changes.
    /// </summary>
    internal PTechChargeResponse(ChargeResponseData obj) {
      this.obj = obj;
    }

    /// <summary>
    /// Hands out the shared data object itself, which is what the list stores in place of the
    /// wrapper.
    /// </summary>
    internal ChargeResponseData Unwrap() {
      return obj;
    }

    /// <summary>
    ///   Debit only: The surcharge applied to the transaction by the merchant.
    /// </summary>
    [DefaultValue("")]
    public string DebitSurcharge {
      // The value is read from obj on each access rather than cached. The DefaultValue attribute
      // only tells designers and serializers what counts as unchanged and does not assign
      // anything. Every getter below follows this same try/rethrow pattern.
      get {
        try {
          return obj.DebitSurcharge();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Debit only: The debit trace number returned from the last charge.
    /// </summary>
    [DefaultValue("")]
    public string DebitTrace {
      get {
        try {
          return obj.DebitTrace();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The approval code for the current transaction.
    /// </summary>
    [DefaultValue("")]
    public string ApprovalCode {
      get {
        try {
          return obj.ApprovalCode();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The amount available in the cardholder's account when response code ‘it1’ is received.
    /// </summary>
    [DefaultValue("")]
    public string AuthorizedAmount {
      get {
        try {
          return obj.AuthorizedAmount();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The source that approved the transaction.
    /// </summary>
    [DefaultValue("")]
    public string AuthSource {
      get {
        try {
          return obj.AuthSource();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The AVS result for the current transaction.
    /// </summary>
    [DefaultValue("")]
    public string AVSResult {
      get {
        try {
          return obj.AVSResult();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The batch number returned from the last request.
    /// </summary>
    [DefaultValue("")]
    public string BatchNumber {
      get {
        try {
          return obj.BatchNumber();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The card level returned on a transaction.
    /// </summary>
    [DefaultValue("")]
    public string CardLevel {
      get {
        try {
          return obj.CardLevel();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The type of card used in this transaction (e.g. AMEX, VISA, Diners, DC, MC, DS, JCB, PP, DDA, SAV).
    /// </summary>
    [DefaultValue("")]
    public string CardType {
      get {
        try {
          return obj.CardType();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The response of the last transaction.
    /// </summary>
    [DefaultValue("")]
    public string Code {
      get {
        try {
          // Unlike its neighbours, this getter calls GetCode rather than a method named exactly
          // after the property.
          return obj.GetCode();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The CVV result for the current transaction.
    /// </summary>
    [DefaultValue("")]
    public string CVVResult {
      get {
        try {
          return obj.CVVResult();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The network id returned in a Debit transaction originating as from a Payment Terminal.
    /// </summary>
    [DefaultValue("")]
    public string NetworkId {
      get {
        try {
          return obj.NetworkId();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The Retrieval Reference Number (RRN) of the transaction.
    /// </summary>
    [DefaultValue("")]
    public string RetrievalNumber {
      get {
        try {
          return obj.RetrievalNumber();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   The transaction sequence number.
    /// </summary>
    [DefaultValue("")]
    public string SequenceNumber {
      get {
        try {
          return obj.SequenceNumber();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   A textual description of the response of the last transaction.
    /// </summary>
    [DefaultValue("")]
    public string Text {
      get {
        try {
          return obj.Text();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    /// Disposes the data object only when it implements IDisposable, then drops it. A wrapper taken
    /// from a list shares that object, so disposing the wrapper also disposes the list's element.
    /// After this, obj is null, and the getters and Clone, which dereference it, need a live
    /// object.
    /// </summary>
    public void Dispose() {
      if ( (obj != null) && (obj is IDisposable) ) {
        ((IDisposable)obj).Dispose();
      }
      obj = null;
    }

    public object Clone() {
      // The data object is cloned before wrapping, so the copy does not share obj with this
      // instance.
      return new PTechChargeResponse((ChargeResponseData) obj.Clone());
    }

    /// <summary>
    /// Hidden from code completion; it forwards designer support to the data object when that
    /// object implements IDescriptiveProps.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      // After Dispose obj is null, and the is-test on null is false, so this returns an empty
      // array.
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      } else {
        return new string[0];
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      // Falls back to false when obj lacks the interface or has been disposed.
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      } else {
        return false;
      }
      
    }

    private ChargeResponseData obj = null;
  }
  /// <summary>
  ///   Strongly-typed collection of PTechChargeResponse objects.
  /// </summary>
  public sealed class PTechChargeResponseList : ICloneable, IList<PTechChargeResponse>, IList {
    /// <summary>
    /// The list adopts the given IList rather than copying it. The readOnly flag then decides, for
    /// the list's whole life, whether the mutating members are allowed.
    /// </summary>
    internal PTechChargeResponseList(IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(PTechChargeResponse value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Only the unwrapped data object is stored, never the wrapper itself.
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(PTechChargeResponse value) {
      // The search runs on data objects, so a different wrapper around the same data object still
      // matches.
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(PTechChargeResponse value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, PTechChargeResponse value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Insert(index, UnwrapHelper(value));
    }

    public bool Remove(PTechChargeResponse value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Contains is checked first because the underlying IList.Remove reports nothing. For
      // example, removing a value not in the list returns false and leaves the list unchanged.
      bool found = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return found;
    }

    public void CopyTo(PTechChargeResponse[] array, int index) {
      // GetEnumerator already yields wrappers, and WrapHelper returns an existing wrapper
      // unchanged. Copying stops silently when the array is full: with 4 items, a 5-slot array and
      // index 3, items 0 and 1 go to slots 3 and 4, and the rest are skipped without an exception.
      IEnumerator enumerator = GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<PTechChargeResponse> GetEnumerator() {
      // Each read of Current builds a new wrapper through Wrap, so reading it twice gives two
      // wrappers around the same data object.
      return new PTechChargeResponseEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public int Add(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Returns the index reported by the underlying IList.Add.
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
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Insert(index, UnwrapHelper(value));
    }

    /// <summary>
    /// The non-generic indexer; reads stay allowed on a read-only list.
    /// </summary>
    object IList.this[int index] {
      get {
        return WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Remove(UnwrapHelper(value));
    }

    public void CopyTo(Array array, int index) {
      // Walks the stored data objects directly and wraps each one, with the same stop-when-full
      // rule as the typed CopyTo.
      IEnumerator enumerator = m_List.GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    static private object Wrap(object o) {
      // Items that are already wrappers pass through, so wrapping twice is harmless. Anything that
      // is neither type fails the ChargeResponseData cast with InvalidCastException.
      if (o is PTechChargeResponse)
        return o;

      return new PTechChargeResponse((ChargeResponseData)o);
    }

    static private object Unwrap(object o) {
      // Mirrors Wrap: data objects pass through, and wrappers give up their shared object.
      if (o is ChargeResponseData)
        return o;

      return ((PTechChargeResponse)o).Unwrap();
    }

    private object WrapHelper(object o) {
      // Null stays null in both directions, so the list may hold null entries.
      return (o == null) ? null : PTechChargeResponseList.Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : PTechChargeResponseList.Unwrap(o);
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

    //Custom methods
    public void AddRange(PTechChargeResponseList coll) {
      // Each item is cloned before it is added, so the two lists never share data objects. On a
      // read-only list, the first Add throws before anything is added.
      IEnumerator<PTechChargeResponse> en = coll.GetEnumerator();
      while (en.MoveNext()) {
        PTechChargeResponse item = (PTechChargeResponse)en.Current;
        Add((PTechChargeResponse)item.Clone());
      }
    }

    public void Clear() {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Clear();
    }

    public bool IsFixedSize {
      get {
        return m_List.IsFixedSize;
      }
    }

    /// <summary>
    /// Reports the flag given at construction, not the underlying list's own IsReadOnly.
    /// </summary>
    public bool IsReadOnly {
      get {
        return readOnly;
      }
    }

    public void RemoveAt(int index) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.RemoveAt(index);
    }

    public PTechChargeResponse this[int index] {
      get {
        return (PTechChargeResponse)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        m_List[index] = UnwrapHelper(value);
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      // The non-generic path uses a WrappingEnumerator with the same Wrap delegate, so enumerating
      // through either interface yields wrappers.
      return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public object Clone() {
      // Builds a new ObjectList of cloned data objects, so the copy shares nothing with this list
      // but keeps its read-only flag.
      ObjectList coll = new ObjectList();
      for (int i = 0; i < this.Count; i++) {
        coll.Add(UnwrapHelper(this[i].Clone()));
      }
      return new PTechChargeResponseList(coll, readOnly);
    }

    private IList m_List = null;
    private bool readOnly = false;
  }

  /// <summary>
  ///   Supports simple iteration through a collection of PTechChargeResponse objects.
  /// </summary>
  public class PTechChargeResponseEnumerator : IEnumerator<PTechChargeResponse>, IDisposable, IEnumerator {
    /// <summary>
    /// Holds the raw enumerator over data objects, plus the delegate that turns each object into a
    /// wrapper.
    /// </summary>
    internal PTechChargeResponseEnumerator(IEnumerator enumerator, WrapDelegate wrap) {
      m_Enumerator = enumerator;
      this.Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    public PTechChargeResponse Current {
      get {
        return (PTechChargeResponse)WrapHelper(m_Enumerator.Current);
      }
    }

    object IEnumerator.Current {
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

    public void Dispose() {
      // Only drops the reference to the underlying enumerator; it does not dispose it.
      m_Enumerator = null;
    }

    private IEnumerator m_Enumerator = null;
    private WrapDelegate Wrap;
  }
}
