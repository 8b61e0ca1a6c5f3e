/*
 * Batch inquiry variant of InquiryRequest that forwards errors and packet bytes to an
 * IComponentBase owner and resets to inquiry type 0.
 */
namespace PaymentGateway
{
	   internal sealed class BatchInquiryRequest : InquiryRequest
	   {

			 IComponentBase component;
		    public BatchInquiryRequest (object owner, object app): base(owner, app)
		    {    
			    try {         
				    ResetTransaction();         
			    }      catch (EngineException) {}
			    if (owner is IComponentBase) {
			    this.component= (IComponentBase) owner;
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

		    /// <summary>
		    /// InquiryRequest's reset sets the inquiry type to 1, and this override sets it to 0
		    /// afterwards. WriteBatchHeader returns early for type 0, so this request writes no
		    /// BT/RS group unless a caller sets another type. The base constructor also reaches
		    /// this override through the virtual call, so the reset runs twice during construction.
		    /// </summary>
		    public override int ResetTransaction()
		    {
			    base.ResetTransaction();
			    SetInquiryType(0);
			    return 0;
		    }
	}
}
