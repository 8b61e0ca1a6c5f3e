/*
 * Holds three text values, reference, secondary and total, on top of the ResponseData fields, with
 * a get and set pair for each. The constructor runs Reset so all three buffers start cleared, and
 * Clone builds on base.Clone. Reset is declared with new rather than override, so a call made
 * through a ResponseData reference runs only the base Reset and leaves these three buffers as they
 * were.
 */
namespace PaymentGateway
{
    internal class AccountSummary : ResponseData
    {
        public AccountSummary()
        {
            this.Reset();
        }

        public override object Clone()
        {
            AccountSummary copy = (AccountSummary)base.Clone();
            // The base copy is cast back, then its three buffer fields are set from
            // TextBuffer.Copy of this object's buffers.
            copy.reference = TextBuffer.Copy(reference);
            copy.secondary = TextBuffer.Copy(secondary);
            copy.total = TextBuffer.Copy(total);
            return copy;
        }

        public string ReferenceField()
        {
            return this.reference.S();
        }

        public string SecondaryField()
        {
            return this.secondary.S();
        }

        public string TotalField()
        {
            return this.total.S();
        }

        public int SetReferenceField(string value)
        {
            return this.reference.g(value);
        }

        public int SetSecondaryField(string value)
        {
            return this.secondary.g(value);
        }

        public int SetTotalField(string value)
        {
            return this.total.g(value);
        }

        /// <summary>
        /// Clears this class's own buffers, then resets the base fields and returns the base Reset's
        /// result.
        /// </summary>
        public new int Reset()
        {
            this.reference.q();
            this.secondary.q();
            this.total.q();
            return base.Reset();
        }

        private TextBuffer reference = new TextBuffer();

        private TextBuffer secondary = new TextBuffer();

        private TextBuffer total = new TextBuffer();
    }
}
