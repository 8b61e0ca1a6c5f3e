using System;

// Engine types that callers name and no file holds, written from their callers.
namespace PaymentGateway {
	/// <summary>
	/// The First Data TransArmor settings of a transaction: the mode (0 off, 1 encryption and
	/// tokenization, 2 tokenization only), the token and its provider id, and the RSA security key
	/// with its key id that the host hands out and that encrypts the card data in mode 1. The
	/// token travels in an "A0SP" block: the tag followed by the token.
	/// </summary>
	internal sealed class TransArmorData {
		private int mode;
		private int platform;
		private string token = "";
		private string providerId = "";
		private string securityKey = "";
		private string keyId = "";
		private bool keyUpdate;

		public int W() {
			return mode;
		}

		public int O(int value) {
			if (value < 0 || value > 2) {
				throw new EngineException(593, "Invalid TransArmorMode: " + value + ".");
			}
			mode = value;
			return 0;
		}

		/// <summary>The platform whose records the data is written for (0 Nashville, 2 the detail records).</summary>
		public int h(int value) {
			platform = value;
			return 0;
		}

		public string a() {
			return token;
		}

		public int r(string value) {
			token = value ?? "";
			return 0;
		}

		public string M() {
			return providerId;
		}

		public int t(string value) {
			providerId = value ?? "";
			return 0;
		}

		public string g() {
			return securityKey;
		}

		public int E(string value) {
			securityKey = value ?? "";
			return 0;
		}

		public string f() {
			return keyId;
		}

		public int B(string value) {
			keyId = value ?? "";
			return 0;
		}

		/// <summary>Whether the last reply said that the security key was updated.</summary>
		public bool X() {
			return keyUpdate;
		}

		public int k(bool value) {
			keyUpdate = value;
			return 0;
		}

		/// <summary>Clears the token, the provider id, the key and the mode.</summary>
		public int c() {
			mode = 0;
			token = "";
			providerId = "";
			securityKey = "";
			keyId = "";
			keyUpdate = false;
			return 0;
		}

		/// <summary>Writes the token block for a token the request already holds.</summary>
		public int Lh(RecordWriter2 writer) {
			writer.r("A0SP");
			writer.r(token);
			return 0;
		}

		/// <summary>Writes the token block again, as a reversal or a follow-up sends it.</summary>
		public int LL(RecordWriter2 writer) {
			return Lh(writer);
		}

		/// <summary>
		/// Writes the token request block: in mode 1 the card data follows the tag encrypted with
		/// the security key (Base64), in mode 2 the card data goes in clear elsewhere in the
		/// request and the tag alone asks for a token.
		/// </summary>
		public int a(RecordWriter2 writer, int sourceType, string cardData, string terminalId) {
			writer.r("A0SP");
			if (mode == 1) {
				writer.r(Encrypt(cardData));
			}
			return 0;
		}

		/// <summary>Writes the key id.</summary>
		public int f(RecordWriter2 writer) {
			writer.r(keyId);
			return 0;
		}

		/// <summary>Writes the provider id.</summary>
		public int Z(RecordWriter2 writer) {
			writer.r(providerId);
			return 0;
		}

		/// <summary>Writes the provider id and the card data source type (0 keyed, 1 track 1, 2 track 2) of a token request.</summary>
		public int J(RecordWriter2 writer, int sourceType) {
			writer.r(providerId);
			writer.r(sourceType.ToString());
			return 0;
		}

		/// <summary>
		/// Writes the token of a settlement detail: with <paramref name="withSequence"/> the
		/// three-digit sequence number of the detail comes first.
		/// </summary>
		public int y(RecordWriter2 writer, bool withSequence, int sequence) {
			if (withSequence) {
				writer.r((sequence % 1000).ToString("000"));
			}
			writer.r(providerId);
			writer.Z(28);
			writer.r(token);
			return 0;
		}

		/// <summary>Encrypts <paramref name="clearText"/> into <paramref name="block"/> (Base64).</summary>
		public int u(RecordWriter2 block, string clearText, string terminalId) {
			block.h(Encrypt(clearText));
			return 0;
		}

		/// <summary>Reads an "A0SP" or "R0SP" reply block: the token follows the tag.</summary>
		public int LA(string block) {
			if (block != null && block.Length >= 4) {
				token = block.Substring(4);
			}
			return 0;
		}

		/// <summary>
		/// RSA (PKCS#1 v1.5) encryption of <paramref name="clearText"/> with the security key,
		/// Base64 encoded. The key is the Base64 (or PEM) DER of an RSA public key, either bare
		/// (RSAPublicKey) or wrapped (SubjectPublicKeyInfo).
		/// </summary>
		private string Encrypt(string clearText) {
			if (securityKey.Length == 0) {
				throw new EngineException(593, "The TransArmorKey must be set to encrypt card data.");
			}
			System.Security.Cryptography.RSAParameters key;
			try {
				string text = System.Text.RegularExpressions.Regex.Replace(securityKey, "-----[^-]+-----|\\s", "");
				key = ReadPublicKey(Convert.FromBase64String(text));
			} catch (Exception ex) {
				throw new EngineException(ex, 593, "Invalid TransArmorKey: " + ex.Message);
			}
			using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider()) {
				rsa.ImportParameters(key);
				return Convert.ToBase64String(rsa.Encrypt(KeyEncoding.kt(clearText), false));
			}
		}

		private static System.Security.Cryptography.RSAParameters ReadPublicKey(byte[] der) {
			int pos = 0;
			ReadHeader(der, ref pos, 0x30);
			if (der[pos] == 0x30) {
				// SubjectPublicKeyInfo: skip the algorithm, open the bit string.
				pos += 1;
				int length = ReadLength(der, ref pos);
				pos += length;
				ReadHeader(der, ref pos, 0x03);
				pos++;
				ReadHeader(der, ref pos, 0x30);
			}
			System.Security.Cryptography.RSAParameters key = new System.Security.Cryptography.RSAParameters();
			key.Modulus = ReadInteger(der, ref pos);
			key.Exponent = ReadInteger(der, ref pos);
			return key;
		}

		private static int ReadHeader(byte[] der, ref int pos, byte tag) {
			if (der[pos] != tag) {
				throw new FormatException("unexpected DER tag " + der[pos] + ".");
			}
			pos++;
			int length = ReadLength(der, ref pos);
			return pos + length;
		}

		private static int ReadLength(byte[] der, ref int pos) {
			int first = der[pos++];
			if (first < 0x80) {
				return first;
			}
			int length = 0;
			for (int i = 0; i < (first & 0x7f); i++) {
				length = (length << 8) | der[pos++];
			}
			return length;
		}

		private static byte[] ReadInteger(byte[] der, ref int pos) {
			int end = ReadHeader(der, ref pos, 0x02);
			int start = pos;
			while (start < end - 1 && der[start] == 0) {
				start++;
			}
			byte[] value = new byte[end - start];
			Array.Copy(der, start, value, 0, value.Length);
			pos = end;
			return value;
		}
	}

	/// <summary>
	/// The reply of a Global Payments debit network lookup (ValidatorEngine.GetNetworkId), read by GlobalNetworkResponse.
	/// </summary>
	internal class NetworkInfoData : ICloneable, IDisposable {
		private string code = "";
		private string responseMessage = "";
		private string networkId = "";
		private string authorizerNumber = "";
		private string networkName = "";
		private string offlineSupportedText = "";

		public NetworkInfoData() {
		}

		public string GetCode() {
			return code;
		}

		public void X(string value) {
			code = value ?? "";
		}

		public void O(string value) {
			responseMessage = value ?? "";
		}

		public string GetNetworkId() {
			return networkId;
		}

		public void k(string value) {
			networkId = value ?? "";
		}

		public string GetAuthorizerNumber() {
			return authorizerNumber;
		}

		public void y(string value) {
			authorizerNumber = value ?? "";
		}

		public string GetNetworkName() {
			return networkName;
		}

		public void a(string value) {
			networkName = value ?? "";
		}

		public void c(string value) {
			offlineSupportedText = value ?? "";
		}

		/// <summary>
		/// Clears the values.
		/// </summary>
		public virtual int g() {
			code = "";
			responseMessage = "";
			networkId = "";
			authorizerNumber = "";
			networkName = "";
			offlineSupportedText = "";
			return 0;
		}

		public bool GetOfflineSupported() {
			return GlobalPaymentsBase.IsTrueValue(offlineSupportedText);
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// The batch summary of a Global Payments batch reply (GlobalBatchComponent), read by GlobalBatchResponse.
	/// </summary>
	internal class BatchResponseCore : ICloneable, IDisposable {
		private string code = "";
		private string message = "";
		private string messageDetail = "";
		private string approvalCode = "";
		private string batchNumber = "";
		private string netTransAmount = "";
		private string settleDate = "";
		private int netTransCount = 0;

		public BatchResponseCore() {
		}

		public string GetCode() {
			return code;
		}

		public void c(string value) {
			code = value ?? "";
		}

		public string GetMessage() {
			return message;
		}

		public void O(string value) {
			message = value ?? "";
		}

		public string GetMessageDetail() {
			return messageDetail;
		}

		public void M(string value) {
			messageDetail = value ?? "";
		}

		public string GetApprovalCode() {
			return approvalCode;
		}

		public void v(string value) {
			approvalCode = value ?? "";
		}

		public string GetBatchNumber() {
			return batchNumber;
		}

		public void I(string value) {
			batchNumber = value ?? "";
		}

		public string GetNetTransAmount() {
			return netTransAmount;
		}

		public void t(string value) {
			netTransAmount = value ?? "";
		}

		public string GetSettleDate() {
			return settleDate;
		}

		public void k(string value) {
			settleDate = value ?? "";
		}

		public int GetNetTransCount() {
			return netTransCount;
		}

		public void D(int value) {
			netTransCount = value;
		}

		/// <summary>
		/// Clears the values.
		/// </summary>
		public virtual int E() {
			code = "";
			message = "";
			messageDetail = "";
			approvalCode = "";
			batchNumber = "";
			netTransAmount = "";
			settleDate = "";
			netTransCount = 0;
			return 0;
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// The sale, refund and net totals of one card type in a Global Payments batch reply, read by GlobalBatchTotals.
	/// </summary>
	internal class BatchTotalsCore : ICloneable, IDisposable {
		private string saleAmount = "";
		private string refundAmount = "";
		private string netAmount = "";
		private int saleCount = 0;
		private int refundCount = 0;
		private int netCount = 0;

		public BatchTotalsCore() {
		}

		public string GetSaleAmount() {
			return saleAmount;
		}

		public void y(string value) {
			saleAmount = value ?? "";
		}

		public string GetRefundAmount() {
			return refundAmount;
		}

		public void t(string value) {
			refundAmount = value ?? "";
		}

		public string GetNetAmount() {
			return netAmount;
		}

		public void f(string value) {
			netAmount = value ?? "";
		}

		public int GetSaleCount() {
			return saleCount;
		}

		public int GetRefundCount() {
			return refundCount;
		}

		public void p(int value) {
			refundCount = value;
		}

		public int GetNetCount() {
			return netCount;
		}

		/// <summary>
		/// Clears the values.
		/// </summary>
		public virtual int c() {
			saleAmount = "";
			refundAmount = "";
			netAmount = "";
			saleCount = 0;
			refundCount = 0;
			netCount = 0;
			return 0;
		}

		private static int Count(string value) {
			int count;
			return int.TryParse((value ?? "").Trim(), out count) ? count : 0;
		}

		public void a(string value) {
			saleCount = Count(value);
		}

		public void g(string value) {
			refundCount = Count(value);
		}

		public void J(string value) {
			netCount = Count(value);
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// One transaction of a Global Payments search reply: ReportRequest sets the reply's elements, GlobalSearchResult reads them.
	/// </summary>
	internal class NativeSearchResult : ICloneable, IDisposable {
		private string approvalCode = "";
		private string authorizedAmount = "";
		private string avsResultCode = "";
		private string batchNumber = "";
		private string cardExpDate = "";
		private string cardNumber = "";
		private string cardType = "";
		private string cashBackAmount = "";
		private string customerId = "";
		private string cvvResultCode = "";
		private string hostCode = "";
		private string invoiceNumber = "";
		private string lastModified = "";
		private string nameOnCard = "";
		private string originalPNRef = "";
		private string pnRef = "";
		private string customerZip = "";
		private string registerNumber = "";
		private string responseCode = "";
		private string responseMessage = "";
		private string processorId = "";
		private string customerStreet = "";
		private string gratuityAmount = "";
		private string totalAmount = "";
		private string transactionId = "";
		private string transactionDate = "";
		private string transactionType = "";
		private string userId = "";
		private string clientIP = "";
		private string error = "";
		private string paymentType = "";
		private string resellerKey = "";
		private string settleDate = "";
		private string transactionKey = "";
		private string vendorNumber = "";
		private int entryMode = 0;
		private bool cardPresent = false;
		private bool settleFlag = false;
		private bool voidFlag = false;

		public NativeSearchResult() {
		}

		public string GetApprovalCode() {
			return approvalCode;
		}

		public void c(string value) {
			approvalCode = value ?? "";
		}

		public string GetAuthorizedAmount() {
			return authorizedAmount;
		}

		public void M(string value) {
			authorizedAmount = value ?? "";
		}

		public string GetAVSResultCode() {
			return avsResultCode;
		}

		public void S(string value) {
			avsResultCode = value ?? "";
		}

		public string GetBatchNumber() {
			return batchNumber;
		}

		public void k(string value) {
			batchNumber = value ?? "";
		}

		public string GetCardExpDate() {
			return cardExpDate;
		}

		public void u(string value) {
			cardExpDate = value ?? "";
		}

		public string GetCardNumber() {
			return cardNumber;
		}

		public void W(string value) {
			cardNumber = value ?? "";
		}

		public string GetCardType() {
			return cardType;
		}

		public void X(string value) {
			cardType = value ?? "";
		}

		public string GetCashBackAmount() {
			return cashBackAmount;
		}

		public void Q(string value) {
			cashBackAmount = value ?? "";
		}

		public string GetCustomerId() {
			return customerId;
		}

		public void h(string value) {
			customerId = value ?? "";
		}

		public string GetCVVResultCode() {
			return cvvResultCode;
		}

		public void g(string value) {
			cvvResultCode = value ?? "";
		}

		public string GetHostCode() {
			return hostCode;
		}

		public void TT(string value) {
			hostCode = value ?? "";
		}

		public string GetInvoiceNumber() {
			return invoiceNumber;
		}

		public void Tc(string value) {
			invoiceNumber = value ?? "";
		}

		public string GetLastModified() {
			return lastModified;
		}

		public void Tj(string value) {
			lastModified = value ?? "";
		}

		public string GetNameOnCard() {
			return nameOnCard;
		}

		public void TM(string value) {
			nameOnCard = value ?? "";
		}

		public string GetOriginalPNRef() {
			return originalPNRef;
		}

		public void TS(string value) {
			originalPNRef = value ?? "";
		}

		public string GetPNRef() {
			return pnRef;
		}

		public void TL(string value) {
			pnRef = value ?? "";
		}

		public string GetCustomerZip() {
			return customerZip;
		}

		public void D(string value) {
			customerZip = value ?? "";
		}

		public string GetRegisterNumber() {
			return registerNumber;
		}

		public void TA(string value) {
			registerNumber = value ?? "";
		}

		public string GetResponseCode() {
			return responseCode;
		}

		public void Tk(string value) {
			responseCode = value ?? "";
		}

		public string GetResponseMessage() {
			return responseMessage;
		}

		public void Tb(string value) {
			responseMessage = value ?? "";
		}

		public string GetProcessorId() {
			return processorId;
		}

		public void TQ(string value) {
			processorId = value ?? "";
		}

		public string GetCustomerStreet() {
			return customerStreet;
		}

		public void r(string value) {
			customerStreet = value ?? "";
		}

		public string GetGratuityAmount() {
			return gratuityAmount;
		}

		public void Ti(string value) {
			gratuityAmount = value ?? "";
		}

		public string GetTotalAmount() {
			return totalAmount;
		}

		public void TW(string value) {
			totalAmount = value ?? "";
		}

		public string GetTransactionId() {
			return transactionId;
		}

		public void Th(string value) {
			transactionId = value ?? "";
		}

		public string GetTransactionDate() {
			return transactionDate;
		}

		public void Tn(string value) {
			transactionDate = value ?? "";
		}

		public string GetTransactionType() {
			return transactionType;
		}

		public void TV(string value) {
			transactionType = value ?? "";
		}

		public string GetUserId() {
			return userId;
		}

		public void TX(string value) {
			userId = value ?? "";
		}

		public string GetClientIP() {
			return clientIP;
		}

		public string GetError() {
			return error;
		}

		public string GetPaymentType() {
			return paymentType;
		}

		public string GetResellerKey() {
			return resellerKey;
		}

		public string GetSettleDate() {
			return settleDate;
		}

		public string GetTransactionKey() {
			return transactionKey;
		}

		public string GetVendorNumber() {
			return vendorNumber;
		}

		public int GetEntryMode() {
			return entryMode;
		}

		public bool GetCardPresent() {
			return cardPresent;
		}

		public void TY(bool value) {
			cardPresent = value;
		}

		public bool GetSettleFlag() {
			return settleFlag;
		}

		public void Tu(bool value) {
			settleFlag = value;
		}

		public bool GetVoidFlag() {
			return voidFlag;
		}

		public void TP(bool value) {
			voidFlag = value;
		}

		/// <summary>The entry mode of the reply: 1 manual (keyed), 2 swiped, 0 not given.</summary>
		public void TF(string value) {
			string mode = (value ?? "").ToLowerInvariant();
			entryMode = mode.IndexOf("manual") >= 0 || mode.IndexOf("key") >= 0 ? 1 : mode.IndexOf("swipe") >= 0 ? 2 : 0;
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// The totals of one payment type in a Global Payments batch summary, read by GlobalSummaryResult.
	/// </summary>
	internal class SummaryResultData : ICloneable {
		private string authorizationAmount = "";
		private int authorizationCount;
		private string captureAmount = "";
		private int captureCount;
		private string forceCaptureAmount = "";
		private int forceCaptureCount;
		private string paymentType = "";
		private string postAuthAmount = "";
		private int postAuthCount;
		private string refundAmount = "";
		private int refundCount;
		private string repeatSaleAmount = "";
		private int repeatSaleCount;
		private string saleAmount = "";
		private int saleCount;
		private int totalCount;

		public string GetAuthorizationAmount() {
			return authorizationAmount;
		}

		public int GetAuthorizationCount() {
			return authorizationCount;
		}

		public string GetCaptureAmount() {
			return captureAmount;
		}

		public int GetCaptureCount() {
			return captureCount;
		}

		public string GetForceCaptureAmount() {
			return forceCaptureAmount;
		}

		public int GetForceCaptureCount() {
			return forceCaptureCount;
		}

		public string GetPaymentType() {
			return paymentType;
		}

		public string GetPostAuthAmount() {
			return postAuthAmount;
		}

		public int GetPostAuthCount() {
			return postAuthCount;
		}

		public string GetRefundAmount() {
			return refundAmount;
		}

		public int GetRefundCount() {
			return refundCount;
		}

		public string GetRepeatSaleAmount() {
			return repeatSaleAmount;
		}

		public int GetRepeatSaleCount() {
			return repeatSaleCount;
		}

		public string GetSaleAmount() {
			return saleAmount;
		}

		public int GetSaleCount() {
			return saleCount;
		}

		public int GetTotalCount() {
			return totalCount;
		}

		public object Clone() {
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// One row of a Global Payments summary report (ReportRequest): the card and transaction type label, and the authorized and settled amounts and counts.
	/// </summary>
	internal class SummaryRow : ICloneable, IDisposable {
		private string label = "";
		private string authAmount = "";
		private string settleAmount = "";
		private int transactionCount = 0;
		private int settleCount = 0;

		public SummaryRow() {
		}

		public string GetLabel() {
			return label;
		}

		public void J(string value) {
			label = value ?? "";
		}

		public string GetAuthAmount() {
			return authAmount;
		}

		public void X(string value) {
			authAmount = value ?? "";
		}

		public string GetSettleAmount() {
			return settleAmount;
		}

		public void O(string value) {
			settleAmount = value ?? "";
		}

		public int GetTransactionCount() {
			return transactionCount;
		}

		public void S(int value) {
			transactionCount = value;
		}

		public int GetSettleCount() {
			return settleCount;
		}

		public void y(int value) {
			settleCount = value;
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// The reply to an FDMS settlement (FdmsSettlement.BuildRequest): the Datawire status and
	/// return code, the batch status text and the batch number.
	/// </summary>
	internal class SettlementResponseData : ICloneable {
		private string datawireStatus = "";
		private string datawireReturnCode = "";
		private string batchStatus = "";
		private string batchNumber = "";

		public SettlementResponseData() {
		}

		public SettlementResponseData(string datawireStatus, string datawireReturnCode, string batchStatus, string batchNumber) {
			this.datawireStatus = datawireStatus;
			this.datawireReturnCode = datawireReturnCode;
			this.batchStatus = batchStatus;
			this.batchNumber = batchNumber;
		}

		public string GetDatawireStatus() {
			return datawireStatus;
		}

		public string GetDatawireReturnCode() {
			return datawireReturnCode;
		}

		public string GetBatchStatus() {
			return batchStatus;
		}

		public string GetBatchNumber() {
			return batchNumber;
		}

		public object Clone() {
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// The reply to a Global Payments transaction: IRegisterSettings.ParseResponse sets the elements of the reply, the response classes read them.
	/// </summary>
	internal class RequestData : ICloneable, IDisposable {
		private string data = "";
		private string code = "";
		private string message = "";
		private string messageDetail = "";
		private string approvalCode = "";
		private string pnRef = "";
		private string hostCode = "";
		private string cvvResultCode = "";
		private string cvvResultMessage = "";
		private string avsResultCode = "";
		private string avsResultMessage = "";
		private string cardType = "";
		private string invoiceNumber = "";
		private string batchNumber = "";
		private string authorizedAmount = "";
		private string balanceDue = "";
		private string balance = "";
		private string merchantCode = "";
		private string transactionId = "";
		private string validationCode = "";
		private string ticketNumber = "";
		private string commercialCardText = "";

		public RequestData() {
		}

		public string GetData() {
			return data;
		}

		public void Lp(string value) {
			data = value ?? "";
		}

		public string GetCode() {
			return code;
		}

		public void M(string value) {
			code = value ?? "";
		}

		public string GetMessage() {
			return message;
		}

		public void B(string value) {
			message = value ?? "";
		}

		public string GetMessageDetail() {
			return messageDetail;
		}

		public void g(string value) {
			messageDetail = value ?? "";
		}

		public string GetApprovalCode() {
			return approvalCode;
		}

		public void S(string value) {
			approvalCode = value ?? "";
		}

		public string GetPNRef() {
			return pnRef;
		}

		public void Lh(string value) {
			pnRef = value ?? "";
		}

		public string GetHostCode() {
			return hostCode;
		}

		public void y(string value) {
			hostCode = value ?? "";
		}

		public string GetCVVResultCode() {
			return cvvResultCode;
		}

		public void X(string value) {
			cvvResultCode = value ?? "";
		}

		public string GetCVVResultMessage() {
			return cvvResultMessage;
		}

		public void c(string value) {
			cvvResultMessage = value ?? "";
		}

		public string GetAVSResultCode() {
			return avsResultCode;
		}

		public void p(string value) {
			avsResultCode = value ?? "";
		}

		public string GetAVSResultMessage() {
			return avsResultMessage;
		}

		public void f(string value) {
			avsResultMessage = value ?? "";
		}

		public string GetCardType() {
			return cardType;
		}

		public void v(string value) {
			cardType = value ?? "";
		}

		public string GetInvoiceNumber() {
			return invoiceNumber;
		}

		public void h(string value) {
			invoiceNumber = value ?? "";
		}

		public string GetBatchNumber() {
			return batchNumber;
		}

		public void u(string value) {
			batchNumber = value ?? "";
		}

		public string GetAuthorizedAmount() {
			return authorizedAmount;
		}

		public void E(string value) {
			authorizedAmount = value ?? "";
		}

		public string GetBalanceDue() {
			return balanceDue;
		}

		public void Q(string value) {
			balanceDue = value ?? "";
		}

		public string GetBalance() {
			return balance;
		}

		public void LA(string value) {
			balance = value ?? "";
		}

		public string GetMerchantCode() {
			return merchantCode;
		}

		public void LE(string value) {
			merchantCode = value ?? "";
		}

		public string GetTransactionId() {
			return transactionId;
		}

		public void LS(string value) {
			transactionId = value ?? "";
		}

		public string GetValidationCode() {
			return validationCode;
		}

		public void Lj(string value) {
			validationCode = value ?? "";
		}

		public string GetTicketNumber() {
			return ticketNumber;
		}

		public void LL(string value) {
			ticketNumber = value ?? "";
		}

		public void Lf(string value) {
			commercialCardText = value ?? "";
		}

		/// <summary>
		/// Clears the values.
		/// </summary>
		public virtual int KL() {
			data = "";
			code = "";
			message = "";
			messageDetail = "";
			approvalCode = "";
			pnRef = "";
			hostCode = "";
			cvvResultCode = "";
			cvvResultMessage = "";
			avsResultCode = "";
			avsResultMessage = "";
			cardType = "";
			invoiceNumber = "";
			batchNumber = "";
			authorizedAmount = "";
			balanceDue = "";
			balance = "";
			merchantCode = "";
			transactionId = "";
			validationCode = "";
			ticketNumber = "";
			commercialCardText = "";
			return 0;
		}

		/// <summary>Whether the card is a commercial card, as the reply's GetCommercialCard says.</summary>
		public bool GetCommercialCard() {
			return GlobalPaymentsBase.IsTrueValue(commercialCardText);
		}

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}

	/// <summary>
	/// Base of the offline detail and addendum records: the length and number helpers and the
	/// field writer of IEngineAccess.
	/// </summary>
	internal class BaseRequest : IEngineAccess {
		public BaseRequest() : base(new object()) {
		}

		/// <summary>
		/// Appends a tagged field of an addendum record: the tag, the value (at most
		/// <paramref name="maxLength"/> characters) and the field separator (28). An empty value
		/// is left out, or is an error when the field is <paramref name="required"/>.
		/// </summary>
		protected internal int b(RecordWriter2 record, string tag, string value, int maxLength, bool required) {
			if (D(value) == 0) {
				if (required) {
					throw new EngineException(593, "Addendum field " + tag + " is required.");
				}
				return 0;
			}
			if (value.Length > maxLength) {
				throw new EngineException(593, "Addendum field " + tag + " exceeds " + maxLength + " characters.");
			}
			record.r(tag);
			record.r(value);
			record.Z(28);
			return 0;
		}

		/// <summary>A tagged amount field (implied decimals, or a flag that goes with one), as <see cref="b"/>.</summary>
		protected internal int Q(RecordWriter2 record, string tag, string value, int maxLength, bool required) {
			return b(record, tag, value, maxLength, required);
		}

		/// <summary>A tagged whole-number field, as <see cref="b"/>.</summary>
		protected internal int k(RecordWriter2 record, string tag, int value, int maxLength, bool required) {
			return b(record, tag, value.ToString(), maxLength, required);
		}

		/// <summary>A tagged one-character flag field.</summary>
		protected internal int f(RecordWriter2 record, string tag, char value) {
			return b(record, tag, value.ToString(), 1, true);
		}

		/// <summary>Ends an addendum record: the separator after its last field is dropped.</summary>
		protected internal int E(RecordWriter2 record) {
			if (record.J() > 0 && record.Vf(record.J() - 1) == (char)28) {
				record.f(0, record.J() - 1);
			}
			return 0;
		}
	}

	/// <summary>Base of the engine's value records that the public layer copies.</summary>
	internal class EngineComponent : ICloneable {
		/// <summary>A shallow copy.</summary>
		public object Clone() {
			return MemberwiseClone();
		}
	}

	/// <summary>The character kinds of FieldWriter.B: a normal field takes any text, a limited one digits only.</summary>
	internal static class BAH {
		public const int normal = 0;
		public const int limit = 1;
	}

	/// <summary>The card type codes that GetCardTypeCode returns (CardBrand.O): 1 Visa, 2 MasterCard, 3 American Express.</summary>
	internal static class MerchCatInd {
		public const int Visa = 1;
		public const int MasterCard = 2;
		public const int American_Express = 3;
	}

	/// <summary>
	/// A forward-reading byte stream; the MIME reader stacks these on each other.
	/// </summary>
	internal abstract class DataStream {
		public abstract int ReadByte();

		public virtual int Read(byte[] buffer) {
			return Read(buffer, 0, buffer.Length);
		}

		public abstract int Read(byte[] buffer, int offset, int count);

		/// <summary>
		/// Skips <paramref name="offset"/> bytes forward and returns how many were skipped.
		/// </summary>
		public virtual long Seek(long offset) {
			long skipped = 0;
			while (skipped < offset && ReadByte() != -1) {
				skipped++;
			}
			return skipped;
		}

		public virtual void Flush() {
		}

		/// <summary>Writes bytes; a stream that only reads cannot.</summary>
		public virtual void K(byte[] buffer, int offset, int count) {
			throw new System.IO.IOException("The stream cannot be written.");
		}

		/// <summary>The bytes left to read, where the stream knows it.</summary>
		public virtual int Y() {
			return 0;
		}
	}

	/// <summary>
	/// A TCP connection of the transport over a socket that is already connected (given to the
	/// constructor), or one that the transport opens itself when the socket is null.
	/// </summary>
	internal class HostConnection : ClientBase {
		public HostConnection(object owner, System.Net.Sockets.Socket socket, object syncRoot) : base(owner, syncRoot) {
			if (socket != null) {
				Adopt(socket);
			}
		}
	}

	/// <summary>
	/// An elliptic-curve key: exports (x) and imports (P) its parameters.
	/// </summary>
	internal abstract class OX : System.Security.Cryptography.AsymmetricAlgorithm {
		public abstract OP x(bool includePrivate);

		public abstract void P(OP parameters);
	}

	/// <summary>
	/// The parameters of an elliptic-curve key: the curve (b), the public point X (c) and Y (v),
	/// and the private scalar (n), big-endian.
	/// </summary>
	internal sealed class OP {
		public int b;
		public byte[] c;
		public byte[] v;
		public byte[] n;
	}

	/// <summary>
	/// Receives what a certificate store manager finds while it lists or imports a store.
	/// </summary>
	internal interface IImportListener {
		void R(byte[] data, string label, string issuer, string subject, int index, int count);
		void R(byte[] data, string label, string issuer, string subject, bool hasPrivateKey);
		void R(string text, int code, string info, int flags);
		void R(int code, string message);
		void R(string storeName);
	}
}
