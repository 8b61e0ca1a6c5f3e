/*
 * xUnit tests that drive the payment engines and their public components against local hosts, then
 * check the request each engine sends and the reply fields it reads back. HTTP-style exchanges go
 * through HostStandIn, which is given a function that builds each reply from the request and
 * records what it receives in Requests. TSYS dial exchanges use a raw TcpListener on a background
 * thread that frames replies with STX, ETX, an LRC and even parity. Other tests build a request
 * record or response object directly, or copy and reset one, and check only the fields that code
 * path touches. Public components that have no runtime key stop at the licence check, so most
 * tests call the engine classes directly.
 */
using System;
using System.ComponentModel;
using PaymentGateway;
using Xunit;

namespace ZalnoRo.Tests.InPayDirect
{
	/// <summary>
	/// Every test builds its own engines and hosts, so the tests share no state. The TSYS helpers
	/// below keep each listener's port and thread local to the test that starts it.
	/// </summary>
	public class InPayDirectTests
	{
		[Fact]
		public void ComponentWithoutRuntimeKeyTakesTheLicenceErrorPath()
		{
			// Construction validates through the component's licence provider; the first call then
			// checks the runtime key, and there is none.
			using (nsoftware.InPayDirect.Globalcharge charge = new nsoftware.InPayDirect.Globalcharge())
			{
				// The constructor itself succeeds, so the licence failure is expected on the first
				// member call, here Config.
				Assert.Throws<LicenseException>(() => charge.Config("TransactionNumber"));
			}
			// Passing a key that is not valid moves the failure into the constructor, so nothing
			// is created and there is nothing to dispose.
			Assert.Throws<LicenseException>(() => new nsoftware.InPayDirect.Globalcharge("not-a-key"));
			// The two components written for this part take the same path.
			using (nsoftware.InPayDirect.Tsysretail retail = new nsoftware.InPayDirect.Tsysretail())
			{
				// Each component is disposed by its using block even though its only call throws.
				Assert.Throws<LicenseException>(() => retail.Authorize());
			}
			using (nsoftware.InPayDirect.Globaltransactionsearch search = new nsoftware.InPayDirect.Globaltransactionsearch())
			{
				Assert.Throws<LicenseException>(() => search.Search());
			}
		}

		[Fact]
		public void FdmsOmahaRetailWithoutRuntimeKeyTakesTheLicenceErrorPath()
		{
			using (nsoftware.InPayDirect.Fdmsomaharetail retail = new nsoftware.InPayDirect.Fdmsomaharetail())
			{
				// AuthOnly is expected to fail in the same way as Authorize and Search above,
				// before any network work.
				Assert.Throws<LicenseException>(() => retail.AuthOnly());
			}
		}

		/// <summary>A Datawire reply carrying an admin response with this RespCode and, unless null, this FileDLGrp content.</summary>
		static string KeyDownloadReply(string respCode, string fileGroup)
		{
			// The ErrorData text is present in every reply, approved or not, so a test can check
			// that it surfaces only when RespCode reports an error. A null fileGroup leaves out
			// the FileDLGrp element completely, which differs from an empty string: that would
			// still give an empty FileDLGrp element.
			string gmf = "<GMF xmlns=\"com/firstdata/Merchant/gmfV3.10\"><AdminResponse><RespGrp><RespCode>" + respCode + "</RespCode><ErrorData>Bad TPPID</ErrorData></RespGrp>" +
				(fileGroup == null ? "" : "<FileDLGrp>" + fileGroup + "</FileDLGrp>") + "</AdminResponse></GMF>";
			// The GMF document is XML-escaped so that it travels as the text of Payload rather
			// than as child elements. This is the plain-text payload form; DatawireReply below
			// sends base64 instead.
			return "<?xml version='1.0'?><Response Version='3'><Status StatusCode='OK'></Status><TransactionResponse><ReturnCode>000</ReturnCode>" +
				"<Payload>" + System.Security.SecurityElement.Escape(gmf) + "</Payload></TransactionResponse></Response>";
		}

		static ComponentCore KeyDownloader(HostStandIn host)
		{
			// Every key download is set up with the same merchant, terminal, service, group and
			// STAN values. The ReadTransactionField call is made through a cast to
			// FdmsTransaction, so it binds to the member declared there.
			ComponentCore keys = new ComponentCore(new object(), new object());
			keys.SetUrl(host.Url);
			keys.SetMerchantNumber("991234567890");
			keys.SetTerminalId("00000001");
			keys.SetServiceId("160");
			keys.SetGroupId("10001");
			keys.SetStan("000001");
			((FdmsTransaction)keys).ReadTransactionField("000044");
			return keys;
		}

		[Fact]
		public void EmvKeyDownloadFetchesEveryApprovedBlockAndFailsOnAnError()
		{
			int calls = 0;
			// The lambda captures calls, so the reply depends on how many requests came before it.
			// The first reply carries FunCode C and a next offset of 60, which should trigger a
			// second request. The second reply carries FunCode L and offset 0, which should end
			// the download.
			using (HostStandIn host = new HostStandIn(true, request => ++calls == 1
				? KeyDownloadReply("000", "<FunCode>C</FunCode><NextFileDLOffset>60</NextFileDLOffset><FBData>CA_KEYS,2\nA000000003,x,y,01,03,AB,CD,1231\n</FBData>")
				: KeyDownloadReply("000", "<FunCode>L</FunCode><NextFileDLOffset>0</NextFileDLOffset><FBData>A000000004,x,y,02,03,EF,01,1231\n</FBData>")))
			{
				ComponentCore keys = KeyDownloader(host);
				// The file block in the first reply has a CA_KEYS,2 header and one key line, and
				// the second block has one more key line. Both blocks are parsed into the key
				// list.
				keys.DownloadKeys();
				// Exactly two requests show that the download stopped after the L block and did
				// not ask for a third block.
				Assert.Equal(2, host.Requests.Count);
				Assert.Equal(2, keys.GetCaKeys().Count);
			}
			// An error reply without a download group ends the download (the stand-in says "N" after three tries).
			calls = 0;
			using (HostStandIn host = new HostStandIn(true, request => ++calls <= 3 ? KeyDownloadReply("109", null) : KeyDownloadReply("000", "<FunCode>N</FunCode>")))
			{
				ComponentCore keys = KeyDownloader(host);
				// The thrown message must carry the ErrorData text from the reply.
				Assert.Contains("Bad TPPID", Assert.Throws<EngineException>(() => keys.DownloadKeys()).Message);
				// Single shows that the error ended the download at once. Had the engine retried,
				// the fourth request would have received the N reply.
				Assert.Single(host.Requests);
			}
		}

		[Fact]
		public void RefusedTokenRequestDoesNotLeaveTheClientBusy()
		{
			EventForwarder client = new EventForwarder(new object(), new object());
			// Both calls must fail with the same code. If the first refusal left the client marked
			// busy, the second call would be expected to fail in a different way.
			Assert.Equal(593, Assert.Throws<EngineException>(() => client.RetrieveToken()).GetCode());
			Assert.Equal(593, Assert.Throws<EngineException>(() => client.RetrieveToken()).GetCode());
		}

		/// <summary>A TSYS reply frame as the host sends it: STX, the text, ETX and the LRC, each byte with even parity.</summary>
		static byte[] TsysFrame(string text)
		{
			// Code page 28591 (ISO-8859-1) maps each character of the text to one byte, so the
			// frame holds STX, the text, ETX and a zero byte that is kept for the LRC.
			byte[] frame = System.Text.Encoding.GetEncoding(28591).GetBytes("\u0002" + text + "\u0003\0");
			// The LRC is the XOR of every byte after STX up to and including ETX. It is computed
			// on the 7-bit values, before any parity bit is added.
			for (int i = 1; i < frame.Length - 1; i++) frame[frame.Length - 1] ^= frame[i];
			// Even parity is applied to every byte, STX and the LRC included. For example, STX is
			// 0x02, which has one bit set; that count is odd, so the byte becomes 0x82.
			for (int i = 0; i < frame.Length; i++)
			{
				int bits = 0;
				for (int bit = 0; bit < 8; bit++) bits += frame[i] >> bit & 1;
				// Setting bit 7 makes the count of set bits in the byte even.
				if (bits % 2 == 1) frame[i] |= 128;
			}
			return frame;
		}

		/// <summary>An approved TSYS authorization reply (code 00, approval TAS123) ending with these optional groups.</summary>
		static byte[] TsysApproval(string groups)
		{
			return TsysFrame("E4.A00010001500010" + "0TAS123" + "010126120000" + "APPROVAL        " + "Y" + "123456789012" + " " +
				"123456789012345\u001cABCD\u001c" + groups);
		}

		/// <summary>Reads one request from the terminal, up to ETX and the LRC after it, and returns its bytes.</summary>
		static byte[] ReadTsysRequest(System.Net.Sockets.NetworkStream stream)
		{
			System.IO.MemoryStream request = new System.IO.MemoryStream();
			int value;
			// The loop ends at ETX or at the end of the stream, whichever comes first.
			while ((value = stream.ReadByte()) >= 0)
			{
				request.WriteByte((byte)value);
				// Masking with 127 removes the parity bit, so ETX is found whether it was sent as
				// 0x03 or as 0x83.
				if ((value & 127) == 3)
				{
					// The byte after ETX is the LRC, so it is read and kept as part of the
					// request.
					request.WriteByte((byte)stream.ReadByte());
					break;
				}
			}
			return request.ToArray();
		}

		/// <summary>
		/// A TSYS dial host on 127.0.0.1: each connection gets ENQ, one request read, the next reply,
		/// then EOT after the terminal's ACK. What it was sent goes into <paramref name="requests"/>.
		/// </summary>
		static System.Net.Sockets.TcpListener TsysDialHost(System.Collections.Generic.List<byte[]> requests, params byte[][] replies)
		{
			// Port 0 lets the operating system choose a free port. TsysSale reads that port back
			// from LocalEndpoint.
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			// The thread is a background thread so that a host still waiting in AcceptTcpClient
			// does not keep the test process alive. Stopping the listener ends that wait with an
			// exception, which the catch below swallows.
			new System.Threading.Thread(() =>
			{
				try
				{
					foreach (byte[] reply in replies)
					{
						// Each reply is served on its own connection, in the order given, so a
						// test that submits two transactions passes two replies.
						using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
						{
							System.Net.Sockets.NetworkStream stream = client.GetStream();
							stream.ReadTimeout = 5000;
							// This byte is the ENQ that invites the terminal to send its request.
							stream.WriteByte(5);
							byte[] request = ReadTsysRequest(stream);
							lock (requests) requests.Add(request);
							stream.Write(reply, 0, reply.Length);
							// This read takes the terminal's acknowledgement of the reply. Its
							// value is not checked.
							stream.ReadByte();
							// 132 is EOT (4) with its parity bit set, the same encoding that
							// TsysFrame gives every byte.
							stream.WriteByte(132);
							// The pause gives the terminal time to read the EOT before the using
							// block closes the connection.
							System.Threading.Thread.Sleep(200);
						}
					}
				}
				catch (Exception)
				{
					// The listener was stopped.
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		/// <summary>A TSYS sale of a keyed card to the host listening on <paramref name="listener"/>, with no TLS.</summary>
		static EventForwarder TsysSale(System.Net.Sockets.TcpListener listener)
		{
			EventForwarder sale = new EventForwarder(new object(), new object());
			sale.SetHostName("127.0.0.1");
			// The port is taken from the listener because it was bound to port 0.
			sale.SetPort(((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
			// The sale uses a five-second timeout, which matches the host's five-second read
			// timeout.
			sale.Vq(3);
			sale.SetTimeout(5);
			CardData2 card = new CardData2();
			card.SetEntryDataSource(2);
			card.SetAccountNumber("4012000033330026");
			card.SetExpirationMonth(12);
			card.SetExpirationYear(2030);
			sale.SetCardData(card);
			return sale;
		}

		[Fact]
		public void TsysDialSaleIsSentWithParityAndItsApprovalRead()
		{
			System.Collections.Generic.List<byte[]> requests = new System.Collections.Generic.List<byte[]>();
			// The host serves a single connection, so a second submission would have no host to
			// reach.
			System.Net.Sockets.TcpListener listener = TsysDialHost(requests, TsysApproval(""));
			try
			{
				EventForwarder sale = TsysSale(listener);

				sale.SubmitTransaction();

				// The request goes out once, with even parity on every byte: STX is sent as 0x82.
				Assert.Equal(0x82, requests[0][0]);
				// The count of set bits is found by removing the zeros from the binary text of
				// each byte, and it must be even for every byte of the request.
				Assert.All(requests[0], b => Assert.Equal(0, Convert.ToString(b, 2).Replace("0", "").Length % 2));
				Assert.Equal("00", sale.GetResponseCode());
				Assert.Equal("TAS123", sale.GetResponseApprovalCode());
				Assert.Equal("Y", sale.GetResponseAvs());
			}
			finally
			{
				listener.Stop();
			}
		}

		[Fact]
		public void TsysReplyWithoutEmvOrTokenGroupsReportsNoneFromTheLastOne()
		{
			System.Collections.Generic.List<byte[]> requests = new System.Collections.Generic.List<byte[]>();
			// The first approval ends with an EMV group and a token group, and the second approval
			// ends with none. Each submission uses its own connection.
			System.Net.Sockets.TcpListener listener = TsysDialHost(requests, TsysApproval("0559F2701\u001d053A1\u001cTOKEN123\u001d"), TsysApproval(""));
			try
			{
				EventForwarder sale = TsysSale(listener);

				sale.SubmitTransaction();
				// The EMV data and token status are read from the groups that follow the field
				// separators of the first reply.
				Assert.Equal("9F2701", sale.GetResponseEmvData());
				Assert.Equal("A1", sale.GetResponseTokenStatus());

				sale.SubmitTransaction();
				Assert.Equal("00", sale.GetResponseCode());
				// Empty values after the second reply show that the EMV data and token status of
				// the first reply are not carried over into a reply that lacks those groups.
				Assert.Equal("", sale.GetResponseEmvData());
				Assert.Equal("", sale.GetResponseTokenStatus());
			}
			finally
			{
				listener.Stop();
			}
		}

		[Fact]
		public void TsysInterleavedQueueInterruptedWhileConnectingStillReadsLaterReplies()
		{
			// This host accepts only one connection, so any reply the sale reads can come only
			// over that connection.
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			System.Threading.ManualResetEvent connected = new System.Threading.ManualResetEvent(false);
			new System.Threading.Thread(() =>
			{
				try
				{
					// No ENQ on connecting: the terminal is still waiting for it when it is interrupted.
					using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
					{
						System.Net.Sockets.NetworkStream stream = client.GetStream();
						// The longer read timeout covers the failed first submission and the start
						// of the second one, both of which happen while this thread waits for a
						// request.
						stream.ReadTimeout = 10000;
						// connected tells the interrupting thread that the socket is open while
						// the terminal still waits for an ENQ that never comes.
						connected.Set();
						// The request read here belongs to whichever submission sends one. The
						// approval is written back on the same connection.
						ReadTsysRequest(stream);
						byte[] reply = TsysApproval("");
						stream.Write(reply, 0, reply.Length);
						stream.ReadByte();
					}
				}
				catch (Exception)
				{
					// The listener was stopped.
				}
			}) { IsBackground = true }.Start();
			try
			{
				EventForwarder sale = TsysSale(listener);
				sale.Config("InterleavedMode=True");
				sale.Config("InterleavedTimeout=1");
				// This thread calls ClearInterrupt 100 ms after the connection opens, while the
				// first SubmitTransaction is still blocked.
				new System.Threading.Thread(() =>
				{
					connected.WaitOne(5000);
					System.Threading.Thread.Sleep(100);
					sale.ClearInterrupt();
				}) { IsBackground = true }.Start();
				// The interrupted submission must fail with code 301 and must not hang until its
				// timeouts run out.
				Assert.Equal(301, Assert.Throws<EngineException>(() => sale.SubmitTransaction()).GetCode());

				sale.SubmitTransaction();
				// In interleaved mode the reply is not awaited inside SubmitTransaction. The loop
				// pumps DoEvents until a response code appears or five seconds pass.
				DateTime end = DateTime.Now.AddSeconds(5);
				while (sale.GetResponseCode() == "" && DateTime.Now < end) sale.DoEvents();

				Assert.Equal("00", sale.GetResponseCode());
				Assert.Equal("TAS123", sale.GetResponseApprovalCode());
			}
			finally
			{
				listener.Stop();
			}
		}

		[Fact]
		public void GlobalPaymentsTransactionSearchIsPostedAndItsRowsRead()
		{
			// The second row gives Settled as "false" and the first as "1", so both forms are
			// parsed into SettleFlag below.
			string rows = "<Reporting><Table><PNRef>901</PNRef><ApprovalCode>OK1</ApprovalCode><CardType>VISA</CardType><Settled>1</Settled>" +
				"<SettleAmount>12.00</SettleAmount></Table><Table><PNRef>902</PNRef><ApprovalCode>OK2</ApprovalCode><CardType>MASTERCARD</CardType>" +
				"<Settled>false</Settled><SettleAmount>3.50</SettleAmount></Table></Reporting>";
			// The rows are XML-escaped inside a string element in the GlobalPayments namespace, so
			// the engine must unescape the text before it can read the Table rows.
			using (HostStandIn host = new HostStandIn(true, request =>
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><string xmlns=\"GlobalPayments\">" + System.Security.SecurityElement.Escape(rows) + "</string>"))
			{
				ReportRequest search = new ReportRequest(new object(), new object());
				search.IndexOfServerUrl(host.Url);
				search.IndexOfResult("merchant");
				search.SetMessage("secret");
				NativeTransSearchCriteria criteria = new NativeTransSearchCriteria();
				criteria.SetPaymentType("Credit");
				criteria.SetBeginDate("2026-01-01");
				search.SetCriteria(criteria);

				search.RunTransactionQuery();

				string request = host.Requests[0];
				// The Credit payment type set on the criteria is expected to appear in the request
				// path, not in the body.
				Assert.Contains("/GlobalPay/reporting.asmx/GetTransactionCredit", host.RequestLines[0]);
				Assert.Contains("GlobalUserName=merchant", request);
				Assert.Contains("BeginDt=2026-01-01", request);
				// The result list is built from the engine's rows, with two Table elements giving
				// two results in document order.
				nsoftware.InPayDirect.GlobalSearchResultList found = new nsoftware.InPayDirect.GlobalSearchResultList(search.GetDetailRows(), true);
				Assert.Equal(2, found.Count);
				Assert.Equal("901", found[0].PNRef);
				Assert.Equal("OK2", found[1].ApprovalCode);
				Assert.True(found[0].SettleFlag);
				Assert.False(found[1].SettleFlag);
			}
		}

		[Fact]
		public void CardValidatorChecksNumberTypeAndTrackOffline()
		{
			ValidatorEngine validator = new ValidatorEngine(new object(), new object());
			validator.Config("ValidationMode=LOCAL");

			// LOCAL mode checks the number without a network call. The spaced number still passes,
			// and Luhn gives 22 from the doubled digits and 8 from the others, a total of 30.
			validator.SetMessage("4111 1111 1111 1111");
			validator.SetExpMonth(12);
			validator.SetExpYear(2099);
			validator.ValidateCard();
			Assert.Equal(1, validator.GetCardTypeCode());
			Assert.True(validator.IsMod10Valid());
			Assert.True(validator.IsExpDateValid());

			// The expiry month of 12 is kept from the first card, and only the year is changed.
			validator.SetMessage("5500000000000005");
			validator.SetExpYear(2001);
			// For 5500000000000005, Luhn counts the leading 5 doubled to 10, which gives 1, then 5
			// and 5, a total of 11, so the mod-10 check fails. The year 2001 fails the expiry
			// check.
			validator.ValidateCard();
			Assert.Equal(2, validator.GetCardTypeCode());
			Assert.False(validator.IsMod10Valid());
			Assert.False(validator.IsExpDateValid());

			// The number is cleared so that the card data can come only from the track given next.
			validator.SetMessage("");
			// In track data, the account number follows %B up to the first caret. The four digits
			// after the second caret are year then month, so 2912 gives month 12.
			validator.FindTermType("%B378282246310005^DOE/JANE^2912101000?");
			validator.ValidateCard();
			Assert.Equal(1, validator.GetDataFormat());
			Assert.Equal(3, validator.GetCardTypeCode());
			Assert.True(validator.IsMod10Valid());
			Assert.Equal("378282246310005", validator.GetRawResponse());
			// GetRawResponse returns the account number taken from the track, and the expiry month
			// comes from the same track.
			Assert.Equal(12, validator.GetExpMonth());
		}

		[Fact]
		public void GlobalPaymentsSearchCriteriaResetClearsTheResponseCode()
		{
			NativeTransSearchCriteria criteria = new NativeTransSearchCriteria();
			criteria.SetResponseCode("05");
			criteria.Reset();
			Assert.Equal("", criteria.GetResponseCode());
		}

		[Fact]
		public void TsysSurchargeAmountOfNineCharactersWithoutDOrCIsRejected()
		{
			EcommerceRequest sale = new EcommerceRequest(new object(), new object());
			// A four-digit amount is zero-padded to eight digits after a D, giving nine
			// characters.
			sale.SetSurchargeAmount("1250");
			Assert.Equal("D00001250", sale.GetSurchargeAmount());
			sale.SetSurchargeAmount("C00000300");
			Assert.Equal("C00000300", sale.GetSurchargeAmount());
			// A nine-character value is accepted only with a leading C or D; otherwise code 502 is
			// thrown.
			Assert.Equal(502, Assert.Throws<EngineException>(() => sale.SetSurchargeAmount("000001250")).GetCode());
		}

		[Fact]
		public void GlobalPaymentsSaleIsPostedAndItsReplyParsed()
		{
			// The ExtData value holds an escaped BatchNum element after the comma-separated pairs.
			using (HostStandIn host = new HostStandIn(true, request =>
				"<Response><Result>0</Result><RespMSG>Approved</RespMSG><AuthCode>A1B2C3</AuthCode><PNRef>7788</PNRef>" +
				"<HostCode>12</HostCode><GetAVSResult>Y</GetAVSResult><ExtData>CardType=VISA,InvNum=55&lt;BatchNum&gt;9&lt;/BatchNum&gt;</ExtData></Response>"))
			{
				CardTransaction3 charge = new CardTransaction3(new object(), new object());
				// Tip and tax of an earlier sale are gone after Reset.
				charge.IndexOfServerUrl("3.25");
				charge.AppendTax("2.75");
				// Reset must discard the values set above. After it, the URL and password are set
				// through casts to GlobalPaymentsBase, so those calls bind to the members declared
				// there.
				charge.Reset();
				((GlobalPaymentsBase)charge).IndexOfServerUrl(host.Url);
				charge.IndexOfResult("merchant");
				((GlobalPaymentsBase)charge).SetMessage("secret");
				CardData2 card = new CardData2();
				card.SetAccountNumber("4111111111111111");
				card.SetExpirationMonth(12);
				card.SetExpirationYear(2030);
				charge.SetCard(card);
				charge.SetAmount("1.50");

				charge.SaleTransaction();

				string request = host.Requests[0];
				Assert.Contains("TransType=Sale", request);
				Assert.Contains("CardNum=4111111111111111", request);
				Assert.Contains("Amount=1.50", request);
				Assert.Contains("GlobalUserName=merchant", request);
				// Neither value from before Reset may appear anywhere in the posted request.
				Assert.DoesNotContain("3.25", request);
				Assert.DoesNotContain("2.75", request);
				RequestData reply = charge.GetRequestData();
				Assert.Equal("0", reply.GetCode());
				Assert.Equal("A1B2C3", reply.GetApprovalCode());
				Assert.Equal("7788", reply.GetPNRef());
			}
		}

		private static string DatawireReply(string payload)
		{
			// This reply sends its payload base64-encoded with an Encoding attribute, unlike the
			// escaped-text payloads of KeyDownloadReply and RapidConnectHost.
			return "<?xml version='1.0'?><Response Version='3'><Status StatusCode='OK'></Status><TransactionResponse><ReturnCode>000</ReturnCode>" +
				"<Payload Encoding='base64'>" + Convert.ToBase64String(System.Text.Encoding.GetEncoding(28591).GetBytes(payload)) + "</Payload></TransactionResponse></Response>";
		}

		private static string DatawirePayload(string request)
		{
			// The regex takes the text of the first Payload element. Base64 contains no '<', so
			// the character class stops at the closing tag.
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(request, "<Payload[^>]*>([^<]*)</Payload>");
			return System.Text.Encoding.GetEncoding(28591).GetString(Convert.FromBase64String(match.Groups[1].Value));
		}

		[Fact]
		public void FdmsEbtSaleIsSentThroughDatawireAndItsReplyParsed()
		{
			const char FS = (char)28;
			// The reply is a string of separated fields. Only the letter before the final
			// twelve-digit amount differs from the next test.
			using (HostStandIn host = new HostStandIn(true, request =>
				DatawireReply("1" + FS + "AP4321" + FS + "0315" + FS + "A0621" + "98" + "01" + "0840" + "C" + "000000012345")))
			{
				EbtTransaction2 ebt = new EbtTransaction2(new object(), new object());
				ebt.UseBase64 = true;
				ebt.SetUrl(host.Url);
				ebt.SetMerchantNumber("123456789012");
				ebt.SetTerminalId("000001");
				ebt.ReadTransactionField("000042");
				ebt.SetDeviceId("00011122233344455566");
				ebt.SetAppId("APP");
				ebt.SetFnsNumber("7654321");
				CardData2 card = ebt.GetCard();
				card.SetEntryDataSource(2);
				card.SetAccountNumber("6035710000000000");
				card.SetExpirationMonth(12);
				card.SetExpirationYear(2030);
				ebt.SetDebitKsn("FFFF9876543210E00001");
				ebt.SetEncryptedPin("1234567890ABCDEF");
				((BaseTransaction)ebt).SetVoucherNumber("1000");

				ebt.Sale();

				string payload = DatawirePayload(host.Requests[0]);
				// The payload starts with the merchant number followed directly by the terminal
				// id.
				Assert.StartsWith("E.123456789012000001", payload);
				Assert.Contains("6035710000000000", payload);
				// The voucher number must stand alone between two field separators.
				Assert.Contains(FS + "1000" + FS, payload);
				// The KSN and the FNS number are written one after the other, each behind its own
				// prefix.
				Assert.Contains("A056FFFF9876543210E00001A0627654321", payload);
				Assert.Contains("1234567890ABCDEF", payload);
				BalanceAmounts reply = ebt.GetAllowPartialAuths();
				// The approval and the balance are read from the reply fields above.
				// GetAllowPartialAuths returns the parsed reply.
				Assert.True(reply.GetCaptureFlag());
				Assert.Equal("AP4321", reply.GetApprovalCode());
				Assert.Equal("000000012345", reply.GetEighthBalance());
			}
		}

		[Fact]
		public void FdmsEbtDebitBalanceHasOneMinus()
		{
			const char FS = (char)28;
			EbtTransaction2 ebt = new EbtTransaction2(new object(), new object());
			// OnTransactionResult parses the reply text directly, without a host. This reply
			// differs from the sale reply only by D in place of C.
			ebt.OnTransactionResult("1" + FS + "AP4321" + FS + "0315" + FS + "A0621" + "98" + "01" + "0840" + "D" + "000000012345");
			// The D reply gives the amount a single leading minus, while the C reply gives the
			// same amount unsigned.
			Assert.Equal("-000000012345", ebt.GetAllowPartialAuths().GetEighthBalance());
		}

		[Fact]
		public void GlobalPaymentsCaptureAllThatFailsThrows()
		{
			// Result 12 is a failure, so the batch call must throw.
			using (HostStandIn host = new HostStandIn(true, request => "<Response><Result>12</Result><RespMSG>Batch not closed</RespMSG></Response>"))
			{
				GlobalBatchComponent batch = new GlobalBatchComponent(new object(), new object());
				batch.IndexOfServerUrl(host.Url);
				batch.IndexOfResult("merchant");
				batch.SetMessage("secret");
				// The RespMSG text of the reply must appear in the exception message.
				EngineException error = Assert.Throws<EngineException>(() => batch.CaptureAllTransactions());
				Assert.Contains("Batch not closed", error.Message);
			}
		}

		[Fact]
		public void HotelDetailForBrandThreeKeepsItsWidthWhateverTheChargeType()
		{
			// A non-zero charge type zero-fills check-out, days and rate; the record must stay as wide
			// as with charge type 0, which writes a six-character check-out.
			int[] lengths = new int[2];
			// The loop runs charge type 0 and charge type 1 and keeps each record's width for the
			// comparison.
			for (int chargeType = 0; chargeType < 2; chargeType++)
			{
				DetailAggregate detail = new DetailAggregate();
				detail.SetCardNumber("371449635398431");
				detail.SetTransactionNumber(1);
				detail.SetTransactionType(1);
				detail.SetTransactionDate("011526");
				detail.SetTransactionTime("101112");
				detail.SetIndustryType(5);
				detail.SetRentalCheckIn("011226");
				detail.SetHotelChargeType(chargeType);
				// The no-show flag is a space for charge type 0 and "1" otherwise.
				detail.SetRentalNoShow(chargeType == 0 ? " " : "1");
				detail.SetProcessingCode("1");
				FieldList records = new FieldList();
				detail.WriteDetailRecord(records);
				lengths[chargeType] = records.k(0).Length;
			}
			Assert.Equal(lengths[0], lengths[1]);
		}

		[Fact]
		public void FdmsEnhancedRecordFlagsCashBackOnlyWhenItWritesIt()
		{
			// A zero cash back is left out of the record, so the bitmap must not announce it.
			FdmsDetailRequest detail = new FdmsDetailRequest();
			detail.SetTransactionType(5);
			detail.SetCardNumber("4012000033330026");
			detail.SetTransactionDate("011526");
			detail.SetTransactionTime("101112");
			detail.SetCashBack("0");
			RecordWriter2 writer = new RecordWriter2();
			detail.WriteAuthorizationRecord(writer, 1);
			// This assert requires the value-2 bit at index 9 to be clear when the cash back is
			// zero.
			Assert.Equal(0, writer.c()[9] & 2);
		}

		[Fact]
		public void RapidConnectSecureTransactionFieldsAreEnclosedInTheirGroup()
		{
			// An Internet credit sale with a Visa card sends its XID inside <SecrTxnGrp>.
			CreditTransaction3 credit = new CreditTransaction3(new object(), new object());
			credit.TransactionCode = 1;
			credit.CardData.SetAccountNumber("4012000033330026");
			credit.Config("XID=XID0123456789");
			TextBuffer request = new TextBuffer();
			credit.AddSecureTxnGroup(request);
			Assert.Equal("<SecrTxnGrp><VisaXID>XID0123456789</VisaXID></SecrTxnGrp>", request.S());
			// A Visa capture with level-2 data sends it inside <PurchCardlvl2Grp>.
			credit.TransactionCode = 3;
			credit.GetPurchaseCard().SetTaxIndicator(1);
			credit.GetPurchaseCard().SetPurchaseIdentifier("PO77");
			request = new TextBuffer();
			credit.AddPurchaseCardGroup(request);
			// The tax indicator is set to 1, yet TaxInd 0 is the value expected in the group.
			Assert.Equal("<PurchCardlvl2Grp><TaxInd>0</TaxInd><PurchIdfr>PO77</PurchIdfr></PurchCardlvl2Grp>", request.S());
			// A tokenised sale sends its token inside <TAGrp>, the group its reply is read from.
			credit.transArmor.O(2);
			credit.Config("TransArmorTokenType=1234");
			credit.Config("TransArmorToken=9876543210");
			request = new TextBuffer();
			credit.AddSecurityGroup(request);
			// The security level value is not checked, only that the group opens with it and
			// closes with the token type and token.
			Assert.StartsWith("<TAGrp><SctyLvl>", request.S());
			Assert.EndsWith("<TknType>1234</TknType><Tkn>9876543210</Tkn></TAGrp>", request.S());
		}

		[Fact]
		public void FdmsReversalResetClearsTheHotelCardholderName()
		{
			CardTransaction2 reversal = new CardTransaction2(new object(), new object());
			reversal.Config("HotelDataAggregate=<FDMSHotelDataAggregate><CardholderName>JANE GUEST</CardholderName><RoomNumber>12</RoomNumber></FDMSHotelDataAggregate>");
			// Config parses the aggregate XML into the engine's hotel fields as soon as it is set.
			Assert.Equal("JANE GUEST", reversal.cardholderName.S());
			// ResetState must clear the room number and the cardholder name from the hotel data.
			reversal.ResetState();
			Assert.Equal("", reversal.roomNumber.S());
			Assert.Equal("", reversal.cardholderName.S());
		}

		[Fact]
		public void FdmsAuthorizationRecordWritesTheCurrencyItAnnouncesWithoutDcc()
		{
			// A Visa sale with a currency code and no DCC flags the currency in the seventh bitmap
			// byte, so the record must end with it.
			FdmsDetailRequest detail = new FdmsDetailRequest();
			detail.SetTransactionType(0);
			detail.SetCardNumber("4012000033330026");
			detail.SetTransactionDate("011526");
			detail.SetTransactionTime("101112");
			detail.SetCurrencyCode("978");
			RecordWriter2 writer = new RecordWriter2();
			detail.WriteAuthorizationRecord(writer, 1);
			// The value-32 bit at index 11 must be set, and the record must end with a field
			// separator followed by the currency code.
			Assert.Equal(32, writer.c()[11] & 32);
			Assert.EndsWith((char)28 + "978", writer.c());
		}

		[Fact]
		public void PaymentechBatchTotalAddsEachSettlementAmountOnce()
		{
			// Dollars and cents are summed as cents, whether or not an amount has a decimal point.
			const string Card = "<CardNumber>4012000033330026</CardNumber><CardExpMonth>12</CardExpMonth><CardExpYear>30</CardExpYear><TransactionType>1</TransactionType>";
			BatchSettlement batch = new BatchSettlement(new object(), new object());
			batch.GetBatchRecords().Add(new DetailRecord("<PaymentechAggregate>" + Card + "<SettlementAmount>15.25</SettlementAmount></PaymentechAggregate>"));
			batch.GetBatchRecords().Add(new DetailRecord("<PaymentechAggregate>" + Card + "<SettlementAmount>10</SettlementAmount></PaymentechAggregate>"));
			// 15.25 is summed as 1525 cents and 10 as 1000 cents, for a total of 2525 cents, which
			// is returned as "25.25". Each amount is counted only once.
			Assert.Equal("25.25", batch.DebitPin());
		}

		[Fact]
		public void FdmsHotelReversalOfAnAmexCardCarriesItsProgramIndicator()
		{
			// The program indicator of the hotel data is an American Express field, so an Amex hotel
			// reversal sends it in the R020 block after the invoice, room and reference numbers.
			CardTransaction2 reversal = new CardTransaction2(new object(), new object());
			reversal.SetIndustryType(5);
			reversal.card.SetEntryDataSource(2);
			reversal.card.SetAccountNumber("371449635398431");
			reversal.card.SetExpirationMonth(12);
			reversal.card.SetExpirationYear(2030);
			reversal.SetAuthorizedAmount("25.00");
			reversal.IsValidAccountNumber("OK1234");
			reversal.Config("HotelDataAggregate=<FDMSHotelDataAggregate><ProgramIndicator>2</ProgramIndicator><RoomNumber>12</RoomNumber></FDMSHotelDataAggregate>");
			RecordWriter2 writer = new RecordWriter2();
			reversal.WriteRequestBody(writer);
			// The block is R020, then an empty 12-character invoice field, room number 12 padded
			// to 6, an empty 9-character reference field, and the program indicator 2.
			Assert.Contains("R020" + "".PadRight(12) + "12".PadRight(6) + "".PadRight(9) + "2", writer.c());
		}

		[Fact]
		public void DetailExtensionValueIsReadForItsOwnNameNotALongerOne()
		{
			DetailAggregate detail = new DetailAggregate();
			// OAI comes first, so a plain prefix search for OA would find the OAI entry and return
			// its value.
			detail.SetDetailExtension("OAI=1;OA=5");
			// Each name must match the whole name and not the start of a longer one.
			Assert.Equal("5", detail.GetExtensionValue("OA"));
			Assert.Equal("1", detail.GetExtensionValue("OAI"));
		}

		[Fact]
		public void PaymentechSaleIsPostedAndItsReplyParsed()
		{
			const char FS = (char)28;
			// Reply header: STX, status, type, date, time, amount (8), approval code (6), message (32), AVS (2).
			string reply = (char)2 + "A" + "1" + "121526" + "101112" + "00001500" + "OK1234" + "APPROVED".PadRight(32) + "Y " + FS + (char)3;
			using (HostStandIn host = new HostStandIn(true, request => reply))
			{
				CreditTransaction2 charge = new CreditTransaction2(new object(), new object());
				charge.SetServiceUrl(host.Url);
				charge.SetMerchantNumber("700000000123");
				charge.SetTerminalNumber("001");
				charge.SetUserId("user");
				charge.SetPassword("pass");
				CardData2 card = new CardData2();
				card.SetEntryDataSource(2);
				card.SetAccountNumber("4012000033330026");
				card.SetExpirationMonth(12);
				card.SetExpirationYear(2030);
				charge.SetCard(card);
				charge.SetTransactionAmount("15.00");

				charge.SubmitSale();

				string request = host.Requests[0];
				Assert.Contains("4012000033330026", request);
				Assert.Contains("15.00", request);
				// DebitKsn returns the parsed reply. Its text keeps the trailing padding of the
				// message field.
				ChargeResponseData response = charge.DebitKsn();
				Assert.Equal("OK1234", response.ApprovalCode());
				Assert.Equal("APPROVED".PadRight(32), response.Text());
			}
		}

		[Fact]
		public void TsysHostCaptureSaleIsPostedAndItsReplyParsed()
		{
			using (HostStandIn host = new HostStandIn(true, request =>
				"<SGRSP><A80>12</A80><A81>APPROVAL</A81><A82>00</A82><A84>TAS123</A84><A86>123456789012</A86><A17>7</A17><A88>Y</A88><A43>1234</A43></SGRSP>"))
			{
				EcommerceRequest sale = new EcommerceRequest(new object(), new object());
				sale.Config("ServerURL=" + host.Url);
				((GatewayClient2)sale).SetUserName("887000003193");
				// The user name and routing id are set through a cast to GatewayClient2, so those
				// calls bind to the members declared there.
				sale.SetMerchantId("GENKEY0001");
				((GatewayClient2)sale).SetRoutingId("A1B2C3");
				sale.SetTransactionNumber(7);
				sale.SetDeveloperId("1234");
				CardData2 card = new CardData2();
				card.SetEntryDataSource(2);
				card.SetAccountNumber("5499740000000057");
				card.SetExpirationMonth(12);
				card.SetExpirationYear(2030);
				sale.SetCardData(card);

				sale.SubmitSale();

				string request = host.Requests[0];
				Assert.Contains("<SGREQ>", request);
				Assert.Contains("<A1>887000003193</A1>", request);
				Assert.Contains("<A3>GENKEY0001</A3>", request);
				Assert.Contains("5499740000000057", request);
				// GetMerchantId returns the parsed reply, and A80 12 is read as the batch number.
				ResponseData reply = sale.GetMerchantId();
				Assert.Equal(12, reply.GetBatchNumber());
				Assert.Equal("APPROVAL", reply.GetText());
				Assert.Equal("00", reply.GetCode());
				Assert.Equal("TAS123", reply.GetApprovalCode());
				Assert.Equal("123456789012", reply.GetRetrievalNumber());
			}
		}

		[Fact]
		public void TsysHostCaptureBatchCloseRequestIsBuiltAndItsSummaryRead()
		{
			using (HostStandIn host = new HostStandIn(true, request =>
				"<SGRSP><A80>5</A80><A301>ACCEPTED</A301><A302>00</A302><A303>BATCH CLOSED</A303><A304>121526</A304><A305>101112</A305>" +
				"<A325><B1>VISA</B1><B2>3</B2><B3>1</B3><B4>4500</B4></A325></SGRSP>"))
			{
				BatchReportRequest batch = new BatchReportRequest(new object(), new object());
				batch.Config("ServerURL=" + host.Url);
				((GatewayClient2)batch).SetUserName("887000003193");
				batch.SetMerchantId("GENKEY0001");
				((GatewayClient2)batch).SetRoutingId("A1B2C3");
				// The requested count of 5 goes out as A80 and comes back as A80 in the reply.
				batch.SetRequestedCount(5);

				batch.SendReportOpen();

				string request = host.Requests[0];
				// A10 201 is the fixed value this request is expected to carry.
				Assert.Contains("<A10>201</A10>", request);
				Assert.Contains("<A80>5</A80>", request);
				Assert.Contains("<A3>GENKEY0001</A3>", request);
				// TotalField and ReferenceField return the A301 and A304 values of the reply.
				AccountSummary summary = batch.Summary();
				Assert.Equal(5, summary.GetBatchNumber());
				Assert.Equal("ACCEPTED", summary.TotalField());
				Assert.Equal("121526", summary.ReferenceField());
				Assert.Equal("00", summary.GetCode());
				// Each A325 block of the reply becomes one BatchSummaryData entry, and only the
				// first is checked here.
				BatchSummaryData totals = (BatchSummaryData)batch.EncodeTimestamp()[0];
				Assert.Equal("VISA", totals.GetSummaryType());
				Assert.Equal(3, totals.GetPurchaseCount());
				Assert.Equal("4500", totals.GetNetAmount());
			}
		}

		/// <summary>A Datawire host that approves each Rapid Connect credit request with this authorisation ID.</summary>
		static HostStandIn RapidConnectHost(string authId)
		{
			// The same approval reply is returned for every request, whatever the request
			// contains.
			string gmf = "<GMF xmlns=\"com/firstdata/Merchant/gmfV3.10\"><CreditResponse><RespGrp><RespCode>000</RespCode><AuthID>" + authId + "</AuthID></RespGrp></CreditResponse></GMF>";
			return new HostStandIn(true, request =>
				"<?xml version='1.0'?><Response Version='3'><Status StatusCode='OK'></Status><TransactionResponse><ReturnCode>000</ReturnCode>" +
				"<Payload>" + System.Security.SecurityElement.Escape(gmf) + "</Payload></TransactionResponse></Response>");
		}

		[Fact]
		public void CardValidatorChecksTheNumberLengthOffline()
		{
			ValidatorEngine validator = new ValidatorEngine(new object(), new object());
			validator.Config("ValidationMode=LOCAL");
			validator.SetExpMonth(12);
			validator.SetExpYear(2099);
			// The list covers a spaced 16-digit number, a 15-digit number and a 16-digit number,
			// each of which must pass the length check.
			foreach (string number in new[] { "4111 1111 1111 1111", "378282246310005", "5500000000000004" })
			{
				validator.SetMessage(number);
				validator.ValidateCard();
				Assert.True(validator.IsLengthValid(), number);
			}
			// This 14-digit number must fail the length check.
			validator.SetMessage("41111111111111");
			validator.ValidateCard();
			Assert.False(validator.IsLengthValid());
		}

		[Fact]
		public void OmahaResponseCopiesKeepTheirTextWhenTheOriginalIsResetOrSet()
		{
			TransactionData2 data = new TransactionData2();
			data.SetTransactionCode("A1B2C3");
			// The copy is taken while the original still holds its transaction code.
			TransactionData2 copy = (TransactionData2)data.Copy();
			data.Reset();
			copy.SetAccountData("12.00");
			Assert.Equal("A1B2C3", copy.GetTransactionCode());
			// The copy and the original share no text in either direction. Resetting the original
			// keeps the copy's code, and setting the copy leaves the reset original empty.
			Assert.Equal("", data.GetAccountData());

			BatchTotals totals = new BatchTotals();
			totals.AddCloseText("CLOSE 12.34");
			// After CloneTotals, resetting the original totals must not clear the copy's close
			// text.
			BatchTotals kept = (BatchTotals)totals.CloneTotals();
			totals.ResetTotals();
			Assert.Equal("CLOSE 12.34", kept.GetCloseText());
		}

		[Fact]
		public void ResponseCopiesKeepTheirTextWhenTheOriginalIsResetForTheNextTransaction()
		{
			ResponseData3 fdms = new ResponseData3();
			fdms.SetApprovalCode("123456");
			// Each block below copies an object, resets the original and checks that the copy
			// keeps its values, as a response kept from one transaction must when the engine
			// resets for the next.
			ResponseData3 fdmsCopy = (ResponseData3)fdms.Clone();
			fdms.ResetAll();
			Assert.Equal("123456", fdmsCopy.GetApprovalCode());

			BalanceAmounts ebt = new BalanceAmounts();
			ebt.SetSecondaryBalance(1, "10.00");
			BalanceAmounts ebtCopy = (BalanceAmounts)ebt.Clone();
			ebt.ClearBalances();
			Assert.Equal("10.00", ebtCopy.GetSecondaryBalance());

			EmvTagSet rc = new EmvTagSet();
			rc.SetApprovalCode("OK1234");
			rc.MeasureAid("25.00");
			EmvTagSet rcCopy = (EmvTagSet)rc.Duplicate();
			rc.ResetAll();
			Assert.Equal("OK1234", rcCopy.GetApprovalCode());
			Assert.Equal("25.00", rcCopy.ReadAid());

			GiftResponseData gift = new GiftResponseData();
			gift.SetApprovalCode("G1");
			GiftResponseData giftCopy = (GiftResponseData)gift.Clone();
			gift.ResetAll();
			Assert.Equal("G1", giftCopy.GetApprovalCode());

			ExtendedDataBlock block = new ExtendedDataBlock();
			block.SetCode("00");
			block.SetCardholderName("ANA POP");
			ExtendedDataBlock blockCopy = (ExtendedDataBlock)block.Clone();
			block.Reset();
			// Setting the name on the reset original must not change the copy's name either.
			block.SetCardholderName("ION ION");
			Assert.Equal("00", blockCopy.GetCode());
			Assert.Equal("ANA POP", blockCopy.GetCardholderName());

			AccountSummary summary = new AccountSummary();
			summary.SetTotalField("99.00");
			AccountSummary summaryCopy = (AccountSummary)summary.Clone();
			summary.Reset();
			Assert.Equal("99.00", summaryCopy.TotalField());

			DeviceFields device = new DeviceFields();
			device.AddField("READY");
			DeviceFields deviceCopy = (DeviceFields)device.Clone();
			device.Reset();
			Assert.Equal("READY", deviceCopy.Content());
		}

		[Fact]
		public void RapidConnectSaleSetUpOnTheComponentCarriesItsMerchantId()
		{
			using (HostStandIn host = RapidConnectHost("OK9012"))
			using (nsoftware.InPayDirect.Fdmsrcecommerce component = new nsoftware.InPayDirect.Fdmsrcecommerce())
			{
				component.URL = host.Url;
				component.MerchantId = "991234567890";
				component.MerchantTerminalNumber = "00000001";
				component.GroupId = "10001";
				component.TransactionNumber = "000778";
				component.Card = new nsoftware.InPayDirect.CCCard("4012000033330026", 12, 2030);
				component.TransactionAmount = "1234";
				component.OrderNumber = "ORD43";
				component.MerchantURL = "shop.example";
				component.ReferenceNumber = "REF000000043";
				component.STAN = "000043";
				Assert.Equal("991234567890", component.MerchantId);
				// Sale() stops at the licence check, so the sale runs on the component's own engine.
				CreditTransaction3 engine = (CreditTransaction3)typeof(nsoftware.InPayDirect.Fdmsrcecommerce)
					.GetField("obj", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(component);

				// RunSale sends the sale built from the properties set on the component.
				engine.RunSale();

				// The Auth value is the group id and the merchant id joined without a separator,
				// then a pipe and the terminal number.
				Assert.Contains("<Auth>10001991234567890|00000001</Auth>", host.Requests[0]);
				// The request is escaped inside the Datawire envelope, so MerchID appears in
				// escaped form.
				Assert.Contains("&lt;MerchID&gt;991234567890&lt;/MerchID&gt;", host.Requests[0]);
				Assert.Equal("OK9012", engine.SubmitKeyUpdate().GetApprovalCode());
				engine.ResetState();
				// The component's MerchantId reads back what its engine holds, so resetting the
				// engine empties the property.
				Assert.Equal("", component.MerchantId);
			}
		}

		[Fact]
		public void FdmsOmahaECommerceTimeoutIsTheTimeoutNotTheDirectMarketingType()
		{
			using (nsoftware.InPayDirect.Fdmsomahaecommerce component = new nsoftware.InPayDirect.Fdmsomahaecommerce())
			{
				// The default timeout is 30.
				Assert.Equal(30, component.Timeout);
				nsoftware.InPayDirect.FdmsomahaecommerceDirectMarketingTypes type = component.DirectMarketingType;
				component.Timeout = 3;
				Assert.Equal(3, component.Timeout);
				// Setting Timeout must leave DirectMarketingType unchanged, so the two properties
				// do not share storage.
				Assert.Equal(type, component.DirectMarketingType);
			}
		}

		[Fact]
		public void DatawireStatusOtherThanOkFailsTheTransaction()
		{
			// The status carries no TransactionResponse, so there is no payload to parse.
			using (HostStandIn host = new HostStandIn(true, request =>
				"<?xml version='1.0'?><Response Version='3'><Status StatusCode='AuthenticationError'>Unknown DID</Status></Response>"))
			{
				EbtTransaction2 ebt = new EbtTransaction2(new object(), new object());
				ebt.UseBase64 = true;
				ebt.SetUrl(host.Url);
				ebt.SetMerchantNumber("123456789012");
				ebt.SetTerminalId("000001");
				ebt.ReadTransactionField("000043");
				CardData2 card = ebt.GetCard();
				card.SetEntryDataSource(2);
				card.SetAccountNumber("6035710000000000");
				ebt.SetDebitKsn("FFFF9876543210E00001");
				ebt.SetEncryptedPin("1234567890ABCDEF");
				((BaseTransaction)ebt).SetVoucherNumber("1000");

				EngineException error = Assert.Throws<EngineException>(() => ebt.Sale());
				// A status other than OK fails with code 530, and the status text appears in the
				// error description.
				Assert.Equal(530, error.GetCode());
				Assert.Contains("AuthenticationError", error.GetDescription());
			}
		}

		// Typed result lists

		[Fact]
		public void ResultListAndItsCloneFindAndRemoveTheirItems()
		{
			// The list starts empty and is filled through Add.
			nsoftware.InPayDirect.GlobalSearchResultList list = new nsoftware.InPayDirect.GlobalSearchResultList(new ObjectList(), false);
			list.Add(new nsoftware.InPayDirect.GlobalSearchResult());
			list.Add(new nsoftware.InPayDirect.GlobalSearchResult());
			nsoftware.InPayDirect.GlobalSearchResultList copy = (nsoftware.InPayDirect.GlobalSearchResultList)list.Clone();

			// Remove returns true for an item it holds, and the count drops from 2 to 1.
			Assert.True(list.Remove(list[0]));
			Assert.Equal(1, list.Count);
			// The copy still holds both items after the original lost one, so the copy does not
			// share the original's list.
			Assert.Equal(1, copy.IndexOf(copy[1]));
			Assert.True(copy.Remove(copy[0]));
			Assert.Equal(1, copy.Count);
		}

		[Fact]
		public void ReplaceAllReplacesEveryMatchAndNothingElse()
		{
			// Reply amounts have their commas removed this way.
			PaymentTransaction2 reply = new PaymentTransaction2(new object(), new object());
			TextBuffer amount = new TextBuffer();
			// Both commas of the first amount must go, not only the first comma.
			amount.g("1,234,567.89");
			reply.ReplaceAll(amount, ",", "");
			Assert.Equal("1234567.89", amount.S());
			amount.g("1,234.50");
			reply.ReplaceAll(amount, ",", "");
			Assert.Equal("1234.50", amount.S());
			TextBuffer text = new TextBuffer();
			// A two-character pattern is replaced at each place it occurs, and the text around it
			// is kept.
			text.g("a--b--c");
			reply.ReplaceAll(text, "--", "+");
			Assert.Equal("a+b+c", text.S());
		}

		[Fact]
		public void GlobalPaymentsInitializeKeepsEveryExtDataValue()
		{
			// The three values are escaped elements inside ExtData.
			using (HostStandIn host = new HostStandIn(true, request => "<Response><Result>0</Result><RespMSG>Approved</RespMSG>" +
				"<ExtData>&lt;BatchNum&gt;9&lt;/BatchNum&gt;&lt;TermType&gt;ABC&lt;/TermType&gt;&lt;TraceNum&gt;77&lt;/TraceNum&gt;</ExtData></Response>"))
			{
				GlobalBatchComponent batch = new GlobalBatchComponent(new object(), new object());
				batch.IndexOfServerUrl(host.Url);
				batch.IndexOfResult("merchant");
				batch.SetMessage("secret");

				batch.InitializeBatch();

				ObjectList values = batch.GetTermType();
				// All three values are kept in document order, and the last is read back by its
				// name and value.
				Assert.Equal(3, values.l());
				Assert.Equal("BatchNum", ((NameValuePair2)values.Get(0)).Name());
				Assert.Equal("TraceNum", ((NameValuePair2)values.Get(2)).Name());
				Assert.Equal("77", ((NameValuePair2)values.Get(2)).Value());
			}
		}
	}
}
