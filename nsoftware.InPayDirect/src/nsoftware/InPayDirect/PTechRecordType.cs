/*
 * Wraps a PaymentGateway.DetailRecord as the public PTechRecordType, and pairs it with
 * PTechRecordTypeList and PTechRecordTypeEnumerator, which expose an inner list of DetailRecord
 * objects as PTechRecordType items. The record class forwards its one property to the native
 * object and converts PaymentGateway.EngineException into InPayDirectException, so callers of that
 * property see only the library's own exception type. The list converts at its boundary: values
 * stored are unwrapped to DetailRecord, values read are wrapped in a new PTechRecordType, and null
 * passes through both ways. A read-only flag set at construction makes every mutating list member
 * throw NotSupportedException.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.Collections;
  using System.Collections.Generic;

  /// <summary>
  /// ExpandableObjectConverter lets a property grid show this object's properties as an expandable
  /// node.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public class PTechRecordType : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
    #pragma warning disable 1591

    /// <summary>
    /// The native record that holds all state; every member below reads or changes it, and Dispose
    /// sets it to null.
    /// </summary>
    private PaymentGateway.DetailRecord obj = null;
    public  PTechRecordType() {
      obj = new PaymentGateway.DetailRecord();
    }
    /// <summary>
    /// What the aggregate string must contain is decided by DetailRecord, not here.
    /// </summary>
    public  PTechRecordType(String detailAggregate) {
      obj = new PaymentGateway.DetailRecord(detailAggregate);
    }

    /// <summary>
    /// Used by the list's Wrap to put a wrapper around a stored native record; the reference is
    /// kept, so changes through the wrapper change the stored record.
    /// </summary>
    internal PTechRecordType(PaymentGateway.DetailRecord obj){
      this.obj = obj;
    }

    #pragma warning restore 1591

    /// <summary>
    /// Hands back the same native object this wrapper holds; the list calls it to store records in
    /// native form.
    /// </summary>
    internal PaymentGateway.DetailRecord Unwrap() {
      return obj;
    }


    #pragma warning disable 1591
    [System.ComponentModel.DefaultValue("")]
    public String DetailAggregate {
      get {
        // Engine failures are rethrown as InPayDirectException, with the original exception passed
        // to its constructor; the setter follows the same rule.
        try {
          return obj.GetDetailAggregate();
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
      set {
        try {
          obj.SetDetailAggregate(value);
        } catch (PaymentGateway.EngineException ex) {
          throw new InPayDirectException(ex);
        }
      }
    }

    /// <summary>
    /// Disposes the native record only when it implements IDisposable, then drops it; after this,
    /// members that read obj have no record to work on.
    /// </summary>
    public void Dispose() {
        if (obj != null && obj is IDisposable) {
            ((IDisposable)obj).Dispose();
        }
        obj = null;
    }
    public object Clone() {
        // Wraps a clone of the native record rather than the record itself, through the internal
        // constructor.
        return new PTechRecordType((PaymentGateway.DetailRecord)obj.Clone());    
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public String[] GetDescriptiveProps () {
        // Forwards when the native object supports the interface; otherwise reports no descriptive
        // properties as an empty array.
        if (obj is PaymentGateway.IDescriptiveProps) {
            return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
        }
        return new String[0];
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Boolean GetShouldSerialize () {
        // Same forwarding rule; without the interface it reports false.
        if (obj is PaymentGateway.IDescriptiveProps) {
            return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
        }
        return false;
    }

    #pragma warning restore 1591
 }


  #pragma warning disable 1591
  /// <summary>
  /// Typed and untyped list view over native DetailRecord objects, converting each value as it
  /// crosses in or out.
  /// </summary>
  public sealed class PTechRecordTypeList : ICloneable, IList<PTechRecordType>, IList {
      IList m_List = null;
      bool readOnly = false;
      /// <summary>
      /// Only code in this assembly can create it; the given list is used as is, not copied.
      /// </summary>
      internal PTechRecordTypeList(IList list, bool readOnly) {
          m_List = list;
          this.readOnly = readOnly;
      }

      public void Add(PTechRecordType value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Add(UnwrapHelper(value));
      }

      public Boolean Contains(PTechRecordType value) {
        return m_List.Contains(UnwrapHelper(value));
      }

      public Int32 IndexOf(PTechRecordType value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(Int32 index, PTechRecordType value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      public Boolean Remove(PTechRecordType value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // The presence test comes first because IList.Remove reports nothing; removing an absent
        // record is a no-op that returns false.
        Boolean contained = m_List.Contains(UnwrapHelper(value));
        m_List.Remove(UnwrapHelper(value));
        return contained;
      }

      public void CopyTo(PTechRecordType[] array, Int32 index) {
        // Copies until either the items or the array run out: 3 items into a 10-slot array at
        // index 8 fill slots 8 and 9 and drop the third item without an error.
        IEnumerator e = GetEnumerator();
        while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }


      public IEnumerator<PTechRecordType> GetEnumerator() {
        // Each record is wrapped when Current is read, not when the enumerator is created.
        return new PTechRecordTypeEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      public Int32 Add(Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // Anything other than a PTechRecordType, a DetailRecord or null fails the cast in Unwrap.
        return m_List.Add(UnwrapHelper(value));
      }

      public Boolean Contains(Object value) {
        return m_List.Contains(UnwrapHelper(value));
      }

      public Int32 IndexOf(Object value) {
        return m_List.IndexOf(UnwrapHelper(value));
      }

      public void Insert(Int32 index, Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Insert(index, UnwrapHelper(value));
      }

      Object System.Collections.IList.this[Int32 index] {
        get {
          return WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }

      public void Remove(Object value) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.Remove(UnwrapHelper(value));
      }

      public void CopyTo(Array array, int index) {
          IEnumerator e = m_List.GetEnumerator();
          while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
      }

      private static Object Wrap(Object o) {
        // A value that is already a wrapper is returned as is, which keeps double wrapping from
        // happening when wrapped items pass through WrapHelper again.
        if (o is PTechRecordType) return o; else return new PTechRecordType((PaymentGateway.DetailRecord)o);
      }

      /// <summary>
      /// Reduces a wrapper to its DetailRecord so the inner list only ever holds native records.
      /// </summary>
      private static Object Unwrap(Object o) {
        if (o is PaymentGateway.DetailRecord) return o; else return ((PTechRecordType)o).Unwrap();
      }

      private Object WrapHelper(Object o) {
        return o == null ? null : Wrap(o);
      }

      private Object UnwrapHelper(Object o) {
        return o == null ? null : Unwrap(o);
      }

      public Int32 Count {
        get {
          return m_List.Count;
        }
      }

      public Boolean IsSynchronized {
        get {
          return m_List.IsSynchronized;
        }
      }

      public Object SyncRoot {
        get {
          return m_List.SyncRoot;
        }
      }

      public void AddRange(PTechRecordTypeList coll) {
        // Each source record is cloned before it is added, and every Add still checks the
        // read-only flag.
        var e = coll.GetEnumerator();
        while (e.MoveNext()) Add((PTechRecordType)e.Current.Clone());
      }

      public void Clear() {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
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

      public void RemoveAt(Int32 index) {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List.RemoveAt(index);
      }


      public PTechRecordType this[Int32 index] {
        get {
          return (PTechRecordType)WrapHelper(m_List[index]);
        }
        set {
          if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
          m_List[index] = UnwrapHelper(value);
        }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
      }

      public object Clone() {
        // Clones each record, stores the clones in native form in a new ObjectList and keeps the
        // same read-only setting.
        PaymentGateway.ObjectList arr = new PaymentGateway.ObjectList();
        for (int i = 0; i < this.Count; i++) {
            arr.Add(UnwrapHelper(this[i].Clone()));
        }
        return new PTechRecordTypeList(arr, this.readOnly);    
      }
  }
  #pragma warning restore 1591

  #pragma warning disable 1591
  /// <summary>
  /// Wraps each native record lazily through the supplied delegate as Current is read; MoveNext and
  /// Reset go straight to the inner enumerator.
  /// </summary>
  public class PTechRecordTypeEnumerator : IEnumerator<PTechRecordType> {
      IEnumerator m_Enumerator = null;
      PaymentGateway.WrapDelegate Wrap;
      internal PTechRecordTypeEnumerator(IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
          m_Enumerator = enumerator;
          Wrap = wrap;
      }

      protected Object WrapHelper(Object o) {
        return o == null ? null : Wrap(o);
      }

      public PTechRecordType Current {
        get {
          return (PTechRecordType)WrapHelper(m_Enumerator.Current);
        }
      }
      Object System.Collections.IEnumerator.Current {
        get {
          return WrapHelper(m_Enumerator.Current);
        }
      }
      public Boolean MoveNext() {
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
  #pragma warning restore 1591
}
