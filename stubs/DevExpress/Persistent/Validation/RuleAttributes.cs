// Stand-in for DevExpress XAF validation (DevExpress.Persistent.Validation), not served by any
// registry: the rule attributes the entities carry; each one builds the rule that checks it.
using System;
using System.Reflection;

namespace DevExpress.Persistent.Validation
{
	public enum DefaultContexts { Save, Delete }
	public enum ValidationResultType { Error, Warning, Information }
	public enum ValueComparisonType { Equals, NotEquals, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
	public abstract class RuleBaseAttribute : Attribute
	{
		protected RuleBaseAttribute(string id, string targetContextIDs)
		{
			Id = id; TargetContextIDs = targetContextIDs;
			// Rules skip empty values unless they require a value.
			SkipNullOrEmptyValues = !(this is RuleRequiredFieldAttribute);
		}
		protected RuleBaseAttribute(string id, DefaultContexts targetContexts) : this(id, targetContexts.ToString()) { }
		public string Id { get; set; }
		public string TargetContextIDs { get; set; }
		public DefaultContexts ContextIDs { set { TargetContextIDs = value.ToString(); } get { return DefaultContexts.Save; } }
		public string TargetCriteria { get; set; }
		public string CustomMessageTemplate { get; set; }
		public ValidationResultType ResultType { get; set; }
		public bool SkipNullOrEmptyValues { get; set; }
		public bool InvertResult { get; set; }
		public string UsedProperties { get; set; }

		/// <summary>Builds the rule for the member (or the class, when member is null) that carries the attribute.</summary>
		public RuleBase CreateRule(Type targetType, MemberInfo member)
		{
			RuleBase rule = CreateRuleCore();
			rule.Id = Id ?? (targetType.FullName + "." + (member != null ? member.Name : "") + "_" + GetType().Name.Replace("Attribute", ""));
			rule.TargetType = targetType;
			rule.TargetPropertyName = member?.Name;
			rule.TargetContextIDs = TargetContextIDs ?? DefaultContexts.Save.ToString();
			rule.TargetCriteria = TargetCriteria;
			rule.CustomMessageTemplate = CustomMessageTemplate;
			rule.ResultType = ResultType;
			rule.SkipNullOrEmptyValues = SkipNullOrEmptyValues;
			rule.InvertResult = InvertResult;
			return rule;
		}
		protected abstract RuleBase CreateRuleCore();
	}

	public class RuleRequiredFieldAttribute : RuleBaseAttribute
	{
		public RuleRequiredFieldAttribute() : base(null, (string)null) { }
		public RuleRequiredFieldAttribute(DefaultContexts targetContexts) : base(null, targetContexts) { }
		public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
		public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts, string messageTemplate) : base(id, targetContexts) { CustomMessageTemplate = messageTemplate; }
		public RuleRequiredFieldAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }
		protected override RuleBase CreateRuleCore() { return new RuleRequiredField(); }
	}

	public class RuleUniqueValueAttribute : RuleBaseAttribute
	{
		public RuleUniqueValueAttribute() : base(null, (string)null) { }
		public RuleUniqueValueAttribute(DefaultContexts targetContexts) : base(null, targetContexts) { }
		public RuleUniqueValueAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
		public RuleUniqueValueAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }
		protected override RuleBase CreateRuleCore() { return new RuleUniqueValue(); }
	}

	public class RuleRangeAttribute : RuleBaseAttribute
	{
		readonly object minimum, maximum;
		public RuleRangeAttribute(DefaultContexts targetContexts, object minimumValue, object maximumValue) : this(null, targetContexts, minimumValue, maximumValue) { }
		public RuleRangeAttribute(string id, DefaultContexts targetContexts, object minimumValue, object maximumValue) : base(id, targetContexts)
		{
			minimum = minimumValue; maximum = maximumValue;
		}
		public RuleRangeAttribute(string id, DefaultContexts targetContexts, object minimumValue, object maximumValue, string messageTemplate) : this(id, targetContexts, minimumValue, maximumValue)
		{
			CustomMessageTemplate = messageTemplate;
		}
		protected override RuleBase CreateRuleCore() { return new RuleRange { MinimumValue = minimum, MaximumValue = maximum }; }
	}

	public class RuleValueComparisonAttribute : RuleBaseAttribute
	{
		readonly ValueComparisonType operatorType;
		readonly object rightOperand;
		public RuleValueComparisonAttribute(ValueComparisonType operatorType, object rightOperand) : this(null, (string)null, operatorType, rightOperand) { }
		public RuleValueComparisonAttribute(DefaultContexts targetContexts, ValueComparisonType operatorType, object rightOperand) : this(null, targetContexts, operatorType, rightOperand) { }
		public RuleValueComparisonAttribute(string id, DefaultContexts targetContexts, ValueComparisonType operatorType, object rightOperand) : this(id, targetContexts.ToString(), operatorType, rightOperand) { }
		public RuleValueComparisonAttribute(string id, string targetContextIDs, ValueComparisonType operatorType, object rightOperand) : base(id, targetContextIDs)
		{
			this.operatorType = operatorType; this.rightOperand = rightOperand;
		}
		protected override RuleBase CreateRuleCore() { return new RuleValueComparison { OperatorType = operatorType, RightOperand = rightOperand }; }
	}

	public class RuleRegularExpressionAttribute : RuleBaseAttribute
	{
		readonly string pattern;
		public RuleRegularExpressionAttribute(DefaultContexts targetContexts, string pattern) : this(null, targetContexts, pattern) { }
		public RuleRegularExpressionAttribute(string id, DefaultContexts targetContexts, string pattern) : base(id, targetContexts) { this.pattern = pattern; }
		protected override RuleBase CreateRuleCore() { return new RuleRegularExpression { Pattern = pattern }; }
	}

	public class RuleFromBoolPropertyAttribute : RuleBaseAttribute
	{
		public RuleFromBoolPropertyAttribute() : base(null, (string)null) { }
		public RuleFromBoolPropertyAttribute(DefaultContexts targetContexts) : base(null, targetContexts) { }
		public RuleFromBoolPropertyAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
		public RuleFromBoolPropertyAttribute(string id, string targetContextIDs) : base(id, targetContextIDs) { }
		protected override RuleBase CreateRuleCore() { return new RuleFromBoolProperty(); }
	}

	public class RuleCombinationOfPropertiesIsUniqueAttribute : RuleBaseAttribute
	{
		string targetProperties;
		public RuleCombinationOfPropertiesIsUniqueAttribute() : base(null, (string)null) { }
		/// <summary>The member names, separated by ";" or ",".</summary>
		public string Properties { get { return targetProperties; } set { targetProperties = value; } }
		public RuleCombinationOfPropertiesIsUniqueAttribute(DefaultContexts targetContexts, string targetProperties) : this(null, targetContexts, targetProperties) { }
		public RuleCombinationOfPropertiesIsUniqueAttribute(string id, DefaultContexts targetContexts, string targetProperties) : base(id, targetContexts) { this.targetProperties = targetProperties; }
		protected override RuleBase CreateRuleCore() { return new RuleCombinationOfPropertiesIsUnique { TargetProperties = targetProperties }; }
	}

	public class RuleCriteriaAttribute : RuleBaseAttribute
	{
		readonly string criteria;
		public RuleCriteriaAttribute(DefaultContexts targetContexts, string criteria) : this(null, targetContexts, criteria) { }
		public RuleCriteriaAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { this.criteria = criteria; }
		protected override RuleBase CreateRuleCore() { return new RuleCriteria { Criteria = criteria }; }
	}
}
