/*
 * Defines an exception type that forwards message and inner exception to Exception and adds a
 * settable IgnoreUI flag.
 */
namespace ZalnoRo.ExpressApp.Module {
    using System;
    using System.Runtime.Serialization;


    [Serializable]
    public class REV23DesktopException : Exception, IREV23DesktopException
    {
        public REV23DesktopException()
        {

        }

        public REV23DesktopException(string message)
            : base(message)
        {

        }

        public REV23DesktopException(string message, Exception inner)
            : base(message, inner)
        {

        }

        /// <summary>
        /// Deserialization constructor paired with the Serializable attribute.
        /// </summary>
        protected REV23DesktopException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }


        /// <summary>
        /// Defaults to false; no constructor sets it, so callers assign it after construction.
        /// </summary>
        public bool IgnoreUI { get; set; }
    }
}
