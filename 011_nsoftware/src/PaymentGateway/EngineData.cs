using System;

// Engine types that callers name and no file holds. So far only declared (with the
// constructors the callers use) so that the build reaches the method bodies; their members are
// still to be written from their callers (issue 11).
namespace PaymentGateway {
	internal sealed class TransArmorData {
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

	internal class SummaryResultData {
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

	internal class RecordTypeData {
	}

	internal class SettlementResponseData {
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
	}

	internal class EngineComponent {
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
	}

	internal class HostConnection {
	}

	internal sealed class Addenda {
	}

	internal sealed class MimePart {
	}

	internal sealed class WriteContext {
	}

	internal sealed class TextDecoder {
	}

	internal sealed class StoreManager {
	}

	/// <summary>
	/// An elliptic-curve key: exports (x) and imports (P) its parameters.
	/// </summary>
	internal abstract class OX : System.Security.Cryptography.AsymmetricAlgorithm {
		public abstract OP x(bool includePrivate);

		public abstract void P(OP parameters);
	}

	internal sealed class OP {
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
