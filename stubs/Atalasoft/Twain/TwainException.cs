// Stand-in for the Atalasoft DotTwain scanner SDK: the error a TWAIN call reports.
using System;

namespace Atalasoft.Twain
{
    public class TwainException : Exception
    {
        public TwainException(string message) : base(message) { }
    }
}
