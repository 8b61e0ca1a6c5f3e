using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [LocationContextCriteria("DepositCredit.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class DepositCreditNote : ZalnoRoNote
    {
        /// <summary>
        /// Note attached to a deposit or credit, visible at its location or everywhere when flagged for all locations.
        /// </summary>
        public DepositCreditNote(Session session) : base(session) { }

        DepositCredit fDepositCredit;
        [Association("DepositCreditNote")]
        public DepositCredit DepositCredit
        {
            get => fDepositCredit;
            set => SetPropertyValue(nameof(DepositCredit), ref fDepositCredit, value);
        }
    }
}
