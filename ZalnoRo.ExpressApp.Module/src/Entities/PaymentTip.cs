/*
 * Stores a tip taken on a payment and, optionally, the employee it belongs to, along with the
 * payouts made against it. The paid-out total and the remaining balance are persistent aliases, so
 * the same expressions also work in database criteria and sorting. LocationContextCriteria and
 * DateRangeCriteria filter tips by their payment's location and date/time. PaymentTipPayout is the
 * Payout subtype that links each payout back to its tip.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Drawing;
using DevExpress.ExpressApp.Utils;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[LocationContextCriteria("[Payment.Location].Oid = CurrentLocationId()")]
	[DateRangeCriteria("[Payment.DateTime] Between(?, ?)")]
	[ImageName("PaymentType_Coins")]
	public class PaymentTip : BaseObject // Custom
	{
		public PaymentTip(Session session) : base(session) { }

		private Payment fPayment;
		private Employee fEmployee;
		private decimal fAmount;
		private bool fTipShareDistribution;

		// Payment
		[RuleRequiredField(DefaultContexts.Save)]
		[Association("PaymentTips")]
		public Payment Payment
		{
			get { return fPayment; }
			set { SetPropertyValue<Payment>(nameof(Payment), ref fPayment, value); }
		}

		// Employee
		[Association("EmployeeTip")]
		public Employee Employee
		{
			get { return fEmployee; }
			set { SetPropertyValue<Employee>(nameof(Employee), ref fEmployee, value); }
		}

		// Amount
		public decimal Amount
		{
			get { return fAmount; }
			set { SetPropertyValue<decimal>(nameof(Amount), ref fAmount, value); }
		}

		// Tip Distribution
		public bool TipShareDistribution
		{
			get { return fTipShareDistribution; }
			set { SetPropertyValue<bool>(nameof(TipShareDistribution), ref fTipShareDistribution, value); }
		}

		// Employee Payout Balance
		[ProtectedPayoutMember]
		[PersistentAlias("Amount - TotalEmployeePayouts")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal EmployeePayoutBalance
		{
			// The balance is Amount less the paid-out total. Example: a 20.00 tip with payouts of
			// 5.00 and 8.00 gives TotalEmployeePayouts 13.00 and a balance of 7.00.
			get { return Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutBalance))); }
		}

		// Total Employee Payouts
		[ProtectedPayoutMember]
		[PersistentAlias("Iif([<PaymentTipPayout>][^.Oid = PaymentTip.Oid].Exists, [<PaymentTipPayout>][^.Oid = PaymentTip.Oid].Sum(Amount), 0)")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal TotalEmployeePayouts
		{
			// The Iif returns 0 when no PaymentTipPayout references this tip, so the total is zero
			// rather than an empty sum. The sum covers PaymentTipPayout rows whose PaymentTip is
			// this record.
			get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePayouts))); }
		}

		// Payouts
		[ProtectedPayoutMember]
		[Association("PaymentTipPayouts"), Aggregated]
		[Appearance("PaymentTipPayoutsHiddenWhenNoPayouts", Criteria = "Not Payouts[]", Visibility = ViewItemVisibility.Hide, Context = "DetailView")]
		public XPCollection<PaymentTipPayout> Payouts
		{
			// These payouts are owned by the tip, and the list is hidden in the detail view while
			// it is empty.
			get { return GetCollection<PaymentTipPayout>(nameof(Payouts)); }
		}
	}

	/// <summary>
	/// A payout tied to one tip. It is counted in that tip's TotalEmployeePayouts through its
	/// PaymentTip reference.
	/// </summary>
	public class PaymentTipPayout : Payout
	{
		public PaymentTipPayout(Session session) : base(session) { }

		private PaymentTip fPaymentTip;

		[Association("PaymentTipPayouts")]
		public PaymentTip PaymentTip
		{
			get { return fPaymentTip; }
			set { SetPropertyValue(nameof(PaymentTip), ref fPaymentTip, value); }
		}
	}
}
