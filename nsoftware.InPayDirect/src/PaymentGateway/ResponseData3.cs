/*
 * Holds one response record as thirteen TextBuffer string fields plus an int commercial-card value
 * and a bool capture flag. Code in the assembly or in subclasses writes the fields through the
 * protected internal setters, each of which forwards to a buffer's g or v method, or assigns the
 * scalar, and returns an int. Callers read the fields back as strings through the public getters,
 * which call S. The constructor runs ResetAll, so a new instance starts in the same state as a
 * reset one. Clone gives each copy its own buffers, so the two can then be set or reset apart.
 */
using PaymentGateway;
namespace PaymentGateway {
    /// <summary>
    /// One FDMS response record: thirteen TextBuffer values plus the commercial card type and the capture flag.
    /// The constructor resets it before any caller can use it.
    /// </summary>
    internal class ResponseData3 : System.ICloneable {
        public virtual object Clone() {
            // Each of the thirteen buffers is copied into a new one, so the copy keeps its text
            // when the original is reset or set by the next transaction.
            ResponseData3 copy = (ResponseData3)this.MemberwiseClone();
            copy.approvalCode = TextBuffer.Copy(approvalCode);
            copy.authorizedAmount = TextBuffer.Copy(authorizedAmount);
            copy.avsResult = TextBuffer.Copy(avsResult);
            copy.cvvResult = TextBuffer.Copy(cvvResult);
            copy.datawireReturnCode = TextBuffer.Copy(datawireReturnCode);
            copy.datawireStatus = TextBuffer.Copy(datawireStatus);
            copy.returnedAci = TextBuffer.Copy(returnedAci);
            copy.transactionDate = TextBuffer.Copy(transactionDate);
            copy.transactionId = TextBuffer.Copy(transactionId);
            copy.validationCode = TextBuffer.Copy(validationCode);
            copy.balance = TextBuffer.Copy(balance);
            copy.balanceCurrency = TextBuffer.Copy(balanceCurrency);
            copy.cardLevelResult = TextBuffer.Copy(cardLevelResult);
            return copy;
        }
        /// <summary>
        /// Stays 0 until SetCommercialCard runs, and ResetAll puts it back to 0.
        /// </summary>
        private int commercialCard;
        private bool captureFlag;
        /// <summary>
        /// Field initializers run before the constructor body, so no buffer is null when the
        /// constructor's ResetAll calls q; a clone skips these initializers and gets its buffers
        /// from TextBuffer.Copy instead.
        /// </summary>
        private TextBuffer approvalCode = new TextBuffer();
        private TextBuffer authorizedAmount = new TextBuffer();
        private TextBuffer avsResult = new TextBuffer();
        private TextBuffer cvvResult = new TextBuffer();
        private TextBuffer datawireReturnCode = new TextBuffer();
        private TextBuffer datawireStatus = new TextBuffer();
        private TextBuffer returnedAci = new TextBuffer();
        private TextBuffer transactionDate = new TextBuffer();
        private TextBuffer transactionId = new TextBuffer();
        private TextBuffer validationCode = new TextBuffer();
        private TextBuffer balance = new TextBuffer();
        private TextBuffer balanceCurrency = new TextBuffer();
        private TextBuffer cardLevelResult = new TextBuffer();
        public ResponseData3() {
            // ResetAll is virtual, so a subclass override runs here before that subclass's
            // constructor body has run.
            this.ResetAll();
        }
        public string GetApprovalCode() {
            // Each getter reads only this instance's buffer, so a Set or ResetAll on a clone does
            // not show up here.
            return this.approvalCode.S();
        }
        public string GetAuthorizedAmount() {
            return this.authorizedAmount.S();
        }
        public string GetAvsResult() {
            return this.avsResult.S();
        }
        public bool GetCaptureFlag() {
            return this.captureFlag;
        }
        public int GetCommercialCard() {
            return this.commercialCard;
        }
        public string GetCvvResult() {
            return this.cvvResult.S();
        }
        public string GetDatawireReturnCode() {
            return this.datawireReturnCode.S();
        }
        public string GetDatawireStatus() {
            return this.datawireStatus.S();
        }
        public string GetReturnedAci() {
            return this.returnedAci.S();
        }
        public string GetTransactionDate() {
            return this.transactionDate.S();
        }
        public string GetTransactionId() {
            return this.transactionId.S();
        }
        public string GetValidationCode() {
            return this.validationCode.S();
        }
        public string GetBalance() {
            return this.balance.S();
        }
        public string GetCardLevelResult() {
            return this.cardLevelResult.S();
        }
        protected internal int SetApprovalCode(System.String value) {
            // Each string setter hands value to the buffer's g method and returns g's int result
            // unchanged; what happens on a null value is left to g.
            return this.approvalCode.g(value);
        }
        protected internal int SetAuthorizedAmount(System.String value) {
            return this.authorizedAmount.g(value);
        }
        protected internal int SetAvsResult(System.String value) {
            return this.avsResult.g(value);
        }
        /// <summary>
        /// Always returns 0, as SetCommercialCard and ResetAll do.
        /// </summary>
        protected internal int SetCaptureFlag(System.Boolean value) {
            captureFlag = value;
            return 0;
        }
        protected internal int SetCommercialCard(System.Int32 value) {
            // Any int is stored as given, negatives included, with no check.
            commercialCard = value;
            return 0;
        }
        protected internal int SetCvvResult(System.String value) {
            return this.cvvResult.g(value);
        }
        protected internal int SetDatawireReturnCode(System.String value) {
            return this.datawireReturnCode.g(value);
        }
        protected internal int SetDatawireStatus(System.String value) {
            return this.datawireStatus.g(value);
        }
        protected internal int SetReturnedAci(System.String value) {
            return this.returnedAci.g(value);
        }
        protected internal int SetTransactionDate(System.String value) {
            return this.transactionDate.g(value);
        }
        protected internal int SetTransactionId(System.String value) {
            return this.transactionId.g(value);
        }
        protected internal int SetValidationCode(System.String value) {
            return this.validationCode.g(value);
        }
        protected internal int SetBalance(System.String value) {
            return this.balance.g(value);
        }
        protected internal int SetBalanceCurrency(System.String value) {
            return this.balanceCurrency.g(value);
        }
        protected internal int SetCardLevelResult(System.String value) {
            return this.cardLevelResult.g(value);
        }
        /// <summary>
        /// Passes the result of v straight back. In this class only the returned ACI, transaction id and
        /// validation code can be set with a length.
        /// </summary>
        protected internal int SetReturnedAci(System.String value,
                                 System.Int32 length) {
            // This overload sends value and length to v rather than g, so the caller's choice of
            // overload decides which buffer method handles the text.
            return this.returnedAci.v(value, length);
        }
        protected internal int SetTransactionId(System.String value,
                                 System.Int32 length) {
            return this.transactionId.v(value, length);
        }
        protected internal int SetValidationCode(System.String value,
                                 System.Int32 length) {
            return this.validationCode.v(value, length);
        }
        /// <summary>
        /// Clears every buffer and puts commercialCard and captureFlag back to 0 and false, the same values an
        /// unset field holds.
        /// </summary>
        public virtual int ResetAll() {
            // A buffer field added to the class must be added both to this list and to Clone;
            // otherwise it would keep its old text after a reset, or stay shared between an object
            // and its clone.
            this.approvalCode.q();
            this.authorizedAmount.q();
            this.avsResult.q();
            this.cvvResult.q();
            this.datawireReturnCode.q();
            this.datawireStatus.q();
            this.returnedAci.q();
            this.transactionDate.q();
            this.transactionId.q();
            this.validationCode.q();
            this.balance.q();
            this.balanceCurrency.q();
            this.cardLevelResult.q();
            commercialCard = 0;
            captureFlag = false;
            return 0;
        }
    }
}
