/*
 * Builds and submits adjustment requests against an earlier approval. Increment sends transaction
 * type 23 and SetPostalCode sends type 24, and each first runs PrepareAdjustment to pin the
 * industry, duplicate and settlement settings and store the approval code. The same two type codes
 * change what the overridden writers emit: TransactionCode picks the code string, WriteEmvData
 * swaps the base block for the approval code, and WriteTrailerFields leaves out P8 for type 24 and
 * RN for type 23. Errors and packet bytes go to the owner when it is an IHostComponent, and
 * AvsFlag copies the response fields into a new ChargeResponseData.
 */
using System;
namespace PaymentGateway
{
	   internal sealed class AdjustmentRequest2 : PaymentTransaction
	   {
		     /// <summary>
		     /// Set only when the owner implements IHostComponent; otherwise it stays null and the
		     /// three On* hooks below drop errors and packet bytes.
		     /// </summary>
		     IHostComponent component;
		    public AdjustmentRequest2 (object owner, object app) : base(owner, app)
		    {    
			    // An EngineException from the reset is discarded so the object is still built;
			    // other exception types still propagate.
			    try {         
				    ResetTransaction();         
			    }      catch (EngineException) {}
			    if (owner is IHostComponent) {
			    this.component = (IHostComponent) owner;
			    }
		    }

		    public override void OnError(int errorcode, string description)
		 	{
				    if (this.component != null) this.component.FireError(errorcode, description);
		 	}

		    public override void OnRequestBytes(byte[] buf)
		 	{
				    if (this.component != null) this.component.FireDataPacketIn(buf);
		 	}

		    public override void OnResponseBytes(byte[] buf)
		 	{
				    if (this.component != null) this.component.FireDataPacketOut(buf);
		 	}

		    public HotelInfo LodgingInfo(){
			    return HotelProperty;
		    }
		    public void SetLodgingInfo(HotelInfo value){
			    this.HotelProperty = value;
		    }

		    /// <summary>
		    /// Defaults every adjustment to industry type 4, duplicate indicator 0 and settlement
		    /// mode 1 after the base reset.
		    /// </summary>
		    public override int ResetTransaction()
		    {
			    base.ResetTransaction();
			    SetIndustryType(4);
			    SetDuplicateIndicator(0);
			    SetSettlementMode(1);
			    return 0;
		    }

		    /// <summary>
		    /// Reapplies the reset defaults, because a caller may have changed them since the last
		    /// reset, then stores the approval code and, for a card that is not present, fills the
		    /// card fields from track 1. Always returns 0, so callers rely on the thrown exception
		    /// for failure.
		    /// </summary>
		    private int PrepareAdjustment(string approval_code){
			    SetIndustryType(4);
			    SetDuplicateIndicator(0);
			    SetSettlementMode(1);
			    // Throws 593 when D returns 0 for the approval code, before anything is stored.
			    if (((IEngineAccess)this).D(approval_code) == 0) {
				    throw new EngineException(593, "You must pass the approval code from the original transaction to be incremented or reversed.");
			    }

			    SetApprovalCode(approval_code);
			    // Runs only for a card that is not present and has track 1 text that D measures
			    // above 0; a present card keeps the account and expiry it already has.
			    if (!Card.IsCardPresent() && ((IEngineAccess)this).D(Card.Track1()) > 0) {
				    // W must receive the track before nF runs, and both must run before O, J and u
				    // are read into the card.
				    SettlementEngine.W(Card.Track1());
				    SettlementEngine.nF();
				    Card.SetAccountNumber(SettlementEngine.O());
				    Card.SetExpirationMonth(SettlementEngine.J());
				    Card.SetExpirationYear(SettlementEngine.u());
				    // Marks the card's entry data source as 4, since its data now comes from the
				    // parsed track.
				    Card.SetEntryDataSource(4);
			    }
			    return 0;
		    }

		    /// <summary>
		    /// PrepareAdjustment runs first so the brand check below reads the account number,
		    /// which may just have been copied from track 1.
		    /// </summary>
		    public int Increment(string approval_code){
			    PrepareAdjustment(approval_code);
			    int type= CardBrand.O(Card.AccountNumber());
			    // Only CardBrand.O results 1, 2 and 7 reach submission; every other value throws
			    // 593.
			    if (type != 1 && type != 7 && type != 2) {
				    throw new EngineException(593, "You may only increment ChaseNet, Mastercard, and Visa transactions.");
			    }
			    TransactionTypeCode=23;
			    return base.SubmitTransaction();
		    }

		    /// <summary>
		    /// Submits transaction type 24, which TransactionCode turns into "09". Brand results 3,
		    /// 10 and 8 are rejected and every other value is allowed, so this check is looser than
		    /// the one in Increment.
		    /// </summary>
		    public int SetPostalCode(string approval_code){
			    PrepareAdjustment(approval_code);
			    int type= CardBrand.O(Card.AccountNumber());
			    if (type == 3 || type == 10 || type == 8) {
				    throw new EngineException(593, "You may only reverse ChaseNet, Discover/JCB/Diners, Mastercard, and Visa transactions.");
			    }
			    TransactionTypeCode=24;
			    return base.SubmitTransaction();
		    }

		    /// <summary>
		    /// For types 23 and 24 the base block is replaced by a 0x1c byte, the approval code
		    /// written through k with 6, and two more 0x1c bytes; every other type uses the base
		    /// output.
		    /// </summary>
		    public override int WriteEmvData(RecordWriter2 node)
		    {
			    if (TransactionTypeCode == 23 || TransactionTypeCode == 24) {
				    node.Z(Convert.ToByte(0x1c));
				    node.k(ApprovalCode(), 6);
				    node.Z(Convert.ToByte(0x1c));
				    node.Z(Convert.ToByte(0x1c));
				    return 0;
			    }
			    return base.WriteEmvData(node);
		    }

		    public override string TransactionCode()
		    {
			    if (TransactionTypeCode == 23) return "08"; // increment
			    if (TransactionTypeCode == 24) return "09"; // reverse
			    return base.TransactionCode();
		    }

		    public ChargeResponseData AvsFlag()
		    {
			    ChargeResponseData temp = new ChargeResponseData();
			    temp.SetResponseDate((this.ResponseDate()));
			    temp.SetAvsData((this.ResponseAvsData()));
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
			    temp.SetBalanceAmount1((this.responseBalanceAmount1.S()));
			    temp.SetBalanceCurrency1((this.responseBalanceCurrency1.S()));
			    temp.SetBalanceAmount2((this.responseBalanceAmount2.S()));
			    temp.SetBalanceCurrency2((this.responseBalanceCurrency2.S()));
			    return temp;
		    }

		    /// <summary>
		    /// Writes the optional groups that follow the card data, each closed by a 0x1c byte.
		    /// CV/PI/VF is written only for a present card, P8 is left out for type 24, CD only
		    /// when customer-defined data is set, and RN is left out for type 23 and when
		    /// RecordNumber is empty.
		    /// </summary>
		    public override int WriteTrailerFields(RecordWriter2 node) {
			    RequireCard();	
			    if (this.Card.IsCardPresent()) {
				    int cc = ((IEngineAccess)this).D(this.Card.CardholderName());
				    // Example: with a present card, CvvPresence 2 and a cardholder name that D
				    // measures as 0, the output is "CV", "PI", the byte '2' and a 0x1c byte, with
				    // no VF part.
				    if(cc > 0 || this.Card.CvvPresence() == 9 || this.Card.CvvPresence() == 2) {
					    ((RecordWriter2)node).r("CV");
					    ((RecordWriter2)node).r("PI");
					    // Adding '0' to the presence value yields its digit character, so 1
					    // becomes '1'; this assumes a single-digit value.
					    node.Z(Convert.ToByte(this.Card.CvvPresence() + '0'));
					    if (cc > 0 && this.Card.CvvPresence() == 1) {
						    ((RecordWriter2)node).r("VF");
						    node.a(cc);
						    ((RecordWriter2)node).r(this.Card.CardholderName());
					    }
					    node.Z(Convert.ToByte(0x1c));
				    }
			    }else node.Z(Convert.ToByte(0x1c));
			    if (TransactionTypeCode != 24) {
				    ((RecordWriter2)node).r("P8");
				    node.f(this.AllowPartialAuths ? '1' : '0');
				    node.f(this.RequestBalanceInfo ? '1' : '0');
				    node.Z(Convert.ToByte(0x1c));
			    }

			    if (this.customerDefinedData.v() > 0) {
				    ((RecordWriter2)node).r("CD");
				    ((RecordWriter2)node).r(this.customerDefinedData.S());
				    node.Z(Convert.ToByte(0x1c));
			    }
			    if (TransactionTypeCode != 23) {
				    if (((IEngineAccess)this).D(RecordNumber()) > 0) {
					    ((RecordWriter2)node).r("RN");
					    node.I(RecordNumber(), 12, ' ');
					    node.Z(Convert.ToByte(0x1c));
				    }
			    }
			    this.WriteEmvTagData(node);
			    return 0;
		    }
		    /// <summary>
		    /// The amount may be empty only for TransactionType 4, but SequenceNumber must be
		    /// non-zero for every adjustment before the base checks run.
		    /// </summary>
		    public override int ValidateRequiredFields()
		    {
			    if (((IEngineAccess)this).D(TransactionAmount()) == 0 && TransactionType() != 4) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
			    if (SequenceNumber() == 0) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");
			    return base.ValidateRequiredFields();
		    }

	}
}
