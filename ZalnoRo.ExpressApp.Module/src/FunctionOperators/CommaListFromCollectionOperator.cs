/*
 * Evaluates a criteria function that joins a collection's items, or one property of each, into one
 * text. Register adds a single shared instance to the global custom-function table only while the
 * name is free, so a second call changes nothing.
 */
using System;
using DevExpress.Data.Filtering;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.FunctionOperators
{
    /// <summary>
    /// CommaListFromCollection(collection[, property]): the items, or the named property of each, joined with ", ".
    /// </summary>
    public class CommaListFromCollectionOperator : ICustomFunctionOperator
    {
        public const string FunctionName = "CommaListFromCollection";

        public static void Register()
        {
            if (CriteriaOperator.GetCustomFunction(FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new CommaListFromCollectionOperator());
            }
        }

        public string Name => FunctionName;

        public object Evaluate(params object[] operands)
        {
            // No operand gives null; a string or other non-collection value returns its own text,
            // and null stays null.
            if (operands.Length == 0 || operands[0] is not IEnumerable items || operands[0] is string)
            {
                return operands.Length == 0 ? null : operands[0]?.ToString();
            }
            var property = operands.Length > 1 ? operands[1] as string : null;
            var texts = new List<string>();
            foreach (var item in items)
            {
                // The property applies only to PersistentBase items, where it is evaluated as an
                // expression; other items are used as they are.
                var value = property != null && item is PersistentBase persistent ? persistent.Evaluate(property) : item;
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    texts.Add(value.ToString());
                }
            }
            // Duplicates go by exact, case-sensitive text, so Smith, smith, Smith gives two
            // entries; no usable item gives an empty string.
            return string.Join(", ", texts.Distinct());
        }

        public Type ResultType(params Type[] operands) => typeof(string);
    }
}
