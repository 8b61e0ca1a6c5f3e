using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using PaymentGateway;


namespace nsoftware.InPayDirect
{
	internal sealed class PtechcanadiandebitExtraValues : LicenseProvider
	{
		/// <summary>
		/// Returns null when no licence context is given. At run time a saved key wins and is
		/// returned at once; otherwise a fresh LicenseData with no key is returned.
		/// </summary>
		public override global::System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			int num = 0;
			LicenseData licenseData = null;
			bool flag = context != null;
			global::System.ComponentModel.License result;
			if (flag)
			{
				flag = (context.UsageMode == LicenseUsageMode.Runtime);
				if (flag)
				{
					string savedLicenseKey = null;
					try
					{
						// Security and URI-format failures while reading the saved key are
						// swallowed, so a host that blocks the lookup falls through to the no-key
						// path instead of throwing.
						savedLicenseKey = context.GetSavedLicenseKey(type, null);
					}
					catch (global::System.Security.SecurityException)
					{
					}
					catch (UriFormatException)
					{
					}
					flag = (savedLicenseKey != null);
					if (flag)
					{
						// The key is stored with a trailing NUL byte, encoded with the system
						// default code page, so the bytes depend on the machine's ANSI setting.
						licenseData = new LicenseData(global::System.Text.Encoding.Default.GetBytes(savedLicenseKey + "\0"));
						// The cast assumes the instance being licensed is a Ptechcanadiandebit;
						// any other type throws here.
						Ptechcanadiandebit ptechcanadiandebit = (Ptechcanadiandebit)instance;
						ptechcanadiandebit.RuntimeLicense = savedLicenseKey;
					}
					flag = (licenseData != null);
					if (flag)
					{
						result = licenseData;
						return result;
					}
				}
				// Reached at design time, or at run time when no saved key was found.
				flag = (licenseData == null);
				if (flag)
				{
					string text = null;
					try
					{
						// Any failure to obtain a key is ignored; a null result only skips saving
						// it.
						text = LicenseHelper.GetRuntimeKey(48, type, ref num);
					}
					catch (global::System.Exception)
					{
					}
					flag = (text != null);
					if (flag)
					{
						// Saving the key into the context lets it be embedded for later run-time
						// lookup.
						context.SetSavedLicenseKey(type, text);
					}
				}
				// Returned even when no key was found, so licence checking never fails here.
				result = new LicenseData(null);
				return result;
			}
			result = null;
			return result;
		}
	}

	/// <summary>
	/// 	Provides an UI type editor for the About property.
	/// </summary>
	[ComVisible(false)]
	public class AboutPtechcanadiandebitTypeEditor : TypeEditorBase
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return I(48, context, provider, value);
		}
	}

    /// <summary>
    ///   The event args class for the Ptechcharge.DataPacketIn event.
    /// </summary>
    public class PtechchargeDataPacketInEventArgs : EventArgs
	{
		#region Properties

		internal byte[] _DataPacketB = null;
		public byte[] DataPacketB
		{
			get
			{
				return _DataPacketB;
			}
		}

		/// <summary>
		///   The incoming data packet as a string.
		/// </summary>
		public string DataPacket
		{
			get
			{
				// Decoded on every read from the raw bytes using Charset; the bytes stay the
				// authoritative value.
				return ByteStringConverter.BytesToString(DataPacketB, Charset);
			}
		}

		internal string Charset = null;
		#endregion
    }

    /// <summary>
    ///   The event args class for the Ptechcharge.DataPacketOut event.
    /// </summary>
    public class PtechchargeDataPacketOutEventArgs : EventArgs
	{
		#region Properties

		internal byte[] _DataPacketB = null;
		public byte[] DataPacketB
		{
			get
			{
				return _DataPacketB;
			}
		}

		/// <summary>
		///   The outgoing data packet as a string.
		/// </summary>
		public string DataPacket
		{
			get
			{
				return ByteStringConverter.BytesToString(DataPacketB, Charset);
			}
		}

		internal string Charset = null;
		#endregion
    }

    /// <summary>
    ///   The event args class for the Ptechcharge.Error event.
    /// </summary>
    public class PtechchargeErrorEventArgs : EventArgs
	{
		#region Properties

		internal int _ErrorCode = 0;
		/// <summary>
		///   A code reporting the type of error.
		/// </summary>
		public int ErrorCode
		{
			get
			{
				return _ErrorCode;
			}
		}

		internal string _Description = null;
		/// <summary>
		///   A description of the error.
		/// </summary>
		public string Description
		{
			get
			{
				return _Description;
			}
		}

		internal string Charset = null;
		#endregion
    }

    /// <summary>
    ///   The event args class for the Ptechcharge.SSLServerAuthentication event.
    /// </summary>
    public class PtechchargeSSLServerAuthenticationEventArgs : EventArgs
	{
		#region Properties

		internal byte[] _CertEncodedB = null;
		public byte[] CertEncodedB
		{
			get
			{
				return _CertEncodedB;
			}
		}

		/// <summary>
		///   The encoded certificate as a string.
		/// </summary>
		public string CertEncoded
		{
			get
			{
				return ByteStringConverter.BytesToString(CertEncodedB, Charset);
			}
		}

		internal string _CertSubject = null;
		/// <summary>
		///   The subject of the certificate.
		/// </summary>
		public string CertSubject
		{
			get
			{
				return _CertSubject;
			}
		}

		internal string _CertIssuer = null;
		/// <summary>
		///   The issuer of the certificate.
		/// </summary>
		public string CertIssuer
		{
			get
			{
				return _CertIssuer;
			}
		}

		internal string _Status = null;
		/// <summary>
		///   The status of the certificate.
		/// </summary>
		public string Status
		{
			get
			{
				return _Status;
			}
		}

		/// <summary>
		/// The only settable member; handlers set it to accept a certificate that would otherwise
		/// be rejected.
		/// </summary>
		internal bool _Accept = false;
		/// <summary>
		///   Whether the certificate is accepted; false by default.
		/// </summary>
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
		#endregion
    }

    /// <summary>
    ///   The event args class for the Ptechcharge.SSLStatus event.
    /// </summary>
    public class PtechchargeSSLStatusEventArgs : EventArgs
	{
		#region Properties

		internal string _Message = null;
		/// <summary>
		///   The status message.
		/// </summary>
		public string Message
		{
			get
			{
				return _Message;
			}
		}

		internal string Charset = null;
		#endregion
    }
}
