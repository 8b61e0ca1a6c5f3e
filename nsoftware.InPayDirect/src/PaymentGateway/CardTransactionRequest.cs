/*
 * Builds card transaction requests for four operations. Each is a public method that checks its
 * preconditions, runs ValidateTransaction, writes the fields through WriteTerminalField with its
 * own A10 code (10, 11, 13 or 14) and passes the buffer to SendRequest. WriteTerminalField writes
 * the common fields, then AddCardData writes the A21 group and AddTrackData writes the card or
 * track data, in that order. The transactionType value, 0 or 1, changes the entry mode, whether
 * A35 and A36 are sent and which default group AddDefaults writes. Several methods here share a
 * name with a base member, and the base.X calls mark where the inherited one is meant.
 */
namespace PaymentGateway
{
    internal sealed class CardTransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Errors are reported to the owner only when it implements IPaymentComponent7; an
        /// EngineException thrown by Reset during construction is swallowed.
        /// </summary>
        public CardTransactionRequest(object owner, object context) : base(owner, context)
        {
            if (owner is IPaymentComponent7)
            {
                this.component = (IPaymentComponent7)owner;
            }
            try
            {
                this.Reset();
            }
            catch (EngineException)
            {
            }
        }

        public override void OnError(int code, string message)
        {
            if (this.component != null)
            {
                this.component.FireError(code, message);
            }
        }

        /// <summary>
        /// Returns transactionType, 0 or 1, as stored by SetTransactionNumber.
        /// </summary>
        public int GetRawRequest()
        {
            return this.transactionType;
        }

        /// <summary>
        /// Returns the rawRequest buffer, which WriteTerminalField writes as A29.
        /// </summary>
        public string GetIsRepeat()
        {
            return this.rawRequest.S();
        }

        /// <summary>
        /// Returns the referenceNumber buffer, which WriteTerminalField writes as A28.
        /// </summary>
        public string GetMerchantNumber()
        {
            return this.referenceNumber.S();
        }

        public string InvoiceNumber2()
        {
            return this.invoiceNumber2.S();
        }

        /// <summary>
        /// Returns the routingId buffer for A35; WriteTerminalField calls base.GetUserName for A1,
        /// which is a different member.
        /// </summary>
        public string GetUserName()
        {
            return this.routingId.S();
        }

        public BlockBase GetPaymentResult()
        {
            return this.GetExtendedData();
        }

        /// <summary>
        /// Stores transactionType, not the value read back by GetTransactionNumber. Only 0 and 1
        /// are accepted; any other value throws EngineException 503 and leaves the stored value
        /// unchanged.
        /// </summary>
        public int SetTransactionNumber(int value)
        {
            switch (value)
            {
                case 0:
                case 1:
                    this.transactionType = value;
                    return 0;
                default:
                    throw new EngineException(503, "Invalid TransactionType.");
            }
        }

        public int SetRawRequest(string value)
        {
            return this.rawRequest.g(value);
        }

        public int SetReferenceNumber(string value)
        {
            return this.referenceNumber.g(value);
        }

        public int SetInvoiceNumber2(string value)
        {
            return this.invoiceNumber2.g(value);
        }

        public int SetRoutingId(string value)
        {
            return this.routingId.g(value);
        }

        /// <summary>
        /// Goes through the setters, so transactionType returns to 0 and the four buffers to empty
        /// before base.Reset runs.
        /// </summary>
        public override int Reset()
        {
            this.SetTransactionNumber(0);
            this.SetRawRequest("");
            this.SetReferenceNumber("");
            this.SetInvoiceNumber2("");
            this.SetRoutingId("");
            int result = base.Reset();
            return result;
        }

        /// <summary>
        /// Sends code 10 and throws 593 when DeveloperId.h() is 0 or less, before any validation.
        /// The merchant id used elsewhere comes from base.GetMerchantId, not from this method.
        /// </summary>
        public int GetMerchantId()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.DeveloperId.h() <= 0;
            if (flag)
            {
                throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
            }
            this.ValidateTransaction(false);
            this.WriteTerminalField(request, "10");
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Sends code 14 with no amount check; WriteTerminalField leaves A15 empty for this code.
        /// </summary>
        public int GetOrderId()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            this.ValidateTransaction(false);
            this.WriteTerminalField(request, "14");
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Sends code 11 and is allowed only when transactionType is 1; otherwise it throws 593
        /// before the amount check is reached.
        /// </summary>
        public int GetRawResponse()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.GetRawRequest() != 1;
            if (flag)
            {
                throw new EngineException(593, "Withdrawals are only available for the CashBenefit PaymentType.");
            }
            flag = this.DeveloperId.h() <= 0;
            if (flag)
            {
                throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
            }
            this.ValidateTransaction(false);
            this.WriteTerminalField(request, "11");
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Sends code 13 after the same amount check as GetMerchantId; WriteTerminalField leaves
        /// A16 empty for this code.
        /// </summary>
        public int EncodeTimestamp()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.DeveloperId.h() <= 0;
            if (flag)
            {
                throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
            }
            this.ValidateTransaction(false);
            this.WriteTerminalField(request, "13");
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// The field order is fixed: A1 to A19, then the A21 group and the card or track data, then
        /// A28 onward. A35 and A36 are written only when transactionType is 0.
        /// </summary>
        protected internal int WriteTerminalField(TextBuffer request, string transactionCode)
        {
            int result = 0;
            FieldWriter2.f(request, "A1", base.GetUserName());
            FieldWriter2.f(request, "A3", base.GetMerchantId());
            FieldWriter2.f(request, "A10", transactionCode);
            FieldWriter2.f(request, "A12", this.GetEntryMode());
            // Code 14 blanks A15 and code 13 blanks A16, while every other code fills both.
            FieldWriter2.f(request, "A15", transactionCode == "14" ? "" : this.GetDeveloperId());
            FieldWriter2.f(request, "A16", transactionCode == "13" ? "" : base.GetOrderId());
            FieldWriter2.u(request, "A17", this.GetTransactionNumber());
            FieldWriter2.f(request, "A18", this.GetTerminalId());
            FieldWriter2.f(request, "A19", ((GatewayClient2)this).GetLanguage());
            this.AddCardData(request);
            this.AddTrackData(request);
            FieldWriter2.f(request, "A28", this.GetMerchantNumber());
            FieldWriter2.f(request, "A29", this.GetIsRepeat());
            bool flag = this.GetRawRequest() == 0;
            if (flag)
            {
                FieldWriter2.f(request, "A35", this.GetUserName());
                FieldWriter2.f(request, "A36", this.InvoiceNumber2());
            }
            FieldWriter2.f(request, "A41", this.GetPurchaseOrder());
            FieldWriter2.f(request, "A42", this.GetShipToPostalCode());
            FieldWriter2.f(request, "A67", this.GetCustomerReference());
            FieldWriter2.f(request, "A69", this.GetSurchargeAmount());
            return result;
        }

        /// <summary>
        /// Works out a default card input mode from EntryDataSource, then writes the A21 group. In
        /// that group each of B1 to B13 takes the caller's value when D of it is above 0, and a
        /// fixed default otherwise.
        /// </summary>
        protected internal int AddCardData(TextBuffer request)
        {
            int result = 0;
            CardBrand cardBrand = new CardBrand();
            string text = "0";
            // For source 1 the default comes from the parsed Track1: W when CardBrand.c() is 3 and
            // a cardholder name is set, else B. For sources 2 and 3 it is V or 6 under the same
            // test on CardBrand.O of the account number, and any other source gives 0. Example:
            // with source 2, no input mode set and no cardholder name, B3 is 6.
            switch (this.CardData.EntryDataSource())
            {
                case 1:
                    cardBrand.W(this.CardData.Track1());
                    cardBrand.nF();
                    if (cardBrand.c() == 3 && ((IEngineAccess)this).D(this.CardData.CardholderName()) > 0)
                    {
                        text = "W";
                    }
                    else
                    {
                        text = "B";
                    }
                    break;
                case 2:
                case 3:
                    if (CardBrand.O(this.CardData.AccountNumber()) == 3 && ((IEngineAccess)this).D(this.CardData.CardholderName()) > 0)
                    {
                        text = "V";
                    }
                    else
                    {
                        text = "6";
                    }
                    break;
                default:
                    text = "0";
                    break;
            }
            request.D('<');
            request.f("A21");
            request.D('>');
            FieldWriter2.f(request, "B1", (((IEngineAccess)this).D(this.GetCardholderPresent()) > 0) ? this.GetCardholderPresent() : "0");
            FieldWriter2.f(request, "B2", (((IEngineAccess)this).D(this.GetCardPresent()) > 0) ? this.GetCardPresent() : "1");
            FieldWriter2.f(request, "B3", (((IEngineAccess)this).D(this.GetCardInputMode()) > 0) ? this.GetCardInputMode() : text);
            FieldWriter2.f(request, "B4", (((IEngineAccess)this).D(this.GetCardholderAuthMethod()) > 0) ? this.GetCardholderAuthMethod() : "1");
            FieldWriter2.f(request, "B5", (((IEngineAccess)this).D(this.GetAuthEntity()) > 0) ? this.GetAuthEntity() : "9");
            FieldWriter2.f(request, "B6", (((IEngineAccess)this).D(this.GetCardInputCapability()) > 0) ? this.GetCardInputCapability() : "B");
            // B7, B8 and B10 to B13 default to an empty string rather than a code.
            FieldWriter2.f(request, "B7", (((IEngineAccess)this).D(this.GetCardholderAuthCapability()) > 0) ? this.GetCardholderAuthCapability() : "");
            FieldWriter2.f(request, "B8", (((IEngineAccess)this).D(this.GetCardCaptureCapability()) > 0) ? this.GetCardCaptureCapability() : "");
            FieldWriter2.f(request, "B9", (((IEngineAccess)this).D(this.GetOperatingEnvironment()) > 0) ? this.GetOperatingEnvironment() : "1");
            FieldWriter2.f(request, "B10", (((IEngineAccess)this).D(this.GetCardOutputCapability()) > 0) ? this.GetCardOutputCapability() : "");
            FieldWriter2.f(request, "B11", (((IEngineAccess)this).D(this.GetTerminalOutputCapability()) > 0) ? this.GetTerminalOutputCapability() : "");
            FieldWriter2.f(request, "B12", (((IEngineAccess)this).D(this.GetPinCaptureCapability()) > 0) ? this.GetPinCaptureCapability() : "");
            FieldWriter2.f(request, "B13", (((IEngineAccess)this).D(this.GetChipConditionCode()) > 0) ? this.GetChipConditionCode() : "");
            request.f("</");
            request.f("A21");
            request.D('>');
            return result;
        }

        /// <summary>
        /// When TsysEtb is set, an A106 group carrying V and its value comes first, and the card
        /// data then takes the A108 or A109 form. Without TsysEtb, Track1 goes to A24, and the
        /// account number and expiry go to A25 and A26.
        /// </summary>
        protected internal int AddTrackData(TextBuffer request)
        {
            int result = 0;
            bool flag = ((IEngineAccess)this).D(this.GetTsysEtb()) > 0;
            if (flag)
            {
                request.D('<');
                request.f("A106");
                request.D('>');
                FieldWriter2.f(request, "B1", "V");
                FieldWriter2.f(request, "B2", this.GetTsysEtb());
                request.f("</");
                request.f("A106");
                request.D('>');
            }
            switch (this.CardData.EntryDataSource())
            {
                case 1:
                    FieldWriter2.f(request, (((IEngineAccess)this).D(this.GetTsysEtb()) > 0) ? "A108" : "A24", this.CardData.Track1());
                    break;
                case 2:
                case 3:
                    flag = ((IEngineAccess)this).D(this.GetTsysEtb()) > 0;
                    if (flag)
                    {
                        request.D('<');
                        request.f("A109");
                        request.D('>');
                        FieldWriter2.f(request, "B1", this.CardData.AccountNumber());
                        FieldWriter2.f(request, "B2", this.CardData.ExpiryMmYy());
                        request.f("</");
                        request.f("A109");
                        request.D('>');
                    }
                    else
                    {
                        FieldWriter2.f(request, "A25", this.CardData.AccountNumber());
                        FieldWriter2.f(request, "A26", this.CardData.ExpiryMmYy());
                    }
                    break;
                // An unsupported source throws 593 after AddCardData has already written A21 into
                // the buffer, and SendRequest is then never reached.
                default:
                    throw new EngineException(593, "Unsupported EntryDataSource.");
            }
            return result;
        }

        /// <summary>
        /// Maps transactionType 1 to E for A12; 0, or any other value, gives F.
        /// </summary>
        public string GetEntryMode()
        {
            switch (this.GetRawRequest())
            {
                case 1:
                    return "E";
                default:
                    return "F";
            }
        }

        /// <summary>
        /// Writes group 98 when transactionType is 0 and 96 otherwise, both with 01.
        /// </summary>
        protected internal override int AddDefaults(TextBuffer request)
        {
            int result = 0;
            this.WriteRepeatingGroup(request, (this.GetRawRequest() != 0) ? "96" : "98", "01");
            return result;
        }

        /// <summary>
        /// Checks that D of the base merchant id is not 0. Unless skipCardCheck is true, it then
        /// checks that Track1 or an account number is present and that GetTransactionNumber is not
        /// 0. The result comes from ValidateEntryDataSource, and every caller here passes false.
        /// </summary>
        protected internal int ValidateTransaction(bool skipCardCheck)
        {
            bool flag = ((IEngineAccess)this).D(base.GetMerchantId()) == 0;
            if (flag)
            {
                throw new EngineException(593, "A GenKey value must be specified.");
            }
            flag = skipCardCheck;
            if (!flag)
            {
                flag = (((IEngineAccess)this).D(this.CardData.Track1()) == 0 && ((IEngineAccess)this).D(this.CardData.AccountNumber()) == 0);
                if (flag)
                {
                    throw new EngineException(593, "You must specify track data or a card number to authorize a transaction.");
                }
                flag = (this.GetTransactionNumber() == 0);
                if (flag)
                {
                    throw new EngineException(593, "The TransactionNumber cannot be 0.");
                }
            }
            return this.ValidateEntryDataSource();
        }

        /// <summary>
        /// Null when the owner is not an IPaymentComponent7; errors are then dropped by OnError.
        /// </summary>
        private IPaymentComponent7 component;

        /// <summary>
        /// Only 0 or 1, since SetTransactionNumber rejects every other value.
        /// </summary>
        private int transactionType;

        private TextBuffer rawRequest = new TextBuffer();

        private TextBuffer referenceNumber = new TextBuffer();

        private TextBuffer invoiceNumber2 = new TextBuffer();

        private TextBuffer routingId = new TextBuffer();
    }
}
