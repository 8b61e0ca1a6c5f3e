/*
 * Categories for files attached to an employee; unlike the customer list, includes License.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum LocationEmployeeFileAttachmentType {
        General,
        Identification,
        Documentation,
        License,
        Other
    }
}
