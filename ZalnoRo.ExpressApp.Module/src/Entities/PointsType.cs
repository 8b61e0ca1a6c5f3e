/*
 * How reward points are computed: none, from the subtotal, from a subtotal multiple, or by a
 * custom rule.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum PointsType
{
    None,
    Subtotal,
    SubtotalMultiple,
    Custom
}
