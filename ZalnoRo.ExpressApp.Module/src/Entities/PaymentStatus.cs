/*
 * Payment progress states, each with its own ImageName icon.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum PaymentStatus {
    [ImageName("State_PaymentStatus_NotPaid")]
    NotPaid,
    [ImageName("State_PaymentStatus_PartiallyPaid")]
    PartiallyPaid,
    [ImageName("State_PaymentStatus_FullyPaid")]
    FullyPaid,
    /// <summary>
    /// Values run in declaration order from NotPaid at 0 to FullyRefunded at 5, with RefundPending
    /// at 3.
    /// </summary>
    [ImageName("State_PaymentStatus_RefundPending")]
    RefundPending,
    [ImageName("State_PaymentStatus_PartiallyRefunded")]
    PartiallyRefunded,
    [ImageName("State_PaymentStatus_FullyRefunded")]
    FullyRefunded
}
