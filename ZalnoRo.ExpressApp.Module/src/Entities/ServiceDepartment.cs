/*
 * A named service department that users can open from navigation. It holds only a name that is
 * required, unique and up to 128 characters. Both rules are checked on save.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Validation;
    using DevExpress.ExpressApp.Model;

    [NavigationItem]
    [ImageName("BO_Folder")]
    public class ServiceDepartment : BaseObject {
        public ServiceDepartment(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        string fName;
        [Size(128)]
        [RuleRequiredField(DefaultContexts.Save), RuleUniqueValue(DefaultContexts.Save)]
        [ToolTip("The name of this service department.", "Name")]
        public string Name {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }
    }
}
