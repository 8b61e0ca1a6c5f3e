/*
 * Names one earlier gateway transaction by merchant and retrieval reference so it can be looked
 * up.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.CardPointe
{
    /// <summary>
    /// A GET whose path template uses the same names as the two JsonProperty fields, merchid and
    /// retref.
    /// </summary>
    [CardConnectRequestEndpoint("inquire/{retref}/{merchid}", "Get")]
    public class CardPointeInquireRequest
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("retref")]
        public string RetRef { get; set; }

        /// <summary>
        /// Both values are required; an empty string throws like null.
        /// </summary>
        public static CardPointeInquireRequest Create(string merchantId, string retref)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(retref))
                throw new ArgumentNullException(nameof(retref));

            return new CardPointeInquireRequest { MerchantId = merchantId, RetRef = retref };
        }
    }
}
