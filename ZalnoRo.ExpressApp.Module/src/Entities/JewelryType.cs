/*
 * Persistent lookup record for a jewelry type that holds only a name and appears in navigation.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities {

    [ImageName("BO_JewelryType")]
    [NavigationItem(true)]

    public class JewelryType : BaseObject {

        public JewelryType(Session session) : base(session) {
        }

        private string fName;
        /// <summary>
        /// A save fails if the name is empty or matches the name of another jewelry type; the
        /// column is 128 characters wide.
        /// </summary>
        [RuleUniqueValue(DefaultContexts.Save)]
        [RuleRequiredField(DefaultContexts.Save)]
        [Size(128)]
        [ToolTip("The name of this jewelry type.", "Name")]
        public string Name {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }
    }
}
