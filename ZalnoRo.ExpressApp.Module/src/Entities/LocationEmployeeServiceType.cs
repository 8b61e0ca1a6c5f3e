/*
 * Holds one employee's prices and pay terms for a service type at a single location, as a child
 * row aggregated under EmployeeServiceType. It stores alternative commission inputs side by side
 * (a dollar amount, a percentage and a tiered DynamicCommission) next to CommissionType, and
 * nothing here clears the others when the type changes. The uniqueness rule, counting IsDeleted,
 * allows one live row per employee service type and location.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// What an employee charges and earns for a service type at one studio.
    /// </summary>
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Location;EmployeeServiceType;IsDeleted")]
    public class LocationEmployeeServiceType : BaseObject
    {
        public LocationEmployeeServiceType(Session session) : base(session) { }

        EmployeeServiceType fEmployeeServiceType;
        [Association("EmployeeServiceTypeLocationEmployeeServiceType")]
        [RuleRequiredField(DefaultContexts.Save)]
        public EmployeeServiceType EmployeeServiceType
        {
            get => fEmployeeServiceType;
            set => SetPropertyValue(nameof(EmployeeServiceType), ref fEmployeeServiceType, value);
        }

        Location fLocation;
        /// <summary>
        /// Required on save; together with EmployeeServiceType it forms the key the uniqueness rule
        /// checks.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get => fLocation;
            set => SetPropertyValue(nameof(Location), ref fLocation, value);
        }

        decimal fAmount;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        ServiceTypeCommissionType fCommissionType;
        /// <summary>
        /// ImmediatePostData sends a new choice to the object as soon as it is picked, so the
        /// detail view can react without the editor losing focus first.
        /// </summary>
        [ImmediatePostData]
        public ServiceTypeCommissionType CommissionType
        {
            get => fCommissionType;
            set => SetPropertyValue(nameof(CommissionType), ref fCommissionType, value);
        }

        decimal fCommissionDollar;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CommissionDollar
        {
            get => fCommissionDollar;
            set => SetPropertyValue(nameof(CommissionDollar), ref fCommissionDollar, value);
        }

        /// <summary>
        /// A whole percentage: 60 means 60%.
        /// </summary>

        decimal fCommissionPercent;
        /// <summary>
        /// The save rule allows 0 to 100 inclusive, decimals included, e.g. 37.5.
        /// </summary>
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal CommissionPercent
        {
            get => fCommissionPercent;
            set => SetPropertyValue(nameof(CommissionPercent), ref fCommissionPercent, value);
        }

        /// <summary>
        /// A plain reference without an association, so a DynamicCommission keeps no collection of
        /// the rows using it, and its tiers are shared by every row that points to it.
        /// </summary>
        DynamicCommission fDynamicCommission;
        public DynamicCommission DynamicCommission
        {
            get => fDynamicCommission;
            set => SetPropertyValue(nameof(DynamicCommission), ref fDynamicCommission, value);
        }

        decimal fHourlyRate;
        /// <summary>
        /// Stored as plain decimals and only formatted as currency; no range rule applies, so a
        /// negative value passes on save.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyRate
        {
            get => fHourlyRate;
            set => SetPropertyValue(nameof(HourlyRate), ref fHourlyRate, value);
        }

        decimal fHourlyMinimum;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal HourlyMinimum
        {
            get => fHourlyMinimum;
            set => SetPropertyValue(nameof(HourlyMinimum), ref fHourlyMinimum, value);
        }

        decimal fAreaRate;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal AreaRate
        {
            get => fAreaRate;
            set => SetPropertyValue(nameof(AreaRate), ref fAreaRate, value);
        }

        /// <summary>
        /// Direction and interval are two independent enum fields; nothing here requires one to be
        /// set when the other is.
        /// </summary>
        TimeRoundingDirectionType fTimeRoundingDirection;
        public TimeRoundingDirectionType TimeRoundingDirection
        {
            get => fTimeRoundingDirection;
            set => SetPropertyValue(nameof(TimeRoundingDirection), ref fTimeRoundingDirection, value);
        }

        TimeRoundingIntervalType fTimeRoundingInterval;
        public TimeRoundingIntervalType TimeRoundingInterval
        {
            get => fTimeRoundingInterval;
            set => SetPropertyValue(nameof(TimeRoundingInterval), ref fTimeRoundingInterval, value);
        }
    }
}
