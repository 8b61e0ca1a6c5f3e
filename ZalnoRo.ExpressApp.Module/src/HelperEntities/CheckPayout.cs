/*
 * Gathers everything the chosen employee is still owed at the current location for a payout form:
 * six filtered XPO collections and a total computed on the data store. Employee, StartDate and
 * EndDate feed GetCriteria, and each collection property rebuilds its filter from them on every
 * read. PayoutAmount sums over those same filters instead of loading rows. Changing any of the
 * three raises change notifications for every list and both totals, so bound editors read them
 * again.
 */
using System;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    /// <summary>
    /// Non-persistent form for paying one employee everything still owed at the current location
    /// by check or another payment type: services, tips, invoice items, special orders and deposit
    /// shares, less the refunds the employee pays back. ObjectSpace must be set to an XPO object
    /// space before any data property is read.
    /// </summary>
    [NonPersistent]
    [ImageName("Action_Payment_CheckPayout")]
    public class CheckPayout : INotifyPropertyChanged
    {
        /// <summary>
        /// Must be an XPObjectSpace, because GetCollection and Sum cast to XPO types.
        /// </summary>
        [Browsable(false)]
        public IObjectSpace ObjectSpace { get; set; }

        private Entities.Employee employee;
        /// <summary>
        /// The lookup is limited to AvailableEmployees and posts its value at once, so the lists
        /// refresh while the form is open; the setter goes through Changed.
        /// </summary>
        [DataSourceProperty(nameof(AvailableEmployees))]
        [ImmediatePostData]
        [RuleRequiredField(TargetContextIDs = "CheckPayout")]
        public Entities.Employee Employee
        {
            get { return employee; }
            set { employee = value; Changed(nameof(Employee)); }
        }

        /// <summary>
        /// DateTime.MinValue, the default, leaves the period without a start; EndDate works the
        /// same way at the other end.
        /// </summary>
        private DateTime startDate;
        [ImmediatePostData]
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; Changed(nameof(StartDate)); }
        }

        private DateTime endDate;
        [ImmediatePostData]
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; Changed(nameof(EndDate)); }
        }

        private Entities.PaymentType paymentType;
        /// <summary>
        /// The lookup offers types accepted as payment plus those whose behaviour is Check.
        /// PaymentType and Reference raise only their own change, because no list depends on them.
        /// </summary>
        [DataSourceCriteria("AcceptedAsPayment = True Or BehaviorType = 'Check'")]
        public Entities.PaymentType PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PaymentType))); }
        }

        private string reference;
        [XafDisplayName("Check Number / Reference")]
        public string Reference
        {
            get { return reference; }
            set { reference = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Reference))); }
        }

        /// <summary>
        /// Fetched from the object space on each read, and used only when a date bound is set.
        /// </summary>
        private Entities.Location Location => ObjectSpace.GetObjectByKey<Entities.Location>(ZalnoRoSecuritySystem.CurrentLocationId);

        /// <summary>
        /// Unpaid rows of the employee at the current location whose date falls in the period; the
        /// period starts at the location's opening time on the start date and ends at its closing
        /// time on the end date. An unset date leaves that side open.
        /// </summary>
        private CriteriaOperator GetCriteria(string locationPath, string datePath, string balanceCriteria)
        {
            if (employee == null)
            {
                // With no employee every list gets the empty-collection criteria, so no rows are
                // shown.
                return CollectionSourceBase.EmptyCollectionCriteria;
            }

            // The employee key is passed as a parameter, but the paths and the balance text are
            // spliced in as criteria text, so they must be valid criteria expressions.
            CriteriaOperator result = CriteriaOperator.Parse($"{locationPath}.Oid = CurrentLocationId() And Employee.Oid = ? And {balanceCriteria}", employee.Oid);
            if (startDate > DateTime.MinValue)
            {
                // Example: a StartDate on the 3rd and an EndDate on the 5th keep rows from the
                // location's opening time on the 3rd to its closing time on the 5th, both ends
                // included.
                result = GroupOperator.And(result, CriteriaOperator.Parse($"{datePath} >= ?", Location.GetLocationOpenTimeForDate(startDate)));
            }
            if (endDate > DateTime.MinValue)
            {
                result = GroupOperator.And(result, CriteriaOperator.Parse($"{datePath} <= ?", Location.GetLocationCloseTimeForDate(endDate)));
            }
            return result;
        }

        private XPCollection<T> GetCollection<T>(string locationPath, string datePath, string balanceCriteria)
        {
            // The cast holds only for an XPO object space. Each call filters a collection with the
            // current fields, so the lists follow every change of employee or dates.
            var collection = (XPCollection<T>)ObjectSpace.GetObjects<T>();
            collection.Criteria = GetCriteria(locationPath, datePath, balanceCriteria);
            return collection;
        }

        public XPCollection<Entities.Service> Services => GetCollection<Entities.Service>("Location", "StartOn", "EmployeePayoutBalance > 0");

        /// <summary>
        /// Tips reach their location and date through the payment they belong to.
        /// </summary>
        public XPCollection<Entities.PaymentTip> Tips => GetCollection<Entities.PaymentTip>("[Payment.Location]", "Payment.DateTime", "EmployeePayoutBalance > 0");

        public XPCollection<Entities.CustomerInvoiceItem> InvoiceItems => GetCollection<Entities.CustomerInvoiceItem>("Invoice.Location", "Invoice.DateTime", "EmployeePayoutBalance > 0");

        public XPCollection<Entities.CustomerInvoiceSpecialOrderItem> SpecialOrderItems => GetCollection<Entities.CustomerInvoiceSpecialOrderItem>("Invoice.Location", "Invoice.DateTime", "EmployeePayoutBalance > 0");

        public XPCollection<Entities.DepositCreditHistoryItem> Deposits => GetCollection<Entities.DepositCreditHistoryItem>("Location", "DateTime", "EmployeePayoutBalance > 0");

        /// <summary>
        /// Refunds count only when the employee must pay them back, and they are subtracted from
        /// the total.
        /// </summary>
        public XPCollection<Entities.ReturnRefundHistoryItem> ReturnRefundHistoryItems => GetCollection<Entities.ReturnRefundHistoryItem>("Location", "DateTime", "RequireEmployeePayback = True And EmployeePaybackBalance > 0");

        /// <summary>
        /// What the employee is owed, less what the employee pays back.
        /// </summary>
        [XafDisplayName("Payout Total Amount")]
        [RuleValueComparison(null, "CheckPayout", ValueComparisonType.GreaterThan, 0)]
        public decimal PayoutAmount
        {
            get
            {
                if (employee == null || ObjectSpace == null)
                {
                    return 0;
                }
                // Each sum reuses a collection's criteria, so the total covers the same rows the
                // lists show. Example: services of 100 and tips of 20 with a 30 payback give 90.
                // The rule above rejects totals of 0 or less in the CheckPayout context.
                return Sum<Entities.Service>("Sum(EmployeePayoutBalance)", Services.Criteria)
                    + Sum<Entities.PaymentTip>("Sum(EmployeePayoutBalance)", Tips.Criteria)
                    + Sum<Entities.CustomerInvoiceItem>("Sum(EmployeePayoutBalance)", InvoiceItems.Criteria)
                    + Sum<Entities.CustomerInvoiceSpecialOrderItem>("Sum(EmployeePayoutBalance)", SpecialOrderItems.Criteria)
                    + Sum<Entities.DepositCreditHistoryItem>("Sum(EmployeePayoutBalance)", Deposits.Criteria)
                    - Sum<Entities.ReturnRefundHistoryItem>("Sum(EmployeePaybackBalance)", ReturnRefundHistoryItems.Criteria);
            }
        }

        /// <summary>
        /// Check wording with cents rounded to even, e.g. 10.005 gives Ten and 00/100.
        /// </summary>
        [XafDisplayName("Payout Total Amount Text")]
        public string PayoutAmountText => NumberHelper.NumberToCurrencyText(PayoutAmount, MidpointRounding.ToEven);

        private decimal Sum<T>(string expression, CriteriaOperator criteria)
        {
            // Session.Evaluate aggregates on the data store, and Convert.ToDecimal turns a null
            // result into 0.
            return Convert.ToDecimal(((XPObjectSpace)ObjectSpace).Session.Evaluate<T>(CriteriaOperator.Parse(expression), criteria));
        }

        /// <summary>
        /// Built on first read and kept for the life of the form; AllowNone stops the lookup from
        /// adding or removing employees.
        /// </summary>
        private XPCollection<Entities.Employee> availableEmployees;
        [Browsable(false)]
        public XPCollection<Entities.Employee> AvailableEmployees
        {
            get
            {
                if (availableEmployees == null)
                {
                    availableEmployees = (XPCollection<Entities.Employee>)ObjectSpace.GetObjects<Entities.Employee>();
                    availableEmployees.BindingBehavior = CollectionBindingBehavior.AllowNone;
                    // Keeps active employees who have at least one active assignment to the
                    // current location.
                    availableEmployees.Criteria = CriteriaOperator.Parse("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True");
                }
                return availableEmployees;
            }
        }

        /// <summary>
        /// A change of employee or period changes every list and the total.
        /// </summary>
        private void Changed(string propertyName)
        {
            // Returns early when no handler is attached; otherwise it raises the changed property
            // first, then every list and both totals.
            if (PropertyChanged == null)
            {
                return;
            }
            foreach (var name in new[] { propertyName, nameof(Services), nameof(Tips), nameof(InvoiceItems), nameof(SpecialOrderItems), nameof(Deposits), nameof(ReturnRefundHistoryItems), nameof(PayoutAmount), nameof(PayoutAmountText) })
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
