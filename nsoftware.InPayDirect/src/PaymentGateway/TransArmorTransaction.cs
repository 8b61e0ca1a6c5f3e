/*
 * Sends TransArmor card requests through the FDMS transaction base class and forwards connection,
 * error and status events to an IFdmsComponent2 owner when one is given. Construction resets
 * state, setting entry data source and industry type to 4 and transaction type to 0. GetCard,
 * GetRequestType and GetReference each clear response fields, choose authorization type 1, 4 or 5,
 * then send the request. ValidateRequiredFields demands a card number and a present card before
 * the base checks run.
 */
namespace PaymentGateway
{
	internal sealed class TransArmorTransaction : CardTransaction4
	{ 
		private IFdmsComponent2 owner = null;

		public TransArmorTransaction(object source, object settings) : base(source, settings)
		{ 
			if (source is IFdmsComponent2)
			{ 
				this.owner = (IFdmsComponent2)source;
			} 

            // An EngineException from the initial reset is swallowed, so construction still
            // completes.
            try
            {
                this.ResetState();
            }
            catch (EngineException)
            {
            } 
		}

		public override void OnDisconnected(int i, string j) 
		{ 
			if (this.owner != null)
			{ 
				this.owner.FireDisconnected(i, j);
			} 
		}

		public override void OnError(int i, string j)
		{ 
			if (this.owner != null)
			{ 
				this.owner.FireError(i, j);
			} 
		}

		public override void LogMessage(string text)
		{ 
			if (this.owner != null)
			{ 
				this.owner.FireStatus(text);
			} 
		}

		public override void OnConnected(int i, string j)
		{ 
			if (this.owner != null)
			{ 
				this.owner.FireConnected(i, j);
			} 
		}

		public int BuildRequest()
		{ 
			return this.GetTransactionType();
		} 

		public int ApplyCode(int actionCode)
		{ 
			return this.SetTransactionType(actionCode);
		} 

		public int GetCard()
		{ 
			this.ClearResponseFields();
			this.AuthorizationType = 1;
			((FdmsTransaction)this).SendRequest();
			return 0;
		} 

		public int GetRequestType()
		{ 
			this.ClearResponseFields();
			this.AuthorizationType = 4;
			((FdmsTransaction)this).SendRequest();
			return 0;
		} 

		public int GetReference()
		{ 
			this.ClearResponseFields();
			this.AuthorizationType = 5;
			((FdmsTransaction)this).SendRequest();
			return 0;
		} 

		public override int ResetState()
		{ 
			base.ResetState();
			this.Card.SetEntryDataSource(4);
			this.SetIndustryType(4);
			this.SetTransactionType(0);
			return 0;
		} 

		protected internal override string ReadSetting(FieldReader str)
		{ 
			// Requests a token from the current card fields without checking str.y(), and always
			// returns an empty string.
			if (str.c("GetTransArmorToken"))
			{ 
                this.RequestTokenDetailed(this.Card.EntryDataSource(), this.Card.AccountNumber(), this.Card.ExpirationMonth(), this.Card.ExpirationYear(), false);
                return "";
			}  
			
			return base.ReadSetting(str);
		} 

		public override int ValidateRequiredFields()
		{ 
			// Passes only when D returns non-zero for the account number; otherwise error 593 is
			// thrown.
			bool flag = !(((IEngineAccess)this).D(this.Card.AccountNumber()) == 0);
			if (!flag)
			{ 
				throw new EngineException(593, "You must specify a CardNumber.");
			} 
			
			// Next requires IsCardPresent to be true, with the same error code 593 but a different
			// message.
			flag = this.Card.IsCardPresent();
			if (!flag)
			{
				throw new EngineException(593, "Direct Marketing transactions must be manually keyed.");
			} 
			
			return base.ValidateRequiredFields();
		}
	}
}
