using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {

    /// <summary>
    /// Read-only view of one credit result; engine failures in any getter come out as
    /// InPayDirectException.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FDMSResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
        private PaymentGateway.ResponseData3 obj = null;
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

        internal PaymentGateway.ResponseData3 Unwrap() {
            return obj;
        }

		[DefaultValue("")]
        public String ApprovalCode {
            get {
                try { return (String)obj.get_ApprovalCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String AuthorizedAmount {
            get {
                try { return (String)obj.get_AuthorizedAmount();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String AVSResult {
            get {
                try { return (String)obj.get_AVSResult();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String Balance {
            get {
                try { return (String)obj.get_Balance();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue(false)]
        public Boolean CaptureFlag {
            get {
                try { return (Boolean)obj.get_CaptureFlag();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CardLevelResult {
            get {
                try { return (String)obj.get_CardLevelResult();}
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
                try { return (FDMSCommercialCards)obj.get_CommercialCard();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String CVVResult {
            get {
                try { return (String)obj.get_CVVResult();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String DatawireReturnCode {
            get {
                try { return (String)obj.get_DatawireReturnCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String DatawireStatus {
            get {
                try { return (String)obj.get_DatawireStatus();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String ReturnedACI {
            get {
                try { return (String)obj.get_ReturnedACI();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String TransactionDate {
            get {
                try { return (String)obj.get_TransactionDate();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String TransactionId {
            get {
                try { return (String)obj.get_TransactionId();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        
		[DefaultValue("")]
        public String ValidationCode {
            get {
                try { return (String)obj.get_ValidationCode();}
                catch(PaymentGateway.EngineException ex) { throw new InPayDirectException(ex); }
            }
        }
        

        /// <summary>
        /// Getters and Clone throw NullReferenceException after this, since the engine object is
        /// cleared.
        /// </summary>
        public void Dispose() {
            if (obj != null && obj is IDisposable) {
                ((IDisposable)obj).Dispose();
            }
            obj = null;
        }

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
