/*
 * Builds the list of deposits that can be kept or forfeited when an appointment is cancelled.
 * DepositCanceler loads the appointment customer's open deposits that can be used at one of the
 * appointment's locations, oldest first. It wraps each one in a DepositCancelerItem with a default
 * action and forfeit amount. Each item then checks, under the "ApplyDeposits" validation context,
 * that its forfeit amount stays within the deposit's available balance.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [DomainComponent]
    public class DepositCanceler : INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private Appointment appointment;
        public IList<DepositCancelerItem> Deposits { get; private set; }

        public DepositCanceler(IObjectSpace objectSpace, Appointment appointment)
        {
            this.objectSpace = objectSpace;
            this.appointment = appointment;
            RefreshDeposits();
        }

        private void RefreshDeposits()
        {
            // Re-fetches the appointment inside this object space, so that its Customer and
            // Locations are read from the same space the deposits are loaded into.
            appointment = objectSpace.GetObject(appointment);

            var customerCriteria = CriteriaOperator.Parse("Customer.Oid = ? And DepositCreditType = 'Deposit' And AvailableBalance > 0 And (ExpirationDate is null or ExpirationDate > LocalDateTimeToday())", appointment.Customer.Oid);
            // A deposit passes if its Location is any of the appointment's locations, or if it is
            // flagged as redeemable at any location.
            var locationCriteria = new GroupOperator(GroupOperatorType.Or,
                new InOperator("Location", appointment.Locations),
                new BinaryOperator("RedeemableAtAnyLocation", true));
            var fullCriteria = new GroupOperator(GroupOperatorType.And, customerCriteria, locationCriteria);
            var sorting = new List<SortProperty>() { new SortProperty("DateTime", SortingDirection.Ascending) };
            var customerDeposits = objectSpace.GetObjects<DepositCredit>(fullCriteria, sorting, false);
            var items = new List<DepositCancelerItem>();
            foreach (var depositCredit in customerDeposits)
            {
                var action = DepositCancelerAction.Keep;
                // A deposit taken for this very appointment defaults to Forfeit, matched by Oid.
                // Deposits tied to another appointment, or to none, default to Keep.
                if (depositCredit.Appointment != null && depositCredit.Appointment.Oid == appointment.Oid)
                {
                    action = DepositCancelerAction.Forfeit;
                }
                var item = objectSpace.CreateObject<DepositCancelerItem>();
                item.DepositCredit = depositCredit;
                item.Action = action;
                // Starts at the full available balance. If a user raises it, for example to 60 on
                // a 50 balance, IsValidForfeitAmount fails.
                item.ForfeitAmount = depositCredit.AvailableBalance;
                items.Add(item);
            }
            this.Deposits = items;
            // Notifies bound views that the whole Deposits list was replaced.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Deposits"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    [DomainComponent]
    public class DepositCancelerItem : INotifyPropertyChanged
    {
        private decimal forfeitAmount;

        [ExpandObjectMembers(DevExpress.Persistent.Base.ExpandObjectMembers.InListView)]
        public DepositCredit DepositCredit { get; set; }
        public DepositCancelerAction Action { get; set; }

        [ImmediatePostData]
        public decimal ForfeitAmount
        {
            get { return forfeitAmount; }
            set
            {
                forfeitAmount = value;
                // Together with ImmediatePostData, this lets the UI re-check the validation rule
                // as soon as the amount is edited.
                OnPropertyChanged("ForfeitAmount");
            }
        }

        [Browsable(false)]
        [DevExpress.Persistent.Validation.RuleFromBoolProperty(TargetContextIDs = "ApplyDeposits", CustomMessageTemplate = "The forfeit amount cannot be greater than the available balance.", UsedProperties = "ForfeitAmount")]
        protected bool IsValidForfeitAmount => ForfeitAmount <= DepositCredit.AvailableBalance;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
