/*
 * Keeps one detail-aggregate record as checked fields and turns it to and from XML. Setters
 * enforce ranges or lengths. WriteAggregateXml either builds a whole record or, when DetailXml
 * already holds one, hands off to AppendRevisionXml, and both paths emit the per-revision elements
 * through WriteRevisionFields. LoadAggregate counts the revisions, then ParseAggregate reads the
 * root plus one revision back into the fields. DetailXml links the two sides: parsing stores the
 * input there, so a write after a load appends a revision, while Clear or ClearRevisionFields
 * empty it so the next write starts over.
 */
using Microsoft.VisualBasic;
using PaymentGateway;

namespace PaymentGateway
{
	/// <summary>
	/// Holds one detail-aggregate record. Base fields are written once, and each later change adds
	/// a Revision element to the stored DetailXml.
	/// </summary>
	internal sealed class DetailAggregate2
	{
		/// <summary>
		/// These numeric fields are assigned only by their range-checked setters or set to 0 by
		/// Clear, so they always hold values the setters accept, including after a load.
		/// </summary>
		private int batchNumber;
		private int industryType;
		private int transactionNumber;
		private int transactionType;
		private bool useEncryptionChannel;
		private int revisionNumber;
		/// <summary>
		/// Set from the stored XML by LoadRevisionCount and ParseAggregate, and again on every
		/// WriteRevisionFields call, so a value set directly does not survive the next write.
		/// </summary>
		public int RevisionCount;
		protected internal CardData2 CardData = new CardData2();
		private TextBuffer customerCode = new TextBuffer();
		private TextBuffer invoiceNumber = new TextBuffer();
		private TextBuffer operatorId = new TextBuffer();
		private TextBuffer orderNumber = new TextBuffer();
		private TextBuffer shipToZip = new TextBuffer();
		private TextBuffer taxAmount = new TextBuffer();
		private TextBuffer tppId = new TextBuffer();
		private TextBuffer settlementAmount = new TextBuffer();
		private TextBuffer visaIdentifier = new TextBuffer();
		public TextBuffer AuthCode = new TextBuffer();
		public TextBuffer AuthorizedAmount = new TextBuffer();
		public TextBuffer AvsResult = new TextBuffer();
		public TextBuffer TransactionId = new TextBuffer();
		protected internal TextBuffer FoodAmount = new TextBuffer();
		protected internal TextBuffer BeverageAmount = new TextBuffer();
		protected internal TextBuffer TipAmount = new TextBuffer();
		private TextBuffer aciCode = new TextBuffer();
		private TextBuffer eciCode = new TextBuffer();
		public TextBuffer TransactionCode = new TextBuffer();
		public TextBuffer CardType = new TextBuffer();
		public TextBuffer DetailXml = new TextBuffer();
		/// <summary>
		/// Used both to check incoming strings through B and to emit elements, with h called for
		/// the numeric fields and p for the text ones.
		/// </summary>
		public StringHelper XmlWriter = new StringHelper();
		/// <summary>
		/// The constructor swallows an EngineException from Clear, so construction always succeeds.
		/// </summary>
		public DetailAggregate2()
		{
			try {
				Clear();
			}
			catch (EngineException) {
			}
		}
		public int GetBatchNumber()
		{
			return batchNumber;
		}
		public string GetCustomerCode()
		{
			return customerCode.S();
		}
		public int GetIndustryType()
		{
			return industryType;
		}
		public string GetInvoiceNumber()
		{
			return invoiceNumber.S();
		}
		public int GetTransactionNumber()
		{
			return transactionNumber;
		}
		public string GetOperatorId()
		{
			return operatorId.S();
		}
		public string GetOrderNumber()
		{
			return this.orderNumber.S();
		}
		public string GetShipToZip()
		{
			return shipToZip.S();
		}
		public string GetTaxAmount()
		{
			return taxAmount.S();
		}
		public string GetTppId()
		{
			return this.tppId.S();
		}
		public string GetSettlementAmount()
		{
			return settlementAmount.S();
		}
		public string GetVisaIdentifier()
		{
			return this.visaIdentifier.S();
		}
		public string GetAuthCode()
		{
			return AuthCode.S();
		}
		public string GetAuthorizedAmount()
		{
			return this.AuthorizedAmount.S();
		}
		public string GetAvsResult()
		{
			return AvsResult.S();
		}
		public string GetTransactionId()
		{
			return TransactionId.S();
		}
		public string GetFoodAmount()
		{
			return this.FoodAmount.S();
		}
		public string GetBeverageAmount()
		{
			return BeverageAmount.S();
		}
		public string GetTipAmount()
		{
			return TipAmount.S();
		}
		public int GetTransactionType()
		{
			return transactionType;
		}
		public string GetAciCode()
		{
			return aciCode.S();
		}
		public string GetEciCode()
		{
			return eciCode.S();
		}
		public bool UsesEncryptionChannel()
		{
			return useEncryptionChannel;
		}
		public int GetRevisionNumber()
		{
			return this.revisionNumber;
		}
		public string GetTransactionCode()
		{
			return TransactionCode.S();
		}
		public string GetCardType()
		{
			return CardType.S();
		}
		public int GetRevisionCount()
		{
			return RevisionCount;
		}
		public CardData2 GetCardData()
		{
			return this.CardData;
		}
		/// <summary>
		/// The numeric setters throw EngineException 593 when a value is out of range. Batch and
		/// revision numbers run from 0 to 9, industry type from 0 to 3, transaction type from 0 to
		/// 4, and transaction number from 0 to 999.
		/// </summary>
		public int SetBatchNumber(int value)
		{
			// The test equals value < 0 || value > 9: 0 and 9 are stored, while -1 or 10 throw 593
			// and leave the old value in place.
			if (!(value < 0 ? false : value <= 9))
				throw new EngineException(593, "BatchNumber must be a value from 0 to 9.");
			batchNumber = value;
			return 0;
		}
		/// <summary>
		/// The string setters pass a maximum length, and for the amount fields also a decimal
		/// count, to XmlWriter.B. The result of that check is returned to the caller.
		/// </summary>
		public int SetCustomerCode(string value)
		{
			return this.ReadXmlField(customerCode, value, 17);
		}
		public int SetIndustryType(int value)
		{
			if (!(value < 0 ? false : value <= 3))
				throw new EngineException(593, "Invalid IndustryType specified.");
			industryType = value;
			return 0;
		}
		public int SetInvoiceNumber(string value)
		{
			return this.ReadXmlField(invoiceNumber, value, 8);
		}
		public int SetTransactionNumber(int value)
		{
			if (!(value < 0 ? false : value <= 999))
				throw new EngineException(593, "TransactionNumber must be a value from 0 to 999.");
			transactionNumber = value;
			return 0;
		}
		public int SetOperatorId(string value)
		{
			return this.ReadXmlField(operatorId, value, 4);
		}
		public int SetOrderNumber(string value)
		{
			return this.ReadXmlField(this.orderNumber, value, 25);
		}
		public int SetShipToZip(string value)
		{
			return this.ReadXmlField(shipToZip, value, 6);
		}
		public int SetTaxAmount(string value)
		{
			// The amount fields also pass a decimal count. ReadXmlField is the same call with 0
			// decimals, so SetVisaIdentifier behaves like the plain text setters.
			return ReadXmlFieldAligned(taxAmount, value, 8, 4);
		}
		public int SetTppId(string value)
		{
			return ReadXmlFieldAligned(this.tppId, value, 6, 1);
		}
		public int SetSettlementAmount(string value)
		{
			return ReadXmlFieldAligned(settlementAmount, value, 8, 4);
		}
		public int SetVisaIdentifier(string value)
		{
			return ReadXmlFieldAligned(this.visaIdentifier, value, 17, 0);
		}
		public int SetAuthCode(string value)
		{
			return this.ReadXmlField(AuthCode, value, 6);
		}
		public int SetAuthorizedAmount(string value)
		{
			return this.ReadXmlField(this.AuthorizedAmount, value, 16);
		}
		public int SetAvsResult(string value)
		{
			return this.ReadXmlField(AvsResult, value, 1);
		}
		public int SetTransactionId(string value)
		{
			return this.ReadXmlField(TransactionId, value, 15);
		}
		public int SetFoodAmount(string value)
		{
			return ReadXmlFieldAligned(this.FoodAmount, value, 8, 4);
		}
		public int SetBeverageAmount(string value)
		{
			return ReadXmlFieldAligned(BeverageAmount, value, 6, 4);
		}
		public int SetTipAmount(string value)
		{
			return ReadXmlFieldAligned(TipAmount, value, 6, 4);
		}
		public int SetTransactionType(int value)
		{
			if (!(value < 0 ? false : value <= 4))
				throw new EngineException(593, "Invalid TransactionType specified.");
			transactionType = value;
			return 0;
		}
		public int SetAciCode(string value)
		{
			return this.ReadXmlField(aciCode, value, 1);
		}
		public int SetEciCode(string value)
		{
			return this.ReadXmlField(eciCode, value, 1);
		}
		public int SetUseEncryptionChannel(bool value)
		{
			useEncryptionChannel = value;
			return 0;
		}
		public int SetRevisionNumber(int value)
		{
			if (!(value < 0 ? false : value <= 9))
				throw new EngineException(593, "RevisionNumber must be a value from 0 to 9.");
			this.revisionNumber = value;
			return 0;
		}
		public int SetCardType(string value)
		{
			// Unlike the other string setters, this goes straight to CardType.g with no length
			// limit, and returns that call's result.
			return CardType.g(value);
		}
		public int SetRevisionCount(int value)
		{
			// No range check here, unlike SetRevisionNumber.
			RevisionCount = value;
			return 0;
		}
		public void SetCardData(CardData2 value)
		{
			// Stores the given instance, unlike ImportCardData, which copies field by field into
			// the existing one.
			this.CardData = value;
		}
		public int Clear()
		{
			// Covers the base fields and the card, which ClearRevisionFields leaves alone, and
			// calls that method last so the reply fields and the stored XML are reset too.
			batchNumber = 0;
			this.CardData.ResetCard();
			customerCode.q();
			industryType = 0;
			invoiceNumber.q();
			operatorId.q();
			this.orderNumber.q();
			shipToZip.q();
			taxAmount.q();
			this.tppId.q();
			settlementAmount.q();
			transactionNumber = 0;
			this.visaIdentifier.q();
			this.FoodAmount.q();
			BeverageAmount.q();
			TipAmount.q();
			transactionType = 0;
			aciCode.q();
			eciCode.q();
			useEncryptionChannel = false;
			ClearRevisionFields();
			return 0;
		}
		/// <summary>
		/// Resets only the per-revision reply fields. CardType defaults to "C", not empty. Clearing
		/// DetailXml makes the next WriteAggregateXml build a fresh record instead of appending.
		/// </summary>
		public int ClearRevisionFields()
		{
			this.revisionNumber = 0;
			AuthCode.q();
			this.AuthorizedAmount.q();
			AvsResult.q();
			TransactionId.q();
			TransactionCode.q();
			CardType.g("C");
			DetailXml.q();
			RevisionCount = 0;
			return 0;
		}
		public int LoadAggregate(string xml)
		{
			int result = 0;
			// RevisionCount is read first and passed as the index, so the latest revision's
			// per-revision fields are loaded. With RevisionCount 3, Revision[3]/ is read; with 0,
			// the root is read. The method returns 0 whenever it does not throw.
			LoadRevisionCount(xml);
			ParseAggregate(xml, this.GetRevisionCount());
			return result;
		}
		/// <summary>
		/// A revisionIndex of 0 or less, or a record with no revisions, reads the per-revision
		/// fields from the root. An index above RevisionCount throws 592. Any EngineException
		/// during the parse becomes error 592.
		/// </summary>
		public int ParseAggregate(string xml, int revisionIndex)
		{
			int result = 0;
			XmlDocumentReader reader = new XmlDocumentReader(this, new object());
			TextBuffer value = new TextBuffer();
			XmlFieldReader fields = new XmlFieldReader();
			try {
				reader.p(true);
				// DetailXml takes the input before parsing, so it keeps it even when the parse
				// throws, and the next WriteAggregateXml appends to it.
				DetailXml.g(xml);
				reader.p(true);
				reader.g(xml);
				this.CardData.ResetCard();
				// Numeric values pass through value.h() into the range-checked setters. A stored
				// BatchNumber of 12, for example, makes SetBatchNumber throw 593, which the catch
				// below turns into 592.
				fields.l(reader, "/OmahaDetailAggregate/CardNumber", value);
				this.CardData.SetAccountNumber(value.S());
				fields.l(reader, "/OmahaDetailAggregate/CardExpMonth", value);
				this.CardData.SetExpirationMonth(value.h());
				fields.l(reader, "/OmahaDetailAggregate/CardExpYear", value);
				this.CardData.SetExpirationYear(value.h());
				fields.l(reader, "/OmahaDetailAggregate/EntryDataSource", value);
				this.CardData.SetEntryDataSource(value.h());
				fields.l(reader, "/OmahaDetailAggregate/BatchNumber", value);
				SetBatchNumber(value.h());
				fields.l(reader, "/OmahaDetailAggregate/IndustryType", value);
				SetIndustryType(value.h());
				// These text fields are filled directly rather than through their setters, so the
				// setters' length limits are not applied on load.
				fields.l(reader, "/OmahaDetailAggregate/InvoiceNumber", invoiceNumber);
				fields.l(reader, "/OmahaDetailAggregate/OrderNumber", this.orderNumber);
				fields.l(reader, "/OmahaDetailAggregate/ACI", aciCode);
				fields.l(reader, "/OmahaDetailAggregate/ECI", eciCode);
				fields.l(reader, "/OmahaDetailAggregate/UseEncryptionChannel", value);
				// True only when value.l("True") holds; WriteAggregateXml writes the flag back as
				// "True" or "False".
				this.SetUseEncryptionChannel((value.l("True") ? 1 : 0) != 0);
				fields.l(reader, "/OmahaDetailAggregate/TPPID", this.tppId);
				fields.l(reader, "/OmahaDetailAggregate/VisaIdentifier", this.visaIdentifier);
				fields.l(reader, "/OmahaDetailAggregate/TransactionNumber", value);
				SetTransactionNumber(value.h());
				TextBuffer basePath, path;
				// When a Revision carries a transaction number or card number, it overrides the
				// root values that were read above.
				bool skip = !reader.bI("/OmahaDetailAggregate/Revisions/Revision/TransactionNumber");
				if (!skip) {
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/TransactionNumber", value);
					SetTransactionNumber(value.h());
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/BatchNumber", value);
					SetBatchNumber(value.h());
				}
				skip = !reader.bI("/OmahaDetailAggregate/Revisions/Revision/CardNumber");
				if (!skip) {
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/CardNumber", value);
					this.CardData.SetAccountNumber(value.S());
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/CardExpMonth", value);
					this.CardData.SetExpirationMonth(value.h());
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/CardExpYear", value);
					this.CardData.SetExpirationYear(value.h());
					fields.l(reader, "/OmahaDetailAggregate/Revisions/Revision/EntryDataSource", value);
					this.CardData.SetEntryDataSource(value.h());
				}
				// The reply fields and CardType are always read from the root, never from the
				// chosen revision.
				fields.l(reader, "/OmahaDetailAggregate/AuthCode", AuthCode);
				fields.l(reader, "/OmahaDetailAggregate/AuthorizedAmount", this.AuthorizedAmount);
				fields.l(reader, "/OmahaDetailAggregate/AVSResult", AvsResult);
				fields.l(reader, "/OmahaDetailAggregate/TransactionId", TransactionId);
				fields.l(reader, "/OmahaDetailAggregate/CardType", CardType);
				// With no Revisions element, RevisionCount keeps its previous value here;
				// LoadAggregate has already set it to 0 in that case.
				skip = !reader.bI("/OmahaDetailAggregate/Revisions");
				if (!skip) {
					reader.bN("/OmahaDetailAggregate/Revisions/");
					SetRevisionCount(reader.kk());
				}
				basePath = new TextBuffer();
				// Revision indexes start at 1, as XPath positions do. For example, an index of 2
				// reads from Revision[2]/.
				skip = revisionIndex <= 0 || !(this.GetRevisionCount() > 0);
				if (!skip) {
					// With RevisionCount 2, indexes 1 and 2 are accepted and 3 throws.
					skip = revisionIndex <= this.GetRevisionCount();
					if (!skip)
						throw new EngineException(592, "Invalid RevisionIndex specified.");
					basePath.g("/OmahaDetailAggregate/Revisions/Revision[");
					basePath.y(revisionIndex);
					basePath.f("]/");
				}
				else {
					// A record with no revisions keeps its per-revision fields at the root,
					// because WriteAggregateXml writes them there when it builds a full record.
					basePath.g("/OmahaDetailAggregate/");
				}
				path = new TextBuffer();
				// path starts again from basePath for every field, so each element name is added
				// to the same prefix.
				path.g(basePath.S());
				path.f("OperatorID");
				fields.l(reader, path.S(), operatorId);
				path.g(basePath.S());
				path.f("RevisionNumber");
				fields.l(reader, path.S(), value);
				SetRevisionNumber(value.h());
				path.g(basePath.S());
				path.f("ShipToZipCode");
				fields.l(reader, path.S(), shipToZip);
				path.g(basePath.S());
				path.f("SettlementAmount");
				fields.l(reader, path.S(), settlementAmount);
				path.g(basePath.S());
				path.f("CustomerCode");
				fields.l(reader, path.S(), customerCode);
				path.g(basePath.S());
				path.f("TaxAmount");
				fields.l(reader, path.S(), taxAmount);
				path.g(basePath.S());
				path.f("FoodAmount");
				fields.l(reader, path.S(), this.FoodAmount);
				path.g(basePath.S());
				path.f("BeverageAmount");
				fields.l(reader, path.S(), BeverageAmount);
				path.g(basePath.S());
				path.f("TipAmount");
				fields.l(reader, path.S(), TipAmount);
				path.g(basePath.S());
				path.f("DirectMarketingType");
				// DirectMarketingType is loaded into transactionType through SetTransactionType,
				// so a stored value above 4 fails the load with 592.
				fields.l(reader, path.S(), value);
				this.SetTransactionType(value.h());
				path.g(basePath.S());
				path.f("TransactionCode");
				fields.l(reader, path.S(), TransactionCode);
			}
			catch (EngineException) {
				throw new EngineException(592, "Error parsing detail aggregate. Aggregate is empty or missing elements.");
			}
			return result;
		}
		/// <summary>
		/// Calls bb() on the card data when it is not p() and Q() is not empty. If DetailXml
		/// already holds a record, only a new revision is appended. Otherwise a complete record is
		/// built.
		/// </summary>
		public int WriteAggregateXml(TextBuffer xml)
		{
			int result = 0;
			XmlWriter.O(true);
			bool skip = this.CardData.IsCardPresent() || !(XmlWriter.ni(this.CardData.Track1()) > 0);
			if (!skip) {
				// Runs before any element is written, so the card values emitted below come from
				// the reloaded card.
				this.CardData.ReloadFromTrack1();
			}
			// The output goes only to xml and DetailXml is not changed here, so two writes without
			// storing the result both build on the same stored record.
			skip = DetailXml.v() <= 0;
			if (!skip)
				return this.AppendRevisionXml(xml);
			else {
				xml.g("<OmahaDetailAggregate>");
				// A full record writes the card data and base fields, then the reply fields and
				// CardType, and finally the per-revision fields directly under the root rather
				// than inside a Revision element.
				XmlWriter.h(xml, "EntryDataSource", this.CardData.EntryDataSource());
				XmlWriter.p(xml, "CardNumber", this.CardData.AccountNumber());
				XmlWriter.h(xml, "CardExpMonth", this.CardData.ExpirationMonth());
				XmlWriter.h(xml, "CardExpYear", this.CardData.ExpirationYear());
				XmlWriter.h(xml, "BatchNumber", this.GetBatchNumber());
				XmlWriter.h(xml, "IndustryType", GetIndustryType());
				XmlWriter.p(xml, "InvoiceNumber", GetInvoiceNumber());
				XmlWriter.p(xml, "OrderNumber", this.GetOrderNumber());
				XmlWriter.p(xml, "ACI", this.GetAciCode());
				XmlWriter.p(xml, "ECI", this.GetEciCode());
				XmlWriter.p(xml, "UseEncryptionChannel", UsesEncryptionChannel() ? "True" : "False");
				XmlWriter.p(xml, "TPPID", this.GetTppId());
				XmlWriter.h(xml, "TransactionNumber", GetTransactionNumber());
				XmlWriter.p(xml, "VisaIdentifier", GetVisaIdentifier());
				XmlWriter.p(xml, "AuthCode", GetAuthCode());
				XmlWriter.p(xml, "AuthorizedAmount", this.GetAuthorizedAmount());
				XmlWriter.p(xml, "AVSResult", GetAvsResult());
				XmlWriter.p(xml, "TransactionId", GetTransactionId());
				XmlWriter.p(xml, "CardType", CardType.S());
				WriteRevisionFields(xml);
				xml.f("</OmahaDetailAggregate>");
				return result;
			}
		}
		/// <summary>
		/// The new revision is placed before the existing "&lt;/Revisions&gt;" tag, or before the
		/// root closing tag if there is none. A position of 0 or less counts as not found and
		/// throws 592. Everything from that position on is rebuilt, and "&lt;Revisions&gt;" is
		/// opened only when it was missing.
		/// </summary>
		private int AppendRevisionXml(TextBuffer xml)
		{
			int result = 0;
			int position = 0;
			position = DetailXml.b("</Revisions>");
			bool found = position > 0;
			if (!found)
				position = DetailXml.b("</OmahaDetailAggregate>");
			found = position > 0;
			if (!found)
				throw new EngineException(592, "Original XML Aggregate is invalid.  Revision data cannot be appended.");
			xml.g(DetailXml.S());
			xml.o(0, position);
			// Checks the stored record, not xml. When a Revisions block exists, its opening tag
			// lies in the kept part, so only a new Revision is added.
			found = DetailXml.b("<Revisions>") > 0;
			if (!found)
				xml.f("<Revisions>");
			xml.f("<Revision>");
			WriteRevisionFields(xml);
			xml.f("</Revision>");
			// Both paths end with the same closing tags. For a stored record holding one Revision,
			// the output holds that Revision followed by the new one inside a single Revisions
			// block.
			xml.f("</Revisions>");
			xml.f("</OmahaDetailAggregate>");
			return result;
		}
		private int WriteRevisionFields(TextBuffer xml)
		{
			int result = 0;
			// These elements go under the root for a full record and inside the new Revision when
			// appending, which matches the basePath that ParseAggregate chooses.
			XmlWriter.p(xml, "OperatorID", this.GetOperatorId());
			XmlWriter.h(xml, "RevisionNumber", GetRevisionNumber());
			XmlWriter.p(xml, "ShipToZipCode", GetShipToZip());
			XmlWriter.p(xml, "SettlementAmount", GetSettlementAmount());
			XmlWriter.p(xml, "CustomerCode", GetCustomerCode());
			XmlWriter.p(xml, "TaxAmount", GetTaxAmount());
			XmlWriter.p(xml, "FoodAmount", this.GetFoodAmount());
			XmlWriter.p(xml, "BeverageAmount", GetBeverageAmount());
			XmlWriter.p(xml, "TipAmount", this.GetTipAmount());
			XmlWriter.h(xml, "DirectMarketingType", this.GetTransactionType());
			XmlWriter.p(xml, "TransactionCode", TransactionCode.S());
			// Only the first revision (RevisionCount 0) can carry a new transaction number and
			// batch. This happens only when the stored root code is "4" and the new code is "3".
			// The card fields are added only if the card number changed.
			LoadRevisionCount(DetailXml.S());
			TextBuffer original;
			bool skip = !(RevisionCount == 0);
			if (!skip) {
				original = new TextBuffer();
				this.ExtractXmlValue(original, DetailXml.S(), "/OmahaDetailAggregate/TransactionCode");
				// For example, a stored root TransactionCode of "4", a new TransactionCode of "3"
				// and no Revisions yet make it write TransactionNumber and BatchNumber. A stored
				// "3", or any later revision, skips them.
				skip = !original.c("4") || !TransactionCode.c("3");
				if (!skip) {
					XmlWriter.h(xml, "TransactionNumber", GetTransactionNumber());
					XmlWriter.h(xml, "BatchNumber", this.GetBatchNumber());
					this.ExtractXmlValue(original, DetailXml.S(), "/OmahaDetailAggregate/CardNumber");
					skip = original.c(this.CardData.AccountNumber());
					if (!skip) {
						XmlWriter.h(xml, "EntryDataSource", this.CardData.EntryDataSource());
						XmlWriter.p(xml, "CardNumber", this.CardData.AccountNumber());
						XmlWriter.h(xml, "CardExpMonth", this.CardData.ExpirationMonth());
						XmlWriter.h(xml, "CardExpYear", this.CardData.ExpirationYear());
					}
				}
			}
			return result;
		}
		public int LoadRevisionCount(string xml)
		{
			int result = 0;
			XmlDocumentReader reader = new XmlDocumentReader(this, new object());
			try {
				reader.p(true);
				reader.g(xml);
				// A record without a Revisions element counts as 0 revisions; any EngineException
				// while reading is turned into 592.
				if (reader.bI("/OmahaDetailAggregate/Revisions")) {
					reader.bN("/OmahaDetailAggregate/Revisions/");
					SetRevisionCount(reader.kk());
				}
				else
					SetRevisionCount(0);
			}
			catch (EngineException) {
				throw new EngineException(592, "Error parsing detail aggregate. Aggregate is empty or missing elements.");
			}
			return result;
		}
		/// <summary>
		/// Any read failure or missing path leaves the target empty; this method never throws.
		/// </summary>
		public int ExtractXmlValue(TextBuffer target, string xml, string path)
		{
			int result = 0;
			// A fresh reader parses the whole record on each call, so one WriteRevisionFields call
			// may parse the stored record up to three times.
			XmlDocumentReader reader = new XmlDocumentReader(this, new object());
			try {
				reader.p(true);
				reader.g(xml);
				if (reader.bI(path)) {
					reader.bN(path);
					target.g(reader.kw());
				}
				else
					target.q();
			}
			catch (EngineException) {
				// An empty target fails the "4" test in WriteRevisionFields, so a stored record
				// that cannot be read gets no extra transaction or card elements.
				target.q();
			}
			return result;
		}
		public int ReadXmlField(TextBuffer target, string value, int maxLength)
		{
			return ReadXmlFieldAligned(target, value, maxLength, 0);
		}
		public int ReadXmlFieldAligned(TextBuffer target, string value, int maxLength, int decimals)
		{
			return XmlWriter.B(target, value, maxLength, decimals);
		}
		/// <summary>
		/// Copies each card field through its accessors. The caller therefore keeps its own
		/// CardData2 instance, which is why GetTrackData can restore from it.
		/// </summary>
		protected internal int ExportCardData(CardData2 card)
		{
			int result = 0;
			card.SetEntryDataSource(this.CardData.EntryDataSource());
			// The track goes in before the account number and expiry, so the values set after it
			// take precedence over anything ParseTrack fills in.
			card.ParseTrack(this.CardData.Track1());
			card.SetAccountNumber(this.CardData.AccountNumber());
			card.SetExpirationMonth(this.CardData.ExpirationMonth());
			card.SetExpirationYear(this.CardData.ExpirationYear());
			card.SetCardholderName(this.CardData.CardholderName());
			card.SetCvvPresence(this.CardData.CvvPresence());
			return result;
		}
		protected internal int ImportCardData(CardData2 card)
		{
			// Mirrors ExportCardData in the other direction and in the same order, so explicit
			// card fields override the parsed track here too; the given instance is copied, not
			// kept.
			int result = 0;
			this.CardData.SetEntryDataSource(card.EntryDataSource());
			this.CardData.ParseTrack(card.Track1());
			this.CardData.SetAccountNumber(card.AccountNumber());
			this.CardData.SetExpirationMonth(card.ExpirationMonth());
			this.CardData.SetExpirationYear(card.ExpirationYear());
			this.CardData.SetCardholderName(card.CardholderName());
			this.CardData.SetCvvPresence(card.CvvPresence());
			return result;
		}
	}
}
