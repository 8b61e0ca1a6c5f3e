using System.ComponentModel;
using System.Linq;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A commission scheme whose percentage rises with the employee's sales in the period its
    /// mode names (the day, or the week to date).
    /// </summary>
    [ImageName("BO_Scheduler")]
    [DefaultProperty(nameof(Name))]
    public class DynamicCommission : BaseObject
    {
        public DynamicCommission(Session session) : base(session) { }

        string fName;
        [RuleRequiredField(DefaultContexts.Save)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        DynamicCommissionMode fDynamicCommissionMode;
        public DynamicCommissionMode DynamicCommissionMode
        {
            get => fDynamicCommissionMode;
            set => SetPropertyValue(nameof(DynamicCommissionMode), ref fDynamicCommissionMode, value);
        }

        [Association("DynamicCommissionTier"), Aggregated]
        public XPCollection<DynamicCommissionTier> Tiers => GetCollection<DynamicCommissionTier>(nameof(Tiers));

        /// <summary>
        /// The tier with the highest starting amount that the sales reach, or null below the
        /// first tier. With tiers from 0 and from 1000, sales of 1500 give the second.
        /// </summary>
        public DynamicCommissionTier GetTierByAmount(decimal amount)
        {
            return Tiers.Where(t => t.StartAmount <= amount).OrderByDescending(t => t.StartAmount).FirstOrDefault();
        }
    }
}
