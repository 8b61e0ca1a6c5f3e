using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraScheduler;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.Common.Win.Helpers
{
    /// <summary>
    /// Gives the scheduler the studio's work days and hours: an employee's column shows that
    /// employee's hours at the location on the days they work, every other column the location's
    /// opening hours. Off-hours time cells get a hatch over their default look.
    /// </summary>
    public class XtraSchedulerHelper : IDisposable
    {
        readonly IObjectSpace objectSpace;
        readonly Location location;
        readonly Dictionary<object, LocationEmployee> locationEmployees = new Dictionary<object, LocationEmployee>();

        public XtraSchedulerHelper(IObjectSpace objectSpace, Location location)
        {
            this.objectSpace = objectSpace;
            this.location = location;
        }

        public void AddWorkDays(SchedulerControl schedulerControl, Location location)
        {
            SchedulerHelper.AddWorkDays(schedulerControl, location);
        }

        public void QueryWorkTime(object sender, QueryWorkTimeEventArgs e)
        {
            var date = e.Interval.Start;
            var locationEmployee = GetLocationEmployee(e.Resource);
            if (locationEmployee == null)
            {
                SchedulerHelper.GetWeekdayIntervals(location, date.DayOfWeek, e.WorkTimes);
            }
            else if (SchedulerHelper.IsDateTimeLocationEmployeeWorkDay(locationEmployee, date))
            {
                e.WorkTimes.Add(SchedulerHelper.GetLocationEmployeeWeekdayInterval(locationEmployee, date.DayOfWeek, date));
            }
        }

        /// <summary>
        /// Cells are told by the time interval they show.
        /// </summary>
        public void CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            if (!(e.ObjectInfo is TimeInterval interval))
                return;
            var workTimes = new TimeOfDayIntervalCollection();
            SchedulerHelper.GetWeekdayIntervals(location, interval.Start.DayOfWeek, workTimes);
            var start = interval.Start.TimeOfDay;
            if (workTimes.Any(w => start >= w.Start && start < w.End))
                return;
            e.DrawDefault();
            using (var brush = new HatchBrush(HatchStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(40, System.Drawing.Color.Gray), System.Drawing.Color.Transparent))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The resource's employee at this location, looked up once per resource.
        /// </summary>
        LocationEmployee GetLocationEmployee(Resource resource)
        {
            if (resource?.Id == null || !Guid.TryParse(resource.Id.ToString(), out Guid employeeId))
                return null;
            if (!locationEmployees.TryGetValue(employeeId, out LocationEmployee locationEmployee))
            {
                locationEmployee = objectSpace.FindObject<LocationEmployee>(CriteriaOperator.Parse("Employee.Oid = ? And Location.Oid = ?", employeeId, location.Oid));
                locationEmployees[employeeId] = locationEmployee;
            }
            return locationEmployee;
        }

        public void Dispose()
        {
            locationEmployees.Clear();
        }
    }
}
