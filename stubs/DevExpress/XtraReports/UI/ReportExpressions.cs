// Stand-in for DevExpress XtraReports (not served by any registry): evaluates the reports' binding
// and filter expressions with the criteria stand-in (DevExpress.Data.Filtering). [Parameters].[x],
// [Parameters.x] and ?x read the report's parameters (a multi-value parameter expands to a list for In), a member
// path may be written [A].[B] as well as [A.B],
// sumSum/sumCount/sumMax/sumMin/sumAvg(expression) aggregate over the rows of the current group or
// level, and FormatString(format, values...) formats as string.Format does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraReports.UI
{
    internal static class ReportExpressions
    {
        static readonly Regex Summary = new Regex(@"^\s*sum(Sum|Count|Max|Min|Avg)\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex ParameterReference = new Regex(@"\[Parameters\]\.\[(\w+)\]|\[Parameters\.(\w+)\]|\?(\w+)");

        static ReportExpressions()
        {
            if (CriteriaOperator.GetCustomFunction("FormatString") == null)
                CriteriaOperator.RegisterCustomFunction(new FormatStringFunction());
        }

        public static object Evaluate(string expression, PrintContext context)
        {
            var summary = Summary.Match(expression);
            if (summary.Success)
            {
                var values = context.Rows.Select(r => Evaluate(summary.Groups[2].Value, new PrintContext(context.Report, r, context.Rows))).Where(v => v != null).ToList();
                switch (summary.Groups[1].Value.ToLowerInvariant())
                {
                    case "count": return values.Count;
                    case "sum": return values.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                    case "avg": return values.Count == 0 ? null : (object)values.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                    case "max": return values.Count == 0 ? null : values.Max();
                    default: return values.Count == 0 ? null : values.Min();
                }
            }

            return CriteriaEvaluator.Evaluate(Parse(expression, context.Report), context.Row);
        }

        /// <summary>Parses the expression with the values of the report's parameters that it names.</summary>
        public static CriteriaOperator Parse(string expression, XtraReport report)
        {
            var arguments = new List<object>();
            string criteria = ParameterReference.Replace(expression, m =>
            {
                var parameter = report.Parameters[m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value];
                if (parameter == null)
                    return m.Value;
                if (parameter.MultiValue && parameter.Value is IEnumerable list && !(parameter.Value is string))
                {
                    var items = list.Cast<object>().ToList();
                    arguments.AddRange(items);
                    return items.Count == 0 ? "null" : string.Join(", ", items.Select(i => "?"));
                }
                arguments.Add(parameter.Value);
                return "?";
            });
            return CriteriaOperator.Parse(criteria.Replace("].[", "."), arguments.ToArray());
        }

        class FormatStringFunction : ICustomFunctionOperator
        {
            public string Name { get { return "FormatString"; } }

            public object Evaluate(params object[] operands)
            {
                return string.Format(CultureInfo.CurrentCulture, Convert.ToString(operands[0]), operands.Skip(1).ToArray());
            }

            public Type ResultType(params Type[] operands) { return typeof(string); }
        }
    }
}
