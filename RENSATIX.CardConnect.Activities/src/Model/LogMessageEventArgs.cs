/*
 * Carries one progress or error line raised through BaseBoltActivity.LogMessage.
 */
using System;

namespace RENSATIX.CardConnect.Activities.Model
{
    public class LogMessageEventArgs : EventArgs
    {
        public string Text { get; }

        public LogMessageEventArgs(string text)
        {
            Text = text;
        }
    }
}
