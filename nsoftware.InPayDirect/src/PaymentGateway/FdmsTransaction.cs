/*
 * Builds, sends and parses transaction records for a card payment gateway, holding merchant
 * settings, a transaction number and TransArmor token state. Callers set values through
 * ReadSetting or setters, then call SendRequest, SubmitKeyUpdate or RequestToken; each writes a
 * record into a RecordWriter2, checks required identifiers and hands the record to
 * SendTransaction. After a reply arrives, ProcessTransactionResponse pulls the payload from the
 * XML reply and passes A0SP fields to transArmor before validating. ResetState returns the
 * merchant fields, platform and TransArmor state to their defaults.
 */
namespace PaymentGateway
{
	internal class FdmsTransaction : IMerchantSettings
	{
		private int industryType = 0;
		private bool allowPartialAuths = false;
		/// <summary>
		/// Set to true only when a TransArmorToken value is assigned through ReadSetting, and
		/// cleared by ResetState.
		/// </summary>
		protected internal bool tokenSent = false;

		public TransArmorData transArmor = new TransArmorData();
		public TextBuffer transactionNumber = new TextBuffer();

		public FdmsTransaction(object owner, object context) : base(owner, context)
		{
		}

		public string GetTransactionNumber()
		{
			return this.transactionNumber.S();
		}

		public int GetIndustryType()
		{
			return this.industryType;
		}

		public bool GetAllowPartialAuths()
		{
			return this.allowPartialAuths;
		}

		public override int SetPlatform(int platform)
		{
			// Only platforms 0, 1 and 3 are accepted; 2 or any other value raises error 503 before
			// the base setter runs.
			if ((platform != 0) && (platform != 1) && (platform != 3))
			{
				throw new EngineException(503, "Invalid FDMSPlatform");
			}
			return base.SetPlatform(platform);
		}

		public int ReadTransactionField(string value)
		{
			// Stores the value into transactionNumber with a width of 14; GetClientRef and the
			// required-field checks read it back.
			return FieldWriter.W(this.transactionNumber, value, 14);
		}

		public int SetIndustryType(int value)
		{
			// Accepts 0 through 6 inclusive; 7 or a negative value raises error 503 and leaves the
			// current type unchanged.
			if ((value < 0) || (value >= 7))
			{
				throw new EngineException(503, "Invalid IndustryType");
			}
			this.industryType = value;
			return 0;
		}

		public int SetAllowPartialAuths(bool value)
		{
			this.allowPartialAuths = value;
			return 0;
		}

		public override string GetClientRef()
		{
			return this.GetTransactionNumber();
		}

		public override int ResetState()
		{
			// The base state is reset first; the merchant fields, platform, TransArmor data and
			// tokenSent are then set back to their defaults.
			base.ResetState();
			SetDeviceId("");
			SetMerchantNumber("");
			this.SetTerminalId("");
			ReadTransactionField("");
			this.SetPlatform(0);
			this.SetUrl("");
			this.allowPartialAuths = false;
			this.Lr(0);
			this.transArmor.c();
			this.tokenSent = false;
			this.transArmor.h(0);
			this.ru(true);
			return 0;
		}

		protected internal override string ReadSetting(FieldReader field)
		{
			TextBuffer buffer;
			// Each branch handles both directions: when field.y() is true the current value is
			// returned, otherwise the field's value is applied and "" is returned at the end.
			if (field.c("RawRequest"))
			{
				if (field.y())
				{
					buffer = new TextBuffer();
					buffer.a(this.ago);
					buffer.f(this.LE());
					return buffer.S();
				}
			}
			if (field.c("RawResponse"))
			{
				if (field.y())
				{
					buffer = new TextBuffer();
					buffer.g(this.LC());
					buffer.t(IEngineAccess.C);
					buffer.f(this.GetResponseHeaders());
					buffer.t(IEngineAccess.C);
					buffer.t(this.Lt());
					return buffer.S();
				}
			}
			if (field.c("RequestPayload"))
			{
				if (field.y())
				{
					return this.Request.c();
				}
			}
			if (field.c("ResponsePayload"))
			{
				if (field.y())
				{
					return base.Response.c();
				}
			}
			else if (field.c("AllowPartialAuths"))
			{
				if (field.y())
				{
					if (this.GetAllowPartialAuths())
					{
						return "True";
					}
					return "False";
				}
				else
				{
					this.SetAllowPartialAuths(field.I());
				}
			}
			else if (field.c("TransArmorMode"))
			{
				if (field.y())
				{
					return "" + this.transArmor.W();
				}
				// A setter that falls through to the shared return "" below.
				this.transArmor.O(field.Q());
			}
			else if (field.c("UpdateTransArmorKey"))
			{
				// Reading this setting sends a key update request, so it has a side effect, and
				// the returned value is the result code.
				return "" + this.SubmitKeyUpdate();
			}
			else if (field.c("TransArmorKey"))
			{
				if (field.y())
				{
					return this.transArmor.g();
				}
				this.transArmor.E(field.c());
			}
			else if (field.c("TransArmorKeyId"))
			{
				if (field.y())
				{
					return this.transArmor.f();
				}
				this.transArmor.B(field.c());
			}
			else if (field.c("TransArmorUpdateIndicator"))
			{
				// Answered whether or not field.y() is set, since this setting has no setter.
				if (this.transArmor.X())
				{
					return "True";
				}
				return "False";
			}
			else if (field.c("TransArmorToken"))
			{
				if (field.y())
				{
					return this.transArmor.a();
				}
				// Assigning a token marks it as supplied by the caller.
				this.tokenSent = true;
				this.transArmor.r(field.c());
			}
			else if (field.c("TransArmorProviderId"))
			{
				if (field.y())
				{
					return this.transArmor.M();
				}
				this.transArmor.t(field.c());
			}
			else
			{
				// Any name not matched here is passed to the base class.
				return base.ReadSetting(field);
			}
			return "";
		}

		public int SendRequest()
		{
			RecordWriter2 writer = new RecordWriter2();
			// The base WriteRequestBody writes nothing, so the record's content depends on a
			// subclass override.
			WriteRequestBody(writer);
			SubmitTransaction(writer.c(), writer.J());
			return 0;
		}

		public int SubmitTransaction(string request, int length)
		{
			// Validation runs before sending, so a missing TransactionNumber stops the request
			// with error 593.
			ValidateRequiredFields();
			SendTransaction(request, length);
			return 0;
		}

		public virtual int WriteRequestBody(RecordWriter2 writer)
		{
			return 0;
		}

		public override int ValidateRequiredFields()
		{
			if (this.transactionNumber.c(""))
			{
				throw new EngineException(593, "You must specify a unique TransactionNumber (ClientRef).");
			}
			return base.ValidateRequiredFields();
		}

		public bool IsValidAccountNumber(string accountNumber)
		{
			return FieldWriter.Z(accountNumber);
		}

		public int WriteVisaDataFields(RecordWriter2 writer, FieldList identifiers, FieldList providerIds, int cardType)
		{
			int result = 0, count = 0;
			// Counts how many of the three provider ids have a nonzero length; with none, nothing
			// is written.
			if (0 < providerIds.h(0))
			{
				count++;
			}
			if (0 < providerIds.h(1))
			{
				count++;
			}
			if (0 < providerIds.h(2))
			{
				count++;
			}
			if (0 < count)
			{
				writer.r("A069");
				writer.r("01");
				// Example: if only provider slots 0 and 2 hold ids, count is 2 and two
				// 25-character entries follow.
				writer.a(count);
				for (int i = 0; i < 3; i++)
				{
					if (0 != providerIds.h(i))
					{
						// For card type 1, each provider id needs an identifier in the same slot.
						if (1 == cardType && 0 == identifiers.h(i))
						{
							throw new EngineException(593, "TPPID requires matching VisaIdentifier for Visa card transactions.");
						}
						TextBuffer field = new TextBuffer();
						if (1 == cardType)
						{
							// A 19-character identifier is used as is; a shorter one gets "0B" in
							// front unless it already begins with "0B".
							if (19 == identifiers.h(i))
							{
								field.g(identifiers.k(i));
							}
							else
							{
								if (0 != ComparePrefix(identifiers.k(i), "0B", 2))
								{
									field.g("0B");
								}
								field.f(identifiers.k(i));
							}
						}
						else
						{
							// For other card types the 19-character field is "0B" followed by 5
							// spaces and 12 zeros.
							field.g("0B");
							field.J(5, ' ');
							field.J(12, '0');
						}
						// Each entry is the identifier padded to 19 characters and then the
						// provider id padded to 6.
						FieldWriter.a(writer, field, 19);
						FieldWriter.Y(writer, providerIds.k(i), 6);
					}
				}
				// The group ends with byte 27.
				writer.Z(27);
			}
			return result;
		}

		public int GetEntryDataSourceType(int entryDataSource)
		{
			// Checks run in order, so a source that matches more than one test gets the first
			// type: 0, then 1, then 2; anything else raises error 593.
			if (CardData2.IsCardPresentSource(entryDataSource))
			{
				return 0;
			}
			if (CardData2.IsTrack1Source(entryDataSource))
			{
				return 1;
			}
			if (CardData2.IsTrack2Source(entryDataSource))
			{
				return 2;
			}
			throw new EngineException(593, "Invalid EntryDataSource value specified.");
		}

		public int SubmitKeyUpdate()
		{
			int result = 0;
			RecordWriter2 writer = new RecordWriter2();
			WriteKeyUpdateRequest(writer);
			SendTokenRequest(writer.c(), writer.J());
			return result;
		}

		public int RequestToken(int entryDataSource, string cardData, bool requestFlag)
		{
			return this.RequestTokenDetailed(entryDataSource, cardData, 0, 0, requestFlag);
		}

		public int RequestTokenDetailed(int entryDataSource, string cardData, int expMonth, int expYear, bool requestFlag)
		{
			int result = 0;
			// A TransArmorMode of 0 blocks token requests before any card data is checked.
			if (0 == this.transArmor.W())
			{
				throw new EngineException(593, "TransArmorMode is currently set to 0 (Off) which does not allow retrieving a token.");
			}
			// With empty card data, the message depends on the source type, so the caller learns
			// which input was missing.
			if (0 == ((IEngineAccess)this).D(cardData))
			{
				if (0 != this.GetEntryDataSourceType(entryDataSource))
				{
					throw new EngineException(593, "You must set the CardNumber to retrieve a token for a ManuallyEntered card.");
				}
				throw new EngineException(593, "You must set CardMagneticStripe to retrieve a token for a swiped card.");
			}
			RecordWriter2 writer = new RecordWriter2();
			this.WriteTokenRequest(writer, this.GetEntryDataSourceType(entryDataSource), cardData, expMonth, expYear, requestFlag);
			this.SendTokenRequest(writer.c(), writer.J());
			return result;
		}

		protected internal virtual int WriteKeyUpdateRequest(RecordWriter2 writer)
		{
			int result = 0;
			// The key update record starts with 'K' and '.', then the merchant number at width 12
			// and the terminal id at width 6; the fields after that are separated by byte 28.
			FieldWriter.v(writer, 'K');
			FieldWriter.B(writer, ".");
			FieldWriter.a(writer, this.GetMerchantNumber(), 12);
			FieldWriter.Y(writer, this.GetTerminalId(), 6);
			FieldWriter.E(writer, 28);
			this.transArmor.f(writer);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, "81");
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, "00000000");
			FieldWriter.E(writer, 28);
			this.transArmor.Z(writer);
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, "00");
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, "0");
			FieldWriter.E(writer, 28);
			FieldWriter.B(writer, "01");
			return result;
		}

		protected internal virtual int WriteTokenRequest(RecordWriter2 writer, int sourceType, string cardData, int expMonth, int expYear, bool requestFlag)
		{
			int result = 0;
			FieldWriter.v(writer, 'O');
			FieldWriter.B(writer, ".");
			FieldWriter.a(writer, this.GetMerchantNumber(), 12);
			FieldWriter.Y(writer, this.GetTerminalId(), 6);
			FieldWriter.E(writer, 28);
			this.transArmor.J(writer, sourceType);
			FieldWriter.E(writer, 28);
			// A true requestFlag writes "41", false writes "42".
			FieldWriter.B(writer, requestFlag ? "41" : "42");
			FieldWriter.E(writer, 28);
			// Raw card data is added only in TransArmorMode 2; for source type 0 the expiry
			// follows as two-digit month and year, e.g. 2025 % 2000 gives 25.
			if (2 == this.transArmor.W())
			{
				if (0 == sourceType)
				{
					FieldWriter.B(writer, cardData);
					FieldWriter.E(writer, 28);
					FieldWriter.O(writer, expMonth, 2);
					FieldWriter.O(writer, expYear % 2000, 2);
				}
				else
				{
					FieldWriter.B(writer, cardData);
				}
			}
			this.transArmor.a(writer, sourceType, cardData, this.GetTerminalId());
			FieldWriter.E(writer, 28);
			return result;
		}

		private int SendTokenRequest(string request, int length)
		{
			int result = 0;
			// Token and key-update requests skip ValidateRequiredFields and check the merchant
			// number, terminal id and transaction number here instead.
			if (this.MerchantNumber.c(""))
			{
				throw new EngineException(593, "You must specify a MerchantNumber (MID).");
			}
			if (this.MerchantTerminal.c(""))
			{
				throw new EngineException(593, "You must specify a MerchantTerminalId (TID).");
			}
			if (this.transactionNumber.c(""))
			{
				throw new EngineException(593, "You must specify a TransactionNumber.");
			}
			this.SendTransaction(request, length);
			return result;
		}

		protected internal int ProcessTransactionResponse()
		{
			XmlDocumentReader document = new XmlDocumentReader(null, new object());
			document.p(true);
			document.g(Response.c());
			// The payload text is read from /Response/TransactionResponse/Payload, parsed for
			// TransArmor data, and the whole document is then validated.
			this.ParseResponsePayload(ResponseXmlReader.B(document, "/Response/TransactionResponse/Payload"));
			return this.ValidateResponse(document);
		}

		private int ParseResponsePayload(string payload)
		{
			int result = 0;
			CsvSplitter splitter = new CsvSplitter();
			byte[] separators = new byte[2] {
				28,
				27
			};
			splitter.b(payload, separators);
			// The first four tokens are read before J(true) switches modes; only the second is
			// kept.
			splitter.J(false);
			splitter.O();
			TextBuffer header = new TextBuffer();
			header.g(splitter.O());
			splitter.O();
			splitter.O();
			splitter.J(true);
			TextBuffer field = new TextBuffer();
			while (splitter.u())
			{
				field.g(splitter.O());
				// Only fields matching A0SP are passed to transArmor; all others are skipped.
				if (field.e("A0SP"))
				{
					this.transArmor.LA(field.S());
				}
			}
			return result;
		}
		protected internal int ParseTrackData(TextBuffer accountNumber, TextBuffer expYear, TextBuffer expMonth, string trackData)
		{
			int result = 0;
			TextBuffer track = new TextBuffer();
			TextBuffer buffer = new TextBuffer();
			buffer.g(trackData);
			// Data containing '^' is handled as track 1 and anything else as track 2; an empty
			// track or a missing separator returns 0 and leaves the outputs unset.
			if (buffer.tp("^"))
			{
				FieldWriter.c(trackData, track);
				if (track.v() == 0)
				{
					return 0;
				}
				int first = track.Z('^');
				int second = track.s('^', first + 1);
				if (first == -1 || second == -1)
				{
					return 0;
				}
				// Example: track "B123^NAME^2512…" has separators at 4 and 9, so the account is
				// "123" with the leading character skipped, the year is "25" and the month is
				// "12".
				accountNumber.v(track.tV(1), first - 1);
				buffer.q();
				buffer.v(track.tV(second + 1), 2);
				expYear.g(buffer.S());
				buffer.v(track.tV(second + 3), 2);
				expMonth.g(buffer.S());
			}
			else
			{
				FieldWriter.D(trackData, track);
				if (track.v() == 0)
				{
					return 0;
				}
				int separator = track.Z('=');
				if (separator == -1)
				{
					return 0;
				}
				// Example: track "123=2512…" has '=' at 3, so the account is "123", the year "25"
				// and the month "12".
				accountNumber.v(track.S(), separator);
				buffer.q();
				buffer.v(track.tV(separator + 1), 2);
				expYear.g(buffer.S());
				buffer.v(track.tV(separator + 3), 2);
				expMonth.g(buffer.S());
			}
			return result;
		}
	}
}
