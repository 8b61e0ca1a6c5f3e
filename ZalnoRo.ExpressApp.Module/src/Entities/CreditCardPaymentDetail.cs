/*
 * Stores the result of one card authorization as a persistent XPO object tied to a Payment, with
 * nearly every field marked read-only in the UI model. The Payment setter keeps the payment's
 * back-reference pointing at this record. The transaction date and time strings are combined into
 * a DateTime in two ways: in memory by parsing, and in queries through a persistent alias.
 * Settlement data lives in a field mapped to its own column and in an optional batch association.
 * A status value is kept but hidden from every view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [VisibleInReports]
    [ObjectCaptionFormat("Transaction {0:TransactionNumber}")]
    [ImageName("BO_CreditCard")]
    [LocationContextCriteria("Payment.Location.Oid = CurrentLocationId()")]
    [ModelDefault("AllowEdit", "False")]
    public class CreditCardPaymentDetail : BaseObject
    {
        public CreditCardPaymentDetail(Session session) : base(session) {}

        Payment fPayment;
        [RuleRequiredField(DefaultContexts.Save)]
        [ModelDefault("AllowEdit", "False")]
        public Payment Payment
        {
            get { return fPayment; }
            set
            {
                // Assigning the same payment again returns at once, so no back-references are
                // touched and no change notice is raised.
                if (fPayment == value)
                {
                    return;
                }

                // The previous payment is kept so its back-reference can be cleared after the
                // field has changed.
                Payment oldPayment = fPayment;
                fPayment = value;

                // While XPO loads the object from storage only the field is set; back-references
                // are not edited and no change notice is raised.
                if (IsLoading)
                {
                    return;
                }

                // The old payment's link is cleared only if it still points at this record, so a
                // link that now belongs to another record is left alone.
                if (oldPayment != null && oldPayment.CreditCardPaymentDetail == this)
                {
                    oldPayment.CreditCardPaymentDetail = null;
                }

                if (fPayment != null)
                {
                    // The new payment is pointed back at this record, keeping both sides of the
                    // one-to-one link in step.
                    fPayment.CreditCardPaymentDetail = this;
                }

                // The notice is raised by hand because this setter does not go through
                // SetPropertyValue, and it comes only after both sides are updated.
                OnChanged(nameof(Payment));
            }
        }

        int fTransactionNumber;
        [ModelDefault("AllowEdit", "False")]
        public int TransactionNumber
        {
            get { return fTransactionNumber; }
            set { SetPropertyValue(nameof(TransactionNumber), ref fTransactionNumber, value); }
        }

        string fTransactionDate;
        /// <summary>
        /// Six characters in month, day, two-digit year order, the layout the DateTime getter
        /// parses and the alias rearranges.
        /// </summary>
        [Size(6)]
        [ModelDefault("AllowEdit", "False")]
        public string TransactionDate
        {
            get { return fTransactionDate; }
            set { SetPropertyValue(nameof(TransactionDate), ref fTransactionDate, value); }
        }

        string fTransactionTime;
        /// <summary>
        /// Six characters of hour, minute and second in 24-hour form, appended after the date when
        /// parsing.
        /// </summary>
        [Size(6)]
        [ModelDefault("AllowEdit", "False")]
        public string TransactionTime
        {
            get { return fTransactionTime; }
            set { SetPropertyValue(nameof(TransactionTime), ref fTransactionTime, value); }
        }

        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Date/Time")]
        [PersistentAlias("concat(Substring(TransactionDate,4,2),Substring(TransactionDate,0,2),Substring(TransactionDate, 2, 2),TransactionTime)")]
        public DateTime DateTime
        {
            get
            {
                // If either part is null or empty the result is DateTime.MinValue rather than a
                // partial parse.
                if (!String.IsNullOrEmpty(fTransactionDate) && !String.IsNullOrEmpty(fTransactionTime))
                {
                    DateTime transactionDateTime = DateTime.MinValue;

                    // Reads the twelve characters as month, day, two-digit year, hour, minute,
                    // second; the century comes from the current UI culture's calendar, and
                    // AssumeLocal marks the result as local time.
                    if (DateTime.TryParseExact(fTransactionDate + fTransactionTime, "MMddyyHHmmss",
                        CultureInfo.CurrentUICulture,
                        DateTimeStyles.AssumeLocal, out transactionDateTime))
                    {
                        return transactionDateTime;
                    }

                    // Text that does not match the pattern gives MinValue, the same result as a
                    // missing part.
                    return DateTime.MinValue;
                }
                return DateTime.MinValue;
            }
        }

        string fTransactionId;
        [Size(15)]
        [ModelDefault("AllowEdit", "False")]
        [Browsable(false)]
        public string TransactionId
        {
            get { return fTransactionId; }
            set { SetPropertyValue(nameof(TransactionId), ref fTransactionId, value); }
        }

        decimal fAuthorizationAmount;
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal AuthorizationAmount
        {
            get { return fAuthorizationAmount; }
            set { SetPropertyValue(nameof(AuthorizationAmount), ref fAuthorizationAmount, value); }
        }

        string fApprovalCode;
        [Size(6)]
        [ModelDefault("AllowEdit", "False")]
        public string ApprovalCode
        {
            get { return fApprovalCode; }
            set { SetPropertyValue(nameof(ApprovalCode), ref fApprovalCode, value); }
        }

        string fAuthorizationSource;
        [Size(1)]
        [ModelDefault("AllowEdit", "False")]
        public string AuthorizationSource
        {
            get { return fAuthorizationSource; }
            set { SetPropertyValue(nameof(AuthorizationSource), ref fAuthorizationSource, value); }
        }

        string fValidationCode;
        [Size(4)]
        [ModelDefault("AllowEdit", "False")]
        public string ValidationCode
        {
            get { return fValidationCode; }
            set { SetPropertyValue(nameof(ValidationCode), ref fValidationCode, value); }
        }

        string fRetrievalNumber;
        [Size(12)]
        [ModelDefault("AllowEdit", "False")]
        public string RetrievalNumber
        {
            get { return fRetrievalNumber; }
            set { SetPropertyValue(nameof(RetrievalNumber), ref fRetrievalNumber, value); }
        }

        string fResponseText;
        [Size(16)]
        [ModelDefault("AllowEdit", "False")]
        public string ResponseText
        {
            get { return fResponseText; }
            set { SetPropertyValue(nameof(ResponseText), ref fResponseText, value); }
        }

        string fResponseCode;
        [Size(2)]
        [ModelDefault("AllowEdit", "False")]
        public string ResponseCode
        {
            get { return fResponseCode; }
            set { SetPropertyValue(nameof(ResponseCode), ref fResponseCode, value); }
        }

        string fAVSResult;
        [Size(1)]
        [ModelDefault("AllowEdit", "False")]
        public string AVSResult
        {
            get { return fAVSResult; }
            set { SetPropertyValue(nameof(AVSResult), ref fAVSResult, value); }
        }

        string fCVVResult;
        [Size(1)]
        [ModelDefault("AllowEdit", "False")]
        public string CVVResult
        {
            get { return fCVVResult; }
            set { SetPropertyValue(nameof(CVVResult), ref fCVVResult, value); }
        }

        /// <summary>
        /// The alias points at the private field, so criteria and sorting on SettlementAmount use
        /// its stored column.
        /// </summary>
        [PersistentAlias("fSettlementAmount")]
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal SettlementAmount
        {
            get { return fSettlementAmount; }
            set
            {
                // The field is written directly, so unlike the other properties, assigning this
                // one raises no change notice.
                fSettlementAmount = value;
            }
        }

        /// <summary>
        /// Maps the private field to a column named SettlementAmount, the name the public property
        /// would otherwise claim.
        /// </summary>
        [PersistentAttribute("SettlementAmount")]
        decimal fSettlementAmount;

        BatchSettlement fBatch;
        /// <summary>
        /// The association name pairs this reference with the matching collection on
        /// BatchSettlement; the property is hidden from property grids and from every view.
        /// </summary>
        [Association("CrediCardPaymentDetailBatch")]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BatchSettlement Batch
        {
            get { return fBatch; }
            set { SetPropertyValue(nameof(Batch), ref fBatch, value); }
        }

        CreditCardEntryType fEntryType;
        [ModelDefault("AllowEdit", "False")]
        public CreditCardEntryType EntryType
        {
            get { return fEntryType; }
            set { SetPropertyValue(nameof(EntryType), ref fEntryType, value); }
        }

        CreditCardPaymentStatus fCreditCardPaymentStatus;
        /// <summary>
        /// The status is persisted but hidden from detail, list and lookup views.
        /// </summary>
        [ModelDefault("Caption", "Payment Status")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public CreditCardPaymentStatus CreditCardPaymentStatus
        {
            get { return fCreditCardPaymentStatus; }
            set { SetPropertyValue(nameof(CreditCardPaymentStatus), ref fCreditCardPaymentStatus, value); }
        }

        string fCreditCardName;
        [Size(128)]
        public string CreditCardName
        {
            get { return fCreditCardName; }
            set { SetPropertyValue(nameof(CreditCardName), ref fCreditCardName, value); }
        }

        /// <summary>
        /// XPO runs this only for newly created objects, not for ones loaded from storage.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Location currentLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
        }
    }
}
