/*
 * Keeps a persistent record of one card-batch settlement. A new record is stamped with the current
 * location, the current user name and the local time. The totals, count and response fields cannot
 * be edited in views, so they are filled only through their property setters in code.
 * CreditCardPaymentDetails links the card payments that make up the batch. Deletion is always
 * refused, and the class carries a location criterion that compares Location.Oid with
 * CurrentLocationId().
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using RENSATIX.DataProcessor;
using System;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Controllers;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [VisibleInReports(true)]
    [ImageName("BO_BatchSettlement")]
    [LocationContextCriteria("Location.Oid = CurrentLocationId()")]
    [ModelDefault("AllowEdit", "False")]
    [NavigationItem(true)]

    public class BatchSettlement : BaseObject, ISupportLocation {

        public BatchSettlement(Session session) : base(session) {
        }

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from the
        /// database, so these stamps are applied once. The fields are written directly, so no
        /// change notifications are raised for them.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            // GetObjectByKey gives null when no Location has that key; the required-field rule on
            // Location then blocks the save.
            fLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            fSettledBy = SecuritySystem.CurrentUserName;
            fDateTime = DateTime.Now;
        }

        /// <summary>
        /// Throwing here makes every delete attempt on a batch fail, so a settled batch and its
        /// payment links remain stored.
        /// </summary>
        protected override void OnDeleting() {
            throw new REV23DesktopInvalidOperationException("You cannot delete a batch.");
        }

        private Location fLocation;
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [ModelDefault("AllowEdit", "False")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location {
            get { return fLocation; }
            set { SetPropertyValue(nameof(Location), ref fLocation, value); }
        }

        private BatchSettlementStatusType fStatus;
        [ModelDefault("AllowEdit", "False")]
        public BatchSettlementStatusType Status {
            get { return fStatus; }
            set { SetPropertyValue(nameof(Status), ref fStatus, value); }
        }

        private int fBatchNumber;
        /// <summary>
        /// The appearance rule disables the BatchNumber editor in every status except Rejected, so
        /// a number can be corrected in views only after the batch has been rejected.
        /// </summary>
        [Appearance("BatchSettlement.BatchNumber_DisabledIfNotRejected", Enabled = false, Criteria = "Status != 'Rejected'")]
        public int BatchNumber {
            get { return fBatchNumber; }
            set { SetPropertyValue(nameof(BatchNumber), ref fBatchNumber, value); }
        }

        private string fSettledBy;
        [Size(128)]
        [ModelDefault("AllowEdit", "False")]
        public string SettledBy {
            get { return fSettledBy; }
            set { SetPropertyValue(nameof(SettledBy), ref fSettledBy, value); }
        }

        private DateTime fDateTime;
        [RuleRequiredField(DefaultContexts.Save)]
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Date/Time")]
        public DateTime DateTime {
            get { return fDateTime; }
            set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
        }

        private decimal fNetDeposit;
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal NetDeposit {
            get { return fNetDeposit; }
            set { SetPropertyValue(nameof(NetDeposit), ref fNetDeposit, value); }
        }

        private decimal fCashBackTotal;
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CashBackTotal {
            get { return fCashBackTotal; }
            set { SetPropertyValue(nameof(CashBackTotal), ref fCashBackTotal, value); }
        }

        private decimal fHashingTotal;
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HashingTotal {
            get { return fHashingTotal; }
            set { SetPropertyValue(nameof(HashingTotal), ref fHashingTotal, value); }
        }

        private int fRecordCount;
        [ModelDefault("AllowEdit", "False")]
        public int RecordCount {
            get { return fRecordCount; }
            set { SetPropertyValue(nameof(RecordCount), ref fRecordCount, value); }
        }

        private string fResponseText;
        [Size(SizeAttribute.Unlimited)]
        [ModelDefault("AllowEdit", "False")]
        public string ResponseText {
            get { return fResponseText; }
            set { SetPropertyValue(nameof(ResponseText), ref fResponseText, value); }
        }

        private string fResponseCode;
        /// <summary>
        /// The column is sized for two characters.
        /// </summary>
        [Size(2)]
        [ModelDefault("AllowEdit", "False")]
        public string ResponseCode {
            get { return fResponseCode; }
            set { SetPropertyValue(nameof(ResponseCode), ref fResponseCode, value); }
        }

        private decimal fResponseNetDesposit;
        [ModelDefault("AllowEdit", "False")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal ResponseNetDesposit {
            get { return fResponseNetDesposit; }
            set { SetPropertyValue(nameof(ResponseNetDesposit), ref fResponseNetDesposit, value); }
        }

        /// <summary>
        /// XPO pairs this collection with the reference on CreditCardPaymentDetail through this
        /// association name, so both ends must use the same name.
        /// </summary>
        [Association("CrediCardPaymentDetailBatch")]
        public XPCollection<CreditCardPaymentDetail> CreditCardPaymentDetails {
            get { return GetCollection<CreditCardPaymentDetail>(nameof(CreditCardPaymentDetails)); }
        }
    }
}
