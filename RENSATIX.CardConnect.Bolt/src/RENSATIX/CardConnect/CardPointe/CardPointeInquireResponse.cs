/*
 * Gateway reply describing one earlier transaction: its amount, token, cardholder name, signature,
 * batch, capture time and response fields.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.CardPointe
{
    public class CardPointeInquireResponse : BaseCardPointeResponse
    {
        [JsonProperty("merchid")]
        public string MerchId { get; set; }

        [JsonProperty("retref")]
        public string Retref { get; set; }

        /// <summary>
        /// Kept as the string the API sends; nothing here parses it.
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }

        [JsonProperty("batchid")]
        public string BatchId { get; set; }

        /// <summary>
        /// yyyyMMddHHmmss, US Eastern time.
        /// </summary>
        [JsonProperty("capturedate")]
        public string CaptureDate { get; set; }

        [JsonProperty("respcode")]
        public string RespCode { get; set; }

        [JsonProperty("respproc")]
        public string RespProc { get; set; }

        /// <summary>
        /// Raw status character; unlike the auth and refund replies, this type offers no
        /// AuthorizationResponseStatus view.
        /// </summary>
        [JsonProperty("respstat")]
        public char RespStat { get; set; }

        [JsonProperty("resptext")]
        public string RespText { get; set; }
    }
}
