/*
 * Domain component for entering a deposit or credit adjustment, validated by two rules: the amount
 * must be above zero and no more than the ceiling passed to the constructor.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [DomainComponent]
    [XafDisplayName("Deposit/Credit Adjustment")]
    public class DepositCreditHistoryItemAdjustmentEntry
    {
        private decimal MaxAmount { get; set; }

        public DepositCreditHistoryItemAdjustmentEntry(decimal maxAmount)
        {
            // Prefilling the amount with the ceiling starts the form at the largest allowed value,
            // which passes both rules whenever the ceiling is positive.
            AdjustmentAmount = maxAmount;
            MaxAmount = maxAmount;
        }

        [RuleFromBoolProperty(
            CustomMessageTemplate = "Amount cannot be above the deposit's available balance",
            UsedProperties = "AdjustmentAmount")]
        protected bool IsAmountValid
        {
            get
            {
                return AdjustmentAmount <= MaxAmount ;
            }
        }

        [XafDisplayName("Amount")]
        [RuleValueComparison(ValueComparisonType.GreaterThan, 0)]
        public decimal AdjustmentAmount { get; set; }
    }
}
