/*
 * Whether a return or refund history entry records a quantity or an amount.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ReturnRefundHistoryItemType {
    Quantity,
    Amount
}
