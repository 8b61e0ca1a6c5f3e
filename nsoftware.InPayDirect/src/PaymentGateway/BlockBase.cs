namespace PaymentGateway {
    /// <summary>
    /// Shared base for reply data blocks: the reply fields plus the debit network id and balance.
    /// </summary>
    internal class BlockBase : ResponseData {
        private TextBuffer networkId = new TextBuffer();
        private TextBuffer balance = new TextBuffer();

        public BlockBase() {}

        public string GetNetworkId() {
            return networkId.S();
        }

        public string GetBalance() {
            return balance.S();
        }
    }
}
