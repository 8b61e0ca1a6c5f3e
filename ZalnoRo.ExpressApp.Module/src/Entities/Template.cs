/*
 * Stores user-editable templates, each tied to a data type given by its type name, with content
 * bytes, locations and aggregated translations. Built-in templates are protected: their name, key
 * and translations are disabled in the UI by appearance rules, and deleting one throws. A new
 * template takes the current user as author, gets a CUSTOM_ key derived from its Oid, and, when a
 * user is signed in, is assigned to the current location. Lists are filtered to templates linked
 * to the current location, except in the import lookup view.
 */
using System;
using System.ComponentModel;

using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Only templates whose Locations include the current location are listed, except in the view
    /// named in Exclusions.
    /// </summary>
    [NavigationItem]
    [ImageName("BO_Template")]
    [ModelDefault("IsCloneable", "True")]
    [ModelDefault("Caption", "Template")]
    [LocationContextCriteria("Locations[Oid = CurrentLocationId()]", Exclusions = "Template_LookupListView_Import")]
    public class Template : BaseObject, ITemplate
    {
        private string fName;
        private string fAuthor;
        private bool fIsBuiltInTemplate;
        private string fKeyName;
        private string fObjectTypeName;

        /// <summary>
        /// Save fails when the name is empty or used by another template; the editor is locked for
        /// built-in templates.
        /// </summary>
        [Size(128)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        [Appearance("Template.Name_DisabledWhenBuiltIn", Enabled = false, Criteria = "IsBuiltInTemplate")]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue("Name", ref fName, value);
            }
        }

        /// <summary>
        /// Set once at construction; it can no longer be edited after the first save, and it is not
        /// copied when a template is cloned.
        /// </summary>
        [Size(128)]
        [NonCloneable]
        [RuleRequiredField(DefaultContexts.Save)]
        [Appearance("Template.Author_DisabledAfterSaved", Enabled = false, Criteria = "!IsNewObject(@This)")]
        public string Author
        {
            get
            {
                return fAuthor;
            }
            set
            {
                SetPropertyValue("Author", ref fAuthor, value);
            }
        }

        [NonCloneable]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public bool IsBuiltInTemplate
        {
            get
            {
                return fIsBuiltInTemplate;
            }
            set
            {
                SetPropertyValue("IsBuiltInTemplate", ref fIsBuiltInTemplate, value);
            }
        }

        /// <summary>
        /// Must be unique across templates. It is not cloned, so a clone keeps the CUSTOM_ key
        /// generated in its own AfterConstruction.
        /// </summary>
        [Size(100)]
        [NonCloneable]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        [Appearance("Template.KeyName_DisabledWhenBuiltIn", Enabled = false, Criteria = "IsBuiltInTemplate")]
        public string KeyName
        {
            get
            {
                return fKeyName;
            }
            set
            {
                SetPropertyValue("KeyName", ref fKeyName, value);
            }
        }

        /// <summary>
        /// The stored type name can be edited only before the first save; DataSourceName resolves
        /// it.
        /// </summary>
        [Size(512)]
        [ModelDefault("Caption", "Data Type")]
        [RuleRequiredField(DefaultContexts.Save)]
        [Appearance("Template.ObjectType_DisabledAfterSaved", Enabled = false, Criteria = "!IsNewObject(@This)")]
        public string ObjectTypeName
        {
            get
            {
                return fObjectTypeName;
            }
            set
            {
                SetPropertyValue("ObjectTypeName", ref fObjectTypeName, value);
            }
        }

        [Browsable(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public string DataSourceName
        {
            // Resolves the stored name as a type in the module's assembly and returns its short
            // name, for example a full name ending in .CustomerInvoice yields CustomerInvoice. It
            // returns null when the name is empty or no such type is found, since Type.GetType
            // returns null rather than throwing in that case.
            get
            {
                if (!string.IsNullOrEmpty(ObjectTypeName))
                {
                    Type objectType = Type.GetType(string.Format("{0}, {1}", ObjectTypeName, typeof(ExpressAppModule).Assembly.FullName));
                    if (objectType != null)
                    {
                        return objectType.Name;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Delayed loading means the bytes are fetched from the database only when this property is
        /// first read.
        /// </summary>
        [Delayed(true)]
        [Size(SizeAttribute.Unlimited)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public byte[] SnxBytes
        {
            get
            {
                return GetDelayedPropertyValue<byte[]>("SnxBytes");
            }
            set
            {
                SetDelayedPropertyValue<byte[]>("SnxBytes", value);
            }
        }

        /// <summary>
        /// Many-to-many link stored in an intermediate table named after the association; the list
        /// is hidden in the detail view when LicensedLocationCount() is 1 or less.
        /// </summary>
        [Association("LocationTemplate", UseAssociationNameAsIntermediateTableName = true)]
        [Appearance("Template.Locations_HiddenWhenNotLicensed", Context = "DetailView", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1")]
        public XPCollection<Location> Locations
        {
            get { return GetCollection<Location>("Locations"); }
        }

        [Association("TemplateTranslation")]
        [Aggregated]
        [Appearance("Template.Translations_DisabledWhenBuiltIn", Enabled = false, Criteria = "IsBuiltInTemplate")]
        public XPCollection<TemplateTranslation> Translations
        {
            get { return GetCollection<TemplateTranslation>("Translations"); }
        }

        public Template(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Runs only for newly created objects, not for ones loaded from the database.
        /// base.AfterConstruction runs first so the Oid used in KeyName is already assigned, which
        /// makes each generated key distinct.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Author = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
            IsBuiltInTemplate = false;
            KeyName = "CUSTOM_" + Oid.ToString();

            // With no signed-in user, the new template starts with no locations, and the location
            // filter on lists will then not show it.
            if (DevExpress.ExpressApp.SecuritySystem.IsAuthenticated)
            {
                Locations.Add(Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));
            }
        }

        protected override void OnDeleting()
        {
            // Throwing here aborts the deletion before base.OnDeleting runs.
            if (fIsBuiltInTemplate)
            {
                throw new REV23DesktopInvalidOperationException("Built-in templates cannot be deleted.");
            }

            base.OnDeleting();
        }
    }
}
