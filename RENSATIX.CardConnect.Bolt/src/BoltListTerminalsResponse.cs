/*
 * Result of listTerminals; Terminals is null when the body has no terminals field.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltListTerminalsResponse : BaseBoltResponse
    {
        [JsonProperty("terminals")]
        public string[] Terminals { get; set; }
    }
}
