/*
 * Exposes the fields of one gift card response engine object as read-only properties. Each read
 * goes straight to that object's getter, so nothing is cached in the wrapper. The public
 * constructor starts from a new engine object, while the internal constructor and Unwrap pass an
 * existing one in and out, so one engine object can sit behind several wrappers. Dispose, Clone
 * and the descriptive-props methods all act on that one held object.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {

    /// <summary>
    /// Read-only view of one gift card result; engine errors from any getter are rethrown as
    /// InPayDirectException.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FDMSGiftResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        internal static char[] ScratchChars;
        /// <summary>
        /// Every getter reads from this object, and Dispose sets it to null.
        /// </summary>
        private PaymentGateway.GiftResponseData obj = null;
        /// <summary>
        /// A wrapper made here owns a fresh engine object that no list or other wrapper shares.
        /// </summary>
        public FDMSGiftResponse() {
            obj = new PaymentGateway.GiftResponseData();
        }

        /// <summary>
        /// Holds the given engine object as-is, so several wrappers over one item share its state.
        /// </summary>
        internal FDMSGiftResponse(PaymentGateway.GiftResponseData obj) {
            this.obj = obj;
        }

        /// <summary>
        /// Hands back the held reference itself, not a copy, so changes made through it show up in
        /// this wrapper and in any other wrapper sharing it.
        /// </summary>
        internal PaymentGateway.GiftResponseData Unwrap() {
            return obj;
        }

		/// <summary>
		/// The empty-string default is metadata for designers and serializers; the getter returns
		/// whatever the engine reports.
		/// </summary>
		[DefaultValue("")]
        public String ApprovalCode {
            get {
                // The catch covers only EngineException, so if the engine returned a non-string
                // value, the cast's InvalidCastException would pass through untranslated; the same
                // holds for every getter below.
                try { return (String)obj.GetApprovalCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CardClass {
            get {
                try { return (String)obj.GetCardClass();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CardExpDate {
            get {
                try { return (String)obj.GetCardExpDate();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CashBack {
            get {
                try { return (String)obj.GetCashBack();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String Code {
            get {
                try { return (String)obj.GetCode();}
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
        public String LockAmount {
            get {
                try { return (String)obj.GetLockAmount();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String NewBalance {
            get {
                // Balances come back as the engine's strings with no numeric parsing here, so
                // parsing and handling of an empty value are left to callers.
                try { return (String)obj.GetNewBalance();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String PreviousBalance {
            get {
                try { return (String)obj.GetPreviousBalance();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String ReferenceNumber {
            get {
                try { return (String)obj.GetReferenceNumber();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String SystemTrace {
            get {
                try { return (String)obj.GetSystemTrace();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String Text {
            get {
                try { return (String)obj.GetText();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        

        /// <summary>
        /// Clears the engine object, after which getters and Clone throw NullReferenceException,
        /// not the component's exception.
        /// </summary>
        public void Dispose() {
            // A second call finds obj null and only assigns null again, so repeated Dispose calls
            // do not throw; a non-disposable engine object is just released.
            if (obj != null && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            obj = null;
        }

        /// <summary>
        /// Clones the engine object so the copy can be disposed on its own without affecting this
        /// instance.
        /// </summary>
        public Object Clone() {
            return new FDMSGiftResponse((PaymentGateway.GiftResponseData)obj.Clone());
        }

        /// <summary>
        /// With no descriptive-properties support on the engine object, returns an empty array and
        /// false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String[] GetDescriptiveProps() {
            if (obj is PaymentGateway.IDescriptiveProps) {
                // The names returned are whatever the engine object provides; this wrapper adds
                // none of its own.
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
