using System;

namespace ZalnoRo.CreditCard
{
    public class CreditCardMagstripeSuccesfulEventArgs : EventArgs
    {
        public CreditCardMagstripeSuccesfulEventArgs(PaymentCard creditCard)
        {
            CreditCard = creditCard;
        }

        public PaymentCard CreditCard { get; }
    }

    public enum CreditCardMagstripeFailureReason
    {
        NoData,
        InvalidFormat,
        TrackMismatch
    }

    public class CreditCardMagstripeFailedEventArgs : EventArgs
    {
        public CreditCardMagstripeFailedEventArgs(string data, CreditCardMagstripeFailureReason reason, string message)
        {
            Data = data;
            Reason = reason;
            Message = message;
        }

        /// <summary>
        /// The raw data that was read.
        /// </summary>
        public string Data { get; }
        public CreditCardMagstripeFailureReason Reason { get; }
        public string Message { get; }
    }

    /// <summary>
    /// A reader reports a track it could not read as E (%E? or ;E?).
    /// </summary>
    public class CreditCardTrackErrorEventArgs : EventArgs
    {
        public CreditCardTrackErrorEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}
