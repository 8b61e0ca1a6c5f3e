/*
 * Credit card transaction that adds healthcare amounts, 3-D Secure XID and CAVV values and a
 * settlement-mode override on top of PaymentTransaction. The constructor resets the transaction.
 * If the first argument implements IComponentCore2, it is kept as the event host so error and
 * packet callbacks reach it. ReadSetting reads or stores the extra values by name.
 * ValidateRequiredFields applies the amount and settlement-mode rules before the base checks, and
 * DebitKsn copies the current response values into a new record.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PaymentGateway {
#pragma warning disable 0184
#pragma warning disable 0168

  /// <summary>
  /// Credit card transaction that adds healthcare amounts, 3-D Secure XID/CAVV and a
  /// settlement-mode override to the base.
  /// </summary>
  internal sealed class CreditTransaction2 : PaymentTransaction {
    /// <summary>
    /// Null unless the first constructor argument implements IComponentCore2; in that case the
    /// three callbacks do nothing.
    /// </summary>
    private IComponentCore2 host;
    /// <summary>
    /// When true, ValidateRequiredFields lets industry types 3 and 4 send credit card transactions
    /// outside terminal capture. It is set through the DebugOverrideSettleModeCheck setting and
    /// cleared by every ResetTransaction.
    /// </summary>
    internal bool debugOverrideSettleModeCheck;

    #region Accessors
    public CreditTransaction2(object pValue, object pValue2) : base(pValue, pValue2) {
      // A reset failure is caught and ignored so the object is still built; fields set before the
      // throw keep their values.
      try {
        ResetTransaction();
      }
      catch (EngineException e) {
      }
      if (pValue is IComponentCore2) {
        this.host = ((IComponentCore2)pValue);
      }
    }

    /// <summary>
    /// Forwards to the host's error event when a host was attached; without one the error is
    /// dropped.
    /// </summary>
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
    public override int ResetTransaction() {
      // The override is cleared before the base reset, so it never carries over from one
      // transaction to the next.
      debugOverrideSettleModeCheck = false;

      // Industry type 0 is set after the base reset, so it replaces whatever the base left there.
      base.ResetTransaction();
      SetIndustryType(0);
      return 0;
    }

    /// <summary>
    /// Builds a new ChargeResponseData from the current response values on each call, so it should
    /// be read after the response is parsed. The four balance fields come straight from the
    /// response buffers.
    /// </summary>
    public ChargeResponseData DebitKsn() {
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

    /// <summary>
    /// Returns the Level2Info held by the base; SetRecord replaces it.
    /// </summary>
    public Level2Data CustomerName() {
      return base.Level2Info;
    }

    public void SetRecord(Level2Data pValue) {
      base.Level2Info = pValue;
    }

    protected internal override string ReadSetting(FieldReader pValue) {
      // Each option returns its current value when y() is true and stores a new value otherwise.
      // Unknown names go to the base class.
      if (pValue.c("Healthcare") == true) {
        // Booleans are reported as the strings True and False.
        if (pValue.y()) return HealthcareMode ? "True" : "False";
        HealthcareMode = pValue.I();
      }
      else if (pValue.c("MedicalItemsTotal") == true) {
        if (pValue.y()) return MedicalItemsTotal.S();
        MedicalItemsTotal.g(pValue.c());
      }
      else if (pValue.c("PrescriptionItems") == true) {
        if (pValue.y()) return VisionAmount.S();
        VisionAmount.g(pValue.c());
      }
      else if (pValue.c("VisionItems") == true) {
        if (pValue.y()) return DentalAmount.S();
        DentalAmount.g(pValue.c());
      }
      else if (pValue.c("ClinicItems") == true) {
        if (pValue.y()) return PrescriptionAmount.S();
        PrescriptionAmount.g(pValue.c());
      }
      else if (pValue.c("DentalItems") == true) {
        if (pValue.y()) return ClinicalAmount.S();
        ClinicalAmount.g(pValue.c());
      }
      else if (pValue.c("XID") == true) {
        if (pValue.y()) return XidValue();
        SetXidValue(pValue.c());
      }
      else if (pValue.c("CAVV") == true) {
        if (pValue.y()) return CavvValue();
        SetCavvValue(pValue.c());
      }
      else if (pValue.c("ResponseCAVVCode") == true) {
        // This value can only be read; a store request falls through and returns an empty string.
        if (pValue.y()) return ResponseCavvCode();
      }
      else if (pValue.c("DebugOverrideSettleModeCheck") == true) {
        if (pValue.y()) return debugOverrideSettleModeCheck ? "True" : "False";
        debugOverrideSettleModeCheck = pValue.I();
      }
      else return base.ReadSetting(pValue);
      // Every store ends here, so a successful write returns an empty string.
      return "";
    }

    public override int ValidateRequiredFields() {
      // An amount is required for every type except 4.
      if (0 == ((IEngineAccess)this).D(TransactionAmount()) && TransactionType() != 4) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
      // SettlementMode 1 is terminal capture. It rules out types 2, 3 and 4, needs a non-zero
      // sequence number, does not allow duplicate checking and does not allow debit cards.
      if (SettlementMode() == 1) {
        // For example, type 2 with SettlementMode 1 throws here before the sequence number is
        // looked at.
        if (TransactionType() == 3 || TransactionType() == 2 || TransactionType() == 4) {
          throw new EngineException(593, "Credit, Void, and Capture transactions are not supported in this SettlementMode.");
        }
        // For example, a type 0 transaction in SettlementMode 1 with SequenceNumber 0 fails here.
        if (0 == SequenceNumber()) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");
        if (0 != this.DuplicateIndicator()) throw new EngineException(593, "Duplicate Checking must be disabled (do not send indicator) when using the Terminal Capture SettlementMode.");
        if (HasDebitCard()) throw new EngineException(593, "Debit, EBT, and Stored Value transactions must be sent with the smHostCapture SettlementMode.");
      }
      else if ((IndustryType() == 3 || IndustryType() == 4) && !HasDebitCard()) {
        if (!debugOverrideSettleModeCheck) {
          throw new EngineException(593, "The Hotel and Restaurant IndustryTypes require SettlementMode be set to Terminal Capture for credit card transactions.");
        }
      }

      // The base checks run only after every rule above passes, so the first failure here is the
      // error reported.
      return base.ValidateRequiredFields();
    }
    #endregion

  }
#pragma warning restore 0168
#pragma warning restore 0184
}
