/*
 * Stores a manufacturer record whose own data is a single name. XAF validation requires the name
 * and keeps it unique when saving, and the name also serves as the object's default display text.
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
    [ImageName("BO_Manufacturer")]
    [DefaultProperty("Name")]
    public class Manufacturer : BaseObject {
        public Manufacturer(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        private String fName;
        [Size(128)]
        [ToolTip("The name of this manufacturer.","Name")]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public String Name {
            get {
                return fName;
            }
            set {
                // SetPropertyValue stores the value and raises the change notification that XPO
                // uses to track the edit for the next commit.
                SetPropertyValue(nameof(Name), ref fName, value);
            }
        }
    }
}
