/*
 * Commission period modes; the explicit values step by ten, so reordering the members does not
 * change their numbers.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum DynamicCommissionMode {
    Day = 0,
    DayForward = 10,
    WeekToDate = 20,
    WeekForward = 30
}
