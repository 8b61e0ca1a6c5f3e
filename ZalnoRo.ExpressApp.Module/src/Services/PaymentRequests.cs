using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;

namespace ZalnoRo.ExpressApp.Module.Services;

/// <summary>
/// What a payment service is asked to take: the amount, who pays and who is tipped, and which
/// deposits may pay it.
/// </summary>
public class ProcessPaymentRequest
{
    public decimal Amount { get; set; }

    public Customer Customer { get; set; }

    public Employee Employee { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public bool PromptForTip { get; set; }

    public bool ShowTipGuidelines { get; set; }

    public bool AllowTipShare { get; set; } = true;

    public bool RequireDepositSignature { get; set; }

    public ICollection<EmployeeContribution> EmployeeContributions { get; set; }

    /// <summary>
    /// The deposits and credits that may pay; null offers none.
    /// </summary>
    public CriteriaOperator AvailableDepositsCriteria { get; set; }
}

/// <summary>
/// The outcome of taking a payment: the new payment, or the deposits applied instead.
/// </summary>
public class ProcessPaymentResult
{
    public ProcessPaymentResult(bool success)
    {
        Success = success;
    }

    public bool Success { get; set; }

    public string SuccessReason { get; set; }

    public decimal Amount { get; set; }

    public Payment Payment { get; set; }

    public DepositCredit NewDepositCredit { get; set; }

    public IList<EmployeeContributionTip> EmployeeTips { get; set; }

    public List<AppliedDepositCredit> SelectedDeposits { get; set; } = new List<AppliedDepositCredit>();
}

/// <summary>
/// A deposit or credit used for a payment, and how much of it was used.
/// </summary>
public class AppliedDepositCredit
{
    public DepositCredit DepositCredit { get; set; }

    public decimal Amount { get; set; }
}

/// <summary>
/// The outcome of a refund: how much went back, how, and the records made for it.
/// </summary>
public class RefundPaymentResult
{
    public bool Success { get; set; }

    public string SuccessReason { get; set; }

    public string RefundSummary { get; set; }

    public decimal RefundedAmount { get; set; }

    public decimal CashRefundAmount { get; set; }

    public decimal DepositCreditRefundAmount { get; set; }

    public Payment RefundPayment { get; set; }

    public PaymentRefundHistoryItem HistoryItem { get; set; }
}

/// <summary>
/// Raised when the payment type is chosen, so a handler can capture the customer's signature
/// for a deposit. Handled starts true; a handler clears it to abandon the payment.
/// </summary>
public class PaymentTypeSelectedEventArgs : EventArgs
{
    public DepositCredit Deposit { get; set; }

    public bool RequireDepositSignature { get; set; }

    public byte[] DepositSignatureData { get; set; }

    public byte[] DepositSignatureImage { get; set; }

    public bool Handled { get; set; } = true;
}
