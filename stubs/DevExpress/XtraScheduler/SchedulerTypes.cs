// Stand-in for DevExpress XtraScheduler (not served by any registry): work-time intervals,
// work days and the scheduler control as plain holders of what the code sets.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public partial class TimeOfDayInterval
    {
        public TimeOfDayInterval(TimeSpan start, TimeSpan end)
        {
            Start = start;
            End = end;
        }

        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public TimeSpan Duration { get { return End - Start; } }
    }

    public class TimeOfDayIntervalCollection : List<TimeOfDayInterval> { }

    [Flags]
    public enum WeekDays
    {
        Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
        WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        WeekendDays = Sunday | Saturday,
        EveryDay = WorkDays | WeekendDays
    }

    public class WorkDaysCollection : List<WeekDays>
    {
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public enum SchedulerGroupType { None, Date, Resource }

    public partial class SchedulerControl : Control
    {
        public WorkDaysCollection WorkDays { get; } = new WorkDaysCollection();
    }
}
