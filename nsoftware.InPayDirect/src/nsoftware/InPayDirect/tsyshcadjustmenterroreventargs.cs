/*
 * Carries the error code and description for one error event, both read-only to handlers. The
 * component sets them through the internal fields, and the code stays 0 and the description null
 * until it does.
 */
using PaymentGateway;
using System;
using System.ComponentModel;
using System.Net.Sockets;
namespace nsoftware.InPayDirect
{
	public class TsyshcadjustmentErrorEventArgs : EventArgs
	{
		public int ErrorCode
		{
			get
			{
				return _ErrorCode;
			}
		}
		public string Description
		{
			get
			{
				return _Description;
			}
		}
		internal string Charset = null;
		internal int _ErrorCode = 0;
		internal string _Description = null;
	}
}
