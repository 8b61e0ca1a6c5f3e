/*
 * Counts distinct non-null values across all operands as a registered criteria function,
 * flattening one level of collections; Register adds it only once.
 */
using System;
using DevExpress.Data.Filtering;
using System.Collections;
using System.Collections.Generic;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// DistinctCount(values...): the number of different non-null values; a collection operand counts its items.
    /// </summary>
    public class DistinctCountFunction : ICustomFunctionOperator
    {
        public const string FunctionName = "DistinctCount";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new DistinctCountFunction());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // Equality is each value's own Equals, so a boxed int 1 and a boxed long 1 count as
            // two.
            var values = new HashSet<object>();
            foreach (var operand in operands)
            {
                // Strings are enumerable but count as one value. Example: ([1, 2, null], 2, 'a')
                // adds 1 and 2, then 2 again, then 'a', giving 3; no operands give 0.
                if (operand is IEnumerable items && operand is not string)
                {
                    foreach (var item in items)
                    {
                        if (item != null) values.Add(item);
                    }
                }
                else if (operand != null)
                {
                    values.Add(operand);
                }
            }
            return values.Count;
        }

        public Type ResultType(params Type[] operands) => typeof(int);
    }
}
