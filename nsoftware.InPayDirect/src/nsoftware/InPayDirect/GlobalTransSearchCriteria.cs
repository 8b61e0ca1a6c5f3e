/*
 * Provides the editable filter object for a transaction search and a list type that stores those
 * filters as native records. GlobalTransSearchCriteria forwards each property get and set to a
 * wrapped PaymentGateway.NativeTransSearchCriteria and converts EngineException to
 * InPayDirectException. GlobalTransSearchCriteriaList sits over a non-generic IList of native
 * records: values going in are unwrapped to their native object, values coming out are wrapped in
 * a new GlobalTransSearchCriteria around the stored object, and null passes through both ways.
 * GlobalTransSearchCriteriaEnumerator does the same wrapping during iteration. A readOnly flag set
 * at construction blocks changes to the list, but not edits made through the wrappers it returns.
 */
using System;
namespace nsoftware.InPayDirect {
    using System.ComponentModel;
    /// <summary>
    /// Lets a property grid expand the criteria into its individual editable properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GlobalTransSearchCriteria : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        /// <summary>
        /// Holds the native criteria the setters write to; library code reads the same instance
        /// back through Unwrap, so values set here are exactly what that code sees.
        /// </summary>
        private PaymentGateway.NativeTransSearchCriteria obj = null;
        
        /// <summary>
        /// A new filter starts from a fresh native object, so each criterion holds that object's
        /// initial value until a setter changes it.
        /// </summary>
        public GlobalTransSearchCriteria() {
            obj = new PaymentGateway.NativeTransSearchCriteria();
        }
        
        /// <summary>
        /// Shares rather than copies the native object; list reads use this constructor, so a
        /// wrapper obtained from the list edits the stored record directly.
        /// </summary>
        internal GlobalTransSearchCriteria(PaymentGateway.NativeTransSearchCriteria obj) {
            this.obj = obj;
        }
        
        /// <summary>
        /// Used by GlobalTransSearchCriteriaList.Unwrap to store the native object in the list and
        /// to match entries by their native objects.
        /// </summary>
        internal PaymentGateway.NativeTransSearchCriteria Unwrap() {
            return obj;
        }
        
        /// <summary>Approval Code No.</summary>
        [DefaultValue("")]
        public string ApprovalCode {
            get {
                try {
                    return obj.GetApprovalCode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            // Setters mirror the getters: the value goes straight to the native Set method, and
            // any rejection comes back as an EngineException rethrown as InPayDirectException.
            // Nothing here checks, trims or converts the value first.
            set {
                try {
                    obj.SetApprovalCode(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Settlement Date Begin.</summary>
        [DefaultValue("")]
        public string BeginDate {
            get {
                try {
                    return obj.GetBeginDate();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // Dates are passed through as strings; this wrapper neither parses them nor
                    // checks that BeginDate comes before EndDate.
                    obj.SetBeginDate(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Unmasked Card No.</summary>
        [DefaultValue("")]
        public string CardNumber {
            get {
                try {
                    return obj.GetCardNumber();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // The number is handed to the native object as given; the wrapper neither
                    // masks nor validates it.
                    obj.SetCardNumber(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string CardType {
            get {
                try {
                    return obj.GetCardType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetCardType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Customer ID.</summary>
        [DefaultValue("")]
        public string CustomerId {
            get {
                try {
                    return obj.GetCustomerId();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetCustomerId(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Settlement Date End.</summary>
        [DefaultValue("")]
        public string EndDate {
            get {
                try {
                    return obj.GetEndDate();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetEndDate(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Excluded Card Type list from results.</summary>
        [DefaultValue("")]
        public string ExcludeCardType {
            get {
                try {
                    return obj.GetExcludeCardType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // An exclusion list is held as a single string; how entries inside it are
                    // separated is decided by the native layer, not here.
                    obj.SetExcludeCardType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Excluded Transaction Type List from results.</summary>
        [DefaultValue("")]
        public string ExcludePaymentType {
            get {
                try {
                    return obj.GetExcludePaymentType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetExcludePaymentType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Excluded Response Code List from results.</summary>
        [DefaultValue("")]
        public string ExcludeResponseCode {
            get {
                try {
                    return obj.GetExcludeResponseCode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetExcludeResponseCode(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string ExcludeTransType {
            get {
                try {
                    return obj.GetExcludeTransType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetExcludeTransType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue(false)]
        public bool ExcludeVoid {
            get {
                try {
                    return obj.GetExcludeVoid();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // The bool is stored as given; false as DefaultValue only tells the designer
                    // which value need not be serialized.
                    obj.SetExcludeVoid(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Invoice No.</summary>
        [DefaultValue("")]
        public string InvoiceNumber {
            get {
                try {
                    return obj.GetInvoiceNumber();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetInvoiceNumber(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string NameOnCard {
            get {
                try {
                    return obj.GetNameOnCard();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetNameOnCard(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string PaymentType {
            get {
                try {
                    return obj.GetPaymentType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetPaymentType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>InPay Direct unique transaction ID.</summary>
        [DefaultValue("")]
        public string PNRef {
            get {
                try {
                    return obj.GetPNRef();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetPNRef(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string RegisterNumber {
            get {
                try {
                    return obj.GetRegisterNumber();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetRegisterNumber(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string ResponseCode {
            get {
                try {
                    return obj.GetResponseCode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetResponseCode(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Settlement Date.</summary>
        [DefaultValue("")]
        public string SettleDate {
            get {
                try {
                    return obj.GetSettleDate();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // SettleDate is set independently of BeginDate and EndDate; this wrapper does
                    // not reconcile the three.
                    obj.SetSettleDate(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue(false)]
        public bool SettleFlag {
            get {
                try {
                    return obj.GetSettleFlag();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetSettleFlag(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string SettleMessage {
            get {
                try {
                    return obj.GetSettleMessage();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetSettleMessage(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Single Transaction Amount for searching.</summary>
        [DefaultValue("")]
        public string TransactionAmount {
            get {
                try {
                    return obj.GetTransactionAmount();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    // The amount stays a string; no numeric conversion or range check happens in
                    // the wrapper.
                    obj.SetTransactionAmount(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string TransactionType {
            get {
                try {
                    return obj.GetTransactionType();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetTransactionType(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string UserId {
            get {
                try {
                    return obj.GetUserId();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
            set {
                try {
                    obj.SetUserId(value);
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>
        ///  Disposes the object by explicitly cleaning up resources
        ///  (may be called explicitly by users).
        /// </summary>
        public void Dispose() {
            // Disposes the native criteria only if it implements IDisposable, then drops it; a
            // second call finds obj null and skips the Dispose call.
            if(!(obj == null) && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            // Other wrappers that share this native object, such as ones read from a list, keep
            // their own reference, though that object may already have been disposed by the call
            // above.
            obj = null;
        }
        
        /// <summary>Internal only - clones the underlying object.</summary>
        public object Clone() {
            // Wraps a clone of the native criteria so the copy is a separate object from this one,
            // as far as the native Clone separates them; the list's AddRange and Clone rely on
            // this.
            return new GlobalTransSearchCriteria((PaymentGateway.NativeTransSearchCriteria)obj.Clone());
        }
        
        /// <summary>Internal only - used by the GUI designer to get property values.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetDescriptiveProps() {
            // Forwards to the native object only if it implements the designer interface; a null
            // obj takes the fallback.
            if(obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
            }
            // Returns an empty array rather than null when there is nothing to forward to.
            return new string[]{};
        }
        
        /// <summary>Internal only - used by the GUI designer to figure out whether to serialize any properties.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetShouldSerialize() {
            // Same forwarding rule as GetDescriptiveProps.
            if(obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
            }
            // With no native support, or after Dispose, nothing is reported as needing
            // serialization.
            return false;
        }
    }
    
    /// <summary>
    /// Exposes a non-generic list of native criteria as both IList&lt;GlobalTransSearchCriteria&gt;
    /// and IList. Only the internal constructor creates it, so the backing list and the read-only
    /// state always come from library code.
    /// </summary>
    public sealed class GlobalTransSearchCriteriaList : ICloneable, System.Collections.Generic.IList<GlobalTransSearchCriteria>, System.Collections.IList {
        /// <summary>
        /// Backing store with entries kept unwrapped; changes made through this class are visible
        /// to anything else holding this IList, and the reverse.
        /// </summary>
        private System.Collections.IList m_List = null;
        /// <summary>
        /// Checked by every mutating member; the indexer getters, Contains, IndexOf, CopyTo and
        /// enumeration stay available on a read-only list.
        /// </summary>
        private bool readOnly = false;
        /// <summary>
        /// Keeps the caller's list by reference rather than copying it.
        /// </summary>
        internal GlobalTransSearchCriteriaList(System.Collections.IList list, bool readOnly) {
            m_List = list;
            this.readOnly = readOnly;
        }
        
        public void Add(GlobalTransSearchCriteria value) {
            // The read-only check runs before unwrapping, so a blocked Add never touches the
            // backing list.
            if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            // Stores the wrapper's native object, not the wrapper; reading that index later
            // returns a different wrapper around the same native object.
            m_List.Add(UnwrapHelper(value));
        }
        
        public bool Contains(GlobalTransSearchCriteria value) {
            // Searches the backing list for the unwrapped native object, so a wrapper read from
            // this list is found even though it is not the instance that was added.
            return m_List.Contains(UnwrapHelper(value));
        }
        
        public int IndexOf(GlobalTransSearchCriteria value) {
            return m_List.IndexOf(UnwrapHelper(value));
        }
        
        public void Insert(int index, GlobalTransSearchCriteria value) {
            if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Insert(index, UnwrapHelper(value));
        }
        
        public bool Remove(GlobalTransSearchCriteria value) {
            if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            // Contains is checked first because IList.Remove returns nothing; its result becomes
            // the bool this method reports.
            bool found = m_List.Contains(UnwrapHelper(value));
            m_List.Remove(UnwrapHelper(value));
            return found;
        }
        
        public void CopyTo(GlobalTransSearchCriteria[] array, int index) {
            // Goes through the generic enumerator, whose items are already wrappers, so WrapHelper
            // hands them back unchanged. Copying stops once the array is full without an
            // exception: for example, 5 items copied into a 3-slot array at index 1 fill only
            // slots 1 and 2.
            System.Collections.IEnumerator enumerator = GetEnumerator();
            while(enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
        }
        
        public System.Collections.Generic.IEnumerator<GlobalTransSearchCriteria> GetEnumerator() {
            // Each item is passed through the static Wrap by the enumerator's WrapHelper, so null
            // entries come back as null.
            return new GlobalTransSearchCriteriaEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
        }
        
        /// <summary>
        /// Returns the index the backing list reports for the new entry.
        /// </summary>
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
        
        /// <summary>
        /// This explicit IList indexer also accepts a native object on set, because Unwrap passes
        /// native objects through unchanged; any other type makes the cast in Unwrap throw
        /// InvalidCastException.
        /// </summary>
        object System.Collections.IList.this[int index] {
            get {
                return WrapHelper(m_List[index]);
            }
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
            // Unlike the generic CopyTo, this reads the backing list directly and wraps each raw
            // entry; it also stops silently once the array is full.
            System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
            while(enumerator.MoveNext() && index < array.Length) array.SetValue(WrapHelper(enumerator.Current), index++);
        }
        
        /// <summary>
        /// Existing wrappers pass through, so nothing is wrapped twice; anything else is cast to
        /// the native type. A null would become a wrapper around null, which is why the list's own
        /// reads go through WrapHelper.
        /// </summary>
        private static object Wrap(object o) {
            if(o is GlobalTransSearchCriteria) return o;
            return new GlobalTransSearchCriteria((PaymentGateway.NativeTransSearchCriteria)o);
        }
        
        /// <summary>
        /// Mirror of Wrap: native objects pass through, wrappers give up their native object, and
        /// any other type fails the cast with InvalidCastException.
        /// </summary>
        private static object Unwrap(object o) {
            if(o is PaymentGateway.NativeTransSearchCriteria) return o;
            return ((GlobalTransSearchCriteria)o).Unwrap();
        }
        
        private object WrapHelper(object o) {
            // Keeps null as null instead of letting Wrap build a wrapper around a null native
            // object.
            return (o == null ? null : Wrap(o));
        }
        
        private object UnwrapHelper(object o) {
            // Lets null be added, searched for or assigned; without the check, Unwrap would call
            // Unwrap on a null reference.
            return (o == null ? null : Unwrap(o));
        }
        
        /// <summary>
        /// Count, IsSynchronized, SyncRoot and IsFixedSize all report the backing list, so locking
        /// SyncRoot locks the same object other holders of that list would use.
        /// </summary>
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
        
        public void AddRange(GlobalTransSearchCriteriaList coll) {
            // Each incoming item is cloned before it is added, so this list receives new wrappers
            // around cloned native objects rather than the other list's records. Add applies the
            // read-only check item by item, so a read-only list only throws when coll has at least
            // one item; for example, adding a 2-item list appends 2 cloned entries at the end.
            foreach(GlobalTransSearchCriteria value in coll) Add((GlobalTransSearchCriteria)value.Clone());
        }
        
        public void Clear() {
            // A read-only list refuses Clear even when it is already empty.
            if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Clear();
        }
        
        public bool IsFixedSize {
            get {
                return m_List.IsFixedSize;
            }
        }
        
        public bool IsReadOnly {
            get {
                // Reflects only the flag passed to the constructor, not the backing list's own
                // IsReadOnly.
                return readOnly;
            }
        }
        
        public void RemoveAt(int index) {
            // Like the other mutators, RemoveAt checks the flag before touching the backing list.
            if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List.RemoveAt(index);
        }
        
        public GlobalTransSearchCriteria this[int index] {
            get {
                // Each read wraps the stored native object anew: reading the same index twice
                // gives two different wrappers, and setting a property on either changes the
                // stored entry, even when the list is read-only.
                return (GlobalTransSearchCriteria)WrapHelper(m_List[index]);
            }
            set {
                if(readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
                // Replaces the stored native object with the new value's native object; wrappers
                // read earlier from that index keep pointing at the replaced object.
                m_List[index] = UnwrapHelper(value);
            }
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            // Non-generic enumeration uses the library's WrappingEnumerator with the static Wrap,
            // not GlobalTransSearchCriteriaEnumerator.
            return new PaymentGateway.WrappingEnumerator(m_List.GetEnumerator(), new PaymentGateway.WrapDelegate(Wrap));
        }
        
        public object Clone() {
            // The copy gets a new ObjectList instead of the backing list itself, so adding or
            // removing entries in one list does not affect the other.
            PaymentGateway.ObjectList list = new PaymentGateway.ObjectList();
            for(int i = 0; i < this.Count; i++) {
                // this[i] yields a fresh wrapper, its Clone wraps a cloned native object, and
                // UnwrapHelper strips that wrapper again for storage.
                list.Add(UnwrapHelper(this[i].Clone()));
            }
            // The copy keeps the same readOnly setting as this list.
            return new GlobalTransSearchCriteriaList(list, this.readOnly);
        }
    }
    
    /// <summary>
    /// Adapts a non-generic enumerator to IEnumerator&lt;GlobalTransSearchCriteria&gt; by applying
    /// the wrap delegate to each Current.
    /// </summary>
    public class GlobalTransSearchCriteriaEnumerator : System.Collections.Generic.IEnumerator<GlobalTransSearchCriteria> {
        /// <summary>
        /// Supplied by the list as its static Wrap; the cast in Current relies on this delegate
        /// returning GlobalTransSearchCriteria.
        /// </summary>
        private PaymentGateway.WrapDelegate Wrap;
        private System.Collections.IEnumerator m_Enumerator = null;
        internal GlobalTransSearchCriteriaEnumerator(System.Collections.IEnumerator enumerator, PaymentGateway.WrapDelegate wrap) {
            this.m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
        
        protected object WrapHelper(object o) {
            // Keeps null entries as null instead of passing them to the delegate.
            return (o == null ? null : Wrap(o));
        }
        
        public GlobalTransSearchCriteria Current {
            get {
                // Wraps on every read, so two reads of Current at the same position return
                // different wrappers around the same native object.
                return (GlobalTransSearchCriteria)WrapHelper(m_Enumerator.Current);
            }
        }
        
        object System.Collections.IEnumerator.Current {
            get {
                return WrapHelper(m_Enumerator.Current);
            }
        }
        
        public bool MoveNext() {
            // MoveNext and Reset go straight to the underlying enumerator, so its rules for a
            // backing list changed during iteration apply here too.
            return m_Enumerator.MoveNext();
        }
        
        public void Reset() {
            m_Enumerator.Reset();
        }
        
        public void Dispose() {
            // Only drops the reference to the underlying enumerator, which is not disposed; any
            // later MoveNext, Reset or Current call fails because the field is null.
            m_Enumerator = null;
        }
    }
}
