/*
 * Categories for files attached to a customer at a location.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum LocationCustomerFileAttachmentType {
    General,
    Identification,
    Documentation,
    Other
}
