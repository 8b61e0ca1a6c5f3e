/*
 * Builds card-payment requests as a fixed set of named form fields and posts them to a gateway web
 * service. Credit requests go to the ProcessCreditCard path and debit requests to
 * ProcessDebitCard, and the parsed reply lands in a RequestData object. Each transaction method
 * first checks its required inputs. It then assembles an ExtData text through SetSecureField,
 * writes the top-level fields with SetField, and posts. Per-instance buffers filled by the
 * Append/Set methods carry inputs between calls until Reset clears them. PnRefBuffer is not
 * cleared here and links an AVSOnly reply to later Sale and Auth requests. NameValueList
 * separately parses comma-separated name=value text into an ordered list.
 */
namespace PaymentGateway
{
	using System;
	using System.Net.Sockets;
	
	/// <summary>
	/// Credit-card transactions: every public transaction method ends in SendCreditRequest, so
	/// after it returns GetRequestData exposes only that call's parsed reply.
	/// </summary>
	internal sealed class CardTransaction3 : IRegisterSettings
	{
		/// <summary>
		/// These are the only values SetCardPresent accepts. AppendPresentation writes 1 as "True"
		/// and 2 as "False", and writes nothing at all for 0.
		/// </summary>
		private const int CardPresentUnused = 0;
		private const int CardPresentYes = 1;
		private const int CardPresentNo = 2;

		/// <summary>
		/// Entry-source codes compared with CardData.EntryDataSource(). ValidateCardData treats
		/// both as keyed entry that needs an account number, and Return and Force rewrite IVR (8)
		/// to Manual (4) first.
		/// </summary>
		private const int EntrySourceManual = 4;
		private const int EntrySourceIvr = 8;

		/// <summary>
		/// Assigned only when the parent implements IPaymentComponent6; while it is null, OnError
		/// and SendStatus2 drop their text.
		/// </summary>
		internal IPaymentComponent6 Listener = null;

		/// <summary>
		/// Inputs for the next request, cleared by Reset. The pairings follow the code: SetMessage
		/// writes nameOnCard, IndexOfServerUrl writes tipAmount, and GetTermType/AppendCustomerId
		/// use customerId.
		/// </summary>
		private TextBuffer nameOnCard = new TextBuffer();
		private TextBuffer zip = new TextBuffer();
		private TextBuffer serverId = new TextBuffer();
		/// <summary>
		/// Holds the parsed gateway reply. SendCreditRequest clears it before posting, so stale
		/// data from an earlier transaction is not mixed in.
		/// </summary>
		private RequestData requestData = new RequestData();
		private TextBuffer tipAmount = new TextBuffer();
		private TextBuffer customerId = new TextBuffer();
		private TextBuffer taxAmount = new TextBuffer();
		private TextBuffer poNumber = new TextBuffer();
		
		private int cardPresent = CardPresentUnused;
		/// <summary>
		/// Settable only through the "PINCapable" setting in ReadSetting, and emitted only when
		/// cardPresent is Yes or No.
		/// </summary>
		private bool pinCapable = false;

		public CardTransaction3(object parent, object agent)
			: base(parent, agent)
		{
			if (parent is IPaymentComponent6)
				Listener = (IPaymentComponent6)parent;
			// Calling Reset here starts the instance in the same state a later Reset produces.
			Reset();
		}

		public override void OnError(int errorCode, string description)
		{
			if (Listener != null)
				Listener.FireError(errorCode, description);
		}

		public void SendStatus2(string text)
		{
			if (Listener != null)
				Listener.FireStatus(text);
		}

		public RequestData GetRequestData()
		{
			return requestData;
		}
	
		public string GetNameOnCard()
		{
			return nameOnCard.S();
		}

		public string GetZip()
		{
			return zip.S();
		}

		public string GetServerId()
		{
			return serverId.S();
		}

		public string GetTipAmount()
		{
			return tipAmount.S();
		}

		public string GetTermType()
		{
			return customerId.S();
		}

		public string GetTaxAmount()
		{
			return taxAmount.S();
		}

		public string GetPoNumber()
		{
			return poNumber.S();
		}

		public int GetCardPresent()
		{
			return cardPresent;
		}

		public int AppendCustomerId(string value)
		{
			return customerId.g(value);
		}

		public int SetMessage(string value)
		{
			return nameOnCard.g(value);
		}

		public int AppendZip(string value)
		{
			return zip.g(value);
		}

		public int AppendServerId(string value)
		{
			return serverId.g(value);
		}

		public int IndexOfServerUrl(string value)
		{
			return tipAmount.g(value);
		}


		public int AppendTax(string value)
		{
			return taxAmount.g(value);
		}

		public int AppendPoNumber(string value)
		{
			return poNumber.g(value);
		}

		/// <summary>
		/// Example: 2 stores CardPresentNo and returns 0. A value of 3 or -1 throws EngineException
		/// and leaves the previous value in place.
		/// </summary>
		public int SetCardPresent(int val)
		{
			switch (val)
			{
				case CardPresentUnused:
				case CardPresentYes:
				case CardPresentNo:
					cardPresent = val;
					break;
				default:
					throw new EngineException(-1, "Invalid value for CardPresent.");
			}		
			return 0;	
		}

		/// <summary>
		/// Shares PrepareCardTransaction with SaleTransaction; only TransType "Auth" and the
		/// narrower EMV entry-mode range differ.
		/// </summary>
		public int AuthOnlyTransaction()
		{
			int ret_code = 0;
			
			c(0);
			PrepareCardTransaction("Auth");
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Completes an earlier authorization by reference: it is sent as TransType "Force" with
		/// the card fields blank, so PNRef, amount and ExtData identify the charge.
		/// </summary>
		public int CaptureTransaction(string pnRef)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			// This check precedes c(0), so a missing PNRef throws before that call runs.
			if (((IEngineAccess)this).D(pnRef) == 0)
				throw new EngineException(-1, "The PNRef parameter is required for Capture transactions.");
			
			c(0);

			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "CVPresence", FieldWriter.nq(CardData.CvvPresence()));
			SetSecureField(sb, "TipAmt", GetTipAmount());
			SetSecureField(sb, "PONum", GetPoNumber());
			SetSecureField(sb, "TaxAmt", GetTaxAmount());

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Force");
			SetField("CardNum", "");
			SetField("ExpDate", "");
			SetField("MagData", "");
			SetField("NameOnCard", "");
			// When D reports zero for the amount, the literal "0" is sent instead of an empty
			// amount.
			SetField("Amount", ((IEngineAccess)this).D(GetAmount()) > 0 ? GetAmount() : "0");
			SetField("InvNum", "");
			SetField("PNRef", pnRef);
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());

			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Card-based return: it sends card number, expiry and track data with no PNRef. Because it
		/// reuses ValidateCardData, a non-zero TransactionAmount is also required.
		/// </summary>
		public int ReturnCardTransaction()
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			c(0);
			
			// Converting IVR to Manual before validation makes ValidateCardData and the EntryMode
			// field treat the card as keyed.
			if (CardData.EntryDataSource() == EntrySourceIvr)
				CardData.SetEntryDataSource(EntrySourceManual);

			// ReloadFromTrack1 runs only when IsCardPresent() is false, and it runs before
			// ValidateCardData so validation reads the reloaded values.
			if (!CardData.IsCardPresent())
				CardData.ReloadFromTrack1();

			ValidateCardData();

			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "CustomerID", GetTermType());
			SetSecureField(sb, "EntryMode", FieldWriter.nw(CardData.EntryDataSource()));
			// Force is "F" when DuplicateChecking is on and "T" when it is off.
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");
			SetSecureField(sb, "PONum", GetPoNumber());
			SetSecureField(sb, "TaxAmt", GetTaxAmount());

			AppendPresentation(sb);

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Return");
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", CardData.Track1());
			SetField("NameOnCard", GetNameOnCard());
			SetField("Amount", GetAmount());
			SetField("InvNum", "");
			SetField("PNRef", "");
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());
			
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Reference-based return: the card fields stay blank and the original charge is found by
		/// PNRef. TransType is the same "Return" that ReturnCardTransaction uses.
		/// </summary>
		public int RefundTransaction(string pnRef)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			c(0);
			
			if (pnRef == null || ((IEngineAccess)this).D(pnRef) == 0)
				throw new EngineException(-1, "The PNRef parameter is required for Refund transactions.");

			// A zero-length amount and the literal texts "0" and "0.00" each throw here. Other
			// zero spellings, such as "0.0", are not among the tested texts.
			if (TransactionAmount.v() == 0 || TransactionAmount.c("0") || TransactionAmount.c("0.00"))
				throw new EngineException(-1, "The TransactionAmount property is required for Refund transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Return");
			SetField("CardNum", "");
			SetField("ExpDate", "");
			SetField("MagData", "");
			SetField("NameOnCard", "");
			SetField("Amount", GetAmount());
			SetField("InvNum", "");
			SetField("PNRef", pnRef);
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());
			
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Voice-authorized sale: the card must be keyed. The authCode travels inside ExtData as
		/// AuthCode, not as a top-level field.
		/// </summary>
		public int ForceTransaction(string authCode)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			c(0);
			
			if (CardData == null)
				throw new EngineException(-1, "Card property cannot be null.");

			if (CardData.EntryDataSource() == EntrySourceIvr)
				CardData.SetEntryDataSource(EntrySourceManual);

			// After the IVR remap only Manual passes; for example, source 0 throws here.
			if (CardData.EntryDataSource() != EntrySourceManual)
				throw new EngineException(-1, "Card must be manually entered for Force transactions.");

			if (((IEngineAccess)this).D(CardData.AccountNumber()) == 0)
				throw new EngineException(-1, "Card number and expiration date are required for a Force transaction.");

			if (((IEngineAccess)this).D(authCode) == 0)
				throw new EngineException(-1, "The VoiceAuthCode parameter is required for Force transactions.");

			if (TransactionAmount.v() == 0)
				throw new EngineException(-1, "The TransactionAmount property is required for Force transactions.");
			
			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "CustomerID", GetTermType());
			SetSecureField(sb, "EntryMode", FieldWriter.nw(CardData.EntryDataSource()));
			SetSecureField(sb, "ServerID", GetServerId());
			SetSecureField(sb, "RegisterNum", GetRegisterNumber());
			SetSecureField(sb, "TipAmt", GetTipAmount());
			SetSecureField(sb, "PONum", GetPoNumber());
			SetSecureField(sb, "TaxAmt", GetTaxAmount());
			SetSecureField(sb, "AuthCode", authCode);
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");

			AppendPresentation(sb);
			
			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Force");
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", "");
			// NameOnCard here comes from base.GetNameOnCard, not from this class's nameOnCard
			// buffer.
			SetField("NameOnCard", base.GetNameOnCard());
			SetField("Amount", GetAmount());
			SetField("InvNum", GetInvoiceNumber());
			SetField("PNRef", "");
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());

			SendCreditRequest();
			return ret_code;
		}

		public int SaleTransaction()
		{
			int ret_code = 0;
			
			c(0);
			PrepareCardTransaction("Sale");
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Void and ReversalTransaction both use PrepareReferenceTransaction and differ only in
		/// TransType; neither sends an amount.
		/// </summary>
		public int VoidTransaction(string pnRef)
		{
			int ret_code = 0;
			
			PrepareReferenceTransaction("Void", pnRef);
			
			SendCreditRequest();
			return ret_code;
		}

		public int ReversalTransaction(string pnRef)
		{
			int ret_code = 0;
			
			PrepareReferenceTransaction("Reversal", pnRef);
			
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Charges again against the PNRef of an earlier transaction. Amount and InvNum come from
		/// the current settings, and the card fields are blank.
		/// </summary>
		public int RepeatSaleTransaction(string pnRef)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			c(0);

			if (pnRef == null || ((IEngineAccess)this).D(pnRef) == 0)
                throw new EngineException(-1, "The PNRef parameter is required for RepeatSale transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "RepeatSale");
			SetField("CardNum", "");
			SetField("ExpDate", "");
			SetField("MagData", "");
			SetField("NameOnCard", "");
			SetField("Amount", GetAmount());
			SetField("InvNum", GetInvoiceNumber());
			SetField("PNRef", pnRef);
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());
			
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Verification with an empty Amount. CardVerify picks TransType "CardVerify" or "AVSOnly",
		/// and an empty zip buffer throws before anything is staged.
		/// </summary>
		public int AvsOnlyTransaction()
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();
			
			c(0);

			if (CardData == null)
				throw new EngineException(-1, "Card property cannot be null.");
			
			if (!CardData.IsCardPresent())
				CardData.ReloadFromTrack1();

			if (((IEngineAccess)this).D(CardData.AccountNumber()) == 0)
				throw new EngineException(-1, "Card number and expiration date are required for AVSOnly transactions.");

			if (zip.v() == 0)
				throw new EngineException(-1, "The CustomerZip property is required for AVSOnly transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", CardVerify ? "CardVerify" : "AVSOnly");
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", "");
			SetField("NameOnCard", base.GetNameOnCard());
			SetField("Amount", "");
			SetField("InvNum", GetInvoiceNumber());
			// A PNRef left in PnRefBuffer is forwarded; otherwise the field is sent empty.
			SetField("PNRef", ((IEngineAccess)this).D(PnRefBuffer.S()) > 0 ? PnRefBuffer.S() : "");
			SetField("Zip", GetZip());
			SetField("Street", GetNameOnCard());
			SetField("CVNum", CardData.CardholderName());
			SetField("ExtData", sb.S());
			
			SendCreditRequest();

			// The returned PNRef is handed to PnRefBuffer. PrepareCardTransaction skips
			// ValidateCardData when PnRefBuffer.v() is non-zero, so this affects later Sale and
			// Auth calls.
			PnRefBuffer.g(requestData.GetPNRef());
			return ret_code;
		}

		/// <summary>
		/// TransType "Inquire" with no amount. Unlike AvsOnlyTransaction, it does not store the
		/// returned PNRef.
		/// </summary>
		public int BalanceInquiry()
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();
			
			c(0);

			if (CardData == null)
				throw new EngineException(-1, "Card property cannot be null.");

			if (((IEngineAccess)this).D(CardData.AccountNumber()) == 0)
				throw new EngineException(-1, "Card number and expiration date are required for balance inquiry transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());
			
			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Inquire");
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", "");
			SetField("NameOnCard", "");
			SetField("Amount", "");
			SetField("InvNum", "");
			SetField("PNRef", ((IEngineAccess)this).D(PnRefBuffer.S()) > 0 ? PnRefBuffer.S() : "");
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());
			
			SendCreditRequest();

			return ret_code;
		}

		/// <summary>
		/// Changes the tip on an existing transaction. The gratuity goes into ExtData as TipAmt,
		/// the top-level Amount stays empty, and the tipAmount buffer is not used.
		/// </summary>
		public int AdjustTip(string pnRef, string gratuityAmount)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();

			c(0);
			
			if (pnRef == null || ((IEngineAccess)this).D(pnRef) == 0)
				throw new EngineException(-1, "The PNRef parameter is required for TipAdjustment transactions.");
			
			if (((IEngineAccess)this).D(gratuityAmount) == 0)
				throw new EngineException(-1, "The GratuityAmount parameter is required for TipAdjustment transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "TipAmt", gratuityAmount);
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");

			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", "Adjustment");
			SetField("CardNum", "");
			SetField("ExpDate", "");
			SetField("MagData", "");
			SetField("NameOnCard", "");
			SetField("Amount", "");
			SetField("InvNum", "");
			SetField("PNRef", pnRef);
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());
			
			SendCreditRequest();
			return ret_code;
		}

		/// <summary>
		/// Tip, tax, PO number and customer ID buffers are cleared here as well, so they do not
		/// carry over into later transactions.
		/// </summary>
		public override void Reset()
		{
			nameOnCard.q();
			zip.q();
			serverId.q();
			tipAmount.q();
			customerId.q();
			taxAmount.q();
			poNumber.q();
			// Clearing requestData means GetRequestData returns an empty reply after Reset.
			requestData.KL();

			// Clearing pinCapable together with cardPresent means AppendPresentation writes
			// nothing until CardPresent is set again.
			cardPresent = CardPresentUnused;
			pinCapable = false;

			base.Reset();
		}

		/// <summary>
		/// Posts the fields staged by a transaction method. The previous reply state is cleared
		/// first, then settings are validated, the request is posted, and the response is parsed
		/// into requestData.
		/// </summary>
		private int SendCreditRequest()
		{
			int ret_code = 0;

			ResponseXml.q();
			requestData.KL();
			XmlReader.g();

			// Runs after the old reply state is cleared, so if validation throws, the earlier
			// reply is already gone and nothing is posted.
			ValidateSettings();
			PostRequest("GlobalPay/transact.asmx/ProcessCreditCard");
			ParseResponse(requestData);

			return ret_code;
		}

		/// <summary>
		/// Stages the full card request for Sale and Auth but does not post it. Card and amount
		/// validation is skipped when PnRefBuffer.v() is non-zero, for example after
		/// AvsOnlyTransaction stored a PNRef.
		/// </summary>
		private int PrepareCardTransaction(string transType)
		{
			int ret_code = 0;
			TextBuffer sb = new TextBuffer();
			
			c(0);

			if (!CardData.IsCardPresent())
				CardData.ReloadFromTrack1();

			if (PnRefBuffer.v() == 0)
				ValidateCardData();

			SetSecureField(sb, "TermType", base.GetTermType());
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");
			SetSecureField(sb, "CustomerID", GetTermType());
			SetSecureField(sb, "CVPresence", FieldWriter.nq(CardData.CvvPresence()));
			SetSecureField(sb, "EMVEnabled", EmvCapable ? "True" : "False");

			// With EMV data present, EntryMode comes from GetEmvEntryDataSource instead of the
			// card's source, and the online PIN and key serial number are added.
			if (EmvData.v() > 0)
			{
				SetSecureField(sb, "EMVData", GetEmvData());
				SetSecureField(sb, "Pin", GetEmvOnlinePin());
				SetSecureField(sb, "KeySerialNumber", GetEmvOnlineKsn());

				// Auth accepts only sources 0 and 1. For example, source 2 throws here, while a
				// Sale maps it to "EMVKiosk".
				if (CompareText(transType, "Auth") == 0)
				{
					switch (GetEmvEntryDataSource())
					{
						case 0: SetSecureField(sb, "EntryMode", "EMV"); break;
						case 1: SetSecureField(sb, "EntryMode", "EMVContactless"); break;
						default: throw new EngineException(-1, "Invalid EMVEntryDataSource for this transaction type.");
					}
				}
				else
				{
					switch (GetEmvEntryDataSource())
					{
						case 0: SetSecureField(sb, "EntryMode", "EMV"); break;
						case 1: SetSecureField(sb, "EntryMode", "EMVContactless"); break;
						case 2: SetSecureField(sb, "EntryMode", "EMVKiosk"); break;
						case 3: SetSecureField(sb, "EntryMode", "EMVKioskContactless"); break;
						default: throw new EngineException(-1, "EMVEntryDataSource must be specified.");
					}
				}
			}
			else
			{
				// Without EMV data, EntryMode is derived from the card's own entry source.
				SetSecureField(sb, "EntryMode", FieldWriter.nw(CardData.EntryDataSource()));
			}

			SetSecureField(sb, "ServerID", GetServerId());
			SetSecureField(sb, "RegisterNum", GetRegisterNumber());
			SetSecureField(sb, "TipAmt", GetTipAmount());
			SetSecureField(sb, "PONum", GetPoNumber());
			SetSecureField(sb, "TaxAmt", GetTaxAmount());

			AppendPresentation(sb);
			
			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", transType);
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", CardData.Track1());
			SetField("NameOnCard", base.GetNameOnCard());
			SetField("Amount", GetAmount());
			SetField("InvNum", GetInvoiceNumber());
			SetField("PNRef", ((IEngineAccess)this).D(PnRefBuffer.S()) > 0 ? PnRefBuffer.S() : "");
			SetField("Zip", GetZip());
			SetField("Street", GetNameOnCard());
			SetField("CVNum", CardData.CardholderName());
			SetField("ExtData", sb.S());
			
			// the request is sent by the caller
			return ret_code;
		}

		/// <summary>
		/// Stages a request that names its target only by PNRef. Card, amount and address fields
		/// are sent empty, and ExtData holds only TermType. The error text embeds transType, for
		/// example "...required for Void transactions.".
		/// </summary>
		private int PrepareReferenceTransaction(string transType, string pnRef)
		{
			int ret_code = 0;			
			TextBuffer sb = new TextBuffer();
			
			c(0);

			if (pnRef == null || ((IEngineAccess)this).D(pnRef) == 0)
				throw new EngineException(-1, "The PNRef parameter is required for " + transType + " transactions.");

			SetSecureField(sb, "TermType", base.GetTermType());
			
			SetField("GlobalUserName", GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", transType);
			SetField("CardNum", "");
			SetField("ExpDate", "");
			SetField("MagData", "");
			SetField("NameOnCard", "");
			SetField("Amount", "");
			SetField("InvNum", "");
			SetField("PNRef", pnRef);
			SetField("Zip", "");
			SetField("Street", "");
			SetField("CVNum", "");
			SetField("ExtData", sb.S());

			return ret_code;
		}

		/// <summary>
		/// Appends the card-presence block to ExtData, followed by the PIN-capability block when
		/// pinCapable is set. Returns 0 in every case.
		/// </summary>
		private int AppendPresentation(TextBuffer xd)
		{
			int ret_code = 0;
			string s = "";

			switch (cardPresent)
			{
				case CardPresentYes:	
					s = "True";
					break;
				case CardPresentNo:		
					s = "False";
					break;
				// Returning here skips the PIN-capability block as well, so PINCapable has no
				// effect without a CardPresent value.
				case CardPresentUnused:
					return ret_code;				
			}

			xd.f("<Presentation>");
				SetSecureField(xd, "CardPresent", s);
			xd.f("</Presentation>");
			// The PIN-capability block is written only after a Presentation block, never on its
			// own.
			if (pinCapable)
			{
				xd.f("<AuthenticationCapability>\r\n");
					SetSecureField(xd, "PINCapability", "Capable");
				xd.f("\r\n</AuthenticationCapability>\r\n");
			}

			return ret_code;
		}

		/// <summary>
		/// Shared card and amount checks for Sale, Auth and card-based Return. It throws on the
		/// first failure and otherwise returns 0.
		/// </summary>
		private int ValidateCardData()
		{

			if (CardData == null)
				throw new EngineException(-1, "Card property cannot be null.");

			// Keyed sources (Manual, IVR) need an account number; every other source needs track
			// data instead.
			if (CardData.EntryDataSource() == EntrySourceManual || 
				CardData.EntryDataSource() == EntrySourceIvr)
			{
				if (((IEngineAccess)this).D(CardData.AccountNumber()) == 0)
					throw new EngineException(-1, 
						"When the Card EntryDataSource is set to Manual or IVR, the Card Number and expiration date must be specified.");
			}
			else
			{
				if (((IEngineAccess)this).D(CardData.Track1()) == 0)
					throw new EngineException(-1, 
						"When the Card EntryDataSource is set to MagneticStripe or Kiosk, the MagneticStripe must be specified.");
			}

			// Same amount rule as RefundTransaction: empty, "0" or "0.00" throws.
			if (TransactionAmount.v() == 0 || TransactionAmount.c("0") || TransactionAmount.c("0.00"))
				throw new EngineException(-1, 
						"The TransactionAmount property is required for Sale and AuthOnly transactions.");

			return 0;
		}

		/// <summary>
		/// Handles the "CardPresent" and "PINCapable" settings; any other name is passed to the
		/// base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader configuration)
		{
			if (configuration.c("CardPresent")) 
			{
				// When y() is true the current value is returned as text; otherwise Q() goes
				// through SetCardPresent, so values outside 0–2 throw.
				if (configuration.y())
					return "" + GetCardPresent();
				else 
				{
					SetCardPresent(configuration.Q());
					return "";
				}
			}
			else if (configuration.c("PINCapable")) 
			{
				// Reading returns "True" or "False"; writing stores I() directly, with no range
				// check.
				if (configuration.y())
					return pinCapable ? "True" : "False";
				else 
				{
					pinCapable = configuration.I();
					return "";
				}
			}
			else return base.ReadSetting(configuration);
		}
	}
	
	/// <summary>
	/// Debit-card sale and return. Unlike the credit class, it posts directly to the debit path and
	/// parses the reply into requestFields.
	/// </summary>
	internal sealed class DebitTransaction : IRegisterSettings
	{
		/// <summary>
		/// Set only when the parent implements IGlobalDebitComponent; while it is null, errors and
		/// status text are dropped.
		/// </summary>
		internal IGlobalDebitComponent Listener = null;

		/// <summary>
		/// Receives the parsed debit reply and is cleared before each post.
		/// </summary>
		private RequestFields requestFields = new RequestFields();
		/// <summary>
		/// The mappings follow the code: GetResultBuffer reads keySerial and shares its name with
		/// the base method that ProcessDebit calls as base.GetResultBuffer. GetRawResponse reads
		/// cashBack, and PostRequest appends to cashBack.
		/// </summary>
		private TextBuffer keySerial = new TextBuffer();
		private TextBuffer pin = new TextBuffer();
		private TextBuffer cashBack = new TextBuffer();

		public DebitTransaction(object parent, object agent)
			: base(parent, agent)
		{
			if (parent is IGlobalDebitComponent)
				Listener = (IGlobalDebitComponent)parent;
			Reset();
		}

		public override void OnError(int errorCode, string description)
		{
			if (Listener != null)
				Listener.FireError(errorCode, description);
		}

		public void SendStatus(string text)
		{
			if (Listener != null)
				Listener.FireStatus(text);
		}

		public RequestFields GetFields()
		{
			return requestFields;
		}
	
		public string GetResultBuffer()
		{
			return keySerial.S();
		}

		public string GetPin()
		{
			return pin.S();
		}

		public string GetRawResponse()
		{
			return cashBack.S();
		}

		/// <summary>
		/// The extra step applies only when the buffer is exactly 20 characters long after the
		/// append and the "FFFF" test passes; any other length is kept as given. Returns 0.
		/// </summary>
		public int AppendKeySerial(string t)
		{
			int ret_code = 0;
			keySerial.g(t);
			if (keySerial.v() == 20 && keySerial.e("FFFF"))
			{
				keySerial.tU(4);
			}
			return ret_code;
		}

		public int AppendPin(string t)
		{
			return pin.g(t);
		}

		public int PostRequest(string t)
		{
			return cashBack.g(t);
		}

		/// <summary>
		/// Type 0 selects a sale, which is the only case that sends EMV data and cash-back.
		/// </summary>
		public int DebitSale()
		{
			return ProcessDebit(0, "");
		}
				
		/// <summary>
		/// A PNRef is required here, and type 1 makes ProcessDebit send it with TransType "Return".
		/// </summary>
		public int DebitReturn(string pnref)
		{
			if (((IEngineAccess)this).D(pnref) == 0)
				throw new EngineException(-1, "The PNRef parameter is required for debit returns.");

			return ProcessDebit(1, pnref);
		}

		public override void Reset()
		{
			base.Reset();

			requestFields.KL();
			pin.q();
			cashBack.q();
		}

		/// <summary>
		/// Builds and posts a debit request. type 0 is a Sale with an empty PNRef; any other value
		/// becomes a Return carrying pnref.
		/// </summary>
		private int ProcessDebit(int type, string pnref)
		{
			int ret_code = 0;
			
			c(0);

			ResponseXml.q();
			requestFields.KL();
			XmlReader.g();
			TextBuffer sb = new TextBuffer();

			// Only entry sources 0 and 1 pass; keyed sources such as 4 or 8 throw.
			if (CardData.EntryDataSource() != 0 &&
				CardData.EntryDataSource() != 1) 
				throw new EngineException(-1, "Debit transactions cannot be manually entered.");
						
			// Unlike the credit path, track data is reloaded on every call, whatever IsCardPresent
			// reports.
			CardData.ReloadFromTrack1();
			SetSecureField(sb, "TermType", GetTermType());
			SetSecureField(sb, "Force", DuplicateChecking ? "F" : "T");
            SetSecureField(sb, "KeySerialNumber", GetResultBuffer());
			SetSecureField(sb, "EMVEnabled", EmvCapable ? "True" : "False");
			// EMV data is ignored for returns even when it is set.
			if (EmvData.v() > 0 && type == 0)
			{
				SetSecureField(sb, "EMVData", GetEmvData());

				switch (GetEmvEntryDataSource())
				{
					case 0: SetSecureField(sb, "EntryMode", "EMV"); break;
					case 1: SetSecureField(sb, "EntryMode", "EMVContactless"); break;
					case 2: SetSecureField(sb, "EntryMode", "EMVKiosk"); break;
					case 3: SetSecureField(sb, "EntryMode", "EMVKioskContactless"); break;
					default: throw new EngineException(-1, "EMVEntryDataSource must be specified.");
				}
			}

			SetField("GlobalUserName", base.GetResultBuffer());
			SetField("GlobalPassword", GetMessageText());
			SetField("TransType", type == 0 ? "Sale" : "Return");
			SetField("CardNum", CardData.AccountNumber());
			SetField("ExpDate", CardData.ExpiryMmYy());
			SetField("MagData", CardData.Track1());
			SetField("NameOnCard", base.GetNameOnCard());
			SetField("Amount", GetAmount());
			SetField("InvNum", GetInvoiceNumber());
			SetField("PNRef", type == 0 ? "" : pnref);
			SetField("PIN", GetPin());
			SetField("RegisterNum", GetRegisterNumber());
			SetField("SureChargeAmt", "");
			// Cash-back is sent only on sales; returns send an empty CashBackAmt.
			SetField("CashBackAmt", type == 0 ? GetRawResponse() : "");
			SetField("ExtData", sb.S());
			
			// Posted directly rather than through a shared helper, after the same reply-clearing
			// steps at the start of this method.
			base.PostRequest("GlobalPay/transact.asmx/ProcessDebitCard");

			ParseResponse(requestFields);

			return ret_code;
		}
	}

	/// <summary>
	/// Adds no members to RequestData; it gives the debit reply its own type.
	/// </summary>
	internal class RequestFields : RequestData
	{
		public RequestFields() {}
	}
	
	/// <summary>
	/// Ordered list of name/value pairs built from comma-separated text or added one at a time.
	/// </summary>
	internal sealed class NameValueList
	{
		public int ClearItems()
		{
			items = new ObjectList();	
			return 0;
		}

		/// <summary>
		/// The list is cleared first, so a call replaces all earlier items. For null or empty text
		/// it returns 0 with the list left empty.
		/// </summary>
		public int ParseNameValues(string text)
		{
			int ret_code = 0;
			ClearItems();

			if (text == null || text.Length == 0)
				return 0;

			CsvSplitter qs = new CsvSplitter();
			TextBuffer pair = new TextBuffer();
			TextBuffer value = new TextBuffer();
			int index;
			NameValuePair2 pairObj;
			qs.D(text, ","); // delimiter for pairs
			while (qs.u())
			{
				value.q();
				pair.g(qs.O());
				index = pair.Z('=');
				// An item with no '=' is stored with an empty value, using the whole item as its
				// name.
				if (index == -1)
					value.q();
				else 
				{
					value.g(pair.tV(index + 1));	// extract value of pair
					pair.ta(index);				// shorten pair to just the name
				}
				pairObj = new NameValuePair2(pair.S(), value.S());
				items.Add(pairObj);
			}

			return 0;
		}

		/// <summary>
		/// Walks the list in insertion order and returns the first exact, case-sensitive match. It
		/// returns "" when no name matches, which looks the same as a pair whose value is empty.
		/// </summary>
		internal string FindValue(string name)
		{
			int i = 0;
			while (i < items.l())
			{
				NameValuePair2 pair = (NameValuePair2)items.Get(i);
				if (pair.Name().Equals(name))
					return pair.Value();
				i++;
			}
			return "";
		}

		public ObjectList GetItems()
		{
			return items;
		}
		
		/// <summary>
		/// Appends without checking for duplicates; FindValue will still return the earlier pair
		/// with the same name.
		/// </summary>
		public void Add(string name, string value)
		{
			items.Add(new NameValuePair2(name, value));
		}

		/// <summary>
		/// ClearItems swaps in a new list rather than emptying this one, so a list obtained earlier
		/// from GetItems keeps its old entries.
		/// </summary>
		private ObjectList items = new ObjectList();
		public NameValueList() {}
	}
}
