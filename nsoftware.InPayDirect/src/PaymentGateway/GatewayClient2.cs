/*
 * Holds the merchant, terminal and routing values for gateway requests and wraps a caller-built
 * body into a request frame. SendRequest checks that userName and routingId are set and builds the
 * frame with the body inside SGREQ tags. It hands the frame to signer and the base class, keeps
 * the raw request and reloads responseReader. GetResponseValue and HasResponseValue then look up
 * names under /SGRSP/. Subclasses hook in through PrepareRequest, which SendRequest calls last,
 * and through ReadSetting.
 */
namespace PaymentGateway
{
	internal class GatewayClient2:ClientBase
	{
		TextBuffer merchantId = new TextBuffer();
		TextBuffer orderId = new TextBuffer();
		TextBuffer userName = new TextBuffer();
		TextBuffer terminalId = new TextBuffer();
		TextBuffer routingId = new TextBuffer();
		/// <summary>
		/// Reloaded by each SendRequest, so lookups reflect only the latest request.
		/// </summary>
		XmlDocumentReader responseReader = new XmlDocumentReader(null, new object());
		TextBuffer serverUrl = new TextBuffer();
		internal StringHelper signer = new StringHelper();
		TextBuffer rawRequest = new TextBuffer();
		TextBuffer rawResponse = new TextBuffer();
		TextBuffer language = new TextBuffer();
		public GatewayClient2(object component,object settings):base(component,settings)
		{

		}

		// public methods
		public string GetMerchantId()
		{
			return merchantId.S();
		}

		public string GetOrderId()
		{
			return orderId.S();
		}

		public string GetTerminalId()
		{
			return terminalId.S();
		}

		public string GetUserName()
		{
			return userName.S();
		}

		public string GetRoutingId()
		{
			return routingId.S();
		}

		public string GetRawRequest()
		{
			return rawRequest.S();
		}

		public string GetRawResponse()
		{
			return rawResponse.S();
		}

		public string GetLanguage()
		{
			return language.S();
		}
		public int SetMerchantId(string value)
		{
			return merchantId.g(value);
		}
		public int SetOrderId(string value)
		{
			return orderId.g(value);
		}

		public int SetTerminalId(string value)
		{
			return terminalId.g(value);
		}

		public int SetUserName(string value)
		{
			return userName.g(value);
		}

		/// <summary>
		/// An empty value clears the routing id. Any other value must pass the six-character rule,
		/// or EngineException 501 is thrown and the old value stays.
		/// </summary>
		public int SetRoutingId(string value)
		{
			if (D(value) == 0)
			{
				return routingId.g("");
			}
			if (D(value) != 6)
			{
				throw new EngineException(501, "Routing Id must be exactly six characters in length.");
			}
			return routingId.g(value);
		}

		protected internal int SetRawRequest(string value)
		{
			return rawRequest.g(value);
		}

		protected internal int SetRawResponse(string value)
		{
			return rawResponse.g(value);
		}

		protected internal int SetLanguage(string value)
		{
			return language.g(value);
		}
		/// <summary>
		/// Clears identifiers and raw data and restores the default server URL; orderId is left as
		/// it was.
		/// </summary>
		public virtual int Reset()
		{
			base.N();
			merchantId.q();
			terminalId.q();
			userName.q();
			routingId.q();
			serverUrl.g("https://ssl2.vitalps.net/scripts/gateway.dll?transact");
			rN("x-Visa-II/x-auth");
			rawRequest.q();
			rawResponse.q();
			language.q();
			return 0;
		}
		protected internal override string ReadSetting(FieldReader setting)
		{
			// ServerURL and Language are read or written depending on setting.y(). RawRequest and
			// RawResponse are returned whatever y() gives, so a write to them is never stored.
			bool skip = !setting.c("ServerURL");
			if (!skip)
			{
				skip = !setting.y();
				if (!skip)
				{
					return serverUrl.S();
				}
				serverUrl.g(setting.c());
				return "";
			}
			skip = !setting.c("RawRequest");
			if (!skip)
			{
				return GetRawRequest();
			}
			skip = !setting.c("RawResponse");
			if (!skip)
			{
				return GetRawResponse();
			}
			skip = !setting.c("Language");
			if (!skip)
			{
				skip = !setting.y();
				if (!skip)
				{
					return GetLanguage();
				}
				SetLanguage(setting.c());
				return "";
			}
			return base.ReadSetting(setting);
		}
		/// <summary>
		/// Hook for subclasses; SendRequest calls it after responseReader is loaded.
		/// </summary>
		protected internal virtual int PrepareRequest()
		{
			return 0;
		}
		protected internal int SendRequest(TextBuffer body)
		{
			int result = 0;
			RecordWriter2 writer = new RecordWriter2();
			responseReader.g();
			// Both values are checked before the frame is built, and a missing one throws 593.
			bool boolVal = !(userName.v() == 0);
			if (!boolVal)
			{
				throw new EngineException(593, "You must specify a MerchantId.");
			}
			boolVal = !(routingId.v() == 0);
			if (!boolVal)
			{
				throw new EngineException(593, "You must specify a RoutingId.");
			}
			Lr(0L);
			// The frame is Z(2), the characters "H4.", the routing id, the body between SGREQ
			// tags, then Z(3); signer.g receives the whole frame.
			writer.Z(2);
			writer.f('H');
			writer.f('4');
			writer.f('.');
			writer.r(GetRoutingId());
			writer.r("<SGREQ>");
			writer.r(body.S());
			writer.r("</SGREQ>");
			writer.Z(3);
			signer.g(writer);
			rf(writer.h());
			base.a(serverUrl.S());
			SetRawRequest(writer.c());
			SetRawResponse(EncodeTimestamp());
			responseReader.p(true);
			responseReader.g(EncodeTimestamp());
			PrepareRequest();
			// result never changes, so the call returns 0 whenever no exception is thrown.
			return result;
		}

		protected internal string EncodeTimestamp()
		{
			return KeyEncoding.kH(Lt());
		}

		/// <summary>
		/// Example: name "X" becomes path "/SGRSP/X". If responseReader.bI rejects that path, "" is
		/// returned, so use HasResponseValue to check whether the element is present.
		/// </summary>
		protected internal string GetResponseValue(string name)
		{
			TextBuffer path = new TextBuffer();
			path.g("/SGRSP/");
			path.f(name);
			if (!responseReader.bI(path.S()))
			{
				return "";
			}
			responseReader.bN(path.S());
			return responseReader.kw();
		}

		protected internal bool HasResponseValue(string name)
		{
			TextBuffer path = new TextBuffer();
			path.g("/SGRSP/");
			path.f(name);
			if (responseReader.bI(path.S()))
			{
				return true;
			}
			return false;
		}

		protected internal int GetCardTypeCode(string code)
		{
			int result = 0;
			// Maps "10" to 1, "13" to 2 and "19" to 3 using CompareText; any other code gives 0.
			bool boolVal = !(CompareText(code, "10") == 0);
			if (!boolVal)
			{
				result = 1;
			}
			else
			{
				boolVal = !(CompareText(code, "13") == 0);
				if (!boolVal)
				{
					result = 2;
				}
				else
				{
					boolVal = !(CompareText(code, "19") == 0);
					if (!boolVal)
					{
						result = 3;
					}
				}
			}
			return result;
		}
	}
}
