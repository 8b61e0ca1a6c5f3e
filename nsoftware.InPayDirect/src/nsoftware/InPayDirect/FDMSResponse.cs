/*
 * Exposes one credit response engine object's fields as read-only properties: mostly strings, plus
 * a capture flag and a commercial card enum. Each field is fetched from the engine object on every
 * read. The internal constructor and Unwrap let an existing engine object be shared by several
 * wrappers, while the public constructor creates its own. Clone makes an independent copy. Dispose
 * disposes the held object when it is disposable, which also affects any other wrapper sharing it.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {

    /// <summary>
    /// Read-only view of one credit result; engine failures in any getter come out as
    /// InPayDirectException.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FDMSResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        /// <summary>
        /// This is the one engine object behind every property; Dispose sets it to null.
        /// </summary>
        private PaymentGateway.ResponseData3 obj = null;
        /// <summary>
        /// Starts from a new engine object that belongs to this wrapper alone.
        /// </summary>
        public FDMSResponse() {
            obj = new PaymentGateway.ResponseData3();
        }

        /// <summary>
        /// Shares the engine object passed in, so wrappers created from the same list item read the
        /// same data.
        /// </summary>
        internal FDMSResponse(PaymentGateway.ResponseData3 obj) {
            this.obj = obj;
        }

        /// <summary>
        /// Returns the live engine object rather than a copy, so anything done to it is seen
        /// through this wrapper.
        /// </summary>
        internal PaymentGateway.ResponseData3 Unwrap() {
            return obj;
        }

		/// <summary>
		/// Designers treat the empty string as the unset value; at run time the getter returns only
		/// what the engine holds.
		/// </summary>
		[DefaultValue("")]
        public String ApprovalCode {
            get {
                // Only EngineException is caught, so a failed string cast would surface as
                // InvalidCastException rather than InPayDirectException; every getter below
                // follows this pattern.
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
        
		[DefaultValue("")]
        public String AVSResult {
            get {
                try { return (String)obj.GetAvsResult();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String Balance {
            get {
                try { return (String)obj.GetBalance();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		/// <summary>
		/// If the engine hands back a boxed value, a null or non-Boolean result fails the cast
		/// outside the catch, which handles only EngineException.
		/// </summary>
		[DefaultValue(false)]
        public Boolean CaptureFlag {
            get {
                try { return (Boolean)obj.GetCaptureFlag();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CardLevelResult {
            get {
                try { return (String)obj.GetCardLevelResult();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		/// <summary>
		/// The default shown to designers is the non-commercial value, matching a response with no
		/// commercial card flag.
		/// </summary>
		[DefaultValue(FDMSCommercialCards.cctNotCommercial)]
        public FDMSCommercialCards CommercialCard {
            get {
                // The enum cast does not check that the number matches a named member, so an
                // unrecognized code comes through as an unnamed FDMSCommercialCards value instead
                // of throwing.
                try { return (FDMSCommercialCards)obj.GetCommercialCard();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CVVResult {
            get {
                try { return (String)obj.GetCvvResult();}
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
        public String ReturnedACI {
            get {
                try { return (String)obj.GetReturnedAci();}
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
        
		[DefaultValue("")]
        public String TransactionId {
            get {
                try { return (String)obj.GetTransactionId();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String ValidationCode {
            get {
                try { return (String)obj.GetValidationCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        

        /// <summary>
        /// Getters and Clone throw NullReferenceException after this, since the engine object is
        /// cleared.
        /// </summary>
        public void Dispose() {
            // A repeated call sees obj already null and only clears it again, so calling Dispose
            // twice does not throw.
            if (obj != null && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            obj = null;
        }

        /// <summary>
        /// Clones the engine object, so the copy shares no state with this wrapper and can be
        /// disposed separately.
        /// </summary>
        public Object Clone() {
            return new FDMSResponse((PaymentGateway.ResponseData3)obj.Clone());
        }

        /// <summary>
        /// Falls back to no descriptive properties and no serialization when the engine object
        /// lacks that interface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String[] GetDescriptiveProps() {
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
