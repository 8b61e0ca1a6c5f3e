/*
 * Values for how card data was entered: keyed by hand, swiped from either track, or read from the
 * EMV chip.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum CreditCardEntryType {
        Manual,
        SwipedTrack1,
        SwipedTrack2,
        EMV
    }
}
