/*
 * Exposes one PaymentGateway.EmvTagSet as read-only response properties. Each getter calls one
 * engine method, either directly on the EmvTagSet or after casting it to
 * PaymentGateway.ResponseData3. Each getter rethrows PaymentGateway.EngineException as
 * InPayDirectException. FDMSRcResponseList stores the raw EmvTagSet objects, builds wrappers
 * around them through the internal constructor and gets them back through Unwrap. Clone wraps a
 * duplicate of the engine object. Dispose releases the engine object, after which only the
 * descriptive-props methods still answer, with their empty fallbacks.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect
{
    /// <summary>
    /// With this converter, a property grid can expand the object to list its properties.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class FDMSRcResponse : System.ICloneable, IDisposable, PaymentGateway.IDescriptiveProps
    {
        /// <summary>
        /// The only state: the engine object that every getter reads. Dispose sets it to null.
        /// </summary>
        private PaymentGateway.EmvTagSet obj = null;

        /// <summary>
        ///   Creates a new FDMSRcResponse instance.
        /// </summary>
        public FDMSRcResponse()
        {
            // Public construction starts from a new EmvTagSet made by its parameterless
            // constructor.
            obj = new PaymentGateway.EmvTagSet();
        }

        /// <summary>
        /// FDMSRcResponse constructor
        /// </summary>
        internal FDMSRcResponse(PaymentGateway.EmvTagSet obj)
        {
            // The caller's reference is kept as is, so two wrappers over one object read the same
            // values. A null argument makes every getter throw NullReferenceException.
            this.obj = obj;
        }

        /// <summary>
        /// FDMSRcResponse unwrapper
        /// </summary>
        internal PaymentGateway.EmvTagSet Unwrap()
        {
            // Returns the held reference so FDMSRcResponseList can store the raw EmvTagSet instead
            // of the wrapper.
            return this.obj;
        }


        /// <summary>
        /// DefaultValue informs designers and serializers only; it sets nothing.
        /// </summary>
        [DefaultValue("")]
        public string ApprovalCode { get {
            try {
                // The cast needs the runtime object to also be a PaymentGateway.ResponseData3. If
                // it is not, the InvalidCastException is not caught below and reaches the caller
                // unchanged.
                return ((PaymentGateway.ResponseData3)obj).GetApprovalCode();
            } catch(PaymentGateway.EngineException _ex) {
                // Only engine errors are converted; any other exception propagates as thrown.
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AuthorizedAmount { get {
            try {
                // AuthorizedAmount reads the engine method of the same name.
                return obj.GetAuthorizedAmount();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AuthorizingNetworkId { get {
            try {
                // AuthorizingNetworkId is read through ReadError(), and AuthorizingNetworkName
                // below through ReadPin(). The Read* methods do not share names with the
                // properties they serve.
                return obj.ReadError();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AuthorizingNetworkName { get {
            try {
                return obj.ReadPin();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AVSResult { get {
            try {
                // This is another read through the ResponseData3 cast, so it can throw
                // InvalidCastException in the same way as ApprovalCode.
                return ((PaymentGateway.ResponseData3)obj).GetAvsResult();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string Balance { get {
            try {
                // Balance reads GetBalance directly on the EmvTagSet.
                return obj.GetBalance();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string CardLevelResult { get {
            try {
                return obj.GetCardLevelResult();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string Code { get {
            try {
                // Code comes from ReadReader().
                return obj.ReadReader();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(FDMSRcCommercialCards.rcctNotCommercial)]
        public FDMSRcCommercialCards CommercialCard { get {
            try {
                // The engine value is cast without a range check. A number outside
                // FDMSRcCommercialCards comes back as that raw number, not as an error.
                return (FDMSRcCommercialCards)obj.GetCommercialCard();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string CVVResult { get {
            try {
                return obj.GetCvvResult();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string DatawireReturnCode { get {
            try {
                // This read goes through ResponseData3, with the same cast requirement.
                return ((PaymentGateway.ResponseData3)obj).GetDatawireReturnCode();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string DatawireStatus { get {
            try {
                // DatawireStatus is read from the EmvTagSet itself, unlike DatawireReturnCode
                // above.
                return obj.GetDatawireStatus();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string EMVData { get {
            try {
                // EMVData comes from ReadCard().
                return obj.ReadCard();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string POSData { get {
            try {
                // POSData comes from ReadProcessing().
                return obj.ReadProcessing();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string ReturnedACI { get {
            try {
                // This also casts to ResponseData3 before reading.
                return ((PaymentGateway.ResponseData3)obj).GetReturnedAci();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string RoutingIndicator { get {
            try {
                // RoutingIndicator comes from ReadKey().
                return obj.ReadKey();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string SettlementDate { get {
            try {
                // SettlementDate comes from ReadResponse().
                return obj.ReadResponse();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string Text { get {
            try {
                // Text comes from ReadAid().
                return obj.ReadAid();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string TransactionDate { get {
            try {
                // TransactionDate is read through the ResponseData3 cast.
                return ((PaymentGateway.ResponseData3)obj).GetTransactionDate();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string TransactionId { get {
            try {
                return obj.GetTransactionId();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }

        public void Dispose()
        {
            // The engine object is disposed only when it implements IDisposable. Wrappers handed
            // out by FDMSRcResponseList hold the stored element itself, so disposing one disposes
            // that element.
            if (obj != null && obj is System.IDisposable)
            {
                ((System.IDisposable)obj).Dispose();
            }   
            // After the field is cleared, a repeated Dispose call skips the block and does
            // nothing.
            this.obj = null;
        }

        public object Clone()
        {
            // The clone wraps the result of Duplicate(), cast to EmvTagSet. After Dispose, obj is
            // null and this throws NullReferenceException.
            return new FDMSRcResponse(((PaymentGateway.EmvTagSet)this.obj.Duplicate()));
        }

        /// <summary>
        /// FDMSRcResponse GetDescriptiveProps
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetDescriptiveProps()
        {
            // If obj is null or not an IDescriptiveProps, an empty array is returned instead of an
            // error.
            if (this.obj is PaymentGateway.IDescriptiveProps)
            {
                return ((PaymentGateway.IDescriptiveProps)this.obj).GetDescriptiveProps();
            } else
                return new string[0];
        }

        /// <summary>
        /// FDMSRcResponse GetShouldSerialize
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetShouldSerialize()
        {
            // Falls back to false under the same conditions as GetDescriptiveProps.
            if (this.obj is PaymentGateway.IDescriptiveProps)
            {
                return ((PaymentGateway.IDescriptiveProps)this.obj).GetShouldSerialize();
            } else
                return false;
        }
    }
}
