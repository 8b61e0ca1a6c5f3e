namespace RENSATIX.CardConnect.Activities
{
    public class ReadActivityOptions
    {
        public bool IncludeSignature { get; set; } = true;
        public bool IncludeAmountDisplay { get; set; }
        public bool IncludePIN { get; set; }
        /// <summary>
        /// For cards keyed in by hand: ask for the expiration date too.
        /// </summary>
        public bool IncludeExpirationDate { get; set; } = true;
    }
}
