/*
 * Direction for rounding times: none, up, or down.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum TimeRoundingDirectionType {
    None,
    Up, 
    Down
}
