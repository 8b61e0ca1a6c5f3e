namespace ZalnoRo.ExpressApp.Module {
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Thrown when an operation is not allowed on an object in its current state, such as deleting
    /// a built-in record or adding a location beyond the licence.
    /// </summary>
    [Serializable]
    public class REV23DesktopInvalidOperationException : REV23DesktopException
    {
        public REV23DesktopInvalidOperationException(string message)
            : base(message)
        {

        }

        protected REV23DesktopInvalidOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
