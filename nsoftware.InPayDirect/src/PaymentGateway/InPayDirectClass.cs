/*
 * Stores one response record as a set of named text buffers plus a single integer card-type value,
 * each read through a public getter and written through a protected internal setter. ResponseData2
 * holds the shared fields, and DebitResponseData extends it with five more buffers. Construction
 * clears every field: the base constructor calls Reset, and the derived constructor then clears
 * its own buffers and calls Reset a second time. Clone copies by MemberwiseClone, so copies share
 * buffers with their source. DataRecordBase is separate from the response types and forwards
 * string lookups to a public helper object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace PaymentGateway {
  /// <summary>
  /// Every string getter returns the result of S on its buffer. Every string setter passes its
  /// argument to the buffer's g and returns g's int result unchanged, so callers receive whatever
  /// status g reports.
  /// </summary>
  internal class ResponseData2 : System.ICloneable
  {
    /// <summary>
    /// MemberwiseClone copies only references, so a clone shares every TextBuffer with its source
    /// and a setter called on either changes both. Only commercialCardType is copied by value.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    private TextBuffer approvalCode = new TextBuffer();
    private TextBuffer authorizedAmount = new TextBuffer();
    private TextBuffer authSource = new TextBuffer();
    private TextBuffer avsResult = new TextBuffer();
    private TextBuffer code = new TextBuffer();
    /// <summary>
    /// This is the only field held as a plain int rather than a buffer, so MemberwiseClone gives
    /// each clone its own copy and later changes to it do not spread between clones.
    /// </summary>
    private int commercialCardType;
    private TextBuffer cvvResult = new TextBuffer();
    private TextBuffer retrievalNumber = new TextBuffer();
    private TextBuffer returnedAci = new TextBuffer();
    private TextBuffer text = new TextBuffer();
    private TextBuffer transactionDate = new TextBuffer();
    private TextBuffer transactionId = new TextBuffer();
    private TextBuffer transactionNumber = new TextBuffer();
    private TextBuffer transactionTime = new TextBuffer();
    private TextBuffer validationCode = new TextBuffer();
    private TextBuffer cardLevel = new TextBuffer();
    private TextBuffer cvv2ResponseCode = new TextBuffer();

    public ResponseData2()
    {
      // Field initializers run before this body, so every buffer already exists when Reset clears
      // it.
      this.Reset();
    }

    public string GetApprovalCode()
    {
      return this.approvalCode.S();
    }

    public string GetAuthorizedAmount()
    {
      return this.authorizedAmount.S();
    }

    public string GetAuthSource()
    {
      return this.authSource.S();
    }

    public string GetAvsResult()
    {
      return this.avsResult.S();
    }

    public string GetCode()
    {
      return this.code.S();
    }

    public int GetCommercialCardType()
    {
      return this.commercialCardType;
    }

    public string GetCvvResult()
    {
      return this.cvvResult.S();
    }

    public string GetRetrievalNumber()
    {
      return this.retrievalNumber.S();
    }

    public string GetReturnedAci()
    {
      return this.returnedAci.S();
    }

    public string GetText()
    {
      return this.text.S();
    }

    public string GetTransactionDate()
    {
      return this.transactionDate.S();
    }

    public string GetTransactionId()
    {
      return this.transactionId.S();
    }

    public string GetTransactionNumber()
    {
      return this.transactionNumber.S();
    }

    public string GetTransactionTime()
    {
      return this.transactionTime.S();
    }

    public string GetValidationCode()
    {
      return this.validationCode.S();
    }

    public string GetCardLevel()
    {
      return this.cardLevel.S();
    }

    protected internal int SetApprovalCode(string d)
    {
      return this.approvalCode.g(d);
    }

    protected internal int SetAuthorizedAmount(string d)
    {
      return this.authorizedAmount.g(d);
    }

    protected internal int SetAuthSource(string d)
    {
      return this.authSource.g(d);
    }

    protected internal int SetAvsResult(string d)
    {
      return this.avsResult.g(d);
    }

    protected internal int SetCode(string d)
    {
      return this.code.g(d);
    }

    /// <summary>
    /// The string setters return whatever their buffer reports, but this one stores any int,
    /// including negatives and 0, with no check and always returns 0.
    /// </summary>
    protected internal int SetCommercialCardType(int d)
    {
      this.commercialCardType = d;
      return 0;
    }

    protected internal int SetCvvResult(string d)
    {
      return this.cvvResult.g(d);
    }

    protected internal int SetRetrievalNumber(string d)
    {
      return this.retrievalNumber.g(d);
    }

    protected internal int SetReturnedAci(string d)
    {
      return this.returnedAci.g(d);
    }

    protected internal int SetText(string d)
    {
      return this.text.g(d);
    }

    protected internal int SetTransactionDate(string d)
    {
      return this.transactionDate.g(d);
    }

    protected internal int SetTransactionId(string d)
    {
      return this.transactionId.g(d);
    }

    protected internal int SetTransactionNumber(string d)
    {
      return this.transactionNumber.g(d);
    }

    protected internal int SetTransactionTime(string d)
    {
      return this.transactionTime.g(d);
    }

    protected internal int SetValidationCode(string d)
    {
      return this.validationCode.g(d);
    }

    protected internal int SetCardLevel(string d)
    {
      return this.cardLevel.g(d);
    }

    protected internal int SetCvv2ResponseCode(string d)
    {
      return this.cvv2ResponseCode.g(d);
    }

    /// <summary>
    /// Clears all sixteen buffers, cvv2ResponseCode included, and puts commercialCardType back to 0. Always returns 0.
    /// </summary>
    public int Reset()
    {
      // Every buffer field is listed here by hand, so a buffer added to this class but left off
      // this list would keep its old value across Reset.
      this.approvalCode.q();
      this.authorizedAmount.q();
      this.authSource.q();
      this.avsResult.q();
      this.code.q();
      this.cvvResult.q();
      this.retrievalNumber.q();
      this.returnedAci.q();
      this.text.q();
      this.transactionDate.q();
      this.transactionId.q();
      this.transactionNumber.q();
      this.transactionTime.q();
      this.validationCode.q();
      this.cardLevel.q();
      this.cvv2ResponseCode.q();
      this.commercialCardType = 0;
      return 0;
    }
  }

  /// <summary>
  /// Adds five more buffers that follow the same getter and setter pattern. Reset is not virtual
  /// and only touches base fields, so calling Reset on an instance of this class leaves balance,
  /// hostMessageId, networkId, settleDate and trace as they were, while ResetDebitFields clears
  /// both sets.
  /// </summary>
  internal class DebitResponseData : ResponseData2
  {
    private TextBuffer balance = new TextBuffer();
    private TextBuffer hostMessageId = new TextBuffer();
    private TextBuffer networkId = new TextBuffer();
    private TextBuffer settleDate = new TextBuffer();
    private TextBuffer trace = new TextBuffer();

    public DebitResponseData()
    {
      // Clears the five debit buffers and then runs Reset again for the base fields, which the
      // base constructor has already cleared once.
      this.ResetDebitFields();
    }

    public string GetBalance()
    {
      return this.balance.S();
    }

    public string GetHostMessageId()
    {
      return this.hostMessageId.S();
    }

    public string GetNetworkId()
    {
      return this.networkId.S();
    }

    public string GetSettleDate()
    {
      return this.settleDate.S();
    }

    public string GetTrace()
    {
      return this.trace.S();
    }

    protected internal int SetBalance(string d)
    {
      return this.balance.g(d);
    }

    protected internal int SetHostMessageId(string d)
    {
      return this.hostMessageId.g(d);
    }

    protected internal int SetNetworkId(string d)
    {
      return this.networkId.g(d);
    }

    protected internal int SetSettleDate(string d)
    {
      return this.settleDate.g(d);
    }

    protected internal int SetTrace(string d)
    {
      return this.trace.g(d);
    }

    /// <summary>
    /// Clears the debit fields, then the base fields through Reset, whose result (always 0) it returns.
    /// </summary>
    public int ResetDebitFields()
    {
      // The two groups share no state, so clearing the debit buffers before the base ones does not
      // change the result.
      this.balance.q();
      this.hostMessageId.q();
      this.networkId.q();
      this.settleDate.q();
      this.trace.q();
      return this.Reset();
    }
  }

  /// <summary>
  /// Passes a new Object to the base constructor each time, so no two instances receive the same
  /// argument.
  /// </summary>
  internal class DataRecordBase : IEngineAccess
  {
    /// <summary>
    /// index is public and read on every call, so replacing it changes all later lookups.
    /// </summary>
    public int LocateEntry(string e)
    {
      // Does no null or empty check of its own and passes the string as given, so what happens on
      // null or empty input is decided by D alone.
      return this.index.D(e);
    }

    /// <summary>
    /// Field initializers run before the base constructor call, so index already exists while the
    /// base constructor runs. Because the field is public, callers can replace it at any time.
    /// </summary>
    public StringHelper index = new StringHelper();

    public DataRecordBase()
      : base(new Object())
    {
    }
  }
} //*** End Package ***
