namespace PaymentGateway
{
    /// <summary>
    /// Search criteria for a transaction query. Each text field has its own buffer, and isEnabled
    /// and isSecure are plain flags. Clone uses MemberwiseClone, so it is shallow: if TextBuffer is
    /// a class, the original and the copy share the same buffers.
    /// </summary>
    internal sealed class NativeTransSearchCriteria :
    System.ICloneable
    {
        private TextBuffer invoice = new TextBuffer();
        private TextBuffer currency = new TextBuffer();
        private TextBuffer description = new TextBuffer();
        private TextBuffer zip = new TextBuffer();
        private TextBuffer street = new TextBuffer();
        private TextBuffer reference = new TextBuffer();
        private TextBuffer address = new TextBuffer();
        private TextBuffer city = new TextBuffer();
        private TextBuffer cardNumber = new TextBuffer();
        private TextBuffer cvv = new TextBuffer();
        private bool isEnabled;
        private bool isSecure;
        private TextBuffer comment = new TextBuffer();
        private TextBuffer label = new TextBuffer();
        private TextBuffer account = new TextBuffer();
        private TextBuffer phone = new TextBuffer();
        private TextBuffer email = new TextBuffer();
        private TextBuffer memo = new TextBuffer();
        private TextBuffer paymentType = new TextBuffer();
        private TextBuffer expiry = new TextBuffer();
        private TextBuffer signature = new TextBuffer();
        private TextBuffer region = new TextBuffer();
        private TextBuffer code = new TextBuffer();
        /// <summary>
        /// Running Reset here makes a new instance match a reset one, including the Credit payment
        /// type.
        /// </summary>
        public NativeTransSearchCriteria()
        {
            this.Reset();
        }
        public string GetInvoice()
        {
            return invoice.S();
        }
        public string GetCurrency()
        {
            return currency.S();
        }
        public string GetDescription()
        {
            return description.S();
        }
        public string GetZip()
        {
            return zip.S();
        }
        public string GetStreet()
        {
            return this.street.S();
        }
        public string GetReference()
        {
            return reference.S();
        }
        public string GetAddress()
        {
            return address.S();
        }
        public string GetCity()
        {
            return city.S();
        }
        public string GetCardNumber()
        {
            return cardNumber.S();
        }
        public string GetCvv()
        {
            return cvv.S();
        }
        public bool GetIsEnabled()
        {
            return isEnabled;
        }
        public bool GetIsSecure()
        {
            return isSecure;
        }
        public string GetComment()
        {
            return comment.S();
        }
        public string GetLabel()
        {
            return this.label.S();
        }
        public string GetAccount()
        {
            return account.S();
        }
        public string GetPhone()
        {
            return phone.S();
        }
        public string GetEmail()
        {
            return email.S();
        }
        public string GetMemo()
        {
            return this.memo.S();
        }
        public string GetPaymentType()
        {
            return paymentType.S();
        }
        public string GetExpiry()
        {
            return expiry.S();
        }
        public string GetSignature()
        {
            return signature.S();
        }
        public string GetRegion()
        {
            return region.S();
        }
        public string GetCode()
        {
            return code.S();
        }
        /// <summary>
        /// Text setters return whatever the buffer reports. The flag setters and an accepted
        /// SetPaymentType always return 0.
        /// </summary>
        public int SetInvoice(string value)
        {
            return invoice.g(value);
        }
        public int SetCurrency(string value)
        {
            return currency.g(value);
        }
        public int SetDescription(string value)
        {
            return description.g(value);
        }
        public int SetZip(string value)
        {
            return zip.g(value);
        }
        public int SetStreet(string value)
        {
            return this.street.g(value);
        }
        public int SetReference(string value)
        {
            return reference.g(value);
        }
        public int SetAddress(string value)
        {
            return address.g(value);
        }
        public int SetCity(string value)
        {
            return city.g(value);
        }
        public int SetCardNumber(string value)
        {
            return cardNumber.g(value);
        }
        public int SetCvv(string value)
        {
            return cvv.g(value);
        }
        public int SetIsEnabled(bool value)
        {
            isEnabled = value;
            return 0;
        }
        public int SetIsSecure(bool value)
        {
            isSecure = value;
            return 0;
        }
        public int SetComment(string value)
        {
            return comment.g(value);
        }
        public int SetLabel(string value)
        {
            return this.label.g(value);
        }
        public int SetAccount(string value)
        {
            return account.g(value);
        }
        public int SetPhone(string value)
        {
            return phone.g(value);
        }
        public int SetEmail(string value)
        {
            return email.g(value);
        }
        public int SetMemo(string value)
        {
            return this.memo.g(value);
        }
        /// <summary>
        /// Only Credit, Debit and EBT are accepted, as the error message states.
        /// </summary>
        public int SetPaymentType(string value)
        {
            // The value is stored before it is checked, so the check runs against the stored text.
            paymentType.g(value);
            if (!(paymentType.l("Credit") || paymentType.l("Debit") || paymentType.l("EBT")))
            {
                // A rejected value is replaced by Credit, the same default Reset uses, and then
                // error 593 is thrown. The type held before the call is not restored.
                paymentType.g("Credit");
                throw new EngineException(593, "Invalid PaymentType value specified. Applicable values are Credit, Debit, and EBT.");
            }
            return 0;
        }
        public int SetExpiry(string value)
        {
            return expiry.g(value);
        }
        public int SetSignature(string value)
        {
            return signature.g(value);
        }
        public int SetRegion(string value)
        {
            return region.g(value);
        }
        public int SetCode(string value)
        {
            return code.g(value);
        }
        /// <summary>
        /// Clears the text fields and both flags, and always returns 0. The payment type is set to
        /// Credit rather than cleared, because SetPaymentType would reject an empty type.
        /// </summary>
        public int Reset()
        {
            invoice.q();
            currency.q();
            description.q();
            zip.q();
            street.q();
            reference.q();
            address.q();
            city.q();
            cardNumber.q();
            cvv.q();
            isEnabled = false;
            isSecure = false;
            comment.q();
            label.q();
            account.q();
            phone.q();
            email.q();
            memo.q();
            paymentType.g("Credit");
            expiry.q();
            signature.q();
            region.q();
            return 0;
        }
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
