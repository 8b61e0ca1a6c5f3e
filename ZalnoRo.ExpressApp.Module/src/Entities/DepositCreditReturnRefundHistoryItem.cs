/*
 * Specialises a return and refund record for deposits: the type is fixed to Amount on creation,
 * and choosing the deposit fills in its full refundable amount. UpdateAmounts, which the setter
 * and the type-change override both call, keeps tax at zero and the subtotal equal to the refund
 * amount. A save rule on new records rejects a subtotal above what the deposit still has
 * refundable.
 */
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Refund of a deposit by amount. A deposit carries no tax, so the refund subtotal is the
    /// refund total.
    /// </summary>
    [ImageName("Action_Invoice_RefundCustomer")]
    [ModelDefault("Caption", "Deposit Refund")]
    public class DepositCreditReturnRefundHistoryItem : ReturnRefundHistoryItem
    {
        public DepositCreditReturnRefundHistoryItem(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            ReturnRefundHistoryItemType = ReturnRefundHistoryItemType.Amount;
        }

        DepositCredit fDepositCredit;
        [Association("DepositCreditReturnRefundHistoryItem")]
        public DepositCredit DepositCredit
        {
            get { return fDepositCredit; }
            set
            {
                SetPropertyValue(nameof(DepositCredit), ref fDepositCredit, value);
                // A new refund starts with the whole refundable amount.
                if (!IsSaving && !IsLoading && Session.IsNewObject(this) && value != null)
                {
                    // The field is set directly and OnChanged raised by hand, then UpdateAmounts
                    // copies it on: e.g. a deposit with 80 refundable gives RefundAmount 80, tax 0
                    // and subtotal 80.
                    fRefundAmount = value.RefundableAmount;
                    OnChanged(nameof(RefundAmount));
                    UpdateAmounts();
                }
            }
        }

        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The refund amount is greater than the refundable amount for this deposit.",
            UsedProperties = "RefundSubtotal",
            TargetCriteria = "IsNewObject(@This)")]
        protected bool IsRefundAmountValid
        {
            get
            {
                return RefundSubtotal <= fDepositCredit.RefundableAmount;
            }
        }

        protected override void UpdateAmounts()
        {
            SetRefundTaxAmount(0);
            SetRefundSubtotal(fRefundAmount);
        }

        protected override void ReturnRefundHistoryItemTypeChanged()
        {
            UpdateAmounts();
        }
    }
}
