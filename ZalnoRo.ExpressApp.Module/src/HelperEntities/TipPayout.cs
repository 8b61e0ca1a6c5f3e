/*
 * Non-persistent helper that totals an employee's unpaid tips at the current location for payout.
 * The employee, the cash-only and this-device-only flags, and an optional date range each trigger
 * RefreshData. RefreshData maps the dates to location open and close times, refilters Tips and
 * recomputes the total on the server. ObjectSpace must be set before Tips, Location or
 * AvailableEmployees is read. Setters refresh only once a PropertyChanged handler is attached.
 */
using System;
using System.ComponentModel;
using System.Linq;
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
    public class TipPayout : INotifyPropertyChanged
    {
        public TipPayout()
        {
            // By default all payment types are included; currentDeviceOnly keeps its default of
            // false, so tips from every device are included too.
            cashOnly = false;

            RefreshAvailableEmployees();
        }

        [Browsable(false)]
        public IObjectSpace ObjectSpace { get; set; }

        private bool cashOnly;
        [XafDisplayName("Cash Only")]
        [ImmediatePostData]
        public bool CashOnly
        {
            get { return cashOnly; }
            set
            {
                cashOnly = value;
                // Refresh runs only with a listener attached; values set before a view binds take
                // effect on the next change made through a setter.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CashOnly)));

                    RefreshData();
                }
            }
        }

        private bool currentDeviceOnly;
        [XafDisplayName("Payments from this device only")]
        [ImmediatePostData]
        public bool CurrentDeviceOnly
        {
            get { return currentDeviceOnly; }
            set
            {
                currentDeviceOnly = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CurrentDeviceOnly)));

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
        protected Entities.Location Location
        {
            get
            {
                if (fLocation == null)
                {
                    // Cached after the first read; the current location id from the security
                    // system is turned into a Guid through its string form.
                    fLocation = ObjectSpace.GetObjectByKey<Entities.Location>(new Guid(ZalnoRoSecuritySystem.CurrentLocationId.ToString()));
                }
                return fLocation;
            }
        }
        /// <summary>
        /// The adjusted bounds must be computed before TipsCriteria is read, since that property
        /// uses them. DateTime.MinValue on either date leaves that side open.
        /// </summary>
        private void RefreshData()
        {
            fAdjustedStartDate = DateTime.MinValue;
            fAdjustedEndDate = DateTime.MinValue;
            if (fStartDate > DateTime.MinValue)
            {
                fAdjustedStartDate = Location.GetLocationOpenTimeForDate(fStartDate);
            }
            if (fEndDate > DateTime.MinValue)
            {
                fAdjustedEndDate = Location.GetLocationCloseTimeForDate(fEndDate);
            }

            Tips.Criteria = TipsCriteria;

            GetPayoutAmount();
        }

        private CriteriaOperator TipsCriteria
        {
            get
            {
                // Matches nothing until the Tips collection exists and an employee is picked, so
                // the total is 0 in that state.
                if (tips == null || employee == null)
                    return CollectionSourceBase.EmptyCollectionCriteria;

                // Base filter: the chosen employee's tips on payments at the current location that
                // still have a positive payout balance.
                CriteriaOperator result = CriteriaOperator.Parse("[Payment.Location].Oid = CurrentLocationId() And Employee.Oid = ? And EmployeePayoutBalance > 0", employee.Oid);

                // Each enabled option ANDs one more condition onto the result, so every option can
                // only narrow the matched tips.
                if (cashOnly)
                {
                    result = new GroupOperator(GroupOperatorType.And, result, CriteriaOperator.Parse("Payment.PaymentType.BehaviorType = 'Cash'"));
                }

                if (currentDeviceOnly)
                {
                    // Compares the payment's recorded computer name with the machine name of the
                    // process running this code.
                    result = new GroupOperator(GroupOperatorType.And, result, new BinaryOperator("Payment.ComputerName", Environment.MachineName));
                }

                // Bounds use the location open time for StartDate and the close time for EndDate,
                // both compared against Payment.DateTime.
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
                    // The field is set before TipsCriteria is read so the null check there passes
                    // and the real filter is applied.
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
        /// The total is the server-side Sum(EmployeePayoutBalance) over the tips matched by
        /// TipsCriteria. For example, two tips with balances of 5.00 and 7.25 give 12.25.
        /// </summary>
        private void GetPayoutAmount()
        {
            payoutAmount = 0;

            payoutAmount += GetAmount<Entities.PaymentTip>("Sum(EmployeePayoutBalance)", TipsCriteria);

            payoutSubtotal = payoutAmount;

            payoutAmountText = NumberHelper.NumberToCurrencyText(payoutAmount, MidpointRounding.ToEven);

            // Reached only through RefreshData from a setter that has already checked for a
            // listener, so the event is non-null here.
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutSubtotal)));
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutAmount)));
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(PayoutAmountText)));
        }

        private decimal GetAmount<T>(string evaluationCriteria, CriteriaOperator criteria)
        {
            // The cast requires an XPObjectSpace; a null aggregate, as when nothing matches,
            // converts to 0.
            return Convert.ToDecimal(((XPObjectSpace)ObjectSpace).Session.Evaluate<T>(CriteriaOperator.Parse(evaluationCriteria), criteria));
        }

        public decimal PayoutSubtotal
        {
            get { return payoutSubtotal; }
        }

        /// <summary>
        /// Shares the "CashPayout" validation context. A zero total fails the greater-than-zero
        /// check.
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

            // Limits the lookup to active employees with an active link to the current location.
            AvailableEmployees.Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True");

            // Clears a chosen employee who is no longer in the filtered list; the setter then
            // refreshes the totals when a listener exists.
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

                // Recomputes the adjusted start bound and the total whenever the date changes
                // while a view is listening.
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
