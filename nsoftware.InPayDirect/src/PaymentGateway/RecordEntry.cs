/*
 * Declares a sealed EngineException subtype whose constructor passes its code and message
 * unchanged to the base.
 */
namespace PaymentGateway {
    internal sealed class RecordEntry : EngineException {
        public RecordEntry(int code, string message)
            : base(code, message) {
        }
    }
}
