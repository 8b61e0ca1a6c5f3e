/*
 * Holds the results of one batch close: the closed flag, record count, response code, and close,
 * deposit and debit text with their extracted details. BatchSession.OnTransactionResult fills it
 * through the protected internal setters, and ResetTotals clears it from the constructor and from
 * BatchSession.ResetState.
 */
namespace PaymentGateway {
    internal class BatchTotals {
        /// <summary>
        /// Record count parsed from the close response, not the number of detail records sent.
        /// </summary>
        private int recordCount;
        /// <summary>
        /// True only when the response's closed-flag character is "0"; the detail fields are filled
        /// only when it is set.
        /// </summary>
        private bool closed;
        /// <summary>
        /// Three-character response code converted to an int by BatchSession.
        /// </summary>
        private int responseCode;
        /// <summary>
        /// Each text buffer is copied into a new one, so a clone keeps its totals when the original is reset by the next close.
        /// </summary>
        public object CloneTotals() {
            BatchTotals copy = (BatchTotals)MemberwiseClone();
            copy.depositDetails = TextBuffer.Copy(depositDetails);
            copy.closeDetails = TextBuffer.Copy(closeDetails);
            copy.debitDetails = TextBuffer.Copy(debitDetails);
            copy.debitText = TextBuffer.Copy(debitText);
            copy.closeText = TextBuffer.Copy(closeText);
            return copy;
        }
        private TextBuffer depositDetails = new TextBuffer();
        private TextBuffer closeDetails = new TextBuffer();
        private TextBuffer debitDetails = new TextBuffer();
        private TextBuffer debitText = new TextBuffer();
        private TextBuffer closeText = new TextBuffer();
        public BatchTotals() {
            ResetTotals();
        }
        public string GetCloseDetails() {
            return closeDetails.S();
        }
        public string GetDepositDetails() {
            return depositDetails.S();
        }
        public int GetRecordCount() {
            return recordCount;
        }
        public string GetDebitDetails() {
            return debitDetails.S();
        }
        public string GetDebitText() {
            return debitText.S();
        }
        public bool IsClosed() {
            return closed;
        }
        public string GetCloseText() {
            return closeText.S();
        }
        public int GetResponseCode() {
            return responseCode;
        }
        protected internal int AddCloseDetail(string value) {
            return closeDetails.g(value);
        }
        protected internal int AddDepositDetail(string value) {
            return depositDetails.g(value);
        }
        protected internal int SetRecordCount(int value) {
            recordCount = value;
            return 0;
        }
        protected internal int AddDebitDetail(string value) {
            return debitDetails.g(value);
        }
        protected internal int AddDebitText(string value) {
            return debitText.g(value);
        }
        protected internal int SetClosed(bool value) {
            closed = value;
            return 0;
        }
        protected internal int AddCloseText(string value) {
            return closeText.g(value);
        }
        protected internal int SetResponseCode(int value) {
            responseCode = value;
            return 0;
        }
        /// <summary>
        /// Returns every field to its empty or zero value; BatchSession calls it on reset so a new
        /// close never shows old results.
        /// </summary>
        public int ResetTotals() {
            closeDetails.q();
            depositDetails.q();
            recordCount = 0;
            debitDetails.q();
            debitText.q();
            closed = false;
            closeText.q();
            responseCode = 0;
            return 0;
        }
    }
}
