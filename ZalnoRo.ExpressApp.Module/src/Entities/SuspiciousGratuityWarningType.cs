/*
 * Whether a suspicious-gratuity warning compares a flat amount or a percentage.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum SuspiciousGratuityWarningType
{
    Amount,
    Percent
}
