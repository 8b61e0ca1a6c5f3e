using System.Globalization;

namespace RENSATIX.CardConnect.Helpers
{
    /// <summary>
    /// The web APIs carry amounts as strings with a dot for decimals, e.g. "10.50".
    /// </summary>
    public static class AmountHelper
    {
        /// <summary>
        /// A null or empty amount is zero.
        /// </summary>
        public static decimal GetAmountFromAPI(string amount)
        {
            return string.IsNullOrEmpty(amount) ? 0m : decimal.Parse(amount, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static string GetAmountForAPI(decimal amount)
        {
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
