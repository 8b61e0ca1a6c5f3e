/*
 * Records one employee's clock-in and clock-out at a location and works out the hours and pay for
 * that shift. A new entry is stamped with the current time, the current location and the current
 * user. Setting Employee or Location re-reads the hourly rate from the matching LocationEmployee
 * record. Changing either clock time or the rate recomputes the stored TotalHours and TotalAmount.
 * These recalculations are skipped while the object is loading or saving, so persisted values are
 * not overwritten by current data.
 */
using System;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [VisibleInReports()]
    [ModelDefault("Caption", "Time Clock Entry")]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()")]
    [EntityVisibilityCriteria("[Employee].Oid = CurrentUserId()")]
    [ImageName("BO_EmployeeTimeEntry")]
    [RuleCombinationOfPropertiesIsUnique(ContextIDs = DefaultContexts.Save, Properties = "Location;Employee;ClockOutDateTime", 
        TargetCriteria = "ClockOutDateTime is null", SkipNullOrEmptyValues = false, CustomMessageTemplate = "Cannot create a new time entry before employee has been clocked-out in another time entry.")]
    public class EmployeeTimeEntry : BaseObject
    {
        private Employee fEmployee;
        private Location fLocation;
        /// <summary>
        /// DateTime.MinValue in either clock field means "not set", and every calculation below
        /// tests for it before using the value.
        /// </summary>
        private DateTime fClockInDateTime;
        private DateTime fClockOutDateTime;
        private decimal fHourlyRate;
        /// <summary>
        /// Stored under the TotalHours column and exposed read-only through TotalHours; only
        /// UpdateTotalHoursAndAmount writes it.
        /// </summary>
        [Persistent("TotalHours")]
        protected internal double fTotalHours;
        [Persistent("TotalAmount")]
        protected internal decimal fTotalAmount;
        public EmployeeTimeEntry(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Goes through the setter, so seconds are dropped; ClockOutDateTime is still MinValue,
            // so no totals are computed yet.
            ClockInDateTime = DateTime.Now;

            // Each of these setters calls UpdateHourlyRate. After the Location line the rate is 0
            // because Employee is still null; the Employee line then looks up the real rate.
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            Employee = Session.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
        }

        #region Properties
        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        [DataSourceCriteria("[IsActive] = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True] And !IsBuiltInAccount")]
        public Employee Employee
        {
            get => fEmployee;
            set
            {
                SetPropertyValue(nameof(Employee), ref fEmployee, value);

                // Without this guard, reloading a saved entry would replace the rate captured at
                // entry time with the LocationEmployee rate as it stands now.
                if (!IsSaving && !IsLoading)
                {
                    UpdateHourlyRate();
                }
            }
        }

        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public Location Location
        {
            get => fLocation;
            set
            {
                SetPropertyValue(nameof(Location), ref fLocation, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateHourlyRate();
                }
            }
        }
        /// <summary>
        /// Writes fHourlyRate directly rather than through HourlyRate, so TotalAmount is not
        /// recalculated here. A missing employee, missing location or missing LocationEmployee
        /// record all give a rate of 0.
        /// </summary>
        private void UpdateHourlyRate()
        {
            if (fLocation != null && fEmployee != null)
            {
                // Find if a location employee record exitsts for the selected employee and location.

                var locationEmployee = Session.FindObject<LocationEmployee>(new GroupOperator(
                    new BinaryOperator("Location", fLocation),
                    new BinaryOperator("Employee", fEmployee)
                    ));

                // Update the employee's hourly rate at time of entry.
                if (locationEmployee != null)
                {
                    fHourlyRate = locationEmployee.HourlyRate;
                    OnChanged(nameof(HourlyRate));
                }
                else
                {
                    fHourlyRate = 0;
                    OnChanged(nameof(HourlyRate));
                }
            }
            else
            {
                fHourlyRate = 0;
                OnChanged(nameof(HourlyRate));
            }
        }

        [RuleRequiredField(ContextIDs = DefaultContexts.Save)]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Clock-in Date/Time")]
        [Indexed]
        public DateTime ClockInDateTime
        {
            get => fClockInDateTime;
            set
            {
                // The stored value has its seconds cut off, but the guard below tests the
                // untruncated value.
                SetPropertyValue(nameof(ClockInDateTime), ref fClockInDateTime, DateTimeWithoutSeconds(value));

                if (!IsSaving && !IsLoading && value > DateTime.MinValue && fClockOutDateTime > DateTime.MinValue)
                {
                    UpdateTotalHoursAndAmount();
                }
            }
        }

        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Clock-out Date/Time")]
        public DateTime ClockOutDateTime
        {
            get => fClockOutDateTime;
            set
            {
                SetPropertyValue(nameof(ClockOutDateTime), ref fClockOutDateTime, DateTimeWithoutSeconds(value));

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalHoursAndAmount();
                }
            }
        }
        private void UpdateTotalHoursAndAmount()
        {
            // Example: clock-in 09:00 and clock-out 17:30 give a span of 8.5 hours; at a rate of
            // 20 the amount is 8.5 × 20 = 170.
            if (fClockInDateTime > DateTime.MinValue && fClockOutDateTime > DateTime.MinValue)
            {
                // Calculate total hours

                var timeSpan = fClockOutDateTime.Subtract(fClockInDateTime);
                fTotalHours = timeSpan.TotalHours;
                OnChanged(nameof(TotalHours));

                // Calculate total amount based on hourly rate
                fTotalAmount = (decimal)fTotalHours * fHourlyRate;
                OnChanged(nameof(TotalAmount));
            }
        }

        /// <summary>
        /// Hours elapsed on a shift still open, recomputed from DateTime.Now on each read and never
        /// stored. For example, clock-in 08:00 read at 10:45 gives 2.75; once clocked out it
        /// returns 0.
        /// </summary>
        [Browsable(false)]
        public double CurrentHours
        {
            get
            {
                if (fClockOutDateTime > DateTime.MinValue)
                {
                    return 0;
                }
                else
                {
                    var timeSpan = DateTime.Now.Subtract(fClockInDateTime);
                    return timeSpan.TotalHours;
                }
            }
        }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyRate
        {
            get => fHourlyRate;
            set
            {
                SetPropertyValue(nameof(HourlyRate), ref fHourlyRate, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalHoursAndAmount();
                }
            }
        }

        /// <summary>
        /// The alias points at the field, so criteria and reports read the stored column instead of
        /// recomputing.
        /// </summary>
        [PersistentAlias("fTotalHours")]
        [ModelDefault("DisplayFormat", "{0:n3}")]
        [ModelDefault("EditMask", "n3")]
        public double TotalHours => fTotalHours;

        [PersistentAlias("fTotalAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalAmount => fTotalAmount;

        /// <summary>
        /// Saving is blocked with the message shown on ClockOutDateTime when clock-out is earlier
        /// than clock-in.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The clock-out date/time must be greater than the clock-in date/time", UsedProperties = "ClockOutDateTime")]
        protected bool IsClockOutTimeValid => ClockInDateTime <= ClockOutDateTime;

        #endregion

        /// <summary>
        /// Builds a new value with seconds and any fraction of a second removed. For example,
        /// 14:37:52.3 becomes 14:37:00.
        /// </summary>
        private DateTime DateTimeWithoutSeconds(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
        }
    }
}
