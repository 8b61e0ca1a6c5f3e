/*
 * Time rounding step, captioned as a quarter, half, or full hour.
 */
using DevExpress.ExpressApp.DC;
using System;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum TimeRoundingIntervalType
{
    [XafDisplayName("Quarter Hour")]
    Quarter, 
    [XafDisplayName("Half Hour")]
    Half,
    [XafDisplayName("Full Hour")]
    Full
}
