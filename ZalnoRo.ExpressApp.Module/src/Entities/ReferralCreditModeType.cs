/*
 * How referral credit is granted: not at all, per customer, or per service.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum ReferralCreditModeType {
        None,
        PerCustomer,
        PerService
    }
}
