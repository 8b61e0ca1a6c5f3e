namespace PaymentGateway
{
    /// <summary>
    /// One batch entry built from the strings of a gateway response.
    /// </summary>
    internal sealed class NativeBatchDetails : System.ICloneable
    {
        internal int SequenceNumber = 0;
        internal string CardType;
        internal string TransType;
        internal string ApprovalCode;
        internal string TransAmount;
        public NativeBatchDetails()
        {
        }
        public NativeBatchDetails(string status, string key, string value, string detail, string extra)
        {
            // SequenceNumber is parsed first. If it is null, not an integer, or outside the Int32 range,
            // the exception is swallowed. The object then keeps SequenceNumber 0, and CardType, TransType, ApprovalCode
            // and TransAmount all stay null.
            try
            {
                SequenceNumber = System.Int32.Parse(status);
                CardType = key;
                TransType = value;
                ApprovalCode = detail;
                TransAmount = extra;
            }
            catch (System.Exception)
            {
            }
        }
        public object Clone()
        {
            return MemberwiseClone();
        }
        public int GetSequenceNumber()
        {
            return SequenceNumber;
        }
        public string GetCardType()
        {
            return CardType;
        }
        public string GetTransType()
        {
            return TransType;
        }
        public string GetApprovalCode()
        {
            return ApprovalCode;
        }
        public string GetTransAmount()
        {
            return TransAmount;
        }
    }
}
