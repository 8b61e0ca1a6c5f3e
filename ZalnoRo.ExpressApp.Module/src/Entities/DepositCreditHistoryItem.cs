/*
 * Records one persisted change to a DepositCredit's balance, such as a starting balance, funds
 * removed, forfeited or refunded, or a tip, and derives an employee payout from it. When the type,
 * amount, employee or commission percentage is edited, UpdateEmployeePayout picks a commission
 * rate from the type and recomputes the stored payout. These recalculations are skipped while XPO
 * loads or saves the object. RegisterAmount signs the amount by type. The payout subtotal, payout
 * total and payout balance are alias expressions over the stored payout and the aggregated Payouts
 * collection. Saving or deleting an item tells the owning DepositCredit that its history changed
 * and refreshes the linked CustomerInvoice's amounts.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Interfaces;
using DevExpress.ExpressApp.Filtering;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).

    [VisibleInReports(true)]
    [ImageName("BO_DepositCredit")]
    [ModelDefault("Caption", "Deposit/Credit History Item")]
    [Appearance("DepositCreditHistoryItemDisabledAfterSaved", TargetItems="*;DateTime;AdjustmentAmount", Enabled=false, Criteria="!IsNewObject(@This)")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "DepositCredit;HistoryItemType;IsDeleted", TargetCriteria = "HistoryItemType = 'StartingBalance'")]
    public class DepositCreditHistoryItem : BaseObject, IPayment
    {
        /// <summary>
        /// XPO uses this constructor both when loading and when creating, so defaults go in
        /// AfterConstruction, which runs only for new objects.
        /// </summary>
        public DepositCreditHistoryItem(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Defaults are written straight to the fields, so the HistoryItemType setter and its
            // payout recalculation do not run here. Commission and payout stay zero until a later
            // edit triggers UpdateEmployeePayout.
            fDateTime = DateTime.Now;
            fHistoryItemType = DepositCreditHistoryItemType.FundsRemoved;
            // A new item is stamped with the current location, looked up in this object's own
            // session so the reference belongs to the same unit of work.
            fLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
        }

        DepositCredit fDepositCredit;
        [XafDisplayName("Deposit/Credit")]
        [Association("DepositCreditHistory")]
        public DepositCredit DepositCredit
        {
            get => fDepositCredit;
            set
            {
                // After a deposit/credit is picked during an edit, its employee is copied in. The
                // copy goes through the Employee property rather than the field, so that setter
                // recomputes the payout. A null deposit/credit leaves the employee as it was.
                SetPropertyValue(nameof(DepositCredit), ref fDepositCredit, value);
                if (!IsSaving && !IsLoading && fDepositCredit != null)
                {
                    Employee = fDepositCredit.Employee;
                }
            }
        }

        DateTime fDateTime;
        [ModelDefault("Caption", "Date/Time")]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [Indexed]
        [ModelDefault("ShowClock", "True")]
        public DateTime DateTime
        {
            get => fDateTime;
            set => SetPropertyValue(nameof(DateTime), ref fDateTime, value);
        }

        DepositCreditHistoryItemType fHistoryItemType;
        [ImmediatePostData]
        public DepositCreditHistoryItemType HistoryItemType
        {
            get => fHistoryItemType;
            set
            {
                SetPropertyValue(nameof(HistoryItemType), ref fHistoryItemType, value);
                // The guard keeps XPO loading and saving from rerunning the payout logic, so
                // stored CommissionPercent and EmployeePayout values are not replaced by values
                // recomputed from current location settings.
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// The save rule rejects zero and negative amounts. The sign of a movement comes from
        /// HistoryItemType through RegisterAmount, not from this value.
        /// </summary>
        decimal fAdjustmentAmount;
        [ImmediatePostData]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        public decimal AdjustmentAmount
        {
            get => fAdjustmentAmount;
            set
            {
                SetPropertyValue(nameof(AdjustmentAmount), ref fAdjustmentAmount, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// The listed types reduce the balance and all others add to it. Abs makes the sign depend
        /// only on the type. For example, FundsRemoved with an amount of 25 gives -25, while
        /// StartingBalance with 25 gives 25.
        /// </summary>
        [PersistentAlias("Iif(HistoryItemType in ('FundsRemoved', 'FundsForfeit', 'Tip', 'FundsRefunded'), Abs(AdjustmentAmount) * -1.0m, Abs(AdjustmentAmount) * 1.0m)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterAmount => Convert.ToDecimal(EvaluateAlias(nameof(RegisterAmount)));

        CustomerInvoice fCustomerInvoice;
        [ModelDefault("AllowEdit", "False")]
        [Association("CustomerInvoiceDepositCreditHistoryItem")]
        public CustomerInvoice CustomerInvoice
        {
            get => fCustomerInvoice;
            set => SetPropertyValue(nameof(CustomerInvoice), ref fCustomerInvoice, value);
        }

        /// <summary>
        /// Evaluates Location.Oid through the alias, so it is null when no Location is set. It is
        /// hidden from every view and serves criteria and filtering.
        /// </summary>
        [PersistentAlias("Location.Oid")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public Guid? LocationId => (Guid?)EvaluateAlias(nameof(LocationId));
        Location fLocation;
        public Location Location
        {
            get => fLocation;
            set => SetPropertyValue(nameof(Location), ref fLocation, value);
        }

        Employee fEmployee;
        [ImmediatePostData]
        [Association("EmployeeDepositCreditHistoryItems")]
        public Employee Employee
        {
            get => fEmployee;
            set
            {
                SetPropertyValue(nameof(Employee), ref fEmployee, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Stored as a fraction in the "CommissionPercent" column. The public property converts to
        /// and from a 0–100 percentage.
        /// </summary>
        [Persistent("CommissionPercent")]
        decimal fCommissionPercentCore;

        [PersistentAlias(nameof(fCommissionPercentCore))]
        [ImmediatePostData]
        [ProtectedPayoutMember]
        [ModelDefault("Caption", "Commission Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange("RuleRange for DepositCreditHistoryItem.CommissionPercent", DefaultContexts.Save, 0, 100, "Value must be between 0 and 100.")]
        [Appearance("DepositCreditHistoryItem.CommissionPercent_HiddenWhenNotDeposit", Criteria = "DepositCredit.DepositCreditType != 'Deposit'", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide)]
        public decimal CommissionPercent
        {
            // The fraction is scaled for display and editing. For example, a stored 0.15 reads as
            // 15, and entering 15 stores 0.15.
            get => fCommissionPercentCore * 100;
            set
            {
                // The field is set directly without SetPropertyValue. During edits,
                // UpdateEmployeePayout then reassigns the fraction from HistoryItemType, so the
                // stored rate follows the type.
                fCommissionPercentCore = value / 100;
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// The payout has its own column. EmployeePayout is read-only and changes only through
        /// UpdateEmployeePayout.
        /// </summary>
        [Persistent("EmployeePayout")]
        decimal fEmployeePayout;

        [PersistentAlias(nameof(fEmployeePayout))]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal EmployeePayout => fEmployeePayout;

        /// <summary>
        /// Mirrors EmployeePayout in criteria form so EmployeePayoutBalance can subtract from it.
        /// It is hidden unless the owning DepositCredit is a Deposit.
        /// </summary>
        [Appearance("DepositCreditHistoryItem.EmployeePayoutSubtotal_HiddenWhenNotDeposit", Criteria = "DepositCredit.DepositCreditType != 'Deposit'", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide)]
        [PersistentAlias("EmployeePayout")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutSubtotal => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutSubtotal)));

        /// <summary>
        /// Payout still owed. For example, a subtotal of 40 with payouts of 10 and 5 gives 25.
        /// </summary>
        [Appearance("DepositCreditHistoryItem.EmployeePayoutBalance_HiddenWhenNotDeposit", Criteria = "DepositCredit.DepositCreditType != 'Deposit'", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide)]
        [PersistentAlias("EmployeePayoutSubtotal - TotalEmployeePayouts")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutBalance => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutBalance)));

        /// <summary>
        /// A free join sums the Amount of every DepositCreditHistoryItemPayout whose
        /// DepositCreditHistoryItem is this object. The Exists check returns 0 instead of null when
        /// there are no payouts.
        /// </summary>
        [Appearance("DepositCreditHistoryItem.TotalEmployeePayouts_HiddenWhenNotDeposit", Criteria = "DepositCredit.DepositCreditType != 'Deposit'", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide)]
        [PersistentAlias("Iif([<DepositCreditHistoryItemPayout>][^.Oid = DepositCreditHistoryItem.Oid].Exists, [<DepositCreditHistoryItemPayout>][^.Oid = DepositCreditHistoryItem.Oid].Sum(Amount), 0)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        [ProtectedPayoutMember]
        public decimal TotalEmployeePayouts => Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePayouts)));

        /// <summary>
        /// Chooses the commission fraction from the type, then stores the payout as
        /// CommissionHelper.GetPercentCommissionAmount(amount, fraction). FundsForfeit uses the
        /// employee's location ForfeitDepositCommissionPercent divided by 100, or 0 when the
        /// employee or the context is null. Tip pays the full rate of 1. Every other type pays 0.
        /// For example, a forfeit of 100 at a 20 percent setting gives a fraction of 0.2.
        /// </summary>
        private void UpdateEmployeePayout()
        {
            switch (HistoryItemType)
            {
                case DepositCreditHistoryItemType.FundsForfeit:
                    fCommissionPercentCore = (fEmployee?.LocationContext?.ForfeitDepositCommissionPercent ?? 0) / 100;
                    break;

                case DepositCreditHistoryItemType.Tip:
                    fCommissionPercentCore = 1;
                    break;

                default:
                    fCommissionPercentCore = 0;
                    break;
            }
            // The fields are written directly, so change notifications are raised here by hand for
            // the UI to refresh the commission and the three payout values that depend on it.
            OnChanged(nameof(CommissionPercent));

            fEmployeePayout = CommissionHelper.GetPercentCommissionAmount(fAdjustmentAmount, fCommissionPercentCore);
            OnChanged(nameof(EmployeePayout));
            OnChanged(nameof(EmployeePayoutSubtotal));
            OnChanged(nameof(EmployeePayoutBalance));
        }

        /// <summary>
        /// Aggregated payouts belong to this item and follow it through save and delete. The list
        /// is hidden in the detail view while it is empty.
        /// </summary>
        [Aggregated]
        [Association("DepositCreditHistoryItemPayout")]
        [ModelDefault("DisplayName", "Payouts")]
        [Appearance("DepositCreditHistoryItemPayoutsHiddenWhenNoPayouts", Criteria = "Not Payouts[]", Visibility = DevExpress.ExpressApp.Editors.ViewItemVisibility.Hide, Context = "DetailView")]
        [ProtectedPayoutMember]
        public XPCollection<DepositCreditHistoryItemPayout> Payouts => GetCollection<DepositCreditHistoryItemPayout>();


        /// <summary>
        /// A criteria-evaluated figure from AdjustmentAmount and the CommissionPercent alias. It is
        /// excluded from full-text search.
        /// </summary>
        [PersistentAlias("AdjustmentAmount * (CommissionPercent / 100)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Exclude)]
        public decimal EmployeePaybackSubtotal => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePaybackSubtotal)));
       
        /// <summary>
        /// Lets the owning DepositCredit refresh from its history. The invoice is recalculated only
        /// if it is not itself being deleted in the same unit of work.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            if (fDepositCredit != null)
            {
                fDepositCredit.HistoryChanged();
            }
            if (fCustomerInvoice != null && !fCustomerInvoice.IsDeleted)
            {
                fCustomerInvoice.UpdateAmountsAndBalance();
            }
        }

        /// <summary>
        /// These hold the references captured in OnDeleting so that OnDeleted can still notify the
        /// invoice and the deposit/credit after this item is deleted.
        /// </summary>
        CustomerInvoice oldInvoice;
        DepositCredit oldDepositCredit;
        protected override void OnDeleting()
        {
            base.OnDeleting();
            oldDepositCredit = fDepositCredit;
            oldInvoice = fCustomerInvoice;
            // Deleting the starting-balance entry also deletes the whole deposit/credit it belongs
            // to. Other types delete only this item.
            switch (HistoryItemType)
            {
                case DepositCreditHistoryItemType.StartingBalance:
                    oldDepositCredit.Delete();
                    break;
            }
        }
        /// <summary>
        /// The refresh order after delete is the same as on save: the invoice is updated unless it
        /// is deleted, then the deposit/credit history is updated.
        /// </summary>
        protected override void OnDeleted()
        {
            base.OnDeleted();
            if (oldInvoice != null && !oldInvoice.IsDeleted)
            {
                oldInvoice.UpdateAmountsAndBalance();
            }
            if (oldDepositCredit != null)
            {
                oldDepositCredit.HistoryChanged();
            }
        }

        /// <summary>
        /// Returns the model caption of this class, for display as the payment's type. The alias
        /// lets criteria use the stored object type name instead.
        /// </summary>
        [PersistentAlias("ObjectType.TypeName")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public string DataType => DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(this.GetType().FullName);

        /// <summary>
        /// Only FundsRemoved counts as a register payment.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public bool IsRegisterPayment => fHistoryItemType == DepositCreditHistoryItemType.FundsRemoved;

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public string Name
        {
            // The name is the caption of the owning deposit/credit's type, or a fixed fallback
            // text when no deposit/credit is set.
            get
            {
                if (fDepositCredit != null)
                {
                    return new DevExpress.ExpressApp.Utils.EnumDescriptor(typeof(DepositCreditType)).GetCaption(fDepositCredit.DepositCreditType);
                }
                return "Unknown Deposit/Credit Type";
            }
        }

        /// <summary>
        /// Null-safe along the whole path, so it returns null when the deposit/credit or its
        /// customer is missing.
        /// </summary>
        [PersistentAlias("DepositCredit.Customer.FullName")]
        public string CustomerName                                                      => fDepositCredit?.Customer?.FullName;
    }
}
