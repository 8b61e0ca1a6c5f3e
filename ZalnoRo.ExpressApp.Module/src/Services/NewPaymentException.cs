/*
 * Defines a serializable exception with the usual three public constructors and a protected
 * constructor used to restore it from serialized state.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Services;

[Serializable]
public class NewPaymentException : Exception
{
    public NewPaymentException() { }
    public NewPaymentException(string message) : base(message) { }
    public NewPaymentException(string message, Exception inner) : base(message, inner) { }

    protected NewPaymentException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}
