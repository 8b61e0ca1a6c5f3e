/*
 * Four week slots; Week1 has the numeric value 0 and Week4 the value 3.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ScheduleGroupWeekDefinitionWeekNumberType {
    Week1,
    Week2,
    Week3,
    Week4
}
