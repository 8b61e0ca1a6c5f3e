namespace PaymentGateway
{
    /// <summary>
    /// An EMV certificate authority key: RID, key index, exponent, modulus, checksum, expiry and whether fallback is allowed. Clone uses MemberwiseClone, so it is shallow: any
    /// reference-type field is shared by the original and the copy.
    /// </summary>
    internal class KeyDetailsCore :
    System.ICloneable
    {
        private bool fallbackAllowed;
        public object Clone()
        {
            return MemberwiseClone();
        }
        private TextBuffer checksum = new TextBuffer();
        private TextBuffer expirationDate = new TextBuffer();
        private TextBuffer exponent = new TextBuffer();
        private TextBuffer keyIndex = new TextBuffer();
        private TextBuffer modulus = new TextBuffer();
        private TextBuffer rid = new TextBuffer();
        /// <summary>
        /// Running Reset here means a new instance starts empty, without fallback.
        /// </summary>
        public KeyDetailsCore()
        {
            Reset();
        }
        /// <summary>
        /// Returns every field to its starting state. fallbackAllowed goes back to false.
        /// </summary>
        public void Reset()
        {
            checksum.q();
            expirationDate.q();
            keyIndex.q();
            modulus.q();
            exponent.q();
            rid.q();
            fallbackAllowed = false;
        }
        public string GetChecksum()
        {
            return checksum.S();
        }
        public void SetChecksum(string value)
        {
            checksum.g(value);
        }
        public string GetExpirationDate()
        {
            return expirationDate.S();
        }
        public void SetExpirationDate(string value)
        {
            expirationDate.g(value);
        }
        public string GetRid()
        {
            return rid.S();
        }
        public void SetRid(string value)
        {
            rid.g(value);
        }
        public string GetKeyIndex()
        {
            return keyIndex.S();
        }
        public void SetKeyIndex(string value)
        {
            keyIndex.g(value);
        }
        public bool IsFallbackAllowed()
        {
            return fallbackAllowed;
        }
        public void SetFallbackAllowed(bool value)
        {
            fallbackAllowed = value;
        }
        public string GetExponent()
        {
            return exponent.S();
        }
        public void SetExponent(string value)
        {
            exponent.g(value);
        }
        public string GetModulus()
        {
            return modulus.S();
        }
        public void SetModulus(string value)
        {
            modulus.g(value);
        }
    }
}
