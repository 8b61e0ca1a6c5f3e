/*
 * Who gift card points apply to: nobody, the purchaser, or the redeemer.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum GiftCardPointApplicationType {
        None,
        Purchaser,
        Redeemer
    }
}
