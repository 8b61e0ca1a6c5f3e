/*
 * Authorization result from authCard, adding the name field to the shared authorization fields.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltAuthCardResponse : BaseBoltAuthResponse
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
