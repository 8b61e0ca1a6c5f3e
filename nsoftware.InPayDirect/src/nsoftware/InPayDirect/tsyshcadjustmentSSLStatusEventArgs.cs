/*
 * Carries one SSL status message, which the component sets through the internal field.
 */
using PaymentGateway;
using System;
using System.Net.Sockets;
namespace nsoftware.InPayDirect
{
	public class TsyshcadjustmentSSLStatusEventArgs : EventArgs
	{
		public string Message
		{
			get
			{
				return _Message;
			}
		}
		internal string Charset = null;
		internal string _Message = null;
	}
}
