/*
 * Registers a criteria function that tests membership in a delimited text list; Register adds it
 * only once.
 */
using System;
using DevExpress.Data.Filtering;
using System.Linq;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// ListContains(list, value): true when the comma- or semicolon-separated list holds the value, ignoring case and spaces.
    /// </summary>
    public class ListContainsOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "ListContains";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new ListContainsOperator());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // A missing or null list or value gives false.
            if (operands.Length < 2 || operands[0] == null || operands[1] == null)
            {
                return false;
            }
            var value = operands[1].ToString().Trim();
            // Both sides are compared as trimmed text ignoring case. ('Red; blue ,Green', ' BLUE')
            // splits into 'Red', ' blue ' and 'Green' and matches 'blue'. Empty pieces between
            // separators are dropped, and non-string operands use ToString.
            return operands[0].ToString()
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(item => string.Equals(item.Trim(), value, StringComparison.OrdinalIgnoreCase));
        }

        public Type ResultType(params Type[] operands) => typeof(bool);
    }
}
