/*
 * Carries the parsed BoltError that BoltClient passes to its Error event for non-cancel failures.
 */
using System;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltClientErrorEventArgs : EventArgs
    {
        public BoltError Error { get; set; }

        public BoltClientErrorEventArgs(BoltError error)
        {
            Error = error;
        }
    }
}
