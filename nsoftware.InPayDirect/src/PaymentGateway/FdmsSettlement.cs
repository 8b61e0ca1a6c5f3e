/*
 * Builds a settlement batch from the stored detail records and sends it as a series of session
 * transactions, then reads each reply. SettleDetails picks the standard or enhanced format and
 * writes the header, detail and trailer records in memory. It then sends a flagged empty record,
 * the header, each detail entry and the trailer, in that order, through SendBatch. Every send
 * clears the buffers, validates and takes the next sequence number. Replies go through
 * ProcessResponse into OnTransactionResult, which fills responseText and statusText and sets
 * errorIndex on failure. Status, error and connection events reach the owner only when it
 * implements ISettlementComponent.
 */
using System;

namespace PaymentGateway {
internal sealed class FdmsSettlement : FdmsTransaction
{
  /// <summary>
  /// Signed running sum of detail settlement amounts, built up in WriteDetailRecords; both trailers
  /// write only its absolute value.
  /// </summary>
  private long batchTotal;
  /// <summary>
  /// Number of detail records written so far. The headers reset it, each detail adds one, and the
  /// trailer writes it as the record count.
  /// </summary>
  private int recordIndex;
  /// <summary>
  /// Record number of the entry FDMS rejected. It is set by SendDetailRecord or OnTransactionResult
  /// and read through SendRequest and the DetailErrorIndex setting.
  /// </summary>
  private int errorIndex;
  private bool enhancedFormat;
  private bool hasDccRecords;
  /// <summary>
  /// When set, it forces the enhanced format even if no detail carries an addendum.
  /// </summary>
  private bool useEnhancedSettlement;
  /// <summary>
  /// Suffix for each send's transaction number. SettleDetails resets it to 0 and
  /// NextTransactionNumber adds one per send.
  /// </summary>
  private int sequenceNumber;

  /// <summary>
  /// Stays null when the owner does not implement ISettlementComponent, and then every event method
  /// does nothing.
  /// </summary>
  private ISettlementComponent events = null;
  private ObjectList detailRecords = new ObjectList();
  private FieldList recordList = new FieldList();
  private FieldList auxiliaryRecords = new FieldList();
  private TextBuffer responseText = new TextBuffer();
  private TextBuffer statusText = new TextBuffer();
  private TextBuffer terminalId = new TextBuffer();
  private TextBuffer requestBuffer = new TextBuffer();
  public FdmsSettlement(object ae, object ag) : base(ae, ag) {
    if (ae is ISettlementComponent) events = (ISettlementComponent)ae;
    try {
      // An EngineException from the reset does not abort construction.
      ResetState();
    }
    catch (EngineException) {}
  }

  // Event Firing Methods
  public override void LogMessage(string ae) {
    if (events != null) events.FireStatus(ae);
  }
  public override void OnError(int ae,
      string ag) {
    if (events != null) events.FireError(ae,ag);
  }
  public override void OnConnected(int ae,
      string ag) {
    if (events != null) events.FireConnected(ae,ag);
  }
  public override void OnDisconnected(int ae,
      string ag) {
    if (events != null) events.FireDisconnected(ae,ag);
  }
  public SettlementResponseData BuildRequest() {
    // The transaction number placed in the result is responseText (see GetTransactionNumber), not
    // the base transactionNumber buffer.
    return new SettlementResponseData(base.GetReturnStatus(),base.GetReturnCode(),GetStatusText(),this.GetTransactionNumber());
  }
  public ObjectList GetDetailRecords() {return detailRecords;}
  public string GetTransactionNumber() {return GetResponseText();}
  public int GetRecordIndex() {return this.recordIndex;}
  public int GetDetailCount() {return detailRecords.l();}
  public string SetIndustryType(int ae) {return ((DetailRecord)detailRecords.Get(ae)).GetDetailAggregate();}
  public string GetDetailCardNumber(int ae) {return ((DetailRecord)detailRecords.Get(ae)).GetAddendumAggregate();}
  public string GetResponseText() {return responseText.S();}
  public int SendRequest() {return errorIndex;}
  public string GetStatusText() {return statusText.S();}
  public string GetTerminalId() {return this.terminalId.S();}
  public string GetRequestBuffer() {return requestBuffer.S();}
  public int IndexOfRequestToken(string ae) {return requestBuffer.g(ae);}
  public int FormatMerchantField(string ae) {return FieldWriter.B(this.terminalId,ae,10,0);}
  /// <summary>
  /// Resets base state first, then this class's batch state. It empties the stored detail records,
  /// so any details must be added again after a reset.
  /// </summary>
  public override int ResetState() {
    base.ResetState();
    ClearBuffers();
    recordList.c();
    batchTotal=0;
    this.recordIndex=0;
    errorIndex=0;
    enhancedFormat=false;
    hasDccRecords=false;
    useEnhancedSettlement=false;
    detailRecords.Clear();
    SetUrl("https://staging1.datawire.net/sd/");
    return 0;
  }
  protected internal override string ReadSetting(FieldReader ae) {
    // When ae.y() holds, the current flag is returned as "True" or "False"; otherwise the flag is
    // assigned from ae.I().
    if (ae.c("UseEnhancedSettlement")) {
      if (ae.y()) return (useEnhancedSettlement ? "True" : "False");
      useEnhancedSettlement = ae.I();
    } else 
      if (ae.c("DetailErrorIndex")) {
        if (ae.y()) return string.Empty+SendRequest();
        return string.Empty;
      } else return base.ReadSetting(ae);
    return string.Empty;
  }
  public int SettleDetails() {
    RecordWriter2 ae=new RecordWriter2();
    FieldList ag=new FieldList();
    RecordWriter2 ah=new RecordWriter2();
    int an;
// Both flags are recomputed on every call, so one batch's format or DCC state never carries over
// to the next.
enhancedFormat=false;
hasDccRecords=false;
an=0;
    // Any detail carrying a non-empty addendum aggregate switches the whole batch to the
    // enhanced format; formats are never mixed within one batch.
    while (an<detailRecords.l()) {
      DetailRecord ap;
ap=(DetailRecord)detailRecords.Get(an);
      if (ap.GetAddendumAggregate()!=null&&ap.GetAddendumAggregate().Length>0) enhancedFormat=true;
an++;
    }
    // The setting can only switch the enhanced format on, never off.
    if (useEnhancedSettlement) enhancedFormat=true;
    // Validation runs before anything is written or sent, so these errors leave the server
    // untouched.
    if (GetIndustryType()==2&&enhancedFormat) throw new EngineException(593,"You cannot use purchasing cards with the Restaurant IndustryType.");
    // For example, 9899 details pass and 9900 throw.
    if (GetDetailCount()>=9900) throw new EngineException(503,"You cannot settle more than 9900 transactions at a time.");
// Cleared here because WriteDetailRecords adds to both values.
batchTotal=0;
this.recordIndex=0;
    // All records are built before the first send, so a bad aggregate throws before anything is
    // sent. WriteTrailer must run after WriteDetailRecords, because it reads hasDccRecords,
    // recordIndex and batchTotal.
    WriteHeader(ae);
    WriteDetailRecords(ag);
    this.WriteTrailer(ah);
    VA(true);
    r(true);
SetVersion("1.1");
// With the counter at 0, the flagged record is sent with suffix 0, the header with 1, and the
// detail entries from 2 on.
sequenceNumber=0;
    // The first send carries an empty payload and length with flag 0. Its reply is not parsed.
    SendFlaggedRecord(0
);
    // The header goes through SendDetailRecord with index 0, so a rejected header sets errorIndex
    // to 0.
    SendRecord(ae,0
);
    // Entries are numbered from 1 (au+1), and that number appears in error messages and
    // errorIndex. A failing entry is reported, and the loop still sends the later entries.
    for (int au=0;au<ag.r();au++) SendDetailRecord(ag.k(au),ag.h(au),au+1
);
    // The trailer is sent with flag 2. Its reply is left in Response and parsed by the return
    // statement below.
    SendRecordBuilder(ah,2
);
// The trailer's reply decides the result. A non-OK reply makes OnTransactionResult throw error 550
// from here.
return ProcessResponse(((IMerchantSettings)this).Response.c());
  }
  public override int ValidateRequiredFields() {
    // This runs inside every SendBatch call, so every send of a settlement requires at least one
    // detail record.
    if (GetDetailCount()==0) throw new EngineException(593,"No detail records to settle.");
    return 0;
  }
  private int NextTransactionNumber() {
    base.transactionNumber.tH(requestBuffer);
    base.transactionNumber.D('-'
);
    TextBuffer ag = base.transactionNumber;
    int ae;
// ae takes the value before the increment, so a batch's first send gets suffix 0 and the counter
// then holds 1.
sequenceNumber=(ae=(sequenceNumber)
)+1;
    ag.y(ae);
    return 0;
  }
  public int ClearBuffers() {
    ((IMerchantSettings)this).ReturnStatus.q();
    responseText.q();
    Response.y();
    base.ReturnCode.q();
    statusText.q();
    Response.y();
    return 0;
  }
  private int WriteEnhancedHeader(RecordWriter2 ae) {
    string ag="";
// The timestamp comes from local time in hour, minute, two-digit year, month, day order.
ag=(System.DateTime.Now.ToString("HHmmyyMMdd"));
this.recordIndex=0;
    int an = 0;
ae.r('E'+string.Empty+
'.'+string.Empty
);
    FieldWriter.a(ae,base.GetMerchantNumber(),12
);
    FieldWriter.Y(ae,GetTerminalId(),6
);
ae.r(ag+(string.Empty));
ae.r("98"+string.Empty
);

    /* Function returns 0 */
    return an;
  }
  private int WriteEnhancedTrailer(RecordWriter2 ae) {
    // A batch with any DCC detail gets the "B.9899" trailer, whose total passes 15 to
    // FieldWriter.s instead of 8.
    if (hasDccRecords) {
      FieldWriter.B(ae,"B.9899");
      FieldWriter.O(ae,GetRecordIndex(),4
);
      // Only the magnitude is written. For example, a 1000 sale and a 1500 type-3 detail give
      // batchTotal -500, which is written as 500.
      FieldWriter.s(ae,this.AbsoluteValue(batchTotal),15
);
    } else {
      FieldWriter.B(ae,"B.9999");
      FieldWriter.O(ae,GetRecordIndex(),4
);
      FieldWriter.s(ae,this.AbsoluteValue(batchTotal),8
);
    }

    /* Function returns 0 */
    return 0;
  }
  private int WriteHeader(RecordWriter2 ae) {
    // In enhanced format the header comes from WriteEnhancedHeader, and the code below is skipped.
    if (enhancedFormat) return WriteEnhancedHeader(ae
);
this.recordIndex=0;

    // Industry type 4, the one the direct-marketing message refers to, starts the header with 'M';
    // all other types start with 'E'.
    bool ag = GetIndustryType()==4;
    int ah = 0;
    FieldWriter.v(ae,ag?('M'):('E')
);
    FieldWriter.B(ae,"."+string.Empty
);
    FieldWriter.a(ae,base.GetMerchantNumber(),12
);
    FieldWriter.Y(ae,GetTerminalId(),6
);
    FieldWriter.E(ae,28
);
    FieldWriter.B(ae,"@@@@");
    FieldWriter.E(ae,28
);

    FieldWriter.B(ae,"98"+string.Empty
);

    /* Function returns 0 */
    return ah;
  }
  private int WriteTrailer(RecordWriter2 ae) {
    // As with the header, enhanced batches take the other trailer layout.
    if (enhancedFormat) return WriteEnhancedTrailer(ae
);

    int ag = 0;
    FieldWriter.B(ae,"B"+string.Empty
);
    FieldWriter.B(ae,".99");
    FieldWriter.E(ae,28
);
    FieldWriter.B(ae,"@@A`");
    FieldWriter.E(ae,28
);
    FieldWriter.B(ae,"9"+
'9'+string.Empty
);
    FieldWriter.E(ae,28
);
    FieldWriter.O(ae,GetRecordIndex(),3
);
    FieldWriter.E(ae,28
);
    FieldWriter.s(ae,this.AbsoluteValue(batchTotal),12
);

    /* Function returns 0 */
    return ag;
  }

  /// <summary>
  /// Turns each detail record into one or more entries in ae and updates batchTotal, recordIndex
  /// and hasDccRecords along the way. Any error throws before SettleDetails sends anything.
  /// </summary>
  private int WriteDetailRecords(FieldList ae) {
    RecordWriter2 ag=new RecordWriter2();
    FdmsDetailRequest ah=new FdmsDetailRequest();
    PurchasingCardRecord an=new PurchasingCardRecord();
    Level3Request2 ap=new Level3Request2();
    long au=0;
    for (int bd=0;bd<GetDetailCount();bd++) {
      // Counted once per detail, not per entry, so addendum entries do not raise the trailer's
      // record count.
      this.recordIndex++;
      ag.y();

      TextBuffer be=new TextBuffer();

      try {
        ah.ParseDetailAggregate(SetIndustryType(bd));
        if (((IEngineAccess)this).D(ah.GetDccIndicator())>0) hasDccRecords=true;
      }
      catch (EngineException) {
        be.g("Error parsing detail aggregate. Aggregate at index ");
        be.y(bd);
        be.f(" is empty or missing elements."+string.Empty);
        throw new EngineException(592,be.S());
      }
      // An empty CardNumber is rejected only when transArmor.W() is 0, or when it is 2 and the
      // transaction type is 3.
      if (((IEngineAccess)this).D(ah.GetCardNumber())==0&&(transArmor.W()==0||(transArmor.W()==2&&ah.GetTransactionType()==3))) {
        be.g("Error parsing detail aggregate. Aggregate at index ");
        be.y(bd);
        be.f(" is missing the CardNumber."+string.Empty);
        throw new EngineException(592,be.S());
      }
      // A detail may differ from the component's industry type only if IsEnhancedIndustry holds
      // for it.
      if (ah.GetIndustryType()!=GetIndustryType()) {
        if (!ah.IsEnhancedIndustry()) throw new EngineException(602,"The industry type contained in the detail record must match the industry type of the FDMSSettle component."
);
      }

      if (GetIndustryType()==4) if (ah.IsEnhancedIndustry()) throw new EngineException(602,"Debit transactions are not valid for the direct marketing industry type."
);
      au=((IEngineAccess)this).W(ah.GetSettlementAmount());

      // Types 2 and 4 add nothing to the total, types 3, 6 and 9 subtract, and every other type
      // adds. For example, a 1000 sale plus a type-3 detail of 300 gives 700.
      switch (ah.GetTransactionType()) {
        case 2:
        case 4:
          au=0;
          break;
        case 3:
        case 6:
        case 9:
          au*=-1;
          break;
      }
      batchTotal+=au;
      ah.SetAdditionalData(GetTerminalId());

      if (!enhancedFormat) {
        ah.WriteAuthorizationRecord(ag,bd+1);
        // In standard format each detail adds exactly one entry.
        ae.h(ag.c(),ag.J());
      } else {
        int bn;
bn=0;

        TextBuffer bo=new TextBuffer();
        TextBuffer bp=new TextBuffer();

        // bo and bp start from the same addendum text; Level2 is looked up in bo and Level3 in bp.
        bo.g(GetDetailCardNumber(bd));
        bo.t();
        bp.tH(bo);


        int bx = bo.b("<FDMSModuleAggregate><Level2Addendum>");
        int ce;
        ce=-1;
        if (bx!=-1) {
          bo.tU(bx);
          ce=bo.b("</Level2Addendum></FDMSModuleAggregate>");
          // An opening Level2 tag without the matching closing tags raises error 551.
          if (ce==-1) throw new EngineException(551,"Invalid Level2 Addendum."
);
          bo.ta(ce+((IEngineAccess)this).D("</Level2Addendum></FDMSModuleAggregate>"));
          an.ParseAggregate(bo.S());

          // bn counts the addendum records to announce. A Level2 addendum adds 1, and Level3 adds
          // its line items, so Level2 plus three line items gives 4.
          bn++;
        } else bo.q();


        bx=bp.b("<FDMSModuleAggregate><Level3Addendum>");
        if (bx!=-1) {
          bp.tU(bx
);
          ce=bp.b("</Level3Addendum></FDMSModuleAggregate>");
          if (ce==-1) throw new EngineException(551,"Invalid Level3 Addendum."
);
          bp.ta(ce+((IEngineAccess)this).D("</Level3Addendum></FDMSModuleAggregate>"));
          ap.LoadAggregate(bp.S()
);
          // Level2 and Level3 data for the same detail must name the same card type.
          if (ap.CardType()!=an.GetCardType()) throw new EngineException(593,"Level2 and Level3 CardTypes do not match."
);
          an.SetLineItemCount(ap.LineItemCount()
);
          bn+=ap.LineItemCount();
        } else bp.q();



        // The detail's own records go into ae before its Level2 and Level3 records, which fixes
        // their order in the batch.
        ah.WriteAllRecords(ae,bd+1,bn
);


        if (bo.v()>0) {
          // An empty Level2 purchase identifier is filled from the detail's, when the detail has
          // one.
          if (((IEngineAccess)this).D(an.GetPurchaseIdentifier())==0&&((IEngineAccess)this).D(ah.GetPurchaseIdentifier())>0) {
            an.SetPurchaseIdentifier(ah.GetPurchaseIdentifier()
);
          }
          an.BuildRecord(ae,bd+1
);
        }
        if (bp.v()>0) {
          // By this point the detail and Level2 entries are already in ae, but the throw still
          // stops SettleDetails before its first send.
          if (bo.v()==0) throw new EngineException(593,"Level3 data cannot be presented without also presenting Level2 Data."
);
          ap.BuildRecords(ae,bd+1
);
        }
      }
    }

    /* Function returns 0 */
    return 0;
  }
  private int SendRecord(RecordWriter2 ae,int ag) {return SendDetailRecord(ae.c(),ae.J(),ag);}
  /// <summary>
  /// Sends one entry with flag 1 and parses its reply at once. Failures go to ReportError instead
  /// of being rethrown here, so the caller's loop continues.
  /// </summary>
  private int SendDetailRecord(string ae,int ag,int ah) {
    SendBatch(ae,ag,1
);

    try {
      ProcessResponse(((IMerchantSettings)this).Response.c());
    }
    catch (EngineException an) {
      // For example, a failure on the third detail entry (index 3) sets errorIndex to 3 and
      // reports "FDMS indicated error in record 3: " followed by the reply description.
      errorIndex=ah;
      int bg = an.GetCode();
      object[] au = new object[4];
      au[0]="FDMS indicated error in record ";
      au[1]=ah;
      au[2]=": ";
      au[3]=an.GetDescription();
      ReportError(new EngineException(bg,string.Concat(au)
));
    }

    /* Function returns 0 */
    return 0;
  }
  public int SendFlaggedRecord(int ae) {
    string ag="";
int ah;
ah=0;
    return SendBatch(ag,ah,ae
);
  }
  public int SendRecordBuilder(RecordWriter2 ae,int ag) {return SendBatch(ae.c(),ae.J(),ag);}
  /// <summary>
  /// Shared path for every send. It clears the previous reply, validates, and advances the
  /// transaction number before passing payload, length and flag to SendSessionTransaction.
  /// </summary>
  public int SendBatch(string ae,int ag,int ah) {
    ClearBuffers();
    if (!((IProxyHost)this).h()) {
      r(true
);
    }

    ValidateRequiredFields();
    FieldWriter.O(true);

    NextTransactionNumber();
    return SendSessionTransaction(ae,ag,ah
);
  }
  /// <summary>
  /// Reads the payload of a session reply (the Datawire XML <paramref name="response"/>) and
  /// hands it to OnTransactionResult.
  /// </summary>
  private int ProcessResponse(string response) {
    XmlDocumentReader document=new XmlDocumentReader(null,new object());
    document.p(true);
    document.g(response);
    // A reply without a Payload element, or with an empty one, ends in OnTransactionResult
    // returning 0.
    return OnTransactionResult(XmlReader.B(document,"/Response/SessionTransactionResponse/Payload"));
  }
  public override int OnTransactionResult(string ae) {

    // An empty payload counts as success and leaves responseText and statusText untouched.
    if (((IEngineAccess)this).D(ae)==0) return 0;

    byte[] ag=new byte[1];
ag[0]=28;
    RecordWriter2 ah=new RecordWriter2();
    CsvSplitter an=new CsvSplitter();
    // The payload is split on the single byte held in ag.
    an.b(ae,ag);
    an.O();
    // The result of the second an.O() call becomes responseText, which GetTransactionNumber
    // returns and DescribeResponse matches.
    responseText.g(an.O());
    if (responseText.c("OK")) return 0;
else 
    if (responseText.e("OK")) {
      // For this OK form, statusText is filled from responseText before responseText.ta(2) runs.
      statusText.g(responseText.tV(2));
      responseText.ta(2
);
      return 0;
    } else {
      // On failure, errorIndex comes from the next field when an.u() holds. Otherwise it comes
      // from the tail of responseText, and only if IsValidAccountNumber accepts that tail.
      if (an.u()) {
        errorIndex = ((IEngineAccess)this).W(an.O());
      } else {
        ah.y();
        ah.h(responseText.tV(responseText.v()-3));
        if (this.IsValidAccountNumber(ah.c())) {
          errorIndex=ah.a();
        }
      }
      // Every reply that is not OK ends here. SendDetailRecord catches this throw, while in
      // SettleDetails it reaches the caller.
      throw new EngineException(550,DescribeResponse()
);
    }
  }
  private string DescribeResponse() {
    // The checks run top to bottom and the first match wins; an unmatched reply gets the generic
    // "Consider request not approved." text.
    if (responseText.e("OK")) return "Batch completed successfully.";
else 
    if (responseText.e("DUP GEN RECORD")) return "Duplicate general record.";
else 
    if (responseText.e("DUP RECORD")) return "Duplicate detail record.";
else 
    if (responseText.e("INVLD ACCT 1")) return "Merchant attempted to capture a transaction for which he is not entitled.";
else 
    if (responseText.e("INVLD ACCT 2")) return "Merchant entered an invalid account number (length or prefix error).";
else 
    if (responseText.e("INVLD AMT 3")) return "Merchant entered an invalid amount in the capture transaction.";
else 
    if (responseText.e("INVLD FIELD DATA")) return "Invalid field data.";
else 
    if (responseText.e("INVLD GENERAL TYPE")) return "Invalid or duplicate header record.";
else 
    if (responseText.e("INVLD LENGTH")) return "Invalid length when extracting ISO field from data buffer.";
else 
    if (responseText.e("INVLD RECORD TYPE")) return "Unknown record type.";
else 
    if (responseText.e("INVLD SETTLE 4")) return "The item count or dollar total does not agree. Correct and retransmit the entire batch.";
else 
    if (responseText.e("INVLD SETTLE 5")) return "System rejected batch for reasons unrelated to a specific record.";
else 
    if (responseText.e("INVLD SUPPL DATA")) return "Invalid supplemental data.";
else 
    if (responseText.e("INVLD TRANS CODE")) return "Invalid trans code.";
else 
    if (responseText.e("NO HEADER RECORD")) return "No header record.";
else 
    if (responseText.e("PLEASE RETRY")) return "Server has timed out. Please retry batch.";
else 
    if (responseText.e("SUPPL OUT OF SEQ")) return "Supplemental batch sequence number does not match original.";
else 
    if (responseText.e("TCH OUT OF SEQ")) return "Batch sequence number does not match count.";
else 
    if (responseText.e("UNSUPPORTED TRAN")) return "Batch Review (Tran Code 97) not supported.";
else 
    if (responseText.e("INV SETTL TR1")) return "Batch rejected for invalid track 1 data";
else 
    if (responseText.e("INV SETTL TR2")) return "Batch rejected for invalid track 2 data";
else 
    if (responseText.e("INVLD DATA!")) return "Data format does not correspond to fields identified in the bit map.";
else return "Consider request not approved."
;
  }
  /// <summary>
  /// Math.Abs throws OverflowException for long.MinValue.
  /// </summary>
  private long AbsoluteValue(long ae) {return System.Math.Abs(
ae
);}
}
}
