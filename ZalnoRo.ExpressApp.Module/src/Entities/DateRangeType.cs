/*
 * Named date ranges; AllTime is the zero value, though IModelDashboardViewExtender defaults
 * DateRange to ThisMonth.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DateRangeType {
    AllTime,
    Today,
    Yesterday,
    ThisWeek,
    LastWeek,
    ThisMonth,
    LastMonth,
    ThisQuarter,
    LastQuarter,
    ThisYear,
    LastYear
}
