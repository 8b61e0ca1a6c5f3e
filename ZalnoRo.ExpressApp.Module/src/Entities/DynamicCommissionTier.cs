/*
 * Stores one tier row of a DynamicCommission, owned through an XPO association; each tier pairs a
 * sales threshold with a rate, and nothing in this type orders tiers or checks that thresholds
 * differ.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// One step of a dynamic commission: from StartAmount of sales on, the employee earns
    /// CommissionPercent.
    /// </summary>
    public class DynamicCommissionTier : BaseObject
    {
        public DynamicCommissionTier(Session session) : base(session) { }

        DynamicCommission fDynamicCommission;
        [Association("DynamicCommissionTier")]
        public DynamicCommission DynamicCommission
        {
            get => fDynamicCommission;
            set => SetPropertyValue(nameof(DynamicCommission), ref fDynamicCommission, value);
        }

        decimal fStartAmount;
        /// <summary>
        /// Shown as currency only; the stored value is a plain decimal.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal StartAmount
        {
            get => fStartAmount;
            set => SetPropertyValue(nameof(StartAmount), ref fStartAmount, value);
        }

        /// <summary>
        /// A whole percentage: 50 means 50%.
        /// </summary>

        decimal fCommissionPercent;
        /// <summary>
        /// The save rule accepts 0 to 100 inclusive, so 12.5 is valid and 150 is rejected; nothing
        /// here divides the value by 100.
        /// </summary>
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal CommissionPercent
        {
            get => fCommissionPercent;
            set => SetPropertyValue(nameof(CommissionPercent), ref fCommissionPercent, value);
        }
    }
}
