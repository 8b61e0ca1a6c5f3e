/*
 * Defines a serializable exception type that adds no members of its own, so callers can catch it
 * separately from other exceptions; each constructor passes its arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace RENSATIX.Identification.AAMVA
{
    [Serializable]
    public class AAMVAFormatException : Exception
    {
        public AAMVAFormatException()
        {
        }

        public AAMVAFormatException(string message)
            : base(message)
        {
        }

        public AAMVAFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization-time constructor that rebuilds the message and inner exception from stored
        /// data.
        /// </summary>
        protected AAMVAFormatException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
