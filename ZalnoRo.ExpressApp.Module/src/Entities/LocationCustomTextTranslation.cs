/*
 * A per-language override of a LocationCustomText's value. The uniqueness rule allows one
 * translation per custom text and language. IsDeleted is part of the rule so a soft-deleted row
 * can coexist with its replacement. When a user picks the parent text, Value is seeded with the
 * parent's current text for the translator to edit.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [ImageName("Action_Translate")]
    [XafDisplayName("Location Custom Text Translation Override")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "LocationCustomText;Language;IsDeleted")]
    public class LocationCustomTextTranslation : BaseObject
    { // Inherit from a different class to provide a custom primary key, concurrency and deletion behavior, etc. (https://documentation.devexpress.com/eXpressAppFramework/112906).
        public LocationCustomTextTranslation(Session session) : base(session) { }

        LocationCustomText fLocationCustomText;
        [Association("LocationCustomTextTranslation")]
        public LocationCustomText LocationCustomText
        {
            get => fLocationCustomText;
            set
            {
                SetPropertyValue(nameof(LocationCustomText), ref fLocationCustomText, value);
                // Skipped while loading or saving, so a stored translation is not overwritten by
                // the parent's text. It is also skipped for null, so clearing the parent keeps the
                // existing text.
                if(!IsSaving && !IsLoading && value != null)
                {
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

        /// <summary>
        /// An unlimited-length column loaded lazily. Because of Delayed, XPO fetches it only when
        /// Value is first read, which is why get and set use the delayed-property helpers instead
        /// of a backing field.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        [VisibleInDetailView(true)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string Value
        {
            get => GetDelayedPropertyValue<string>(nameof(Value));
            set => SetDelayedPropertyValue(nameof(Value), value);
        }
    }
}
