/*
 * Holds the token, expiry and signature read from a JSON body, alongside the transport fields kept
 * by the shared base.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BaseBoltReadResponse : BaseBoltResponse
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("expiry")]
        public string Expiry { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }
    }
}
