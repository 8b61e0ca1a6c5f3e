/*
 * PIN debit transaction that accepts only industry types 0, 3 and 4. The constructor resets the
 * transaction and attaches the first argument as the event host when it is a PtDebitHost.
 * ResetTransaction goes through the SetIndustryType override. SetBillingPostalCode parses its
 * argument as card track data instead of storing a postal code. ValidateRequiredFields checks the
 * amount and sequence number before the base checks, and AvsFlag copies the response values into a
 * new record.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PaymentGateway {
#pragma warning disable 0184
#pragma warning disable 0168

  /// <summary>
  /// PIN debit transaction limited to the retail, restaurant and hotel industry types.
  /// </summary>
  internal sealed class PtDebitTransaction : PaymentTransaction {

    /// <summary>
    /// Null unless the first constructor argument is a PtDebitHost; in that case the error and
    /// packet callbacks do nothing.
    /// </summary>
    private PtDebitHost host;
    internal static char[] fieldSeparators;

    #region Accessors
    public PtDebitTransaction(object pValue, object pValue2) : base(pValue, pValue2) {
      // Reset failures are swallowed so construction completes, and fields set before the throw
      // keep their values.
      try {
        ResetTransaction();
      }
      catch (EngineException e) {
      }
      if (pValue is PtDebitHost) {
        this.host = ((PtDebitHost)pValue);
      }
    }

    public override void OnError(int pValue, string pValue2) {
      if (this.host != null) this.host.FireError(pValue, pValue2);
    }

    public override void OnRequestBytes(byte[] pValue) {
      if (this.host != null) this.host.FireDataPacketIn(pValue);
    }

    public override void OnResponseBytes(byte[] pValue) {
      if (this.host != null) this.host.FireDataPacketOut(pValue);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Writes into the card field rather than a postal code, and sets Card.D to 1 on every call.
    /// </summary>
    public int SetBillingPostalCode(string pValue) {
      int rc;

      // The ParseTrack result is returned as is, and the entry data source is set to 1 whatever
      // that result is.
      rc = Card.ParseTrack(pValue);
      Card.SetEntryDataSource(1);
      return rc;
    }

    /// <summary>
    /// Rejects anything but 0, 3 and 4 before the base sees it; for example, 1 throws error 593 and
    /// leaves the stored type unchanged.
    /// </summary>
    public override int SetIndustryType(int pValue) {
      switch (pValue) {
        case 0: /* Retail */
        case 3: /* Restaurant */
        case 4: /* Hotel */
          break;
        default:
          throw new EngineException(593, "Selected IndustryType not supported by the PTDebit component.");
      }
      return base.SetIndustryType(pValue);
    }

    public string GetCardTrack() {
      return Card.Track1();
    }

    public override int ResetTransaction() {
      base.ResetTransaction();
      // Industry 0 passes the check in the SetIndustryType override. PIN capability is set again
      // after the base reset.
      SetIndustryType(0);
      // Entry data source and PIN capability are set after the base reset so its defaults do not
      // stay.
      Card.SetEntryDataSource(1);
      SetPinCapability(1);
      return 0;
    }

    /// <summary>
    /// Builds a new ChargeResponseData from the current response values on each call, including the
    /// four balance buffers.
    /// </summary>
    public ChargeResponseData AvsFlag() {
      ChargeResponseData rc = new ChargeResponseData();
      rc.SetResponseDate(ResponseDate());
      rc.SetAvsData(ResponseAvsData());
      rc.SetBatchTransactionCount(BatchTransactionCount());
      rc.SetResponseType(ResponseType());
      
      rc.SetResponseTime(ResponseTime());
      
      rc.SetCavvCode(ResponseCavvCode());
      rc.SetCvvResponseCode(CvvResponseCode());
      rc.SetBatchDetail(BatchDetail());
      
      rc.SetBatchHeader(BatchHeader());
      rc.SetCardCode(ResponseCardCode());
      rc.SetStatus(ResponseStatus());
      rc.SetMessage(ResponseMessage());
      rc.SetAuthorizedAmount(AuthorizedAmount());
      rc.SetAuthCode(ResponseAuthCode());
      
      rc.SetVelocityCode(ResponseVelocityCode());
      rc.SetAvsResponseCode(AvsResponseCodeValue());
      
      rc.SetBalanceAmount1(responseBalanceAmount1.S());
      rc.SetBalanceCurrency1(responseBalanceCurrency1.S());
      rc.SetBalanceAmount2(responseBalanceAmount2.S());
      rc.SetBalanceCurrency2(responseBalanceCurrency2.S());
      
      return rc;
    }

    public override int ValidateRequiredFields() {
      // An amount is required unless TransactionType is 4.
      if (0 == ((IEngineAccess)this).D(TransactionAmount()) && TransactionType() != 4) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
      // A non-zero sequence number is required for every transaction.
      if (0 == SequenceNumber()) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");

      // Base checks run only after both rules here pass.
      return base.ValidateRequiredFields();
    }
    #endregion

  }
#pragma warning restore 0168
#pragma warning restore 0184
}
