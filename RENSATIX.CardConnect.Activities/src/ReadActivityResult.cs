namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// The card read, as a token; nothing is authorized.
    /// </summary>
    public class ReadActivityResult : BaseBoltActivityResult
    {
        public string Token { get; set; }
        public string Expiry { get; set; }
        /// <summary>
        /// Null for cards keyed in by hand.
        /// </summary>
        public string Name { get; set; }
        public string Signature { get; set; }
    }
}
