/*
 * Jewelry threading style: none, internal, or external.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum JewelryThreadingType {
        None,
        Internal,
        External
    }
}
