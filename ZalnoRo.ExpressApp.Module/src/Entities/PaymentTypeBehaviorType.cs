/*
 * How a payment type behaves, with a caption and an icon for each value.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum PaymentTypeBehaviorType {
    /// <summary>
    /// Default is the zero value but is captioned "Other", so the UI labels the fallback behavior
    /// as Other rather than Default.
    /// </summary>
    [XafDisplayName("Other")]
    [ImageName("State_PaymentTypeBehaviorType_Default")]
    Default,
    [XafDisplayName("Cash")]
    [ImageName("State_PaymentTypeBehaviorType_Cash")]
    Cash,
    [XafDisplayName("Credit Card")]
    [ImageName("State_PaymentTypeBehaviorType_CreditCard")]
    CreditCard,
    [XafDisplayName("Gift Card")]
    [ImageName("State_PaymentTypeBehaviorType_GiftCard")]
    GiftCard,
    [XafDisplayName("Check")]
    [ImageName("State_PaymentTypeBehaviorType_Check")]
    Check
}
