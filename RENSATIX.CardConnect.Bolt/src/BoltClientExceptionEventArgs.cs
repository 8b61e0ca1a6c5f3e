/*
 * Carries the exception that BoltClient reports through its Exception event before rethrowing.
 */
using System;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltClientExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }
}
