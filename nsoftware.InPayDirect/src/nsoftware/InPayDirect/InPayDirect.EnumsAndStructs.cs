/*
 * Declares the option enumerations used by the payment classes in nsoftware.InPayDirect, plus
 * internal structs and two enums in nsoftware.Sys.Internal.Public whose fields follow native
 * crypto structure layouts for unmanaged interop. Every enum member has an explicit integer, so
 * the numbers, not the member order, are what a cast to or from int produces, and several sets
 * skip values or have no zero. Many enums repeat the same members under different type names; they
 * share numbers but are distinct types and need a cast to convert. The structs have no methods,
 * and several nest others by value, so their layout follows declaration order.
 */
using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
 /// <summary>
 /// Values run 0 to 9 with no gaps. PtechdetailrecordEntryDataSources repeats these names and
 /// numbers exactly, but it is a separate type, so a value must be cast through int to move between
 /// them.
 /// </summary>
 public enum FdmsdetailrecordCardEntryDataSources { edsTrack1 = 0, edsTrack2 = 1, edsManualEntryTrack1Capable = 2, edsManualEntryTrack2Capable = 3, edsManualEntryNoCardReader = 4, edsTrack1Contactless = 5, edsTrack2Contactless = 6, edsManualEntryContactlessCapable = 7, edsIVR = 8, edsKiosk = 9 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// These four numbers, 0 to 3, are repeated by the Omaha detail-record, Omaha e-commerce and
 /// reversal direct-marketing enums and by the e-commerce TransactionTypes enums. Converting
 /// between them by int cast keeps the meaning of each member.
 /// </summary>
 public enum FdmsdetailrecordDirectMarketingTypes { dmECommerce = 0, dmMOTO = 1, dmRecurring = 2, dmInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Because default(enum) is 0, a field of this type that was never assigned reads as fitUnknown.
 /// FdmsretailIndustryTypes, FdmsreversalIndustryTypes and FdmssettleIndustryTypes use the same six
 /// numbers.
 /// </summary>
 public enum FdmsdetailrecordIndustryTypes { fitUnknown = 0, fitRetail = 1, fitRestaurant = 2, fitGroceryStore = 3, fitDirectMarketing = 4, fitHotel = 5 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// 7 is skipped, so (FdmsdetailrecordTransactionTypes)7 is a value with no member. Enum.IsDefined
 /// returns false for it, and ToString returns "7" instead of a name.
 /// </summary>
 public enum FdmsdetailrecordTransactionTypes { fttSale = 0, fttForce = 1, fttVoid = 2, fttCredit = 3, fttVoidCredit = 4, fttDebitSale = 5, fttDebitRefund = 6, fttFoodStampSale = 8, fttFoodStampRefund = 9, fttCashBenefitSale = 10, fttCashBenefitWithdrawal = 11 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The two-member platform enums all use 0 and 1 for the same names. FdmsregisterFDMSPlatforms
 /// adds 2 and 3. Casting its fpOmaha or fpRapidConnect through int into one of these types gives
 /// an undefined value.
 /// </summary>
 public enum FdmsecommerceFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsecommerceTransactionTypes { dmtECommerce = 0, dmtMOTO = 1, dmtRecurring = 2, dmtInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// An unassigned field defaults to ltFullLock, because that member is 0.
 /// </summary>
 public enum FdmsgiftcardLockTypes { ltFullLock = 0, ltPartialLock = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsgiftcardRedemptionTypes { rtNormalRedemption = 0, rtPartialRedemption = 1, rtCashOut = 2, rtRedemptionWithUnlock = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsgiftcardVoidTypes { vtRedemption = 0, vtLoad = 1, vtActivation = 2 }

}
namespace nsoftware.InPayDirect {
 public enum FdmshealthcareFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Only 0, 1 and 4 are defined. These match fitUnknown, fitRetail and fitDirectMarketing in the
 /// FDMS industry enums, so an int cast from one of those three keeps its meaning. Casting 2 or 3
 /// gives an undefined value.
 /// </summary>
 public enum FdmshealthcareIndustryTypes { hitUnknown = 0, hitRetail = 1, hitDirectMarketing = 4 }

}
namespace nsoftware.InPayDirect {
 public enum FdmshotelFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// TsysretailPrestigiousIndicators has the same four members with the same numbers 0 to 3.
 /// piNotParticipating is the default.
 /// </summary>
 public enum FdmshotelPrestigiousIndicators { piNotParticipating = 0, pi500Limit = 1, pi1000Limit = 2, pi1500Limit = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Here 0 is fctUnknown, while in Tsyslevel2CardTypes and Tsyslevel3CardTypes 0 is tctVisa. The
 /// same int therefore names different cards: 1 is fctVisa here but tctMasterCard there. Map these
 /// by name, not by number.
 /// </summary>
 public enum Fdmslevel2CardTypes { fctUnknown = 0, fctVisa = 1, fctMasterCard = 2, fctAmericanExpress = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// These numbers do not line up with TSYSCommercialCardTypes. For example, 1 is fccPurchaseCard
 /// here and tccBusinessCard there.
 /// </summary>
 public enum Fdmslevel2CommercialCardTypes { fccNotCommercial = 0, fccPurchaseCard = 1, fccCorporateCard = 2, fccBusinessCard = 3, fccUnknown = 4 }

}
namespace nsoftware.InPayDirect {
 public enum Fdmslevel3CardTypes { fctUnknown = 0, fctVisa = 1, fctMasterCard = 2, fctAmericanExpress = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsomahadetailrecordDirectMarketingTypes { dmECommerce = 0, dmMOTO = 1, dmRecurring = 2, dmInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// In this enum 2 is oitDirectMarketing, but in FdmsdetailrecordIndustryTypes 2 is fitRestaurant.
 /// Converting between the two by int cast changes the meaning.
 /// </summary>
 public enum FdmsomahadetailrecordIndustryTypes { oitRetail = 0, oitRestaurant = 1, oitDirectMarketing = 2 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsomahadetailrecordTransactionTypes { ottCapture = 0, ottRefund = 1, ottRevise = 2, ottVoid = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsomahaecommerceDirectMarketingTypes { dmECommerce = 0, dmMOTO = 1, dmRecurring = 2, dmInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsomaharestaurantEBTPaymentTypes { etNotApplicable = 0, etFoodStamps = 1, etCashBenefits = 2 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsomaharetailEBTPaymentTypes { etNotApplicable = 0, etFoodStamps = 1, etCashBenefits = 2 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcdebitIndustryTypes { fditRetail = 0, fditRestaurant = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// FdmsrcecommerceReversalTransactionTypes and FdmsrcretailReversalTransactionTypes use the same
 /// four names and numbers.
 /// </summary>
 public enum FdmsrcdebitReversalTransactionTypes { frttAuthOnly = 0, frttCapture = 1, frttCredit = 2, frttSale = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcdebitReversalTypes { fdrtFullReversal = 0, fdrtTimeoutReversal = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcecommerceIndustryTypes { feitEcommerce = 0, feitMOTO = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcecommerceReversalTransactionTypes { frttAuthOnly = 0, frttCapture = 1, frttCredit = 2, frttSale = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcecommerceReversalTypes { fertFullReversal = 0, fertTimeoutReversal = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcretailIndustryTypes { fritRetail = 0, fritRestaurant = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsrcretailReversalTransactionTypes { frttAuthOnly = 0, frttCapture = 1, frttCredit = 2, frttSale = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// This enum has a third member, 2, which neither of the other rc reversal-type enums defines.
 /// Casting it into them gives an undefined value.
 /// </summary>
 public enum FdmsrcretailReversalTypes { frtFullReversal = 0, frtTimeoutReversal = 1, frtVoidForSuspectedFraud = 2 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsregisterFDMSPlatforms { fpNorth = 0, fpNashville = 1, fpOmaha = 2, fpRapidConnect = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsretailFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsretailIndustryTypes { fitUnknown = 0, fitRetail = 1, fitRestaurant = 2, fitGroceryStore = 3, fitDirectMarketing = 4, fitHotel = 5 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsreversalDirectMarketingTypes { fdmECommerce = 0, fdmMOTO = 1, fdmRecurring = 2, fdmInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsreversalFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmsreversalIndustryTypes { fitUnknown = 0, fitRetail = 1, fitRestaurant = 2, fitGroceryStore = 3, fitDirectMarketing = 4, fitHotel = 5 }

}
namespace nsoftware.InPayDirect {
 public enum FdmssettleFDMSPlatforms { fpNorth = 0, fpNashville = 1 }

}
namespace nsoftware.InPayDirect {
 public enum FdmssettleIndustryTypes { fitUnknown = 0, fitRetail = 1, fitRestaurant = 2, fitGroceryStore = 3, fitDirectMarketing = 4, fitHotel = 5 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// itCurrentBatch is 0, so it is the value an unset field holds.
 /// </summary>
 public enum GlobalbatchmgrInquiryTypes { itCurrentBatch = 0, itPreviousBatch = 1 }

}
namespace nsoftware.InPayDirect {
 public enum GlobalbenefitBenefitTypes { btCashBenefits = 0, btFoodStamps = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The members run 0 to 16 with no gaps. vctUnknown is 0, so it is the default until a card type
 /// is assigned.
 /// </summary>
 public enum GlobalcardvalidatorCardTypes { vctUnknown = 0, vctVisa = 1, vctMasterCard = 2, vctAmex = 3, vctDiscover = 4, vctDiners = 5, vctJCB = 6, vctBankCard = 7, vctVisaElectron = 8, vctSolo = 9, vctSwitch = 10, vctMaestro = 11, vctCUP = 12, vctLaser = 13, vctVisaPurchase = 14, vctMCardPurchase = 15, vctTempoPayments = 16 }

}
namespace nsoftware.InPayDirect {
 public enum GlobalcardvalidatorTrackTypes { ttUnknown = 0, ttTrack1 = 1, ttTrack2 = 2 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// ivNoDataPresent is 0, so a field that was never filled reads as no data present and not as any
 /// advice code.
 /// </summary>
 public enum InstallmentAdvices { ivNoDataPresent = 0, ivNewAccountInfo = 1, ivTryAgainLater = 2, ivDoNotTryAgain = 3, ivCancelRecurring = 4 }

}
namespace nsoftware.InPayDirect {
 public enum OmahaCommercialCardTypes { octNotCommercial = 0, octReviseTax = 1, octReviseCode = 2, octReviseTaxCode = 3, octCommercial = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PTHotelChargeDescs { cdHealthClub = 0, cdLodging = 1, cdRestaurant = 2, cdGiftShop = 3, cdHairSalon = 4, cdConventionFees = 5, cdTennisClub = 6, cdGolfShop = 7 }

}
namespace nsoftware.InPayDirect {
 public enum PTHotelSaleCodes { scNotSet = 0, scSale = 1, scNoShow = 2, scDeposit = 3, scDelayedCharge = 4, scExpressService = 5, scAssuredReservation = 6 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// authNone is 3, not 0. A field of this type that is never assigned therefore reads as authBasic,
 /// not authNone.
 /// </summary>
 public enum ProxyAuthSchemes { authBasic = 0, authDigest = 1, authProprietary = 2, authNone = 3, authNtlm = 4, authNegotiate = 5 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// psAutomatic is 0 and is the default.
 /// </summary>
 public enum ProxySSLTypes { psAutomatic = 0, psAlways = 1, psNever = 2, psTunnel = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechbenefitBenefitTypes { btCashBenefits = 0, btFoodStamps = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The same four names and numbers appear in the charge, debit, e-commerce, gift card, healthcare
 /// and retail DuplicateCheckings enums. duDoNotSendIndicator, 0, is the default in each.
 /// </summary>
 public enum PtechbenefitDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechbenefitIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechcanadiandebitAccountTypes { acctNotSet = 0, acctChecking = 1, acctSavings = 2 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// These members are not contiguous (27 to 29, 44, 45, 47) and none is 0. A default-initialised
 /// field holds 0, which is no member, and ToString returns "0".
 /// </summary>
 public enum PtechcanadiandebitInteracTransactionTypes { ittSale = 27, ittSaleWithCashBack = 28, ittReturn = 29, ittVoidSale = 44, ittVoidReturn = 45, ittReversalAdvice = 47 }

}
namespace nsoftware.InPayDirect {
 public enum PtechchargeDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Physical goods is 0 in this Ptech family. In ResultGoodsIndicators and the Tsys goods enums,
 /// digital is 1 and physical is 2. Converting across the two families by int cast swaps or loses
 /// the meaning.
 /// </summary>
 public enum PtechchargeGoodsIndicators { giPhysicalGoods = 0, giDigitalGoods = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechchargeIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Only 0, 1, 2, 8 and 9 are defined, so casting 3 to 7 gives undefined values. The gift card,
 /// healthcare, hotel, retail and reversal PINCapabilities enums repeat this exact set.
 /// </summary>
 public enum PtechchargePINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechchargeSettlementModes { smHostCapture = 0, smTerminalCapture = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdebitDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdebitIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdetailrecordAmountStatus { asActualAmount = 0, asAmountChanged = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdetailrecordEntryDataSources { edsTrack1 = 0, edsTrack2 = 1, edsManualEntryTrack1Capable = 2, edsManualEntryTrack2Capable = 3, edsManualEntryNoCardReader = 4, edsTrack1Contactless = 5, edsTrack2Contactless = 6, edsManualEntryContactlessCapable = 7, edsIVR = 8, edsKiosk = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdetailrecordGoodsIndicators { giPhysicalGoods = 0, giDigitalGoods = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechdetailrecordIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Only 1, 3, 4 and 6 are defined, and there is no 0 member. A default-initialised field holds the
 /// undefined value 0.
 /// </summary>
 public enum PtechdetailrecordTransactionTypes { dttSale = 1, dttCapture = 3, dttHotelNoShow = 4, dttCredit = 6 }

}
namespace nsoftware.InPayDirect {
 public enum PtechecommerceDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// This enum carries the same numbers as PtechchargeGoodsIndicators, with a pgi prefix on the
 /// member names instead of gi.
 /// </summary>
 public enum PtechecommerceGoodsIndicators { pgiPhysicalGoods = 0, pgiDigitalGoods = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechecommerceIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechgiftcardDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechgiftcardIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechgiftcardPINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhealthcareDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhealthcareGoodsIndicators { giPhysicalGoods = 0, giDigitalGoods = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The three members keep the numbers 0 to 2 of the five-member pit enums. Casting pitRestaurant
 /// (3) or pitHotel (4) into this type gives an undefined value.
 /// </summary>
 public enum PtechhealthcareIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhealthcarePINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhostsettleInquiryTypes { iSimpleInquiry = 0, iTransactionDetailInquiry = 1, iBatchTotalsByCardInquiry = 2, iMerchantTotalsByCardInquiry = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhostsettleRequestStatus { rsInitialRequest = 0, rsSubsequentRequest = 1 }

}
namespace nsoftware.InPayDirect {
 public enum PtechhotelPINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechmanualsettleIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechretailDuplicateCheckings { duDoNotSendIndicator = 0, duNoDuplicateChecking = 1, duErrorOnDuplicate = 2, duReturnOriginalResponse = 3 }

}
namespace nsoftware.InPayDirect {
 public enum PtechretailIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 public enum PtechretailPINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 public enum PtechreversalIndustryTypes { pitRetail = 0, pitDirectMarketing = 1, pitECommerce = 2, pitRestaurant = 3, pitHotel = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The members run 0 to 11 with no gaps. ottSale is 0 and is therefore the default.
 /// </summary>
 public enum PtechreversalOriginalTransactionTypes { ottSale = 0, ottAuthOnly = 1, ottCaptureForce = 2, ottCredit = 3, ottDebitSale = 4, ottDebitSaleCashback = 5, ottDebitCredit = 6, ottGiftCardAddValue = 7, ottGiftCardActivateCard = 8, ottGiftCardRedeemCard = 9, ottGiftCardDeactivateCard = 10, ottGiftCardReactivateCard = 11 }

}
namespace nsoftware.InPayDirect {
 public enum PtechreversalPINCapabilities { ppUnknown = 0, ppAcceptsPIN = 1, ppNoPIN = 2, ppPadInoperative = 8, ppVerifiedPIN = 9 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// rrNotSet, 0, is the default, so an unassigned field reports no reason.
 /// </summary>
 public enum PtechreversalReversalReasons { rrNotSet = 0, rrNoResponseFromHost = 1, rrLateResponseFromHost = 2, rrUnableToDeliverToPOS = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// rgiDoNotSend is 0, so the default sends nothing. The numbering matches the Tsys goods enums,
 /// not the Ptech goods enums.
 /// </summary>
 public enum ResultGoodsIndicators { rgiDoNotSend = 0, rgiDigitalGoods = 1, rgiPhysicalGoods = 2 }

}
namespace nsoftware.InPayDirect {
 public enum SearchEntryModes { emNotSpecified = 0, emManualEntry = 1, emSwipedEntry = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TSYSCommercialCardTypes { tccNotCommercial = 0, tccBusinessCard = 1, tccVisaCommerce = 2, tccCorporateCard = 3, tccPurchaseCard = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// tiUnspecified is 0 and is the default, which is distinct from tiNotProvided at 1.
 /// </summary>
 public enum TTaxIndicators { tiUnspecified = 0, tiNotProvided = 1, tiProvided = 2, tiExempt = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsysbenefitIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The members run 8 to 14, with no 0 member. TsysdetailrecordTransactionTypes uses the same
 /// numbers for 8, 9, 10, 12 and 13. It defines neither 11 nor 14, so the two balance inquiries
 /// cast into it as undefined values.
 /// </summary>
 public enum TsysbenefitTransactionTypes { ettFoodStampPurchase = 8, ettFoodStampReturn = 9, ettFoodStampVoucher = 10, ettFoodStampBalanceInquiry = 11, ettCashBenefitWithdrawal = 12, ettCashBenefitPurchase = 13, ettCashBenefitBalanceInquiry = 14 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// These seven members, 0 to 6, recur in every Tsys IndustryTypes enum. sitUnknown is the default.
 /// </summary>
 public enum TsysdebitIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// TsysdetailrecordDebitReimbursementAttributes and TsysreversalReimbursementAttributes repeat
 /// these five members and numbers.
 /// </summary>
 public enum TsysdebitReimbursementAttributes { raStandardRetail = 0, raQualifiedGrocery = 1, raPreExistingRetail = 2, raPreExistingGrocery = 3, raNonDebit = 4 }

}
namespace nsoftware.InPayDirect {
 public enum TsysdetailrecordDebitReimbursementAttributes { raStandardRetail = 0, raQualifiedGrocery = 1, raPreExistingRetail = 2, raPreExistingGrocery = 3, raNonDebit = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// 5 is skipped, and the members at 6 and 7 are named differently from the FDMS and Ptech
 /// entry-source enums. So (int)edsTrack2Contactless cast into this type becomes
 /// edsTrack2ChipCapable.
 /// </summary>
 public enum TsysdetailrecordEntryDataSources { edsTrack1 = 0, edsTrack2 = 1, edsManualEntryTrack1Capable = 2, edsManualEntryTrack2Capable = 3, edsManualEntryNoCardReader = 4, edsTrack2ChipCapable = 6, edsManualEntryChipCapable = 7 }

}
namespace nsoftware.InPayDirect {
 public enum TsysdetailrecordGoodsIndicators { tgiNotUsed = 0, tgiDigitalGoods = 1, tgiPhysicalGoods = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsysdetailrecordHotelChargeTypes { ctHotel = 0, ctRestaurant = 1, ctGiftShop = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsysdetailrecordIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// 7 and 11 are not defined, so casting either gives a value with no name.
 /// </summary>
 public enum TsysdetailrecordTransactionTypes { dttCardNotPresent = 0, dttCardPresent = 1, dttOffLineCredit = 2, dttForceCardNotPresent = 3, dttForceCardPresent = 4, dttDebitPurchase = 5, dttDebitRefund = 6, dttFoodStampPurchase = 8, dttFoodStampReturn = 9, dttFoodStampVoucher = 10, dttCashBenefitWithdrawal = 12, dttCashBenefitPurchase = 13 }

}
namespace nsoftware.InPayDirect {
 public enum TsysecommerceGoodsIndicators { tgiNotUsed = 0, tgiDigitalGoods = 1, tgiPhysicalGoods = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsysecommerceTransactionTypes { dmtECommerce = 0, dmtMOTO = 1, dmtRecurring = 2, dmtInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsysgiftcardIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 public enum TsysgiftcardReceivingInstitutions { riStoredValueSystems = 0, riFifthThird = 1 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// The members run 15 to 24, with no 0 member. A default-initialised field therefore holds an
 /// undefined value until one is assigned.
 /// </summary>
 public enum TsysgiftcardTransactionTypes { ttGiftCardPurchase = 15, ttGiftCardRefund = 16, ttGiftCardAddValue = 17, ttGiftCardDecreaseValue = 18, ttGiftCardCloseCard = 19, ttGiftCardBalanceInquiry = 20, ttPrepaidCardActivation = 21, ttPrepaidCardLoad = 22, ttPrepaidCardPurchase = 23, ttPrepaidCardBalanceInquiry = 24 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// TsyshcecommerceCaptureModes and TsyshcretailCaptureModes use the same four members. cmNormal is
 /// 0 and is the default.
 /// </summary>
 public enum TsyshcadjustmentCaptureModes { cmNormal = 0, cmDelay = 1, cmHold = 2, cmCapture = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcadjustmentGoodsIndicators { tgiNotUsed = 0, tgiDigitalGoods = 1, tgiPhysicalGoods = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcbenefitPaymentTypes { ptFoodStamp = 0, ptCashBenefit = 1 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcecommerceCaptureModes { cmNormal = 0, cmDelay = 1, cmHold = 2, cmCapture = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcecommerceGoodsIndicators { tgiNotUsed = 0, tgiDigitalGoods = 1, tgiPhysicalGoods = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcecommerceTransactionTypes { dmtECommerce = 0, dmtMOTO = 1, dmtRecurring = 2, dmtInstallment = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// Here hctVisa is 0, unlike Fdmslevel3CardTypes where 0 is fctUnknown and Visa is 1.
 /// </summary>
 public enum Tsyshclevel3CardTypes { hctVisa = 0, hctMasterCard = 1, hctAmericanExpress = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshcretailCaptureModes { cmNormal = 0, cmDelay = 1, cmHold = 2, cmCapture = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// ttCreditAuthorizationReversal is 0 and is the default when no type is set.
 /// </summary>
 public enum TsyshcreversalTransactionTypes { ttCreditAuthorizationReversal = 0, ttDebitAuthorizationReversal = 1, ttDebitCreditReversal = 2, ttGiftCardAuthorizationReversal = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsyshealthcareIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 public enum Tsyslevel2CardTypes { tctVisa = 0, tctMasterCard = 1, tctAmericanExpress = 2 }

}
namespace nsoftware.InPayDirect {
 public enum Tsyslevel3CardTypes { tctVisa = 0, tctMasterCard = 1, tctAmericanExpress = 2 }

}
namespace nsoftware.InPayDirect {
 public enum TsysretailIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 public enum TsysretailPrestigiousIndicators { piNotParticipating = 0, pi500Limit = 1, pi1000Limit = 2, pi1500Limit = 3 }

}
namespace nsoftware.InPayDirect {
 public enum TsysreversalIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 public enum TsysreversalReimbursementAttributes { raStandardRetail = 0, raQualifiedGrocery = 1, raPreExistingRetail = 2, raPreExistingGrocery = 3, raNonDebit = 4 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// rcNotSpecified is 0, so it is the default.
 /// </summary>
 public enum TsysreversalReversalCodes { rcNotSpecified = 0, rcCustomerDirected = 1, rcPartialReversal = 2, rcCNPSuspectFraud = 3 }

}
namespace nsoftware.InPayDirect {
 /// <summary>
 /// rtPreSettlement is 0, so it is the value an unassigned field holds.
 /// </summary>
 public enum TsysreversalReversalTypes { rtPreSettlement = 0, rtDebitPurchase = 1, rtDebitCredit = 2, rtDebitTimeout = 3, rtTimeout = 4 }

}
namespace nsoftware.InPayDirect {
 public enum TsyssettleIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
namespace nsoftware.InPayDirect {
 public enum TsysterminalmgrIndustryTypes { sitUnknown = 0, sitRetail = 1, sitRestaurant = 2, sitGroceryStore = 3, sitDirectMarketing = 4, sitHotel = 5, sitAutoRental = 6 }

}
// *** Structs ***
namespace nsoftware.Sys.Internal.Public {
 /// <summary>
 /// Without an access modifier this struct is internal. EditorBrowsable(Never) also hides it from
 /// IntelliSense. With sequential layout the fields take 1 + 1 + 2 + 4 = 8 bytes, and the int at
 /// offset 4 is already aligned, so there is no padding.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct BLOBHEADER {
		internal byte  bType;
		internal byte  bVersion;
		internal short  reserved;
		internal int  aiKeyAlg;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CERT_CHAIN_POLICY_STATUS {
  /// <summary>
  /// The size this field must hold depends on the process. The struct has three 4-byte fields after
  /// it and then a pointer, so it is 20 bytes in a 32-bit process and 24 in a 64-bit one. A fixed
  /// number would be wrong for one of the two.
  /// </summary>
  public int cbSize;
  public uint dwError;
  public uint lChainIndex;
  public uint lElementIndex;
  /// <summary>
  /// This is an untyped pointer, so any data it refers to has to be cast before it can be read.
  /// </summary>
  public unsafe void* pvExtraPolicyStatus;
 }
}
namespace nsoftware.Sys.Internal.Public {
/// <summary>
/// Two of the five pointer fields are typed and one is void*, so this struct can only be used
/// through unsafe code. In a 64-bit process padding after the two 4-byte fields makes it 40 bytes,
/// against 20 in a 32-bit process.
/// </summary>
internal struct CERT_CONTEXT {
  public int dwCertEncodingType;
  /// <summary>
  /// This raw byte pointer is paired with the byte count that follows. Copying the encoded bytes
  /// means reading exactly cbCertEncoded bytes from it.
  /// </summary>
  public unsafe byte* pbCertEncoded;
  public uint cbCertEncoded;
  /// <summary>
  /// A copy of CERT_CONTEXT copies only this pointer. The CERT_INFO it points to is not duplicated.
  /// </summary>
  public unsafe CERT_INFO* pCertInfo;
  public unsafe void* hCertStore;
}
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CERT_EXTENSION {
  /// <summary>
  /// The identifier is held as a raw byte pointer, not a string, so no marshaling converts it.
  /// Reading it means walking the bytes up to the terminating zero.
  /// </summary>
  public unsafe byte* pszObjId;
  public bool fCritical;
  public CRYPT_BLOB Value;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CERT_INFO {
  /// <summary>
  /// The blob and algorithm fields are embedded by value, but each holds its own pointer. Copying a
  /// CERT_INFO is therefore shallow: both copies refer to the same underlying serial, issuer,
  /// subject and key bytes.
  /// </summary>
  public uint dwVersion;
  public CRYPT_BLOB SerialNumber;
  public CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
  public CRYPT_BLOB Issuer;
  public MYFILETIME NotBefore;
  public MYFILETIME NotAfter;
  public CRYPT_BLOB Subject;
  public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
  public CRYPT_BIT_BLOB IssuerUniqueId;
  public CRYPT_BIT_BLOB SubjectUniqueId;
  /// <summary>
  /// cExtension gives how many CERT_EXTENSION elements rgExtension points to. Valid indexes are 0
  /// to cExtension - 1, and if it is 0 there is nothing to read.
  /// </summary>
  public uint cExtension;
  public unsafe CERT_EXTENSION* rgExtension;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CERT_PUBLIC_KEY_INFO {
  /// <summary>
  /// Both fields are nested by value, so each CERT_PUBLIC_KEY_INFO occupies the combined size of an
  /// algorithm identifier and a bit blob.
  /// </summary>
  public CRYPT_ALGORITHM_IDENTIFIER Algorithm;
  public CRYPT_BIT_BLOB PublicKey;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CERT_REQUEST_INFO {
  /// <summary>
  /// rgAttribute is void*, with cAttribute as its count, so each element must be cast to its real
  /// type before its fields can be read.
  /// </summary>
  public int dwVersion;
  public CRYPT_BLOB Subject;
  public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
  public int cAttribute;
  public unsafe void* rgAttribute;
 }
}
namespace nsoftware.Sys.Internal.Public {
/// <summary>
/// This struct has two ints and no pointers, so it is 8 bytes in both 32-bit and 64-bit processes.
/// </summary>
internal struct CERT_TRUST_STATUS {
  public int dwErrorStatus;
  public int dwInfoStatus;
}
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CRYPT_ALGORITHM_IDENTIFIER {
  public unsafe byte* pszObjId;
  public CRYPT_BLOB Parameters;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CRYPT_BIT_BLOB {
  /// <summary>
  /// cbData counts whole bytes, and cUnusedBits counts the bits of the last byte that are not part
  /// of the value. For example, cbData 3 with cUnusedBits 4 holds 3 × 8 − 4 = 20 bits.
  /// </summary>
  public int cbData;
  public unsafe byte* pbData;
  public int cUnusedBits;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct CRYPT_BLOB {
  public int cbData;
  /// <summary>
  /// Unlike CRYPT_BIT_BLOB, the data pointer here is an IntPtr. It can be copied out without unsafe
  /// code, for example with Marshal.Copy(pbData, buffer, 0, cbData).
  /// </summary>
  public IntPtr pbData;
 }
}
namespace nsoftware.Sys.Internal.Public {
/// <summary>
/// The c-prefixed counts pair with the rg arrays that follow them. rgpMsgCert is an array of
/// cMsgCert pointers to CERT_CONTEXT, so element i is dereferenced twice to reach the certificate
/// fields.
/// </summary>
internal struct CRYPT_SIGN_MESSAGE_PARA {
  public int cbSize;
  public int dwMsgEncodingType;
  public unsafe CERT_CONTEXT* pSigningCert;
  public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
  public unsafe void* pvHashAuxInfo;
  public int cMsgCert;
  /// <summary>
  /// This is a double pointer: the array holds pointers, not CERT_CONTEXT values, so the contexts
  /// themselves are not copied into it.
  /// </summary>
  public unsafe CERT_CONTEXT** rgpMsgCert;
  public int cMsgCrl;
  public unsafe void** rgpMsgCrl;
  public int cAuthAttr;
  public unsafe void* rgAuthAttr;
  public int cUnauthAttr;
  public unsafe void* rgUnauthAttr;
  public int dwFlags;
  public int dwInnerContentType;
}
}
namespace nsoftware.Sys.Internal.Public {
/// <summary>
/// This struct contains a delegate, so it is not blittable and reaches native code only through
/// marshaling, not through a pointer.
/// </summary>
internal struct CRYPT_VERIFY_MESSAGE_PARA {
  public int cbSize;
  public int dwMsgAndCertEncodingType;
  public IntPtr hCryptProv;
  /// <summary>
  /// The marshaler turns this delegate into a native function pointer but does not keep it
  /// reachable. The delegate instance must stay referenced for as long as native code may call it,
  /// or the garbage collector may collect it.
  /// </summary>
  public SystemCrypto.CryptGetSignerCertificateCallbackDelegate pfnGetSignerCertificate;
  public IntPtr pvGetArg;
}
}
// *** Enums ***
namespace nsoftware.Sys.Internal.Public {
 /// <summary>
 /// ET_None is 0, so an unset value means no encryption setting.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 enum EncryptionTypes { ET_None = 0, ET_Require = 1, ET_RequireMax = 2, ET_Optional = 3 }
}
namespace nsoftware.Sys.Internal.Public {
 /// <summary>
 /// The members are powers of two, but the enum has no Flags attribute and no 0 member. A
 /// combination such as RASFP_Ppp | RASFP_Ras equals 5, and ToString prints "5" instead of listing
 /// both names.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 enum EntryFramingProtocols { RASFP_Ppp = 1, RASFP_Slip = 2, RASFP_Ras = 4 }
}
