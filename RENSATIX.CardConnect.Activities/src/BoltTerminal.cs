namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// A terminal of a merchant, known by its hardware serial number (HSN), and how it reads cards.
    /// </summary>
    public class BoltTerminal
    {
        public string MerchantId { get; }
        public string HSN { get; }
        public bool Beep { get; }
        /// <summary>
        /// The text the terminal shows when it is idle.
        /// </summary>
        public string DisplayText { get; }
        public ReadCardMethod ReadCardMethod { get; }

        /// <summary>
        /// A PIN pad (its serial number carries PP): a small display and no signature capture.
        /// Null when the HSN is unknown.
        /// </summary>
        public bool? IsPP => HSN?.Contains("PP");

        /// <summary>
        /// A Clover device (its serial number starts with C), which can print receipts.
        /// </summary>
        public bool? IsClover => HSN?.StartsWith("C");

        public BoltTerminal(string merchantId, string hsn, bool beep, string displayText, ReadCardMethod readCardMethod = ReadCardMethod.EmvSwipe)
        {
            MerchantId = merchantId;
            HSN = hsn;
            Beep = beep;
            DisplayText = displayText;
            ReadCardMethod = readCardMethod;
        }
    }
}
