using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PaymentGateway {
#pragma warning disable 0184
#pragma warning disable 0168

  /// <summary>
  /// PIN debit transaction limited to the retail, restaurant and hotel industry types.
  /// </summary>
  internal sealed class PtDebitTransaction : PaymentTransaction {

    private PtDebitHost host;
    internal static char[] fieldSeparators;

    #region Accessors
    public PtDebitTransaction(object pValue, object pValue2) : base(pValue, pValue2) {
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

      rc = Card.g(pValue);
      Card.D(1);
      return rc;
    }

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
      return Card.Q();
    }

    public override int ResetTransaction() {
      base.ResetTransaction();
      // Industry 0 passes the check in the SetIndustryType override. PIN capability is set again
      // after the base reset.
      SetIndustryType(0);
      Card.D(1);
      SetPinCapability(1);
      return 0;
    }

    public ChargeResponseData AvsFlag() {
      ChargeResponseData rc = new ChargeResponseData();
      rc.I(ResponseDate());
      rc.bC(ResponseAvsData());
      rc.g(BatchTransactionCount());
      rc.r(ResponseType());
      
      rc.N(ResponseTime());
      
      rc.bN(ResponseCavvCode());
      rc.p(CvvResponseCode());
      rc.S(BatchDetail());
      
      rc.bI(BatchHeader());
      rc.bb(ResponseCardCode());
      rc.M(ResponseStatus());
      rc.J(ResponseMessage());
      rc.W(AuthorizedAmount());
      rc.Q(ResponseAuthCode());
      
      rc.bF(ResponseVelocityCode());
      rc.bd(AvsResponseCodeValue());
      
      rc.bo(responseBalanceAmount1.S());
      rc.bH(responseBalanceCurrency1.S());
      rc.bT(responseBalanceAmount2.S());
      rc.bU(responseBalanceCurrency2.S());
      
      return rc;
    }

    public override int ValidateRequiredFields() {
      if (0 == ((IEngineAccess)this).D(TransactionAmount()) && TransactionType() != 4) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
      // A non-zero sequence number is required for every transaction.
      if (0 == SequenceNumber()) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");

      return base.ValidateRequiredFields();
    }
    #endregion

  }
#pragma warning restore 0168
#pragma warning restore 0184
}
