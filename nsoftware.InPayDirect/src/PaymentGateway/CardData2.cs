/*
 * Holds one payment card's details (account number, cardholder name, expiry, CVV presence flag and
 * raw track text) together with an entry data source code from 0 to 9 that decides how the track
 * text is read. The setters check ranges and throw EngineException, and several of them change
 * each other's state. SetAccountNumber moves non-card-present sources to 4, ParseTrack moves
 * card-present sources to 0 or 1 depending on a '^' check, and SetCardholderName adjusts the CVV
 * flag. Call order therefore matters, and Initialize fixes one order for resetting. The swiped
 * flag turns off the normalization and length checks in ParseTrack and SetAccountNumber.
 */
using System;
namespace PaymentGateway
{
	internal class CardData2 : IEngineAccess, System.ICloneable
	{
		
		/// <summary>
		/// Kept in 0–9 by SetEntryDataSource. Other methods read it this way: 0 and 5 are track-1
		/// sources, 1 and 6 are track-2 sources, 9 depends on the stored track, and 2, 3, 4 or any
		/// unlisted value counts as card-present.
		/// </summary>
		protected internal int DataSourceCode; /*  Entry Mode (icEntryDataSource) */
		/// <summary>
		/// Always 0 to 3 when set through SetCvvPresence.
		/// </summary>
		protected internal int CvvPresenceCode; /*    CVV Present Flag */
		/// <summary>
		/// Holds 1 to 12, or -1 when the three-argument constructor is given -1.
		/// </summary>
		protected internal int MonthValue; /*    Expiration Month */
		/// <summary>
		/// Holds a two-digit value from 0 to 99, or -1 when the three-argument constructor is given
		/// -1.
		/// </summary>
		protected internal int YearValue; /*    Expiration Year */
		protected internal bool IncludeSentinels; /*  Include Start/End Sentinels */
		protected internal bool TrimSpaces;
		/// <summary>
		/// When true, ParseTrack and SetAccountNumber skip their normalization and length checks;
		/// Initialize clears it.
		/// </summary>
		private bool swiped;
		
		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same TextBuffer instances as the
		/// original.
		/// </summary>
		public System.Object Clone()
		{
			return this.MemberwiseClone();
		}
		
		/// <summary>
		/// Gives month 1, year 0 and an empty account number.
		/// </summary>
		public CardData2():this("", 1, 0)
		{
		}
		
		protected internal TextBuffer CardholderBuffer = new TextBuffer();
		
		private TextBuffer trackBuffer = new TextBuffer();
		protected internal TextBuffer AccountBuffer = new TextBuffer();
		internal TextBuffer OutputBuffer = new TextBuffer();
		internal TextBuffer ExpiryBuffer = new TextBuffer();
		
		/// <summary>
		/// A month or year of -1 is stored without validation; other values go through the setters
		/// and throw when out of range. SetAccountNumber runs while DataSourceCode is still 0, so
		/// it already switches the source to 4 before SetEntryDataSource(4) sets it explicitly.
		/// </summary>
		public CardData2(string e, int v, int z):base(new System.Object())
		{
			SetAccountNumber(e);
			bool ae = !(v == - 1);
			if (!ae)
				MonthValue = - 1;
			else
				SetExpirationMonth(v);
			ae = !(z == - 1);
			if (!ae)
				this.YearValue = - 1;
			else
				SetExpirationYear(z);
			this.SetEntryDataSource(4);
			ParseTrack("");
			this.SetCardholderName("");
			SetCvvPresence(0);
		}
		
		/// <summary>
		/// Only sources that IsCardPresentSource returns false for (0, 1, 5, 6, 9) are allowed; 7,
		/// 8 or out-of-range values throw 503. The source must be stored before ParseTrack, because
		/// ParseTrack reads it to choose how to cut the track text.
		/// </summary>
		public CardData2(string e, int v):base(new System.Object())
		{
			SetAccountNumber("");
			SetExpirationMonth(1);
			SetExpirationYear(0);
			if (IsCardPresentSource(v))
				throw new EngineException(503, "Invalid Entry Data Source for this constructor.");
			this.SetEntryDataSource(v);
			ParseTrack(e);
			this.SetCardholderName("");
			SetCvvPresence(0);
		}
		
		public string CardholderName()
		{
			return CardholderBuffer.S();
		}
		
		public int CvvPresence()
		{
			return this.CvvPresenceCode;
		}
		
		public int EntryDataSource()
		{
			return DataSourceCode;
		}
		
		public int ExpirationMonth()
		{
			return MonthValue;
		}
		
		public int ExpirationYear()
		{
			return this.YearValue;
		}
		
		public string Track1()
		{
			return trackBuffer.S();
		}
		
		public string AccountNumber()
		{
			return AccountBuffer.S();
		}
		
		protected internal bool IsSwiped()
		{
			return swiped;
		}
		
		/// <summary>
		/// When D(e) is above 0, CVV presence becomes 1; otherwise a presence of 1 goes back to 0,
		/// while 0, 2 and 3 stay as they are.
		/// </summary>
		public int SetCardholderName(string e)
		{
			bool v = this.D(e) <= 0;
			if (!v)
				SetCvvPresence(1);
			else
			{
				v = !(this.CvvPresence() == 1);
				/* Leave CVV capture as is for others */
				if (!v)
					SetCvvPresence(0);
			}
			
			return CardholderBuffer.g(e);
		}
		
		public int SetCvvPresence(int e)
		{
			// Any code outside 0–3 throws EngineException 503 and leaves the stored value
			// untouched.
			switch (e)
			{
				
				case 0: 
				case 1: 
				case 2: 
				case 3: 
					this.CvvPresenceCode = e;
					break;
				
				default: 
					throw new EngineException(503, "Invalid CVV Presence.");
				
			}
			
			return 0;
		}
		
		public int SetEntryDataSource(int e)
		{
			if (!(e < 0?false:e < 10))
				throw new EngineException(503, "Invalid EntryDataSource value.");
			
			DataSourceCode = e;
			return 0;
		}
		
		public int SetExpirationYear(int e)
		{
			// Years from 2000 to 2099 are reduced to two digits first, so 2027 becomes 27. After
			// that only 0–99 passes, so 1999, 100 or -1 throw 505.
			bool v = e < 2000 || e > 2099;
			if (!v)
				e -= 2000;
			bool ae = e >= 0 && !(e > 99);
			if (!ae)
				throw new EngineException(505, "Invalid Expiration Year (must be between 00 and 99 " + "or 2000 and 2099).");
			
			this.YearValue = e;
			return 0;
		}
		
		public int SetExpirationMonth(int e)
		{
			if (!(e < 1?false:e <= 12))
				throw new EngineException(505, "Invalid Expiration Month (must be between 1 and 12).");
			
			MonthValue = e;
			return 0;
		}
		
		public int ParseTrack(string e)
		{
			// When D(e) is 0 the method returns at once, so EntryDataSource is left as it was.
			if (this.D(e) == 0)
				return trackBuffer.g("");
			else
			{
				TextBuffer m_sTrackData = new TextBuffer();
				m_sTrackData.g(e);
				m_sTrackData.t();
				bool val = IsSwiped();
				// All normalization and the 78-character limit apply only to data not marked as
				// swiped.
				if (! val)
				{
					int iFirstSep = m_sTrackData.b("?;");
					val = iFirstSep < 0;
					if (! val)
					{
						// The segment after the '?;' pair is picked only for track-2 sources (1 or
						// 6), and only when text continues past that pair. Otherwise ta is called
						// with iFirstSep + 1, and a card-present source is changed to 0.
						val = !((m_sTrackData.v() > (iFirstSep + 2)) && (this.EntryDataSource() == 1 || this.EntryDataSource() == 6));
						if (! val)
						{
							int iPart2Start = iFirstSep + 2;
							int iPart2Len = m_sTrackData.w("?", iPart2Start);
							// If w gives no positive length, the value from v is used instead.
							if (! (iPart2Len > 0))
								iPart2Len = m_sTrackData.v();
							m_sTrackData.o(iPart2Start, iPart2Len);
						}
						else
						{
							m_sTrackData.ta(iFirstSep + 1);
							if (! (!IsCardPresent()))
								this.SetEntryDataSource(0);
						}
					}
					
					//remove LRC
					iFirstSep = m_sTrackData.b("?+");
					if (! (iFirstSep <= 0))
					{
						m_sTrackData.ta(iFirstSep);
					}
					
					m_sTrackData.t();
					// For source 9, HasTrack1Data checks the previously stored track, not this new
					// text.
					if (! (!HasTrack1Data()))
					{
						int iInvalidPos = m_sTrackData.Z('^');
						if (! (iInvalidPos == - 1))
						{
							TextBuffer sTempSrc = new TextBuffer();
							// Characters before the '^' position are copied one at a time so that
							// spaces can be dropped when TrimSpaces is set. The part from the '^'
							// onward is appended through tV as a whole.
							for (int i = 0; i < iInvalidPos; i++)
							{
								if (! ((m_sTrackData.tm(i) == ' ') && this.TrimSpaces))
								{
									sTempSrc.D(m_sTrackData.tm(i));
								}
							}
							
							sTempSrc.f(m_sTrackData.tV(iInvalidPos));
							m_sTrackData.tH(sTempSrc);
						}
					}
					
					if (! (!this.IncludeSentinels))
					{
						m_sTrackData.tJ('%');
						m_sTrackData.tJ(';');
						m_sTrackData.tJ('?');
					}
					
					// The limit is checked after all trimming, so it applies to the processed text
					// rather than the raw input.
					val = m_sTrackData.v() <= 78;
					if (! val)
						throw new EngineException(501, "Track data cannot exceed 78 characters in length.");
				}
				
				// This step applies to swiped data too. A card-present source becomes 0 when tp
				// finds '^' and 1 otherwise, which are track-1 and track-2 source codes.
				val = ! IsCardPresent();
				if (! val)
				{
					val = ! m_sTrackData.tp("^");
					if (! val)
						this.SetEntryDataSource(0);
					else
						this.SetEntryDataSource(1);
				}
				
				return trackBuffer.g(m_sTrackData.S());
			}
		}
		
		/// <summary>
		/// Swiped input skips the CardBrand D step and the 25-character check (EngineException
		/// 501). After storing, any non-card-present source is changed to 4, so calling this after
		/// ParseTrack replaces the track-based source code.
		/// </summary>
		public int SetAccountNumber(string e)
		{
			int rv = 0;
			CardBrand m_sHolder = new CardBrand();
			m_sHolder.S(e);
			bool val = IsSwiped();
			if (! val)
			{
				m_sHolder.D();
				val = this.D(m_sHolder.O()) <= 25;
				if (! val)
					throw new EngineException(501, "Card number invalid length.");
			}
			
			AccountBuffer.g(m_sHolder.O());
			val = IsCardPresent();
			if (! val)
				this.SetEntryDataSource(4);
			return rv;
		}
		
		protected internal int SetSwiped(bool e)
		{
			swiped = e;
			return 0;
		}
		
		protected internal bool IsCardPresent()
		{
			return IsCardPresentSource(this.EntryDataSource());
		}
		
		/// <summary>
		/// Returns false for 0, 1, 5, 6 and 9; 2, 3, 4 and every other value fall through to true.
		/// </summary>
		protected internal static bool IsCardPresentSource(int e)
		{
			switch (e)
			{
				
				case 0: 
				case 1: 
				case 5: 
				case 6: 
				case 9: 
					return false;
				
				case 2: 
				case 3: 
				case 4: 
					break;
				
			}
			
			return true;
		}
		
		protected internal bool HasTrack1Data()
		{
			// Sources 0 and 5 count as track 1; source 9 counts only when the stored track passes
			// tp("^"). HasTrack2Data uses the opposite result, so for source 9 exactly one of the
			// two is true.
			bool rv = IsTrack1Source(this.EntryDataSource());
			bool val = ! (this.EntryDataSource() == 9);
			if (! val)
			{
				val = ! trackBuffer.tp("^");
				if (! val)
					rv = true;
				else
					rv = false;
			}
			
			return rv;
		}
		
		private int cardType;
		private int sequenceNumber;

		/// <summary>The card type code of a Paymentech reversal.</summary>
		public int CardType()
		{
			return cardType;
		}

		/// <summary>
		/// No validation; any int is stored.
		/// </summary>
		public int SetCardType(int value)
		{
			cardType = value;
			return 0;
		}

		/// <summary>The card (PAN) sequence number of a chip card.</summary>
		public int SequenceNumber()
		{
			return sequenceNumber;
		}

		public int SetSequenceNumber(int value)
		{
			sequenceNumber = value;
			return 0;
		}

		/// <summary>Whether the card holds track 1 or track 2 data.</summary>
		protected internal bool HasTrackData()
		{
			return HasTrack1Data() || HasTrack2Data();
		}
		
		protected internal static bool IsTrack1Source(int e)
		{
			switch (e)
			{
				
				case 0: 
				case 5: 
					return true;
				
			}
			
			return false;
		}
		
		protected internal bool HasTrack2Data()
		{
			bool rv = IsTrack2Source(this.EntryDataSource());
			bool val = ! (this.EntryDataSource() == 9);
			if (! val)
			{
				val = trackBuffer.tp("^");
				if (! val)
					rv = true;
				else
					rv = false;
			}
			
			return rv;
		}
		
		protected internal static bool IsTrack2Source(int e)
		{
			switch (e)
			{
				
				case 1: 
				case 6: 
					return true;
				
			}
			
			return false;
		}
		
		public int ReloadFromTrack1()
		{
			// Writes the account number, month and year straight into the fields, bypassing the
			// setters, so no range checks run and the entry data source stays unchanged.
			int rv = 0;
			CardBrand m_sHolder = new CardBrand();
			m_sHolder.W(this.Track1());
			m_sHolder.nF();
			m_sHolder.D();
			
			AccountBuffer.g(m_sHolder.O());
			
			MonthValue = m_sHolder.J();
			this.YearValue = m_sHolder.u();
			
			return rv;
		}
		
		protected internal int ResetCard()
		{
			// Resets with both IncludeSentinels and TrimSpaces on.
			return this.ResetCardWith(true);
		}
		
		protected internal int ResetCardWith(bool e)
		{
			return this.Initialize(e, true);
		}
		
		protected internal int Initialize(bool e, bool v)
		{
			// e becomes IncludeSentinels and v becomes TrimSpaces. SetAccountNumber runs before
			// the source is set to 0, so its switch to 4 is overwritten. Swiped is cleared last,
			// so the earlier swiped value still applies while these calls run.
			int z = 0;
			this.SetExpirationYear(0);
			SetExpirationMonth(1);
			this.SetAccountNumber("");
			this.SetCardholderName("");
			SetCvvPresence(0);
			ParseTrack(""); /*   Blank Out Other Track Data */
			this.SetEntryDataSource(0);
			SetSwiped(false);
			IncludeSentinels = e;
			TrimSpaces = v;
			return z;
		}
		
		public string ExpiryMmYy()
		{
			// Month comes first, then year, and each value below 10 is preceded by '0'. ExpiryYyMm
			// starts with q on this same OutputBuffer.
			OutputBuffer.q();
			bool val = MonthValue >= 10;
			if (! val)
				OutputBuffer.D('0');
			OutputBuffer.y(MonthValue);
			
			val = this.YearValue >= 10;
			if (! val)
				OutputBuffer.D('0');
			OutputBuffer.y(this.YearValue);
			return OutputBuffer.S();
		}
		
		public string ExpiryYyMm()
		{
			OutputBuffer.q();
			bool val = this.YearValue >= 10;
			if (! val)
				OutputBuffer.D('0');
			OutputBuffer.y(this.YearValue);
			
			val = MonthValue >= 10;
			if (! val)
				OutputBuffer.D('0');
			OutputBuffer.y(MonthValue);
			return OutputBuffer.S();
		}
		
		public string ExpiryWithCenturyPrefix()
		{
			// Uses its own ExpiryBuffer because ExpiryYyMm rebuilds OutputBuffer during the call.
			// The output from ExpiryYyMm is preceded by 20, written through y.
			ExpiryBuffer.q();
			ExpiryBuffer.y(20);
			ExpiryBuffer.f(this.ExpiryYyMm());
			return ExpiryBuffer.S();
		}
	} //end CardData2
}
