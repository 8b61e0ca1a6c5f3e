/*
 * Builds card requests as tagged field text and hands them to the gateway client. Each send method
 * first checks the amount (except the refund) and calls ValidateTransaction, then writes the A
 * fields through FieldWriter2. It appends the A21 card-entry group from AddCardData and the track
 * fields from AddTrackData, then passes the buffer to SendRequest. The receipt and invoice buffers
 * and the card's track data are state shared across calls, and Reset clears them before the base
 * state. Errors reach a CardErrorNotifier only when one was passed in as the owner.
 */
namespace PaymentGateway
{
    /// <summary>
    /// Card authorization request with sale (10), authorization (13) and refund (14) paths, a fixed
    /// entry mode "D" and track data as the card source.
    /// </summary>
    internal sealed class CardAuthorizationRequest : TransactionRequest
    {
        /// <summary>
        /// The owner is kept only when it is a CardErrorNotifier, and any EngineException from
        /// Reset is swallowed, so construction succeeds even when resetting fails.
        /// </summary>
        public CardAuthorizationRequest(object owner, object context) : base(owner, context)
        {
            if (owner is CardErrorNotifier)
            {
                this.errorNotifier = (CardErrorNotifier)owner;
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
        /// With no notifier captured in the constructor, the code and message are discarded.
        /// </summary>
        public override void OnError(int code, string message)
        {
            if (this.errorNotifier != null)
            {
                this.errorNotifier.FireError(code, message);
            }
        }

        /// <summary>
        /// Returns the track data, not a capture mode.
        /// </summary>
        public string GetCaptureMode()
        {
            return this.CardData.Track1();
        }

        public string Receipt()
        {
            return this.receipt.S();
        }

        /// <summary>
        /// This hides the base numeric getter, so code that needs the integer transaction number
        /// must call base.GetTransactionNumber explicitly.
        /// </summary>
        public string GetTransactionNumber()
        {
            return this.invoice.S();
        }

        /// <summary>
        /// Returns the base extended data block, the same one Reset clears before the base reset.
        /// </summary>
        public BlockBase GetPaymentResult()
        {
            return this.GetExtendedData();
        }

        /// <summary>
        /// Sets the entry source to 1 before storing the value, so this stores track data and
        /// always marks the card as track-entered.
        /// </summary>
        public int SetInvoiceNumber(string value)
        {
            this.CardData.SetEntryDataSource(1);
            return this.CardData.ParseTrack(value);
        }

        public int SetReceipt(string value)
        {
            return this.receipt.g(value);
        }

        public int SetInvoice(string value)
        {
            return this.invoice.g(value);
        }

        /// <summary>
        /// Own buffers and the extended data are cleared first, and the base reset runs last. The
        /// results of the three setters are ignored; only the base result is returned.
        /// </summary>
        public override int Reset()
        {
            // Clearing the track data also sets the entry source back to 1.
            this.SetInvoiceNumber("");
            this.SetReceipt("");
            this.SetInvoice("");
            base.ExtendedData.Reset();
            int result = base.Reset();
            return result;
        }

        /// <summary>
        /// With an amount of 0 the amount error is thrown even when the merchant id is also empty,
        /// because that check runs first.
        /// </summary>
        public int SendAuthorization()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            // A sale needs an amount above 0. This is checked before the merchant id and card data
            // are validated.
            bool flag = this.DeveloperId.h() <= 0;
            if (flag)
            {
                throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
            }
            // The int result is discarded. Any validation failure throws before a single field is
            // written, so nothing is sent.
            this.ValidateTransaction(false);
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "10");
            FieldWriter2.f(request, "A12", "D");
            FieldWriter2.f(request, "A15", this.GetDeveloperId());
            FieldWriter2.f(request, "A16", this.GetOrderId());
            // The base number written here has already been required to be non-zero by
            // ValidateTransaction.
            FieldWriter2.u(request, "A17", base.GetTransactionNumber());
            FieldWriter2.f(request, "A18", this.GetTerminalId());
            FieldWriter2.f(request, "A19", ((GatewayClient2)this).GetLanguage());
            // The A21 card group comes before the track fields, and both come before A28, because
            // fields appear in the buffer in call order.
            this.AddCardData(request);
            this.AddTrackData(request);
            // A28 carries the invoice buffer through this class's GetTransactionNumber. The
            // numeric transaction number goes in A17 through the base getter.
            FieldWriter2.f(request, "A28", this.GetTransactionNumber());
            FieldWriter2.f(request, "A29", this.Receipt());
            FieldWriter2.f(request, "A41", this.GetPurchaseOrder());
            FieldWriter2.f(request, "A42", this.GetShipToPostalCode());
            FieldWriter2.f(request, "A60", ((GatewayClient2)this).GetOrderId());
            FieldWriter2.f(request, "A67", this.GetCustomerReference());
            FieldWriter2.f(request, "A69", this.GetSurchargeAmount());
            // EMV data in A111 is added only when IsCardInputValid returns true.
            bool flag2 = this.IsCardInputValid();
            if (flag2)
            {
                FieldWriter2.f(request, "A111", this.GetEmvData());
            }
            // The method returns 0 whatever SendRequest returns, since that result is not read.
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// A refund skips the amount check and omits A15 and A69.
        /// </summary>
        public int SendRefund()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            // The refund still runs the full card check, so it needs track data or a card number
            // and a non-zero transaction number.
            this.ValidateTransaction(false);
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "14");
            FieldWriter2.f(request, "A12", "D");
            FieldWriter2.f(request, "A16", this.GetOrderId());
            FieldWriter2.u(request, "A17", base.GetTransactionNumber());
            FieldWriter2.f(request, "A18", this.GetTerminalId());
            FieldWriter2.f(request, "A19", ((GatewayClient2)this).GetLanguage());
            this.AddCardData(request);
            this.AddTrackData(request);
            FieldWriter2.f(request, "A28", this.GetTransactionNumber());
            FieldWriter2.f(request, "A29", this.Receipt());
            FieldWriter2.f(request, "A41", this.GetPurchaseOrder());
            FieldWriter2.f(request, "A42", this.GetShipToPostalCode());
            FieldWriter2.f(request, "A60", ((GatewayClient2)this).GetOrderId());
            FieldWriter2.f(request, "A67", this.GetCustomerReference());
            bool flag = this.IsCardInputValid();
            if (flag)
            {
                FieldWriter2.f(request, "A111", this.GetEmvData());
            }
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Sends code 13 (authorization). It has no A16 and no A60, unlike the sale.
        /// </summary>
        public int GetMerchantNumber()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.DeveloperId.h() <= 0;
            if (flag)
            {
                throw new EngineException(593, "You must send a TransactionAmount that is greater than 0.");
            }
            // Apart from A10, A16 and A60, the field set matches the sale.
            this.ValidateTransaction(false);
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "13");
            FieldWriter2.f(request, "A12", "D");
            FieldWriter2.f(request, "A15", this.GetDeveloperId());
            FieldWriter2.u(request, "A17", base.GetTransactionNumber());
            FieldWriter2.f(request, "A18", this.GetTerminalId());
            FieldWriter2.f(request, "A19", ((GatewayClient2)this).GetLanguage());
            this.AddCardData(request);
            this.AddTrackData(request);
            FieldWriter2.f(request, "A28", this.GetTransactionNumber());
            FieldWriter2.f(request, "A29", this.Receipt());
            FieldWriter2.f(request, "A41", this.GetPurchaseOrder());
            FieldWriter2.f(request, "A42", this.GetShipToPostalCode());
            FieldWriter2.f(request, "A67", this.GetCustomerReference());
            FieldWriter2.f(request, "A69", this.GetSurchargeAmount());
            bool flag2 = this.IsCardInputValid();
            if (flag2)
            {
                FieldWriter2.f(request, "A111", this.GetEmvData());
            }
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// B3 defaults to "B" here, with no derivation from the entry source, because this class
        /// always uses track entry.
        /// </summary>
        protected internal int AddCardData(TextBuffer request)
        {
            // Writes an A21 group in which each B field falls back to a fixed default when the
            // caller left it empty. Example: with nothing set, the group carries B1 "0", B2 "1",
            // B3 "B", B4 "1", B5 "9", B6 "B" and B9 "1", and B7, B8 and B10 to B13 are written
            // empty.
            int result = 0;
            request.D('<');
            request.f("A21");
            request.D('>');
            // D(...) > 0 is the non-empty test here, so a value set to an empty string counts as
            // unset and gets the default.
            FieldWriter2.f(request, "B1", (((IEngineAccess)this).D(this.GetCardholderPresent()) > 0) ? this.GetCardholderPresent() : "0");
            FieldWriter2.f(request, "B2", (((IEngineAccess)this).D(this.GetCardPresent()) > 0) ? this.GetCardPresent() : "1");
            FieldWriter2.f(request, "B3", (((IEngineAccess)this).D(this.GetCardInputMode()) > 0) ? this.GetCardInputMode() : "B");
            FieldWriter2.f(request, "B4", (((IEngineAccess)this).D(this.GetCardholderAuthMethod()) > 0) ? this.GetCardholderAuthMethod() : "1");
            FieldWriter2.f(request, "B5", (((IEngineAccess)this).D(this.GetAuthEntity()) > 0) ? this.GetAuthEntity() : "9");
            FieldWriter2.f(request, "B6", (((IEngineAccess)this).D(this.GetCardInputCapability()) > 0) ? this.GetCardInputCapability() : "B");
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
        /// With an ETB value, track data goes in A108 after the A106 group. Without one, it goes in
        /// A24.
        /// </summary>
        protected internal int AddTrackData(TextBuffer request)
        {
            int result = 0;
            // The same non-empty test on the ETB value picks between the two layouts.
            bool flag = ((IEngineAccess)this).D(this.GetTsysEtb()) > 0;
            if (flag)
            {
                request.D('<');
                request.f("A106");
                request.D('>');
                // B1 is the fixed "V", and only B2 varies with the ETB value.
                FieldWriter2.f(request, "B1", "V");
                FieldWriter2.f(request, "B2", this.GetTsysEtb());
                request.f("</");
                request.f("A106");
                request.D('>');
                // GetCaptureMode returns Track1, so A108 and A24 receive only track text. The
                // account number is not written by this method.
                FieldWriter2.f(request, "A108", this.GetCaptureMode());
            }
            else
            {
                // Example: with no ETB value and track text T, the only field added is A24 = T,
                // and no A106 group appears.
                FieldWriter2.f(request, "A24", this.GetCaptureMode());
            }
            return result;
        }

        /// <summary>
        /// The merchant id is checked in every case. All send methods in this class pass false, so
        /// the card checks always run for them. The result comes from ValidateEntryDataSource.
        /// </summary>
        protected internal int ValidateTransaction(bool skipCardCheck)
        {
            bool flag = ((IEngineAccess)this).D(this.GetMerchantId()) == 0;
            if (flag)
            {
                throw new EngineException(593, "A GenKey value must be specified.");
            }
            flag = skipCardCheck;
            if (!flag)
            {
                // This throws only when both track and account number are empty, so either one
                // alone passes.
                flag = (((IEngineAccess)this).D(this.CardData.Track1()) == 0 && ((IEngineAccess)this).D(this.CardData.AccountNumber()) == 0);
                if (flag)
                {
                    throw new EngineException(593, "You must specify track data or a card number to authorize a transaction.");
                }
                // Uses the base numeric transaction number. This class's own GetTransactionNumber
                // returns the invoice string.
                flag = (base.GetTransactionNumber() == 0);
                if (flag)
                {
                    throw new EngineException(593, "The TransactionNumber cannot be 0.");
                }
            }
            return this.ValidateEntryDataSource();
        }

        /// <summary>
        /// This stays null unless the constructor's owner was a CardErrorNotifier.
        /// </summary>
        private CardErrorNotifier errorNotifier;

        /// <summary>
        /// Its text is sent as A29 by every send method.
        /// </summary>
        private TextBuffer receipt = new TextBuffer();

        /// <summary>
        /// Its text is returned by this class's GetTransactionNumber and sent as A28.
        /// </summary>
        private TextBuffer invoice = new TextBuffer();
    }
}
