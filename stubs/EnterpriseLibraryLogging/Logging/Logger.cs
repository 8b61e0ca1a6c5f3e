// Stand-in for Enterprise Library Logging's static Logger facade: hands each message to the
// LogWriter set by SetLogWriter.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static LogWriter writer;

        public static void SetLogWriter(LogWriter logWriter, bool throwIfAlreadySet = true)
        {
            if (throwIfAlreadySet && writer != null)
            {
                throw new InvalidOperationException("The LogWriter is already set.");
            }
            writer = logWriter;
        }

        public static void Write(object message)
        {
            if (writer == null)
            {
                throw new InvalidOperationException("Logger.SetLogWriter has not been called.");
            }
            writer.Write(message);
        }
    }
}
