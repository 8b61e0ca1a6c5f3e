/*
 * Registers a criteria function that formats a number as currency text; Register adds it only
 * once.
 */
using System;
using DevExpress.Data.Filtering;


namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// ToCurrency(value): the amount as currency text of the current culture.
    /// </summary>
    public class ToCurrencyOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "ToCurrency";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new ToCurrencyOperator());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // A missing or null operand gives null, not a formatted zero.
            if (operands.Length == 0 || operands[0] == null)
            {
                return null;
            }
            // Convert.ToDecimal throws on non-numeric input, and 'C' uses the current culture,
            // e.g. 1234.5 gives $1,234.50 under en-US.
            return Convert.ToDecimal(operands[0]).ToString("C");
        }

        public Type ResultType(params Type[] operands) => typeof(string);
    }
}
