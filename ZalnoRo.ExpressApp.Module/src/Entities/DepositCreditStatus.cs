/*
 * States of a deposit or credit, each shown with an ImageName icon.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DepositCreditStatus {
    [ImageName("State_DepositCreditStatus_Active")]
    Active,
    [ImageName("State_DepositCreditStatus_Canceled")]
    Canceled,
    /// <summary>
    /// Shares its image with Refunded, so the icon alone does not tell the two apart.
    /// </summary>
    [ImageName("State_DepositCreditStatus_Refunded")]
    PartiallyRefunded,
    [ImageName("State_DepositCreditStatus_Refunded")]
    Refunded
}
