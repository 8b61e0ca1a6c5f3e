/*
 * Maps the JSON reply of a void call onto typed properties. The amount is read as a decimal, and
 * the single-character status is also exposed as an enum.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.CardPointe
{
    public class CardPointeVoidResponse : BaseCardPointeResponse
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
        
        [JsonProperty("retref")]
        public string RetrievalReference { get; set; }

        [JsonProperty("authcode")]
        public string AuthCode { get; set; }

        [JsonProperty("respcode")]
        public string ResponseCode { get; set; }

        [JsonProperty("respproc")]
        public string ResponseProcessor { get; set; }

        [JsonProperty("respstat")]
        public char ResponseStatus { get; set; }

        [JsonProperty("resptext")]
        public string ResponseText { get; set; }

        /// <summary>
        /// Casts the character's code, so respstat "A" gives enum value 65 and a missing field
        /// gives 0.
        /// </summary>
        [JsonIgnore]
        public AuthorizationResponseStatus AuthorizationResponseStatus => (AuthorizationResponseStatus)ResponseStatus;
    }
}
