/*
 * Builds and runs transaction-report queries against GlobalPay reporting endpoints and turns the
 * XML replies into row lists. Settings arrive through ReadSetting or the accessors and are kept in
 * the private buffers and in a NativeTransSearchCriteria. RunTransactionQuery and RunSummaryQuery
 * copy those values into request fields and pick an endpoint by payment type. Both then go through
 * ExecuteQuery, which clears earlier results before posting, and then a parser that fills
 * detailRows or summaryRows. Errors and status go to a StatusListener only when the parent is one.
 */
using System;

namespace PaymentGateway {
  internal sealed class ReportRequest: GlobalPaymentsBase {

    /* private fields */
    private bool cardBreakdown;
    /// <summary>
    /// Sent only by RunTransactionQuery.
    /// </summary>
    private bool includeCustomFields;

    /* constructors */
    public ReportRequest(object parent, object controller): base(parent, controller) {
      // Any other parent leaves Listener null, and OnError and RaiseStatus then drop their
      // messages silently.
      if (parent is StatusListener)
        this.Listener = (StatusListener)parent;
      Reset();
    }

    /* Internal variables */
    internal StatusListener Listener = null;

    #region Event methods
    public override void OnError(int errCode, string errMsg) {
      if (this.Listener != null)
        this.Listener.FireError(errCode, errMsg);
    }
    public void RaiseStatus(string message) {
      if (this.Listener != null)
        this.Listener.FireStatus(message);
    }
    #endregion

    #region Accessors
    public NativeTransSearchCriteria GetCriteria() {
      return criteria;
    }

    public ObjectList GetDetailRows() {
      return detailRows;
    }

    public ObjectList GetSummaryRows() {
      return summaryRows;
    }

    /// <summary>
    /// A null value is replaced by a fresh criteria object, so the query builders can call criteria
    /// getters without a null check.
    /// </summary>
    public void SetCriteria(NativeTransSearchCriteria Value) {
      criteria = Value;

      if (criteria == null)
        criteria = new NativeTransSearchCriteria();
    }

    public string GetReferenceText() {
      return reference.S();
    }

    public string GetBatchNumber() {
      return this.batchNumber.S();
    }

    public bool IsCardBreakdown() {
      return cardBreakdown;
    }

    public string GetCustomerId() {
      return this.customerId.S();
    }

    public bool IsIncludeCustomFields() {
      return includeCustomFields;
    }

    public string GetPoNumber() {
      return this.poNumber.S();
    }

    public int SetReference(string Value) {
      return reference.g(Value);
    }

    public int SetBatchNumber(string Value) {
      return this.batchNumber.g(Value);
    }

    /// <summary>
    /// Always reports 0, unlike the string setters, which pass back the buffer call's result.
    /// </summary>
    public int SetCardBreakdown(bool Value) {
      cardBreakdown = Value;
      return 0;
    }

    public int SetCustomerId(string Value) {
      return this.customerId.g(Value);
    }

    public int SetIncludeCustomFields(bool Value) {
      includeCustomFields = Value;
      return 0;
    }

    public int SetPoNumber(string Value) {
      return this.poNumber.g(Value);
    }
    #endregion

    /// <summary>
    /// Restores every search setting to its initial state and empties both result lists and the XML
    /// reader before the base class resets its own state.
    /// </summary>
    public override void Reset() {
      criteria = new NativeTransSearchCriteria();
      criteria.Reset();
      summaryRows.Clear();
      detailRows.Clear();
      XmlReader.g();
      reference.q();
      this.batchNumber.q();
      cardBreakdown = false;
      this.customerId.q();
      includeCustomFields = false;
      this.poNumber.q();
      base.Reset();
    }

    /// <summary>
    /// Each block handles one setting name. When y() is true the current value is returned as text,
    /// with booleans as "True" or "False". Otherwise the value from c(), or I() for flags, is
    /// stored and an empty string is returned. Names not matched here fall through to the base
    /// class.
    /// </summary>
    protected internal override string ReadSetting(FieldReader property) {

      if (property.c("SearchCriteriaBatchNumber")) {
        if (property.y())
          return GetBatchNumber();
        this.SetBatchNumber(property.c());
        return "";
      }

      if (property.c("SearchCriteriaCardBreakdown")) {
        if (property.y())
          return this.IsCardBreakdown() ? "True" : "False";
        this.SetCardBreakdown(property.I());
        return "";
      }

      if (property.c("SearchCriteriaCustomerId")) {
        if (property.y())
          return this.GetCustomerId();
        this.SetCustomerId(property.c());
        return "";
      }

      if (property.c("SearchCriteriaIncludeCustomFields")) {
        if (property.y())
          return this.IsIncludeCustomFields() ? "True" : "False";
        this.SetIncludeCustomFields(property.I());
        return "";
      }

      if (property.c("SearchCriteriaPONumber")) {
        if (property.y())
          return this.GetPoNumber();
        this.SetPoNumber(property.c());
        return "";
      }

      return base.ReadSetting(property);
    }

    /// <summary>
    /// Sends the search criteria to a detail endpoint and fills detailRows with one
    /// NativeSearchResult per returned record.
    /// </summary>
    public int RunTransactionQuery() {
      int result = 0;
      this.c(0);
      SetField("GlobalUserName", base.GetResultBuffer());
      SetField("GlobalPassword", this.GetMessageText());
      SetField("IncludeCustomFields", this.IsIncludeCustomFields() ? "TRUE" : "FALSE");
      // The flags are inverted because the service asks what to include. ExcludeVoid true sends
      // "FALSE", and SettleFlag true sends "FALSE" for non-settled transactions.
      SetField("IncludeVoidedTransactions", this.criteria.GetExcludeVoid() ? "FALSE" : "TRUE");
      SetField("IncludeNonSettledTransactions", this.criteria.GetSettleFlag() ? "FALSE" : "TRUE");
      SetField("TransformType", "1");
      SetField("PNRef", this.criteria.GetPNRef());
      SetField("BeginDt", this.criteria.GetBeginDate());
      SetField("EndDt", this.criteria.GetEndDate());
      // TransactionType, and CardType for Credit only, are sent as quoted lists built by
      // AddQueryParam rather than as raw text.
      AddQueryParam("TransactionType", this.criteria.GetTransactionType());
      SetField("ApprovalCode", this.criteria.GetApprovalCode());
      SetField("ResultCode", this.criteria.GetResponseCode());
      SetField("Name", this.criteria.GetNameOnCard());
      SetField("CardNum", this.criteria.GetCardNumber());
      if (CompareText(this.criteria.GetPaymentType(), "Credit") == 0)
        AddQueryParam("CardType", this.criteria.GetCardType());
      SetField("InvoiceNumber", this.criteria.GetInvoiceNumber());
      if (CompareText(this.criteria.GetPaymentType(), "Credit") == 0)
        SetField("PONumber", this.GetPoNumber());
      // EBT queries never send CustomerID. For the other types, this request's customer id is used
      // when D on it returns a positive value; otherwise the criteria's customer id is sent.
      if (CompareText(this.criteria.GetPaymentType(), "EBT") != 0)
        SetField("CustomerID", (((IEngineAccess)this).D(this.GetCustomerId()) > 0) ? this.GetCustomerId() : this.criteria.GetCustomerId());
      SetField("BatchNumber", this.GetBatchNumber());
      SetField("User", this.criteria.GetUserId());
      // These formatting fields are sent as empty strings so that every request carries them.
      SetField("Xsl", "");
      SetField("ColDelim", "");
      SetField("RowDelim", "");
      SetField("IncludeHeader", "");
      SetField("ExtData", "");

      // Any payment type other than Debit or EBT, including an empty one, falls to the Credit
      // endpoint.
      if (CompareText(this.criteria.GetPaymentType(), "Debit") == 0) {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionDebit");
      }
      else if (CompareText(this.criteria.GetPaymentType(), "EBT") == 0) {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionEBT");
      }
      else {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionCredit");
      }
      // Parsing runs after ExecuteQuery has refreshed the reply, so the rows come only from this
      // request.
      this.ParseDetailResponse();
      return result;
    }

    /// <summary>
    /// Sends date, user, batch and register filters to a summary endpoint and fills summaryRows. It
    /// is separate from RunTransactionQuery because the two endpoints take different field names,
    /// such as Username and Batch instead of User and BatchNumber.
    /// </summary>
    public int RunSummaryQuery() {
      int result = 0;
      this.c(0);

      SetField("GlobalUserName", base.GetResultBuffer());
      SetField("GlobalPassword", this.GetMessageText());
      SetField("TransformType", "1");
      SetField("CardBreakdown", IsCardBreakdown() ? "TRUE" : "FALSE");
      SetField("BeginDt", this.criteria.GetBeginDate());
      SetField("EndDt", this.criteria.GetEndDate());
      SetField("Username", this.criteria.GetUserId());
      SetField("Batch", this.GetBatchNumber());
      SetField("Register", this.criteria.GetRegisterNumber());
      SetField("ColDelim", "");
      SetField("RowDelim", "");
      SetField("IncludeHeader", "");
      SetField("Xsl", "");
      SetField("ExtData", "");

      if (CompareText(this.criteria.GetPaymentType(), "Debit") == 0) {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionDebitSummary");
      }
      else if (CompareText(this.criteria.GetPaymentType(), "EBT") == 0) {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionEBTSummary");
      }
      else {
        this.ExecuteQuery("GlobalPay/reporting.asmx/GetTransactionCreditSummary");
      }
      this.ParseSummaryResponse();
      return result;
    }

    /// <summary>
    /// The result lists and the XML reader are cleared before posting, so a failed or empty reply
    /// cannot leave rows from an earlier query behind. The reply is then handed to the base class's
    /// string response parsing, which the row parsers read from.
    /// </summary>
    private int ExecuteQuery(string path) {
      int result = 0;
      summaryRows.Clear();
      detailRows.Clear();
      XmlReader.g();
      result = this.PostRequest(path);
      base.ParseStringResponse();
      return result;
    }

    /// <summary>
    /// Turns a comma-separated list into a quoted list and stores it in the named field.
    /// </summary>
    protected internal int AddQueryParam(string fieldName, string list) {
      int result = 0;
      TextBuffer Value = new TextBuffer();

      this.AppendQuotedList(Value, list);
      SetField(fieldName, Value.S());
      return result;
    }

    /// <summary>
    /// The list is split on comma, single quote, double quote and space, so stray quotes and spaces
    /// in the input are treated as separators. Each piece is written wrapped in single quotes, and
    /// the second u() call decides whether a comma separator follows it.
    /// </summary>
    private int AppendQuotedList(TextBuffer ws, string list) {
      CsvSplitter acType = new CsvSplitter();
      TextBuffer Put = new TextBuffer();

      acType.D(list, ",'\" ");
      acType.J(true);
      while (acType.u()) {
        Put.g(acType.O());

        ws.f("'");
        ws.f(Put.S());
        ws.f("'");

        if (acType.u())
          ws.D(',');
      }
      return 0;
    }

    /// <summary>
    /// The reply is positioned at /Reporting, and kk() gives the bound for the loop. Each pass
    /// reads the i-th record through the [%i] paths.
    /// </summary>
    private int ParseSummaryResponse() {
      int result = 0;

      this.XmlReader.bN("/Reporting");
      int Index = this.XmlReader.kk();
      int i = 0;
      while (i < Index) {

        SummaryRow row = new SummaryRow();
        TextBuffer Card = new TextBuffer();

        // With card breakdown on, the label is card type, " - ", then transaction type, for
        // example "Visa - Sale". Without it, the label is the transaction type alone.
        if (this.IsCardBreakdown()) {
          Card.g(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CardType", i));
          Card.f(" - ");
        }
        Card.f(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/TransactionType", i));

        row.J(Card.S());
        row.X(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/AuthAmount", i));
        // Both count fields pass through W before they are stored. The amount fields are stored as
        // the text that was read.
        row.S(W(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/TransactionCount", i)));
        row.O(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/SettleAmount", i));
        row.y(W(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/SettleCount", i)));
        this.summaryRows.Add(row);
        i++;
      }
      return result;
    }

    /// <summary>
    /// Builds one NativeSearchResult per /Reporting record and maps each XML element to a setter by
    /// name.
    /// </summary>
    private int ParseDetailResponse() {
      int result = 0;
      
      this.XmlReader.bN("/Reporting");
      int Index = this.XmlReader.kk();
      int i = 0;
      while (i < Index) {

        NativeSearchResult acTran = new NativeSearchResult();

        acTran.c(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/ApprovalCode", i));
        acTran.M(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/AuthAmount", i));
        acTran.S(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/AVSResponse", i));
        acTran.k(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/BatchNumber", i));
        acTran.u(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/ExpDate", i));
        acTran.W(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CardNumber", i));
        acTran.X(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CardType", i));
        acTran.Q(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CashBackAmount", i));
        // CardPresent, Settled and Voided are turned into booleans with IsTrueValue, and every
        // other field is kept as text.
        acTran.TY(GlobalPaymentsBase.IsTrueValue(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CardPresent", i)));
        acTran.h(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CustomerID", i));
        acTran.g(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CVResponse", i));
        acTran.TF(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/EntryMode", i));
        acTran.TT(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/HostRefNum", i));
        acTran.Tc(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Invoice", i));
        acTran.Tj(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/LastModifiedDate", i));
        acTran.TM(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Name", i));
        acTran.TS(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/OriginalPNRef", i));
        acTran.TL(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/PNRef", i));
        acTran.D(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/PostalCode", i));
        acTran.TA(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Register", i));
        acTran.Tk(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/ResultCode", i));
        acTran.Tb(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Result", i));
        acTran.TQ(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/RPNum", i));
        acTran.Tu(GlobalPaymentsBase.IsTrueValue(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Settled", i)));
        acTran.r(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Street", i));
        acTran.Ti(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/TipAmount", i));
        // For Credit the stored amount is read from SettleAmount. For Debit, EBT and other types
        // it is read from Amount.
        if (CompareText(this.criteria.GetPaymentType(), "Credit") == 0)
          acTran.TW(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/SettleAmount", i));
        else
          acTran.TW(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Amount", i));
        acTran.Th(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/TranID", i));
        acTran.Tn(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/CreateDate", i));
        acTran.TV(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/TransactionType", i));
        acTran.TX(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Username", i));
        acTran.TP(GlobalPaymentsBase.IsTrueValue(base.FieldExtractor.v(XmlReader, "/Reporting/[%i]/Voided", i)));

        this.detailRows.Add(acTran);
        i++;
      }
      return result;
    }

    /* Private variables */
    private ObjectList summaryRows = new ObjectList();
    /// <summary>
    /// Holds NativeSearchResult objects from the last transaction query.
    /// </summary>
    private ObjectList detailRows = new ObjectList();
    private TextBuffer reference = new TextBuffer();
    private TextBuffer batchNumber = new TextBuffer();
    private TextBuffer customerId = new TextBuffer();
    private TextBuffer poNumber = new TextBuffer();
    /// <summary>
    /// Replaced by SetCriteria and by Reset, and never left null.
    /// </summary>
    private NativeTransSearchCriteria criteria = new NativeTransSearchCriteria();
  }
}
