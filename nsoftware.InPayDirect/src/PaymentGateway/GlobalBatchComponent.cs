/*
 * Runs batch operations against a Global Payments transaction server: batch inquiry, setup, status
 * check, initialization and capture-all. Each operation fills the credential and TransType fields,
 * then posts through ResetAndPost, which empties the totals, messages, setup values and summary
 * first. The XML reply then goes through ParseCommonResponse into batchResponse. CheckResult
 * throws for any result code other than "0". Totals arrive as name/value text in ExtData and are
 * split across credit, debit, EBT and check totals; setup data lands in setupValues. StartBatch
 * picks InitializeBatch or SetupBatch according to the SetupResultMode setting.
 */
namespace PaymentGateway {
internal sealed class GlobalBatchComponent : GlobalPaymentsBase
{
  /// <summary>
  /// Only 0 or 1 is accepted. InquireBatch sends it as BatchSequenceNumber.
  /// </summary>
  private int inquiryType;
  private bool forceCapture;
  /// <summary>
  /// True selects InitializeBatch in StartBatch and false selects SetupBatch. Reset sets it to
  /// true, and the SetupResultMode setting can change it.
  /// </summary>
  private bool advancedSetup;
  internal IBatchComponent EventSink = null;
  private TextBuffer batchNumber =new TextBuffer();
  private BatchTotalsCore creditTotals = new BatchTotalsCore();
  private BatchTotalsCore debitTotals = new BatchTotalsCore();
  private BatchTotalsCore ebtTotals = new BatchTotalsCore();
  private BatchTotalsCore checkTotals = new BatchTotalsCore();
  private ObjectList messageList = new ObjectList();
  /// <summary>
  /// Filled by ParseSetupResponse or ParseInitializeResponse and emptied before every post.
  /// </summary>
  private NameValueList setupValues = new NameValueList();
  private BatchResponseCore batchResponse = new BatchResponseCore();
  private TextBuffer extDataText = new TextBuffer();
  private TextBuffer summaryText = new TextBuffer();
  public GlobalBatchComponent(object ae,object ag) : base(ae,ag) {
    if (ae is IBatchComponent) EventSink = (IBatchComponent)ae;
    Reset();
  }

  // Event Firing Methods
  public override void OnError(int ae,
      string ag) {
    if (EventSink!=null) EventSink.FireError(ae,ag);
  }
  public void ReportStatus(string ae) {if (EventSink!=null) EventSink.FireStatus(ae);
  }
  // Properties
  public BatchTotalsCore GetCreditTotals() {return creditTotals;}
  public BatchTotalsCore GetDebitTotals() {return debitTotals;}
  public BatchTotalsCore GetEbtTotals() {return ebtTotals;}
  public BatchTotalsCore GetCheckTotals() {return checkTotals;}
  public ObjectList GetMessageText() {return messageList;}
  public ObjectList GetTermType() {return setupValues.GetItems();}
  public BatchResponseCore GetBatchSummary() {return batchResponse;}
  public string GetBatchNumber() {return batchNumber.S();}
  public int GetInquiryType() {return inquiryType;}
  public bool IsForceCapture() {return forceCapture;}
  public string GetExtDataText() {return extDataText.S();}
  public string GetSummaryText() {return summaryText.S();}
  public int SetBatchNumber(string ae) {return batchNumber.g(ae);}
  public int SetForceCapture(bool ae) {
    forceCapture=ae;
    return 0;
  }

  public int SetInquiryType(int ae) {
    // Any value other than 0 or 1 throws and leaves the previous value in place.
    if (ae==0||ae==1) {
      inquiryType=ae
;
    } else throw new EngineException(-1,"Invalid InquiryType."
);

    return 0;
  }
  public int SetExtDataText(string ae) {return extDataText.g(ae);}
  public int SetSummaryText(string ae) {return summaryText.g(ae);}

  // Reset
  public override void Reset() {
    base.Reset();
    creditTotals.c();
    debitTotals.c();
    ebtTotals.c();
    checkTotals.c();
    messageList.Clear();
    setupValues.ClearItems();
    batchResponse.E();
    batchNumber.q();
    inquiryType=0;
    forceCapture=false;
    // The default after every reset is the Initialize path.
    advancedSetup=true;
    c(0
);

    return ;
  }
  /// <summary>
  /// Clearing first means an operation whose reply lacks some fields cannot show values left from
  /// the previous operation.
  /// </summary>
  private int ResetAndPost(string ae) {
creditTotals.c();
    debitTotals.c();
    ebtTotals.c();
    checkTotals.c();
    messageList.Clear();
    batchResponse.E();
    setupValues.ClearItems();
    XmlReader.g();

    /* Function returns 0 */
    return PostRequest(ae
);
  }
  public int InquireBatch() {
    int ae = 0;
c(0
);
TextBuffer ag= new TextBuffer();
    // The TermType and BatchSequenceNumber pair is sent inside the ExtData field rather than as a
    // field of its own.
    SetSecureField(ag,"TermType",base.GetTermType());
    SetSecureIntField(ag,"BatchSequenceNumber",inquiryType
);
    // The user name is taken from GetResultBuffer and the password from GetMessageText; the other
    // operations use the same pairing.
    SetField("GlobalUserName",GetResultBuffer());
    SetField("GlobalPassword",base.GetMessageText());
    SetField("TransType","BatchInquiry"
);
    SetField("ExtData",ag.S()
);
    ResetAndPost("GlobalPay/transact.asmx/GetInfo");
    // The totals are parsed before CheckResult, so they stay filled even when the result code then
    // causes a throw.
    ParseBatchTotals();
    CheckResult();

    return ae;
  }
  public int UnsupportedBatchSummary() {
    // This method always throws error 593.
    throw new EngineException(593,"GetBatchSummary is no longer supported due to underlying Global Transport API changes."
);
  }
  public int SetupBatch() {
    int ae = 0;

    c(0
);
    SetField("GlobalUserName",GetResultBuffer());
    SetField("GlobalPassword",base.GetMessageText());
    SetField("TransType","Setup"
);
    SetField("ExtData","");
    ResetAndPost("GlobalPay/transact.asmx/GetInfo");
    // ParseSetupResponse calls CheckResult itself, so failures surface from there.
    ParseSetupResponse();

    return ae;
  }
  public int CheckStatus() {
    int ae = 0;

    c(0
);
    SetField("GlobalUserName",GetResultBuffer());
    SetField("GlobalPassword",base.GetMessageText());
    SetField("TransType","StatusCheck"
);
    SetField("ExtData","");
    ResetAndPost("GlobalPay/transact.asmx/GetInfo");
    ParseStatusResponse();

    return ae;
  }
  public int StartBatch() {
    if (advancedSetup) return InitializeBatch(
);
    return SetupBatch(
);
  }
  public int InitializeBatch() {
    int ae = 0;
c(0
);
    SetField("GlobalUserName",GetResultBuffer());
    SetField("GlobalPassword",base.GetMessageText());
    SetField("TransType","Initialize"
);
    SetField("ExtData","");
    ResetAndPost("GlobalPay/transact.asmx/GetInfo");
    ParseInitializeResponse();

    return ae;
  }

  public int CaptureAllTransactions() {
    int ae = 0;
c(0
);
    SetField("GlobalUserName",GetResultBuffer());
    SetField("GlobalPassword",base.GetMessageText());
    SetField("TransType","CaptureAll"
);


    // The capture-all call goes to ProcessCreditCard, and all card-specific fields are sent empty.
    SetField("CardNum","");

    SetField("ExpDate","");

    SetField("MagData","");

    SetField("NameOnCard","");

    SetField("Amount","");

    SetField("InvNum","");

    SetField("PNRef","");

    SetField("Zip","");

    SetField("Street","");

    SetField("CVNum","");
    SetField("ExtData","");
    // With forceCapture set, ExtData is set a second time to carry the Force element.
    if (forceCapture) {
      SetField("ExtData","<Force>T</Force>");
    }
    ResetAndPost("GlobalPay/transact.asmx/ProcessCreditCard");
    ParseBatchTotals();
    CheckResult();

    return ae;
  }
  private int ParseBatchTotals() {
    int ae = 0;
TextBuffer ag=new TextBuffer();    NameValueList ah=new NameValueList();
ParseCommonResponse();
    // Without an ExtData element, only the common result fields are filled and every total stays
    // cleared.
    if (XmlReader.bI("/Response/ExtData")) {
      ag.g(FieldExtractor.B(XmlReader,"/Response/ExtData"));
      if (ag.Z('<')!=-1) {
        ag.ta(ag.Z(
'<'
));
      }

      ah.ParseNameValues(ag.S()
);
      batchResponse.t(ah.FindValue("Net_Amount"+string.Empty
));
      batchResponse.D(W(ah.FindValue("Net_Count"+string.Empty
)));
      batchResponse.I(ah.FindValue("BatchNum"+string.Empty
));
      batchResponse.k(ah.FindValue("Settle_DT"+string.Empty
));
      creditTotals.y(ah.FindValue("Credit_Sale_Amount"+string.Empty));
      creditTotals.a(ah.FindValue("Credit_Sale_Count"+string.Empty
));
      creditTotals.t(ah.FindValue("Credit_Return_Amount"+string.Empty
));
      creditTotals.g(ah.FindValue("Credit_Return_Count"+string.Empty
));
      creditTotals.f(ah.FindValue("Credit_Net_Amount"+string.Empty));
      creditTotals.J(ah.FindValue("Credit_Net_Count"+string.Empty
));
      debitTotals.y(ah.FindValue("Debit_Sale_Amount"+string.Empty));
      debitTotals.a(ah.FindValue("Debit_Sale_Count"+string.Empty
));
      debitTotals.t(ah.FindValue("Debit_Return_Amount"+string.Empty
));
      debitTotals.g(ah.FindValue("Debit_Return_Count"+string.Empty
));
      debitTotals.f(ah.FindValue("Debit_Net_Amount"+string.Empty));
      debitTotals.J(ah.FindValue("Debit_Net_Count"+string.Empty
));
      ebtTotals.y(ah.FindValue("EBT_Sale_Amount"+string.Empty));
      ebtTotals.a(ah.FindValue("EBT_Sale_Count"+string.Empty
));
      ebtTotals.t(ah.FindValue("EBT_Return_Amount"+string.Empty
));
      ebtTotals.g(ah.FindValue("EBT_Return_Count"+string.Empty
));
      ebtTotals.f(ah.FindValue("EBT_Net_Amount"+string.Empty));
      ebtTotals.J(ah.FindValue("EBT_Net_Count"+string.Empty
));
      checkTotals.y(ah.FindValue("Check_Sale_Amount"+string.Empty));
      checkTotals.a(ah.FindValue("Check_Sale_Count"+string.Empty
));
      // Check returns are not read from the reply: the return amount is set to "" and the return
      // count to 0.
      checkTotals.t("");
      checkTotals.p(0
);
      checkTotals.f(ah.FindValue("Check_Net_Amount"+string.Empty));
      checkTotals.J(ah.FindValue("Check_Net_Count"+string.Empty
));
    }

    return ae;
  }

  private int ParseSetupResponse() {
    int ae = 0;
// setupValues is emptied here again, even though ResetAndPost already emptied it before the post.
TextBuffer ag=new TextBuffer();    setupValues.ClearItems();
ParseCommonResponse();
    ag.g(FieldExtractor.B(XmlReader,"/Response/ExtData"+string.Empty
));
    setupValues.ParseNameValues(ag.S()
);
    // The setup values are stored before CheckResult, so they remain available after a failing
    // result.
    CheckResult();

    return ae;
  }


  private int ParseStatusResponse() {
    int ae = 0;
ParseCommonResponse();
    // CheckResult runs first here, so on a failure ExtData is never stored. On success, ExtData
    // goes through the same batchResponse.v call that ParseCommonResponse made with AuthCode, and
    // replaces it.
    CheckResult();
    batchResponse.v(FieldExtractor.B(XmlReader,"/Response/ExtData"+string.Empty
));

    return ae;
  }

  private int ParseCommonResponse() {
    int ae = 0;
XmlReader.g();
    XmlReader.p(true);
    // Parses ResponseXml, which PostRequest fills in its finally block, into the shared XmlReader.
    XmlReader.g(ResponseXml.S());
    batchResponse.c(FieldExtractor.B(XmlReader,"/Response/Result"+string.Empty
));
    batchResponse.O(FieldExtractor.B(XmlReader,"/Response/RespMSG"+string.Empty
));
    batchResponse.M(FieldExtractor.B(XmlReader,"/Response/Message"+string.Empty
));
    batchResponse.v(FieldExtractor.B(XmlReader,"/Response/AuthCode"+string.Empty
));

    return ae;
  }

  private int CheckResult() {
// A result of exactly "0" is success. Otherwise the message is "code: message", or just the
// message when the code is empty. For example, code 12 with message X gives "12: X".
if (CompareText("0",batchResponse.GetCode())==0) return 0;
    TextBuffer ae = new TextBuffer();
    if (((IEngineAccess)this).D(batchResponse.GetCode())>0) {
      ae.g(batchResponse.GetCode());
      ae.f(": "
);
    }
    ae.f(batchResponse.GetMessage()
);
    throw new EngineException(-1,ae.S()
);
  }

  private int ParseInitializeResponse() {
    TextBuffer ae=new TextBuffer();

    ParseCommonResponse();
    // When ExtData is missing or its text is empty, only the result code is checked and no setup
    // values are added.
    if (!XmlReader.bI("/Response/ExtData/")) return CheckResult(
);
    XmlReader.bN("/Response/ExtData/");
    if (((IEngineAccess)this).D(XmlReader.kw())==0) return CheckResult(
);
    // The ExtData content is wrapped in an ExtData element and loaded as a new document, so the
    // later paths start at /ExtData.
    ae.g("<ExtData>");
    ae.f(XmlReader.kw()
);
    ae.f("</ExtData>");
    XmlReader.g();
    XmlReader.g(ae.S()
);
    XmlReader.bN("/ExtData");
    int ag;ag=XmlReader.kk();
    // Children are numbered from 1 to the count. Only leaf children (no sub-elements) are
    // collected.
    for (int ah=1;ah<=ag;ah++) {
      XmlReader.bN("/ExtData/["+ah+"]");
      if (XmlReader.kk()==0) {
        setupValues.Add(XmlReader.kN(),XmlReader.kw()
);
      }
    }

    if (XmlReader.bI("/ExtData/PaymentTypes")) {
      XmlReader.bN("/ExtData/PaymentTypes");
      ag=XmlReader.kk();
      TextBuffer an = new TextBuffer();
      for (int ah=1;ah<=ag;ah++) {
        XmlReader.bN("/ExtData/PaymentTypes/["+ah+"]");
        // Only CardType children are joined. For example, CardType children A and B give "A, B".
        if (CompareText(XmlReader.kN(),"CardType")==0) {
          an.f(XmlReader.kw()
);
          if (ah!=ag) {
            an.f(", "
);
          }
        }
      }

      setupValues.Add("PaymentTypes",an.S()
);
    }

    return CheckResult()
;
  }
  protected internal override string ReadSetting(FieldReader ae) {
    if (ae.c("SetupResultMode")) {
      if (ae.y()) return advancedSetup ? "Advanced" : "Simple";

      // Any value other than Advanced or Simple throws and leaves advancedSetup as it was.
      if (KeyEncoding.E("Advanced",ae.c())) advancedSetup=true;
else 
      if (KeyEncoding.E(ae.c(),"Simple")) advancedSetup=false;
else throw new EngineException(-1,"SetupResultMode may be set to 'Advanced' or 'Simple'. Other values are not supported."
);

      return (string.Empty);
    } else return base.ReadSetting(ae
);
  }

}
}
