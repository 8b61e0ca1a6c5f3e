/*
 * Exposes one transaction record from a search as a read-only object by forwarding every property
 * getter to a wrapped PaymentGateway.NativeSearchResult. Each getter calls the matching Get method
 * on that native object and rethrows any PaymentGateway.EngineException as an
 * InPayDirectException, so callers only need to catch the library's own exception type. The
 * wrapper either creates its own native record or adopts one handed in by library code through the
 * internal constructor. Unwrap hands that same instance back out, so the wrapper and the native
 * layer share one record. Dispose releases the native record and clears the field, after which the
 * designer hooks at the end fall back to empty results.
 */
using System;
namespace nsoftware.InPayDirect {
    using System.ComponentModel;
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as an expandable node
    /// listing the public properties below, instead of a single text value.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GlobalSearchResult : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        /// <summary>
        /// The single native record behind every member; nothing here re-creates it once Dispose
        /// has set it to null.
        /// </summary>
        private PaymentGateway.NativeSearchResult obj = null;
        
        /// <summary>
        /// A record built this way holds whatever a fresh NativeSearchResult starts with; there are
        /// no setters in this class, so its values can only come from the native side.
        /// </summary>
        public GlobalSearchResult() {
            obj = new PaymentGateway.NativeSearchResult();
        }
        
        /// <summary>
        /// Adopts the given native record without copying it, so values read here follow whatever
        /// state that shared record is in.
        /// </summary>
        internal GlobalSearchResult(PaymentGateway.NativeSearchResult obj) {
            this.obj = obj;
        }
        
        /// <summary>
        /// Returns the exact instance held in obj, not a copy, so library code can pass it back
        /// into the native layer; after Dispose it returns null.
        /// </summary>
        internal PaymentGateway.NativeSearchResult Unwrap() {
            return obj;
        }
        
        /// <summary>Expiration date of the card.</summary>
        [DefaultValue("")]
        public string CardExpDate {
            get {
                // Every getter below follows this pattern: forward to the native Get method and
                // convert only EngineException, letting any other exception type escape unchanged.
                try {
                    return obj.GetCardExpDate();
                }
                catch(PaymentGateway.EngineException ex) {
                    // The caught engine exception is handed to the InPayDirectException
                    // constructor, so the error from the native call still reaches the caller.
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Masked Card No.</summary>
        [DefaultValue("")]
        public string CardNumber {
            get {
                try {
                    // Whatever masking the number has comes from the native record; this getter
                    // returns the string exactly as stored.
                    return obj.GetCardNumber();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Indicates if the payment method was card present or card not present.</summary>
        [DefaultValue(false)]
        public bool CardPresent {
            get {
                try {
                    // The value is read as-is from the native record; the DefaultValue of false is
                    // designer metadata only and is never substituted by this getter.
                    return obj.GetCardPresent();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Cash back amount.</summary>
        [DefaultValue("")]
        public string CashBackAmount {
            get {
                try {
                    return obj.GetCashBackAmount();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>IP Address of the machine which originated the transaction.</summary>
        [DefaultValue("")]
        public string ClientIP {
            get {
                try {
                    return obj.GetClientIP();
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
        }
        
        /// <summary>Billing/Street address of customer.</summary>
        [DefaultValue("")]
        public string CustomerStreet {
            get {
                try {
                    return obj.GetCustomerStreet();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Billing/Postal code of customer.</summary>
        [DefaultValue("")]
        public string CustomerZip {
            get {
                try {
                    return obj.GetCustomerZip();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Identifies the method of entry for the transaction.</summary>
        [DefaultValue(SearchEntryModes.emNotSpecified)]
        public SearchEntryModes EntryMode {
            get {
                try {
                    // The cast to SearchEntryModes does not check that the native value is a
                    // defined member, so an unknown code comes through as an unnamed enum value
                    // rather than emNotSpecified, which is only the designer default.
                    return (SearchEntryModes)obj.GetEntryMode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string Error {
            get {
                try {
                    // A non-empty Error is plain data from the native record; this getter does not
                    // throw because of it, only an EngineException from the native call does.
                    return obj.GetError();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Approval Code (authentication code) No.</summary>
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
        }
        
        /// <summary>Transacted Amount.</summary>
        [DefaultValue("")]
        public string AuthorizedAmount {
            get {
                try {
                    // Amounts are kept as the native layer's strings; no numeric parsing, rounding
                    // or currency formatting happens in this wrapper, so a caller must parse them
                    // before comparing or summing.
                    return obj.GetAuthorizedAmount();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string AVSResultCode {
            get {
                try {
                    return obj.GetAVSResultCode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Batch No.</summary>
        [DefaultValue("")]
        public string BatchNumber {
            get {
                try {
                    return obj.GetBatchNumber();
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
        }
        
        /// <summary>CVV security code result code returned by InPay Direct.</summary>
        [DefaultValue("")]
        public string CVVResultCode {
            get {
                try {
                    return obj.GetCVVResultCode();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string HostCode {
            get {
                try {
                    return obj.GetHostCode();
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
        }
        
        [DefaultValue("")]
        public string TransactionId {
            get {
                try {
                    return obj.GetTransactionId();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string GratuityAmount {
            get {
                try {
                    return obj.GetGratuityAmount();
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
        }
        
        /// <summary>Last Modified Date.</summary>
        [DefaultValue("")]
        public string LastModified {
            get {
                try {
                    // Dates such as LastModified, SettleDate and TransactionDate are passed
                    // through as unparsed strings; this class applies no date format or time zone.
                    return obj.GetLastModified();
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
        }
        
        [DefaultValue("")]
        public string OriginalPNRef {
            get {
                try {
                    return obj.GetOriginalPNRef();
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
        }
        
        [DefaultValue("")]
        public string ProcessorId {
            get {
                try {
                    return obj.GetProcessorId();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>PC/Register No.</summary>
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
        }
        
        [DefaultValue("")]
        public string ResellerKey {
            get {
                try {
                    return obj.GetResellerKey();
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
        }
        
        [DefaultValue("")]
        public string ResponseMessage {
            get {
                try {
                    return obj.GetResponseMessage();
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
        }
        
        [DefaultValue(false)]
        public bool SettleFlag {
            get {
                try {
                    // The flag getters return the native bool directly; there is no conversion or
                    // caching between the record and the caller.
                    return obj.GetSettleFlag();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Transacted amount including Tax, Tip, and other fees.</summary>
        [DefaultValue("")]
        public string TotalAmount {
            get {
                try {
                    return obj.GetTotalAmount();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Transaction Date.</summary>
        [DefaultValue("")]
        public string TransactionDate {
            get {
                try {
                    return obj.GetTransactionDate();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        [DefaultValue("")]
        public string TransactionKey {
            get {
                try {
                    return obj.GetTransactionKey();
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
        }
        
        [DefaultValue("")]
        public string VendorNumber {
            get {
                try {
                    return obj.GetVendorNumber();
                }
                catch(PaymentGateway.EngineException ex) {
                    throw new InPayDirectException(ex);
                }
            }
        }
        
        /// <summary>Indicates the transaction has been voided.</summary>
        [DefaultValue(false)]
        public bool VoidFlag {
            get {
                try {
                    // Like every property here, VoidFlag is read from the native record on each
                    // access, so it reflects that record's current state rather than a snapshot
                    // taken when the wrapper was made.
                    return obj.GetVoidFlag();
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
            // Only a native record that implements IDisposable is disposed; otherwise the field is
            // simply dropped. A second call is harmless because obj is already null and the check
            // skips the Dispose call.
            if(!(obj == null) && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            // Clearing the field makes later Unwrap calls return null and makes
            // GetDescriptiveProps and GetShouldSerialize take their fallbacks.
            obj = null;
        }
        
        /// <summary>Internal only - clones the underlying object.</summary>
        public object Clone() {
            // Builds a new wrapper around obj.Clone(), cast back to NativeSearchResult; how much
            // the copy shares with this record depends on the native Clone.
            return new GlobalSearchResult((PaymentGateway.NativeSearchResult)obj.Clone());
        }
        
        /// <summary>Internal only - used by the GUI designer to get property values.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetDescriptiveProps() {
            // Forwards only when the native record implements the designer interface; a null obj
            // fails the is test and takes the fallback below.
            if(obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
            }
            // An empty array rather than null, so designer code can iterate the result without a
            // null check.
            return new string[]{};
        }
        
        /// <summary>Internal only - used by the GUI designer to figure out whether to serialize any properties.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetShouldSerialize() {
            // Same forwarding rule as GetDescriptiveProps, including the fallback when obj is
            // null.
            if(obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
            }
            // With no native support, or after Dispose, nothing is reported as needing
            // serialization.
            return false;
        }
    }
}
