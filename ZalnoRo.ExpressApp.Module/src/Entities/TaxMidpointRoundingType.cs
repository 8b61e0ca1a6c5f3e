/*
 * Midpoint rounding choice for tax: to even turns 2.5 into 2, away from zero turns it into 3.
 */
using DevExpress.ExpressApp.DC;
using System.Linq;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum TaxMidpointRoundingType
{
    [XafDisplayName("To nearest even number")]
    ToEven,
    [XafDisplayName("Away from zero")]
    AwayFromZero
}
