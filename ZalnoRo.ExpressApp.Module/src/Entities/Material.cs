/*
 * Stores a material record with a single name. Save validation requires that name and rejects
 * duplicates, and the name is what lookups and captions display for the object.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [NavigationItem]
    [ImageName("BO_Material")]
    [DefaultProperty("Name")]
    public class Material : BaseObject {
        public Material(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        private String fName;
        [Size(128)]
        [ToolTip("The name of this material.","Name")]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public String Name {
            get {
                return fName;
            }
            set {
                // SetPropertyValue assigns the field and raises the change event, so XPO marks the
                // object modified and bound editors refresh.
                SetPropertyValue(nameof(Name), ref fName, value);
            }
        }
    }
}
