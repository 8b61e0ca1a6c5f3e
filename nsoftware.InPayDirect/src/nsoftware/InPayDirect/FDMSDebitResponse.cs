/*
 * Exposes the fields of a debit transaction result, held in a PaymentGateway.TransactionBase3
 * object, as read-only properties. Each getter calls the matching accessor on that object and
 * turns a PaymentGateway.EngineException into an InPayDirectException. FDMSDebitResponseList
 * reaches the same inner object through the internal constructor and Unwrap, so a wrapper and its
 * list share state.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {

    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand an instance to show its properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FDMSDebitResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        private PaymentGateway.TransactionBase3 obj = null;
        public FDMSDebitResponse() {
            obj = new PaymentGateway.TransactionBase3();
        }

        /// <summary>
        /// Keeps the given object without copying; FDMSDebitResponseList.Wrap uses this to view the
        /// elements it holds.
        /// </summary>
        internal FDMSDebitResponse(PaymentGateway.TransactionBase3 obj) {
            this.obj = obj;
        }

        internal PaymentGateway.TransactionBase3 Unwrap() {
            return obj;
        }

		/// <summary>
		/// DefaultValue is designer metadata only; the getter returns whatever the inner object
		/// reports.
		/// </summary>
		[DefaultValue("")]
        public String ApprovalCode {
            get {
                // Only EngineException is translated; other exceptions pass through unchanged,
                // including the NullReferenceException raised after Dispose.
                try { return (String)obj.GetApprovalCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String AuthorizedAmount {
            get {
                try { return (String)obj.GetAuthorizedAmount();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue(false)]
        public Boolean CaptureFlag {
            get {
                try { return (Boolean)obj.GetCaptureFlag();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String DatawireReturnCode {
            get {
                try { return (String)obj.GetDatawireReturnCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String DatawireStatus {
            get {
                try { return (String)obj.GetDatawireStatus();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String DebitNetworkId {
            get {
                // DebitNetworkId takes its value from the inner object's GetBuffer accessor.
                try { return (String)obj.GetBuffer();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String TransactionDate {
            get {
                try { return (String)obj.GetTransactionDate();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        

        /// <summary>
        /// A wrapper read from a list shares its inner object with that list, so disposing the
        /// wrapper disposes an object the list still holds, if it is IDisposable. Afterward obj is
        /// null, and the getters and Clone fail.
        /// </summary>
        public void Dispose() {
            if (obj != null && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            obj = null;
        }

        /// <summary>
        /// The copy wraps whatever TransactionBase3.Clone returns, so it is independent of this
        /// instance only as far as that clone is.
        /// </summary>
        public Object Clone() {
            return new FDMSDebitResponse((PaymentGateway.TransactionBase3)obj.Clone());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public String[] GetDescriptiveProps() {
            // If the inner object lacks IDescriptiveProps, an empty array is returned, not null.
            if (obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
            }
            else return new String[0];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean GetShouldSerialize() {
            if (obj is PaymentGateway.IDescriptiveProps) {
                return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
            }
            else return false;
        }
    }
}
