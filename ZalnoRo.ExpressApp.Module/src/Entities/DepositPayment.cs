using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The payment that took a deposit. DepositCredit.Payment keeps the back-reference in step.
    /// </summary>
    [VisibleInReports]
    [ImageName("BO_Payment")]
    public class DepositPayment : Payment
    {
        public DepositPayment(Session session)
            : base(session)
        {
        }

        private DepositCredit fDepositCredit;
        public DepositCredit DepositCredit
        {
            get { return fDepositCredit; }
            set { SetPropertyValue(nameof(DepositCredit), ref fDepositCredit, value); }
        }

        /// <summary>
        /// A refund is a new outbound payment on the same deposit for the given amount.
        /// </summary>
        public override Payment CreateRefundPaymentCore(decimal refundAmount)
        {
            return new DepositPayment(Session)
            {
                DepositCredit = fDepositCredit,
                Amount = refundAmount,
                PaymentDirectionType = PaymentDirectionType.Outbound
            };
        }

        public override string CustomerName
        {
            get
            {
                return fDepositCredit?.Customer?.FullName;
            }
        }
    }
}
