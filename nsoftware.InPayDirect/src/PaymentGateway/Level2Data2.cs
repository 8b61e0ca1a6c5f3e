/*
 * Holds Level 2 purchase data for one payment: five text values (an Amex charge descriptor,
 * requester name, ship-to zip, purchase order number and tax amount), each in its own TextBuffer,
 * plus a tax-exempt flag. Each getter returns its buffer's S() result. Each text setter hands its
 * value to the buffer's g and returns that call's int unchanged. Reset calls q on every buffer and
 * sets the flag to false.
 */
using System;

namespace PaymentGateway
{
    internal sealed class Level2Data2 : System.ICloneable
    {
        /// <summary>
        /// ICloneable implementation
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone and the original share the same
            // five TextBuffer objects and only taxExempt is copied independently.
            return MemberwiseClone();
        }

        /// <summary>
        /// The buffers are created here, before the constructor's Reset runs, so Reset never calls
        /// q on a null field.
        /// </summary>
        private TextBuffer amexChargeDescriptor = new TextBuffer();
        private TextBuffer amexRequesterName = new TextBuffer();
        private TextBuffer amexShippedToZip = new TextBuffer();
        private TextBuffer purchaseOrderNumber = new TextBuffer();
        private TextBuffer taxAmount = new TextBuffer();
        private bool taxExempt;

        public Level2Data2()
        {
            // Every new record starts in the same state that Reset leaves behind, with taxExempt
            // false.
            this.Reset();
        }

        public string GetAmexChargeDescriptor()
        {
            return this.amexChargeDescriptor.S();
        }

        public string GetAmexRequesterName()
        {
            return amexRequesterName.S();
        }

        public string GetAmexShippedToZip()
        {
            return amexShippedToZip.S();
        }

        public string GetPurchaseOrderNumber()
        {
            return purchaseOrderNumber.S();
        }

        public string GetTaxAmount()
        {
            return taxAmount.S();
        }

        public bool IsTaxExempt()
        {
            return taxExempt;
        }

        public int SetAmexChargeDescriptor(string value)
        {
            return this.amexChargeDescriptor.g(value);
        }

        public int SetAmexRequesterName(string value)
        {
            return amexRequesterName.g(value);
        }

        public int SetAmexShippedToZip(string value)
        {
            return amexShippedToZip.g(value);
        }

        public int SetPurchaseOrderNumber(string value)
        {
            return purchaseOrderNumber.g(value);
        }

        public int SetTaxAmount(string value)
        {
            return taxAmount.g(value);
        }

        public int SetTaxExempt(bool value)
        {
            taxExempt = value;
            // No buffer is involved here, so the status is always 0.
            return 0;
        }

        /// <summary>
        /// Clears all five buffers and the tax exemption; always returns 0.
        /// </summary>
        public int Reset()
        {
            this.amexChargeDescriptor.q();
            amexRequesterName.q();
            amexShippedToZip.q();
            purchaseOrderNumber.q();
            taxAmount.q();
            taxExempt = false;
            return 0;
        }
    }
}
