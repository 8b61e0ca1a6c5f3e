/*
 * Stores a medical condition with a required, unique name and an optional type. Each condition
 * links many-to-many to ZalnoRoPerson records through an association whose intermediate table
 * takes the association's name. Validation of the name runs in the Save context, and the name is
 * the default display text.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [NavigationItem]
    [ImageName("BO_MedicalCondition")]
    [DefaultProperty("Name")]
    public class MedicalCondition : BaseObject {
        public MedicalCondition(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        /// <summary>
        /// Many-to-many with ZalnoRoPerson; the intermediate table is named after the
        /// association, so renaming the association renames that table.
        /// </summary>
        [Association("PersonMedicalCondition", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<ZalnoRoPerson> Persons {
            // The string passed to GetCollection must match the property name so that XPO can
            // resolve the PersonMedicalCondition association for this end.
            get { return GetCollection<ZalnoRoPerson>("Persons"); }
        }
        private String fName;
        [Size(128)]
        [ToolTip("The name of this medical condition.","Name")]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public String Name {
            get {
                return fName;
            }
            set {
                SetPropertyValue(nameof(Name), ref fName, value);
            }
        }
        private MedicalConditionType fMedicalConditionType;
        /// <summary>
        /// The type has no validation rule attached. Views show it under the shorter caption Type
        /// instead of the property name.
        /// </summary>
        [ModelDefault("Caption", "Type")]
        public MedicalConditionType MedicalConditionType {
            get {
                return fMedicalConditionType;
            }
            set {
                SetPropertyValue(nameof(MedicalConditionType), ref fMedicalConditionType, value);
            }
        }
    }
}
