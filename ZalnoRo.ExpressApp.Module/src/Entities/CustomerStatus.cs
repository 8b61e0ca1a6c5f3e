/*
 * Marks a customer as new or returning; New is the zero value.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum CustomerStatus {
        New,
        Returning
    }
}
