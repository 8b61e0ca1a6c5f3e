/*
 * Builds the gateway auth body from a card token rather than a card number, through Create's
 * checks.
 */
using System;
using Newtonsoft.Json;
using RENSATIX.CardConnect.Helpers;

namespace RENSATIX.CardConnect.CardPointe
{
    /// <summary>
    /// Authorizes an amount on a card token; a negative amount credits the card.
    /// </summary>
    [CardConnectRequestEndpoint("auth", "Put")]
    public class CardPointeAuthRequest
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("account")]
        public string Account { get; set; }

        [JsonProperty("expiry")]
        public string Expiry { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("capture")]
        public string Capture { get; set; }

        /// <summary>
        /// The token goes into the account field; expiry is not checked and may be null.
        /// </summary>
        public static CardPointeAuthRequest Create(string merchantId, string token, string expiry, decimal amount, bool capture)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(token))
                throw new ArgumentNullException(nameof(token));

            // Capture is sent as the letter Y or N rather than a JSON boolean, and the amount goes
            // through AmountHelper like every other amount here.
            return new CardPointeAuthRequest { MerchantId = merchantId, Account = token, Expiry = expiry, Amount = AmountHelper.GetAmountForAPI(amount), Capture = capture ? "Y" : "N" };
        }
    }
}
