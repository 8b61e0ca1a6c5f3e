// Stand-in for DevExpress.Data.Filtering (DevExpress XPO criteria language; served by no
// registry): the criteria tree that the project builds and parses, with a text form that parses
// back. CriteriaParser reads the text, CriteriaEvaluator evaluates a tree against objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        static readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return CriteriaParser.Parse(criteria, parameters);
        }

        public static CriteriaOperator And(params CriteriaOperator[] operands) { return GroupOperator.And(operands); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return GroupOperator.Or(operands); }

        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            lock (customFunctions) customFunctions[customFunction.Name] = customFunction;
        }

        public static bool UnregisterCustomFunction(string functionName)
        {
            lock (customFunctions) return customFunctions.Remove(functionName);
        }

        public static ICustomFunctionOperator GetCustomFunction(string functionName)
        {
            lock (customFunctions)
                return customFunctions.TryGetValue(functionName, out var f) ? f : null;
        }

        public static bool ReferenceEqualsNull(CriteriaOperator criteria) { return ReferenceEquals(criteria, null); }

        public static string ToString(CriteriaOperator criteria) { return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString(); }

        public static CriteriaOperator operator &(CriteriaOperator left, CriteriaOperator right) { return GroupOperator.And(left, right); }
        public static CriteriaOperator operator |(CriteriaOperator left, CriteriaOperator right) { return GroupOperator.Or(left, right); }
        public static CriteriaOperator operator !(CriteriaOperator operand) { return new UnaryOperator(UnaryOperatorType.Not, operand); }

        /// <summary>
        /// The real CriteriaOperator has no Write member and instead dispatches through Accept to
        /// criteria visitor interfaces; this stub offers no visitors, and its text form comes only
        /// from this Write chain.
        /// </summary>
        internal abstract void Write(StringBuilder sb);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        public override bool Equals(object obj) { return obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString(); }
        public override int GetHashCode() { return ToString().GetHashCode(); }

        internal static void Write(StringBuilder sb, CriteriaOperator op)
        {
            if (ReferenceEquals(op, null)) sb.Append("null");
            else if (op is GroupOperator || op is BinaryOperator || op is BetweenOperator || op is InOperator) { sb.Append('('); op.Write(sb); sb.Append(')'); }
            else op.Write(sb);
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        internal override void Write(StringBuilder sb) { sb.Append('[').Append(PropertyName).Append(']'); }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }

        internal override void Write(StringBuilder sb) { WriteValue(sb, Value); }

        internal static void WriteValue(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append('\'').Append(s.Replace("'", "''")).Append('\''); break;
                case bool b: sb.Append(b ? "True" : "False"); break;
                case Enum e: sb.Append('\'').Append(e.ToString()).Append('\''); break;
                case decimal m: sb.Append(m.ToString(CultureInfo.InvariantCulture)).Append('m'); break;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)).Append(d % 1 == 0 ? ".0" : ""); break;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)).Append('f'); break;
                case DateTime dt: sb.Append('#').Append(dt.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture)).Append('#'); break;
                case Guid g: sb.Append("{").Append(g.ToString()).Append("}"); break;
                case IConvertible c when !(value is char): sb.Append(c.ToString(CultureInfo.InvariantCulture)); break;
                default:
                    // Persistent objects and other values have no literal form: they are written
                    // by key, which compares equal to the object when evaluated.
                    object key = DevExpress.Xpo.PersistentBase.GetKeyOf(value);
                    if (key != null && !ReferenceEquals(key, value)) WriteValue(sb, key);
                    else sb.Append('\'').Append(Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''")).Append('\'');
                    break;
            }
        }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    public class OperandParameter : OperandValue
    {
        public OperandParameter() { }
        public OperandParameter(string parameterName) { ParameterName = parameterName; }
        public OperandParameter(string parameterName, object value) : base(value) { ParameterName = parameterName; }
        public string ParameterName { get; set; }
        internal bool HasValue;
        internal override void Write(StringBuilder sb)
        {
            if (HasValue || string.IsNullOrEmpty(ParameterName)) base.Write(sb);
            else sb.Append('?').Append(ParameterName);
        }
    }

    public enum BinaryOperatorType
    {
        Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual,
        BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand; RightOperand = rightOperand; OperatorType = type;
        }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public BinaryOperator(OperandProperty leftOperand, OperandValue rightOperand, BinaryOperatorType type)
            : this((CriteriaOperator)leftOperand, rightOperand, type) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        static readonly string[] symbols = { "=", "<>", ">", "<", "<=", ">=", "&", "|", "^", "/", "%", "*", "+", "-" };

        internal override void Write(StringBuilder sb)
        {
            Write(sb, LeftOperand);
            sb.Append(' ').Append(symbols[(int)OperatorType]).Append(' ');
            Write(sb, RightOperand);
        }
    }

    public enum GroupOperatorType { And, Or }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() : this(GroupOperatorType.And) { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            if (operands != null) Operands.AddRange(operands.Where(o => !ReferenceEquals(o, null)));
        }

        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        public static CriteriaOperator And(params CriteriaOperator[] operands) { return Combine(GroupOperatorType.And, operands); }
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) { return Combine(GroupOperatorType.And, operands); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return Combine(GroupOperatorType.Or, operands); }
        public static CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) { return Combine(GroupOperatorType.Or, operands); }

        public static CriteriaOperator Combine(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            var list = (operands ?? Enumerable.Empty<CriteriaOperator>()).Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            if (list.Count == 1) return list[0];
            return new GroupOperator(type, list);
        }

        internal override void Write(StringBuilder sb)
        {
            if (Operands.Count == 0) { sb.Append(OperatorType == GroupOperatorType.And ? "True" : "False"); return; }
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                Write(sb, Operands[i]);
            }
        }
    }

    public class CriteriaOperatorCollection : List<CriteriaOperator>
    {
        public CriteriaOperatorCollection() { }
        public CriteriaOperatorCollection(IEnumerable<CriteriaOperator> items) : base(items) { }
    }

    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand) { OperatorType = operatorType; Operand = operand; }
        public UnaryOperator(UnaryOperatorType operatorType, string propertyName) : this(operatorType, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }

        internal override void Write(StringBuilder sb)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: sb.Append("Not "); Write(sb, Operand); break;
                case UnaryOperatorType.IsNull: Write(sb, Operand); sb.Append(" Is Null"); break;
                case UnaryOperatorType.Minus: sb.Append('-'); Write(sb, Operand); break;
                case UnaryOperatorType.Plus: sb.Append('+'); Write(sb, Operand); break;
                default: sb.Append('~'); Write(sb, Operand); break;
            }
        }
    }

    public class NotOperator : UnaryOperator
    {
        public NotOperator() : base(UnaryOperatorType.Not, (CriteriaOperator)null) { }
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator() : base(UnaryOperatorType.IsNull, (CriteriaOperator)null) { }
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, propertyName) { }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() { }
        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            if (operands != null) Operands.AddRange(operands);
        }
        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands) : this(leftOperand, (IEnumerable<CriteriaOperator>)operands) { }
        public InOperator(string propertyName, IEnumerable values)
            : this(new OperandProperty(propertyName), (values ?? new object[0]).Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v)).ToList()) { }
        public InOperator(string propertyName, params object[] values) : this(propertyName, (IEnumerable)values) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        internal override void Write(StringBuilder sb)
        {
            Write(sb, LeftOperand);
            sb.Append(" In (");
            for (int i = 0; i < Operands.Count; i++) { if (i > 0) sb.Append(", "); Write(sb, Operands[i]); }
            sb.Append(')');
        }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression; BeginExpression = beginExpression; EndExpression = endExpression;
        }
        public BetweenOperator(string propertyName, object beginValue, object endValue)
            : this(new OperandProperty(propertyName), new OperandValue(beginValue), new OperandValue(endValue)) { }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }

        internal override void Write(StringBuilder sb)
        {
            Write(sb, TestExpression); sb.Append(" Between("); Write(sb, BeginExpression); sb.Append(", "); Write(sb, EndExpression); sb.Append(')');
        }
    }

    /// <summary>
    /// This enum lists only some of the real FunctionOperatorType names; real DevExpress also has
    /// built-in types such as Power, Sqrt and Log, which are absent here.
    /// </summary>
    public enum FunctionOperatorType
    {
        None, Custom, CustomNonDeterministic, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat,
        ToStr, Replace, CharIndex, Abs, Floor, Ceiling, Round, Min, Max, Now, Today, UtcNow,
        LocalDateTimeNow, LocalDateTimeToday, LocalDateTimeYesterday, LocalDateTimeTomorrow, LocalDateTimeLastWeek,
        LocalDateTimeThisWeek, LocalDateTimeThisMonth, LocalDateTimeThisYear,
        GetDate, GetYear, GetMonth, GetDay, GetHour, GetMinute, GetSecond, GetDayOfWeek, GetDayOfYear, GetTimeOfDay,
        AddYears, AddMonths, AddDays, AddHours, AddMinutes, AddSeconds, AddTimeSpan,
        DateDiffYear, DateDiffMonth, DateDiffDay, DateDiffHour, DateDiffMinute, DateDiffSecond,
        ToInt, ToLong, ToFloat, ToDouble, ToDecimal, StartsWith, EndsWith, Contains, PadLeft, PadRight
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            if (operands != null) Operands.AddRange(operands);
        }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(string customFunctionName, IEnumerable<CriteriaOperator> operands)
            : this(FunctionOperatorType.Custom, new CriteriaOperator[] { new OperandValue(customFunctionName) }.Concat(operands ?? new CriteriaOperator[0])) { }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands) : this(customFunctionName, (IEnumerable<CriteriaOperator>)operands) { }

        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        internal override void Write(StringBuilder sb)
        {
            var args = Operands.AsEnumerable();
            if (OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                sb.Append((Operands[0] as OperandValue)?.Value);
                args = args.Skip(1);
            }
            else sb.Append(OperatorType);
            sb.Append('(');
            bool first = true;
            foreach (var a in args) { if (!first) sb.Append(", "); first = false; Write(sb, a); }
            sb.Append(')');
        }
    }

    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }

    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty; AggregatedExpression = aggregatedExpression; AggregateType = type; Condition = condition;
        }
        public AggregateOperand(string collectionProperty, Aggregate type)
            : this(new OperandProperty(collectionProperty), null, type, null) { }
        public AggregateOperand(string collectionProperty, Aggregate type, CriteriaOperator condition)
            : this(new OperandProperty(collectionProperty), null, type, condition) { }
        public AggregateOperand(string collectionProperty, string aggregatedExpression, Aggregate type, CriteriaOperator condition)
            : this(new OperandProperty(collectionProperty), aggregatedExpression == null ? null : Parse(aggregatedExpression), type, condition) { }

        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        public bool IsTopLevel => ReferenceEquals(CollectionProperty, null) || string.IsNullOrEmpty(CollectionProperty.PropertyName);

        internal override void Write(StringBuilder sb)
        {
            if (!IsTopLevel)
            {
                CollectionProperty.Write(sb);
                sb.Append('[');
                if (!ReferenceEquals(Condition, null)) Condition.Write(sb);
                sb.Append("].");
            }
            WriteAggregate(sb, AggregateType, AggregatedExpression);
        }

        internal static void WriteAggregate(StringBuilder sb, Aggregate type, CriteriaOperator expression)
        {
            sb.Append(type).Append('(');
            if (!ReferenceEquals(expression, null)) expression.Write(sb);
            sb.Append(')');
        }
    }

    public class JoinOperand : CriteriaOperator
    {
        public JoinOperand() { }
        public JoinOperand(string joinTypeName, CriteriaOperator condition, Aggregate type, CriteriaOperator aggregatedExpression)
        {
            JoinTypeName = joinTypeName; Condition = condition; AggregateType = type; AggregatedExpression = aggregatedExpression;
        }
        public JoinOperand(string joinTypeName, CriteriaOperator condition) : this(joinTypeName, condition, Aggregate.Exists, null) { }

        public string JoinTypeName { get; set; }
        public CriteriaOperator Condition { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }

        internal override void Write(StringBuilder sb)
        {
            sb.Append("[<").Append(JoinTypeName).Append(">][");
            if (!ReferenceEquals(Condition, null)) Condition.Write(sb);
            sb.Append("].");
            AggregateOperand.WriteAggregate(sb, AggregateType, AggregatedExpression);
        }
    }

    /// <summary>A function that the program adds to the criteria language by name.</summary>
    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }

    public interface ICustomFunctionOperatorQueryable : ICustomFunctionOperator
    {
        System.Reflection.MethodInfo GetMethodInfo();
    }

    public enum FunctionCategory { DateTime, Logical, Math, Text, All }

    public interface ICustomFunctionOperatorBrowsable : ICustomFunctionOperator
    {
        int MinOperandCount { get; }
        int MaxOperandCount { get; }
        bool IsValidOperandCount(int count);
        bool IsValidOperandType(int operandIndex, int operandCount, Type type);
        string Description { get; }
        FunctionCategory Category { get; }
    }
}

namespace DevExpress.Data.Filtering.Exceptions
{
    /// <summary>
    /// This stub carries only a message, whereas the real CriteriaParserException also reports the
    /// Line and Column where parsing failed.
    /// </summary>
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }

    public class InvalidPropertyPathException : Exception
    {
        public InvalidPropertyPathException(string message) : base(message) { }
    }
}
