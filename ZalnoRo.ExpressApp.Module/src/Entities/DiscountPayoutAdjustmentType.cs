/*
 * Who bears a discount in payouts: both payouts reduced in proportion to the subtotal, the
 * location alone, or the employee alone.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum DiscountPayoutAdjustmentType {
        [XafDisplayName("Reduce both payouts based on subtotal")]
        Subtotal,
        [XafDisplayName("Location absorbs discount amount in payout")]
        Location,
        [XafDisplayName("Employee absorbs discount amount in payout")]
        Employee
    }
}
