/*
 * Two gateway transaction types that build GMF request bodies: a debit bill payment and a credit
 * transaction that carries e-commerce and secure-transaction data (XID, CAVV, UCAF). Each
 * constructor runs ResetState and then ResetFields. Settings arrive by name through ReadSetting
 * and are stored in the class's own buffers, or passed on to GatewayTransaction. WriteRequestBody
 * calls the group builders in a fixed order into one buffer and hands it to WriteGmfEnvelope;
 * TransactionCode and the industry type decide which groups carry data. Status, error, connection
 * and packet callbacks are forwarded to the events object passed as cb, when it has the right
 * type.
 */
using System;
using PaymentGateway;

namespace PaymentGateway
{
	#region INTERNAL Classes
	//----------------------------------------------------------------------------
	internal sealed class BillPaymentTransaction : GatewayTransaction
	{
		#region Property Variables
		/// <summary>
		/// Public industry type, 0 or 1, as accepted by SetIndustryType; the base class is given 1
		/// or 2 instead.
		/// </summary>
		private int industryType = 0;
		/// <summary>
		/// Payee values sent in the DebitGrp group; their setters pass FieldWriter.B limits of 25,
		/// 25 and 40.
		/// </summary>
		private TextBuffer payeePhone = new TextBuffer();
		private TextBuffer payeeAccount = new TextBuffer();
		private TextBuffer payeeId = new TextBuffer();
		#endregion

        #region Public Events
        /// <summary>
        /// Event sink; it stays null when cb does not implement BillPaymentEvents, and every event
        /// override then does nothing.
        /// </summary>
        private BillPaymentEvents dbMgr = null;
        public BillPaymentTransaction (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is BillPaymentEvents)
                dbMgr = (BillPaymentEvents)cb;

			// An EngineException from ResetState is swallowed so the object is still built, and
			// ResetFields runs after it either way.
			try	{
				ResetState();
			} catch (EngineException) {}

			this.ResetFields();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Maps the public value to the base type: 0 becomes 1 and 1 becomes 2. Any other value
		/// raises error 593 before the local field changes, so a rejected call keeps the previous
		/// value. result is never changed, so the return is always 0.
		/// </summary>
		public int SetIndustryType(int value)
		{
			int result = 0;
			if (value == 0)
			{
				base.SetIndustryType(1);
			}
			else if (value == 1)
			{
				base.SetIndustryType(2);
			}
			else
			{
				throw new EngineException(593, "Invalid industry type.");
			}
			this.industryType = value;
			return result;
		}

		/// <summary>
		/// IndustryType
		/// </summary>

		public int GetIndustryType2()
		{
			// Returns the public 0/1 value, not the mapped base value.
			return this.industryType;
		}

		/// <summary>
		/// PayeePhoneNum
		/// </summary>

		public string GetPayeePhone()
		{
			return this.payeePhone.S();
		}
		/// <summary>
		/// Writes into payeePhone, the value sent as PayeePhoneNum; unlike the other two payee
		/// setters it passes BAH.limit rather than BAH.normal.
		/// </summary>
		public void IsValidAccountNumber(string value)
		{
            FieldWriter.B(this.payeePhone, value, 25, BAH.limit);
		}
		
		/// <summary>
		/// PayeeAcctNum
		/// </summary>

		public string GetPayeeAccount()
		{
			return this.payeeAccount.S();
		}
		public void SetPayeeAccount(string value)
		{
            FieldWriter.B(this.payeeAccount, value, 25, BAH.normal);
		}
		
		/// <summary>
		/// PayeeID
		/// </summary>

		public string GetCardData()
		{
			// Returns the payee ID, the value set by SetPayeeId and sent as PayeeID.
			return this.payeeId.S();
		}
		public void SetPayeeId(string value)
		{
            FieldWriter.B(this.payeeId, value, 40, BAH.normal);
		}
		
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Base state is reset first, then payment type Debit, entry data source 1 on the card
		/// data, and public industry type 0 (base type 1). The constructor calls this inside a try
		/// block.
		/// </summary>
		public override int ResetState()
		{
			base.ResetState();
			this.SetPaymentType("Debit");
			this.CardData.SetEntryDataSource(1);
			this.SetIndustryType(0);
			return 0;
		}
		#endregion
			
		#region Internal Methods
		/// <summary>
		/// The append order here is the layout of the request. The group buffer is local, so each
		/// call starts empty. The shown builders add nothing when TransactionCode doesn't match
		/// their cases.
		/// </summary>
		public override int WriteRequestBody(RecordWriter2 writer)
		{
			TextBuffer rec = new TextBuffer();
			
			this.AddCommonGroup(rec);

			this.AddBillPayGroup(rec);

			this.AddPaymentGroup(rec);

			this.AddCardGroup(rec);

			this.AddReservedGroup(rec);
			
			this.AddAdditionalAmountGroup(rec);

			this.AddEmvGroup(rec);

			this.AddSecurityGroup(rec);

			this.AddKeyGroup(rec);

			this.AddPayeeGroup(rec);


			this.AddOriginalAuthGroup(rec);

			this.WriteGmfEnvelope(rec, writer);

			return 0;
		}

		/// <summary>
		/// Handles the three payee settings by name. In each branch the y() case returns the
		/// current value; the other case stores reader.c() through the setter, so the FieldWriter
		/// limits apply, and returns an empty string. Any other name goes to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader reader)
		{
			if (reader.c("PayeePhoneNum"))
			{
				if (reader.y())
				{
					return this.GetPayeePhone();
				}
				else
				{
					this.IsValidAccountNumber(reader.c());
				}
			}
			else if (reader.c("PayeeAcctNum"))
			{
				if (reader.y())
				{
					return this.GetPayeeAccount();
				}
				else
				{
					this.SetPayeeAccount(reader.c());
				}
			}
			else if (reader.c("PayeeID"))
			{
				if (reader.y())
				{
					return this.GetCardData();
				}
				else
				{
					this.SetPayeeId(reader.c());
				}
			}
			else
			{
				return base.ReadSetting(reader);
			}
			return "";
		}


		/// <summary>
		/// Code 2, and code 7 when GetIndustryType() is 0, skip the PIN and KSN checks. Every other
		/// code needs both: D reporting zero or less for the value raises error 593. The PIN
		/// checked is GetCustomerReference(), the same value AddReservedGroup writes as PINData.
		/// Base checks run only after these pass.
		/// </summary>
		public override int ValidateRequiredFields()
		{
			if ((this.TransactionCode == 2)||((this.TransactionCode == 7)&&(this.GetIndustryType() == 0)))
			{
				// PIN and KSN not required for these transactions.
			}
			else
			{
				if (((IEngineAccess)this).D(this.GetCustomerReference()) <= 0)
				{
					throw new EngineException(593, "PIN must be specified.");
				}
				if (((IEngineAccess)this).D(this.GetDebitKsn()) <= 0)
				{
					throw new EngineException(593, "KSN must be specified.");
				}
			}

			return base.ValidateRequiredFields();
		}

		protected internal void AddPaymentGroup(TextBuffer buffer)
		{
			// Only codes 3, 5 and 7 carry the alternate merchant group.
			if ((this.TransactionCode == 3)||(this.TransactionCode == 5)||(this.TransactionCode == 7))
			{
				this.AddAltMerchantGroup(buffer);
			}
		}

		protected internal override void AddReservedGroup(TextBuffer buffer)
		{
			// PINGrp is written for codes 1, 3, 5 and 6, and for code 7 when GetIndustryType() is
			// 1. Example: code 7 with GetIndustryType() 0 writes no PIN group, which matches
			// ValidateRequiredFields not asking for PIN or KSN in that case.
			if ((this.TransactionCode == 1)||(this.TransactionCode == 3)||(this.TransactionCode == 5)||(this.TransactionCode == 6)||((this.TransactionCode == 7)&&(this.GetIndustryType() == 1)))
			{
				buffer.f("<PINGrp>");
				FieldWriter.p(buffer, "PINData", this.GetCustomerReference());
				FieldWriter.p(buffer, "KeySerialNumData", this.GetDebitKsn());
				buffer.f("</PINGrp>");
			}
		}

		protected internal void AddKeyGroup(TextBuffer buffer)
		{
		}

		protected internal void AddPayeeGroup(TextBuffer buffer)
		{
			// For codes 3, 5 and 7, DebitGrp is built in its own buffer and passed to AppendGroup
			// with its opening tag; all three payee fields are written whatever their values.
			if ((this.TransactionCode == 3)||(this.TransactionCode == 5)||(this.TransactionCode == 7))
			{
                TextBuffer h = new TextBuffer();
                h.f("<DebitGrp>");
                FieldWriter.p(h, "PayeePhoneNum", this.payeePhone.S());
                FieldWriter.p(h, "PayeeAcctNum", this.payeeAccount.S());
                FieldWriter.p(h, "PayeeID", this.payeeId.S());
                h.f("</DebitGrp>");
                this.AppendGroup(buffer, h, "<DebitGrp>");
            }
		}
		#endregion

        #region Public Events


		/// <summary>
		/// Each event override forwards to the matching Fire method on dbMgr and is dropped when no
		/// sink was given.
		/// </summary>
		public override void LogMessage(string text)
		{
			if (dbMgr != null)
				dbMgr.FireStatus(text);
		}

		public override void OnError(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireError(code,description);
		}

		public override void OnConnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireConnected(code,description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireDisconnected(code,description);
		}

		public override void OnResponseBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketIn(data);
		}

		public override void OnRequestBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketOut(data);
		}
		#endregion
    }
	#endregion
}
//----------------------------------------------------------------------------
namespace PaymentGateway
{
	#region INTERNAL Classes
	//----------------------------------------------------------------------------
	internal sealed class CreditTransaction3 : GatewayTransaction
	{
		#region Property Variables
		/// <summary>
		/// Public industry type: the builders treat 0 as Internet and 1 as MOTO, read through
		/// SendRequest. The base class is given 4 or 6.
		/// </summary>
		private int industryType = 0;
		private TextBuffer merchantUrl = new TextBuffer();
		private TextBuffer customerServicePhone = new TextBuffer();
		/// <summary>
		/// ResetFields sets ECI to "03" and the UCAF collection indicator to "0". xid, cavv, mcsn
		/// and mcsc change only through ReadSetting, and xid also through
		/// PopulateTransactionRecord.
		/// </summary>
		private TextBuffer ecommerceIndicator = new TextBuffer();
		private TextBuffer xid = new TextBuffer();
		private TextBuffer cavv = new TextBuffer();
		private TextBuffer mcsn = new TextBuffer();
		private TextBuffer mcsc = new TextBuffer();
		private TextBuffer ucafCollectInd = new TextBuffer();
		#endregion

		#region Public Events
		/// <summary>
		/// Event sink; it is null unless cb implements CreditEvents.
		/// </summary>
		private CreditEvents dbMgr = null;
		public CreditTransaction3 (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is CreditEvents)
                dbMgr = (CreditEvents)cb;

			// ResetState errors are swallowed so construction completes; ResetFields then applies
			// the field defaults.
			try	{
				ResetState();
			} catch (EngineException) {}

			this.ResetFields();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// IndustryType
		/// </summary>

		public int SetIndustryType2(int value)
		{
			// 0 maps to base type 4 and 1 to base type 6. Anything else raises error 593 and keeps
			// the old value.
			if (value == 0)
			{
				this.SetIndustryType(4);
			}
			else if (value == 1)
			{
				this.SetIndustryType(6);
			}
			else
			{
				throw new EngineException(593, "Invalid industry type.");
			}
			this.industryType = value;
			return 0;
		}

		/// <summary>
		/// IndustryType
		/// </summary>

		public int SendRequest()
		{
			// Returns the public industry type (0 or 1); AddEcommerceGroup and AddSecureTxnGroup
			// branch on it.
			return this.industryType;
		}

        public string GetStan()
        {
            // GetStan returns the merchant URL, the value sent as EcommURL.
            return this.merchantUrl.S();
        }
        public void SetMerchantUrl(string value)
        {
            FieldWriter.B(this.merchantUrl, value, 32, BAH.normal);
        }

        public string GetCustomerServicePhone()
        {
            return this.customerServicePhone.S();
        }
        public void ReadTransactionField(string value)
        {
            // Stores the customer service phone, sent as CustSvcPhoneNumber for MOTO; unlike
            // SetMerchantUrl it has no FieldWriter limit.
            this.customerServicePhone.g(value);
        }

        #endregion

        #region Public Methods
        public override int ResetState()
		{
			// After the base reset, sets payment type Credit and industry type 0. The URL and
			// service phone buffers are handled here, while the secure-transaction fields are
			// handled in ResetFields.
			base.ResetState();
			this.SetPaymentType("Credit");
			this.SetIndustryType2(0);
			this.merchantUrl.q();
			this.customerServicePhone.q();
			return 0;
		}
		#endregion
			
		#region Internal Methods
		/// <summary>
		/// Holds six settings (XID, CAVV, UCAFCollectInd, MCSN, MCSC and ECI), stored as given with
		/// no length check. The y() branch returns the value; the other branch stores reader.c()
		/// and returns an empty string. Other names go to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader reader)
		{
			if (reader.c("XID"))
			{
				if (reader.y())
				{
					return this.xid.S();
				}
				else
				{
					this.xid.g(reader.c());
				}
			}
			else if (reader.c("CAVV"))
			{
				if (reader.y())
				{
					return this.cavv.S();
				}
				else
				{
					this.cavv.g(reader.c());
				}
			}
			else if (reader.c("UCAFCollectInd"))
			{
				if (reader.y())
				{
					return this.ucafCollectInd.S();
				}
				else
				{
					this.ucafCollectInd.g(reader.c());
				}
			}
			else if (reader.c("MCSN"))
			{
				if (reader.y())
				{
					return this.mcsn.S();
				}
				else
				{
                    this.mcsn.g(reader.c());
				}
			}
			else if (reader.c("MCSC"))
			{
				if (reader.y())
				{
					return this.mcsc.S();
				}
				else
				{
                    this.mcsc.g(reader.c());
				}
			}
			else if (reader.c("ECI"))
			{
				if (reader.y())
				{
					return this.ecommerceIndicator.S();
				}
				else
				{
                    this.ecommerceIndicator.g(reader.c());
				}
			}
			else
			{
				return base.ReadSetting(reader);
			}
			return "";
		}

		/// <summary>
		/// Checks run in this order, and the first failure raises error 593: OrderNumber; then, for
		/// MOTO with codes 2, 3 or 5, the service phone; then, for Internet with codes 2, 3, 5 or a
		/// partial reversal, the merchant URL; and last the base checks. Example: an Internet code
		/// 3 request with no URL fails even with a good order number.
		/// </summary>
		public override int ValidateRequiredFields()
		{
			string orNum = this.GetOrderNumber();
			if (((IEngineAccess)this).D(orNum) <= 0)
			{
				throw new EngineException(593, "OrderNumber must be specified.");
			}
			if ((FieldWriter.Z(orNum))&&(((IEngineAccess)this).W(orNum) == 0))
			{
				throw new EngineException(593, "OrderNumber cannot contain all zeroes.");
			}

			if ((this.industryType == 1)&&((this.TransactionCode == 2)||(this.TransactionCode == 3)||(this.TransactionCode == 5)))
			{
				if (this.customerServicePhone.v() <= 0)
				{
					throw new EngineException(593, "MerchantServicePhone must be specified.");
				}
			}
			if ((this.industryType == 0)&&((this.TransactionCode == 2)||(this.TransactionCode == 3)||(this.TransactionCode == 5)||(this.IsPartialReversal() == true)))
			{
				if (this.merchantUrl.v() <= 0)
				{
					throw new EngineException(593, "MerchantURL must be specified.");
				}
			}
			return base.ValidateRequiredFields();
		}

		/// <summary>
		/// The group order sets the request layout. Compared with the bill-payment request, this
		/// one adds the e-commerce, secure-transaction and card-brand groups and has no PIN or
		/// payee group.
		/// </summary>
		public override int WriteRequestBody(RecordWriter2 writer)
		{
			TextBuffer rec = new TextBuffer();
			this.AddCommonGroup(rec);

			this.AddBillPayGroup(rec);

			this.AddAltMerchantGroup(rec);

			this.AddCardGroup(rec);

			this.AddAdditionalAmountGroup(rec);

			this.AddSecurityGroup(rec);

			this.AddEcommerceGroup(rec);

			this.AddSecureTxnGroup(rec);

			this.AddVisaGroup(rec);

			this.AddMasterCardGroup(rec);

			this.AddDiscoverGroup(rec);

			this.AddAmexGroup(rec);

			this.AddPurchaseCardGroup(rec);

			this.AddCustomerInfoGroup(rec);
			this.AddOriginalAuthGroup(rec);
			this.WriteGmfEnvelope(rec, writer);

			return 0;
		}

		/// <summary>
		/// When the reply has a SecrTxnGrp element, the XID sent and the returned Safekey and
		/// CAVVResultCode are kept on the transaction-number object. AddSecureTxnGroup later sends
		/// them for code 2 and for partial reversals. The base result handling always runs
		/// afterwards.
		/// </summary>
		public override int OnTransactionResult(string response)
		{
			XmlDocumentReader res = new XmlDocumentReader(null, new object());
			res.p(true);
			res.g(response);

			TextBuffer rec = new TextBuffer();
			rec.g("/GMF/CreditResponse/SecrTxnGrp");
			if (res.bI(rec.S()))
			{
                this.GetTransactionNumber().SetAmexXid(this.xid.S());
				this.GetTransactionNumber().SetSafeKey(ResponseXmlReader.i(res, rec.S(), "/Safekey"));
				this.GetTransactionNumber().SetCavvResultCode(ResponseXmlReader.i(res, rec.S(), "/CAVVResultCode"));
			}
			return base.OnTransactionResult(response);
		}

        /// <summary>
        /// Restores xid from the stored Amex XID when D reports one, so the XID kept by
        /// OnTransactionResult is sent again; otherwise xid keeps its current value.
        /// </summary>
        protected internal override void PopulateTransactionRecord()
        {
            base.PopulateTransactionRecord();
            if (((IEngineAccess)this).D(this.GetTransactionNumber().AmexXid()) > 0)
            {
                this.xid.g(this.GetTransactionNumber().AmexXid());
            }
        }

        protected internal void AddEcommerceGroup(TextBuffer buffer)
		{
			// Written for codes 1 to 7. ECI is added only for Internet. Codes 2, 3 and 5, and code
			// 7 with GetIndustryType() 1, also get the service phone (MOTO) or the URL (Internet).
			// MCSN and MCSC are added only for code 2 and that code 7 case.
			if ((this.TransactionCode == 1)||(this.TransactionCode == 2)||(this.TransactionCode == 3)||(this.TransactionCode == 4)||(this.TransactionCode == 5)||(this.TransactionCode == 6)||(this.TransactionCode == 7))
			{
				// E Commerce Data
				TextBuffer rec = new TextBuffer();
				rec.f("<EcommGrp>");
				if (this.SendRequest() == 0) // Internet
				{
					FieldWriter.p(rec, "EcommTxnInd", this.ecommerceIndicator.S());
				}
				if ((this.TransactionCode == 2)||(this.TransactionCode == 3)||(this.TransactionCode == 5)||((this.TransactionCode == 7)&&(this.GetIndustryType() == 1)))
				{
					if (this.SendRequest() == 1) // MOTO
					{
						FieldWriter.p(rec, "CustSvcPhoneNumber", this.customerServicePhone.S());
					}
					else if (this.SendRequest() == 0) // Internet
					{
                        FieldWriter.p(rec, "EcommURL", this.merchantUrl.S());
					}
				}
				if ((this.TransactionCode == 2)||((this.TransactionCode == 7)&&(this.GetIndustryType() == 1)))
				{
					FieldWriter.p(rec, "MCSN", this.mcsn.S());
					FieldWriter.p(rec, "MCSC", this.mcsc.S());
				}
				rec.f("</EcommGrp>");
				this.AppendGroup(buffer, rec, "<EcommGrp>");
			}
		}

		protected internal void AddSecureTxnGroup(TextBuffer buffer)
		{
			// Only Internet transactions get this group. Code 2 sends back just the stored CAVV
			// result and Safekey. Codes 1, 3, 4 and 6 and partial reversals send brand-specific
			// XID or UCAF data, plus CAVV when the ECI compares to "01". A code 5 that is not a
			// partial reversal still passes an empty SecrTxnGrp to AppendGroup.
			if (this.SendRequest() == 0) // Internet
			{
				TextBuffer rec = new TextBuffer();
				rec.f("<SecrTxnGrp>");
				if ((this.TransactionCode == 1)||(this.TransactionCode == 2)||(this.TransactionCode == 3)||(this.TransactionCode == 4)||(this.TransactionCode == 6)||(this.IsPartialReversal() == true))
				{
					if (this.TransactionCode != 2)
					{
						bool haveSecrAD = ((this.ecommerceIndicator.c("01")));
						
						if ((this.GetCardTypeCode() == MerchCatInd.Visa))
						{
							FieldWriter.p(rec, "VisaXID", this.xid.S());
							if (haveSecrAD)
							{
								FieldWriter.p(rec, "VisaSecrTxnAD", this.cavv.S());
							}
						}
						// Partial reversals add the stored CAVV result and Safekey for any card
						// brand, not only inside the brand blocks.
						if ((this.IsPartialReversal() == true))
						{
							FieldWriter.p(rec, "CAVVResultCode", this.GetTransactionNumber().CavvResultCode());
						}
				
						if ((this.GetCardTypeCode() == MerchCatInd.American_Express))
						{
							FieldWriter.p(rec, "AmexXID", this.xid.S());
							if (haveSecrAD)
							{
							FieldWriter.p(rec, "AmexSecrAD", this.cavv.S());
							}
						}
						if ((this.IsPartialReversal() == true))
						{
							FieldWriter.p(rec, "Safekey", this.GetTransactionNumber().SafeKey());
						}

						if ((this.GetCardTypeCode() == MerchCatInd.MasterCard))
						{
							FieldWriter.p(rec, "UCAFCollectInd", this.ucafCollectInd.S());
							if (haveSecrAD)
							{
								FieldWriter.p(rec, "MCSecrAD", this.cavv.S());
							}
						}
					}
					else
					{
						FieldWriter.p(rec, "CAVVResultCode", this.GetTransactionNumber().CavvResultCode());
						FieldWriter.p(rec, "Safekey", this.GetTransactionNumber().SafeKey());
					}
				}
				rec.f("</SecrTxnGrp>");
				this.AppendGroup(buffer, rec, "<SecrTxnGrp>");
			}
		}


		protected internal override void ResetFields()
		{
			// The local defaults are set before base.ResetFields runs.
			this.xid.q();
			this.cavv.q();
			this.ucafCollectInd.g("0");
			this.mcsn.q();
			this.mcsc.q();
			this.ecommerceIndicator.g("03");
			base.ResetFields();
		}

		#endregion

        #region Public Events
        /// <summary>
        /// Event overrides forward to dbMgr and do nothing when there is no sink.
        /// </summary>
        public override void LogMessage(string text)
		{
			if (dbMgr != null)
				dbMgr.FireStatus(text);
		}

		public override void OnError(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireError(code,description);
		}

		public override void OnConnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireConnected(code,description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireDisconnected(code,description);
		}

		public override void OnResponseBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketIn(data);
		}

		public override void OnRequestBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketOut(data);
		}

		#endregion
	}
	#endregion
}
