namespace PaymentGateway
{
    /// <summary>
    /// One batch entry built from the strings of a gateway response.
    /// </summary>
    internal sealed class NativeBatchDetails : System.ICloneable
    {
        internal int Status = 0;
        internal string Key;
        internal string Value;
        internal string Detail;
        internal string Extra;
        public NativeBatchDetails()
        {
        }
        public NativeBatchDetails(string status, string key, string value, string detail, string extra)
        {
            // Status is parsed first. If it is null, not an integer, or outside the Int32 range,
            // the exception is swallowed. The object then keeps Status 0, and Key, Value, Detail
            // and Extra all stay null.
            try
            {
                Status = System.Int32.Parse(status);
                Key = key;
                Value = value;
                Detail = detail;
                Extra = extra;
            }
            catch (System.Exception)
            {
            }
        }
        public object Clone()
        {
            return MemberwiseClone();
        }
        public int GetStatus()
        {
            return Status;
        }
        public string GetKey()
        {
            return Key;
        }
        public string GetValue()
        {
            return Value;
        }
        public string GetDetail()
        {
            return Detail;
        }
        public string GetExtra()
        {
            return Extra;
        }
    }
}
