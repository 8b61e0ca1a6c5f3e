/*
 * Broad service categories; PermanentMakeup has value 3, after Other.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ServiceTypeFamily {
    Tattoo,
    Piercing,
    Other,
    PermanentMakeup
}
