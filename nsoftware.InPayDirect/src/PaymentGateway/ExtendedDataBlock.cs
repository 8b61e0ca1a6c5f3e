namespace PaymentGateway {
    /// <summary>
    /// Holds extended reply fields that PrepareRequest copies in.
    /// </summary>
    internal class ExtendedDataBlock : BlockBase {
        private TextBuffer cardholderName = new TextBuffer();

        public ExtendedDataBlock() {}

        /// <summary>The cardholder name of the reply (A96).</summary>
        public string GetCardholderName() {
            return cardholderName.S();
        }

        public int SetCardholderName(string value) {
            return cardholderName.g(value);
        }
    }
}
