/*
 * Defines a serializable exception type with no extra state; catch handlers can tell it apart from
 * other exceptions, and each constructor forwards to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace RENSATIX.Identification.AAMVA
{
    [Serializable]
    public class AAMVAReadException : Exception
    {
        public AAMVAReadException()
        {
        }

        public AAMVAReadException(string message)
            : base(message)
        {
        }

        public AAMVAReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when deserializing; the base class restores the stored message and inner exception.
        /// </summary>
        protected AAMVAReadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
