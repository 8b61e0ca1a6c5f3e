/*
 * Builds the gateway refund body, which names the earlier transaction by retrieval reference
 * rather than by card.
 */
using System;
using Newtonsoft.Json;
using RENSATIX.CardConnect.Helpers;

namespace RENSATIX.CardConnect.CardPointe
{
    /// <summary>
    /// Refunds an amount of an earlier transaction back to its card.
    /// </summary>
    [CardConnectRequestEndpoint("refund", "Put")]
    public class CardPointeRefundRequest
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("retref")]
        public string RetRef { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        /// <summary>
        /// Merchant and retref are required; the amount is always sent and is converted by
        /// AmountHelper.
        /// </summary>
        public static CardPointeRefundRequest Create(string merchantId, string retref, decimal amount)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(retref))
                throw new ArgumentNullException(nameof(retref));

            return new CardPointeRefundRequest { MerchantId = merchantId, RetRef = retref, Amount = AmountHelper.GetAmountForAPI(amount) };
        }
    }
}
