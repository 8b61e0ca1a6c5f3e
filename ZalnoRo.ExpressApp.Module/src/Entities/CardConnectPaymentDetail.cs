/*
 * Stores one card gateway response per payment and keeps the link to that payment in both
 * directions. The Payment setter assigns its own field and then updates the payment's side, but
 * skips that step while XPO is loading the record. Every other property copies a response value
 * through SetPropertyValue, and the model default makes the whole record read-only in the UI.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Read-only record of a card transaction through the CardConnect gateway or a Bolt terminal,
    /// tied to one payment. RetRef and MerchID identify it for refunds.
    /// </summary>
    [VisibleInReports]
    [ImageName("BO_CreditCard")]
    [LocationContextCriteria("Payment.Location.Oid = CurrentLocationId()")]
    [ModelDefault("AllowEdit", "False")]
    public class CardConnectPaymentDetail : BaseObject
    {
        public CardConnectPaymentDetail(Session session) : base(session) { }

        Payment fPayment;
        public Payment Payment
        {
            get { return fPayment; }
            set
            {
                // An unchanged value returns at once, so assigning the same payment again neither
                // raises a change nor touches either side.
                if (fPayment == value)
                {
                    return;
                }

                Payment oldPayment = fPayment;
                fPayment = value;

                if (IsLoading)
                {
                    // While loading, only the field is filled: neither payment is touched and no
                    // change is raised, so reading a record does not mark it modified.
                    return;
                }

                // Same two-way link as Payment.CardConnectPaymentDetail keeps on its side.
                if (oldPayment != null && oldPayment.CardConnectPaymentDetail == this)
                {
                    // Cleared only while the old payment still points here, so a payment already
                    // linked to another detail keeps that link.
                    oldPayment.CardConnectPaymentDetail = null;
                }
                if (fPayment != null)
                {
                    fPayment.CardConnectPaymentDetail = this;
                }

                // Raised by hand because the field was assigned directly instead of through
                // SetPropertyValue.
                OnChanged(nameof(Payment));
            }
        }

        string fRetRef;
        /// <summary>
        /// Indexed so that finding a detail by its RetRef does not scan the whole table.
        /// </summary>
        [Indexed]
        public string RetRef
        {
            get => fRetRef;
            set => SetPropertyValue(nameof(RetRef), ref fRetRef, value);
        }

        decimal fAmount;
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        string fAuthCode;
        public string AuthCode
        {
            get => fAuthCode;
            set => SetPropertyValue(nameof(AuthCode), ref fAuthCode, value);
        }

        string fBatchID;
        public string BatchID
        {
            get => fBatchID;
            set => SetPropertyValue(nameof(BatchID), ref fBatchID, value);
        }

        string fCreditCardName;
        public string CreditCardName
        {
            get => fCreditCardName;
            set => SetPropertyValue(nameof(CreditCardName), ref fCreditCardName, value);
        }

        string fExpiry;
        public string Expiry
        {
            get => fExpiry;
            set => SetPropertyValue(nameof(Expiry), ref fExpiry, value);
        }

        string fMerchID;
        public string MerchID
        {
            get => fMerchID;
            set => SetPropertyValue(nameof(MerchID), ref fMerchID, value);
        }

        string fResponseCode;
        public string ResponseCode
        {
            get => fResponseCode;
            set => SetPropertyValue(nameof(ResponseCode), ref fResponseCode, value);
        }

        /// <summary>
        /// A single char, so only a one-character status fits.
        /// </summary>
        char fResponseStatus;
        public char ResponseStatus
        {
            get => fResponseStatus;
            set => SetPropertyValue(nameof(ResponseStatus), ref fResponseStatus, value);
        }

        string fResponseText;
        public string ResponseText
        {
            get => fResponseText;
            set => SetPropertyValue(nameof(ResponseText), ref fResponseText, value);
        }

        string fResponseProc;
        public string ResponseProc
        {
            get => fResponseProc;
            set => SetPropertyValue(nameof(ResponseProc), ref fResponseProc, value);
        }

        string fSignature;
        /// <summary>
        /// Unlimited size, so the signature text is not cut to XPO's default string length of 100.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Signature
        {
            get => fSignature;
            set => SetPropertyValue(nameof(Signature), ref fSignature, value);
        }

        string fToken;
        public string Token
        {
            get => fToken;
            set => SetPropertyValue(nameof(Token), ref fToken, value);
        }

        string fHSN;
        public string HSN
        {
            get => fHSN;
            set => SetPropertyValue(nameof(HSN), ref fHSN, value);
        }
    }
}
