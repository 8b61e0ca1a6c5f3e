/*
 * Holds one set of licence, price, commission, hourly, area and time-rounding values to apply to
 * several service types at once. The class has no logic, checks or defaults: the date starts at
 * DateTime.MinValue, the decimals at 0 and ServiceTypes at null until the form fills them.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    /// <summary>
    /// Popup form for giving an employee several service types at once, with one set of licence,
    /// pricing and commission values for the current studio.
    /// </summary>
    [NonPersistent]
    public class EmployeeServiceTypeBatch
    {
        public IList<ServiceType> ServiceTypes { get; set; }

        public string LicenseNumber { get; set; }

        public DateTime LicenseExpirationDate { get; set; }

        /// <summary>
        /// The currency format changes only how the amount is shown, not the value stored.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Posted as soon as it changes, so editors that depend on the commission type update at
        /// once.
        /// </summary>
        [ImmediatePostData]
        public ServiceTypeCommissionType CommissionType { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CommissionDollar { get; set; }

        public decimal CommissionPercent { get; set; }

        public DynamicCommission DynamicCommission { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyRate { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyMinimum { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal AreaRate { get; set; }

        public TimeRoundingDirectionType TimeRoundingDirection { get; set; }

        public TimeRoundingIntervalType TimeRoundingInterval { get; set; }
    }
}
