/*
 * Result of a ping call; Connected is false when the body omits the field.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltPingResponse : BaseBoltResponse
    {
        [JsonProperty("connected")]
        public bool Connected { get; set; }
    }
}
