/*
 * Reply to readCard: the common read fields plus the cardholder name.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltReadCardResponse : BaseBoltReadResponse
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
