/*
 * Stores a required-field validation rule as data and serves it through XAF's IRuleSource, which
 * the validation module calls for rules through CreateRules. The target type is kept as text and
 * resolved to a Type on every read of ObjectTypeCore. A record that is inactive, or whose type
 * cannot be resolved, yields an empty list. New records default to the Save context and an Error
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A required-field rule kept in the database, so a studio can switch rules on and off and add
    /// its own. Each active record gives one RuleRequiredField.
    /// </summary>
    [ImageName("BO_Validation")]
    [DefaultProperty(nameof(RuleName))]
    public class RuleRequiredFieldPersistent : BaseObject, IRuleSource
    {
        public RuleRequiredFieldPersistent(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // "Save" matches DefaultContexts.Save, so a new rule is checked at commit, just like
            // attribute-declared rules.
            ContextIDs = "Save";
            ResultType = ValidationResultType.Error;
        }

        string fId;
        /// <summary>
        /// Id is required and must be unique at save. It is passed on unchanged as the created
        /// rule's Id.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string Id
        {
            get => fId;
            set => SetPropertyValue(nameof(Id), ref fId, value);
        }

        string fRuleName;
        public string RuleName
        {
            get => fRuleName;
            set => SetPropertyValue(nameof(RuleName), ref fRuleName, value);
        }

        bool fActive;
        public bool Active
        {
            get => fActive;
            set => SetPropertyValue(nameof(Active), ref fActive, value);
        }

        // The target type is stored by its full name.
        string fObjectType;
        [Size(512)]
        [RuleRequiredField(DefaultContexts.Save)]
        public string ObjectType
        {
            get => fObjectType;
            set => SetPropertyValue(nameof(ObjectType), ref fObjectType, value);
        }

        [NonPersistent]
        [System.ComponentModel.Browsable(false)]
        public Type ObjectTypeCore
        {
            // Empty or null text gives null without any lookup. Otherwise the type is looked up
            // first in this module's assembly, then through Type.GetType, which reaches other
            // assemblies only when the text is assembly-qualified. For example,
            // "ZalnoRo.ExpressApp.Module.Entities.LocationVendor" resolves in the first step.
            get => string.IsNullOrEmpty(fObjectType) ? null : typeof(RuleRequiredFieldPersistent).Assembly.GetType(fObjectType) ?? Type.GetType(fObjectType);
            // The setter stores only FullName, without the assembly name, and clears ObjectType
            // when given null.
            set => ObjectType = value?.FullName;
        }

        string fProperty;
        /// <summary>
        /// The property name is kept as plain text and is not checked against the target type here.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save)]
        public string Property
        {
            get => fProperty;
            set => SetPropertyValue(nameof(Property), ref fProperty, value);
        }

        ValidationResultType fResultType;
        public ValidationResultType ResultType
        {
            get => fResultType;
            set => SetPropertyValue(nameof(ResultType), ref fResultType, value);
        }

        string fCustomMessageTemplate;
        [Size(SizeAttribute.Unlimited)]
        public string CustomMessageTemplate
        {
            get => fCustomMessageTemplate;
            set => SetPropertyValue(nameof(CustomMessageTemplate), ref fCustomMessageTemplate, value);
        }

        string fTargetCriteria;
        [Size(SizeAttribute.Unlimited)]
        public string TargetCriteria
        {
            get => fTargetCriteria;
            set => SetPropertyValue(nameof(TargetCriteria), ref fTargetCriteria, value);
        }

        bool fInvertResult;
        public bool InvertResult
        {
            get => fInvertResult;
            set => SetPropertyValue(nameof(InvertResult), ref fInvertResult, value);
        }

        bool fSkipNullOrEmptyValues;
        public bool SkipNullOrEmptyValues
        {
            get => fSkipNullOrEmptyValues;
            set => SetPropertyValue(nameof(SkipNullOrEmptyValues), ref fSkipNullOrEmptyValues, value);
        }

        string fContextIDs;
        /// <summary>
        /// The context text is passed unchanged as TargetContextIDs.
        /// </summary>
        public string ContextIDs
        {
            get => fContextIDs;
            set => SetPropertyValue(nameof(ContextIDs), ref fContextIDs, value);
        }

        bool fIsBuiltInRule;
        public bool IsBuiltInRule
        {
            get => fIsBuiltInRule;
            set => SetPropertyValue(nameof(IsBuiltInRule), ref fIsBuiltInRule, value);
        }

        /// <summary>
        /// The explicit IRuleSource.Name returns the stored RuleName, which is null when no name
        /// was entered.
        /// </summary>
        string IRuleSource.Name => fRuleName;

        /// <summary>
        /// An inactive rule, or one whose type is unknown, gives no rule.
        /// </summary>
        public ICollection<IRule> CreateRules()
        {
            // CreateRules always returns a list, never null, holding at most one rule.
            var rules = new List<IRule>();
            if (fActive && ObjectTypeCore != null)
            {
                // Every stored setting is copied one-to-one onto the RuleRequiredField, so an
                // edited record takes effect on the next call.
                rules.Add(new RuleRequiredField
                {
                    Id = fId,
                    Name = fRuleName,
                    TargetType = ObjectTypeCore,
                    TargetPropertyName = fProperty,
                    TargetContextIDs = fContextIDs,
                    TargetCriteria = fTargetCriteria,
                    CustomMessageTemplate = fCustomMessageTemplate,
                    ResultType = fResultType,
                    InvertResult = fInvertResult,
                    SkipNullOrEmptyValues = fSkipNullOrEmptyValues,
                });
            }
            return rules;
        }
    }
}
