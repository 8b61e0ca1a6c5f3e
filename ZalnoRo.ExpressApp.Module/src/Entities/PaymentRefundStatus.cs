/*
 * How much of a payment has been refunded: none, part, or all.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PaymentRefundStatus {
        NotRefunded,
        PartiallyRefunded,
        FullyRefunded
    }
}
