/*
 * Healthcare payment request that keeps the industry type to 0, 1 or 2 and carries a set of
 * healthcare amounts on top of PaymentTransaction. SetClinicAmount acts as the switch: a non-empty
 * total turns HealthcareMode on, and an empty one turns it off and clears the four sub-amounts.
 * ValidateRequiredFields adds the terminal-capture rules for settlement mode 1 before the base
 * checks, and BuildRecord copies the response into a new HealthCareData.
 */
using System;
namespace PaymentGateway
{
	   internal sealed class HealthCareRequest : PaymentTransaction
	   {
		     /// <summary>
		     /// Null unless the owner implements IPaymentComponent4, in which case errors and
		     /// packet bytes are forwarded to it.
		     /// </summary>
		     IPaymentComponent4 component;
		    public HealthCareRequest (object owner, object app): base(owner, app)
		    {    
			    try {         
				    ResetTransaction();         
			    }      catch (EngineException) {}
			    if (owner is IPaymentComponent4) {
				    this.component = (IPaymentComponent4) owner;
			    }
		    }

		    public override void OnError(int errorcode, string description)
		 	{
				    if (this.component != null) component.FireError(errorcode, description);
		 	}

		    public override void OnRequestBytes(byte[] buf)
		 	{
				    if (this.component != null) component.FireDataPacketIn(buf);
		 	}

		    public override void OnResponseBytes(byte[] buf)
		 	{
				    if (this.component != null) component.FireDataPacketOut(buf);
		 	}

		    /// <summary>
		    /// SetIndustryType(0) goes through this class's own override, so the reset is bound by
		    /// the same 0–2 limit as callers.
		    /// </summary>
		    public override int ResetTransaction()
		    {
			    base.ResetTransaction();
			    SetIndustryType(0);
			    return 0;
		    }

		    /// <summary>
		    /// The getters and setters here pair by field rather than by name. CustomerName and
		    /// SetIsPartialPayment share AllowPartialAuths. IndustryType and SetDentalAmount share
		    /// ClinicalAmount, GoodsIndicator and SetAvsFlag share PrescriptionAmount, and
		    /// PrescriptionAmount2 and SetPrescriptionAmount share VisionAmount. BillingPostalCode
		    /// and SetCardholderCode share DentalAmount, and ClinicAmount and SetClinicAmount share
		    /// MedicalItemsTotal.
		    /// </summary>
		    public bool CustomerName() {
			    return AllowPartialAuths;
		    }

		    public string IndustryType() {
			    return ClinicalAmount.S();
		    }

		    public string GoodsIndicator() {
			    return PrescriptionAmount.S();
		    }

		    public string PrescriptionAmount2() {
			    return this.VisionAmount.S();
		    }

		    public string ClinicAmount() {
			    return MedicalItemsTotal.S();
		    }

		    public string BillingPostalCode() {
			    return DentalAmount.S();
		    }

		    public int SetIsPartialPayment(bool b) {
			    AllowPartialAuths = b ? true : false;
			    return 0;
		    }

		    public int SetDentalAmount(string b) {
			    return Validator.B(ClinicalAmount, b, 9, 4);
		    }

		    public int SetAvsFlag(string b) {
			    return Validator.B(PrescriptionAmount, b, 9, 4);
		    }

		    public int SetPrescriptionAmount(string b) {
			    return Validator.B(VisionAmount, b, 9, 4);
		    }

		    /// <summary>
		    /// Unlike the other amount setters, this stores DentalAmount directly through g,
		    /// without the Validator.B call with 9 and 4.
		    /// </summary>
		    public int SetCardholderCode(string b) {
			    return DentalAmount.g(b);
		    }

		    /// <summary>
		    /// Always returns 0, whatever Validator.B reports. If MedicalItemsTotal.v() is then 0,
		    /// HealthcareMode is turned off and empty strings are passed to the four sub-amount
		    /// setters; any other result turns HealthcareMode on.
		    /// </summary>
		    public int SetClinicAmount(string b) {
			    int retVal = 0;
			    Validator.B(MedicalItemsTotal, b, 9, 4);
			    if (MedicalItemsTotal.v() == 0) {
				    HealthcareMode = false;
				    this.SetDentalAmount("");
				    this.SetAvsFlag("");
				    this.SetPrescriptionAmount("");
				    this.SetCardholderCode("");
			    }
			    else HealthcareMode = true;
			    return retVal;
		    }

		    /// <summary>
		    /// Only 0, 1 and 2 are passed to the base; any other value throws 593 without changing
		    /// the current type.
		    /// </summary>
		    public override int SetIndustryType(int ind)
		    {
			    switch(ind)
			    {
			    case 0:
			    case 1:
			    case 2:
				    return base.SetIndustryType(ind);
			    default:
				    throw new EngineException(593, "IndustryType not supported by the PTHealthCare component.");
			    }
		    }

		    /// <summary>
		    /// OrderReference returns the first response balance amount and ChainCode returns the
		    /// response AVS data; BuildRecord uses both of them.
		    /// </summary>
		    public string OrderReference() {
			    return responseBalanceAmount1.S();
		    }

		    public string ChainCode() {
			    return this.responseAvsData.S();
		    }

		    /// <summary>
		    /// Builds a fresh HealthCareData on each call. Its Balance comes from the response AVS
		    /// data through ChainCode, and its OrderReference and BalanceAmount1 both come from the
		    /// first response balance amount.
		    /// </summary>
		    public HealthCareData BuildRecord()
		    {
			    HealthCareData temp = new HealthCareData();
			    temp.SetResponseDate((this.ResponseDate()));
			    temp.SetBalance(ChainCode());
			    temp.SetBatchTransactionCount((this.BatchTransactionCount()));
			    temp.SetResponseType((this.ResponseType()));
			    temp.SetResponseTime((this.ResponseTime()));
			    temp.SetCavvCode((this.ResponseCavvCode()));
			    temp.SetCvvResponseCode((this.CvvResponseCode()));
			    temp.SetBatchDetail((this.BatchDetail()));
			    temp.SetBatchHeader((this.BatchHeader()));
			    temp.SetCardCode((this.ResponseCardCode()));
			    temp.SetStatus((this.ResponseStatus()));
			    temp.SetMessage((this.ResponseMessage()));
			    temp.SetAuthorizedAmount((this.AuthorizedAmount()));
			    temp.SetAuthCode((this.ResponseAuthCode()));
			    temp.SetVelocityCode((this.ResponseVelocityCode()));
			    temp.SetAvsResponseCode((this.AvsResponseCodeValue()));
			    temp.SetBalance(ChainCode());
			    temp.SetOrderReference(OrderReference());
			    temp.SetBalanceAmount1((this.responseBalanceAmount1.S()));
			    temp.SetBalanceCurrency1((this.responseBalanceCurrency1.S()));
			    temp.SetBalanceAmount2((this.responseBalanceAmount2.S()));
			    temp.SetBalanceCurrency2((this.responseBalanceCurrency2.S()));
			    return temp;
		    }
		    /// <summary>
		    /// Example: with SettlementMode 1 and TransactionType 4, an empty amount passes the
		    /// first check but the type check then throws. In mode 1 the request also needs a
		    /// non-zero SequenceNumber and duplicate indicator 0.
		    /// </summary>
		    public override int ValidateRequiredFields()
		    {
			    if (((IEngineAccess)this).D(TransactionAmount()) == 0 && TransactionType() != 4) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
			    if (SettlementMode() == 1) {
				    if (TransactionType() == 3 || TransactionType() == 2 || TransactionType() == 4) {
					    throw new EngineException(593, "Credit, Void, and Capture transactions are not supported in this SettlementMode.");
				    }
				    if (SequenceNumber() == 0) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");
				    if (this.DuplicateIndicator() != 0) throw new EngineException(593, "Duplicate Checking must be disabled (do not send indicator) when using the Terminal Capture SettlementMode.");
			    }
			    return base.ValidateRequiredFields();
		    }
		}
}
