/*
 * Exception type for gateway failures, with the standard set of constructors.
 */
using System;
using System.Runtime.Serialization;

namespace RENSATIX.CardConnect.CardPointe
{
    [Serializable]
    public class CardPointeException : Exception
    {
        #region Constructors
        public CardPointeException()
        {
        }

        public CardPointeException(string message)
            : base(message)
        {
        }

        public CardPointeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; with Serializable this lets it pass through
        /// serialization.
        /// </summary>
        protected CardPointeException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
