/*
 * Kinds of entries recorded in a gift card's balance history.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum GiftCardHistoryItemType {
    StartingBalance,
    FundsAdded,
    FundsRemoved
}
