/*
 * Calendar quarters numbered 1 to 4 rather than from zero.
 */
namespace ZalnoRo.ExpressApp.Module.Helpers {
    public enum Quarter {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4
    }
}
