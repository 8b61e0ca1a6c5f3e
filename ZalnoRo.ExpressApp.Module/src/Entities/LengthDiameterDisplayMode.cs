/*
 * Unit used to display lengths and diameters: inches or millimeters.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum LengthDiameterDisplayMode {
        Inches,
        Millimeters
    }
}
