/*
 * Card-reading modes for gift cards and P2PE devices, plus the methods a payment can be made with.
 */
namespace ZalnoRo.Common.Win.Forms
{
    public enum GiftCardReadCardMethod
    {
        Swipe,
        Manual
    }

    public enum P2PEDeviceReadCardMethod
    {
        EmvSwipe,
        Manual,
        Inquire
    }

    public enum PaymentMethod
    {
        Cash,
        CreditCard,
        Giftcard,
        Other,
        CustomerDepositCredit
    }
}
