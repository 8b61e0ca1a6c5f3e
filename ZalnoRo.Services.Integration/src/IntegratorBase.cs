/*
 * Base class for integrators that publishes log text through the LogMessage event. DoLogMessage
 * wraps any object in LogMessageEventArgs and does nothing when no handler is attached.
 */
using System;
using ZalnoRo.Services.Core;

namespace ZalnoRo.Services.Integration {
    public abstract class IntegratorBase {
        public IntegratorBase() { }
        public event EventHandler<LogMessageEventArgs> LogMessage;
        protected virtual void OnLogMessage(LogMessageEventArgs e) {
            if (LogMessage != null)
                LogMessage(this, e);
        }
        public void DoLogMessage(object message) {
            OnLogMessage(new LogMessageEventArgs(message));
        }
    }
}
