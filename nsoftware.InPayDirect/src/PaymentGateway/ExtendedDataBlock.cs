/*
 * Adds a cardholder name text buffer to the reply block, with a getter and a setter.
 */
namespace PaymentGateway {
    internal class ExtendedDataBlock : BlockBase {
        private TextBuffer cardholderName = new TextBuffer();

        public ExtendedDataBlock() {}

        public override object Clone() {
            ExtendedDataBlock copy = (ExtendedDataBlock)base.Clone();
            // Replaces the field that base.Clone carried over with a TextBuffer.Copy of the
            // cardholder name.
            copy.cardholderName = TextBuffer.Copy(cardholderName);
            return copy;
        }

        /// <summary>The cardholder name of the reply (A96).</summary>
        public string GetCardholderName() {
            return cardholderName.S();
        }

        public int SetCardholderName(string value) {
            return cardholderName.g(value);
        }
    }
}
