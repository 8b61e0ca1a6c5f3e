/*
 * Declares a serializable exception with the standard constructor set: empty, message only,
 * message with inner exception, and a protected constructor that restores an instance from
 * serialization data.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Exceptions;

[Serializable]
public class TrialVersionLimitationException : Exception
{
    public TrialVersionLimitationException() { }
    public TrialVersionLimitationException(string message) : base(message) { }
    public TrialVersionLimitationException(string message, Exception inner) : base(message, inner) { }

    protected TrialVersionLimitationException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}
