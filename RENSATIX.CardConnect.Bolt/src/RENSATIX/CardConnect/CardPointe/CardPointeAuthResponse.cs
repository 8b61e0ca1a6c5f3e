/*
 * Gateway reply to an auth, carrying the retrieval reference that inquire, refund and void
 * requests take, and the card token.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.CardPointe
{
    public class CardPointeAuthResponse : BaseCardPointeResponse
    {
        [JsonProperty("merchid")]
        public string MerchantId { get; set; }

        [JsonProperty("retref")]
        public string RetRef { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("authcode")]
        public string AuthCode { get; set; }

        [JsonProperty("batchid")]
        public string BatchId { get; set; }

        [JsonProperty("respcode")]
        public string ResponseCode { get; set; }

        [JsonProperty("respproc")]
        public string ResponseProcessor { get; set; }

        /// <summary>
        /// A single status character, kept raw for the enum view below.
        /// </summary>
        [JsonProperty("respstat")]
        public char RespStat { get; set; }

        [JsonProperty("resptext")]
        public string ResponseText { get; set; }

        /// <summary>
        /// The cast uses the character's numeric code, so a status is named only when an
        /// AuthorizationResponseStatus member has that code as its value; an unset RespStat gives
        /// 0.
        /// </summary>
        [JsonIgnore]
        public AuthorizationResponseStatus AuthorizationResponseStatus => (AuthorizationResponseStatus)RespStat;
    }
}
