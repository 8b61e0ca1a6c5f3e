/*
 * Error body of a failed call; BoltClient compares ErrorCode against CommandCanceled to pick which
 * event to raise.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltError
    {
        [JsonProperty("errorCode")]
        public BoltErrorCode ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}
