/*
 * Holds hotel stay details as settable properties over an internal HotelInfo object. It also
 * provides a list and an enumerator that present stored HotelInfo items as PTechHotelInfo
 * wrappers. Every getter and setter goes straight to the HotelInfo object, so values are kept
 * there, and an EngineException from it surfaces as InPayDirectException. Enum properties travel
 * to and from HotelInfo as int. The list keeps only HotelInfo objects, unwrapping on the way in
 * and building fresh wrappers on the way out, and refuses changes with NotSupportedException when
 * it was created read-only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// Lets a property grid show these hotel fields as an expandable nested node.
  /// </summary>
  [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
  public class PTechHotelInfo : ICloneable, IDisposable, IDescriptiveProps {
    public PTechHotelInfo() {
      // Starts with a new HotelInfo; the DefaultValue attributes below only inform designers and
      // serialization and assign nothing.
      obj = new HotelInfo();
    }

    /// <summary>
    /// Adopts the given HotelInfo without copying it, which is how the list's wrappers share data
    /// with the list.
    /// </summary>
    internal PTechHotelInfo(HotelInfo obj) {
      this.obj = obj;
    }

    internal HotelInfo Unwrap() {
      return obj;
    }

    /// <summary>
    ///   Arrival date (yymmdd) at the hotel anticipated by the guest based on a reservation.
    /// </summary>
    [DefaultValue("010101")]
    public string ArrivalDate {
      get {
        try {
          return obj.ArrivalDate();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        // The string goes to SetArrivalDate unchanged, so any format check happens there. A
        // rejection arrives as EngineException and leaves as InPayDirectException.
        try {
          obj.SetArrivalDate(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Full descriptive value of an additional charge other than a room charge.
    /// </summary>
    [DefaultValue(PTHotelChargeDescs.cdLodging)]
    public PTHotelChargeDescs ChargeDescriptor {
      get {
        try {
          // HotelInfo returns an int that is cast to the enum. C# does not check such casts, so an
          // int with no matching PTHotelChargeDescs member still comes back as that raw value.
          return (PTHotelChargeDescs)obj.ChargeDescriptor();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          // Sent as the enum's underlying int; a value cast from an undefined int passes through
          // as it is.
          obj.SetChargeDescriptor((int) value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Departure date (yymmdd) of an anticipated departure based on a hotel reservation.
    /// </summary>
    [DefaultValue("010101")]
    public string DepartureDate {
      get {
        try {
          return obj.DepartureDate();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          obj.SetDepartureDate(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Number of nights in length of stay at the hotel ranging between 1 and 99 days.
    /// </summary>
    [DefaultValue(1)]
    public int Duration {
      get {
        try {
          return obj.Duration();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        // Any range check is left to SetDuration; this wrapper only translates its
        // EngineException.
        try {
          obj.SetDuration(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Cost of additional charges incurred during this hotel visit.
    /// </summary>
    [DefaultValue("0.00")]
    public string ExtraChargeAmount {
      get {
        try {
          return obj.ExtraChargeAmount();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          obj.SetExtraChargeAmount(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   List of additional charges incurred during a hotel stay.
    /// </summary>
    [DefaultValue("000000")]
    public string ExtraChargesCode {
      get {
        try {
          return obj.ExtraChargesCode();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          obj.SetExtraChargesCode(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Indicates that the guest is a preferred customer.
    /// </summary>
    [DefaultValue(false)]
    public bool PreferredCustomer {
      get {
        try {
          // Reads through IsPreferredCustomer, while the setter uses SetPreferredCustomer.
          return obj.IsPreferredCustomer();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          obj.SetPreferredCustomer(value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    /// <summary>
    ///   Indicates whether the bank shall insert a sale or verification tag into the transaction.
    /// </summary>
    [DefaultValue(PTHotelSaleCodes.scSale)]
    public PTHotelSaleCodes SaleCode {
      get {
        try {
          // Uses the same unchecked int-to-enum cast as ChargeDescriptor.
          return (PTHotelSaleCodes)obj.SaleCode();
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
      set {
        try {
          obj.SetSaleCode((int) value);
        } catch (EngineException e) {
          throw new InPayDirectException(e);
        }
      }
    }

    public void Dispose() {
      // Once obj is null, GetDescriptiveProps and GetShouldSerialize answer an empty array and
      // false, because the is-test fails on null. The properties and Clone need a live obj.
      if ( (obj != null) && (obj is IDisposable) ) {
        ((IDisposable)obj).Dispose();
      }
      obj = null;
    }

    public object Clone() {
      // Clones the HotelInfo before wrapping, so setter calls on the copy do not change this
      // instance.
      return new PTechHotelInfo((HotelInfo) obj.Clone());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      } else {
        return new string[0];
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      } else {
        return false;
      }
      
    }

    private HotelInfo obj = null;
  }
  /// <summary>
  ///   Strongly-typed collection of PTechHotelInfo objects.
  /// </summary>
  public sealed class PTechHotelInfoList : ICloneable, IList<PTechHotelInfo>, IList {
    /// <summary>
    /// The given IList is kept, not copied, so whoever created it and this list see the same items.
    /// </summary>
    internal PTechHotelInfoList(IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(PTechHotelInfo value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Stores the wrapper's HotelInfo, so later setter calls on that wrapper show up in the list.
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(PTechHotelInfo value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(PTechHotelInfo value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, PTechHotelInfo value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Insert(index, UnwrapHelper(value));
    }

    public bool Remove(PTechHotelInfo value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      // Checking before removing supplies the return value. When a value is present twice, only
      // its first occurrence is removed and true is returned.
      bool found = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return found;
    }

    public void CopyTo(PTechHotelInfo[] array, int index) {
      IEnumerator enumerator = GetEnumerator();
      // Stops at the end of the array instead of throwing: a list of 3 copied to a 2-slot array at
      // index 0 fills both slots and skips the third item.
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<PTechHotelInfo> GetEnumerator() {
      // Passes Wrap as a delegate, so the enumerator can build PTechHotelInfo wrappers from the
      // raw items.
      return new PTechHotelInfoEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public int Add(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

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

    object IList.this[int index] {
      get {
        return WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        // Because the value is unwrapped on set, the assigned wrapper and the list then share one
        // HotelInfo.
        m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Remove(UnwrapHelper(value));
    }

    public void CopyTo(Array array, int index) {
      IEnumerator enumerator = m_List.GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    static private object Wrap(object o) {
      // Existing wrappers pass through unchanged. Any other object must be a HotelInfo, or the
      // cast throws InvalidCastException.
      if (o is PTechHotelInfo)
        return o;

      return new PTechHotelInfo((HotelInfo)o);
    }

    static private object Unwrap(object o) {
      // HotelInfo objects pass through; anything else is cast to PTechHotelInfo and its shared
      // object is returned.
      if (o is HotelInfo)
        return o;

      return ((PTechHotelInfo)o).Unwrap();
    }

    private object WrapHelper(object o) {
      // Keeps null entries null rather than wrapping them.
      return (o == null) ? null : PTechHotelInfoList.Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : PTechHotelInfoList.Unwrap(o);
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
    public void AddRange(PTechHotelInfoList coll) {
      // Adds clones, so later setter calls on the source items do not affect this list.
      IEnumerator<PTechHotelInfo> en = coll.GetEnumerator();
      while (en.MoveNext()) {
        PTechHotelInfo item = (PTechHotelInfo)en.Current;
        Add((PTechHotelInfo)item.Clone());
      }
    }

    public void Clear() {
      if (readOnly)
        throw new NotSupportedException("Operation prohibited: list is read-only.");

      m_List.Clear();
    }

    public bool IsFixedSize {
      get {
        // Forwarded to the underlying list, unlike IsReadOnly, which reports only the flag.
        return m_List.IsFixedSize;
      }
    }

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

    public PTechHotelInfo this[int index] {
      get {
        return (PTechHotelInfo)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly)
          throw new NotSupportedException("Operation prohibited: list is read-only.");

        m_List[index] = UnwrapHelper(value);
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new WrappingEnumerator(m_List.GetEnumerator(), new WrapDelegate(Wrap));
    }

    public object Clone() {
      // Each element is cloned through its wrapper and then unwrapped, giving a list with its own
      // HotelInfo objects and the same read-only flag.
      ObjectList coll = new ObjectList();
      for (int i = 0; i < this.Count; i++) {
        coll.Add(UnwrapHelper(this[i].Clone()));
      }
      return new PTechHotelInfoList(coll, readOnly);
    }

    private IList m_List = null;
    private bool readOnly = false;
  }

  /// <summary>
  ///   Supports simple iteration through a collection of PTechHotelInfo objects.
  /// </summary>
  public class PTechHotelInfoEnumerator : IEnumerator<PTechHotelInfo>, IDisposable, IEnumerator {
    internal PTechHotelInfoEnumerator(IEnumerator enumerator, WrapDelegate wrap) {
      m_Enumerator = enumerator;
      this.Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      // A null item yields a null Current rather than a wrapper.
      return (o == null) ? null : Wrap(o);
    }

    public PTechHotelInfo Current {
      get {
        // A new wrapper is built on each read of Current.
        return (PTechHotelInfo)WrapHelper(m_Enumerator.Current);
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
      // Drops the reference only; the underlying enumerator is not disposed.
      m_Enumerator = null;
    }

    private IEnumerator m_Enumerator = null;
    private WrapDelegate Wrap;
  }
}
