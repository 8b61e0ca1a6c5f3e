/*
 * Whether a canceled deposit is kept or forfeited; the icons reuse the Active and Canceled images
 * of DepositCreditStatus.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.HelperEntities {
    public enum DepositCancelerAction {
        [ImageName("State_DepositCreditStatus_Active")]
        Keep,
        [ImageName("State_DepositCreditStatus_Canceled")]
        Forfeit
    }
}
