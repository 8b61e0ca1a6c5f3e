using System.ComponentModel;

namespace ZalnoRo.CreditCard
{
    /// <summary>
    /// Card brands. The descriptions are the names of the built-in payment types, and the member
    /// names are the group names of PaymentType's card number pattern.
    /// </summary>
    public enum PaymentCardType
    {
        None,
        [Description("Visa")]
        Visa,
        [Description("MasterCard")]
        MasterCard,
        [Description("Discover")]
        Discover,
        [Description("American Express")]
        AmericanExpress,
        [Description("Diners Club")]
        DinersClub,
        [Description("JCB")]
        JapanCreditBureau,
        [Description("Gift Card")]
        GiftCard,
        __Invalid__
    }
}
