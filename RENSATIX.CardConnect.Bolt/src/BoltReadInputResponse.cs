/*
 * Reply to readInput; PromptAmount parses Input with AmountHelper.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltReadInputResponse : BaseBoltResponse
    {
        [JsonProperty("input")]
        public string Input { get; set; }
    }
}
