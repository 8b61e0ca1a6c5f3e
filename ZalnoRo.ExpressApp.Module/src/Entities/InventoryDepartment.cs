/*
 * A named inventory department that users can open from navigation. The name is required, unique
 * and up to 128 characters. The department can hold an optional default salesperson.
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
    public class InventoryDepartment : BaseObject {
        public InventoryDepartment(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        string fName;
        [Size(128)]
        [RuleRequiredField(DefaultContexts.Save), RuleUniqueValue(DefaultContexts.Save)]
        [ToolTip("The name of this inventory department.", "Name")]
        public string Name {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        Employee fDefaultEmployee;
        [ImmediatePostData()]
        [ModelDefault("Caption", "Default Sales Person")]
        [DataSourceCriteria("IsActive = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True]")]
        public Employee DefaultEmployee {
            get { return fDefaultEmployee; }
            set {
                SetPropertyValue<Employee>("DefaultEmployee", ref fDefaultEmployee, value);
            }
        }
    }
}
