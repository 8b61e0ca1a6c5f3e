/*
 * Reply to readConfirmation; Confirm reads Confirmed only together with Success.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltReadConfirmationResponse : BaseBoltResponse
    {
        [JsonProperty("confirmed")]
        public bool Confirmed { get; set; }
    }
}
