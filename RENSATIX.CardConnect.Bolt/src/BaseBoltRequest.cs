/*
 * Carries the session key, which BoltClient sends as a header instead of in the JSON body.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BaseBoltRequest
    {
        [JsonIgnore]
        public string SessionKey { get; set; }
    }
}
