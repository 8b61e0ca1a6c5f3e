/*
 * Runs the shortest full session: a failed connect returns its status and error as the result,
 * otherwise the text is sent, the session closed and Completed reported.
 */
using System.Threading.Tasks;

namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// Shows a text on the terminal: connect, display, disconnect.
    /// </summary>
    public class DisplayActivity : BaseBoltActivity
    {
        readonly string text;

        public DisplayActivity(BoltTerminal terminal, string text) : base(terminal)
        {
            this.text = text;
        }

        public override async Task<BaseBoltActivityResult> Execute()
        {
            var connect = await Connect();

            // Display and Disconnect are skipped here, since SessionKey is null and no session
            // exists to close.
            if (connect.Connected == false)
            {
                return new BaseBoltActivityResult
                {
                    ErrorCode = connect.ErrorCode,
                    ErrorMessage = connect.ErrorMessage,
                    StatusCode = connect.StatusCode
                };
            }

            await Display(text);
            await Disconnect();

            // Completed is reported without checking the display reply.
            return new BaseBoltActivityResult { Completed = true };
        }
    }
}
