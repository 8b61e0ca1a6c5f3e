/*
 * Identification document kinds; Other has value 7 and Financial value 8, even though Financial is
 * listed first.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum IdentificationType {
    None,
    DriversLicense,
    IdentificationCard,
    Passport,
    Military,
    School,
    BirthCertificate,
    Financial = 8,
    Other = 7
}
