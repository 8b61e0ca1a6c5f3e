using System;

namespace RENSATIX.CardConnect.Activities.Model
{
    /// <summary>
    /// Set Force to take the terminal over from the session that holds it.
    /// </summary>
    public class TerminalInUseErrorEventArgs : EventArgs
    {
        public bool Force { get; set; }
    }
}
