/*
 * Holds one batch summary: a summary type and net amount as text in two TextBuffer fields, and
 * purchase and refund counts as ints, each read and written through a getter and setter pair. The
 * constructor runs Reset, so a new object starts with both counts at zero.
 */
namespace PaymentGateway
{
    using System;

    internal class BatchSummaryData : ICloneable
    {
        private TextBuffer summaryType = new TextBuffer();
        private TextBuffer netAmount = new TextBuffer();
        private int purchaseCount;
        private int refundCount;

        public BatchSummaryData()
        {
            this.Reset();
        }

        public object Clone()
        {
            // MemberwiseClone copies the two TextBuffer references, so a clone shares its summaryType and
            // netAmount buffers with this object, and changes through either show in both. The two
            // counts are copied by value.
            return this.MemberwiseClone();
        }

        public string GetNetAmount()
        {
            return this.netAmount.S();
        }

        /// <summary>
        /// Any int is stored as given, negatives included, and the method always returns 0.
        /// </summary>
        public int SetRefundCount(int count)
        {
            this.refundCount = count;
            return 0;
        }

        public string GetSummaryType()
        {
            return this.summaryType.S();
        }

        public int Reset()
        {
            // Because clones share these buffers, resetting a clone also runs q on the buffers the
            // original holds.
            this.summaryType.q();
            this.netAmount.q();
            this.purchaseCount = 0;
            this.refundCount = 0;
            return 0;
        }

        public int SetSummaryType(string text)
        {
            // The setter passes on whatever g returns.
            return this.summaryType.g(text);
        }

        public int GetPurchaseCount()
        {
            return this.purchaseCount;
        }

        public int SetNetAmount(string text)
        {
            return this.netAmount.g(text);
        }

        public int GetRefundCount()
        {
            return this.refundCount;
        }

        public int SetPurchaseCount(int count)
        {
            // No range check is made here, and the method always returns 0.
            this.purchaseCount = count;
            return 0;
        }
    }
}
