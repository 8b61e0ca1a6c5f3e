/*
 * Closes a card batch with the gateway. CloseBatch decides the mode: either the caller supplies
 * credit and debit amounts and a debit count, or the stored detail records are checked and
 * totalled. It then sends each qualifying detail record, builds the close message from the running
 * totals and counts, and answers the host's follow-up requests for single records or revision
 * lists. ProcessResponses drives those answers: each reply is sent, the next response is read, and
 * the cycle stops at a response of any other type. HandlesViaEvents picks where the answers come
 * from: the stored records, or the SpecificPoll and RevisionInquiry events on the host. Both
 * transports (TransportMode 1, and the session-event path) share the Message and Response buffers,
 * so the calls must run one after another.
 */
namespace PaymentGateway {
    internal sealed class BatchSession : EbtTransaction4 {
        /// <summary>
        /// Close-batch TransactionNumber, 0 to 999, set by SetTransactionNumber2 and read back
        /// through GetCustomerName.
        /// </summary>
        private int transactionNumber;
        /// <summary>
        /// Batch number, 0 to 9, set by SetTransactionNumber and read back through
        /// GetAccountNumber; written as a one-digit field.
        /// </summary>
        private int batchNumber;
        private int debitBatchCount;
        /// <summary>
        /// Credit records that are not transaction code 4 or 8, as counted by CountDetailRecords;
        /// VerifyDetailRecords and BuildRecordIndexes depend on it.
        /// </summary>
        private int creditRecordCount;
        /// <summary>
        /// Running credit total in the same units as ToCents output; FormatAmount writes it into
        /// the close message.
        /// </summary>
        private int creditTotal;
        /// <summary>
        /// Number of detail messages actually sent by SendDetailRecords; it goes into the close
        /// message as a three-digit count.
        /// </summary>
        private int sentRecordCount;
        private int debitTotal;
        /// <summary>
        /// Debit/EBT record count: copied from debitBatchCount in event mode, otherwise counted
        /// from the records.
        /// </summary>
        private int debitRecordCount;
        /// <summary>
        /// Set by CloseBatch when it takes the supplied-amount path and cleared by ResetCounters,
        /// so each close decides the mode again.
        /// </summary>
        internal bool HandlesViaEvents;
        /// <summary>
        /// Stays null unless the owner implements IComponentHost2; every event forwarder checks it
        /// and does nothing when it is null.
        /// </summary>
        private IComponentHost2 host = null;
        protected internal BatchTotals Totals = new BatchTotals();
        private ObjectList detailRecords = new ObjectList();
        private TextBuffer creditAmount = new TextBuffer();
        private TextBuffer debitAmount = new TextBuffer();
        /// <summary>
        /// Per transaction number, the revision count of the matching stored record;
        /// BuildRecordIndexes fills it lazily for SendRevisions.
        /// </summary>
        private FieldList revisionCounts = new FieldList();
        /// <summary>
        /// Per transaction number, the position of the matching record in detailRecords;
        /// SendRecordRevision uses it to answer a specific poll.
        /// </summary>
        private FieldList recordIndexes = new FieldList();
        /// <summary>
        /// An EngineException from the first ResetState is swallowed, so construction itself never
        /// fails on reset.
        /// </summary>
        public BatchSession(object owner, object settings) : base(owner, settings) {
            if (owner is IComponentHost2) host = (IComponentHost2)owner;
            try {
                ResetState();
            } catch (EngineException) {
            }
        }
        public override void OnError(int code, string description) {
            if (host != null) host.FireError(code, description);
        }
        public override void OnSendBytes(byte[] data) {
            if (host != null) host.FireDataPacketIn(data);
        }
        public override void OnReceiveBytes(byte[] data) {
            if (host != null) host.FireDataPacketOut(data);
        }
        public override void OnStatusText(string message) {
            if (host != null) host.FireStatus(message);
        }
        public override void OnConnected(int code, string description) {
            if (host != null) host.FireConnected(code, description);
        }
        public override void OnDisconnected(int code, string description) {
            if (host != null) host.FireDisconnected(code, description);
        }
        /// <summary>
        /// The one-slot array lets the event handler return a record string in slot 0, which
        /// ProcessResponses then passes to SendRecord.
        /// </summary>
        public void RaiseSpecificPoll(int number, string[] detailRecord) {
            if (host != null) host.FireSpecificPoll(number, detailRecord);
        }
        /// <summary>
        /// The handler puts a comma-separated list of revision numbers in slot 0, which
        /// SendRevisionList splits and sends.
        /// </summary>
        public void RaiseRevisionInquiry(int number, string[] revisions) {
            if (host != null) host.FireRevisionInquiry(number, revisions);
        }
        /// <summary>
        /// Returns transactionNumber; VerifyDetailRecords and the close message treat it as the
        /// close's TransactionNumber.
        /// </summary>
        public int GetCustomerName() {
            return transactionNumber;
        }
        /// <summary>
        /// Returns batchNumber, which the close and numbered messages write as a single digit ahead
        /// of the transaction number.
        /// </summary>
        public int GetAccountNumber() {
            return batchNumber;
        }
        public string SendData() {
            return creditAmount.S();
        }
        public string GetDebitAmountText() {
            return debitAmount.S();
        }
        public int GetDebitBatchCount() {
            return debitBatchCount;
        }
        /// <summary>
        /// Hides the inherited SendAck and returns the live detailRecords list, so records added
        /// through it are the ones verified and sent.
        /// </summary>
        public new ObjectList SendAck() {
            return detailRecords;
        }
        public BatchTotals GetTotals() {
            return Totals;
        }
        /// <summary>
        /// Range check matches the three-digit field the value is written into.
        /// </summary>
        public int SetTransactionNumber2(int value) {
            if (value < 0 || value > 999) throw new EngineException(593, "TransactionNumber must be a value from 0 to 999.");
            transactionNumber = value;
            return 0;
        }
        /// <summary>
        /// Sets batchNumber despite the method name; the 0–9 limit matches its one-digit field.
        /// </summary>
        public int SetTransactionNumber(int value) {
            if (value < 0 || value > 9) throw new EngineException(593, "BatchNumber must be a value from 0 to 9.");
            batchNumber = value;
            return 0;
        }
        /// <summary>
        /// Stored text must later pass ToCents, which throws unless the amount has two decimal
        /// places.
        /// </summary>
        public int SetCreditAmount(string value) {
            return WriteFieldPadded(creditAmount, value, 9, 4);
        }
        public int SetDebitAmount(string value) {
            return WriteFieldPadded(debitAmount, value, 9, 4);
        }
        /// <summary>
        /// The 998 limit matches the cap VerifyDetailRecords places on combined credit and debit
        /// records.
        /// </summary>
        public int SetDebitBatchCount(int value) {
            if (value < 0 || value > 998) throw new EngineException(593, "DebitBatchCount must be a value from 0 to 998.");
            debitBatchCount = value;
            return 0;
        }
        /// <summary>
        /// Clears the base state, the results in Totals, the stored records and all supplied
        /// values, then the per-close counters and index tables.
        /// </summary>
        public override int ResetState() {
            base.ResetState();
            Totals.ResetTotals();
            transactionNumber = 0;
            batchNumber = 0;
            detailRecords.Clear();
            creditAmount.q();
            debitBatchCount = 0;
            debitAmount.q();
            ResetCounters();
            return 0;
        }
        /// <summary>
        /// For each of the three setting names, one branch returns the current value as text and
        /// the other stores the given value and returns an empty string; any other name goes to the
        /// base class.
        /// </summary>
        protected internal override string ReadSetting(FieldReader setting) {
            if (setting.c("CreditBatchAmount")) {
                if (setting.y()) return "" + SendData();
                SetCreditAmount(setting.c());
                return "";
            }
            if (setting.c("DebitBatchCount")) {
                if (setting.y()) return "" + GetDebitBatchCount();
                SetDebitBatchCount(setting.Q());
                return "";
            }
            if (setting.c("DebitBatchAmount")) {
                if (setting.y()) return "" + GetDebitAmountText();
                SetDebitAmount(setting.c());
                return "";
            }
            return base.ReadSetting(setting);
        }
        /// <summary>
        /// Supplied credit or debit amounts switch to event mode: they are converted and used as
        /// the totals as given, and DebitBatchCount becomes the debit count without any record
        /// checks. Otherwise the stored records are verified first, so validation errors are thrown
        /// before the busy flag is set.
        /// </summary>
        public int CloseBatch() {
            ResetCounters();
            if (creditAmount.v() > 0 || debitAmount.v() > 0) {
                HandlesViaEvents = true;
                TextBuffer amount = new TextBuffer();
                ToCents(amount, creditAmount.S());
                creditTotal = amount.h();
                ToCents(amount, debitAmount.S());
                debitTotal = amount.h();
                debitRecordCount = debitBatchCount;
            } else {
                VerifyDetailRecords();
            }
            // A call already in progress leaves Interrupted set, so a second close or inquiry
            // fails here rather than mixing messages.
            if (base.Interrupted) throw new EngineException(143, "Busy performing current action.");
            base.Interrupted = true;
            try {
                GetCashierId();
            } finally {
                base.Interrupted = false;
                creditAmount.q();
                debitBatchCount = 0;
                debitAmount.q();
            }
            return 0;
        }
        /// <summary>
        /// Sends the inquiry under the same busy guard as CloseBatch, but does not call
        /// ProcessResponses afterwards.
        /// </summary>
        public int SendBatchInquiry() {
            if (base.Interrupted) throw new EngineException(143, "Busy performing current action.");
            base.Interrupted = true;
            try {
                BuildInquiryMessage();
                Transmit(Message);
            } finally {
                base.Interrupted = false;
            }
            return 0;
        }
        /// <summary>
        /// Clears the mode flag, all counters and both index tables, so no totals from a previous
        /// close carry over.
        /// </summary>
        private int ResetCounters() {
            HandlesViaEvents = false;
            creditRecordCount = 0;
            creditTotal = 0;
            sentRecordCount = 0;
            debitTotal = 0;
            debitRecordCount = 0;
            recordIndexes.c();
            revisionCounts.c();
            return 0;
        }
        /// <summary>
        /// Runs the close exchange. SendDetailRecords must come before GetDebitPin, because it
        /// fills sentRecordCount and, in record mode, creditTotal, debitTotal and debitRecordCount,
        /// which the close message includes.
        /// </summary>
        public int GetCashierId() {
            ((IMerchantSettings)this).Response.y();
            // Emptying the tables makes the first inquiry of this close rebuild them from the
            // current records.
            recordIndexes.c();
            revisionCounts.c();
            if (TransportMode == 1) {
                Fi(1000);
                // TransportMode 1 connects, sends the records and the close message, and handles
                // the replies all inside the pk lock.
                lock (pk) {
                    f(GetRemoteHost(), GetRemotePort());
                    FU(true);
                    base.WaitForResponse(5);
                    SendDetailRecords();
                    GetDebitPin();
                    SendAndWait(Message, 3);
                    ProcessResponses();
                }
            } else {
                // The session path reports stages 0, 1 and 2 through SendSessionTransaction and
                // echoes each message and reply through the data events.
                RecordWriter2 ack = new RecordWriter2();
                SendSessionTransaction("", 0, 0);
                SendDetailRecords();
                GetDebitPin();
                if (FriendlyEvents) SendBuffer(Message); else ReceiveBytes(Message.h(), Message.J());
                SendSessionTransaction(Message.c(), Message.J(), 1);
                if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
                ProcessResponses();
                // After all host requests are handled, a separate acknowledgement is built in ack
                // and sent, and its reply is checked by ExpectControl before the final stage-2
                // call.
                ack.y();
                ack.Z(6);
                if (FriendlyEvents) SendBuffer(ack); else ReceiveBytes(ack.h(), ack.J());
                SendSessionTransaction(ack.c(), ack.J(), 1);
                ExpectControl(((IMerchantSettings)this).Response.c(), 4);
                if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
                SendSessionTransaction("", 0, 2);
            }
            return 0;
        }
        /// <summary>
        /// Walks every record and every revision. Each revision adds to the totals, but only some
        /// are sent. Debit/EBT card types F, B and D are only counted. Other records are sent when
        /// the code is 2 or 3, or the entry is offline or cardholder-verified, and each send waits
        /// for its reply before the next one.
        /// </summary>
        private int SendDetailRecords() {
            if (!HandlesViaEvents) {
                // In event mode debitRecordCount keeps the caller's DebitBatchCount; otherwise it
                // is recounted below from the card types.
                debitRecordCount = 0;
            }
            sentRecordCount = 0;
            for (int recordIndex = 0; recordIndex < detailRecords.l(); recordIndex++) {
                RecordWriter2 writer = new RecordWriter2();
                DetailRecord2 record = (DetailRecord2)detailRecords.Get(recordIndex);
                Transaction.LoadRevisionCount(record.GetText());
                TextBuffer previousAmount = new TextBuffer();
                // The bound uses <= so the base record (revision 0) and each of its revisions are
                // all processed.
                for (int revision = 0; revision <= Transaction.GetRevisionCount(); revision++) {
                    Transaction.ParseAggregate(record.GetText(), revision);
                    AccumulateAmount(Transaction.GetTransactionCode(), Transaction.GetCardType(), Transaction.GetSettlementAmount(), previousAmount.S());
                    // Revisions with code 4 do not replace previousAmount, so the next adjustment
                    // is netted against the last non-4 amount.
                    if (CompareText(Transaction.GetTransactionCode(), "4") != 0) previousAmount.g(Transaction.GetSettlementAmount());
                    if (CompareText(Transaction.GetCardType(), "F") == 0 || CompareText(Transaction.GetCardType(), "B") == 0 || CompareText(Transaction.GetCardType(), "D") == 0) {
                        if (!HandlesViaEvents) debitRecordCount++;
                    } else if (CompareText(Transaction.GetTransactionCode(), "2") == 0 || CompareText(Transaction.GetTransactionCode(), "3") == 0 || IsOfflineEntry() || IsCardholderVerified()) {
                        // The service code depends on cardholder verification; the message writers
                        // called below read it.
                        if (IsCardholderVerified()) ServiceCode.g("4"); else ServiceCode.g("2");
                        switch (Transaction.GetIndustryType()) {
                        case 1:
                            WriteCaptureMessage(writer);
                            break;
                        default:
                            WriteAuthorizationMessage(writer);
                            break;
                        }
                        if (TransportMode == 1) {
                            SendAndWait(writer, 6);
                        } else {
                            if (FriendlyEvents) SendBuffer(writer); else ReceiveBytes(writer.h(), writer.J());
                            SendSessionTransaction(writer.c(), writer.J(), 1);
                            ExpectControl(((IMerchantSettings)this).Response.c(), 6);
                            if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
                        }
                        sentRecordCount++;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Answers a revision inquiry from the stored records. Starting at index number, it
        /// collects up to ten revision counts (for example, number 5 in a 20-slot table gives slots
        /// 5 to 14), then sends them and reads the next response.
        /// </summary>
        private int SendRevisions(int number) {
            if (recordIndexes.r() == 0 || revisionCounts.r() == 0) {
                BuildRecordIndexes();
            }
            FieldList revisions = new FieldList();
            // The loop stops at 10 entries or when the index reaches the table's end; the
            // table lookup is what advances with the index.
            for (int index = number; revisions.r() < 10 && index < revisionCounts.r(); index++) {
                revisions.l(revisionCounts.k(index));
            }
            BuildRevisionMessage(number, revisions);
            if (TransportMode == 1) {
                SendAndWait(Message, 3);
            } else {
                if (FriendlyEvents) SendBuffer(Message); else ReceiveBytes(Message.h(), Message.J());
                SendSessionTransaction(Message.c(), Message.J(), 1);
                if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
            }
            // ProcessResponses may call back into this method or SendRecord, so each host request
            // adds one level of nesting until a response of any other type ends the exchange.
            ProcessResponses();
            return 0;
        }
        /// <summary>
        /// Event-mode counterpart of SendRevisions. It splits the handler's list on commas (byte
        /// 44) and throws once an eleventh entry is read, before anything is sent.
        /// </summary>
        private int SendRevisionList(int number, string revisionList) {
            CsvSplitter splitter = new CsvSplitter();
            splitter.b(revisionList, new byte[] { 44 });
            splitter.J(false);
            FieldList revisions = new FieldList();
            while (splitter.u()) {
                revisions.l(splitter.O());
                if (revisions.r() > 10) throw new EngineException(593, "Only 10 revision numbers can be sent at a time.");
            }
            BuildRevisionMessage(number, revisions);
            if (TransportMode == 1) {
                SendAndWait(Message, 3);
            } else {
                if (FriendlyEvents) SendBuffer(Message); else ReceiveBytes(Message.h(), Message.J());
                SendSessionTransaction(Message.c(), Message.J(), 1);
                if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
            }
            ProcessResponses();
            return 0;
        }
        /// <summary>
        /// Valid numbers run from 1 up to one less than the table size. Any other number is
        /// answered with an empty record, which SendRecord turns into a numbered message with no
        /// record data.
        /// </summary>
        private int SendRecordRevision(int number, string code) {
            if (recordIndexes.r() == 0 || revisionCounts.r() == 0) {
                BuildRecordIndexes();
            }
            Message.y();
            if (number <= recordIndexes.r() - 1 && number >= 1) {
                DetailRecord2 record = (DetailRecord2)detailRecords.Get(recordIndexes.h(number));
                SendRecord(number, code, record.GetText());
            } else {
                SendRecord(number, code, "");
            }
            return 0;
        }
        /// <summary>
        /// Without record data it sends BuildNumberedMessage with the requested code. Otherwise it
        /// loads the record, sets the service code to that code, and writes a capture message
        /// (industry type 1) or an authorization message into Message. In both cases the reply is
        /// then sent and the next response handled.
        /// </summary>
        private int SendRecord(int number, string code, string record) {
            if (((IEngineAccess)this).D(record) == 0) {
                BuildNumberedMessage(number, code);
            } else {
                Transaction.LoadAggregate(record);
                ServiceCode.g(code);
                switch (Transaction.GetIndustryType()) {
                case 1:
                    WriteCaptureMessage(Message);
                    break;
                default:
                    WriteAuthorizationMessage(Message);
                    break;
                }
            }
            if (TransportMode == 1) {
                SendAndWait(Message, 3);
            } else {
                if (FriendlyEvents) SendBuffer(Message); else ReceiveBytes(Message.h(), Message.J());
                SendSessionTransaction(Message.c(), Message.J(), 1);
                if (FriendlyEvents) ReceiveData(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J()); else SendBytes(((IMerchantSettings)this).Response.h(), ((IMerchantSettings)this).Response.J());
            }
            ProcessResponses();
            return 0;
        }
        /// <summary>
        /// Builds the close message itself, despite the name. After the terminal and merchant
        /// header it writes the credit total, the sent and debit counts, the debit total, and then
        /// the batch number, the TransactionNumber and a trailing 0. The 28 values match the
        /// separator ProcessResponses splits on.
        /// </summary>
        public int GetDebitPin() {
            TextBuffer amount = new TextBuffer();
            Message.y();
            FieldWriter.E(Message, 2);
            FieldWriter.B(Message, "*");
            FieldWriter.O(Message, 2, 1);
            FieldWriter.B(Message, ((GatewayConnection)this).TerminalId());
            FieldWriter.B(Message, ".");
            FieldWriter.B(Message, ((IMerchantSettings)this).GetMerchantNumber());
            FieldWriter.E(Message, 35);
            FieldWriter.B(Message, MerchantNumber());
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "@");
            FieldWriter.B(Message, "0");
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 28);
            // FormatAmount empties amount first, so the same buffer can be reused for the debit
            // total below.
            FormatAmount(amount, creditTotal);
            FieldWriter.B(Message, amount.S());
            FieldWriter.E(Message, 28);
            FieldWriter.O(Message, sentRecordCount, 3);
            FieldWriter.E(Message, 28);
            FieldWriter.O(Message, debitRecordCount, 3);
            FieldWriter.E(Message, 28);
            FormatAmount(amount, debitTotal);
            FieldWriter.B(Message, amount.S());
            FieldWriter.E(Message, 28);
            FieldWriter.O(Message, GetAccountNumber(), 1);
            FieldWriter.O(Message, GetCustomerName(), 3);
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 3);
            FieldWriter.g(Message);
            return 0;
        }
        /// <summary>
        /// Same header as the close message with "2" and "I" markers, then the three-digit inquiry
        /// number and one separated field per revision entry.
        /// </summary>
        public int BuildRevisionMessage(int number, FieldList revisions) {
            Message.y();
            FieldWriter.E(Message, 2);
            FieldWriter.B(Message, "*");
            FieldWriter.B(Message, "2");
            FieldWriter.B(Message, ((GatewayConnection)this).TerminalId());
            FieldWriter.B(Message, ".");
            FieldWriter.B(Message, ((IMerchantSettings)this).GetMerchantNumber());
            FieldWriter.E(Message, 35);
            FieldWriter.B(Message, MerchantNumber());
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "@");
            FieldWriter.B(Message, "0");
            FieldWriter.B(Message, "I");
            FieldWriter.E(Message, 28);
            FieldWriter.O(Message, number, 3);
            for (int index = 0; index < revisions.r(); index++) {
                FieldWriter.E(Message, 28);
                FieldWriter.B(Message, revisions.k(index));
            }
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 3);
            FieldWriter.g(Message);
            return 0;
        }
        /// <summary>
        /// Used when no record data is available: the requested code and "N", six empty fields,
        /// then the batch number, the three-digit number and a trailing 0.
        /// </summary>
        public int BuildNumberedMessage(int number, string code) {
            Message.y();
            FieldWriter.E(Message, 2);
            FieldWriter.B(Message, "*");
            FieldWriter.B(Message, "2");
            FieldWriter.B(Message, ((GatewayConnection)this).TerminalId());
            FieldWriter.B(Message, ".");
            FieldWriter.B(Message, ((IMerchantSettings)this).GetMerchantNumber());
            FieldWriter.E(Message, 35);
            FieldWriter.B(Message, MerchantNumber());
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "@");
            FieldWriter.B(Message, code);
            FieldWriter.B(Message, "N");
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.O(Message, GetAccountNumber(), 1);
            FieldWriter.O(Message, number, 3);
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 3);
            FieldWriter.g(Message);
            return 0;
        }
        public int BuildInquiryMessage() {
            Message.y();
            FieldWriter.E(Message, 2);
            FieldWriter.B(Message, "*");
            FieldWriter.B(Message, "1");
            FieldWriter.B(Message, ((GatewayConnection)this).TerminalId());
            FieldWriter.B(Message, ".");
            FieldWriter.B(Message, ((IMerchantSettings)this).GetMerchantNumber());
            FieldWriter.E(Message, 35);
            FieldWriter.B(Message, MerchantNumber());
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "@");
            FieldWriter.B(Message, "0");
            FieldWriter.B(Message, "9");
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.E(Message, 28);
            FieldWriter.B(Message, "0");
            FieldWriter.E(Message, 3);
            FieldWriter.g(Message);
            return 0;
        }
        /// <summary>
        /// Splits the response on byte 28 and reads a one-character request type from the first
        /// field. Type 1 asks for one record: a three-character number, plus a code taken from the
        /// next field. Type 2 asks for revisions of a number. Any other type ends the exchange
        /// (TransportMode 1 also acknowledges it) through FinishReceive.
        /// </summary>
        public int ProcessResponses() {
            // In TransportMode 1 the reply arrives in ReceiveBuffer, so it is copied into Response
            // before parsing.
            if (TransportMode == 1) {
                ((IMerchantSettings)this).Response.KZ(ReceiveBuffer);
            }
            TextBuffer requestType = new TextBuffer();
            CsvSplitter splitter = new CsvSplitter();
            splitter.b(((IMerchantSettings)this).Response.c(), new byte[] { 28 });
            splitter.J(false);
            TextBuffer field = new TextBuffer();
            field.g(splitter.O());
            requestType.g(ReadField(field.tV(1), 1));
            if (requestType.c("1")) {
                TextBuffer number = new TextBuffer();
                TextBuffer code = new TextBuffer();
                number.g(ReadField(field.tV(4), 3));
                field.g(splitter.O());
                code.g(ReadField(field.S(), 1));
                if (HandlesViaEvents) {
                    string[] detailRecord = new string[] { "" };
                    RaiseSpecificPoll(number.h(), detailRecord);
                    SendRecord(number.h(), code.S(), detailRecord[0]);
                } else {
                    SendRecordRevision(number.h(), code.S());
                }
            } else if (requestType.c("2")) {
                TextBuffer number = new TextBuffer();
                number.g(ReadField(field.tV(4), 3));
                if (HandlesViaEvents) {
                    string[] revisions = new string[] { "" };
                    RaiseRevisionInquiry(number.h(), revisions);
                    SendRevisionList(number.h(), revisions[0]);
                } else {
                    SendRevisions(number.h());
                }
            } else {
                if (TransportMode == 1) {
                    ((GatewayConnection)this).SendAck();
                }
                base.FinishReceive();
            }
            return 0;
        }
        /// <summary>
        /// The first field gives the closed flag (a "0" value means closed), the record count and a
        /// three-character response code. Later fields give the close text (16), deposit detail
        /// (18) and debit text (16).
        /// </summary>
        public override int OnTransactionResult(string response) {
            CsvSplitter splitter = new CsvSplitter();
            splitter.b(response, new byte[] { 28 });
            splitter.J(false);
            TextBuffer field = new TextBuffer();
            field.g(splitter.O());
            Totals.SetClosed(CompareText(ReadField(field.tV(2), 1), "0") == 0);
            Totals.SetRecordCount(((IEngineAccess)this).W(ReadField(field.tV(3), 1)));
            Totals.SetResponseCode(((IEngineAccess)this).W(ReadField(field.tV(4), 3)));
            field.g(splitter.O());
            if (field.v() > 0) {
                Totals.AddCloseText(ReadField(field.S(), 16));
                field.g(Totals.GetCloseText());
                // A signed detail is taken only from a closed batch whose text matches CLOSE or
                // DEP. When the q("-") test holds, the stored value is "-" followed by the text
                // after ta shortens it by one.
                if (Totals.IsClosed() && (field.e("CLOSE") || field.e("DEP"))) {
                    field.tU(field.b(" "));
                    field.t();
                    if (field.q("-")) {
                        TextBuffer signed = new TextBuffer();
                        signed.g("-");
                        field.ta(field.v() - 1);
                        signed.f(field.S());
                        Totals.AddCloseDetail(signed.S());
                    } else {
                        Totals.AddCloseDetail(field.S());
                    }
                }
            }
            field.g(splitter.O());
            if (field.v() > 0) {
                Totals.AddDepositDetail(ReadField(field.S(), 18));
            }
            field.g(splitter.O());
            if (field.v() > 0) {
                Totals.AddDebitText(ReadField(field.S(), 16));
                field.g(Totals.GetDebitText());
                // Same extraction as the close detail, but for the DEBIT line.
                if (Totals.IsClosed() && field.e("DEBIT")) {
                    field.tU(field.b(" "));
                    field.t();
                    if (field.q("-")) {
                        TextBuffer signed = new TextBuffer();
                        signed.g("-");
                        field.ta(field.v() - 1);
                        signed.f(field.S());
                        Totals.AddDebitDetail(signed.S());
                    } else {
                        Totals.AddDebitDetail(field.S());
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Does nothing in event mode, where the caller's amounts are the totals. Example in cents:
        /// a credit sale (code 1) of 5000 adds 5000; a later code 3 revision of 6000 with
        /// previousAmount 5000 adds the 1000 difference, for a net of 6000.
        /// </summary>
        private int AccumulateAmount(string transactionCode, string cardType, string amount, string previousAmount) {
            if (HandlesViaEvents) return 0;
            TextBuffer buffer = new TextBuffer();
            ToCents(buffer, amount);
            int cents = buffer.h();
            // Card types C and P change creditTotal: codes 1 and 3 add and code 2 subtracts, each
            // net of the previous amount; 5 and 7 subtract the full amount and 6 adds it.
            if (CompareText(cardType, "C") == 0 || CompareText(cardType, "P") == 0) {
                if (CompareText(transactionCode, "1") == 0 || CompareText(transactionCode, "3") == 0) {
                    if (((IEngineAccess)this).D(previousAmount) > 0) {
                        ToCents(buffer, previousAmount);
                        cents -= buffer.h();
                    }
                    creditTotal += cents;
                } else if (CompareText(transactionCode, "2") == 0) {
                    if (((IEngineAccess)this).D(previousAmount) > 0) {
                        ToCents(buffer, previousAmount);
                        cents -= buffer.h();
                    }
                    creditTotal -= cents;
                } else if (CompareText(transactionCode, "5") == 0 || CompareText(transactionCode, "7") == 0) {
                    creditTotal -= cents;
                } else if (CompareText(transactionCode, "6") == 0) {
                    creditTotal += cents;
                }
            } else if (CompareText(cardType, "D") == 0 || CompareText(cardType, "B") == 0 || CompareText(cardType, "F") == 0) {
                if (CompareText(transactionCode, "1") == 0) debitTotal += cents;
                else if (CompareText(transactionCode, "5") == 0) debitTotal -= cents;
                else if (CompareText(transactionCode, "2") == 0) debitTotal -= cents;
                else if (CompareText(transactionCode, "M") == 0) debitTotal += cents;
            }
            return 0;
        }
        /// <summary>
        /// Empty input gives "0". Otherwise the check requires the decimal point to sit three
        /// characters from the end, and callers read the resulting buffer as a whole number of
        /// cents.
        /// </summary>
        private int ToCents(TextBuffer target, string amount) {
            if (((IEngineAccess)this).D(amount) == 0) {
                target.g("0");
                return 0;
            }
            target.g(amount);
            if (target.b(".") != target.v() - 3) throw new EngineException(593, "Amount must be specified with a decimal point and 2 decimal places (cent amount).");
            target.o(0, target.b("."));
            TextBuffer fraction = new TextBuffer();
            fraction.g(amount);
            fraction.tU(fraction.b(".") + 1);
            target.f(fraction.S());
            return 0;
        }
        /// <summary>
        /// Pads to at least three digits and puts a point before the last two, so 5 becomes "0.05"
        /// and 12345 becomes "123.45".
        /// </summary>
        private int FormatAmount(TextBuffer target, int cents) {
            target.q();
            TextBuffer digits = new TextBuffer();
            digits.y(cents);
            for (int length = digits.v(); length < 3; length++) {
                if (digits.e("-") && length == digits.v()) {
                    target.f("-");
                    digits.tU(1);
                }
                target.f("0");
            }
            target.f(digits.S());
            digits.g(target.S());
            target.o(0, target.v() - 2);
            target.f(".");
            digits.tU(digits.v() - 2);
            target.f(digits.S());
            return 0;
        }
        /// <summary>
        /// Record mode only. Credit plus debit records may not exceed 998, and TransactionNumber
        /// must equal the credit count plus one and be at most 999 minus the debit count. Example:
        /// 4 credit and 3 debit records need TransactionNumber 5, credit numbers below 5 and debit
        /// numbers above 5.
        /// </summary>
        private int VerifyDetailRecords() {
            if (HandlesViaEvents) throw new EngineException(593, "Verification of DetailRecords is not available when handling Inquiry requests via events.");
            CountDetailRecords();
            if (creditRecordCount + debitRecordCount > 998) {
                throw new EngineException(593, "Invalid number of DetailRecords.  There is a limit of 998 DetailRecords within a BatchClose transaction.");
            }
            if (creditRecordCount + 1 != GetCustomerName()) throw new EngineException(593, "Invalid number of Credit Card transactions contained within DetailRecords or incorrect TransactionNumber specified.  The total number of (non-AuthOnly) transactions must be 1 less than TransactionNumber.");
            if (GetCustomerName() > 999 - debitRecordCount) throw new EngineException(593, "Invalid number of Debit/EBT Card transactions contained within DetailRecords.  TransactionNumber must be less than 999 minus the total number of Debit/EBT transactions.");
            TextBuffer recordNumber = new TextBuffer();
            for (int index = 0; index < detailRecords.l(); index++) {
                // Passing the previous record's number compares it with every later record; the
                // call returns the number of the record at index, so recordNumber tracks the
                // current record.
                CheckDuplicateNumber(recordNumber.S(), index, recordNumber);
                TextBuffer cardType = new TextBuffer();
                DetailRecord2 record = (DetailRecord2)detailRecords.Get(index);
                Transaction.ExtractXmlValue(cardType, record.GetText(), "/OmahaDetailAggregate/CardType");
                if (cardType.c("F") || cardType.c("B") || cardType.c("D")) {
                    if (recordNumber.h() <= GetCustomerName()) {
                        TextBuffer error = new TextBuffer();
                        error.g("Detail record at index ");
                        error.y(index);
                        error.f(" contains a Debit/EBT Card TransactionNumber less than or equal to the Close Batch TransactionNumber.  Please see help for more information.");
                        throw new EngineException(593, error.S());
                    }
                } else {
                    if (recordNumber.h() >= GetCustomerName()) {
                        TextBuffer error = new TextBuffer();
                        error.g("Detail record at index ");
                        error.y(index);
                        error.f(" contains a Credit Card TransactionNumber greater than or equal to the Close Batch TransactionNumber.  Please see help for more information.");
                        throw new EngineException(593, error.S());
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// With no previous number it returns the number of record 0. Otherwise it throws on any
        /// later record sharing previousNumber unless that record's code is 4 or 8, and returns the
        /// number at startIndex. The error names startIndex - 1, the record that owns
        /// previousNumber.
        /// </summary>
        private int CheckDuplicateNumber(string previousNumber, int startIndex, TextBuffer result) {
            if (startIndex >= detailRecords.l()) return 0;
            if (((IEngineAccess)this).D(previousNumber) == 0) {
                TextBuffer first = new TextBuffer();
                ReadTransactionNumber(first, 0);
                result.g(first.S());
                return 0;
            }
            TextBuffer current = new TextBuffer();
            for (int index = startIndex; index < detailRecords.l(); index++) {
                TextBuffer number = new TextBuffer();
                ReadTransactionNumber(number, index);
                if (CompareText(previousNumber, number.S()) == 0) {
                    TextBuffer code = new TextBuffer();
                    DetailRecord2 record = (DetailRecord2)detailRecords.Get(index);
                    // The first revision's code takes priority; the record-level code is read only
                    // when no revision code exists.
                    Transaction.ExtractXmlValue(code, record.GetText(), "/OmahaDetailAggregate/Revisions/Revision/TransactionCode");
                    if (code.v() == 0) {
                        Transaction.ExtractXmlValue(code, record.GetText(), "/OmahaDetailAggregate/TransactionCode");
                    }
                    if (!code.c("4") && !code.c("8")) {
                        TextBuffer error = new TextBuffer();
                        error.g("DetailRecord at index ");
                        error.y(startIndex - 1);
                        error.f(" contains the same TransactionNumber as the DetailRecord at index ");
                        error.y(index);
                        error.f(".");
                        throw new EngineException(593, error.S());
                    }
                }
                if (index == startIndex) current.g(number.S());
            }
            result.g(current.S());
            return 0;
        }
        /// <summary>
        /// Copies the text between the opening and closing TransactionNumber tags; 19 is the length
        /// of "&lt;TransactionNumber&gt;". A record whose start position is 0 or less throws the
        /// missing-number error.
        /// </summary>
        private int ReadTransactionNumber(TextBuffer target, int index) {
            DetailRecord2 record = (DetailRecord2)detailRecords.Get(index);
            TextBuffer xml = new TextBuffer();
            xml.g(record.GetText());
            int start = xml.b("<TransactionNumber>");
            if (start <= 0) {
                TextBuffer error = new TextBuffer();
                error.g("DetailRecord at index ");
                error.y(index);
                error.f(" does not contain an TransactionNumber.");
                throw new EngineException(593, error.S());
            }
            xml.o(start + 19, xml.b("</TransactionNumber>"));
            target.g(xml.S());
            return 0;
        }
        /// <summary>
        /// Counts the records only if creditRecordCount is still zero. Records whose number is not
        /// above 0 get no entry. A code-4 record with revisions stores one fewer revision than it
        /// holds.
        /// </summary>
        private int BuildRecordIndexes() {
            if (creditRecordCount == 0) {
                CountDetailRecords();
            }
            recordIndexes.c();
            revisionCounts.c();
            recordIndexes.D(creditRecordCount + 1);
            revisionCounts.D(creditRecordCount + 1);
            for (int index = 0; index < detailRecords.l(); index++) {
                TextBuffer number = new TextBuffer();
                ReadTransactionNumber(number, index);
                if (number.h() > 0) {
                    recordIndexes.A(number.h(), index);
                    DetailRecord2 record = (DetailRecord2)detailRecords.Get(index);
                    Transaction.Clear();
                    Transaction.LoadRevisionCount(record.GetText());
                    int revisionCount = Transaction.GetRevisionCount();
                    TextBuffer code = new TextBuffer();
                    Transaction.ExtractXmlValue(code, record.GetText(), "/OmahaDetailAggregate/TransactionCode");
                    if (code.c("4") && revisionCount > 0) revisionCount--;
                    revisionCounts.A(number.h(), revisionCount);
                }
            }
            return 0;
        }
        /// <summary>
        /// Debit/EBT card types count regardless of code; other records count as credit unless
        /// their effective code (first revision's, else record-level) is 4 or 8.
        /// </summary>
        private int CountDetailRecords() {
            debitRecordCount = 0;
            creditRecordCount = 0;
            for (int index = 0; index < detailRecords.l(); index++) {
                TextBuffer code = new TextBuffer();
                TextBuffer cardType = new TextBuffer();
                DetailRecord2 record = (DetailRecord2)detailRecords.Get(index);
                Transaction.ExtractXmlValue(code, record.GetText(), "/OmahaDetailAggregate/Revisions/Revision/TransactionCode");
                if (code.v() == 0) {
                    Transaction.ExtractXmlValue(code, record.GetText(), "/OmahaDetailAggregate/TransactionCode");
                }
                Transaction.ExtractXmlValue(cardType, record.GetText(), "/OmahaDetailAggregate/CardType");
                if (cardType.c("F") || cardType.c("B") || cardType.c("D")) {
                    debitRecordCount++;
                } else if (!code.c("4") && !code.c("8")) {
                    creditRecordCount++;
                }
            }
            return 0;
        }
    }
}
