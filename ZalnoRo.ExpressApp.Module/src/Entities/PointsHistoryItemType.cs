/*
 * Whether a points history entry records points earned or points redeemed.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum PointsHistoryItemType {
    Earned,
    Redeemed
}
