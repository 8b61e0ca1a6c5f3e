/*
 * Builds, checks and reads benefit-card payment requests for the gateway engine. EbtTransaction2
 * stores the benefit type and the voucher and FNS fields, and its public entry points (Sale,
 * SubmitKeyUpdate, GetTransactionNumber, CashWithdrawal, Reverse) each clear the shared balances,
 * set a transaction type code and call SendRequest. The overrides ValidateRequiredFields,
 * WriteFlags, WriteRequestBody and OnTransactionResult switch on that code to check, write and
 * parse the request and reply, with the reply filling a BalanceAmounts object. WriteRequestBody
 * saves the indicators it sent, and Reverse depends on them, so a reversal is only possible after
 * a request body has been written. GetDetailAggregate turns the last captured reply into a
 * settlement detail record.
 */
using PaymentGateway;

namespace PaymentGateway
{
	/// <summary>
	/// transactionType is set by the entry points: 0 by Sale, 1 by SubmitKeyUpdate, 2 by
	/// GetTransactionNumber, 3 by Reverse and 4 by CashWithdrawal; every validator and builder
	/// below switches on it.
	/// </summary>
	internal sealed class EbtTransaction2 : BaseTransaction 
	{
		/// <summary>
		/// Only 0 or 1 is stored; the error texts treat 0 as Food Stamp and 1 as cash benefit.
		/// </summary>
		private int benefitType;
		private int transactionType;
		/// <summary>
		/// These hold the indicators written by the last WriteRequestBody that finished, or ' '
		/// after Reset; Reverse reads the type indicator, and a reversal copies the account
		/// indicator.
		/// </summary>
		private char lastTransactionTypeIndicator;
		private char lastAccountTypeIndicator;
		/// <summary>
		/// Stays null when the owner does not implement IPaymentComponent10, in which case the four
		/// event overrides below drop their messages.
		/// </summary>
		IPaymentComponent10 listener = null;
		internal BalanceAmounts balances = new BalanceAmounts() ;
		private TextBuffer voucherAuthCode = new TextBuffer();
		private TextBuffer voucherNumber = new TextBuffer();
		private TextBuffer fnsNumber = new TextBuffer();
		private TextBuffer detailAggregate = new TextBuffer();


		/// <summary>
		/// Reset runs inside the try and its EngineException is swallowed, so construction succeeds
		/// even when the base ResetState throws.
		/// </summary>
		public EbtTransaction2(object owner, object settings):base(owner, settings)
		{
			if (owner is IPaymentComponent10)
				listener = (IPaymentComponent10)owner;
			try
			{
				this.Reset();
			}
			catch (EngineException)
			{
				//ignore
			}	// catch
		} // new

		public override void LogMessage(string message)
		{
			if (listener != null)
				listener.FireStatus(message);
		}
		public override void OnError(int code,string message)
		{
			if (listener != null)
				listener.FireError(code,message);
		}
		public override void OnConnected(int code,string message)
		{
			if (listener != null)
				listener.FireConnected(code,message);
		}
		public override void OnDisconnected(int code,string message)
		{
			if (listener != null)
				listener.FireDisconnected(code,message);
		}


		/// <summary>
		/// Returns the live balances object, not a copy, so the caller sees it emptied by the next
		/// entry point's ClearBalances.
		/// </summary>
		public BalanceAmounts GetAllowPartialAuths()
		{
			return balances;
		}

		/// <summary>
		/// Any value other than 0 or 1 throws code -1 and leaves the previous benefit type; success
		/// always returns 0.
		/// </summary>
		public int SetBenefitType(int value)//SetBenefitType
		{
			if ((value == 0) || (value == 1))
				benefitType = value;
			else
				throw new EngineException(-1, "Invalid benefit type.");
			return 0;
		}

		/// <summary>
		/// Null stores an empty value; a value whose D() result exceeds 8 throws 593 and keeps the
		/// old one. The two setters below follow the same pattern with limits 15 and 7.
		/// </summary>
		public int SetVoucherAuthCode(string value)	//SetVoucherAuthCode
		{
			if (!(value == null))
			{
				if (((IEngineAccess)this).D(value) <= 8)
					return voucherAuthCode.g(value);
				else
					throw new EngineException(593, "The VoucherAuthCode may not be greater than 8 characters in length.");
			}
			else
				return voucherAuthCode.g("");
		}

		public int SetVoucherNumber(string value)	//SetVoucherNumber
		{
			if (!(value == null))
			{
				if (((IEngineAccess)this).D(value) <= 15)
					return voucherNumber.g(value);
				else
					throw new EngineException(593, "The VoucherNumber may not be greater than 15 characters in length.");
			}
			else
				return voucherNumber.g("");
		}

		/// <summary>
		/// Reset does not touch fnsNumber, so it carries over between transactions and goes into
		/// the A062 block of every non-reversal request.
		/// </summary>
		public int SetFnsNumber(string value)   //SetMerchantFNSNumber
		{
			if (!(value == null))
			{
				if (((IEngineAccess)this).D(value) <= 7)
						return fnsNumber.g(value);
				else
					throw new EngineException(593, "Merchant Food and Nutrition Service (FNS) Number can be a maximum of 7 characters in length.");
			}
			else
				return fnsNumber.g("");
		}

		public int GetBenefitType()                //GetBenefitType
		{
			return benefitType;
		}

		public string GetVoucherAuthCode()            //GetVoucherAuthCode
		{
			return voucherAuthCode.S();
		}

		public string GetVoucherNumber()            //GetVoucherNumber
		{
			return voucherNumber.S();
		}

		public string GetFnsNumber()            //GetMchntFNSNbr
		{
			return fnsNumber.S();
		}

		/// <summary>
		/// Sends type 2 with amount "0" and with cashBack and both voucher fields cleared; its type
		/// indicator '5' is the one Reverse refuses afterwards.
		/// </summary>
		public int GetTransactionNumber()				//BalanceInquiry
		{
			balances.ClearBalances();
			transactionType = 2;
			transactionAmount.g("0");
			cashBack.q();
			voucherAuthCode.q();
			voucherNumber.q();
			return ((FdmsTransaction)this).SendRequest();
		}

		/// <summary>
		/// The benefit check throws before balances are cleared, so a rejected call keeps the
		/// previous reply's balances.
		/// </summary>
		public int SubmitKeyUpdate()					//Credit
		{
			if (GetBenefitType() != 0)
				throw new EngineException(593, "Credits/Refunds are only valid for the Food Stamp BenefitType.");
			balances.ClearBalances();
			transactionType = 1;
			return ((FdmsTransaction)this).SendRequest();
		}

		/// <summary>
		/// Balances are cleared before the cash-back check, so a rejected sale still empties them;
		/// with benefit 1 and cash back the account indicator becomes 'M'.
		/// </summary>
		public int Sale()					//Sale
		{
			balances.ClearBalances();
			transactionType = 0;
			if (GetBenefitType() == 0 && cashBack.v() > 0 && cashBack.h() != 0)
				throw new EngineException(593, "Food Stamp transactions may not receive cash back.");
			return ((FdmsTransaction)this).SendRequest();
		}

		/// <summary>
		/// transactionType becomes 4 before any check, so even a rejected withdrawal changes what
		/// GetDetailAggregate and the indicator methods see.
		/// </summary>
		public int CashWithdrawal()					//CashWithdrawal
		{
			balances.ClearBalances();
			transactionType = 4;

			if (GetBenefitType() == 0)
				throw new EngineException(593, "Cash Withdrawals can not be made from Food Stamp accounts.");
			else if (transactionAmount.v() > 5)
				throw new EngineException(593, "You may not withdraw more than $999.99 in a Cash Withdrawal/Cash Only transaction.");
			else if (cashBack.v() > 0 && cashBack.h() != 0)
				throw new EngineException(593, "For Cash Withdrawal transactions the CashBack property should remain empty, as it is redundant.");
			else
			{
				cashBack.g(SendRequest());
				return ((FdmsTransaction)this).SendRequest();
			}	// else
		}

		/// <summary>
		/// The indicators come from the last written request: ' ' (nothing written since Reset) and
		/// '5' (a type 2 request) are refused, while anything else, including '7' from an earlier
		/// reversal, is sent as type 3.
		/// </summary>
		public int Reverse()
		{
			bool noTransaction = lastTransactionTypeIndicator == ' ';
			if (noTransaction)
				throw new EngineException(593, "There is no transaction to reverse.");
			noTransaction = lastTransactionTypeIndicator == '5';
			if (noTransaction)
				throw new EngineException(593, "Balance Inquiry transactions cannot be reversed.");
			balances.ClearBalances();
			transactionType = 3;
			return ((FdmsTransaction)this).SendRequest();
		}

		/// <summary>
		/// Restores indicators, type, benefit, cash back, vouchers and balances but keeps
		/// fnsNumber; it calls base.ResetState directly, skipping this class's override, whose only
		/// extra step, ClearBalances, has already run.
		/// </summary>
		public int Reset()
		{
			lastTransactionTypeIndicator = ' ';
			lastAccountTypeIndicator = ' ';
			transactionType = 0;                       
			cashBack.q();
			benefitType = 0;
			voucherAuthCode.q();
			voucherNumber.q();
			balances.ClearBalances();
			return base.ResetState();
		}

		/// <summary>
		/// Requires the capture flag taken from the first reply field, else throws 532; it uses the
		/// current transactionType, so it must run before another entry point changes that value.
		/// </summary>
		public string GetDetailAggregate()
		{
                        FdmsDetailRequest detail;
                        TextBuffer dataString;

				        if (!balances.GetCaptureFlag())
				        {
                            throw new EngineException(532, "Cannot generate a detail aggregate for a transaction that is not availible for capture.");
				        }

				        detailAggregate.q();

				        detail = new FdmsDetailRequest();
				        // Mapping: type 0 gives detail type 8 for benefit 0 or 10 for benefit 1,
				        // type 1 gives 9, type 4 gives 11; types 2 and 3 throw -1.
				        switch (transactionType)
				        {
                            case 0:
                                if (benefitType == 0)
                                    detail.SetTransactionType(8);
                                else
                                    detail.SetTransactionType(10);
					            break;
				            case 1:
					            detail.SetTransactionType(9);
					            break;
				            case 4:
					            detail.SetTransactionType(11);
					            break;
				            default:
					            throw new EngineException(-1, "This type of transaction cannot be settled.");
                        }

                        dataString = new TextBuffer();

                        // The reply's transaction date passes through AppendCurrentYear into
                        // dataString, which later becomes the detail's transaction date.
                        AppendCurrentYear(balances.GetTransactionDate(), dataString);
				        detail.SetAuthorizedAmount(SendRequest());
				        detail.SetSettlementAmount(SendRequest());
                        // The total authorized amount is copied from the authorized amount just
                        // set, so the two always match.
                        detail.SetTotalAuthorizedAmount(detail.GetAuthorizedAmount());
				        detail.SetCardEntryDataSource(card.EntryDataSource());
				        detail.SetCardExpMonth(card.ExpirationMonth());
				        detail.SetCardExpYear(card.ExpirationYear());
				        detail.SetCardNumber(card.AccountNumber());
				        detail.SetDebitReceipt(base.receiptNumber.S());
                        detail.SetCashBack(cashBack.S());
                        detail.SetResponseApprovalCode(balances.GetApprovalCode());
				        detail.SetTransactionDate(dataString.S());
				        detail.SetTransactionTime(localTime.S());

				        // detailAggregate was cleared above, so each call rebuilds the record from
				        // scratch.
				        detail.WriteDetailAggregate(detailAggregate);

				        return detailAggregate.S();
		}
		/// <summary>
		/// Types 0, 1 and 4 share indicator '1'; type 2 gives '5', type 3 gives '7', and any other
		/// value gives ' '.
		/// </summary>
		private char GetTransactionTypeIndicator()	//GetTransactionTypeIndicator
		{
			switch (transactionType)
			{
				case 0:
				case 1:
				case 4:
					return '1';
				case 2:
					return '5';
				case 3:
					return '7';
				default:
					return ' ';
			} // switch
		}

		/// <summary>
		/// For a sale, benefit 0 gives 'F', benefit 1 gives 'M' with cash back and 'B' without; a
		/// reversal repeats the saved indicator, so reversing a withdrawal sends 'C' again.
		/// </summary>
		private char GetAccountTypeIndicator()	//GetAccountTypeIndicator
		{
			switch (transactionType)
			{
				case 4:
					return 'C';
				case 0:
					if (GetBenefitType() == 0)
						return 'F';
					else if (cashBack.v() > 0 && cashBack.h() != 0)
						return 'M';
					else
						return 'B';
				case 2:
					if (GetBenefitType() == 0)
						return 'F';
					else
						return 'B';
				case 1:
					return 'D';
				case 3:
					return lastAccountTypeIndicator;
				default:
					return ' ';
			} // switch
		}

		/// <summary>
		/// Card checks run first, then the cash-back and voucher rules, then the per-type rules;
		/// benefit 1 with any voucher value set is rejected before the type is considered.
		/// </summary>
		public override int ValidateRequiredFields()
		{
			if (card == null)
				throw new EngineException(593, "The Card property cannot be null.");
			else if (card.HasTrack2Data() && ((IEngineAccess)this).D(card.Track1()) == 0)
				throw new EngineException(593, "The Card's Entry Data Source indicates Track2 data present, but the Magnetic Stripe is empty.");
			else if (card.IsCardPresent() && ((IEngineAccess)this).D(card.AccountNumber()) == 0)
				throw new EngineException(593, "The Card's Entry Data Source is set to manual entry, but the Card Number is empty.");
			else if (card.HasTrack1Data())
				throw new EngineException(593, "Invalid Card Entry Data Source. Track1 data not supported for EBT transactions.");
			else if (benefitType == 0 && cashBack.v() > 0 && cashBack.h() != 0)
				throw new EngineException(593, "Food Stamp transactions may not receive cash back.");
			else if (GetBenefitType() == 1 && (voucherAuthCode.v() > 0 || voucherNumber.v() > 0))
				throw new EngineException(593, "The VoucherAuthCode and VoucherNumber properties are invalid for cash benefit transactions.");
			else
			{
				// Types 0 and 1 take either the PIN path, when neither voucher field is set, or
				// the voucher path, when either one is.
				switch (transactionType)
				{
					case 0:
					case 1:
						if (voucherAuthCode.v() == 0 && voucherNumber.v() == 0)
						{
							if (debitKsn.v() == 0)
								throw new EngineException(593, "The KSN property is required for Sales, Credits, and Balance Inquiries.");
							else if (encryptedPin.v() == 0)
								throw new EngineException(593, "The EncryptedPIN property is required for Sales, Credits, and Balance Inquiries.");
							else if (encryptedPin.v() != 16)
								throw new EngineException(593, "The EncryptedPIN property must be exactly 16 characters in length.");
						}
						else
						{
							// The voucher path needs both voucher fields and IsCardPresent true,
							// and then clears the KSN and PIN so none left from an earlier request
							// stays in the buffers.
							if (voucherAuthCode.v() == 0 || voucherNumber.v() == 0)
								throw new EngineException(593, "Both VoucherAuthCode and VoucherNumber must be set to send a Force/Voucher Clear transaction.");
							else if (!card.IsCardPresent())
								throw new EngineException(593, "Force/Voucher Clear transactions must be manually-keyed.");
							else
							{
								debitKsn.q();
								encryptedPin.q();
							}
						}
						break;
					// Type 2 always takes the PIN path and clears both voucher fields once the PIN
					// checks pass.
					case 2:
						if (debitKsn.v() == 0)
							throw new EngineException(593, "The KSN property is required for Sales, Credits, and Balance Inquiries.");
						else if (encryptedPin.v() == 0)
							throw new EngineException(593, "The EncryptedPIN property is required for Sales, Credits, and Balance Inquiries.");
						else if (encryptedPin.v() != 16)
							throw new EngineException(593, "The EncryptedPIN property must be exactly 16 characters in length.");
						else
						{
							voucherAuthCode.q();
							voucherNumber.q();
						}
						break;
					// A reversal has no type-specific checks here, since it resends stored request
					// data.
					case 3:
						break;
					case 4:
						if (GetBenefitType() == 0)
							throw new EngineException(593, "Cash Withdrawals can not be made from Food Stamp accounts.");
						else if (debitKsn.v() == 0)
							throw new EngineException(593, "The KSN property is required for cash withdrawals.");
						else if (encryptedPin.v() == 0)
							throw new EngineException(593, "The EncryptedPIN property is required for cash withdrawals.");
						else if (encryptedPin.v() != 16)
							throw new EngineException(593, "The EncryptedPIN property must be exactly 16 characters in length.");
						else
							return base.ValidateRequiredFields();
				}
				return base.ValidateRequiredFields();
			}
		}

		/// <summary>
		/// Each of the eight bytes starts at 0x40 (in C#, '\x040' is hex 40) and gains bits by OR;
		/// flags1, flags5, flags6 and flags7 stay 0x40. The return value is always 0.
		/// </summary>
		public int WriteFlags(RecordWriter2 writer)
		{
			byte flags0 = (byte)'\x040';
			byte flags1 = (byte)'\x040';
			byte flags2 = (byte)'\x040';
			byte flags3 = (byte)'\x040';
			byte flags4 = (byte)'\x040';
			byte flags5 = (byte)'\x040';
			byte flags6 = (byte)'\x040';
			byte flags7 = (byte)'\x040';
			flags0 = (byte)(flags0 | '\x020');
			// Worked values: IsCardPresent true with Track2 data gives 0x40|0x20|0x08|0x04 = 0x6C;
			// a non-reversal with IsCardPresent false and no positive voucherNumber.v() gives
			// 0x40|0x20|0x10 = 0x70.
			if (!(transactionType != 3 && card.IsCardPresent() == false && voucherNumber.v() > 0 == false))
			{
				flags0 = (byte)(flags0 | '\x008');
				if (card.HasTrack2Data())
					flags0 = (byte)(flags0 | '\x004');
			}
			else
				flags0 = (byte)(flags0 | '\x010');
			if (transactionType != 3)
				flags2 = (byte)(flags2 | '\x008');
			if (voucherAuthCode.v() > 0)
				flags2 = (byte)(flags2 | '\x004');
			// flags3 is always 0x4F.
			flags3 = (byte)(flags3 | '\x008');
			flags3 = (byte)(flags3 | '\x004');
			flags3 = (byte)(flags3 | '\x002');
			flags3 = (byte)(flags3 | '\x001');
			// flags4 is 0x7C with no voucher number and no cash back, 0x7E when cash back also
			// passes its test, and 0x5C with a voucher number and no cash back.
			if (voucherNumber.v() == 0)
			{
				flags4 = (byte)(flags4 | '\x020');
			}
			flags4 = (byte)(flags4 | '\x010');
			flags4 = (byte)(flags4 | '\x008');
			flags4 = (byte)(flags4 | '\x004');
			if (cashBack.v() > 0 && cashBack.h() != 0)
				flags4 = (byte)(flags4 | '\x002');
			var result = 0;
			writer.Z(flags0);
			writer.Z(flags1);
			writer.Z(flags2);
			writer.Z(flags3);
			writer.Z(flags4);
			writer.Z(flags5);
			writer.Z(flags6);
			writer.Z(flags7);
			return result;
		}


		/// <summary>
		/// Fields go out in a fixed order, split by the value 28, which OnTransactionResult also
		/// uses as a delimiter. An exception before the end leaves the saved indicators as they
		/// were, so Reverse still targets the previous request.
		/// </summary>
		public override int WriteRequestBody(RecordWriter2 writer)		//BuildMessage
		{
			int result = 0;
			int padding;
			if (card.HasTrack2Data())
			{
				base.GetGroupId();
			}
			// Only non-reversals refresh localDate, localTime and the base state; a reversal keeps
			// them and so sends the previous request's date and time.
			if (transactionType != 3)
			{
				localDate.q();
				localTime.q();
				base.Reset();
			}
			// Header: 'E', '.', merchant number at width 12, terminal id at width 6.
			writer.f('E');
			writer.f('.');
			FieldWriter.a(writer, ((IMerchantSettings)this).GetMerchantNumber(), 12);
			FieldWriter.Y(writer, GetTerminalId(), 6);
			writer.Z(28);
			WriteFlags(writer);
			writer.Z(28);
			writer.f(GetTransactionTypeIndicator());
			writer.f(GetAccountTypeIndicator());
			writer.Z(28);
			FieldWriter.B(writer, SendRequest());
			writer.Z(28);
			// The account-number path is taken when IsCardPresent is true, for a reversal, or when
			// a voucher number is set, the same condition that picks bits 0x08 and 0x10 in flags0;
			// otherwise stripe data is required.
			if (!(card.IsCardPresent() == false && transactionType != 3 && voucherNumber.v() > 0 == false))
			{
				writer.r(card.AccountNumber());
				if (card.HasTrack2Data())
				{
					writer.Z(28);
					FieldWriter.O(writer, card.ExpirationMonth(), 2);
					// Only the last two digits of the year are written, e.g. 2027 % 100 = 27.
					FieldWriter.O(writer, card.ExpirationYear() % 100, 2);
				}
			}
			else
			{
				if(card.HasTrack2Data())
				{
					writer.r(card.Track1());
				}// if
				else if(card.HasTrack1Data())
				{
					throw new EngineException(593, "Invalid Card Entry Data Source. Track1 data not supported for EBT transactions.");
				}// if
				else
					throw new EngineException(593, "Invalid Card Entry Data Source.");
			}// if - else
			writer.Z(28);
			if (transactionType != 3)
			{
				// padding = 20 - debitKsn.v(), e.g. 16 gives 4, and is passed with 'F' to u ahead
				// of the KSN; the A056 block appears only with a KSN and no voucher number.
				if (debitKsn.v() > 20)
					throw new EngineException(593, "DebitKSN must be less than 20 characters in length.");
				padding = 20 - debitKsn.v();
				if (debitKsn.v() != 0 && voucherNumber.v() == 0)
				{
					writer.r("A056");
					writer.u(padding, 'F');
					writer.r(debitKsn.S());
				}
				// Non-reversals always carry A062 with the FNS number at width 7 and the voucher
				// number at width 15.
				writer.r("A062");
				FieldWriter.Y(writer, fnsNumber.S(), 7);
				FieldWriter.Y(writer, voucherNumber.S(), 15);
				writer.Z(28);
			}
			if (voucherAuthCode.v() > 0)
			{
				if (voucherAuthCode.e("AP"))
					voucherAuthCode.tU(2);
				writer.r(voucherAuthCode.S());
				writer.Z(28);
			}

			// "01" is written when IsCardPresent is true, "90" for Track2 data, and any other
			// entry source throws.
			if (card.IsCardPresent())
			{
				writer.r("01");
			}// if - else
			else if(card.HasTrack2Data())
			{
				writer.r("90");
			}//if - else
			else
				throw new EngineException(593, "Invalid Card Entry Data Source.");

			writer.Z(28);
			writer.f('1');
			writer.Z(28);
			writer.r("00");
			writer.Z(28);
			// The PIN block is written only without a voucher number; a reversal writes u(16, '0')
			// in its place, and every other type needs encryptedPin.v() to be exactly 16.
			if (voucherNumber.v() == 0)
			{
				if (transactionType == 3)
				{
					writer.u(16, '0');
					writer.Z(28);
				}
				else
				{
					if (encryptedPin.v() != 16)
						throw new EngineException(593, "Invalid PIN length. 16-byte encrypted PIN expected.");
					writer.r(encryptedPin.S());
					writer.Z(28);
				}
			}
			writer.f('9');
			writer.Z(28);
			writer.r(localDate.S());
			writer.r(localTime.S());
			writer.Z(28);
			// Reads the base class's GetVoucherAuthCode, not this class's, and writes it at width
			// 6.
			FieldWriter.a(writer, base.GetVoucherAuthCode(), 6);
			// Cash back is checked again at build time; when h() is 0 nothing is appended, so no
			// trailing field appears.
			if (cashBack.v() > 0)
			{
				if (GetBenefitType() == 0)
					throw new EngineException(593, "Food Stamp transactions may not receive cash back.");
				if (cashBack.v() > 5)
					throw new EngineException(593, "CashBack cannot exceed 5 digits in length.");
				if (!IsValidAccountNumber(cashBack.S()))
					throw new EngineException(593, "CashBack must be numeric. Amounts are specified with an implied decimal.");
				if (cashBack.h() < 0)
					throw new EngineException(593, "CashBack may not be negative.");
				if (cashBack.h() > 0)
				{
					writer.Z(28);
					writer.r(cashBack.S());
				}
			}
			// The indicators are saved only after the whole body is written, for Reverse and for
			// the next reversal's account indicator.
			lastTransactionTypeIndicator = GetTransactionTypeIndicator();
			lastAccountTypeIndicator = GetAccountTypeIndicator();
			return result;
		}

		public override int ResetState()
		{
			balances.ClearBalances();
			return base.ResetState();
		}
		
		/// <summary>
		/// The reply is split on 28 and 27; under J(false) the first three fields give the capture
		/// flag (W() equal to 1), approval code and date, then J(true) walks the rest. Problems are
		/// reported through OnError instead of exceptions, and the result is always 0.
		/// </summary>
		public override int OnTransactionResult(string response)	//ProcessResponse
		{
			byte[] delimiters;
			delimiters = new byte[2]{28, 27};
			int result = 0;
			CsvSplitter splitter = new CsvSplitter();
			splitter.b(response, delimiters);
			splitter.J(false);
			balances.SetCaptureFlag((((IEngineAccess)this).W(splitter.O()) == 1));
			balances.SetApprovalCode(splitter.O());
			balances.SetTransactionDate(splitter.O());
			splitter.J(true);
			TextBuffer field = new TextBuffer();
			while (splitter.u())
			{
				field.g(splitter.O());
				if (field.e("A062"))
				{
					// The record count is the character at index 4 minus '0'; only 0 to 6 is
					// accepted, and any other count reports an error and skips this field.
					int numRecs = field.tm(4) - '0';
					if (numRecs < 0 || numRecs > 6)
					{
						OnError(-1, "Error parsing table 62 in the response. Number of balance records could not be determined.");
						continue;
					}
					TextBuffer recTtype = new TextBuffer();
					TextBuffer recAmtType = new TextBuffer();
					TextBuffer recAmt = new TextBuffer();
					int firstRecPos = 5;
					int nBalRecLen = 21;
					// Records are 21 long from offset 5: record 2 starts at 21*2+5 = 47, with
					// offsets 47 (2 chars), 49 (2), 51 (4), the sign byte at 55 and 56 (12).
					for (int iRec = 0; iRec < numRecs; iRec++)
					{
						int istart = nBalRecLen * iRec + firstRecPos;
                        recTtype.v(field.tV(istart), 2);
						int balRecType = recTtype.h();
						recTtype.v(field.tV(istart + 2), 2);
						int amtType = recTtype.h();
						recAmtType.v(field.tV(istart + 4), 4);
						// A 'D' sign byte makes the amount negative. The minus reaches the
						// balance setters through amtTypeCode.
						int amtTypeCode = ((field.tm(istart + 8) == 'D') ? -1 : 1);
						recAmt.g("");
						recTtype.v(field.tV((istart + 9)),12);
					    recTtype.t();
                        recAmt.f(recTtype.S());
						// Record type 98 maps amount type 1 to Eighth, 2 to Secondary, 18 to
						// Tertiary and 57 to Twelfth; 40 and unknown codes only report errors.
						if (balRecType == 98)
						{
							int num = amtType;
							if (num <= 18)
							{
								switch (num)
								{
									case 1:
										balances.SetEighthBalance(amtTypeCode, recAmt.S());
										break;
									case 2:
										balances.SetSecondaryBalance(amtTypeCode, recAmt.S());
										break;
									case 18:
										balances.SetTertiaryBalance(amtTypeCode, recAmt.S());
										break;
									default:
										OnError(-1, "Unknown amount type returned in balance inquiry table.");
										break;
								}
							}
							else
							{
								switch (num)
								{
									case 40:
										OnError(-1, "Cash balance was returned for a Food Stamp account.");
										break;
									case 57:
										balances.SetTwelfthBalance(amtTypeCode, recAmt.S());
										break;
									default:
										OnError(-1, "Unknown amount type returned in balance inquiry table.");
										break;
								}
							}
						}
						else if (balRecType == 96)
						{
							// Record type 96 maps 1 to Sixth, 2 to Quaternary, 18 to Fifth, 40 to
							// Primary and 57 to Seventh; other codes report an error and the loop
							// goes on.
							int num = amtType;
							if (num <= 18)
							{
								switch (num)
								{
									case 1:
										balances.SetSixthBalance(amtTypeCode, recAmt.S());
										break;
									case 2:
										balances.SetQuaternaryBalance(amtTypeCode, recAmt.S());
										break;
									case 18:
										balances.SetFifthBalance(amtTypeCode, recAmt.S());
										break;
									default:
										OnError(-1, "Unknown amount type returned in balance inquiry table.");
										break;
								}
							}
							else switch (num)
								{
									case 40:
										balances.SetPrimaryBalance(amtTypeCode, recAmt.S());
										break;
									case 57:
										balances.SetSeventhBalance(amtTypeCode, recAmt.S());
										break;
									default:
										OnError(-1, "Unknown amount type returned in balance inquiry table.");
										break;
								}
						}
						else
							OnError(-1, "Unknown account type returned in the balance inquiry table.");
					} // for
					continue;
				}
				// Fields starting A0SP or R0SP are passed whole to transArmor.LA; any other field
				// is ignored.
				if (field.e("A0SP") || field.e("R0SP"))
					base.transArmor.LA(field.S());
			}
			return result;
		}

		/// <summary>
		/// Adds nothing and hands the reader straight to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader reader)
		{
			return base.ReadSetting(reader);
		}
	} // EbtTransaction2
}

namespace PaymentGateway
{
	/// <summary>
	/// Adds one text buffer to ResponseData3; ClearBuffer empties it and returns the base ResetAll
	/// result, and the constructor runs it so a new instance starts emptied.
	/// </summary>
	internal class TransactionBase3 : ResponseData3
	{
		private TextBuffer buffer = new TextBuffer();

		public TransactionBase3()
		{
			ClearBuffer();
		}
		public string GetBuffer()
		{
			return this.buffer.S();
		}

        public int SetBuffer(string value)
        {
            return this.buffer.g(value);
        }

        public int ClearBuffer()
        {
            this.buffer.q();
		    return base.ResetAll();
		}
	}
}

namespace PaymentGateway
{
	/// <summary>
	/// Holds thirteen signed balance texts filled by OnTransactionResult; each setter stores the
	/// sign from its int argument, with negative giving "-", ahead of the amount.
	/// </summary>
	internal class BalanceAmounts : TransactionBase3
	{
		private TextBuffer primaryBalance = new TextBuffer();
		private TextBuffer secondaryBalance = new TextBuffer();
		private TextBuffer tertiaryBalance = new TextBuffer();
		private TextBuffer quaternaryBalance = new TextBuffer();
		private TextBuffer fifthBalance = new TextBuffer();
		private TextBuffer sixthBalance = new TextBuffer();
		private TextBuffer seventhBalance = new TextBuffer();
		private TextBuffer eighthBalance = new TextBuffer();
		private TextBuffer ninthBalance = new TextBuffer();
		private TextBuffer tenthBalance = new TextBuffer();
		private TextBuffer eleventhBalance = new TextBuffer();
		private TextBuffer twelfthBalance = new TextBuffer();
		private TextBuffer thirteenthBalance = new TextBuffer();

		public BalanceAmounts()
		{
			ClearBalances();
		}

		public override object Clone()
		{
			// The thirteen balance buffers are copied as well, so the copy keeps them when ClearBalances runs on the original.
			BalanceAmounts copy = (BalanceAmounts)base.Clone();
			copy.primaryBalance = TextBuffer.Copy(primaryBalance);
			copy.secondaryBalance = TextBuffer.Copy(secondaryBalance);
			copy.tertiaryBalance = TextBuffer.Copy(tertiaryBalance);
			copy.quaternaryBalance = TextBuffer.Copy(quaternaryBalance);
			copy.fifthBalance = TextBuffer.Copy(fifthBalance);
			copy.sixthBalance = TextBuffer.Copy(sixthBalance);
			copy.seventhBalance = TextBuffer.Copy(seventhBalance);
			copy.eighthBalance = TextBuffer.Copy(eighthBalance);
			copy.ninthBalance = TextBuffer.Copy(ninthBalance);
			copy.tenthBalance = TextBuffer.Copy(tenthBalance);
			copy.eleventhBalance = TextBuffer.Copy(eleventhBalance);
			copy.twelfthBalance = TextBuffer.Copy(twelfthBalance);
			copy.thirteenthBalance = TextBuffer.Copy(thirteenthBalance);
			return copy;
		}

		public string GetSecondaryBalance()
		{
			return this.secondaryBalance.S();
		}

		public string GetTertiaryBalance()
		{
			return tertiaryBalance.S();
		}

		public string GetQuaternaryBalance()
		{
			return quaternaryBalance.S();
		}

		public string GetFifthBalance()
		{
			return fifthBalance.S();
		}

		public string GetSixthBalance()
		{
			return this.sixthBalance.S();
		}

		public string GetEighthBalance()
		{
			return eighthBalance.S();
		}

		/// <summary>
		/// The sign is written first and the amount appended after it. ParseResponse passes the
		/// amount without a sign.
		/// </summary>
		public int SetPrimaryBalance(int sign, string amount)
		{
			primaryBalance.g((sign < 0) ? "-" : "");
			return primaryBalance.f(amount);
		}

		public int SetSecondaryBalance(int sign, string amount)
		{
			secondaryBalance.g((sign < 0) ? "-" : "");
			return secondaryBalance.f(amount);
		}

		public int SetTertiaryBalance(int sign, string amount)
		{
			tertiaryBalance.g(sign < 0 ? "-" : "");
			return tertiaryBalance.f(amount);
		}

		public int SetQuaternaryBalance(int sign, string amount)
		{
			quaternaryBalance.g(sign < 0 ? "-" : "");
			return quaternaryBalance.f(amount);
		}

		public int SetFifthBalance(int sign, string amount)
		{
			fifthBalance.g(((sign < 0) ? "-" : ""));
			return fifthBalance.f(amount);
		}

		public int SetSixthBalance(int sign, string amount)
		{
			sixthBalance.g(sign < 0 ? "-" : "");
			return sixthBalance.f(amount);
		}

		public int SetSeventhBalance(int sign, string amount)
		{
			seventhBalance.g(sign < 0 ? "-" : "");
			return seventhBalance.f(amount);
		}

		public int SetEighthBalance(int sign, string amount)
		{
			eighthBalance.g(sign < 0 ? "-" : "");
			return eighthBalance.f(amount);
		}

		public int SetTwelfthBalance(int sign, string amount)
		{
			twelfthBalance.g(sign < 0 ? "-" : "");
			return twelfthBalance.f(amount);
		}

		/// <summary>
		/// Besides the thirteen balances this chains to ClearBuffer and so to ResetAll, which is
		/// why each entry point starts with the inherited reply state reset too.
		/// </summary>
		public int ClearBalances()
		{
			primaryBalance.q();
			secondaryBalance.q();
			tertiaryBalance.q();
			quaternaryBalance.q();
			fifthBalance.q();
			sixthBalance.q();
			seventhBalance.q();
			eighthBalance.q();
			ninthBalance.q();
			tenthBalance.q();
			eleventhBalance.q();
			twelfthBalance.q();
			thirteenthBalance.q();
			return ClearBuffer();
		}
	}
}
