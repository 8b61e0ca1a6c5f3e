/*
 * An outbound Payment that groups the Payout records it pays. AfterConstruction marks each new one
 * with the Outbound direction, and the Payouts collection is aggregated, so the payouts are owned
 * by this payment.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.Drawing;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[ImageName("BO_Payment")]
	public class PayoutPayment : Payment // Custom
	{
		public PayoutPayment(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			PaymentDirectionType = Entities.PaymentDirectionType.Outbound;
		}

		// Payouts
		[Association("PayoutPayment"), Aggregated]
		public XPCollection<Payout> Payouts
		{
			get { return GetCollection<Payout>(nameof(Payouts)); }
		}
	}
}
