/*
 * Builds the gateway void body for an earlier transaction named by merchant and retrieval
 * reference.
 */
using System;
using Newtonsoft.Json;
using RENSATIX.CardConnect.Helpers;

namespace RENSATIX.CardConnect.CardPointe
{
    /// <summary>
    /// Voids an earlier transaction that has not been settled.
    /// </summary>
    [CardConnectRequestEndpoint("void", "Put")]
    public class CardPointeVoidRequest
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("retref")]
        public string RetRef { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        /// <summary>
        /// Has the refund request's fields and checks; only the endpoint attribute differs.
        /// </summary>
        public static CardPointeVoidRequest Create(string merchantId, string retref, decimal amount)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(retref))
                throw new ArgumentNullException(nameof(retref));

            return new CardPointeVoidRequest { MerchantId = merchantId, RetRef = retref, Amount = AmountHelper.GetAmountForAPI(amount) };
        }
    }
}
