/*
 * Builds and parses the fixed-layout, byte-28-separated records of a card reversal.
 * WriteRequestBody lays out the header, amount, card data, the optional R014, R020, R053 and
 * TransArmor blocks, the approval code, and the entry and condition codes. OnTransactionResult
 * reads the reply into responseFields. Values are stored beforehand through setters, ReadSetting
 * or ParseHotelDataAggregate, and ResetState returns them to defaults. Reverse(),
 * GetIndustryType() and transArmor.W() decide which blocks appear. Callbacks go to the owner when
 * it implements IPaymentComponent8.
 */
using PaymentGateway;
using System.Runtime.InteropServices; 

namespace PaymentGateway
{
    internal sealed class CardTransaction2 : TransactionBase2
    {
        /// <summary>
        /// Direct marketing type, 0 to 3, used for the condition code only when the industry type
        /// is 4.
        /// </summary>
        private int directMarketingType;
        /// <summary>
        /// Hotel values, filled by ParseHotelDataAggregate and written in the R020 block.
        /// </summary>
        protected internal bool noShow = false;
        protected internal int prestigiousIndicator = 0;
        protected internal int programIndicator = 0;
        protected internal int stayDuration = 0;
        private IPaymentComponent8 eventSink = null;
        private TextBuffer approvalCode = new TextBuffer();
        private TextBuffer authorizedAmount = new TextBuffer();
        private TextBuffer aciCode = new TextBuffer();
        private TextBuffer settlementAmount = new TextBuffer();
        private TextBuffer visaTransactionId = new TextBuffer();
        private TextBuffer validationCode = new TextBuffer();
        /// <summary>
        /// Reply values set by OnTransactionResult; Complete and ParseTransactionResponse clear
        /// them first.
        /// </summary>
        public ResponseData3 responseFields = new ResponseData3();
        private TextBuffer currencyCode = new TextBuffer();
        private TextBuffer totalAuthorizedAmount = new TextBuffer();
        private FieldList reservedFields = new FieldList();
        /// <summary>
        /// Three VNB code slots filled by SetVnbCodes; the default is VNB003, or VNB004 for
        /// platform 1.
        /// </summary>
        private FieldList vnbCodes = new FieldList();
        private TextBuffer avsResult = new TextBuffer();
        private TextBuffer eci = new TextBuffer();
        protected internal TextBuffer pinCapability = new TextBuffer();
        protected internal TextBuffer arrivalDate = new TextBuffer();
        protected internal TextBuffer cardholderName = new TextBuffer();
        protected internal TextBuffer departureDate = new TextBuffer();
        protected internal TextBuffer extraCharges = new TextBuffer();
        protected internal TextBuffer invoiceNumber = new TextBuffer();
        protected internal TextBuffer referenceNumber = new TextBuffer();
        protected internal TextBuffer roomNumber = new TextBuffer();
        protected internal TextBuffer roomRate = new TextBuffer();
        /// <summary>
        /// Holds "M" when health care is set and a space otherwise. Its first character goes into
        /// the R014 block, and the MSDI element of the hotel aggregate can overwrite it.
        /// </summary>
        protected internal TextBuffer healthCareIndicator = new TextBuffer();
        /// <summary>
        /// The owner becomes the event sink only if it implements IPaymentComponent8. ResetState
        /// errors are swallowed so construction completes; no ResetFields call follows.
        /// </summary>
        public CardTransaction2(object owner, object context) : base(owner, context) { if (owner is IPaymentComponent8) eventSink = (IPaymentComponent8)owner; try { ResetState(); } catch (EngineException _) { } }
        public override void LogMessage(string message) { if (eventSink != null) eventSink.FireStatus(message); }
        public override void OnError(int code, string description) { if (eventSink != null) eventSink.FireError(code, description); }
        public override void OnConnected(int code, string description) { if (eventSink != null) eventSink.FireConnected(code, description); }
        public override void OnDisconnected(int code, string description) { if (eventSink != null) eventSink.FireDisconnected(code, description); }
        public ResponseData3 GetResponseFields() { return responseFields; }
        /// <summary>
        /// These accessors pair as follows: GetTransactionType/SetTransactionType hold the ACI,
        /// GetCardNumber/SetCardNumber the Visa transaction ID, and
        /// GetTransactionNumber/SetExpirationDate the validation code; IsValidAccountNumber sets
        /// the approval code. WriteRequestBody reads them through these names.
        /// </summary>
        public string GetApprovalCode() { return approvalCode.S(); }
        public string GetAuthorizedAmount() { return authorizedAmount.S(); }
        public string GetTransactionType() { return aciCode.S(); }
        public string GetSettlementAmount() { return settlementAmount.S(); }
        public string GetCardNumber() { return visaTransactionId.S(); }
        public string GetTransactionNumber() { return validationCode.S(); }
        public int GetDirectMarketingType() { return directMarketingType; }
        /// <summary>
        /// Reports whether the health-care indicator compares to "M".
        /// </summary>
        public bool SendRequest() { return healthCareIndicator.c("M"); }
        public string GetAvsResult() { return avsResult.S(); }
        public string GetEci() { return eci.S(); }

        /// <summary>
        /// Platform 1 selects VNB004 and any other value VNB003. The codes are set before the base
        /// call, so they change even if the base call throws.
        /// </summary>
        public override int SetPlatform(int platform)
        {
            if (platform == 1)
                SetVnbCodes("VNB004");
            else
                SetVnbCodes("VNB003");
            return base.SetPlatform(platform);
        }
        public int IsValidAccountNumber(string value) { return approvalCode.g(value); }
        public int SetAuthorizedAmount(string value) { return authorizedAmount.g(value); }
        public int SetTransactionType(string value) { return aciCode.g(value); }
        public int SetSettlementAmount(string value) { return settlementAmount.g(value); }
        public int SetCardNumber(string value) { return visaTransactionId.g(value); }
        public int SetExpirationDate(string value) { return validationCode.g(value); }
        /// <summary>
        /// Values outside 0 to 3 raise error -1 and keep the previous type.
        /// </summary>
        public int SetDirectMarketingType(int value) { if (value < 0 || value >= 4) throw new EngineException(-1, "Invalid DirectMarketingType."); directMarketingType = value; return 0; }
        public int SetHealthCare(bool value) { if (value) healthCareIndicator.g("M"); else healthCareIndicator.g(" "); return 0; }
        public int SetEci(string value) { return FieldWriter.W(eci, value, 2); }
        /// <summary>
        /// The first item always goes to slot 0. Slots 1 and 2 are filled only while the splitter's
        /// u() reports more items, so items past the third are ignored and missing ones leave their
        /// slots as the D(3) call left them.
        /// </summary>
        public int SetVnbCodes(string codes) { CsvSplitter splitter = new CsvSplitter(); vnbCodes.c(); vnbCodes.D(3); splitter.D(codes, ","); vnbCodes.L(0, splitter.O()); bool noMore = !splitter.u(); { if (!noMore) vnbCodes.L(1, splitter.O()); } noMore = !splitter.u(); { if (!noMore) vnbCodes.L(2, splitter.O()); } return 0; }
        /// <summary>
        /// Clears the previous reply before sending, so old response values can't be mistaken for
        /// the new ones.
        /// </summary>
        public int Complete() { responseFields.ResetAll(); return base.SendRequest(); }

        public override int ResetState()
        {
            // The base reset runs first. Defaults follow: industry type 1, direct marketing 0,
            // health care off (a space), VNB003, PIN capability "2", and all hotel values reset.
            base.ResetState();
            SetIndustryType(1);
            directMarketingType = 0;
            approvalCode.q();
            authorizedAmount.q();
            aciCode.q();
            settlementAmount.q();
            visaTransactionId.q();
            validationCode.q();
            currencyCode.q();
            totalAuthorizedAmount.q();
            healthCareIndicator.g(" ");
            SetVnbCodes("VNB003");
            reservedFields.c();
            reservedFields.D(3);
            avsResult.q();
            eci.q();
            pinCapability.g("2");
            arrivalDate.q();
            cardholderName.q();
            departureDate.q();
            extraCharges.q();
            invoiceNumber.q();
            noShow = false;
            prestigiousIndicator = 0;
            programIndicator = 0;
            referenceNumber.q();
            roomNumber.q();
            roomRate.q();
            stayDuration = 0;
            return 0;
        }
        public override int ValidateRequiredFields()
        {
            return base.ValidateRequiredFields();
        }
        /// <summary>
        /// Each of the four bytes starts at 64 and gains bits. Byte 1 gets 32, plus 8 and 4 when
        /// transArmor.W() is 0, giving 108 (otherwise 96). Byte 2 stays 64, byte 3 is 64|4|8 = 76,
        /// and byte 4 is 64|8|4|2 = 78. The result is always 0.
        /// </summary>
        public int WriteHeaderFlags(RecordWriter2 writer) { byte flags1 = 64; byte flags2 = 64; byte flags3 = 64; byte flags4 = 64; flags1 |= 32; if (base.transArmor.W() == 0) { flags1 |= 8; flags1 |= 4; } flags3 |= 4; flags3 |= 8; flags4 |= 8; flags4 |= 4; flags4 |= 2; int result = 0; writer.Z(flags1); writer.Z(flags2); writer.Z(flags3); writer.Z(flags4); return result; }
        public override int WriteRequestBody(RecordWriter2 writer)
        {
            int result = 0;
            TextBuffer amount, totalAmount;
            bool fullReversal = true;
            TextBuffer accountNumber, expYear, expMonth, approval;
            string conditionCode;
            // A settlement amount of 0 means a full reversal of the authorized amount. Any other
            // value is a partial reversal for that amount, refused with error -1 when
            // approvalCode.e("AL") holds.
            bool skip = !(settlementAmount.h() == 0);
            if (!skip) { amount = new TextBuffer(); amount.g(authorizedAmount.S()); fullReversal = true; }
            else { skip = !approvalCode.e("AL"); if (!skip) { throw new EngineException(-1, "A Partial reversal cannot be done on a partial authorization. You must do a full reversal by setting SettlementAmount to 0."); } amount = new TextBuffer(); amount.g(settlementAmount.S()); fullReversal = false; }
            totalAmount = new TextBuffer();
            totalAmount.g(totalAuthorizedAmount.S());
            // The total amount falls back to the authorized amount when v() or h() on the
            // TotalAuthorizedAmount copy returns 0.
            skip = totalAmount.v() != 0 && totalAmount.h() != 0;
            if (!skip) totalAmount.g(authorizedAmount.S());
            // Header order: 'M' for industry type 4, else 'E'; then '.', the merchant number in
            // 12, the terminal ID in 6, byte 28, the four flag bytes, byte 28, '3' for full or '1'
            // for partial, '2' for industry type 4 else '1', byte 28, the amount, and byte 28.
            writer.f(GetIndustryType() == 4 ? 'M' : 'E'); writer.f('.'); FieldWriter.a(writer, ((IMerchantSettings)this).GetMerchantNumber(), 12); FieldWriter.Y(writer, base.GetTerminalId(), 6); writer.Z(28); WriteHeaderFlags(writer); writer.Z(28); writer.f(fullReversal ? '3' : '1'); { skip = !(GetIndustryType() == 4); if (!skip) { writer.f('2'); } else { writer.f('1'); } } writer.Z(28); FieldWriter.B(writer, amount.S()); writer.Z(28);
            // Card data goes in only when transArmor.W() is 0: the stored account and expiry,
            // replaced from track 1 when track data exists and D reports track 1 as non-empty.
            // Month and year are two digits each, the year taken modulo 100, so 2027 becomes 27.
            skip = !(base.transArmor.W() == 0);
            // The block after this one writes R014. For Reverse() 4, 5, 6 or 9 it is written only
            // when the settlement amount is positive, with blanks and the total amount. For other
            // values except 3 it holds the ACI, a 15-character transaction ID, a 4-character
            // validation code, the health-care character and a space; then 12 blanks for Reverse()
            // 2, or the authorized amount otherwise; then the total amount.
            if (!skip) { accountNumber = new TextBuffer(); expYear = new TextBuffer(); expMonth = new TextBuffer(); accountNumber.g(base.card.AccountNumber()); expMonth.y(base.card.ExpirationMonth()); expYear.y(base.card.ExpirationYear()); { skip = !base.card.HasTrack1Data() && !base.card.HasTrack2Data(); if (!skip) { skip = ((IEngineAccess)this).D(base.card.Track1()) <= 0; if (!skip) { ParseTrackData(accountNumber, expYear, expMonth, base.card.Track1()); } } } writer.r(accountNumber.S()); writer.Z(28); FieldWriter.O(writer, expMonth.h(), 2); FieldWriter.O(writer, expYear.h() % 100, 2); writer.Z(28); }
            { skip = Reverse() != 4 && Reverse() != 6 && Reverse() != 5 && !(Reverse() == 9); if (!skip) { skip = settlementAmount.h() <= 0; if (!skip) { writer.r("R014"); FieldWriter.B(writer, " "); FieldWriter.Y(writer, "", 33); FieldWriter.a(writer, totalAmount.S(), 12); } } else { skip = Reverse() == 3; { if (!skip) { writer.r("R014"); FieldWriter.Y(writer, GetTransactionType(), 1); FieldWriter.Y(writer, GetCardNumber(), 15); FieldWriter.Y(writer, GetTransactionNumber(), 4); writer.f(healthCareIndicator.tm(0)); writer.f(' '); skip = !(Reverse() == 2); if (!skip) { FieldWriter.Y(writer, "", 12); } else { FieldWriter.a(writer, GetAuthorizedAmount(), 12); } FieldWriter.a(writer, totalAmount.S(), 12); } } } }
            // The R020 hotel block is written only for industry type 5 with Reverse() 1, 2, 3 or
            // 7. Invoice, room and reference numbers are space-padded; the program indicator is
            // sent only for Reverse() 3. Dates and room rate are zero-padded to 4, the name to 26,
            // and the stay duration is two digits.
            skip = GetIndustryType() != 5 || Reverse() != 1 && Reverse() != 7 && Reverse() != 2 && !(Reverse() == 3); if (!skip) { FieldWriter.B(writer, "R020"); FieldWriter.L(writer, invoiceNumber.S(), 12, ' ', 1); FieldWriter.L(writer, roomNumber.S(), 6, ' ', 1); FieldWriter.L(writer, referenceNumber.S(), 9, ' ', 1); skip = !(Reverse() == 3); if (!skip) FieldWriter.O(writer, programIndicator, 1); else FieldWriter.v(writer, ' '); FieldWriter.L(writer, arrivalDate.S(), 4, '0', 2); FieldWriter.L(writer, departureDate.S(), 4, '0', 2); FieldWriter.L(writer, roomRate.S(), 4, '0', 2); FieldWriter.L(writer, cardholderName.S(), 26, ' ', 1); FieldWriter.O(writer, stayDuration, 2); switch (prestigiousIndicator)
                {
                    // Prestigious indicator 1, 2 and 3 become D, B and S; 0 and any other value
                    // become a space.
                    case 1: FieldWriter.B(writer, "D"); break;
                    case 2: FieldWriter.B(writer, "B"); break;
                    case 3: FieldWriter.B(writer, "S"); break;
                    case 0: default: FieldWriter.B(writer, " "); break;
                }
                // Extra charges and the no-show flag are sent only for Reverse() 1 and 7. Other
                // codes get an empty value padded with '0' to 6 and a 0.
                skip = Reverse() != 1 && !(Reverse() == 7); if (!skip) { FieldWriter.L(writer, extraCharges, 6, ' ', 1); FieldWriter.O(writer, noShow ? 1 : 0, 1); } else { FieldWriter.L(writer, "", 6, '0', 1); FieldWriter.O(writer, 0, 1); } }
            // R053 carries the authorized amount when approvalCode.e("AL") holds, the same case
            // that forbids a partial reversal.
            skip = !approvalCode.e("AL"); if (!skip) { writer.r("R053"); FieldWriter.a(writer, GetAuthorizedAmount(), 12); }
            // A transArmor W() of 1 or 2 lets transArmor write its own data, and byte 28 always
            // follows. For approval codes matching AP or AL, the copy gets tU(2) before it is
            // sent; the stored approvalCode is not touched.
            skip = base.transArmor.W() != 1 && !(base.transArmor.W() == 2); if (!skip) { base.transArmor.LL(writer); } writer.Z(28); approval = new TextBuffer(); approval.g(approvalCode.S()); skip = !approval.e("AP") && !approval.e("AL"); if (!skip) { approval.tU(2); }
            // An empty approval code raises error 501, and so does one longer than six characters,
            // the limit this check uses.
            skip = !(approval.v() == 0); if (!skip) throw new EngineException(501, "You must supply an ApprovalCode for reversal transactions.");
            skip = approval.v() <= 6; if (!skip) throw new EngineException(501, "Max length for the ApprovalCode is 8 characters.");
            writer.r(approval.S());
            writer.Z(28);
            // Entry mode is "01" for a card present and "90" otherwise, followed by the PIN
            // capability (default "2").
            skip = !base.card.IsCardPresent(); if (!skip) { writer.r("01"); } else { writer.r("90"); } writer.Z(28); writer.r(pinCapability.S()); writer.Z(28); conditionCode = "00";
            // For industry type 4 the condition code comes from the direct marketing type: 2 or 3
            // gives 04, 1 gives 08, and 0 gives 59 for Reverse() 1, 2 or 3 and 08 otherwise.
            // Outside industry type 4 every branch leaves 00.
            skip = !(GetIndustryType() == 4);
            if (!skip)
            {
                skip = GetDirectMarketingType() != 2 && !(GetDirectMarketingType() == 3); if (!skip) conditionCode = "04"; else { skip = !(GetDirectMarketingType() == 1); if (!skip) conditionCode = "08"; else { skip = Reverse() != 1 && Reverse() != 2 && !(Reverse() == 3); if (!skip) conditionCode = "59"; else conditionCode = "08"; } }
            }
            else
            {
                skip = !base.card.IsCardPresent();
                if (!skip)
                {
                    skip = Reverse() != 4 && Reverse() != 6 && !(Reverse() == 5); if (!skip) conditionCode = "00"; else { skip = Reverse() != 1 || (((IEngineAccess)this).D(GetAvsResult()) <= 0 || CompareText(GetAvsResult(), "0") == 0); if (!skip) conditionCode = "00"; }
                }
            }
            FieldWriter.B(writer, conditionCode);
            // The currency code is appended, with its own leading byte 28, only when set;
            // otherwise the record ends after the condition code.
            skip = currencyCode.v() <= 0; if (!skip) { writer.Z(28); FieldWriter.Y(writer, currencyCode.S(), 3); }
            return result; }
        /// <summary>
        /// Clears the previous reply fields before the base parse.
        /// </summary>
        public override int ParseTransactionResponse() { responseFields.ResetAll(); return base.ParseTransactionResponse(); }
        /// <summary>
        /// Splits the reply on bytes 28 and 27. The first three fields, read with J(false), give
        /// the capture flag (W equal to 1), the approval code and the date; the rest are scanned as
        /// tagged lines. A014/R014 lines are read at 4, 5 and 20, matching the request layout after
        /// the four-character tag: 1 ACI, 15 transaction ID and 4 validation code characters. R053
        /// gives the authorized amount from position 4. Always returns 0.
        /// </summary>
        public override int OnTransactionResult(string response)
        {
            byte[] separators = new byte[] {28,27};
            int result = 0;
            CsvSplitter splitter = new CsvSplitter();
            TextBuffer line;
            splitter.b(response, separators);
            splitter.J(false);
            responseFields.SetCaptureFlag(((IEngineAccess)this).W(splitter.O()) == 1);
            responseFields.SetApprovalCode(splitter.O());
            responseFields.SetTransactionDate(splitter.O());
            splitter.J(true);
            line = new TextBuffer();
            while (splitter.u())
            {
                line.g(splitter.O());
                bool notVisaData = !line.e("A014") && !line.e("R014");
                if (!notVisaData)
                {
                    responseFields.SetReturnedAci(line.tV(4), 1);
                    responseFields.SetTransactionId(line.tV(5), 15);
                    responseFields.SetValidationCode(line.tV(20), 4);
                }
                notVisaData = !line.e("R053");
                if (!notVisaData)
                {
                    responseFields.SetAuthorizedAmount(line.tV(4));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads each hotel value from /FDMSHotelDataAggregate. value is scratch space reused for
        /// NoShow, both indicators and StayDuration; stayDuration is taken after MSDI, which goes
        /// straight into healthCareIndicator. noShow is true only when l("True") holds. Any
        /// EngineException while loading or reading becomes error 592.
        /// </summary>
        private int ParseHotelDataAggregate(string aggregate)
        {
            int result = 0;
            XmlDocumentReader document = new XmlDocumentReader(this, new object());
            TextBuffer value = new TextBuffer();
            XmlFieldReader reader = new XmlFieldReader();
            try {
                document.p(true);
                document.g(aggregate);
                reader.l(document, "/FDMSHotelDataAggregate/ArrivalDate", arrivalDate);
                reader.l(document, "/FDMSHotelDataAggregate/CardholderName", cardholderName);
                reader.l(document, "/FDMSHotelDataAggregate/DepartureDate", departureDate);
                reader.l(document, "/FDMSHotelDataAggregate/ExtraCharges", extraCharges);
                reader.l(document, "/FDMSHotelDataAggregate/InvoiceNumber", invoiceNumber);
                reader.l(document, "/FDMSHotelDataAggregate/NoShow", value);
                if (value.l("True"))
                    noShow = true;
                else
                    noShow = false;
                reader.l(document, "/FDMSHotelDataAggregate/PrestigiousIndicator", value);
                prestigiousIndicator = value.h();
                reader.l(document, "/FDMSHotelDataAggregate/ProgramIndicator", value);
                programIndicator = value.h();
                reader.l(document, "/FDMSHotelDataAggregate/ReferenceNumber", referenceNumber);
                reader.l(document, "/FDMSHotelDataAggregate/RoomNumber", roomNumber);
                reader.l(document, "/FDMSHotelDataAggregate/RoomRate", roomRate);
                reader.l(document, "/FDMSHotelDataAggregate/StayDuration", value);
                reader.l(document, "/FDMSHotelDataAggregate/MSDI", healthCareIndicator);
                stayDuration = value.h();
            }
            catch (EngineException _) { throw new EngineException(592, "Error parsing detail aggregate. Aggregate is empty or missing elements."); }
            return result;
        }
        /// <summary>
        /// Handles CurrencyCode, HealthCare (returned as True/False, set from reader.I()),
        /// TotalAuthorizedAmount, AVSResult, ECI (stored through SetEci), PINCapability and
        /// HotelDataAggregate. The y() branch returns the value; the other branch stores reader.c()
        /// and returns an empty string. HotelDataAggregate has no read branch: it is always parsed.
        /// Other names go to the base class.
        /// </summary>
        protected internal override string ReadSetting(FieldReader reader)
        {
            bool other = !reader.c("CurrencyCode");
            if (!other) { other = !reader.y(); if (!other) return currencyCode.S(); else { currencyCode.g(reader.c()); return ""; } }
            else { other = !reader.c("HealthCare"); if (!other) { other = !reader.y(); if (!other) return healthCareIndicator.c("M")?"True":"False"; else { other = !reader.I(); if (!other) healthCareIndicator.g("M"); else healthCareIndicator.g(" "); return ""; } } else { other = !reader.c("TotalAuthorizedAmount"); if (!other) { other = !reader.y(); if (!other) return totalAuthorizedAmount.S(); else { totalAuthorizedAmount.g(reader.c()); return ""; } } else { other = !reader.c("AVSResult"); if (!other) { other = !reader.y(); if (!other) return avsResult.S(); else { avsResult.g(reader.c()); return ""; } } else { other = !reader.c("ECI"); if (!other) { other = !reader.y(); if (!other) return GetEci(); else { SetEci(reader.c()); return ""; } } else { other = !reader.c("PINCapability"); if (!other) { other = !reader.y(); if (!other) return pinCapability.S(); else { pinCapability.g(reader.c()); return ""; } } else { other = !reader.c("HotelDataAggregate"); if (!other) { ParseHotelDataAggregate(reader.c()); return ""; } else return base.ReadSetting(reader); } } } } } }
        }
    }
}
