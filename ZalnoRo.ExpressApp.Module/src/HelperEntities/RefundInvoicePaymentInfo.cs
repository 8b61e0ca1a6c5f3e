/*
 * Plain data holder bundling an invoice, a payment, the amount to refund and the refund type; the
 * constructor sets all four, and each stays publicly settable afterward.
 */
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    public class RefundInvoicePaymentInfo
    {
        public CustomerInvoice CustomerInvoice { get; set; }

        public InvoicePayment InvoicePayment { get; set; }

        public decimal RefundAmount { get; set; }

        public PaymentTypeRefundType RefundType { get; set; }

        public RefundInvoicePaymentInfo(CustomerInvoice customerInvoice, InvoicePayment invoicePayment, decimal refundAmount, PaymentTypeRefundType refundType)
        {
            CustomerInvoice = customerInvoice;
            InvoicePayment = invoicePayment;
            RefundAmount = refundAmount;
            RefundType = refundType;
        }
    }
}
