/*
 * Carries one log message of any type from a worker to its subscribers.
 */
using System;

namespace ZalnoRo.Services.Core
{
	public class LogMessageEventArgs : EventArgs
	{
		public object Message { get; set; }

		public LogMessageEventArgs( object message )
		{
			Message = message;
		}
	}
}
