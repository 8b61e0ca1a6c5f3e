/*
 * Refund record for one Service. When a new record is given its service, it seeds the refund
 * quantity or amount and the tip from the service's refundable values. UpdateAmounts recomputes
 * subtotal, tax and employee payback through the Service refund helpers. For new records,
 * save-time rules reject refunds above the refundable amounts. On save the service's status is set
 * and its invoice totals are recalculated. New records default to the Amount type.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The RefundQuantity field is hidden whenever the linked service's quantity is 1.
    /// </summary>
    [ImageName("Action_Invoice_RefundCustomer")]
    [ModelDefault("Caption", "Service Refund")]
    [Appearance("ServiceReturnRefundHistoryItem.RefundQuantity_HiddenWhenQuantityIsOne",
        TargetItems = "RefundQuantity",
        Visibility = ViewItemVisibility.Hide,
        Criteria = "Service.Quantity = 1")]
    public class ServiceReturnRefundHistoryItem : ReturnRefundHistoryItem
    {
        public ServiceReturnRefundHistoryItem(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            fTipOnly = false;
            // Set through the setter, but fService is still null here, so the type hook returns
            // before reseeding anything.
            ReturnRefundHistoryItemType = ReturnRefundHistoryItemType.Amount;
        }

        Service fService;
        [Association("ServiceReturnRefundHistoryItem")]
        public Service Service
        {
            get { return fService; }
            set
            {
                SetPropertyValue<Service>("Service", ref fService, value);
                if (!IsSaving && !IsLoading)
                {
                    // Seeding happens only for unsaved records, so changing the service on a
                    // stored refund does not overwrite its recorded values.
                    if (Session.IsNewObject(this))
                    {
                        if (value != null)
                        {
                            if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
                            {
                                // Fields are written directly with explicit notifications so no
                                // setter fires its own UpdateAmounts; one recalculation runs after
                                // seeding.
                                fRefundQuantity = fService.RefundableQuantity;
                                OnChanged("RefundQuantity");
                                fRefundAmount = 0;
                                OnChanged("RefundAmount");
                            }
                            else
                            {
                                fRefundQuantity = 0;
                                OnChanged("RefundQuantity");
                                fRefundAmount = fService.RefundableAmount;
                                OnChanged("RefundAmount");
                            }
                            fRefundTipAmount = value.RefundableTipAmount;
                            OnChanged("RefundTipAmount");
                        }
                        // Runs for every change on a new record, including when the service is set
                        // to null.
                        UpdateAmounts();
                    }
                }
            }
        }

        /// <summary>
        /// Checked at save only for new records: the computed subtotal must not exceed what the
        /// service still allows, e.g. subtotal 90 against refundable 80 fails with this message.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The refund amount is greater than the refundable amount for this item.",
            UsedProperties = "RefundSubtotal",
            TargetCriteria = "IsNewObject(@This)")]
        protected bool IsRefundAmountValid
        {
            get
            {
                return RefundSubtotal <= fService.RefundableAmount;
            }
        }
        /// <summary>
        /// Same new-record rule for the tip, e.g. a 10 tip refund against 6 refundable fails.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The refund tip amount is greater than the refundable tip amount for this service.",
            UsedProperties = "RefundTipAmount",
            TargetCriteria = "IsNewObject(@This)")]
        protected bool IsRefundTipAmountValid
        {
            get
            {
                return RefundTipAmount <= fService.RefundableTipAmount;
            }
        }

        bool fTipOnly;
        [ImmediatePostData]
        public bool TipOnly
        {
            get { return fTipOnly; }
            set
            {
                SetPropertyValue<bool>("TipOnly", ref fTipOnly, value);
                if (!IsSaving && !IsLoading)
                {
                    // Tip-only zeroes quantity and amount and writes the type field directly, so
                    // the type hook does not reseed an amount. Unchecking restores the full
                    // refundable quantity or amount for the current type and clears the tip.
                    if (value)
                    {
                        fRefundQuantity = 0;
                        OnChanged("RefundQuantity");
                        fRefundAmount = 0;
                        OnChanged("RefundAmount");
                        fReturnRefundHistoryItemType = ReturnRefundHistoryItemType.Amount;
                        OnChanged("ReturnRefundHistoryItemType");
                        // Without a service there is no refundable tip to copy, so the tip keeps
                        // its current value.
                        if (fService != null)
                        {
                            fRefundTipAmount = fService.RefundableTipAmount;
                            OnChanged("RefundTipAmount");
                        }
                    }
                    else
                    {
                        if (fService != null)
                        {
                            if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
                            {
                                fRefundQuantity = fService.RefundableQuantity;
                                OnChanged("RefundQuantity");
                            }
                            else
                            {
                                fRefundAmount = fService.RefundableAmount;
                                OnChanged("RefundAmount");
                            }
                        }
                        fRefundTipAmount = 0;
                        OnChanged("RefundTipAmount");
                    }
                    UpdateAmounts();
                }
            }
        }
        decimal fRefundTipAmount;
        [ImmediatePostData]
        public decimal RefundTipAmount
        {
            get { return fRefundTipAmount; }
            set
            {
                SetPropertyValue<decimal>("RefundTipAmount", ref fRefundTipAmount, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateAmounts();
                }
            }
        }
        /// <summary>
        /// Tip-only refunds skip the service helpers, so subtotal and tax stay 0 and the payback
        /// equals the tip. Otherwise the helper is chosen by type and fills all five outputs.
        /// </summary>
        protected override void UpdateAmounts()
        {
            decimal subtotal = 0.0M;
            decimal totalTax = 0.0M;
            decimal tec = 0.0M;
            decimal employeeCommission = 0.0M;
            decimal franchisorFeeAmount = 0.0M;
            if (!fTipOnly)
            {
                if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
                {
                    Service.GetRefundAmountsByQuantity(fService, RefundQuantity, out subtotal, out totalTax, out tec, out employeeCommission, out franchisorFeeAmount);
                }
                else
                {
                    Service.GetRefundAmountsByAmount(fService, RefundAmount, out subtotal, out totalTax, out tec, out employeeCommission, out franchisorFeeAmount);
                }
            }
            // The tip is always added back. For example, commission 12 and tip 5 give a payback of
            // 17 when payback is required, and 5 when it is not.
            if (RequireEmployeePayback)
            {
                EmployeePaybackAmount = employeeCommission;
            }
            else
            {
                EmployeePaybackAmount = 0;
            }
            EmployeePaybackAmount += RefundTipAmount;
            // Subtotal is set before tax so that the total computed by SetRefundTaxAmount uses the
            // new subtotal.
            SetRefundSubtotal(subtotal);
            SetRefundTaxAmount(totalTax);
        }
        protected override void ReturnRefundHistoryItemTypeChanged()
        {
            if (fService == null)
                return;
            // Only a positive fRefundAmount blocks reseeding; a positive quantity alone does not.
            if (fRefundAmount > 0)
            {
                // Don't update the RefundQuantity or RefundAmount if they've been set by the user
                return;
            }
            if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
            {
                fRefundQuantity = fService.RefundableQuantity;
                OnChanged("RefundQuantity");
                fRefundAmount = 0;
                OnChanged("RefundAmount");
            }
            else
            {
                fRefundQuantity = 0;
                OnChanged("RefundQuantity");
                fRefundAmount = fService.RefundableAmount;
                OnChanged("RefundAmount");
            }
        }

        /// <summary>
        /// Status and invoice updates happen at save time so they reflect the final values of this
        /// refund.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            if (this.fService != null)
            {
                // When the refund amount is contained within this ReturnRefundHistoryItem,
                // mark the service as partially or fully refunded based on what remains refundable.
                if (RefundQuantity > 0 || RefundAmount > 0)
                {
                    // EvaluateInTransaction includes the session's uncommitted objects, so this
                    // refund's own subtotal is part of the sum. For example, service subtotal 100
                    // with earlier refunds of 30 and this one of 70 leaves 0, giving Refunded
                    // unless a tip is still refundable; a 50 refund leaves 20, giving
                    // PartiallyRefunded.
                    decimal totalRefunds = Convert.ToDecimal(this.Session.EvaluateInTransaction(this.Session.GetClassInfo(typeof(Service)), DevExpress.Data.Filtering.CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, Subtotal - ReturnRefundHistoryItems[].Sum(RefundSubtotal), Subtotal)"), new DevExpress.Data.Filtering.BinaryOperator("Oid", this.fService.Oid)));
                    if (totalRefunds > 0 || this.fService.RefundableTipAmount > 0)
                    {
                        this.fService.Status = ServiceStatus.PartiallyRefunded;
                    }
                    else
                    {
                        this.fService.Status = ServiceStatus.Refunded;
                    }
                }
                // Runs on every save of a refund whose service has an invoice, even when the
                // status is left unchanged.
                if (this.fService.Invoice != null)
                {
                    // Update the invoice discount code totals to reflect the given refund
                    this.fService.Invoice.CalculateBulkDiscountCodesForService(this.fService);
                    // Update the invoice to reflect the given refund
                    this.fService.Invoice.UpdateAmountsAndBalance();
                }
            }
        }
    }
}
