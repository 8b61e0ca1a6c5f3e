/*
 * Holds one batch-totals row: a label, a transaction count and a message, each with a getter.
 */
namespace PaymentGateway
{
    internal sealed class NativeBatchTotals : System.ICloneable
    {
        internal int Count = 0;
        internal string Label;
        internal string Message;
        public NativeBatchTotals()
        {
        }
        public NativeBatchTotals(string label, string count, string message)
        {
            // Label is assigned before Count is parsed, so a count such as "abc" or null still
            // leaves Label set, Count at 0 and Message null.
            try
            {
                Label = label;
                Count = System.Int32.Parse(count);
                Message = message;
            }
            catch (System.Exception)
            {
            }
        }
        public object Clone()
        {
            return MemberwiseClone();
        }
        public string GetCardType()
        {
            return Label;
        }
        public int GetTransCount()
        {
            return Count;
        }
        public string GetNetAmount()
        {
            return Message;
        }
    }
}
