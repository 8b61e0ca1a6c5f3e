/*
 * Reply to tip; Tip holds the chosen tip as the string the API returns.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltTipResponse : BaseBoltResponse
    {
        [JsonProperty("tip")]
        public string Tip { get; set; }
    }
}
