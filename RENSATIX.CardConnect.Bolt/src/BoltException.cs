/*
 * Wraps failures from BoltClient, which passes the original exception as the inner exception and
 * reuses its message.
 */
using System;
using System.Runtime.Serialization;

namespace RENSATIX.CardConnect.Bolt
{
    [Serializable]
    public class BoltException : Exception
    {
        #region Constructors
        public BoltException()
        {
        }

        public BoltException(string message)
            : base(message)
        {
        }

        public BoltException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Supports the serialization marked by [Serializable] by restoring the base Exception
        /// state.
        /// </summary>
        protected BoltException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
