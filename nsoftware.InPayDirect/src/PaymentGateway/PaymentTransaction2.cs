/*
 * Parses a payment gateway response into a request-data object and four response text buffers, and
 * exposes those values through accessors and named settings. OnTransactionResult splits the
 * response into sections on two delimiter bytes and loads each section into a RecordWriter2
 * record. It fills Request from fixed field positions, then either hands the remaining sections to
 * one of three ParseSection methods or reads them inline. GetTrackData later copies Request values
 * onto the shared Transaction object through ApplyResponse, writes that object's aggregate XML,
 * and puts back the card data it saved first. ResetState and OnTransactionResult both clear
 * Request and the four buffers before use.
 */
using Microsoft.VisualBasic;
using PaymentGateway;

namespace PaymentGateway
{
	internal class PaymentTransaction2 : EbtTransaction4
	{
		/// <summary>
		/// Holds the fields parsed from the response; GetDateCode hands out this same instance.
		/// </summary>
		protected internal TransactionData2 Request = new TransactionData2();
		/// <summary>
		/// These four buffers are filled from an optional subsection of the response, and
		/// ReadSetting reads or writes them as ResponseEMVData, ResponseRoutingCode,
		/// ResponseSignatureCode and ResponseNetworkName.
		/// </summary>
		private TextBuffer responseEmvData = new TextBuffer();
		private TextBuffer responseRoutingCode = new TextBuffer();
		private TextBuffer responseSignatureCode = new TextBuffer();
		private TextBuffer responseNetworkName = new TextBuffer();
		public PaymentTransaction2(object owner, object context) : base(owner, context)
		{
		}
		public TransactionData2 GetDateCode()
		{
			return Request;
		}
		public string FinishReceive()
		{
			return responseEmvData.S();
		}
		public string GetAddressValue()
		{
			return responseRoutingCode.S();
		}
		public string GetZipValue()
		{
			return responseSignatureCode.S();
		}
		public string GetCustomerName()
		{
			return responseNetworkName.S();
		}
		/// <summary>
		/// Stores value into the EMV buffer and returns the result of TextBuffer.g; the next three
		/// setters do the same for the routing, signature and network-name buffers.
		/// </summary>
		public int WriteTerminalId(string value)
		{
			return responseEmvData.g(value);
		}
		public int IndexOfAddress(string value)
		{
			return responseRoutingCode.g(value);
		}
		public int SetDateCode(string value)
		{
			return responseSignatureCode.g(value);
		}
		public int WriteMerchantNumber(string value)
		{
			return responseNetworkName.g(value);
		}
		/// <summary>
		/// Resets base state before this class's own fields, and always returns 0.
		/// </summary>
		public override int ResetState()
		{
			int result = 0;
			base.ResetState();
			Request.Reset();
			responseEmvData.q();
			responseRoutingCode.q();
			responseSignatureCode.q();
			responseNetworkName.q();
			return result;
		}
		/// <summary>
		/// Each branch tests the setting name with setting.c(name); when setting.y() is true the
		/// current value is returned as text, otherwise the value from setting.c() is stored and an
		/// empty string returned; unmatched names go to the base class.
		/// </summary>
		protected internal override string ReadSetting(FieldReader setting)
		{
			bool skip = !setting.c("ACI");
			if (!skip) {
				skip = !setting.y();
				if (!skip)
					return GetAuthCharacteristicsIndicator();
				else {
					SetAuthCharacteristicsIndicator(setting.c());
					return "";
				}
			}
			else {
				skip = !setting.c("AllowPartialAuths");
				if (!skip) {
					skip = !setting.y();
					if (!skip)
						return this.IsReceiptRequested() ? "True" : "False";
					else {
						SetReceiptRequested(setting.I());
						return "";
					}
				}
				else {
					skip = !setting.c("CustomerAddress");
					if (!skip) {
						skip = !setting.y();
						if (!skip)
							return this.GetCustomerCode();
						else {
							SetCustomerCode(setting.c());
							return "";
						}
					}
					else {
						skip = !setting.c("CustomerZip");
						if (!skip) {
							skip = !setting.y();
							if (!skip)
								return GetCustomerZipCode();
							else {
								SetCustomerZipCode(setting.c());
								return "";
							}
						}
						else {
							skip = !setting.c("DebitSurcharge");
							if (!skip) {
								skip = !setting.y();
								if (!skip)
									return this.GetCustomerAddressCode();
								else {
									SetCustomerAddressCode(setting.c());
									return "";
								}
							}
							else {
								skip = !setting.c("ResponseEMVData");
								if (!skip) {
									skip = !setting.y();
									if (!skip)
										return this.FinishReceive();
									else {
										WriteTerminalId(setting.c());
										return "";
									}
								}
								else {
									skip = !setting.c("ResponseRoutingCode");
									if (!skip) {
										skip = !setting.y();
										if (!skip)
											return this.GetAddressValue();
										else {
											IndexOfAddress(setting.c());
											return "";
										}
									}
									else {
										skip = !setting.c("ResponseSignatureCode");
										if (!skip) {
											skip = !setting.y();
											if (!skip)
												return GetZipValue();
											else {
												this.SetDateCode(setting.c());
												return "";
											}
										}
										else {
											skip = !setting.c("ResponseNetworkName");
											if (!skip) {
												skip = !setting.y();
												if (!skip)
													return GetCustomerName();
												else {
													this.WriteMerchantNumber(setting.c());
													return "";
												}
											}
											else
												return base.ReadSetting(setting);
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Card data is exported before ApplyResponse overwrites Transaction fields and imported
		/// again after the XML is written, so the shared Transaction ends with its earlier card
		/// data.
		/// </summary>
		public string GetTrackData()
		{
			TextBuffer xml = new TextBuffer();
			CardData2 savedCard = new CardData2();
			Transaction.ExportCardData(savedCard);
			ApplyResponse();
			Transaction.WriteAggregateXml(xml);
			Transaction.ClearRevisionFields();
			Transaction.ImportCardData(savedCard);
			return xml.S();
		}
		private int ApplyResponse()
		{
			int result = 0;
			// Settlement amount is set only when D reports a positive value for the account data,
			// while the authorized amount below is set from it in every case.
			if (((IEngineAccess)this).D(Request.GetAccountData()) > 0)
				Transaction.SetSettlementAmount(Request.GetAccountData());
			Transaction.SetCardType(this.GetTransactionTypeCode());
			Transaction.SetAuthCode(Request.GetTransactionCode());
			Transaction.SetAuthorizedAmount(Request.GetAccountData());
			Transaction.SetAvsResult(Request.GetTerminalData());
			Transaction.SetTransactionId(Request.GetExtraData());
			return result;
		}
		/// <summary>
		/// Always returns 0 on the inline path; on the pinless-debit, PIN-debit and prepaid paths
		/// it returns what the chosen ParseSection method returns.
		/// </summary>
		public override int OnTransactionResult(string response)
		{
			int result = 0;
			TextBuffer statusField = new TextBuffer();
			TextBuffer indicatorField = new TextBuffer();
			CsvSplitter sections = new CsvSplitter();
			byte[] sectionDelimiters;
			RecordWriter2 record, header;
			TextBuffer amount;
			CsvSplitter subFields;
			byte[] subDelimiters;
			TextBuffer payee;
			// The two bytes built here are the delimiters used to split the whole response into
			// sections.
			byte[] bytes = new byte[2];
			bytes[0] = 28;
			bytes[1] = 3;
			sectionDelimiters = bytes;
			record = new RecordWriter2();
			header = new RecordWriter2();
			record.h(response);
			header.h(response);
			// Field 0 of header is replaced with record.Kf(3) before the header text is split, so
			// sections come from the altered copy rather than the raw response.
			header.f(0, record.Kf(3));
			sections.b(header.c(), sectionDelimiters);
			// Earlier results are cleared so fields missing from this response are left empty
			// rather than stale.
			Request.Reset();
			responseEmvData.q();
			responseRoutingCode.q();
			responseSignatureCode.q();
			responseNetworkName.q();
			sections.J(false);
			record.h(sections.O());
			record.@or(1);
			amount = new TextBuffer();
			// Unless TerminalCapabilities matches "0;0;0;0", the first section holds four
			// subfields split on byte 31, stored in order into the EMV, routing, signature and
			// network-name buffers, and the next section is loaded.
			bool skip = TerminalCapabilities.c("0;0;0;0");
			if (!skip) {
				subFields = new CsvSplitter();
				bytes = new byte[1];
				bytes[0] = 31;
				subDelimiters = bytes;
				subFields.b(record.c(), subDelimiters);
				subFields.J(false);
				WriteTerminalId(subFields.O());
				IndexOfAddress(subFields.O());
				this.SetDateCode(subFields.O());
				this.WriteMerchantNumber(subFields.O());
				record.h(sections.O());
			}
			statusField.g(ReadField(record.Vh(0), 1));
			TransactionData2 data = Request;
			int recurringFlag;
			// Recurring is set only when field 1 compares equal to "0"; for example "0" gives
			// recurringFlag 1 and SetRecurring(true).
			if (CompareText(ReadField(record.Vh(1), 1), "0") != 0)
				recurringFlag = 0;
			else
				recurringFlag = 1;
			data.SetRecurring(recurringFlag != 0);
			Request.SetRevisionNumber(((IEngineAccess)this).W(ReadField(record.Vh(2), 1)));
			Request.SetSequenceNumber(((IEngineAccess)this).W(ReadField(record.Vh(3), 3)));
			Request.SetTipAmount(((IEngineAccess)this).W(ReadField(record.Vh(6), 1)));
			// The next section supplies payee data from field 0 with width 16.
			record.h(sections.O());
			Request.SetPayeeData(ReadField(record.Vh(0), 16));
			// The transaction code is derived only for recurring responses whose entry mode is one
			// of "4", "1", "3", "2" or "M"; tU gets the payee length minus 6, so 16 characters
			// give 10.
			skip = !Request.IsRecurring() || CompareText(GetEntryMode(), "4") != 0 && CompareText(GetEntryMode(), "1") != 0 && CompareText(GetEntryMode(), "3") != 0 && CompareText(GetEntryMode(), "2") != 0 && CompareText(GetEntryMode(), "M") != 0;
			if (!skip) {
				payee = new TextBuffer();
				payee.g(Request.GetPayeeData());
				payee.tU(payee.v() - 6);
				Request.SetTransactionCode(payee.S());
			}
			Request.SetTerminalData(ReadField(record.Vh(16), 1));
			// Order data is read only when the record has exactly 18 fields.
			skip = !(record.J() == 18);
			if (!skip) {
				Request.SetOrderData(ReadField(record.Vh(17), 1));
			}
			// Pinless debit is checked first, then PIN debit, then prepaid; the first match parses
			// every remaining section.
			skip = !IsPinlessDebit();
			if (!skip)
				return ParseSection1(sections);
			else {
				skip = !RequiresDebitPin();
				if (!skip)
					return ParseSection2(sections);
				else {
					skip = !PrepaidCard;
					if (!skip)
						return this.ParseSection3(sections);
					else {
						// Otherwise shipping data, extra data of width 15 and the indicator each
						// come from their own section, and an empty section leaves its field
						// unset.
						record.h(sections.O());
						skip = record.J() <= 0;
						if (!skip) {
							Request.SetShippingData(ReadField(record.c(), 1));
						}
						record.h(sections.O());
						skip = record.J() <= 0;
						if (!skip) {
							Request.SetExtraData(ReadField(record.c(), 15));
						}
						record.h(sections.O());
						skip = record.J() <= 0;
						if (!skip) {
							indicatorField.g(ReadField(record.c(), 1));
						}
						record.h(sections.O());
						// When sections.u() is false the three amount sections are not read and
						// the current record is used for the commercial card type.
						skip = !sections.u();
						if (!skip) {
							skip = record.J() <= 0;
							if (!skip) {
								amount.q();
								// A "-" in field 20 becomes a leading sign, then field 4 is
								// appended without commas; "1,234.50" with "-" becomes "-1234.50"
								// before t().
								skip = !(CompareText(ReadField(record.Vh(20), 1), "-") == 0);
								if (!skip)
									amount.g("-");
								amount.f(ReadFieldText(record.Vh(4), 16, true));
								this.ReplaceAll(amount, ",", "");
								amount.t();
								Request.SetMerchantData(amount.S());
							}
							record.h(sections.O());
							skip = record.J() <= 0;
							if (!skip) {
								// The account and billing amounts use the same comma stripping
								// with no sign check.
								amount.g(ReadFieldText(record.Vh(4), 16, true));
								this.ReplaceAll(amount, ",", "");
								amount.t();
								Request.SetAccountData(amount.S());
							}
							record.h(sections.O());
							skip = record.J() <= 0;
							if (!skip) {
								amount.g(ReadFieldText(record.Vh(4), 16, true));
								this.ReplaceAll(amount, ",", "");
								amount.t();
								Request.SetBillingData(amount.S());
							}
							record.h(sections.O());
						}
						skip = record.J() <= 0;
						if (!skip) {
							Request.SetCommercialCardType(((IEngineAccess)this).W(ReadField(record.c(), 1)));
						}
						return result;
					}
				}
			}
		}
		/// <summary>
		/// Reads card data of width 3 and customer data of width 20, then, when sections.u() is
		/// true, up to three amounts, and finally the commercial card type.
		/// </summary>
		public int ParseSection1(CsvSplitter sections)
		{
			int result = 0;
			TextBuffer field = new TextBuffer();
			TextBuffer amount = new TextBuffer();
			field.g(sections.O());
			bool skip = field.v() <= 0;
			if (!skip) {
				Request.SetCardData(ReadField(field.S(), 3));
			}
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCustomerData(ReadField(field.S(), 20));
			}
			else
				Request.SetCustomerData(GetCustomerName());
			field.g(sections.O());
			skip = !sections.u();
			if (!skip) {
				skip = field.v() <= 0;
				if (!skip) {
					amount.q();
					skip = !(CompareText(ReadField(field.tV(20), 1), "-") == 0);
					if (!skip)
						amount.g("-");
					amount.f(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetMerchantData(amount.S());
				}
				field.g(sections.O());
				skip = field.v() <= 0;
				if (!skip) {
					amount.g(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetAccountData(amount.S());
				}
				field.g(sections.O());
				skip = field.v() <= 0;
				if (!skip) {
					amount.g(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetBillingData(amount.S());
				}
				field.g(sections.O());
			}
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCommercialCardType(((IEngineAccess)this).W(ReadField(field.S(), 1)));
			}
			return result;
		}
		/// <summary>
		/// Like ParseSection1 but reads authorization data of width 2 and only the merchant amount.
		/// </summary>
		public int ParseSection2(CsvSplitter sections)
		{
			int result = 0;
			TextBuffer field = new TextBuffer();
			TextBuffer amount = new TextBuffer();
			field.g(sections.O());
			bool skip = field.v() <= 0;
			if (!skip) {
				Request.SetCardData(ReadField(field.S(), 3));
			}
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCustomerData(ReadField(field.S(), 20));
			}
			else
				Request.SetCustomerData(GetCustomerName());
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetAuthData(ReadField(field.S(), 2));
			}
			field.g(sections.O());
			skip = !sections.u();
			if (!skip) {
				skip = field.v() <= 0;
				if (!skip) {
					// amount is newly created in this method, so it starts empty without a call to
					// q().
					skip = !(CompareText(ReadField(field.tV(20), 1), "-") == 0);
					if (!skip)
						amount.g("-");
					amount.f(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetMerchantData(amount.S());
				}
				field.g(sections.O());
			}
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCommercialCardType(((IEngineAccess)this).W(ReadField(field.S(), 1)));
			}
			return result;
		}
		/// <summary>
		/// Like ParseSection2 but reads the merchant amount without the sections.u() check, and
		/// reads account and billing amounts when it holds.
		/// </summary>
		public int ParseSection3(CsvSplitter sections)
		{
			int result = 0;
			TextBuffer field = new TextBuffer();
			TextBuffer amount = new TextBuffer();
			field.g(sections.O());
			bool skip = field.v() <= 0;
			if (!skip) {
				Request.SetCardData(ReadField(field.S(), 3));
			}
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCustomerData(ReadField(field.S(), 20));
			}
			else
				Request.SetCustomerData(GetCustomerName());
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetAuthData(ReadField(field.S(), 2));
			}
			// This read discards one section, so the merchant amount comes from the section after
			// it.
			field.g(sections.O());
			field.g(sections.O());
			skip = field.v() <= 0;
			if (!skip) {
				amount.q();
				skip = !(CompareText(ReadField(field.tV(20), 1), "-") == 0);
				if (!skip)
					amount.g("-");
				amount.f(ReadFieldText(field.tV(4), 16, true));
				this.ReplaceAll(amount, ",", "");
				amount.t();
				Request.SetMerchantData(amount.S());
			}
			field.g(sections.O());
			skip = !sections.u();
			if (!skip) {
				skip = field.v() <= 0;
				if (!skip) {
					amount.g(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetAccountData(amount.S());
				}
				field.g(sections.O());
				skip = field.v() <= 0;
				if (!skip) {
					amount.g(ReadFieldText(field.tV(4), 16, true));
					this.ReplaceAll(amount, ",", "");
					amount.t();
					Request.SetBillingData(amount.S());
				}
				field.g(sections.O());
			}
			// The commercial card type comes from whichever section was loaded last, if it is not
			// empty.
			skip = field.v() <= 0;
			if (!skip) {
				Request.SetCommercialCardType(((IEngineAccess)this).W(ReadField(field.S(), 1)));
			}
			return result;
		}
	}
}
