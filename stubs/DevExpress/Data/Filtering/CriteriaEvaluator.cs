// Stand-in for the DevExpress in-memory criteria evaluator (DevExpress.Data.Filtering; served by
// no registry): evaluates a CriteriaOperator tree against an object and its references and
// collections, with the functions and aggregates the project's criteria use and the custom
// functions registered through CriteriaOperator.RegisterCustomFunction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Each public entry point builds an evaluator that holds a fallback session and walks the
    /// operator tree through Eval, which dispatches on the operator's runtime type. Evaluation
    /// carries a chain of Ctx frames: each aggregate item or member step pushes a frame whose
    /// Parent is the owning object, and a leading "^" in a property path climbs that chain.
    /// Property paths resolve member by member through GetMember, so a null along the way yields
    /// null rather than an error. Comparisons and equality first bring mixed operands (persistent
    /// objects, enums, booleans, GUID strings, chars) to a common form. Arithmetic widens to the
    /// highest-ranked numeric type of its operands.
    /// </summary>
    internal sealed class CriteriaEvaluator
    {
        sealed class Ctx
        {
            public readonly object Current; public readonly Ctx Parent;
            public Ctx(object current, Ctx parent) { Current = current; Parent = parent; }
        }

        readonly Session session;

        CriteriaEvaluator(Session session) { this.session = session; }

        public static object Evaluate(CriteriaOperator criteria, object target, Session session = null)
        {
            if (ReferenceEquals(criteria, null)) return null;
            return new CriteriaEvaluator(session ?? (target as PersistentBase)?.Session).Eval(criteria, new Ctx(target, null));
        }

        public static bool Fit(CriteriaOperator criteria, object target, Session session = null)
        {
            if (ReferenceEquals(criteria, null)) return true;
            return ToBool(Evaluate(criteria, target, session));
        }

        /// <summary>Evaluates a top-level aggregate such as Count() or Sum(X) over a set of objects.</summary>
        public static object EvaluateOver(CriteriaOperator expression, IEnumerable objects, Session session)
        {
            var ev = new CriteriaEvaluator(session);
            if (expression is AggregateOperand a && a.IsTopLevel)
                return ev.Aggregate(objects, a.Condition, a.AggregatedExpression, a.AggregateType, null);
            foreach (var o in objects) return ev.Eval(expression, new Ctx(o, null));
            return null;
        }

        /// <summary>An empty date counts as null, as XPO stores it as NULL in the database.</summary>

        static bool IsNullValue(object v) { return v == null || (v is DateTime d && d == DateTime.MinValue); }


        static bool ToBool(object v)
        {
            if (v == null) return false;
            if (v is bool b) return b;
            if (v is string s) return bool.TryParse(s, out var r) && r;
            return Convert.ToDecimal(v, CultureInfo.InvariantCulture) != 0;
        }

        object Eval(CriteriaOperator op, Ctx ctx)
        {
            switch (op)
            {
                case null: return null;
                case OperandParameter p: return p.Value;
                case OperandValue v: return v.Value;
                case OperandProperty p: return GetPath(p.PropertyName, ctx, out _);
                case GroupOperator g:
                    if (g.OperatorType == GroupOperatorType.And)
                    {
                        foreach (var o in g.Operands) if (!ToBool(Eval(o, ctx))) return false;
                        return true;
                    }
                    foreach (var o in g.Operands) if (ToBool(Eval(o, ctx))) return true;
                    return g.Operands.Count == 0;
                case UnaryOperator u:
                    {
                        object v = Eval(u.Operand, ctx);
                        switch (u.OperatorType)
                        {
                            case UnaryOperatorType.IsNull: return IsNullValue(v);
                            case UnaryOperatorType.Not: return v == null ? (object)null : !ToBool(v);
                            case UnaryOperatorType.Minus: return v == null ? null : Arithmetic(0, v, BinaryOperatorType.Minus);
                            case UnaryOperatorType.Plus: return v;
                            default: return v == null ? null : (object)~Convert.ToInt64(v);
                        }
                    }
                case BinaryOperator b:
                    {
                        object l = Eval(b.LeftOperand, ctx), r = Eval(b.RightOperand, ctx);
                        switch (b.OperatorType)
                        {
                            case BinaryOperatorType.Equal: return AreEqual(l, r);
                            case BinaryOperatorType.NotEqual: return !AreEqual(l, r);
                            case BinaryOperatorType.Greater: { var c = Compare(l, r); return c.HasValue && c > 0; }
                            case BinaryOperatorType.Less: { var c = Compare(l, r); return c.HasValue && c < 0; }
                            case BinaryOperatorType.GreaterOrEqual: { var c = Compare(l, r); return c.HasValue && c >= 0; }
                            case BinaryOperatorType.LessOrEqual: { var c = Compare(l, r); return c.HasValue && c <= 0; }
                            default: return Arithmetic(l, r, b.OperatorType);
                        }
                    }
                case InOperator i:
                    {
                        object l = Eval(i.LeftOperand, ctx);
                        foreach (var o in i.Operands) if (AreEqual(l, Eval(o, ctx))) return true;
                        return false;
                    }
                case BetweenOperator bt:
                    {
                        object t = Eval(bt.TestExpression, ctx);
                        var c1 = Compare(t, Eval(bt.BeginExpression, ctx));
                        var c2 = Compare(t, Eval(bt.EndExpression, ctx));
                        return c1.HasValue && c2.HasValue && c1 >= 0 && c2 <= 0;
                    }
                case AggregateOperand a:
                    {
                        if (a.IsTopLevel) throw new InvalidOperationException("The aggregate '" + a + "' needs a set of objects (Session.Evaluate).");
                        var (collection, owner) = GetCollection(a.CollectionProperty.PropertyName, ctx);
                        return Aggregate(collection, a.Condition, a.AggregatedExpression, a.AggregateType, owner);
                    }
                case JoinOperand j:
                    {
                        Session s = FindSession(ctx);
                        if (s == null) throw new InvalidOperationException("The join '" + j + "' needs a session.");
                        Type type = s.Dictionary.ResolveType(j.JoinTypeName);
                        if (type == null) throw new InvalidPropertyPathException("Unknown type in join: " + j.JoinTypeName);
                        return Aggregate(s.GetObjectsInTransaction(type), j.Condition, j.AggregatedExpression, j.AggregateType, ctx);
                    }
                case FunctionOperator f: return Function(f, ctx);
            }
            // Any operator type not matched above throws here, so this stub evaluates only the
            // operator kinds listed in this switch.
            throw new NotSupportedException("Criteria operator " + op.GetType().Name + " is not supported.");
        }

        Session FindSession(Ctx ctx)
        {
            for (var c = ctx; c != null; c = c.Parent)
                if (c.Current is PersistentBase pb && pb.Session != null) return pb.Session;
            return session;
        }

        // ---- paths ----
        static List<string> SplitPath(string path)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == '<') depth++;
                else if (path[i] == '>') depth--;
                else if (path[i] == '.' && depth == 0) { parts.Add(path.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(path.Substring(start));
            return parts;
        }

        object GetPath(string path, Ctx ctx, out Ctx ownerCtx)
        {
            var parts = SplitPath(path);
            int i = 0;
            while (i < parts.Count && parts[i] == "^")
            {
                ctx = ctx.Parent ?? throw new InvalidPropertyPathException("No parent object for '" + path + "'.");
                i++;
            }
            object value = ctx.Current;
            ownerCtx = ctx;
            for (; i < parts.Count; i++)
            {
                if (value == null) return null;
                if (i > 0 && parts[i - 1] != "^") ownerCtx = new Ctx(value, ownerCtx);
                value = GetMember(value, parts[i]);
            }
            return value;
        }

        (IEnumerable, Ctx) GetCollection(string path, Ctx ctx)
        {
            object value = GetPath(path, ctx, out Ctx owner);
            if (value == null) return (new object[0], owner);
            if (value is IEnumerable e && !(value is string)) return (e, owner);
            throw new InvalidPropertyPathException("'" + path + "' is not a collection.");
        }

        internal static object GetMember(object obj, string name)
        {
            if (name.StartsWith("<"))
            {
                int end = name.IndexOf('>');
                string typeName = name.Substring(1, end - 1);
                if (!IsInstanceOf(obj, typeName, false)) return null;
                name = name.Substring(end + 1);
            }
            if (string.Equals(name, "This", StringComparison.OrdinalIgnoreCase) || name == "@This") return obj;
            if (obj is PersistentBase pb) return pb.GetMemberValueForCriteria(name);
            if (obj is ViewRecord record) return record[name];
            return GetReflectedMember(obj, name);
        }

        static readonly Dictionary<(Type, string), Func<object, object>> accessors = new Dictionary<(Type, string), Func<object, object>>();

        internal static object GetReflectedMember(object obj, string name)
        {
            var key = (obj.GetType(), name);
            Func<object, object> getter;
            lock (accessors)
            {
                if (!accessors.TryGetValue(key, out getter))
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    for (Type t = obj.GetType(); t != null && getter == null; t = t.BaseType)
                    {
                        var prop = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                        if (prop != null && prop.GetIndexParameters().Length == 0 && prop.CanRead) { getter = o => prop.GetValue(o, null); break; }
                        var field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                        if (field != null) { getter = field.GetValue; break; }
                    }
                    accessors[key] = getter;
                }
            }
            if (getter == null) throw new InvalidPropertyPathException("The member '" + name + "' was not found in the type " + obj.GetType().FullName + ".");
            try { return getter(obj); }
            catch (TargetInvocationException e) when (e.InnerException != null) { throw e.InnerException; }
        }

        static bool IsInstanceOf(object obj, string typeName, bool exact)
        {
            if (obj == null) return false;
            for (Type t = obj.GetType(); t != null; t = exact ? null : t.BaseType)
                if (t.FullName == typeName || t.Name == typeName) return true;
            return false;
        }

        // ---- aggregates ----
        object Aggregate(IEnumerable collection, CriteriaOperator condition, CriteriaOperator expression, Aggregate type, Ctx owner)
        {
            var items = new List<Ctx>();
            foreach (object item in collection.Cast<object>().ToList())
            {
                var c = new Ctx(item, owner);
                if (ReferenceEquals(condition, null) || ToBool(Eval(condition, c))) items.Add(c);
            }
            switch (type)
            {
                case Filtering.Aggregate.Exists: return items.Count > 0;
                case Filtering.Aggregate.Count: return items.Count;
                case Filtering.Aggregate.Single:
                    if (items.Count == 0) return null;
                    if (items.Count > 1) throw new InvalidOperationException("The Single aggregate found more than one object.");
                    return ReferenceEquals(expression, null) ? items[0].Current : Eval(expression, items[0]);
            }
            var values = items.Select(c => ReferenceEquals(expression, null) ? c.Current : Eval(expression, c)).Where(v => v != null).ToList();
            if (values.Count == 0) return null;
            switch (type)
            {
                case Filtering.Aggregate.Sum:
                    return values.Skip(1).Aggregate(values[0], (acc, v) => Arithmetic(acc, v, BinaryOperatorType.Plus));
                case Filtering.Aggregate.Avg:
                    {
                        object sum = values.Skip(1).Aggregate(values[0], (acc, v) => Arithmetic(acc, v, BinaryOperatorType.Plus));
                        return sum is decimal m ? (object)(m / values.Count) : Convert.ToDouble(sum) / values.Count;
                    }
                case Filtering.Aggregate.Min:
                    return values.Aggregate((a, b) => Compare(b, a) < 0 ? b : a);
                default:
                    return values.Aggregate((a, b) => Compare(b, a) > 0 ? b : a);
            }
        }

        // ---- comparison ----
        static bool IsNumeric(object v)
        {
            return v is int || v is long || v is short || v is byte || v is double || v is float || v is decimal
                || v is uint || v is ulong || v is ushort || v is sbyte;
        }

        static void Normalize(ref object a, ref object b)
        {
            if (a == null || b == null) return;
            bool pa = a is PersistentBase, pb = b is PersistentBase;
            if (pa && !pb) a = PersistentBase.GetKeyOf(a);
            else if (pb && !pa) b = PersistentBase.GetKeyOf(b);
            if (b is Enum) NormalizeEnum(ref a, ref b);
            else if (a is Enum) NormalizeEnum(ref b, ref a);
            if (a is bool && b is string sb && bool.TryParse(sb, out var rb)) b = rb;
            else if (b is bool && a is string sa && bool.TryParse(sa, out var ra)) a = ra;
            if (a is Guid && b is string gb && Guid.TryParse(gb, out var g1)) b = g1;
            else if (b is Guid && a is string ga && Guid.TryParse(ga, out var g2)) a = g2;
            if (a is char ca && b is string) a = ca.ToString();
            else if (b is char cb && a is string) b = cb.ToString();
        }

        // b is an enum value; a is brought to a comparable form
        static void NormalizeEnum(ref object a, ref object b)
        {
            if (a is string s)
            {
                try { a = Enum.Parse(b.GetType(), s, true); } catch (ArgumentException) { b = b.ToString(); }
            }
            else if (IsNumeric(a) || (a is Enum && a.GetType() != b.GetType()))
            {
                b = Convert.ToInt64(b, CultureInfo.InvariantCulture);
                if (a is Enum) a = Convert.ToInt64(a, CultureInfo.InvariantCulture);
            }
            else if (a is bool) b = Convert.ToInt64(b) != 0;
        }

        internal static bool AreEqual(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (a is PersistentBase && b is PersistentBase) return ReferenceEquals(a, b) || (a.GetType() == b.GetType() && Equals(PersistentBase.GetKeyOf(a), PersistentBase.GetKeyOf(b)));
            var c = Compare(a, b);
            return c.HasValue ? c == 0 : Equals(a, b);
        }

        internal static int? Compare(object a, object b)
        {
            if (a == null || b == null) return null;
            Normalize(ref a, ref b);
            if (IsNumeric(a) && IsNumeric(b))
            {
                if (a is double || a is float || b is double || b is float)
                {
                    double x = Convert.ToDouble(a, CultureInfo.InvariantCulture), y = Convert.ToDouble(b, CultureInfo.InvariantCulture);
                    return x.CompareTo(y);
                }
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            }
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
            if (a is bool && IsNumeric(b)) a = (bool)a ? 1 : 0;
            if (b is bool && IsNumeric(a)) b = (bool)b ? 1 : 0;
            if (IsNumeric(a) && IsNumeric(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
            if (Equals(a, b)) return 0;
            return null;
        }

        // ---- arithmetic ----
        static int Rank(object v)
        {
            switch (v)
            {
                case decimal _: return 5;
                case double _: return 4;
                case float _: return 3;
                case long _: case ulong _: case uint _: return 2;
                default: return 1;
            }
        }

        internal static object Arithmetic(object l, object r, BinaryOperatorType op)
        {
            if (l == null || r == null) return null;
            if (op == BinaryOperatorType.Plus && (l is string || r is string))
                return Convert.ToString(l, CultureInfo.InvariantCulture) + Convert.ToString(r, CultureInfo.InvariantCulture);
            if (l is DateTime dl)
            {
                if (r is DateTime dr && op == BinaryOperatorType.Minus) return dl - dr;
                if (r is TimeSpan tr) return op == BinaryOperatorType.Minus ? dl - tr : dl + tr;
            }
            if (l is TimeSpan tl && r is TimeSpan ts) return op == BinaryOperatorType.Minus ? tl - ts : tl + ts;
            if (l is Enum) l = Convert.ToInt64(l);
            if (r is Enum) r = Convert.ToInt64(r);
            if (l is bool bl) l = bl ? 1 : 0;
            if (r is bool br) r = br ? 1 : 0;
            int rank = Math.Max(Rank(l), Rank(r));
            var ci = CultureInfo.InvariantCulture;
            switch (rank)
            {
                case 5:
                    {
                        decimal x = Convert.ToDecimal(l, ci), y = Convert.ToDecimal(r, ci);
                        switch (op)
                        {
                            case BinaryOperatorType.Plus: return x + y;
                            case BinaryOperatorType.Minus: return x - y;
                            case BinaryOperatorType.Multiply: return x * y;
                            case BinaryOperatorType.Divide: return y == 0 ? (object)null : x / y;
                            case BinaryOperatorType.Modulo: return y == 0 ? (object)null : x % y;
                        }
                        break;
                    }
                case 4:
                case 3:
                    {
                        double x = Convert.ToDouble(l, ci), y = Convert.ToDouble(r, ci);
                        double res;
                        switch (op)
                        {
                            case BinaryOperatorType.Plus: res = x + y; break;
                            case BinaryOperatorType.Minus: res = x - y; break;
                            case BinaryOperatorType.Multiply: res = x * y; break;
                            case BinaryOperatorType.Divide: res = x / y; break;
                            case BinaryOperatorType.Modulo: res = x % y; break;
                            default: throw new NotSupportedException(op + " on floating point values");
                        }
                        return rank == 3 ? (object)(float)res : res;
                    }
                default:
                    {
                        long x = Convert.ToInt64(l, ci), y = Convert.ToInt64(r, ci);
                        long res;
                        switch (op)
                        {
                            case BinaryOperatorType.Plus: res = x + y; break;
                            case BinaryOperatorType.Minus: res = x - y; break;
                            case BinaryOperatorType.Multiply: res = x * y; break;
                            case BinaryOperatorType.Divide: if (y == 0) return null; res = x / y; break;
                            case BinaryOperatorType.Modulo: if (y == 0) return null; res = x % y; break;
                            case BinaryOperatorType.BitwiseAnd: res = x & y; break;
                            case BinaryOperatorType.BitwiseOr: res = x | y; break;
                            default: res = x ^ y; break;
                        }
                        return rank == 2 ? (object)res : (int)res;
                    }
            }
            throw new NotSupportedException(op + " on decimal values");
        }

        // ---- functions ----
        static DateTime StartOfWeek(DateTime d)
        {
            int diff = (7 + (d.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7;
            return d.Date.AddDays(-diff);
        }

        static DateTime Truncate(DateTime d, long ticks) { return new DateTime(d.Ticks - d.Ticks % ticks, d.Kind); }

        object Function(FunctionOperator f, Ctx ctx)
        {
            var ops = f.Operands;
            if (f.OperatorType == FunctionOperatorType.Iif)
            {
                int i = 0;
                for (; i + 1 < ops.Count; i += 2)
                    if (ToBool(Eval(ops[i], ctx))) return Eval(ops[i + 1], ctx);
                return i < ops.Count ? Eval(ops[i], ctx) : null;
            }
            if (f.OperatorType == FunctionOperatorType.IsNull && ops.Count == 2)
                return Eval(ops[0], ctx) ?? Eval(ops[1], ctx);
            bool custom = f.OperatorType == FunctionOperatorType.Custom || f.OperatorType == FunctionOperatorType.CustomNonDeterministic;
            var args = ops.Skip(custom ? 1 : 0).Select(o => Eval(o, ctx)).ToArray();
            object a0 = args.Length > 0 ? args[0] : null;
            var ci = CultureInfo.InvariantCulture;
            DateTime now = DateTime.Now;
            switch (f.OperatorType)
            {
                case FunctionOperatorType.IsNull: return IsNullValue(a0);
                case FunctionOperatorType.IsNullOrEmpty: return a0 == null || Convert.ToString(a0, ci).Length == 0;
                case FunctionOperatorType.Trim: return (a0 as string)?.Trim();
                case FunctionOperatorType.Len: return a0 == null ? null : (object)Convert.ToString(a0, ci).Length;
                case FunctionOperatorType.Substring:
                    {
                        if (a0 == null) return null;
                        string s = Convert.ToString(a0, ci);
                        int start = Math.Min(Convert.ToInt32(args[1]), s.Length);
                        return args.Length > 2 ? s.Substring(start, Math.Min(Convert.ToInt32(args[2]), s.Length - start)) : s.Substring(start);
                    }
                case FunctionOperatorType.Upper: return (a0 as string)?.ToUpper();
                case FunctionOperatorType.Lower: return (a0 as string)?.ToLower();
                case FunctionOperatorType.Concat: return string.Concat(args.Select(a => Convert.ToString(a, ci)));
                case FunctionOperatorType.ToStr: return a0 == null ? null : Convert.ToString(a0, ci);
                case FunctionOperatorType.Replace: return (a0 as string)?.Replace((string)args[1], (string)args[2]);
                case FunctionOperatorType.CharIndex: return a0 == null || args[1] == null ? null : (object)Convert.ToString(args[1], ci).IndexOf(Convert.ToString(a0, ci), StringComparison.Ordinal);
                case FunctionOperatorType.StartsWith: return a0 != null && args[1] != null && Convert.ToString(a0, ci).StartsWith(Convert.ToString(args[1], ci), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return a0 != null && args[1] != null && Convert.ToString(a0, ci).EndsWith(Convert.ToString(args[1], ci), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Contains: return a0 != null && args[1] != null && Convert.ToString(a0, ci).IndexOf(Convert.ToString(args[1], ci), StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.PadLeft: return (a0 as string)?.PadLeft(Convert.ToInt32(args[1]), args.Length > 2 ? Convert.ToChar(args[2]) : ' ');
                case FunctionOperatorType.PadRight: return (a0 as string)?.PadRight(Convert.ToInt32(args[1]), args.Length > 2 ? Convert.ToChar(args[2]) : ' ');
                case FunctionOperatorType.Abs:
                    switch (a0)
                    {
                        case null: return null;
                        case decimal m: return Math.Abs(m);
                        case double d: return Math.Abs(d);
                        case float fl: return Math.Abs(fl);
                        case long l: return Math.Abs(l);
                        default: return Math.Abs(Convert.ToInt32(a0));
                    }
                case FunctionOperatorType.Floor: return a0 == null ? null : a0 is decimal fm ? Math.Floor(fm) : (object)Math.Floor(Convert.ToDouble(a0));
                case FunctionOperatorType.Ceiling: return a0 == null ? null : a0 is decimal cm ? Math.Ceiling(cm) : (object)Math.Ceiling(Convert.ToDouble(a0));
                case FunctionOperatorType.Round:
                    {
                        if (a0 == null) return null;
                        int digits = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
                        return a0 is decimal rm ? Math.Round(rm, digits, MidpointRounding.AwayFromZero) : (object)Math.Round(Convert.ToDouble(a0), digits, MidpointRounding.AwayFromZero);
                    }
                case FunctionOperatorType.Min: { var c = Compare(a0, args[1]); return c == null ? null : c <= 0 ? a0 : args[1]; }
                case FunctionOperatorType.Max: { var c = Compare(a0, args[1]); return c == null ? null : c >= 0 ? a0 : args[1]; }
                case FunctionOperatorType.Now: case FunctionOperatorType.LocalDateTimeNow: return now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.Today: case FunctionOperatorType.LocalDateTimeToday: return now.Date;
                case FunctionOperatorType.LocalDateTimeYesterday: return now.Date.AddDays(-1);
                case FunctionOperatorType.LocalDateTimeTomorrow: return now.Date.AddDays(1);
                case FunctionOperatorType.LocalDateTimeThisWeek: return StartOfWeek(now);
                case FunctionOperatorType.LocalDateTimeLastWeek: return StartOfWeek(now).AddDays(-7);
                case FunctionOperatorType.LocalDateTimeThisMonth: return new DateTime(now.Year, now.Month, 1);
                case FunctionOperatorType.LocalDateTimeThisYear: return new DateTime(now.Year, 1, 1);
            }
            if (f.OperatorType >= FunctionOperatorType.GetDate && f.OperatorType <= FunctionOperatorType.DateDiffSecond)
            {
                if (a0 == null || (args.Length > 1 && args[1] == null)) return null;
                DateTime d = Convert.ToDateTime(a0);
                switch (f.OperatorType)
                {
                    case FunctionOperatorType.GetDate: return d.Date;
                    case FunctionOperatorType.GetYear: return d.Year;
                    case FunctionOperatorType.GetMonth: return d.Month;
                    case FunctionOperatorType.GetDay: return d.Day;
                    case FunctionOperatorType.GetHour: return d.Hour;
                    case FunctionOperatorType.GetMinute: return d.Minute;
                    case FunctionOperatorType.GetSecond: return d.Second;
                    case FunctionOperatorType.GetDayOfWeek: return (int)d.DayOfWeek;
                    case FunctionOperatorType.GetDayOfYear: return d.DayOfYear;
                    case FunctionOperatorType.GetTimeOfDay: return d.TimeOfDay;
                    case FunctionOperatorType.AddYears: return d.AddYears(Convert.ToInt32(args[1]));
                    case FunctionOperatorType.AddMonths: return d.AddMonths(Convert.ToInt32(args[1]));
                    case FunctionOperatorType.AddDays: return d.AddDays(Convert.ToDouble(args[1]));
                    case FunctionOperatorType.AddHours: return d.AddHours(Convert.ToDouble(args[1]));
                    case FunctionOperatorType.AddMinutes: return d.AddMinutes(Convert.ToDouble(args[1]));
                    case FunctionOperatorType.AddSeconds: return d.AddSeconds(Convert.ToDouble(args[1]));
                    case FunctionOperatorType.AddTimeSpan: return d + (TimeSpan)args[1];
                }
                DateTime e = Convert.ToDateTime(args[1]);
                switch (f.OperatorType)
                {
                    case FunctionOperatorType.DateDiffYear: return e.Year - d.Year;
                    case FunctionOperatorType.DateDiffMonth: return (e.Year - d.Year) * 12 + e.Month - d.Month;
                    case FunctionOperatorType.DateDiffDay: return (int)(e.Date - d.Date).TotalDays;
                    case FunctionOperatorType.DateDiffHour: return (int)(Truncate(e, TimeSpan.TicksPerHour) - Truncate(d, TimeSpan.TicksPerHour)).TotalHours;
                    case FunctionOperatorType.DateDiffMinute: return (int)(Truncate(e, TimeSpan.TicksPerMinute) - Truncate(d, TimeSpan.TicksPerMinute)).TotalMinutes;
                    default: return (int)(Truncate(e, TimeSpan.TicksPerSecond) - Truncate(d, TimeSpan.TicksPerSecond)).TotalSeconds;
                }
            }
            if (a0 is Enum) a0 = Convert.ToInt64(a0);
            switch (f.OperatorType)
            {
                case FunctionOperatorType.ToInt: return a0 == null ? null : (object)(int)Math.Truncate(Convert.ToDecimal(a0, ci));
                case FunctionOperatorType.ToLong: return a0 == null ? null : (object)(long)Math.Truncate(Convert.ToDecimal(a0, ci));
                case FunctionOperatorType.ToFloat: return a0 == null ? null : (object)Convert.ToSingle(a0, ci);
                case FunctionOperatorType.ToDouble: return a0 == null ? null : (object)Convert.ToDouble(a0, ci);
                case FunctionOperatorType.ToDecimal: return a0 == null ? null : (object)Convert.ToDecimal(a0, ci);
            }
            // Built-in functions not handled above throw here, unlike the DevExpress evaluator,
            // which also computes functions such as Sqrt, Power and Log in memory.
            if (!custom) throw new NotSupportedException("The criteria function " + f.OperatorType + " is not supported.");
            string name = Convert.ToString(((OperandValue)ops[0]).Value, ci);
            switch (name.ToLowerInvariant())
            {
                case "like":
                    {
                        if (args[0] == null || args[1] == null) return false;
                        string pattern = "^" + Regex.Escape(Convert.ToString(args[1], ci)).Replace("%", ".*").Replace("_", ".") + "$";
                        return Regex.IsMatch(Convert.ToString(args[0], ci), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    }
                case "isinstanceoftype": return IsInstanceOf(args[0], Convert.ToString(args[1], ci), false);
                case "isexacttype": return IsInstanceOf(args[0], Convert.ToString(args[1], ci), true);
            }
            var function = CriteriaOperator.GetCustomFunction(name);
            if (function != null) return function.Evaluate(args);
            if (string.Equals(name, "IsNewObject", StringComparison.OrdinalIgnoreCase))
                return args[0] is PersistentBase pb && pb.Session.IsNewObject(pb);
            throw new InvalidOperationException("The criteria function '" + name + "' is not registered.");
        }
    }
}
