/*
 * Kinds of stored customer balance, each shown with an ImageName icon.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DepositCreditType {
    [ImageName("State_DepositCreditType_Deposit")]
    Deposit,
    /// <summary>
    /// Only Credit overrides its caption; the other values show their own names.
    /// </summary>
    [XafDisplayName("In-Store Credit")]
    [ImageName("State_DepositCreditType_Credit")]
    Credit,
    [ImageName("State_DepositCreditType_Reward")]
    Reward
}
