/*
 * Abstract persistent record of a return or refund: when, at which location and by whom it was
 * made, a required reason, a refund given as a quantity or as an amount, the derived subtotal, tax
 * and total, and what an employee must pay back. The setters for type, quantity, amount and
 * payback flag call the abstract hooks ReturnRefundHistoryItemTypeChanged and UpdateAmounts, which
 * subclasses implement. They do so only while the object is neither loading nor saving, so reading
 * rows from the database never triggers a recalculation. Subclasses store results through
 * SetRefundSubtotal and SetRefundTaxAmount, which keep the total in step. The paid-back total and
 * the balance are evaluated from ReturnRefundPayback records that point at this item.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Filtering;
using DevExpress.Persistent.BaseImpl;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [VisibleInReports]
    [ImageName("Action_Invoice_RefundCustomer")]
    public abstract class ReturnRefundHistoryItem : BaseObject
    {
        public ReturnRefundHistoryItem(Session session) : base(session) { }
        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, so these defaults are never
        /// applied to rows loaded from the database.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // GetObjectByKey returns null when no Location has the current id, which leaves
            // Location empty and makes the required-field rule fail on save.
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            DateTime = DateTime.Now;
            CreatedBy = SecuritySystem.CurrentUserName;
            // These assignments go through the property setters, so the subclass hooks already run
            // here, before the subclass's own AfterConstruction body sets its defaults.
            RequireEmployeePayback = true;
            // Quantity is only the base default; a subclass can replace it after this base call,
            // as the service refund does with Amount.
            ReturnRefundHistoryItemType = ReturnRefundHistoryItemType.Quantity;
        }

        DateTime fDateTime;
        [RuleRequiredField(DefaultContexts.Save)]
        [IndexedAttribute]
        [ModelDefault("Caption", "Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g"), ModelDefault("ShowClock", "True")]
        public DateTime DateTime
        {
            get { return fDateTime; }
            set { SetPropertyValue<DateTime>("DateTime", ref fDateTime, value); }
        }
        /// <summary>
        /// Exposes the location key as an alias so criteria can use it; the getter evaluates
        /// Location.Oid and casts the result to Guid.
        /// </summary>
        [PersistentAlias("Location.Oid")]
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public Guid LocationId
        {
            get { return (Guid)(EvaluateAlias("LocationId")); }
        }
        Location fLocation;
        [RuleRequiredField(DefaultContexts.Save)]
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public Location Location
        {
            get { return fLocation; }
            set { SetPropertyValue<Location>("Location", ref fLocation, value); }
        }
        string fCreatedBy;
        [Size(128)]
        [ModelDefault("AllowEdit", "False")]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue<string>("CreatedBy", ref fCreatedBy, value); }
        }
        ReturnRefundReason fReturnRefundReason;
        /// <summary>
        /// Immediate posting makes the ReasonText visibility rule below re-evaluate as soon as a
        /// different reason is picked.
        /// </summary>
        [ImmediatePostData]
        [XafDisplayName("Reason")]
        [RuleRequiredField(DefaultContexts.Save)]
        public ReturnRefundReason ReturnRefundReason
        {
            get
            {
                return fReturnRefundReason;
            }
            set
            {
                SetPropertyValue<ReturnRefundReason>("ReturnRefundReason", ref fReturnRefundReason, value);
            }
        }
        string fReasonText;
        [Size(256)]
        [XafDisplayName("Reason Description")]

        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "ReturnRefundReason.RequireReasonText")]
        [Appearance("ReturnRefundHistoryItem.ReasonText_HiddenWhenNotRequired",
            Visibility = ViewItemVisibility.Hide,
            Criteria = "ReturnRefundReason is null or !ReturnRefundReason.RequireReasonText")]
        public string ReasonText
        {
            get
            {
                return fReasonText;
            }
            set
            {
                SetPropertyValue<string>("ReasonText", ref fReasonText, value);
            }
        }
        /// <summary>
        /// Internal so that a subclass can change the type without going through the setter and
        /// therefore without firing the type hook.
        /// </summary>
        internal ReturnRefundHistoryItemType fReturnRefundHistoryItemType;
        [ModelDefault("Caption", "Type")]
        [ImmediatePostData]
        public ReturnRefundHistoryItemType ReturnRefundHistoryItemType
        {
            get
            {
                return fReturnRefundHistoryItemType;
            }
            set
            {
                SetPropertyValue<ReturnRefundHistoryItemType>("ReturnRefundHistoryItemType", ref fReturnRefundHistoryItemType, value);
                // The type hook runs first so it can reseed quantity or amount for the new type,
                // and UpdateAmounts then recomputes the totals from those reseeded values.
                if (!IsSaving && !IsLoading)
                {
                    ReturnRefundHistoryItemTypeChanged();
                    UpdateAmounts();
                }
            }
        }
        [ImmediatePostData]
        [Appearance("ReturnRefundHistoryItemQuantityHidden", Visibility = ViewItemVisibility.Hide, Criteria = "ReturnRefundHistoryItemType != 'Quantity'")]
        public double RefundQuantity
        {
            get { return fRefundQuantity; }
            set
            {
                SetPropertyValue<double>("RefundQuantity", ref fRefundQuantity, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateRefundAmounts();
                }
            }
        }
        [ImmediatePostData]
        [Appearance("ReturnRefundHistoryItemAmountHidden", Visibility = ViewItemVisibility.Hide, Criteria = "ReturnRefundHistoryItemType != 'Amount'")]
        public decimal RefundAmount
        {
            get { return fRefundAmount; }
            set
            {
                SetPropertyValue<decimal>("RefundAmount", ref fRefundAmount, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateRefundAmounts();
                }
            }
        }
        /// <summary>
        /// Internal backing fields let subclasses seed values directly, avoiding a separate
        /// UpdateAmounts call for each assignment.
        /// </summary>
        internal double fRefundQuantity;
        internal decimal fRefundAmount;
        /// <summary>
        /// Read-only to callers; the value is stored in the RefundSubtotal column through the field
        /// below, and the alias lets criteria such as the per-service refund sums refer to it.
        /// </summary>
        [PersistentAlias("fRefundSubtotal")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RefundSubtotal
        {
            get
            {
                return fRefundSubtotal;
            }
        }
        [Persistent("RefundSubtotal")]
        protected internal decimal fRefundSubtotal;
        [PersistentAlias("fRefundTotalAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RefundTotalAmount
        {
            get
            {
                return fRefundTotalAmount;
            }
        }
        [Persistent("RefundTotalAmount")]
        protected internal decimal fRefundTotalAmount;
        [PersistentAlias("fRefundTaxAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RefundTaxAmount
        {
            get
            {
                return fRefundTaxAmount;
            }
        }
        [Persistent("RefundTaxAmount")]
        protected internal decimal fRefundTaxAmount;
        /// <summary>
        /// Recomputes the total from the new subtotal and the current tax, e.g. subtotal 100 with
        /// stored tax 8 gives total 108. If the tax is about to change, call SetRefundTaxAmount
        /// afterwards so the total reflects both values.
        /// </summary>
        protected void SetRefundSubtotal(decimal refundSubtotal)
        {
            fRefundSubtotal = refundSubtotal;
            OnChanged("RefundSubtotal");

            fRefundTotalAmount = fRefundSubtotal + fRefundTaxAmount;
            OnChanged("RefundTotalAmount");
        }
        /// <summary>
        /// A taxableAmount of 0 means the stored subtotal is used as the base. For example,
        /// subtotal 50 and tax 4 give total 54, while passing taxableAmount 60 gives 64 whatever
        /// the subtotal is.
        /// </summary>
        protected void SetRefundTaxAmount(decimal refundTaxAmount, decimal taxableAmount = 0)
        {
            fRefundTaxAmount = refundTaxAmount;
            OnChanged("RefundTaxAmount");

            if (taxableAmount == 0)
                taxableAmount = fRefundSubtotal;
            fRefundTotalAmount = taxableAmount + fRefundTaxAmount;
            OnChanged("RefundTotalAmount");
        }
        Employee fEmployee;
        [Association("EmployeeReturnRefundHistoryItem")]
        [DataSourceCriteria("[IsActive] = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True] And !IsBuiltInAccount")]
        public Employee Employee
        {
            get { return fEmployee; }
            set { SetPropertyValue<Employee>("Employee", ref fEmployee, value); }
        }
        internal bool fRequireEmployeePayback;
        [ImmediatePostData]
        public bool RequireEmployeePayback
        {
            get { return fRequireEmployeePayback; }
            set
            {
                // Toggling the flag recomputes EmployeePaybackAmount through the subclass's
                // UpdateAmounts.
                SetPropertyValue<bool>("RequireEmployeePayback", ref fRequireEmployeePayback, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateAmounts();
                }
            }
        }
        /// <summary>
        /// Normally written by the subclass's UpdateAmounts, but it is a plain settable value.
        /// </summary>
        decimal fEmployeePaybackAmount;
        public decimal EmployeePaybackAmount
        {
            get { return fEmployeePaybackAmount; }
            set { SetPropertyValue<decimal>("EmployeePaybackAmount", ref fEmployeePaybackAmount, value); }
        }
        /// <summary>
        /// Sums Amount over all ReturnRefundPayback records linked to this item and takes the
        /// absolute value of that sum, not of each entry. For example, entries of -20 and -5 give
        /// 25, and no linked records give 0.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [PersistentAlias("Iif([<ReturnRefundPayback>][^.Oid = ReturnRefundHistoryItem.Oid].Exists, Abs([<ReturnRefundPayback>][^.Oid = ReturnRefundHistoryItem.Oid].Sum(Amount)), 0)")]
        public decimal TotalEmployeePaidBack
        {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePaidBack))); }
        }
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [PersistentAlias("EmployeePaybackAmount - TotalEmployeePaidBack")]
        public decimal EmployeePaybackBalance
        {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(EmployeePaybackBalance))); }
        }
        private void UpdateRefundAmounts()
        {
            UpdateAmounts();
        }
        /// <summary>
        /// Implementations must derive the subtotal, the tax and EmployeePaybackAmount from the
        /// current field values and store them through the two protected setters.
        /// </summary>
        protected abstract void UpdateAmounts();
        protected override void OnDeleting()
        {
            base.OnDeleting();
        }
        /// <summary>
        /// Called before UpdateAmounts whenever the type changes outside loading or saving, so
        /// implementations can reseed quantity or amount for the new type.
        /// </summary>
        protected abstract void ReturnRefundHistoryItemTypeChanged();
    }
}
