/*
 * Holds read-only string values as static fields for the Windows module: an internal product
 * identifier and three magnetic-stripe strings, one each for identification, credit and gift
 * cards.
 */
namespace ZalnoRo.ExpressApp.Module.Win {
    public static class Constants {
        internal static readonly string PRODUCT_ID = "00000000-0000-0000-0000-000000000000";
        public static readonly string IDENTIFICATION_MAGSTRIPE_DEMO = @"%CALOS ANGELES^MONROE$MARILYN^FIFTH HELENA DRIVE^?;63601435223569=620619269901?+!!90049      C 01            F505117BLOBRN?";
        public static readonly string CREDITCARD_MAGSTRIPE_DEMO = @"%B4012000010000^MONROE/MARILYN ^2301123?;4012000010000=2301666123456789?";
        public static readonly string GIFTCARD_MAGSTRIPE_DEMO = @"%B6023456789012345^DEVELOPMENT/RENSATIX^9912023$100$?;6023456789012345=9912023100?";
    }
}
