namespace PaymentGateway {
    /// <summary>
    /// Shared base for reply data blocks.
    /// </summary>
    internal class BlockBase : ResponseData {
        public BlockBase() {}
    }
}
