/*
 * Signals that the signature pad could not be connected; the form throws it from Load and from
 * Sign Again, and its four constructors follow the usual exception pattern, including
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ZalnoRo.Common.Win.Signature
{
    [Serializable]
    public class SignaturePadConnectionException : Exception
    {
        public SignaturePadConnectionException()
        {
        }
        public SignaturePadConnectionException(string message) : base(message)
        {
        }
        public SignaturePadConnectionException(string message, Exception inner) : base(message, inner)
        {
        }
        protected SignaturePadConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
