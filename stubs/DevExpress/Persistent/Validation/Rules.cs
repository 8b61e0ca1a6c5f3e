// Stand-in for DevExpress XAF validation (DevExpress.Persistent.Validation), not served by any
// registry: rules, rule sources, the rule set and Validator; the rules are evaluated for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;

namespace DevExpress.Persistent.Validation
{
	public interface IRule
	{
		string Id { get; }
		Type TargetType { get; }
		string TargetContextIDs { get; }
		ValidationResultType ResultType { get; }
		RuleValidationResult Validate(object target, IObjectSpace objectSpace);
	}

	public interface IRuleSource
	{
		string Name { get; }
		ICollection<IRule> CreateRules();
	}

	public class ContextIdentifier
	{
		public static readonly ContextIdentifier Save = new ContextIdentifier("Save");
		public static readonly ContextIdentifier Delete = new ContextIdentifier("Delete");
		public ContextIdentifier(string id) { Id = id; }
		public string Id { get; }
		public static implicit operator ContextIdentifier(string id) { return new ContextIdentifier(id); }
		public static implicit operator ContextIdentifier(DefaultContexts context) { return new ContextIdentifier(context.ToString()); }
		public override string ToString() { return Id; }
	}

	public class RuleValidationResult
	{
		public RuleValidationResult(IRule rule, object target, bool isValid, string errorMessage)
		{
			Rule = rule; Target = target; IsValid = isValid; ErrorMessage = errorMessage;
		}
		public IRule Rule { get; }
		public object Target { get; }
		public bool IsValid { get; }
		public string ErrorMessage { get; }
	}

	public abstract class RuleBase : IRule
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public Type TargetType { get; set; }
		public string TargetPropertyName { get; set; }
		public string TargetContextIDs { get; set; } = "Save";
		public string TargetCriteria { get; set; }
		public string CustomMessageTemplate { get; set; }
		public ValidationResultType ResultType { get; set; }
		public bool SkipNullOrEmptyValues { get; set; }
		public bool InvertResult { get; set; }

		public bool AppliesToContext(string contextId)
		{
			return (TargetContextIDs ?? "Save").Split(';', ',').Any(c => string.Equals(c.Trim(), contextId, StringComparison.OrdinalIgnoreCase));
		}

		public RuleValidationResult Validate(object target, IObjectSpace objectSpace)
		{
			// A target that TargetCriteria leaves out gets a valid result here, and so does a
			// value skipped as empty two lines below; XAF reports both cases as skipped, not
			// valid.
			if(!string.IsNullOrEmpty(TargetCriteria) && !Fit(objectSpace, target, TargetCriteria))
				return new RuleValidationResult(this, target, true, null);
			object value = TargetPropertyName == null ? null : GetMemberValue(target, TargetPropertyName);
			if(TargetPropertyName != null && SkipNullOrEmptyValues && IsEmptyValue(value))
				return new RuleValidationResult(this, target, true, null);
			bool valid = IsValidCore(target, value, objectSpace);
			if(InvertResult) valid = !valid;
			return new RuleValidationResult(this, target, valid, valid ? null : (CustomMessageTemplate ?? DefaultMessage()));
		}

		protected abstract bool IsValidCore(object target, object value, IObjectSpace objectSpace);
		/// <summary>The target property in words ("LastName" gives "Last Name").</summary>
		protected string Caption { get { return DevExpress.ExpressApp.Utils.CaptionHelper.ConvertCompoundName(TargetPropertyName ?? TargetType?.Name); } }
		protected virtual string DefaultMessage() { return string.Format("\"{0}\" is not valid ({1}).", Caption, GetType().Name); }

		internal static bool Fit(IObjectSpace objectSpace, object target, string criteria)
		{
			CriteriaOperator op = CriteriaOperator.Parse(criteria);
			if(objectSpace != null) return objectSpace.IsObjectFitForCriteria(target, op);
			return CriteriaEvaluator.Fit(op, target);
		}

		internal static object GetMemberValue(object target, string path)
		{
			object current = target;
			foreach(string part in path.Split('.'))
			{
				if(current == null) return null;
				PropertyInfo pi = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if(pi != null) { current = pi.GetValue(current, null); continue; }
				FieldInfo fi = current.GetType().GetField(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if(fi == null) throw new InvalidOperationException("Member '" + part + "' not found on " + current.GetType().FullName);
				current = fi.GetValue(current);
			}
			return current;
		}

		internal static bool IsEmptyValue(object value)
		{
			if(value == null) return true;
			if(value is string s) return string.IsNullOrWhiteSpace(s);
			if(value is DateTime d) return d == DateTime.MinValue;
			if(value is Guid g) return g == Guid.Empty;
			if(value is IEmptyCheckable ec) return ec.IsEmpty;
			if(value is ICollection c) return c.Count == 0;
			return false;
		}

		/// <summary>Other objects of the target's type in the object space, the target itself left out.</summary>
		internal static IEnumerable<object> Others(IObjectSpace objectSpace, object target, Type type)
		{
			if(objectSpace == null) return Enumerable.Empty<object>();
			return objectSpace.GetObjects(type, null).Cast<object>().Where(o => !ReferenceEquals(o, target) && !objectSpace.IsDeletedObject(o));
		}
	}

	public class RuleRequiredField : RuleBase
	{
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace) { return !IsEmptyValue(value); }
		protected override string DefaultMessage() { return string.Format("\"{0}\" must not be empty.", Caption); }
	}

	public class RuleUniqueValue : RuleBase
	{
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace)
		{
			return !Others(objectSpace, target, TargetType ?? target.GetType()).Any(o => Equals(GetMemberValue(o, TargetPropertyName), value));
		}
		protected override string DefaultMessage() { return string.Format("\"{0}\" must be unique.", Caption); }
	}

	public class RuleCombinationOfPropertiesIsUnique : RuleBase
	{
		public string TargetProperties { get; set; }
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace)
		{
			string[] names = TargetProperties.Split(';', ',').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
			object[] mine = names.Select(n => GetMemberValue(target, n)).ToArray();
			if(SkipNullOrEmptyValues && mine.Any(IsEmptyValue)) return true;
			return !Others(objectSpace, target, TargetType ?? target.GetType()).Any(o => names.Select(n => GetMemberValue(o, n)).SequenceEqual(mine));
		}
		protected override string DefaultMessage() { return string.Format("The combination of {0} must be unique.", TargetProperties); }
	}

	public abstract class RuleComparisonBase : RuleBase
	{
		internal static int Compare(object left, object right)
		{
			if(left == null && right == null) return 0;
			if(left == null) return -1;
			if(right == null) return 1;
			Type t = left.GetType();
			if(t.IsEnum) { right = right is string rs ? Enum.Parse(t, rs) : Enum.ToObject(t, right); return ((IComparable)left).CompareTo(right); }
			if(right.GetType() != t) right = Convert.ChangeType(right, t, System.Globalization.CultureInfo.InvariantCulture);
			return ((IComparable)left).CompareTo(right);
		}
	}

	public class RuleRange : RuleComparisonBase
	{
		public object MinimumValue { get; set; }
		public object MaximumValue { get; set; }
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace)
		{
			return Compare(value, MinimumValue) >= 0 && Compare(value, MaximumValue) <= 0;
		}
		protected override string DefaultMessage() { return string.Format("\"{0}\" must be between {1} and {2}.", Caption, MinimumValue, MaximumValue); }
	}

	public class RuleValueComparison : RuleComparisonBase
	{
		public ValueComparisonType OperatorType { get; set; }
		public object RightOperand { get; set; }
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace)
		{
			int c = Compare(value, RightOperand);
			switch(OperatorType)
			{
				case ValueComparisonType.Equals: return c == 0;
				case ValueComparisonType.NotEquals: return c != 0;
				case ValueComparisonType.GreaterThan: return c > 0;
				case ValueComparisonType.GreaterThanOrEqual: return c >= 0;
				case ValueComparisonType.LessThan: return c < 0;
				default: return c <= 0;
			}
		}
		protected override string DefaultMessage() { return string.Format("\"{0}\" must be {1} {2}.", Caption, OperatorType, RightOperand); }
	}

	public class RuleRegularExpression : RuleBase
	{
		public string Pattern { get; set; }
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace)
		{
			// An empty value passes: whether one is needed is the required-field rule's business.
			return IsEmptyValue(value) || Regex.IsMatch(Convert.ToString(value), Pattern);
		}
	}

	public class RuleFromBoolProperty : RuleBase
	{
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace) { return true.Equals(value); }
	}

	public class RuleCriteria : RuleBase
	{
		public string Criteria { get; set; }
		protected override bool IsValidCore(object target, object value, IObjectSpace objectSpace) { return Fit(objectSpace, target, Criteria); }
	}

	public class RuleSetValidationResult
	{
		public RuleSetValidationResult(IList<RuleValidationResult> results) { Results = results; }
		public IList<RuleValidationResult> Results { get; }
		public ValidationState State { get { return Results.Any(r => !r.IsValid && r.Rule.ResultType == ValidationResultType.Error) ? ValidationState.Invalid : ValidationState.Valid; } }
	}
	/// <summary>
	/// There are only two states here; XAF's ValidationState also has Skipped, which this stub
	/// never gives.
	/// </summary>
	public enum ValidationState { Valid, Invalid }

	public class ValidationException : Exception
	{
		public ValidationException(string message, RuleSetValidationResult result) : base(message) { Result = result; }
		public RuleSetValidationResult Result { get; }
	}

	/// <summary>The rules declared by attributes on the business classes plus those from the registered rule sources.</summary>
	public partial class RuleSet
	{
		readonly Dictionary<Type, List<IRule>> attributeRules = new Dictionary<Type, List<IRule>>();
		public List<IRuleSource> RuleSources { get; } = new List<IRuleSource>();

		public IEnumerable<IRule> GetRules(Type type)
		{
			List<IRule> rules;
			lock(attributeRules)
			{
				if(!attributeRules.TryGetValue(type, out rules))
				{
					rules = new List<IRule>();
					foreach(RuleBaseAttribute a in type.GetCustomAttributes(typeof(RuleBaseAttribute), true))
						rules.Add(a.CreateRule(type, null));
					foreach(PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
						foreach(RuleBaseAttribute a in p.GetCustomAttributes(typeof(RuleBaseAttribute), true))
							rules.Add(a.CreateRule(type, p));
					attributeRules[type] = rules;
				}
			}
			IEnumerable<IRule> sourced = RuleSources.SelectMany(s => s.CreateRules()).Where(r => r.TargetType != null && r.TargetType.IsAssignableFrom(type));
			return rules.Concat(sourced);
		}

		public RuleSetValidationResult ValidateTarget(IObjectSpace objectSpace, object target, ContextIdentifier context)
		{
			var results = new List<RuleValidationResult>();
			foreach(IRule rule in GetRules(target.GetType()))
			{
				if(rule is RuleBase rb && !rb.AppliesToContext(context.Id)) continue;
				results.Add(rule.Validate(target, objectSpace));
			}
			return new RuleSetValidationResult(results);
		}

		/// <summary>Checks the target; throws ValidationException when an error rule is broken.</summary>
		public void Validate(IObjectSpace objectSpace, object target, ContextIdentifier context)
		{
			RuleSetValidationResult result = ValidateTarget(objectSpace, target, context);
			if(result.State == ValidationState.Invalid)
			{
				string message = "Data Validation Error: " + string.Join(Environment.NewLine,
					result.Results.Where(r => !r.IsValid && r.Rule.ResultType == ValidationResultType.Error).Select(r => " - " + r.ErrorMessage));
				throw new ValidationException(message, result);
			}
		}
	}

	public static class Validator
	{
		static RuleSet ruleSet = new RuleSet();
		public static RuleSet RuleSet { get { return ruleSet; } }
	}
}
