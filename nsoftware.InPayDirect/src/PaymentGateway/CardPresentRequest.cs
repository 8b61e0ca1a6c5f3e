/*
 * Builds card-present gateway requests on top of TransactionRequest and submits them. Each request
 * method checks its own inputs and calls ValidateRequest. It then passes tag/value pairs for a
 * fresh TextBuffer to FieldWriter2, or uses BuildHeader instead, and finally passes the buffer to
 * SendRequest. AppendTransactionData and AppendCompletionData both call AppendPosData and
 * AppendCardData, so a change in those helpers reaches every sale, reversal and completion built
 * with them. Four TextBuffer fields hold cash-over and partial-auth settings; ReadSetting exposes
 * them by name and AppendTransactionData reads them back. The IsClosed flag, which GetMerchantId
 * sets, decides the A11 and A32 values that AppendTransactionData emits.
 */
using System;
using PaymentGateway;
namespace PaymentGateway
{
	/// <summary>
	/// Several members here hide inherited ones of the same name (GetMerchantId,
	/// GetTransactionNumber, GetOrderId), so the explicit base. prefix is what selects the
	/// inherited values inside the request builders.
	/// </summary>
	internal sealed class CardPresentRequest : TransactionRequest
	{
		/// <summary>
		/// Assigned only when the constructor's first argument is an ErrorReceiver; it stays null
		/// otherwise, and OnError then drops the error.
		/// </summary>
		private ErrorReceiver errorReceiver;
		
		// Properties
		protected internal TextBuffer cashOverAmount = new TextBuffer();
		/// <summary>
		/// Refilled by PrepareRequest from WriteRepeatingGroup before the base preparation runs;
		/// ReadSetting exposes it for reading only.
		/// </summary>
		protected internal TextBuffer responseCashOverAmount = new TextBuffer();
		/// <summary>
		/// Reset gives this the value "840"; AppendTransactionData sends it as B3 inside the A43
		/// group.
		/// </summary>
		protected internal TextBuffer cashOverCurrency = new TextBuffer();
		/// <summary>
		/// Sent as A46, but only when AppendTransactionData takes its A43 branch.
		/// </summary>
		protected internal TextBuffer partialAuthIndicator = new TextBuffer();
		
		// Constructors
		public CardPresentRequest(System.Object ae, System.Object ag) : base(ae, ag)
		{
			if (ae is ErrorReceiver)
			{
				errorReceiver = (ErrorReceiver) ae;
			}
			try
			{
				// An EngineException from Reset is swallowed, so construction completes even when
				// a default is rejected.
				Reset();
			}
			catch (EngineException e)
			{
			}
		}
		
		// Event handlers
		public override void OnError(int ae, string ag)
		{
			if (errorReceiver != null)
				errorReceiver.FireError(ae, ag);
		}
		
		// Property methods
		// Getters
		public System.String GetRawRequest()
		{
			// Returns cashOverAmount despite its name; the A43 condition and the B5 value both go
			// through this getter.
			return cashOverAmount.S();
		}
		public System.String GetResponseCashOverAmount()
		{
			return responseCashOverAmount.S();
		}
		public System.String EncodeTimestamp()
		{
			return cashOverCurrency.S();
		}
		public System.String GetCaptureMode()
		{
			return partialAuthIndicator.S();
		}
		/// <summary>
		/// Hides the inherited GetTransactionNumber; the numeric transaction number checked against
		/// 0 elsewhere comes from base.GetTransactionNumber().
		/// </summary>
		public ResponseData GetTransactionNumber()
		{
			return GetExtendedData();
		}
		
		// Setters
		public int SetCashOverAmount(string ae)
		{
			return cashOverAmount.g(ae);
		}
		public int SetResponseCashOverAmount(string ae)
		{
			return responseCashOverAmount.g(ae);
		}
		public int SetInvoiceNumber(string ae)
		{
			// Writes cashOverCurrency, not an invoice number.
			return cashOverCurrency.g(ae);
		}
		public int SetDeveloperId(string ae)
		{
			// Writes partialAuthIndicator; the A15 value comes from the inherited GetDeveloperId,
			// not from this buffer.
			return partialAuthIndicator.g(ae);
		}
		
		// Property methods: Overrides
		public override int Reset()
		{
			// Local buffers are reset first and base.Reset runs last, so its return value is what
			// the caller sees.
			SetCashOverAmount("");
			SetResponseCashOverAmount("");
			SetInvoiceNumber("840");
			SetDeveloperId("");
			return base.Reset();
		}
		
		/// <summary>
		/// For each known name, a true y() returns the current value; otherwise the matching setter
		/// receives c() and the method returns "". Unknown names fall through to the base class.
		/// </summary>
		protected internal override System.String ReadSetting(FieldReader ae)
		{
			if (ae.c("CashOverAmount"))
			{
				if (ae.y())
					return GetRawRequest();
				SetCashOverAmount(ae.c());
			}
			else if (ae.c("ResponseCashOverAmount"))
			{
				if (ae.y())
					return GetResponseCashOverAmount();
				// The non-y path is delegated to the base, so ResponseCashOverAmount cannot be
				// assigned through this method.
				return base.ReadSetting(ae);
			}
			else if (ae.c("CashOverCurrency"))
			{
				if (ae.y())
					return EncodeTimestamp();
				SetInvoiceNumber(ae.c());
			}
			else if (ae.c("PartialAuthIndicator"))
			{
				if (ae.y())
					return GetCaptureMode();
				SetDeveloperId(ae.c());
			}
			else if (ae.c("EMVOnlinePIN"))
			{
				// EMVOnlinePIN and EMVOnlineKSN land in SecondaryData and ExtraData, which
				// AppendCompletionData emits as A28/A29 only when both are set.
				if (ae.y())
					return GetSecondaryData();
				SetSecondaryData(ae.c());
			}
			else if (ae.c("EMVOnlineKSN"))
			{
				if (ae.y())
					return GetExtraData();
				SetExtraData(ae.c());
			}
			else if (ae.c("RetrieveToken"))
			{
				// Touching RetrieveToken in either direction sends a token request through
				// GetRoutingId and then yields "".
				GetRoutingId();
			}
			else
				return base.ReadSetting(ae);
			return "";
		}
		
		// Methods
		public int SubmitCashOverReversal(string ae, string ag, string ah)
		{
			// Stays 0; every failure surfaces as an EngineException instead.
			int ai = 0;
			TextBuffer ap = new TextBuffer();
			// At least one of the two references is required: the ae argument passing the D check,
			// or a nonzero base transaction number.
			if (((IEngineAccess)this).D(ae) == 0 && base.GetTransactionNumber() == 0)
				throw new EngineException(593, "You must specify either a RetrievalNumber or TransactionNumber.");
			TextBuffer au = new TextBuffer();
			au.g(ag);
			if (!(au.h() > 0))
				throw new EngineException(593, "You must send an OriginalAmount that is greater than 0.");
			// true skips the card-data and transaction-number checks, because this request
			// references an earlier transaction.
			ValidateRequest(true);
			FieldWriter2.f(ap, "A1", (System.Object) (GetUserName()));
			FieldWriter2.f(ap, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ap, "A10", (System.Object) ("102"));
			FieldWriter2.f(ap, "A15", ag);
			FieldWriter2.f(ap, "A19", ((GatewayClient2)this).GetLanguage());
			// Only one reference is sent: A17 with the base transaction number when ae fails the D
			// check, otherwise A86 with ae.
			if (((IEngineAccess)this).D(ae) == 0)
			{
				FieldWriter2.u(ap, "A17", (System.Object) (base.GetTransactionNumber()));
			}
			else
			{
				FieldWriter2.f(ap, "A86", ae);
			}
			FieldWriter2.f(ap, "A60", ah);
			SendRequest(ap);
			return ai;
		}
		/// <summary>
		/// Despite its name, this sends an A10 "10" request with IsClosed set, so
		/// AppendTransactionData adds A11 "Y" and A32 "1".
		/// </summary>
		public int GetMerchantId()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			// Set before AppendTransactionData because that method reads it; it is cleared only
			// when SendRequest throws.
			IsClosed = true;
			ValidateRequest(false);
			AppendTransactionData(ah, "10", "C");
			try
			{
				SendRequest(ah);
			}
			catch (EngineException e)
			{
				IsClosed = false;
				throw e;
			}
			return ag;
		}
		/// <summary>
		/// Builds the same A10 "10" request as GetMerchantId but leaves IsClosed untouched, so A11
		/// and A32 follow whatever IsClosed and the token currently hold.
		/// </summary>
		public int GetOrderId()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			AppendTransactionData(ah, "10", "C");
			SendRequest(ah);
			return ag;
		}
		/// <summary>
		/// The A10 "20" request runs no amount check, unlike the other submit methods.
		/// </summary>
		public int SubmitReversal()
		{
			int ae = 0;
			TextBuffer ag = new TextBuffer();
			ValidateRequest(false);
			AppendTransactionData(ag, "20", "C");
			SendRequest(ag);
			return ae;
		}
		public int SubmitOfflineSale()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			// The layout comes from AppendCompletionData, which fixes A10 at "13".
			AppendCompletionData(ah, "C");
			SendRequest(ah);
			return ag;
		}
		public int SubmitForcePost(string ae, string ag, string ah)
		{
			int ai = 0;
			TextBuffer ap = new TextBuffer();
			TextBuffer au = new TextBuffer();
			au.g(ae);
			// The approval code must give a nonzero v() that is not above 6.
			if (!(au.v() != 0 && !(au.v() > 6)))
				throw new EngineException(593, "You must send an ApprovalCode that is 1 to 6 characters in length.");
			if (au.v() < 6)
			{
				// Q receives a space and 6 minus D(ae); for example, a D(ae) of 4 gives a count of
				// 2.
				au.Q(" ", 6 - ((IEngineAccess)this).D(ae));
			}
			// Date and time are checked only through D equalling 6; their digits are not
			// validated.
			if (((IEngineAccess)this).D(ag) != 6)
				throw new EngineException(593, "TransactionDate must be in 'MMDDYY' format.");
			if (((IEngineAccess)this).D(ah) != 6)
				throw new EngineException(593, "TransactionTime must be in 'HHMMSS' format.");
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			FieldWriter2.f(ap, "A1", (System.Object) (GetUserName()));
			FieldWriter2.f(ap, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ap, "A10", (System.Object) ("19"));
			FieldWriter2.f(ap, "A12", (System.Object) ("C"));
			FieldWriter2.f(ap, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ap, "A15", GetDeveloperId());
			FieldWriter2.f(ap, "A16", "");
			FieldWriter2.u(ap, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ap, "A18", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ap, "A19", ((GatewayClient2)this).GetLanguage());
			AppendPosData(ap);
			AppendCardData(ap);
			FieldWriter2.f(ap, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ap, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ap, "A60", (System.Object) (((GatewayClient2)this).GetOrderId()));
			WriteAccountBlock(ap);
			FieldWriter2.f(ap, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ap, "A81", (System.Object) (ag));
			FieldWriter2.f(ap, "A82", (System.Object) (ah));
			// A84 carries the buffer as it stands after the Q step, not the raw ae argument.
			FieldWriter2.f(ap, "A84", (System.Object) (au.S()));
			SendRequest(ap);
			return ai;
		}
		public int SubmitOriginalReference(string ae, string ag)
		{
			TextBuffer ai = new TextBuffer();
			TextBuffer ap = new TextBuffer();
			ap.g(ag);
			// The amount must pass both tests; for example, a value giving h() of 0 throws even
			// when v() is nonzero.
			if (!(ap.v() != 0 && ap.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			if (((IEngineAccess)this).D(ae) == 0 && base.GetTransactionNumber() == 0)
				throw new EngineException(593, "You must specify either a RetrievalNumber or TransactionNumber.");
			ValidateRequest(true);
			BuildHeader(ai, ae, ag);
			SendRequest(ai);
			return 0;
		}
		/// <summary>
		/// Builds the token request (A10 "5T", A32 "1", A79 "TKR") with no amount or A17;
		/// ReadSetting's RetrieveToken also reaches it.
		/// </summary>
		public int GetRoutingId()
		{
			int ae = 0;
			TextBuffer ag = new TextBuffer();
			ValidateRequest(false);
			FieldWriter2.f(ag, "A1", (System.Object) (GetUserName()));
			FieldWriter2.f(ag, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ag, "A10", (System.Object) ("5T"));
			FieldWriter2.f(ag, "A12", (System.Object) ("C"));
			AppendPosData(ag);
			AppendCardData(ag);
			FieldWriter2.f(ag, "A32", "1");
			FieldWriter2.f(ag, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ag, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ag, "A48", (System.Object) (GetAlternateMerchantName()));
			FieldWriter2.f(ag, "A79", "TKR");
			SendRequest(ag);
			return ae;
		}
		/// <summary>
		/// ag is the A10 code and ah the A12 value; callers here pass "10"/"C" or "20"/"C".
		/// </summary>
		protected internal int AppendTransactionData(TextBuffer ae, string ag, string ah)
		{
			int ai = 0;
			FieldWriter2.f(ae, "A1", (System.Object) (GetUserName()));
			FieldWriter2.f(ae, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ae, "A10", ag);
			FieldWriter2.f(ae, "A11", (IsClosed?"Y":""));
			FieldWriter2.f(ae, "A12", ah);
			FieldWriter2.f(ae, "A14", (GetIsRepeat()?"RPT":""));
			// An A10 code of "14" forces A15 to "0"; every other code sends GetDeveloperId.
			FieldWriter2.f(ae, "A15", (System.Object) ((ag == "14"?"0":GetDeveloperId())));
			FieldWriter2.f(ae, "A16", base.GetOrderId());
			FieldWriter2.u(ae, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ae, "A18", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ae, "A19", (System.Object) (((GatewayClient2)this).GetLanguage()));
			AppendPosData(ae);
			AppendCardData(ae);
			// A32 "1" is emitted when IsClosed is set or a token passes the D check, and omitted
			// otherwise.
			if (IsClosed || ((IEngineAccess)this).D(GetToken()) > 0)
				FieldWriter2.f(ae, "A32", (System.Object) "1");
			FieldWriter2.f(ae, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ae, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ae, "A48", (System.Object) (GetAlternateMerchantName()));
			FieldWriter2.f(ae, "A60", (System.Object) (((GatewayClient2)this).GetOrderId()));
			WriteAccountBlock(ae);
			FieldWriter2.f(ae, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ae, "A69", (System.Object) (GetSurchargeAmount()));
			FieldWriter2.f(ae, "A94", (System.Object) (GetRequestedAci()));
			FieldWriter2.f(ae, "A79", (GetRequestToken()?"TKR":""));
			// Equivalent to ag being "10" and base.GetCaptureMode() being 1; only then is A98
			// "DLY" added.
			if (!(ag != "10" || base.GetCaptureMode() != 1))
			{
				FieldWriter2.f(ae, "A98", "DLY");
			}
			// The A43 group appears only when DetermineCardType reports 4 and cashOverAmount
			// passes the D check. B1/B2 are the same "30"/"80" pair that PrepareRequest passes to
			// WriteRepeatingGroup.
			if (DetermineCardType(CardData) == 4 && ((IEngineAccess)this).D(GetRawRequest()) > 0)
			{
				ae.D('<');
				ae.f("A43");
				ae.D('>');
				FieldWriter2.f(ae, "B1", "30");
				FieldWriter2.f(ae, "B2", "80");
				FieldWriter2.f(ae, "B3", (System.Object) EncodeTimestamp());
				FieldWriter2.f(ae, "B4", "C");
				FieldWriter2.f(ae, "B5", (System.Object) GetRawRequest());
				ae.f("</");
				ae.f("A43");
				ae.D('>');
				FieldWriter2.f(ae, "A46", (System.Object) GetCaptureMode());
			}
			if (IsCardInputValid())
			{
				FieldWriter2.f(ae, "A111", (System.Object) GetEmvData());
			}
			return ai;
		}
		/// <summary>
		/// Like AppendTransactionData but with A10 fixed at "13" and no A11, A48, A60, A67 or A94
		/// tags.
		/// </summary>
		protected internal int AppendCompletionData(TextBuffer ae, string ag)
		{
			int ah = 0;
			FieldWriter2.f(ae, "A1", (System.Object) (GetUserName()));
			FieldWriter2.f(ae, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ae, "A10", "13");
			FieldWriter2.f(ae, "A12", ag);
			FieldWriter2.f(ae, "A14", (GetIsRepeat()?"RPT":""));
			FieldWriter2.f(ae, "A15", (System.Object) (GetDeveloperId()));
			FieldWriter2.f(ae, "A16", base.GetOrderId());
			FieldWriter2.u(ae, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ae, "A18", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ae, "A19", (System.Object) (((GatewayClient2)this).GetLanguage()));
			AppendPosData(ae);
			AppendCardData(ae);
			// The EMV PIN and KSN pair travels only when both buffers give a positive v() and
			// IsCardInputValid holds.
			if (ExtraData.v() > 0 && SecondaryData.v() > 0 && IsCardInputValid())
			{
				FieldWriter2.f(ae, "A28", (System.Object) SecondaryData.S());
				FieldWriter2.f(ae, "A29", (System.Object) ExtraData.S());
			}
			if (((IEngineAccess)this).D(GetToken()) > 0)
				FieldWriter2.f(ae, "A32", (System.Object) "1");
			FieldWriter2.f(ae, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ae, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ae, "A69", (System.Object) (GetSurchargeAmount()));
			FieldWriter2.f(ae, "A79", (GetRequestToken()?"TKR":""));
			if (IsCardInputValid())
			{
				FieldWriter2.f(ae, "A111", (System.Object) GetEmvData());
			}
			return ah;
		}
		/// <summary>
		/// Picks defaults for B2, B3 and B6 from the entry data source. For example, source 7 with
		/// no cardholder name and no token gives B2 "1", B3 "6" and B6 "A".
		/// </summary>
		protected internal int AppendPosData(TextBuffer ae)
		{
			int ag = 0;
			CardBrand ah = new CardBrand();
			System.String ai = "0";
			System.String ap = "0";
			System.String au = "0";
			switch (CardData.EntryDataSource())
			{
				
				case 0:  case 1: 
					ai = "1";
					ah.W(CardData.Track1());
					ah.nF();
					// The Track1 parse through CardBrand and a present cardholder name together
					// choose "W"; any other combination gives "B".
					if (ah.c() == 3 && ((IEngineAccess)this).D(CardData.CardholderName()) > 0)
						ap = "W";
					else
						ap = "B";
					au = "B";
					break;
				
				case 2:  case 3:  case 7: 
					ai = "1";
					if (CardBrand.O(CardData.AccountNumber()) == 3 && ((IEngineAccess)this).D(CardData.CardholderName()) > 0)
						ap = "V";
					else
						ap = "6";
					au = (CardData.EntryDataSource() == 7)?"A":"B";
					break;
				
				case 5:  case 6: 
					ai = "W";
					ap = "A";
					au = "A";
					break;
				
				default: 
					ai = "1";
					ap = "0";
					au = "B";
					break;
				
			}
			System.String bd = "0";
			System.String be = "5";
			System.String bg = "4";
			// A token overrides every switch-derived default; for example, B1 through B6 become
			// "1","0","1","0","0","0".
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				bd = "1";
				ai = "0";
				ap = "1";
				be = "0";
				bg = "0";
				au = "0";
			}
			ae.D('<');
			ae.f("A21");
			ae.D('>');
			// Each B value uses its explicit getter when that getter passes the D check, so caller
			// settings win even over the token defaults.
			FieldWriter2.f(ae, "B1", (System.Object) ((((IEngineAccess)this).D(GetCardholderPresent()) > 0?GetCardholderPresent():bd)));
			FieldWriter2.f(ae, "B2", (System.Object) ((((IEngineAccess)this).D(GetCardPresent()) > 0?GetCardPresent():ai)));
			FieldWriter2.f(ae, "B3", (System.Object) ((((IEngineAccess)this).D(GetCardInputMode()) > 0?GetCardInputMode():ap)));
			FieldWriter2.f(ae, "B4", (System.Object) ((((IEngineAccess)this).D(GetCardholderAuthMethod()) > 0?GetCardholderAuthMethod():be)));
			FieldWriter2.f(ae, "B5", (System.Object) ((((IEngineAccess)this).D(GetAuthEntity()) > 0?GetAuthEntity():bg)));
			FieldWriter2.f(ae, "B6", (System.Object) ((((IEngineAccess)this).D(GetCardInputCapability()) > 0?GetCardInputCapability():au)));
			FieldWriter2.f(ae, "B7", (System.Object) ((((IEngineAccess)this).D(GetCardholderAuthCapability()) > 0?GetCardholderAuthCapability():"9")));
			FieldWriter2.f(ae, "B8", (System.Object) ((((IEngineAccess)this).D(GetCardCaptureCapability()) > 0?GetCardCaptureCapability():"9")));
			FieldWriter2.f(ae, "B9", (System.Object) ((((IEngineAccess)this).D(GetOperatingEnvironment()) > 0?GetOperatingEnvironment():"1")));
			FieldWriter2.f(ae, "B10", (System.Object) ((((IEngineAccess)this).D(GetCardOutputCapability()) > 0?GetCardOutputCapability():"0")));
			FieldWriter2.f(ae, "B11", (System.Object) ((((IEngineAccess)this).D(GetTerminalOutputCapability()) > 0?GetTerminalOutputCapability():"0")));
			FieldWriter2.f(ae, "B12", (System.Object) ((((IEngineAccess)this).D(GetPinCaptureCapability()) > 0?GetPinCaptureCapability():"1")));
			FieldWriter2.f(ae, "B13", (System.Object) ((((IEngineAccess)this).D(GetChipConditionCode()) > 0?GetChipConditionCode():"")));
			ae.f("</");
			ae.f("A21");
			ae.D('>');
			return ag;
		}
		/// <summary>
		/// A token short-circuits the method: only the A110 group is sent, so no track, account or
		/// ETB data goes with it.
		/// </summary>
		protected internal int AppendCardData(TextBuffer ae)
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				ae.D('<');
				ae.f("A110");
				ae.D('>');
				FieldWriter2.f(ae, "B1", (System.Object) (GetToken()));
				FieldWriter2.f(ae, "B2", (System.Object) (CardData.ExpiryMmYy()));
				ae.f("</");
				ae.f("A110");
				ae.D('>');
				return ag;
			}
			// The A106 group precedes the entry-specific fields, and the same ETB check switches
			// those fields to their A107/A108/A109 forms.
			if (((IEngineAccess)this).D(GetTsysEtb()) > 0)
			{
				ae.D('<');
				ae.f("A106");
				ae.D('>');
				FieldWriter2.f(ae, "B1", (System.Object) "V");
				FieldWriter2.f(ae, "B2", (System.Object) (GetTsysEtb()));
				ae.f("</");
				ae.f("A106");
				ae.D('>');
			}
			switch (CardData.EntryDataSource())
			{
				case 0: 
				case 5: 
					FieldWriter2.f(ae, (((IEngineAccess)this).D(GetTsysEtb()) > 0?"A107":"A23"), (System.Object) (CardData.Track1()));
					break;
				
				case 1: 
				case 6: 
					FieldWriter2.f(ae, (((IEngineAccess)this).D(GetTsysEtb()) > 0?"A108":"A24"), (System.Object) (CardData.Track1()));
					break;
				
				case 2: 
				case 3: 
				case 7: 
					if (((IEngineAccess)this).D(GetTsysEtb()) > 0)
					{
						ae.D('<');
						ae.f("A109");
						ae.D('>');
						FieldWriter2.f(ae, "B1", (System.Object) (CardData.AccountNumber()));
						FieldWriter2.f(ae, "B2", (System.Object) (CardData.ExpiryMmYy()));
						FieldWriter2.f(ae, "B3", (System.Object) (CardData.CardholderName()));
						ae.f("</");
						ae.f("A109");
						ae.D('>');
					}
					else
					{
						FieldWriter2.f(ae, "A25", (System.Object) (CardData.AccountNumber()));
						FieldWriter2.f(ae, "A26", (System.Object) (CardData.ExpiryMmYy()));
						WriteMerchantBlock(ae);
						WriteTerminalField(ah, CardData.CardholderName());
						FieldWriter2.f(ae, "A31", (System.Object) (ah.S()));
					}
					break;
				
				// Source 4, or any value not listed, throws here unless a token already returned
				// early; AppendPosData accepts such values through its default branch.
				default: 
					throw new EngineException(593, "Unsupported Entry Data Source.");
				
			}
			return ag;
		}
		
		/// <summary>
		/// ae true skips the card-data and transaction-number checks, for referenced requests. The
		/// merchant id check and ValidateEntryDataSource always run.
		/// </summary>
		private int ValidateRequest(bool ae)
		{
			if (((IEngineAccess)this).D(base.GetMerchantId()) == 0)
				throw new EngineException(593, "A GenKey value must be specified.");
			if (!ae)
			{
				if (((IEngineAccess)this).D(CardData.Track1()) == 0 && ((IEngineAccess)this).D(CardData.AccountNumber()) == 0 && ((IEngineAccess)this).D(GetToken()) == 0)
					throw new EngineException(593, "You must specify track data, a card number, or a token to authorize a transaction.");
				if (base.GetTransactionNumber() == 0)
					throw new EngineException(593, "The TransactionNumber cannot be 0.");
			}
			return ValidateEntryDataSource();
		}
		/// <summary>
		/// The WriteRepeatingGroup output must be stored in responseCashOverAmount before
		/// base.PrepareRequest runs.
		/// </summary>
		protected internal override int PrepareRequest()
		{
			TextBuffer ag = new TextBuffer();
			WriteRepeatingGroup(ag, "30", "80");
			SetResponseCashOverAmount(ag.S());
			return base.PrepareRequest();
		}
	}
}
