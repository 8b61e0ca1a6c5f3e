/*
 * States a credit card payment can hold; None is the zero value, so an unset field reads as None.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum CreditCardPaymentStatus {
        None,
        Authorized,
        Declined,
        Settled,
        Voided,
        PartiallyRefunded,
        Refunded,
        SettlementError,
        Forced
    }
}
