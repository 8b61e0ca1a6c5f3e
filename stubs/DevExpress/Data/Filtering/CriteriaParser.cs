// Stand-in for the DevExpress criteria language parser (DevExpress.Data.Filtering; served by no
// registry): reads criteria strings into the CriteriaOperator tree. Covers the grammar the
// project's criteria use: property paths ([A.B], ^. parents, <Type> casts), collection filters
// and aggregates (Coll[cond].Sum(expr), Coll.Exists, [<Type>][cond].Single()), comparisons,
// And/Or/Not, In, Between, Is Null, Like, arithmetic, functions and ? parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.Data.Filtering.Exceptions;

namespace DevExpress.Data.Filtering
{
    internal class CriteriaParser
    {
        enum T { End, Ident, Str, Num, Param, Op, LParen, RParen, LBracket, RBracket, Comma, TypeMarker, Date, Guid }

        struct Token
        {
            public T Kind; public string Text; public object Value;
            public override string ToString() { return Kind + " " + Text; }
        }

        readonly List<Token> tokens = new List<Token>();
        int pos;
        readonly object[] parameters;
        int nextParameter;
        readonly Dictionary<string, OperandParameter> named = new Dictionary<string, OperandParameter>();
        readonly string text;

        static readonly HashSet<string> aggregateNames = new HashSet<string>(new[] { "Exists", "Count", "Max", "Min", "Avg", "Sum", "Single" }, StringComparer.OrdinalIgnoreCase);

        CriteriaParser(string text, object[] parameters)
        {
            this.text = text;
            this.parameters = parameters ?? new object[0];
            Tokenize();
        }

        public static CriteriaOperator Parse(string criteria, object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            var p = new CriteriaParser(criteria, parameters);
            var result = p.ParseOr();
            if (p.Peek.Kind != T.End) throw p.Error("unexpected '" + p.Peek.Text + "'");
            return result;
        }

        Exception Error(string message) { return new CriteriaParserException("Criteria '" + text + "': " + message); }

        // ---- tokenizer ----
        static bool IsIdentStart(char c) { return char.IsLetter(c) || c == '_' || c == '^' || c == '@'; }
        static bool IsIdentChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '^'; }

        // "<Type>" right at i, followed by an identifier or ']': a cast or a join type
        int TypeMarkerEnd(int i)
        {
            if (text[i] != '<' || i + 1 >= text.Length || !(char.IsLetter(text[i + 1]) || text[i + 1] == '_')) return -1;
            int j = i + 1;
            while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_' || text[j] == '.')) j++;
            if (j >= text.Length || text[j] != '>') return -1;
            return j + 1;
        }

        void Tokenize()
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                char prev = tokens.Count == 0 ? '\0' : LastChar(i);
                if (c == '<')
                {
                    int end = TypeMarkerEnd(i);
                    bool castContext = tokens.Count == 0 || prev == '[' || prev == '(' || prev == ',' || prev == '.' || char.IsWhiteSpace(text[i - 1]);
                    if (end > 0 && castContext)
                    {
                        if (end < text.Length && text[end] == ']') { Add(T.TypeMarker, text.Substring(i + 1, end - i - 2)); i = end; continue; }
                        if (end < text.Length && IsIdentStart(text[end])) { i = ReadIdent(i); continue; }
                    }
                }
                if (IsIdentStart(c) || (c == '.' && (prev == ']' || prev == ')') && i + 1 < text.Length && char.IsLetter(text[i + 1])))
                {
                    i = ReadIdent(i);
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1]))) { i = ReadNumber(i); continue; }
                switch (c)
                {
                    case '\'':
                        {
                            var sb = new StringBuilder();
                            i++;
                            while (true)
                            {
                                if (i >= text.Length) throw Error("unterminated string");
                                if (text[i] == '\'')
                                {
                                    if (i + 1 < text.Length && text[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                                    i++; break;
                                }
                                sb.Append(text[i++]);
                            }
                            tokens.Add(new Token { Kind = T.Str, Text = sb.ToString(), Value = sb.ToString() });
                            continue;
                        }
                    case '#':
                        {
                            int end = text.IndexOf('#', i + 1);
                            if (end < 0) throw Error("unterminated date");
                            string s = text.Substring(i + 1, end - i - 1);
                            tokens.Add(new Token { Kind = T.Date, Text = s, Value = DateTime.Parse(s, CultureInfo.InvariantCulture) });
                            i = end + 1; continue;
                        }
                    case '{':
                        {
                            int end = text.IndexOf('}', i + 1);
                            if (end < 0) throw Error("unterminated guid");
                            string s = text.Substring(i + 1, end - i - 1);
                            tokens.Add(new Token { Kind = T.Guid, Text = s, Value = new Guid(s) });
                            i = end + 1; continue;
                        }
                    case '?':
                        {
                            int j = i + 1;
                            while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_')) j++;
                            Add(T.Param, text.Substring(i + 1, j - i - 1));
                            i = j; continue;
                        }
                    case '(': Add(T.LParen, "("); i++; continue;
                    case ')': Add(T.RParen, ")"); i++; continue;
                    case '[': Add(T.LBracket, "["); i++; continue;
                    case ']': Add(T.RBracket, "]"); i++; continue;
                    case ',': Add(T.Comma, ","); i++; continue;
                }
                string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                if (two == "==" || two == "!=" || two == "<>" || two == "<=" || two == ">=" || two == "&&" || two == "||")
                {
                    Add(T.Op, two); i += 2; continue;
                }
                if ("=<>+-*/%!~&|".IndexOf(c) >= 0) { Add(T.Op, c.ToString()); i++; continue; }
                throw Error("unexpected character '" + c + "'");
            }
            tokens.Add(new Token { Kind = T.End, Text = "<end>" });
        }

        char LastChar(int i)
        {
            int j = i - 1;
            while (j >= 0 && char.IsWhiteSpace(text[j])) j--;
            return j >= 0 ? text[j] : '\0';
        }

        int ReadIdent(int i)
        {
            int start = i;
            while (i < text.Length)
            {
                if (text[i] == '<' && (i == start || text[i - 1] == '.'))
                {
                    int end = TypeMarkerEnd(i);
                    if (end > 0) { i = end; continue; }
                    break;
                }
                if (IsIdentChar(text[i]) || (i == start && (text[i] == '@' || text[i] == '.'))) i++;
                else break;
            }
            Add(T.Ident, text.Substring(start, i - start));
            return i;
        }

        int ReadNumber(int i)
        {
            int start = i;
            bool hasDot = false;
            while (i < text.Length && (char.IsDigit(text[i]) || (text[i] == '.' && !hasDot && i + 1 < text.Length && char.IsDigit(text[i + 1]))))
            {
                if (text[i] == '.') hasDot = true;
                i++;
            }
            string s = text.Substring(start, i - start);
            object value;
            char suffix = i < text.Length ? char.ToLowerInvariant(text[i]) : '\0';
            if (suffix == 'm') { value = decimal.Parse(s, CultureInfo.InvariantCulture); i++; }
            else if (suffix == 'f') { value = float.Parse(s, CultureInfo.InvariantCulture); i++; }
            else if (suffix == 'd' && !(i + 1 < text.Length && char.IsLetter(text[i + 1]))) { value = double.Parse(s, CultureInfo.InvariantCulture); i++; }
            else if (suffix == 'l') { value = long.Parse(s, CultureInfo.InvariantCulture); i++; }
            else if (hasDot) value = double.Parse(s, CultureInfo.InvariantCulture);
            else if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) value = n;
            else value = long.Parse(s, CultureInfo.InvariantCulture);
            tokens.Add(new Token { Kind = T.Num, Text = s, Value = value });
            return i;
        }

        void Add(T kind, string s) { tokens.Add(new Token { Kind = kind, Text = s }); }

        // ---- parser ----
        Token Peek => tokens[pos];
        Token PeekAt(int offset) { return tokens[Math.Min(pos + offset, tokens.Count - 1)]; }
        Token Next() { return tokens[pos++]; }
        bool IsWord(Token t, string word) { return t.Kind == T.Ident && string.Equals(t.Text, word, StringComparison.OrdinalIgnoreCase); }
        bool IsOp(Token t, params string[] ops) { return t.Kind == T.Op && ops.Contains(t.Text); }

        void Expect(T kind)
        {
            if (Peek.Kind != kind) throw Error("expected " + kind + " but found '" + Peek.Text + "'");
            pos++;
        }

        CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (IsWord(Peek, "or") || IsOp(Peek, "||"))
            {
                pos++;
                left = Join(GroupOperatorType.Or, left, ParseAnd());
            }
            return left;
        }

        CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (IsWord(Peek, "and") || IsOp(Peek, "&&"))
            {
                pos++;
                left = Join(GroupOperatorType.And, left, ParseNot());
            }
            return left;
        }

        static CriteriaOperator Join(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            if (left is GroupOperator g && g.OperatorType == type) { g.Operands.Add(right); return g; }
            return new GroupOperator(type, left, right);
        }

        CriteriaOperator ParseNot()
        {
            if (IsWord(Peek, "not") || IsOp(Peek, "!"))
            {
                pos++;
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            }
            return ParseComparison();
        }

        CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            var t = Peek;
            if (t.Kind == T.Op)
            {
                BinaryOperatorType? type = null;
                switch (t.Text)
                {
                    case "=": case "==": type = BinaryOperatorType.Equal; break;
                    case "!=": case "<>": type = BinaryOperatorType.NotEqual; break;
                    case "<": type = BinaryOperatorType.Less; break;
                    case ">": type = BinaryOperatorType.Greater; break;
                    case "<=": type = BinaryOperatorType.LessOrEqual; break;
                    case ">=": type = BinaryOperatorType.GreaterOrEqual; break;
                }
                if (type.HasValue)
                {
                    pos++;
                    return new BinaryOperator(left, ParseAdditive(), type.Value);
                }
            }
            if (IsWord(t, "is"))
            {
                pos++;
                bool not = false;
                if (IsWord(Peek, "not")) { not = true; pos++; }
                if (!IsWord(Peek, "null")) throw Error("expected Null after Is");
                pos++;
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            bool negate = false;
            if (IsWord(t, "not") && (IsWord(PeekAt(1), "like") || IsWord(PeekAt(1), "in") || IsWord(PeekAt(1), "between")))
            {
                negate = true; pos++; t = Peek;
            }
            CriteriaOperator result = null;
            if (IsWord(t, "like"))
            {
                pos++;
                result = new FunctionOperator("Like", left, ParseAdditive());
            }
            else if (IsWord(t, "in"))
            {
                pos++;
                Expect(T.LParen);
                var items = new List<CriteriaOperator>();
                if (Peek.Kind != T.RParen)
                {
                    items.Add(ParseOr());
                    while (Peek.Kind == T.Comma) { pos++; items.Add(ParseOr()); }
                }
                Expect(T.RParen);
                result = new InOperator(left, items);
            }
            else if (IsWord(t, "between"))
            {
                pos++;
                Expect(T.LParen);
                var begin = ParseOr();
                Expect(T.Comma);
                var end = ParseOr();
                Expect(T.RParen);
                result = new BetweenOperator(left, begin, end);
            }
            if (result == null) return left;
            return negate ? new UnaryOperator(UnaryOperatorType.Not, result) : result;
        }

        CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (IsOp(Peek, "+", "-"))
            {
                var op = Next().Text == "+" ? BinaryOperatorType.Plus : BinaryOperatorType.Minus;
                left = new BinaryOperator(left, ParseMultiplicative(), op);
            }
            return left;
        }

        CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (IsOp(Peek, "*", "/", "%"))
            {
                string s = Next().Text;
                var op = s == "*" ? BinaryOperatorType.Multiply : s == "/" ? BinaryOperatorType.Divide : BinaryOperatorType.Modulo;
                left = new BinaryOperator(left, ParseUnary(), op);
            }
            return left;
        }

        CriteriaOperator ParseUnary()
        {
            if (IsOp(Peek, "-"))
            {
                pos++;
                var operand = ParseUnary();
                if (operand is OperandValue v && !(operand is OperandParameter) && v.Value != null && IsNumber(v.Value))
                    return new OperandValue(Negate(v.Value));
                return new UnaryOperator(UnaryOperatorType.Minus, operand);
            }
            if (IsOp(Peek, "+")) { pos++; var operand = ParseUnary(); return operand is OperandValue ? operand : new UnaryOperator(UnaryOperatorType.Plus, operand); }
            if (IsOp(Peek, "~")) { pos++; return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary()); }
            return ParsePrimary();
        }

        static bool IsNumber(object v) { return v is int || v is long || v is double || v is decimal || v is float; }

        static object Negate(object v)
        {
            switch (v)
            {
                case int i: return -i;
                case long l: return -l;
                case double d: return -d;
                case float f: return -f;
                default: return -(decimal)v;
            }
        }

        CriteriaOperator ParsePrimary()
        {
            var t = Next();
            switch (t.Kind)
            {
                case T.LParen:
                    {
                        var inner = ParseOr();
                        Expect(T.RParen);
                        return inner;
                    }
                case T.Str: case T.Num: case T.Date: case T.Guid:
                    return new OperandValue(t.Value);
                case T.Param:
                    return NextParameter(t.Text);
                case T.LBracket:
                    {
                        if (Peek.Kind == T.TypeMarker)
                        {
                            string typeName = Next().Text;
                            Expect(T.RBracket);
                            CriteriaOperator condition = null;
                            if (Peek.Kind == T.LBracket) condition = ParseCondition();
                            var agg = ParseAggregateSuffix(out var expr);
                            return new JoinOperand(typeName, condition, agg ?? Aggregate.Exists, expr);
                        }
                        if (Peek.Kind != T.Ident) throw Error("expected a property name after '['");
                        string name = Next().Text;
                        Expect(T.RBracket);
                        if (Peek.Kind == T.Ident && Peek.Text.StartsWith("."))
                        {
                            if (!IsAggregateSuffix(Peek.Text)) name += Next().Text;
                        }
                        return ParsePath(name);
                    }
                case T.Ident:
                    {
                        if (IsWord(t, "true")) return new OperandValue(true);
                        if (IsWord(t, "false")) return new OperandValue(false);
                        if (IsWord(t, "null")) return new OperandValue(null);
                        if (Peek.Kind == T.LParen && t.Text.IndexOf('.') < 0 && t.Text.IndexOf('^') < 0)
                            return ParseFunction(t.Text);
                        return ParsePath(t.Text);
                    }
            }
            throw Error("unexpected '" + t.Text + "'");
        }

        bool IsAggregateSuffix(string s) { return s.StartsWith(".") && aggregateNames.Contains(s.Substring(1)); }

        // path, then optional [condition] and .Aggregate(expr)
        CriteriaOperator ParsePath(string name)
        {
            if (name == "@This") name = "This";
            int dot = name.LastIndexOf('.');
            if (dot > 0 && aggregateNames.Contains(name.Substring(dot + 1)))
            {
                var agg = (Aggregate)Enum.Parse(typeof(Aggregate), name.Substring(dot + 1), true);
                CriteriaOperator expr = null;
                if (Peek.Kind == T.LParen)
                {
                    pos++;
                    if (Peek.Kind != T.RParen) expr = ParseOr();
                    Expect(T.RParen);
                }
                return new AggregateOperand(new OperandProperty(name.Substring(0, dot)), expr, agg, null);
            }
            if (Peek.Kind == T.LBracket)
            {
                var condition = ParseCondition();
                var agg = ParseAggregateSuffix(out var expr);
                return new AggregateOperand(new OperandProperty(name), expr, agg ?? Aggregate.Exists, condition);
            }
            return new OperandProperty(name);
        }

        CriteriaOperator ParseCondition()
        {
            Expect(T.LBracket);
            CriteriaOperator condition = null;
            if (Peek.Kind != T.RBracket) condition = ParseOr();
            Expect(T.RBracket);
            return condition;
        }

        Aggregate? ParseAggregateSuffix(out CriteriaOperator expr)
        {
            expr = null;
            if (!(Peek.Kind == T.Ident && IsAggregateSuffix(Peek.Text))) return null;
            var agg = (Aggregate)Enum.Parse(typeof(Aggregate), Next().Text.Substring(1), true);
            if (Peek.Kind == T.LParen)
            {
                pos++;
                if (Peek.Kind != T.RParen) expr = ParseOr();
                Expect(T.RParen);
            }
            return agg;
        }

        CriteriaOperator ParseFunction(string name)
        {
            Expect(T.LParen);
            var args = new List<CriteriaOperator>();
            if (Peek.Kind != T.RParen)
            {
                args.Add(ParseOr());
                while (Peek.Kind == T.Comma) { pos++; args.Add(ParseOr()); }
            }
            Expect(T.RParen);
            if (aggregateNames.Contains(name) && args.Count <= 1)
                return new AggregateOperand((OperandProperty)null, args.FirstOrDefault(), (Aggregate)Enum.Parse(typeof(Aggregate), name, true), null);
            // Function names outside this stub's shorter FunctionOperatorType list, such as Power
            // or Sqrt, fall through to a custom FunctionOperator named by the text, whereas real
            // DevExpress parses them as built-in function types.
            if (Enum.TryParse(name, true, out FunctionOperatorType type) && type != FunctionOperatorType.Custom
                && type != FunctionOperatorType.CustomNonDeterministic && type != FunctionOperatorType.None)
                return new FunctionOperator(type, args);
            return new FunctionOperator(name, args);
        }

        CriteriaOperator NextParameter(string name)
        {
            if (!string.IsNullOrEmpty(name) && named.TryGetValue(name, out var existing)) return existing;
            OperandParameter p;
            if (nextParameter < parameters.Length)
            {
                object value = parameters[nextParameter++];
                if (value is CriteriaOperator c && string.IsNullOrEmpty(name)) return c;
                p = new OperandParameter(name, value) { HasValue = true };
            }
            else p = new OperandParameter(name);
            if (!string.IsNullOrEmpty(name)) named[name] = p;
            return p;
        }
    }
}
