/*
 * Outcome of BaseBoltActivity.Connect; StatusCode is set either way, and ErrorCode is null when
 * the reply had no error body.
 */
using RENSATIX.CardConnect.Bolt;

namespace RENSATIX.CardConnect.Activities.Model
{
    public class ConnectResult
    {
        public bool Connected { get; set; }
        public BoltStatusCode StatusCode { get; set; }
        public BoltErrorCode? ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
