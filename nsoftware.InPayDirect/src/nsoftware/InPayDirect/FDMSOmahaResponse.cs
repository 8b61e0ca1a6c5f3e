/*
 * Presents one PaymentGateway.TransactionData2 object as a set of read-only response properties.
 * Each getter calls a single engine method and turns any PaymentGateway.EngineException into
 * InPayDirectException. The public constructor creates a new engine object. The internal
 * constructor and Unwrap let FDMSOmahaResponseList store the raw engine objects and rebuild
 * wrappers around them when elements are read. Dispose releases the engine object and clears the
 * field. After that, the getters and Clone fail on the null field, while the descriptive-props
 * methods fall back to empty results.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect
{
    /// <summary>
    /// The expandable converter lets a property grid show this object as a node that opens onto its
    /// properties.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class FDMSOmahaResponse : System.ICloneable, IDisposable, PaymentGateway.IDescriptiveProps
    {
        /// <summary>
        /// All state lives in this engine object; the wrapper holds nothing else. Dispose sets it
        /// to null.
        /// </summary>
        private PaymentGateway.TransactionData2 obj = null;

        /// <summary>
        ///   Creates a new FDMSOmahaResponse instance.
        /// </summary>
        public FDMSOmahaResponse()
        {
            // A wrapper built this way reads from a new TransactionData2 made by its parameterless
            // constructor.
            obj = new PaymentGateway.TransactionData2();
        }

        /// <summary>
        /// FDMSOmahaResponse constructor
        /// </summary>
        internal FDMSOmahaResponse(PaymentGateway.TransactionData2 obj)
        {
            // The reference is kept as given, not copied, so every wrapper built on one engine
            // object reads the same data. A null argument is stored too, and then every getter
            // throws NullReferenceException.
            this.obj = obj;
        }

        /// <summary>
        /// FDMSOmahaResponse unwrapper
        /// </summary>
        internal PaymentGateway.TransactionData2 Unwrap()
        {
            // Returns the same reference held in obj. FDMSOmahaResponseList calls this so that it
            // stores raw engine objects rather than wrappers.
            return this.obj;
        }


        /// <summary>
        /// DefaultValue only tells designers and serializers the reset value; it does not
        /// initialise anything.
        /// </summary>
        [DefaultValue("")]
        public string AuthCode { get {
            try {
                // AuthCode is read through GetTransactionCode. The property names in this class do
                // not match the engine methods they call, so check the method before editing a
                // property.
                return obj.GetTransactionCode();
            } catch(PaymentGateway.EngineException _ex) {
                // Only EngineException is translated. Any other exception passes through
                // unchanged, such as NullReferenceException after Dispose.
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AuthorizedAmount { get {
            try {
                // AuthorizedAmount comes from GetAccountData.
                return obj.GetAccountData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string AVSResult { get {
            try {
                // AVSResult comes from GetTerminalData.
                return obj.GetTerminalData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string Balance { get {
            try {
                // Balance comes from GetMerchantData.
                return obj.GetMerchantData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(0)]
        public int BatchNumber { get {
            try {
                // BatchNumber is read through RevisionNumber(), while the RevisionNumber property
                // further down reads TipAmount().
                return obj.RevisionNumber();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(OmahaCommercialCardTypes.octNotCommercial)]
        public OmahaCommercialCardTypes CommercialCard { get {
            try {
                // The engine's number is cast straight to OmahaCommercialCardTypes. C# enum casts
                // do not check range, so a value with no matching member is returned as that bare
                // number.
                return (OmahaCommercialCardTypes)obj.CommercialCardType();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string CVVResult { get {
            try {
                // CVVResult comes from GetOrderData.
                return obj.GetOrderData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string DebitNetwork { get {
            try {
                // DebitNetwork comes from GetCustomerData.
                return obj.GetCustomerData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string DebitCardTypeNumber { get {
            try {
                // DebitCardTypeNumber comes from GetCardData.
                return obj.GetCardData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string EBTResponseCode { get {
            try {
                // EBTResponseCode comes from GetAuthData.
                return obj.GetAuthData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string RequestedAmount { get {
            try {
                // RequestedAmount comes from GetBillingData.
                return obj.GetBillingData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string ReturnedACI { get {
            try {
                // ReturnedACI comes from GetShippingData.
                return obj.GetShippingData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(0)]
        public int RevisionNumber { get {
            try {
                // RevisionNumber is whatever TipAmount() returns.
                return obj.TipAmount();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(false)]
        public bool Success { get {
            try {
                // Success is the value of IsRecurring().
                return obj.IsRecurring();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string Text { get {
            try {
                // Text comes from GetPayeeData.
                return obj.GetPayeeData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue("")]
        public string TransactionId { get {
            try {
                // TransactionId comes from GetExtraData.
                return obj.GetExtraData();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }


        [DefaultValue(0)]
        public int TransactionNumber { get {
            try {
                // TransactionNumber comes from SequenceNumber().
                return obj.SequenceNumber();
            } catch(PaymentGateway.EngineException _ex) {
                throw new InPayDirectException(_ex);
            }              }        }

        public void Dispose()
        {
            // The engine object is disposed only if it implements IDisposable. A wrapper read from
            // FDMSOmahaResponseList holds the list's own stored object, so disposing that wrapper
            // disposes the stored element too.
            if (obj != null && obj is System.IDisposable)
            {
                ((System.IDisposable)obj).Dispose();
            }   
            // Because the field is cleared, a second Dispose call finds null and does nothing.
            this.obj = null;
        }

        public object Clone()
        {
            // The clone is a new wrapper around whatever Copy() returns, cast to TransactionData2.
            // Calling this after Dispose throws NullReferenceException.
            return new FDMSOmahaResponse(((PaymentGateway.TransactionData2)this.obj.Copy()));
        }

        /// <summary>
        /// FDMSOmahaResponse GetDescriptiveProps
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetDescriptiveProps()
        {
            // When obj is null (after Dispose) or does not implement IDescriptiveProps, the result
            // is an empty array rather than an error.
            if (this.obj is PaymentGateway.IDescriptiveProps)
            {
                return ((PaymentGateway.IDescriptiveProps)this.obj).GetDescriptiveProps();
            } else
                return new string[0];
        }

        /// <summary>
        /// FDMSOmahaResponse GetShouldSerialize
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetShouldSerialize()
        {
            // Uses the same fallback as GetDescriptiveProps: false when obj is null or lacks
            // IDescriptiveProps.
            if (this.obj is PaymentGateway.IDescriptiveProps)
            {
                return ((PaymentGateway.IDescriptiveProps)this.obj).GetShouldSerialize();
            } else
                return false;
        }
    }
}
