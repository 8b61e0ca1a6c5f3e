/*
 * Non-persistent helper for paying out an employee's cash owed from services and cash tips at the
 * current location. Choosing an employee, the two include flags and an optional date range feeds
 * RefreshData. RefreshData turns the dates into location open and close times, refilters the
 * Services and Tips collections, and recomputes the total. The total is summed on the server and
 * turned into currency text. ObjectSpace must be set before the collections or amounts are
 * touched. Each setter refreshes only when a PropertyChanged handler is attached, that is, once a
 * view is bound.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo.DB;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Helpers;
using DevExpress.ExpressApp.Model;
using DevExpress.Data.Filtering;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [NonPersistent]
    [ImageName("Action_Payment_CashPayout")]
    public class CashPayout : INotifyPropertyChanged
    {
        public CashPayout()
        {
            payoutServices = true;
            payoutTips = true;

            RefreshAvailableEmployees();
        }

        /// <summary>
        /// Required by Location, Services, Tips, AvailableEmployees and GetAmount; must be an
        /// XPObjectSpace for the server-side sums.
        /// </summary>
        [Browsable(false)]
        public IObjectSpace ObjectSpace { get; set; }

        private bool payoutServices;
        [XafDisplayName("Payout Cash Services")]
        [ImmediatePostData]
        public bool PayoutServices
        {
            get { return payoutServices; }
            set
            {
                payoutServices = value;
                // Refresh runs only with a listener attached, so values set before a view binds
                // are stored but not applied until a later change.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(PayoutServices)));

                    RefreshData();
                }
            }
        }

        private bool payoutTips;
        [XafDisplayName("Payout Cash Tips")]
        [ImmediatePostData]
        public bool PayoutTips
        {
            get { return payoutTips; }
            set
            {
                payoutTips = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(PayoutTips)));

                    RefreshData();
                }
            }
        }

        private Entities.Employee employee;
        [DataSourceProperty(nameof(AvailableEmployees))]
        [ImmediatePostData]
        [RuleRequiredField(TargetContextIDs = "CashPayout")]
        public Entities.Employee Employee
        {
            get { return employee; }
            set
            {
                employee = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Employee)));

                    RefreshData();
                }
            }
        }

        private System.DateTime fAdjustedStartDate;
        private System.DateTime fAdjustedEndDate;
        private Entities.Location fLocation;
        /// <summary>
        /// Loaded once from the security system's current location id, which is converted to a Guid
        /// through its string form, and then cached for the object's lifetime.
        /// </summary>
        protected Entities.Location Location
        {
            get
            {
                if (fLocation == null)
                {
                    fLocation = ObjectSpace.GetObjectByKey<Entities.Location>(new Guid(ZalnoRoSecuritySystem.CurrentLocationId.ToString()));
                }
                return fLocation;
            }
        }
        /// <summary>
        /// Recomputes the date bounds first, because both criteria properties read the adjusted
        /// fields. It then reapplies the filters and finally the totals.
        /// </summary>
        private void RefreshData()
        {
            fAdjustedStartDate = DateTime.MinValue;
            fAdjustedEndDate = DateTime.MinValue;
            // DateTime.MinValue means no date was chosen; an unset start or end leaves that side
            // of the range open.
            if (fStartDate > DateTime.MinValue)
            {
                fAdjustedStartDate = Location.GetLocationOpenTimeForDate(fStartDate);
            }
            if (fEndDate > DateTime.MinValue)
            {
                fAdjustedEndDate = Location.GetLocationCloseTimeForDate(fEndDate);
            }

            // Reading Services and Tips here creates the collections on first use, so the null
            // checks in the criteria properties pass afterwards.
            Services.Criteria = ServicesCriteria;
            Tips.Criteria = TipsCriteria;

            GetPayoutAmount();
        }

        /// <summary>
        /// Selects the chosen employee's services at the current location that still have a
        /// positive payout balance and positive available cash payout, optionally within the
        /// adjusted date range on StartOn.
        /// </summary>
        private CriteriaOperator ServicesCriteria
        {
            get
            {
                // Returns a criteria that matches nothing when the collection does not exist yet,
                // no employee is chosen, or services are excluded; the services sum then comes out
                // as 0.
                if (services == null || employee == null || !payoutServices)
                    return CollectionSourceBase.EmptyCollectionCriteria;

                CriteriaOperator result = CriteriaOperator.Parse("Location.Oid = CurrentLocationId() And Employee.Oid = ? And EmployeePayoutBalance > 0 And AvailableCashPayout > 0", employee.Oid);

                if (fAdjustedStartDate > DateTime.MinValue)
                {
                    result = new GroupOperator(GroupOperatorType.And, result, CriteriaOperator.Parse("StartOn >= ?", fAdjustedStartDate));
                }
                if (fAdjustedEndDate > DateTime.MinValue)
                {
                    result = new GroupOperator(GroupOperatorType.And, result, CriteriaOperator.Parse("StartOn <= ?", fAdjustedEndDate));
                }

                return result;
            }
        }

        private XPCollection<Entities.Service> services;
        public XPCollection<Entities.Service> Services
        {
            get
            {
                if (services == null)
                {
                    // The field is assigned before ServicesCriteria is read, so the criteria sees
                    // a non-null collection and builds the real filter.
                    services = (XPCollection<Entities.Service>)ObjectSpace.GetObjects<Entities.Service>();
                    services.Criteria = ServicesCriteria;
                }
                return services;
            }
        }

        private CriteriaOperator TipsCriteria
        {
            get
            {
                // Same empty-result rule as ServicesCriteria. The tips filter also requires the
                // payment to be of the Cash behavior type and compares dates on Payment.DateTime.
                if (tips == null || employee == null || !payoutTips)
                    return CollectionSourceBase.EmptyCollectionCriteria;

                CriteriaOperator result = CriteriaOperator.Parse("[Payment.Location].Oid = CurrentLocationId() And Employee.Oid = ? And EmployeePayoutBalance > 0 And Payment.PaymentType.BehaviorType = 'Cash'", employee.Oid);

                if (fAdjustedStartDate > DateTime.MinValue)
                {
                    result = new GroupOperator(GroupOperatorType.And, result, CriteriaOperator.Parse("Payment.DateTime >= ?", fAdjustedStartDate));
                }
                if (fAdjustedEndDate > DateTime.MinValue)
                {
                    result = new GroupOperator(GroupOperatorType.And, result, CriteriaOperator.Parse("Payment.DateTime <= ?", fAdjustedEndDate));
                }

                return result;
            }
        }

        private XPCollection<Entities.PaymentTip> tips;
        public XPCollection<Entities.PaymentTip> Tips
        {
            get
            {
                if (tips == null)
                {
                    tips = (XPCollection<Entities.PaymentTip>)ObjectSpace.GetObjects<Entities.PaymentTip>();
                    tips.Criteria = TipsCriteria;
                }
                return tips;
            }
        }

        private decimal payoutSubtotal;
        private decimal payoutAmount;
        private string payoutAmountText;
        /// <summary>
        /// Total = sum of AvailableCashPayout over matching services + sum of EmployeePayoutBalance
        /// over matching tips. For example, 40.00 from services and 12.50 from tips gives 52.50.
        /// </summary>
        private void GetPayoutAmount()
        {
            payoutAmount = 0;

            payoutAmount += GetAmount<Entities.Service>("Sum(AvailableCashPayout)", ServicesCriteria);
            payoutAmount += GetAmount<Entities.PaymentTip>("Sum(EmployeePayoutBalance)", TipsCriteria);

            payoutSubtotal = payoutAmount;

            // Midpoint values are rounded to even in the text form, while PayoutAmount keeps the
            // unrounded decimal.
            payoutAmountText = NumberHelper.NumberToCurrencyText(payoutAmount, MidpointRounding.ToEven);

            // Only reached through RefreshData from a setter that has already checked for a
            // listener, so the event is non-null here.
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutSubtotal)));
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutAmount)));
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutAmountText)));
        }

        /// <summary>
        /// Evaluates an aggregate such as "Sum(AvailableCashPayout)" on the session over rows of T
        /// matching criteria. A null result, as from an empty match, converts to 0.
        /// </summary>
        private decimal GetAmount<T>(string evaluationCriteria, CriteriaOperator criteria)
        {
            return Convert.ToDecimal(((XPObjectSpace)ObjectSpace).Session.Evaluate<T>(CriteriaOperator.Parse(evaluationCriteria), criteria));
        }

        public decimal PayoutSubtotal
        {
            get { return payoutSubtotal; }
        }

        /// <summary>
        /// Validation in the "CashPayout" context rejects a payout whose total is zero.
        /// </summary>
        [XafDisplayName("Payout Total Amount")]
        [RuleValueComparison(null, "CashPayout", ValueComparisonType.GreaterThan, 0)]
        public decimal PayoutAmount
        {
            get { return payoutAmount; }
        }

        [XafDisplayName("Payout Total Amount Text")]
        public string PayoutAmountText
        {
            get { return payoutAmountText; }
        }

        private XPCollection<Entities.Employee> availableEmployees;
        [Browsable(false)]
        public XPCollection<Entities.Employee> AvailableEmployees
        {
            get
            {
                // Created lazily with only UserName displayable, and the binding behavior set so
                // the lookup does not allow adding or removing items; the location filter is
                // applied right after.
                if (availableEmployees == null)
                {
                    availableEmployees = (XPCollection<Entities.Employee>)ObjectSpace.GetObjects<Entities.Employee>();
                    availableEmployees.DisplayableProperties = "UserName";
                    availableEmployees.BindingBehavior = CollectionBindingBehavior.AllowNone;
                    RefreshAvailableEmployees();
                }
                return availableEmployees;
            }
        }
        private void RefreshAvailableEmployees()
        {
            if (availableEmployees == null)
                return;

            // Keeps only active employees that have an active link to the current location.
            AvailableEmployees.Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True");

            // A selected employee who falls outside the filtered list is cleared through the
            // setter, which also refreshes the totals when a view is listening.
            if (Employee != null && availableEmployees.IndexOf(Employee) == -1)
                Employee = null;
        }

        private DateTime fStartDate;
        [ImmediatePostData]
        public DateTime StartDate
        {
            get
            {
                return fStartDate;
            }
            set
            {
                fStartDate = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(StartDate)));

                    RefreshData();
                }
            }
        }

        private DateTime fEndDate;
        [ImmediatePostData]
        public DateTime EndDate
        {
            get
            {
                return fEndDate;
            }
            set
            {
                fEndDate = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(EndDate)));

                    RefreshData();
                }
            }
        }

#region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
#endregion
    }
}
