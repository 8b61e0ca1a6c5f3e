 /*
  * Holds one card transaction's data as text buffers, integer codes and nested card, level-2 and
  * hotel objects, and moves it between three forms. The first form is range-checked setters. The
  * second is an XML document that ParseAggregate reads and WriteAggregate writes in the same
  * element order. The third is a fixed-layout record that BuildRecord emits through
  * WriteIndustryData, WriteLevel2Data and WriteExtendedFields. ResetFields sets the defaults at
  * construction and at the start of every parse. AggregateXmlWrapper forwards to one AggregateData
  * and adds named settings, while CardTransaction adds card-not-present checks on top of
  * PaymentTransaction.
  */
 using System;
 using System.Windows.Forms;
 namespace PaymentGateway {
 /// <summary> Internal class used by InPayDirect. </summary>
 internal sealed class AggregateData : TextHelper {
 /// <summary>
 /// The integer codes below are range-checked only by their setters, so code that assigns these
 /// internal fields directly skips those checks.
 /// </summary>
 internal bool CreditPrepaid;
 internal bool HealthCareIndicator;
 internal int IndustryType;
 internal int TransactionType;
 internal int AmountStatus;
 internal int GoodsIndicator;
 internal int SequenceNumber;
 /// <summary>
 /// Each string value lives in its own TextBuffer, and each setter returns the int result of the
 /// call it delegates to.
 /// </summary>
 internal TextBuffer ApprovalCodeField = new TextBuffer();
 internal TextBuffer AuthSourceField = new TextBuffer();
 internal TextBuffer EciField = new TextBuffer();
 internal TextBuffer GratuityAmountField = new TextBuffer();
 internal TextBuffer InvoiceNumberField = new TextBuffer();
 internal TextBuffer NetworkIdField = new TextBuffer();
 internal TextBuffer ServerNumberField = new TextBuffer();
 internal TextBuffer SettlementAmountField = new TextBuffer();
 internal TextBuffer TransactionDateField = new TextBuffer();
 internal TextBuffer TransactionTimeField = new TextBuffer();
 internal TextBuffer CardTypeField = new TextBuffer();
 internal TextBuffer MedicalItemsTotalField = new TextBuffer();
 internal TextBuffer PrescriptionItemsField = new TextBuffer();
 internal TextBuffer ClinicItemsField = new TextBuffer();
 internal TextBuffer VisionItemsField = new TextBuffer();
 internal TextBuffer DentalItemsField = new TextBuffer();
 internal TextBuffer CustomerDefinedDataField = new TextBuffer();
 internal TextBuffer CvvResultField = new TextBuffer();
 internal TextBuffer CavvCodeField = new TextBuffer();
 internal TextBuffer CardLevelResultField = new TextBuffer();
 /// <summary>
 /// These buffers feed the P1, DP and EMV segments of WriteExtendedFields. VendorIdField and
 /// SoftwareIdField get non-empty defaults in ResetFields instead of being reset with q().
 /// </summary>
 protected internal TextBuffer DeviceIdField = new TextBuffer();
 protected internal TextBuffer VendorIdField = new TextBuffer();
 protected internal TextBuffer SoftwareIdField = new TextBuffer();
 protected internal TextBuffer HardwareSerialNumField = new TextBuffer();
 protected internal TextBuffer AidField = new TextBuffer();
 protected internal TextBuffer CardAuthCodeField = new TextBuffer();
 protected internal TextBuffer EmvDataField = new TextBuffer();
 protected internal TextBuffer PsnField = new TextBuffer();
 protected internal TextBuffer TransCountField = new TextBuffer();
 /// <summary>
 /// SetLevel2Data and SetHotelInfo replace these references as given, so a null can be stored here.
 /// </summary>
 private Level2Data level2Data = new Level2Data();
 private CardData2 card = new CardData2();
 private HotelInfo hotelInfo = new HotelInfo();
 private StringHelper stringHelper = new StringHelper();
 /// <summary> Initializes a new instance of the AggregateData class. </summary>
 public AggregateData() {
  try {
 // ResetFields goes through the range-checked setters. An EngineException from it is caught so it
 // cannot escape the constructor.
 this.ResetFields();
  } catch (EngineException) {
  }
 }
 public int GetAmountStatus() {
 return AmountStatus;
 }
 public string GetApprovalCode() {
 return ApprovalCodeField.S();
 }
 public string GetAuthSource() {
 return this.AuthSourceField.S();
 }
 /// <summary>
 /// Expiry, account number and entry source are kept in the CardData2 object rather than in buffers
 /// here, and ResetFields resets them through ResetCard.
 /// </summary>
 public int GetCardExpMonth() {
 return card.ExpirationMonth();
 }
 public int GetCardExpYear() {
 return card.ExpirationYear();
 }
 public string GetCardNumber() {
 return card.AccountNumber();
 }
 public string GetCardType() {
 return CardTypeField.S();
 }
 public string GetEci() {
 return this.EciField.S();
 }
 public int GetEntryDataSource() {
 return card.EntryDataSource();
 }
 public int GetGoodsIndicator() {
 return GoodsIndicator;
 }
 public string GetGratuityAmount() {
 return this.GratuityAmountField.S();
 }
 public bool IsHealthCareIndicator() {
 return this.HealthCareIndicator;
 }
 public int GetIndustryType() {
 return IndustryType;
 }
 public string GetInvoiceNumber() {
 return this.InvoiceNumberField.S();
 }
 public string GetNetworkId() {
 return this.NetworkIdField.S();
 }
 public string GetServerNumber() {
 return this.ServerNumberField.S();
 }
 public string GetSettlementAmount() {
 return SettlementAmountField.S();
 }
 public string GetTransactionDate() {
 return TransactionDateField.S();
 }
 public string GetTransactionTime() {
 return this.TransactionTimeField.S();
 }
 public int GetTransactionType() {
 return TransactionType;
 }
 public int GetSequenceNumber() {
 return SequenceNumber;
 }
 public string GetMedicalItemsTotal() {
 return MedicalItemsTotalField.S();
 }
 public string GetPrescriptionItems() {
 return PrescriptionItemsField.S();
 }
 public string GetClinicItems() {
 return ClinicItemsField.S();
 }
 public string GetVisionItems() {
 return VisionItemsField.S();
 }
 public string GetDentalItems() {
 return this.DentalItemsField.S();
 }
 public string GetCustomerDefinedData() {
 return CustomerDefinedDataField.S();
 }
 public string GetCvvResult() {
 return CvvResultField.S();
 }
 public string GetCavvCode() {
 return this.CavvCodeField.S();
 }
 public string GetCardLevelResult() {
 return this.CardLevelResultField.S();
 }
 public bool IsCreditPrepaid() {
 return CreditPrepaid;
 }
 public string GetDeviceId() {
 return this.DeviceIdField.S();
 }
 public string GetHardwareSerialNum() {
 return this.HardwareSerialNumField.S();
 }
 public string GetSoftwareId() {
 return this.SoftwareIdField.S();
 }
 public string GetVendorId() {
 return this.VendorIdField.S();
 }
 public string GetAid() {
 return this.AidField.S();
 }
 public string GetCardAuthCode() {
 return this.CardAuthCodeField.S();
 }
 public string GetEmvData() {
 return this.EmvDataField.S();
 }
 public string GetPsn() {
 return this.PsnField.S();
 }
 public string GetTransCount() {
 return this.TransCountField.S();
 }
 /// <summary>
 /// Always returns 0, in the int-returning form the other setters use.
 /// </summary>
 public int SetCreditPrepaid(bool value) {
 CreditPrepaid = value;
 return 0;
 }
 public int SetMedicalItemsTotal(string value) {
 return this.MedicalItemsTotalField.g(value);
 }
 public int SetPrescriptionItems(string value) {
 return PrescriptionItemsField.g(value);
 }
 public int SetClinicItems(string value) {
 return ClinicItemsField.g(value);
 }
 public int SetVisionItems(string value) {
 return VisionItemsField.g(value);
 }
 public int SetDentalItems(string value) {
 return this.DentalItemsField.g(value);
 }
 /// <summary>
 /// Stores value into CustomerDefinedDataField. ParseAggregate and AggregateXmlWrapper.ReadSetting
 /// both use it as the CustomerDefinedData setter.
 /// </summary>
 public int SafeLength(string value) {
 return CustomerDefinedDataField.g(value);
 }
 public int SetCvvResult(string value) {
 return this.CvvResultField.g(value);
 }
 public int SetCavvCode(string value) {
 return this.CavvCodeField.g(value);
 }
 public int SetCardLevelResult(string value) {
 return this.CardLevelResultField.g(value);
 }
 /// <summary>
 /// Fixed-size fields go through stringHelper.W with a number per field: 6 here, 1 for AuthSource
 /// and ECI, 16 for InvoiceNumber, 2 for NetworkId, 9 for SettlementAmount.
 /// </summary>
 public int SetApprovalCode(string value) {
 return this.stringHelper.W(this.ApprovalCodeField, value, 6);
 }
 public int SetAuthSource(string value) {
 return this.stringHelper.W(this.AuthSourceField, value, 1);
 }
 public int SetEci(string value) {
 return this.stringHelper.W(this.EciField, value, 1);
 }
 public int SetHealthCareIndicator(bool value) {
 // The bool is turned into 1 or 0 and compared with 0, so the stored flag always equals value.
 this.HealthCareIndicator = (value ? 1 : 0)!=0;
 return 0;
 }
 public int SetInvoiceNumber(string value) {
 return this.stringHelper.W(this.InvoiceNumberField, value, 16);
 }
 public int SetNetworkId(string value) {
 return this.stringHelper.W(this.NetworkIdField, value, 2);
 }
 public int SetSettlementAmount(string value) {
 return this.stringHelper.W(this.SettlementAmountField, value, 9);
 }
 public int SetTransactionDate(string value) {
 return this.stringHelper.W(this.TransactionDateField, value, 6);
 }
 public int SetTransactionTime(string value) {
 return this.stringHelper.W(this.TransactionTimeField, value, 6);
 }
 public int SetGratuityAmount(string value) {
 // GratuityAmount is the only field that uses stringHelper.B, with the pair 8 and 4.
 return this.stringHelper.B(this.GratuityAmountField, value, 8, 4);
 }
 public int SetServerNumber(string value) {
 return this.stringHelper.W(this.ServerNumberField, value, 8);
 }
 public int SetCardNumber(string value) {
 // The number is stored before ResolveCardBrand runs so the lookup sees it. The returned value
 // comes from the card's setter, not from the brand lookup.
 int result = this.card.SetAccountNumber(value);
 ResolveCardBrand();
 return result;
 }
 public int SetCardExpMonth(int value) {
 return this.card.SetExpirationMonth(value);
 }
 public int SetCardExpYear(int value) {
 return this.card.SetExpirationYear(value);
 }
 public int SetEntryDataSource(int value) {
 return this.card.SetEntryDataSource(value);
 }
 public int SetIndustryType(int value) {
 // Accepts 0 through 4, so 4 passes while 5 or -1 throws 511 and leaves the field unchanged. The
 // value selects the WriteIndustryData branch, and 4 also makes WriteAggregate emit hotel data.
 if (!(value<0?false:value<5)) throw new EngineException(511, "Invalid Industry Type.");
 IndustryType = value;
 return 0;
 }
 public int SetTransactionType(int value) {
 // Only 1, 3, 4 and 6 are stored, which are exactly the values GetTransactionTypeCode maps to
 // two-digit codes. Any other value throws 511 before the field changes.
 switch(value) {
  case 1:
  case 3:
  case 4:
  case 6:
 TransactionType = value;
 return 0;
  default:
 throw new EngineException(511, "Invalid transaction type.");
 }
 }
 public int SetAmountStatus(int value) {
 // Only 0 or 1 are allowed. BuildRecord writes 'A' for 0 and 'C' for 1.
 if (!(value<0?false:value<2)) throw new EngineException(511, "Invalid value for AmountStatus.");
 this.AmountStatus = value;
 return 0;
 }
 public int SetGoodsIndicator(int value) {
 // Only 0 or 1 are allowed. For IndustryType 2, WriteIndustryData writes "P " for 0 and "D " for
 // 1.
 if (!(value<0?false:value<2)) throw new EngineException(511, "Invalid value for GoodsIndicator.");
 GoodsIndicator = value;
 return 0;
 }
 public int SetSequenceNumber(int value) {
 // Accepts 0 through 2400 inclusive: 0 is the reset value, and 2401 or -1 throws 511. BuildRecord
 // writes this value first in the record.
 if (!(value<0?false:value<=2400)) throw new EngineException(511, "Invalid SequenceNumber. The valid range is 1-2400, inclusive.");
 this.SequenceNumber = value;
 return 0;
 }
 public int SetCardType(string value) {
 return this.CardTypeField.g(value);
 }
 public int SetDeviceId(string value) {
 // The value is stored only when base.SafeLength returns 0 or 4 for it. Otherwise 593 is thrown
 // before anything is stored.
 if (!(base.SafeLength(value)==0?true:base.SafeLength(value)==4)) throw new EngineException(593, "DeviceID must be 4 characters long (zero-fill if specified value is less than 4 characters)");
 return this.DeviceIdField.g(value);
 }
 public int SetHardwareSerialNum(string value) {
 return this.stringHelper.W(this.HardwareSerialNumField, value, 20);
 }
 public int SetSoftwareId(string value) {
 return this.stringHelper.W(this.SoftwareIdField, value, 4);
 }
 public int SetVendorId(string value) {
 return this.stringHelper.W(this.VendorIdField, value, 4);
 }
 public int SetAid(string value) {
 // The AID uses stringHelper.D with 14, 32 and 1, unlike the single-number W calls the other
 // fields use.
 return this.stringHelper.D(this.AidField, value, 14, 32, 1);
 }
 public int SetCardAuthCode(string value) {
 return this.stringHelper.W(this.CardAuthCodeField, value, 1);
 }
 public int SetEmvData(string value) {
 // EMV data has the largest number passed to W, 510. WriteExtendedFields writes this field's v()
 // count, passed with 3 and '0', ahead of the data under the EM tag.
 return this.stringHelper.W(this.EmvDataField, value, 510);
 }
 public int SetPsn(string value) {
 return this.stringHelper.W(this.PsnField, value, 2);
 }
 public int SetTransCount(string value) {
 return this.stringHelper.W(this.TransCountField, value, 6);
 }
 /// <summary>
 /// Returns the live object, not a copy, so changes a caller makes show up in what WriteAggregate
 /// and BuildRecord emit.
 /// </summary>
 public HotelInfo GetHotelInfo() {
 return this.hotelInfo;
 }
 public Level2Data GetLevel2Data() {
 return level2Data;
 }
 /// <summary>
 /// Stores the reference as given, null included.
 /// </summary>
 public void SetHotelInfo(HotelInfo value) {
 this.hotelInfo = value;
 }
 public void SetLevel2Data(Level2Data value) {
 level2Data = value;
 }
 /// <summary>
 /// Restores the start state: buffers through q(), flags to false, and numeric codes through their
 /// own setters, so the defaults are IndustryType 0, TransactionType 3, AmountStatus 0,
 /// GoodsIndicator 0 and SequenceNumber 0. The nested objects are reset in place, so level2Data and
 /// hotelInfo must not be null when this runs.
 /// </summary>
 internal int ResetFields() {
 ApprovalCodeField.q();
 this.AuthSourceField.q();
 this.EciField.q();
 this.GratuityAmountField.q();
 InvoiceNumberField.q();
 NetworkIdField.q();
 this.ServerNumberField.q();
 this.SettlementAmountField.q();
 TransactionDateField.q();
 this.TransactionTimeField.q();
 CardTypeField.q();
 this.MedicalItemsTotalField.q();
 this.PrescriptionItemsField.q();
 ClinicItemsField.q();
 VisionItemsField.q();
 this.DentalItemsField.q();
 this.CustomerDefinedDataField.q();
 this.CvvResultField.q();
 CavvCodeField.q();
 CardLevelResultField.q();
 this.CreditPrepaid = false;
 this.DeviceIdField.q();
 // These two defaults are what the P1 segment of WriteExtendedFields carries unless they are
 // changed.
 this.VendorIdField.g("0076");
 this.SoftwareIdField.g("010C");
 this.HardwareSerialNumField.q();
 this.HealthCareIndicator = false;
 // Every value passed here is inside its setter's range, so none of these calls throws.
 this.SetIndustryType(0);
 this.SetTransactionType(3);
 this.SetAmountStatus(0);
 this.SetGoodsIndicator(0);
 this.SetSequenceNumber(0);
 this.level2Data.ClearBuffers();
 this.card.ResetCard();
 this.hotelInfo.Reset();
 this.AidField.q();
 this.CardAuthCodeField.q();
 this.EmvDataField.q();
 this.PsnField.q();
 this.TransCountField.q();
 return 0;
 }
 /// <summary>
 /// Resets first, so a null or empty string returns 0 with every field at its default. Each element
 /// is read by its path and passed through the matching setter. A value outside a setter's range
 /// throws EngineException and leaves the fields applied before it in place.
 /// </summary>
 public int ParseAggregate(string xml) {
 int result = 0;
 this.ResetFields();
 XmlDocumentReader document;
 XmlFieldReader reader;
 bool flag = !((object)xml==null);
 if (!flag) return 0;
 flag = !(xml.Length==0);
 if (!flag) return 0;
 document = new XmlDocumentReader(this, new object());
 reader = new XmlFieldReader();
 document.p(true);
 document.g(xml);
 this.SetAmountStatus(reader.k(document, "/PaymentechAggregate/AmountStatus"));
 this.SetApprovalCode(reader.B(document, "/PaymentechAggregate/ApprovalCode"));
 this.SetAuthSource(reader.B(document, "/PaymentechAggregate/AuthSource"));
 this.SetCardExpMonth(reader.k(document, "/PaymentechAggregate/CardExpMonth"));
 SetCardExpYear(reader.k(document, "/PaymentechAggregate/CardExpYear"));
 // CardNumber is applied before CardType. SetCardNumber may fill CardTypeField through
 // ResolveCardBrand, and the CardType element read next is then passed to CardTypeField.g.
 this.SetCardNumber(reader.B(document, "/PaymentechAggregate/CardNumber"));
 this.SetCardType(reader.B(document, "/PaymentechAggregate/CardType"));
 this.SetEci(reader.B(document, "/PaymentechAggregate/ECI"));
 SetEntryDataSource(reader.k(document, "/PaymentechAggregate/EntryDataSource"));
 this.SetGoodsIndicator(reader.k(document, "/PaymentechAggregate/GoodsIndicator"));
 this.SetGratuityAmount(reader.B(document, "/PaymentechAggregate/GratuityAmount"));
 this.SetIndustryType(reader.k(document, "/PaymentechAggregate/IndustryType"));
 this.SetInvoiceNumber(reader.B(document, "/PaymentechAggregate/InvoiceNumber"));
 this.SetNetworkId(reader.B(document, "/PaymentechAggregate/NetworkId"));
 this.SetServerNumber(reader.B(document, "/PaymentechAggregate/ServerNumber"));
 this.SetSettlementAmount(reader.B(document, "/PaymentechAggregate/SettlementAmount"));
 this.SetTransactionDate(reader.B(document, "/PaymentechAggregate/TransactionDate"));
 this.SetTransactionTime(reader.B(document, "/PaymentechAggregate/TransactionTime"));
 this.SetTransactionType(reader.k(document, "/PaymentechAggregate/TransactionType"));
 this.SetSequenceNumber(reader.k(document, "/PaymentechAggregate/SequenceNumber"));
 this.SafeLength(reader.B(document, "/PaymentechAggregate/CustomerDefinedData"));
 this.SetCvvResult(reader.B(document, "/PaymentechAggregate/CVVResult"));
 this.SetCavvCode(reader.B(document, "/PaymentechAggregate/CAVVCode"));
 this.SetCardLevelResult(reader.B(document, "/PaymentechAggregate/CardLevelResult"));
 this.SetCreditPrepaid(reader.t(document, "/PaymentechAggregate/CreditPrepaid"));
 // DeviceID goes through SetDeviceId, so a value that base.SafeLength does not measure as 0 or 4
 // aborts the parse with 593.
 this.SetDeviceId(reader.B(document, "/PaymentechAggregate/DeviceID"));
 this.SetHardwareSerialNum(reader.B(document, "/PaymentechAggregate/HardwareSerialNum"));
 this.SetSoftwareId(reader.B(document, "/PaymentechAggregate/SoftwareId"));
 this.SetVendorId(reader.B(document, "/PaymentechAggregate/VendorId"));
 this.SetAid(reader.B(document, "/PaymentechAggregate/AID"));
 this.SetPsn(reader.B(document, "/PaymentechAggregate/PSN"));
 this.SetCardAuthCode(reader.B(document, "/PaymentechAggregate/CardAuthCode"));
 this.SetEmvData(reader.B(document, "/PaymentechAggregate/EMVData"));
 this.SetTransCount(reader.B(document, "/PaymentechAggregate/TransCount"));
 this.SetHealthCareIndicator(reader.t(document, "/PaymentechAggregate/HealthCareIndicator"));
 // Healthcare item amounts are read only when the indicator just parsed is true. Otherwise they
 // keep the state ResetFields gave them.
 flag = !this.IsHealthCareIndicator();
 if (!flag) {
 this.SetMedicalItemsTotal(reader.B(document, "/PaymentechAggregate/HealthCare/MedicalItemsTotal"));
 this.SetPrescriptionItems(reader.B(document, "/PaymentechAggregate/HealthCare/PrescriptionItems"));
 this.SetClinicItems(reader.B(document, "/PaymentechAggregate/HealthCare/ClinicItems"));
 this.SetVisionItems(reader.B(document, "/PaymentechAggregate/HealthCare/VisionItems"));
 this.SetDentalItems(reader.B(document, "/PaymentechAggregate/HealthCare/DentalItems"));
 }
 // Fresh objects take the place of null references so that LoadFromXml below always has a target.
 flag = !(level2Data==null);
 if (!flag) level2Data = new Level2Data();
 flag = !(hotelInfo==null);
 if (!flag) hotelInfo = new HotelInfo();
 // Both nested sections are loaded whatever the IndustryType, although WriteAggregate writes
 // HotelInfo only for IndustryType 4.
 level2Data.LoadFromXml(reader.l(document, "/PaymentechAggregate/Level2Data"));
 hotelInfo.LoadFromXml(reader.l(document, "/PaymentechAggregate/HotelInfo"));
 return result;
 }
 /// <summary>
 /// Writes the fields as child elements in the same order ParseAggregate reads them, numbers
 /// through FieldWriter2.u and strings through FieldWriter2.f. Always returns 0.
 /// </summary>
 internal int WriteAggregate(TextBuffer buffer) {
 int result = 0;
 buffer.f("<PaymentechAggregate>");
 FieldWriter2.u(buffer, "AmountStatus", this.GetAmountStatus());
 FieldWriter2.f(buffer, "ApprovalCode", this.GetApprovalCode());
 FieldWriter2.f(buffer, "AuthSource", this.GetAuthSource());
 FieldWriter2.u(buffer, "CardExpMonth", this.GetCardExpMonth());
 FieldWriter2.u(buffer, "CardExpYear", this.GetCardExpYear());
 FieldWriter2.f(buffer, "CardNumber", this.GetCardNumber());
 FieldWriter2.f(buffer, "CardType", this.GetCardType());
 FieldWriter2.f(buffer, "ECI", this.GetEci());
 FieldWriter2.u(buffer, "EntryDataSource", this.GetEntryDataSource());
 FieldWriter2.u(buffer, "GoodsIndicator", this.GetGoodsIndicator());
 FieldWriter2.f(buffer, "GratuityAmount", this.GetGratuityAmount());
 FieldWriter2.u(buffer, "IndustryType", this.GetIndustryType());
 FieldWriter2.f(buffer, "InvoiceNumber", this.GetInvoiceNumber());
 FieldWriter2.f(buffer, "NetworkId", this.GetNetworkId());
 FieldWriter2.f(buffer, "ServerNumber", this.GetServerNumber());
 FieldWriter2.f(buffer, "SettlementAmount", this.GetSettlementAmount());
 FieldWriter2.f(buffer, "TransactionDate", this.GetTransactionDate());
 FieldWriter2.f(buffer, "TransactionTime", this.GetTransactionTime());
 FieldWriter2.u(buffer, "TransactionType", this.GetTransactionType());
 FieldWriter2.u(buffer, "SequenceNumber", this.GetSequenceNumber());
 FieldWriter2.f(buffer, "CustomerDefinedData", this.GetCustomerDefinedData());
 FieldWriter2.f(buffer, "CVVResult", this.GetCvvResult());
 FieldWriter2.f(buffer, "CAVVCode", this.GetCavvCode());
 FieldWriter2.f(buffer, "CardLevelResult", this.GetCardLevelResult());
 // CreditPrepaid is written as "True" or "False", while HealthCareIndicator below is written as
 // "true" or "false". ParseAggregate reads both through reader.t.
 FieldWriter2.f(buffer, "CreditPrepaid", this.IsCreditPrepaid() ? "True" : "False");
 FieldWriter2.f(buffer, "DeviceID", this.GetDeviceId());
 FieldWriter2.f(buffer, "HardwareSerialNum", this.GetHardwareSerialNum());
 FieldWriter2.f(buffer, "SoftwareId", this.GetSoftwareId());
 FieldWriter2.f(buffer, "VendorId", this.GetVendorId());
 FieldWriter2.f(buffer, "AID", this.GetAid());
 FieldWriter2.f(buffer, "PSN", this.GetPsn());
 FieldWriter2.f(buffer, "CardAuthCode", this.GetCardAuthCode());
 FieldWriter2.f(buffer, "EMVData", this.GetEmvData());
 FieldWriter2.f(buffer, "TransCount", this.GetTransCount());
 FieldWriter2.f(buffer, "HealthCareIndicator", this.IsHealthCareIndicator() ? "true" : "false");
 // The HealthCare group is written only when the indicator is set, the same condition
 // ParseAggregate uses when reading it.
 bool skip = !this.IsHealthCareIndicator();
 if (!skip) {
 buffer.f("<HealthCare>");
 FieldWriter2.f(buffer, "MedicalItemsTotal", this.GetMedicalItemsTotal());
 FieldWriter2.f(buffer, "PrescriptionItems", this.GetPrescriptionItems());
 FieldWriter2.f(buffer, "ClinicItems", this.GetClinicItems());
 FieldWriter2.f(buffer, "VisionItems", this.GetVisionItems());
 FieldWriter2.f(buffer, "DentalItems", this.GetDentalItems());
 buffer.f("</HealthCare>");
 }
 skip = (this.level2Data==null);
 if (!skip) {
 this.level2Data.WriteXml(buffer);
 }
 // Hotel data is written only for IndustryType 4 with a non-null hotelInfo. Level-2 data above is
 // written whenever the object exists.
 skip = this.GetIndustryType()!=4 || this.hotelInfo==null;
 if (!skip) {
 this.hotelInfo.WriteXml(buffer);
 }
 buffer.f("</PaymentechAggregate>");
 return result;
 }
 /// <summary>
 /// Returns 0 and leaves the field alone when CardTypeField.v() is already positive. Otherwise it
 /// maps CardBrand.O of the card number as 1 to "VI", 2 to "MC", 3 to "AE", 4 to "DS", 5 to "DC"
 /// and 6 to "JC". For example, 3 stores "AE" and returns what g returns. Any other result leaves
 /// the field unchanged and returns 0.
 /// </summary>
 internal int ResolveCardBrand() {
 if (this.CardTypeField.v()>0) return 0;
 switch (CardBrand.O(this.GetCardNumber())) {
  case 1:
 return this.CardTypeField.g("VI");
  case 2:
 return this.CardTypeField.g("MC");
  case 3:
 return this.CardTypeField.g("AE");
  case 4:
 return this.CardTypeField.g("DS");
  case 5:
 return this.CardTypeField.g("DC");
  case 6:
 return this.CardTypeField.g("JC");
 }
 return 0;
 }
 /// <summary>
 /// Writes one transaction in a fixed order: sequence number, 'F', eight zeros, type code, 'A' or
 /// 'C', entry source, card number and expiry, and settlement amount. Then come date, time,
 /// approval code, card type, network id and auth source, followed by the healthcare marker group,
 /// the industry block, level-2 data, the tagged trailer, and Z(30) and Z(3). The Z calls are part
 /// of the output, so adding or removing one moves every later group.
 /// </summary>
 internal int BuildRecord(RecordWriter2 writer) {
 // Runs first so a card type is derived from the number when none was set. This can change
 // CardTypeField, and so what GetCardType returns afterwards.
 this.ResolveCardBrand();
 writer.Z(2);
 writer.b(this.GetSequenceNumber(), 6, '0');
 writer.f('F');
 ((RecordWriter2)writer).r("00000000");
 ((RecordWriter2)writer).r(this.GetTransactionTypeCode());
 writer.f(this.GetAmountStatus()==0 ? 'A' : 'C');
 ((RecordWriter2)writer).r(FieldWriter.nu(this.card.EntryDataSource()));
 ((RecordWriter2)writer).r(this.card.AccountNumber());
 writer.Z(28);
 writer.b(this.card.ExpirationMonth(), 2, '0');
 writer.b(this.card.ExpirationYear(), 2, '0');
 ((RecordWriter2)writer).r(this.GetSettlementAmount());
 writer.Z(28);
 writer.Z(28);
 writer.Z(28);
 writer.Z(28);
 writer.k(this.GetTransactionDate(), 6);
 writer.k(this.GetTransactionTime(), 6);
 writer.k(this.GetApprovalCode(), 6);
 writer.k(this.GetCardType(), 2);
 writer.k(this.GetNetworkId(), 2);
 writer.k(this.GetAuthSource(), 1);
 writer.Z(28);
 // Healthcare transactions get an 'M' in this group. Other transactions write nothing between
 // these two Z(28) calls.
 if (this.HealthCareIndicator) {
 writer.f('M');
 }
 writer.Z(28);
 this.WriteIndustryData(writer);
 writer.Z(28);
 this.WriteLevel2Data(writer);
 writer.Z(28);
 writer.Z(28);
 writer.Z(28);
 writer.Z(28);
 this.WriteExtendedFields(writer);
 writer.Z(30);
 writer.Z(3);
 return 0;
 }
 /// <summary>
 /// Writes the block chosen by IndustryType. 3 writes "002", invoice, "02", gratuity and server
 /// number, and 4 writes "003" and hotel fields. 0 writes "004", invoice and twenty zeros, 1 writes
 /// "007", invoice and ECI, and 2 writes "013", invoice, ECI and a goods code. SetIndustryType
 /// keeps the value within 0 to 4, so each stored value has a branch here.
 /// </summary>
 private int WriteIndustryData(RecordWriter2 writer) {
 int result = 0;
 bool flag;
 switch (this.GetIndustryType()) {
  case 3:
 ((RecordWriter2)writer).r("002");
 writer.I(this.GetInvoiceNumber(), 6, ' ');
 ((RecordWriter2)writer).r("02");
 // When GratuityAmountField.v() is 0 or c("0") is true, the stored field itself is set to "0.00".
 // After BuildRecord, GetGratuityAmount then returns "0.00".
 flag = this.GratuityAmountField.v()!=0&&!this.GratuityAmountField.c("0");
 if (!flag) this.GratuityAmountField.g("0.00");
 writer.N(this.GetGratuityAmount(), 8, '0');
 writer.N(this.GetServerNumber(), 8, '0');
 break;
  case 4:
 flag = !(this.hotelInfo==null);
 // A null hotelInfo throws 593 here, after BuildRecord has already written the earlier groups to
 // writer.
 if (!flag) throw new EngineException(593, "The Hotel property cannot be null when the IndustryType is set to Hotel/Lodging.");
 ((RecordWriter2)writer).r("003");
 writer.N(this.GetInvoiceNumber(), 6, '0');
 writer.b(this.hotelInfo.ChargeDescriptor(), 2, '0');
 writer.k(this.hotelInfo.ArrivalDate(), 6);
 writer.k(this.hotelInfo.DepartureDate(), 6);
 writer.b(this.hotelInfo.SaleCode(), 1, '0');
 writer.I(this.hotelInfo.ExtraChargesCode(), 6, '0');
 // When base.SafeLength gives 0 for the extra charge amount, "0.00" is stored back into hotelInfo
 // before it is written, so the hotel object is changed by building the record.
 flag = !(base.SafeLength(this.hotelInfo.ExtraChargeAmount())==0);
 if (!flag) this.hotelInfo.SetExtraChargeAmount("0.00");
 writer.N(this.hotelInfo.ExtraChargeAmount(), 8, '0');
 break;
  case 0:
 ((RecordWriter2)writer).r("004");
 writer.N(this.GetInvoiceNumber(), 6, '0');
 ((RecordWriter2)writer).r("00000000000000000000");
 break;
  case 1:
 ((RecordWriter2)writer).r("007");
 writer.I(this.GetInvoiceNumber(), 9, ' ');
 writer.k(this.GetEci(), 1);
 break;
  case 2:
 ((RecordWriter2)writer).r("013");
 writer.I(this.GetInvoiceNumber(), 16, ' ');
 writer.N(this.GetEci(), 2, '0');
 ((RecordWriter2)writer).r(this.GetGoodsIndicator()==0 ? "P " : "D ");
 break;
 }
 return result;
 }
 /// <summary>
 /// Returns 0 without writing for healthcare transactions, for IndustryType 3 or 4, and when
 /// level2Data is null. Otherwise it returns what WriteFixedWidthRecord returns.
 /// </summary>
 private int WriteLevel2Data(RecordWriter2 writer) {
 bool proceed = !this.HealthCareIndicator;
 if (!proceed) return 0;
 proceed = this.GetIndustryType()!=3&&!(this.GetIndustryType()==4);
 if (!proceed) return 0;
 proceed = !(this.level2Data==null);
 if (!proceed) return 0;
 return this.level2Data.WriteFixedWidthRecord(writer);
 }
 /// <summary>
 /// Writes tag, value and Z(28) only when base.SafeLength(value) is not 0, so an absent optional
 /// field leaves nothing in the record. Always returns 0.
 /// </summary>
 private int WriteOptionalField(RecordWriter2 writer, string tag, string value) {
 int result = 0;
 if (base.SafeLength(value)==0) return 0;
 ((RecordWriter2)writer).r(tag);
 ((RecordWriter2)writer).r(value);
 writer.Z(28);
 return result;
 }
 /// <summary>
 /// Writes the tagged trailer: P1 with vendor id, software id and hardware serial number, then P2
 /// with constants, then DP when a device id exists. After that come CD, VB, VC and HC through
 /// WriteOptionalField, and for EMV transactions AI, CR, EM, PS and TS. Each segment ends with
 /// Z(28).
 /// </summary>
 private int WriteExtendedFields(RecordWriter2 writer) {
 int result = 0;
 RecordWriter2 healthCare = new RecordWriter2();
 // Whether EmvDataField.v() is positive decides the P2 constant, the extra "FF", and the whole
 // AI-to-TS block at the end.
 bool hasEmv = this.EmvDataField.v()>0;
 ((RecordWriter2)writer).r("P1");
 ((RecordWriter2)writer).r(this.VendorIdField.S());
 ((RecordWriter2)writer).r(this.SoftwareIdField.S());
 writer.I(this.HardwareSerialNumField.S(), 20, ' ');
 writer.Z(28);
 ((RecordWriter2)writer).r("P2");
 ((RecordWriter2)writer).r(hasEmv ? "72A0000000000000" : "62A0000000000000");
 ((RecordWriter2)writer).r("4C");
 ((RecordWriter2)writer).r("40");
 TextBuffer cardLevel;
 bool skip = !hasEmv;
 if (!skip) {
 ((RecordWriter2)writer).r("FF");
 }
 ((RecordWriter2)writer).r("10");
 ((RecordWriter2)writer).r("76");
 ((RecordWriter2)writer).r("08");
 writer.Z(28);
 skip = !(this.DeviceIdField.v()>0);
 if (!skip) {
 ((RecordWriter2)writer).r("DP");
 ((RecordWriter2)writer).r(this.DeviceIdField.S());
 writer.Z(28);
 }
 // Healthcare amounts are gathered in the separate healthCare writer, not in writer, and only when
 // the indicator is set and MedicalItemsTotal is present. Sub-tags follow the fixed order 4S
 // medical, 4U prescription, 4V vision, 4W clinic and 4X dental, each written only when its field
 // is present.
 skip = !this.HealthCareIndicator||!(this.MedicalItemsTotalField.v()>0);
 if (!skip) {
 ((RecordWriter2)healthCare).r("4S");
 healthCare.N(this.MedicalItemsTotalField.S(), 9, '0');
 skip = !(this.PrescriptionItemsField.v()>0);
 if (!skip) {
 ((RecordWriter2)healthCare).r("4U");
 healthCare.N(this.PrescriptionItemsField.S(), 9, '0');
 }
 skip = !(this.VisionItemsField.v()>0);
 if (!skip) {
 ((RecordWriter2)healthCare).r("4V");
 healthCare.N(this.VisionItemsField.S(), 9, '0');
 }
 skip = !(this.ClinicItemsField.v()>0);
 if (!skip) {
 ((RecordWriter2)healthCare).r("4W");
 healthCare.N(this.ClinicItemsField.S(), 9, '0');
 }
 skip = !(this.DentalItemsField.v()>0);
 if (!skip) {
 ((RecordWriter2)healthCare).r("4X");
 healthCare.N(this.DentalItemsField.S(), 9, '0');
 }
 }
 this.WriteOptionalField(writer, "CD", this.GetCustomerDefinedData());
 this.WriteOptionalField(writer, "VB", this.GetCavvCode());
 cardLevel = new TextBuffer();
 cardLevel.g(this.GetCardLevelResult());
 // A card level result whose v() is 1 gets D(' ') applied before it is written as VC, while other
 // lengths go out as stored. Working on a new TextBuffer leaves CardLevelResultField itself
 // unchanged.
 skip = !(cardLevel.v()==1);
 if (!skip) cardLevel.D(' ');
 this.WriteOptionalField(writer, "VC", cardLevel.S());
 // The gathered healthcare text goes out under HC via WriteOptionalField, which writes nothing
 // when base.SafeLength of it is 0.
 this.WriteOptionalField(writer, "HC", healthCare.c());
 skip = !hasEmv;
 if (!skip) {
 skip = !(this.AidField.v()>0);
 if (!skip) {
 ((RecordWriter2)writer).r("AI");
 ((RecordWriter2)writer).r(this.AidField.S());
 writer.Z(28);
 }
 skip = !(this.CardAuthCodeField.v()>0);
 if (!skip) {
 ((RecordWriter2)writer).r("CR");
 writer.h(this.CardAuthCodeField.S(), 1);
 writer.Z(28);
 }
 ((RecordWriter2)writer).r("EM");
 writer.b(this.EmvDataField.v(), 3, '0');
 ((RecordWriter2)writer).r(this.EmvDataField.S());
 writer.Z(28);
 skip = !(this.PsnField.v()>0);
 if (!skip) {
 ((RecordWriter2)writer).r("PS");
 writer.h(this.PsnField.S(), 2);
 writer.Z(28);
 }
 skip = !(this.TransCountField.v()>0);
 if (!skip) {
 ((RecordWriter2)writer).r("TS");
 writer.N(this.TransCountField.S(), 6, '0');
 writer.Z(28);
 }
 }
 return result;
 }
 /// <summary>
 /// Gives BuildRecord a two-digit code. A TransactionType other than 1, 3, 4 or 6 can only get
 /// there by assigning the internal field directly, and it yields two spaces.
 /// </summary>
 private string GetTransactionTypeCode() {
 switch (this.GetTransactionType()) {
  case 1:
 return "01";
  case 3:
 return "03";
  case 4:
 return "04";
  case 6:
 return "06";
  default:
 return "  ";
 }
 }
 public static char RecordSeparator = '\u0003';
 }
 /// <summary> Internal class used by InPayDirect. </summary>
 internal sealed class AggregateXmlWrapper : ITimeoutSettings {
 /// <summary>
 /// Set only when the owner passed to the constructor is an ErrorEventSink. OnError forwards to it
 /// and otherwise drops the error.
 /// </summary>
 private ErrorEventSink errorSink;
 /// <summary>
 /// All state lives in this AggregateData, and most methods below forward to it without change.
 /// </summary>
 internal AggregateData Aggregate = new AggregateData();
 /// <summary> Initializes a new instance of the AggregateXmlWrapper class. </summary>
 public AggregateXmlWrapper(object owner, object config) : base(config) {
 if (owner is ErrorEventSink) {
 this.errorSink = (ErrorEventSink) owner;
 }
 try {
 // Runs ResetFields again after AggregateData's own constructor has run it. An EngineException is
 // caught so construction goes on.
 this.Reset();
 } catch (EngineException) {
 }
 }
 /// <summary>
 /// Writes into a new TextBuffer on each call and returns its S() text.
 /// </summary>
 public string GetXml() {
 TextBuffer buffer = new TextBuffer();
 this.Aggregate.WriteAggregate(buffer);
 return buffer.S();
 }
 public override void OnError(int code, string message) {
 if (this.errorSink!=null) this.errorSink.FireError(code, message);
 }
 public int Reset() {
 return this.Aggregate.ResetFields();
 }
 public int ParseXml(string xml) {
 return this.Aggregate.ParseAggregate(xml);
 }
 public int GetAmountStatus() {
 return this.Aggregate.GetAmountStatus();
 }
 public string GetApprovalCode() {
 return this.Aggregate.GetApprovalCode();
 }
 public string GetAuthSource() {
 return this.Aggregate.GetAuthSource();
 }
 public int GetCardExpMonth() {
 return this.Aggregate.GetCardExpMonth();
 }
 public int GetCardExpYear() {
 return this.Aggregate.GetCardExpYear();
 }
 public string GetCardNumber() {
 return this.Aggregate.GetCardNumber();
 }
 public string GetCardType() {
 return this.Aggregate.GetCardType();
 }
 public string GetEci() {
 return this.Aggregate.GetEci();
 }
 public int GetEntryDataSource() {
 return this.Aggregate.GetEntryDataSource();
 }
 public int GetGoodsIndicator() {
 return this.Aggregate.GetGoodsIndicator();
 }
 public string GetGratuityAmount() {
 return this.Aggregate.GetGratuityAmount();
 }
 public int GetIndustryType() {
 return this.Aggregate.GetIndustryType();
 }
 public string GetInvoiceNumber() {
 return this.Aggregate.GetInvoiceNumber();
 }
 public string GetNetworkId() {
 return this.Aggregate.GetNetworkId();
 }
 public string GetServerNumber() {
 return this.Aggregate.GetServerNumber();
 }
 public string GetSettlementAmount() {
 return this.Aggregate.GetSettlementAmount();
 }
 public string GetTransactionDate() {
 return this.Aggregate.GetTransactionDate();
 }
 public string GetTransactionTime() {
 return this.Aggregate.GetTransactionTime();
 }
 public int GetTransactionType() {
 return this.Aggregate.GetTransactionType();
 }
 public int GetSequenceNumber() {
 return this.Aggregate.GetSequenceNumber();
 }
 public string GetCvvResult() {
 return this.Aggregate.GetCvvResult();
 }
 public int SetAmountStatus(int value) {
 return this.Aggregate.SetAmountStatus(value);
 }
 public int SetApprovalCode(string value) {
 return this.Aggregate.SetApprovalCode(value);
 }
 public int SetAuthSource(string value) {
 return this.Aggregate.SetAuthSource(value);
 }
 public int SetCardNumber(string value) {
 return this.Aggregate.SetCardNumber(value);
 }
 public int SetCardExpMonth(int value) {
 return this.Aggregate.SetCardExpMonth(value);
 }
 public int SetCardExpYear(int value) {
 return this.Aggregate.SetCardExpYear(value);
 }
 public int SetEntryDataSource(int value) {
 return this.Aggregate.SetEntryDataSource(value);
 }
 public int SetCardType(string value) {
 return this.Aggregate.SetCardType(value);
 }
 public int SetEci(string value) {
 return this.Aggregate.SetEci(value);
 }
 public int SetGoodsIndicator(int value) {
 return this.Aggregate.SetGoodsIndicator(value);
 }
 public int SetInvoiceNumber(string value) {
 return this.Aggregate.SetInvoiceNumber(value);
 }
 public int SetNetworkId(string value) {
 return this.Aggregate.SetNetworkId(value);
 }
 public int SetSettlementAmount(string value) {
 return this.Aggregate.SetSettlementAmount(value);
 }
 public int SetTransactionDate(string value) {
 return this.Aggregate.SetTransactionDate(value);
 }
 public int SetTransactionTime(string value) {
 return this.Aggregate.SetTransactionTime(value);
 }
 public int SetTransactionType(int value) {
 // After storing the type, a type of 6 also sets AuthSource to "9", and every accepted type sets
 // NetworkId to "00", overwriting earlier values. An invalid type throws from the inner setter
 // before either of these happens. Otherwise the method returns 0.
 int result = 0;
 this.Aggregate.SetTransactionType(value);
 if (value==6) this.SetAuthSource("9");
 this.SetNetworkId("00");
 return result;
 }
 public int SetGratuityAmount(string value) {
 return this.Aggregate.SetGratuityAmount(value);
 }
 public int SetServerNumber(string value) {
 return this.Aggregate.SetServerNumber(value);
 }
 public int SetIndustryType(int value) {
 return this.Aggregate.SetIndustryType(value);
 }
 public int SetSequenceNumber(int value) {
 return this.Aggregate.SetSequenceNumber(value);
 }
 public int SetCvvResult(string value) {
 return this.Aggregate.SetCvvResult(value);
 }
 public HotelInfo GetHotelInfo() {
 return this.Aggregate.GetHotelInfo();
 }
 public Level2Data GetLevel2Data() {
 return this.Aggregate.GetLevel2Data();
 }
 public void SetHotelInfo(HotelInfo value) {
 this.Aggregate.SetHotelInfo(value);
 }
 public void SetLevel2Data(Level2Data value) {
 this.Aggregate.SetLevel2Data(value);
 }
 /// <summary>
 /// Handles named settings that have no method of their own. For a name matched by reader.c(name),
 /// a true reader.y() returns the current value; otherwise the value from reader is stored and ""
 /// is returned. Healthcare uses reader.I() and returns "True" or "False", while the rest use
 /// reader.c(). Names not matched here go to base.ReadSetting.
 /// </summary>
 protected internal override string ReadSetting(FieldReader reader) {
 bool flag = !reader.c("Healthcare");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.IsHealthCareIndicator() ? "True" : "False";
 this.Aggregate.SetHealthCareIndicator(reader.I());
 return "";
 }
 flag = !reader.c("MedicalItemsTotal");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetMedicalItemsTotal();
 this.Aggregate.SetMedicalItemsTotal(reader.c());
 return "";
 }
 flag = !reader.c("PrescriptionItems");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetPrescriptionItems();
 this.Aggregate.SetPrescriptionItems(reader.c());
 return "";
 }
 flag = !reader.c("VisionItems");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetVisionItems();
 this.Aggregate.SetVisionItems(reader.c());
 return "";
 }
 flag = !reader.c("ClinicItems");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetClinicItems();
 this.Aggregate.SetClinicItems(reader.c());
 return "";
 }
 flag = !reader.c("DentalItems");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetDentalItems();
 this.Aggregate.SetDentalItems(reader.c());
 return "";
 }
 flag = !reader.c("CardLevelResult");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetCardLevelResult();
 this.Aggregate.SetCardLevelResult(reader.c());
 return "";
 }
 flag = !reader.c("CAVVCode");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetCavvCode();
 this.Aggregate.SetCavvCode(reader.c());
 return "";
 }
 flag = !reader.c("CustomerDefinedData");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetCustomerDefinedData();
 // CustomerDefinedData is stored through AggregateData.SafeLength, which acts as its setter.
 this.Aggregate.SafeLength(reader.c());
 return "";
 }
 flag = !reader.c("DeviceID");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetDeviceId();
 // The 0-or-4 rule of SetDeviceId still applies, so a value that breaks it throws 593 out of
 // ReadSetting.
 this.Aggregate.SetDeviceId(reader.c());
 return "";
 }
 flag = !reader.c("HardwareSerialNum");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetHardwareSerialNum();
 this.Aggregate.SetHardwareSerialNum(reader.c());
 return "";
 }
 flag = !reader.c("SoftwareId");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetSoftwareId();
 this.Aggregate.SetSoftwareId(reader.c());
 return "";
 }
 flag = !reader.c("VendorId");
 if (!flag) {
 flag = !reader.y();
 if (!flag) return this.Aggregate.GetVendorId();
 this.Aggregate.SetVendorId(reader.c());
 return "";
 }
 return base.ReadSetting(reader);
 }
 }
 /// <summary> Internal class used by InPayDirect. </summary>
 internal sealed class CardTransaction : PaymentTransaction {
 /// <summary>
 /// Holds the owner when it is an IPaymentComponent3. The three On overrides forward errors and
 /// data packets to it and do nothing when it is null.
 /// </summary>
 private IPaymentComponent3 component;
 /// <summary> Initializes a new instance of the CardTransaction class. </summary>
 public CardTransaction(object owner, object config) : base(owner, config) {
 // ResetTransaction runs before component is assigned, so an OnError raised during it finds no
 // target. Its EngineException is caught.
 try {
 this.ResetTransaction();
 } catch (EngineException) {
 }
 if (owner is IPaymentComponent3) {
 component = (IPaymentComponent3) owner;
 }
 }
 public override void OnError(int code, string message) {
 if (component!=null) component.FireError(code, message);
 }
 public override void OnRequestBytes(byte[] data) {
 if (component!=null) component.FireDataPacketIn(data);
 }
 public override void OnResponseBytes(byte[] data) {
 if (component!=null) component.FireDataPacketOut(data);
 }
 /// <summary>
 /// Returns IsOffline, the flag SetCardNotPresent sets. ValidateRequiredFields uses it to choose
 /// the pinless-debit checks.
 /// </summary>
 public bool Amount() {
 return this.IsOffline;
 }
 public int SetCardNotPresent(bool value) {
 this.IsOffline = value;
 return 0;
 }
 /// <summary>
 /// Refuses 0 and 3 with 593 before the base setter sees them. Other values pass to the base setter
 /// for its own checks.
 /// </summary>
 public override int SetIndustryType(int value) {
 switch(value) {
  case 0:
  case 3:
 throw new EngineException(593, "You cannot send restaurant or retail transactions as card not present.");
  default:
 int result = base.SetIndustryType(value);
 return result;
 }
 }
 public override int ResetTransaction() {
 base.ResetTransaction();
 // After every reset the IndustryType is 1, a value the override above accepts.
 this.SetIndustryType(1);
 return 0;
 }
 /// <summary>
 /// Returns Level2Info, the same object SetLevel2Data stores. It is separate from
 /// base.DuplicateIndicator, which ValidateRequiredFields checks.
 /// </summary>
 public Level2Data DuplicateIndicator() {
 return this.Level2Info;
 }
 public void SetLevel2Data(Level2Data value) {
 Level2Info = value;
 }
 public ECommerceResponseBase GoodsIndicator() {
 // Builds a new response object on each call and fills it from the current response getters. The
 // four balance values come straight from the response buffers' S() text.
 ECommerceResponseBase response = new ECommerceResponseBase();
 response.SetResponseDate(this.ResponseDate());
 response.SetAvsData(this.ResponseAvsData());
 response.SetBatchTransactionCount(this.BatchTransactionCount());
 response.SetResponseType(this.ResponseType());
 response.SetResponseTime(this.ResponseTime());
 response.SetCavvCode(this.ResponseCavvCode());
 response.SetCvvResponseCode(this.CvvResponseCode());
 response.SetBatchDetail(this.BatchDetail());
 response.SetBatchHeader(this.BatchHeader());
 response.SetCardCode(this.ResponseCardCode());
 response.SetStatus(this.ResponseStatus());
 response.SetMessage(this.ResponseMessage());
 response.SetAuthorizedAmount(this.AuthorizedAmount());
 response.SetAuthCode(this.ResponseAuthCode());
 response.SetVelocityCode(this.ResponseVelocityCode());
 response.SetAvsResponseCode(this.AvsResponseCodeValue());
 response.SetBalanceAmount1(this.responseBalanceAmount1.S());
 response.SetBalanceCurrency1(this.responseBalanceCurrency1.S());
 response.SetBalanceAmount2(this.responseBalanceAmount2.S());
 response.SetBalanceCurrency2(this.responseBalanceCurrency2.S());
 return response;
 }
 public override int ValidateRequiredFields() {
 // Unless IsOffline is set, D of the account number must be nonzero, else 593 is thrown.
 bool valid = this.IsOffline||((IEngineAccess)this).D(this.Card.AccountNumber())!=0;
 if (!valid) throw new EngineException(593, "You must set the card number.");
 // Transaction type 4 is exempt from the amount check.
 valid = ((IEngineAccess)this).D(this.TransactionAmount())!=0||this.TransactionType()==4;
 if (!valid) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
 // Under SettlementMode 1, types 2, 3 and 4 are refused, SequenceNumber must be nonzero, and
 // base.DuplicateIndicator() must be 0, each failure throwing 593.
 valid = !(this.SettlementMode()==1);
 if (!valid) {
 valid = this.TransactionType()!=3&&this.TransactionType()!=2&&!(this.TransactionType()==4);
 if (!valid) {
 throw new EngineException(593, "Credit, Void, and Capture transactions are not supported in this SettlementMode.");
 }
 valid = !(this.SequenceNumber()==0);
 if (!valid) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");
 valid = base.DuplicateIndicator()==0;
 if (!valid) throw new EngineException(593, "Duplicate Checking must be disabled (do not send indicator) when using the Terminal Capture SettlementMode.");
 }
 // D of CustomerName() must be nonzero, else 593 is thrown.
 valid = !(((IEngineAccess)this).D(this.CustomerName())==0);
 if (!valid) throw new EngineException(593, "You must set an InvoiceNumber for e-commerce and direct-marketing transactions.");
 // When IsOffline is true, extra rules apply: SettlementMode 1 is refused, and the type must be 0,
 // 3 or 4. For example, type 2 fails both halves of the test and throws 593. A type 4 needs
 // originalTransactionType 0 or 3, else 508 is thrown, and Track1 must be set.
 valid = !this.Amount();
 if (!valid) {
 valid = !(this.SettlementMode()==1);
 if (!valid) throw new EngineException(593, "Only Host Capture SettlementMode is supported for Pinless Debit transactions.");
 valid = !(this.TransactionType()!=0&&this.TransactionType()!=3)||!(this.TransactionType()!=4);
 if (!valid) throw new EngineException(593, "Only Sale, Credit, and Void transactions are supported for Pinless Debits.");
 valid = !(this.TransactionType()==4)||!(this.originalTransactionType!=0&&this.originalTransactionType!=3);
 if (!valid) {
 throw new EngineException(508, "Void type is not known.  Ensure that a Sale or Credit transaction was performed prior to calling VoidTransaction.");
 }
 valid = !(((IEngineAccess)this).D(this.Card.Track1())==0);
 if (!valid) throw new EngineException(593, "You must set the card MagneticStripe.");
 }
 // The base checks run only after all of these pass, so the first rule that fails here decides the
 // error the caller sees.
 return base.ValidateRequiredFields();
 }
 }
 }
