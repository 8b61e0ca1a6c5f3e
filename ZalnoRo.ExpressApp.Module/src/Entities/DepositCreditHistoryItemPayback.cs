using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Records an employee paying back a share of a deposit history entry, such as a refunded
    /// deposit. Its Amount is negative.
    /// </summary>
    public class DepositCreditHistoryItemPayback : Payout
    {
        public DepositCreditHistoryItemPayback(Session session) : base(session) { }

        private DepositCreditHistoryItem fDepositCreditHistoryItem;
        public DepositCreditHistoryItem DepositCreditHistoryItem
        {
            get { return fDepositCreditHistoryItem; }
            set
            {
                SetPropertyValue(nameof(DepositCreditHistoryItem), ref fDepositCreditHistoryItem, value);
                if (!IsSaving && !IsLoading && value != null)
                {
                    this.Location = value.Location;
                    this.Employee = value.Employee;
                }
            }
        }
    }
}
