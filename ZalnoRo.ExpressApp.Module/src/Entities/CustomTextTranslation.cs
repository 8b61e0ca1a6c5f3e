/*
 * Stores one language's wording of a CustomText row through an XPO association; choosing the text
 * copies its current value in as a starting point for editing.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The uniqueness rule includes IsDeleted, so a deleted translation does not block a new one
    /// for the same text and language.
    /// </summary>
    [ImageName("Action_Translate")]
    [XafDisplayName("Custom Text Translation")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "CustomText;Language;IsDeleted")]
    public class CustomTextTranslation : BaseObject
    {
        /// <summary>
        /// Per-language wording of a custom text; at most one per text and language.
        /// </summary>
        public CustomTextTranslation(Session session) : base(session) { }

        CustomText fCustomText;
        [Association("CustomTextTranslation")]
        public CustomText CustomText
        {
            get => fCustomText;
            set
            {
                SetPropertyValue(nameof(CustomText), ref fCustomText, value);
                // Picking the text seeds the translation with the original wording to edit.
                if (!IsSaving && !IsLoading && value != null)
                {
                    // Overwrites any wording typed before the text was chosen, so pick the text
                    // first; the guards stop loading and saving from replacing stored values.
                    Value = value.Value;
                }
            }
        }

        Language fLanguage;
        [RuleRequiredField(DefaultContexts.Save)]
        public Language Language
        {
            get => fLanguage;
            set => SetPropertyValue(nameof(Language), ref fLanguage, value);
        }

        string fValue;
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        public string Value
        {
            get => fValue;
            set => SetPropertyValue(nameof(Value), ref fValue, value);
        }
    }
}
