/*
 * Builds gateway requests for several transaction kinds and copies reply values into result
 * objects. AdjustTransaction sends one "105" request per level-3 line item, then one "104"
 * enhanced-data request, and gathers their raw text into combined logs. ReversalTransaction2,
 * DeviceActivation and CommercialAdjustment each check their inputs, write a short field list and
 * call SendRequest; CommercialAdjustment unpacks its reply into ExtendedResponseFields.
 * RetailTransaction checks health care amounts, writes a delimited request body with numbered
 * group records, and reads "022" amount groups back out of the host reply. Each client's
 * constructor keeps the owner as its event target when the owner has the matching interface, then
 * calls Reset and discards any EngineException from it.
 */
using System;

namespace PaymentGateway
{
	/// <summary>
	/// Adjusts an earlier transaction through a series of requests. Values given to the Set methods
	/// are stored in level3, retrievalNumber and cardType, and ApplyAdjustment reads them back
	/// through the getters below to fill each request.
	/// </summary>
	internal sealed class AdjustTransaction : GatewayClient2
	{
		/// <summary>
		/// The owner becomes the error target only when it implements IPaymentClient; otherwise
		/// client stays null and OnError drops errors. Reset runs inside a catch that discards
		/// EngineException, so the object is still built when that reset fails.
		/// </summary>
		public AdjustTransaction(object owner, object context) : base(owner, context)
		{
			if (owner is IPaymentClient)
			{
				this.client = (IPaymentClient) owner;
			}
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
			}
		}

		public override void OnError(int code, string description)
		{
			if (this.client != null) this.client.FireError(code, description);
		}

		/// <summary>
		/// These getters hide base members with new, so a call through a GatewayClient2 reference
		/// reaches the base version instead. Each returns a level3 value under a different name;
		/// this one returns the alternate tax amount, which SendEnhancedData writes as B16.
		/// </summary>
		public new string GetRoutingId()
		{
			return this.level3.GetAlternateTaxAmount();
		}

		public new string AuthorizationCode()
		{
			return this.level3.GetAlternateTaxId();
		}

		/// <summary>
		/// Returns cardType, not request text. SendLineItem checks this value, while
		/// ApplyAdjustment calls base.GetRawRequest to log the text of each request.
		/// </summary>
		public new int GetRawRequest()
		{
			return this.cardType;
		}

		public new string CustomerName()
		{
			return this.level3.GetCommodityCode();
		}

		public new string GetTerminalId()
		{
			return this.level3.GetCustomerTaxId();
		}

		public new string MerchantCity()
		{
			return this.level3.GetDestinationCountry();
		}

		public new string MerchantName()
		{
			return this.level3.GetDestinationZip();
		}

		public new string MerchantState()
		{
			return this.level3.GetDiscountAmount();
		}

		public new string MerchantZip()
		{
			return this.level3.GetFreightAmount();
		}

		public new string EncodeTimestamp()
		{
			return this.level3.GetFreightTaxAmount();
		}

		public new string GetOrderId()
		{
			return this.level3.GetFreightTaxRate();
		}

		public new string GetRawResponse()
		{
			return this.level3.GetMerchantTaxId();
		}

		public new string Signature()
		{
			return this.level3.GetNationalTax();
		}

		public new string GetMerchantId()
		{
			return this.level3.GetOrderDate();
		}

		/// <summary>
		/// Reads the retrievalNumber buffer that SetExtraField fills. ApplyAdjustment refuses to
		/// run when D reports 0 for it, and both request kinds send it as A86.
		/// </summary>
		public new string RetrievalNumber()
		{
			return this.retrievalNumber.S();
		}

		public new string Email()
		{
			return this.level3.GetShipFromZip();
		}

		public new string Entitlement()
		{
			return this.level3.GetTaxInvoiceNumber();
		}

		/// <summary>
		/// This is level3's total authorized amount, set through SetSubtype. ApplyAdjustment
		/// requires it, and both request kinds send it as A15.
		/// </summary>
		public new string OriginalAmount()
		{
			return this.level3.GetTotalAuthorizedAmount();
		}

		public new string Currency()
		{
			return this.level3.GetDutyAmount();
		}

		/// <summary>
		/// ApplyAdjustment loops over this count, and SendEnhancedData sends it as B7.
		/// </summary>
		public new int LineItemCount()
		{
			return this.level3.GetLineItemCount();
		}

		/// <summary>
		/// The indexed getters pass index straight to level3 with no range check of their own;
		/// SendLineItem calls them for indexes 0 through LineItemCount() - 1.
		/// </summary>
		public string LineItemName(int index)
		{
			return this.level3.GetLineItemCommodityCode(index);
		}

		public string LineItemDescription(int index)
		{
			return this.level3.GetLineItemDescription(index);
		}

		public string LineItemCode(int index)
		{
			return this.level3.GetLineItemProductCode(index);
		}

		public int LineItemQuantity(int index)
		{
			return this.level3.GetLineItemQuantity(index);
		}

		public string LineItemUnitCost(int index)
		{
			return this.level3.GetLineItemUnits(index);
		}

		/// <summary>
		/// Returns the line item's unit cost, which SendLineItem writes as B6.
		/// </summary>
		public string LineItemTax(int index)
		{
			return this.level3.GetLineItemUnitCost(index);
		}

		public string LineItemDiscount(int index)
		{
			return this.level3.GetLineItemTaxAmount(index);
		}

		public string LineItemCommodity(int index)
		{
			return this.level3.GetLineItemTaxRate(index);
		}

		/// <summary>
		/// Returns the line item's discount amount. SendLineItem writes it as B7 and also derives
		/// the B16 flag from it.
		/// </summary>
		public string LineItemUnit(int index)
		{
			return this.level3.GetLineItemDiscountAmount(index);
		}

		/// <summary>
		/// Returns the line total. SendLineItem sends it as both B8 and B14, and its sign decides
		/// whether B15 is "D" or "C".
		/// </summary>
		public string LineItemTaxRate(int index)
		{
			return this.level3.GetLineItemTotal(index);
		}

		public string LineItemTotal(int index)
		{
			return this.level3.GetLineItemTaxType(index);
		}

		public bool HasLineItemTax(int index)
		{
			return this.level3.IsLineItemTaxIncluded(index);
		}

		public string LineItemNote(int index)
		{
			return this.level3.GetLineItemDiscountRate(index);
		}

		/// <summary>
		/// extendedData holds only the reply to the latest request, because ApplyAdjustment resets
		/// it before each send.
		/// </summary>
		public ExtendedDataBlock GetLineItems()
		{
			return this.extendedData;
		}

		public ObjectList GetAddenda()
		{
			return this.level3.GetLineItemList();
		}

		/// <summary>
		/// The string setters pass the value to level3 and return its result. Their names differ
		/// from their targets: this one stores the alternate tax amount that GetRoutingId returns.
		/// </summary>
		public int SetMerchantId(string value)
		{
			return this.level3.SetAlternateTaxAmount(value);
		}

		public int SetCustomerCode(string value)
		{
			return this.level3.SetAlternateTaxId(value);
		}

		public int SetCardType(int value)
		{
			// Values 0, 1 and 2 pass here, and anything else throws 503. SendLineItem accepts only
			// 0 or 1 and throws 605 otherwise, so SetCardType(2) succeeds but makes
			// ApplyAdjustment fail once there is a line item.
			if (!(value < 0 ? false : value < 3)) throw new EngineException(503, "Invalid CardType.");
			this.cardType = value;
			return 0;
		}

		public int SetAuthCode(string value)
		{
			return this.level3.SetCommodityCode(value);
		}

		public int SetBillingName(string value)
		{
			return this.level3.SetCustomerTaxId(value);
		}

		public int SetZipCode(string value)
		{
			return this.level3.SetDestinationCountry(value);
		}

		public int SetCity(string value)
		{
			return this.level3.SetDestinationZip(value);
		}

		public int SetState(string value)
		{
			return this.level3.SetDiscountAmount(value);
		}

		public int SetPhone(string value)
		{
			return this.level3.SetFreightAmount(value);
		}

		public int SetEmail(string value)
		{
			return this.level3.SetFreightTaxAmount(value);
		}

		public int SetComment(string value)
		{
			return this.level3.SetFreightTaxRate(value);
		}

		public int SetTokenValue(string value)
		{
			return this.level3.SetTaxInvoiceNumber(value);
		}

		public int SetDescription(string value)
		{
			return this.level3.SetMerchantTaxId(value);
		}

		public int SetReferenceNumber(string value)
		{
			return this.level3.SetNationalTax(value);
		}

		public int SetSignature(string value)
		{
			return this.level3.SetOrderDate(value);
		}

		public int SetExtraField(string value)
		{
			// Fills retrievalNumber, the value RetrievalNumber returns and both requests send as
			// A86.
			return this.retrievalNumber.g(value);
		}

		public int SetCurrency(string value)
		{
			return this.level3.SetShipFromZip(value);
		}

		public int SetSubtype(string value)
		{
			return this.level3.SetTotalAuthorizedAmount(value);
		}

		public int SetCustomerId(string value)
		{
			return this.level3.SetDutyAmount(value);
		}

		/// <summary>
		/// Sends every line item, then the enhanced data, and stores the combined request and
		/// response logs through SetRawRequest and SetRawResponse. Any failure throws; a normal
		/// return is always 0.
		/// </summary>
		public int ApplyAdjustment()
		{
			int result = 0;
			TextBuffer requestLog;
			TextBuffer responseLog;
			int index;
			TextBuffer message;
			// Both checks run before anything is sent, so a missing value throws 593 without any
			// request going out.
			if (this.D(this.RetrievalNumber()) == 0) throw new EngineException(593, "You must specify the RetrievalNumber of the transaction you want to adjust.");
			if (this.D(this.OriginalAmount()) == 0) throw new EngineException(593, "You must specify the OriginalAmount of the transaction you want to adjust.");
			requestLog = new TextBuffer();
			responseLog = new TextBuffer();
			// LineItemCount() is read again on each pass. With zero line items the loop is skipped
			// and only the enhanced data request is sent.
			for (index = 0; index < this.LineItemCount(); index++)
			{
				// Cleared before each send, so the code checked below can only come from whatever
				// fills extendedData during this line item's send.
				this.extendedData.Reset();
				this.SendLineItem(index);
				// Each section is a banner line, the label "Line Item n", another banner, then the
				// text of the request. Two line items give sections labelled "Line Item 0" and
				// "Line Item 1", followed by "Enhanced Data".
				requestLog.f("====================================================\r\n");
				requestLog.f("Line Item ");
				requestLog.y(index);
				requestLog.f("\r\n");
				requestLog.f("====================================================\r\n");
				requestLog.f(base.GetRawRequest());
				requestLog.f("\r\n\r\n");
				responseLog.f("====================================================\r\n");
				responseLog.f("Line Item ");
				responseLog.y(index);
				responseLog.f("\r\n");
				responseLog.f("====================================================\r\n");
				responseLog.f(base.GetRawResponse());
				responseLog.f("\r\n\r\n");
				// A reply code other than "200" stops the loop with error 610, naming the failing
				// index. In that case the enhanced data request is never sent, and SetRawRequest
				// and SetRawResponse are not reached, so the logs gathered so far are not stored.
				if (this.CompareText(this.extendedData.GetCode(), "200") != 0)
				{
					message = new TextBuffer();
					message.g("LineItem Index: ");
					message.y(index);
					message.f(". Check ResponseCode and ResponseText for further details.");
					throw new EngineException(610, message.S());
				}
			}
			// Runs only after every line item returned "200". The code of this reply is not
			// checked here.
			this.extendedData.Reset();
			this.SendEnhancedData();
			requestLog.f("====================================================\r\n");
			requestLog.f("Enhanced Data\r\n");
			requestLog.f("====================================================\r\n");
			requestLog.f(base.GetRawRequest());
			responseLog.f("====================================================\r\n");
			responseLog.f("Enhanced Data\r\n");
			responseLog.f("====================================================\r\n");
			responseLog.f(base.GetRawResponse());
			// Only at this point are the combined logs stored, after the last send.
			this.SetRawRequest(requestLog.S());
			this.SetRawResponse(responseLog.S());
			return result;
		}

		/// <summary>
		/// Clears level3, state, retrievalNumber and extendedData before the base reset. cardType
		/// is not assigned here and keeps its value.
		/// </summary>
		public override int Reset()
		{
			this.level3.Reset();
			this.state = 0;
			this.retrievalNumber.q();
			this.extendedData.Reset();
			return base.Reset();
		}

		/// <summary>
		/// Copies reply fields into extendedData: A80 through W into the batch number, A81 text,
		/// A82 code (the value ApplyAdjustment compares with "200"), A86 retrieval number, A17
		/// transaction number, A83 date and A85 time.
		/// </summary>
		protected internal override int PrepareRequest()
		{
			int result = 0;
			this.extendedData.SetBatchNumber(this.W(this.GetResponseValue("A80")));
			this.extendedData.SetText(this.GetResponseValue("A81"));
			this.extendedData.SetCode(this.GetResponseValue("A82"));
			this.extendedData.SetRetrievalNumber(this.GetResponseValue("A86"));
			this.extendedData.SetTransactionNumber(this.GetResponseValue("A17"));
			this.extendedData.SetTransactionDate(this.GetResponseValue("A83"));
			this.extendedData.SetTransactionTime(this.GetResponseValue("A85"));
			return result;
		}

		/// <summary>
		/// Writes the header fields A1, A3, A10 "105", A15, A19 and A86, then the text
		/// "&lt;A105&gt;", B1 through B17 for the line item at index, the text "&lt;/A105&gt;", and
		/// sends the result.
		/// </summary>
		private int SendLineItem(int index)
		{
			int result = 0;
			TextBuffer request = new TextBuffer();
			TextBuffer discountFlag;
			if (!(this.GetRawRequest() == 0 || this.GetRawRequest() == 1)) throw new EngineException(605, "Invalid CardType.");
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A3", base.GetMerchantId());
			FieldWriter2.f(request, "A10", "105");
			FieldWriter2.f(request, "A15", this.OriginalAmount());
			FieldWriter2.f(request, "A19", this.GetLanguage());
			FieldWriter2.f(request, "A86", this.RetrievalNumber());
			discountFlag = new TextBuffer();
			// The flag is "Y" only when D of the discount amount is nonzero and the text is not
			// exactly "0". For example, "0" gives "N" and "1.50" gives "Y".
			if (!(this.D(this.LineItemUnit(index)) != 0 && this.CompareText(this.LineItemUnit(index), "0") != 0))
			{
				discountFlag.g("N");
			}
			else
			{
				discountFlag.g("Y");
			}
			request.D('<');
			request.f("A105");
			request.D('>');
			FieldWriter2.f(request, "B1", this.LineItemName(index));
			FieldWriter2.f(request, "B2", this.LineItemDescription(index));
			FieldWriter2.f(request, "B3", this.LineItemCode(index));
			FieldWriter2.u(request, "B4", this.LineItemQuantity(index));
			FieldWriter2.f(request, "B5", this.LineItemUnitCost(index));
			FieldWriter2.f(request, "B6", this.LineItemTax(index));
			FieldWriter2.f(request, "B7", this.LineItemUnit(index));
			FieldWriter2.f(request, "B8", this.LineItemTaxRate(index));
			// B9 has no index: every line item request carries the same level3 alternate tax id.
			FieldWriter2.f(request, "B9", this.AuthorizationCode());
			FieldWriter2.f(request, "B10", this.LineItemCommodity(index));
			FieldWriter2.f(request, "B11", this.LineItemTotal(index));
			FieldWriter2.f(request, "B12", this.LineItemDiscount(index));
			FieldWriter2.f(request, "B13", this.HasLineItemTax(index) ? "Y" : "N");
			FieldWriter2.f(request, "B14", this.LineItemTaxRate(index));
			// When W of the line total is below 0, B15 is "D"; in every other case it is "C".
			FieldWriter2.f(request, "B15", this.W(this.LineItemTaxRate(index)) < 0 ? "D" : "C");
			FieldWriter2.f(request, "B16", discountFlag.S());
			FieldWriter2.f(request, "B17", this.LineItemNote(index));
			request.f("</");
			request.f("A105");
			request.D('>');
			this.SendRequest(request);
			return result;
		}

		/// <summary>
		/// Writes the same header as SendLineItem but with A10 "104", then B1 through B16 from the
		/// level3 summary getters between "&lt;A104&gt;" and "&lt;/A104&gt;". B7 carries the line
		/// item count.
		/// </summary>
		private int SendEnhancedData()
		{
			int result = 0;
			TextBuffer request = new TextBuffer();
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A3", base.GetMerchantId());
			FieldWriter2.f(request, "A10", "104");
			FieldWriter2.f(request, "A15", this.OriginalAmount());
			FieldWriter2.f(request, "A19", this.GetLanguage());
			FieldWriter2.f(request, "A86", this.RetrievalNumber());
			request.D('<');
			request.f("A104");
			request.D('>');
			FieldWriter2.f(request, "B1", this.Signature());
			FieldWriter2.f(request, "B2", this.MerchantZip());
			FieldWriter2.f(request, "B3", this.Currency());
			FieldWriter2.f(request, "B4", this.Email());
			FieldWriter2.f(request, "B5", this.MerchantName());
			FieldWriter2.f(request, "B6", this.MerchantCity());
			FieldWriter2.u(request, "B7", this.LineItemCount());
			FieldWriter2.f(request, "B8", this.GetRawResponse());
			FieldWriter2.f(request, "B9", this.GetTerminalId());
			FieldWriter2.f(request, "B10", this.CustomerName());
			FieldWriter2.f(request, "B11", this.MerchantState());
			FieldWriter2.f(request, "B12", this.Entitlement());
			FieldWriter2.f(request, "B13", this.GetMerchantId());
			FieldWriter2.f(request, "B14", this.EncodeTimestamp());
			FieldWriter2.f(request, "B15", this.GetOrderId());
			FieldWriter2.f(request, "B16", this.GetRoutingId());
			request.f("</");
			request.f("A104");
			request.D('>');
			this.SendRequest(request);
			return result;
		}

		/// <summary>
		/// Null unless the owner implements IPaymentClient.
		/// </summary>
		private IPaymentClient client;
		private int state;
		/// <summary>
		/// Only SetCardType writes this field, and it limits the value to 0 to 2.
		/// </summary>
		private int cardType;
		private Level3Data level3 = new Level3Data();
		private ExtendedDataBlock extendedData = new ExtendedDataBlock();
		private TextBuffer retrievalNumber = new TextBuffer();
	}

	/// <summary>
	/// Reverses an earlier transaction, found by retrieval number or transaction number.
	/// transactionType chooses the A12 letter and the A10 subcode sent with A13 "RVR".
	/// </summary>
	internal sealed class ReversalTransaction2 : TransactionRequest
	{
		public ReversalTransaction2(object owner, object context) : base(owner, context)
		{
			// Same constructor pattern as AdjustTransaction, here with a ReversalListener as the
			// error target.
			if (owner is ReversalListener)
			{
				this.listener = (ReversalListener) owner;
			}
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
			}
		}

		public override void OnError(int code, string description)
		{
			if (this.listener != null) this.listener.FireError(code, description);
		}

		/// <summary>
		/// Returns transactionType, which SetTransactionType limits to 0 to 3 and Reset sets to 0.
		/// </summary>
		public new int GetIsRepeat()
		{
			return this.transactionType;
		}

		/// <summary>
		/// Returns the retrievalNumber buffer that SetOrderId fills; GetMerchantNumber sends it as
		/// A86.
		/// </summary>
		public new string ResponseText()
		{
			return this.retrievalNumber.S();
		}

		public ExtendedDataBlock GetDeveloperId()
		{
			return this.GetExtendedData();
		}

		public int SetTransactionType(int value)
		{
			if (!(value < 0 ? false : value < 4)) throw new EngineException(503, "Invalid TransactionType.");
			this.transactionType = value;
			return 0;
		}

		public int SetOrderId(string value)
		{
			return this.retrievalNumber.g(value);
		}

		public override int Reset()
		{
			this.transactionType = 0;
			this.retrievalNumber.q();
			return base.Reset();
		}

		/// <summary>
		/// Checks the inputs, builds the reversal request and sends it. The return value is always
		/// 0; a failed check throws 593 before anything is sent.
		/// </summary>
		public int GetMerchantNumber()
		{
			TextBuffer request = new TextBuffer();
			// Checks base.GetMerchantId, not the method of that name in this class, which always
			// returns a letter. The message calls this value GenKey.
			if (((IEngineAccess) (this)).D(base.GetMerchantId()) == 0) throw new EngineException(593, "A GenKey value must be specified.");
			// Passes when D of the retrieval number is nonzero or the transaction number is
			// nonzero.
			if (!(((IEngineAccess) (this)).D(this.ResponseText()) != 0 || this.GetTransactionNumber() != 0)) throw new EngineException(593, "You must specify either a RetrievalNumber or TransactionNumber.");
			if (!(this.DeveloperId.h() > 0)) throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A3", base.GetMerchantId());
			// A10 and A12 come from the helpers below, which read transactionType. Type 2 gives
			// A10 "13" with A12 "D", type 3 gives "10" with "G", and type 0 gives "10" with "C".
			FieldWriter2.f(request, "A10", this.GetTransactionSubcode());
			FieldWriter2.f(request, "A12", this.GetMerchantId());
			FieldWriter2.f(request, "A13", "RVR");
			FieldWriter2.f(request, "A15", base.GetDeveloperId());
			FieldWriter2.f(request, "A16", this.GetOrderId());
			FieldWriter2.f(request, "A19", ((GatewayClient2) (this)).GetLanguage());
			// The retrieval number wins. When both values are set, only A86 is sent; A17 is sent
			// only when the retrieval number is empty and the transaction number is positive.
			if (!(((IEngineAccess) (this)).D(this.ResponseText()) <= 0))
			{
				FieldWriter2.f(request, "A86", this.ResponseText());
			}
			else if (!(this.GetTransactionNumber() <= 0))
			{
				FieldWriter2.u(request, "A17", this.GetTransactionNumber());
			}
			FieldWriter2.f(request, "A41", this.GetPurchaseOrder());
			FieldWriter2.f(request, "A42", this.GetShipToPostalCode());
			FieldWriter2.f(request, "A67", this.GetCustomerReference());
			FieldWriter2.f(request, "A69", this.GetSurchargeAmount());
			this.SendRequest(request);
			return 0;
		}

		/// <summary>
		/// Hides the base GetMerchantId with new. Types 1 and 2 give "D", type 3 gives "G", and 0
		/// or any other value gives "C".
		/// </summary>
		protected internal new string GetMerchantId()
		{
			switch (this.GetIsRepeat())
			{
				case 1:
				case 2:
					return "D";
				case 3:
					return "G";
				case 0:
					break;
			}
			return "C";
		}

		/// <summary>
		/// Only type 2 gives "13"; every other type gives "10".
		/// </summary>
		protected internal string GetTransactionSubcode()
		{
			switch (this.GetIsRepeat())
			{
				case 2:
					return "13";
				case 0:
					break;
				case 1:
					break;
				case 3:
					break;
			}
			return "10";
		}

		/// <summary>
		/// Null unless the owner implements ReversalListener.
		/// </summary>
		private ReversalListener listener;
		private int transactionType;
		private TextBuffer retrievalNumber = new TextBuffer();
	}

	/// <summary>
	/// Activates a device using an authentication code plus a merchant zip or phone, or deactivates
	/// one by its genKey. Reply values are copied into fields.
	/// </summary>
	internal sealed class DeviceActivation : GatewayClient2
	{
		public DeviceActivation(object owner, object context) : base(owner, context)
		{
			// Same constructor pattern as the other clients, here with an ITerminalComponent as
			// the error target.
			if (owner is ITerminalComponent)
			{
				this.listener = (ITerminalComponent) owner;
			}
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
			}
		}

		public override void OnError(int code, string description)
		{
			if (this.listener != null) this.listener.FireError(code, description);
		}

		/// <summary>
		/// The names do not match the buffers: GetRoutingId returns authenticationCode (set by
		/// SetAuthCodeValue), GenKeyValue returns merchantPhone (set by SetTerminalId), and
		/// GetTerminalId returns merchantZip (set by SetMerchantZip).
		/// </summary>
		public new string GetRoutingId()
		{
			return this.authenticationCode.S();
		}

		public new string GenKeyValue()
		{
			return this.merchantPhone.S();
		}

		public new string GetTerminalId()
		{
			return this.merchantZip.S();
		}

		public new DeviceFields GetFields()
		{
			return this.fields;
		}

		public int SetTerminalId(string value)
		{
			return this.merchantPhone.g(value);
		}

		public int SetMerchantZip(string value)
		{
			return this.merchantZip.g(value);
		}

		public int SetAuthCodeValue(string value)
		{
			return this.authenticationCode.g(value);
		}

		/// <summary>
		/// Checks the authentication code first. It then writes A1, A2 and the A4 block;
		/// WriteMerchantInfo can throw before anything is sent. Last come A10 "1" and the send.
		/// </summary>
		public int ActivateDevice()
		{
			int result = 0;
			TextBuffer request = new TextBuffer();
			if (this.D(this.GetRoutingId()) == 0) throw new EngineException(593, "You must specify an AuthenticationCode.");
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A2", this.GetRoutingId());
			this.WriteMerchantInfo(request);
			FieldWriter2.f(request, "A10", "1");
			this.SendRequest(request);
			return result;
		}

		/// <summary>
		/// Uses none of the stored values except the user name. Only genKey, sent as A3, and A10
		/// "2" identify the request, and an empty genKey throws 593.
		/// </summary>
		public int DeactivateDevice(string genKey)
		{
			int result = 0;
			TextBuffer request = new TextBuffer();
			if (this.D(genKey) == 0) throw new EngineException(593, "You must specify the genKey parameter in order to deactivate a device.");
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A3", genKey);
			FieldWriter2.f(request, "A10", "2");
			this.SendRequest(request);
			return result;
		}

		/// <summary>
		/// Clears fields, merchantPhone and merchantZip before the base reset. authenticationCode
		/// is not touched here.
		/// </summary>
		public override int Reset()
		{
			this.fields.Reset();
			this.merchantPhone.q();
			this.merchantZip.q();
			return base.Reset();
		}

		/// <summary>
		/// Copies reply values into fields: A83 as text, A85 as code, A80 through W as the batch
		/// number, and A3 passed to AddField.
		/// </summary>
		protected internal override int PrepareRequest()
		{
			int result = 0;
			this.fields.SetText(this.GetResponseValue("A83"));
			this.fields.SetCode(this.GetResponseValue("A85"));
			this.fields.SetBatchNumber(base.W(this.GetResponseValue("A80")));
			this.fields.AddField(this.GetResponseValue("A3"));
			return result;
		}

		/// <summary>
		/// Requires at least one of zip and phone. Both are then written, B1 as zip and B2 as
		/// phone, between "&lt;A4&gt;" and "&lt;/A4&gt;", even when one of them is empty.
		/// </summary>
		private int WriteMerchantInfo(TextBuffer request)
		{
			int result = 0;
			if (!(this.D(this.GetTerminalId()) != 0 ? true : !(this.D(this.GenKeyValue()) == 0))) throw new EngineException(593, "You must specify a MerchantZip or MerchantPhone.");
			request.D('<');
			request.f("A4");
			request.D('>');
			FieldWriter2.f(request, "B1", this.GetTerminalId());
			FieldWriter2.f(request, "B2", this.GenKeyValue());
			request.f("</");
			request.f("A4");
			request.D('>');
			return result;
		}

		private ITerminalComponent listener;
		private TextBuffer merchantPhone = new TextBuffer();
		private TextBuffer merchantZip = new TextBuffer();
		private TextBuffer authenticationCode = new TextBuffer();
		private DeviceFields fields = new DeviceFields();
	}

	/// <summary>
	/// A ResponseData with one extra content buffer, which DeviceActivation.PrepareRequest fills
	/// from reply field A3.
	/// </summary>
	internal class DeviceFields : ResponseData
	{
		public DeviceFields()
		{
			this.Reset();
		}

		public override object Clone()
		{
			// The cast needs base.Clone to return a DeviceFields. The copy's content is then set
			// to TextBuffer.Copy of this object's buffer, not to the reference the base clone
			// carried.
			DeviceFields copy = (DeviceFields)base.Clone();
			copy.content = TextBuffer.Copy(content);
			return copy;
		}

		public string Content()
		{
			return this.content.S();
		}

		public int AddField(string value)
		{
			return this.content.g(value);
		}

		/// <summary>
		/// Hides the base Reset with new, so a call through a ResponseData reference reaches only
		/// the base reset and leaves content as it was. The constructor calls this version.
		/// </summary>
		public new int Reset()
		{
			this.content.q();
			return base.Reset();
		}

		private TextBuffer content = new TextBuffer();
	}

	/// <summary>
	/// Sends an A10 "204" request for an earlier transaction, found by retrieval number or
	/// transaction number. The reply is unpacked into responseFields.
	/// </summary>
	internal sealed class CommercialAdjustment : GatewayClient2
	{
		public CommercialAdjustment(object owner, object context) : base(owner, context)
		{
			if (owner is CommercialListener)
			{
				this.listener = (CommercialListener) owner;
			}
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
			}
		}

		public override void OnError(int code, string description)
		{
			if (this.listener != null) this.listener.FireError(code, description);
		}

		/// <summary>
		/// Stores the retrieval number, which GetRawRequest returns and BuildAdjustment sends as
		/// A86.
		/// </summary>
		public int SetTerminalId(string value)
		{
			return this.retrievalNumber.g(value);
		}

		public int SetTransactionNumber(int value)
		{
			this.transactionNumber = value;
			return 0;
		}

		/// <summary>
		/// Hides the base member with new and returns the retrieval number, not request text.
		/// </summary>
		public new string GetRawRequest()
		{
			return this.retrievalNumber.S();
		}

		public int GetTransactionNumber()
		{
			return this.transactionNumber;
		}

		public ExtendedResponseFields EncodeTimestamp()
		{
			return this.responseFields;
		}

		public override int Reset()
		{
			this.responseFields.Reset();
			this.transactionNumber = 0;
			this.retrievalNumber.q();
			return base.Reset();
		}

		/// <summary>
		/// Same identification rule as the reversal: A86 is preferred, and A17 is sent only when
		/// the retrieval number is empty and the transaction number is positive. The return value
		/// is always 0.
		/// </summary>
		public int BuildAdjustment()
		{
			TextBuffer request = new TextBuffer();
			// GetMerchantId is not redeclared in this class, so this is the base value, which is
			// also sent as A3.
			if (this.D(this.GetMerchantId()) == 0) throw new EngineException(593, "A GenKey value must be specified.");
			if (!(this.D(this.GetRawRequest()) != 0 || this.GetTransactionNumber() != 0)) throw new EngineException(593, "You must specify the RetrievalNumber or TransactionNumber of the transaction you want to adjust.");
			FieldWriter2.f(request, "A1", this.GetUserName());
			FieldWriter2.f(request, "A3", this.GetMerchantId());
			FieldWriter2.f(request, "A10", "204");
			FieldWriter2.f(request, "A19", this.GetLanguage());
			if (!(this.D(this.GetRawRequest()) <= 0))
			{
				FieldWriter2.f(request, "A86", this.GetRawRequest());
			}
			else if (!(this.GetTransactionNumber() <= 0))
			{
				FieldWriter2.u(request, "A17", this.GetTransactionNumber());
			}
			this.SendRequest(request);
			return 0;
		}

		protected internal override int PrepareRequest()
		{
			int result = 0;
			this.responseFields.SetInvoiceNumber(this.GetResponseValue("A84"));
			this.responseFields.SetPurchaseOrder(this.GetResponseValue("A97"));
			// The numeric fields (A80 freight, A64 duty, A91 commercial tax) pass through W before
			// they are stored; the rest are stored as text.
			this.responseFields.SetFreightAmount(this.W(this.GetResponseValue("A80")));
			this.responseFields.SetCustomerCode(this.GetResponseValue("A302"));
			this.responseFields.SetDestinationZip(this.GetResponseValue("A303"));
			this.responseFields.SetDestinationCountry(this.GetResponseValue("A301"));
			this.responseFields.SetShipToName(this.GetResponseValue("A92"));
			((BatchDetailResultCore) (this.responseFields)).SetSettlementAmount(this.GetResponseValue("A93"));
			this.responseFields.SetShipToAddress(this.GetResponseValue("A83"));
			this.responseFields.SetShipToCity(this.GetResponseValue("A88"));
			this.responseFields.SetShipToState(this.GetResponseValue("A32"));
			this.responseFields.SetDutyAmount(this.W(this.GetResponseValue("A64")));
			this.responseFields.SetShipToCountry(this.GetResponseValue("A60"));
			this.responseFields.SetCommercialTaxAmount(this.W(this.GetResponseValue("A91")));
			this.responseFields.SetOrderDate(this.GetResponseValue("A66"));
			this.responseFields.SetCardholderName(this.GetResponseValue("A96"));
			// Only a reply of exactly "Y" sets the discounted flag; any other value, including an
			// empty one, clears it.
			if (this.CompareText(this.GetResponseValue("A65"), "Y") == 0)
			{
				this.responseFields.SetDiscounted(true);
			}
			else
			{
				this.responseFields.SetDiscounted(false);
			}
			this.responseFields.SetProductCode(this.GetResponseValue("A63"));
			this.responseFields.SetUnitOfMeasure(this.GetResponseValue("A94"));
			this.responseFields.SetUnitPrice(this.GetResponseValue("A95"));
			((BatchDetailResultCore) (this.responseFields)).SetRetrievalNumber(this.GetResponseValue("A68"));
			this.responseFields.SetDiscountAmount(this.GetResponseValue("A61"));
			// Only "2" in A62 marks the detail as tax exempt.
			this.responseFields.SetTaxExempt(this.CompareText(this.GetResponseValue("A62"), "2") == 0 ? true : false);
			this.responseFields.SetTaxDescription(this.GetResponseValue("A89"));
			this.responseFields.SetTaxRate(this.GetResponseValue("A81"));
			this.responseFields.SetMerchantVat(this.GetResponseValue("A69"));
			this.responseFields.SetMerchantRef(this.GetResponseValue("A82"));
			// Each A330 child is looked up by a path made of "A330", "/" and a child name such as
			// "B1".
			TextBuffer path = new TextBuffer();
			path.g("A330");
			path.f("/");
			path.f("B1");
			this.responseFields.SetTransactionNumber(this.W(this.GetResponseValue(path.S())));
			path.g("A330");
			path.f("/");
			path.f("B2");
			this.responseFields.SetCardLast4(this.GetResponseValue(path.S()));
			path.g("A330");
			path.f("/");
			path.f("B4");
			this.responseFields.SetTransactionAmount(this.GetResponseValue(path.S()));
			path.g("A330");
			path.f("/");
			path.f("B5");
			// B5 is passed through GetCardTypeCode before it is stored as the transaction type; B6
			// is stored as the card type unchanged.
			this.responseFields.SetTransactionType(this.GetCardTypeCode(this.GetResponseValue(path.S())));
			path.g("A330");
			path.f("/");
			path.f("B6");
			this.responseFields.SetCardType(this.GetResponseValue(path.S()));
			return result;
		}

		/// <summary>
		/// Null unless the owner implements CommercialListener.
		/// </summary>
		private CommercialListener listener;
		private ExtendedResponseFields responseFields = new ExtendedResponseFields();
		private int transactionNumber;
		private TextBuffer retrievalNumber = new TextBuffer();
	}

	/// <summary>
	/// Holds the commercial detail read from a CommercialAdjustment reply: 20 text buffers, three
	/// whole numbers and two flags, on top of the BatchDetailResultCore values.
	/// </summary>
	internal class ExtendedResponseFields : BatchDetailResultCore
	{
		public ExtendedResponseFields()
		{
			this.Reset();
		}

		public new string InvoiceNumber()
		{
			return this.invoiceNumber.S();
		}

		public new string PurchaseOrder()
		{
			return this.purchaseOrder.S();
		}

		public new string CustomerCode()
		{
			return this.customerCode.S();
		}

		public new string DestinationZip()
		{
			return this.destinationZip.S();
		}

		public new string DestinationCountry()
		{
			return this.destinationCountry.S();
		}

		public new string ShipToName()
		{
			return this.shipToName.S();
		}

		public new string ShipToAddress()
		{
			return this.shipToAddress.S();
		}

		public new string ShipToCity()
		{
			return this.shipToCity.S();
		}

		public new string ShipToState()
		{
			return this.shipToState.S();
		}

		public new string ShipToCountry()
		{
			return this.shipToCountry.S();
		}

		public new string OrderDate()
		{
			return this.orderDate.S();
		}

		public new string CardholderName()
		{
			return this.cardholderName.S();
		}

		public new string ProductCode()
		{
			return this.productCode.S();
		}

		public new string UnitOfMeasure()
		{
			return this.unitOfMeasure.S();
		}

		public new string UnitPrice()
		{
			return this.unitPrice.S();
		}

		public new string DiscountAmount()
		{
			return this.discountAmount.S();
		}

		public new string TaxDescription()
		{
			return this.taxDescription.S();
		}

		public new string TaxRate()
		{
			return this.taxRate.S();
		}

		public new string MerchantVat()
		{
			return this.merchantVat.S();
		}

		public new string MerchantRef()
		{
			return this.merchantRef.S();
		}

		/// <summary>
		/// The three amounts are 0 until set; PrepareRequest sets them from W of reply fields.
		/// </summary>
		public int CommercialTaxAmount()
		{
			return this.commercialTaxAmount;
		}

		public int FreightAmount()
		{
			return this.freightAmount;
		}

		public int DutyAmount()
		{
			return this.dutyAmount;
		}

		public bool IsTaxExempt()
		{
			return this.taxExempt;
		}

		public bool IsDiscounted()
		{
			return this.discounted;
		}

		public int SetInvoiceNumber(string value)
		{
			return this.invoiceNumber.g(value);
		}

		public int SetPurchaseOrder(string value)
		{
			return this.purchaseOrder.g(value);
		}

		public int SetCustomerCode(string value)
		{
			return this.customerCode.g(value);
		}

		public int SetDestinationZip(string value)
		{
			return this.destinationZip.g(value);
		}

		public int SetDestinationCountry(string value)
		{
			return this.destinationCountry.g(value);
		}

		public int SetShipToName(string value)
		{
			return this.shipToName.g(value);
		}

		public int SetShipToAddress(string value)
		{
			return this.shipToAddress.g(value);
		}

		public int SetShipToCity(string value)
		{
			return this.shipToCity.g(value);
		}

		public int SetShipToState(string value)
		{
			return this.shipToState.g(value);
		}

		public int SetShipToCountry(string value)
		{
			return this.shipToCountry.g(value);
		}

		public int SetOrderDate(string value)
		{
			return this.orderDate.g(value);
		}

		public int SetCardholderName(string value)
		{
			return this.cardholderName.g(value);
		}

		public int SetProductCode(string value)
		{
			return this.productCode.g(value);
		}

		public int SetUnitOfMeasure(string value)
		{
			return this.unitOfMeasure.g(value);
		}

		public int SetUnitPrice(string value)
		{
			return this.unitPrice.g(value);
		}

		public int SetDiscountAmount(string value)
		{
			return this.discountAmount.g(value);
		}

		public int SetTaxDescription(string value)
		{
			return this.taxDescription.g(value);
		}

		public int SetTaxRate(string value)
		{
			return this.taxRate.g(value);
		}

		public int SetMerchantVat(string value)
		{
			return this.merchantVat.g(value);
		}

		public int SetMerchantRef(string value)
		{
			return this.merchantRef.g(value);
		}

		public int SetCommercialTaxAmount(int value)
		{
			this.commercialTaxAmount = value;
			return 0;
		}

		public int SetFreightAmount(int value)
		{
			this.freightAmount = value;
			return 0;
		}

		public int SetDutyAmount(int value)
		{
			this.dutyAmount = value;
			return 0;
		}

		public int SetTaxExempt(bool value)
		{
			this.taxExempt = value;
			return 0;
		}

		public int SetDiscounted(bool value)
		{
			this.discounted = value;
			return 0;
		}

		/// <summary>
		/// Declared without override or new, so it hides the base Reset. It runs from the
		/// constructor, clears every field declared in this class, and then calls the base reset.
		/// </summary>
		public int Reset()
		{
			this.invoiceNumber.q();
			this.purchaseOrder.q();
			this.customerCode.q();
			this.destinationZip.q();
			this.destinationCountry.q();
			this.shipToName.q();
			this.shipToAddress.q();
			this.shipToCity.q();
			this.shipToState.q();
			this.shipToCountry.q();
			this.orderDate.q();
			this.cardholderName.q();
			this.productCode.q();
			this.unitOfMeasure.q();
			this.unitPrice.q();
			this.discountAmount.q();
			this.taxDescription.q();
			this.taxRate.q();
			this.merchantVat.q();
			this.merchantRef.q();
			this.commercialTaxAmount = 0;
			this.freightAmount = 0;
			this.dutyAmount = 0;
			this.taxExempt = false;
			this.discounted = false;
			return base.Reset();
		}

		private TextBuffer invoiceNumber = new TextBuffer();
		private TextBuffer purchaseOrder = new TextBuffer();
		private TextBuffer customerCode = new TextBuffer();
		private TextBuffer destinationZip = new TextBuffer();
		private TextBuffer destinationCountry = new TextBuffer();
		private TextBuffer shipToName = new TextBuffer();
		private TextBuffer shipToAddress = new TextBuffer();
		private TextBuffer shipToCity = new TextBuffer();
		private TextBuffer shipToState = new TextBuffer();
		private TextBuffer shipToCountry = new TextBuffer();
		private TextBuffer orderDate = new TextBuffer();
		private TextBuffer cardholderName = new TextBuffer();
		private TextBuffer productCode = new TextBuffer();
		private TextBuffer unitOfMeasure = new TextBuffer();
		private TextBuffer unitPrice = new TextBuffer();
		private TextBuffer discountAmount = new TextBuffer();
		private TextBuffer taxDescription = new TextBuffer();
		private TextBuffer taxRate = new TextBuffer();
		private TextBuffer merchantVat = new TextBuffer();
		private TextBuffer merchantRef = new TextBuffer();
		private int commercialTaxAmount;
		private int freightAmount;
		private int dutyAmount;
		private bool taxExempt;
		private bool discounted;

		/// <summary>Creates And Returns A Copy Of This Object.</summary>
		/// <returns>A Copy Of This Object.</returns>
		public object Clone()
		{
			// MemberwiseClone copies the field references, so the copy shares the same TextBuffer
			// instances as this object. Unlike DeviceFields.Clone, no buffer is copied.
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// A health care retail authorization. Reset sets defaults, SubmitTransaction picks the batch
	/// number and checks input, BuildTransactionType writes the request body, and ParseHostResponse
	/// picks amounts out of the reply.
	/// </summary>
	internal sealed class RetailTransaction : TransactionClient
	{
		public RetailTransaction(object owner, object context) : base(owner, context)
		{
			// Same constructor pattern as the other clients, here with a RetailListener as the
			// event target.
			if (owner is RetailListener)
			{
				this.listener = (RetailListener) owner;
			}
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
			}
		}

		/// <summary>
		/// This copies the result fields from the base aggregate and adds NationalCode,
		/// which is the additionalAmount parsed from the host response.
		/// </summary>
		public TransactionResult BuildResult()
		{
			DebitResponseData aggregate = this.BuildAggregate();
			TransactionResult result = new TransactionResult();
			result.SetApprovalCode(aggregate.GetApprovalCode());
			result.SetAuthorizedAmount(aggregate.GetAuthorizedAmount());
			result.SetAuthSource(aggregate.GetAuthSource());
			result.SetAvsResult(aggregate.GetAvsResult());
			result.SetCode(aggregate.GetCode());
			result.SetCommercialCardType(aggregate.GetCommercialCardType());
			result.SetCvvResult(aggregate.GetCvvResult());
			result.SetRetrievalNumber(aggregate.GetRetrievalNumber());
			result.SetReturnedAci(aggregate.GetReturnedAci());
			result.SetText(aggregate.GetText());
			result.SetTransactionDate(aggregate.GetTransactionDate());
			result.SetTransactionId(aggregate.GetTransactionId());
			result.SetTransactionNumber(aggregate.GetTransactionNumber());
			result.SetTransactionTime(aggregate.GetTransactionTime());
			result.SetValidationCode(aggregate.GetValidationCode());
			result.SetCardLevel(aggregate.GetCardLevel());
			result.SetBalance(aggregate.GetBalance());
			result.SetHostMessageId(aggregate.GetHostMessageId());
			result.SetNetworkId(aggregate.GetNetworkId());
			result.SetSettleDate(aggregate.GetSettleDate());
			result.SetTrace(aggregate.GetTrace());
			// NationalCode stays empty until ParseHostResponse reads an "022" amount of type "01"
			// or "02".
			result.SetNationalCode(this.NationalCode());
			return result;
		}

		/// <summary>
		/// Sent data is raised through FireDataPacketIn, and received data through
		/// FireDataPacketOut.
		/// </summary>
		public override void OnDataSent(byte[] data)
		{
			if (this.listener != null) this.listener.FireDataPacketIn(data);
		}

		public override void OnDataReceived(byte[] data)
		{
			if (this.listener != null) this.listener.FireDataPacketOut(data);
		}

		public override void OnConnected(int code, string description)
		{
			// The base handler runs before the listener is told, in both connect and disconnect.
			base.OnConnected(code, description);
			if (this.listener != null) this.listener.FireConnected(code, description);
		}

		public override void OnDisconnected(int code, string description)
		{
			base.OnDisconnected(code, description);
			if (this.listener != null) this.listener.FireDisconnected(code, description);
		}

		public int CheckIndustryType(int industryType)
		{
			// Only 1 is accepted and passed on to SetIndustryType; any other value throws 502.
			int requested = industryType;
			if (requested != 1)
			{
			}
			else return this.SetIndustryType(industryType);
			throw new EngineException(502, "Invalid IndustryType.");
		}

		/// <summary>
		/// The base is reset first, and the defaults below are then applied over it.
		/// CheckIndustryType is called with 1, both before and after the other defaults are set.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.SetDeviceCode("Q");
			this.CheckIndustryType(1);
			// The base. prefix matters: this class's SetSharingGroup writes clinicAmount, so only
			// the base call sets the base sharing group.
			base.SetSharingGroup("Y");
			this.SetBatchNumber(1);
			this.MerchantCity("@");
			this.SetApprovalCode("");
			this.SetXid("");
			// As above, this class's SetCavv writes dentalAmount, so the base call is what clears
			// the base value.
			base.SetCavv("");
			this.cardData.ResetCard();
			this.SetCustomerAddress("");
			this.SetCustomerZip("");
			this.SetGenKey("0");
			this.SetTransactionNumber(0);
			// The health care amount buffers, cardPresent and attended are not touched by this
			// reset.
			this.CheckIndustryType(1);
		}

		public override int SubmitTransaction()
		{
			this.MerchantCity("@");
			// A retry uses batch number 3 and clears Retry; any other submit uses 1.
			if (this.Retry)
			{
				this.SetBatchNumber(3);
				this.Retry = false;
			}
			else this.SetBatchNumber(1);
			if (this.cardData.IsCardPresent())
			{
				// The condition reduces to: D of the cash back amount is positive, or D of the
				// snapshot is positive. For example, when cardData reports a card present and the
				// cash back is set, "M" replaces "@".
				if (!(this.D(this.GetCashBackAmount()) <= 0 && !(this.D(this.GetSnapshot()) > 0))) this.MerchantCity("M");
			}
			// Retry is cleared and the batch number is set before validation runs, so they stay
			// that way even when ValidateTransaction throws.
			this.Retry = false;
			this.ValidateTransaction();
			return base.SubmitTransaction();
		}

		public override string BuildDetailAggregate()
		{
			DetailAggregate detail = new DetailAggregate();
			// Starts from the base class's detail XML. When D of TransactionAmount is positive,
			// the three amount fields are overwritten with it. Msdi is always "M", and
			// Substantiated follows IsAttended.
			string xml = base.BuildDetailAggregate();
			detail.ParseXml(xml);
			if (this.D(this.GetTransactionAmount()) > 0)
			{
				detail.SetAuthorizedAmount(this.GetTransactionAmount());
				detail.SetSettlementAmount(this.GetTransactionAmount());
				detail.SetTotalAuthorizedAmount(this.GetTransactionAmount());
			}
			detail.SetMsdi("M");
			detail.SetSubstantiated(this.IsAttended());
			detail.WriteXml(this.detailAggregate);
			return this.detailAggregate.S();
		}

		/// <summary>
		/// Prescription, GetRentalDuration, GetCardData and Clinic return the prescription, vision,
		/// dental and clinic amounts. BuildTransactionType sends them as 4W, 4X, 4U and 4V.
		/// </summary>
		public new string Prescription()
		{
			return this.prescriptionAmount.S();
		}

		public new string GetRentalDuration()
		{
			return this.visionAmount.S();
		}

		public new string GetCardData()
		{
			return this.dentalAmount.S();
		}

		public new string Clinic()
		{
			return this.clinicAmount.S();
		}

		public new string TotalMedical()
		{
			return this.totalMedicalAmount.S();
		}

		/// <summary>
		/// This is the flag set by SetCardPresent. It is a different value from
		/// cardData.IsCardPresent, which SubmitTransaction and the brand choice use.
		/// </summary>
		public new bool IsCardPresent()
		{
			return this.cardPresent;
		}

		public new string NationalCode()
		{
			return this.additionalAmount.S();
		}

		public new bool IsAttended()
		{
			return this.attended;
		}

		/// <summary>
		/// Returns hostName, which SetHostName fills. ValidateTransaction checks a separate base
		/// field, incrementalTransId.
		/// </summary>
		public new string IncrementalTransId()
		{
			return this.hostName.S();
		}

		public int SetPrescriptionAmount(string value)
		{
			// The amount setters go through SetFieldValue with 12 and 2. SetCavv writes the dental
			// amount and SetSharingGroup the clinic amount, not the values their names suggest.
			return this.SetFieldValue(this.prescriptionAmount, value, 12, 2);
		}

		public int SetVisionAmount(string value)
		{
			return this.SetFieldValue(this.visionAmount, value, 12, 2);
		}

		public int SetCavv(string value)
		{
			return this.SetFieldValue(this.dentalAmount, value, 12, 2);
		}

		public int SetSharingGroup(string value)
		{
			return this.SetFieldValue(this.clinicAmount, value, 12, 2);
		}

		public int SetTotalMedicalAmount(string value)
		{
			return this.SetFieldValue(this.totalMedicalAmount, value, 12, 2);
		}

		public int SetCardPresent(bool value)
		{
			this.cardPresent = value;
			return 0;
		}

		public int SetAttended(bool value)
		{
			this.attended = value;
			return 0;
		}

		public int SetHostName(string value)
		{
			// Uses 10 and 1 with SetFieldValue, unlike the amount setters.
			return this.SetFieldValue(this.hostName, value, 10, 1);
		}

		public override int ClearTransactionState()
		{
			// q is applied to additionalAmount, the buffer behind NationalCode, before the base
			// state is cleared.
			this.additionalAmount.q();
			return base.ClearTransactionState();
		}

		/// <summary>
		/// The checks run in a fixed order, and the first one that fails throws 593; only
		/// ValidateMerchantInfo, which runs first, is not defined in this class.
		/// </summary>
		private int ValidateTransaction()
		{
			this.ValidateMerchantInfo();
			switch (base.aciCode.tm(0))
			{
				case 'N':
				case 'P':
				case 'R':
				case 'Y':
					break;
				case 'I':
					if (this.incrementalTransId.v() == 0) throw new EngineException(593, "You must set the IncrementalTransId configuration setting with the transaction id of the authorization you wish to increment.");
					break;
				default:
					throw new EngineException(593, "Invalid ACI.");
			}
			if (this.cardData.EntryDataSource() == 4) throw new EngineException(593, "Specified Account Data Source is not valid for Retail transactions.");
			if (this.D(this.cardData.Track1()) == 0 && this.D(this.cardData.AccountNumber()) == 0) throw new EngineException(593, "You must specify track data or a card number to authorize a transaction.");
			if (this.cardNumber.h() == 0) throw new EngineException(593, "You must send a non-zero TransactionAmount.");
			// Site id, name and channel are all-or-nothing. When all three are set, none may begin
			// with a space, and the messages call them Name, City and State. Otherwise all three
			// must be empty, so a site id with no name throws.
			if (this.D(this.GetMerchantSiteId()) > 0 && this.D(this.GetMerchantName()) > 0 && this.D(this.GetMerchantChannel()) > 0)
			{
				if (this.GetMerchantSiteId()[0] == ' ') throw new EngineException(593, "Merchant.Name cannot start with a space.");
				if (this.GetMerchantName()[0] == ' ') throw new EngineException(593, "Merchant.City cannot start with a space.");
				if (this.GetMerchantChannel()[0] == ' ') throw new EngineException(593, "Merchant.State cannot start with a space.");
			}
			else
			{
				if (!(this.D(this.GetMerchantSiteId()) == 0 && this.D(this.GetMerchantName()) == 0 && this.D(this.GetMerchantChannel()) == 0)) throw new EngineException(593, "Merchant Name, City, and State must ALL be specified, or ALL be empty.");
			}
			if (this.GetTransactionNumber() == 0) throw new EngineException(593, "The TransactionNumber cannot be 0.");
			// All comparisons use h() or v() of the buffers. For example, h() values of 60 and 50
			// for prescription and vision against a total of 100 give a sum of 110, which throws.
			// Setting all four extra amounts throws, whatever their sizes.
			if (this.totalMedicalAmount.v() == 0) throw new EngineException(593, "You must set the TotalMedicalAmount for HealthCare transactions.");
			if (this.clinicAmount.v() > 0 && this.dentalAmount.v() > 0 && this.prescriptionAmount.v() > 0 && this.visionAmount.v() > 0) throw new EngineException(593, "You may set up to three additional amounts Currently all four (Prescription, Vision, Dental, and Clinic) amounts are specified.");
			if (this.totalMedicalAmount.h() > this.cardNumber.h()) throw new EngineException(593, "The TotalMedicalAmount cannot exceed the TransactionAmount.");
			if (this.dentalAmount.h() + this.prescriptionAmount.h() + this.visionAmount.h() + this.clinicAmount.h() > this.totalMedicalAmount.h()) throw new EngineException(593, "The sum of all additional healthcare amounts cannot exceed the TotalMedicalAmount.");
			return 0;
		}

		/// <summary>
		/// Writes the request body into requestBuffer: entry source "54", the cash back and
		/// snapshot, the amount, " M00", the merchant block, and then the group records "022",
		/// "026", "034", "037", group 020 and "049". Values 28 and 29 are the same separators that
		/// ParseHostResponse splits on.
		/// </summary>
		public override int BuildTransactionType()
		{
			this.BuildEntryDataSource("54");
			this.requestBuffer.Z(28);
			base.Formatter.L(this.requestBuffer, this.GetCashBackAmount(), 19, '\0', 0);
			// A space goes between the cash back and snapshot values only when D of both is
			// positive.
			if (!(this.D(this.GetCashBackAmount()) == 0 || this.D(this.GetSnapshot()) == 0))
			{
				this.requestBuffer.f(' ');
			}
			base.Formatter.L(this.requestBuffer, this.GetSnapshot(), 9, '\0', 0);
			this.requestBuffer.Z(28);
			this.requestBuffer.Z(28);
			base.Formatter.B(this.requestBuffer, this.GetTransactionAmount());
			this.requestBuffer.Z(28);
			this.requestBuffer.Z(28);
			this.requestBuffer.r(" M00");
			this.requestBuffer.Z(28);
			// The block is written when any of its three parts is set. Industry type 4 puts the
			// merchant region in the 13-wide middle slot; any other type puts the merchant name
			// there.
			if (this.GetIndustryType() == 4)
			{
				if (!(this.D(this.GetMerchantSiteId()) <= 0 && this.D(this.GetMerchantRegion()) <= 0 && !(this.D(this.GetMerchantChannel()) > 0)))
				{
					base.Formatter.Y(this.requestBuffer, this.GetMerchantSiteId(), 25);
					base.Formatter.Y(this.requestBuffer, this.GetMerchantRegion(), 13);
					base.Formatter.Y(this.requestBuffer, this.GetMerchantChannel(), 2);
				}
			}
			else
			{
				if (!(this.D(this.GetMerchantSiteId()) <= 0 && this.D(this.GetMerchantName()) <= 0 && !(this.D(this.GetMerchantChannel()) > 0)))
				{
					base.Formatter.Y(this.requestBuffer, this.GetMerchantSiteId(), 25);
					base.Formatter.Y(this.requestBuffer, this.GetMerchantName(), 13);
					base.Formatter.Y(this.requestBuffer, this.GetMerchantChannel(), 2);
				}
			}
			this.requestBuffer.Z(28);
			this.requestBuffer.Z(28);
			this.requestBuffer.Z(28);
			int brand = 0;
			// When cardData reports a card present, the brand comes from the account number.
			// Otherwise Track1 is parsed, any exception is discarded, and the finally block reads
			// parser.c() again, so brand holds whatever the parser has even after a failed parse.
			if (this.cardData.IsCardPresent()) brand = CardBrand.O(this.cardData.AccountNumber()); else
			{
				CardBrand parser = new CardBrand();
				try
				{
					parser.ParseTrack(this.cardData.Track1());
					parser.nL();
					brand = parser.c();
				}
				catch (System.Exception)
				{
				}
				finally
				{
					brand = parser.c();
				}
			}
			this.requestBuffer.r("022");
			this.BuildGroup00(this.requestBuffer, "4S", this.TotalMedical());
			this.BuildGroup00(this.requestBuffer, "4U", this.GetCardData());
			this.BuildGroup00(this.requestBuffer, "4V", this.Clinic());
			this.BuildGroup00(this.requestBuffer, "4W", this.Prescription());
			this.BuildGroup00(this.requestBuffer, "4X", this.GetRentalDuration());
			// Counts the total (always 1) plus each extra amount whose D is positive, then calls
			// v(5, 28) once for each missing slot up to 4. Total plus dental gives a count of 2
			// and two calls; a count of 4 or more gives none.
			int amountCount = 1;
			if (this.D(this.GetCardData()) > 0) amountCount = amountCount + 1;
			if (this.D(this.Clinic()) > 0) amountCount = amountCount + 1;
			if (this.D(this.Prescription()) > 0) amountCount = amountCount + 1;
			if (this.D(this.GetRentalDuration()) > 0) amountCount = amountCount + 1;
			int index;
			for (index = amountCount; index < 4; index++)
			{
				this.requestBuffer.v(5, 28);
			}
			this.requestBuffer.Z(29);
			// "026" with 'A' needs both this class's cardPresent flag and brand 1 or 2. Brand 1
			// also gets "034", and brand 2 gets "037" with '1' or '0' from attended.
			if (this.IsCardPresent() && (brand == 1 || brand == 2))
			{
				this.requestBuffer.r("026");
				this.requestBuffer.f('A');
				this.requestBuffer.Z(28);
				this.requestBuffer.Z(29);
			}
			if (brand == 1)
			{
				this.requestBuffer.r("034");
				this.requestBuffer.Z(29);
			}
			if (brand == 2)
			{
				this.requestBuffer.r("037");
				this.requestBuffer.f(this.IsAttended() ? '1' : '0');
				this.requestBuffer.Z(29);
			}
			this.BuildGroup020(this.requestBuffer);
			// Written only when D of GenKey is positive; Reset sets GenKey to "0".
			if (this.D(this.GetGenKey()) > 0)
			{
				this.requestBuffer.Z(29);
				this.requestBuffer.r("049");
				base.Formatter.B(this.requestBuffer, this.GetGenKey());
				base.Formatter.E(this.requestBuffer, 28);
			}
			base.Formatter.E(this.requestBuffer, 3);
			return base.Formatter.g(this.requestBuffer);
		}

		public override int ParseHostResponse(RecordWriter2 response)
		{
			// The base parse runs first. This method then splits the reply on values 28 and 29 and
			// skips the first two tokens before scanning for "022" records.
			base.ParseHostResponse(response);
			RecordWriter2 field = new RecordWriter2();
			CsvSplitter splitter = new CsvSplitter();
			byte[] delimiters;
			TextBuffer amount;
			TextBuffer amountType;
			int index;
			byte[] separators = new byte[2];
			separators[0] = (byte) 28;
			separators[1] = (byte) 29;
			delimiters = separators;
			splitter.b(response.h(), delimiters);
			splitter.J(false);
			splitter.O();
			splitter.O();
			while (splitter.u())
			{
				field.h(splitter.O());
				if (field.KN("022"))
				{
					amount = new TextBuffer();
					amountType = new TextBuffer();
					// Each "022" record is read as four entries of four tokens each: the amount
					// type, a skipped token, a sign token, and the value. Type "10" goes to
					// primaryAccountData; "01" or "02" goes to additionalAmount, which
					// NationalCode returns.
					for (index = 0; index < 4; index++)
					{
						amount.q();
						amountType.g(splitter.O());
						splitter.O();
						try
						{
							// The sign token is read inside the try. If indexing it throws, for
							// instance on an empty token, the exception is discarded and the
							// amount gets no leading "-".
							if (splitter.O()[0] == 'D') amount.g("-");
						}
						catch (System.Exception)
						{
						}
						amount.f(splitter.O());
						if (amountType.c("10"))
						{
							this.primaryAccountData.g(amount.S());
						}
						else if (amountType.c("01") || amountType.c("02"))
						{
							this.additionalAmount.g(amount.S());
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Null unless the owner implements RetailListener; every listener call checks for null
		/// first.
		/// </summary>
		private RetailListener listener;
		private TextBuffer prescriptionAmount = new TextBuffer();
		private TextBuffer visionAmount = new TextBuffer();
		private TextBuffer dentalAmount = new TextBuffer();
		private TextBuffer clinicAmount = new TextBuffer();
		private TextBuffer totalMedicalAmount = new TextBuffer();
		private TextBuffer additionalAmount = new TextBuffer();
		private TextBuffer hostName = new TextBuffer();
		private bool cardPresent;
		private bool attended;
	}

	/// <summary>
	/// The reply of a TSYS health care authorization: the debit reply fields and the national code.
	/// </summary>
	internal class TransactionResult : DebitResponseData
	{
		/// <summary>
		/// Filled by RetailTransaction.BuildResult from NationalCode.
		/// </summary>
		private TextBuffer nationalCode = new TextBuffer();

		public string GetNationalCode()
		{
			return nationalCode.S();
		}

		/// <summary>
		/// protected internal, so only code in this assembly or a subclass can set it; BuildResult
		/// sets it after copying the base fields.
		/// </summary>
		protected internal int SetNationalCode(string value)
		{
			return nationalCode.g(value);
		}
	}
}
