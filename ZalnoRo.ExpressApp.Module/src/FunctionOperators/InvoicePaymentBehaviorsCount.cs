/*
 * Registers a criteria function that counts an invoice's payments whose payment type has a given
 * behaviour; Register adds it only once.
 */
using System;
using DevExpress.Data.Filtering;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// InvoicePaymentBehaviorsCount(invoice, behaviorType): how many payments of the invoice have a payment type of that behaviour.
    /// </summary>
    public class InvoicePaymentBehaviorsCount : ICustomFunctionOperator
    {
        public const string FunctionName = "InvoicePaymentBehaviorsCount";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new InvoicePaymentBehaviorsCount());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // Too few operands, a first operand that is not an Invoice, or a null behaviour all
            // give 0.
            if (operands.Length < 2 || operands[0] is not Invoice invoice || operands[1] == null)
            {
                return 0;
            }
            // The behaviour may be the enum itself or any value whose text names or numbers a
            // member; Enum.Parse is case-sensitive and throws on an unknown name.
            var behaviorType = operands[1] is PaymentTypeBehaviorType type
                ? type
                : (PaymentTypeBehaviorType)Enum.Parse(typeof(PaymentTypeBehaviorType), operands[1].ToString());
            // Payments without a payment type are never counted.
            return invoice.Payments.Count(p => p.PaymentType != null && p.PaymentType.BehaviorType == behaviorType);
        }

        public Type ResultType(params Type[] operands) => typeof(int);
    }
}
