/*
 * Service progress states; values follow declaration order, from NotStarted at 0 to Refunded at 8.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ServiceStatus {
    NotStarted,
    InProgress,
    WaitingForSomeoneElse,
    Deferred,
    WaitingForPayment,
    Paid,
    Completed,
    PartiallyRefunded,
    Refunded
}
