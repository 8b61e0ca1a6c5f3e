/*
 * Builds three batch-report requests, sends them to the gateway and unpacks the reply into a
 * summary object and two lists. Each Send method throws when D of the merchant id is 0, writes
 * tagged fields into a new TextBuffer with the A10 code 201, 202 or 203, and hands that buffer to
 * SendRequest. PrepareRequest then reads the reply: single values go to the AccountSummary,
 * numbered A325 and A330 groups become list items, and A326 sets the page count. Reset clears this
 * state before the base Reset, and ReadSetting exposes the trailer buffer as a named setting.
 */
namespace PaymentGateway
{
    internal sealed class BatchReportRequest : GatewayClient2
    {
        /// <summary>
        /// Errors are reported to the owner only when it is an ErrorNotifier2; an EngineException
        /// thrown by Reset during construction is swallowed, so the object is still created.
        /// </summary>
        public BatchReportRequest(object owner, object context) : base(owner, context)
        {
            if (owner is ErrorNotifier2)
            {
                this.errorNotifier = (ErrorNotifier2)owner;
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
        /// When the owner was not an ErrorNotifier2 the field stays null and errors are dropped
        /// here.
        /// </summary>
        public override void OnError(int code, string message)
        {
            if (this.errorNotifier != null)
            {
                this.errorNotifier.FireError(code, message);
            }
        }

        public int RequestedCount()
        {
            return this.requestedCount;
        }

        public int TotalPages()
        {
            return this.totalPages;
        }

        public string HeaderData()
        {
            return this.header.S();
        }

        public string TrailerData()
        {
            return this.trailer.S();
        }

        public AccountSummary Summary()
        {
            return this.summary;
        }

        /// <summary>
        /// Returns the summaries field, which ParseSummaries fills with one BatchSummaryData per
        /// A325 group.
        /// </summary>
        public ObjectList EncodeTimestamp()
        {
            return this.summaries;
        }

        public ObjectList Entries()
        {
            return this.entries;
        }

        /// <summary>
        /// Stored as given with no range check; the query and commit requests send it as A80 only
        /// when it is above 0, while the open request always sends it.
        /// </summary>
        public int SetRequestedCount(int value)
        {
            this.requestedCount = value;
            return 0;
        }

        /// <summary>
        /// Sets the header buffer, which SendReportCommit sends as A86 only when D of it is above
        /// 0.
        /// </summary>
        public int SetRawResponse(string value)
        {
            return this.header.g(value);
        }

        /// <summary>
        /// Sets the trailer buffer, which SendReportCommit sends as A307 and ReadSetting reads and
        /// writes under the name RequestedTransactionCount.
        /// </summary>
        public int SetTrailerValue(string value)
        {
            return this.trailer.g(value);
        }

        /// <summary>
        /// Counts, buffers, the summary and both lists are cleared first; the caller gets the
        /// result of base.Reset.
        /// </summary>
        public override int Reset()
        {
            this.requestedCount = 0;
            this.totalPages = 0;
            this.header.q();
            this.trailer.q();
            this.summary.Reset();
            this.summaries.Clear();
            this.entries.Clear();
            int result = base.Reset();
            return result;
        }

        /// <summary>
        /// Only the setting named RequestedTransactionCount is handled here, and it maps to the
        /// trailer buffer; every other name goes to the base class. When fieldReader.y() is false
        /// the reader's value is stored and an empty string returned, otherwise the current trailer
        /// text is returned.
        /// </summary>
        protected internal override string ReadSetting(FieldReader fieldReader)
        {
            bool flag = !fieldReader.c("RequestedTransactionCount");
            string result;
            if (flag)
            {
                result = base.ReadSetting(fieldReader);
            }
            else
            {
                flag = !fieldReader.y();
                if (flag)
                {
                    this.SetTrailerValue(fieldReader.c());
                    result = "";
                }
                else
                {
                    result = this.TrailerData();
                }
            }
            return result;
        }

        /// <summary>
        /// Sends code 202 with user name, merchant id and language, and throws EngineException 593
        /// before building anything when D of the merchant id is 0. The return value is always 0,
        /// so failures show only as exceptions.
        /// </summary>
        public int SendReportQuery()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.D(this.GetMerchantId()) == 0;
            if (flag)
            {
                throw new EngineException(593, "A GenKey value must be specified.");
            }
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "202");
            FieldWriter2.f(request, "A19", this.GetLanguage());
            flag = this.RequestedCount() > 0;
            if (flag)
            {
                FieldWriter2.u(request, "A80", this.RequestedCount());
            }
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Same as SendReportQuery but with code 203, the header as A86 when present, and A307
        /// written every time, even when the trailer is empty.
        /// </summary>
        public int SendReportCommit()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.D(this.GetMerchantId()) == 0;
            if (flag)
            {
                throw new EngineException(593, "A GenKey value must be specified.");
            }
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "203");
            FieldWriter2.f(request, "A19", this.GetLanguage());
            flag = this.RequestedCount() > 0;
            if (flag)
            {
                FieldWriter2.u(request, "A80", this.RequestedCount());
            }
            flag = this.D(this.HeaderData()) > 0;
            if (flag)
            {
                FieldWriter2.f(request, "A86", this.HeaderData());
            }
            FieldWriter2.f(request, "A307", this.TrailerData());
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// Code 201 has no A19 language field, and A80 is written here even when RequestedCount is
        /// 0.
        /// </summary>
        public int SendReportOpen()
        {
            int result = 0;
            TextBuffer request = new TextBuffer();
            bool flag = this.D(this.GetMerchantId()) == 0;
            if (flag)
            {
                throw new EngineException(593, "A GenKey value must be specified.");
            }
            FieldWriter2.f(request, "A1", this.GetUserName());
            FieldWriter2.f(request, "A3", this.GetMerchantId());
            FieldWriter2.f(request, "A10", "201");
            FieldWriter2.u(request, "A80", this.RequestedCount());
            this.SendRequest(request);
            return result;
        }

        /// <summary>
        /// A80 and A326 go through W to become integers, A301 to A305 fill the summary, then both
        /// groups are parsed. The lists are appended to and not cleared here, so items from an
        /// earlier reply stay unless Reset ran in between.
        /// </summary>
        protected internal override int PrepareRequest()
        {
            int result = 0;
            this.summary.SetBatchNumber(this.W(this.GetResponseValue("A80")));
            this.summary.SetTotalField(this.GetResponseValue("A301"));
            this.summary.SetCode(this.GetResponseValue("A302"));
            this.summary.SetText(this.GetResponseValue("A303"));
            this.summary.SetReferenceField(this.GetResponseValue("A304"));
            this.summary.SetSecondaryField(this.GetResponseValue("A305"));
            this.ParseSummaries();
            this.ParseEntries();
            this.totalPages = this.W(this.GetResponseValue("A326"));
            return result;
        }

        /// <summary>
        /// Reads A330[1], A330[2] and so on until HasResponseValue reports a key missing, so the
        /// first gap ends the list even if later indexes exist. For index 2 the settlement amount
        /// comes from the path A330[2]/B3. B5 passes through GetCardTypeCode before it is stored as
        /// the transaction type.
        /// </summary>
        private int ParseEntries()
        {
            int result = 0;
            int index = 1;
            TextBuffer group = new TextBuffer();
            group.g("A330");
            group.f("[");
            group.y(index);
            group.f("]");
            while (this.HasResponseValue(group.S()))
            {
                BatchDetailResultCore entry = new BatchDetailResultCore();
                TextBuffer path = new TextBuffer();
                path.g(group.S());
                path.f("/");
                path.f("B1");
                entry.SetTransactionNumber(this.W(this.GetResponseValue(path.S())));
                path.g(group.S());
                path.f("/");
                path.f("B2");
                entry.SetCardLast4(this.GetResponseValue(path.S()));
                path.g(group.S());
                path.f("/");
                path.f("B3");
                entry.SetSettlementAmount(this.GetResponseValue(path.S()));
                path.g(group.S());
                path.f("/");
                path.f("B4");
                entry.SetTransactionAmount(this.GetResponseValue(path.S()));
                path.g(group.S());
                path.f("/");
                path.f("B5");
                entry.SetTransactionType(this.GetCardTypeCode(this.GetResponseValue(path.S())));
                path.g(group.S());
                path.f("/");
                path.f("B6");
                entry.SetCardType(this.GetResponseValue(path.S()));
                path.g(group.S());
                path.f("/");
                path.f("B7");
                entry.SetRetrievalNumber(this.GetResponseValue(path.S()));
                this.entries.Add(entry);
                // The increment is checked, so an index past int.MaxValue throws OverflowException
                // instead of wrapping.
                checked
                {
                    index++;
                    group.g("A330");
                    group.f("[");
                    group.y(index);
                    group.f("]");
                }
            }
            return result;
        }

        /// <summary>
        /// Walks A325[n] groups the same way ParseEntries walks A330; B2 and B3 go through W to
        /// become the purchase and refund counts, while B1 and B4 stay as text.
        /// </summary>
        private int ParseSummaries()
        {
            int result = 0;
            int index = 1;
            TextBuffer group = new TextBuffer();
            group.g("A325");
            group.f("[");
            group.y(index);
            group.f("]");
            while (this.HasResponseValue(group.S()))
            {
                BatchSummaryData summaryData = new BatchSummaryData();
                TextBuffer path = new TextBuffer();
                path.g(group.S());
                path.f("/");
                path.f("B1");
                summaryData.SetSummaryType(this.GetResponseValue(path.S()));
                path.g(group.S());
                path.f("/");
                path.f("B2");
                summaryData.SetPurchaseCount(this.W(this.GetResponseValue(path.S())));
                path.g(group.S());
                path.f("/");
                path.f("B3");
                summaryData.SetRefundCount(this.W(this.GetResponseValue(path.S())));
                path.g(group.S());
                path.f("/");
                path.f("B4");
                summaryData.SetNetAmount(this.GetResponseValue(path.S()));
                this.summaries.Add(summaryData);
                checked
                {
                    index++;
                    group.g("A325");
                    group.f("[");
                    group.y(index);
                    group.f("]");
                }
            }
            return result;
        }

        /// <summary>
        /// Null when the owner passed to the constructor is not an ErrorNotifier2.
        /// </summary>
        private ErrorNotifier2 errorNotifier;

        private int requestedCount;

        private int totalPages;

        private TextBuffer header = new TextBuffer();

        private TextBuffer trailer = new TextBuffer();

        private AccountSummary summary = new AccountSummary();

        private ObjectList summaries = new ObjectList();

        private ObjectList entries = new ObjectList();
    }
}
