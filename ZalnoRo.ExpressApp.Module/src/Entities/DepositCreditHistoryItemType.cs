/*
 * Kinds of entries recorded in a deposit or credit balance history.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DepositCreditHistoryItemType {
    StartingBalance,
    FundsAdded,
    FundsRemoved,
    FundsForfeit,
    Tip,
    FundsRefunded
}
