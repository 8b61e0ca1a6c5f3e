using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class SchedulerHelper
    {
        /// <summary>
        /// Fills workTimes for one day of a location: first any overnight tail of the previous day,
        /// then the day's own hours. Entries are added to whatever the collection already holds; it
        /// is not cleared here.
        /// </summary>
        public static void GetWeekdayIntervals(Location location, DayOfWeek dayOfWeek, DevExpress.XtraScheduler.TimeOfDayIntervalCollection workTimes)
        {
            var weekday = SchedulerHelper.GetWeekdayInterval(location, dayOfWeek);
            var weekdayOfPreviousDay = SchedulerHelper.GetWeekdayInterval(location, SchedulerHelper.GetPreviousDayOfWeek(dayOfWeek));

            // check if the previous day has an interval that extends into the current day
            if (weekdayOfPreviousDay.End.Days > 0)
            {
                // add the day start (12 am) to the difference
                workTimes.Add(new DevExpress.XtraScheduler.TimeOfDayInterval(new TimeSpan(0, 0, 0, 0), weekdayOfPreviousDay.End.Add(new TimeSpan(-1, 0, 0, 0))));
            }

            // check if the interval is within 0 - 24 hours (by some odd chance someone put a startinterval or endinterval to outside of 0-24hour)
            if (weekday.Start > TimeSpan.Parse("0.00:00:00") && weekday.End > TimeSpan.Parse("0.00:00:00"))
            {
                // A day opening exactly at midnight has Start zero and is not added by the check
                // above.
                workTimes.Add(new DevExpress.XtraScheduler.TimeOfDayInterval(weekday.Start, weekday.End));
            }
        }

        /// <summary>
        /// Relies on DayOfWeek running Sunday = 0 to Saturday = 6, so only Sunday needs to wrap.
        /// </summary>
        public static DayOfWeek GetPreviousDayOfWeek(DayOfWeek dayOfWeek)
        {
            if(dayOfWeek > 0)
            {
                // if its not sunday simply return the previous day
                return (DayOfWeek)dayOfWeek - 1;
            }
            else
            {
                // if its sunday then return saturday
                return DayOfWeek.Saturday;
            }
        }

        /// <summary>
        /// Gets the weeknumbertype according to a dateTime, based on the number of whole weeks between
        /// the rotation start date and the first day of the week of dateTime.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static ScheduleGroupWeekDefinitionWeekNumberType GetCurrentScheduleGroupWeekType(
            ScheduleGroup scheduleGroup, DateTime dateTime)
        {
            // The count below is the absolute number of whole weeks, so a date two weeks before
            // the rotation start gets the same cycle as one two weeks after.
            var rotationStart = scheduleGroup.RotationStartDate;
            // Weeks start on Sunday, see GetFirstDayOfWeek.
            var startWeekFromDayInWeek = GetFirstDayOfWeek(dateTime);

            int differenceInWeeksToFirstDayOfWeek = 0;
            if (rotationStart <= startWeekFromDayInWeek)
            {
                // employee rotation started before or on the first day of this week
                differenceInWeeksToFirstDayOfWeek = (int)(
                    (startWeekFromDayInWeek - rotationStart).TotalDays / 7);
            }
            else
            {
                // employee rotation definitions start after the start of this week
                differenceInWeeksToFirstDayOfWeek = (int)(
                    (rotationStart - startWeekFromDayInWeek).TotalDays / 7);
            }

            // get the difference of weeks to know the cycle number
            var cycleNumber = scheduleGroup.WeekDefinitions.Count > 0
                ? differenceInWeeksToFirstDayOfWeek % scheduleGroup.WeekDefinitions.Count
                : 0;

            // +1 since the cycle number starts at 0 and the enum names start at Week1
            return (ScheduleGroupWeekDefinitionWeekNumberType)Enum.Parse(
                typeof(ScheduleGroupWeekDefinitionWeekNumberType), "Week" + (cycleNumber + 1).ToString());
        }

        /// <summary>
        /// Reads the InOn&lt;DayOfWeek&gt; member from the matching week definition, or from the
        /// employee itself when there is no rotation. The member names must match DayOfWeek names
        /// exactly.
        /// </summary>
        public static bool IsDateTimeLocationEmployeeWorkDay(LocationEmployee locationEmployee, DateTime dateTime)
        {
            if (locationEmployee.ScheduleGroup != null)
            {
                var weekType = GetCurrentScheduleGroupWeekType(locationEmployee.ScheduleGroup, dateTime);
                var foundWeekDefinition = locationEmployee.Session.FindObject<ScheduleGroupWeekDefinition>(
                            new DevExpress.Data.Filtering.GroupOperator(
                                DevExpress.Data.Filtering.GroupOperatorType.And,
                                new DevExpress.Data.Filtering.BinaryOperator(
                                    "ScheduleGroup.Oid",
                                    locationEmployee.ScheduleGroup.Oid),
                                new DevExpress.Data.Filtering.BinaryOperator(
                                    "WeekNumberType",
                                    weekType))
                            );
                if (foundWeekDefinition != null)
                {
                    // A null member value converts to false, meaning not a work day.
                    return Convert.ToBoolean(
                        foundWeekDefinition.GetMemberValue(string.Format("InOn{0}", dateTime.DayOfWeek)));
                }
            }
            else
            {
                return Convert.ToBoolean(locationEmployee.GetMemberValue(string.Format("InOn{0}", dateTime.DayOfWeek)));
            }

            // no week definition found for the rotation, default to a work day
            return true;
        }

        /// <summary>
        /// weekDay selects the In/Out members, while dateTime only picks the rotation week; the two
        /// are not checked against each other.
        /// </summary>
        public static DevExpress.XtraScheduler.TimeOfDayInterval GetLocationEmployeeWeekdayInterval(
            LocationEmployee locationEmployee, DayOfWeek weekDay, DateTime dateTime)
        {
            TimeSpan startInterval = TimeSpan.MinValue, endInterval = TimeSpan.MinValue;

            /* we wanna check if the location employee has a rotation with a definition for the weekday the user selected.
                * The definition is based on which week the dateTime param falls into. 
                * The rotation will give us which "cycle number" the week in question falls into.
                * With a cycle number we query the definition assigned to the employee, if any. Example:
                * Employee has a rotation of 3cycles, week of 2011-11-02 falls on cycle number 1. 
                * We query the definitions assigned which contain the rotation and the cycle number:
                *     -> if we found a definition we use those weekday times. 
                *     -> if the employee has no rotation we use the "default" values.
                 * keep in mind at the end of the schedule group's definition list we loop, so he begins again w/ cycle 1.
            */
            object weekDayStart = null, weekDayEnd = null;
            if (locationEmployee.ScheduleGroup != null)
            {
                // we got rotation, find the cycle number of the week parameter that we are checking
                var weekType = GetCurrentScheduleGroupWeekType(locationEmployee.ScheduleGroup, dateTime);

                // now that we got the cycle number lets find the weekdefinition assigned to the 
                // user which matches the necessary data
                var foundWeekDefinition = locationEmployee.Session.FindObject<ScheduleGroupWeekDefinition>(
                            new DevExpress.Data.Filtering.GroupOperator(
                                DevExpress.Data.Filtering.GroupOperatorType.And,
                                new DevExpress.Data.Filtering.BinaryOperator(
                                    "ScheduleGroup.Oid",
                                    locationEmployee.ScheduleGroup.Oid),
                                new DevExpress.Data.Filtering.BinaryOperator(
                                    "WeekNumberType",
                                    weekType))
                            );

                // With a rotation but no matching definition, both values stay null and the result
                // is a 0:00 to 0:00 interval.
                if (foundWeekDefinition != null)
                {
                    // gotcha! use the found definition version
                    weekDayStart = foundWeekDefinition.GetMemberValue(string.Format("{0}In", weekDay));
                    weekDayEnd = foundWeekDefinition.GetMemberValue(string.Format("{0}Out", weekDay));
                }
            }
            else
            {
                // no rotation so let's use the default hours
                weekDayStart = locationEmployee.GetMemberValue(string.Format("{0}In", weekDay));
                weekDayEnd = locationEmployee.GetMemberValue(string.Format("{0}Out", weekDay));
            }

            // let's take it to where its null-safe

            var intervalStart = DateTime.MinValue;
            var intervalEnd = DateTime.MinValue;

            if (weekDayStart != null)
            {
                // The casts assume the In/Out members hold DateTime values; only the time of day
                // is used.
                intervalStart = (DateTime)weekDayStart;

                // An end is only read when a start exists, so a missing start also discards the
                // end.
                if (weekDayEnd != null)
                {
                    intervalEnd = (DateTime)weekDayEnd;
                }
            }

            startInterval = intervalStart.TimeOfDay;

            // if its end time is earlier than the start time then its pushed into the next day
            if (intervalEnd.TimeOfDay < intervalStart.TimeOfDay)
            {
                // An end earlier than the start is taken as after midnight, e.g. 22:00 to 03:00
                // gives End 1.03:00.
                endInterval = intervalEnd.TimeOfDay.Add(new TimeSpan(1, 0, 0, 0));
            }
            else
            {
                endInterval = intervalEnd.TimeOfDay;
            }

            return new DevExpress.XtraScheduler.TimeOfDayInterval(startInterval, endInterval);
        }

        /// <summary>
        /// Same null handling and overnight rule as GetLocationEmployeeWeekdayInterval, using the
        /// location's &lt;Day&gt;Open/&lt;Day&gt;Close members.
        /// </summary>
        public static DevExpress.XtraScheduler.TimeOfDayInterval GetWeekdayInterval(Location location, DayOfWeek weekDay)
        {
            TimeSpan startInterval = TimeSpan.MinValue, endInterval = TimeSpan.MinValue;
            var weekDayOpened = location.GetMemberValue(string.Format("{0}Open", weekDay));
            var weekDayClosed = location.GetMemberValue(string.Format("{0}Close", weekDay));


            // let's take it to where its null-safe

            var intervalStart = DateTime.MinValue;
            var intervalEnd = DateTime.MinValue;

            if (weekDayOpened != null)
            {
                intervalStart = (DateTime)weekDayOpened;

                if (weekDayClosed != null)
                {
                    intervalEnd = (DateTime)weekDayClosed;
                }
            }

            startInterval = intervalStart.TimeOfDay;

            // if its end time is earlier than the start time then its pushed into the next day
            if (intervalEnd.TimeOfDay < intervalStart.TimeOfDay)
            {
                endInterval = intervalEnd.TimeOfDay.Add(new TimeSpan(1, 0, 0, 0));
            }
            else
            {
                endInterval = intervalEnd.TimeOfDay;
            }

            return new DevExpress.XtraScheduler.TimeOfDayInterval(startInterval, endInterval);
        }

        public static void AddWorkDays(DevExpress.XtraScheduler.SchedulerControl scheduler, Location location)
        {
            // BeginUpdate/EndUpdate wrap the Clear and the Adds so the scheduler refreshes once.
            scheduler.WorkDays.BeginUpdate();
            scheduler.WorkDays.Clear();

            var enumDaysOfWeek = Enum.GetValues(typeof(DayOfWeek));

            foreach (var dayOfWeek in enumDaysOfWeek)
            {
                if (IsWorkDay(location, (DayOfWeek)dayOfWeek))
                {
                    // Maps by name, so it depends on the WeekDays names matching the DayOfWeek
                    // names.
                    scheduler.WorkDays.Add((DevExpress.XtraScheduler.WeekDays)Enum.Parse(typeof(DevExpress.XtraScheduler.WeekDays), dayOfWeek.ToString()));
                }
            }

            scheduler.WorkDays.EndUpdate();
        }

        /// <summary>
        /// Any failure, including a missing OpenOn&lt;Day&gt; member or a null value in the cast,
        /// counts as a closed day.
        /// </summary>
        public static bool IsWorkDay(Location location, DayOfWeek dayOfWeek)
        {
            try
            {
                return (bool)location.GetMemberValue(string.Format("OpenOn{0}", dayOfWeek))
                    || DoesPreviousDayCarryOver(location, dayOfWeek);
            }
            catch (DevExpress.Data.Filtering.Exceptions.InvalidPropertyPathException)
            {
                // some clients wont have this setting
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool DoesPreviousDayCarryOver(Location location, DayOfWeek dayOfWeek)
        {
            var weekDayBeforeDayOfWeek = GetPreviousDayOfWeek(dayOfWeek);
            var weekdayOfPreviousDay = SchedulerHelper.GetWeekdayInterval(location, weekDayBeforeDayOfWeek);
            // Strictly greater, so a previous day closing exactly at midnight does not make this a
            // work day.
            if(weekdayOfPreviousDay.End > TimeSpan.Parse("1.00:00:00"))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns midnight of the Sunday on or before dayInWeek; at most six steps back.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek)
        {
            DayOfWeek firstDay = DayOfWeek.Sunday;
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }
    }
}
