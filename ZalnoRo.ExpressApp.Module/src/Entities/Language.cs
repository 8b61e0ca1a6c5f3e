/*
 * A persisted language with a required, unique name of up to 100 characters. The IsBuiltInLanguage
 * flag is hidden from every view. When it is set, the name becomes read-only in the UI and
 * deleting the language throws an exception before the base delete logic runs.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [NavigationItem]
    [ImageName("Action_Translate")]
    [DefaultProperty("Name")]
    public class Language : BaseObject
    { // Inherit from a different class to provide a custom primary key, concurrency and deletion behavior, etc. (https://documentation.devexpress.com/eXpressAppFramework/112906).
        public Language(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // New records start as user-defined. A language counts as built-in only when
            // IsBuiltInLanguage is explicitly set to true.
            fIsBuiltInLanguage = false;
        }

        string fName;
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        [Size(100)]
        [ToolTip("The name of this language.", "Name")]
        [Appearance("LanguageDisabledWhenBuiltIn", Criteria = "IsBuiltInLanguage", Enabled = false)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        bool fIsBuiltInLanguage;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool IsBuiltInLanguage
        {
            get => fIsBuiltInLanguage;
            set => SetPropertyValue(nameof(IsBuiltInLanguage), ref fIsBuiltInLanguage, value);
        }

        protected override void OnDeleting()
        {
            // The check comes before base.OnDeleting, so a built-in language is refused before any
            // deletion processing starts. The exception aborts the delete.
            if(fIsBuiltInLanguage)
            {
                throw new REV23DesktopInvalidOperationException("Built-in languages cannot be deleted.");
            }
            base.OnDeleting();
        }
    }
}
