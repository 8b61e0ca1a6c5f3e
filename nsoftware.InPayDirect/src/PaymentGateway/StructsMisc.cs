/*
 * Holds gateway response values as plain strings: a base record and two derived records, one
 * adding benefit balances and one adding key, MAC, time and trace data. Code in the same assembly
 * or in a derived type fills each field through a protected internal setter, and callers read it
 * back through a public getter. No getter parses, checks or converts, so an unset field reads as
 * null, or false for the one boolean. Several getter names differ from the fields they read, so
 * find the setter that feeds a getter by its field, not by its name.
 */
using System;
namespace PaymentGateway {
    /// <summary>
    /// The fields of a Paymentech response, kept as strings and set through the protected internal
    /// setters; CardLevel, NetworkId, DebitTrace and DebitSurcharge are not part of this response
    /// and stay empty. Clone gives a field-by-field copy, so setting a field on the copy leaves the
    /// source unchanged.
    /// </summary>
    internal class ChargeResponseData : ICloneable {
        /// <summary>
        /// Every field starts null and changes only through its matching Set method; nothing is
        /// validated, so empty strings and null pass through unchanged.
        /// </summary>
        private string message;
        private string status;
        private string authCode;
        private string batchTransactionCount;
        private string avsData;
        private string authorizedAmount;
        private string responseType;
        private string velocityCode;
        private string balanceCurrency1;
        private string cardCode;
        private string responseTime;
        private string responseDate;
        private string batchHeader;
        private string avsResponseCode;
        private string cavvCode;
        private string cvvResponseCode;
        private string batchDetail;
        private string balanceAmount1;
        private string balanceAmount2;
        private string balanceCurrency2;
        private string cardLevel;
        private string networkId;
        private string debitTrace;
        private string debitSurcharge;

        public ChargeResponseData() {}

        /// <summary>
        /// MemberwiseClone builds a new object of the runtime type with every field copied, so
        /// cloning a derived record through a base reference still keeps its derived fields.
        /// </summary>
        public virtual object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Reads the message field, filled by SetMessage.
        /// </summary>
        public string Text() {
            return this.message;
        }

        /// <summary>
        /// Reads the status field, filled by SetStatus; there is no separate code field.
        /// </summary>
        public string GetCode() {
            return this.status;
        }

        public string ApprovalCode() {
            return this.authCode;
        }

        /// <summary>
        /// Reads batchTransactionCount, filled by SetBatchTransactionCount; no sequence field
        /// exists.
        /// </summary>
        public string SequenceNumber() {
            return this.batchTransactionCount;
        }

        public string GetAvsData() {
            return this.avsData;
        }

        /// <summary>
        /// Returns the amount as the text that was stored; no amount parsing or formatting happens
        /// here.
        /// </summary>
        public string AuthorizedAmount() {
            return this.authorizedAmount;
        }

        /// <summary>
        /// Reads responseType, filled by SetResponseType.
        /// </summary>
        public string AuthSource() {
            return this.responseType;
        }

        public string GetVelocityCode() {
            return this.velocityCode;
        }

        public string GetBalanceCurrency1() {
            return this.balanceCurrency1;
        }

        /// <summary>
        /// Reads cardCode, filled by SetCardCode.
        /// </summary>
        public string CardType() {
            return this.cardCode;
        }

        public string GetResponseTime() {
            return this.responseTime;
        }

        public string GetResponseDate() {
            return this.responseDate;
        }

        /// <summary>
        /// Reads batchHeader, filled by SetBatchHeader.
        /// </summary>
        public string BatchNumber() {
            return this.batchHeader;
        }

        /// <summary>
        /// Reads avsResponseCode, filled by SetAvsResponseCode; GetAvsData reads the separate
        /// avsData field instead.
        /// </summary>
        public string AVSResult() {
            return this.avsResponseCode;
        }

        public string GetCavvCode() {
            return this.cavvCode;
        }

        public string CVVResult() {
            return this.cvvResponseCode;
        }

        /// <summary>
        /// Reads batchDetail, filled by SetBatchDetail.
        /// </summary>
        public string RetrievalNumber() {
            return this.batchDetail;
        }

        /// <summary>
        /// The numbered balance fields pair amount 1 with currency 1 and amount 2 with currency 2
        /// by name only; nothing here keeps a pair consistent.
        /// </summary>
        public string GetBalanceAmount1() {
            return this.balanceAmount1;
        }

        public string GetBalanceAmount2() {
            return this.balanceAmount2;
        }

        public string GetBalanceCurrency2() {
            return this.balanceCurrency2;
        }

        public string CardLevel() {
            return this.cardLevel;
        }

        public string NetworkId() {
            return this.networkId;
        }

        public string DebitTrace() {
            return this.debitTrace;
        }

        public string DebitSurcharge() {
            return this.debitSurcharge;
        }

        /// <summary>
        /// Each setter stores its argument as given, null included, and replaces any earlier value.
        /// </summary>
        protected internal void SetMessage(string d) {
            this.message = d;
        }

        protected internal void SetStatus(string d) {
            this.status = d;
        }

        protected internal void SetAuthCode(string d) {
            this.authCode = d;
        }

        protected internal void SetBatchTransactionCount(string d) {
            this.batchTransactionCount = d;
        }

        protected internal void SetAvsData(string d) {
            this.avsData = d;
        }

        protected internal void SetAuthorizedAmount(string d) {
            this.authorizedAmount = d;
        }

        protected internal void SetResponseType(string d) {
            this.responseType = d;
        }

        protected internal void SetVelocityCode(string d) {
            this.velocityCode = d;
        }

        protected internal void SetBalanceCurrency1(string d) {
            this.balanceCurrency1 = d;
        }

        protected internal void SetCardCode(string d) {
            this.cardCode = d;
        }

        protected internal void SetResponseTime(string d) {
            this.responseTime = d;
        }

        protected internal void SetResponseDate(string d) {
            this.responseDate = d;
        }

        protected internal void SetBatchHeader(string d) {
            this.batchHeader = d;
        }

        protected internal void SetAvsResponseCode(string d) {
            this.avsResponseCode = d;
        }

        protected internal void SetCavvCode(string d) {
            this.cavvCode = d;
        }

        protected internal void SetCvvResponseCode(string d) {
            this.cvvResponseCode = d;
        }

        protected internal void SetBatchDetail(string d) {
            this.batchDetail = d;
        }

        protected internal void SetBalanceAmount1(string d) {
            this.balanceAmount1 = d;
        }

        protected internal void SetBalanceAmount2(string d) {
            this.balanceAmount2 = d;
        }

        protected internal void SetBalanceCurrency2(string d) {
            this.balanceCurrency2 = d;
        }

        /// <summary>
        /// Always returns null here. Callers must handle null unless a derived type overrides this.
        /// </summary>
        public virtual string GetDisplayName() {
            return ((string)null);
        }
    }

    /// <summary>
    /// An EBT response: the common response fields, plus the food stamp and cash balances.
    /// GetRegion reads the base response date.
    /// </summary>
    internal sealed class BenefitResponseRecord : ChargeResponseData {
        /// <summary>
        /// The three fields without the cash prefix and the three with it pair up by name; each one
        /// is set and read on its own, so one side can hold values while the other stays null.
        /// </summary>
        private string availableBalance;
        private string ledgerBalance;
        private string beginningBalance;
        private string cashAvailableBalance;
        private string cashLedgerBalance;
        private string cashBeginningBalance;

        public BenefitResponseRecord() {}

        /// <summary>
        /// Gives the same result as the base Clone: a shallow copy of this sealed type with all six
        /// balance fields included.
        /// </summary>
        public override object Clone() {
            return this.MemberwiseClone();
        }

        public string GetAvailableBalance() {
            return this.availableBalance;
        }

        public string GetLedgerBalance() {
            return this.ledgerBalance;
        }

        public string GetBeginningBalance() {
            return this.beginningBalance;
        }

        public string GetCashAvailableBalance() {
            return this.cashAvailableBalance;
        }

        public string GetCashLedgerBalance() {
            return this.cashLedgerBalance;
        }

        public string GetCashBeginningBalance() {
            return this.cashBeginningBalance;
        }

        /// <summary>
        /// Reads the base response date (base.GetResponseDate).
        /// </summary>
        public string GetRegion() {
            return base.GetResponseDate();
        }

        /// <summary>
        /// Each balance setter writes one field only; nothing keeps the available, ledger and
        /// beginning values consistent with one another.
        /// </summary>
        protected internal void SetAvailableBalance(string d) {
            this.availableBalance = d;
        }

        protected internal void SetLedgerBalance(string d) {
            this.ledgerBalance = d;
        }

        protected internal void SetBeginningBalance(string d) {
            this.beginningBalance = d;
        }

        protected internal void SetCashAvailableBalance(string d) {
            this.cashAvailableBalance = d;
        }

        protected internal void SetCashLedgerBalance(string d) {
            this.cashLedgerBalance = d;
        }

        protected internal void SetCashBeginningBalance(string d) {
            this.cashBeginningBalance = d;
        }
    }

    /// <summary>
    /// Its GetLabel, GetNotes and GetRegion hide the base getters and read this record's fields.
    /// Through a base reference the base values come back instead.
    /// </summary>
    internal sealed class CanadianResponseRecord : ChargeResponseData {
        /// <summary>
        /// forceKeyRequest stays false until SetForceKeyRequest runs; the string fields stay null
        /// until their setters run.
        /// </summary>
        private bool forceKeyRequest;
        /// <summary>
        /// The key and MAC values are held as strings exactly as set; no member here checks their
        /// format or length.
        /// </summary>
        private string macKey;
        private string macValue;
        private string pinKey;
        private string time;
        private string trace;

        public CanadianResponseRecord() {}

        /// <summary>
        /// Returns a shallow copy of this sealed type. The key strings are shared with the source
        /// until a setter on either object replaces them.
        /// </summary>
        public override object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Whether the host asks for new keys, as set by SetForceKeyRequest.
        /// </summary>
        public bool GetForceKeyRequest() {
            return this.forceKeyRequest;
        }

        /// <summary>
        /// Returns the string stored by SetMacKey, or null if that setter was never called.
        /// </summary>
        public string GetMacKey() {
            return this.macKey;
        }

        public string GetMacValue() {
            return this.macValue;
        }

        public string GetPinKey() {
            return this.pinKey;
        }

        /// <summary>
        /// Returns the value stored by SetTime.
        /// </summary>
        public string GetTime() {
            return this.time;
        }

        public string GetTrace() {
            return this.trace;
        }

        /// <summary>
        /// Stores the flag as given. A clone copies the value current at clone time, so later calls
        /// on the original do not reach the copy.
        /// </summary>
        protected internal void SetForceKeyRequest(bool d) {
            this.forceKeyRequest = d;
        }

        protected internal void SetMacKey(string d) {
            this.macKey = d;
        }

        /// <summary>
        /// Fills the field that GetMacValue on this type returns.
        /// </summary>
        protected internal void SetMacValue(string d) {
            this.macValue = d;
        }

        protected internal void SetPinKey(string d) {
            this.pinKey = d;
        }

        /// <summary>
        /// The time and trace fields are separate from the base response time and date, so setting
        /// them leaves the base fields unchanged.
        /// </summary>
        protected internal void SetTime(string d) {
            this.time = d;
        }

        protected internal void SetTrace(string d) {
            this.trace = d;
        }
    }
}
