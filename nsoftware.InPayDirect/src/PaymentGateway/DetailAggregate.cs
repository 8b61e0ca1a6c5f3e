using System;

namespace PaymentGateway
{
	/// <summary>
	/// One instance holds one transaction at a time. Call ResetFields before reusing it. The
	/// writers read the fields in place, and WriteDetailRecord and the AccountDataSource getter can
	/// change some of them.
	/// </summary>
	internal sealed class DetailAggregate : DataRecordBase
	{
		/// <summary>
		/// Range 0 to 9 through the setter. ParseXml can derive it from the first letter of
		/// AccountDataSource, and an empty AccountDataSource is later filled from it.
		/// </summary>
		private int mEntryDataSource;
		private int mTransactionNumber;
		/// <summary>
		/// Range 0 to 28, without 7, 11, 14, 20 and 24. It chooses the two-character transaction
		/// code, decides which validation rules apply, and decides whether debit fields and the
		/// reimbursement code are written.
		/// </summary>
		private int mTransactionType;
		private int mGoodsIndicator;
		/// <summary>
		/// Range 0 to 6. Type 4 selects the installment and goods block, types 1 to 3 the cash and
		/// gratuity block, and types 5 and 6 the lodging and rental block. Type 0 writes no
		/// industry block.
		/// </summary>
		private int mIndustryType;
		private bool mVoidIndicator;
		private int mInstallmentNumber;
		private int mInstallmentCount;
		/// <summary>
		/// Has no range check. WriteDetailRecord sets it to 0 on every call, and the level-3
		/// addendum then sets it to the line-item count.
		/// </summary>
		private int mDetailStatus;
		private int mHotelChargeType;
		private int mPrestigiousIndicator;
		/// <summary>
		/// -1 means no duration was set. ComputeRentalDays then uses the day count taken from the
		/// dates.
		/// </summary>
		private int mRentalDuration;
		private int mReimbursementAttribute;
		private bool mSubstantiated;
		private bool mPartiallyReversed;
		/// <summary>
		/// Written only to XML and never into the detail record. ParseXml assigns it directly, so
		/// it gets no range check.
		/// </summary>
		private int mCardExpMonth;
		private int mCardExpYear;
		/// <summary>
		/// Only 0 and 1 are accepted. Processor 1 enables the encryption mode, the cash-back and
		/// gratuity options and the transaction-id rule. Processor 0 lets a token stand in for the
		/// card number.
		/// </summary>
		private int mProcessor;
		/// <summary>
		/// Range 0 to 3. Its setter keeps mHeartlandEncrypted equal to "mode above zero".
		/// </summary>
		private int mHeartlandEncryptionMode;
		/// <summary>
		/// SetCardNumber reads this flag. Set it, or the encryption mode, before the card number so
		/// that the matching branch is used.
		/// </summary>
		private bool mHeartlandEncrypted;
		private bool mIsBillPayment;
		/// <summary>
		/// May be empty until the first read through AccountDataSource(). WriteDetailRecord writes
		/// one character of it.
		/// </summary>
		private TextBuffer mAccountDataSource = new TextBuffer();
		private TextBuffer mAuthorizedAmount = new TextBuffer();
		private TextBuffer mCardNumber = new TextBuffer();
		private TextBuffer mPurchaseIdentifier = new TextBuffer();
		private TextBuffer mResponseAci = new TextBuffer();
		private TextBuffer mResponseApprovalCode = new TextBuffer();
		private TextBuffer mResponseAuthSource = new TextBuffer();
		private TextBuffer mResponseAvs = new TextBuffer();
		private TextBuffer mResponseCode = new TextBuffer();
		private TextBuffer mSettlementAmount = new TextBuffer();
		private TextBuffer mTransactionDate = new TextBuffer();
		private TextBuffer mTransactionTime = new TextBuffer();
		private TextBuffer mValidationCode = new TextBuffer();
		private TextBuffer mRequestedAci = new TextBuffer();
		private TextBuffer mCardholderId = new TextBuffer();
		private TextBuffer mEci = new TextBuffer();
		private TextBuffer mGratuity = new TextBuffer();
		private TextBuffer mTransactionId = new TextBuffer();
		private TextBuffer mTotalAuthorizedAmount = new TextBuffer();
		private TextBuffer mCashOverAmount = new TextBuffer();
		private TextBuffer mSurchargeAmount = new TextBuffer();
		/// <summary>
		/// Read as a number to choose the addendum and the header character. For addenda 2 to 4 the
		/// whole text also goes to the level-3 or level-2 reader.
		/// </summary>
		private TextBuffer mProcessingCode = new TextBuffer();
		private TextBuffer mRentalCheckIn = new TextBuffer();
		private TextBuffer mRentalExtraCharges = new TextBuffer();
		private TextBuffer mRentalNoShow = new TextBuffer();
		private TextBuffer mRentalReturnCity = new TextBuffer();
		private TextBuffer mRentalReturnState = new TextBuffer();
		private TextBuffer mRentalReturnLocation = new TextBuffer();
		private TextBuffer mRenterName = new TextBuffer();
		private TextBuffer mHotelRateAmount = new TextBuffer();
		private TextBuffer mDebitTrace = new TextBuffer();
		private TextBuffer mDebitNetworkId = new TextBuffer();
		private TextBuffer mDebitSettleDate = new TextBuffer();
		private TextBuffer mDebitRetrievalNumber = new TextBuffer();
		private TextBuffer mDebitCashBack = new TextBuffer();
		private TextBuffer mOriginalPurchaseDate = new TextBuffer();
		/// <summary>
		/// Written as two characters after "001" for card brands 1 and 7. The level-3 addendum
		/// passes it on as the seller reference.
		/// </summary>
		private TextBuffer mCardLevelResults = new TextBuffer();
		private TextBuffer mRetrievalNumber = new TextBuffer();
		private TextBuffer mMsdi = new TextBuffer();
		private TextBuffer mVisaMvv = new TextBuffer();
		private TextBuffer mPosDataCode = new TextBuffer();
		private TextBuffer mRetailDepartmentName = new TextBuffer();
		private TextBuffer mLocationDetailName = new TextBuffer();
		private TextBuffer mLocationDetailAddress = new TextBuffer();
		private TextBuffer mLocationDetailCity = new TextBuffer();
		private TextBuffer mLocationDetailRegion = new TextBuffer();
		private TextBuffer mLocationDetailCountry = new TextBuffer();
		private TextBuffer mLocationDetailPostal = new TextBuffer();
		private TextBuffer mRequesterName = new TextBuffer();
		private TextBuffer mTotalTaxAmount = new TextBuffer();
		/// <summary>
		/// Holds entries of the form name=value separated by ";". GetExtensionValue and
		/// SetExtensionValue edit the text, and WriteDetailExtensions checks each name when a
		/// record is written.
		/// </summary>
		private TextBuffer mDetailExtension = new TextBuffer();
		private TextBuffer mEmvTranType = new TextBuffer();
		private TextBuffer mEmvTranDate = new TextBuffer();
		private TextBuffer mEmvVerificationResult = new TextBuffer();
		private TextBuffer mEmvCurrencyCode = new TextBuffer();
		private TextBuffer mEmvAppTranCounter = new TextBuffer();
		private TextBuffer mEmvAppInterchangeProfile = new TextBuffer();
		private TextBuffer mEmvAppCryptogram = new TextBuffer();
		private TextBuffer mEmvUnpredictableNum = new TextBuffer();
		private TextBuffer mEmvIssuerAppData = new TextBuffer();
		private TextBuffer mEmvCryptogramInfoData = new TextBuffer();
		private TextBuffer mEmvTerminalCapabilities = new TextBuffer();
		private TextBuffer mEmvCardSeqNum = new TextBuffer();
		private TextBuffer mEmvIssuerAuthData = new TextBuffer();
		private TextBuffer mEmvCvmResults = new TextBuffer();
		private TextBuffer mEmvIssuerScriptResults = new TextBuffer();
		private TextBuffer mEmvFormFactorId = new TextBuffer();
		/// <summary>
		/// When set, it changes the EMV flag bytes and adds a 12-character field to the end of the
		/// EMV record.
		/// </summary>
		private TextBuffer mEmvCryptogramAmount = new TextBuffer();
		private TextBuffer mTsysEtb = new TextBuffer();
		/// <summary>
		/// Used only with processor 0. It replaces the card number in the record, marks the
		/// addendum with 'D' and 'T', and allows a record without a card number.
		/// </summary>
		private TextBuffer mToken = new TextBuffer();

		/// <summary>
		/// Any EngineException from ResetFields is swallowed, so the object is always constructed.
		/// </summary>
		public DetailAggregate()
		{
			try
			{
				// ResetFields sets defaults through the same setters a caller uses, so a new
				// instance holds exactly the values a reset would give.
				ResetFields();
			}
			catch(EngineException)
			{
			}
		}

		public string CardLevelResults()
		{
			return mCardLevelResults.S();
		}

		public string DebitCashBack()
		{
			return mDebitCashBack.S();
		}

		public string DebitTrace()
		{
			return mDebitTrace.S();
		}

		public string DebitNetworkId()
		{
			return mDebitNetworkId.S();
		}

		public string DebitSettleDate()
		{
			return mDebitSettleDate.S();
		}

		public int ReimbursementAttribute()
		{
			return mReimbursementAttribute;
		}

		public string DebitRetrievalNumber()
		{
			return mDebitRetrievalNumber.S();
		}

		public string OriginalPurchaseDate()
		{
			return mOriginalPurchaseDate.S();
		}

		public string RentalReturnCity()
		{
			return mRentalReturnCity.S();
		}

		public string RentalCheckIn()
		{
			return mRentalCheckIn.S();
		}

		public string RentalNoShow()
		{
			return mRentalNoShow.S();
		}

		public string RentalReturnState()
		{
			return mRentalReturnState.S();
		}

		public string RentalReturnLocation()
		{
			return mRentalReturnLocation.S();
		}

		public string RenterName()
		{
			return mRenterName.S();
		}

		public string RentalExtraCharges()
		{
			return mRentalExtraCharges.S();
		}

		public string HotelRateAmount()
		{
			return mHotelRateAmount.S();
		}

		public int HotelChargeType()
		{
			return mHotelChargeType;
		}

		public int PrestigiousIndicator()
		{
			return mPrestigiousIndicator;
		}

		public int RentalDuration()
		{
			return mRentalDuration;
		}

		public int InstallmentNumber()
		{
			return mInstallmentNumber;
		}

		public int InstallmentCount()
		{
			return mInstallmentCount;
		}

		public int IndustryType()
		{
			return mIndustryType;
		}

		public bool VoidIndicator()
		{
			return mVoidIndicator;
		}

		public string AuthorizedAmount()
		{
			return mAuthorizedAmount.S();
		}

		public string CardNumber()
		{
			return mCardNumber.S();
		}

		public string PurchaseIdentifier()
		{
			return mPurchaseIdentifier.S();
		}

		public string ResponseAci()
		{
			return mResponseAci.S();
		}

		public string ResponseApprovalCode()
		{
			return mResponseApprovalCode.S();
		}

		public string ResponseAuthSource()
		{
			return mResponseAuthSource.S();
		}

		public string ResponseAvs()
		{
			return mResponseAvs.S();
		}

		public string ResponseCode()
		{
			return mResponseCode.S();
		}

		public string SettlementAmount()
		{
			return mSettlementAmount.S();
		}

		public string TransactionDate()
		{
			return mTransactionDate.S();
		}

		public string TransactionId()
		{
			return mTransactionId.S();
		}

		public string TransactionTime()
		{
			return mTransactionTime.S();
		}

		public string ValidationCode()
		{
			return mValidationCode.S();
		}

		public string RequestedAci()
		{
			return mRequestedAci.S();
		}

		public string CardholderId()
		{
			return mCardholderId.S();
		}

		public string Eci()
		{
			return mEci.S();
		}

		public string Gratuity()
		{
			return mGratuity.S();
		}

		public string TotalAuthorizedAmount()
		{
			return mTotalAuthorizedAmount.S();
		}

		public string CashOverAmount()
		{
			return mCashOverAmount.S();
		}

		public string SurchargeAmount()
		{
			return mSurchargeAmount.S();
		}

		public int TransactionNumber()
		{
			return mTransactionNumber;
		}

		public int TransactionType()
		{
			return mTransactionType;
		}

		public int GoodsIndicator()
		{
			return mGoodsIndicator;
		}

		public string ProcessingCode()
		{
			return mProcessingCode.S();
		}

		/// <summary>
		/// Uses the same Formatter.D conversion of ProcessingCode as the switch in
		/// WriteDetailRecord. The header characters and the addendum branch therefore agree for any
		/// given code.
		/// </summary>
		private int AddendumType()
		{
			return Formatter.D(mProcessingCode.S());
		}

		/// <summary>
		/// Asks CardBrand again on every call, using the current card number. Brand values 1, 2, 3,
		/// 4 and 7 choose brand-specific fields later on.
		/// </summary>
		private int CardBrandType()
		{
			return CardBrand.O(CardNumber());
		}

		public int DetailStatus()
		{
			return mDetailStatus;
		}

		public int EntryDataSource()
		{
			return mEntryDataSource;
		}

		public string RetrievalNumber()
		{
			return mRetrievalNumber.S();
		}

		public string AccountDataSource()
		{
			// An empty account data source is filled in from the numeric EntryDataSource the first
			// time it is read. This getter therefore changes state, and WriteXml at 1515 relies on
			// that.
			if(mAccountDataSource.v()<=0)
			{
				mAccountDataSource.g(FieldWriter.ne(EntryDataSource()));
			}
			return mAccountDataSource.S();
		}

		public string Msdi()
		{
			return mMsdi.S();
		}

		public string VisaMvv()
		{
			return mVisaMvv.S();
		}

		public bool PartiallyReversed()
		{
			return mPartiallyReversed;
		}

		public bool Substantiated()
		{
			return mSubstantiated;
		}

		public int CardExpMonth()
		{
			return mCardExpMonth;
		}

		public int CardExpYear()
		{
			return mCardExpYear;
		}

		public int Processor()
		{
			return mProcessor;
		}

		public int HeartlandEncryptionMode()
		{
			return mHeartlandEncryptionMode;
		}

		public bool HeartlandEncrypted()
		{
			return mHeartlandEncrypted;
		}

		public bool IsBillPayment()
		{
			return mIsBillPayment;
		}

		public string PosDataCode()
		{
			return mPosDataCode.S();
		}

		public string RetailDepartmentName()
		{
			return mRetailDepartmentName.S();
		}

		public string LocationDetailName()
		{
			return mLocationDetailName.S();
		}

		public string LocationDetailAddress()
		{
			return mLocationDetailAddress.S();
		}

		public string LocationDetailCity()
		{
			return mLocationDetailCity.S();
		}

		public string LocationDetailRegion()
		{
			return mLocationDetailRegion.S();
		}

		public string LocationDetailCountry()
		{
			return mLocationDetailCountry.S();
		}

		public string LocationDetailPostal()
		{
			return mLocationDetailPostal.S();
		}

		public string RequesterName()
		{
			return mRequesterName.S();
		}

		public string TotalTaxAmount()
		{
			return mTotalTaxAmount.S();
		}

		public string DetailExtension()
		{
			return mDetailExtension.S();
		}

		public string EmvTranType()
		{
			return mEmvTranType.S();
		}

		public string EmvTranDate()
		{
			return mEmvTranDate.S();
		}

		public string EmvVerificationResult()
		{
			return mEmvVerificationResult.S();
		}

		public string EmvCurrencyCode()
		{
			return mEmvCurrencyCode.S();
		}

		public string EmvAppTranCounter()
		{
			return mEmvAppTranCounter.S();
		}

		public string EmvAppInterchangeProfile()
		{
			return mEmvAppInterchangeProfile.S();
		}

		public string EmvAppCryptogram()
		{
			return mEmvAppCryptogram.S();
		}

		public string EmvUnpredictableNum()
		{
			return mEmvUnpredictableNum.S();
		}

		public string EmvIssuerAppData()
		{
			return mEmvIssuerAppData.S();
		}

		public string EmvCryptogramInfoData()
		{
			return mEmvCryptogramInfoData.S();
		}

		public string EmvTerminalCapabilities()
		{
			return mEmvTerminalCapabilities.S();
		}

		public string EmvCardSeqNum()
		{
			return mEmvCardSeqNum.S();
		}

		public string EmvIssuerAuthData()
		{
			return mEmvIssuerAuthData.S();
		}

		public string EmvCvmResults()
		{
			return mEmvCvmResults.S();
		}

		public string EmvIssuerScriptResults()
		{
			return mEmvIssuerScriptResults.S();
		}

		public string EmvFormFactorId()
		{
			return mEmvFormFactorId.S();
		}

		public string EmvCryptogramAmount()
		{
			return mEmvCryptogramAmount.S();
		}

		public string TsysEtb()
		{
			return mTsysEtb.S();
		}

		public string Token()
		{
			return mToken.S();
		}

		/// <summary>
		/// Stores the value without a width number. WriteDetailRecord writes only two characters of
		/// it.
		/// </summary>
		public int SetCardLevelResults(string value)
		{
			return mCardLevelResults.g(value);
		}

		/// <summary>
		/// 12 matches the 12 WriteDetailRecord passes for DebitCashBack in both the debit and the
		/// lodging branches.
		/// </summary>
		public int SetDebitCashBack(string value)
		{
			return Formatter.W(mDebitCashBack,value,12);
		}

		/// <summary>
		/// The numbers 6, 1 and 4 used by these three setters match the trace, network id and
		/// settle date fields written for transaction types 5 and above.
		/// </summary>
		public int SetDebitTrace(string value)
		{
			return Formatter.W(mDebitTrace,value,6);
		}

		public int SetDebitNetworkId(string value)
		{
			return Formatter.W(mDebitNetworkId,value,1);
		}

		public int SetDebitSettleDate(string value)
		{
			return Formatter.W(mDebitSettleDate,value,4);
		}

		public int SetDebitRetrievalNumber(string value)
		{
			return Formatter.W(mDebitRetrievalNumber,value,12);
		}

		public int SetOriginalPurchaseDate(string value)
		{
			// The original purchase date is written only to XML. The detail record never contains
			// it.
			return Formatter.W(mOriginalPurchaseDate,value,8);
		}

		public int SetRentalReturnCity(string value)
		{
			return Formatter.W(mRentalReturnCity,value,18);
		}

		/// <summary>
		/// WriteDetailRecord later requires this value to be exactly six characters when industry
		/// type 5 or 6 writes the lodging block.
		/// </summary>
		public int SetRentalCheckIn(string value)
		{
			return Formatter.B(mRentalCheckIn,value,6,2);
		}

		public int SetRentalNoShow(string value)
		{
			return Formatter.W(mRentalNoShow,value,1);
		}

		public int SetRentalReturnState(string value)
		{
			return Formatter.W(mRentalReturnState,value,3);
		}

		public int SetRentalReturnLocation(string value)
		{
			return Formatter.W(mRentalReturnLocation,value,10);
		}

		/// <summary>
		/// The numbers 20, 18, 3 and 10 for renter name, return city, return state and return
		/// location match the renter block written for industry 6 with card brand 2.
		/// </summary>
		public int SetRenterName(string value)
		{
			return Formatter.W(mRenterName,value,20);
		}

		public int SetRentalExtraCharges(string value)
		{
			return Formatter.W(mRentalExtraCharges,value,6);
		}

		public int SetHotelRateAmount(string value)
		{
			return Formatter.W(mHotelRateAmount,value,12);
		}

		public int SetRetrievalNumber(string value)
		{
			return Formatter.W(mRetrievalNumber,value,12);
		}

		/// <summary>
		/// Accepts 0 to 2. The record writes it plus one, and card brand 3 in industry 5 checks it
		/// against RentalNoShow.
		/// </summary>
		public int SetHotelChargeType(int value)
		{
			if((value<0) || (value>=3))
			{
				throw new EngineException(503, "Invalid HotelChargeType.");
			}
			mHotelChargeType = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 to 4, the same values MapPosEntryMode maps to letters.
		/// </summary>
		public int SetReimbursementAttribute(int value)
		{
			if((value<0) || (value>=5))
			{
				throw new EngineException(503, "Invalid value for ReimbursementAttribute.");
			}
			mReimbursementAttribute = value;
			return 0;
		}

		/// <summary>
		/// Has no range check. This value reaches only the XML.
		/// </summary>
		public int SetPrestigiousIndicator(int value)
		{
			mPrestigiousIndicator = value;
			return 0;
		}

		/// <summary>
		/// Accepts -1 to 99. Other values raise 503.
		/// </summary>
		public int SetRentalDuration(int value)
		{
			if((value<-1) || (value>99))
			{
				throw new EngineException(503, "Invalid RentalDuration. Must be between 0 and 99.");
			}
			mRentalDuration = value;
			return 0;
		}

		public int SetVoidIndicator(bool value)
		{
			mVoidIndicator = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 to 99, which fits the two-digit field written for industry type 4.
		/// ValidateTransaction also compares it with InstallmentCount.
		/// </summary>
		public int SetInstallmentNumber(int value)
		{
			if((value<0) || (value>99))
			{
				throw new EngineException(503, "Invalid InstallmentNumber. Must be between 0 and 99.");
			}
			mInstallmentNumber = value;
			return 0;
		}

		public int SetInstallmentCount(int value)
		{
			if((value<0) || (value>99))
			{
				throw new EngineException(503, "Invalid InstallmentCount. Must be between 0 and 99.");
			}
			mInstallmentCount = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 to 6. Each value selects a record layout in WriteDetailRecord and a character
		/// in the three industry flag helpers.
		/// </summary>
		public int SetIndustryType(int value)
		{
			if((value<0) || (value>=7))
			{
				throw new EngineException(503, "Invalid Industry Type.");
			}
			mIndustryType = value;
			return 0;
		}

		/// <summary>
		/// If W gives a negative number, 503 is raised and nothing is stored.
		/// </summary>
		public int SetAuthorizedAmount(string value)
		{
			if(W(value)<0)
			{
				throw new EngineException(503, "Out of range (cannot be negative).");
			}
			return Formatter.B(mAuthorizedAmount,value,12,2);
		}

		/// <summary>
		/// The stored form depends on the encrypted flag at the time of this call. When encrypted,
		/// card.D() is skipped and the last argument is 0 instead of 2. Changing the flag later
		/// does not rework the number already stored.
		/// </summary>
		public int SetCardNumber(string value)
		{
			CardBrand card = new CardBrand();
			card.S(value);
			if(HeartlandEncrypted())
			{
				return Formatter.B(mCardNumber,card.O(),22,0);
			}
			else
			{
				card.D();
				return Formatter.B(mCardNumber,card.O(),22,2);
			}
		}

		/// <summary>
		/// Rejects out-of-range and gap values before anything is stored, so a failed call leaves
		/// both the type and the response fields unchanged.
		/// </summary>
		public int SetTransactionType(int value)
		{
			// Valid types are 0..28 except 7, 11, 14, 20 and 24. MapTransactionCode still has
			// codes for those five.
			bool flag = ((value<0) || (value>=29));
			if(flag)
			{
				throw new EngineException(503, "Invalid TransactionType.");
			}
			switch(value)
			{
			case 7:
			case 11:
			case 14:
			case 20:
			case 24:
				throw new EngineException(503, "Invalid TransactionType.");
			}
			mTransactionType = value;
			// Types 2, 3 and 4 preset the response fields to exactly what ValidateTransaction
			// demands. Setting the type after these fields overwrites any values set earlier.
			flag = (value==2);
			if(flag)
			{
				SetResponseAuthSource("9");
			}
			flag = ((value==4) || (value==3));
			if(flag)
			{
				SetResponseAuthSource("E");
			}
			flag = ((value==4) || (value==3) || (value==2));
			if(flag)
			{
				SetResponseCode("  ");
				SetResponseAvs("0");
				// An empty TransactionId is filled with fifteen zeros. A caller-supplied id is
				// kept.
				flag = (base.D(TransactionId())==0);
				if(flag)
				{
					SetTransactionId("000000000000000");
				}
				SetValidationCode("");
				SetRequestedAci("Y");
				SetResponseAci(" ");
			}
			return 0;
		}

		/// <summary>
		/// If W gives a negative number, 503 is raised and the settlement amount is not changed.
		/// </summary>
		public int SetSettlementAmount(string value)
		{
			if(W(value)<0)
			{
				throw new EngineException(503, "Settlement amount may not be negative.");
			}
			return Formatter.B(mSettlementAmount,value,12,2);
		}

		/// <summary>
		/// The upper bound 9999 fits the four-digit field WriteDetailRecord writes for this number.
		/// </summary>
		public int SetTransactionNumber(int value)
		{
			if((value<0) || (value>9999))
			{
				throw new EngineException(503, "Invalid TransactionNumber. Must be between 1 and 9999.");
			}
			mTransactionNumber = value;
			return 0;
		}

		/// <summary>
		/// 25 matches the purchase identifier field in the industry 4, 5 and 6 blocks.
		/// </summary>
		public int SetPurchaseIdentifier(string value)
		{
			return Formatter.W(mPurchaseIdentifier,value,25);
		}

		public int SetResponseAci(string value)
		{
			return Formatter.W(mResponseAci,value,1);
		}

		public int SetResponseApprovalCode(string value)
		{
			return Formatter.W(mResponseApprovalCode,value,6);
		}

		public int SetResponseAuthSource(string value)
		{
			return Formatter.W(mResponseAuthSource,value,1);
		}

		public int SetResponseAvs(string value)
		{
			return Formatter.W(mResponseAvs,value,1);
		}

		/// <summary>
		/// Transaction types 2 to 4 need exactly two spaces here. SetTransactionType writes them.
		/// </summary>
		public int SetResponseCode(string value)
		{
			return Formatter.W(mResponseCode,value,2);
		}

		/// <summary>
		/// The record writes only four characters of this value in the fixed fields. Industries 5
		/// and 6 also use the whole value as the check-out date, which must be six characters long.
		/// </summary>
		public int SetTransactionDate(string value)
		{
			return Formatter.B(mTransactionDate,value,6,2);
		}

		/// <summary>
		/// 15 matches the fifteen zeros SetTransactionType uses and the 15-character field in the
		/// record.
		/// </summary>
		public int SetTransactionId(string value)
		{
			return Formatter.W(mTransactionId,value,15);
		}

		public int SetTransactionTime(string value)
		{
			return Formatter.B(mTransactionTime,value,6,2);
		}

		public int SetValidationCode(string value)
		{
			return Formatter.W(mValidationCode,value,4);
		}

		public int SetRequestedAci(string value)
		{
			return Formatter.W(mRequestedAci,value,1);
		}

		public int SetCardholderId(string value)
		{
			return Formatter.W(mCardholderId,value,1);
		}

		public int SetEci(string value)
		{
			return Formatter.W(mEci,value,1);
		}

		/// <summary>
		/// Unlike AuthorizedAmount, this value has no negative check. WriteDetailRecord may replace
		/// it with AuthorizedAmount or "0".
		/// </summary>
		public int SetTotalAuthorizedAmount(string value)
		{
			return Formatter.B(mTotalAuthorizedAmount,value,12,2);
		}

		public int SetCashOverAmount(string value)
		{
			return Formatter.W(mCashOverAmount,value,12);
		}

		/// <summary>
		/// The surcharge reaches only the XML.
		/// </summary>
		public int SetSurchargeAmount(string value)
		{
			return Formatter.W(mSurchargeAmount,value,9);
		}

		/// <summary>
		/// Holds one character. ParseXml reads that first character to derive EntryDataSource when
		/// the XML has none.
		/// </summary>
		public int SetAccountDataSource(string value)
		{
			return Formatter.B(mAccountDataSource,value,1,0);
		}

		public int SetGratuity(string value)
		{
			if(W(value)<0)
			{
				throw new EngineException(503, "Gratuity may not be negative.");
			}
			return Formatter.B(mGratuity,value,12,2);
		}

		/// <summary>
		/// Accepts 0 to 2, the same values the goods switch in WriteDetailRecord handles.
		/// </summary>
		public int SetGoodsIndicator(int value)
		{
			if((value<0) || (value>=3))
			{
				throw new EngineException(503, "Invalid value for DetailGoodsIndicator.");
			}
			mGoodsIndicator = value;
			return 0;
		}

		/// <summary>
		/// Stored as given without conversion. Both the addendum choice and the level-2 and level-3
		/// readers work from this text.
		/// </summary>
		public int SetProcessingCode(string value)
		{
			return mProcessingCode.g(value);
		}

		public int SetDetailStatus(int value)
		{
			mDetailStatus = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 to 9. The -1 that ParseXml sets for an unknown letter fails here with 503, and
		/// ParseXml reports that failure as 592.
		/// </summary>
		public int SetEntryDataSource(int value)
		{
			if((value<0) || (value>=10))
			{
				throw new EngineException(503, "Invalid Authorization Type.");
			}
			mEntryDataSource = value;
			return 0;
		}

		/// <summary>
		/// One character. Only "M" changes the output: it adds MSDI flags and the IIA entry for
		/// brand 2, and allows the MVV.
		/// </summary>
		public int SetMsdi(string value)
		{
			return Formatter.B(mMsdi,value,1,0);
		}

		/// <summary>
		/// 10 matches the MVV field appended for industry type 1.
		/// </summary>
		public int SetVisaMvv(string value)
		{
			return Formatter.B(mVisaMvv,value,10,1);
		}

		public int SetPartiallyReversed(bool value)
		{
			mPartiallyReversed = value;
			return 0;
		}

		public int SetSubstantiated(bool value)
		{
			mSubstantiated = value;
			return 0;
		}

		public int SetCardExpMonth(int value)
		{
			mCardExpMonth = value;
			return 0;
		}

		public int SetCardExpYear(int value)
		{
			mCardExpYear = value;
			return 0;
		}

		/// <summary>
		/// Only 0 and 1 are accepted. ParseXml sets 0 when the Processor element is missing.
		/// </summary>
		public int SetProcessor(int value)
		{
			if((value<0) || (value>=2))
			{
				throw new EngineException(503, "Invalid Processor.");
			}
			mProcessor = value;
			return 0;
		}

		/// <summary>
		/// A failed range check leaves both the mode and the encrypted flag unchanged.
		/// </summary>
		public int SetHeartlandEncryptionMode(int value)
		{
			bool flag = ((value<0) || (value>=4));
			if(flag)
			{
				throw new EngineException(503, "Invalid HeartlandEncryptionMode.");
			}
			mHeartlandEncryptionMode = value;
			flag = (mHeartlandEncryptionMode>0);
			if(flag)
			{
				SetHeartlandEncrypted(true);
			}
			else
			{
				SetHeartlandEncrypted(false);
			}
			return 0;
		}

		public int SetHeartlandEncrypted(bool value)
		{
			mHeartlandEncrypted = value;
			return 0;
		}

		public int SetIsBillPayment(bool value)
		{
			mIsBillPayment = value;
			return 0;
		}

		/// <summary>
		/// WriteDetailRecord writes the POS data code whole, with no padding, so its 12-character
		/// form decides how many characters follow in the addendum.
		/// </summary>
		public int SetPosDataCode(string value)
		{
			return Formatter.B(mPosDataCode,value,12,0);
		}

		/// <summary>
		/// The department name (40) and the location setters (38, 38, 21, 3, 3, 15) use the same
		/// numbers as the location block and the department field in the addendum.
		/// </summary>
		public int SetRetailDepartmentName(string value)
		{
			return Formatter.B(mRetailDepartmentName,value,40,1);
		}

		public int SetLocationDetailName(string value)
		{
			return Formatter.B(mLocationDetailName,value,38,1);
		}

		public int SetLocationDetailAddress(string value)
		{
			return Formatter.B(mLocationDetailAddress,value,38,1);
		}

		public int SetLocationDetailCity(string value)
		{
			return Formatter.B(mLocationDetailCity,value,21,1);
		}

		public int SetLocationDetailRegion(string value)
		{
			return Formatter.B(mLocationDetailRegion,value,3,1);
		}

		public int SetLocationDetailCountry(string value)
		{
			return Formatter.B(mLocationDetailCountry,value,3,1);
		}

		public int SetLocationDetailPostal(string value)
		{
			return Formatter.B(mLocationDetailPostal,value,15,1);
		}

		/// <summary>
		/// 38 and 12 match the requester name and tax amount written on the requester path of
		/// addenda 3 and 4.
		/// </summary>
		public int SetRequesterName(string value)
		{
			return Formatter.B(mRequesterName,value,38,0);
		}

		public int SetTotalTaxAmount(string value)
		{
			return Formatter.B(mTotalTaxAmount,value,12,2);
		}

		/// <summary>
		/// Stored raw. Names and values are checked only when WriteDetailRecord emits the
		/// extensions, so a bad entry fails at write time with 502.
		/// </summary>
		public int SetDetailExtension(string value)
		{
			return mDetailExtension.g(value);
		}

		/// <summary>
		/// Each EMV setter uses the same number as the matching field in the EMV record: 2, 6, 10,
		/// 3, 4, 4, 16, 8, 64, 2, 6, 3, 32, 6, 50, 8 and 12.
		/// </summary>
		public int SetEmvTranType(string value)
		{
			return Formatter.B(mEmvTranType,value,2,1);
		}

		public int SetEmvTranDate(string value)
		{
			return Formatter.B(mEmvTranDate,value,6,2);
		}

		public int SetEmvVerificationResult(string value)
		{
			return Formatter.B(mEmvVerificationResult,value,10,1);
		}

		public int SetEmvCurrencyCode(string value)
		{
			TextBuffer code = new TextBuffer();
			code.g(value);
			// A four-character code that starts with "0" is cut to three characters to fit the
			// three-wide field.
			if((code.v()==4) && (code.e("0")))
			{
				code.tU(1);
			}
			return Formatter.B(mEmvCurrencyCode,code.S(),3,2);
		}

		public int SetEmvAppTranCounter(string value)
		{
			return Formatter.B(mEmvAppTranCounter,value,4,1);
		}

		public int SetEmvAppInterchangeProfile(string value)
		{
			return Formatter.B(mEmvAppInterchangeProfile,value,4,1);
		}

		public int SetEmvAppCryptogram(string value)
		{
			return Formatter.B(mEmvAppCryptogram,value,16,1);
		}

		public int SetEmvUnpredictableNum(string value)
		{
			return Formatter.B(mEmvUnpredictableNum,value,8,1);
		}

		public int SetEmvIssuerAppData(string value)
		{
			return Formatter.B(mEmvIssuerAppData,value,64,1);
		}

		public int SetEmvCryptogramInfoData(string value)
		{
			return Formatter.B(mEmvCryptogramInfoData,value,2,1);
		}

		public int SetEmvTerminalCapabilities(string value)
		{
			return Formatter.B(mEmvTerminalCapabilities,value,6,1);
		}

		public int SetEmvCardSeqNum(string value)
		{
			return Formatter.B(mEmvCardSeqNum,value,3,2);
		}

		public int SetEmvIssuerAuthData(string value)
		{
			return Formatter.B(mEmvIssuerAuthData,value,32,1);
		}

		public int SetEmvCvmResults(string value)
		{
			return Formatter.B(mEmvCvmResults,value,6,1);
		}

		public int SetEmvIssuerScriptResults(string value)
		{
			return Formatter.B(mEmvIssuerScriptResults,value,50,1);
		}

		public int SetEmvFormFactorId(string value)
		{
			return Formatter.B(mEmvFormFactorId,value,8,1);
		}

		public int SetEmvCryptogramAmount(string value)
		{
			return Formatter.B(mEmvCryptogramAmount,value,12,1);
		}

		/// <summary>
		/// 300 is much larger than any other field. The ETB is written only to XML, but its
		/// presence changes the addendum letters.
		/// </summary>
		public int SetTsysEtb(string value)
		{
			return Formatter.B(mTsysEtb,value,300,0);
		}

		/// <summary>
		/// The token is 19 characters here, but it goes into the same 22-character field as the
		/// card number.
		/// </summary>
		public int SetToken(string value)
		{
			return Formatter.B(mToken,value,19,1);
		}

		/// <summary>
		/// The setters in this method raise errors only for out-of-range values, and the defaults
		/// are all in range, so the constructor's catch does not fire for these calls. The buffers
		/// cleared directly at the end bypass their setters.
		/// </summary>
		public int ResetFields()
		{
			SetCardholderId("");
			SetCardNumber("");
			// "Y" and a blank are the RequestedACI and ResponseACI values that transaction types 2
			// to 4 require.
			SetRequestedAci("Y");
			SetResponseAci(" ");
			SetResponseAuthSource("");
			SetTransactionNumber(0);
			SetResponseCode(" ");
			SetResponseApprovalCode("");
			SetTransactionDate("");
			SetTransactionTime("");
			SetResponseAvs("");
			SetTransactionId("");
			SetValidationCode("");
			SetVoidIndicator(false);
			// The three amounts start at "0" rather than empty, so the fixed amount fields always
			// have a value to write.
			SetSettlementAmount("0");
			SetAuthorizedAmount("0");
			SetTotalAuthorizedAmount("0");
			SetCashOverAmount("");
			SetSurchargeAmount("");
			SetPurchaseIdentifier("");
			SetCardLevelResults("");
			SetInstallmentNumber(0);
			SetInstallmentCount(0);
			SetEci(" ");
			SetGratuity("");
			// The fields are assigned directly so the range checks and side effects in their
			// setters are skipped. SetTransactionType(0) follows only after DetailStatus is
			// cleared.
			mTransactionType = 0;
			mGoodsIndicator = 0;
			mIndustryType = 0;
			SetDetailStatus(0);
			// Type 0 triggers none of the type 2 to 4 presets, so this call only stores the type.
			SetTransactionType(0);
			this.SetRentalReturnCity("");
			this.SetRentalCheckIn("");
			this.SetRentalNoShow("");
			this.SetRentalReturnState("");
			this.SetRentalReturnLocation("");
			this.SetRenterName("");
			this.SetRentalExtraCharges("");
			this.SetHotelRateAmount("");
			this.SetHotelChargeType(0);
			// -1 is the sentinel telling ComputeRentalDays to use the date difference.
			// SetRentalDuration accepts it even though its message says 0 to 99.
			this.SetRentalDuration(-1);
			this.SetPrestigiousIndicator(0);
			this.SetEntryDataSource(0);
			this.SetAccountDataSource("");
			this.SetDebitTrace("");
			this.SetDebitNetworkId("");
			this.SetDebitSettleDate("");
			this.SetReimbursementAttribute(0);
			this.SetDebitRetrievalNumber("");
			this.SetDebitCashBack("");
			this.SetOriginalPurchaseDate("");
			mMsdi.q();
			mVisaMvv.q();
			mPartiallyReversed = false;
			mSubstantiated = false;
			// The expiry month starts at 1, not 0.
			mCardExpMonth = 1;
			mCardExpYear = 0;
			mProcessor = 0;
			mHeartlandEncryptionMode = 0;
			mIsBillPayment = false;
			mPosDataCode.q();
			mRetailDepartmentName.q();
			mLocationDetailName.q();
			mLocationDetailAddress.q();
			mLocationDetailCity.q();
			mLocationDetailRegion.q();
			mLocationDetailCountry.q();
			mLocationDetailPostal.q();
			mTotalTaxAmount.q();
			mRequesterName.q();
			mDetailExtension.q();
			mEmvTranType.q();
			mEmvTranDate.q();
			mEmvVerificationResult.q();
			mEmvCurrencyCode.q();
			mEmvAppTranCounter.q();
			mEmvAppInterchangeProfile.q();
			mEmvAppCryptogram.q();
			mEmvUnpredictableNum.q();
			mEmvIssuerAppData.q();
			mEmvCryptogramInfoData.q();
			mEmvTerminalCapabilities.q();
			mEmvCardSeqNum.q();
			mEmvIssuerAuthData.q();
			mEmvCvmResults.q();
			mEmvIssuerScriptResults.q();
			mEmvFormFactorId.q();
			mEmvCryptogramAmount.q();
			mTsysEtb.q();
			mToken.q();
			return 0;
		}

		/// <summary>
		/// Reads known element paths under VitalDetailAggregate. Some go straight into buffers and
		/// some pass through setters that check them. Fields that are not read keep their earlier
		/// values, so call ResetFields first for a clean parse.
		/// </summary>
		public int ParseXml(string xml)
		{
			XmlDocumentReader reader = new XmlDocumentReader(this,new object());
			TextBuffer value = new TextBuffer();
			XmlFieldReader fields = new XmlFieldReader();
			try
			{
				reader.p(true);
				reader.g(xml);
				TextBuffer number = new TextBuffer();
				// CashOverAmount, OriginalPurchaseDate, PrestigiousIndicator and RentalDuration
				// are read only when a Processor element exists. Without it, processor 0 is
				// assumed.
				bool flag = reader.bI("/VitalDetailAggregate/Processor");
				if(flag)
				{
					// The processor is read before everything else so that the processor-1 check
					// for the encryption mode sees the parsed value.
					fields.l(reader,"/VitalDetailAggregate/Processor",number);
					this.SetProcessor(number.h());
					// Cash-over goes straight into its buffer without the setter.
					fields.l(reader, "/VitalDetailAggregate/CashOverAmount", mCashOverAmount);
					this.SetOriginalPurchaseDate(fields.B(reader,"/VitalDetailAggregate/OriginalPurchaseDate"));
					fields.l(reader,"/VitalDetailAggregate/PrestigiousIndicator",value);
					this.SetPrestigiousIndicator(value.h());
					fields.l(reader,"/VitalDetailAggregate/RentalDuration",value);
					this.SetRentalDuration(value.h());
				}
				else
				{
					this.SetProcessor(0);
				}
				fields.l(reader, "/VitalDetailAggregate/AuthorizedAmount", mAuthorizedAmount);
				fields.l(reader, "/VitalDetailAggregate/CardholderId", mCardholderId);
				// The card number is copied straight into the buffer, so the encryption-dependent
				// handling in SetCardNumber is not applied.
				fields.l(reader, "/VitalDetailAggregate/CardNumber", mCardNumber);
				fields.l(reader, "/VitalDetailAggregate/ECI", mEci);
				fields.l(reader, "/VitalDetailAggregate/Gratuity", mGratuity);
				fields.l(reader, "/VitalDetailAggregate/PurchaseIdentifier", mPurchaseIdentifier);
				fields.l(reader, "/VitalDetailAggregate/RequestedACI", mRequestedAci);
				fields.l(reader, "/VitalDetailAggregate/ResponseACI", mResponseAci);
				fields.l(reader, "/VitalDetailAggregate/ResponseApprovalCode", mResponseApprovalCode);
				fields.l(reader, "/VitalDetailAggregate/ResponseAuthSource", mResponseAuthSource);
				fields.l(reader, "/VitalDetailAggregate/ResponseAVS", mResponseAvs);
				fields.l(reader, "/VitalDetailAggregate/ResponseCode", mResponseCode);
				fields.l(reader, "/VitalDetailAggregate/SettlementAmount", mSettlementAmount);
				fields.l(reader, "/VitalDetailAggregate/TotalAuthorizedAmount", mTotalAuthorizedAmount);
				fields.l(reader, "/VitalDetailAggregate/TransactionDate", mTransactionDate);
				fields.l(reader, "/VitalDetailAggregate/TransactionTime", mTransactionTime);
				fields.l(reader, "/VitalDetailAggregate/TransactionId", mTransactionId);
				fields.l(reader, "/VitalDetailAggregate/ValidationCode", mValidationCode);
				fields.l(reader, "/VitalDetailAggregate/CardLevelResults", mCardLevelResults);
				// From here on, fields pass through setters, so their range checks apply. A failed
				// check ends the parse with 592.
				this.SetHotelRateAmount(fields.B(reader,"/VitalDetailAggregate/HotelRateAmount"));
				this.SetRentalCheckIn(fields.B(reader,"/VitalDetailAggregate/RentalCheckIn"));
				this.SetRentalExtraCharges(fields.B(reader,"/VitalDetailAggregate/RentalExtraCharges"));
				this.SetRentalNoShow(fields.B(reader,"/VitalDetailAggregate/RentalNoShow"));
				this.SetRentalReturnCity(fields.B(reader,"/VitalDetailAggregate/RentalReturnCity"));
				this.SetRentalReturnState(fields.B(reader,"/VitalDetailAggregate/RentalReturnState"));
				this.SetRentalReturnLocation(fields.B(reader,"/VitalDetailAggregate/RentalReturnLocation"));
				this.SetRenterName(fields.B(reader,"/VitalDetailAggregate/RenterName"));
				// The charge type is converted with W and checked by the setter, so a value
				// outside 0 to 2 fails the parse.
				this.SetHotelChargeType(W(fields.B(reader,"/VitalDetailAggregate/HotelChargeType")));
				// Kept in a local so the entry-source fallback below can look at the text without
				// calling the AccountDataSource getter, which fills itself.
				string accountDataSource = fields.B(reader,"/VitalDetailAggregate/AccountDataSource");
				this.SetAccountDataSource(accountDataSource);
				this.SetDebitTrace(fields.B(reader,"/VitalDetailAggregate/DebitTrace"));
				this.SetDebitNetworkId(fields.B(reader,"/VitalDetailAggregate/DebitNetworkId"));
				this.SetDebitSettleDate(fields.B(reader,"/VitalDetailAggregate/DebitSettleDate"));
				this.SetDebitRetrievalNumber(fields.B(reader,"/VitalDetailAggregate/DebitRetrievalNumber"));
				this.SetDebitCashBack(fields.B(reader,"/VitalDetailAggregate/DebitCashBack"));
				this.SetRetrievalNumber(fields.B(reader,"/VitalDetailAggregate/RetrievalNumber"));
				this.SetMsdi(fields.B(reader,"/VitalDetailAggregate/MSDI"));
				this.SetVisaMvv(fields.B(reader,"/VitalDetailAggregate/VisaMVV"));
				// The flags are tested against "1", the same text WriteXml writes for a true
				// VoidIndicator and PartiallyReversed.
				value.g(fields.B(reader,"/VitalDetailAggregate/Substantiated"));
				this.SetSubstantiated(value.c("1"));
				value.g(fields.B(reader,"/VitalDetailAggregate/PartiallyReversed"));
				this.SetPartiallyReversed(value.c("1"));
				// Zero is accepted here. ValidateTransaction rejects it only when a record is
				// written.
				fields.l(reader,"/VitalDetailAggregate/TransactionNumber",value);
				this.SetTransactionNumber(value.h());
				fields.l(reader,"/VitalDetailAggregate/TransactionType",value);
				// The type is set after the response fields were loaded. For types 2, 3 and 4 it
				// replaces the response code, AVS, validation code and ACI values that came from
				// the XML.
				this.SetTransactionType(value.h());
				fields.l(reader,"/VitalDetailAggregate/VoidIndicator",value);
				this.SetVoidIndicator(value.c("1"));
				fields.l(reader,"/VitalDetailAggregate/GoodsIndicator",value);
				this.SetGoodsIndicator(value.h());
				fields.l(reader,"/VitalDetailAggregate/IndustryType",value);
				this.SetIndustryType(value.h());
				fields.l(reader,"/VitalDetailAggregate/InstallmentCount",value);
				this.SetInstallmentCount(value.h());
				fields.l(reader,"/VitalDetailAggregate/InstallmentNumber",value);
				this.SetInstallmentNumber(value.h());
				fields.l(reader,"/VitalDetailAggregate/DebitReimbursementAttribute",value);
				this.SetReimbursementAttribute(value.h());
				value.g(fields.B(reader,"/VitalDetailAggregate/EntryDataSource"));

				// The element counts as missing only when both EntryDataSource and
				// AccountDataSource are empty.
				flag = ((value.v()==0) && (base.D(accountDataSource)==0));
				if(flag)
				{
					throw new EngineException(592, "Error parsing detail aggregate. Aggregate is missing elements.");
				}
				flag = (value.v()==0);
				if(flag)
				{
					// The first character of AccountDataSource selects the entry source. Code 5
					// has no letter, and an unknown letter sets -1, which the range check rejects.
					switch(accountDataSource[0])
					{
					case 'H':
						SetEntryDataSource(0);
						break;
					case 'D':
						// For example, AccountDataSource "D" with no EntryDataSource element gives
						// entry source 1.
						SetEntryDataSource(1);
						break;
					case 'X':
						SetEntryDataSource(2);
						break;
					case 'T':
						SetEntryDataSource(3);
						break;
					case '@':
						SetEntryDataSource(4);
						break;
					case 'P':
						SetEntryDataSource(7);
						break;
					case 'S':
						SetEntryDataSource(6);
						break;
					default:
						SetEntryDataSource(-1);
						break;
					}
				}
				else
				{
					SetEntryDataSource(value.h());
				}
				// Both expiry parts are assigned directly through W, with no range check.
				mCardExpMonth = W(fields.B(reader,"/VitalDetailAggregate/CardExpMonth"));
				mCardExpYear = W(fields.B(reader,"/VitalDetailAggregate/CardExpYear"));
				// The encryption mode is read only for processor 1. Other processors keep their
				// current mode.
				flag = (this.Processor()==1);
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/HeartlandEncryptionMode",value);
					this.SetHeartlandEncryptionMode(value.h());
				}
				// The optional elements below are read only when present, so absent ones keep the
				// values they had before parsing.
				flag = reader.bI("/VitalDetailAggregate/IsBillPayment");
				if(flag)
				{
					mIsBillPayment = fields.t(reader,"/VitalDetailAggregate/IsBillPayment");
				}
				flag = reader.bI("/VitalDetailAggregate/POSDataCode");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/POSDataCode",mPosDataCode);
				}
				flag = reader.bI("/VitalDetailAggregate/RetailDepartmentName");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/RetailDepartmentName",mRetailDepartmentName);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailName");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailName",mLocationDetailName);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailAddress");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailAddress",mLocationDetailAddress);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailCity");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailCity",mLocationDetailCity);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailRegion");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailRegion",mLocationDetailRegion);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailCountry");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailCountry",mLocationDetailCountry);
				}
				flag = reader.bI("/VitalDetailAggregate/LocationDetailPostal");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/LocationDetailPostal",mLocationDetailPostal);
				}
				flag = reader.bI("/VitalDetailAggregate/RequesterName");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/RequesterName",mRequesterName);
				}
				flag = reader.bI("/VitalDetailAggregate/TotalTaxAmount");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/TotalTaxAmount",mTotalTaxAmount);
				}
				flag = reader.bI("/VitalDetailAggregate/DetailExtension");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/DetailExtension",mDetailExtension);
				}
				flag = reader.bI("/VitalDetailAggregate/TSYSETB");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/TSYSETB",mTsysEtb);
				}
				flag = reader.bI("/VitalDetailAggregate/Token");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/Token",mToken);
				}
				flag = reader.bI("/VitalDetailAggregate/SurchargeAmount");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/SurchargeAmount",mSurchargeAmount);
				}
				// EMV values go straight into their buffers, so the currency-code shortening in
				// SetEmvCurrencyCode is not applied on this path.
				flag = reader.bI("/VitalDetailAggregate/EMVAggregate");
				if(flag)
				{
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/TranType",mEmvTranType);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/TranDate",mEmvTranDate);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/VerificationResult",mEmvVerificationResult);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/CurrencyCode",mEmvCurrencyCode);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/AppTranCounter",mEmvAppTranCounter);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/AppInterchangeProfile",mEmvAppInterchangeProfile);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/AppCryptogram",mEmvAppCryptogram);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/UnpredictableNum",mEmvUnpredictableNum);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/IssuerAppData",mEmvIssuerAppData);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/CryptogramInfoData",mEmvCryptogramInfoData);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/TerminalCapabilities",mEmvTerminalCapabilities);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/CardSeqNum",mEmvCardSeqNum);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/IssuerAuthData",mEmvIssuerAuthData);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/CVMResults",mEmvCvmResults);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/IssuerScriptResults",mEmvIssuerScriptResults);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/FormFactorID",mEmvFormFactorId);
					fields.l(reader,"/VitalDetailAggregate/EMVAggregate/CryptogramAmount",mEmvCryptogramAmount);
				}
			}
			catch(EngineException)
			{
				// Every EngineException raised while parsing, including setter range errors, is
				// reported as a single 592 error, and the original message is lost.
				throw new EngineException(592, "Error parsing detail aggregate. Aggregate is missing elements.");
			}
			return 0;
		}

		/// <summary>
		/// Writes the fields through their getters in a fixed order. Elements that ParseXml gates
		/// on presence or processor are written under matching conditions, so its output parses
		/// back into the same values.
		/// </summary>
		public int WriteXml(TextBuffer xml)
		{
			Formatter.O(true);
			xml.g("<VitalDetailAggregate>");
			// Reading AccountDataSource here can fill it from EntryDataSource, and the filled
			// value stays stored afterwards.
			Formatter.p(xml, "AccountDataSource", AccountDataSource());
			Formatter.h(xml,"EntryDataSource",EntryDataSource());
			Formatter.p(xml, "AuthorizedAmount", AuthorizedAmount());
			Formatter.p(xml, "CardholderId", CardholderId());
			Formatter.p(xml, "CardNumber", CardNumber());
			Formatter.h(xml,"CardExpMonth",CardExpMonth());
			Formatter.h(xml,"CardExpYear",CardExpYear());
			Formatter.p(xml, "CashOverAmount", CashOverAmount());
			Formatter.p(xml, "ECI", Eci());
			Formatter.h(xml,"GoodsIndicator",GoodsIndicator());
			Formatter.p(xml, "Gratuity", Gratuity());
			Formatter.h(xml,"IndustryType",IndustryType());
			Formatter.h(xml,"InstallmentCount",InstallmentCount());
			Formatter.h(xml,"InstallmentNumber",InstallmentNumber());
			Formatter.p(xml, "PurchaseIdentifier", PurchaseIdentifier());
			Formatter.p(xml, "RequestedACI", RequestedAci());
			Formatter.p(xml, "ResponseACI", ResponseAci());
			Formatter.p(xml, "ResponseApprovalCode", ResponseApprovalCode());
			Formatter.p(xml, "ResponseAuthSource", ResponseAuthSource());
			Formatter.p(xml, "ResponseAVS", ResponseAvs());
			Formatter.p(xml, "ResponseCode", ResponseCode());
			Formatter.p(xml, "SettlementAmount", SettlementAmount());
			Formatter.p(xml, "TotalAuthorizedAmount", TotalAuthorizedAmount());
			Formatter.p(xml, "TransactionDate", TransactionDate());
			Formatter.p(xml, "TransactionTime", TransactionTime());
			Formatter.p(xml, "TransactionId", TransactionId());
			Formatter.h(xml,"TransactionNumber",TransactionNumber());
			Formatter.h(xml,"TransactionType",TransactionType());
			Formatter.p(xml, "ValidationCode", ValidationCode());
			// Booleans other than IsBillPayment are written as 1 or 0.
			Formatter.h(xml,"VoidIndicator",VoidIndicator()? 1 : 0);
			Formatter.p(xml, "CardLevelResults", CardLevelResults());
			Formatter.h(xml,"HotelChargeType",HotelChargeType());
			Formatter.p(xml, "HotelRateAmount", HotelRateAmount());
			Formatter.p(xml, "RentalCheckIn", RentalCheckIn());
			Formatter.p(xml, "RentalExtraCharges", RentalExtraCharges());
			Formatter.p(xml, "RentalNoShow", RentalNoShow());
			Formatter.p(xml, "RentalReturnCity", RentalReturnCity());
			Formatter.p(xml, "RentalReturnState", RentalReturnState());
			Formatter.p(xml, "RentalReturnLocation", RentalReturnLocation());
			Formatter.p(xml, "RenterName", RenterName());
			Formatter.h(xml,"PrestigiousIndicator",PrestigiousIndicator());
			Formatter.h(xml,"RentalDuration",RentalDuration());
			Formatter.p(xml, "DebitTrace", DebitTrace());
			Formatter.p(xml, "DebitNetworkId", DebitNetworkId());
			Formatter.p(xml, "DebitSettleDate", DebitSettleDate());
			Formatter.h(xml,"DebitReimbursementAttribute",ReimbursementAttribute());
			Formatter.p(xml, "DebitRetrievalNumber", DebitRetrievalNumber());
			Formatter.p(xml, "DebitCashBack", DebitCashBack());
			Formatter.p(xml, "OriginalPurchaseDate", OriginalPurchaseDate());
			Formatter.p(xml, "RetrievalNumber", RetrievalNumber());
			// MSDI, VisaMVV, Substantiated and PartiallyReversed are written only when they carry
			// data. For VisaMVV and Substantiated the card brand must also match.
			bool flag = (this.mMsdi.v()>0);
			if(flag)
			{
				Formatter.X(xml, "MSDI", mMsdi);
			}
			// ParseXml reads VisaMVV with no brand check, but here it is written only for card
			// brand 1.
			flag = ((this.CardBrandType()==1) && (this.mVisaMvv.v()>0));
			if(flag)
			{
				Formatter.X(xml, "VisaMVV", mVisaMvv);
			}
			flag = ((this.Substantiated()) && (this.CardBrandType()==2));
			if(flag)
			{
				Formatter.p(xml, "Substantiated", this.Substantiated()? "1" : "0");
			}
			flag = this.mPartiallyReversed;
			if(flag)
			{
				Formatter.p(xml, "PartiallyReversed", "1");
			}
			// Processor is always written, so ParseXml finds the element and reads the
			// processor-gated elements too.
			Formatter.h(xml,"Processor",this.Processor());
			flag = (this.Processor()==1);
			if(flag)
			{
				Formatter.h(xml,"HeartlandEncryptionMode",this.HeartlandEncryptionMode());
			}
			// IsBillPayment is written as "True" or "False" and read back through fields.t.
			Formatter.p(xml, "IsBillPayment", this.IsBillPayment()? "True" : "False");
			flag = (base.D(this.PosDataCode())>0);
			if(flag)
			{
				Formatter.p(xml, "POSDataCode", this.PosDataCode());
			}
			flag = (mRetailDepartmentName.v()>0);
			if(flag)
			{
				Formatter.p(xml, "RetailDepartmentName", this.RetailDepartmentName());
			}
			flag = (mLocationDetailName.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailName", this.LocationDetailName());
			}
			flag = (mLocationDetailAddress.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailAddress", this.LocationDetailAddress());
			}
			flag = (mLocationDetailCity.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailCity", this.LocationDetailCity());
			}
			flag = (mLocationDetailRegion.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailRegion", this.LocationDetailRegion());
			}
			flag = (mLocationDetailCountry.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailCountry", this.LocationDetailCountry());
			}
			flag = (mLocationDetailPostal.v()>0);
			if(flag)
			{
				Formatter.p(xml, "LocationDetailPostal", this.LocationDetailPostal());
			}
			flag = (mRequesterName.v()>0);
			if(flag)
			{
				Formatter.p(xml, "RequesterName", this.RequesterName());
			}
			flag = (mTotalTaxAmount.v()>0);
			if(flag)
			{
				Formatter.p(xml, "TotalTaxAmount", this.TotalTaxAmount());
			}
			flag = (base.D(this.DetailExtension())>0);
			if(flag)
			{
				Formatter.p(xml, "DetailExtension", this.DetailExtension());
			}
			flag = (base.D(this.TsysEtb())>0);
			if(flag)
			{
				Formatter.p(xml, "TSYSETB", this.TsysEtb());
			}
			// The Token element is written only for processor 0, the same processor for which
			// WriteDetailRecord sends the token in place of the card number.
			flag = ((this.Processor()==0) && (base.D(this.Token())>0));
			if(flag)
			{
				Formatter.p(xml, "Token", this.Token());
			}
			flag = (base.D(this.SurchargeAmount())>0);
			if(flag)
			{
				Formatter.p(xml, "SurchargeAmount", this.SurchargeAmount());
			}
			// The EMV block comes last, just before the closing tag.
			this.WriteEmvXml(xml);
			xml.f("</VitalDetailAggregate>");
			return 0;
		}

		/// <summary>
		/// Writes nothing when no EMV field passes HasEmvData. When any field does, all 17 elements
		/// are written, empty ones included, using the same names ParseXml reads.
		/// </summary>
		private int WriteEmvXml(TextBuffer xml)
		{
			int result = 0;
			bool flag = (!this.HasEmvData());
			if(!flag)
			{
				xml.f("<EMVAggregate>");
				Formatter.p(xml, "TranType", this.EmvTranType());
				Formatter.p(xml, "TranDate", this.EmvTranDate());
				Formatter.p(xml, "VerificationResult", this.EmvVerificationResult());
				Formatter.p(xml, "CurrencyCode", this.EmvCurrencyCode());
				Formatter.p(xml, "AppTranCounter", this.EmvAppTranCounter());
				Formatter.p(xml, "AppInterchangeProfile", this.EmvAppInterchangeProfile());
				Formatter.p(xml, "AppCryptogram", this.EmvAppCryptogram());
				Formatter.p(xml, "UnpredictableNum", this.EmvUnpredictableNum());
				Formatter.p(xml, "IssuerAppData", this.EmvIssuerAppData());
				Formatter.p(xml, "CryptogramInfoData", this.EmvCryptogramInfoData());
				Formatter.p(xml, "TerminalCapabilities", this.EmvTerminalCapabilities());
				Formatter.p(xml, "CardSeqNum", this.EmvCardSeqNum());
				Formatter.p(xml, "IssuerAuthData", this.EmvIssuerAuthData());
				Formatter.p(xml, "CVMResults", this.EmvCvmResults());
				Formatter.p(xml, "IssuerScriptResults", this.EmvIssuerScriptResults());
				Formatter.p(xml, "FormFactorID", this.EmvFormFactorId());
				Formatter.p(xml, "CryptogramAmount", this.EmvCryptogramAmount());
				xml.f("</EMVAggregate>");
			}
			return result;
		}

		private string GetTransactionCode()
		{
			// Bill payment overrides the transaction type with code "5B".
			if(this.IsBillPayment())
			{
				return "5B";
			}
			else
			{
				// The code goes into a two-character field, so every mapped value has two
				// characters.
				return MapTransactionCode(this.TransactionType());
			}
		}

		/// <summary>
		/// Static, so the code can be looked up without an instance. Types 0 and 3 share "56", and
		/// types 1, 4 and 23 share "54".
		/// </summary>
		public static string MapTransactionCode(int value)
		{
			switch(value)
			{
			case 2:
				return "CR";
			case 0:
			case 3:
				return "56";
			case 1:
			case 4:
				return "54";
			case 5:
				return "93";
			case 6:
				return "94";
			case 7:
				return "9A";
			case 27:
				return "A3";
			case 28:
				return "A4";
			case 8:
				return "98";
			case 9:
				return "92";
			case 10:
				return "9E";
			case 11:
				return "9L";
			case 12:
				return "96";
			case 13:
				return "9F";
			case 14:
				return "9M";
			case 15:
				return "G4";
			case 16:
				return "G5";
			case 17:
				return "G6";
			case 18:
				return "G7";
			case 19:
				return "G2";
			case 20:
				return "G3";
			case 21:
				return "P1";
			case 25:
				return "P2";
			case 22:
				return "P3";
			case 26:
				return "P4";
			case 23:
				// Type 23 shares code "54" with types 1 and 4.
				return "54";
			case 24:
				return "5L";
			default:
				// Unmapped types produce two spaces, which keeps the two-character field width.
				return "  ";
			}
		}

		/// <summary>
		/// Every required check and rule runs before the FieldList receives anything, so a thrown
		/// EngineException leaves the list unchanged for the addenda handled here. The state
		/// changes made before the throw (DetailStatus, TotalAuthorizedAmount, AccountDataSource)
		/// remain.
		/// </summary>
		public int WriteDetailRecord(FieldList records)
		{
			// DetailStatus is cleared on every call, so a status left over from an earlier write
			// never carries over.
			this.SetDetailStatus(0);
			RecordWriter2 record = new RecordWriter2();
			// Validation runs before any defaulting, so the checks see exactly the values the
			// caller set.
			this.ValidateTransaction();
			// An unset or zero total authorized amount falls back to AuthorizedAmount. Offline
			// credits and forces then override it to "0".
			bool flag = (mTotalAuthorizedAmount.v()==0) || (mTotalAuthorizedAmount.h()==0);
			if(flag)
			{
				SetTotalAuthorizedAmount(AuthorizedAmount());
			}
			flag = (this.TransactionType()==2);
			if(flag)
			{
				flag = (!mResponseAuthSource.c("9"));
				if(flag)
				{
					throw new EngineException(600, "ResponseAuthSource must be '9' for OffLine Credits.");
				}
				// ValidateTransaction does not check the amount. Here it passes only when W gives
				// 0.
				flag = (W(AuthorizedAmount()) != 0);
				if(flag)
				{
					throw new EngineException(600, "AuthorizedAmount must be 0 for Offline Credits.");
				}
				// Offline credits send a zero total even after the fallback above copied
				// AuthorizedAmount.
				SetTotalAuthorizedAmount("0");
			}
			else
			{
				flag = ((this.TransactionType()==4) || (this.TransactionType()==3));
				if(flag)
				{
					flag = (!mResponseAuthSource.c("E"));
					if(flag)
					{
						throw new EngineException(600, "ResponseAuthSource must be 'E' for OffLine Force transactions.");
					}
					flag = (W(AuthorizedAmount()) != 0);
					if(flag)
					{
						throw new EngineException(600, "AuthorizedAmount must be 0 for Offline Force transactions.");
					}
					SetTotalAuthorizedAmount("0");
				}
			}

			// The detail record is framed by byte 2 here and byte 23 at the end of each addendum
			// branch.
			record.Z(2);
			record.f('K');
			// Addendum type 2 changes the fourth header character from '1' to '5'.
			flag = (this.AddendumType()==2);
			if(flag)
			{
				record.f('5');
			}
			else
			{
				record.f('1');
			}
			record.f('.');
			record.f('Z');
			// These five characters describe which optional blocks follow. Each helper tests the
			// same fields as the block it describes, so change a block and its flag together.
			record.f(this.GetRecordTypeChar());
			record.f(this.GetAddendumChar());
			record.f(this.GetIndustryFlagsChar());
			record.f(this.GetMarketDataChar());
			record.f(this.GetAmountFlagsChar());
			// The transaction code, cardholder id and account data source take 2, 1 and 1
			// characters.
			Formatter.Y(record, this.GetTransactionCode(), 2);
			Formatter.Y(record, CardholderId(), 1);
			// An empty account data source is filled from EntryDataSource by this call.
			Formatter.Y(record, AccountDataSource(), 1);
			// With processor 1 and an encryption mode set, the card field is blanked. Otherwise a
			// processor-0 token replaces the card number.
			flag = ((this.Processor()==1) && (this.HeartlandEncryptionMode()>0));
			if(flag)
			{
				Formatter.Y(record, " ", 22);
			}
			else
			{
				flag = ((this.Processor()==0) && (base.D(Token())>0));
				if(flag)
				{
					Formatter.Y(record, Token(), 22);
				}
				else
				{
					Formatter.Y(record, CardNumber(), 22);
				}
			}
			Formatter.Y(record, RequestedAci(), 1);
			Formatter.Y(record, ResponseAci(), 1);
			Formatter.Y(record, ResponseAuthSource(), 1);
			// Written as four digits. ValidateTransaction has already rejected 0.
			Formatter.O(record, TransactionNumber(), 4);
			Formatter.Y(record, ResponseCode(), 2);
			Formatter.Y(record, ResponseApprovalCode(), 6);
			// Only four characters of the date are written here. The full six-character value is
			// used again as check-out for industries 5 and 6.
			Formatter.Y(record, TransactionDate(), 4);
			Formatter.Y(record, TransactionTime(), 6);
			Formatter.Y(record, ResponseAvs(), 1);
			Formatter.Y(record, TransactionId(), 15);
			Formatter.Y(record, ValidationCode(), 4);

			// Three flag characters follow: 'V' or a space for void, '1' or '0' for partial
			// reversal, and a literal '0'.
			Formatter.v(record, VoidIndicator()? 'V' : ' ');
			Formatter.v(record, mPartiallyReversed? '1' : '0');
			Formatter.v(record, '0');
			// Transaction types 5 and above carry the reimbursement code. Lower types send '0'.
			flag = (TransactionType()>=5);
			if(flag)
			{
				// Worked example: ReimbursementAttribute 2 gives "X" through MapPosEntryMode.
				Formatter.Y(record, GetReimbursementCode(), 1);
			}
			else
			{
				record.f('0');
			}
			// Settlement and authorized amounts are written for every industry type, 12 characters
			// each.
			Formatter.a(record, SettlementAmount(), 12);
			Formatter.a(record, AuthorizedAmount(), 12);
			flag = (this.IndustryType()==4);
			if(flag)
			{
				// Addendum type 2 leaves out total amount, the "1" marker and the purchase
				// identifier, because the level-3 addendum carries them.
				flag = (!(this.AddendumType()==2));
				if(flag)
				{
					Formatter.a(record, TotalAuthorizedAmount(), 12);
					Formatter.B(record, "1");
					Formatter.Y(record, PurchaseIdentifier(), 25);
				}
				// The installment number and count are written as two digits each even when both
				// are 0.
				Formatter.O(record, this.InstallmentNumber(), 2);
				Formatter.O(record, this.InstallmentCount(), 2);
				// An empty ECI is sent as '7'.
				flag = (base.D(Eci())==0);
				if(flag)
				{
					Formatter.v(record, '7');
				}
				else
				{
					Formatter.Y(record, this.Eci(), 1);
				}
				// GoodsIndicator 0 writes nothing, which keeps this position in step with
				// GetIndustryFlagsChar returning '@'.
				switch(this.GoodsIndicator())
				{
				case 0:
					break;
				case 1:
					record.r("D ");
					break;
				case 2:
					record.r("P ");
					break;
				default:
					throw new EngineException(600, "Invalid GoodsIndicator");
				}
			}
			else
			{
				flag = (this.IndustryType()==1 || (this.IndustryType()==3) || (this.IndustryType()==2));
				if(flag)
				{
					flag = (this.TransactionType()==1);
					if(flag)
					{
						// Cash-over is written only for transaction type 1, and only when its
						// buffer is not empty.
						flag = (mCashOverAmount.v()>0);
						if(flag)
						{
							// Cash-over is refused for industry type 2 unless the processor is 1.
							// Even when allowed, it is accepted only for card brand 4.
							flag = ((this.Processor()==1) || (this.IndustryType()!=2));
							if(!flag)
							{
								throw new EngineException(600, "CashOver is not allowed for the Restaurant IndustryType.");
							}
							flag = (!(this.CardBrandType()==4));
							if(flag)
							{
								throw new EngineException(600, "CashOver is only allowed for Discover Cards.");
							}
							Formatter.L(record, mCashOverAmount, 12);
						}
					}
					flag = (this.TransactionType()>=5);
					if(flag)
					{
						flag = (mDebitCashBack.v()>0);
						if(flag)
						{
							flag = ((this.Processor()==1) || (this.IndustryType()!=2));
							if(!flag)
							{
								throw new EngineException(600, "CashBack is not allowed for the Restaurant IndustryType.");
							}
							Formatter.L(record, mDebitCashBack, 12);
						}
						// Gratuity is always sent for industry type 2. For types 1 and 3 it is
						// sent only with processor 1 and a non-empty gratuity, matching bit 66 in
						// GetAmountFlagsChar.
						flag = (this.IndustryType()==2) || ((this.Processor()==1) && (base.D(this.Gratuity())>0) && ((this.IndustryType()==1) || (this.IndustryType()==3)));
						if(flag)
						{
							Formatter.a(record, this.Gratuity(), 12);
						}
						// For types 5 and above the four debit fields are written even when empty,
						// so their total width of 23 characters is fixed.
						Formatter.Y(record, DebitRetrievalNumber(), 12);
						Formatter.Y(record, DebitTrace(), 6);
						Formatter.Y(record, DebitNetworkId(), 1);
						Formatter.Y(record, DebitSettleDate(), 4);
					}
					else
					{
						flag = (this.IndustryType()==2) || ((this.Processor()==1) && (base.D(this.Gratuity())>0) && ((this.IndustryType()==1) || (this.IndustryType()==3)));
						if(flag)
						{
							Formatter.a(record, this.Gratuity(), 12);
						}
					}
				}
				else
				{
					// Industry type 6 with card brand 3 skips this whole block, matching the '@'
					// and '@' flag characters produced for that combination.
					flag = (this.IndustryType()==5) || ((this.IndustryType()==6) && (this.CardBrandType()!=3));
					if(flag)
					{
						flag = ((this.Processor()==1) && (this.TransactionType()>=5) && (mDebitCashBack.v()>0));
						if(flag)
						{
							Formatter.L(record, mDebitCashBack, 12);
						}
						// Worked example: industry 5 gives the characters '4' and 'H', and
						// industry 6 gives '3' and 'A'.
						char marketIndicator = (this.IndustryType()==5)? '4' : '3';
						char marketType = (this.IndustryType()==5)? 'H' : 'A';
						Formatter.a(record, TotalAuthorizedAmount(), 12);
						record.f(marketIndicator);
						Formatter.Y(record, PurchaseIdentifier(), 25);
						record.f(marketType);
						Formatter.Y(record, RentalNoShow(), 1);
						Formatter.L(record, RentalExtraCharges(), 6, '0', 1);
						// The check-in date and TransactionDate, used as check-out, go into
						// separate writers for the length checks and the day computation.
						RecordWriter2 checkIn = new RecordWriter2();
						RecordWriter2 checkOut = new RecordWriter2();
						checkIn.h(this.mRentalCheckIn);
						checkOut.h(this.mTransactionDate);
						// Both dates must be exactly six characters even when HotelChargeType is
						// non-zero and no day count is computed.
						flag = (!(checkIn.J()==6));
						if(flag)
						{
							throw new EngineException(593, "Invalid Check-in date specified.");
						}
						flag = (!(checkOut.J()==6));
						if(flag)
						{
							throw new EngineException(593, "Invalid Check-out date (TransactionDate) specified.");
						}
						// This must run before check-in is written at 2005, because it reorders
						// the check-in and check-out buffers in place.
						int days = this.ComputeRentalDays(checkIn, checkOut);
						// The check-in field is six characters wide. Industry 5 with brands other
						// than 3, and industry 6 with brands other than 2, write nothing more in
						// this block.
						Formatter.I(record, checkIn, 6);
						flag = (this.IndustryType()==5 && (this.CardBrandType()==3));
						if(flag)
						{
							// For card brand 3, NoShow '1' requires a non-zero HotelChargeType.
							// Blank, '2' or '3' require charge type 0, and anything else is
							// refused.
							char noShow = this.mRentalNoShow.tm(0);
							switch(noShow)
							{
							case '1':
								flag = (this.HotelChargeType()==0);
								if(flag)
								{
									throw new EngineException(593, "Invalid RentalNoShow for this HotelChargeType. (AMEX)");
								}
								break;
							case '\0':
							case ' ':
							case '2':
							case '3':
								flag = (!(this.HotelChargeType()==0));
								if(flag)
								{
									throw new EngineException(593, "Invalid RentalNoShow for this HotelChargeType. (AMEX)");
								}
								break;
							default:
								throw new EngineException(593, "This RentalNoShow is not supported for American Express cards.");
							}
							// The charge type is written shifted by one, so 0..2 becomes 1..3.
							Formatter.O(record, this.HotelChargeType() + 1, 1);
							flag = (this.HotelChargeType()==0);
							if(flag)
							{
								// Charge type 0 writes the check-out date, a two-digit day count
								// and a 12-character rate.
								Formatter.I(record, checkOut, 6);
								Formatter.O(record, days, 2);
								Formatter.a(record, this.HotelRateAmount(), 12);
							}
							else
							{
								// For non-zero charge types, zero-filled check-out, day and rate
								// fields keep the record width fixed.
								Formatter.Y(record, "000000", 6);
								Formatter.a(record, "00", 2);
								Formatter.a(record, "0", 12);
							}
						}
						else
						{
							flag = (this.IndustryType()==6 && this.CardBrandType()==2);
							if(flag)
							{
								// The renter block is 20 + 18 + 3 + 10 = 51 characters. It matches
								// the 'A' that GetIndustryFlagsChar returns for industry 6 with
								// brand 2.
								Formatter.Y(record, this.RenterName(), 20);
								Formatter.Y(record, this.RentalReturnCity(), 18);
								Formatter.Y(record, this.RentalReturnState(), 3);
								Formatter.Y(record, this.RentalReturnLocation(), 10);
							}
						}
					}
				}
			}
			flag = (this.IndustryType()==1);
			if(flag)
			{
				// The MVV is appended only for industry type 1, MSDI "M", a non-empty MVV and card
				// brand 1. These are the same conditions that make GetAddendumChar return 'R' or
				// 'r'.
				flag = ((this.mMsdi.c("M")) && (this.mVisaMvv.v()>0) && (this.CardBrandType()==1));
				if(flag)
				{
					Formatter.Y(record, this.mVisaMvv.S(), 10);
				}
			}
			// The EMV record is built before the addendum switch. Addenda 1, 3 and 4 hand it to
			// the FieldList after the main record.
			RecordWriter2 emvRecord = new RecordWriter2();
			flag = (this.HasEmvData());
			if(flag)
			{
				// The EMV record has its own frame, bytes 2 and 23, and a header that ends in 'C'.
				emvRecord.Z(2);
				emvRecord.f('K');
				emvRecord.f('1');
				emvRecord.f('.');
				emvRecord.f('Z');
				emvRecord.f('C');
				// A cryptogram amount changes the EMV flag bytes to "@@@A" and adds a 12-character
				// field at 2108.
				flag = (base.D(this.EmvCryptogramAmount())>0);
				if(flag)
				{
					emvRecord.r("@@@A");
				}
				else
				{
					emvRecord.r("@@@@");
				}
				Formatter.Y(emvRecord, this.EmvTranType(), 2);
				Formatter.a(emvRecord, this.EmvTranDate(), 6);
				Formatter.Y(emvRecord, this.EmvVerificationResult(), 10);
				Formatter.a(emvRecord, this.EmvCurrencyCode(), 3);
				Formatter.Y(emvRecord, this.EmvAppTranCounter(), 4);
				Formatter.Y(emvRecord, this.EmvAppInterchangeProfile(), 4);
				Formatter.Y(emvRecord, this.EmvAppCryptogram(), 16);
				Formatter.Y(emvRecord, this.EmvUnpredictableNum(), 8);
				Formatter.Y(emvRecord, this.EmvIssuerAppData(), 64);
				Formatter.Y(emvRecord, this.EmvCryptogramInfoData(), 2);
				Formatter.Y(emvRecord, this.EmvTerminalCapabilities(), 6);
				Formatter.a(emvRecord, this.EmvCardSeqNum(), 3);
				Formatter.a(emvRecord, this.EmvIssuerAuthData(), 32);
				Formatter.Y(emvRecord, this.EmvCvmResults(), 6);
				Formatter.Y(emvRecord, this.EmvIssuerScriptResults(), 50);
				Formatter.Y(emvRecord, this.EmvFormFactorId(), 8);
				flag = (base.D(this.EmvCryptogramAmount())>0);
				if(flag)
				{
					Formatter.Y(emvRecord, this.EmvCryptogramAmount(), 12);
				}
				emvRecord.Z(23);
				Formatter.g(emvRecord);
			}
			Level3Data level3 = new Level3Data();
			Level2Data3 level2 = new Level2Data3();
			level2.SetProcessor(this.Processor());
			// The location block is triggered only by a location name or address. City, region,
			// country or postal code alone do not trigger it.
			bool hasExtension = (base.D(this.DetailExtension())>0);
			bool hasDepartment = (base.D(this.RetailDepartmentName())>0);
			bool hasLocation = (base.D(this.LocationDetailName())>0) || (base.D(this.LocationDetailAddress())>0);
			// Only the requester path of addenda 3 and 4 sets this.
			bool hasRequester = false;
			int cardBrand = this.CardBrandType();
			int first;
			int second;
			int third;
			int fourth;
			// The addendum kind is decided from ProcessingCode. Any value other than 1 to 4 aborts
			// with error 600 after the EMV record has already been built.
			switch(Formatter.D(this.ProcessingCode()))
			{
			case 1:
				// Worked example: a TSYS ETB, or a processor-0 token, gives 'D' here and the 'E'
				// or 'T' trailer at the end of this branch.
				flag = (base.D(this.TsysEtb())>0) || ((this.Processor()==0) && (base.D(this.Token())>0));
				if(flag)
				{
					record.r("D");
				}
				else
				{
					record.r("@");
				}
				flag = (this.mMsdi.c("M"));
				if(flag)
				{
					if((cardBrand==1) || (cardBrand==7))
					{
						second = 66;
					}
					else
					{
						second = 64;
					}
					if((cardBrand==2) || hasExtension)
					{
						// Worked bits: 66|80 gives 82 ('R') and 64|80 gives 80 ('P'). Card brand 2
						// forces the extension bit and turns on hasExtension, so
						// WriteDetailExtensions runs even when DetailExtension is empty.
						second |= 80;
						hasExtension = true;
					}
					// Each flag byte is written as a single character. The optional blocks that
					// follow must appear in the same order as the bits set here.
					record.Z((byte)second);
					if(base.D(this.PosDataCode())>0)
					{
						// Worked bits: 67|68 gives 71 ('G'); adding |96 gives 103 ('g').
						third = 67;
					}
					else
					{
						third = 65;
					}
					if(hasDepartment)
					{
						third |= 68;
					}
					if(hasLocation)
					{
						third |= 96;
					}
					record.Z((byte)third);
					// The MSDI path writes '@' and then the MSDI character itself.
					record.f('@');
					record.f(this.mMsdi.tm(0));
				}
				else
				{
					if((cardBrand==1) || (cardBrand==7))
					{
						second = 66;
					}
					else
					{
						second = 64;
					}
					if(hasExtension)
					{
						second |= 80;
					}
					record.Z((byte)second);
					// Bill payment, POS data, department and location each OR their bit into 64.
					// For example, bill payment plus POS data gives 64|65|66, which is 67 ('C').
					third = 64;
					if(this.IsBillPayment())
					{
						third |= 65;
					}
					if(base.D(this.PosDataCode())>0)
					{
						third |= 66;
					}
					if(hasDepartment)
					{
						third |= 68;
					}
					if(hasLocation)
					{
						third |= 96;
					}
					record.Z((byte)third);
					// The literal "@" is always written here. The 'B' that follows is appended
					// only for bill payments.
					record.r("@");
					if(mIsBillPayment)
					{
						record.f('B');
					}
				}
				// The optional blocks come in this order: POS data code, department name (40),
				// location (118), the "001" prefix with card-level results, extensions, then the
				// trailer.
				flag = (base.D(this.PosDataCode())>0);
				if(flag)
				{
					record.r(this.PosDataCode());
				}
				if(hasDepartment)
				{
					Formatter.Y(record, this.RetailDepartmentName(), 40);
				}
				if(hasLocation)
				{
					this.WriteLocationDetail(record);
				}
				// The "001" prefix is sent only for processor 0, but card-level results are still
				// sent for processor 1 when the card brand is 1.
				flag = ((cardBrand==1) || (cardBrand==7));
				if(flag)
				{
					flag = (this.Processor()!=1);
					if(flag)
					{
						record.r("001");
					}
					flag = (this.Processor()!=1) || (cardBrand==1);
					if(flag)
					{
						Formatter.Y(record, this.CardLevelResults(), 2);
					}
				}
				if(hasExtension)
				{
					this.WriteDetailExtensions(cardBrand, record);
				}
				flag = (base.D(this.TsysEtb())>0);
				if(flag)
				{
					record.r("E");
				}
				else
				{
					flag = ((this.Processor()==0) && (base.D(this.Token())>0));
					if(flag)
					{
						record.r("T");
					}
				}
				// Byte 23 closes the main record before it goes to the FieldList.
				record.Z(23);
				Formatter.g(record);
				// The main record goes into the list before its EMV addendum, so the addendum
				// always follows the detail it belongs to.
				records.h(record.c(), record.J());
				flag = (emvRecord.J()>0);
				if(flag)
				{
					records.h(emvRecord.c(), emvRecord.J());
				}
				break;
			case 2:
				// The level-3 object takes the processing code, the amounts and several fields
				// reused as seller data, and then writes and hands over the record itself. This
				// branch does not pass record to the FieldList directly.
				level3.ReadLevel3Xml(this.ProcessingCode());
				level3.SetTotalAuthorizedAmount(this.TotalAuthorizedAmount());
				level3.SetSellerTaxId(this.PosDataCode());
				level3.SetSellerReference(this.CardLevelResults());
				level3.SetSellerZip(emvRecord.c());
				flag = (base.D(level3.GetPurchaseIdentifier())==0);
				if(flag)
				{
					level3.SetPurchaseIdentifier(this.PurchaseIdentifier());
				}
				// For level-3 data, DetailStatus reports the line-item count. It was reset to 0 at
				// the start of this method.
				this.SetDetailStatus(level3.GetLineItemCount());
				level3.WriteRecord(record, records);
				break;
			case 3:
			case 4:
				// The level-2 data is written into the record before the four flag bytes.
				level2.ReadLevel2Xml(this.ProcessingCode());
				level2.WriteLevel2Record(record);
				// Worked example: brand 1 with POS data and a department gives the bytes 64, 66,
				// 64|66|68 = 70 ('F') and 64.
				first = 64;
				// Card brand 3 outside processor 1 takes the requester path. That path writes
				// requester name, tax amount and the "056" field at 2342 instead of card-level
				// results.
				if((cardBrand==3) && (this.Processor()!=1))
				{
					second = 68;
					hasRequester = true;
				}
				else
				{
					if((cardBrand==1) || (cardBrand==7))
					{
						second = 66;
					}
					else
					{
						second = 64;
					}
				}
				third = 64;
				fourth = 64;
				if(hasExtension)
				{
					second |= 80;
				}
				if(base.D(this.PosDataCode())>0)
				{
					third |= 66;
				}
				if(hasDepartment)
				{
					third |= 68;
				}
				if(hasLocation)
				{
					third |= 96;
				}
				// Four flag bytes go out in a fixed order. first and fourth are always 64 here.
				record.Z((byte)first);
				record.Z((byte)second);
				record.Z((byte)third);
				record.Z((byte)fourth);
				flag = (base.D(this.PosDataCode())>0);
				if(flag)
				{
					record.r(this.PosDataCode());
				}
				if(hasDepartment)
				{
					Formatter.Y(record, this.RetailDepartmentName(), 40);
				}
				if(hasLocation)
				{
					this.WriteLocationDetail(record);
				}
				// Bit 2 is present only when second started at 66 (brand 1 or 7 without the
				// requester path). Neither 68 nor the 80 extension bit sets it.
				flag = ((second & 2)>0);
				if(flag)
				{
					record.r("001");
					Formatter.Y(record, this.CardLevelResults(), 2);
				}
				if(hasRequester)
				{
					// The requester block is 38 + 12 + 3 = 53 characters.
					Formatter.Y(record, this.RequesterName(), 38);
					Formatter.a(record, this.TotalTaxAmount(), 12);
					Formatter.Y(record, "056", 3);
				}
				if(hasExtension)
				{
					this.WriteDetailExtensions(cardBrand, record);
				}
				record.Z(23);
				Formatter.g(record);
				records.h(record.c(), record.J());
				// This checks emit length through the content string, while the case-1 branch
				// checks J(). Both skip an empty EMV record.
				flag = (base.D(emvRecord.c())>0);
				if(flag)
				{
					records.h(emvRecord.c(), emvRecord.J());
				}
				break;
			default:
				throw new EngineException(600, "Invalid or unknown detail addendum.");
			}
			return 0;
		}

		/// <summary>
		/// Always writes 38 + 38 + 21 + 3 + 3 + 15 = 118 characters, and empty parts keep their
		/// width.
		/// </summary>
		private int WriteLocationDetail(RecordWriter2 record)
		{
			int result = 0;
			Formatter.Y(record, this.LocationDetailName(), 38);
			Formatter.Y(record, this.LocationDetailAddress(), 38);
			Formatter.Y(record, this.LocationDetailCity(), 21);
			Formatter.Y(record, this.LocationDetailRegion(), 3);
			Formatter.Y(record, this.LocationDetailCountry(), 3);
			Formatter.Y(record, this.LocationDetailPostal(), 15);
			return result;
		}

		/// <summary>
		/// Entries are collected in a separate writer so their total length can be written first.
		/// Worked example: "OA=500;PTI=12" produces "OA 03500" (8) and "PTI0212" (7), so 15 bytes
		/// with the prefix "0019". An unknown name raises 502 before the record gets any extension
		/// bytes.
		/// </summary>
		private int WriteDetailExtensions(int cardBrand, RecordWriter2 record)
		{
			int result = 0;
			RecordWriter2 extensions = new RecordWriter2();
			// For MSDI "M" on card brand 2, the IIA entry carrying the Substantiated flag is
			// written first, ahead of the parsed extension entries.
			bool flag = (this.mMsdi.c("M")) && (cardBrand==2);
			if(flag)
			{
				extensions.r("IIA");
				extensions.r("01");
				// Worked example: with Substantiated true this entry is "IIA011".
				extensions.f(Substantiated()? '1' : '0');
			}
			flag = (mDetailExtension.v()>0);
			if(flag)
			{
				TextBuffer message = new TextBuffer();
				CsvSplitter entries = new CsvSplitter();
				// Entries are separated by ";" and each is split once on "=". Names and values are
				// trimmed before matching.
				entries.D(this.mDetailExtension.S(), ";");
				entries.J(true);
				while(entries.u())
				{
					CsvSplitter pair = new CsvSplitter();
					pair.D(entries.O(), "=");
					TextBuffer name = new TextBuffer();
					TextBuffer value = new TextBuffer();
					name.g(pair.O());
					name.t();
					value.g(pair.O());
					value.t();
					// OAI is tried before OA so that the longer name is matched first. Keep this
					// order when adding names.
					if(name.l("OAI"))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("OA"))
					{
						this.AppendExtension(name.S(), value.S(), 12, true, extensions);
					}
					else if(name.l("PON"))
					{
						// Card brand 1 limits PON to 17 characters, other brands to 25. Both are
						// padded to that full width.
						flag = (this.CardBrandType()==1);
						if(flag)
						{
							this.AppendExtensionField(name.S(), value.S(), 17, false, extensions, true);
						}
						else
						{
							this.AppendExtensionField(name.S(), value.S(), 25, false, extensions, true);
						}
					}
					else if(name.l("PTI"))
					{
						// PTI and the other entries marked true must also pass Formatter.Z, and
						// PTI's value may have at most 3 characters.
						this.AppendExtension(name.S(), value.S(), 3, true, extensions);
					}
					else if(name.l("IIA"))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("SID"))
					{
						this.AppendExtension(name.S(), value.S(), 20, false, extensions);
					}
					else if(name.l("CDV"))
					{
						this.AppendExtension(name.S(), value.S(), 82, false, extensions);
					}
					else if(name.l("ATS"))
					{
						this.AppendExtension(name.S(), value.S(), 10, true, extensions);
					}
					else if(name.l("TTT"))
					{
						this.AppendExtension(name.S(), value.S(), 2, true, extensions);
					}
					else if(name.l("TMI"))
					{
						this.AppendExtension(name.S(), value.S(), 2, true, extensions);
					}
					else if(name.l("TFA"))
					{
						this.AppendExtension(name.S(), value.S(), 9, false, extensions);
					}
					else if(name.l("MDO"))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("MDE"))
					{
						this.AppendExtension(name.S(), value.S(), 2, false, extensions);
					}
					else if((name.l("DTC")) || (name.l("TTC")))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("SQI"))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("TAL"))
					{
						this.AppendExtension(name.S(), value.S(), 2, false, extensions);
					}
					else if(name.l("TRI"))
					{
						this.AppendExtension(name.S(), value.S(), 11, false, extensions);
					}
					else if(name.l("ARS"))
					{
						this.AppendExtension(name.S(), value.S(), 1, false, extensions);
					}
					else if(name.l("WID"))
					{
						this.AppendExtension(name.S(), value.S(), 3, false, extensions);
					}
					else if(name.l("ISO"))
					{
						this.AppendExtension(name.S(), value.S(), 11, true, extensions);
					}
					else if(name.l("PFI"))
					{
						this.AppendExtension(name.S(), value.S(), 11, true, extensions);
					}
					else if(name.l("SMI"))
					{
						this.AppendExtension(name.S(), value.S(), 15, false, extensions);
					}
					else
					{
						// The message names the rejected entry exactly as it was after trimming.
						message.q();
						message.g("Invalid DetailExtension name specified: '");
						message.f(name.S());
						message.f("'");
						throw new EngineException(502, message.S());
					}
				}
			}
			flag = (extensions.J()>0);
			if(flag)
			{
				// The four-digit length counts its own four characters. Nine bytes of extension
				// data produce the prefix "0013".
				Formatter.O(record, extensions.J() + 4, 4);
				record.r(extensions.c());
			}
			return result;
		}

		/// <summary>
		/// Uses the value's own length, so nothing is padded.
		/// </summary>
		private void AppendExtension(string name, string value, int maxLength, bool numeric, RecordWriter2 record)
		{
			this.AppendExtensionField(name, value, maxLength, numeric, record, false);
		}

		/// <summary>
		/// Without padToMax, an empty value writes nothing at all, and the entry is dropped without
		/// error. With padToMax, the entry is always written, even when empty.
		/// </summary>
		private void AppendExtensionField(string name, string value, int maxLength, bool numeric, RecordWriter2 record, bool padToMax)
		{
			// When padToMax is set, the declared length is the maximum rather than the value's
			// real length, and the value is space-padded to that width at 2559.
			int valueLength = padToMax? maxLength : base.D(value);
			int nameLength = base.D(name);
			bool flag = (valueLength>0);
			if(flag)
			{
				// The placeholder spellings stand for one blank character, which is sent with
				// length 1.
				flag = (CompareText(value, "[SP]") == 0) || (CompareText(value, "[sp]") == 0) || (CompareText(value, "[space]") == 0);
				if(flag)
				{
					value = " ";
					valueLength = 1;
				}
				// The length is checked after the placeholder swap, so a placeholder always passes
				// the length test.
				flag = (valueLength<=maxLength) && ((!numeric) || (Formatter.Z(value)));
				if(!flag)
				{
					TextBuffer message = new TextBuffer();
					message.q();
					message.g("An invalid value was specified for the '");
					message.f(name);
					message.f("' DetailExtension. Please see the help file.");
					throw new EngineException(502, message.S());
				}
				record.r(name);
				// Names are padded to three characters. For example, name "OA" with value "500"
				// writes "OA 03500": the name, one pad space, a two-digit length, then the value.
				for(int i = 0; i < 3 - nameLength; i++)
				{
					record.f(' ');
				}
				// The length is written as two digits. The largest limit used, 82 for CDV, still
				// fits.
				Formatter.O(record, valueLength, 2);
				flag = (padToMax);
				if(flag)
				{
					Formatter.L(record, value, maxLength, ' ', 1);
				}
				else
				{
					record.r(value);
				}
			}
		}

		/// <summary>
		/// Returns 0 for a non-zero HotelChargeType or for dates that are not six characters.
		/// Otherwise it returns RentalDuration or the clamped day difference.
		/// </summary>
		private int ComputeRentalDays(RecordWriter2 checkIn, RecordWriter2 checkOut)
		{
			bool flag = this.HotelChargeType() != 0;
			int result;
			if(flag)
			{
				result = 0;
			}
			else
			{
				flag = (checkIn.J()!=6);
				if(flag)
				{
					result = 0;
				}
				else
				{
					flag = (checkOut.J()!=6);
					if(flag)
					{
						result = 0;
					}
					else
					{
						RecordWriter2 part = new RecordWriter2();
						// The three two-character parts are taken at offsets 0, 2 and 4 of each
						// date.
						part.E(checkIn.Vh(0), 2);
						int checkInMonth = part.a();
						part.E(checkIn.Vh(2), 2);
						int checkInDay = part.a();
						part.E(checkIn.Vh(4), 2);
						int checkInYear = part.a();
						part.E(checkOut.Vh(0), 2);
						int checkOutMonth = part.a();
						part.E(checkOut.Vh(2), 2);
						int checkOutDay = part.a();
						part.E(checkOut.Vh(4), 2);
						int checkOutYear = part.a();
						// The six-character dates are read as month, day, year, and two-digit
						// years are taken as 20xx. An impossible month or day makes the DateTime
						// constructor throw ArgumentOutOfRangeException rather than an
						// EngineException.
						System.DateTime checkInDate = new System.DateTime(checkInYear + 2000, checkInMonth, checkInDay);
						System.DateTime checkOutDate = new System.DateTime(checkOutYear + 2000, checkOutMonth, checkOutDay);
						// Both buffers are rewritten in year-month-day order. Because
						// ComputeRentalDays runs before the check-in date is written at 2005, the
						// record gets the reordered form whenever HotelChargeType is 0. For other
						// charge types the buffers keep the order they came in.
						checkIn.h(checkInDate.ToString("yyMMdd"));
						checkOut.h(checkOutDate.ToString("yyMMdd"));
						// Worked example: check-in 010524 and check-out 010824 give 5 Jan 2024 to
						// 8 Jan 2024, which is 3 days. The result is clamped to 0..99 so it fits
						// the two-digit field written at 2037.
						int days = checkOutDate.Subtract(checkInDate).Days;
						flag = (days<0);
						if(flag)
						{
							days = 0;
						}
						flag = (days>99);
						if(flag)
						{
							days = 99;
						}
						// A RentalDuration of -1, the ResetFields default, means the count comes
						// from the dates. Any other value set by the caller overrides the computed
						// days.
						flag = (RentalDuration()!=-1);
						if(flag)
						{
							result = this.RentalDuration();
						}
						else
						{
							result = days;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Fills 14 EMV fields from the tags through their setters, so the width handling and the
		/// currency-code shortening apply. A missing tag is passed on as whatever parser.u returns
		/// for it. IssuerScriptResults, FormFactorId and CryptogramAmount are not set here and keep
		/// their earlier values.
		/// </summary>
		public int ParseEmvTags(string tags)
		{
			int result = 0;
			EmvParser parser = new EmvParser();
			parser.a(tags);
			SetEmvTranType(parser.u("9C"));
			SetEmvTranDate(parser.u("9A"));
			SetEmvVerificationResult(parser.u("95"));
			SetEmvCurrencyCode(parser.u("9F1A"));
			SetEmvAppTranCounter(parser.u("9F36"));
			SetEmvAppInterchangeProfile(parser.u("82"));
			SetEmvAppCryptogram(parser.u("9F26"));
			SetEmvUnpredictableNum(parser.u("9F37"));
			SetEmvIssuerAppData(parser.u("9F10"));
			SetEmvCryptogramInfoData(parser.u("9F27"));
			SetEmvTerminalCapabilities(parser.u("9F33"));
			SetEmvCardSeqNum(parser.u("5F34"));
			SetEmvIssuerAuthData(parser.u("91"));
			SetEmvCvmResults(parser.u("9F34"));
			return result;
		}

		/// <summary>
		/// Checks all 17 EMV fields. One field that passes is enough to produce both the EMV XML
		/// block and the EMV record.
		/// </summary>
		public bool HasEmvData()
		{
			bool flag = ((base.D(this.EmvTranType())>0) || (base.D(this.EmvTranDate())>0) || (base.D(this.EmvVerificationResult())>0) || (base.D(this.EmvCurrencyCode())>0) || (base.D(this.EmvAppTranCounter())>0) || (base.D(this.EmvAppInterchangeProfile())>0) || (base.D(this.EmvAppCryptogram())>0) || (base.D(this.EmvUnpredictableNum())>0) || (base.D(this.EmvIssuerAppData())>0) || (base.D(this.EmvCryptogramInfoData())>0) || (base.D(this.EmvTerminalCapabilities())>0) || (base.D(this.EmvCardSeqNum())>0) || (base.D(this.EmvIssuerAuthData())>0) || (base.D(this.EmvCvmResults())>0) || (base.D(this.EmvIssuerScriptResults())>0) || (base.D(this.EmvFormFactorId())>0) || (base.D(this.EmvCryptogramAmount())>0));
			bool result;
			if(flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		private char GetRecordTypeChar()
		{
			// Every detail record written here uses 'D' as its record type character.
			return 'D';
		}

		/// <summary>
		/// Worked examples: ProcessingCode 3 with a TSYS ETB gives 'x', code 2 gives 'P', and code
		/// 1 without the MVV conditions gives 'P'.
		/// </summary>
		private char GetAddendumChar()
		{
			switch(this.AddendumType())
			{
			case 3:
				{
					// The lower-case letter marks that a TSYS ETB or a processor-0 token is
					// present. The same condition drives the "E" or "T" trailer in
					// WriteDetailRecord.
					bool flag = base.D(this.TsysEtb()) > 0 || (this.Processor()==0 && base.D(this.Token())>0);
					if (flag) return 'x';

					return 'X';
				}
			case 4:
				{
					if (this.Processor()==1)
					{
						// Inside the processor-1 branch the token test can never hold, so only the
						// TSYS ETB selects 'x'.
						bool flag = base.D(this.TsysEtb()) > 0 || (this.Processor() == 0 && base.D(this.Token()) > 0);
						if (flag) return 'x';
						return 'X';
					}
					else
					{
						bool flag = base.D(this.TsysEtb()) > 0 || (this.Processor() == 0 && base.D(this.Token()) > 0);
						if (flag) return 't';
						return 'T';
					}
				}
			case 2:
				return 'P';
			case 1:
				{
					bool flag = ((this.mMsdi.c("M")) && (this.mVisaMvv.v()>0) && (this.CardBrandType()==1));
					if(flag)
					{
						flag = base.D(this.TsysEtb()) > 0 || (this.Processor() == 0 && base.D(this.Token()) > 0);
						if (flag) return 'r';
						return 'R';
					}
					else
					{
						return 'P';
					}
				}
			default:
				return 'P';
			}
		}

		/// <summary>
		/// Industry 4 returns '`' only when goods indicator 1 or 2 writes its "D " or "P ".
		/// Industry 6 returns 'A' only for brand 2, the case that writes the renter block.
		/// </summary>
		private char GetIndustryFlagsChar()
		{
			switch(this.IndustryType())
			{
			case 6:
				{
					bool flag = (this.CardBrandType()==2);
					if(flag)
					{
						return 'A';
					}
					else
					{
						return '@';
					}
				}
			case 4:
				{
					bool flag = (this.GoodsIndicator()==0);
					if(flag)
					{
						return '@';
					}
					else
					{
						return '`';
					}
				}
			default:
				return '@';
			}
		}

		/// <summary>
		/// Industry 5 with brand 3 gives 'A', which goes with the charge-type and check-out fields.
		/// Industries 1 to 3 give 'H' for types 5 and above, which go with the debit fields.
		/// </summary>
		private char GetMarketDataChar()
		{
			switch(this.IndustryType())
			{
			case 5:
				if(this.CardBrandType()==3)
				{
					return 'A';
				}
				else
				{
					return '@';
				}
			case 6:
				return '@';
			case 1:
			case 2:
			case 3:
				if(this.TransactionType()<5)
				{
					return '@';
				}
				return 'H';
			case 4:
				return '`';
			default:
				return '@';
			}
		}

		/// <summary>
		/// Industry 4 gives 'D', or '@' for addendum 2, because addendum 2 leaves out the total
		/// amount and purchase identifier.
		/// </summary>
		private char GetAmountFlagsChar()
		{
			byte flags = 0;
			TextBuffer buffer;
			bool flag;
			switch (this.IndustryType())
			{
			case 5:
				{
					flags = 0;
					// Bit 80 is always set, so this always returns a derived character: 80|65
					// gives 81 ('Q') with cash back or cash over, otherwise 80 ('P'). The 'P'
					// fallback is never reached.
					flag = (this.Processor() == 1 && this.TransactionType() >= 5 && this.mDebitCashBack.v() > 0) || (base.D(this.CashOverAmount()) > 0);
					if (flag)
					{
						flags |= 65;
					}
					flags |= 80;
					flag = flags > 0;
					if (flag)
					{
						buffer = new TextBuffer();
						buffer.o(flags);
						return buffer.tm(0);
					}
					return 'P';
				}
			case 6:
				if (this.CardBrandType() == 3) return '@';
				return 'H';
			case 2:
				{
					flags = 0;
					flag = (this.TransactionType() >= 5 && this.mDebitCashBack.v() > 0) || (base.D(this.CashOverAmount()) > 0);
					if (flag) flags |= 65;
					// Always includes 66: 66 gives 'B', and with cash gives 66|65, which is 67
					// ('C').
					flags |= 66;
					flag = flags > 0;
					if (flag)
					{
						buffer = new TextBuffer();
						buffer.o(flags);
						return buffer.tm(0);
					}
					return 'B';
				}
			case 4:
				{
					if(this.AddendumType()==2)
					{
						return '@';
					}
					return 'D';
				}
			case 1:
			case 3:
				{
					flags = 0;
					flag = (this.TransactionType() >= 5 && this.mDebitCashBack.v() > 0) || (base.D(this.CashOverAmount()) > 0);
					// 65 gives 'A', 66 gives 'B', and both give 67 ('C'). Without either, '@' is
					// returned.
					if (flag) flags |= 65;
					flag = (this.Processor() == 1 && base.D(this.Gratuity()) > 0);
					if (flag) flags |= 66;
					flag = flags > 0;
					if (flag)
					{
						buffer = new TextBuffer();
						buffer.o(flags);
						return buffer.tm(0);
					}
					return '@';
				}
			default:
				return '@';
			}
		}

		/// <summary>
		/// Public, so callers can check a transaction before writing. WriteDetailRecord calls it
		/// first. Rules are tested in order, and the first failure raises 593.
		/// </summary>
		public int ValidateTransaction()
		{
			// Heartland E3 sends no card number, so the transaction id is required instead.
			// Otherwise a card number or a token is required.
			bool flag = ((this.Processor()==1) && (this.HeartlandEncryptionMode()>0));
			if(flag)
			{
				flag = (this.mTransactionId.v()==0);
				if(flag)
				{
					throw new EngineException(593, "You must set a TransactionId when using Heartland E3.");
				}
			}
			else
			{
				flag = (this.mCardNumber.v()==0) && (base.D(this.Token())==0);
				if(flag)
				{
					throw new EngineException(593, "You must set a CardNumber.");
				}
			}
			// The setter accepts 0, but a record cannot be written with transaction number 0.
			flag = (this.TransactionNumber() == 0);
			if (flag)
			{
				throw new EngineException(593, "The TransactionNumber cannot be zero.");
			}
			flag = (this.mTransactionDate.v()==0);
			if(flag)
			{
				throw new EngineException(593, "You must set a TransactionDate.");
			}
			flag = (this.mTransactionTime.v()==0);
			if(flag)
			{
				throw new EngineException(593, "You must set a TransactionTime.");
			}
			flag = (this.TransactionType()==2);
			if(flag)
			{
				flag = (!mResponseAuthSource.c("9"));
				if(flag)
				{
					throw new EngineException(593, "Authorization Source Code must be '9' for Credit transactions.");
				}
				// Offline credits must have no approval code, while forced types 3 and 4 must have
				// one.
				flag = (!mResponseApprovalCode.c(""));
				if(flag)
				{
					throw new EngineException(593, "ResponseApprovalCode must be empty for this TransactionType.");
				}
			}
			flag = ((this.TransactionType()==4) || (this.TransactionType()==3));
			if(flag)
			{
				flag = (!mResponseAuthSource.c("E"));
				if(flag)
				{
					throw new EngineException(593, "Authorization Source Code must be 'E' for Forced transactions.");
				}
				flag = (mResponseApprovalCode.c(""));
				if(flag)
				{
					throw new EngineException(593, "ResponseApprovalCode must not be empty for this TransactionType.");
				}
			}
			flag = (this.TransactionType()==4) || (this.TransactionType()==3) || (this.TransactionType()==2);
			if(flag)
			{
				// The values SetTransactionType presets for types 2 to 4 pass these four checks
				// unless the caller changes them afterwards.
				flag = (!mResponseCode.c("  "));
				if(flag)
				{
					throw new EngineException(593, "Response Code must be spaces for this TransactionType.");
				}
				flag = (!mResponseAvs.c("0"));
				if(flag)
				{
					throw new EngineException(593, "ResponseAVS must be zero for this TransactionType.");
				}
				flag = (!(this.mValidationCode.v()==0));
				if(flag)
				{
					throw new EngineException(593, "ValidationCode must be empty for this TransactionType.");
				}
				flag = (!mRequestedAci.c("Y"));
				if(flag)
				{
					throw new EngineException(593, "RequestedACI must be 'Y' for this TransactionType.");
				}
			}
			// Industry type 4 refuses card-present, debit and EBT types. It requires CardholderId
			// "N" and an entry source of 2, 3 or 4.
			flag = (this.IndustryType()==4);
			if(flag)
			{
				switch(this.TransactionType())
				{
				case 1:
				case 4:
					throw new EngineException(593, "Cannot send a card-present transaction when the Industry Type is set to Direct Marketing.");
				case 5:
				case 6:
				case 27:
				case 28:
					throw new EngineException(593, "Debit card transactions are not supported in the Direct Marketing Industry Type.");
				case 8:
				case 9:
				case 10:
					throw new EngineException(593, "EBT Food Stamp transactions are not supported in the Direct Marketing Industry Type.");
				case 12:
				case 13:
					throw new EngineException(593, "EBT Cash Benefit transactions are not supported in the Direct Marketing Industry Type.");
				}
				flag = (!this.mCardholderId.c("N"));
				if(flag)
				{
					throw new EngineException(593, "CardholderId must be 'N' for the Direct Marketing IndustryType.");
				}
				flag = (this.EntryDataSource() != 4) && (this.EntryDataSource() != 2) && (this.EntryDataSource() != 3);
				if(flag)
				{
					throw new EngineException(593, "Invalid EntryDataSource must be set to manual entry for the Direct Marketing IndustryType.");
				}
			}
			// Types 1, 4 and 2 refuse any installment data.
			flag = (this.TransactionType() == 1) || (this.TransactionType() == 4) || (this.TransactionType() == 2);
			if(flag)
			{
				flag = (this.InstallmentNumber()>0) || (this.InstallmentCount()>0);
				if(flag)
				{
					throw new EngineException(593, "You cannot settle a recurring or installment payment with this TransactionType.");
				}
			}
			// The installment number may not exceed the count. Both 0 passes this check.
			flag = (this.InstallmentNumber()<=this.InstallmentCount());
			if(!flag)
			{
				throw new EngineException(593, "Installment number cannot be greater than installment count.");
			}
			flag = (this.InstallmentNumber()>0) || (this.InstallmentCount()>0);
			if(flag)
			{
				// Any installment data requires ECI "2" or "3". ECI "3" in turn requires both
				// number and count to be non-zero.
				flag = (!this.mEci.c("3")) && (!this.mEci.c("2"));
				if(flag)
				{
					throw new EngineException(593, "Invalid ECI for an Installment/Recurring transaction.");
				}
			}
			// Worked examples: ECI "2" with number 1 and count 3 passes. ECI "3" with number 0 and
			// count 3 fails here.
			flag = (!this.mEci.c("3")) || ((this.InstallmentCount()!=0) && (this.InstallmentNumber()!=0));
			if(!flag)
			{
				throw new EngineException(593, "You must specify an InstallmentNumber and InstallmentCount for this ECI value.");
			}
			return 0;
		}

		private string GetReimbursementCode()
		{
			// Written only for transaction types 5 and above.
			return MapPosEntryMode(ReimbursementAttribute());
		}

		/// <summary>
		/// Attributes 0 to 4 map to Z, Y, X, W and 0. Out-of-range values also give "0".
		/// </summary>
		public static string MapPosEntryMode(int value)
		{
            switch (value)
            {
                case 4: return "0";
                case 3: return "W";
                case 2: return "X";
                case 1: return "Y";
                case 0: return "Z";
                default: return "0";
            }
		}

		public string GetExtensionValue(string name)
		{
			TextBuffer value = new TextBuffer();
			bool flag = (mDetailExtension.v()<=0);
			string result;
			if(flag)
			{
				result = "";
			}
			else
			{
				// The name is searched with its "=", so a longer name that starts with it (OAI for
				// OA) is not taken for it. The value is the text after the "=" up to the next ";" or
				// the end of the buffer. An empty value returns "".
				int start = mDetailExtension.b(name + "=");
				flag = (start<0);
				if(flag)
				{
					result = "";
				}
				else
				{
					int end = mDetailExtension.w(";", start);
					flag = (end<0);
					if(flag)
					{
						end = mDetailExtension.v();
					}
					start = mDetailExtension.w("=", start);
					flag = (!(start>=0 && start + 1<end));
					if(flag)
					{
						result = "";
					}
					else
					{
						// Worked example: in "OA=500;PTI=12" with name OA, the ";" is at 6 and the
						// "=" at 2, so 6 - 2 - 1 = 3 characters give "500".
						value.v(mDetailExtension.tV(start+1), end - start - 1);
						result = value.S();
					}
				}
			}
			return result;
		}

		public void SetExtensionValue(string name, string value)
		{
			TextBuffer key = new TextBuffer();
			key.g(name);
			key.f("=");
			// The key includes "=". For example, setting OA to 7 in "OA=5;PTI=1" replaces only "5"
			// and gives "OA=7;PTI=1".
			int start = this.mDetailExtension.b(key.S());
			bool flag = (start<0);
			if(flag)
			{
				// A new entry gets a ";" separator unless the buffer is empty or already ends in
				// one.
				flag = ((this.mDetailExtension.v()>0) && (!this.mDetailExtension.q(";")));
				if(flag)
				{
					this.mDetailExtension.f(";");
				}
				// New entries are added at the end, so WriteDetailExtensions emits them after the
				// existing entries.
				this.mDetailExtension.f(name);
				this.mDetailExtension.f("=");
				this.mDetailExtension.f(value);
			}
			else
			{
				start += key.v();
				int end = this.mDetailExtension.w(";", start);
				flag = (end<0);
				if(flag)
				{
					end = this.mDetailExtension.v();
				}
				// Worked example: for "OA=5;PTI=1", start moves past the three-character key to 3,
				// and end is 4. The result is the text before 3, the new value, then the text from
				// 4 onward.
				key.v(this.mDetailExtension.S(), start);
				key.f(value);
				key.f(this.mDetailExtension.tV(end));
				this.mDetailExtension.g(key.S());
			}
		}
	}
}
