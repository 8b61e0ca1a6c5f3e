/*
 * Registers a criteria function that shows a number of inches as fraction text by handing it to
 * FractionHelper.
 */
using System;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// DoubleToFractionalInches(inches): inches as a fraction text such as 5/16", the way gauges show them.
    /// </summary>
    public class DoubleToFractionalInchesOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "DoubleToFractionalInches";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new DoubleToFractionalInchesOperator());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // A missing or null operand gives null rather than 0".
            if (operands.Length == 0 || operands[0] == null)
            {
                return null;
            }
            return FractionHelper.DecimalToFractionalInches(Convert.ToDouble(operands[0]));
        }

        public Type ResultType(params Type[] operands) => typeof(string);
    }
}
