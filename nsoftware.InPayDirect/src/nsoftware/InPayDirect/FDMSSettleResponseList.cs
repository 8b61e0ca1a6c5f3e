using System;
using System.Collections;
using System.Collections.Generic;

namespace nsoftware.InPayDirect{
  public sealed class FDMSSettleResponseList : 
#if ! (COMPACTFRAMEWORK || MONO)
    System.ICloneable, IList<FDMSSettleResponse>, IList
#else
    System.ICloneable, IList
#endif
 {
    
    private System.Collections.IList m_List = null;
    private bool readOnly = false;
    
    internal FDMSSettleResponseList(System.Collections.IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }
    
    public void Add(FDMSSettleResponse value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Add(UnwrapHelper(value));
    }
    
    public bool Contains(FDMSSettleResponse value) {
      return m_List.Contains(UnwrapHelper(value));
    }
    
    public int IndexOf(FDMSSettleResponse value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }
    
    public void Insert(int index, FDMSSettleResponse value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }
    
    public bool Remove(FDMSSettleResponse value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      bool f = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return f;
    }
    
    public void CopyTo(FDMSSettleResponse[] array, int index) {
      System.Collections.IEnumerator e = this.GetEnumerator();
      while (e.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(e.Current), index ++);
    }

    public IEnumerator<FDMSSettleResponse> GetEnumerator() {
      return new FDMSSettleResponseEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
    }
    
    public int Add(object value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      return m_List.Add(UnwrapHelper(value));
    }
    
    public bool Contains(object value) {
      return m_List.Contains(UnwrapHelper(value));
    }
    
    public int IndexOf(object value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }
    
    public void Insert(int index, object value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }
    
    object System.Collections.IList.this[int index] {
      get { return WrapHelper(m_List[index]); }
      set {
        if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }
    
    public void Remove(object value) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Remove(UnwrapHelper(value));
    }
    
    public void CopyTo(System.Array array, int index) {
      System.Collections.IEnumerator e = m_List.GetEnumerator();
      while (e.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(e.Current), index ++);
    }
    
    static object Wrap(object o) {
      if (o is FDMSSettleResponse) return o; else return new FDMSSettleResponse((PaymentGateway.SettlementResponseData)o);
    }
    
    static object Unwrap(object o) {
      if (o is PaymentGateway.SettlementResponseData) return o; else return ((FDMSSettleResponse)o).Unwrap();
    }
    
    object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }
    
    object UnwrapHelper(object o) {
      return (o == null) ? null : Unwrap(o);
    }
    
    public int Count {
      get { return m_List.Count; }
    }
    
    public bool IsSynchronized {
      get { return m_List.IsSynchronized; }
    }
    
    public object SyncRoot {
      get { return m_List.SyncRoot; }
    }
    
    public void AddRange(FDMSSettleResponseList coll) {
      foreach (object o in coll) {
        Add((FDMSSettleResponse)((FDMSSettleResponse)o).Clone());
      }
    }
    
    public void Clear() {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Clear();
    }
    
    public bool IsFixedSize {
      get { return m_List.IsFixedSize; }
    }
    
    public bool IsReadOnly {
      get { return readOnly; }
    }
    
    public void RemoveAt(int index) {
      if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.RemoveAt(index);
    }
    
    public FDMSSettleResponse this[int index] {
      get { return (FDMSSettleResponse)WrapHelper(m_List[index]); }
      set {
        if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }
    
    IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
    }
    
    public object Clone() {
      PaymentGateway.ObjectList newList = new PaymentGateway.ObjectList();
      for (int i = 0; i < this.Count; i ++) {
        newList.Add(UnwrapHelper(this[i].Clone()));
      }
      return new FDMSSettleResponseList(newList, readOnly);
    }
  }
  
  
  public class FDMSSettleResponseEnumerator : 
#if ! (COMPACTFRAMEWORK || MONO)
  IEnumerator<FDMSSettleResponse>
#else
  System.Collections.IEnumerator
#endif
  {
    private PaymentGateway.WrapDelegate Wrap;
    private IEnumerator m_Enumerator = null;
    
    internal FDMSSettleResponseEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
      m_Enumerator = enumerator;
      this.Wrap = wrap;
    }
    
    protected object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }
    
    public FDMSSettleResponse Current {
      get { return (FDMSSettleResponse)WrapHelper(m_Enumerator.Current); }
    }
    
    object System.Collections.IEnumerator.Current {
      get { return WrapHelper(m_Enumerator.Current); }
    }
    
    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }
    
    public void Reset() {
      m_Enumerator.Reset();
    }
    
    public void Dispose() {
      m_Enumerator = null;
    }
  }
  
}
