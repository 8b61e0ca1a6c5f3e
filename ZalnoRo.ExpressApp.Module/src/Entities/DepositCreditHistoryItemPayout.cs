using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Payout of an employee's share of a deposit history entry, such as a forfeited deposit.
    /// </summary>
    public class DepositCreditHistoryItemPayout : Payout
    {
        public DepositCreditHistoryItemPayout(Session session) : base(session) { }

        private DepositCreditHistoryItem fDepositCreditHistoryItem;
        [Association("DepositCreditHistoryItemPayout")]
        public DepositCreditHistoryItem DepositCreditHistoryItem
        {
            get { return fDepositCreditHistoryItem; }
            set { SetPropertyValue(nameof(DepositCreditHistoryItem), ref fDepositCreditHistoryItem, value); }
        }
    }
}
