/*
 * Describes a transaction search as a set of text fields plus two flags, read and written through
 * paired Get and Set methods. Construction runs Reset, so a new instance starts with both flags
 * false and the payment type set to "Credit" rather than emptied like the other text fields.
 * Setters can run in any order. Only SetPaymentType checks its input, and it throws on a value it
 * rejects.
 */
namespace PaymentGateway
{
    /// <summary>
    /// Search criteria for a transaction query. Each text field has its own buffer, and excludeVoid
    /// and settleFlag are plain flags. Clone uses MemberwiseClone, so it is shallow: if TextBuffer is
    /// a class, the original and the copy share the same buffers.
    /// </summary>
    internal class NativeTransSearchCriteria :
    System.ICloneable
    {
        /// <summary>
        /// Each buffer is created once, here. Reset and every setter then work on these same
        /// instances and never replace them. With the shallow Clone described above, an original
        /// and its copy therefore stay tied together through their buffers even after either one is
        /// reset.
        /// </summary>
        private TextBuffer invoiceNumber = new TextBuffer();
        private TextBuffer transactionAmount = new TextBuffer();
        private TextBuffer settleMessage = new TextBuffer();
        private TextBuffer excludeCardType = new TextBuffer();
        private TextBuffer excludePaymentType = new TextBuffer();
        private TextBuffer pnRef = new TextBuffer();
        private TextBuffer excludeResponseCode = new TextBuffer();
        private TextBuffer excludeTransType = new TextBuffer();
        private TextBuffer cardNumber = new TextBuffer();
        private TextBuffer approvalCode = new TextBuffer();
        /// <summary>
        /// These two flags are plain value fields, unlike the buffers. A Clone gets its own copy of
        /// them, so changing a flag on the copy does not reach the original.
        /// </summary>
        private bool excludeVoid;
        private bool settleFlag;
        private TextBuffer nameOnCard = new TextBuffer();
        private TextBuffer customerId = new TextBuffer();
        private TextBuffer userId = new TextBuffer();
        private TextBuffer registerNumber = new TextBuffer();
        private TextBuffer beginDate = new TextBuffer();
        private TextBuffer endDate = new TextBuffer();
        private TextBuffer paymentType = new TextBuffer();
        private TextBuffer settleDate = new TextBuffer();
        private TextBuffer transactionType = new TextBuffer();
        private TextBuffer cardType = new TextBuffer();
        private TextBuffer responseCode = new TextBuffer();
        /// <summary>
        /// Without this call, the payment type would start with whatever its buffer holds on
        /// creation instead of "Credit".
        /// </summary>
        public NativeTransSearchCriteria()
        {
            this.Reset();
        }
        public string GetInvoiceNumber()
        {
            return invoiceNumber.S();
        }
        public string GetTransactionAmount()
        {
            return transactionAmount.S();
        }
        public string GetSettleMessage()
        {
            return settleMessage.S();
        }
        public string GetExcludeCardType()
        {
            return excludeCardType.S();
        }
        public string GetExcludePaymentType()
        {
            return this.excludePaymentType.S();
        }
        public string GetPNRef()
        {
            return pnRef.S();
        }
        public string GetExcludeResponseCode()
        {
            return excludeResponseCode.S();
        }
        public string GetExcludeTransType()
        {
            return excludeTransType.S();
        }
        public string GetCardNumber()
        {
            return cardNumber.S();
        }
        public string GetApprovalCode()
        {
            return approvalCode.S();
        }
        public bool GetExcludeVoid()
        {
            return excludeVoid;
        }
        public bool GetSettleFlag()
        {
            return settleFlag;
        }
        public string GetNameOnCard()
        {
            return nameOnCard.S();
        }
        public string GetCustomerId()
        {
            return this.customerId.S();
        }
        public string GetUserId()
        {
            return userId.S();
        }
        public string GetRegisterNumber()
        {
            return registerNumber.S();
        }
        public string GetBeginDate()
        {
            return beginDate.S();
        }
        public string GetEndDate()
        {
            return this.endDate.S();
        }
        public string GetPaymentType()
        {
            return paymentType.S();
        }
        public string GetSettleDate()
        {
            return settleDate.S();
        }
        public string GetTransactionType()
        {
            return transactionType.S();
        }
        public string GetCardType()
        {
            return cardType.S();
        }
        public string GetResponseCode()
        {
            return responseCode.S();
        }
        /// <summary>
        /// Each plain string setter returns whatever its buffer's g call returns. It stores the
        /// value as given, with no check of format or allowed values.
        /// </summary>
        public int SetInvoiceNumber(string value)
        {
            return invoiceNumber.g(value);
        }
        public int SetTransactionAmount(string value)
        {
            return transactionAmount.g(value);
        }
        public int SetSettleMessage(string value)
        {
            return settleMessage.g(value);
        }
        public int SetExcludeCardType(string value)
        {
            return excludeCardType.g(value);
        }
        public int SetExcludePaymentType(string value)
        {
            return this.excludePaymentType.g(value);
        }
        public int SetPNRef(string value)
        {
            return pnRef.g(value);
        }
        public int SetExcludeResponseCode(string value)
        {
            return excludeResponseCode.g(value);
        }
        public int SetExcludeTransType(string value)
        {
            return excludeTransType.g(value);
        }
        public int SetCardNumber(string value)
        {
            return cardNumber.g(value);
        }
        public int SetApprovalCode(string value)
        {
            return approvalCode.g(value);
        }
        /// <summary>
        /// The flag setters cannot fail and always return 0.
        /// </summary>
        public int SetExcludeVoid(bool value)
        {
            excludeVoid = value;
            return 0;
        }
        public int SetSettleFlag(bool value)
        {
            settleFlag = value;
            return 0;
        }
        public int SetNameOnCard(string value)
        {
            return nameOnCard.g(value);
        }
        public int SetCustomerId(string value)
        {
            return this.customerId.g(value);
        }
        public int SetUserId(string value)
        {
            return userId.g(value);
        }
        public int SetRegisterNumber(string value)
        {
            return registerNumber.g(value);
        }
        public int SetBeginDate(string value)
        {
            return beginDate.g(value);
        }
        public int SetEndDate(string value)
        {
            return this.endDate.g(value);
        }
        /// <summary>
        /// Unlike the other setters, this one checks the value after handing it to the buffer, and
        /// it returns 0 only when one of the three l tests on "Credit", "Debit" or "EBT" holds.
        /// </summary>
        public int SetPaymentType(string value)
        {
            paymentType.g(value);
            // For example, SetPaymentType("Cash") passes none of the three tests. The buffer is
            // then given "Credit" and EngineException 593 is thrown.
            if (!(paymentType.l("Credit") || paymentType.l("Debit") || paymentType.l("EBT")))
            {
                // This runs before the throw, so a caller that catches the exception finds the
                // payment type set to "Credit" and not left holding the rejected text.
                paymentType.g("Credit");
                throw new EngineException(593, "Invalid PaymentType value specified. Applicable values are Credit, Debit, and EBT.");
            }
            return 0;
        }
        public int SetSettleDate(string value)
        {
            return settleDate.g(value);
        }
        public int SetTransactionType(string value)
        {
            return transactionType.g(value);
        }
        public int SetCardType(string value)
        {
            return cardType.g(value);
        }
        public int SetResponseCode(string value)
        {
            return responseCode.g(value);
        }
        /// <summary>
        /// Calls q on every text buffer and clears both flags. The payment type is the exception:
        /// it is given "Credit", so it is never left empty after a reset. The method always returns
        /// 0.
        /// </summary>
        public int Reset()
        {
            invoiceNumber.q();
            transactionAmount.q();
            settleMessage.q();
            excludeCardType.q();
            excludePaymentType.q();
            pnRef.q();
            excludeResponseCode.q();
            excludeTransType.q();
            cardNumber.q();
            approvalCode.q();
            excludeVoid = false;
            settleFlag = false;
            nameOnCard.q();
            customerId.q();
            userId.q();
            registerNumber.q();
            beginDate.q();
            endDate.q();
            // This is the same value SetPaymentType falls back to, so a reset and a rejected
            // payment type both end on "Credit".
            paymentType.g("Credit");
            settleDate.q();
            transactionType.q();
            cardType.q();
            responseCode.q();
            return 0;
        }
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
