/*
 * Carries the server certificate details for one SSL server authentication check. The component
 * fills the internal fields, and a handler reads them and sets Accept to give its decision.
 */
using PaymentGateway;
using System;
using System.Net.Sockets;
namespace nsoftware.InPayDirect
{
	public class TsyshcadjustmentSSLServerAuthenticationEventArgs : EventArgs
	{
		public byte[] CertEncodedB
		{
			get
			{
				return _CertEncodedB;
			}
		}
		public string CertEncoded
		{
			get
			{
				// Decodes the raw certificate bytes with Charset, which stays null unless the
				// component sets it.
				return ByteStringConverter.BytesToString(CertEncodedB, Charset);
			}
		}
		public string CertSubject
		{
			get
			{
				return _CertSubject;
			}
		}
		public string CertIssuer
		{
			get
			{
				return _CertIssuer;
			}
		}
		public string Status
		{
			get
			{
				return _Status;
			}
		}
		public bool Accept
		{
			get
			{
				return _Accept;
			}
			set
			{
				_Accept = value;
			}
		}
		internal string Charset = null;
		internal byte[] _CertEncodedB = null;
		internal string _CertSubject = null;
		internal string _CertIssuer = null;
		internal string _Status = null;
		/// <summary>
		/// Reads as false unless the component or a handler sets it.
		/// </summary>
		internal bool _Accept = false;
	}
}
