/*
 * How refunds on a payment type are paid back, with a caption and an icon for each value.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PaymentTypeRefundType {
        [XafDisplayName("Default")]
        [ImageName("State_PaymentTypeRefundType_Default")]
        Default,
        [XafDisplayName("Cash")]
        [ImageName("State_PaymentTypeRefundType_Cash")]
        Cash,
        /// <summary>
        /// Captioned "In-Store Credit", the same wording as DepositCreditType.Credit.
        /// </summary>
        [XafDisplayName("In-Store Credit")]
        [ImageName("State_PaymentTypeRefundType_Credit")]
        Credit
    }
}
