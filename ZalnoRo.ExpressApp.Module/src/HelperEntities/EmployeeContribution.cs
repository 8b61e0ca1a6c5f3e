using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [NonPersistent]
    public class EmployeeContribution
    {
        public Employee Employee { get; set; }
        /// <summary>
        /// Stored as double while Contribution is decimal, so converting between them can lose
        /// precision.
        /// </summary>
        public double ContributionPercentage { get; set; }

        /// <summary>
        /// If the decimal is null it means the contribution is calculated if wasnt null it would mean the value
        /// was manually overriden. Easy to understand if you look at the Contribution overridable methods in the model
        /// </summary>
        public decimal? Contribution { get; set; }
    }
}
