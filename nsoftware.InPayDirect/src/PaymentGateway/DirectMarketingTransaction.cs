/*
 * Runs card authorization, capture and void requests with industry type 1, and passes status,
 * error and connection events to the owner when it implements IFdmsComponent. ResetState sets the
 * industry type. Each send method clears the response fields and sets AuthorizationType before the
 * request goes out. ValidateRequiredFields checks the card data before the base checks run.
 * HotelTransaction derives from this class and replaces most of these members.
 */
namespace PaymentGateway {
	#region DirectMarketingTransaction

	using System;
	using System.Security.Cryptography;
	using System.Windows.Forms;

	class DirectMarketingTransaction : CardTransaction4
	{
		private IFdmsComponent component=null;
		
		#region Constructor

		public DirectMarketingTransaction (object owner, object host) : base(owner, host)
		{
			// An owner that does not implement IFdmsComponent leaves component null, and every
			// event override below then drops its event.
			if (owner is IFdmsComponent) component = (IFdmsComponent)owner;
			try
			{
				// An EngineException from ResetState is swallowed, so construction still succeeds.
				// ResetState is virtual, so a subclass's override runs here as well.
				ResetState();
			}
			catch (EngineException) {}
		}
		#endregion

		#region Overridden Events Management

		public override void LogMessage(string message)
		{
			if (component!=null) component.FireStatus(message);
		}

		public override void OnError(int code, string description)
		{
			if (component!=null) component.FireError(code, description);
		}

		public override void OnConnected(int code, string description)
		{
			if (component!=null) component.FireConnected(code, description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (component!=null) component.FireDisconnected(code, description);
		}

		#endregion

		#region Overridden Methods
		
		public override int ResetState()
		{
			base.ResetState();
			SetIndustryType(1);
			return 0;
		}

		public virtual int Authorize()
		{
			int res = 0;
			ClearResponseFields();
			// Authorize, Capture and Void differ only in AuthorizationType (1, 4 and 5). The send
			// goes through a cast to FdmsTransaction, so HotelTransaction's own SendRequest, which
			// only returns CardBrandCode, is not what runs.
			AuthorizationType = 1;
			((FdmsTransaction)this).SendRequest();
			return res;
		}

		public virtual int Capture()
		{
			int res = 0;
			ClearResponseFields();
			AuthorizationType = 4;
			((FdmsTransaction)this).SendRequest();
			return res;
		}

		public virtual int Void()
		{
			int res = 0;
			ClearResponseFields();
			AuthorizationType = 5;
			((FdmsTransaction)this).SendRequest();
			return res;
		}

		public override int ValidateRequiredFields()
		{
			if(GetIndustryType() == 4)
			{
				throw new EngineException(593, "You cannot send Direct Marketing transactions with this component.");
			}

			// The card data required depends on IsCardPresent. When it is true, D of AccountNumber
			// must be nonzero. Otherwise D of Track1 must be nonzero. Only then do the base checks
			// run.
			if(Card.IsCardPresent())
			{
				if(((IEngineAccess)this).D(Card.AccountNumber()) == 0)
				{
					throw new EngineException(593, "You must set a CardNumber and expiration date for manually keyed transactions.");
				}
			}
			else
			{
				if(((IEngineAccess)this).D(Card.Track1()) == 0)
				{
					throw new EngineException(593, "You must set MagneticStripe data when attempting this transaction.");
				}
			}

			return base.ValidateRequiredFields();
		}

		protected internal override string ReadSetting(FieldReader reader)
		{
			// The GetTransArmorToken setting requests a token from the same card data that
			// validation checks: account number and expiry when IsCardPresent is true, otherwise
			// Track1. It returns an empty string rather than a value.
			if(reader.c("GetTransArmorToken"))
			{
				if(Card.IsCardPresent())
				{		
					RequestTokenDetailed(Card.EntryDataSource(), Card.AccountNumber(), Card.ExpirationMonth(), Card.ExpirationYear(), true);	
				}
				else
				{
					RequestToken(Card.EntryDataSource(), Card.Track1(), true);
				}
				
				return "";
			}
	
			return base.ReadSetting(reader);
		}
		#endregion Overridden Methods
	}

	#endregion DirectMarketingTransaction
}
