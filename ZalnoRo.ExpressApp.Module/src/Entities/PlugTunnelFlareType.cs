/*
 * Flare style of a plug or tunnel; None is the zero value.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PlugTunnelFlareType {
        None,
        Screw,
        Single,
        Double,
        DoubleScrew,
        Tapered,
        DoubleTapered
    }
}
