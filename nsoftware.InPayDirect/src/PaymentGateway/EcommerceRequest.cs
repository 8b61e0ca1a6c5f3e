/*
 * Builds card-not-present gateway requests on top of TransactionRequest and submits them. Most
 * request methods validate and pass tag/value pairs for a fresh TextBuffer to FieldWriter2,
 * together with the AppendProcessingData and AppendCardData helpers, then send the buffer;
 * SubmitReferencedReturn uses BuildHeader instead. The transactionType field holds 0 to 3 and is
 * read through GetUserName. It drives the default A32 entry mode and the B1/B3 values of the A21
 * group. The ECI, CAVV and XID buffers are exposed by name through ReadSetting and emitted as A32,
 * A34 and A33. Several members hide inherited ones, so base. selects the inherited user name,
 * merchant id, terminal id and transaction number.
 */
using System;
using PaymentGateway;
namespace PaymentGateway
{
	internal sealed class EcommerceRequest : TransactionRequest
	{
		/// <summary>
		/// Assigned only when the first constructor argument is an ErrorSink; while it is null,
		/// OnError drops errors.
		/// </summary>
		private ErrorSink errorSink;
		
		// Property variables
		private int transactionType;
		/// <summary>
		/// When this passes the D check, GetPosEntryMode returns it instead of the default derived
		/// from transactionType.
		/// </summary>
		private TextBuffer eci = new TextBuffer();
		/// <summary>
		/// Read back through GetTerminalId and emitted as A34.
		/// </summary>
		private TextBuffer cavv = new TextBuffer();
		/// <summary>
		/// Emitted as A33 by the sale, refund and authorization requests.
		/// </summary>
		private TextBuffer xid = new TextBuffer();
		
		// Constructors
		public EcommerceRequest(System.Object ae, System.Object ag) : base(ae, ag)
		{
			if (ae is ErrorSink)
			{
				errorSink = (ErrorSink) ae;
			}
			try
			{
				// An EngineException from Reset is swallowed so construction still completes.
				Reset();
			}
			catch (EngineException e)
			{
			}
		}
		
		// Event handlers
		public override void OnError(int ae, string ag)
		{
			if (errorSink != null)
				errorSink.FireError(ae, ag);
		}
		
		// Property methods
		public int GetUserName()
		{
			// Returns transactionType, not a user name; the request builders take A1 from
			// base.GetUserName().
			return transactionType;
		}
		public System.String GetEciValue()
		{
			return eci.S();
		}
		/// <summary>
		/// Returns the CAVV buffer; A18 uses base.GetTerminalId() instead.
		/// </summary>
		public System.String GetTerminalId()
		{
			return cavv.S();
		}
		public System.String GetXidValue()
		{
			return xid.S();
		}
		/// <summary>
		/// Reads the response tag A90.
		/// </summary>
		public string GetResponseCavv()
		{
			return this.GetResponseValue("A90");
		}
		/// <summary>
		/// Hides the inherited GetMerchantId; A3 and the merchant id check in ValidateRequest use
		/// base.GetMerchantId().
		/// </summary>
		public ResponseData GetMerchantId()
		{
			return GetExtendedData();
		}
		
		public int SetResponseNumber(int ae)
		{
			// Only 0 through 3 are accepted; for example, 4 throws error 503 and leaves
			// transactionType unchanged.
			switch (ae)
			{
				
				case 0:  case 1:  case 2:  case 3: 
					transactionType = ae;
					return 0;
				
				default: 
					throw new EngineException(503, "Invalid TransactionType.");
				
			}
		}
		
		// Setters
		public int SetRoutingId(string ae)
		{
			return eci.g(ae);
		}
		public int SetTerminalId(string ae)
		{
			return cavv.g(ae);
		}
		public int SetXid(string ae)
		{
			return xid.g(ae);
		}
		
		// Property methods: Overrides
		public override int Reset()
		{
			// transactionType 0 makes the defaults entry mode "7" and terminal type "5".
			SetResponseNumber(0);
			SetRoutingId("");
			SetTerminalId("");
			SetXid("");
			return base.Reset();
		}
		
		/// <summary>
		/// Known names return the current value when y() is true and otherwise hand c() to the
		/// setter, returning ""; unknown names go to the base class.
		/// </summary>
		protected internal override System.String ReadSetting(FieldReader ae)
		{
			if (ae.c("ECI"))
			{
				if (ae.y())
					return GetEciValue();
				SetRoutingId(ae.c());
			}
			else if (ae.c("CAVV"))
			{
				if (ae.y())
					return GetTerminalId();
				SetTerminalId(ae.c());
			}
			else if (ae.c("XID"))
			{
				if (ae.y())
					return GetXidValue();
				SetXid(ae.c());
			}
			else if (ae.c("ResponseCAVV"))
			{
				// Read-only: the A90 response value is returned whatever y() reports.
				return GetResponseCavv();
			}
			else if (ae.c("RetrieveToken"))
			{
				// Any access to RetrieveToken sends a token request through GetMerchantNumber.
				GetMerchantNumber();
			}
			else
				return base.ReadSetting(ae);
			return "";
			
		}
		
		// Methods
		public int SubmitSale()
		{
			// Sale (A10 "10"): a TransactionAmount giving h() above 0 is required, and the result
			// stays 0 because failures throw.
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			FieldWriter2.f(ah, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ah, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ah, "A10", (System.Object) ("10"));
			FieldWriter2.f(ah, "A12", (System.Object) ("C"));
			FieldWriter2.f(ah, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ah, "A15", GetDeveloperId());
			FieldWriter2.f(ah, "A16", "");
			FieldWriter2.u(ah, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ah, "A18", (System.Object) (base.GetTerminalId()));
			FieldWriter2.f(ah, "A19", ((GatewayClient2)this).GetLanguage());
			AppendProcessingData(ah);
			AppendCardData(ah);
			// Entry mode comes from ECI when set; otherwise it is mapped from transactionType, as
			// traced in GetPosEntryMode.
			FieldWriter2.f(ah, "A32", (System.Object) (GetPosEntryMode()));
			FieldWriter2.f(ah, "A33", (System.Object) (GetXidValue()));
			FieldWriter2.f(ah, "A34", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ah, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ah, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ah, "A48", (System.Object) (GetAlternateMerchantName()));
			WriteAccountBlock(ah);
			FieldWriter2.f(ah, "A64", (System.Object) (MapGoodsIndicator(GetGoodsIndicator())));
			FieldWriter2.f(ah, "A66", (System.Object) (GetShipToName()));
			FieldWriter2.f(ah, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ah, "A69", (System.Object) (GetSurchargeAmount()));
			// Capture mode 2 adds A73 "HOLD" and capture mode 1 adds A98 "DLY"; other modes add
			// neither.
			FieldWriter2.f(ah, "A73", (GetCaptureMode() == 2)?"HOLD":"");
			FieldWriter2.f(ah, "A94", (System.Object) (GetRequestedAci()));
			FieldWriter2.f(ah, "A79", (GetRequestToken()?"TKR":""));
			if (GetCaptureMode() == 1)
			{
				FieldWriter2.f(ah, "A98", "DLY");
			}
			// A99 and A100 are emitted only for positive values, so 0 leaves those tags out
			// entirely.
			if (GetProcessingCode() > 0)
			{
				FieldWriter2.u(ah, "A99", (System.Object) (GetProcessingCode()));
			}
			if (GetResponseNumber() > 0)
			{
				FieldWriter2.u(ah, "A100", (System.Object) (GetResponseNumber()));
			}
			SendRequest(ah);
			return ag;
		}
		/// <summary>
		/// Refund (A10 "20"): no amount check, and none of A69, A73 or A98.
		/// </summary>
		public int SubmitRefund()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			ValidateRequest(false);
			FieldWriter2.f(ah, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ah, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ah, "A10", (System.Object) ("20"));
			FieldWriter2.f(ah, "A12", (System.Object) ("C"));
			FieldWriter2.f(ah, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ah, "A15", GetDeveloperId());
			FieldWriter2.f(ah, "A16", "");
			FieldWriter2.u(ah, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ah, "A18", (System.Object) (base.GetTerminalId()));
			FieldWriter2.f(ah, "A19", ((GatewayClient2)this).GetLanguage());
			AppendProcessingData(ah);
			AppendCardData(ah);
			FieldWriter2.f(ah, "A32", (System.Object) (GetPosEntryMode()));
			FieldWriter2.f(ah, "A33", (System.Object) (GetXidValue()));
			FieldWriter2.f(ah, "A34", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ah, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ah, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ah, "A48", (System.Object) (GetAlternateMerchantName()));
			WriteAccountBlock(ah);
			FieldWriter2.f(ah, "A64", (System.Object) (MapGoodsIndicator(GetGoodsIndicator())));
			FieldWriter2.f(ah, "A66", (System.Object) (GetShipToName()));
			FieldWriter2.f(ah, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ah, "A94", (System.Object) (GetRequestedAci()));
			// An existing token is sent as the A79 value itself; otherwise A79 is "TKR" or empty,
			// depending on GetRequestToken.
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				FieldWriter2.f(ah, "A79", (System.Object) (GetToken()));
			}
			else
			{
				FieldWriter2.f(ah, "A79", (GetRequestToken()?"TKR":""));
			}
			SendRequest(ah);
			return ag;
		}
		/// <summary>
		/// Hides the inherited GetTransactionNumber and sends an A10 "10" request with A11 "Y" and
		/// A22 "B"; A17 still reads base.GetTransactionNumber().
		/// </summary>
		public int GetTransactionNumber()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			FieldWriter2.f(ah, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ah, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ah, "A10", (System.Object) ("10"));
			FieldWriter2.f(ah, "A11", (System.Object) ("Y"));
			FieldWriter2.f(ah, "A12", (System.Object) ("C"));
			FieldWriter2.f(ah, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ah, "A15", GetDeveloperId());
			FieldWriter2.f(ah, "A16", "");
			FieldWriter2.u(ah, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ah, "A18", (System.Object) (base.GetTerminalId()));
			FieldWriter2.f(ah, "A19", ((GatewayClient2)this).GetLanguage());
			AppendProcessingData(ah);
			FieldWriter2.f(ah, "A22", "B");
			AppendCardData(ah);
			FieldWriter2.f(ah, "A32", (System.Object) (GetPosEntryMode()));
			FieldWriter2.f(ah, "A33", (System.Object) (GetXidValue()));
			FieldWriter2.f(ah, "A34", (System.Object) (GetTerminalId()));
			FieldWriter2.f(ah, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ah, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ah, "A48", (System.Object) (GetAlternateMerchantName()));
			WriteAccountBlock(ah);
			FieldWriter2.f(ah, "A64", (System.Object) (MapGoodsIndicator(GetGoodsIndicator())));
			FieldWriter2.f(ah, "A66", (System.Object) (GetShipToName()));
			FieldWriter2.f(ah, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ah, "A69", (System.Object) (GetSurchargeAmount()));
			FieldWriter2.f(ah, "A73", (GetCaptureMode() == 2)?"HOLD":"");
			FieldWriter2.f(ah, "A94", (System.Object) (GetRequestedAci()));
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				FieldWriter2.f(ah, "A79", (System.Object) (GetToken()));
			}
			else
			{
				FieldWriter2.f(ah, "A79", (GetRequestToken()?"TKR":""));
			}
			if (GetCaptureMode() == 1)
			{
				FieldWriter2.f(ah, "A98", "DLY");
			}
			if (GetProcessingCode() > 0)
			{
				FieldWriter2.u(ah, "A99", (System.Object) (GetProcessingCode()));
			}
			if (GetResponseNumber() > 0)
			{
				FieldWriter2.u(ah, "A100", (System.Object) (GetResponseNumber()));
			}
			try
			{
				SendRequest(ah);
			}
			catch (EngineException e)
			{
				// On a send failure IsClosed is cleared before rethrowing.
				IsClosed = false;
				throw e;
			}
			return ag;
		}
		/// <summary>
		/// Completion (A10 "13"): it omits the A32 entry mode and sends A32 "1" only when a token
		/// is present.
		/// </summary>
		public int SubmitCompletion()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			FieldWriter2.f(ah, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ah, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ah, "A10", (System.Object) ("13"));
			FieldWriter2.f(ah, "A12", (System.Object) ("C"));
			FieldWriter2.f(ah, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ah, "A15", GetDeveloperId());
			FieldWriter2.f(ah, "A16", "");
			FieldWriter2.u(ah, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ah, "A18", (System.Object) (base.GetTerminalId()));
			FieldWriter2.f(ah, "A19", ((GatewayClient2)this).GetLanguage());
			AppendProcessingData(ah);
			AppendCardData(ah);
			FieldWriter2.f(ah, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ah, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ah, "A69", (System.Object) (GetSurchargeAmount()));
			if (((IEngineAccess)this).D(GetToken()) > 0)
				FieldWriter2.f(ah, "A32", (System.Object) "1");
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				FieldWriter2.f(ah, "A79", (System.Object) (GetToken()));
			}
			else
			{
				FieldWriter2.f(ah, "A79", (GetRequestToken()?"TKR":""));
			}
			SendRequest(ah);
			return ag;
		}
		/// <summary>
		/// The three arguments go out unchecked: ae as A84, ag as A81 and ah as A82.
		/// </summary>
		public int SubmitVoidWithReference(string ae, string ag, string ah)
		{
			int ai = 0;
			TextBuffer ap = new TextBuffer();
			if (!(DeveloperId.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			ValidateRequest(false);
			FieldWriter2.f(ap, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ap, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ap, "A10", (System.Object) ("19"));
			FieldWriter2.f(ap, "A12", (System.Object) ("C"));
			FieldWriter2.f(ap, "A14", GetIsRepeat()?"RPT":"");
			FieldWriter2.f(ap, "A15", GetDeveloperId());
			FieldWriter2.f(ap, "A16", "");
			FieldWriter2.u(ap, "A17", (System.Object) (base.GetTransactionNumber()));
			FieldWriter2.f(ap, "A18", (System.Object) (base.GetTerminalId()));
			FieldWriter2.f(ap, "A19", ((GatewayClient2)this).GetLanguage());
			AppendProcessingData(ap);
			AppendCardData(ap);
			FieldWriter2.f(ap, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ap, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ap, "A60", (System.Object) (((GatewayClient2)this).GetOrderId()));
			WriteAccountBlock(ap);
			FieldWriter2.f(ap, "A67", (System.Object) (GetCustomerReference()));
			FieldWriter2.f(ap, "A69", (System.Object) (GetSurchargeAmount()));
			FieldWriter2.f(ap, "A81", (System.Object) (ag));
			FieldWriter2.f(ap, "A82", (System.Object) (ah));
			FieldWriter2.f(ap, "A84", (System.Object) (ae));
			SendRequest(ap);
			return ai;
		}
		public int SubmitReferencedReturn(string ae, string ag)
		{
			TextBuffer ai = new TextBuffer();
			TextBuffer ap = new TextBuffer();
			ap.g(ag);
			// The amount must give both a nonzero v() and h() above 0.
			if (!(ap.v() != 0 && ap.h() > 0))
				throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			if (((IEngineAccess)this).D(ae) == 0 && base.GetTransactionNumber() == 0)
				throw new EngineException(593, "You must specify either a RetrievalNumber or TransactionNumber.");
			// true skips the card and transaction-number checks, since the request references an
			// earlier transaction by ae or A17.
			ValidateRequest(true);
			BuildHeader(ai, ae, ag);
			SendRequest(ai);
			return 0;
		}
		/// <summary>
		/// Token request (A10 "5T"); unlike the other requests, the card fields come before the A21
		/// group.
		/// </summary>
		public int GetMerchantNumber()
		{
			int ag = 0;
			TextBuffer ah = new TextBuffer();
			ValidateRequest(false);
			FieldWriter2.f(ah, "A1", (System.Object) (base.GetUserName()));
			FieldWriter2.f(ah, "A3", (System.Object) (base.GetMerchantId()));
			FieldWriter2.f(ah, "A10", (System.Object) ("5T"));
			FieldWriter2.f(ah, "A12", (System.Object) ("C"));
			AppendCardData(ah);
			AppendProcessingData(ah);
			FieldWriter2.f(ah, "A32", (System.Object) "1");
			FieldWriter2.f(ah, "A41", (System.Object) (GetPurchaseOrder()));
			FieldWriter2.f(ah, "A42", (System.Object) (GetShipToPostalCode()));
			FieldWriter2.f(ah, "A48", (System.Object) (GetAlternateMerchantName()));
			FieldWriter2.f(ah, "A79", (System.Object) "TKR");
			SendRequest(ah);
			return ag;
		}
		protected internal int AppendProcessingData(TextBuffer ae)
		{
			int ag = 0;
			System.String ai = "0";
			int ap = CardData.EntryDataSource();
			// Only entry source 4 picks a non-"0" B3 default: "1" when transactionType is 1, "S"
			// otherwise.
			if (ap == 4)
			{
				if (GetUserName() == 1)
					ai = "1";
				else
					ai = "S";
			}
			else
				ai = "0"
				;
			// A token forces the B3 default to "1"; for example, source 4 with transactionType 2
			// gives "S" without a token and "1" with one.
			if (((IEngineAccess)this).D(GetToken()) > 0)
			{
				ai = "1";
			}
			ae.D('<');
			ae.f("A21");
			ae.D('>');
			// B1 has no fixed default here; it comes from GetPosTerminalType.
			FieldWriter2.f(ae, "B1", (System.Object) (GetPosTerminalType()));
			FieldWriter2.f(ae, "B2", (System.Object) ((((IEngineAccess)this).D(GetCardPresent()) > 0?GetCardPresent():"0")));
			FieldWriter2.f(ae, "B3", (System.Object) ((((IEngineAccess)this).D(GetCardInputMode()) > 0?GetCardInputMode():ai)));
			FieldWriter2.f(ae, "B4", (System.Object) ((((IEngineAccess)this).D(GetCardholderAuthMethod()) > 0?GetCardholderAuthMethod():"0")));
			FieldWriter2.f(ae, "B5", (System.Object) ((((IEngineAccess)this).D(GetAuthEntity()) > 0?GetAuthEntity():"0")));
			FieldWriter2.f(ae, "B6", (System.Object) ((((IEngineAccess)this).D(GetCardInputCapability()) > 0?GetCardInputCapability():"1")));
			FieldWriter2.f(ae, "B7", (System.Object) ((((IEngineAccess)this).D(GetCardholderAuthCapability()) > 0?GetCardholderAuthCapability():"")));
			FieldWriter2.f(ae, "B8", (System.Object) ((((IEngineAccess)this).D(GetCardCaptureCapability()) > 0?GetCardCaptureCapability():"")));
			FieldWriter2.f(ae, "B9", (System.Object) ((((IEngineAccess)this).D(GetOperatingEnvironment()) > 0?GetOperatingEnvironment():"0")));
			FieldWriter2.f(ae, "B10", (System.Object) ((((IEngineAccess)this).D(GetCardOutputCapability()) > 0?GetCardOutputCapability():"")));
			FieldWriter2.f(ae, "B11", (System.Object) ((((IEngineAccess)this).D(GetTerminalOutputCapability()) > 0?GetTerminalOutputCapability():"")));
			FieldWriter2.f(ae, "B12", (System.Object) ((((IEngineAccess)this).D(GetPinCaptureCapability()) > 0?GetPinCaptureCapability():"")));
			FieldWriter2.f(ae, "B13", (System.Object) ((((IEngineAccess)this).D(GetChipConditionCode()) > 0?GetChipConditionCode():"")));
			ae.f("</");
			ae.f("A21");
			ae.D('>');
			return ag;
		}
		/// <summary>
		/// A token short-circuits the method and sends only the A110 group.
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
			// Track data alone is not enough here: an account number and an expiry passing the D
			// check are required, although ValidateRequest accepts Track1 by itself.
			if (((IEngineAccess)this).D(CardData.AccountNumber()) == 0)
			{
				throw new EngineException(593, "A Card Number must be specified.");
			}
			if (((IEngineAccess)this).D(CardData.ExpiryMmYy()) == 0)
			{
				throw new EngineException(593, "A Card ExpMonth and ExpYear must be specified.");
			}
			FieldWriter2.f(ae, "A25", (System.Object) (CardData.AccountNumber()));
			FieldWriter2.f(ae, "A26", (System.Object) (CardData.ExpiryMmYy()));
			WriteMerchantBlock(ae);
			WriteTerminalField(ah, CardData.CardholderName());
			FieldWriter2.f(ae, "A31", (System.Object) (ah.S()));
			return ag;
		}
		
		/// <summary>
		/// The merchant id check and ValidateEntryDataSource always run; the card and
		/// transaction-number checks are skipped when ae is true.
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
		public System.String GetPosEntryMode()
		{
			// A non-empty ECI wins; otherwise transactionType 0 to 3 maps to "7","1","2","3", and
			// an unmatched value yields "".
			if (((IEngineAccess)this).D(GetEciValue()) > 0)
			{
				return GetEciValue();
			}
			else
			{
				switch (GetUserName())
				{
					
					case 3: 
						return "3";
					
					case 1: 
						return "1";
					
					case 2: 
						return "2";
					
					case 0: 
						return "7";
					
				}
				return "";
			}
		}
		public System.String GetPosTerminalType()
		{
			// An explicit cardholder-present value wins; otherwise transactionType 0, 1 and 2 give
			// "5", "3" and "4".
			if (((IEngineAccess)this).D(GetCardholderPresent()) > 0)
			{
				return GetCardholderPresent();
			}
			else
			{
				switch (GetUserName())
				{
					
					case 0: 
						return "5";
					
					case 1: 
						return "3";
					
					case 2: 
						return "4";
					
					case 3: 
						// Type 3 breaks out to the shared "1" result, as does any unmatched value.
						break;
					
				}
				return "1";
			}
		}
	}
}
