namespace RENSATIX.CardConnect.Helpers
{
    /// <summary>
    /// What a card token tells of its card: a token starts with 9, followed by the card's first two
    /// digits, and ends with the card's last four.
    /// </summary>
    public class TokenizedCardInfo
    {
        public string FirstTwo { get; private set; }
        public string LastFour { get; private set; }

        /// <summary>
        /// Returns null for anything that is not a card token.
        /// </summary>
        public static TokenizedCardInfo ParseToken(string token)
        {
            if (string.IsNullOrEmpty(token) || token.Length < 7 || token[0] != '9')
                return null;

            return new TokenizedCardInfo
            {
                FirstTwo = token.Substring(1, 2),
                LastFour = token.Substring(token.Length - 4)
            };
        }
    }
}
