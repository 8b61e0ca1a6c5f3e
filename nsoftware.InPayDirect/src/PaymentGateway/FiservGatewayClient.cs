/*
 * Builds, sends and parses card-account requests such as balance, activation, redemption, lock,
 * void, refund and reversal on top of the FdmsTransaction base class, and manages the key material
 * some of those requests need. A caller sets card, merchant and amount values and then calls a
 * Prepare method, which picks a numeric transaction code from the current flags and hands off to
 * base.SendRequest. The overrides ValidateRequiredFields, WriteRequestBody (WriteHeader then
 * WriteDetails, both made of two-character id/value tokens) and OnTransactionResult check the
 * fields, write the request and parse the reply into the shared response object. transactionCode,
 * lastTransactionCode and lastRequest carry state from one request to the next, so a reversal can
 * refer to the request before it. GenerateMerchantKeyPair, GenerateWorkingKey and the EAN
 * encryption in WriteDetails form a separate key path whose results are stored as encoded strings
 * and read back through DecodeKey.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace PaymentGateway {
	internal sealed class FiservGatewayClient : FdmsTransaction {
		public PaymentGateway.GiftResponseData GetSession() {
			// Copies the base return status and code into the response before returning it. The
			// object returned is the shared field itself, so whatever ResetAll does to it at the
			// start of the next request is also seen by a caller still holding it.
			response.SetDatawireStatus(GetReturnStatus());
			response.SetDatawireReturnCode(GetReturnCode());
			return response;
		}
		public PaymentGateway.CardData2 GetCard() {
			return this.card;
		}
		public void SetCard(PaymentGateway.CardData2 value) {
			this.card = value;
		}
		/// <summary>
		/// One response instance is reused for every request; each Prepare method and OnBeforeSend
		/// call ResetAll on it, and GetSession returns this same object.
		/// </summary>
		private PaymentGateway.GiftResponseData response = new PaymentGateway.GiftResponseData();
		/// <summary>
		/// ValidateRequiredFields and WriteHeader need this card's Track1 or AccountNumber for
		/// every code except 10. SetCard may replace it with null, which ValidateRequiredFields
		/// rejects with error 593.
		/// </summary>
		private PaymentGateway.CardData2 card = new PaymentGateway.CardData2();
		/// <summary>
		/// Kept in the range 0 to 3 by SetRedemptionType; PrepareRedemptionRequest maps it to a
		/// transaction code.
		/// </summary>
		private int redemptionType;
		/// <summary>
		/// Kept in the range 0 to 2 by SetVoidType; PrepareVoidRequest maps it to 800, 801 or 802.
		/// </summary>
		private int voidType;
		/// <summary>
		/// Set only when the owner given to the constructor implements IComponentCore4; while it is
		/// null the four event methods do nothing.
		/// </summary>
		private PaymentGateway.IComponentCore4 componentEvents = null;
		/// <summary>
		/// Code of the request being built. RequiresAmount, ValidateRequiredFields, WriteHeader and
		/// WriteDetails all branch on it, so a Prepare method must set it before the send.
		/// </summary>
		private int transactionCode;
		/// <summary>
		/// Code of the last request other than a reversal. PrepareReversalRequest tests it,
		/// WriteHeader embeds it in token F6, and ResetState sets it back to 0, which means nothing
		/// to reverse.
		/// </summary>
		private int lastTransactionCode;
		/// <summary>
		/// Kept at 0 or 1 by SetLockType; 1 selects code 402 and 0 selects 401.
		/// </summary>
		private int lockType;
		private PaymentGateway.TextBuffer alternateMerchantId = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer cardAvailableDate = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer serviceReference = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer submissionId = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer transactionAmount = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer currencyCode = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer terminalSequence = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer cardExpirationDate = new PaymentGateway.TextBuffer();
		/// <summary>
		/// Receives each non-reversal request body through KZ in WriteRequestBody and can also be
		/// set through the LastRequest setting; a reversal reads from it in WriteHeader.
		/// </summary>
		private PaymentGateway.RecordWriter2 lastRequest = new PaymentGateway.RecordWriter2();
		private PaymentGateway.TextBuffer sourceCode = new PaymentGateway.TextBuffer();
		/// <summary>
		/// While true, SetTransactionNumber checks its input and ValidateRequiredFields demands a
		/// transaction number; ResetState turns it on.
		/// </summary>
		private bool checkTransNum;
		/// <summary>
		/// Chooses between retail and non-retail codes and tokens throughout; non-retail requests
		/// may not carry Track1 data and use EAN or SCV tokens instead.
		/// </summary>
		private bool isRetailTransaction;
		private PaymentGateway.TextBuffer user1 = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer user2 = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer echoBack = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer ean = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer scv = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer merchantKeyId = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer fdmsPublicKey = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer merchantPrivateKey = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer merchantPublicKey = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer decryptedWorkingKey = new PaymentGateway.TextBuffer();
		private PaymentGateway.TextBuffer encryptedWorkingKey = new PaymentGateway.TextBuffer();
		/// <summary>
		/// Scratch writer shared across calls to GetClientRef, which calls y on it at the start of
		/// each call.
		/// </summary>
		internal PaymentGateway.RecordWriter2 requestBuilder = new PaymentGateway.RecordWriter2();
		public FiservGatewayClient(object owner, object context) : base(owner, context) {
			if (owner is PaymentGateway.IComponentCore4) {
				this.componentEvents = ((PaymentGateway.IComponentCore4)(owner));
			}
			// ResetState runs here so every field starts from its defaults. An EngineException
			// from it is swallowed so construction still succeeds, but any assignments after the
			// failing step are then left undone.
			try {
				this.ResetState();
			}
			catch (PaymentGateway.EngineException) {
			}
		}
		///<summary>Fires a Status event.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override void LogMessage(string message) {
			// Status, Error, Connected and Disconnected are forwarded only to an IComponentCore4
			// owner; with any other owner they are dropped without error.
			if (this.componentEvents != null) {
				this.componentEvents.FireStatus(message);
			}
		}
		///<summary>Fires an Error event.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override void OnError(int code, string description) {
			if (this.componentEvents != null) {
				this.componentEvents.FireError(code, description);
			}
		}
		///<summary>Fires a Connected event.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override void OnConnected(int code, string description) {
			if (this.componentEvents != null) {
				this.componentEvents.FireConnected(code, description);
			}
		}
		///<summary>Fires a Disconnected event.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override void OnDisconnected(int code, string description) {
			if (this.componentEvents != null) {
				this.componentEvents.FireDisconnected(code, description);
			}
		}
		public string GetAlternateMerchantId() {
			return this.alternateMerchantId.S();
		}
		public string GetServiceReference() {
			return this.serviceReference.S();
		}
		public string GetSubmissionId() {
			return this.submissionId.S();
		}
		public string GetTransactionNumber() {
			return this.transactionAmount.S();
		}
		public int SendRequest() {
			return this.redemptionType;
		}
		public int GetVoidType() {
			return this.voidType;
		}
		public string GetTerminalSequence() {
			return this.terminalSequence.S();
		}
		public int GetLockType() {
			return this.lockType;
		}
		public string SubmitKeyUpdate() {
			return this.ean.S();
		}
		public string GetScv() {
			return this.scv.S();
		}
		public string GetAllowPartialAuths() {
			return this.merchantKeyId.S();
		}
		public string GetMerchantPrivateKey() {
			return this.merchantPrivateKey.S();
		}
		public string GetMerchantPublicKey() {
			return this.merchantPublicKey.S();
		}
		public string GetFdmsPublicKey() {
			return this.fdmsPublicKey.S();
		}
		public string GetDecryptedWorkingKey() {
			return this.decryptedWorkingKey.S();
		}
		public string GetEncryptedWorkingKey() {
			return this.encryptedWorkingKey.S();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetTransactionNumber(string value) {
			// With checking off, the value goes straight through g with no length or format test.
			if (!this.checkTransNum) {
				return base.transactionNumber.g(value);
			}
			// Values for which D exceeds 7 are rejected with error 593 before any character is
			// examined.
			if (((PaymentGateway.IEngineAccess)(this)).D(value) > 7) {
				throw new PaymentGateway.EngineException(593, "The TransactionNumber may be a maximum of 7 characters in length.");
			}
			// Digits are always allowed, and a leading 'X' allows hexadecimal letters A-F and a-f
			// in the rest of the value. For example "X1aF" passes, "12A" fails at 'A' because
			// there is no leading X, and "1X" fails because X counts only at index 0. An empty
			// value passes, since the loop runs zero times.
			bool isHex = false;
			for (int index = (int)((long)(0)); index < value.Length; index++) {
				if ((index == 0) && (value[((int)((long)(index)))] == 'X')) {
					isHex = true;
					continue;
				}
				if ((((value[((int)((long)(index)))] >= '0') && (value[((int)((long)(index)))] <= '9')) || (isHex && (value[((int)((long)(index)))] >= 'A') && (value[((int)((long)(index)))] <= 'F'))) || (isHex && (value[((int)((long)(index)))] >= 'a') && (value[((int)((long)(index)))] <= 'f'))) {
					continue;
				}
				throw new PaymentGateway.EngineException(593, "Invalid format for TransactionNumber.");
			}
			// Values that pass the checks are stored through FieldWriter.W with the limit 7 rather
			// than through g.
			return PaymentGateway.FieldWriter.W(base.transactionNumber, value, 7);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetAlternateMerchantId(string value) {
			return this.alternateMerchantId.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetServiceReference(string value) {
			return this.serviceReference.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int ReadTransactionField(string value) {
			return this.submissionId.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetTerminalSequence(string value) {
			return this.terminalSequence.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetTransactionAmount(string value) {
			// A value for which D is 0 is stored as well; any other value must pass FieldWriter.Z,
			// or error 593 is thrown and the stored amount stays as it was.
			if ((((PaymentGateway.IEngineAccess)(this)).D(value) == 0) || PaymentGateway.FieldWriter.Z(value)) {
				return this.transactionAmount.g(value);
			}
			throw new PaymentGateway.EngineException(593, "TransactionAmount must be formatted as a positive integer with an implied decimal point.");
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetRedemptionType(int value) {
			// Returns 0 on success; an out-of-range value throws and leaves the stored type
			// unchanged, as in SetVoidType and SetLockType.
			if ((value >= ((int)((long)(0)))) && (value < ((int)((long)(4))))) {
				this.redemptionType = value;
				return ((int)((long)(0)));
			}
			throw new PaymentGateway.EngineException(593, "Invalid RedemptionType.");
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetVoidType(int value) {
			if ((value >= ((int)((long)(0)))) && (value < ((int)((long)(3))))) {
				this.voidType = value;
				return ((int)((long)(0)));
			}
			throw new PaymentGateway.EngineException(593, "Invalid VoidType.");
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetLockType(int value) {
			if ((value >= ((int)((long)(0)))) && (value < ((int)((long)(2))))) {
				this.lockType = value;
				return ((int)((long)(0)));
			}
			throw new PaymentGateway.EngineException(-1, "Invalid LockType.");
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetEan(string value) {
			return this.ean.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetScv(string value) {
			return this.scv.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetMerchantKeyId(string value) {
			return this.merchantKeyId.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetMerchantPrivateKey(string value) {
			return this.merchantPrivateKey.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetMerchantPublicKey(string value) {
			return this.merchantPublicKey.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetFdmsPublicKey(string value) {
			return this.fdmsPublicKey.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetDecryptedWorkingKey(string value) {
			return this.decryptedWorkingKey.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int SetEncryptedWorkingKey(string value) {
			return this.encryptedWorkingKey.g(value);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareBalanceRequest() {
			// Like every Prepare method except the reversal, this clears the response, sets
			// transactionCode, records it in lastTransactionCode and then calls base.SendRequest.
			// The recorded code is what a later PrepareReversalRequest checks.
			this.response.ResetAll();
			// Retail selects 100 and non-retail selects 104. Both can be reversed, and WriteHeader
			// writes token 04 for both, even though RequiresAmount is false for them.
			if (this.isRetailTransaction) {
				this.transactionCode = 100;
			}
			else {
				this.transactionCode = 104;
			}
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareCancelRequest() {
			this.response.ResetAll();
			// Code 400 is not in the reversible list, so a reversal right after this throws
			// "Previous transaction is not reversable."
			this.transactionCode = 400;
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public void GenerateMerchantKeyPair() {
			// The modulus comes from DecodeKey of the same literal that DeriveWorkingKeys decodes,
			// and the private value is 128 bytes from FillRandom. The public value is J of
			// generator 5 with that exponent and modulus, turned into bytes by CryptoApi.s.
			// DeriveWorkingKeys makes the matching J call with a peer public value as the base, so
			// the private key made here pairs with the peer public key in GenerateWorkingKey.
			PaymentGateway.TextBuffer modulusBuffer = new PaymentGateway.TextBuffer();
			PaymentGateway.TextBuffer privateKey = new PaymentGateway.TextBuffer();
			PaymentGateway.TextBuffer publicKey = new PaymentGateway.TextBuffer();
			DecodeKey("", modulusBuffer);
			FillRandom(privateKey, 128);
			BigNumber modulus = new BigNumber(1, modulusBuffer.B());
			BigNumber generator = new BigNumber("5");
			BigNumber exponent = new BigNumber(1, privateKey.B());
			BigNumber result = generator.J(exponent, modulus);
			publicKey.a(CryptoApi.s(result));
			// Both merchant key buffers get q before EncodeKey writes into them and y afterwards,
			// the same bracketing GenerateWorkingKey uses for the working-key buffers.
			this.merchantPrivateKey.q();
			this.merchantPublicKey.q();
			EncodeKey(privateKey.B(), privateKey.v(), this.merchantPrivateKey);
			EncodeKey(publicKey.B(), publicKey.v(), this.merchantPublicKey);
			this.merchantPrivateKey.y();
			this.merchantPublicKey.y();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public void GenerateWorkingKey() {
			// Both encoded keys must be set. These checks sit outside the try, so their 593 errors
			// reach the caller unwrapped.
			if (!(((PaymentGateway.IEngineAccess)(this)).D(this.GetMerchantPrivateKey()) != 0)) {
				throw new PaymentGateway.EngineException(593, "MerchantPrivateKey must be set to generate a Working Key.");
			}
			if (!(((PaymentGateway.IEngineAccess)(this)).D(this.GetFdmsPublicKey()) != 0)) {
				throw new PaymentGateway.EngineException(593, "FDMSPublicKey must be set to generate a Working Key.");
			}
			try {
				PaymentGateway.TextBuffer privateKey = new PaymentGateway.TextBuffer();
				PaymentGateway.TextBuffer publicKey = new PaymentGateway.TextBuffer();
				DecodeKey(this.GetMerchantPrivateKey(), privateKey);
				DecodeKey(this.GetFdmsPublicKey(), publicKey);
				// Both decoded keys must have v of 128. These 534 errors are thrown inside the
				// try, so they are caught and rethrown under the general 534 message below.
				if (privateKey.v() != 128) {
					throw new PaymentGateway.EngineException(534, "Merchant private key must be 1024-bit/128 bytes.");
				}
				if (publicKey.v() != 128) {
					throw new PaymentGateway.EngineException(534, "FDMS public key must be 1024-bit/128 bytes.");
				}
				PaymentGateway.TextBuffer workingKey = new PaymentGateway.TextBuffer();
				this.decryptedWorkingKey.q();
				this.encryptedWorkingKey.q();
				// DeriveWorkingKeys fills workingKey with the raw key and writes the already
				// encoded encrypted form straight into encryptedWorkingKey, so only the raw key
				// needs EncodeKey here.
				DeriveWorkingKeys(privateKey, publicKey, workingKey, this.encryptedWorkingKey);
				EncodeKey(workingKey.B(), workingKey.v(), this.decryptedWorkingKey);
				this.decryptedWorkingKey.y();
				this.encryptedWorkingKey.y();
			}
			catch (System.Exception error) {
				// Any failure inside the try, including the size checks and errors from
				// DeriveWorkingKeys, surfaces as a single EngineException 534 carrying the
				// original as its inner exception.
				throw new PaymentGateway.EngineException(error, 534, "Cannot generate Decrypted/Encrypted Merchant working key.");
			}
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareActivateRequest() {
			this.response.ResetAll();
			// Code 300 needs an amount according to RequiresAmount and can be reversed.
			this.transactionCode = 300;
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareLockRequest() {
			this.response.ResetAll();
			// lockType 1 gives 402, which RequiresAmount lists; 0 gives 401, which needs no
			// amount. Neither code can be reversed.
			if (this.lockType == 1) {
				this.transactionCode = 402;
			}
			else {
				this.transactionCode = 401;
			}
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareRedemptionRequest() {
			this.response.ResetAll();
			// Mapping: 0 gives 200 for retail and 202 otherwise, 1 gives 202, 2 gives 600 and 3
			// gives 201. SetRedemptionType allows only 0 to 3, so one case always matches. For
			// example, type 0 with isRetailTransaction false sends 202, the same as type 1. Code
			// 600 can be reversed but is not in RequiresAmount, so no amount is checked and token
			// 04 is not written for it.
			switch (this.redemptionType) {
				case 0:
					if (!this.isRetailTransaction) {
						this.transactionCode = 202;
					}
					else {
						this.transactionCode = 200;
					}
					break;
				case 3:
					this.transactionCode = 201;
					break;
				case 1:
					this.transactionCode = 202;
					break;
				case 2:
					this.transactionCode = 600;
					break;
			}
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareRefundRequest() {
			this.response.ResetAll();
			// Code 700 needs an amount and can be reversed.
			this.transactionCode = 700;
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareVoidRequest() {
			this.response.ResetAll();
			// All three void codes need an amount and can be reversed.
			switch (this.voidType) {
				case 0:
					this.transactionCode = 800;
					break;
				case 1:
					this.transactionCode = 801;
					break;
				case 2:
					this.transactionCode = 802;
					break;
			}
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareReversalRequest() {
			this.response.ResetAll();
			// lastTransactionCode is left unchanged, so WriteHeader can put the reversed code into
			// token F6, and a second reversal in a row passes the same check again.
			this.transactionCode = 704;
			// Only 100, 104, 200, 201, 202, 300, 600, 700, 800, 801, 802 and 10 can be reversed. A
			// value of 0 means nothing has been sent since the last ResetState, and other codes
			// such as 400, 401 and 402 are refused. For example, after PrepareLockRequest with
			// lockType 1 (code 402) this throws "Previous transaction is not reversable."
			if (!(this.lastTransactionCode == 104) && !(this.lastTransactionCode == 100) && !(this.lastTransactionCode == 300) && !(this.lastTransactionCode == 10) && !(this.lastTransactionCode == 202) && !(this.lastTransactionCode == 201) && !(this.lastTransactionCode == 200) && !(this.lastTransactionCode == 700) && !(this.lastTransactionCode == 802) && !(this.lastTransactionCode == 800) && !(this.lastTransactionCode == 801) && !(this.lastTransactionCode == 600)) {
				if (this.lastTransactionCode == 0) {
					throw new PaymentGateway.EngineException(-1, "No previous transaction to reverse.");
				}
				throw new PaymentGateway.EngineException(-1, "Previous transaction is not reversable.");
			}
			// When lastRequest.J() returns 0 the reversal is refused with error -1, because
			// WriteHeader builds the reversal from lastRequest.
			if (this.lastRequest.J() == 0) {
				throw new PaymentGateway.EngineException(-1, "Last request was empty.");
			}
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public int PrepareAssignKeyRequest() {
			this.response.ResetAll();
			// Code 10 is exempt from the card requirement in ValidateRequiredFields and
			// WriteHeader, and WriteHeader requires EncryptedWorkingKey for it.
			this.transactionCode = 10;
			this.lastTransactionCode = this.transactionCode;
			return base.SendRequest();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override int ResetState() {
			// The base state is reset first, then this class's values.
			base.ResetState();
			this.response.ResetAll();
			this.card.ResetCard();
			this.alternateMerchantId.q();
			this.cardAvailableDate.q();
			this.cardExpirationDate.q();
			this.serviceReference.q();
			this.submissionId.q();
			this.transactionAmount.q();
			// Currency defaults to "840", which is also what WriteHeader sends when currencyCode
			// is empty.
			this.currencyCode.g("840");
			this.terminalSequence.q();
			this.cardExpirationDate.q();
			this.lastRequest.y();
			this.sourceCode.q();
			this.redemptionType = 0;
			this.voidType = 0;
			this.transactionCode = 0;
			this.lastTransactionCode = 0;
			this.SetTimeout(30);
			this.SetUrl("https://staging1.datawire.net/sd/");
			// This runs before checkTransNum is set to true below, so it takes whichever branch
			// the flag's previous value selects. During construction the flag is still false and
			// the empty value goes through g unchecked.
			this.SetTransactionNumber("");
			this.lockType = 0;
			base.SetAppId("YOUR_APP_ID");
			// checkTransNum and isRetailTransaction both default to true.
			this.checkTransNum = true;
			this.isRetailTransaction = true;
			this.echoBack.q();
			this.user1.q();
			this.user2.q();
			this.ean.q();
			this.scv.q();
			this.merchantKeyId.q();
			this.merchantPrivateKey.q();
			this.fdmsPublicKey.q();
			this.decryptedWorkingKey.q();
			this.encryptedWorkingKey.q();
			return 0;
		}
		///<summary>Handles reading properties from the control.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		protected internal override string ReadSetting(PaymentGateway.FieldReader reader) {
			// Each branch matches one setting name with reader.c(name). When reader.y() is true
			// the current value is returned as a string; otherwise reader.c() is stored and "" is
			// returned. Names not matched here fall through to base.ReadSetting.
			if (reader.c("CurrencyCode")) {
				if (reader.y()) {
					return this.currencyCode.S();
				}
				else {
					this.currencyCode.g(reader.c());
					return "";
				}
			}
			else {
				if (reader.c("ResponseData")) {
					if (reader.y()) {
						return Response.c();
					}
					else {
						// Setting ResponseData runs the given text through OnTransactionResult,
						// which fills the response from it; reading it returns Response.c().
						this.OnTransactionResult(reader.c());
						return "";
					}
				}
				else {
					if (reader.c("CardAvailableDate")) {
						if (reader.y()) {
							return this.cardAvailableDate.S();
						}
						else {
							this.cardAvailableDate.g(reader.c());
							return "";
						}
					}
					else {
						if (reader.c("CardExpirationDate")) {
							if (reader.y()) {
								return this.cardExpirationDate.S();
							}
							else {
								this.cardExpirationDate.g(reader.c());
								return "";
							}
						}
						else {
							if (reader.c("LastRequest")) {
								if (reader.y()) {
									return this.lastRequest.c();
								}
								else {
									// LastRequest is stored with lastRequest.h rather than g,
									// since it is a RecordWriter2 and not a TextBuffer.
									this.lastRequest.h(reader.c());
									return "";
								}
							}
							else {
								if (reader.c("SourceCode")) {
									if (reader.y()) {
										return this.sourceCode.S();
									}
									else {
										this.sourceCode.g(reader.c());
										return "";
									}
								}
								else {
									if (reader.c("User1")) {
										if (reader.y()) {
											return this.user1.S();
										}
										else {
											this.user1.g(reader.c());
											return "";
										}
									}
									else {
										if (reader.c("User2")) {
											if (reader.y()) {
												return this.user2.S();
											}
											else {
												this.user2.g(reader.c());
												return "";
											}
										}
										else {
											if (reader.c("EchoBack")) {
												if (reader.y()) {
													return this.echoBack.S();
												}
												else {
													this.echoBack.g(reader.c());
													return "";
												}
											}
											else {
												if (reader.c("CheckTransNum")) {
													if (reader.y()) {
														// The boolean settings read back as "True" or
														// "False" and are set through reader.I().
														return this.checkTransNum ? "True" : "False";
													}
													else {
														this.checkTransNum = reader.I();
														return "";
													}
												}
												else {
													if (reader.c("IsRetailTransaction")) {
														if (reader.y()) {
															return this.isRetailTransaction ? "True" : "False";
														}
														else {
															this.isRetailTransaction = reader.I();
															return "";
														}
													}
													else {
														// Refund, GenerateMerchantKeyPair,
														// AssignMerchantWorkingKey and GenerateWorkingKey
														// are actions. They run whether or not reader.y() is
														// true and always return "".
														if (reader.c("Refund")) {
															this.PrepareRefundRequest();
															return "";
														}
														else {
															if (reader.c("GenerateMerchantKeyPair")) {
																this.GenerateMerchantKeyPair();
																return "";
															}
															else {
																if (reader.c("MerchantPrivateKey")) {
																	if (reader.y()) {
																		return this.GetMerchantPrivateKey();
																	}
																	else {
																		this.SetMerchantPrivateKey(reader.c());
																		return "";
																	}
																}
																else {
																	if (reader.c("MerchantPublicKey")) {
																		if (reader.y()) {
																			return this.GetMerchantPublicKey();
																		}
																		else {
																			this.SetMerchantPublicKey(reader.c());
																			return "";
																		}
																	}
																	else {
																		if (reader.c("FDMSPublicKey")) {
																			if (reader.y()) {
																				return this.GetFdmsPublicKey();
																			}
																			else {
																				this.SetFdmsPublicKey(reader.c());
																				return "";
																			}
																		}
																		else {
																			if (reader.c("AssignMerchantWorkingKey")) {
																				this.PrepareAssignKeyRequest();
																				return "";
																			}
																			else {
																				if (reader.c("MerchantKeyID")) {
																					if (reader.y()) {
																						// MerchantKeyID is read through
																						// GetAllowPartialAuths, which returns the
																						// merchantKeyId buffer.
																						return this.GetAllowPartialAuths();
																					}
																					else {
																						this.SetMerchantKeyId(reader.c());
																						return "";
																					}
																				}
																				else {
																					if (reader.c("GenerateWorkingKey")) {
																						this.GenerateWorkingKey();
																						return "";
																					}
																					else {
																						if (reader.c("DecryptedWorkingKey")) {
																							if (reader.y()) {
																								return this.GetDecryptedWorkingKey();
																							}
																							else {
																								this.SetDecryptedWorkingKey(reader.c());
																								return "";
																							}
																						}
																						else {
																							if (reader.c("EncryptedWorkingKey")) {
																								if (reader.y()) {
																									return this.GetEncryptedWorkingKey();
																								}
																								else {
																									this.SetEncryptedWorkingKey(reader.c());
																									return "";
																								}
																							}
																							else {
																								if (reader.c("EAN")) {
																									if (reader.y()) {
																										// EAN is read through SubmitKeyUpdate, which returns
																										// the ean buffer.
																										return this.SubmitKeyUpdate();
																									}
																									else {
																										this.SetEan(reader.c());
																										return "";
																									}
																								}
																								else {
																									if (reader.c("SCV")) {
																										if (reader.y()) {
																											return this.GetScv();
																										}
																										else {
																											this.SetScv(reader.c());
																											return "";
																										}
																									}
																									else {
																										return base.ReadSetting(reader);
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
		private bool RequiresAmount() {
			// True only for 200, 201, 202, 300, 402, 700, 800, 801 and 802. Codes 10, 100, 104,
			// 400, 401, 600 and 704 return false; for example 402 gives true and 401 gives false.
			if (((((((((this.transactionCode != 300) && (this.transactionCode != 402)) && (this.transactionCode != 200)) && (this.transactionCode != 202)) && (this.transactionCode != 201)) && (this.transactionCode != 700)) && (this.transactionCode != 802)) && (this.transactionCode != 800)) && (this.transactionCode != 801)) {
				return false;
			}
			return true;
		}
		///<summary>Used to set the transaction date.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int AppendDate(PaymentGateway.RecordWriter2 writer) {
			// Uses local time from DateTime.Now, written as month, day and four-digit year with no
			// separators.
			System.DateTime now = System.DateTime.Now;
			return writer.r(now.ToString("MMddyyyy"));
		}
		///<summary>Used to set the transaction time.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int AppendTime(PaymentGateway.RecordWriter2 writer) {
			// Uses local time in 24-hour form with no separators; 2:05:09 in the afternoon gives
			// "140509".
			System.DateTime now = System.DateTime.Now;
			return writer.r(now.ToString("HHmmss"));
		}
		///<summary>Checks request values.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override int ValidateRequiredFields() {
			// Checks run in a fixed order and the first failure throws, so a request missing both
			// the alternate merchant id and the card reports only the merchant id.
			if (this.alternateMerchantId.c("")) {
				throw new PaymentGateway.EngineException(593, "You must specify an AlternateMerchantId.");
			}
			if (this.card == null) {
				throw new PaymentGateway.EngineException(593, "Card cannot be null.");
			}
			// Code 10 alone is exempt from the card requirement; either Track1 or AccountNumber is
			// enough.
			if (this.transactionCode != 10) {
				if (!(((((PaymentGateway.IEngineAccess)(this)).D(this.card.Track1()) > 0) || (((PaymentGateway.IEngineAccess)(this)).D(this.card.AccountNumber()) > 0)))) {
					throw new PaymentGateway.EngineException(593, "You must specify MagneticStripe or Number of card.");
				}
			}
			if (this.RequiresAmount()) {
				if (this.transactionAmount.v() == ((int)((long)(0)))) {
					throw new PaymentGateway.EngineException(593, "You must set a TransactionAmount.");
				}
				// Currency passes when it equals "NOTPRESENT", when v is 0, or when v is 3 and
				// FieldWriter.Z accepts it; any other value fails with 593.
				if ((!(this.currencyCode.c("NOTPRESENT")) && (this.currencyCode.v() != 0)) && !((this.currencyCode.v() == 3) && PaymentGateway.FieldWriter.Z(this.currencyCode.S()))) {
					throw new PaymentGateway.EngineException(593, "If specified, the Currency Code must be three numeric digits.");
				}
			}
			// The card available date is optional, but when v is above 0 it must be 8 and pass
			// FieldWriter.Z.
			if ((this.cardAvailableDate.v() > 0) && !((this.cardAvailableDate.v() == 8) && PaymentGateway.FieldWriter.Z(this.cardAvailableDate.S()))) {
				throw new PaymentGateway.EngineException(593, "If specified, the Card Available Date must be eight numeric digits. Format is MMDDYYYY.");
			}
			if (base.MerchantNumber.c("")) {
				throw new PaymentGateway.EngineException(593, "You must specify a MerchantNumber (MID).");
			}
			if (base.MerchantTerminal.c("")) {
				throw new PaymentGateway.EngineException(593, "You must specify a MerchantTerminalId (TID).");
			}
			if (base.ServiceIdBuffer.c("")) {
				throw new PaymentGateway.EngineException(593, "You must specify a ServiceId.");
			}
			// The transaction number is required only while checkTransNum is true.
			if (this.checkTransNum) {
				if (base.transactionNumber.c("")) {
					throw new PaymentGateway.EngineException(593, "You must specify a unique TransactionNumber (ClientRef).");
				}
			}
			return 0;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void EncodeKey(byte[] data, int length, PaymentGateway.TextBuffer output) {
			// EncodeKey and DecodeKey are used as a pair. Every key kept as a string field here is
			// produced by EncodeKey and turned back into bytes by DecodeKey before any
			// cryptographic use.
			output.f(PaymentGateway.KeyEncoding.kH(PaymentGateway.KeyEncoding.P(8, data)));
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void DecodeKey(string text, PaymentGateway.TextBuffer output) {
			output.t(PaymentGateway.KeyEncoding.O(8, PaymentGateway.KeyEncoding.kt(text)));
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void FillRandom(PaymentGateway.TextBuffer output, int count) {
			// Supplies count bytes from CryptoApi.a. Callers ask for 128 for the private value, 16
			// for key candidates, 8 for the block prefix and 7 for the EAN salt.
			output.t(CryptoApi.a(count));
		}
		private static void AdjustParity(byte[] key, int offset) {
			BlockCipher.Q(key, offset);
		}
		private static bool IsWeakKey(byte[] key, int offset) {
			return KeyUtil.y(key, offset);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void ExpandTripleDesKey(PaymentGateway.TextBuffer key, PaymentGateway.TextBuffer output) {
			// The input must have v of exactly 16, or error 533 is thrown. The output is the whole
			// key followed by key bytes passed to x with 8. AdjustParity is then applied at
			// offsets 0, 8 and 16, treating the result as three 8-byte parts, and the adjusted
			// bytes are written back with a.
			if (key.v() != ((int)((long)(16)))) {
				throw new PaymentGateway.EngineException(533, "The DES key length should be 16.");
			}
			output.tH(key);
			output.x(key.B(), ((int)((long)(8))));
			byte[] keyBytes = output.B();
			AdjustParity(keyBytes, 0);
			AdjustParity(keyBytes, 8);
			AdjustParity(keyBytes, 16);
			output.a(keyBytes);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void DeriveWorkingKeys(PaymentGateway.TextBuffer privateKey, PaymentGateway.TextBuffer publicKey, PaymentGateway.TextBuffer workingKey, PaymentGateway.TextBuffer encryptedKey) {
			// Both outputs get q first, so a failure partway leaves them in that state rather than
			// holding old keys.
			workingKey.q();
			encryptedKey.q();
			PaymentGateway.TextBuffer modulusBuffer = new PaymentGateway.TextBuffer();
			PaymentGateway.FiservGatewayClient.DecodeKey("", modulusBuffer);
			BigNumber modulus = new BigNumber(1, modulusBuffer.B());
			BigNumber exponent = new BigNumber(1, privateKey.B());
			BigNumber baseValue = new BigNumber(1, publicKey.B());
			// The shared value is J with the peer public value as base, the merchant private value
			// as exponent, and the modulus decoded from the same literal as in
			// GenerateMerchantKeyPair.
			BigNumber sharedSecret = baseValue.J(exponent, modulus);
			PaymentGateway.TextBuffer digest = new PaymentGateway.TextBuffer();
			// A SHA-1 hash is 20 bytes long. digest.o(0, 16) is applied before ExpandTripleDesKey,
			// which throws 533 unless digest then has v of 16.
			System.Security.Cryptography.HashAlgorithm sha1 = System.Security.Cryptography.HashAlgorithm.Create("SHA1");
			digest.a(sha1.ComputeHash(CryptoApi.s(sharedSecret)));
			digest.o(((int)((long)(0))), 16);
			PaymentGateway.TextBuffer keyEncryptionKey = new PaymentGateway.TextBuffer();
			PaymentGateway.FiservGatewayClient.ExpandTripleDesKey(digest, keyEncryptionKey);
			PaymentGateway.TextBuffer candidate;
			// A fresh 16-byte candidate is expanded into workingKey each time, until IsWeakKey
			// accepts all three 8-byte parts at offsets 0, 8 and 16. There is no limit on retries.
			do {
				candidate = new PaymentGateway.TextBuffer();
				PaymentGateway.FiservGatewayClient.FillRandom(candidate, ((int)((long)(16))));
				PaymentGateway.FiservGatewayClient.ExpandTripleDesKey(candidate, workingKey);
			}
			while ((PaymentGateway.FiservGatewayClient.IsWeakKey(workingKey.B(), 0)) || (PaymentGateway.FiservGatewayClient.IsWeakKey(workingKey.B(), 8)) || (PaymentGateway.FiservGatewayClient.IsWeakKey(workingKey.B(), 16)));
			PaymentGateway.TextBuffer prefix = new PaymentGateway.TextBuffer();
			PaymentGateway.FiservGatewayClient.FillRandom(prefix, ((int)((long)(8))));
			PaymentGateway.TextBuffer checkValue = new PaymentGateway.TextBuffer();
			// new byte[8] is zero-filled by the language. The same array serves as the IV for both
			// encryptions and as the 8 input bytes of the check value.
			byte[] iv = new byte[8];
			System.Security.Cryptography.SymmetricAlgorithm cipher = CryptoApi.o("3DES");
			// CBC mode and no padding are passed to CryptoApi.j and T. If they apply these
			// settings to the cipher, each TransformFinalBlock input must be a whole number of
			// 8-byte blocks.
			CryptoApi.j(cipher, System.Security.Cryptography.CipherMode.CBC);
			CryptoApi.T(cipher, System.Security.Cryptography.PaddingMode.None);
			System.Security.Cryptography.ICryptoTransform checkEncryptor = cipher.CreateEncryptor(workingKey.B(), iv);
			// The check value is the 8 zero bytes encrypted under the new working key.
			checkValue.a(checkEncryptor.TransformFinalBlock(iv, ((int)((long)(0))), 8));
			PaymentGateway.TextBuffer block = new PaymentGateway.TextBuffer();
			// The block is the 8 prefix bytes, the working key, then the check value. It is
			// encrypted under the hash-derived key and encoded into encryptedKey, while workingKey
			// keeps the raw key for the caller.
			block.x(prefix.B(), prefix.v());
			block.x(workingKey.B(), workingKey.v());
			block.x(checkValue.B(), checkValue.v());
			PaymentGateway.TextBuffer encrypted = new PaymentGateway.TextBuffer();
			System.Security.Cryptography.ICryptoTransform encryptor = cipher.CreateEncryptor(keyEncryptionKey.B(), iv);
			encrypted.t(encryptor.TransformFinalBlock(block.B(), ((int)((long)(0))), block.v()));
			PaymentGateway.FiservGatewayClient.EncodeKey(encrypted.B(), encrypted.v(), encryptedKey);
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private static void EncryptEan(string eanValue, PaymentGateway.TextBuffer key, PaymentGateway.TextBuffer output) {
			// The block is laid out as 7 salt bytes from FillRandom, one checksum byte, then the
			// EAN after the padding loop with f(" ") has brought its v to at least 8.
			PaymentGateway.TextBuffer salt = new PaymentGateway.TextBuffer();
			PaymentGateway.FiservGatewayClient.FillRandom(salt, ((int)((long)(7))));
			PaymentGateway.TextBuffer padded = new PaymentGateway.TextBuffer();
			padded.g(eanValue);
			while (padded.v() < 8) {
				padded.f(" ");
			}
			// The checksum is the byte sum of the padded EAN, reduced by the & 255 mask; bytes 200
			// and 100 give 300 & 255 = 44.
			byte checksum = ((byte)((int)((long)(0))));
			for (int index = (int)((long)(0)); index < padded.v(); index++) {
				checksum = ((byte)((((int)((long)(checksum))) + padded.B()[((int)(index))]) & 255));
			}
			PaymentGateway.TextBuffer block = new PaymentGateway.TextBuffer();
			block.x(salt.B(), salt.v());
			block.o(checksum);
			block.x(padded.B(), padded.v());
			byte[] iv = new byte[8];
			// Same cipher setup as DeriveWorkingKeys (cipher named "3DES", CBC, no padding, zero
			// IV), keyed with the decoded DecryptedWorkingKey.
			System.Security.Cryptography.SymmetricAlgorithm cipher = CryptoApi.o("3DES");
			CryptoApi.j(cipher, System.Security.Cryptography.CipherMode.CBC);
			CryptoApi.T(cipher, System.Security.Cryptography.PaddingMode.None);
			System.Security.Cryptography.ICryptoTransform encryptor = cipher.CreateEncryptor(key.B(), iv);
			output.a(encryptor.TransformFinalBlock(block.B(), ((int)((long)(0))), block.v()));
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int AppendToken(PaymentGateway.RecordWriter2 writer, string id, string value) {
			int result = ((int)((long)(0)));
			// The id must have D of 2, or error 508 is thrown. An empty value writes nothing and
			// returns 0, which lets WriteHeader and WriteDetails pass optional fields without
			// checks of their own.
			if (((PaymentGateway.IEngineAccess)(this)).D(id) != ((int)((long)(2)))) {
				throw new PaymentGateway.EngineException(508, "Internal error appending tokens. Id format incorrect.");
			}
			if (((PaymentGateway.IEngineAccess)(this)).D(value) == ((int)((long)(0)))) {
				return ((int)((long)(0)));
			}
			// Each token is written as writer.Z(28), then the id, then the value. 28 is also one
			// of the two separators OnTransactionResult splits the reply on.
			writer.Z(((int)((long)(28))));
			writer.r(id);
			writer.r(value);
			return result;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int AppendCharToken(PaymentGateway.RecordWriter2 writer, string id, char value) {
			int result = ((int)((long)(0)));
			if (((PaymentGateway.IEngineAccess)(this)).D(id) != ((int)((long)(2)))) {
				throw new PaymentGateway.EngineException(508, "Internal error appending tokens. Id format incorrect.");
			}
			// Unlike AppendToken, this always writes, since a char value cannot be empty;
			// WriteHeader uses it for the entry mode token AA.
			writer.Z(((int)((long)(28))));
			writer.r(id);
			writer.f(value);
			return result;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int AppendFixedToken(PaymentGateway.RecordWriter2 writer, string id, string value, int length) {
			int result = ((int)((long)(0)));
			if (((PaymentGateway.IEngineAccess)(this)).D(id) != ((int)((long)(2)))) {
				throw new PaymentGateway.EngineException(508, "Internal error appending tokens. Id format incorrect.");
			}
			// This always writes, even for an empty value, passing the value through FieldWriter.a
			// with the given length; WriteHeader uses it for F6 with length 4.
			writer.Z(((int)((long)(28))));
			writer.r(id);
			PaymentGateway.FieldWriter.a(writer, value, length);
			return result;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int WriteHeader(PaymentGateway.RecordWriter2 writer) {
			// The request starts with "SV." and the alternate merchant id through FieldWriter.a
			// with 11.
			writer.h("SV.");
			PaymentGateway.FieldWriter.a(writer, this.GetAlternateMerchantId(), ((int)((long)(11))));
			writer.Z(((int)((long)(28))));
			writer.r("40");
			// Token 40 continues with one digit, 2 for non-retail requests other than reversals
			// and 0 otherwise, then transactionCode through FieldWriter.O with 3.
			if (!(this.isRetailTransaction) && (this.transactionCode != 704)) {
				PaymentGateway.FieldWriter.O(writer, (int)((long)(2)), (int)((long)(1)));
			}
			else {
				PaymentGateway.FieldWriter.O(writer, (int)((long)(0)), (int)((long)(1)));
			}
			PaymentGateway.FieldWriter.O(writer, this.transactionCode, (int)((long)(3)));
			// A reversal writes lastRequest.Vh(21) and an F6 token built from the retail digit and
			// lastTransactionCode, then returns before any time, date, card or merchant tokens.
			// For example, reversing a non-retail 202 passes 2 and then 202 to original.a.
			if (this.transactionCode == 704) {
				writer.r(this.lastRequest.Vh((int)((long)(21))));
				PaymentGateway.RecordWriter2 original = new PaymentGateway.RecordWriter2();
				if (this.isRetailTransaction) {
					original.a((int)((long)(0)));
				}
				else {
					original.a((int)((long)(2)));
				}
				original.a(this.lastTransactionCode);
				this.AppendFixedToken(writer, "F6", original.c(), (int)((long)(4)));
				return ((int)((long)(0)));
			}
			writer.Z(((int)((long)(28))));
			writer.r("12");
			// Time token 12 and date token 13 are written directly rather than through
			// AppendToken, so they are always present.
			this.AppendTime(writer);
			writer.Z(((int)((long)(28))));
			writer.r("13");
			this.AppendDate(writer);
			// Card data is written for every code except 10. Track1 (token 35) takes precedence
			// over AccountNumber (token 70); with neither set, error -1 is thrown.
			if (this.transactionCode != 10) {
				if (((PaymentGateway.IEngineAccess)(this)).D(this.card.Track1()) > 0) {
					this.AppendToken(writer, "35", this.card.Track1());
				}
				else {
					if (((PaymentGateway.IEngineAccess)(this)).D(this.card.AccountNumber()) > 0) {
						this.AppendToken(writer, "70", this.card.AccountNumber());
					}
					else {
						throw new PaymentGateway.EngineException(-1, "Card number or magnetic stripe must be set.");
					}
				}
				this.AppendCharToken(writer, "AA", this.GetEntryMode());
			}
			writer.Z(((int)((long)(28))));
			// Token 42 is written directly, so it appears even when the alternate merchant id or
			// terminal sequence is empty; those values go through FieldWriter.a with 11 and 4.
			writer.r("42");
			PaymentGateway.FieldWriter.a(writer, this.GetAlternateMerchantId(), ((int)((long)(11))));
			PaymentGateway.FieldWriter.a(writer, this.GetTerminalSequence(), ((int)((long)(4))));
			this.AppendToken(writer, "44", this.GetAlternateMerchantId());
			// Code 10 sends the encrypted working key as 63, which is required, and the merchant
			// key id as F3, and it writes neither 04 nor C0.
			if (this.transactionCode == 10) {
				if (((PaymentGateway.IEngineAccess)(this)).D(this.GetEncryptedWorkingKey()) == 0) {
					throw new PaymentGateway.EngineException(593, "EncryptedWorkingKey must be specified when sending an AssignMerchantKey request.");
				}
				this.AppendToken(writer, "63", this.GetEncryptedWorkingKey());
				this.AppendToken(writer, "F3", this.GetAllowPartialAuths());
			}
			else {
				// Token 04 is written for the codes RequiresAmount lists and for 100 and 104.
				if ((this.RequiresAmount() || (this.transactionCode == 100)) || (this.transactionCode == 104)) {
					this.AppendToken(writer, "04", this.GetTransactionNumber());
				}
				// Currency falls back to "840" when currencyCode is empty. "NOTPRESENT" becomes
				// "", which AppendToken drops, so C0 is left out.
				string currency = (this.currencyCode.v() > 0) ? this.currencyCode.S() : "840";
				if (this.currencyCode.c("NOTPRESENT")) {
					currency = "";
				}
				this.AppendToken(writer, "C0", currency);
			}
			return 0;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private int WriteDetails(PaymentGateway.RecordWriter2 writer) {
			// A reversal ends after the header.
			if (this.transactionCode == 704) {
				return 0;
			}
			writer.Z(((int)((long)(28))));
			writer.r("53");
			this.AppendDate(writer);
			this.AppendToken(writer, "62", this.serviceReference.S());
			this.AppendToken(writer, "15", base.transactionNumber.S());
			if (!(this.isRetailTransaction)) {
				// For non-retail requests EA is "30" when an EAN is set and "31" otherwise; retail
				// requests send sourceCode, which is left out when empty.
				this.AppendToken(writer, "EA", (((PaymentGateway.IEngineAccess)(this)).D(this.SubmitKeyUpdate()) > 0) ? "30" : "31");
			}
			else {
				this.AppendToken(writer, "EA", this.sourceCode.S());
			}
			this.AppendToken(writer, "09", this.user1.S());
			this.AppendToken(writer, "10", this.user2.S());
			this.AppendToken(writer, "7F", this.echoBack.S());
			// Code 100 alone adds the expiration date (A0), the available date (16) and the
			// submission id (08), and it never sends an EAN or SCV.
			if (this.transactionCode == 100) {
				this.AppendToken(writer, "A0", this.cardExpirationDate.S());
				this.AppendToken(writer, "16", this.cardAvailableDate.S());
				this.AppendToken(writer, "08", this.submissionId.S());
			}
			else {
				// Non-retail codes other than 10 and 100 send either the encrypted EAN (34,
				// followed by F3) or, when no EAN is set, the SCV (32).
				if (!(this.isRetailTransaction) && (this.transactionCode != 10)) {
					if (((PaymentGateway.IEngineAccess)(this)).D(this.SubmitKeyUpdate()) > 0) {
						if (this.decryptedWorkingKey.v() == 0) {
							throw new PaymentGateway.EngineException(593, "DecryptedWorkingKey config must be set to encrypt the EAN.");
						}
						// The EAN must have D of 4 or 8 and needs DecryptedWorkingKey. DecodeKey
						// runs outside the try, so only failures in EncryptEan and EncodeKey
						// become error 535.
						if (!((((PaymentGateway.IEngineAccess)(this)).D(this.SubmitKeyUpdate()) == 4) || (((PaymentGateway.IEngineAccess)(this)).D(this.SubmitKeyUpdate()) == 8))) {
							throw new PaymentGateway.EngineException(593, "EAN value must be either 4 or 8 characters long.");
						}
						PaymentGateway.TextBuffer key = new PaymentGateway.TextBuffer();
						PaymentGateway.TextBuffer encrypted = new PaymentGateway.TextBuffer();
						PaymentGateway.TextBuffer encoded = new PaymentGateway.TextBuffer();
						PaymentGateway.FiservGatewayClient.DecodeKey(this.GetDecryptedWorkingKey(), key);
						try {
							PaymentGateway.FiservGatewayClient.EncryptEan(this.SubmitKeyUpdate(), key, encrypted);
							PaymentGateway.FiservGatewayClient.EncodeKey(encrypted.B(), encrypted.v(), encoded);
						}
						catch (System.Exception error) {
							throw new PaymentGateway.EngineException(error, 535, "Cannot encrypt EAN.");
						}
						this.AppendToken(writer, "34", encoded.S());
						this.AppendToken(writer, "F3", this.GetAllowPartialAuths());
					}
					else {
						this.AppendToken(writer, "32", this.GetScv());
					}
				}
			}
			return 0;
		}
		///<summary>Prepares to perform a given method.</summary>
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override int WriteRequestBody(PaymentGateway.RecordWriter2 writer) {
			int result = ((int)((long)(0)));
			// A non-retail request with Track1 data is rejected before anything is written.
			if (!(this.isRetailTransaction) && (((PaymentGateway.IEngineAccess)(this)).D(this.card.Track1()) > 0)) {
				throw new PaymentGateway.EngineException(593, "MagneticStripe Data cannot be specified when IsRetailTransaction is False.");
			}
			this.WriteHeader(writer);
			this.WriteDetails(writer);
			// KZ is skipped for a reversal, so lastRequest still holds the request being reversed,
			// and a repeated reversal reads the same data.
			if (this.transactionCode != 704) {
				this.lastRequest.KZ(writer);
			}
			return result;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		protected internal override int OnBeforeSend() {
			// The response is cleared here as well as in each Prepare method, just before the base
			// send logic runs.
			this.response.ResetAll();
			return base.OnBeforeSend();
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override int OnTransactionResult(string responseText) {
			((PaymentGateway.IMerchantSettings)(this)).Response.h(responseText);
			// The raw text is first stored in Response through h. The reply is then split on the
			// bytes 28 and 27, with J(false) set on the splitter.
			PaymentGateway.CsvSplitter splitter = new PaymentGateway.CsvSplitter();
			byte[] separators;
			PaymentGateway.TextBuffer field;
			PaymentGateway.TextBuffer scratch = new PaymentGateway.TextBuffer();
			separators = new byte[] {(byte)((int)((long)(28))), (byte)((int)((long)(27)))};
			splitter.b(responseText, separators);
			splitter.J(false);
			field = new PaymentGateway.TextBuffer();
			field.g(splitter.O());
			// The first field must be "40" and the second "0900". A mismatch goes to ReportError
			// rather than being thrown here, so parsing continues whenever ReportError returns.
			if (!field.c("40")) {
				this.ReportError(new PaymentGateway.EngineException(519, "Invalid Version and Format number returned in response."));
			}
			field.g(splitter.O());
			if (!field.c("0900")) {
				this.ReportError(new PaymentGateway.EngineException(519, "Invalid Response Indicator returned in response."));
			}
			// Each remaining field is matched by its leading id through e, and the setter receives
			// field.tV(2). Unknown ids are skipped, C0 is recognised and ignored, and 39 also sets
			// the text through DescribeResponseCode.
			while (splitter.u()) {
				field.g(splitter.O());
				if (field.e("11")) {
					this.response.SetSystemTrace(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("38")) {
					this.response.SetApprovalCode(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("39")) {
					this.response.SetCode(field.tV((int)((long)(2))));
					this.response.SetText(this.DescribeResponseCode(this.response.GetCode()));
					continue;
				}
				if (field.e("75")) {
					this.response.SetPreviousBalance(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("76")) {
					this.response.SetNewBalance(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("78")) {
					this.response.SetLockAmount(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("B0")) {
					this.response.SetHostData(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("C0")) {
					continue;
				}
				if (field.e("54")) {
					this.response.SetCashBack(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("E7")) {
					this.response.SetCardClass(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("08")) {
					this.response.SetCardExpDate(field.tV((int)((long)(2))));
					continue;
				}
				if (field.e("A0")) {
					this.response.SetReferenceNumber(field.tV((int)((long)(2))));
					continue;
				}
			}
			return 0;
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		private string DescribeResponseCode(string code) {
			// "00" is matched as text first. Any other code goes through W into the switch. Values
			// 13, 14, 24, 25, 61 to 66 and anything above 79 have no case and give "Unknown
			// response code.", and both 8 and 77 give "Already active."
			if (this.CompareText(code, "00") == ((int)((long)(0)))) {
				return "Completed OK.";
			}
			switch (((PaymentGateway.IEngineAccess)(this)).W(code)) {
				case (int)((long)(1)):
					return "Insufficient funds.";
				case (int)((long)(2)):
					return "Account closed.";
				case (int)((long)(3)):
					return "Unknown account.";
				case (int)((long)(4)):
					return "Inactive account.";
				case (int)((long)(5)):
					return "Expired card.";
				case (int)((long)(6)):
					return "Invalid transaction code.";
				case (int)((long)(7)):
					return "Invalid merchant.";
				case (int)((long)(8)):
					return "Already active.";
				case (int)((long)(9)):
					return "System error.";
				case (int)((long)(10)):
					return "Lost or stolen card.";
				case (int)((long)(11)):
					return "Not lost or stolen.";
				case (int)((long)(12)):
					return "Invalid transaction format.";
				case (int)((long)(15)):
					return "Bad mag stripe.";
				case (int)((long)(16)):
					return "Incorrect location.";
				case (int)((long)(17)):
					return "Max balance exceeded.";
				case (int)((long)(18)):
					return "Invalid amount.";
				case (int)((long)(19)):
					return "Invalid clerk.";
				case (int)((long)(20)):
					return "Invalid password.";
				case (int)((long)(21)):
					return "Invalid new password.";
				case (int)((long)(22)):
					return "Exceeded account reloads.";
				case (int)((long)(23)):
					return "Password retry exceeded.";
				case (int)((long)(26)):
					return "Incorrect transaction version or format number for POS transactions.";
				case (int)((long)(27)):
					return "Request not permitted by this account.";
				case (int)((long)(28)):
					return "Request not permitted by this merchant location.";
				case (int)((long)(29)):
					return "Bad replay date.";
				case (int)((long)(30)):
					return "Bad checksum.";
				case (int)((long)(31)):
					return "Balance not available (denial).";
				case (int)((long)(32)):
					return "Account locked.";
				case (int)((long)(33)):
					return "No previous transaction.";
				case (int)((long)(34)):
					return "Already reversed.";
				case (int)((long)(35)):
					return "Generic denial.";
				case (int)((long)(36)):
					return "Bad authorization code.";
				case (int)((long)(37)):
					return "Too many transactions requested.";
				case (int)((long)(38)):
					return "No transactions available/no more transactions available.";
				case (int)((long)(39)):
					return "Transaction history not available.";
				case (int)((long)(40)):
					return "New password required.";
				case (int)((long)(41)):
					return "Invalid status change.";
				case (int)((long)(42)):
					return "Void of activation after account activity.";
				case (int)((long)(43)):
					return "No phone service.";
				case (int)((long)(44)):
					return "Internet access disabled.";
				case (int)((long)(45)):
					return "Invalid EAN.";
				case (int)((long)(46)):
					return "Invalid merchant key.";
				case (int)((long)(47)):
					return "Promotions for Internet Virtual and Physical cards do not match.";
				case (int)((long)(48)):
					return "Invalid transaction source.";
				case (int)((long)(49)):
					return "Account already linked.";
				case (int)((long)(50)):
					return "Account not in inactive state.";
				case (int)((long)(51)):
					return "Interface input parameter is not valid.";
				case (int)((long)(52)):
					return "No response from Closed Loop Gift Card system.";
				case (int)((long)(53)):
					return "Invalid certificate.";
				case (int)((long)(54)):
					return "Merchant not configured as International although the account requires it.";
				case (int)((long)(55)):
					return "Invalid currency.";
				case (int)((long)(56)):
					return "Request not International.";
				case (int)((long)(57)):
					return "Currency conversion error.";
				case (int)((long)(58)):
					return "Invalid Expiration Date.";
				case (int)((long)(59)):
					return "The terminal transaction number did not match.";
				case (int)((long)(60)):
					return "Transmitted data is not HTML friendly.";
				case (int)((long)(67)):
					return "Target Card Number entered and Transaction Count entered are mismatched.";
				case (int)((long)(68)):
					return "No Account Link.";
				case (int)((long)(69)):
					return "Invalid Timezone.";
				case (int)((long)(70)):
					return "Account On Hold.";
				case (int)((long)(71)):
					return "Fraud Count Exceeded.";
				case (int)((long)(72)):
					return "Promo Location Restricted.";
				case (int)((long)(73)):
					return "Invalid BIN.";
				case (int)((long)(74)):
					return "Product Code(s) Restricted.";
				case (int)((long)(75)):
					return "Bad Post Date.";
				case (int)((long)(76)):
					return "Account Status is Void Lock.";
				case (int)((long)(77)):
					return "Already active.";
				case (int)((long)(78)):
					return "Account is Purged.";
				case (int)((long)(79)):
					return "Deny duplicate transaction.";
			}
			return "Unknown response code.";
		}
		private char GetEntryMode() {
			// Checked in order, and the first match wins. EntryDataSource 5 or 6 gives 'W' even
			// when track data is present; otherwise track 1 or 2 data gives 'M', a present card
			// gives 'E', and anything else gives 'U'.
			if ((this.card.EntryDataSource() == 5) || (this.card.EntryDataSource() == 6)) {
				return 'W';
			}
			if (this.card.HasTrack1Data() || this.card.HasTrack2Data()) {
				return 'M';
			}
			if (this.card.IsCardPresent()) {
				return 'E';
			}
			return 'U';
		}
		/// <throws cref="PaymentGateway.EngineException">Thrown in the case of a fatal error.</throws>
		public override string GetClientRef() {
			// requestBuilder is rebuilt on each call from base.GetTransactionNumber through
			// FieldWriter.a with 7, followed by the literal "V006000". The base method is named
			// explicitly, so this class's own GetTransactionNumber, which returns the
			// transactionAmount buffer, is not the one used.
			this.requestBuilder.y();
			PaymentGateway.FieldWriter.a(this.requestBuilder, base.GetTransactionNumber(), ((int)((long)(7))));
			this.requestBuilder.r("V006000");
			return this.requestBuilder.c();
		}
	}
}
