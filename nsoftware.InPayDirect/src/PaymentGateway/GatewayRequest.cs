/*
 * Wraps one DetailAggregate that holds a transaction's detail fields, and exposes it through
 * paired write and read methods, a checked transaction-type setter, XML load and save, and a table
 * of settings looked up by name. Each write method passes its value to one aggregate setter and
 * returns that setter's int unchanged. The matching read method later returns the stored value.
 * All state lives in the aggregate, so writes made through these methods, through ReadSetting or
 * through GetTokenValue's XML land in the same fields, and the last write wins. SetTransactionType
 * clears the PartiallyReversed flag, so that flag has to be set after the type.
 */
using System;
namespace PaymentGateway
{
	/// <summary>
	/// Request object whose members are thin pass-throughs to a single DetailAggregate. Each method
	/// forwards to the aggregate member it calls, whatever its own name suggests, so check the
	/// forwarded member before renaming anything.
	/// </summary>
	internal sealed class GatewayRequest:ITimeoutSettings
	{
		/// <summary>
		/// Owner reference, kept only when the owner is a GatewayContext.
		/// </summary>
		private GatewayContext payment;

		/// <summary>
		/// The one aggregate that every method reads and writes. It is created with the request and
		/// never replaced, so its values last across calls until later calls change them.
		/// </summary>
		DetailAggregate detail = new DetailAggregate();
		// constructor.
		public GatewayRequest(object owner,object settings):base(settings)
		{
			// The type test is false for null, so a null owner is accepted without an exception
			// and simply leaves payment null.
			if (owner is GatewayContext)
			{
				this.payment = (GatewayContext)owner;
			}
		}

		public int GetAccountType(string value)
		{
			// Stores into AuthorizedAmount, which GetTrackOne reads back.
			return detail.SetAuthorizedAmount(value);
		}

		public int GetCardHolder(string value)
		{
			// Stores into CardNumber, which GetTrackTwo reads back.
			return detail.SetCardNumber(value);
		}

		public int GetExpiry(string value)
		{
			// Stores into SettlementAmount, which GetBillingName reads back.
			return detail.SetSettlementAmount(value);
		}

		public int SetBatchNumber(int value)
		{
			// Stores into TransactionNumber, which GetShippingCountryCode reads back.
			return detail.SetTransactionNumber(value);
		}

		public int GetCvv(string value)
		{
			// Stores into PurchaseIdentifier, which GetAccountNumber reads back.
			return detail.SetPurchaseIdentifier(value);
		}

		public int GetCustomerCode(string value)
		{
			// Stores into ResponseAci, which GetOrderNumber reads back.
			return detail.SetResponseAci(value);
		}

		public int GetInvoice(string value)
		{
			// Stores into ResponseApprovalCode, which GetMerchantName reads back.
			return detail.SetResponseApprovalCode(value);
		}

		public int GetPoNumber(string value)
		{
			// Stores into ResponseAuthSource, which GetMerchantPhone reads back.
			return detail.SetResponseAuthSource(value);
		}

		public int GetCurrency(string value)
		{
			// Stores into ResponseAvs, which GetMerchantState reads back.
			return detail.SetResponseAvs(value);
		}

		public int GetDescription(string value)
		{
			// Stores into ResponseCode, which GetMerchantZip reads back.
			return detail.SetResponseCode(value);
		}

		public int GetEmail(string value)
		{
			// Stores into TransactionDate, which GetBillingAddress reads back.
			return detail.SetTransactionDate(value);
		}

		public int GetPhone(string value)
		{
			// Stores into TransactionId, which GetBillingCity reads back.
			return detail.SetTransactionId(value);
		}

		public int GetZip(string value)
		{
			// Stores into TransactionTime, which GetBillingState reads back.
			return detail.SetTransactionTime(value);
		}

		public int GetAddress(string value)
		{
			// Stores into ValidationCode, which GetBillingCountry reads back.
			return detail.SetValidationCode(value);
		}

		public int GetCity(string value)
		{
			// Stores into RequestedAci, which GetShippingName reads back.
			return detail.SetRequestedAci(value);
		}

		public int GetState(string value)
		{
			// Stores into CardholderId, which GetShippingAddress reads back.
			return detail.SetCardholderId(value);
		}

		public int GetCountry(string value)
		{
			// Stores into Eci, which GetShippingCity reads back.
			return detail.SetEci(value);
		}

		public int GetTrackData(string value)
		{
			// Stores into Gratuity, which GetShippingState reads back.
			return detail.SetGratuity(value);
		}

		public int SetTerminal(int value)
		{
			// Stores into GoodsIndicator, which GetWeight reads back.
			return detail.SetGoodsIndicator(value);
		}

		public int SetTaxIndicator(int value)
		{
			// Stores into IndustryType, which GetUnitCount reads back.
			return detail.SetIndustryType(value);
		}

		public int SetPartialApproval(bool value)
		{
			// Stores into VoidIndicator, which IsTrial reads back.
			return detail.SetVoidIndicator(value);
		}

		public int SetShipDays(int value)
		{
			// Stores into InstallmentCount, which GetDiscount reads back.
			return detail.SetInstallmentCount(value);
		}

		public int SetCashBack(int value)
		{
			// Stores into InstallmentNumber, which GetFee reads back.
			return detail.SetInstallmentNumber(value);
		}

		public int SetSurcharge(int value)
		{
			// Stores into EntryDataSource, which GetLineCount reads back.
			return detail.SetEntryDataSource(value);
		}

		public int SetTip(int value)
		{
			// Stores into HotelChargeType, which GetTaxAmount reads back.
			return detail.SetHotelChargeType(value);
		}

		public int GetServiceCode(string value)
		{
			// Stores into HotelRateAmount, which GetTaxCode reads back.
			return detail.SetHotelRateAmount(value);
		}

		public int GetAuthCode(string value)
		{
			// Stores into RentalCheckIn, which GetCustomField reads back.
			return detail.SetRentalCheckIn(value);
		}

		public int GetMemo(string value)
		{
			// Stores into RentalExtraCharges, which GetReference2 reads back.
			return detail.SetRentalExtraCharges(value);
		}

		public int GetReference(string value)
		{
			// Stores into RentalNoShow, which GetStatus reads back.
			return detail.SetRentalNoShow(value);
		}

		public int GetNote(string value)
		{
			// Stores into RentalReturnCity, which GetComment reads back.
			return detail.SetRentalReturnCity(value);
		}

		public int GetDeviceId(string value)
		{
			// Stores into RentalReturnLocation, which GetCategory reads back.
			return detail.SetRentalReturnLocation(value);
		}

		public int GetSerialNumber(string value)
		{
			// Stores into RentalReturnState, which GetSubCategory reads back.
			return detail.SetRentalReturnState(value);
		}

		public int GetLaneId(string value)
		{
			// Stores into RenterName, which GetSku reads back.
			return detail.SetRenterName(value);
		}

		public int GetStoreId(string value)
		{
			// Stores into DebitRetrievalNumber, which GetMerchantCategory reads back.
			return detail.SetDebitRetrievalNumber(value);
		}

		public int GetClerkId(string value)
		{
			// Stores into DebitNetworkId, which GetTerminalName reads back.
			return detail.SetDebitNetworkId(value);
		}

		public int GetShiftId(string value)
		{
			// Stores into DebitSettleDate, which GetStoreName reads back.
			return detail.SetDebitSettleDate(value);
		}

		public int GetTableNumber(string value)
		{
			// Stores into DebitTrace, which GetRegion reads back.
			return detail.SetDebitTrace(value);
		}

		public int SetGuestCount(int value)
		{
			// Stores into ReimbursementAttribute, which GetTerminalCount reads back.
			return detail.SetReimbursementAttribute(value);
		}

		public int GetRoomNumber(string value)
		{
			// Stores into DebitCashBack, which GetSessionId reads back.
			return detail.SetDebitCashBack(value);
		}

		public int GetFolioNumber(string value)
		{
			// Stores into CardLevelResults, which GetBarcode reads back.
			return detail.SetCardLevelResults(value);
		}

		public int GetCheckNumber(string value)
		{
			// Stores into TotalAuthorizedAmount, the same field that GetImageUrl and the
			// TotalAuthorizedAmount setting read and write.
			return detail.SetTotalAuthorizedAmount(value);
		}

		public int SetRecurring(bool value)
		{
			// Writes PartiallyReversed, which IsVoided and the PartiallyReversed setting also use.
			// SetTransactionType clears this field, so a value set here before the type is lost.
			return detail.SetPartiallyReversed(value);
		}

		/// <summary>
		/// The card-present flag is stored as the text "M" for true and "" for false.
		/// IsMobileDevice and the Healthcare setting read the same field back, so all three must
		/// keep using "M".
		/// </summary>
		public int SetCardPresent(bool value)
		{
			return detail.SetMsdi(value ? "M" : "");
		}

		public int SetSignatureCaptured(bool value)
		{
			// Stores into Substantiated, which IsEmvCapable reads back.
			return detail.SetSubstantiated(value);
		}

		/// <summary>
		/// The partially-reversed flag is cleared even when the type turns out to be invalid and
		/// 503 is thrown. Allowed types are 0 to 6, 8 to 10, 12 and 13. For example 7, 11 and 14
		/// are rejected.
		/// </summary>
		public int SetTransactionType(int value)
		{
			// This runs before the range check. A SetRecurring(true) made earlier is therefore
			// wiped out even when the type is valid, so set that flag after the type.
			detail.SetPartiallyReversed(false);
			switch (value)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 8:
				case 9:
				case 10:
				case 12:
				case 13:
					// Accepted values go straight to the aggregate and its int result is returned.
					// GetQuantity reads the type back.
					return detail.SetTransactionType(value);
				// Negative values also end up here.
				default:
				{
					throw new EngineException(503, "Invalid TransactionType.");
				}
			}
		}

		public string GetTrackOne()
		{
			return detail.AuthorizedAmount();
		}

		public string GetTrackTwo()
		{
			return detail.CardNumber();
		}

		public string GetAccountNumber()
		{
			return detail.PurchaseIdentifier();
		}

		public string GetOrderNumber()
		{
			return detail.ResponseAci();
		}

		public string GetMerchantName()
		{
			return detail.ResponseApprovalCode();
		}

		public string GetMerchantPhone()
		{
			return detail.ResponseAuthSource();
		}

		public string GetMerchantState()
		{
			return detail.ResponseAvs();
		}

		public string GetMerchantZip()
		{
			return detail.ResponseCode();
		}

		public string GetBillingName()
		{
			return detail.SettlementAmount();
		}

		public string GetBillingAddress()
		{
			return detail.TransactionDate();
		}

		public string GetBillingCity()
		{
			return detail.TransactionId();
		}

		public string GetBillingState()
		{
			return detail.TransactionTime();
		}

		public string GetBillingCountry()
		{
			return detail.ValidationCode();
		}

		public string GetShippingName()
		{
			return detail.RequestedAci();
		}

		public string GetShippingAddress()
		{
			return detail.CardholderId();
		}

		public string GetShippingCity()
		{
			return detail.Eci();
		}

		public string GetShippingState()
		{
			return detail.Gratuity();
		}

		public int GetShippingCountryCode()
		{
			return detail.TransactionNumber();
		}

		public int GetQuantity()
		{
			return detail.TransactionType();
		}

		public int GetWeight()
		{
			return detail.GoodsIndicator();
		}

		public int GetUnitCount()
		{
			return detail.IndustryType();
		}

		public bool IsTrial()
		{
			return detail.VoidIndicator();
		}

		public int GetDiscount()
		{
			return detail.InstallmentCount();
		}

		public int GetFee()
		{
			return detail.InstallmentNumber();
		}

		public int GetTaxAmount()
		{
			return detail.HotelChargeType();
		}

		public string GetTaxCode()
		{
			return detail.HotelRateAmount();
		}

		public string GetCustomField()
		{
			return detail.RentalCheckIn();
		}

		public string GetReference2()
		{
			return detail.RentalExtraCharges();
		}

		public string GetStatus()
		{
			return detail.RentalNoShow();
		}

		public string GetComment()
		{
			return detail.RentalReturnCity();
		}

		public string GetCategory()
		{
			return detail.RentalReturnLocation();
		}

		public string GetSubCategory()
		{
			return detail.RentalReturnState();
		}

		public string GetSku()
		{
			return detail.RenterName();
		}

		public string GetBarcode()
		{
			return detail.CardLevelResults();
		}

		public string GetImageUrl()
		{
			return detail.TotalAuthorizedAmount();
		}

		public bool IsVoided()
		{
			return detail.PartiallyReversed();
		}

		public bool IsMobileDevice()
		{
			// String.Equals compares ordinally and is case-sensitive, so a stored "m" or " M"
			// reads as false.
			return detail.Msdi().Equals("M");
		}

		public bool IsEmvCapable()
		{
			return detail.Substantiated();
		}

		public string GetMerchantCategory()
		{
			return detail.DebitRetrievalNumber();
		}

		public string GetTerminalName()
		{
			return detail.DebitNetworkId();
		}

		public string GetStoreName()
		{
			return detail.DebitSettleDate();
		}

		public string GetRegion()
		{
			return detail.DebitTrace();
		}

		public int GetTerminalCount()
		{
			return detail.ReimbursementAttribute();
		}

		public string GetSessionId()
		{
			return detail.DebitCashBack();
		}

		public int GetLineCount()
		{
			return detail.EntryDataSource();
		}

		/// <summary>
		/// Despite its name, this resets the aggregate's fields and returns the result of that
		/// reset.
		/// </summary>
		public int GetPageCount()
		{
			return detail.ResetFields();
		}
		/// <summary>
		/// Fills the aggregate by parsing the given XML. GetRequestXml writes the aggregate back
		/// out in the same form.
		/// </summary>
		public int GetTokenValue(string value)
		{
			return detail.ParseXml(value);
		}

		public string GetRequestXml()
		{
			TextBuffer buffer = new TextBuffer();
			detail.WriteXml(buffer);
			// A new buffer is used on each call, so the result holds only the XML written during
			// this call.
			return buffer.S();
		}
		/// <summary>
		/// Each named setting is read when y() is true and written otherwise. A write falls through
		/// and returns "". EMVData is write-only: reading it returns "" and leaves the data
		/// unchanged. Unknown names go to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader setting)
		{
			if (setting.c("RentalDuration"))
			{
				if (setting.y())
				{
					// Concatenating with "" turns the stored value into text for the reply.
					return "" + detail.RentalDuration();
				}
				detail.SetRentalDuration(setting.Q());
			}
			else if (setting.c("TotalAuthorizedAmount"))
			{
				if (setting.y())
				{
					return detail.TotalAuthorizedAmount();
				}
				// Writes the same field as GetCheckNumber, so whichever of the two runs last
				// decides the value.
				detail.SetTotalAuthorizedAmount(setting.c());
			}
			else if (setting.c("VisaMVV"))
			{
				if (setting.y())
				{
					return detail.VisaMvv();
				}
				detail.SetVisaMvv(setting.c());
			}
			else if (setting.c("Healthcare"))
			{
				if (setting.y())
				{
					return detail.Msdi().Equals("M") ? "true" : "false";
				}
				// Healthcare shares the Msdi field with SetCardPresent. Setting it to true stores
				// "M", and reading it gives "true" only when the stored value is exactly "M".
				detail.SetMsdi(setting.I() ? "M" : "");
			}
			else if (setting.c("PartiallyReversed"))
			{
				if (setting.y())
				{
					// Returns lowercase "true" or "false". This is the same field that
					// SetRecurring, IsVoided and SetTransactionType touch.
					return detail.PartiallyReversed() ? "true" : "false";
				}
				detail.SetPartiallyReversed(setting.I());
			}
			else if (setting.c("CashOverAmount"))
			{
				if (setting.y())
				{
					return detail.CashOverAmount();
				}
				detail.SetCashOverAmount(setting.c());
			}
			else if (setting.c("Processor"))
			{
				if (setting.y())
				{
					return "" + detail.Processor();
				}
				detail.SetProcessor(setting.Q());
			}
			else if (setting.c("HeartlandEncryptionMode"))
			{
				if (setting.y())
				{
					return "" + detail.HeartlandEncryptionMode();
				}
				detail.SetHeartlandEncryptionMode(setting.Q());
			}
			else if (setting.c("TsysETB"))
			{
				if (setting.y())
				{
					return "" + detail.TsysEtb();
				}
				detail.SetTsysEtb(setting.c());
			}
			else if (setting.c("Token"))
			{
				if (setting.y())
				{
					return "" + detail.Token();
				}
				detail.SetToken(setting.c());
			}
			else if (setting.c("MobileDeviceType"))
			{
				if (setting.y())
				{
					return detail.GetExtensionValue("MDE");
				}
				// MobileDeviceType and SpendQualifiedIndicator have no fields of their own. They
				// are stored as extension entries under the keys "MDE" and "SQI".
				detail.SetExtensionValue("MDE", setting.c());
			}
			else if (setting.c("SpendQualifiedIndicator"))
			{
				if (setting.y())
				{
					return detail.GetExtensionValue("SQI");
				}
				detail.SetExtensionValue("SQI", setting.c());
			}
			else if (setting.c("EMVTranType"))
			{
				if (setting.y())
				{
					return "" + detail.EmvTranType();
				}
				detail.SetEmvTranType(setting.c());
			}
			else if (setting.c("EMVTranDate"))
			{
				if (setting.y())
				{
					return "" + detail.EmvTranDate();
				}
				detail.SetEmvTranDate(setting.c());
			}
			else if (setting.c("EMVVerificationResult"))
			{
				if (setting.y())
				{
					return "" + detail.EmvVerificationResult();
				}
				detail.SetEmvVerificationResult(setting.c());
			}
			else if (setting.c("EMVCurrencyCode"))
			{
				if (setting.y())
				{
					return "" + detail.EmvCurrencyCode();
				}
				detail.SetEmvCurrencyCode(setting.c());
			}
			else if (setting.c("EMVAppTranCounter"))
			{
				if (setting.y())
				{
					return "" + detail.EmvAppTranCounter();
				}
				detail.SetEmvAppTranCounter(setting.c());
			}
			else if (setting.c("EMVAppInterchangeProfile"))
			{
				if (setting.y())
				{
					return "" + detail.EmvAppInterchangeProfile();
				}
				detail.SetEmvAppInterchangeProfile(setting.c());
			}
			else if (setting.c("EMVAppCryptogram"))
			{
				if (setting.y())
				{
					return "" + detail.EmvAppCryptogram();
				}
				detail.SetEmvAppCryptogram(setting.c());
			}
			else if (setting.c("EMVUnpredictableNum"))
			{
				if (setting.y())
				{
					return "" + detail.EmvUnpredictableNum();
				}
				detail.SetEmvUnpredictableNum(setting.c());
			}
			else if (setting.c("EMVIssuerAppData"))
			{
				if (setting.y())
				{
					return "" + detail.EmvIssuerAppData();
				}
				detail.SetEmvIssuerAppData(setting.c());
			}
			else if (setting.c("EMVCryptogramInfoData"))
			{
				if (setting.y())
				{
					return "" + detail.EmvCryptogramInfoData();
				}
				detail.SetEmvCryptogramInfoData(setting.c());
			}
			else if (setting.c("EMVTerminalCapabilities"))
			{
				if (setting.y())
				{
					return "" + detail.EmvTerminalCapabilities();
				}
				detail.SetEmvTerminalCapabilities(setting.c());
			}
			else if (setting.c("EMVCardSeqNum"))
			{
				if (setting.y())
				{
					return "" + detail.EmvCardSeqNum();
				}
				detail.SetEmvCardSeqNum(setting.c());
			}
			else if (setting.c("EMVIssuerAuthData"))
			{
				if (setting.y())
				{
					return "" + detail.EmvIssuerAuthData();
				}
				detail.SetEmvIssuerAuthData(setting.c());
			}
			else if (setting.c("EMVCVMResults"))
			{
				if (setting.y())
				{
					return "" + detail.EmvCvmResults();
				}
				detail.SetEmvCvmResults(setting.c());
			}
			else if (setting.c("EMVIssuerScriptResults"))
			{
				if (setting.y())
				{
					return "" + detail.EmvIssuerScriptResults();
				}
				detail.SetEmvIssuerScriptResults(setting.c());
			}
			else if (setting.c("EMVFormFactorID"))
			{
				if (setting.y())
				{
					return "" + detail.EmvFormFactorId();
				}
				detail.SetEmvFormFactorId(setting.c());
			}
			else if (setting.c("EMVCryptogramAmount"))
			{
				if (setting.y())
				{
					return "" + detail.EmvCryptogramAmount();
				}
				detail.SetEmvCryptogramAmount(setting.c());
			}
			else if (setting.c("RequesterName"))
			{
				if (setting.y())
				{
					return "" + detail.RequesterName();
				}
				detail.SetRequesterName(setting.c());
			}
			else if (setting.c("TotalTaxAmount"))
			{
				if (setting.y())
				{
					return "" + detail.TotalTaxAmount();
				}
				detail.SetTotalTaxAmount(setting.c());
			}
			else if (setting.c("DetailExtension"))
			{
				if (setting.y())
				{
					return "" + detail.DetailExtension();
				}
				detail.SetDetailExtension(setting.c());
			}
			else if (setting.c("EMVData"))
			{
				if (!setting.y())
				{
					detail.ParseEmvTags(setting.c());
				}
			}
			else if (setting.c("AccountDataSource"))
			{
				if (setting.y())
				{
					return "" + detail.AccountDataSource();
				}
				detail.SetAccountDataSource(setting.c());
			}
			else
			{
				// Only names not matched above reach the base class, so a name handled here is
				// never passed on, even if the base class also knows it.
				return base.ReadSetting(setting);
			}
			return "";
		}
	}
}
