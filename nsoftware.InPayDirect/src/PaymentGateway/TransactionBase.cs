/*
 * Builds, sends and reads debit and EBT transaction messages on top of TransactionClient. Setters
 * store request values in TextBuffer fields. ProcessTransaction runs a fixed sequence: clear
 * response state, validate, assemble requestBuffer in BuildTransactionType, execute, parse in
 * ParseHostResponse, and for some categories send a confirmation. DebitTransactionType drives most
 * branches through MapTransactionCategory, which groups types into categories 0 to 3 or -1. Parsed
 * response fields persist until the next ClearTransactionState and feed GetRentalDuration,
 * BuildDetailAggregate and ReadSetting.
 */
using System;

namespace PaymentGateway
{
	/// <summary>
	/// Several members are declared new and hide base members of the same name, so a call written
	/// as base.X here reaches the hidden base version, not the one in this class.
	/// </summary>
	internal class TransactionBase : TransactionClient
	{
		/// <summary>
		/// Set through SetTransactionNumber, which accepts only 0 or 1; BuildTransactionType uses
		/// it to choose between two fixed identifiers in category 2 requests.
		/// </summary>
		public int ReceivingInstitutionType;

		public int BatchNumber;

		public int DebitTransactionType;

		public int ReimbursementAttribute;

		public bool IsDeferredFlag = false;

		public TextBuffer ClerkId = new TextBuffer();

		public TextBuffer StoreNumber = new TextBuffer();

		public TextBuffer CardKsn = new TextBuffer();

		public TextBuffer CardPin = new TextBuffer();

		public TextBuffer CashBackAmount = new TextBuffer();

		public TextBuffer VoucherApprovalCode = new TextBuffer();

		public TextBuffer VoucherSerialNumber = new TextBuffer();

		public TextBuffer TransactionAmount = new TextBuffer();

		public TextBuffer MerchantAbaNumber = new TextBuffer();

		public TextBuffer MerchantFcsId = new TextBuffer();

		public TextBuffer MerchantSettlementAgent = new TextBuffer();

		public TextBuffer OriginalPurchaseDate = new TextBuffer();

		public TextBuffer SharingGroup = new TextBuffer();

		/// <summary>
		/// These three stay empty until first read, when the getters generate a value and keep it;
		/// neither Reset nor ClearTransactionState here empties them, so a generated value persists
		/// until a setter replaces it.
		/// </summary>
		private TextBuffer localTransactionDate = new TextBuffer();

		private TextBuffer localTransactionTime = new TextBuffer();

		private TextBuffer localRetrievalNumber = new TextBuffer();

		/// <summary>
		/// The response fields below are filled by ParseHostResponse and emptied by
		/// ClearTransactionState.
		/// </summary>
		private TextBuffer responseApprovalCode = new TextBuffer();

		private TextBuffer responseSystemDate = new TextBuffer();

		private TextBuffer responseTraceNumber = new TextBuffer();

		private TextBuffer responseStatusFlag = new TextBuffer();

		private TextBuffer responseCode = new TextBuffer();

		private TextBuffer responseData = new TextBuffer();

		private TextBuffer responseAuthorizedAmount = new TextBuffer();

		/// <summary>
		/// Parallel lists indexed 0 to 3, one entry per balance read from a "022" response group.
		/// </summary>
		private FieldList responseBalanceTypes = new FieldList();

		private FieldList responseBalanceAccountTypes = new FieldList();

		private FieldList responseBalanceAmounts = new FieldList();

		public TransactionBase(object owner, object token) : base(owner, token)
		{
		}

		/// <summary>
		/// Hides the base GetRentalDuration: it starts from BuildAggregate and copies the parsed
		/// response fields in, so it reflects the last ParseHostResponse. BuildTransactionType
		/// calls base.GetRentalDuration, a different method.
		/// </summary>
		public new DebitResponseData GetRentalDuration()
		{

			DebitResponseData result = BuildAggregate();
			result.SetAuthorizedAmount(GetResponseAuthorizedAmount());
			result.SetBalance(GetResponseData());
			result.SetSettleDate(GetResponseSystemDate());
			result.SetHostMessageId(GetResponseStatusFlag());
			result.SetNetworkId(GetResponseCode());
			result.SetTrace(GetResponseTraceNumber());
			return result;
		}

		/// <summary>
		/// Parses the value with cardData.ParseTrack and sets the entry data source to 1; the
		/// result is always 0.
		/// </summary>
		public int SetCardNumber(string value)
		{
			int num = 0;
			cardData.ParseTrack(value);
			cardData.SetEntryDataSource(1);
			return num;
		}

		public string GetMagneticStripe()
		{
			return cardData.Track1();
		}

		/// <summary>
		/// After base.Reset this restores defaults: industry type 1, batch 1, debit type 5
		/// (category 0), reimbursement attribute 0 and empty text fields, then clears response
		/// state. Each call resolves to the setter declared here, so SetGenKey("") empties
		/// TransactionAmount, SetCustomerAddress("") empties CardKsn and SetTransactionNumber(0)
		/// sets ReceivingInstitutionType.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			MerchantCity("K");
			SetIndustryType(1);
			cardData.ResetCard();
			SetClerkId("");
			SetStoreNumber("");
			SetCustomerAddress("");
			SetCardPin("");
			SetCashBackAmount("");
			SetVoucherApprovalCode("");
			SetVoucherSerialNumber("");
			SetGenKey("");
			SetDeviceCode("");
			SetMerchantFcsId("");
			SetXid("");
			SetIncrementalTransId("");
			SetTransactionNumber(0);
			SetSharingGroup("");
			SetBatchNumber(1);
			SetDebitTransactionType(5);
			SetReimbursementAttribute(0);
			SetDeferred(false);
			ClearTransactionState();
		}

		public string GetClerkId()
		{
			return ClerkId.S();
		}

		/// <summary>
		/// Hides the base member and returns StoreNumber, whereas base.GetPrestigiousIndicator,
		/// used in BuildTransactionType, returns an int.
		/// </summary>
		public new string GetPrestigiousIndicator()
		{
			return StoreNumber.S();
		}

		public string GetCardKsn()
		{
			return CardKsn.S();
		}

		public string GetCardPin()
		{
			return CardPin.S();
		}

		public new string GetCashBackAmount()
		{
			return CashBackAmount.S();
		}

		public string GetVoucherApprovalCode()
		{
			return VoucherApprovalCode.S();
		}

		public string GetVoucherSerialNumber()
		{
			return VoucherSerialNumber.S();
		}

		public string GetTransactionAmount()
		{
			return TransactionAmount.S();
		}

		public string GetMerchantAbaNumber()
		{
			return MerchantAbaNumber.S();
		}

		public string GetMerchantFcsId()
		{
			return MerchantFcsId.S();
		}

		public string GetSettlementAgent()
		{
			return MerchantSettlementAgent.S();
		}

		public string GetOriginalPurchaseDate()
		{
			return OriginalPurchaseDate.S();
		}

		public int GetReceivingInstitution()
		{
			return ReceivingInstitutionType;
		}

		public string GetSharingGroup()
		{
			return SharingGroup.S();
		}

		public int GetBatchNumber()
		{
			return BatchNumber;
		}

		public int GetDebitTransactionType()
		{
			return DebitTransactionType;
		}

		public int GetReimbursementAttribute()
		{
			return ReimbursementAttribute;
		}

		public bool IsDeferred()
		{
			return IsDeferredFlag;
		}

		/// <summary>
		/// A value is generated only while v() reports 0, so one set through
		/// SetLocalTransactionDate or an earlier read is kept; the time and retrieval number
		/// getters follow the same pattern.
		/// </summary>
		public string GetLocalTransactionDate()
		{
			if (localTransactionDate.v() == 0)
			{
				GenerateLocalDate(localTransactionDate);
			}
			return localTransactionDate.S();
		}

		public string GetLocalTransactionTime()
		{
			if (localTransactionTime.v() == 0)
			{
				GenerateLocalTime(localTransactionTime);
			}
			return localTransactionTime.S();
		}

		public string GetLocalRetrievalNumber()
		{
			if (localRetrievalNumber.v() == 0)
			{
				GenerateRetrievalNumber(localRetrievalNumber);
			}
			return localRetrievalNumber.S();
		}

		public int SetDeferred(bool value)
		{
			IsDeferredFlag = value;
			return 0;
		}

		/// <summary>
		/// Writes through Formatter.W with length argument 6 and converts its result to int; the
		/// other W-based setters follow this shape with their own lengths.
		/// </summary>
		public int SetClerkId(string value)
		{
			return Convert.ToInt32(base.Formatter.W(ClerkId, value, 6));
		}

		public int SetStoreNumber(string value)
		{
			return Convert.ToInt32(base.Formatter.W(StoreNumber, value, 6));
		}

		/// <summary>
		/// Stores the value into CardKsn with length argument 16; BuildTransactionType sends it
		/// right after the PIN.
		/// </summary>
		public new int SetCustomerAddress(string value)
		{
			return Convert.ToInt32(base.Formatter.W(CardKsn, value, 16));
		}

		public int SetCardPin(string value)
		{
			return Convert.ToInt32(base.Formatter.W(CardPin, value, 16));
		}

		public int SetCashBackAmount(string value)
		{
			return Convert.ToInt32(base.Formatter.W(CashBackAmount, value, 12));
		}

		/// <summary>
		/// Accepts an empty string, which clears the code, or exactly 6 characters as counted by D;
		/// any other length throws 501. It is stored with g rather than through Formatter.
		/// </summary>
		public int SetVoucherApprovalCode(string value)
		{
			if (D(value) != 0 && D(value) != 6)
			{
				throw new EngineException(501, "EBT Voucher Approval Code must be exactly 6 characters in length.");
			}
			return Convert.ToInt32(VoucherApprovalCode.g(value));
		}

		/// <summary>
		/// Same rule as the approval code, but with exactly 15 characters.
		/// </summary>
		public int SetVoucherSerialNumber(string value)
		{
			if (D(value) != 0 && D(value) != 15)
			{
				throw new EngineException(501, "EBT Voucher Serial Number must be exactly 15 characters in length.");
			}
			return Convert.ToInt32(VoucherSerialNumber.g(value));
		}

		/// <summary>
		/// Stores into TransactionAmount through Formatter.B with arguments 8 and 2.
		/// </summary>
		public new int SetGenKey(string value)
		{
			return Convert.ToInt32(base.Formatter.B(TransactionAmount, value, 8, 2));
		}

		public new int SetDeviceCode(string value)
		{
			return Convert.ToInt32(base.Formatter.W(MerchantAbaNumber, value, 9));
		}

		public int SetMerchantFcsId(string value)
		{
			return Convert.ToInt32(base.Formatter.W(MerchantFcsId, value, 7));
		}

		/// <summary>
		/// Stores into MerchantSettlementAgent with length argument 4; ValidateRequest requires it
		/// to be non-empty.
		/// </summary>
		public new int SetXid(string value)
		{
			return Convert.ToInt32(base.Formatter.W(MerchantSettlementAgent, value, 4));
		}

		public new int SetIncrementalTransId(string value)
		{
			return Convert.ToInt32(base.Formatter.W(OriginalPurchaseDate, value, 8));
		}

		/// <summary>
		/// Sets ReceivingInstitutionType and accepts only 0 and 1; a negative value or anything
		/// from 2 up throws 503.
		/// </summary>
		public new int SetTransactionNumber(int value)
		{
			if (value < 0 || value >= 2)
			{
				throw new EngineException(503, "Invalid value for ReceivingInstitution.");
			}
			ReceivingInstitutionType = value;
			return 0;
		}

		public new int SetSharingGroup(string value)
		{
			return Convert.ToInt32(base.Formatter.W(SharingGroup, value, 30));
		}

		/// <summary>
		/// Accepts 0 through 4; BuildTransactionType forces 4 for category 1.
		/// </summary>
		public int SetReimbursementAttribute(int value)
		{
			if (value < 0 || value >= 5)
			{
				throw new EngineException(503, "Invalid value for ReimbursementAttribute.");
			}
			ReimbursementAttribute = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 through 999 inclusive, which fits the width-3 field BuildTransactionType
		/// writes it into.
		/// </summary>
		public new int SetBatchNumber(int value)
		{
			if (value < 0 || value > 999)
			{
				throw new EngineException(503, "BatchNumber must be between 1 and 999.");
			}
			BatchNumber = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 through 28, but MapTransactionCategory maps only 5 through 28, so values 0 to
		/// 4 pass here and fall into category -1.
		/// </summary>
		public int SetDebitTransactionType(int value)
		{
			if (value < 0 || value >= 29)
			{
				throw new EngineException(503, "Invalid value for DebitTransactionType.");
			}
			DebitTransactionType = value;
			return 0;
		}

		public int SetLocalTransactionDate(string value)
		{
			return Convert.ToInt32(base.Formatter.W(localTransactionDate, value, 6));
		}

		public int SetLocalTransactionTime(string value)
		{
			return Convert.ToInt32(base.Formatter.W(localTransactionTime, value, 6));
		}

		public int SetLocalRetrievalNumber(string value)
		{
			return Convert.ToInt32(base.Formatter.W(localRetrievalNumber, value, 12));
		}

		public string GetResponseApprovalCode()
		{
			return responseApprovalCode.S();
		}

		public string GetResponseSystemDate()
		{
			return responseSystemDate.S();
		}

		public string GetResponseTraceNumber()
		{
			return responseTraceNumber.S();
		}

		public string GetResponseStatusFlag()
		{
			return this.responseStatusFlag.S();
		}

		public string GetResponseCode()
		{
			return responseCode.S();
		}

		public string GetResponseData()
		{
			return responseData.S();
		}

		public string GetResponseAuthorizedAmount()
		{
			return responseAuthorizedAmount.S();
		}

		/// <summary>
		/// setting.k() or the caller supplies the index; ClearTransactionState calls D(4) on each
		/// list and ParseHostResponse fills indexes 0 to 3.
		/// </summary>
		public string GetResponseBalanceAmount(int index)
		{
			return  responseBalanceAmounts.k(index);
		}

		public string GetResponseBalanceType(int index)
		{
			return  responseBalanceTypes.k(index);
		}

		public string GetResponseBalanceAccountType(int index)
		{
			return  responseBalanceAccountTypes.k(index);
		}

		/// <summary>
		/// Empties every response buffer and list, then calls D(4) on the three balance lists to
		/// match the four balances ParseHostResponse writes, and only then lets the base clear its
		/// own state.
		/// </summary>
		public override int ClearTransactionState()
		{
			responseApprovalCode.q();
			responseSystemDate.q();
			responseTraceNumber.q();
			this.responseStatusFlag.q();
			responseCode.q();
			responseData.q();
			responseAuthorizedAmount.q();
			responseBalanceTypes.c();
			responseBalanceAccountTypes.c();
			responseBalanceAmounts.c();
			responseBalanceAccountTypes.D(4);
			responseBalanceTypes.D(4);
			responseBalanceAmounts.D(4);
			return base.ClearTransactionState();
		}

		/// <summary>
		/// Assembles requestBuffer field by field, with Z(28) between fields and Z(29) closing each
		/// tagged group such as "034", "022" or "055". The category decides which blocks appear. It
		/// also changes request state: SharingGroup for categories 1 to 3, ReimbursementAttribute
		/// for category 1, and the voucher fields and FCS ID for category 1, so those values do not
		/// survive a build.
		/// </summary>
		public override int BuildTransactionType()
		{
			// This is the base SetBatchNumber, so this class's BatchNumber field, written later at
			// width 3, is unaffected.
			base.SetBatchNumber(1);
			int num = GetTransactionCategory();
			int num2 = ComputeDetailLength(cardData);
			TextBuffer buffer;
			// Example: debit type 9 maps to category 1, so the sharing group becomes "GV" with
			// processor 1 and "K" otherwise, and the reimbursement attribute becomes 4.
			if (num != 2 && num != 3)
			{
				if (num == 1)
				{
					if (GetProcessor() == 1)
					{
						SetSharingGroup("GV");
					}
					else
					{
						SetSharingGroup("K");
					}
					SetReimbursementAttribute(4);
				}
			}
			else
			{
				SetSharingGroup("");
			}
			// Type 10 passes "Z" to MerchantCity before the header is built; the method ends by
			// passing "K" again, as Reset does.
			if (GetDebitTransactionType() == 10)
			{
				MerchantCity("Z");
			}
			// Only category 3 builds the header with false as its second argument.
			if (num == 3)
			{
				BuildRequestHeader(GetTransactionCode(), false);
			}
			else
			{
				BuildRequestHeader(GetTransactionCode(), true);
			}
			requestBuffer.Z(28);
			// PIN and KSN are sent only for types other than 10, 27 and 28, and only when either
			// one is non-empty; both are then written at width 16 even if one of them is empty.
			switch (GetDebitTransactionType())
			{
			case 10:
			case 27:
			case 28:
				break;
			default:
				if (D(GetCardPin()) > 0 || D(GetCardKsn()) > 0)
				{
					base.Formatter.Y(requestBuffer, GetCardPin(), 16);
					base.Formatter.Y(requestBuffer, GetCardKsn(), 16);
				}
				break;
			}
			requestBuffer.Z(28);
			// Category 2 adds one of two fixed identifiers, chosen by ReceivingInstitutionType 0
			// or 1; other categories leave the field empty.
			if (num == 2)
			{
				if (GetReceivingInstitution() == 0)
				{
					requestBuffer.r("600649");
				}
				else
				{
					requestBuffer.r("444500");
				}
			}
			requestBuffer.Z(28);
			base.Formatter.B(requestBuffer, GetTransactionAmount());
			requestBuffer.Z(28);
			base.Formatter.B(requestBuffer, GetCashBackAmount());
			requestBuffer.Z(28);
			// Written only for processor 1 with industry type 5, the only pairing with industry
			// type 5 that ValidateRequest allows. A base indicator of 1, 2 or 3 gives 'D', 'B' or
			// 'S' and any other value a space, followed by 'H' and the base rental duration at
			// width 2.
			if (GetProcessor() == 1 && GetIndustryType() == 5)
			{
				switch (base.GetPrestigiousIndicator())
				{
				case 1:
					requestBuffer.f('D');
					break;
				case 2:
					requestBuffer.f('B');
					break;
				case 3:
					requestBuffer.f('S');
					break;
				default:
					requestBuffer.f(' ');
					break;
				}
				requestBuffer.f('H');
				base.Formatter.O(requestBuffer, base.GetRentalDuration(), 2);
			}
			requestBuffer.Z(28);
			base.Formatter.Y(requestBuffer, GetMerchantSiteId(), 25);
			base.Formatter.Y(requestBuffer, GetMerchantName(), 13);
			base.Formatter.Y(requestBuffer, GetMerchantChannel(), 2);
			requestBuffer.Z(28);
			requestBuffer.Z(28);
			// With processor 0, category 0 or 1 and no confirmation request, this writes a blank
			// width-6 value, then the local date, time and retrieval number, then, after a
			// separator, the retrieval number cut by tU(6) plus a space. In all other cases only
			// the separator is written.
			if (GetProcessor() == 0 && (num == 0 || num == 1) && !GetUseConfirmationRequest())
			{
				base.Formatter.Y(requestBuffer, "", 6);
				base.Formatter.B(requestBuffer, GetLocalTransactionDate());
				base.Formatter.B(requestBuffer, GetLocalTransactionTime());
				buffer = new TextBuffer();
				buffer.g(GetLocalRetrievalNumber());
				base.Formatter.B(requestBuffer, buffer.S());
				requestBuffer.Z(28);
				buffer.tU(6);
				buffer.f(" ");
				base.Formatter.B(requestBuffer, buffer.S());
			}
			else
			{
				requestBuffer.Z(28);
			}
			// Category 3 skips the sharing group, merchant and clerk block and adds "034" only for
			// type 23 with a detail length code of 1 or 7; other categories add "034" only for
			// code 1.
			if (num == 3)
			{
				if (GetDebitTransactionType() == 23 && (num2 == 1 || num2 == 7))
				{
					requestBuffer.r("034");
					requestBuffer.Z(29);
				}
			}
			else
			{
				requestBuffer.Z(28);
				base.Formatter.B(requestBuffer, GetSharingGroup());
				requestBuffer.Z(28);
				base.Formatter.B(requestBuffer, GetMerchantAbaNumber());
				base.Formatter.B(requestBuffer, GetSettlementAgent());
				requestBuffer.Z(28);
				base.Formatter.a(requestBuffer, GetClerkId(), 6);
				// This is this class's GetPrestigiousIndicator, which returns StoreNumber, unlike
				// the base call used for the indicator letter.
				base.Formatter.a(requestBuffer, GetPrestigiousIndicator(), 6);
				base.Formatter.O(requestBuffer, GetBatchNumber(), 3);
				requestBuffer.r(FormatReimbursementAttribute());
				base.Formatter.B(requestBuffer, GetOriginalPurchaseDate());
				requestBuffer.Z(28);
				if (num2 == 1)
				{
					requestBuffer.r("034");
					requestBuffer.Z(29);
				}
			}
			// For category 1, the voucher values are cleared unless the type is 10, and the FCS ID
			// is cleared for types 12 to 14, before group "013" is written. The clearing goes
			// through the setters, so the stored values stay empty afterwards.
			if (num == 1)
			{
				if (GetDebitTransactionType() != 10)
				{
					SetVoucherSerialNumber("");
					SetVoucherApprovalCode("");
				}
				if (GetDebitTransactionType() == 12 || GetDebitTransactionType() == 13 || GetDebitTransactionType() == 14)
				{
					SetMerchantFcsId("");
				}
				requestBuffer.r("013");
				requestBuffer.r(GetMerchantFcsId());
				requestBuffer.Z(28);
				requestBuffer.r(GetVoucherSerialNumber());
				requestBuffer.Z(28);
				requestBuffer.r(GetVoucherApprovalCode());
				requestBuffer.Z(29);
			}
			// Group "022" is added for type 7, for categories 1 to 3, and for category 0 only when
			// partial auths are allowed; ParseHostResponse reads balances back under the same tag.
			if (GetDebitTransactionType() == 7 || num == 1 || num == 2 || num == 3 || (num == 0 && GetAllowPartialAuths()))
			{
				requestBuffer.r("022");
				requestBuffer.Z(29);
			}
			if (D(GetSurchargeAmount()) > 0)
			{
				requestBuffer.r("025");
				requestBuffer.r(GetSurchargeAmount());
				base.Formatter.E(requestBuffer, 28);
				requestBuffer.Z(29);
			}
			// Example: a deferred type 15 adds "026A"; a deferred type 6 adds it only when partial
			// auths are allowed, because type 6 is category 0.
			if ((IsDeferred() && (GetDebitTransactionType() == 15 || GetDebitTransactionType() == 23)) || ((num == 0 || num == 1) && GetAllowPartialAuths()))
			{
				requestBuffer.r("026A");
				requestBuffer.Z(28);
				requestBuffer.Z(29);
			}
			if (D(GetGenKey()) > 0)
			{
				requestBuffer.r("049");
				base.Formatter.B(requestBuffer, GetGenKey());
				base.Formatter.E(requestBuffer, 28);
				base.Formatter.E(requestBuffer, 29);
			}
			if (D(GetChipConditionCode()) > 0 && GetProcessor() == 0)
			{
				base.Formatter.B(requestBuffer, "011");
				base.Formatter.Y(requestBuffer, GetChipConditionCode(), 1);
				base.Formatter.E(requestBuffer, 29);
			}
			// EMV data alone is enough to force the "027" group; ValidatePosDataCodes runs before
			// BuildPosDataCode fills the group at width 12.
			if (D(GetPosDataCode()) > 0 || D(GetEmvData()) > 0)
			{
				ValidatePosDataCodes();
				requestBuffer.r("027");
				base.Formatter.Y(requestBuffer, BuildPosDataCode(), 12);
				base.Formatter.E(requestBuffer, 29);
			}
			if (D(GetEmvData()) > 0)
			{
				requestBuffer.r("055");
				base.Formatter.B(requestBuffer, GetEmvData());
				base.Formatter.E(requestBuffer, 28);
				base.Formatter.E(requestBuffer, 29);
			}
			// Group "061" depends only on processor 0 and a detail length code of 1 or 7, not on
			// the category.
			if (GetProcessor() == 0 && (num2 == 1 || num2 == 7))
			{
				requestBuffer.r("061");
				base.Formatter.E(requestBuffer, 29);
			}
			// Category 2 adds "200", carrying TransactionAmount at width 8 only when that amount
			// is non-empty.
			if (num == 2)
			{
				requestBuffer.r("200");
				if (TransactionAmount.v() > 0)
				{
					base.Formatter.a(requestBuffer, TransactionAmount, 8);
				}
				requestBuffer.Z(28);
				requestBuffer.Z(28);
				requestBuffer.Z(29);
			}
			// Group 020 comes after all tagged groups, followed by the trailing E(3) and
			// Formatter.g; the method returns MerchantCity's result for "K".
			BuildGroup020(requestBuffer);
			base.Formatter.E(requestBuffer, 3);
			base.Formatter.g(requestBuffer);
			return MerchantCity("K");
		}

		private string FormatReimbursementAttribute()
		{
			return DetailAggregate.MapPosEntryMode(GetReimbursementAttribute());
		}

		/// <summary>
		/// Derived from DebitTransactionType on every call, so changing the type after a build also
		/// changes how the response is parsed and confirmed.
		/// </summary>
		public int GetTransactionCategory()
		{
			return MapTransactionCategory(GetDebitTransactionType());
		}

		/// <summary>
		/// Types 5 to 7, 27 and 28 map to 0; 8 to 14 map to 1; 15 to 20 map to 2; 21 to 24 map to
		/// 3; 25, 26 and every other value map to -1.
		/// </summary>
		public int MapTransactionCategory(int transactionType)
		{
			switch (transactionType)
			{
			case 5:
			case 6:
			case 7:
			case 27:
			case 28:
				return 0;
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
				return 1;
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
				return 2;
			case 21:
			case 22:
			case 23:
			case 24:
				return 3;
			case 25:
			case 26:
				return -1;
			default:
				return -1;
			}
		}

		/// <summary>
		/// Category 3 defers to the base. Every other category calls OutBuffer.KZ(InBuffer), sends
		/// a record holding E(6) and returns FinishExchange's result.
		/// </summary>
		public override int AcknowledgeResponse()
		{
			int result;
			if (GetTransactionCategory() == 3)
			{
				result = base.AcknowledgeResponse();
			}
			else
			{
				RecordWriter2 buffer = new RecordWriter2();
				OutBuffer.KZ(InBuffer);
				base.Formatter.E(buffer, 6);
				SendBuffer(buffer);
				result = FinishExchange();
			}
			return result;
		}

		/// <summary>
		/// Interrupted doubles as a busy flag: a call made while it is set throws 143, and the
		/// finally block clears it even when a step throws. SendConfirmation sends values that
		/// parsing stored, so it must come last. Categories 2, 3 and -1 get a confirmation; 0 and 1
		/// do not.
		/// </summary>
		public int ProcessTransaction(){
			int num = 0;
			if (Interrupted)
			{
				throw new EngineException(143, "Busy performing current action.");
			}
			Interrupted = true;
			this.ClearTransactionState();
			lock (pk)
			{
				try
				{
					ValidateRequest();
					BuildTransactionType();
					ExecuteTransaction(requestBuffer);
					ParseHostResponse(OutBuffer);
					if (GetTransactionCategory() != 0 && GetTransactionCategory() != 1)
					{
						SendConfirmation();
					}
				}
				finally
				{
					if (Ur())
					{
						y(false, false);
					}
					Fq(false);
					Interrupted = false;
				}
			}
			return num;
		}

		/// <summary>
		/// Checks run in order and the first failure throws 593. Without EMV data, a card-present
		/// card needs an account number and any other card needs Track1. A zero from cardNumber.h()
		/// is allowed only for types 7, 11, 14, 20 and 24. Industry types 4 and 6 are always
		/// rejected, and type 5 is rejected unless the processor is 1.
		/// </summary>
		protected internal virtual int ValidateRequest()
		{
			ValidateMerchantInfo();
			if (D(GetEmvData()) == 0)
			{
				if (cardData.IsCardPresent())
				{
					if (D(cardData.AccountNumber()) == 0)
					{
						throw new EngineException(593, "The Card Number cannot be empty when the EntryDataSource is set to manual entry.");
					}
				}
				else
				{
					if (D(cardData.Track1()) == 0)
					{
						throw new EngineException(593, "The Card MagneticStripe cannot be empty when the EntryDataSource is set to edsTrack1 or edsTrack2.");
					}
				}
			}
			if (cardNumber.h() == 0 && GetDebitTransactionType() != 7 && GetDebitTransactionType() != 11 && GetDebitTransactionType() != 14 && GetDebitTransactionType() != 20 && GetDebitTransactionType() != 24)
			{
				throw new EngineException(593, "You must send a non-zero TransactionAmount for this transaction type.");
			}
			if (GetIndustryType() == 4 || GetIndustryType() == 6 || (GetIndustryType() == 5 && GetProcessor() != 1))
			{
				throw new EngineException(593, "Debit cards are not supported for this IndustryType.");
			}
			if (GetTransactionNumber() == 0)
			{
				throw new EngineException(593, "The TransactionNumber cannot be 0.");
			}
			if (aciCode.tm(0) != 'Y' && aciCode.tm(0) != 'N')
			{
				throw new EngineException(593, "Invalid ACI.");
			}
			if (D(GetMerchantSiteId()) == 0)
			{
				throw new EngineException(593, "Merchant Name is a required property.");
			}
			if (D(GetMerchantName()) == 0)
			{
				throw new EngineException(593, "Merchant City is a required property.");
			}
			if (D(GetMerchantChannel()) == 0)
			{
				throw new EngineException(593, "Merchant State is a required property.");
			}
			if (D(GetSettlementAgent()) == 0)
			{
				throw new EngineException(593, "MerchantSettlementAgent is a required property.");
			}
			if (D(GetMerchantAbaNumber()) == 0)
			{
				throw new EngineException(593, "MerchantABANumber is a required property.");
			}
			if (GetTransactionNumber() == 0)
			{
				throw new EngineException(593, "The TransactionNumber cannot be 0.");
			}
			if (GetProcessor() == 1 && GetEncryptionMode() > 0 && D(GetKeyBlock()) == 0)
			{
				throw new EngineException(593, "You must specify the HeartlandKeyBlock value when using Heartland E3 Encryption.");
			}
			return 0;
		}

		/// <summary>
		/// After the base parse, the response is split on bytes 28 and 29 and the first two tokens
		/// are skipped. For categories other than 3, the next token must be 25 characters, cut into
		/// approval code 0–5, system date 6–13, trace 14–19, status flag 20 and code 21–24
		/// (6+8+6+1+4=25). Any other length reports 519 and returns before any groups are read.
		/// </summary>
		public override int ParseHostResponse(RecordWriter2 response)
		{
			base.ParseHostResponse(response);
			RecordWriter2 record = new RecordWriter2();
			CsvSplitter splitter = new CsvSplitter();
			byte[] separators = new byte[]
			{
				28,
				29
			};
			splitter.b(response.c(), separators);
			splitter.J(false);
			splitter.O();
			splitter.O();
			if (GetTransactionCategory() != 3)
			{
				record.h(splitter.O());
				if (record.J() != 25)
				{
					OnError(519, "Missing Debit response data.");
					return 0;
				}
				responseApprovalCode.v(record.Vh(0), 6);
				responseSystemDate.v(record.Vh(6), 8);
				responseTraceNumber.v(record.Vh(14), 6);
				responseStatusFlag.v(record.Vh(20), 1);
				responseCode.v(record.Vh(21), 4);
			}
			while (splitter.u())
			{
				record.h(splitter.O());
				if (record.Ka("200"))
				{
					responseData.g(record.Vh(3));
					responseAuthorizedAmount.g(splitter.O());
				}
				else
				{
					if (record.Ka("013"))
					{
						// The text after "013" becomes responseData only when Vf(3) is not 3.
						if (record.Vf(3) != 3)
						{
							responseData.g(record.Vh(3));
						}
					}
					else
					{
						// A "022" group reads 19 more tokens after its tag token. The first
						// account type comes from the tag token itself. Each of the four balances
						// then takes a type, one skipped token, a sign token and an amount, with
						// the next account type read between balances. Example: a sign of "D" with
						// an amount of "1250" stores "-1250".
						if (record.Ka("022"))
						{
							TextBuffer balance = new TextBuffer();
							responseBalanceAccountTypes.L(0, record.Vh(3));
							for (int i = 0; i < 4; i++)
							{
								balance.q();
								responseBalanceTypes.L(i, splitter.O());
								splitter.O();
								// An empty or missing sign token throws on indexing, and that
								// exception is ignored, leaving the amount unsigned.
								try
								{
									if (splitter.O()[0] == 'D')
									{
										balance.g("-");
									}
								}
								catch (Exception)
								{
								}
								balance.f(splitter.O());
								responseBalanceAmounts.L(i, balance.S());
								// Balance type "10" also overwrites responseAuthorizedAmount,
								// replacing any value a "200" group had set.
								if (CompareText(responseBalanceTypes.k(i), "10") == 0)
								{
									responseAuthorizedAmount.g(balance.S());
								}
								if (i < 3)
								{
									responseBalanceAccountTypes.L(i + 1, splitter.O());
								}
							}
							// For type 7 and for category 3, the first balance amount also becomes
							// responseData.
							if (GetDebitTransactionType() == 7 || GetTransactionCategory() == 3)
							{
								responseData.g(responseBalanceAmounts.k(0));
							}
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Sends the approval code, system date and trace from the parsed response, framed by the
		/// leading E(2), the characters 'V', '0', '.', and the trailing Z(3). It returns only once
		/// WaitForAcknowledgement succeeds; otherwise that method throws.
		/// </summary>
		private int SendConfirmation()
		{
			RecordWriter2 message = new RecordWriter2();
			base.Formatter.E(message, 2);
			base.Formatter.v(message, 'V');
			base.Formatter.v(message, '0');
			base.Formatter.v(message, '.');
			base.Formatter.a(message, GetResponseApprovalCode(), 6);
			base.Formatter.Y(message, GetResponseSystemDate(), 8);
			base.Formatter.Y(message, GetResponseTraceNumber(), 6);
			message.Z(3);
			base.Formatter.g(message);
			return SendWithAcknowledgement(message);
		}

		/// <summary>
		/// Starts from the base XML and adds the debit fields. Type 23, and type 5 with status flag
		/// "V" or "5", return early with only the original purchase date and cardholder id "@"
		/// added. That text is written into a local buffer, so detailAggregate stays empty on that
		/// path.
		/// </summary>
		public override string BuildDetailAggregate()
		{
			detailAggregate.q();
			TextBuffer buffer = new TextBuffer();
			DetailAggregate detail = new DetailAggregate();
			detail.ParseXml(base.BuildDetailAggregate());
			detail.SetOriginalPurchaseDate(GetOriginalPurchaseDate());
			if (GetDebitTransactionType() == 23 || (GetDebitTransactionType() == 5 && (responseStatusFlag.c("V") || responseStatusFlag.c("5"))))
			{
				buffer.q();
				detail.SetCardholderId("@");
				detail.WriteXml(buffer);
				return buffer.S();
			}
			detail.SetTransactionType(GetDebitTransactionType());
			if (GetDebitTransactionType() == 10)
			{
				detail.SetCardholderId("Z");
				detail.SetResponseApprovalCode(GetVoucherApprovalCode());
			}
			// For type 12 outside processor 1, this cash-back value is later replaced with
			// TransactionAmount.
			detail.SetDebitCashBack(GetCashBackAmount());
			detail.SetDebitRetrievalNumber(GetResponseRetrievalNumber());
			detail.SetDebitNetworkId(GetResponseStatusFlag());
			detail.SetReimbursementAttribute(GetReimbursementAttribute());
			detail.SetDebitSettleDate(GetResponseCode());
			detail.SetDebitTrace(GetResponseTraceNumber());
			// A non-empty authorized amount fills the authorized, settlement and total authorized
			// amounts alike.
			if (GetResponseAuthorizedAmount().Length > 0)
			{
				detail.SetAuthorizedAmount(GetResponseAuthorizedAmount());
				detail.SetSettlementAmount(GetResponseAuthorizedAmount());
				detail.SetTotalAuthorizedAmount(GetResponseAuthorizedAmount());
			}
			if (GetDebitTransactionType() == 12 && GetProcessor() != 1)
			{
				detail.SetDebitCashBack(GetTransactionAmount());
			}
			// When no confirmation request is used, missing date, time, retrieval number and trace are filled
			// from the local values; the trace is the retrieval number cut to 6.
			if (!GetUseConfirmationRequest())
			{
				if (D(detail.TransactionDate()) == 0)
				{
					detail.SetTransactionDate(GetLocalTransactionDate());
				}
				if (D(detail.TransactionTime()) == 0)
				{
					detail.SetTransactionTime(GetLocalTransactionTime());
				}
				if (D(detail.RetrievalNumber()) == 0)
				{
					detail.SetRetrievalNumber(GetLocalRetrievalNumber());
				}
				if (D(detail.DebitTrace()) == 0)
				{
					buffer.q();
					buffer.g(GetLocalRetrievalNumber());
					buffer.tU(6);
					detail.SetDebitTrace(buffer.S());
				}
			}
			// The POS data code and EMV tags are set last on both confirmation paths; the detail
			// is then written into detailAggregate, whose text is also the return value.
			detail.SetPosDataCode(BuildPosDataCode());
			detail.ParseEmvTags(GetEmvData());
			detailAggregate.q();
			detail.WriteXml(detailAggregate);
			return detailAggregate.S();
		}

		/// <summary>
		/// Loops while Kf(132) returns -1. Each pass throws 595 when Ur() is false, and turns an
		/// EngineException from Ua() into a 301 timeout after calling y, Fq and Fs with false. It
		/// also throws 301 once Interrupted has been cleared, so clearing the busy flag cancels the
		/// wait. After the loop, a hit for Kf(149) or a miss for Kf(6) throws 595.
		/// </summary>
		private int WaitForAcknowledgement()
		{
			while (InBuffer.Kf(132) == -1)
			{
				if (!Ur())
				{
					throw new EngineException(595, "Server Disconnected while waiting for data.");
				}
				try
				{
					((ITimeoutSettings)this).Ua();
				}
				catch (EngineException)
				{
					y(false, false);
					Fq(false);
					Fs(false);
					throw new EngineException(301, "Timeout.");
				}
				if (!Interrupted)
				{
					throw new EngineException(301, "Interrupted.");
				}
			}
			if (InBuffer.Kf(149) != -1)
			{
				throw new EngineException(595, "Negative Acknowledgement received.");
			}
			if (InBuffer.Kf(6) == -1)
			{
				throw new EngineException(595, "Acknowledgement not received.");
			}
			return 0;
		}

		private int SendWithAcknowledgement(RecordWriter2 message)
		{
			SendBuffer(message);
			WaitForAcknowledgement();
			return 0;
		}

		private string GetTransactionCode()
		{
			return DetailAggregate.MapTransactionCode(GetDebitTransactionType());
		}

		/// <summary>
		/// Appends the first two clock values as a tens digit and a units digit each, then the
		/// third value % 100; for example, 7 gives 0 then 7, and 137 gives 37.
		/// </summary>
		private int GenerateLocalDate(TextBuffer target)
		{
			int num = 0;
			ValueGenerator clock = ValueGenerator.B();
			int num2 = clock.c();
			int num3 = clock.g();
			int num4 = clock.J();
			target.y(num2 / 10);
			target.y(num2 % 10);
			target.y(num3 / 10);
			target.y(num3 % 10);
			target.y(num4 % 100);
			return num;
		}

		/// <summary>
		/// Each of the three clock values is appended as a tens digit then a units digit, giving
		/// six digits when every value is below 100.
		/// </summary>
		private int GenerateLocalTime(TextBuffer target)
		{
			int num = 0;
			ValueGenerator clock = ValueGenerator.B();
			int num2 = clock.a();
			int num3 = clock.W();
			int num4 = clock.D();
			target.y(num2 / 10);
			target.y(num2 % 10);
			target.y(num3 / 10);
			target.y(num3 % 10);
			target.y(num4 / 10);
			target.y(num4 % 10);
			return num;
		}

		/// <summary>
		/// Joins AppendYearDay's prefix with the tick count from TimeConverter.a; tU receives that
		/// count's length less 8, the same call that cuts the trace to 6 elsewhere.
		/// </summary>
		private int GenerateRetrievalNumber(TextBuffer target)
		{
			int num = 0;
			System.DateTime now = System.DateTime.Now;
			long num2 = TimeConverter.a(now.Ticks);
			TextBuffer tickText = new TextBuffer();
			TextBuffer prefix = new TextBuffer();
			tickText.p(num2);
			tickText.tU(tickText.v() - 8);
			AppendYearDay(prefix);
			target.g(prefix.S());
			target.f(tickText.S());
			return num;
		}

		/// <summary>
		/// Appends the last digit of J(), then E() as hundreds, tens and units digits; for example,
		/// J() of 37 and E() of 45 give 7, 0, 4, 5.
		/// </summary>
		private int AppendYearDay(TextBuffer target)
		{
			int num = 0;
			ValueGenerator clock = ValueGenerator.B();
			int num2 = clock.J();
			int num3 = clock.E();
			target.y(num2 % 10);
			target.y(num3 / 100);
			target.y(num3 % 100 / 10);
			target.y(num3 % 10);
			return num;
		}

		/// <summary>
		/// Names are matched in order. For the first four, y() true returns the value, while y()
		/// false falls through to later checks and finally to base.ReadSetting. For the local date,
		/// time, retrieval number and Timeout, y() false passes setting.c() or setting.Q() to the
		/// setter and returns an empty string.
		/// </summary>
		protected internal override string ReadSetting(FieldReader setting)
		{
			if (setting.c("ResponseAuthorizedAmount"))
			{
				if (setting.y())
				{
					return GetResponseAuthorizedAmount();
				}
			}
			if (setting.c("ResponseBalanceAmount"))
			{
				if (setting.y())
				{
					return GetResponseBalanceAmount(setting.k());
				}
			}
			if (setting.c("ResponseBalanceType"))
			{
				if (setting.y())
				{
					return GetResponseBalanceType(setting.k());
				}
			}
			if (setting.c("ResponseBalanceAccountType"))
			{
				if (setting.y())
				{
					return GetResponseBalanceAccountType(setting.k());
				}
			}
			if (setting.c("LocalTransactionDate"))
			{
				if (setting.y())
				{
					return GetLocalTransactionDate();
				}
				SetLocalTransactionDate(setting.c());
				return "";
			}
			else
			{
				if (setting.c("LocalTransactionTime"))
				{
					if (setting.y())
					{
						return GetLocalTransactionTime();
					}
					SetLocalTransactionTime(setting.c());
					return "";
				}
				else
				{
					if (setting.c("LocalRetrievalNumber"))
					{
						if (setting.y())
						{
							return GetLocalRetrievalNumber();
						}
						SetLocalRetrievalNumber(setting.c());
						return "";
					}
					else
					{
						if (setting.c("Timeout"))
						{
							if (setting.y())
							{
								return "" + ((ITimeoutSettings)this).D();
							}
							SetTimeout(setting.Q());
							return "";
						}
					}
				}
			}
			return base.ReadSetting(setting);
		}
	}
}
