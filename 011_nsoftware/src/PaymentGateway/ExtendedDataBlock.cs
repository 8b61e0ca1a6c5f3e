namespace PaymentGateway {
    /// <summary>
    /// Holds extended reply fields that PrepareRequest copies in.
    /// </summary>
    internal class ExtendedDataBlock : BlockBase {
        public ExtendedDataBlock() {}
    }
}
