/*
 * Drives a framed request and response exchange with a payment host over a socket inherited from
 * ClientBase, and holds the merchant, device and developer settings that go with it.
 * ExecuteTransaction connects under the pk lock and waits for byte 5. It then sends the request
 * through Transmit, which marks parity with ApplyParity, and waits for byte 3. AcknowledgeResponse
 * replies with ACK and hands off to FinishExchange, which trims, checks and strips parity from the
 * reply in OutBuffer. InBuffer is shared state that HandleIncoming fills and the wait loop
 * inspects, and ReadSetting maps named configuration strings onto the same fields.
 */
namespace PaymentGateway {
	/// <summary>
	/// Keeps connection, merchant and framing state for one exchange at a time, and Reset restores
	/// every default that SetProcessor and the setters can change.
	/// </summary>
	internal class GatewayClient : ClientBase {
		private int transactionNumber;
		/// <summary>
		/// Checked by WaitForResponse on each pass of its wait loop, and ClearInterrupt sets it
		/// back to false.
		/// </summary>
		public bool Interrupted;
		public bool Retry;
		/// <summary>
		/// When true, traffic is reported as readable text with control bytes in brackets, and
		/// otherwise the raw bytes are reported.
		/// </summary>
		public bool FriendlyEvents;
		/// <summary>
		/// When true, FinishExchange searches for byte 2 rather than 130 and skips
		/// DecodeWithParity, so the reply is used with bit 7 as received.
		/// </summary>
		public bool Expect8BitResponse;
		/// <summary>
		/// Only 0 and 1 are accepted by SetProcessor, which also picks the host and port to match.
		/// </summary>
		public int Processor;
		private int encryptionMode;
		/// <summary>
		/// Holds one letter chosen by SetIndustryType, and GetIndustryType reads it back with the
		/// same table.
		/// </summary>
		public TextBuffer IndustryFields = new TextBuffer();
		public TextBuffer DeviceFields = new TextBuffer();
		public TextBuffer HostFields = new TextBuffer();
		/// <summary>
		/// Receives the reply copied out of InBuffer by AcknowledgeResponse, and FinishExchange
		/// then trims and decodes it in place.
		/// </summary>
		public RecordWriter2 OutBuffer = new RecordWriter2();
		/// <summary>
		/// Filled by HandleIncoming as data arrives, inspected by WaitForResponse, and reset by
		/// Transmit before each send that passes true.
		/// </summary>
		public RecordWriter2 InBuffer = new RecordWriter2();
		private TextBuffer keyBlockFields = new TextBuffer();
		protected internal TextBuffer GenKeyFields = new TextBuffer();
		public TextBuffer DeveloperIdField = new TextBuffer();
		public TextBuffer DeveloperVersionField = new TextBuffer();
		public StringHelper Formatter = new StringHelper();
		public static readonly byte[] DleEotSequence;
		private MerchantData merchantInfo = new MerchantData();
		public GatewayClient(object ae, object ag)
			: base(ae, ag) {
		}
		public MerchantData GetMerchantInfo() {
			return merchantInfo;
		}
		public void SetMerchantInfo(MerchantData ae) {
			merchantInfo = ae;
		}
		public string GetMerchantBankId() {
			return merchantInfo.GetBankId();
		}
		public string GetMerchantCategoryCode() {
			return merchantInfo.GetCategoryCode();
		}
		public string GetMerchantName() {
			return merchantInfo.GetCity();
		}
		public string GetCountryCode() {
			return merchantInfo.GetCountryCode();
		}
		public string GetCurrencyCode() {
			return merchantInfo.GetCurrencyCode();
		}
		public string GetMerchantLanguage() {
			return merchantInfo.GetLanguage();
		}
		public string GetMerchantSiteId() {
			return merchantInfo.GetName();
		}
		public string GetMerchantNumber() {
			return merchantInfo.GetNumber();
		}
		public string GetMerchantRegion() {
			return merchantInfo.GetServicePhone();
		}
		public string GetMerchantChannel() {
			return merchantInfo.GetState();
		}
		public string GetStoreNumber() {
			return merchantInfo.GetStoreNumber();
		}
		public string GetTerminalNumber() {
			return merchantInfo.GetTerminalNumber();
		}
		public string GetMerchantGroup() {
			return merchantInfo.GetTimeZone();
		}
		public string GetMerchantTag() {
			return merchantInfo.GetZip();
		}
		public string GetDeviceCode() {
			return DeviceFields.S();
		}
		public string GetHostName() {
			return this.HostFields.S();
		}
		public int GetPort() {
			return this.GetRemotePort();
		}
		public int GetTransactionNumber() {
			return transactionNumber;
		}
		public int SetHostName(string ae) {
			return this.HostFields.g(ae);
		}
		public void SetPort(int ae) {
			SetRemotePort(ae);
		}
		/// <summary>
		/// Accepts 0 to 9999 inclusive, so 10000 or -1 raises 502 and leaves the stored number
		/// unchanged.
		/// </summary>
		public int SetTransactionNumber(int ae) {
			if (!(ae < 0 ? false : ae <= 9999))
				throw new EngineException(502, "Invalid TransactionNumber.");
			transactionNumber = ae;
			return 0;
		}
		public int SetDeviceCode(string ae) {
			return SetField(DeviceFields, ae, 1);
		}
		/// <summary>
		/// Stores a one-letter code for each value 0 to 6, for example 4 stores "D". Any other
		/// value raises 502 and the field keeps its previous letter.
		/// </summary>
		public int SetIndustryType(int ae) {
			switch (ae) {
			case 1: {
					return IndustryFields.g("R");
				}

			case 2: {
					return IndustryFields.g("F");
				}

			case 3: {
					return IndustryFields.g("G");
				}

			case 0: {
					return IndustryFields.g("0");
				}

			case 5: {
					return IndustryFields.g("H");
				}

			case 6: {
					return IndustryFields.g("A");
				}

			case 4: {
					return IndustryFields.g("D");
				}

			default: {
					throw new EngineException(502, "Invalid IndustryType.");
				}
			}
		}
		/// <summary>
		/// Reverses the table in SetIndustryType, so a stored "D" gives 4. The letters B, C and E,
		/// and any letter not listed, fall through to 0, the same result as "0".
		/// </summary>
		public int GetIndustryType() {
			switch (IndustryFields.tm(0)) {
			case 'R': {
					return 1;
				}

			case 'F': {
					return 2;
				}

			case 'G': {
					return 3;
				}

			case '0': {
					return 0;
				}

			case 'D': {
					return 4;
				}

			case 'H': {
					return 5;
				}

			case 'A': {
					return 6;
				}

			case 'B':
			case 'C':
			case 'E': {
					break;
				}
			}
			return 0;
		}
		protected internal string GetIndustryFields() {
			return IndustryFields.S();
		}
		/// <summary>
		/// Selecting 1 points the client at the second host on port 22341. Selecting 0 restores the
		/// host and port that Reset uses, so the endpoint always follows the processor. Both the
		/// Processor and ResponseFormat settings route here.
		/// </summary>
		protected internal virtual int SetProcessor(int ae) {
			bool ag = ae >= 0 && ae < 2;
			if (!ag)
				throw new EngineException(503, "Invalid Processor.");
			Processor = ae;
			ag = !(Processor == 1);
			if (!ag) {
				this.SetHostName("txns.secureexchange.net");
				SetPort(22341);
			}
			else {
				this.SetHostName("ssl2.vitalps.net");
				SetPort(5003);
			}
			return 0;
		}
		public int GetProcessor() {
			return Processor;
		}
		/// <summary>
		/// Accepts 0 to 3 only. A rejected value raises 503 and keeps the previous mode.
		/// </summary>
		protected internal virtual int SetEncryptionMode(int ae) {
			if (!(ae < 0 ? false : ae < 4))
				throw new EngineException(503, "Invalid HeartlandEncryptionMode.");
			this.encryptionMode = ae;
			return 0;
		}
		protected internal int GetEncryptionMode() {
			return this.encryptionMode;
		}
		public int SetKeyBlock(string ae) {
			return keyBlockFields.g(ae);
		}
		public string GetKeyBlock() {
			return keyBlockFields.S();
		}
		public int SetGenKey(string ae) {
			return this.GenKeyFields.g(ae);
		}
		public string GetGenKey() {
			return this.GenKeyFields.S();
		}
		/// <summary>
		/// Passes a width of 6 and a flag of 1 to the shared formatter. The Reset default "000000"
		/// matches that width, just as "0000" matches the width of 4 used for the version.
		/// </summary>
		public int SetDeveloperId(string ae) {
			return SetFieldValue(DeveloperIdField, ae, 6, 1);
		}
		public string GetDeveloperId() {
			return DeveloperIdField.S();
		}
		public int SetDeveloperVersion(string ae) {
			return SetFieldValue(DeveloperVersionField, ae, 4, 1);
		}
		public string GetDeveloperVersion() {
			return DeveloperVersionField.S();
		}
		/// <summary>
		/// KeyValidator fills the two buffers with the id and version parts. On failure nothing is
		/// stored and 502 is raised, and on success the parts go through the usual width-checked
		/// setters.
		/// </summary>
		public void SetDeveloperInfo(string ae) {
			TextBuffer ag = new TextBuffer();
			TextBuffer ah = new TextBuffer();
			if (!KeyValidator.ValidateKeyCheck(ae, ag, ah)) {
				throw new EngineException(502, "Invalid DeveloperInfo.");
			}
			this.SetDeveloperId(ag.S());
			this.SetDeveloperVersion(ah.S());
		}
		/// <summary>
		/// Restores the defaults for one exchange. The processor field is written directly as 0
		/// rather than through SetProcessor, so the default host and port are set explicitly just
		/// above it.
		/// </summary>
		public virtual void Reset() {
			Fq(false);
			Fs(false);
			FC(false);
			Fq(false);
			Fs(false);
			this.VG(4032);
			this.SetHostName("ssl2.vitalps.net");
			SetPort(5003);
			this.Vq(1);
			InBuffer.y();
			merchantInfo = new MerchantData();
			this.SetTransactionNumber(0);
			Interrupted = false;
			Retry = false;
			FriendlyEvents = false;
			Expect8BitResponse = false;
			Processor = 0;
			SetEncryptionMode(0);
			this.GenKeyFields.q();
			this.SetDeveloperId("000000");
			this.SetDeveloperVersion("0000");
		}
		public override void ClearInterrupt() {
			Interrupted = false;
		}
		/// <summary>
		/// Returns 519 without throwing when the first byte is not 2. From index 1 it XORs each
		/// byte up to and including the first 3 and compares the result with the last byte. For
		/// example, the bytes 2, 0x41, 3, 0x42 pass because 0x41 XOR 3 is 0x42. Reaching the count
		/// without a 3 throws.
		/// </summary>
		public int ValidateFrame(byte[] ae, int ag) {
			byte ah = 0;
			int an;
			bool ap = ae[0] == 2;
			if (!ap)
				return 519;
			an = 0;
			do {
				an++;
				ap = an < ag;
				if (!ap)
					throw new EngineException(519, "No ETX found before end of response data.");
				ah ^= ae[an];
				ap = !(ae[an] == 3);
			}while (ap);
			ap = ah == ae[ag - 1];
			if (!ap)
				throw new EngineException(519, "LRC Check failed");
			return 0;
		}
		/// <summary>
		/// When ae is zero, the loop runs while InBuffer.J() is positive, and otherwise while
		/// InBuffer.Kf(ae) returns -1. Each pass requires Ur() to succeed, rejects a one-byte
		/// buffer holding 149, and turns a timeout from Ua into the same y, Fq and Fs teardown used
		/// after the acknowledgement, followed by error 301.
		/// </summary>
		public int WaitForResponse(byte ae) {
			while (ae == 0 ? InBuffer.J() > 0 : InBuffer.Kf(ae) == -1) {
				bool an = this.Ur();
				if (!an)
					throw new EngineException(595, "Bad MerchantBankId (BIN) or Host Disconnect.");
				an = InBuffer.J() != 1 || !(InBuffer.Vf(0) == 149);
				if (!an)
					throw new EngineException(595, "Negative Acknowledge received from host.");
				try {
					((ITimeoutSettings)this).Ua();
				}
				catch (EngineException) {
					this.y(false, false);
					Fq(false);
					Fs(false);
					throw new EngineException(301, "Timeout.");
				}
				an = Interrupted;
				if (!an)
					throw new EngineException(301, "Interrupted.");
			}
			return 0;
		}
		public int SendBuffer(RecordWriter2 ae) {
			return Transmit(ae, true);
		}
		/// <summary>
		/// With FriendlyEvents on, the request is described before parity is applied, so labels
		/// match the values as built. Otherwise the raw bytes are reported after parity. InBuffer
		/// is reset before FR sends, so the reply that follows starts from a reset buffer.
		/// </summary>
		public int Transmit(RecordWriter2 ae, bool ag) {
			bool ah = !FriendlyEvents;
			if (!ah)
				this.DescribeRequest(ae);
			EncodeWithParity(ae);
			ah = FriendlyEvents;
			if (!ah)
				NotifyReceived(ae.h(), ae.J());
			ah = !ag;
			if (!ah)
				InBuffer.y();
			FR(ae.h());
			return 0;
		}
		public int SendAndAwait(RecordWriter2 ae, byte ag) {
			this.SendBuffer(ae);
			this.WaitForResponse(ag);
			return 0;
		}
		/// <summary>
		/// The pk lock covers connecting, waiting for 5, sending, waiting for 3 and acknowledging,
		/// so two transactions on one client cannot interleave on the socket.
		/// </summary>
		public int ExecuteTransaction(RecordWriter2 ae) {
			OutBuffer.y();
			Fi(1000);
			object ah;
			System.Threading.Monitor.Enter((ah = pk));
			try {
				base.f(this.GetHostName(), GetPort());
				FU(true);
				this.WaitForResponse(5);
				SendAndAwait(ae, (byte)3);
				AcknowledgeResponse();
			}
			finally {
				System.Threading.Monitor.Exit(ah);
			}
			return 0;
		}
		/// <summary>
		/// Drops the bytes before the first 130, or before the first 2 when 8-bit replies are
		/// expected, and keeps everything when neither is found. ValidateResponse runs before and
		/// after parity removal, catching a text error reply in either form. The method always
		/// returns 0.
		/// </summary>
		protected internal int FinishExchange() {
			int ae = 0;
			int ag = OutBuffer.Kf(130);
			bool ah = !Expect8BitResponse;
			if (!ah)
				ag = OutBuffer.Kf(2);
			ah = !(ag == -1);
			if (!ah)
				ag = 0;
			OutBuffer.@or(ag);
			this.ValidateResponse(OutBuffer);
			ah = Expect8BitResponse;
			if (!ah) {
				this.DecodeWithParity(OutBuffer);
			}
			this.ValidateResponse(OutBuffer);
			OnTransactionComplete();
			return ae;
		}
		/// <summary>
		/// The reply is handed to OutBuffer before sending, because Transmit resets InBuffer when
		/// asked to. The ACK byte 6 has two set bits, so parity leaves it as 6. A missing 132
		/// afterwards is only reported through OnError, so the connection is still torn down and
		/// the reply is still processed.
		/// </summary>
		public virtual int AcknowledgeResponse() {
			RecordWriter2 ae = new RecordWriter2();
			OutBuffer.KZ(InBuffer);
			ae.Z(6);
			try {
				SendAndAwait(ae, (byte)132);
			}
			catch (EngineException ag) {
				this.OnError(ag.GetCode(), "Timeout: EOT not received after transmitting ACK.");
			}
			this.y(false, false);
			Fq(false);
			Fs(false);
			return FinishExchange();
		}
		/// <summary>
		/// A reply that starts with 2 or 130 counts as framed data and returns 0. Any other start
		/// must look like "123 - text", meaning three characters passing IsDigitCharacter, then
		/// space, hyphen and space. That form raises 527 carrying the whole text, and anything
		/// shorter or shaped differently raises 519.
		/// </summary>
		public int ValidateResponse(RecordWriter2 ae) {
			byte ag = (byte)ae.Vf(0);
			bool ah = ag != 2 && !(ag == 130);
			if (!ah)
				return 0;
			ah = ae.J() >= 6;
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = IsDigitCharacter(ae.Vf(0));
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = IsDigitCharacter(ae.Vf(1));
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = IsDigitCharacter(ae.Vf(2));
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = ae.Vf(3) == ' ';
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = ae.Vf(4) == '-';
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			ah = ae.Vf(5) == ' ';
			if (!ah)
				throw new EngineException(519, "Corrupt response from server.");
			throw new EngineException(527, ae.c());
		}
		/// <summary>
		/// Counts the set bits in all eight positions and returns true when the count is even, for
		/// example 0x41 with two bits. ApplyParity produces bytes of this kind.
		/// </summary>
		public bool HasOddParity(byte ae) {
			int ag = 0;
			int ah = 0;
			while (ah <= 7) {
				ag += ae >> ah & 1;
				ah++;
			}
			bool an = !(ag % 2 == 1);
			if (!an)
				return false;
			return true;
		}
		/// <summary>
		/// Sets bit 7 on every byte whose set-bit count is odd, so each byte ends with an even
		/// count. For example, 0x43 with three bits becomes 0xC3, and 0x41 stays as it is. The
		/// array is changed in place.
		/// </summary>
		public int ApplyParity(byte[] ae, int ag) {
			int ah = 0;
			int an = 0;
			while (an < ag) {
				ah = 0;
				int ap = 0;
				while (ap <= 7) {
					ah += ae[an] >> ap & 1;
					ap++;
				}
				bool au = !(ah % 2 == 1);
				if (!au)
					ae[an] |= 128;
				an++;
			}
			return 0;
		}
		/// <summary>
		/// Checks every byte before changing any of them, so a parity error throws 524 with the
		/// data left untouched. Only then is bit 7 cleared, turning 0xC3 back into 0x43.
		/// </summary>
		public int RemoveParity(byte[] ae, int ag) {
			int ah = 0;
			while (ah < ag) {
				bool an = HasOddParity(ae[ah]);
				if (!an) {
					RecordWriter2 ap = new RecordWriter2();
					ap.h("Parity error in response data: ");
					ap.N(ae);
					throw new EngineException(524, ap.c());
				}
				ah++;
			}
			ah = 0;
			while (ah < ag) {
				bool an = !((ae[ah] >> 7 & 1) == 1);
				if (!an)
					ae[ah] ^= 128;
				ah++;
			}
			return 0;
		}
		/// <summary>
		/// Works on the array returned by h() and writes the changed bytes back into the same
		/// writer, after y() is called on it.
		/// </summary>
		public int EncodeWithParity(RecordWriter2 ae) {
			byte[] ag = ae.h();
			this.ApplyParity(ag, ag.Length);
			ae.y();
			return ae.p(ag, ag.Length);
		}
		public int DecodeWithParity(RecordWriter2 ae) {
			byte[] ag = ae.h();
			this.RemoveParity(ag, ag.Length);
			ae.y();
			return ae.p(ag, ag.Length);
		}
		public virtual int OnTransactionComplete() {
			return 0;
		}
		/// <summary>
		/// Calls SetFieldValue with a flag of 0, while the developer setters pass 1.
		/// </summary>
		public int SetField(TextBuffer ae, string ag, int ah) {
			return SetFieldValue(ae, ag, ah, 0);
		}
		public int SetFieldValue(TextBuffer ae, string ag, int ah, int an) {
			return Formatter.B(ae, ag, ah, an);
		}
		public bool IsInRange(int ae, int ag) {
			if (!(ae < 0 ? false : ae < ag))
				return false;
			return true;
		}
		public bool IsValidCharacter(char ae) {
			return Formatter.nb(ae) || ae >= 'A' && ae <= 'Z' || ae >= 'a' && ae <= 'z';
		}
		public bool IsDigitCharacter(char ae) {
			return Formatter.nb(ae);
		}
		/// <summary>
		/// Returns true for anything outside 32 to 126, so bytes with bit 7 set are treated as
		/// control bytes too and are shown in brackets by the describe methods.
		/// </summary>
		public bool IsControlByte(byte ae) {
			if (!(ae < 32 ? false : ae <= 126))
				return true;
			return false;
		}
		/// <summary>
		/// Every presence check runs before any length check, so an empty field reports "required"
		/// rather than "Invalid". The exact lengths are 1, 3, 3, 2, 6, 12, 4, 4 and 4, in the order
		/// the fields are checked.
		/// </summary>
		public int ValidateMerchantInfo() {
			bool ae = !(DeviceFields.v() == 0);
			if (!ae)
				throw new EngineException(593, "DeviceCode is a required property.");
			ae = !(D(GetCurrencyCode()) == 0);
			if (!ae)
				throw new EngineException(593, "CurrencyCode is a required property.");
			ae = !(D(this.GetCountryCode()) == 0);
			if (!ae)
				throw new EngineException(593, "CountryCode is a required property.");
			ae = !(D(this.GetMerchantLanguage()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantLanguage is a required property.");
			ae = !(D(GetMerchantBankId()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantBankId is a required property.");
			ae = !(D(GetMerchantNumber()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantNumber is a required property.");
			ae = !(D(GetStoreNumber()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantStoreNumber is a required property.");
			ae = !(D(this.GetTerminalNumber()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantTerminalNumber is a required property.");
			ae = !(D(this.GetMerchantCategoryCode()) == 0);
			if (!ae)
				throw new EngineException(593, "MerchantCategoryCode is a required property.");
			ae = DeviceFields.v() == 1;
			if (!ae)
				throw new EngineException(593, "Invalid Device Code.");
			ae = D(GetCurrencyCode()) == 3;
			if (!ae)
				throw new EngineException(593, "Invalid Currency Code.");
			ae = D(this.GetCountryCode()) == 3;
			if (!ae)
				throw new EngineException(593, "Invalid Country Code.");
			ae = D(this.GetMerchantLanguage()) == 2;
			if (!ae)
				throw new EngineException(593, "Invalid Merchant Language.");
			ae = D(GetMerchantBankId()) == 6;
			if (!ae)
				throw new EngineException(593, "Invalid MerchantBankId.");
			ae = D(GetMerchantNumber()) == 12;
			if (!ae)
				throw new EngineException(593, "Invalid MerchantNumber.");
			ae = D(GetStoreNumber()) == 4;
			if (!ae)
				throw new EngineException(593, "Invalid MerchantStoreNumber.");
			ae = D(this.GetTerminalNumber()) == 4;
			if (!ae)
				throw new EngineException(593, "Invalid MerchnatTerminalNumber.");
			ae = D(this.GetMerchantCategoryCode()) == 4;
			if (!ae)
				throw new EngineException(593, "Invalid MerchantCategoryCode.");
			return 0;
		}
		/// <summary>
		/// Works on a copy, so the bytes passed in are not changed. Parity is stripped only when
		/// ValidateResponse passes, so a text error reply is shown as received. Exceptions from
		/// either step are caught, so describing never stops reception.
		/// </summary>
		public int DescribeResponse(byte[] ae, int ag) {
			int ah = 0;
			RecordWriter2 an = new RecordWriter2();
			an.p(ae, ag);
			System.Exception ap;
			try {
				this.ValidateResponse(an);
			}
			catch (System.Exception bp) {
				ap = bp;
				ah = 1;
			}
			RecordWriter2 au;
			int bd;
			byte be;
			bool bn = !(ah == 0);
			if (!bn) {
				try {
					this.DecodeWithParity(an);
				}
				catch (System.Exception bx) {
					ap = bx;
				}
			}
			au = new RecordWriter2();
			bd = 0;
			while (bd < an.J()) {
				be = (byte)an.Vf(bd);
				bn = !this.IsControlByte(be);
				if (!bn) {
					au.f('[');
					switch (be) {
					case 2:
						au.r("STX");
						break;
					case 3:
						au.r("ETX");
						break;
					case 5:
						au.r("ENQ");
						break;
					case 6:
						au.r("ACK");
						break;
					case 18:
						au.r("DC2");
						break;
					case 23:
						au.r("ETB");
						break;
					case 28:
						au.r("FS");
						break;
					case 29:
						au.r("GS");
						break;
					// These labelled values have bit 7 set. For example, ApplyParity turns 4,
					// which has one set bit, into 132.
					case 132:
						au.r("EOT");
						break;
					case 135:
						au.r("BEL");
						break;
					case 149:
						au.r("NAK");
						break;
					// Any unlabelled control byte is written as its decimal value inside the
					// brackets, for example [200].
					default:
						au.a((int)be);
						break;
					}
					au.f(']');
				}
				else
					au.Z(be);
				bd++;
			}
			this.NotifySent(au.h(), au.J());
			return 0;
		}
		/// <summary>
		/// Its label table is smaller than the one in DescribeResponse, so bytes such as 5 appear
		/// as [5]. It runs before EncodeWithParity, so no value here has bit 7 set from parity.
		/// </summary>
		public int DescribeRequest(RecordWriter2 ae) {
			RecordWriter2 ag = new RecordWriter2();
			int ah = 0;
			while (ah < ae.J()) {
				byte an = (byte)ae.Vf(ah);
				bool ap = !this.IsControlByte(an);
				if (!ap) {
					ag.f('[');
					switch (an) {
					case 2:
						ag.r("STX");
						break;
					case 3:
						ag.r("ETX");
						break;
					case 6:
						ag.r("ACK");
						break;
					case 23:
						ag.r("ETB");
						break;
					case 28:
						ag.r("FS");
						break;
					case 29:
						ag.r("GS");
						break;
					case 132:
						ag.r("EOT");
						break;
					default:
						ag.a((int)an);
						break;
					}
					ag.f(']');
				}
				else
					ag.Z(an);
				ah++;
			}
			NotifyReceived(ag.h(), ag.J());
			return 0;
		}
		/// <summary>
		/// Each name is checked in turn against ae, and ae.y() selects between reading and writing.
		/// Reads return the current value as text, writes store the value and return "", and
		/// unmatched names go to the base class. DeveloperInfo can only be written, so a read of it
		/// falls through to the base.
		/// </summary>
		protected internal override string ReadSetting(FieldReader ae) {
			bool ag = !ae.c("Expect8BitResponse");
			if (!ag) {
				ag = !ae.y();
				if (!ag)
					return Expect8BitResponse ? "True" : "False";
				else {
					Expect8BitResponse = ae.I();
					return "";
				}
			}
			else {
				ag = !ae.c("Server");
				if (!ag) {
					ag = !ae.y();
					if (!ag)
						return this.GetHostName();
					else {
						this.SetHostName(ae.c());
						return "";
					}
				}
				else {
					ag = !ae.c("Port");
					if (!ag) {
						ag = !ae.y();
						if (!ag)
							return "" + this.GetRemotePort();
						else {
							SetRemotePort(ae.Q());
							return "";
						}
					}
					else {
						ag = !ae.c("SSLStartMode");
						if (!ag) {
							ag = !ae.y();
							if (!ag)
								return "" + UL();
							else {
								this.Vq(ae.Q());
								return "";
							}
						}
						else {
							ag = !ae.c("FriendlyEvents");
							if (!ag) {
								ag = !ae.y();
								if (!ag)
									return FriendlyEvents ? "True" : "False";
								else {
									FriendlyEvents = ae.I();
									return "";
								}
							}
							else {
								ag = !ae.c("Retry");
								if (!ag) {
									ag = !ae.y();
									if (!ag)
										return Retry ? "True" : "False";
									else {
										Retry = ae.I();
										return "";
									}
								}
								else {
									ag = !ae.c("ResponseFormat");
									if (!ag) {
										ag = !ae.y();
										if (!ag)
											return "" + this.GetProcessor();
										else {
											SetProcessor(ae.Q());
											return "";
										}
									}
									else {
										ag = !ae.c("Processor");
										if (!ag) {
											ag = !ae.y();
											if (!ag)
												return "" + this.GetProcessor();
											else {
												SetProcessor(ae.Q());
												return "";
											}
										}
										else {
											ag = !ae.c("HeartlandEncryptionMode");
											if (!ag) {
												ag = !ae.y();
												if (!ag)
													return "" + GetEncryptionMode();
												else {
													SetEncryptionMode(ae.Q());
													return "";
												}
											}
											else {
												ag = !ae.c("HeartlandKeyBlock");
												if (!ag) {
													ag = !ae.y();
													if (!ag)
														return "" + this.GetKeyBlock();
													else {
														SetKeyBlock(ae.c());
														return "";
													}
												}
												else {
													ag = !ae.c("GenKey");
													if (!ag) {
														ag = !ae.y();
														if (!ag)
															return GetGenKey();
														else {
															SetGenKey(ae.c());
															return "";
														}
													}
													else {
														ag = !ae.c("DeveloperInfo") || ae.y();
														if (!ag) {
															this.SetDeveloperInfo(ae.c());
															return "";
														}
														else
															return base.ReadSetting(ae);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		public virtual void OnDataSent(byte[] ae) {
		}
		public virtual void OnDataReceived(byte[] ae) {
		}
		/// <summary>
		/// Inbound data reaches this method through HandleIncoming and DescribeResponse, so
		/// overrides of OnDataSent see traffic from the host.
		/// </summary>
		public virtual void NotifySent(byte[] ae, int ag) {
			OnDataSent(ae);
		}
		/// <summary>
		/// Transmit and DescribeRequest call this for outgoing requests, so OnDataReceived sees
		/// traffic sent to the host.
		/// </summary>
		public virtual void NotifyReceived(byte[] ae, int ag) {
			OnDataReceived(ae);
		}
		public override void OnError(int ae, string ag) {
		}
		/// <summary>
		/// Reports the data first and then appends it to InBuffer, so WaitForResponse only finds
		/// bytes that have already been reported.
		/// </summary>
		public override void HandleIncoming(byte[] ae, bool ag) {
			if (FriendlyEvents)
				this.DescribeResponse(ae, ae.Length);
			else
				this.NotifySent(ae, ae.Length);
			InBuffer.N(ae);
		}
		public virtual void OnStatusUpdate(string ae, string ag, string ah, string an) {
		}
		/// <summary>
		/// Holds the two bytes 16 and 4, which are the ASCII DLE and EOT codes that the field's
		/// name refers to.
		/// </summary>
		static GatewayClient() {
			DleEotSequence = new byte[]{ 
			16 , 
			4
			 };
		}
	}
}
