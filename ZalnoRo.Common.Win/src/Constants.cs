namespace ZalnoRo.Common.Win
{
    public static class Constants
    {
        /// <summary>
        /// sa passwords the health inspector tries on the server's master database. The shipped
        /// values are not part of this source; empty, so the sa probes fail like a wrong password.
        /// </summary>
        public static readonly string SA_PASSWORD = string.Empty;
        public static readonly string SA_IA_PASSWORD = string.Empty;

        /// <summary>
        /// Licence of the signature pad SDK. The licence is not part of this source, so the pad
        /// cannot be used.
        /// </summary>
        public static readonly string WACOM_SIGNATURE_SDK_KEY = string.Empty;

        /// <summary>
        /// Appended to terminal and gateway errors shown to the user.
        /// </summary>
        public static readonly string CARDCONNECT_SUPPORT_INFO = "If the problem continues, contact CardConnect support with the terminal's serial number (HSN).";

        /// <summary>
        /// Sample magnetic stripe and barcode data for the swipe form's test keys. Fixed literals;
        /// no live card is read from them.
        /// </summary>
        public static readonly string CREDITCARD_MAGSTRIPE_DEMO = @"%B4012000010000^MONROE/MARILYN ^2301123?;4012000010000=2301666123456789?";
        public static readonly string GIFTCARD_MAGSTRIPE_DEMO = @"%B6023456789012345^DEVELOPMENT/RENSATIX^9912023$100$?;6023456789012345=9912023100?";
        public static readonly string GIFTCARD_BARCODE_DEMO = @"6023456789012345";
    }
}
