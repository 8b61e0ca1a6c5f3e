/*
 * Maps the JSON reply of the terminal authorization calls onto string properties. It adds the
 * token, expiry and signature fields and the processor result fields to the transport fields of
 * the shared response base. The single-character response status is exposed a second time as an
 * enum.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BaseBoltAuthResponse : BaseBoltResponse
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("expiry")]
        public string Expiry { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }


        [JsonProperty("batchid")]
        public string BatchID { get; set; }

        [JsonProperty("retref")]
        public string RetRef { get; set; }

        [JsonProperty("avsresp")]
        public string AVSResp { get; set; }

        [JsonProperty("respproc")]
        public string RespProc { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("resptext")]
        public string RespText { get; set; }

        [JsonProperty("authcode")]
        public string AuthCode { get; set; }

        [JsonProperty("respcode")]
        public string RespCode { get; set; }

        [JsonProperty("merchid")]
        public string MerchID { get; set; }

        [JsonProperty("cvvresp")]
        public string CVVResp { get; set; }

        [JsonProperty("respstat")]
        public char ResponseStatus { get; set; }

        /// <summary>
        /// Casts the character's numeric code, so respstat "A" becomes enum value 65 and an absent
        /// respstat gives 0. Only enum members whose values equal the character codes will match.
        /// </summary>
        [JsonIgnore]
        public AuthorizationResponseStatus AuthorizationResponseStatus => (AuthorizationResponseStatus)ResponseStatus;
    }
}
