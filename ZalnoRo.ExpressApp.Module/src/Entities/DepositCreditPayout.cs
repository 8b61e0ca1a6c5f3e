using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Payout tied to a whole deposit credit (older records; newer payouts go to its history entries).
    /// </summary>
    public class DepositCreditPayout : Payout
    {
        public DepositCreditPayout(Session session) : base(session) { }

        private DepositCredit fDepositCredit;
        [Association("DepositCreditPayout")]
        public DepositCredit DepositCredit
        {
            get { return fDepositCredit; }
            set { SetPropertyValue(nameof(DepositCredit), ref fDepositCredit, value); }
        }
    }
}
