/*
 * Declares a serializable exception type that carries only a message and an optional inner
 * exception; the protected constructor lets the runtime rebuild an instance from serialized data.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Exceptions;

[Serializable]
public class CreditCardLicensingException : Exception
{
    public CreditCardLicensingException() { }
    public CreditCardLicensingException(string message) : base(message) { }
    public CreditCardLicensingException(string message, Exception inner) : base(message, inner) { }

    protected CreditCardLicensingException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}
