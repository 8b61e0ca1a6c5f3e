/*
 * Base outcome of a terminal activity: completed and canceled flags, the terminal status, and
 * optional error details.
 */
using RENSATIX.CardConnect.Bolt;

namespace RENSATIX.CardConnect.Activities
{
    public class BaseBoltActivityResult
    {
        public bool Canceled { get; set; }
        public bool Completed { get; set; }

        public BoltStatusCode StatusCode { get; set; }
        public BoltErrorCode? ErrorCode { get; set; }
        public string ErrorMessage{ get; set; }

    }
}
