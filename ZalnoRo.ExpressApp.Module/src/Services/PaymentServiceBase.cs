/*
 * Defines a payment-specific exception and an abstract base for payment services built on
 * BaseService. Subclasses supply payment processing, terminal lookup and refunds. They announce a
 * chosen payment type through the PaymentTypeSelected event by calling OnPaymentTypeSelected. The
 * base itself spreads an amount over a list of deposit credits in a greedy way, without touching
 * the data store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.ExpressApp;
using RENSATIX.CardConnect.Activities;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Services;

[Serializable]
public class PaymentServiceException : Exception
{
    public PaymentServiceException() { }
    public PaymentServiceException(string message) : base(message) { }
    public PaymentServiceException(string message, Exception inner) : base(message, inner) { }

    protected PaymentServiceException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}

public abstract class PaymentServiceBase : BaseService
{
    public abstract Task<ProcessPaymentResult> ProcessPayment<T>(ProcessPaymentRequest request) where T : Payment;

    public abstract Task<BoltTerminal> GetBoltTerminal();

    public abstract Task<RefundPaymentResult> Refund(
        Payment originalPayment,
        decimal requestedRefundAmount,
        Customer customer,
        bool createRefundDepositCredit);

    public PaymentServiceBase(XafApplication application, IObjectSpace objectSpace)
        : base(application, objectSpace)
    {
    }

    public event EventHandler<PaymentTypeSelectedEventArgs> PaymentTypeSelected;

    protected void OnPaymentTypeSelected(PaymentTypeSelectedEventArgs args)
    {
        PaymentTypeSelected?.Invoke(this, args);
    }

    /// <summary>
    /// Takes credits in list order, using each one in full until the remainder fits in one credit.
    /// For example, amount 100 with balances 30, 50 and 40 gives entries of 30, 50 and 20, and
    /// Amount 100. If the credits total less than the amount, Amount is their sum. The result is
    /// always marked successful, and an amount of 0 yields an empty list.
    /// </summary>
    public ProcessPaymentResult ApplyDepositCredits(IList<DepositCredit> depositCredits, decimal amount)
    {
        List<AppliedDepositCredit> selectedDepositCredits = new List<AppliedDepositCredit>();
        decimal appliedCreditAmount;
        decimal remainingBalance = amount;
        appliedCreditAmount = new decimal();
        foreach (DepositCredit depositCredit in depositCredits)
        {
            if (remainingBalance == 0)
            {
                break;
            }
            if (remainingBalance > depositCredit.AvailableBalance)
            {
                appliedCreditAmount += depositCredit.AvailableBalance;
                selectedDepositCredits.Add(new AppliedDepositCredit() { Amount = depositCredit.AvailableBalance, DepositCredit = depositCredit });
            }
            else
            {
                selectedDepositCredits.Add(new AppliedDepositCredit() { Amount = remainingBalance, DepositCredit = depositCredit });
                // This credit covers the rest, so the total applied equals the full amount and the
                // remaining balance becomes 0, which ends the loop.
                appliedCreditAmount = amount;
            }
            remainingBalance = amount - appliedCreditAmount;
        }
        return new ProcessPaymentResult(true) { 
            Amount = appliedCreditAmount, 
            SelectedDeposits = selectedDepositCredits 
        };
    }
}
