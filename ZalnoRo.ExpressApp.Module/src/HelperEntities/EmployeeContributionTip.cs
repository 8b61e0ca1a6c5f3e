/*
 * Non-persistent record of a tip amount for one employee and whether it was paid.
 */
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [NonPersistent]
    public class EmployeeContributionTip
    {
        public Employee Employee { get; set; }

        public decimal Amount { get; set; }

        public bool Paid { get; set; }
    }
}
