/*
 * Records one refund made against a payment: when it happened, how much was refunded, and the
 * Payment or DepositCredit through which the money went back. The record is linked to its source
 * payment through the PaymentRefundHistoryItem association. DateTime defaults to the current local
 * time on creation and must be set to save.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.Drawing;
using DevExpress.ExpressApp.Utils;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[ImageName("Action_Invoice_RefundCustomer")]
	public class PaymentRefundHistoryItem : BaseObject // Custom
	{
		public PaymentRefundHistoryItem(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// AfterConstruction runs only for new objects, so loaded records keep their stored
			// time. DateTime.Now is local time, not UTC.
			DateTime = DateTime.Now;
		}



		// Payment
		private Payment fPayment;
		[Association("PaymentRefundHistoryItem")]
		public Payment Payment
		{
			get { return fPayment; }
			set { SetPropertyValue<Payment>(nameof(Payment), ref fPayment, value); }
		}



		// DateTime
		private DateTime fDateTime;
		[RuleRequiredField(DefaultContexts.Save)]
		[ModelDefault("Caption", "Date/Time")]
		[ModelDefault("ShowClock", "True")]
		[ModelDefault("EditMask", "g")]
		[ModelDefault("DisplayFormat", "g")]
		public DateTime DateTime
		{
			get { return fDateTime; }
			set { SetPropertyValue<DateTime>(nameof(DateTime), ref fDateTime, value); }
		}



		// RefundAmount
		private decimal fRefundAmount;
		/// <summary>
		/// This holds the refunded sum. The payment or credit that carried it out is held in the
		/// two properties below.
		/// </summary>
		public decimal RefundAmount
		{
			get { return fRefundAmount; }
			set { SetPropertyValue<decimal>(nameof(RefundAmount), ref fRefundAmount, value); }
		}

		// RefundPayment
		private Payment fRefundPayment;
		public Payment RefundPayment
		{
			get { return fRefundPayment; }
			set { SetPropertyValue<Payment>(nameof(RefundPayment), ref fRefundPayment, value); }
		}

		// RefundCredit
		private DepositCredit fRefundCredit;
		public DepositCredit RefundCredit
		{
			get { return fRefundCredit; }
			set { SetPropertyValue<DepositCredit>(nameof(RefundCredit), ref fRefundCredit, value); }
		}
	}
}
