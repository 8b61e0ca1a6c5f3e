/*
 * Declares the option enums, each member with an explicit integer value; most name only a zero
 * member, so any other number cast to them has no name.
 */
namespace nsoftware.InPayDirect {
 public enum CertStoreTypes { cstUser = 0 }
 public enum EmvkeymgrPlatforms { kpFDMSRapidConnect = 0 }
 public enum AuthTransactionTypes { atUnknown = 0 }
 public enum EntryDataSources { edsTrack1 = 0, edsTrack2 = 1, edsManualEntryTrack1Capable = 2, edsManualEntryTrack2Capable = 3, edsManualEntryNoCardReader = 4 }
 public enum CCCVVPresences { cvpNotProvided = 0 }
 public enum FDMSTaxTypes { ittUnknown = 0 }
 public enum FDMSCommercialCards { cctNotCommercial = 0 }
 public enum FDMSRcCommercialCards { rcctNotCommercial = 0 }
 public enum FdmsbenefitBenefitTypes { btCashBenefits = 0, btFoodStamps = 1 }
 public enum FdmsbenefitFDMSPlatforms { fpNorth = 0, fpNashville = 1 }
}
