/*
 * Records a payment made against a single invoice and keeps that invoice's balance current.
 * Saving, voiding or deleting the payment calls the invoice's UpdateBalance; for deletion, the
 * invoice is held from OnDeleting until OnDeleted. A refund is created as a new outbound payment
 * linked to the same invoice.
 */
using System;

using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [VisibleInReports]
    [ImageName("BO_Payment")]
    public class InvoicePayment : Payment
    {
        private Invoice fInvoice;

        [Association("InvoicePayment")]
        public Invoice Invoice
        {
            get
            {
                return fInvoice;
            }
            set
            {
                SetPropertyValue("Invoice", ref fInvoice, value);
            }
        }

        public InvoicePayment(Session session)
            : base(session)
        {
        }

        protected override void OnSaving()
        {
            base.OnSaving();

            // Skipped while the object is loading, or when it has no invoice.
            UpdateInvoiceBalance();
        }

        Invoice invoice;

        protected override void OnDeleting()
        {
            invoice = Invoice;

            base.OnDeleting();
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();

            if (invoice != null && !invoice.IsDeleted)
            {
                invoice.UpdateBalance();
            }
        }

        private void UpdateInvoiceBalance()
        {
            if (fInvoice != null && !IsLoading)
            {
                fInvoice.UpdateBalance();
            }
        }

        /// <summary>
        /// Builds an outbound payment for the refund amount against the same invoice, in the same
        /// session, and returns it without saving.
        /// </summary>
        public override Payment CreateRefundPaymentCore(decimal refundAmount)
        {
            return new InvoicePayment(Session)
            {
                Invoice = fInvoice,
                Amount = refundAmount,
                PaymentDirectionType = PaymentDirectionType.Outbound
            };
        }

        public override void Void()
        {
            base.Void();
            // The invoice's balance is recomputed after the base void has run.
            Invoice.UpdateBalance();
        }

        public override string CustomerName
        {
            get
            {
                // Null when the invoice is not a CustomerInvoice or has no customer.
                return (fInvoice as CustomerInvoice)?.Customer?.FullName;
            }
        }
    }
}
